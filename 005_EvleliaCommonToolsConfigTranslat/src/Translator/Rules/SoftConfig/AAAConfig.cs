/*
 * Converts one authentication, authorization and accounting command line by regular expression:
 * each method matches the given pattern, reads capture groups from the first match, splices them
 * into a comma-separated template and substitutes the result for every match. No match, or an
 * empty required group, yields a false result that carries the input unchanged on both sides. On
 * success a second substitution gives the matched text plus a fixed run of line breaks. The
 * methods share only the class logger, so call order does not matter; they differ in groups read,
 * placeholders, line-break style, indentation and trailing breaks.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using System;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    /// <summary>
    /// Every method has the same signature: the input line, the pattern passed as cisco and the
    /// template passed as h3c. Each builds its TranslatorResult from those three strings alone and
    /// keeps nothing between calls.
    /// </summary>
    class AAAConfig : RuleService
    {
        /// <summary>
        /// One logger shared by every method. It is written only from the catch blocks, so
        /// successful conversions and non-matching lines leave no log entry.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(AAAConfig));

        /// <summary>
        /// Reads group 1 and puts it in place of each 1 in the template. Each template piece is
        /// emitted on its own line with a leading space and a bare \n break, and the original side
        /// gets one \n.
        /// </summary>
        public TranslatorResult AAATranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is compiled on every call. An invalid pattern throws here and ends
                // in the catch block below rather than returning a false result.
                Regex regex = new Regex(cisco);
                // Only the first match supplies the captured values, even though both Replace
                // calls below rewrite every match in the line.
                Match match = regex.Match(cmd_Proto);
                // When the line does not match, or group 1 took no part in the match, Groups[1]
                // yields an empty value, so this one test covers both cases. A pattern with no
                // group 1 at all also gives an empty value here.
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    // The false result passes the input back unchanged as both the original and
                    // the converted text.
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Every character 1 anywhere in the template is replaced, not just a marked token,
                // so the template must contain that digit only where the value goes. Example:
                // template 'aaa 1,quit' with group 1 = 'radius' becomes 'aaa radius,quit'.
                h3c = h3c.Replace("1", secondstr.Replace("$", "$$"));
                // Commas are the only line separator, so a template piece cannot itself contain a
                // comma. A template with no comma gives a single piece.
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                // Continuing the example, the loop builds ' aaa radius\n quit\n'.
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\n";
                }
                // Trim drops only the first line's leading space and the final break, giving 'aaa
                // radius\n quit', so later lines keep their one-space indent. The text is used as
                // a .NET replacement string, so any $ in the template is read as a substitution
                // token while a $ in the captured value was doubled above and stays literal, and
                // every match in the line is replaced.
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // The original side puts each match's own text plus a line break in place of it,
                // and text outside the matches is kept on both sides. $0 reproduces any $ in the
                // matched text literally.
                string replaceall = regex.Replace(cmd_Proto, "$0\n");
                // The success flag is true, the original-side text comes second and the converted
                // text third.
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                // The log entry starts with the failing pattern, followed by the full exception
                // text.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // The rethrow carries only the text of the caught exception. Callers therefore see
                // a plain Exception whose message holds the original type and stack trace, and no
                // inner exception is set.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate1, but with \r\n breaks in both the converted lines and the
        /// original-side text.
        /// </summary>
        public TranslatorResult AAATranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    // The leading space is removed only from the first line. Trim also removes the
                    // final \r\n, so the converted text ends without a break.
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Like AAATranslate2, but pieces get no leading space, so every converted line starts at
        /// column zero.
        /// </summary>
        public TranslatorResult AAATranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // This value is the only thing tested, so even a template without any 1 still
                // needs a non-empty group 1 before it converts.
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    // Example: template 'a 1,b' with group 1 = 'x' gives 'a x\r\nb\r\n', trimmed
                    // to 'a x\r\nb'.
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Inserts no captured value. Group 0, the whole match, is tested only to see whether the
        /// pattern matched, and the template is emitted as fixed lines with no indentation, joined
        /// by \r\n.
        /// </summary>
        public TranslatorResult AAATranslate4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Group 0 is empty when nothing matched and also when the pattern matched an empty
                // string, so a pattern that can match zero characters gives a false result here.
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // The template is used as it stands, so any digits in it are kept literally.
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Like AAATranslate4, but with bare \n breaks, and the original-side text gets two breaks
        /// after the match.
        /// </summary>
        public TranslatorResult AAATranslate5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is compiled with default options, so matching is case-sensitive and
                // . does not cross line breaks unless the pattern sets inline options.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // Example: a match 'abc' becomes 'abc\n\n', leaving one empty line after it.
                string replaceall = regex.Replace(cmd_Proto, "$0\n\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Reads groups 1 and 3, skipping group 2, and maps them to the placeholders 1 and 2.
        /// Pieces are indented by one space and joined by \r\n.
        /// </summary>
        public TranslatorResult AAATranslate6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Group numbers count opening parentheses in the pattern, so adding a capturing
                // group ahead of these changes which text each placeholder receives.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                // Group 2 is neither read nor required, so it may be empty or absent, but group 3
                // must be non-empty.
                string thirdstr = match.Groups[3].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Both placeholders are filled in one pass, so a 2 carried in by the group 1 value
                // is kept. Example: template 'k 1 2' with groups 'a' and 'b' becomes 'k
                // a b'.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // The original side uses group 0, which also covers the group 2 text that the
                // conversion leaves out.
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same as AAATranslate2, except that the original-side text gets two \r\n breaks after the
        /// match.
        /// </summary>
        public TranslatorResult AAATranslate7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // Example: a match 'abc' becomes 'abc\r\n\r\n', one empty line after it.
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Reads groups 1 and 2, both required, into placeholders 1 and 2. Converted lines are
        /// space-indented and joined by \r\n, and the original side gets three breaks.
        /// </summary>
        public TranslatorResult AAATranslate8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Both placeholders are filled in one pass, so a 2 inside the first value is
                // left as it is.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // Example: a match 'x' becomes 'x\r\n\r\n\r\n', leaving two empty lines after it.
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate6 (groups 1 and 3, with group 2 ignored). The original side
        /// gets one \r\n.
        /// </summary>
        public TranslatorResult AAATranslate9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[3].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate7: group 1 goes into placeholder 1, lines are space-indented
        /// and joined by \r\n, and the original side gets two breaks.
        /// </summary>
        public TranslatorResult AAATranslate10(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The value is inserted as plain text before the split, so a captured value that
                // contains a comma is spread over two output lines by the step that follows.
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate8: groups 1 and 2 are both required, and the original side
        /// gets three breaks.
        /// </summary>
        public TranslatorResult AAATranslate11(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate2: group 1 goes into placeholder 1, lines are space-indented
        /// and joined by \r\n, and the original side gets one break.
        /// </summary>
        public TranslatorResult AAATranslate12(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate2 and AAATranslate12. The result depends only on the pattern
        /// and template passed in.
        /// </summary>
        public TranslatorResult AAATranslate13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate2; only the pattern and template that the caller supplies set
        /// it apart.
        /// </summary>
        public TranslatorResult AAATranslate14(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate4: fixed template lines with no indentation, used only when
        /// the pattern matches.
        /// </summary>
        public TranslatorResult AAATranslate15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Fixed template like AAATranslate4, but each line after the first keeps a one-space
        /// indent after Trim.
        /// </summary>
        public TranslatorResult AAATranslate16(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16: fixed, space-indented template lines joined by \r\n.
        /// </summary>
        public TranslatorResult AAATranslate17(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                // Example: template 'a,b' gives ' a\r\n b\r\n', trimmed to 'a\r\n b'.
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate18(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // A match found anywhere in the line counts, so the pattern's own anchors decide
                // whether it must cover the whole line.
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate19(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                // An empty template splits into one empty piece, so the converted text becomes an
                // empty string and every match is deleted from the line.
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate20(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                // Both Replace calls start from the untouched input, so the two results do not
                // depend on each other.
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate21(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Despite its name, this holds the whole matched text and is used only for the
                // emptiness test.
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate22(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Two commas in a row leave a line holding a single space. Example: 'a,,b' gives
                // 'a\r\n \r\n b' after Trim, while a trailing comma adds only a break that Trim
                // removes.
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate23(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                // Text outside the matches passes through unchanged, so with one match only that
                // span of the line changes.
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate24(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate16.
        /// </summary>
        public TranslatorResult AAATranslate25(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + " " + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Reads groups 1 and 2, both required, into placeholders 1 and 2 in a single pass.
        /// Lines are not indented and are joined by \r\n.
        /// </summary>
        public TranslatorResult AAATranslate26(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Example: template 'a 1,b 2' with groups 'x' and 'y' gives 'a x,b y', which
                // becomes 'a x\r\nb y' after joining and Trim.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate26.
        /// </summary>
        public TranslatorResult AAATranslate27(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate26.
        /// </summary>
        public TranslatorResult AAATranslate28(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Reads three required groups into the placeholders member1, member3 and member2. Lines
        /// are unindented and joined by \r\n, with two breaks after the original text.
        /// </summary>
        public TranslatorResult AAATranslate29(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                string fourstr = match.Groups[3].ToString();
                // All three groups must be non-empty. Any single empty one gives the false result,
                // whatever the order of the tests.
                if (secondstr == "" || fourstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The mapping is crosswise: member1 takes group 1, member3 takes group 2 and
                // member2 takes group 3. Example: groups 'a', 'b', 'c' with template 'x member1
                // member2 member3' give 'x a c b'. Each pass sees the output of the one before it,
                // and bare digits elsewhere in the template are left alone.
                h3c = h3c.Replace("member1", secondstr).Replace("member3", thirdstr).Replace("member2", fourstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate29, including the crosswise member placeholders.
        /// </summary>
        public TranslatorResult AAATranslate30(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                string fourstr = match.Groups[3].ToString();
                if (secondstr == "" || fourstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", secondstr).Replace("member3", thirdstr).Replace("member2", fourstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate29.
        /// </summary>
        public TranslatorResult AAATranslate31(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                string fourstr = match.Groups[3].ToString();
                if (secondstr == "" || fourstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", secondstr).Replace("member3", thirdstr).Replace("member2", fourstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate29.
        /// </summary>
        public TranslatorResult AAATranslate32(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                string fourstr = match.Groups[3].ToString();
                if (secondstr == "" || fourstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", secondstr).Replace("member3", thirdstr).Replace("member2", fourstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate26: groups 1 and 2 go into placeholders 1 and 2, lines are
        /// unindented and joined by \r\n, and the original side gets one break.
        /// </summary>
        public TranslatorResult AAATranslate33(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                string thirdstr = match.Groups[2].ToString();
                if (secondstr == "" || thirdstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? secondstr : thirdstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate4: fixed template, match required, unindented lines joined by
        /// \r\n.
        /// </summary>
        public TranslatorResult AAATranslate34(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[0].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as AAATranslate3: group 1 goes into placeholder 1, lines are unindented and
        /// joined by \r\n, and the original side gets one break.
        /// </summary>
        public TranslatorResult AAATranslate35(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string secondstr = match.Groups[1].ToString();
                if (secondstr == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", secondstr);
                string[] h3cstr = h3c.Split(',');
                string replacestr = string.Empty;
                foreach (string s in h3cstr)
                {
                    // With no indent added, Trim also strips any spaces written at the very start
                    // or end of the template itself.
                    replacestr = replacestr + s + "\r\n";
                }
                string replace = regex.Replace(cmd_Proto, replacestr.Trim());
                string replaceall = regex.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, replaceall, replace);

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
