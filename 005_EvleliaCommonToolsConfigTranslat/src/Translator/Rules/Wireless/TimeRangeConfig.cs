/*
 * Translates a periodic time-range command by capturing a name, a start and an end and writing
 * them into placeholders 1, 2 and 3 of the target template. The pattern is case-sensitive and all
 * three captures are required. If any of them is empty, the line comes back unchanged with
 * IsChange false.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class TimeRangeConfig:RuleService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(TimeRangeConfig));

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        public TranslatorResult TimeRangeConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);//编译正则表达式
                Match group = regex.Match(cmd_Proto);
                string timerange_name = group.Groups[1].ToString();
                string periodic_start = group.Groups[2].ToString();
                string periodic_end = group.Groups[3].ToString();

                if(timerange_name==""|| periodic_start == ""|| periodic_end == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Placeholders 1, 2 and 3 are replaced in a single pass over the template, so
                // digits inside an inserted value are not rewritten again.
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? timerange_name : (m.Value == "2" ? periodic_start : periodic_end));
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

    }
}
