/*
 * Holds one process-wide static list of rule services, which the translator fills once and then
 * reuses for every translation.
 */
using System.Collections.Generic;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Util.Translator
{
    public class TranslateConstant
    {
        /// <summary>
        /// 规则服务属性 
        /// </summary>
        public static List<RuleService> tServices = new List<RuleService>();
    }
}
