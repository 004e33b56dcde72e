/*
 * Translates one captured value, read as a password, from a source command into a target template
 * by literal token replacement, and leaves the input unchanged when nothing is captured.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class ACL_SwitchConfig : RuleService
    {
        /// <summary>
        /// Log4net日志组件
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ACL_SwitchConfig));
        /// <summary>
        ///加密检测
        /// </summary>
        /// <param name="cmd_Proto">原始命令</param>
        /// <param name="cisco">cisco配置命令</param>
        /// <param name="h3c">h3c对比配置命令</param>
        /// <returns>修改后的h3c配置协议</returns>
        public TranslatorResult SwitchTranslate1(string cmd_Proto,string cisco,string h3c)
        {
            try
            {
                Regex regPattern = new Regex(cisco);
                Match match = regPattern.Match(cmd_Proto);
                // Group 1 holds the value. If the pattern does not match or the group captures
                // nothing, the result is an empty string and the input is returned unchanged.
                string strPassword = match.Groups[1].ToString();
                if (strPassword == "")
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // {1} is a literal token for String.Replace here, not a format placeholder. For
                // example, the template "key {1}" with the capture "abc" gives "key abc".
                h3c = h3c.Replace("{1}", strPassword.Replace("$", "$$"));
                // Every match of the source pattern in cmd_Proto is replaced by the same filled
                // template.
                string converted = regPattern.Replace(cmd_Proto, h3c);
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
