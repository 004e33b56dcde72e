/*
 * Translates a BFD-style command. It reads four values from a source regex, substitutes them into
 * the literal tokens {1} to {4} of a target template, and returns the translation. Alongside it,
 * it returns a copy of the input with blank lines inserted after the matched text. Failures are
 * logged and rethrown.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class BFD_SwitchConfig : RuleService
    {
        /// <summary>
        /// Log4net日志组件
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(BFD_SwitchConfig));
        public TranslatorResult SwitchTranslate69(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regPattern = new Regex(cisco);
                Match match = regPattern.Match(cmd_Proto);
                // The pattern must capture group 2, but that group is never checked or used; only
                // groups 1, 3, 4 and 5 must be non-empty.
                string strEnable = match.Groups[1].ToString();
                strEnable = strEnable.Substring(0,strEnable.Length);
                //Interval min tx interval配置 
                string strInterval = match.Groups[3].ToString();
                string strMintxinterval = match.Groups[4].ToString();
                string strMinrxinterval = match.Groups[5].ToString();
                if (strEnable == "" || strInterval == "" || strMintxinterval == "" || strMinrxinterval == "")
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // Note the shift: {2} gets group 3, {3} gets group 4 and {4} gets group 5. For
                // example, groups 3 and 4 with the values "50" and "60" turn "tx {2} rx {3}" into
                // "tx 50 rx 60".
                h3c = h3c.Replace("{1}", strEnable);
                h3c = h3c.Replace("{2}", strInterval);
                h3c = h3c.Replace("{3}", strMintxinterval);
                h3c = h3c.Replace("{4}", strMinrxinterval);
                // converted is built from cmd_Proto before the next line changes it, so the added
                // blank lines never appear in the translation.
                string converted = regPattern.Replace(cmd_Proto, h3c);
                // Adds "\r\n\r\n" after every occurrence of the whole matched text (group 0) and
                // returns the result as the second argument. For example, the input "bfd x" with
                // the full match "bfd x" becomes "bfd x\r\n\r\n".
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString()+"\r\n\r\n");
                return new TranslatorResult(true, cmd_Proto, converted);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
