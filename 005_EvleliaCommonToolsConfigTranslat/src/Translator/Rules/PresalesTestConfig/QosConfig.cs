/*
 * Rewrites single QoS configuration lines. Each rule asks the inherited isMatch whether the source
 * line fits the cisco argument, reads capture groups from the regex it returns, reshapes them, and
 * substitutes the result for the matched text with Regex.Replace. Every public rule takes the same
 * three strings (source line, cisco argument, h3c format template) and returns a TranslatorResult
 * with IsChange, SourcePiece and DestPiece set. Many rules delegate to the shared private helpers
 * or to the inherited replace. The others build multi-line blocks, divide rates by 1000, or map
 * policer actions through CiscoCmdToH3cCmd. Apart from the static logger no state is shared, so
 * rules can run in any order.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.PresalesTestConfig
{
    /// <summary>
    /// None of the rule methods reads or writes instance state, so one instance can serve any
    /// number of lines. Each result depends only on the three arguments and on what the inherited
    /// isMatch and replace do with them.
    /// </summary>
    public class QosConfig : RuleService
    {
        /// <summary>
        /// Every catch block in the class writes to this logger: first the cisco argument, then the
        /// full exception text, and only then does it rethrow.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(QosConfig));



        /// <summary>
        /// Maps a policer action keyword taken from a capture group to the word used in the
        /// target's green, yellow and red clauses. For example, "set-dscp-transmit" becomes
        /// "remark-dscp-pass". Matching is exact and case-sensitive. Any other text, including an
        /// empty group, yields string.Empty, which the callers insert as it is.
        /// </summary>
        private string CiscoCmdToH3cCmd(string cisco)
        {
            string strResult = string.Empty;
            switch (cisco)
            {
                case "drop":
                    strResult = "discard";
                    break;
                case "transmit":
                    strResult = "pass";
                    break;
                case "continue":
                    strResult = "continue";
                    break;
                case "set-cos-transmit":
                    strResult = "remark-dot1p-pass";
                    break;
                case "set-cos-continue":
                    strResult = "remark-dot1p-continue";
                    break;
                case "set-dscp-transmit":
                    strResult = "remark-dscp-pass";
                    break;
                case "set-dscp-continue":
                    strResult = "remark-dscp-continue";
                    break;
                case "set-mpls-experimental-topmost-transmit":
                    strResult = "remark-mpls-exp-pass";
                    break;
                case "set-mpls-experimental-topmost-continue":
                    strResult = "remark-mpls-exp-continue";
                    break;
                case "set-prec-transmit":
                    strResult = "remark-prec-pass";
                    break;
                case "set-prec-continue":
                    strResult = "remark-prec-continue";
                    break;
                default:
                    strResult = string.Empty;
                    break;
            }
            return strResult;
        }
        /// <summary>
        /// Handles rules whose group 2 carries a direction word. Exactly "in" becomes inbound;
        /// every other value, including an empty group, becomes outbound. Group 1 is joined to the
        /// direction with one space, and the pair fills {0} of h3c. For example, groups "pol1" and
        /// "in" give "pol1 inbound".
        /// </summary>
        private TranslatorResult TranslateConvertInOrOut(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            // Starts from a result built with false and cmd_Proto on both sides. This is what
            // comes back untouched when isMatch returns false.
            TranslatorResult  tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                // reg is read only inside this branch, so the null it starts with is never used
                // when the pattern does not match.
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    // Only the first match supplies the groups, even when the pattern occurs
                    // several times. Replace below rewrites every occurrence with that same text.
                    Match mt = reg.Match(cmd_Proto);
					string inOrout = string.Empty;
					if (mt.Groups[2].ToString() == "in")
					{
						inOrout = "inbound";
					}
					else
					{
						inOrout = "outbound";
					}
					string matchPiciece = string.Format("{0} {1}", mt.Groups[1].ToString(), inOrout);
					// The template may use only {0}. A higher placeholder throws FormatException,
					// and so does a lone brace that is not doubled; the catch below logs and
					// rethrows either one.
					string strH3cFormate = string.Format(h3c, matchPiciece);
                    // Regex.Replace treats the formatted text as a replacement pattern, so any $
                    // sequence in it is expanded as a group reference rather than copied
                    // literally.
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    // These assignments mark the line as translated. DestPiece holds the whole
                    // rewritten line, including any text of cmd_Proto outside the match.
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                // The original exception is wrapped in a new plain Exception whose message is its
                // full text. Callers therefore see neither the original type nor an
                // InnerException.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Builds one import/export line per capture group, numbering imports from 0 in group
        /// order. For example, groups "8", "16", "24" produce "\nimport 0 export 8\nimport 1 export
        /// 16\nimport 2 export 24". Every line, including the first, starts with a newline, so the
        /// block starts on a new line after whatever h3c places before {0}. Only the first match is
        /// read.
        /// </summary>
        private TranslatorResult DscpTranslateConversion(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = string.Empty;
                    // Groups.Count includes group 0, the whole match, so starting at 1 skips it.
                    // An optional group that did not take part still counts and produces an export
                    // with an empty value.
                    for (int i = 1; i < mt.Groups.Count; i++)
                    {
                        cmd = cmd + "\n" + string.Format("import {0} export {1}", i - 1, mt.Groups[i].ToString());
                    }
                    // {0} receives the whole block. Literal braces elsewhere in h3c must be
                    // doubled to survive string.Format.
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// General single-value rule, also called directly by many public rules. Group 1 of the
        /// first match fills {0}, and the result replaces each match in cmd_Proto. If the pattern
        /// has no group 1, the indexer returns an unsuccessful group and {0} is filled with an
        /// empty string.
        /// </summary>
        public TranslatorResult TranslateForParam(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string strH3cFormate = string.Empty;
                    strH3cFormate = string.Format(h3c, reg.Match(cmd_Proto).Groups[1].ToString());
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Works like TranslateForParam, except that group 2 supplies the value. Whatever group 1
        /// captures is matched but not carried into the output.
        /// </summary>
        private TranslatorResult TanslateForGroupsTwo(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string strH3cFormate = string.Empty;
                    // For example, a match whose groups are "x" and "gold" fills {0} with "gold".
                    strH3cFormate = string.Format(h3c, reg.Match(cmd_Proto).Groups[2].ToString());
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        #region PROPERTY
        /*
         * ip   Packet marking using IP precedence bits in IP type-of-service (TOS) field
                or Packet marking using Differentiated Services Code Point (DSCP) bits in DSCP field
         */
        public TranslatorResult QosConfigTranslator1(string cmd_Proto, string cisco, string h3c)
        {
            // Every capture group of the first match becomes an import line numbered from 0 with
            // the group's value as its export.
            return DscpTranslateConversion(cmd_Proto, cisco, h3c);
        }

        /*
         * ip   DSCP mapping
         */
        public TranslatorResult QosConfigTranslator2(string cmd_Proto, string cisco, string h3c)
        {
            // Uses the same numbered import/export conversion as QosConfigTranslator1.
            return DscpTranslateConversion(cmd_Proto, cisco, h3c);
        }

        /*
         * ip     Packet marking 
         */
        public TranslatorResult QosConfigTranslator3(string cmd_Proto, string cisco, string h3c)
        {
            // Unlike DscpTranslateConversion, this walks every match in cmd_Proto. The import
            // number comes from group 1 and the export value from group 3; group 2 is skipped.
            // Group 1 is written directly after "import" with no space, so its captured text must
            // carry the spacing itself. For example, group 1 " 3" with group 3 "24" gives
            // "\nimport 3 export 24".
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    MatchCollection mc = reg.Matches(cmd_Proto);
                    string cmd = string.Empty;
                    foreach (Match mt in mc)
                    {
                        cmd = cmd + "\n" + string.Format("import{0} export {1}", mt.Groups[1].ToString(), mt.Groups[3].ToString());
                    }
                    // All matches are joined into one block before formatting, so {0} receives the
                    // lines in the order the matches occur in cmd_Proto.
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         * ip    Class of service(CoS) marking
         */
        public TranslatorResult QosConfigTranslator4(string cmd_Proto, string cisco, string h3c)
        {
            // Same construction as QosConfigTranslator3. Every match adds a line built from group
            // 1 and group 3, with group 1 written straight after "import".
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    MatchCollection mc = reg.Matches(cmd_Proto);
                    string cmd = string.Empty;
                    foreach (Match mt in mc)
                    {
                        cmd = cmd + "\n" + string.Format("import{0} export {1}", mt.Groups[1].ToString(), mt.Groups[3].ToString());
                    }
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         * ip     Class of service(CoS) marking
         */
        public TranslatorResult QosConfigTranslator5(string cmd_Proto, string cisco, string h3c)
        {
            // Reads only the first match and puts a space after "import", so group 1 is expected
            // without leading spaces. For example, groups "5" and "40" give "\nimport 5 export
            // 40". Group 2 is not read.
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = "\n" + string.Format("import {0} export {1}", mt.Groups[1].ToString(), mt.Groups[3].ToString());
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         * ip   DSCP mapping
         */
        public TranslatorResult QosConfigTranslator6(string cmd_Proto, string cisco, string h3c)
        {
            // Same numbered import/export conversion as QosConfigTranslator1.
            return DscpTranslateConversion(cmd_Proto, cisco, h3c);
        }

        /*
        * ip   DSCP mapping
        */
        public TranslatorResult QosConfigTranslator7(string cmd_Proto, string cisco, string h3c)
        {
            // Same numbered import/export conversion as QosConfigTranslator1.
            return DscpTranslateConversion(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// Turns every match into one queue line from four groups. For example, groups "0", "20",
        /// "40", "10" give "queue 0 low-limit 20 high-limit 40 discard-probability 10". The lines
        /// are joined in match order and placed into {0}.
        /// </summary>
        public TranslatorResult QosConfigTranslator8(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    MatchCollection mc = reg.Matches(cmd_Proto);
                    string cmd = string.Empty;
                    foreach (Match mt in mc)
                    {
                        cmd = cmd + "\n" + string.Format("queue {0} low-limit {1} high-limit {2} discard-probability {3}", new Object[] { mt.Groups[1].ToString(), mt.Groups[2].ToString(), mt.Groups[3].ToString(), mt.Groups[4].ToString() });
                    }
                    // The "!" line is placed before the formatted template, so it precedes any
                    // text h3c puts before {0}.
                    string strH3cFormate = "!\n" + string.Format(h3c, cmd);
                    strPatten =  (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    // DestPiece is the formatted block alone; text of cmd_Proto outside the
                    // matches is not carried into it.
                    tResult.DestPiece = strH3cFormate;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Builds a classifier and behavior pairing named after group 1. Group 1 fills every slot
        /// of the format except the if-match acl name, which takes group 3; group 2 is not read.
        /// With group 1 "web" and group 3 "acl-web", the lines read "web", "classifier web behavior
        /// web", "traffic classifier web", "if-match acl name acl-web" and "traffic behavior web".
        /// </summary>
        public TranslatorResult QosConfigTranslator9(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = string.Format("{0}\nclassifier {1} behavior {2}\ntraffic classifier {3}\nif-match acl name {4}\ntraffic behavior {5}", new Object[] { mt.Groups[1].ToString(), mt.Groups[1].ToString(), mt.Groups[1].ToString(), mt.Groups[1].ToString(), mt.Groups[3].ToString()
                    , mt.Groups[1].ToString() });
                    // Group 4 selects the behavior action. drop, forward and redirect each append
                    // one indented line. Any other value, including an empty group, leaves the
                    // behavior with no action line.
                    switch (mt.Groups[4].ToString())
                    {
                        case "drop":
							cmd += "\n filter deny";
                            break;
                        case "forward":
							cmd += "\n filter permit";
                            break;
                        case "redirect":
							cmd += "\n redirect";
                            break;
                    }
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Passes groups 1, 2 and 3 twice, as {0} to {2} and again as {3} to {5}, so the template
        /// can use each value in two places. A template that refers past {5} raises
        /// FormatException, which is logged and rethrown.
        /// </summary>
        public TranslatorResult QosConfigTranslator10(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            string srcStr = cmd_Proto;
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string strH3cFormate = string.Format(h3c, mt.Groups[1].ToString(), mt.Groups[2].ToString(), mt.Groups[3].ToString(), mt.Groups[1].ToString(), mt.Groups[2].ToString(), mt.Groups[3].ToString());
                    strPatten =  (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Same logic as TranslateForParam, written out inline: group 1 of the first match fills
        /// {0} of h3c.
        /// </summary>
        public TranslatorResult QosConfigTranslator11(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string strH3cFormate = string.Empty;
                    strH3cFormate = string.Format(h3c, reg.Match(cmd_Proto).Groups[1].ToString());
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
        * policy    classify
        */
        public TranslatorResult QosConfigTranslator12(string cmd_Proto, string cisco, string h3c)
        {
            // Builds the classifier line itself and does not read h3c. Group 1 holds the optional
            // match mode, including its leading space. " match-all" adds "operator and", "
            // match-any" adds "operator or", and anything else, including an empty group, gives a
            // bare classifier line. For example, " match-any" with group 2 "voice" gives "traffic
            // classifier voice operator or".
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string strH3cFormate = string.Empty;
                    // Each reg.Match call rescans cmd_Proto from the start and returns the same
                    // first match, so the group values read in each case agree.
                    switch (reg.Match(cmd_Proto).Groups[1].ToString())
                    {
                        case " match-all":
                            strH3cFormate = string.Format("traffic classifier {0} {1}", reg.Match(cmd_Proto).Groups[2].ToString(), "operator and");
                            break;
                        case " match-any":
                            strH3cFormate = string.Format("traffic classifier {0} {1}", reg.Match(cmd_Proto).Groups[2].ToString(), "operator or");
                            break;
                        default:
                            strH3cFormate = string.Format("traffic classifier {0}", reg.Match(cmd_Proto).Groups[2].ToString());
                            break;
                    }
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator13(string cmd_Proto, string cisco, string h3c)
        {
            // Hands all three arguments to the inherited replace without reading any group here.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator14(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} of h3c through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator15(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Reshapes a six-piece value from group 1. The pieces, split on '-' and ':', are paired
        /// into three dash-joined parts, so "00:1a:2b:3c:4d:5e" becomes "001a-2b3c-4d5e" before it
        /// fills {0}. With fewer than six pieces, ary[5] is out of range; the exception is logged
        /// and rethrown. Pieces after the sixth are dropped.
        /// </summary>
        public TranslatorResult QosConfigTranslator16(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    // Consecutive separators produce empty pieces that still count toward the six.
                    // For example, "a--b" splits into "a", "" and "b".
                    string[] ary = reg.Match(cmd_Proto).Groups[1].ToString().Split(new char[] { '-', ':' });
                    string srcValue = ary[0] + ary[1] + "-" + ary[2] + ary[3] + "-" + ary[4] + ary[5];
                    strPatten =  (reg.Replace(cmd_Proto, string.Format(h3c, srcValue)));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Performs the same six-piece reshaping as QosConfigTranslator16 on whatever pattern and
        /// template this entry receives.
        /// </summary>
        public TranslatorResult QosConfigTranslator17(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string[] ary = reg.Match(cmd_Proto).Groups[1].ToString().Split(new char[] { '-', ':' });

                    // For example, "00-11-22-33-44-55" gives "0011-2233-4455". Mixed separators
                    // such as "00-11:22-33:44-55" give the same result.
                    string srcValue = ary[0] + ary[1] + "-" + ary[2] + ary[3] + "-" + ary[4] + ary[5];
                    strPatten =  (reg.Replace(cmd_Proto, string.Format(h3c, srcValue)));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator18(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace; no groups are read here.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator19(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator20(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Translates only when group 1 is not an integer. A value that int.Parse accepts, such as
        /// "10", leaves the result unchanged with IsChange false. A name such as "gold" is
        /// substituted into {0} and marked as changed. Digits beyond the Int32 range, such as
        /// "99999999999", also fail to parse and so take the name path.
        /// </summary>
        public TranslatorResult QosConfigTranslator21(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    string strH3cFormate = string.Empty;
                    string srd = reg.Match(cmd_Proto).Groups[1].ToString();
                    strH3cFormate = string.Format(h3c, srd);
                    try
                    {
                        // int.Parse serves only as a test here; the parsed value is discarded.
                        int.Parse(srd);
                        strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                        tResult.IsChange = false;
                        tResult.SourcePiece = cmd_Proto;
                        tResult.DestPiece = cmd_Proto;
                    }
                    catch (Exception)
                    {
                        // Any parse failure, whether a format error or an overflow, arrives here
                        // and becomes the translated case.
                        strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                        tResult.IsChange = true;
                        tResult.SourcePiece = cmd_Proto;
                        tResult.DestPiece = strPatten;
                    }
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator22(string cmd_Proto, string cisco, string h3c)
        {
            // Group 2, not group 1, fills {0} through TanslateForGroupsTwo.
            return TanslateForGroupsTwo(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator23(string cmd_Proto, string cisco, string h3c)
        {
            return TanslateForGroupsTwo(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// This rule and the three after it all fill {0} of h3c with group 1 through
        /// TranslateForParam.
        /// </summary>
        public TranslatorResult QosConfigTranslator24(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator25(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator26(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator27(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Expands group 1 into "name behavior name", followed on the next line by "traffic
        /// behavior name", and wraps that in {0} of h3c. For example, group 1 "qos1" gives "qos1
        /// behavior qos1\r\ntraffic behavior qos1". The two lines are joined with CR LF, not a bare
        /// newline.
        /// </summary>
        public TranslatorResult QosConfigTranslator28(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            // SourcePiece carries a trailing newline on both the matched and the unmatched path.
            // The other rules keep cmd_Proto exactly as given.
            string srcStr = cmd_Proto + "\n";
            TranslatorResult tResult = new TranslatorResult(false, srcStr, srcStr);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string strH3cFormate = string.Format("{0} behavior {1}\r\ntraffic behavior {2}", mt.Groups[1].ToString(), mt.Groups[1].ToString(), mt.Groups[1].ToString());
                    strPatten = (reg.Replace(cmd_Proto, string.Format(h3c, strH3cFormate)));
                    tResult.IsChange = true;
                    tResult.SourcePiece = srcStr;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator29(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator30(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator31(string cmd_Proto, string cisco, string h3c)
        {
            // Group 2 fills {0} through TanslateForGroupsTwo.
            return TanslateForGroupsTwo(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator32(string cmd_Proto, string cisco, string h3c)
        {
            return TanslateForGroupsTwo(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator33(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator34(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator35(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator36(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Fills {0} with four groups from the first match, laid out as group 1 followed by
        /// low-limit, high-limit and discard-probability values. For example, "2", "10", "30", "5"
        /// give "2 low-limit 10 high-limit 30 discard-probability 5". Unlike QosConfigTranslator8,
        /// this adds no queue keyword and no "!" line.
        /// </summary>
        public TranslatorResult QosConfigTranslator37(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string srcValue = string.Format("{0} low-limit {1} high-limit {2} discard-probability {3}", new Object[] { mt.Groups[1].ToString(), mt.Groups[2].ToString(), mt.Groups[3].ToString(), mt.Groups[4].ToString() });
                    string strH3cFormate = string.Format(h3c, srcValue);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator38(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Same four-group layout as QosConfigTranslator37, filled from the first match only.
        /// </summary>
        public TranslatorResult QosConfigTranslator39(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string srcValue = string.Format("{0} low-limit {1} high-limit {2} discard-probability {3}", new Object[] { mt.Groups[1].ToString(), mt.Groups[2].ToString(), mt.Groups[3].ToString(), mt.Groups[4].ToString() });
                    string strH3cFormate = string.Format(h3c, srcValue);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator40(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator41(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator42(string cmd_Proto, string cisco, string h3c)
        {
            // This rule and the next three fill {0} with group 1 through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator43(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator44(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator45(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Builds a rate-limit clause from up to seven groups. Group 1 is divided by 1000 using
        /// integer division, so "8000" becomes 8 and "1500" becomes 1. Group 2 adds cbs, and group
        /// 3 adds ebs only when cbs is present. Groups 4 and 5 are the green and yellow actions. A
        /// non-empty group 6 appends red with the action in group 7. A group 1 that is not numeric
        /// or exceeds Int32 throws, and the exception is logged and rethrown.
        /// </summary>
        public TranslatorResult QosConfigTranslator46(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cirPart = string.Format("{0}", int.Parse(mt.Groups[1].ToString()) / 1000);
                    string cmd = string.Empty;
                    if (mt.Groups[2].ToString() != "")
                    {
                        // For example, groups "64000", "8000", "16000", "transmit", "drop" give
                        // "64 cbs 8000 ebs 16000 green pass yellow discard". When group 2 is
                        // empty, group 3 is ignored even if it matched.
                        if (mt.Groups[3].ToString() != "")
                            cmd = string.Format("{0} cbs {1} ebs {2} green {3} yellow {4}", cirPart, mt.Groups[2].ToString(), mt.Groups[3].ToString(), CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));
                        else
                            cmd = string.Format("{0} cbs {1} green {2} yellow {3}", cirPart, mt.Groups[2].ToString(), CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));
                    }
                    else
                        cmd = string.Format("{0} green {1} yellow {2}", cirPart, CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));

                    // Group 6 acts only as a presence flag for the red clause; its own text is not
                    // written.
                    if (mt.Groups[6].ToString() != "")
                        cmd = cmd + " red " + CiscoCmdToH3cCmd(mt.Groups[7].ToString());

                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Uses the same groups and conversion as QosConfigTranslator46, but the green and yellow
        /// part ends with CR LF. The red clause, written without a leading space, therefore starts
        /// its own line, as in "64 green pass yellow discard\r\nred discard". Without a red clause,
        /// the text placed into {0} still ends with CR LF.
        /// </summary>
        public TranslatorResult QosConfigTranslator461(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cirPart = string.Format("{0}", int.Parse(mt.Groups[1].ToString()) / 1000);
                    string cmd = string.Empty;
                    if (mt.Groups[2].ToString() != "")
                    {
                        if (mt.Groups[3].ToString() != "")
                            cmd = string.Format("{0} cbs {1} ebs {2} green {3} yellow {4}\r\n", cirPart, mt.Groups[2].ToString(), mt.Groups[3].ToString(), CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));
                        else
                            cmd = string.Format("{0} cbs {1} green {2} yellow {3}\r\n", cirPart, mt.Groups[2].ToString(), CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));
                    }
                    else
                        cmd = string.Format("{0} green {1} yellow {2}\r\n", cirPart, CiscoCmdToH3cCmd(mt.Groups[4].ToString()), CiscoCmdToH3cCmd(mt.Groups[5].ToString()));

                    if (mt.Groups[6].ToString() != "")
                        cmd = cmd + "red " + CiscoCmdToH3cCmd(mt.Groups[7].ToString());

                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Groups come in flag and value pairs. A non-empty even group (2, 4, up to 12) adds its
        /// keyword with the next odd group's value, so cbs, ebs, pir percent, green, yellow and red
        /// appear only when present. Group 1 is copied as it is, without the division by 1000 used
        /// elsewhere. For example, "20" with cbs "1000" and green "transmit" gives "20 cbs 1000
        /// green pass".
        /// </summary>
        public TranslatorResult QosConfigTranslator47(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = string.Format("{0}", mt.Groups[1].ToString());
                    if (mt.Groups[2].ToString() != "")
                        cmd = cmd + " cbs " + mt.Groups[3].ToString();
                    if (mt.Groups[4].ToString() != "")
                        cmd = cmd + " ebs " + mt.Groups[5].ToString();
                    if (mt.Groups[6].ToString() != "")
                        cmd = cmd + " pir percent " + mt.Groups[7].ToString();
                    if (mt.Groups[8].ToString() != "")
                        cmd = cmd + " green " + CiscoCmdToH3cCmd(mt.Groups[9].ToString());
                    if (mt.Groups[10].ToString() != "")
                        cmd = cmd + " yellow " + CiscoCmdToH3cCmd(mt.Groups[11].ToString());
                    if (mt.Groups[12].ToString() != "")
                        cmd = cmd + " red " + CiscoCmdToH3cCmd(mt.Groups[13].ToString());

                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Fills {0} with group 1 divided by 1000 using integer division: "128000" gives 128 and
        /// "999" gives 0. Group 1 must parse as an Int32, so a value such as "3000000000" overflows
        /// and the exception is logged and rethrown.
        /// </summary>
        public TranslatorResult QosConfigTranslator48(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = string.Format("{0}", int.Parse(mt.Groups[1].ToString()) / 1000);
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Copies group 1 as it is, then adds cbs from group 4 and ebs from group 6 when flag
        /// groups 3 and 5 are non-empty. Group 2 is not read, so the pattern must keep exactly
        /// these group positions.
        /// </summary>
        public TranslatorResult QosConfigTranslator49(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string cmd = string.Format("{0}", mt.Groups[1].ToString());
                    if (mt.Groups[3].ToString() != "")
                        cmd = cmd + " cbs " + mt.Groups[4].ToString();
                    if (mt.Groups[5].ToString() != "")
                        cmd = cmd + " ebs " + mt.Groups[6].ToString();
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator50(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 fills {0} through TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Turns a direction and a rate into a rate-limit line for any traffic. Group 1 equal to
        /// "input" gives inbound and anything else gives outbound. Group 2 is divided by 1000.
        /// Groups 3 and 4 are copied as cbs and ebs, and groups 5 and 6 are mapped as the green and
        /// yellow actions. No red clause is ever added.
        /// </summary>
        public TranslatorResult QosConfigTranslator51(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    // For example, "2000000" becomes 2000, while any rate below 1000 becomes 0. A
                    // non-numeric group 2 throws FormatException, which is logged and rethrown.
                    string v = string.Format("{0}", int.Parse(mt.Groups[2].ToString()) / 1000);
                    string inOrOut = string.Empty;
                    // The comparison is exact and case-sensitive, so "Input" or an empty group
                    // produces outbound.
                    if (mt.Groups[1].ToString() == "input")
                    {
                        inOrOut = "inbound";
                    }
                    else
                    {
                        inOrOut = "outbound";
                    }
					//inbound any cir 100 cbs 500 ebs 0 green pass yellow pass 
					//inbound any cir 100 cbs 500 ebs 0 green pass yellow pass red discard
					string cmd = string.Format("{0} any cir {1} cbs {2} ebs {3} green {4} yellow {5}", inOrOut, v, mt.Groups[3].ToString(), mt.Groups[4].ToString()
                        ,CiscoCmdToH3cCmd(mt.Groups[5].ToString()), CiscoCmdToH3cCmd(mt.Groups[6].ToString()));
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Works like QosConfigTranslator51 but scopes the line to an acl. Group 3 names the acl,
        /// group 4 is the rate divided by 1000, groups 5 and 6 are cbs and ebs, and groups 7 and 8
        /// are the green and yellow actions. Group 2 is not read. For example, direction "output",
        /// acl "3001" and rate "50000" give a line starting "outbound acl 3001 cir 50".
        /// </summary>
        public TranslatorResult QosConfigTranslator52(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto);
                    string v = string.Format("{0}", int.Parse(mt.Groups[4].ToString()) / 1000);
                    string inOrOut = string.Empty;
                    if (mt.Groups[1].ToString() == "input")
                    {
                        inOrOut = "inbound";
                    }
                    else
                    {
                        inOrOut = "outbound";
                    }
                    //inbound any cir 100 cbs 500 ebs 0 green pass yellow pass 
                    //inbound any cir 100 cbs 500 ebs 0 green pass yellow pass red discard
                    string cmd = string.Format("{0} acl {1} cir {2} cbs {3} ebs {4} green {5} yellow {6}", inOrOut, mt.Groups[3].ToString(), v, mt.Groups[5].ToString(), mt.Groups[6].ToString()
                        , CiscoCmdToH3cCmd(mt.Groups[7].ToString()), CiscoCmdToH3cCmd(mt.Groups[8].ToString()));
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Writes group 2 followed by the direction taken from group 1; for example, "input" and
        /// "pm1" give "pm1 inbound". It mirrors TranslateConvertInOrOut, except that the two groups
        /// swap places and the test is for "input" rather than "in".
        /// </summary>
        public TranslatorResult QosConfigTranslator53(string cmd_Proto, string cisco, string h3c)
        {
            string strPatten = string.Empty;
            TranslatorResult tResult = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    Match mt = reg.Match(cmd_Proto); 
                    string inOrOut = string.Empty;
                    if (mt.Groups[1].ToString() == "input")
                    {
                        inOrOut = "inbound";
                    }
                    else
                    {
                        inOrOut = "outbound";
                    }
                    string cmd = string.Format("{0} {1}", mt.Groups[2].ToString(), inOrOut);
                    string strH3cFormate = string.Format(h3c, cmd);
                    strPatten = (reg.Replace(cmd_Proto, strH3cFormate));
                    tResult.IsChange = true;
                    tResult.SourcePiece = cmd_Proto;
                    tResult.DestPiece = strPatten;
                }
                return tResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult QosConfigTranslator54(string cmd_Proto, string cisco, string h3c)
        {
            // Plain substitution through the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator55(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator56(string cmd_Proto, string cisco, string h3c)
        {
            // Direction rules handled by TranslateConvertInOrOut. Their patterns must put the name
            // in group 1 and the exact token "in" in group 2 to produce inbound.
            return TranslateConvertInOrOut(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator57(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateConvertInOrOut(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator58(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateConvertInOrOut(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator59(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateConvertInOrOut(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult QosConfigTranslator60(string cmd_Proto, string cisco, string h3c)
        {
            // Single-value rule: group 1 of the first match fills {0} of h3c through
            // TranslateForParam.
            return TranslateForParam(cmd_Proto, cisco, h3c);
        }
        #endregion

    }
}
