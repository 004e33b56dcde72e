/*
 * Translates logging and information-center commands by matching each source line with a regular
 * expression and filling captured values into a target template. Most rules pass straight to the
 * inherited replace helper or to the private parseCmd, which formats group 1 into a {0} template.
 * The rest pick out specific groups, map source keywords such as severity names onto their target
 * spellings, or convert hours to seconds. Several templates hold two commands separated by a
 * comma, which the rule splits into two lines joined by CRLF. A rule returns IsChange false with
 * the source line unchanged when a required capture is empty or unmapped, and wraps any exception
 * after logging it.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System.Text.RegularExpressions;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
   public class InformationCentralConfig:RuleService
    {
         /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(InformationCentralConfig));

        /// <summary>
        /// 解析命令，判断是否匹配互联网命令的正则表达式，并将解析出来的内容进行修改
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            // regEx stays null unless the inherited isMatch call succeeds; it is only used when
            // interfaceNumber is non-empty, which can only happen after isMatch returned true.
            Regex regEx = null;//定义一个正则表达式的对象
            string destCmd = string.Empty;//要翻译的目标配置命令
            //TranslatorResult类：封装翻译状态，是否已经翻译成功，还有源匹配的字符和目标替代的名字。当IsChange = true的时候才对下一条进行翻译
            TranslatorResult tr = new TranslatorResult();
            try
            {

                //对Command进行匹配，如果匹配则进行相应字符串替换并返回true，否则返回false
                string interfaceNumber = string.Empty;
                // Only group 1 is read, so a pattern without a first capture group always gives an
                // empty value and an untranslated result.
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection group = regEx.Match(cmd_Proto).Groups;
                    interfaceNumber = group[1].ToString();
                }
                // The template is a composite format string where {0} receives the capture, so any
                // literal brace in it must be doubled or string.Format throws FormatException,
                // which the catch below wraps; for example template 'X {0}' with capture 'eth0'
                // gives 'X eth0'.
                if (interfaceNumber != null && !interfaceNumber.Equals(""))
                {
                    string dest = string.Format(h3c, interfaceNumber);
                    // The formatted text is also used as a regex replacement pattern, so a $ in it
                    // is read as a group reference, and every match in the line is replaced, not
                    // only the first.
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
                // Rethrows as a plain Exception whose message starts with the pattern, so callers
                // see neither the original exception type nor an inner exception object, only its
                // text.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        /// <summary>
        /// Rewrites a logging destination and severity: group 1 names the destination, group 2 the
        /// severity, and the template carries the placeholders 1 and 2.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第1个group的值：日志输出方向
                string dname = group.Groups[1].ToString().Trim();

                //获取匹配后第2个group的值：日志级别
                string deviceid = group.Groups[2].ToString().Trim();

                // An empty destination, which is also what a non-matching line yields, leaves the
                // line untranslated.
                if (dname == "" || dname == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The comparisons are case-sensitive although the regex ignores case, so only
                // lowercase captures reach a branch. console and monitor keep their names, buffer
                // becomes logbuffer and trap becomes loghost. Every 1 in the template is replaced,
                // so the template must not use that digit elsewhere.
                if (dname == "console" || dname == "monitor")
                {
                    h3c = h3c.Replace("1", dname);
                }
                else if (dname == "buffer")
                {
                    h3c = h3c.Replace("1", "logbuffer");
                }
                else if (dname == "trap")
                {
                    h3c = h3c.Replace("1", "loghost");
                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
           
                // Plural severity names become singular, while critical, informational and
                // debugging are kept; for example warnings puts warning in place of the 2
                // placeholder. Replacing 1 first is harmless here because no destination value
                // contains a 2. An unknown or empty severity leaves the line untranslated.
                if (deviceid == "critical" || deviceid == "informational" || deviceid == "debugging")
                {
                    h3c = h3c.Replace("2", deviceid);
                }
                else if (deviceid == "emergencies")
                {
                    h3c = h3c.Replace("2", "emergency");

                }
                else if (deviceid == "alerts")
                {
                    h3c = h3c.Replace("2", "alert");

                }
                else if (deviceid == "errors")
                {
                    h3c = h3c.Replace("2", "error");

                }
                else if (deviceid == "warnings")
                {
                    h3c = h3c.Replace("2", "warning");
                }

                else if (deviceid == "notifications")
                {
                    h3c = h3c.Replace("2", "notification");

                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // Unlike parseCmd, the rethrown message carries only the original exception text,
                // without the pattern.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Delegates unchanged to the inherited replace helper; rules 2, 7 and 9 share this exact
        /// body and differ only in the name a rule entry uses to reach them.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Goes through parseCmd, so this rule's template must use {0} rather than a digit
        /// placeholder.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule3(string cmd_Proto, string cisco, string h3c)
        {
            return parseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Converts an hour count captured in group 1 to seconds and places it where the template
        /// has the digit 1.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第1个group的值：小时数
                string time = group.Groups[1].ToString().Trim();
                if (time == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // int.Parse throws FormatException for non-numeric text, which the catch below
                // wraps, so the pattern should capture digits only.
                int i = int.Parse(time);
                int j = 0;
                // Hours from 0 to 24 become hours times 3600, so 6 gives 21600 and 24 gives 86400.
                // Anything above 24 is capped at 86400, so 30 also gives 86400, and a negative
                // value leaves the line untranslated.
                if (i <= 24 && i >= 0)
                {
                    j = i * 60 * 60 * 1;

                }
                else if (i > 24)
                {
                    j = 86400;

                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", j.ToString());


                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRule7(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c); ;
        }


        /// <summary>
        /// Maps a single severity from group 1 onto the template's 1 placeholder, using the same
        /// plural-to-singular table as rule 1 and leaving the line untranslated for an empty or
        /// unknown name.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第1个group的值：日志级别
                string severity = group.Groups[1].ToString().Trim();

                if (severity == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                if (severity == "critical" || severity == "informational" || severity == "debugging")
                {
                    h3c = h3c.Replace("1", severity);
                }
                else if (severity == "emergencies")
                {
                    h3c = h3c.Replace("1", "emergency");

                }
                else if (severity == "alerts")
                {
                    h3c = h3c.Replace("1", "alert");

                }
                else if (severity == "errors")
                {
                    h3c = h3c.Replace("1", "error");

                }
                else if (severity == "warnings")
                {
                    h3c = h3c.Replace("1", "warning");
                }

                else if (severity == "notifications")
                {
                    h3c = h3c.Replace("1", "notification");

                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }


        public TranslatorResult InformationCentralConfigRule9(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c); ;
        }
        //logging on
        public TranslatorResult InformationCentralConfigRule10(string cmd_Proto, string cisco, string h3c)
        {
            // Group 1 replaces every 1 in the template, then the template is split at commas and
            // its first two parts are joined by CRLF, so one source line yields two target
            // commands.
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第1个group的值
                string dname = group.Groups[1].ToString().Trim();

                if (dname == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", dname);
                // The template must contain a comma, or index 1 is out of range and the exception
                // is wrapped below. Parts after a second comma are dropped, and since the split
                // runs after insertion, a comma inside the captured value also splits there.
                string h = h3c.Split(',')[0];
                h3c = h + "\r\n" + (h3c.Split(','))[1];

                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        //logging
        public TranslatorResult InformationCentralConfigRule11(string cmd_Proto, string cisco, string h3c)
        {
            return parseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Puts group 3 into the 1 placeholder and group 1 into the 2 placeholder. Only group 1 is
        /// required, so an empty group 3 simply removes the 1 from the template.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule12(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第3个和第1个group的值
                string dname = group.Groups[3].ToString().Trim();
                string deviceid = group.Groups[1].ToString().Trim();
                if (deviceid == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Placeholders 1 and 2 are filled in one pass, so a 2 inside group 3's value stays
                // as it is.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? dname : deviceid);
                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Builds a two-line target from the severity in group 2 and a value in group 1. The
        /// returned source piece has CRLF appended after the matched text, so it also breaks the
        /// line where the match ends.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第2个group的值：日志级别
                string severity = group.Groups[2].ToString().Trim();
                string deviceid = group.Groups[1].ToString().Trim();
                // Only group 1 is checked, so an empty severity still gives a translated result
                // with the 1 placeholder removed.
                if (deviceid == "" || deviceid == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Plural severity names become singular, as in rules 1, 8 and 16; other severities
                // are copied as captured.
                if (severity == "notifications" || severity == "emergencies" || severity == "alerts" || severity == "errors" || severity == "warnings")
                {
                    h3c = h3c.Replace("1", severity == "emergencies" ? "emergency" : severity.TrimEnd('s')).Replace("2", deviceid);
                    
                }
                else
                {
                    h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? severity : deviceid);
                }

                //修改后的值
                string h = h3c.Split(',')[0];
                h3c = h + "\r\n" + (h3c.Split(','))[1];
                // Both pieces are built with regex.Replace on the original line, so text outside
                // the match is kept in each.
                return new TranslatorResult(true, regex.Replace(cmd_Proto, "$0\r\n"), regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// parseCmd already logs and wraps its own errors, so they are logged a second time and
        /// wrapped again here; the replace wrappers below do the same to anything replace throws.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule14(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult InformationCentralConfigRule15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRuleNo15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Combines rule 8's severity table with rule 10's comma split: the mapped severity fills
        /// the 1 placeholder, then the first two comma-separated parts become two CRLF-separated
        /// commands.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule16(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);//编译正则表达式，不区分大小写
                Match group = regex.Match(cmd_Proto);//获取当前正则表达式匹配结果

                //获取匹配后第1个group的值：日志级别
                string severity = group.Groups[1].ToString().Trim();

                if (severity == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                if (severity == "critical" || severity == "informational" || severity == "debugging")
                {
                    h3c = h3c.Replace("1", severity);
                }
                else if (severity == "emergencies")
                {
                    h3c = h3c.Replace("1", "emergency");

                }
                else if (severity == "alerts")
                {
                    h3c = h3c.Replace("1", "alert");

                }
                else if (severity == "errors")
                {
                    h3c = h3c.Replace("1", "error");

                }
                else if (severity == "warnings")
                {
                    h3c = h3c.Replace("1", "warning");
                }

                else if (severity == "notifications")
                {
                    h3c = h3c.Replace("1", "notification");

                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // A template without a comma makes strArray[1] throw IndexOutOfRangeException,
                // which the catch below wraps.
                string[] strArray = h3c.Split(',');
                h3c = strArray[0] + "\r\n" + strArray[1];
                //修改后的值
                string destCmd = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, destCmd);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult InformationCentralConfigRule17(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRule18(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRule19(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult InformationCentralConfigRule21(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRule22(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        public TranslatorResult InformationCentralConfigRule23(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Rules 17, 18 and 21 to 24 share one body, a call to the inherited replace helper inside
        /// the same log-and-wrap catch, so a change to one leaves the others as they are.
        /// </summary>
        public TranslatorResult InformationCentralConfigRule24(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
