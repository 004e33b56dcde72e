/*
 * Converts one configuration command at a time with regular expressions. Each public method takes
 * the source command, a source-syntax pattern and a target template, then matches the pattern
 * against the command. If every one of the first three to six capture groups is non-empty, it
 * writes those captures into the template's member1…memberN placeholders and puts the filled
 * template in place of the matched text. A missing match or an empty required group returns a
 * failed TranslatorResult whose output is the unchanged input. The methods share no state and need
 * no call order, and any exception is logged with the pattern through Lgr.Error and then rethrown
 * as a plain Exception.
 */
using System;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    partial class ACLViewConfig : RuleService
    {
        #region 无实例
        #region 8.3
        /// <summary>
        /// Requires capture groups 1 to 4 of the cisco pattern. A pattern with fewer groups can
        /// never succeed: Groups[n] past the last group yields an empty group, and the check below
        /// then returns failure.
        /// </summary>
        public TranslatorResult ACLViewConfig83(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // IgnoreCase affects only matching. Captured values keep the letter case they have
                // in cmd_Proto, and the template text is inserted as given.
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                // Match looks at the first occurrence only. If there is none, every group reads as
                // an empty string, so the failure branch below also covers a command the pattern
                // does not match.
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                // An optional group that took no part in the match and a group that matched zero
                // characters both give "", so both count as missing here.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    // The failed result repeats cmd_Proto as its output, so only the success flag
                    // tells it apart from a conversion that changed nothing.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Placeholders are replaced in order by plain, case-sensitive string Replace
                    // on every occurrence. A captured value that itself contains text such as
                    // member3 is therefore substituted again by a later call. Example: template
                    // "rule member1 member2" with captures "10" and "permit" becomes "rule 10
                    // permit".
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    // rg.Replace rewrites every match in cmd_Proto with the filled template and
                    // keeps the text outside the matches. The template is also read as a .NET
                    // replacement pattern, so $ sequences in it, including any that arrived inside
                    // captured values, are expanded.
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // The log line carries the pattern rather than the command, followed by the full
                // exception text. Errors from constructing the Regex with an invalid pattern and
                // null-argument errors both arrive here.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The rethrown exception is a plain Exception whose message is the old exception's
                // text, so callers see neither the original exception type nor an InnerException.
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 8.4
        /// <summary>
        /// 普通字段为空
        /// </summary>
        public TranslatorResult ACLViewConfig84(string cmd_Proto, string cisco, string h3c)
        {
            // Same flow as ACLViewConfig83, but only groups 1 to 3 are required. A fourth group in
            // the pattern is neither checked nor written, and a member4 placeholder in the
            // template stays as literal text.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                // Example: pattern "^ip (\S+) (\S+) (\S+)$" on "ip a b c" gives a, b and c and
                // passes. On "ip a b" it does not match, all groups read empty, and the command
                // comes back unchanged with a false flag.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A template that leaves out a placeholder simply drops that captured value,
                    // yet the check above still requires the value to be non-empty.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        #endregion
        #region 8.5
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig85(string cmd_Proto, string cisco, string h3c)
        {
            // Requires groups 1 to 4, like ACLViewConfig83. The rule for empty values and the
            // shape of the result are the same.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                // Groups[n].ToString() returns the text of the last capture of that group, so a
                // quantified group such as (\d+ )+ contributes only its final repetition.
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == ""  )
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 8.6
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig86(string cmd_Proto, string cisco, string h3c)
        {
            // Same four-group contract. Non-capturing (?:...) groups take no number, and named
            // groups are numbered after all unnamed ones, so the cisco pattern must place the
            // needed values in numbered groups 1 to 4.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 8.7
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig87(string cmd_Proto, string cisco, string h3c)
        {
            // Four groups required. Besides logging on an exception the method has no side
            // effects, so it can be called for any number of commands without any reset.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                // Example: for a pattern ending in (\S+)( log)?$ with the optional part as group
                // 4, input without the " log" suffix leaves group 4 empty and the rule fails.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 8.8
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig88(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 8.9
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig89(string cmd_Proto, string cisco, string h3c)
        {
            // cmd_Proto is matched as one string. Multiline is not set, so if it holds several
            // lines, ^ and $ anchor only at its very start and end.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.0
        /// <summary>
        /// Requires six groups. The template may use member1 to member6, and every one of those
        /// values must be non-empty for the conversion to succeed.
        /// </summary>
        public TranslatorResult ACLViewConfig90(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                string member6 = m.Groups[6].ToString();
                // Example: a pattern with only five groups always fails here, because Groups[6]
                // does not exist and reads as "".
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.1
        /// <summary>
        /// Requires three groups, and the body behaves like ACLViewConfig84, ACLViewConfig92,
        /// ACLViewConfig93 and ACLViewConfig99. The pattern and template passed in therefore decide
        /// the actual conversion.
        /// </summary>
        public TranslatorResult ACLViewConfig91(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.2
        /// <summary>
        /// cisco is a pattern rather than a literal. Characters such as . ( + in a command keyword
        /// must be escaped in it, or they change what matches.
        /// </summary>
        public TranslatorResult ACLViewConfig92(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.3
        public TranslatorResult ACLViewConfig93(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Whitespace inside captured values is kept as is, and the template decides
                    // the spacing around them.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.4
        /// <summary>
        /// Requires five groups. member6 text in the template is left unreplaced.
        /// </summary>
        public TranslatorResult ACLViewConfig94(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.5
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig95(string cmd_Proto, string cisco, string h3c)
        {
            // A null cmd_Proto makes rg.Match throw ArgumentNullException. That goes through the
            // catch block below and is rethrown instead of returning a failed result.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" )
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.6
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig96(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is parsed again on every call, so a malformed cisco string fails
                // each time the rule runs rather than once.
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                // Example: captures "3000", "permit", "ip" and "any" all pass. If any one of them
                // is absent, the rule returns the input untouched.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    // Example: pattern "^acl (\d+) (\w+) (\w+) (\w+)$" on "ACL 3000 a b c" matches
                    // despite the case difference. Template "member1 member2 member3 member4"
                    // becomes "3000 a b c", which replaces the whole line because the pattern
                    // spans it.
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion

        #region 9.7
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig97(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The Regex is local to the call, so concurrent calls share no matcher state.
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.8
        /// <summary>
        /// 普通4字段?模板（一共6个字段）
        /// </summary>
        public TranslatorResult ACLViewConfig98(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                string member6 = m.Groups[6].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6);
                    // Only the matched span is replaced. With an unanchored cisco pattern, text
                    // before and after the match is copied into the result unchanged.
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 9.9
        /// <summary>
        /// Requires three groups. A capture made only of whitespace, such as " ", is not "" and
        /// passes the check.
        /// </summary>
        public TranslatorResult ACLViewConfig99(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.0
        /// <summary>
        /// 普通4字段?模板
        /// </summary>
        public TranslatorResult ACLViewConfig100(string cmd_Proto, string cisco, string h3c)
        {
            // Requires four groups. When the pattern can match several places in cmd_Proto, the
            // check looks only at the first match, while rg.Replace below rewrites each match with
            // the same filled template.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.1
        /// <summary>
        /// Requires five groups. A null h3c is touched only on the success path, where h3c.Replace
        /// throws; the catch below logs that exception and rethrows it.
        /// </summary>
        public TranslatorResult ACLViewConfig101(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5=="")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.2
        public TranslatorResult ACLViewConfig102(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    // Example: because the filled template is a replacement pattern, "cost $1"
                    // inserts group 1 of each match, and a literal dollar sign must be written as
                    // $$.
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.3
        /// <summary>
        /// 普通4字段?模板（一共5个字段）
        /// </summary>
        public TranslatorResult ACLViewConfig103(string cmd_Proto, string cisco, string h3c)
        {
            // Requires five groups. Every path returns a new TranslatorResult, and no argument is
            // changed, since h3c is reassigned only locally and strings are immutable.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.4
        /// <summary>
        /// Requires five groups, and the body matches ACLViewConfig103, so the two differ only in
        /// the pattern and template the caller passes in.
        /// </summary>
        public TranslatorResult ACLViewConfig104(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.5
        /// <summary>
        /// Requires four groups. Group 0, the whole match, is never checked, so a rule cannot
        /// succeed with a pattern that has no capturing groups.
        /// </summary>
        public TranslatorResult ACLViewConfig105(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 =="" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.6
        public TranslatorResult ACLViewConfig106(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                // The checks compare only against "", so a value like "0" passes. No numeric or
                // range validation is applied to captured fields.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == ""|| member5 =="" )
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region 10.7
        /// <summary>
        /// 普通字段模板
        /// </summary>
        public TranslatorResult ACLViewConfig107(string cmd_Proto, string cisco, string h3c)
        {
            // Requires five groups. As in the other methods, the output is at most cmd_Proto with
            // each match replaced by the filled template.
            try
            {
                Regex rg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = rg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, rg.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // One log entry is written per failing call, pairing the pattern with the
                // exception text, before the exception is rethrown to the caller.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #endregion
    }
}
