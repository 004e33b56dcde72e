/*
 * Provides two rule entry points that pass their arguments unchanged to the inherited replace
 * helper and differ only in how they handle failures.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class DLDP_SwitchConfig : RuleService
    {
        /// <summary>
        /// Log4net日志组件
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DLDP_SwitchConfig));

        /// <summary>
        /// Has no try/catch, so anything replace throws reaches the caller without being logged
        /// here.
        /// </summary>
        public TranslatorResult SwitchTranslate89(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Makes the same call as SwitchTranslate89, but a failure is logged with the source
        /// pattern and rethrown as a new Exception that carries the original's full text.
        /// </summary>
        public TranslatorResult SwitchTranslate90(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
