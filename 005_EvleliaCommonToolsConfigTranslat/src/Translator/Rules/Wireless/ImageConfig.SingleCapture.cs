/*
 * Translates one matched command by putting its first captured value into a target template, for
 * rules that carry a single interface-like value. The regex is matched case-insensitively, and the
 * capture is written over every 1 character in the template. The regex then rewrites each match in
 * the source line with that template. An empty capture, which is also what a non-matching line
 * yields, gives an untranslated result, and any exception is logged and rethrown wrapped with the
 * pattern in its message.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public partial class ImageConfig : RuleService
    {

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
        public TranslatorResult ImageConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写

                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果
                string interfaceNumber = group.Groups[1].ToString().Trim();

                //如果有比如说“NULL0”、“Ethernet1/0"一样的值就会被放入到“interfaceNumber”。但对于像"no ip route 128.107.87.0 255.255.255.0 Serial1//3 128.107.87.10"这样的值就无法匹配
                //因为"no ip route 128.107.87.0 255.255.255.0 Serial1//3 128.107.87.10"的“interfaceNumber”就在数字串"128.107.87.10"的部分上
                if (interfaceNumber.Equals("")||interfaceNumber.Equals(""))
                {
                    // As in the other rules, the source line goes into both pieces.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", interfaceNumber);
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
        }
    }
}
