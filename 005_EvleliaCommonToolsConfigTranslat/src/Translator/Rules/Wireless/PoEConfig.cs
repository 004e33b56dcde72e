/*
 * Translates power over Ethernet commands. Rules 1, 2, 4 and 5 hand the line straight to the
 * inherited replace helper, while rule 3 pulls out one value and substitutes it itself. Only rule
 * 3 logs and wraps exceptions.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class PoEConfig:RuleService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(PoEConfig));

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        public TranslatorResult PoeTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //2
        public TranslatorResult PoeTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //3
        public TranslatorResult PoeTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);//编译正则表达式
                Match group = regex.Match(cmd_Proto);
                // The value is read from group 2, so the pattern needs at least two groups. An
                // empty group 2, or no match at all, leaves the line untranslated.
                string level = group.Groups[2].ToString();
                if (level == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Every 1 in the template is replaced with the level, and no IgnoreCase option is
                // passed, so matching is case-sensitive.
                h3c = h3c.Replace("1", level);
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        //4
        public TranslatorResult PoeTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //5
        public TranslatorResult PoeTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
    }
}
