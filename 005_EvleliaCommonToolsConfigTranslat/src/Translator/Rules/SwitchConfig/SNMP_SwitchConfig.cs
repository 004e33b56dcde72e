/*
 * Translates an SNMP command line whose target needs no filled-in markers: when the source pattern
 * matches, Regex.Replace puts the template in place of each match, and otherwise a false result
 * carries the line unchanged.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System;
using log4net;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class SNMP_SwitchConfig : RuleService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SNMP_SwitchConfig));

        #region 翻译引擎 Cisco4000-To-H3c5500

        /// <summary>
        /// SNMP设置   简单网络管理协议SNMPV1版本   1788
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate91(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                if (!rg.IsMatch(cmd_Proto))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // The template goes to Regex.Replace as given, so group references such as $1
                    // written in it are filled from the match, and a literal $ must be written as
                    // $$.
                    string stResult = rg.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, stResult);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
    }
}
