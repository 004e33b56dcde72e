/*
 * Translates stacking member commands by copying captured values into fixed placeholders of a
 * target template. Unlike the logging rules, the regex here is case-sensitive. Each rule returns
 * the source line unchanged with IsChange false when a required capture is empty, which also
 * covers a line the pattern does not match. Any exception is logged and rethrown wrapped.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class IRFConfig:RuleService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(IRFConfig));

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
       // 1
        public TranslatorResult IrfTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // No IgnoreCase option is passed, so the source command must match the letter case
                // of the pattern exactly.
                Regex regex = new Regex(cisco);//编译正则表达式
                Match group = regex.Match(cmd_Proto);
                string member=group.Groups[1].ToString();
                string priority=group.Groups[2].ToString();

                if(member=="" || priority == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Placeholders 1 and 2 are replaced in one pass across the whole template, so
                // inserted values are not scanned again. For example, template 'm 1 p 2' with
                // member 3 and priority 10 gives 'm 3 p 10'.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? member : priority);
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }

        }
        //2
        public TranslatorResult IrfTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);//编译正则表达式
                Match group = regex.Match(cmd_Proto);

                string member = group.Groups[1].ToString();
                string num = group.Groups[2].ToString();

                if (member == "" || num == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // The multi-character placeholders test1 and test2 leave plain digits elsewhere in
                // the template untouched.
                h3c = h3c.Replace("test1", member);
                h3c = h3c.Replace("test2", num);
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }

        }
        //3
        public TranslatorResult IrfTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);//编译正则表达式
                Match group = regex.Match(cmd_Proto);

                string member = group.Groups[1].ToString();

                if (member == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Group 1 only decides whether to translate; the template is used as it stands, so
                // captured values reach the output only through $ group references written in it.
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
