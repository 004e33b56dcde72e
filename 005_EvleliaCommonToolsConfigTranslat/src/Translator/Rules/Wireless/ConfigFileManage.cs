/*
 * Rewrites a file-management command piece. It matches the caller's pattern once, puts capture
 * group 1 into the target template and runs Regex.Replace over the piece. An empty group 1, which
 * includes no match, returns the piece unchanged, and failures are logged and rethrown as a plain
 * Exception.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class ConfigFileManage : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ConfigFileManage));

        public TranslatorResult ConfigFileManage1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string span1 = match.Groups[1].ToString();
                if (span1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Every "1" character in the template is replaced by the capture wherever it
                // appears, rather than a "{1}" placeholder. The template must therefore contain
                // "1" only where the capture belongs: for example, "copy 1" with capture "a.cfg"
                // gives "copy a.cfg".
                h3c = h3c.Replace("1", span1);
                string changeStr = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

    }
}
