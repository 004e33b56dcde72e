/*
 * Holds rule methods that each take one source command line, a regular-expression pattern for the
 * source syntax and a target template, and return a TranslatorResult carrying a success flag, the
 * source text and the translated text. Most rules compile the pattern, read numbered capture
 * groups, and write them into the template's {1}, {2} style placeholders with plain string
 * replacement. Regex.Replace then swaps every match in the command for the filled template. An
 * empty capture, which is also what an unmatched pattern yields, makes a rule return false with
 * the unchanged command as both texts. Some rules only hand their arguments to the inherited
 * replace method, and every rule logs failures through one shared static logger before rethrowing
 * them as a plain Exception.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    //部分交换机翻译
    internal class InternetInterface_SwitchConfig : RuleService
    {
        /// <summary>
        /// One logger shared by every rule in the class; each catch block writes the failing source
        /// pattern, a fixed failure label and the full exception text to it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(InternetInterface_SwitchConfig));

        //特权密码翻译
        public TranslatorResult SwitchTranslate18(string cmd_Proto, string cisco, string h3c)
        {
            // Group 1 must hold a decimal number and group 2 the password text, which may consist
            // of two space-separated parts.
            try
            {
                // The pattern is rebuilt from the string on every call with default options, so
                // matching is case-sensitive unless the pattern itself says otherwise.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                // Without this guard an unmatched command would reach int.Parse with an empty
                // group 1 and throw instead of returning false.
                if (!regex.IsMatch(cmd_Proto))
                {
                    // Failure results repeat the unchanged command as both source and translation.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // int.Parse throws on an empty or non-numeric group 1, for example when an
                // optional group captured nothing, so such input ends in the catch block and is
                // rethrown rather than returned as false; the empty-password check below is never
                // reached then.
                int cmd = int.Parse(match.Groups[1].ToString());
                string password = match.Groups[2].ToString();

                //空密码处理
                if (password == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Level mapping: 1 gives 1, 2 through 14 give 2, and 15 gives 3, so a captured 9
                // writes 2 into {1}. Any other number, such as 0 or 16, matches no branch, and {1}
                // stays in the output as literal text while the result still reports success.
                if (cmd == 1)
                {
                    h3c = h3c.Replace("{1}", "1");
                }
                if (cmd <= 14 && cmd >= 2)
                {
                    h3c = h3c.Replace("{1}", "2");
                }
                if (cmd == 15)
                {
                    h3c = h3c.Replace("{1}", "3");
                }


                // A space selects cipher mode and keeps only the second space-separated piece: for
                // a password of "7 AbC" the template gets cipher and AbC. Regex.Split keeps empty
                // pieces, so two spaces in a row put an empty string into {3}, and any third piece
                // is dropped.
                if (password.Contains(" "))//如果加密密码
                {
                    h3c = h3c.Replace("{2}", "cipher");
                    h3c = h3c.Replace("{3}", Regex.Split(password, " ")[1].Replace("$", "$$"));
                }
                else//简单密码
                {
                    // Without a space the whole captured password is written as it stands, in
                    // simple mode.
                    h3c = h3c.Replace("{2}", "simple");
                    h3c = h3c.Replace("{3}", password.Replace("$", "$$"));
                }


                // The filled template is used as a Regex.Replace replacement string, so every
                // match in the command is replaced, text outside the matches is kept, and any $
                // sequence in the template is read as a substitution such as $1 rather than as
                // literal text; the password is written with each $ doubled so it stays literal.
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The new Exception carries the original's text, including its stack trace, in its
                // message but sets no inner exception, so callers catching by type only ever see
                // Exception.
                throw new Exception(ex.ToString());
            }
        }


        /// <summary>
        /// Group 1 is a number that picks the keyword for {1}, and group 2 is written into {2}
        /// unchanged.
        /// </summary>
        public TranslatorResult SwitchTranslate19(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                if (!regex.IsMatch(cmd_Proto))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                int cmd = int.Parse(match.Groups[1].ToString());
                string password = match.Groups[2].ToString();

                //空密码处理
                if (password == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Only 0 and 7 are mapped, to simple and cipher; any other number, such as 5,
                // leaves {1} as literal text while {2} is still filled and success is still
                // reported.
                if (cmd == 0)
                {
                    h3c = h3c.Replace("{1}", "simple");
                }
                else if (cmd == 7)
                {
                    h3c = h3c.Replace("{1}", "cipher");
                }
                h3c = h3c.Replace("{2}", password.Replace("$", "$$"));
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                // Unlike the translation, the returned source text gets \r\n after every
                // occurrence of the whole matched text, found by plain string replacement: a fully
                // matched command abc comes back as abc followed by \r\n. SwitchTranslate21,
                // SwitchTranslate25 and SwitchTranslate44 do the same.
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");
                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


        //timestamp时间  
        public TranslatorResult SwitchTranslate20(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // No IsMatch guard here: on a failed match every group reads as an empty string,
                // so the empty check below turns a non-match into a false result.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                // Groups 2 and 5 are skipped; groups 1, 3, 4, 6 and 7 fill {1} through {5} in that
                // order. A group number the pattern does not define also reads as empty, so a
                // pattern with fewer than seven groups makes this rule always fail.
                string password = match.Groups[1].ToString();
                string index1 = match.Groups[3].ToString();
                string index2 = match.Groups[4].ToString();
                string index3 = match.Groups[6].ToString();
                string index4 = match.Groups[7].ToString();



                //空值处理
                if (password == "" || index1 == "" || index2 == "" || index3 == "" || index4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", password);

                h3c = h3c.Replace("{2}", index1);

                h3c = h3c.Replace("{3}", index2);

                h3c = h3c.Replace("{4}", index3);

                h3c = h3c.Replace("{5}", index4);

                // A \n is appended to the replacement, so each replaced match is followed by a
                // line feed in the translation, while the returned source stays as given.
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c+"\n");
                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip默认网关
        public TranslatorResult SwitchTranslate21(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Placeholders are filled in reverse order: group 1 goes to {2} and group 2 to
                // {1}, so captures A and B against a template "{1} {2}" give "B A".
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();
                string index2 = match.Groups[2].ToString();

                //空值处理
                if (index1 == "" || index2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Filling is sequential string replacement, so if group 1's text itself contained
                // {1}, the next step would replace that text with group 2 as well.
                h3c = h3c.Replace("{2}", index1);

                h3c = h3c.Replace("{1}", index2);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                // The returned source gains \r\n after the matched text here too, while the
                // translation gets no extra line break.
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip域名服务
        public TranslatorResult SwitchTranslate22(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Reads groups 1 and 3; group 2 takes part in matching but is not used, and both
                // read values must be non-empty.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();
                string index2 = match.Groups[3].ToString();

                //空值处理
                if (index1 == "" || index2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", index1);

                h3c = h3c.Replace("{2}", index2);

                // As in SwitchTranslate20, a \n follows each replaced match in the translation
                // only.
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c+"\n");
                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //库快速察看
        public TranslatorResult SwitchTranslate23(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Passes the arguments unchanged to the inherited replace method and returns its
                // result; the only work done here is logging and rewrapping whatever that call
                // throws.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip源地址确认logging console
        public TranslatorResult SwitchTranslate24(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Same pass-through to replace; this rule adds no checks of its own.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip选择tcp ip源接口  lanswitch
        public TranslatorResult SwitchTranslate25(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Single-capture rule: group 1 fills every {1} in the template, since
                // string.Replace changes all occurrences, not just the first.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "" )
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                // The source text gains \r\n after the matched command, which is the only
                // difference from SwitchTranslate26.
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip选择tcpip源接口  只有一个
        public TranslatorResult SwitchTranslate26(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Same flow as SwitchTranslate25 except that the returned source text is the input
                // unchanged.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                // If the template has no {1}, the capture must still be non-empty but goes unused,
                // and every match is replaced by the fixed template text.
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //超时远程访问
        public TranslatorResult SwitchTranslate27(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Pass-through to replace, with the same logging and rewrapping as
                // SwitchTranslate23.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //免费域名查找
        public TranslatorResult SwitchTranslate28(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Only group 1 is checked; a pattern with optional parts can match while group 1
                // is empty, and that case returns false exactly like a non-match.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //允许http服务器
        public TranslatorResult SwitchTranslate29(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Pass-through to replace; the result object comes back from that call untouched.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //ip最大ackhunt 0 网络 却表达不一样  默认输出不一样
        public TranslatorResult SwitchTranslate30(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A group 1 made only of whitespace is not an empty string and passes the check
                // below.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                // Regex.Replace works on the whole command, so if the pattern matches twice on one
                // line both matches become the same template filled from the first match.
                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //ip的source-route
        public TranslatorResult SwitchTranslate31(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Same single-group flow; the captured value is written into the template without
                // trimming or escaping.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //显示配置
        public TranslatorResult SwitchTranslate32(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Pass-through to replace with no pattern handling here.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //no ip classless
        public TranslatorResult SwitchTranslate33(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern string is compiled as given; an invalid pattern makes the Regex
                // constructor throw ArgumentException, which the catch logs and rewraps like any
                // other error.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();
                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }

        }

        //取消初始配置
        public TranslatorResult SwitchTranslate34(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A null cmd_Proto makes regex.Match throw ArgumentNullException, which also ends
                // in the catch block rather than in a false result.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //工作台监督超时
        public TranslatorResult SwitchTranslate35(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A null h3c gets past the empty check and then fails at h3c.Replace with a
                // NullReferenceException, which is logged and rewrapped.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //默认jamhunder
        public TranslatorResult SwitchTranslate36(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Unlike SwitchTranslate18, no value is parsed here, so group 1 can be any
                // non-empty text.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //印刷机日志
        public TranslatorResult SwitchTranslate37(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Pass-through to replace; any exception it raises is logged with this rule's
                // pattern.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //ip路由中的下一跳的出接口
        public TranslatorResult SwitchTranslate38(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Group 1 is read from the first match only, wherever that match sits in the
                // command.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //tcp 端口转发
        public TranslatorResult SwitchTranslate39(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // No line break is added to either text here, unlike SwitchTranslate20 and
                // SwitchTranslate44.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


        //skinny
        public TranslatorResult SwitchTranslate40(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Success needs only a non-empty group 1; no range or format of the value is
                // checked.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //口檐超时控制台说明
        public TranslatorResult SwitchTranslate41(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Pass-through to replace, as in the other delegating rules.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //本地端口别名
        public TranslatorResult SwitchTranslate42(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The captured text keeps its case and spacing exactly as it appeared in the
                // command.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //类地址
        public TranslatorResult SwitchTranslate43(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Single-group rule: an empty group 1 gives false, anything else gives the filled
                // template.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //交换机id
        public TranslatorResult SwitchTranslate44(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Single-capture rule that, like SwitchTranslate25, returns the source with \r\n
                // added after the matched text.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);


                string index1 = match.Groups[1].ToString();

                //空值处理
                if (index1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", index1);

                string cmd_proto_log_translate = regex.Replace(cmd_Proto, h3c);

                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, cmd_proto_log_translate);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

    }
}
