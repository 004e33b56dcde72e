/*
 * Holds the rule methods that ExecuteRules reaches by name; each takes the raw line, a source
 * regex and a target template, and returns a TranslatorResult. A line that does not match comes
 * back unchanged with IsChange false. On a match, most methods pull chosen capture groups, pour
 * them into the template with string.Format, and use the formatted text as the regex replacement
 * for the matched part. Simpler rules call the inherited replace directly. Failures are logged
 * with the source pattern and rethrown as a new Exception whose message is the full original
 * exception text.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.PresalesTestConfig
{
    public class BusinessConfig : RuleService
    {
        /// <summary>
        /// This logger is separate from the base class's private logger, so errors from these rules
        /// are logged under BusinessConfig.
        /// </summary>
        private static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(BusinessConfig));

        /// <summary>
        /// 具有1个或2个参数的翻译
        /// </summary>
        public TranslatorResult TranslateForParam(string cmd_Proto, string cisco, string h3c, int paramCount)
        {
            string paramStr = string.Empty;
            // The result starts as no change, with source and destination both equal to the input,
            // and that is what a non-matching line returns.
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                // isMatch compiles the pattern and hands it back in r, so the same Regex is reused
                // to extract groups and to replace.
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    string tmpStr = string.Empty;
                    // Only a count of 1 selects a single group; any other count, not just 2, reads
                    // groups 1 and 2. A group that took no part in the match contributes an empty
                    // string, and a template naming more placeholders than the arguments supplied
                    // throws FormatException.
                    if (paramCount == 1)
                    {
                        // Example: with pattern a (\d+), template b {0} and line a 5, group 1 is
                        // 5, the template becomes b 5, and replacing the match yields b 5.
                        tmpStr = string.Format(h3c, r.Match(cmd_Proto).Groups[1].ToString());
                    }
                    else
                    {
                        tmpStr = string.Format(h3c, r.Match(cmd_Proto).Groups[1].ToString(), r.Match(cmd_Proto).Groups[2].ToString());
                    }
                    // The formatted text serves as the replacement pattern, so Regex.Replace reads
                    // any $ sequence in it as a substitution, including one copied from a captured
                    // value. Text outside the match is kept as it was.
                    paramStr = r.Replace(cmd_Proto, tmpStr);
                    retResult.IsChange = true;
                    retResult.SourcePiece = cmd_Proto;
                    retResult.DestPiece = paramStr;
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                // The new exception's message carries the whole original exception text, stack
                // trace included, and the original exception is not attached as InnerException.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Straight pattern-to-template replacement. Because replace already logs and wraps its own
        /// failures, an error here is logged a second time and wrapped again.
        /// </summary>
        public TranslatorResult IpBusinessConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpAndMacAddressConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    Match m = r.Match(cmd_Proto);
                    // A line whose group 11 is exactly [alias] (case-sensitive) is left
                    // untranslated with IsChange false, even though the pattern matched.
                    if (m.Groups[11].ToString() != "[alias]")
                    {
                        // Groups 1, 8, 9 and 10 fill {0} to {3}; Group objects format as their
                        // captured text, and the groups in between are not used.
                        string tmpStr = string.Format(h3c, new object[] { m.Groups[1], m.Groups[8], m.Groups[9], m.Groups[10] });
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// This and the other one-line rules below differ only in the pattern and template their
        /// rule entry supplies; here one capture group fills {0}.
        /// </summary>
        public TranslatorResult IpAndDhcpConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        public TranslatorResult IpAndDomainNameRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        public TranslatorResult IpHelperServiceIpRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// Two-group form, in which groups 1 and 2 fill {0} and {1}.
        /// </summary>
        public TranslatorResult IpInterfaceTypeAndNumberRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 2);
        }

        public TranslatorResult IpHostNameAndAddressRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 2);
        }

        public TranslatorResult IpTcpWindowSizeRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        public TranslatorResult IpTcpSynwait_TimeIntervalRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        public TranslatorResult IpLocalPolicy_NameRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// No placeholders are filled here; the template goes straight to replace as a plain regex
        /// replacement.
        /// </summary>
        public TranslatorResult IpServiceDhcpRule1(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult IpDefault_RounterAddressRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// Expands a numeric range into a space-separated list: group 1 is written first, group 2
        /// is the prefix put before each further number, and groups 6 and 14 are the first and last
        /// numbers of the range.
        /// </summary>
        public TranslatorResult IpStartAndEndIpAddressRule1(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    Match m = r.Match(cmd_Proto);
                    // The count is inclusive: start 10 and end 12 give 12 - 10 + 1 = 3.
                    // Non-numeric groups make Convert.ToInt32 throw, which ends in the catch
                    // below.
                    int count = Convert.ToInt32(m.Groups[14].ToString()) - Convert.ToInt32(m.Groups[6].ToString()) + 1;
                    // More than 8 entries are spread over several lines, while 8 or fewer fit on
                    // one.
                    if (count > 8)
                    {
                        string addressList = m.Groups[1].ToString();
                        int tempCount = Convert.ToInt32(m.Groups[6].ToString());
                        // Each pass appends seven prefixed numbers and then starts a new line
                        // beginning with forbidden-ip and the next number, taking 8 from count.
                        // The closing loop then appends count - 1 numbers, starting from
                        // tempCount + 1.
                        for (; count > 8; count = count - 8)
                        {
                            for (int j = 1; j < 8; j++)
                            {
                                addressList = addressList + " " + m.Groups[2].ToString() + (tempCount + 1).ToString();
                                tempCount = tempCount + 1;
                            }
                            addressList += "\r\nforbidden-ip " + m.Groups[2].ToString() + (tempCount + 1).ToString();
                            tempCount = tempCount + 1;
                        }
                        for (int i = 1; i < count; i++)
                        {
                            addressList = addressList + " " + m.Groups[2].ToString() + (tempCount + i).ToString();
                        }
                        // The whole list fills the single {0} placeholder.
                        string tmpStr = string.Format(h3c, addressList);
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                    else
                    {
                        string addressList = m.Groups[1].ToString();
                        int tempCount = Convert.ToInt32(m.Groups[6].ToString());
                        // Appends count - 1 entries after group 1. For start 10 and end 12, it
                        // adds prefix 11 and prefix 12 after group 1. If end is below start, count
                        // is zero or less and only group 1 remains.
                        for (int i = 1; i < count; i++)
                        {
                            addressList = addressList + " " + m.Groups[2].ToString() + (tempCount + i).ToString();
                        }
                        string tmpStr = string.Format(h3c, addressList);
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpDomainNameConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    // Only group 2 fills {0}; group 1 takes part in matching but is not copied.
                    string tmpStr = string.Format(h3c, r.Match(cmd_Proto).Groups[2].ToString());
                    paramStr = r.Replace(cmd_Proto, tmpStr);
                    retResult.IsChange = true;
                    retResult.SourcePiece = cmd_Proto;
                    retResult.DestPiece = paramStr;
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpArpTimeountConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        public TranslatorResult IpAddressMaskConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    // Groups 1 and 8 fill {0} and {1}; groups 2 to 7 are matched but dropped.
                    string tmpStr = string.Format(h3c, r.Match(cmd_Proto).Groups[1].ToString(), r.Match(cmd_Proto).Groups[8].ToString());
                    paramStr = r.Replace(cmd_Proto, tmpStr);
                    retResult.IsChange = true;
                    retResult.SourcePiece = cmd_Proto;
                    retResult.DestPiece = paramStr;
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Same body as IpAddressMaskConfigRule1; the two differ only in the pattern and template
        /// their rule entries pass in.
        /// </summary>
        public TranslatorResult IpAddressMaskConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    string tmpStr = string.Format(h3c, r.Match(cmd_Proto).Groups[1].ToString(), r.Match(cmd_Proto).Groups[8].ToString());
                    paramStr = r.Replace(cmd_Proto, tmpStr);
                    retResult.IsChange = true;
                    retResult.SourcePiece = cmd_Proto;
                    retResult.DestPiece = paramStr;
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpRedirectsConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    Match m = r.Match(cmd_Proto);
                    // Group 1 decides polarity: exactly "no " (lowercase, with trailing space)
                    // puts "undo " into {0}, and anything else, including an empty group, puts
                    // nothing. The comparison is case-sensitive even though the pattern matched
                    // ignoring case, and both branches report a change.
                    if (m.Groups[1].ToString() != "no ")
                    {
                        string tmpStr = string.Format(h3c, "");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                    else
                    {
                        string tmpStr = string.Format(h3c, "undo ");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpHelper_AddressConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// Same logic as IpRedirectsConfigRule1, driven by whatever pattern and template its rule
        /// entry supplies.
        /// </summary>
        public TranslatorResult IpRedirectsConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    Match m = r.Match(cmd_Proto);
                    if (m.Groups[1].ToString() != "no ")
                    {
                        string tmpStr = string.Format(h3c, "");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                    else
                    {
                        string tmpStr = string.Format(h3c, "undo ");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpVirtual_TemplateConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// Same as IpBusinessConfigRule1, including the second log entry and rewrap when replace
        /// fails.
        /// </summary>
        public TranslatorResult IpBusinessConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        public TranslatorResult IpSetNextHopConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c, 1);
        }

        /// <summary>
        /// Same logic as IpRedirectsConfigRule1 and IpRedirectsConfigRule2; only the rule entry's
        /// pattern and template tell them apart.
        /// </summary>
        public TranslatorResult IpRedirectsConfigRule3(string cmd_Proto, string cisco, string h3c)
        {
            string paramStr = string.Empty;
            TranslatorResult retResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex r = null;

            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    Match m = r.Match(cmd_Proto);
                    if (m.Groups[1].ToString() != "no ")
                    {
                        string tmpStr = string.Format(h3c, "");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                    else
                    {
                        string tmpStr = string.Format(h3c, "undo ");
                        paramStr = r.Replace(cmd_Proto, tmpStr);
                        retResult.IsChange = true;
                        retResult.SourcePiece = cmd_Proto;
                        retResult.DestPiece = paramStr;
                    }
                }
                return retResult;
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }
    }
}
