/*
 * Converts one configuration command at a time through regex capture and template filling. Each
 * public method compiles the source pattern it receives case-insensitively, matches it against the
 * command and reads a fixed number of capture groups, three to six depending on the method. If any
 * group is empty, the command comes back unchanged with a failure flag. Otherwise the placeholders
 * member1 to memberN in the target template are filled in order, and the pattern's match in the
 * command is replaced by the filled template. The methods keep no fields of their own, so their
 * call order does not matter, and any error inside them is logged and rethrown as a plain
 * Exception.
 */
#region
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
#endregion

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    internal partial class ACLViewConfig :RuleService
    {
        /// <summary>
        /// Handles patterns with three capture groups. cmd_Proto is the command line, cisco is the
        /// source-syntax regex and h3c is the template holding member1 to member3. The result
        /// carries a success flag, the original command and the output text.
        /// </summary>
        public TranslatorResult ACLViewConfig156(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // The pattern is compiled on every call, and IgnoreCase lets keywords match
                // whatever letter case the command uses. An invalid pattern throws
                // ArgumentException here, which the catch block below logs and rethrows.
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                // Reading Groups never throws, even after a failed match. A failed match, or an
                // index past the pattern's last group, yields a group whose value is the empty
                // string, so the check below catches both cases.
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                // An empty value counts as missing, so a group that took part but captured
                // nothing, such as (\d*) over no digits, also fails the rule. On failure the input
                // is returned as both original and output, so the line is kept as it was.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Placeholders are plain text, not regex. Every occurrence of member1 in the
                // template is swapped for the captured value, so a template may use the same value
                // twice.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                // regex.Replace rewrites the match in cmd_Proto and keeps the text outside it, so
                // an unanchored pattern leaves the surrounding words in place. The template also
                // acts as a replacement pattern, so $1-style references and $$ in it are expanded.
                // Trace: pattern access-list (\d+) (permit|deny) (\S+) on "access-list 10 permit
                // any" with template "rule member1 member2 member3" gives "rule 10 permit any".
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                // The log line joins the source pattern, the phrase meaning "translation failed:"
                // and the full exception text, so a failing rule can be found in the log by its
                // pattern.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // The new Exception holds the original type, message and stack only as text in its
                // message, and its InnerException is null. A caller catching a specific type such
                // as ArgumentException will therefore not see it.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as ACLViewConfig156 but with four groups, and the template uses member1 to
        /// member4. A pattern with only three groups always fails here, because Groups[4] is then
        /// empty.
        /// </summary>
        public TranslatorResult ACLViewConfig157(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // If the template lacks one of the placeholders, that captured value is dropped
                // from the output and the result is still reported as a success.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                // Only the first match's groups fill the template. If the pattern matches more
                // than once in the command, every match is replaced by that same filled text.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Four-group rule with the same flow as ACLViewConfig157. The pattern and template passed
        /// in decide which command it converts; nothing in the body ties it to one command.
        /// </summary>
        public TranslatorResult ACLViewConfig158(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex=new Regex(cisco,RegexOptions.IgnoreCase);
                // Match takes the leftmost match in cmd_Proto. A null command throws
                // ArgumentNullException, which ends in the catch block.
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 =="" || member3 =="" || member4 =="")
                {
                    return new TranslatorResult(false,cmd_Proto,cmd_Proto);
                }

                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",EscapeCapture(member4));
                // Success here means only that all four groups were non-empty. The output can
                // still equal the input if the template rebuilds the same text.
                return new TranslatorResult(true,cmd_Proto,regex.Replace(cmd_Proto,h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败："+e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Three-group rule, following the same steps as ACLViewConfig156.
        /// </summary>
        public TranslatorResult ACLViewConfig159(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                // Example: if the groups capture "10", "" and "any", the second test is true, and
                // failure is returned with the command unchanged before the template is touched.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Strings are immutable and h3c is a by-value parameter, so reassigning it changes
                // only the local copy. The caller's template stays intact for the next command.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Four-group rule with the same contract as ACLViewConfig158.
        /// </summary>
        public TranslatorResult ACLViewConfig160(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // The Regex instance is built per call and not kept, so the pattern is parsed
                // again for each command processed.
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // String.Replace compares ordinally and is case-sensitive, even though the pattern
                // ignores case. A template spelling Member1 with a capital letter is therefore
                // left as written.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Four-group rule following the steps of ACLViewConfig160.
        /// </summary>
        public TranslatorResult ACLViewConfig161(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                // The || chain stops at the first empty value, and the order of the tests does not
                // change the outcome.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3))
                    .Replace("member4", EscapeCapture(member4));
                // Trace: pattern (\S+) (\S+) (\S+) (\S+) on "a b c d" with template "member4
                // member3 member2 member1" yields "d c b a", so a template can reorder values
                // freely.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Four-group rule with the same contract as ACLViewConfig161.
        /// </summary>
        public TranslatorResult ACLViewConfig162(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // IgnoreCase affects matching only. Captured values keep the letter case they had
                // in cmd_Proto, and that case is what reaches the output.
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                // A group that captured a single space passes this test, since only the exact
                // empty string is treated as missing.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3))
                    .Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Three-group rule with the same flow as ACLViewConfig159.
        /// </summary>
        public TranslatorResult ACLViewConfig163(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // Spaces in the pattern are matched literally because IgnorePatternWhitespace is
                // not set. A pattern written with single spaces fails on a command with doubled
                // spaces unless it uses \s+.
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    // A command that does not fit is an ordinary outcome reported through the
                    // flag. Only errors raised while compiling, matching or replacing reach the
                    // catch block.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Four-group rule following the steps of ACLViewConfig162.
        /// </summary>
        public TranslatorResult ACLViewConfig164(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                // Group 0, the whole match, is never tested; only groups 1 to 4 decide success. In
                // .NET, named groups are numbered after unnamed ones, so a pattern mixing both
                // must keep the wanted values in the first four numbers.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the same contract as ACLViewConfig164.
        /// </summary>
        public TranslatorResult ACLViewConfig165(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // A pattern with an unbalanced bracket throws while this Regex is built, so
                // neither the check nor the template is reached and the error goes to the log.
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                // When execution gets here the pattern has matched, because a failed match leaves
                // every group empty and returns above. This Replace therefore always finds at
                // least one match to rewrite.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule following the steps of ACLViewConfig165.
        /// </summary>
        public TranslatorResult ACLViewConfig166(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // No captured value reaching this step is empty, so every placeholder present in
                // the template is replaced by at least one character.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the same contract as ACLViewConfig166.
        /// </summary>
        public TranslatorResult ACLViewConfig167(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                // Example: pattern (\w+)-(\w+)-(\w+)-(\w*) on "x-y-z-" captures an empty fourth
                // group, so the command is returned unchanged with the flag false.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule following the steps of ACLViewConfig167.
        /// </summary>
        public TranslatorResult ACLViewConfig168(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                // The filled template replaces only the matched span. A command with trailing text
                // after an unanchored match keeps that text after the converted part.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Six-group rule: all six values must be non-empty, so one missing field makes the whole
        /// command fail and be kept as written.
        /// </summary>
        public TranslatorResult ACLViewConfig169(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                var member5 = m.Groups[5].ToString();
                var member6 = m.Groups[6].ToString();
                // Requiring six groups means a pattern with five or fewer groups always fails
                // here, since Groups[6] is then empty.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The single-digit names member1 to member6 are not prefixes of one another, so
                // each Replace touches only its own placeholder. A name such as member10 would be
                // hit first by the member1 step.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).
                    Replace("member4", EscapeCapture(member4)).Replace("member5", EscapeCapture(member5))
                    .Replace("member6", EscapeCapture(member6));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Three-group rule with the same flow as ACLViewConfig163.
        /// </summary>
        public TranslatorResult ACLViewConfig170(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                // A pattern may define more than three groups, but only the first three are tested
                // and used; any further captures are ignored.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Three-group rule following the steps of ACLViewConfig170.
        /// </summary>
        public TranslatorResult ACLViewConfig171(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                // A template containing text like $2 also receives the second group through regex
                // substitution, alongside any member2 placeholder filled above.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Three-group rule with the same flow as ACLViewConfig171.
        /// </summary>
        public TranslatorResult ACLViewConfig1711(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Five-group rule: values 1 to 5 must all be non-empty before the template is filled.
        /// </summary>
        public TranslatorResult ACLViewConfig172(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                var member5 = m.Groups[5].ToString();
                // Example: pattern (\S+) (\S+) (\S+) (\S+)(?: (\S+))? on "a b c d" leaves group 5
                // empty because the optional part did not take part, so the rule fails even though
                // the pattern matched.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The five placeholders are filled in order from member1 to member5 within one
                // expression, and the result is assigned back to the local template.
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4)).
                    Replace("member5", EscapeCapture(member5));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the same flow as ACLViewConfig160.
        /// </summary>
        public TranslatorResult ACLViewConfig173(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule following the steps of ACLViewConfig173.
        /// </summary>
        public TranslatorResult ACLViewConfig174(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the same contract as ACLViewConfig174.
        /// </summary>
        public TranslatorResult ACLViewConfig175(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                // The result pairs the untouched command with the rewritten one, so the caller has
                // both the source line and its converted form.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Six-group rule with the same flow as ACLViewConfig169.
        /// </summary>
        public TranslatorResult ACLViewConfig176(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                var member5 = m.Groups[5].ToString();
                var member6 = m.Groups[6].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4)).
                    Replace("member5", EscapeCapture(member5)).Replace("member6", EscapeCapture(member6));
                // Trace: six captures "1" to "6" with template "member6 member1" give "6 1" in
                // place of the match; the other four values are dropped because the template does
                // not name them.
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Three-group rule following the steps of ACLViewConfig177's neighbours with three groups,
        /// such as ACLViewConfig163.
        /// </summary>
        public TranslatorResult ACLViewConfig177(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the same flow as ACLViewConfig178's four-group neighbours, such as
        /// ACLViewConfig175.
        /// </summary>
        public TranslatorResult ACLViewConfig178(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Five-group rule with the same flow as ACLViewConfig172.
        /// </summary>
        public TranslatorResult ACLViewConfig179(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                var regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match m = regex.Match(cmd_Proto);
                var member1 = m.Groups[1].ToString();
                var member2 = m.Groups[2].ToString();
                var member3 = m.Groups[3].ToString();
                var member4 = m.Groups[4].ToString();
                var member5 = m.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", EscapeCapture(member1))
                    .Replace("member2", EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4)).
                    Replace("member5", EscapeCapture(member5));
                return new TranslatorResult(true, cmd_Proto, regex.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                // As in every rule here, the log names the pattern rather than the command, so the
                // command that failed does not appear in the log line.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
