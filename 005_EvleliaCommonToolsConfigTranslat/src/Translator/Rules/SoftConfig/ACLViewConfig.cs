/*
 * Rewrites one configuration line per call. Each public ACLViewConfigN method takes the source
 * line, a regular-expression pattern for the source syntax and a target template, and returns a
 * TranslatorResult saying whether the line was rewritten. Single-value rules go through parseCmd,
 * which formats group 1 into the template's {0} slot. The other methods compile the pattern
 * case-insensitively and put groups 1 to 2 or 1 to 3 in place of the literal template tokens
 * member1, member2 and member3. A line that fails to match, or that has an empty required capture,
 * comes back unchanged. Calls share no state, and failures are logged and rethrown.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    partial class ACLViewConfig : RuleService
    {
        /// <summary>
        /// 一般语句翻译
        /// </summary>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            // Handles rules with one captured value: it takes group 1 of the source pattern,
            // formats it into the template and swaps each match in the line for the result. reg
            // starts as null and only gets a value through the out parameter of isMatch. It is
            // read only after isMatch reports a match, and the rewrite step below needs a
            // non-empty name, which can only be set inside that branch.
            Regex reg = null;
            string dest_Pro = string.Empty;
            // This result is filled through property setters rather than the three-argument
            // constructor used elsewhere. Both branches set all three properties.
            TranslatorResult result = new TranslatorResult();
            try
            {
                // name stays empty unless the line matched, and an empty name is what sends
                // control to the unchanged branch.
                string name = string.Empty;
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    // Only group 1 is read, so any further groups in the pattern are matched but
                    // never carried over. For example, a capture of "3001" gives name "3001".
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    name = gc[1].ToString();
                }
                // An empty group 1 counts as no translation. This happens when the match failed,
                // and also when the group matched zero characters on a line that did match.
                if (name != null && !name.Equals(""))
                {
                    // The template holds the name in a {0} slot: "acl number {0}" with name "3001"
                    // gives "acl number 3001". A "{1}" or a lone brace in the template makes
                    // string.Format throw, and control goes to the catch below.
                    string replacement = string.Format(h3c, name);
                    // Regex.Replace puts it in place of every match of the pattern in the line
                    // and keeps any text outside the matches. The text is read as a replacement
                    // pattern, so a "$" sequence in it is expanded rather than copied.
                    dest_Pro = reg.Replace(cmd_Proto, replacement);
                    // The flag comes from the capture, not from comparing texts, so it is true
                    // even when the rewritten line equals the source.
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = dest_Pro;
                }
                else
                {
                    // When nothing is captured, the template is never used and the result carries
                    // the original line as both source and destination.
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                // The log entry starts with the pattern for context. The new Exception holds the
                // original only as message text, with no inner exception, so its type is lost to
                // callers.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Single-capture rule that goes through parseCmd, so its template needs a {0} slot. A
        /// failure inside parseCmd has already been logged there, so this catch logs it a second
        /// time and wraps its text again.
        /// </summary>
        public TranslatorResult ACLViewConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Rethrowing as new Exception(ex.ToString()) nests the earlier message, so the
                // final text holds the original stack trace inside two layers of wrapping.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Same single-capture flow as ACLViewConfig1. If the pattern has extra groups, they still
        /// take part in matching, but only group 1 reaches the output.
        /// </summary>
        public TranslatorResult ACLViewConfig2(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Two-capture form. It compiles the pattern itself with IgnoreCase, so letter case in the
        /// line does not block a match. It fills the literal tokens member1 and member2 instead of
        /// format slots.
        /// </summary>
        public TranslatorResult ACLViewConfig3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A new Regex is built on every call. A malformed pattern throws ArgumentException
                // here, and a null pattern throws ArgumentNullException; both go to the catch.
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                // Only the first match supplies the captures, although the final Replace rewrites
                // every match in the line.
                Match m = reg.Match(cmd_Proto);
                // On a failed match, or for a group number the pattern lacks, Groups[n] returns an
                // empty group rather than throwing. A miss therefore shows up as an empty string.
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                // Any empty capture leaves the line unchanged. A pattern with fewer than two
                // groups can therefore never produce a change.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                // The filled template replaces each match in the line. Like in parseCmd, it is
                // read as a replacement pattern, so "$" sequences in the template or in the
                // captured values are expanded.
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Single-capture rule through parseCmd. A template with no {0} slot still yields a change:
        /// string.Format returns the template as it is, and the flag stays true.
        /// </summary>
        public TranslatorResult ACLViewConfig4(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Single-capture rule through parseCmd. A null template only throws after a successful
        /// capture, because a non-matching line returns before the template is used.
        /// </summary>
        public TranslatorResult ACLViewConfig5(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Three-capture form. Groups 1 to 3 must all be non-empty, so a line where an optional
        /// third group matched nothing stays untranslated as a whole.
        /// </summary>
        public TranslatorResult ACLViewConfig6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                // For example, captures "10", "tcp" and "80" pass this check, but "10", "tcp" and
                // "" return the line unchanged.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // member3 is filled last. With the captures above, the template "rule member1
                // permit member2 destination-port eq member3" becomes "rule 10 permit tcp
                // destination-port eq 80".
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow, the same as ACLViewConfig3. If a token is left out of the template,
        /// its value is dropped, but the result is still flagged as changed.
        /// </summary>
        public TranslatorResult ACLViewConfig7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. Groups after the second take part in matching but are never copied
        /// into the output.
        /// </summary>
        public TranslatorResult ACLViewConfig8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Single-capture rule through parseCmd. A failure is logged both in parseCmd and here, so
        /// each failing line gives two log entries.
        /// </summary>
        public TranslatorResult ACLViewConfig9(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Three-capture flow. A null source line makes reg.Match throw ArgumentNullException,
        /// which is logged and rethrown as a plain Exception.
        /// </summary>
        public TranslatorResult ACLViewConfig10(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. Numbered groups count opening parentheses from left to right, and
        /// .NET numbers named groups after the unnamed ones, so member3 is not necessarily the
        /// third group written.
        /// </summary>
        public TranslatorResult ACLViewConfig11(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. IgnoreCase only affects matching: the captured values keep the letter
        /// case of the source line.
        /// </summary>
        public TranslatorResult ACLViewConfig12(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. The pattern is compiled again for every line, so a malformed pattern
        /// fails on each call rather than once.
        /// </summary>
        public TranslatorResult ACLViewConfig13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. Text outside the match survives the rewrite. With an unanchored
        /// pattern that matches mid-line, the leading and trailing text stays around the filled
        /// template.
        /// </summary>
        public TranslatorResult ACLViewConfig14(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. Each token is replaced wherever it occurs, so a token written twice
        /// in the template appears twice in the output.
        /// </summary>
        public TranslatorResult ACLViewConfig15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. The source piece of the result is always the untouched input line,
        /// whether or not it changed.
        /// </summary>
        public TranslatorResult ACLViewConfig16(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. Captures come only from the first match, so if the pattern matches
        /// more than once in a line, every match is replaced with the same filled text.
        /// </summary>
        public TranslatorResult ACLViewConfig17(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. Tokens are matched in the template by ordinal, case-sensitive
        /// comparison, so "Member1" is not filled.
        /// </summary>
        public TranslatorResult ACLViewConfig18(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. A captured value containing "$" takes part in replacement-pattern
        /// expansion once it is placed in the template.
        /// </summary>
        public TranslatorResult ACLViewConfig19(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. A null template only raises NullReferenceException after both captures
        /// are non-empty; a non-matching line returns first.
        /// </summary>
        public TranslatorResult ACLViewConfig20(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. member1 is filled before member2, so the output depends on that order
        /// whenever a captured value contains token text.
        /// </summary>
        public TranslatorResult ACLViewConfig21(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Single-capture rule through parseCmd. A literal brace in the template must be doubled,
        /// as "{{" or "}}", or string.Format throws.
        /// </summary>
        public TranslatorResult ACLViewConfig22(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Single-capture rule through parseCmd. A line that matches but leaves group 1 empty is
        /// returned unchanged, just like a non-matching line.
        /// </summary>
        public TranslatorResult ACLViewConfig23(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Single-capture rule through parseCmd. Pattern matching goes through isMatch, not through
        /// a direct IgnoreCase Regex, so case handling follows that helper.
        /// </summary>
        public TranslatorResult ACLViewConfig24(string cmd_Proto, string cisco, string h3c)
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

        /// <summary>
        /// Two-capture flow. Every match in the line is replaced by the same filled template.
        /// </summary>
        public TranslatorResult ACLViewConfig25(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. Any failure reaches callers as a plain Exception, with the original
        /// type kept only in the message text.
        /// </summary>
        public TranslatorResult ACLViewConfig26(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow. An empty first capture stops translation before the second capture is
        /// even checked.
        /// </summary>
        public TranslatorResult ACLViewConfig27(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. A pattern with only two groups leaves member3 empty, so this rule
        /// never changes a line.
        /// </summary>
        public TranslatorResult ACLViewConfig28(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. The destination text is built only after all three captures pass the
        /// empty check.
        /// </summary>
        public TranslatorResult ACLViewConfig29(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Three-capture flow. A template with no tokens still replaces the match and is flagged as
        /// a change.
        /// </summary>
        public TranslatorResult ACLViewConfig30(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                string member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Two-capture flow. The result flags a change because both captures are non-empty, even
        /// when the rewritten line equals the source.
        /// </summary>
        public TranslatorResult ACLViewConfig31(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Two-capture flow, the same as ACLViewConfig31. The pattern and template passed in are
        /// the only difference between these rules.
        /// </summary>
        public TranslatorResult ACLViewConfig32(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = reg.Match(cmd_Proto);
                string member1 = m.Groups[1].ToString();
                string member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
