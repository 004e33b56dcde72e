/*
 * Passes a whole wireless configuration piece, its pattern and its target template straight to the
 * inherited replace. The only additions are logging any failure together with the pattern and
 * rethrowing it as a plain Exception that carries the original exception text.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class AutoConfig : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(AutoConfig));

        /// <summary>
        /// 直接替换整个model实体
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult AutoConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return this.replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
