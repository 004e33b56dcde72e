/*
 * Translates one switch command line by matching it against a source pattern and rewriting it
 * through a target template, with one public method per rule variant. Each method compiles the
 * pattern and takes captured groups from the first match. It splices them, some shifted up by
 * 2000, into numbered {n} placeholders in the template, then runs the template as a regex
 * replacement pattern over the whole command. A failed match or an empty required group gives a
 * false result that carries the input unchanged; on success most methods also return the command
 * with a CRLF inserted after the matched text. Any failure is logged with the pattern and rethrown
 * as a plain Exception, and the static logger is the only state the methods share.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    /// <summary>
    /// Holds no instance fields, so calls can come in any order and on any instance; every method
    /// works only from its three arguments and builds its own Regex for each call.
    /// </summary>
    class IPPIM_SwitchConfig : RuleService
    {
        /// <summary>
        /// One logger for the whole class type; every catch block writes the failing pattern and
        /// the full exception text to it before rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IPPIM_SwitchConfig));

        /// <summary>
        /// Rule that needs only group 1, which fills {1}. Example: pattern "^vlan (\d+)$", template
        /// "vlan {1}" and command "vlan 10" give group1 "10" and template "vlan 10", so the result
        /// is (true, "vlan 10\r\n", "vlan 10").
        /// </summary>
        public TranslatorResult SwitchTranslate52(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    // A new Regex is built from the pattern on every call. The constructor throws
                    // ArgumentException on an invalid pattern and ArgumentNullException on null,
                    // and both end in the catch block below.
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    // Groups[1] on a failed match, or on a pattern with fewer groups, yields an
                    // empty string rather than throwing, so this one test also serves as the
                    // no-match test.
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // The placeholder is filled before the template is used as a replacement
                    // pattern, so the captured text, with its $ signs doubled to stay literal,
                    // becomes part of that pattern; $-style substitutions written directly in the
                    // template are still applied per match.
                    h3c = h3c.Replace("{1}", group1.Replace("$", "$$"));
                    // Regex.Replace rewrites every match in the command, not only the first, yet
                    // each rewrite carries the group 1 value of the first match; text outside the
                    // matches is copied unchanged into the result.
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    // String.Replace inserts CRLF after every occurrence of the first match's full
                    // text, so a command holding that text twice gets two line breaks. This
                    // reshaped command, not the original, is what the success result carries.
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    // Any failure in the block lands here, including a null template reaching
                    // Replace; the Chinese text in the log line reads "translation failed:".
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    // The new plain Exception is built from the full original text, so callers see
                    // neither the original exception type nor an inner exception and can only
                    // catch Exception.
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Hands the whole translation to the inherited replace with the same three arguments and
        /// only adds this class's logging and rethrow around it; 54, 55, 57 and 58 have the same
        /// shape.
        /// </summary>
        public TranslatorResult SwitchTranslate53(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    TranslatorResult result = replace(cmd_Proto, cisco, h3c);
                    return result;
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate54(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    // The inherited result is returned as it is, so whether this rule's command
                    // gets a trailing CRLF depends on replace and not on this class.
                    TranslatorResult result = replace(cmd_Proto, cisco, h3c);
                    return result;
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate55(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    TranslatorResult result = replace(cmd_Proto, cisco, h3c);
                    return result;
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Same as the first group 1 rule, except that the command is returned without the CRLF
        /// insertion, so a success result carries the input exactly as given.
        /// </summary>
        public TranslatorResult SwitchTranslate56(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1.Replace("$", "$$"));
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate57(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    TranslatorResult result = replace(cmd_Proto, cisco, h3c);
                    return result;
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate58(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    TranslatorResult result = replace(cmd_Proto, cisco, h3c);
                    return result;
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Two-value rule in which the numbers cross over: group 1, shifted up by 2000, fills {2},
        /// and group 2 fills {1}. Example: groups "5" and "Gi0/1" turn template "port {2} {1}" into
        /// "port 2005 Gi0/1".
        /// </summary>
        public TranslatorResult SwitchTranslate70(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    // IsMatch runs the pattern a second time and agrees with the Success of the
                    // Match above. The check has to come before int.Parse, which throws on the
                    // empty group 1 of a failed match.
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // int.Parse throws FormatException for a non-digit capture and
                    // OverflowException past int.MaxValue, and both end in the catch block. The
                    // addition is unchecked, so a capture within 2000 of int.MaxValue wraps to a
                    // negative number. Parsing comes before the group 2 check, so a bad number
                    // throws even when group 2 is empty.
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[1].ToString()) + 2000;
                    string group2 = cisco_Temp_Result.Groups[2].ToString();
                    if (group2 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // {2} is filled before {1}, so any "{2}" inside the group 2 text survives as
                    // literal text; swapping these two lines would let the port number overwrite
                    // it.
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    h3c = h3c.Replace("{1}", group2);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Reads only group 3 and puts it in {2}. The template can still pull in other groups
        /// through its own $-substitutions during Regex.Replace.
        /// </summary>
        public TranslatorResult SwitchTranslate71(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group3 = cisco_Temp_Result.Groups[3].ToString();
                    if (group3 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", group3);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Requires group 3 but not group 4. If group 4 did not take part in the match, {3} is
        /// filled with an empty string and the result is still true.
        /// </summary>
        public TranslatorResult SwitchTranslate72(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group3 = cisco_Temp_Result.Groups[3].ToString();
                    string group4 = cisco_Temp_Result.Groups[4].ToString();
                    if (group3 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", group3);
                    h3c = h3c.Replace("{3}", group4);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Rule with no placeholders: the template is used purely as a regex replacement pattern,
        /// so any captured values it carries must come from $-substitutions such as $1. Success
        /// depends only on the pattern matching.
        /// </summary>
        public TranslatorResult SwitchTranslate73(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    // If the pattern matched zero characters, the match text is empty and
                    // String.Replace throws ArgumentException on it, which ends in the catch block
                    // instead of returning a result.
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Same body as the rule above; the two differ only in the pattern and template they
        /// receive.
        /// </summary>
        public TranslatorResult SwitchTranslate74(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 3 plus 2000 fills {2}, and no other group is checked, so a match is the only
        /// condition. Example: group 3 "12" puts 2012 in place of {2}.
        /// </summary>
        public TranslatorResult SwitchTranslate75(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // An empty or non-numeric group 3 makes int.Parse throw instead of returning
                    // false, so patterns for this rule need a group 3 that always captures digits
                    // when the pattern matches.
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[3].ToString()) + 2000;
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Three-value rule: group 3 plus 2000 fills {2}, group 4 fills {3} and group 5 fills {4}.
        /// Example: groups "1", "a" and "b" give 2001, a and b. Groups 4 and 5 must both be
        /// non-empty, and group 3 must parse as a number.
        /// </summary>
        public TranslatorResult SwitchTranslate76(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[3].ToString()) + 2000;
                    string group4 = cisco_Temp_Result.Groups[4].ToString();
                    string group5 = cisco_Temp_Result.Groups[5].ToString();
                    if (group4 == "" || group5 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    h3c = h3c.Replace("{3}", group4);
                    h3c = h3c.Replace("{4}", group5);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Same body as the earlier group 3 to {2} rule; the two differ only in the pattern and
        /// template passed in.
        /// </summary>
        public TranslatorResult SwitchTranslate77(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group3 = cisco_Temp_Result.Groups[3].ToString();
                    if (group3 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", group3);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Both group 3 and group 4 must be non-empty, and they fill {1} and {2} in that order.
        /// </summary>
        public TranslatorResult SwitchTranslate78(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group3 = cisco_Temp_Result.Groups[3].ToString();
                    string group4 = cisco_Temp_Result.Groups[4].ToString();
                    if (group3 == "" || group4 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // {1} is filled first, so if the group 3 text itself contains "{2}", the next
                    // line replaces that with group 4 as well.
                    h3c = h3c.Replace("{1}", group3);
                    h3c = h3c.Replace("{2}", group4);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 3 goes to {1}. An empty group 3, which includes any failed match, gives a false
        /// result.
        /// </summary>
        public TranslatorResult SwitchTranslate79(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group3 = cisco_Temp_Result.Groups[3].ToString();
                    if (group3 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group3);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 3 plus 2000 fills {2}, and a required group 4 fills {3}. The number is parsed
        /// before group 4 is checked, so an unparsable group 3 throws even where group 4 would have
        /// been empty.
        /// </summary>
        public TranslatorResult SwitchTranslate80(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[3].ToString()) + 2000;
                    string group4 = cisco_Temp_Result.Groups[4].ToString();
                    if (group4 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    h3c = h3c.Replace("{3}", group4);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Same body as the previous rule: a match is required, group 3 is shifted by 2000 into
        /// {2}, and a non-empty group 4 goes into {3}.
        /// </summary>
        public TranslatorResult SwitchTranslate81(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[3].ToString()) + 2000;
                    string group4 = cisco_Temp_Result.Groups[4].ToString();
                    if (group4 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    h3c = h3c.Replace("{3}", group4);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 1 fills {1} and group 2 plus 2000 fills {2}. Example: groups "Vlan" and "30" give
        /// "Vlan" and "2030". Group 2 is parsed before group 1 is checked, so a non-numeric group 2
        /// throws even when group 1 is empty.
        /// </summary>
        public TranslatorResult SwitchTranslate82(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    int porttemp = int.Parse(cisco_Temp_Result.Groups[2].ToString());
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[2].ToString()) + 2000;
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Same mapping as the rule above: group 1 to {1}, and group 2 shifted by 2000 to {2}.
        /// </summary>
        public TranslatorResult SwitchTranslate83(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[2].ToString()) + 2000;
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    h3c = h3c.Replace("{2}", groupInt.ToString());
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 1 goes to {1}, with a CRLF after the match. 85, 86 and 87 share this exact body,
        /// so a change to one has to be weighed against each rule's own pattern and template.
        /// </summary>
        public TranslatorResult SwitchTranslate84(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate85(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate86(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        public TranslatorResult SwitchTranslate87(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    string group1 = cisco_Temp_Result.Groups[1].ToString();
                    if (group1 == "")
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    h3c = h3c.Replace("{1}", group1);
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }

        /// <summary>
        /// Group 1 plus 2000 fills {1}, the only placeholder. Example: group 1 "7" makes {1} become
        /// 2007.
        /// </summary>
        public TranslatorResult SwitchTranslate88(string cmd_Proto, string cisco, string h3c)
        {
                try
                {
                    Regex cisco_Temp_Rex = new Regex(cisco);
                    Match cisco_Temp_Result = cisco_Temp_Rex.Match(cmd_Proto);
                    if (!cisco_Temp_Rex.IsMatch(cmd_Proto))
                    {
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    // The IsMatch guard keeps int.Parse from seeing the empty group of a failed
                    // match, but a match with an empty or non-numeric group 1 still throws and is
                    // logged.
                    int groupInt = int.Parse(cisco_Temp_Result.Groups[1].ToString()) + 2000;
                    h3c = h3c.Replace("{1}", groupInt.ToString());
                    string h3c_Result = cisco_Temp_Rex.Replace(cmd_Proto, h3c);
                    cmd_Proto = cmd_Proto.Replace(cisco_Temp_Result.Groups[0].ToString(), cisco_Temp_Result.Groups[0].ToString() + "\r\n");
                    return new TranslatorResult(true, cmd_Proto, h3c_Result);
                }
                catch (Exception ex)
                {
                    Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                    throw new Exception(ex.ToString());
                }            
        }
    }
}
