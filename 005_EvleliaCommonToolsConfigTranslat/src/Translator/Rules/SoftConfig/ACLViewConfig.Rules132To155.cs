/*
 * Converts one access-list view command line into its target form through a family of
 * near-identical rule methods. Each method is driven by the pattern and template the caller passes
 * with it. Every method compiles the pattern case-insensitively and reads a fixed number of
 * numbered capture groups from the first match. If any of those groups is empty, it returns the
 * line unchanged with a false flag. Otherwise it writes the captured text over the placeholders
 * member1 to memberN in the template, then lets Regex.Replace rewrite the matched part of the
 * line. The methods keep no fields of their own, so they can be called in any order.
 */
using System;
using System.Text.RegularExpressions;

using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    internal partial class ACLViewConfig:RuleService
    {
        /// <summary>
        /// Needs groups 1 to 5 of the first match to be non-empty. It returns a result flagged true
        /// whose third value is the rewritten line. If the pattern doesn't match or any group is
        /// blank, it returns a result flagged false that repeats cmd_Proto twice. A pattern that
        /// fails to compile, a null argument or any other runtime error is logged and surfaced as a
        /// plain Exception.
        /// </summary>
        public TranslatorResult ACLViewConfig132(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is compiled anew on every call with IgnoreCase, so a line typed in
                // upper or mixed case still matches a lower-case pattern. An invalid pattern
                // throws ArgumentException here, which lands in the catch below.
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                // Only the first match is inspected for values. When nothing matches, Match
                // returns a failed match whose groups all read as empty strings, which sends such
                // lines down the false branch below instead of throwing.
                Match match = cmdRegex.Match(cmd_Proto);
                // Asking for a group number larger than the pattern defines gives back an empty,
                // unsuccessful group rather than an exception. A pattern with fewer than five
                // capturing groups therefore always yields a false result here.
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // Every captured value must be non-empty. An optional group that was skipped, or a
                // group like (\d*) that matched zero characters, counts the same as no match, so
                // the line is rejected even though the regex itself matched.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // Placeholders are filled in order with ordinal string replacement, each replacing
                // every occurrence, so a placeholder may appear several times or not at all.
                // Example: captures a, 10, b, 20, c with template "member5 member2" fill to "c
                // 10".
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                // The filled template becomes a regex replacement string, so any $ sequence in it,
                // including one copied from a capture, is read as a substitution token. Replace
                // rewrites every match in cmd_Proto with that text and keeps the unmatched text
                // around it. If the pattern isn't anchored, words before or after the match stay
                // in the output.
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                // The logged line is the source pattern, a fixed failure label and the full
                // exception text with its stack trace, so the failing rule can be identified from
                // the log alone.
                Lgr.Error(cisco + "翻译失败：" + exception);
                // The original exception is not passed on as an inner exception. Only its ToString
                // text survives, as the message of a new plain Exception, so callers can't catch
                // by the original exception type.
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Same flow as ACLViewConfig132 but reads only groups 1 to 4. A fifth group in the pattern
        /// is captured yet never used, and a literal member5 in the template is copied to the
        /// output as plain text.
        /// </summary>
        public TranslatorResult ACLViewConfig133(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                // Example trace: line "x 1 y 2", pattern "^(\w) (\d) (\w) (\d)$" and template
                // "member3 member4 member1" give captures x, 1, y, 2. The filled template is "y 2
                // x", and the output is "y 2 x" because the anchored match covers the whole line.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Body is identical to ACLViewConfig132. Which command form it converts is decided only by
        /// the pattern and template passed with it, so edits here reach only callers of this name.
        /// </summary>
        public TranslatorResult ACLViewConfig134(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // A null cmd_Proto makes Match throw ArgumentNullException before this check, and
                // that exception goes to the catch. An empty cmd_Proto always ends here with
                // false, because whatever the pattern, no group can capture text from it.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule with the same contract as ACLViewConfig132. It returns true plus the
        /// rewritten line when all five captures have text, and false plus the untouched line
        /// otherwise.
        /// </summary>
        public TranslatorResult ACLViewConfig135(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // A null template fails only once all captures are present, since Replace is then
                // called on it and throws NullReferenceException into the catch. On the false path
                // the template is never touched.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. The result's second value is always the unchanged input line, so
        /// callers get the original and converted text side by side whichever branch returns.
        /// </summary>
        public TranslatorResult ACLViewConfig136(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                // Because the filled template is one fixed string, every match in the line
                // receives the values captured from the first match, not its own. A pattern that
                // can match several times in one line repeats those first values.
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. Failure to match is reported through the false flag, not an exception.
        /// Only errors raised while compiling, matching or replacing go through the logging catch.
        /// </summary>
        public TranslatorResult ACLViewConfig137(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                // The checks compare against "" only, so a whitespace-only capture, such as one
                // from (\s+), passes and is spliced into the template as it is.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Seven-group rule: the pattern must define at least seven capturing groups, and all seven
        /// must capture text. member1 to member7 are filled, and other text in the template is left
        /// as written.
        /// </summary>
        public TranslatorResult ACLViewConfig138(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                string member7 = match.Groups[7].ToString();
                // Example: a pattern with only six groups makes Groups[7] an empty group, so a
                // line like "1 2 3 4 5 6" returns false with the line unchanged even though the
                // regex matched.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "" || member7 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // Replacement order matters when a captured value itself contains placeholder
                // text. A value "member7" captured into group 1 is inserted first and then
                // overwritten by the later member7 replacement.
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6).Replace("member7", member7);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Four-group rule with the ACLViewConfig133 flow; only groups 1 to 4 are checked and
        /// filled.
        /// </summary>
        public TranslatorResult ACLViewConfig139(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. Matching ignores case, but the captured values keep the case they had
        /// in cmd_Proto, and the template's own text is emitted exactly as written.
        /// </summary>
        public TranslatorResult ACLViewConfig140(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. IgnoreCase also affects character classes such as [a-z], which then
        /// accept upper-case letters too.
        /// </summary>
        public TranslatorResult ACLViewConfig141(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Six-group rule: groups 1 to 6 must each capture text and fill member1 to member6. A
        /// pattern with exactly five groups always gives false here.
        /// </summary>
        public TranslatorResult ACLViewConfig142(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                // Example: captures 10, 20, 30, 40, 50, 60 with template "member6 member1" fill to
                // "60 10". If the sixth group captured nothing, the method would return false
                // before any filling.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. The compiled Regex is local and discarded after the call, so nothing
        /// carries over between calls or threads.
        /// </summary>
        public TranslatorResult ACLViewConfig143(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. A group repeated by a quantifier, such as (\d)+, reports only its last
        /// capture, so only that last piece reaches the template.
        /// </summary>
        public TranslatorResult ACLViewConfig144(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. Named groups are numbered after all unnamed ones, so a pattern mixing
        /// both can map groups to member placeholders in a different order from how they appear.
        /// </summary>
        public TranslatorResult ACLViewConfig145(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Seven-group rule like ACLViewConfig138; seven non-empty captures are required before the
        /// template is filled.
        /// </summary>
        public TranslatorResult ACLViewConfig146(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                string member6 = match.Groups[6].ToString();
                string member7 = match.Groups[7].ToString();
                // Without ExplicitCapture, every plain parenthesised part of the pattern counts
                // toward the seven numbers. Grouping that shouldn't shift the numbering must use
                // (?:...).
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "" || member6 == "" || member7 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5).Replace("member6", member6).Replace("member7", member7);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. Returning cmd_Proto as both values on failure lets a caller keep the
        /// line unchanged in its output without knowing why the rule declined it.
        /// </summary>
        public TranslatorResult ACLViewConfig147(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Four-group rule. A pattern that captures more groups is still accepted; the extra groups
        /// just aren't used.
        /// </summary>
        public TranslatorResult ACLViewConfig148(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. The success flag means the pattern matched and all captures had text;
        /// the output can still equal the input if the template rebuilds the same text.
        /// </summary>
        public TranslatorResult ACLViewConfig149(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. Replace rescans cmd_Proto with the pattern instead of reusing the first
        /// match, so the regex runs twice per successful call.
        /// </summary>
        public TranslatorResult ACLViewConfig150(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Four-group rule. A template without any placeholders still needs all four captures to be
        /// non-empty before its fixed text replaces the match.
        /// </summary>
        public TranslatorResult ACLViewConfig151(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Five-group rule. With IgnoreCase as the only option, ^ and $ refer to the whole of
        /// cmd_Proto rather than to each line in it, so a multi-line input needs patterns that
        /// allow for its line breaks.
        /// </summary>
        public TranslatorResult ACLViewConfig152(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                string member5 = match.Groups[5].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "" || member5 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4).Replace("member5", member5);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Four-group rule. Every path either returns a new TranslatorResult or throws; none
        /// returns null.
        /// </summary>
        public TranslatorResult ACLViewConfig153(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Three-group rule, the smallest in this set: groups 1 to 3 must capture text and fill
        /// member1 to member3.
        /// </summary>
        public TranslatorResult ACLViewConfig154(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                if (member1 == "" || member2 == "" || member3 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // Example: line "a b c", pattern "(\w) (\w) (\w)" and template "member3-member1"
                // fill to "c-a", and the whole line becomes "c-a".
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
        /// <summary>
        /// Four-group rule. The result is built from cmd_Proto and newly created strings, so the
        /// caller's input line is never altered.
        /// </summary>
        public TranslatorResult ACLViewConfig155(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex cmdRegex = new Regex(cisco, RegexOptions.IgnoreCase);
                Match match = cmdRegex.Match(cmd_Proto);
                string member1 = match.Groups[1].ToString();
                string member2 = match.Groups[2].ToString();
                string member3 = match.Groups[3].ToString();
                string member4 = match.Groups[4].ToString();
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "") return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3).Replace("member4", member4);
                return new TranslatorResult(true, cmd_Proto, cmdRegex.Replace(cmd_Proto, h3c));
            }
            catch (Exception exception)
            {
                Lgr.Error(cisco + "翻译失败：" + exception);
                throw new Exception(exception.ToString());
            }
        }
    }
}
