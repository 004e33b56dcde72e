/*
 * Translates single traffic-statistics and routing commands into target syntax. Every public rule
 * method takes the command text, a match pattern and a target template, and returns a
 * TranslatorResult. Rules that need no captured value hand off to the inherited replace. The
 * others go through parseCmd or its comma-splitting copies: these take capture group 1, put it
 * into the template's {0} slots and substitute the result for every match of the pattern. The
 * remaining rules read numbered groups themselves and swap literal tokens such as "1", "2",
 * "member1" or "member2" in the template. When a needed group is empty, every path returns
 * IsChange false with the input as both source and destination, and failures are logged through
 * the shared Lgr and rethrown.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;



namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    /// <summary>
    /// Inherits isMatch and replace from RuleService; every rule method here has the same (command,
    /// pattern, template) signature and returns a TranslatorResult.
    /// </summary>
    class NETSTREAMConfig:RuleService
    {
        /// <summary>
        /// One logger for the whole class, shared by parseCmd and all rules; each error message
        /// starts with the pattern that was being applied.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(NETSTREAMConfig));

        /// <summary>
        /// 翻译方法
        /// </summary>
        /// <param name="cmd_Proto">配置命令</param>
        /// <param name="cisco">匹配正则</param>
        /// <param name="h3c">H3C命令</param>
        /// <returns>翻译结果</returns>
        TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            // reg stays null unless isMatch hands back a pattern object, so it may only be used
            // once a non-empty capture has been found below.
            Regex reg = null;

            // Holds the text produced by reg.Replace, which becomes DestPiece.
            string h3c_Proto = string.Empty;

            // Both branches below set all three fields, so no default value of the result reaches
            // the caller.
            TranslatorResult tr = new TranslatorResult();

            try
            {
                string cmd_numb = string.Empty;

                // isMatch supplies reg through its out parameter; group 1 is read only when it
                // reports a match, otherwise cmd_numb stays empty and the no-change branch is
                // taken.
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    // The pattern is run again on the same command to get its groups.
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    // Only the first capture group is used; a group that took no part in the match
                    // yields an empty string, which also leads to the no-change branch.
                    cmd_numb= gc[1].ToString();
                }

                // This check is what keeps the Replace below away from a null reg: a command that
                // did not match never reaches it.
                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    // Every {0} in the template becomes the captured value, e.g. template "x {0}"
                    // with capture "20" gives "x 20"; a stray brace in the template makes
                    // string.Format throw, which the catch reports.
                    string new_h3c = string.Format(h3c, cmd_numb);
                    // The filled template is used as a Regex replacement string, so each match in
                    // the command is replaced and any $ in it is read as a group reference;
                    // Windows line breaks in the template are reduced to \n first.
                    h3c_Proto = reg.Replace(cmd_Proto, new_h3c.Replace("\r\n","\n"));
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = h3c_Proto;
                }
                else
                {
                    // No usable capture: the command is reported unchanged, with source and
                    // destination both equal to the input.
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                // The failure is logged here and again by the public rule that called parseCmd,
                // since those wrappers also log and rethrow; the new exception carries only the
                // text of the original, not the exception object.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;
            
        }

        //1.traffic statistic(全局模式) => traffic statistic inbound mode ip-sessions (视图模式)
        public TranslatorResult NETSTREAMConfigRule1(string cmd_Proto, string cisco, string h3c)
        {

            try
            {
                // Pure delegation to the inherited replace; the try only adds logging.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                // Same shape in every wrapper: log with the pattern as prefix, then rethrow a new
                // Exception whose message is the full text of the original, without that prefix.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //2.ip route-cache ...(一对一)
        public TranslatorResult NETSTREAMConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Single-value rules go through parseCmd, which fills {0} from capture group 1 and
                // keeps the template's line breaks as \n.
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
         //3.no ip route-cache flow(一对一)

        public TranslatorResult NETSTREAMConfigRule3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Rules that need no captured value, here and in rules 5, 8 and 20 to 26, pass the
                // pattern and template to the inherited replace unchanged.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //4.ip route-cache cef
        public TranslatorResult NETSTREAMConfigRule4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //5.no ip route-cache flow verify uasg/datalink no-null-mac(一对一)
        public TranslatorResult NETSTREAMConfigRule5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }


        //6.ip route-cache flow year（一对多）

        public TranslatorResult NETSTREAMConfigRule6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //7.ip route-cache flow old-style （一对多）
        public TranslatorResult NETSTREAMConfigRule7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //8.ip route-cache flow infer origin（一对一）

        public TranslatorResult NETSTREAMConfigRule8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        //9.ip route-cache flow infer fields[ce|bgp|layer2]（一对多）
        public TranslatorResult NETSTREAMConfigRule9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //10. #<NetStream>ip route-cache flow infer fields [ce] [bgp] [layer2]：<status>disable or enable</status>
        public TranslatorResult NETSTREAMConfigRule10(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Built directly from the pattern, without isMatch, so a command that does not
                // match still gets a Match object whose groups are all empty.
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                // Two captures are required: group 1 fills "member1" and group 2 fills "member2";
                // if either is empty, including when nothing matched, the command is returned
                // unchanged.
                string slot = m.Groups[1].ToString();
                string status = m.Groups[2].ToString();
                if (slot == "" || status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Plain string substitution, not string.Format, so the template needs no braces
                // and every occurrence of each token is replaced, e.g. captures "3" and "enable"
                // turn "a member1 b member2" into "a 3 b enable".
                h3c = h3c.Replace("member1", slot).Replace("member2", status);
                // Every match of the pattern in the command is replaced, with the filled template
                // read as a Regex replacement string.
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //11.ip route-cache flow ip-next-hop（一对多）
        public TranslatorResult NETSTREAMConfigRule11(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //12.动态类型（一对多）
        public TranslatorResult NETSTREAMConfigRule12(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Rules 12 and 13 share parseCmd's single-value path, so their templates can only
                // draw on group 1 through {0}.
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //13.动态类型（一对多）
        public TranslatorResult NETSTREAMConfigRule13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //14.no ip route-cache flow tos（一对多）
        public TranslatorResult NETSTREAMConfigRule14(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }





        //18.ip rpf-route-static in case an equal-cost route is selectec（一对一）
        public TranslatorResult NETSTREAMConfigRule15(string cmd_Proto, string cisco, string h3c)
        {
            // Same matching as parseCmd, but the filled template is treated as a comma-separated
            // list of target lines.
            Regex reg = null;

            string h3c_Proto = string.Empty;

            TranslatorResult tr = new TranslatorResult();

            try
            {
                string cmd_numb = string.Empty;

                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    cmd_numb = gc[1].ToString();
                }

                // An empty group 1, whether from no match or an empty capture, ends in the
                // no-change result and keeps reg, which may be null, out of use.
                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    string new_h3c = string.Format(h3c, cmd_numb);

                    // Each comma marks a line break in the output, e.g. "a {0},b {0}" with capture
                    // "7" gives the lines "a 7" and "b 7"; a template without commas gives one
                    // item.
                    string[] array_h3c = new_h3c.Split(',');

                    string new_h3c_one = string.Empty;

                    foreach (string item in array_h3c)
                    {
                        // Each item is followed by \r\n, so the joined text ends with one extra
                        // break.
                        new_h3c_one = new_h3c_one + item + "\r\n";
                    }

                    // Trim drops that last break and any spaces at both ends before the joined
                    // lines replace each match of the pattern.
                    string result = reg.Replace(cmd_Proto, new_h3c_one.Trim());
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = result;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;

        }
        //19.ip rpf-route-static in case an equal-cost route is selected（一对一）
        public TranslatorResult NETSTREAMConfigRule16(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;

            string h3c_Proto = string.Empty;

            TranslatorResult tr = new TranslatorResult();

            try
            {
                // Every step here is the same as in NETSTREAMConfigRule15: group 1 into {0},
                // commas turned into \r\n breaks, trimmed, then substituted for each match.
                string cmd_numb = string.Empty;

                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    cmd_numb = gc[1].ToString();
                }

                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    string new_h3c = string.Format(h3c, cmd_numb);

                    string[] array_h3c = new_h3c.Split(',');

                    string new_h3c_one = string.Empty;

                    foreach (string item in array_h3c)
                    {
                        new_h3c_one = new_h3c_one + item + "\r\n";
                    }

                    string result = reg.Replace(cmd_Proto, new_h3c_one.Trim());
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = result;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;
        }

        //20.ip rpf-route-static [ce|bgp|layer2（一对多）
        public TranslatorResult NETSTREAMConfigRule17(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;

            string h3c_Proto = string.Empty;

            TranslatorResult tr = new TranslatorResult();

            try
            {
                // Same steps as NETSTREAMConfigRule15; the comma-splitting logic is repeated here
                // rather than shared, so each copy behaves on its own.
                string cmd_numb = string.Empty;

                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    cmd_numb = gc[1].ToString();
                }

                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    string new_h3c = string.Format(h3c, cmd_numb);

                    string[] array_h3c = new_h3c.Split(',');

                    string new_h3c_one = string.Empty;

                    foreach (string item in array_h3c)
                    {
                        new_h3c_one = new_h3c_one + item + "\r\n";
                    }

                    string result = reg.Replace(cmd_Proto, new_h3c_one.Trim());
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = result;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;

        }

        //21.ip rpf-route-static[macwidth[15 | 20 | 25 | 30]]
        public TranslatorResult NETSTREAMConfigRule18(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Only groups 1 and 3 are read; group 2 of the pattern is never carried into the
                // output.
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                string slot = m.Groups[1].ToString();
                string status = m.Groups[3].ToString();
                // If either capture is empty, including when the pattern does not match at all,
                // the command is left unchanged.
                if (slot == "" || status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The digits "1" and "2" in the template act as placeholders: every "1" becomes
                // the first value and every "2" the second, in one pass, e.g. template "x 1 y 2" with
                // captures "a" and "b" gives "x a y b".
                h3c = Regex.Replace(h3c, "[12]", mt => mt.Value == "1" ? slot : status);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        //22.ip rpf-route-static[macwidth[15 | 20 | 25 | 30]]
        public TranslatorResult NETSTREAMConfigRuleT18(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                string slot = m.Groups[1].ToString();
                string status = m.Groups[3].ToString();
                if (slot == "" || status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", mt => mt.Value == "1" ? slot : status);
                // Same as NETSTREAMConfigRule18, except that \r\n is appended, so the destination
                // always ends with a line break.
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c)+"\r\n");
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //23.ip rpf-route-static route-preference（一对多）
        public TranslatorResult NETSTREAMConfigRule19(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;

            string h3c_Proto = string.Empty;

            TranslatorResult tr = new TranslatorResult();

            try
            {
                // Same steps as NETSTREAMConfigRule15: group 1 into {0}, commas turned into \r\n
                // line breaks.
                string cmd_numb = string.Empty;

                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    cmd_numb = gc[1].ToString();
                }

                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    string new_h3c = string.Format(h3c, cmd_numb);

                    string[] array_h3c = new_h3c.Split(',');

                    string new_h3c_one = string.Empty;

                    foreach (string item in array_h3c)
                    {
                        new_h3c_one = new_h3c_one + item + "\r\n";
                    }

                    string result = reg.Replace(cmd_Proto, new_h3c_one.Trim());
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = result;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;
    
        }
        //24.flow ipv6-next-hop（一对一）
        public TranslatorResult NETSTREAMConfigRule20(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //25.ip rpf-route-static 全局开启和关闭指令,isp ipv6统一合到一起（一对一）
        public TranslatorResult NETSTREAMConfigRule21(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //26.ip route-cache flow infer origin as（一对一）
        public TranslatorResult NETSTREAMConfigRule22(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        //27.ip route-cache flow infer origin[as|bgp|layer2](一对多)
        public TranslatorResult NETSTREAMConfigRule23(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;

            string h3c_Proto = string.Empty;

            TranslatorResult tr = new TranslatorResult();

            try
            {
                string cmd_numb = string.Empty;

                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    // Group 1 is the only value carried over; the split happens after formatting,
                    // so commas inside the captured value also become line breaks.
                    cmd_numb = gc[1].ToString();
                }

                if (cmd_numb != null && !cmd_numb.Equals(""))
                {
                    string new_h3c = string.Format(h3c, cmd_numb);

                    string[] array_h3c = new_h3c.Split(',');

                    string new_h3c_one = string.Empty;

                    foreach (string item in array_h3c)
                    {
                        new_h3c_one = new_h3c_one + item + "\r\n";
                    }

                    string result = reg.Replace(cmd_Proto, new_h3c_one.Trim());
                    tr.IsChange = true;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = result;
                }
                else
                {
                    tr.IsChange = false;
                    tr.SourcePiece = cmd_Proto;
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());

            }
            return tr;

        }
        //28.ip rpf-route-static infer origin anse  
        public TranslatorResult NETSTREAMConfigRuleT23(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Multiline lets ^ and $ in the pattern match at each line of a multi-line
                // command, rather than only at the ends of the whole text.
                Regex reg = new Regex(cisco, RegexOptions.Multiline);
                Match m = reg.Match(cmd_Proto);
                // Group 0 is the whole first match; it is empty when nothing matches, which gives
                // the no-change result.
                string status = m.Groups[0].ToString();
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Unlike most rules, the source piece is rewritten too: every match is replaced by
                // its own text plus \r\n, which puts a line break after it, while the
                // destination replaces every match with the template.
                return new TranslatorResult(true, reg.Replace(cmd_Proto, "$0\r\n"), reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }


        //29.flow statistics modeuldp bit-value（一对一）
        public TranslatorResult NETSTREAMConfigRule24(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //30.flow statistics modeldp（一对一）
        public TranslatorResult NETSTREAMConfigRule25(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
        //31.flow statistic-routerxxx-mode（一对一）
        public TranslatorResult NETSTREAMConfigRule26(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        //32.flow statistic-router-mode[as |destination-prefix | sourse-prefix| prefix | prefix-port | protocal-port | as-tos | bgp-nexthop-tos | destination-prefix-tos... （一对一多种情况）
        public TranslatorResult NETSTREAMConfigRule27(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Multiline pattern; group 1 must hold the mode keyword that selects the target
                // wording.
                Regex reg = new Regex(cisco, RegexOptions.Multiline);
                Match m = reg.Match(cmd_Proto);
                string status = m.Groups[1].ToString();
                // Empty when the pattern does not match or group 1 captured nothing.
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // These six keywords go into the template unchanged, in place of every "1".
                if (status == "as" ||
                    status == "destination-prefix" ||
                    status == "prefix" ||
                    status == "prefix-port" ||
                    status == "protocol-port" ||
                    status == "source-prefix")
                {
                    h3c = h3c.Replace("1", status);
                }
                else if (status == "as-tos")
                {
                    // Keywords ending in -tos are rewritten with tos- moved to the front, e.g.
                    // "as-tos" becomes "tos-as"; the branches below handle the other five -tos
                    // forms the same way.
                    h3c = h3c.Replace("1", "tos-as");
                }
                else if (status == "bgp-nexthop-tos")
                {
                    h3c = h3c.Replace("1", "tos-bgp-nexthop");
                }
                else if (status == "destination-prefix-tos")
                {
                    h3c = h3c.Replace("1", "tos-destination-prefix");
                }
                else if (status == "prefix-tos")
                {
                    h3c = h3c.Replace("1", "tos-prefix");
                }
                else if (status == "protocol-port-tos")
                {
                    h3c = h3c.Replace("1", "tos-protocol-port");
                }
                else if (status == "source-prefix-tos")
                {
                    h3c = h3c.Replace("1", "tos-source-prefix");
                }
                else
                {
                    // Any other keyword, even one the pattern accepts, leaves the command
                    // unchanged.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The source piece gets \n after each matched text, and the destination has each
                // match replaced by the filled template; both Replace calls act on every match,
                // while the keyword came from the first one only.
                return new TranslatorResult(true, reg.Replace(cmd_Proto, "$0\n"), reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
    }
}
