/*
 * Holds the IS-IS translation rules, one public method per rule. Each rule takes a source line, a
 * source-side regex pattern and a target template, and returns a TranslatorResult. Every rule
 * first asks isMatch whether the pattern fits the line and gets the Regex back through an out
 * parameter. That Regex both extracts capture groups and replaces the matched part of the line, so
 * text outside the match carries over unchanged. Rules differ in how the replacement is built: the
 * template as is, the template plus group 1, or the template filled from the groups and then
 * edited by keyword regexes. All failures are logged to one shared logger and rethrown as a new
 * Exception naming the pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /// <summary>
    /// All rule methods share the signature (line, source pattern, target template), and the class
    /// keeps no instance state, so the methods are independent of each other and of call order.
    /// </summary>
    class ISIS : RouteConfig
    {
        /// <summary>
        /// Static, so it is shared by every rule method and every instance; errors and debug traces
        /// of all rules go to this one logger.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ISIS));

        /// <summary>
        /// On a match, the matched part of the line is replaced using h3c as a .NET replacement
        /// pattern, so $1-style group references in h3c are expanded from the source match.
        /// </summary>
        public TranslatorResult ISISTranslate2(string cmd_Proto,string cisco,string h3c)
        {
            // Filled by isMatch through the out parameter; it is only used after isMatch has
            // returned true.
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    // Regex.Replace rewrites every match in the line, not just the first, and
                    // keeps the text around it; if the pattern matches only a prefix, the tail of
                    // the line follows the rewritten prefix unchanged.
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    // On no match, DestPiece and IsChange are not assigned here, so the result
                    // only carries the source line.
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                // The pattern and full exception text go to the log before rethrowing. The new
                // Exception carries only the pattern and no inner exception, so the stack trace
                // survives only in this log.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // Logs the exception object as well, giving a second entry for the same failure.
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Same steps as ISISTranslate2: h3c is the replacement pattern for the matched part, and a
        /// non-matching line leaves DestPiece unassigned.
        /// </summary>
        public TranslatorResult ISISTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Same steps as ISISTranslate2. Any exception, including one raised by a malformed pattern
        /// or replacement, is logged twice and rethrown with only the pattern in its message.
        /// </summary>
        public TranslatorResult ISISTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Same steps as ISISTranslate2, with h3c applied directly as the replacement pattern.
        /// </summary>
        public TranslatorResult ISISTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// On a match, the replacement is h3c, a space, then the text of capture group 1. For
        /// example, with h3c "cost" and group 1 capturing "10", the matched part becomes "cost 10".
        /// </summary>
        public TranslatorResult ISISTranslate15(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    // Runs the pattern a second time to obtain the groups. Only the first match's
                    // groups are used, even though the Replace call below rewrites every match.
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    // The captured text becomes part of the replacement pattern itself, so Replace
                    // interprets any '$' sequence in it as a substitution.
                    result.DestPiece = reg.Replace(cmd_Proto, h3c + " " + gc[1].ToString());
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Same construction as ISISTranslate15: h3c, a space and group 1 together form the
        /// replacement for the matched part.
        /// </summary>
        public TranslatorResult ISISTranslate16(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    result.DestPiece = reg.Replace(cmd_Proto, h3c + " " + gc[1].ToString());
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Delegates entirely to ParseCmd, defined outside this class; ISISTranslate38, 39, 41, 42,
        /// 44, 46, 47, 60, 62, 63, 73, 77, 80 and 81 do the same.
        /// </summary>
        public TranslatorResult ISISTranslate17(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Produces the same result as ISISTranslate2: h3c is used directly as the replacement
        /// pattern.
        /// </summary>
        public TranslatorResult ISISTranslate34(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Produces the same result as ISISTranslate2: the matched part is replaced by h3c, and
        /// group references in h3c are expanded.
        /// </summary>
        public TranslatorResult ISISTranslate35(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
               
                if (isMatch(cmd_Proto, cisco,out reg))
                {
                    GroupCollection gc = reg.Match(cmd_Proto).Groups;
                    result.DestPiece = reg.Replace(cmd_Proto, h3c);
                    result.IsChange = true;
                }
                else
                {
                    result.SourcePiece = cmd_Proto;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                Lgr.Error(e);
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }

        /// <summary>
        /// Capture groups 1..n fill the {0}..{n-1} placeholders of h3c. Source keywords in the
        /// filled text are then swapped for target ones and match-type clauses are dropped. The
        /// edited text replaces the matched part of the line.
        /// </summary>
        public TranslatorResult ISISTranslate36(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();
            result.SourcePiece = cmd_Proto;
            try
            {
                Regex regEx = null;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    List<string> lstParameter = new List<string>();
                    // Starts at 1 because group 0 is the whole match; a group that did not take
                    // part in the match contributes an empty string.
                    for (int i = 1; i < gc.Count; i++)
                    {
                        lstParameter.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", lstParameter.Count);
                    // string.Format throws FormatException if h3c references an index beyond the
                    // number of groups, which lands in the catch below. Braces inside captured
                    // values are not parsed, since only the format string is.
                    string translateCmd = string.Format(h3c, lstParameter.ToArray());
                    // The keyword patterns carry a space on each side, so they match only whole
                    // words inside the text. A keyword at the very end, with no trailing space, is
                    // left as is. Example: " connected route-map RM" becomes " direct route-policy
                    // RM".
                    Regex reg = new Regex(" connected ");
                    translateCmd = reg.Replace(translateCmd, " direct ");
                    reg = new Regex(" metric-type ");
                    translateCmd = reg.Replace(translateCmd, " cost-type ");
                    reg = new Regex(" route-map ");
                    translateCmd = reg.Replace(translateCmd, " route-policy ");
                    // Removes the match clause together with its value, so " match external 2 tag
                    // 5" becomes " tag 5". "external 1" and "external 2" are matched only with
                    // exactly one space between the words.
                    reg = new Regex(" match (internal|external 1|external 2)");
                    translateCmd = reg.Replace(translateCmd, "");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    // Only the matched part of the source line is replaced; text outside the match
                    // is kept as it was.
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    // Unlike the plain rules, a non-matching line is copied into DestPiece;
                    // IsChange is not set.
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // Here the rethrown message includes the full exception text, not just the
                // pattern.
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        public TranslatorResult ISISTranslate38(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate39(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Delegates to replace, defined outside this class; ISISTranslate43, 45, 59, 64 and 75 do
        /// the same.
        /// </summary>
        public TranslatorResult ISISTranslate40(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate41(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate42(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate43(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate44(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate45(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate46(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate47(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Fills h3c from all capture groups and turns route-map into route-policy. IsChange is
        /// set only on a match.
        /// </summary>
        public TranslatorResult ISISTranslate53(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();
            result.SourcePiece = cmd_Proto;
            try
            {
                Regex regEx = null;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    List<string> lstParameter = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        lstParameter.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", lstParameter.Count);
                    string translateCmd = string.Format(h3c, lstParameter.ToArray());
                    // With no surrounding spaces, this matches the keyword anywhere, including
                    // inside a longer token that contains "route-map".
                    Regex reg = new Regex("route-map");
                    translateCmd = reg.Replace(translateCmd, "route-policy");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        public TranslatorResult ISISTranslate59(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate60(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Only group 1 is passed to string.Format, so h3c may reference {0} alone; any higher
        /// placeholder throws FormatException and is rethrown.
        /// </summary>
        public TranslatorResult ISISTranslate61(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();
            try
            {
                Regex regEx = null;
                result.SourcePiece = cmd_Proto;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    
                    string translateCmd = string.Format(h3c, gc[1].ToString());
                    // There are no spaces around this pattern, so it matches inside longer text:
                    // "is-type level-2-only" becomes "is-type level-2".
                    Regex reg = new Regex("level-2-only");
                    translateCmd = reg.Replace(translateCmd, "level-2");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    // Non-matching lines are copied unchanged, with IsChange explicitly false.
                    result.DestPiece = cmd_Proto;
                    result.IsChange = false;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        public TranslatorResult ISISTranslate62(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate63(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate64(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Fills h3c from all capture groups, then rewrites the two suppress phrases into allow
        /// phrases before replacing the matched part of the line.
        /// </summary>
        public TranslatorResult ISISTranslate65(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
                Regex regEx = null;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    List<string> lstParameter = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        lstParameter.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", lstParameter.Count);
                    string translateCmd = string.Format(h3c, lstParameter.ToArray());
                    // Both rewrites produce text starting with "allow", which neither pattern
                    // matches, so the second step never touches the first step's output. "suppress
                    // interlevel" becomes "allow external" and "suppress external" becomes "allow
                    // interlevel", whichever order they appear in.
                    Regex reg = new Regex("suppress interlevel");
                    translateCmd = reg.Replace(translateCmd, "allow external");
                    reg = new Regex("suppress external");
                    translateCmd = reg.Replace(translateCmd, "allow interlevel");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }
        
        /// <summary>
        /// Fills h3c from all capture groups, then strips every metric clause before replacing the
        /// matched part of the line.
        /// </summary>
        public TranslatorResult ISISTranslate68(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
                Regex regEx = null;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    List<string> lstParameter = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        lstParameter.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", lstParameter.Count);
                    string translateCmd = string.Format(h3c, lstParameter.ToArray());
                    // Removes a space, "metric", a space and the following run of non-space
                    // characters: " metric 20 level-2" becomes " level-2". Because \S* may be
                    // empty, " metric " followed by another space loses just " metric ".
                    Regex reg = new Regex(" metric (\\S*)");
                    translateCmd = reg.Replace(translateCmd, "");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        public TranslatorResult ISISTranslate73(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate75(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Same steps as ISISTranslate61 but with all capture groups as format arguments, so h3c
        /// may use {0} through {n-1}.
        /// </summary>
        public TranslatorResult ISISTranslate76(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();

            result.SourcePiece = cmd_Proto;
            try
            {
                Regex regEx = null;
                if (isMatch(cmd_Proto, cisco, out regEx))
                {
                    GroupCollection gc = regEx.Match(cmd_Proto).Groups;
                    List<string> lstParameter = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        lstParameter.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", lstParameter.Count);
                    string translateCmd = string.Format(h3c, lstParameter.ToArray());
                    Regex reg = new Regex("level-2-only");
                    translateCmd = reg.Replace(translateCmd, "level-2");
                    Lgr.DebugFormat("翻译后的命令：{0}", translateCmd);
                    result.DestPiece = regEx.Replace(cmd_Proto, translateCmd);
                    result.IsChange = true;
                }
                else
                {
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        public TranslatorResult ISISTranslate77(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate80(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult ISISTranslate81(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Same replacement as ISISTranslate2, but every field is set on both branches: a
        /// non-matching line yields DestPiece equal to the source and IsChange false.
        /// </summary>
        public TranslatorResult ISISTranslate811(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult result = new TranslatorResult();
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = reg.Replace(cmd_Proto,h3c);
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;              
                }


                
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // Logs once, then rethrows with only the pattern in the message.
                throw new Exception(cisco + "翻译失败！");
            }
            return result;
        }
    }
}
