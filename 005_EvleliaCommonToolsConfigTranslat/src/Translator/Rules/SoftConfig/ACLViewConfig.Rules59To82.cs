/*
 * Translates single configuration command lines with regular-expression rules, where each public
 * method is one rule that takes the source line, a source-side pattern in cisco and a target-side
 * template in h3c. A rule matches the pattern case-insensitively and reads a fixed number of
 * numbered capture groups, from three to seven depending on the rule. If every capture is
 * non-empty, it substitutes them for the member1 to memberN placeholders in the template and
 * rewrites the matched text of the line with the rendered template. If any capture is empty, the
 * rule returns the line untouched with a false flag. The rules share no state beyond the Lgr
 * logger and build their own Regex on every call, so they can be called in any order.
 */
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    partial class ACLViewConfig :RuleService
    {
        private static string EscapeCapture(string value)
        {
            return value.Replace("$", "$$");
        }
        /// <summary>
        /// Seven-capture rule returning TranslatorResult(success flag, original line, output line).
        /// Example: pattern "^p (\w+) (\w+) (\w+) (\w+) (\w+) (\w+) (\w+)$", line "P a b c d e f g"
        /// and template "q member7 member1" give true with output "q g a", because IgnoreCase lets
        /// "P" match "p" and the whole line is the match.
        /// </summary>
        public TranslatorResult ACLViewConfig59(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is parsed again on every call and never cached. An invalid pattern
                // or a null cisco throws here, and that exception goes to the catch block.
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                // Only the first match supplies the captures. When nothing matches, each Groups[n]
                // is an unsuccessful group with empty text. The same happens when the pattern
                // defines fewer groups than this rule reads, so both cases end in the false
                // branch.
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                string member7 = match.Groups[7].ToString();
                // All seven captures must be non-empty. A group that is optional, or that matched
                // zero characters, counts the same as no match at all, so this rule cannot
                // translate a line in which one field is legitimately blank.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == "") || (member6 == "") || (member7 == ""))
                {
                    // On failure the input goes into both positions, so a caller that keeps the
                    // third value still holds the unchanged line.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Placeholders are replaced by plain, case-sensitive string replacement, so
                    // "Member1" in a template stays literal. A placeholder may appear several
                    // times or not at all, and every occurrence gets the same captured text. h3c
                    // is only a local parameter, so the caller's template string is unchanged.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5)).Replace("member6",
                        EscapeCapture(member6)).Replace("member7", EscapeCapture(member7));
                    // Only the matched text is replaced, so anything before or after the match
                    // survives. If the pattern matches more than once, each match receives the
                    // same text rendered from the first match's captures. h3c is read as a Regex
                    // replacement string, so a $ sequence in it, such as $1, is treated as a
                    // substitution.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                // The log entry starts with the source pattern, which is the only thing in the
                // message that identifies the failing rule, followed by the full exception text
                // including its stack trace.
                Lgr.Error(cisco + "翻译失败：" + ex);
                // The original exception is rethrown wrapped as a plain System.Exception whose
                // message is the original's ToString. A caller catching a specific type such as
                // ArgumentException will not see it, and the original type and stack survive only
                // as text.
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same steps as the seven-capture one: match, require groups 1
        /// to 4 to be non-empty, fill member1 to member4, then rewrite the matched text. Any groups
        /// after the fourth in the pattern are never read.
        /// </summary>
        public TranslatorResult ACLViewConfig60(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A null cisco throws ArgumentNullException from the constructor and a null
                // cmd_Proto throws it from Match; either way the exception is logged and rethrown.
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Only member1 to member4 are substituted, so a member5 left in this rule's
                    // template reaches the output as literal text.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule. A template that names a placeholder twice, such as "member2 member2",
        /// repeats that capture. One that omits a placeholder drops that field from the output,
        /// even though the field is still required in the input.
        /// </summary>
        public TranslatorResult ACLViewConfig61(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // IgnoreCase affects matching only: each capture keeps the case it had in the
                // source line, and that case is what appears in the output.
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // An empty cmd_Proto always lands here, because every capture is a substring of
                // the input and so must be empty.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    // Without RegexOptions.Multiline, ^ anchors only at the very start of
                    // cmd_Proto, so a multi-line input can match only where the pattern allows it
                    // across the whole string.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// The body is identical to the other five-capture rules; the command this rule handles is
        /// set entirely by the cisco and h3c arguments.
        /// </summary>
        public TranslatorResult ACLViewConfig62(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // Groups are numbered by the order of their opening parentheses, so nested groups
                // count, (?:...) groups do not, and named groups are numbered after all unnamed
                // ones. The pattern must place the five wanted fields at those positions.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    // Returning false writes nothing to the log; only exceptions reach Lgr.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Example: pattern "^(\w+)-(\w+) (\d+) (\d+) (\w+)$" on "in-out 3 7 eth"
                    // captures "in", "out", "3", "7" and "eth". The template "member5 member3 to
                    // member4" then renders "eth 3 to 7".
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Six-capture rule that follows the same match, check, fill and rewrite sequence with
        /// member1 to member6.
        /// </summary>
        public TranslatorResult ACLViewConfig63(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                // The check stops at the first empty capture. All six groups have already been
                // read above, so the order of the tests changes nothing in the result.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == "") || (member6 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A member7 in this rule's template is never replaced and is copied to the
                    // output unchanged.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5)).Replace("member6",
                        EscapeCapture(member6));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig64(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // Zero-length captures also fail here. A group such as (\d*) that matches no
                // digits yields "", and the line is left untranslated.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    // Replace searches the line a second time instead of reusing match, with the
                    // same options, so it finds the same first match and any later ones.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule. The success flag is the only signal that the rule applied: it can
        /// return true with an output equal to the input when the rendered template equals the
        /// matched text.
        /// </summary>
        public TranslatorResult ACLViewConfig65(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A template without any placeholder is still applied after a successful
                    // check, so every match is replaced by that fixed text.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule. The template may reorder captures freely: captures a, b, c, d and e
        /// with template "member4 member2" give "d b", dropping a, c and e from the output.
        /// </summary>
        public TranslatorResult ACLViewConfig66(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    // An empty h3c removes the matched text. If the pattern covers the whole line,
                    // the output is "" while the flag is still true.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Seven-capture rule, the largest group count among these rules.
        /// </summary>
        public TranslatorResult ACLViewConfig67(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                string member7 = match.Groups[7].ToString();

                // A pattern with only six groups can never succeed through this method, because
                // group 7 reads as empty and forces the false branch.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == "") || (member6 == "") || (member7 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // member1 is replaced first, but none of the seven placeholder names contains
                    // another, so the order of the chain does not change which placeholders are
                    // filled.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5)).Replace("member6",
                        EscapeCapture(member6)).Replace("member7", EscapeCapture(member7));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig68(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // Group text comes from ToString on Group, which is never null, so comparing with
                // "" covers both an unmatched and an empty group.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    // The output is not trimmed or otherwise normalised; spacing comes from the
                    // template and from the unmatched parts of the line.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig69(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                // Only groups 1 to 4 are tested; group 0, the whole match, is not checked because
                // a non-empty group 1 already implies the match succeeded.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A null h3c is reached only after a successful match. It throws
                    // NullReferenceException here, which is then logged and rethrown.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig70(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // A match that leaves any one of the five groups empty produces the same false
                // result as no match at all.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig71(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // Example: "a b c d" matched by a five-group pattern whose fifth group is "(
                // \w+)?" leaves member5 empty, so the result is false.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig72(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();

                // Four captures are required. Any extra groups the pattern defines may be empty
                // without affecting the result.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Five-capture rule and the only one that adds RegexOptions.Multiline.
        /// </summary>
        public TranslatorResult ACLViewConfig73(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // With Multiline, ^ and $ match at every line start and end, so a cmd_Proto
                // holding several lines can match a line in its middle. The same options are used
                // again for Replace below.
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                // The captures still come only from the first matching line.
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();

                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == "") || (member5 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4)).Replace("member5", EscapeCapture(member5));
                    // Every matching line is rewritten with the template rendered from the first
                    // match's captures, while non-matching lines keep their text.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig74(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                // Failure here leaves cmd_Proto untouched in both fields of the result.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4",
                        EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Three-capture rule, the smallest group count among these rules.
        /// </summary>
        public TranslatorResult ACLViewConfig75(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                // Example: pattern "^(\w+) (\d+) (\w+)$" on "vlan 20 up" captures "vlan", "20" and
                // "up", all non-empty, so the rule goes on to translate.
                if ((member1 == "") || (member2 == "") || (member3 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Continuing the example, the template "member3 member2" renders "up 20",
                    // which replaces the whole line because the pattern matched all of it.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig76(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // IgnoreCase compares characters using the current culture by default, so case
                // folding follows the thread's culture settings.
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Three-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig77(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // A member4 left in this template is not filled and appears literally in the
                    // output.
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig78(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                // A capture made only of whitespace is not empty and passes this check.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig79(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                    // When the pattern matches only part of the line, for example without ^ and $,
                    // the prefix and suffix stay around the rendered template.
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Three-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig80(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                // Groups 4 and above are ignored, so a pattern with more groups still succeeds
                // when the first three are filled.
                if ((member1 == "") || (member2 == "") || (member3 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig81(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                // Each empty capture, unmatched group or missing group index leads to the same
                // untranslated result.
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Four-capture rule with the same contract.
        /// </summary>
        public TranslatorResult ACLViewConfig82(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = regex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if ((member1 == "") || (member2 == "") || (member3 == "") || (member4 == ""))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Every occurrence of each placeholder is replaced, so "member1/member1" with
                    // capture "5" renders "5/5".
                    h3c = h3c.Replace("member1", EscapeCapture(member1)).Replace("member2",
                        EscapeCapture(member2)).Replace("member3", EscapeCapture(member3)).Replace("member4", EscapeCapture(member4));
                    var new_cmd_Proto = regex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, new_cmd_Proto);
                }
            }
            catch (System.Exception ex)
            {

                // Errors from this rule are logged and rethrown just like those of the other
                // rules, so a caller sees every rule fail in the same way.
                Lgr.Error(cisco + "翻译失败：" + ex);
                throw new System.Exception(ex.ToString());
            }
        }

    }
}
