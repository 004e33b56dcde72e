/*
 * Holds a set of rule methods that each translate one access-list view command line from a source
 * pattern into a target template. Every method builds a case-insensitive regex from the pattern
 * and reads a fixed number of numbered groups from the first match. If any of those groups is
 * empty, it returns the line unchanged with a false flag. Otherwise it writes the captured values
 * over the placeholders member1 to memberN in the template and lets the regex rewrite every match
 * in the line with that text. The methods keep no state between calls and share only Lgr, so they
 * can be called in any order; they differ only in how many groups they demand.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    partial class ACLViewConfig : RuleService
    {
        /// <summary>
        /// Demands four groups. The caller supplies the line, the source pattern and the target
        /// template, and nothing is cached, so the pattern is parsed again on every call.
        /// </summary>
        public TranslatorResult ACLViewConfig108(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // IgnoreCase lets keywords match in any letter case, but captured values keep the
                // case they had in the line. An invalid or null pattern throws here and ends in
                // the catch block below, as does a null cmd_Proto in Match.
                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                // Match keeps only the first match. When nothing matches, m is an unsuccessful
                // match whose groups all read as empty strings, so a line this rule does not fit
                // becomes a failed result rather than an exception.
                Match m = r.Match(cmd_Proto);
                // Numbering starts at 1 because group 0 is the whole match. Asking for a group
                // number the pattern does not define also gives an empty group rather than an
                // error, so a pattern with fewer than four groups makes this rule fail on every
                // line.
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                // An empty string stands for a missing part, whether the group took no part in the
                // match or matched zero characters; either way the rule declines. A value of only
                // spaces counts as present. Groups past the fourth are never inspected.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    // The line is passed back as both source and output with a false flag. h3c is
                    // not touched on this path, so a null template can only throw on the success
                    // path.
                    return new TranslatorResult(false,cmd_Proto,cmd_Proto);
                }
                // Replacements run in order on the growing string, so text inserted for member1 is
                // itself searched for member2 and the later placeholders. Example: template "rule
                // member1 member3 member2 member4" with captures 5, deny, ip, any gives "rule 5 ip
                // deny any".
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                // r.Replace rewrites every match of the pattern in the line and keeps text outside
                // the matches. The filled template is used as a .NET replacement string, so any $
                // sequences in it are read as group substitutions. With a pattern anchored to the
                // whole line, the output is exactly the filled template.
                return new TranslatorResult(true,cmd_Proto,r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                // Logs the failing pattern followed by the full exception text, stack trace
                // included, before rethrowing.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The new Exception carries only the old one's text as its message. The original
                // exception type and InnerException are not kept, so callers can tell errors apart
                // only by that text.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Same flow as ACLViewConfig108, but it demands five groups, so the pattern must define at
        /// least five capturing groups and all of them must be non-empty.
        /// </summary>
        public TranslatorResult ACLViewConfig109(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                // A pattern with only four groups leaves member5 empty here, so this rule would
                // return every line untranslated.
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // member5 is filled last, after the first four placeholders are resolved, so its
                // value is the only one not searched again by a later Replace.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Body is identical to ACLViewConfig109. What it translates depends wholly on the cisco
        /// pattern and h3c template passed in.
        /// </summary>
        public TranslatorResult ACLViewConfig110(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                // Every group is required even if the template never names its placeholder. With
                // captures 10, permit, tcp, any, www and template "member2 member1 member5", the
                // output is "permit 10 www", but an empty fourth group would still reject the
                // line.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands five groups, like ACLViewConfig109 and ACLViewConfig110.
        /// </summary>
        public TranslatorResult ACLViewConfig111(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // If the template names a placeholder twice, String.Replace fills every
                // occurrence, so one captured value can appear several times in the output.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands seven groups, the most in this class alongside ACLViewConfig120.
        /// </summary>
        public TranslatorResult ACLViewConfig112(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                string member6 = m.Groups[6].ToString();
                string member7 = m.Groups[7].ToString();

                // All seven must be present, so a single optional group left empty rejects the
                // whole line.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "" || member7 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // Only member1 to member7 are filled. Any other word in the template, such as
                // member8, stays in the output as literal text.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6).Replace("member7", member7);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig113(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" )
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // Case is carried through unchanged. A line written as "PERMIT" still matches a
                // lower-case pattern, and the template receives "PERMIT", not the pattern's
                // spelling.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig114(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                // A non-matching line and a matching line with one empty group look the same to
                // the caller: both come back with a false flag and the original text.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig115(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // The template's own wording is never checked against the captures. A template
                // without any placeholder still succeeds and replaces the match with fixed text.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands six groups, the only rule here with that count.
        /// </summary>
        public TranslatorResult ACLViewConfig116(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                string member6 = m.Groups[6].ToString();

                // The fifth and sixth groups join the same empty-string test, so a sixth group
                // that is optional in the pattern makes this rule fail whenever it is absent.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // Six placeholders are filled in ascending order before the filled template is
                // applied to the line.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig117(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace, so the log
                // entry holds the pattern followed by all of these.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig118(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // No trimming is done, so spaces captured inside a group are copied into the
                // output as they are.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig119(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                // Captured text is part of the replacement string handed to r.Replace. A value
                // containing "$1" is expanded there to group 1 of each match instead of being
                // copied literally.
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands seven groups, with the same checks as ACLViewConfig112.
        /// </summary>
        public TranslatorResult ACLViewConfig120(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                string member6 = m.Groups[6].ToString();
                string member7 = m.Groups[7].ToString();

                // The output is produced only when all seven groups hold text; otherwise the line
                // passes through untouched.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "" || member7 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6).Replace("member7", member7);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig121(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                // The test compares with "" by value, so Group.ToString() on a missing group must
                // give an empty string, which it does for unsuccessful groups.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig122(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                // An unanchored pattern can match more than once in a line. Each match is replaced
                // by the same filled text, built from the first match's groups only.
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig123(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                // The check runs before any template work, so a rejected line costs only the regex
                // match.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig124(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // The h3c parameter is reassigned to the filled text. The caller's string is left
                // as it was, because strings are immutable.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig125(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // With captures 3, permit, udp, any and template "member1 member2 member3
                // member4", the output reads "3 permit udp any".
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig126(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // Placeholder names are matched case-sensitively by String.Replace, so "Member1"
                // in a template is not filled, unlike the pattern match on the line.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig127(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // After this chain, no member1 to member4 placeholder remains in the template
                // unless a captured value itself contains one.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig128(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // The filled text replaces only the matched span, so anything in the line before
                // or after the match is kept beside the translated part.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig129(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                // When the pattern has more than five groups, the extra captures are ignored and
                // any member6 placeholder stays in the output as written.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands four groups.
        /// </summary>
        public TranslatorResult ACLViewConfig130(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();

                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                // The log entry is written before the rethrow, so the failing pattern is recorded
                // even if the caller discards the exception.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Demands five groups.
        /// </summary>
        public TranslatorResult ACLViewConfig131(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex r = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = r.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                string member4 = m.Groups[4].ToString();
                string member5 = m.Groups[5].ToString();
                // The check follows the group reads directly, but the rule is the same as in the
                // other five-group methods: any empty value returns the line untranslated.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false,
                        cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true,
                    cmd_Proto, r.Replace(cmd_Proto, h3c));

            }
            catch (Exception ex)
            {
                // As in every method here, errors from the regex, a null argument or the template
                // chain all reach this block and are rethrown as a plain Exception.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
