/*
 * Rewrites one configuration line per call for access lists, object groups, time ranges, zone
 * pairs, class maps and inspection policies. Every rule gets the line, a regex pattern and a
 * target template from its caller. It compiles the pattern and requires its first two to five
 * capture groups to be non-empty. It then writes those captures into the template's memberN
 * placeholders and runs the filled template as the regex replacement over the line.
 * ACLViewConfig41 instead hands the work to the inherited parseCmd. The rules share no state
 * beyond the inherited logger, and every failure is logged and rethrown as a plain Exception.
 */
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    #region Import namespace


    using System;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
    using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
    using log4net;

    #endregion Import namespace


    internal partial class ACLViewConfig : RuleService
    {
        #region Rules


        #region TranslatorRule33


        /// <summary>
        /// 创建ACL组
        /// </summary>
        /// <param name="cisco">
        /// (?x)(?i)^\s*(obstacle) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// object-group member1
        /// </param>
        public TranslatorResult ACLViewConfig33(string cmd_Proto, string cisco, string h3c)
        {
            // Everything that can fail sits inside this block. A null or malformed pattern makes
            // the Regex constructor throw, and a null line makes Match throw. A null template
            // throws only once the group check has passed, because h3c is not touched before then.
            try
            {
                // The pattern is compiled anew on every call, with case-insensitive matching
                // forced by the option. A rule can only turn that off with an inline (?-i) in its
                // own pattern.
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                // A line that does not fit the pattern yields an unsuccessful Match, not an
                // exception. Its groups then read as empty strings, which the check below turns
                // into an untranslated result.
                var match = regCisco.Match(cmd_Proto);
                // Groups[n].ToString() returns the captured text. It returns an empty string when
                // the group did not take part, the match failed, or n is past the pattern's last
                // group. No index error is raised, so member values are never null.
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // Both captures must be non-empty, which also filters out lines that do not match.
                // For ^\s*(\S+)\s*(\S*)\s*$, "alpha beta" gives "alpha" and "beta" and goes on.
                // "alpha" alone leaves group 2 empty and is reported as untranslated.
                if (member1 == "" || member2 == "")
                {
                    // On rejection the original line fills both the source and the output slots,
                    // so the output is never empty or partly rewritten.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Placeholders are filled with ordinal, case-sensitive String.Replace, every
                    // occurrence at once, in number order. Later steps also search text already
                    // inserted. If group 1 captured "member2" and group 2 "X", the template
                    // "member1 member2" becomes "member2 member2" and then "X X".
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                    // The filled template is used as a regex replacement string, so $-sequences in
                    // it are expanded: $0 or $1 insert match text and $$ yields one $. With a
                    // pattern anchored by ^ and $, the whole line is replaced. An unanchored
                    // pattern replaces only the matched span and keeps the rest.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // The entry identifies the failing rule by its pattern, not by the command line
                // being translated.
                Lgr.Error(cisco + "翻译失败：" + ex);
                // The error is wrapped in a plain Exception whose message is the whole original
                // text, stack trace included. The original type and InnerException are not kept,
                // so callers can only catch Exception.
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule33


        #region TranslatorRule34


        /// <summary>
        /// 创建ACL组
        /// </summary>
        /// <param name="cisco">
        /// (?x)(?i)^\s*(object-group service) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// object-group service member1 </param>
        public TranslatorResult ACLViewConfig34(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // Three groups are read here, so the pattern must define at least three capturing
                // groups. With only two, Groups[3] reads as an empty string and the check below
                // returns false for every line.
                var member3 = match.Groups[3].ToString();
                // For ^\s*(\S+)\s+(\S+)\s+(\S+)\s*$, the line "object-group service WEB" gives
                // "object-group", "service" and "WEB". Dropping the last word leaves no match and
                // an untranslated result.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A template that spells a placeholder as "Member1" is left unfilled, because
                    // String.Replace here is case-sensitive even though the pattern match is not.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // Logging happens before the rethrow, so each failure is recorded here even when a
                // caller later handles the wrapped exception.
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule34


        #region TranslatorRule35


        /// <summary>
        /// 创建ACL组
        /// </summary>
        /// <param name="cisco">
        /// (?x)(?i)^\s*(object-group network) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// object-group network member1
        /// </param>
        public TranslatorResult ACLViewConfig35(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Case folding follows the current culture, because RegexOptions.CultureInvariant
                // is not given.
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                // A line passes only when groups 1 to 3 each capture at least one character.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Each Replace returns a new string and the result is reassigned to the local
                    // h3c, so the caller's template string is not altered.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule35


        #region TranslatorRule36


        /// <param name="cisco">
        /// (?x)(?i)^\s*(time-range) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// time-range member1
        /// </param>
        public TranslatorResult ACLViewConfig36(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                // For ^\s*(time-range)\s+(\S+)\s*(.*?)\s*$, "time-range WORK" leaves the lazy
                // group 3 empty, so the line is reported untranslated. "time-range WORK daily"
                // passes with group 3 "daily".
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule36


        #region TranslatorRule37


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ipv6 access-list) \s* (.*?) \s* $
        /// </param>
        public TranslatorResult ACLViewConfig37(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                // The condition here is the same three-capture check as in the time-range rule.
                // Only the pattern and template passed by the caller make this rule differ.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A template naming only member1 still runs all three Replace calls. The calls
                    // for member2 and member3 simply find nothing to change.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule37


        #region TranslatorRule38
        /// <param name="cisco">
        /// (?x)(?i)^\s*(ipv6 access-list) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// acl ipv6 name member1
        /// </param>
        public TranslatorResult ACLViewConfig38(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // Only two groups are checked here, so a third capture may be empty without
                // blocking translation. It stays reachable from the template as $3 during the
                // final Replace.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Only member1 and member2 are filled, so a literal "member3" in the template
                    // passes through to the output unchanged.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule38


        #region TranslatorRule39


        /// <summary>
        /// zone-pair
        /// </summary>
        /// <param name="cisco">
        /// (?x)(?i)^\s*(zone-pair security) \s* (.*?) \s* (source) \s* (.*?) \s* (destination) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// security zone source member1 destination member2
        /// zone-pair security source member1 destination member2
        /// </param>
        public TranslatorResult ACLViewConfig39(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // Only groups 1 to 3 are read. Groups past 3 are not checked for content, but $4,
                // $5 and so on in the template can still pull them into the output.
                var member3 = match.Groups[3].ToString();
                // For ^\s*(\S+)\s+(\S+)\s+(\S+)\s+source\s+(\S+)\s+destination\s+(\S+)\s*$ on
                // "zone-pair security ZP source IN destination OUT", groups 1 to 3 are
                // "zone-pair", "security" and "ZP" and pass. Groups 4 and 5 hold "IN" and "OUT".
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Template text outside the placeholders is copied as is, including line
                    // breaks. A template holding two commands on separate lines produces both in
                    // the one output string.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }

        #endregion TranslatorRule39


        #region TranslatorRule40


        /// <param name="cisco">
        /// (?x)(?i)^\s*(class-map match-all) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// traffic classifier member1
        /// </param>
        public TranslatorResult ACLViewConfig40(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // For ^\s*(\S+\s\S+)\s*(.*?)\s*$ and "class-map match-all   ", the spaces go to
                // the first \s*. That leaves group 2 empty, so the line is rejected.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }

        #endregion TranslatorRule40


        #region TranslatorRule41


        /// <summary>
        /// Unlike its neighbours, this rule does no matching itself. It passes the line, pattern
        /// and template to the inherited parseCmd, returns that result unchanged, and adds only the
        /// shared log-and-rethrow handling.
        /// </summary>
        public TranslatorResult ACLViewConfig41(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                // Whatever parseCmd throws is logged with the pattern and rewrapped the same way
                // as in the regex-based rules.
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }

        #endregion TranslatorRule41


        #region TranslatorRule42


        /// <param name="cisco">
        /// (?x)(?i)^\s*(match access-group) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// if-match member1
        /// </param>
        public TranslatorResult ACLViewConfig42(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // An empty line always comes back untranslated, since no group can capture text
                // from it.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                    // The Regex built above is reused for the replacement. The replacement pass
                    // therefore sees the same options and groups as the match that produced the
                    // member values.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule42


        #region TranslatorRule43


        /// <param name="cisco">
        /// (?x)(?i)^\s*(policy-map type inspect) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// traffic behavior member1
        /// </param>
        public TranslatorResult ACLViewConfig43(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                // One empty capture out of three is enough for rejection. Which one failed is not
                // recorded, since the result carries only the flag and the unchanged line.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Captured values are inserted raw. Spaces that a group itself captured reach
                    // the output.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule43


        #region TranslatorRule44
        /// <param name="cisco">
        /// (?x)(?i)^\s*(action) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// action member1
        /// </param>
        public TranslatorResult ACLViewConfig44(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                // With ^\s*(action)\s+(\S+)\s*$, "action pass" gives "action" and "pass". "ACTION
                // PASS" matches too because of IgnoreCase, and the captures keep the line's own
                // upper-case spelling.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                    // The replacement is expanded per match, so a template containing $2 inserts
                    // group 2 of the match being replaced. For a single match that is the value
                    // member2 already holds.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule44


        #region TranslatorRule45


        /// <param name="cisco">
        /// (?x)(?i)^\s*(policy-map type inspect) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1
        /// </param>
        public TranslatorResult ACLViewConfig45(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                // The comparison with "" is ordinal equality, so a capture made only of whitespace
                // counts as non-empty and passes.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    // Output is produced even if the template holds none of the placeholders. The
                    // matched text is then replaced by the template alone, with only $-sequences
                    // expanded.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule45


        #region TranslatorRule46


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1
        /// </param>
        public TranslatorResult ACLViewConfig46(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Captured text is not escaped before it enters the replacement string. A name
                    // like "A$1" on the line is expanded again by the final Replace, where $1
                    // becomes group 1's text.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule46


        #region TranslatorRule47


        /// <param name="cisco">
        /// (?x)(?i)^\s*(security-zone name) \s* (.*?) \s* (import) \s* (.*?) \s* $
        /// </param>
        public TranslatorResult ACLViewConfig47(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                // For five \S+ groups separated by \s+, "security-zone name DMZ import IF1" gives
                // "security-zone", "name", "DMZ", "import" and "IF1". A line without the last word
                // has no match and returns false.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // "member1" cannot occur inside "member2" to "member5", so filling it first
                    // never damages another placeholder.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule47


        #region TranslatorRule48


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (from) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1 inbound
        /// </param>
        public TranslatorResult ACLViewConfig48(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                // Four captures are required, so the pattern needs at least four groups. A fifth
                // group, if present, is neither checked nor filled but stays available as $5.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule48


        #region TranslatorRule49


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (to) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1 outbound
        /// </param>
        public TranslatorResult ACLViewConfig49(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                // A group holding only a literal keyword, such as (to), captures that keyword
                // whenever the line matches. In effect only the variable groups can fail this
                // check.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule49


        #region TranslatorRule50


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (from) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1 outbound
        /// </param>
        public TranslatorResult ACLViewConfig50(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                // Lines are not trimmed before matching, so the pattern itself must allow for
                // leading or trailing whitespace, as ^\s* and \s*$ do.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    // If an unanchored pattern matches more than once, every match is replaced
                    // with the same filled text. The $-references in it are taken from each match
                    // in turn.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule50


        #region TranslatorRule51


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (default) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1
        /// </param>
        public TranslatorResult ACLViewConfig51(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                // With ^\s*(\S+)\s+(\S+)\s+(\S+)(\s+\S+)?\s*$, "a b c" leaves group 4 empty and is
                // rejected. "a b c d" passes with group 4 " d", leading space included.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule51


        #region TranslatorRule52


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (from) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1 outbound
        /// </param>
        public TranslatorResult ACLViewConfig52(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // The template is refilled on each call from the caller's h3c argument.
                    // Nothing is cached, so the same template can serve any number of lines.
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not retried. The first failure ends the call after logging.
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule52


        #region TranslatorRule53


        /// <param name="cisco">
        /// (?x)(?i)^\s*(service-policy type inspect) \s* (.*?) \s* (from) \s* (.*?) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1 outbound
        /// </param>
        public TranslatorResult ACLViewConfig53(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    // A successful result can carry output identical to the input; a template of
                    // "$0" copies the whole match back. The flag, not a text comparison, tells
                    // whether the rule applied.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule53


        #region TranslatorRule54


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ip access-list extended) \s* (.*?) \s* (at) \s* $
        /// </param>
        /// <param name="h3c">
        /// qos policy member1
        /// </param>
        public TranslatorResult ACLViewConfig54(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                // For ^\s*(ip)\s+(access-list)\s+(extended)\s+(\S+)\s*$ and "ip access-list
                // extended WEB-IN", the four captures are "ip", "access-list", "extended" and
                // "WEB-IN".
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule54


        #region TranslatorRule55


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ip access-list extended) \s* (.*?) \s* (at) \s* $
        /// </param>
        /// <param name="h3c">
        /// acl name member1 category member2
        /// </param>
        public TranslatorResult ACLViewConfig55(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Placeholders may appear in any order and more than once in the template, and
                    // every occurrence gets the same value. With group 4 = "WEB", "acl name
                    // member4" becomes "acl name WEB".
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule55


        #region TranslatorRule56


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ip access-list extended) \s* (.*?) \s* (at) \s* $
        /// </param>
        /// <param name="h3c">
        /// acl name member1 autoqd member2
        /// </param>
        public TranslatorResult ACLViewConfig56(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Replace matches substrings, not whole words. A template token "member12"
                    // becomes the group-1 value followed by "2".
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule56


        #region TranslatorRule57


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ip access-list extended) \s* (.*?) \s* (at) \s* $
        /// </param>
        /// <param name="h3c">
        /// acl name member1 countsp enabled
        /// </param>
        public TranslatorResult ACLViewConfig57(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    // Regex.Replace scans the original cmd_Proto, not the filled template, so the
                    // template itself is never matched against the pattern.
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                // The pattern in this log line is the only per-rule identifier the entry carries.
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule57


        #region TranslatorRule58


        /// <param name="cisco">
        /// (?x)(?i)^\s*(ip access-list extended) \s* (.*?) \s* (at) \s* $
        /// </param>
        /// <param name="h3c">
        /// acl name member1 countsp disabled
        /// </param>
        public TranslatorResult ACLViewConfig58(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                var regCisco = new Regex(cisco, RegexOptions.IgnoreCase);
                var match = regCisco.Match(cmd_Proto);
                var member1 = match.Groups[1].ToString();
                var member2 = match.Groups[2].ToString();
                var member3 = match.Groups[3].ToString();
                var member4 = match.Groups[4].ToString();
                var member5 = match.Groups[5].ToString();
                // With five \S+ groups and "ip access-list extended ACL1 at", the captures are
                // "ip", "access-list", "extended", "ACL1" and "at". All are non-empty, so the line
                // is translated.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                    return new TranslatorResult(true, cmd_Proto, regCisco.Replace(cmd_Proto, h3c));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex);
                // The wrapper gives every rule's failure the same exception type. Only the message
                // and the logged pattern tell them apart.
                throw new Exception(ex.ToString());
            }
        }


        #endregion TranslatorRule58


        #endregion Rules
    }
}
