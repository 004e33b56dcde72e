/*
 * Translates software update commands. The public rule passes straight to the inherited replace
 * helper with no error handling of its own. The private parseCmd follows the other path: it reads
 * group 1 through the inherited isMatch, formats it into a template holding {0} and lets the regex
 * rewrite the matched text. Being private, parseCmd cannot be found by ExecuteMethod, which looks
 * up public methods by name.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class SoftWareUpdateConfig:RuleService
    {

        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(SoftWareUpdateConfig));

        /// <summary>
        /// 解析命令，判断是否匹配互联网命令的正则表达式，并将解析出来的内容进行修改
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            Regex regEx = null;//定义一个正则表达式的对象
            string destCmd = string.Empty;//要翻译的目标配置命令
            //TranslatorResult类：封装翻译状态，是否已经翻译成功，还有源匹配的字符和目标替代的名字。当IsChange = true的时候才对下一条进行翻译
            TranslatorResult tr = new TranslatorResult();
            try
            {

                //对Command进行匹配，如果匹配则进行相应字符串替换并返回true，否则返回false
                string interfaceNumber = string.Empty;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection group = regEx.Match(cmd_Proto).Groups;
                    interfaceNumber = group[1].ToString();
                }
                // A failed isMatch, or an empty group 1, returns IsChange false with both pieces
                // set to the source line.
                if (interfaceNumber != null && !interfaceNumber.Equals(""))
                {
                    // Any brace in the template other than {0} must be doubled, or string.Format
                    // throws and the catch wraps the error with the pattern in the message.
                    string dest = string.Format(h3c, interfaceNumber);
                    destCmd = regEx.Replace(cmd_Proto, dest);

                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = destCmd;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }


        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
        public TranslatorResult SoftWareUpdateConfigRule(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

    }
}
