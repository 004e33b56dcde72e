/*
 * Rewrites single layer-2 configuration lines from one command syntax to another, one
 * pattern-driven rule per method. Each public method takes a source line, a regular-expression
 * pattern and a target format template. It asks the inherited isMatch test for a match, builds
 * replacement text from the capture groups, and returns a TranslatorResult that marks the change.
 * Many methods hand off to the shared single-group routine; the rest first map a captured keyword
 * or rebuild a VLAN range. Calls share only the static logger, so they can come in any order, and
 * each failure is logged with its pattern and then rethrown.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using System;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Windows.Controls;
using System.Windows;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.PresalesTestConfig
{
    /// <summary>
    /// PT二层配置翻译规则
    /// </summary>
    public class LanConfig : RuleService
    {
        /// <summary>
        /// One logger for the whole class; every catch block in the rules writes the failing
        /// pattern and the full exception text through it before rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LanConfig));
        /// <summary>
        /// 通用单个翻译流程
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult TranslateLanForOne(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            // The result starts as an unchanged result built from the input, so a line the pattern
            // does not match is handed back as it came.
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {

                // The inherited isMatch test decides whether the rule applies and supplies the
                // Regex through its out parameter; reg stays null until this call sets it, and it
                // is only used inside the matched branch.
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    // For example, if group 1 captures "10" and the template is "vlan {0}", the
                    // replacement is "vlan 10"; a template with a slot above {0} would make
                    // String.Format throw, which the catch below logs.
                    replace = String.Format(h3c, reg.Match(cmd_Proto).Groups[1].ToString());
                    // Regex.Replace swaps every match in the line, not just the first, and each
                    // one gets the text built from the first match's group.
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The rethrown exception is a plain Exception whose message holds the original's
                // full text, so callers see neither the original type nor its inner exception.
                throw new Exception(ex.ToString());
            }
        }


        /// <summary>
        ///  cisco到h3c之间的转化
        /// </summary>
        public string CiscoCmdToH3cCmd(string cisco)
        {
            string h3c = string.Empty;
            switch (cisco)
            {
                case "src-ip":
                    h3c = "Source-ip";
                    break;
                case "dst-ip":
                    h3c = "Destination-ip";                 
                    break;
                case "src-dst-ip":
                    h3c = "Source-ip Destination-ip";
                    break;
                case "src-mac":
                    h3c = "Source-mac";
                    break;
                case "dst-mac":
                    h3c = "Destination-mac";
                    break;
                case "src-dst-mac":
                    h3c = "Source-mac Destination-mac";
                    break;
                default:
                    break;
            }
            return h3c;
        }

        /// <summary>
        ///翻译后面是(\S{3,})/([0\|1]空格)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig1(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    string replace = string.Empty;
                    // The template gets a single argument: groups 1 and 2 joined by one space.
                    var m = reg.Match(cmd_Proto);
                    if (m.Groups[1].Success)
                    {
                        // For example, groups "a" and "b" give "a b", which then fills slot {0} of
                        // the template.
                        replace = String.Format("{0} {1}", m.Groups[1].ToString(), m.Groups[2].ToString());
                    }
                    else
                    {
                        replace = String.Format("{0}", m.Groups[2].ToString());
                    }
                    // Only slot {0} of the template is filled here, so the template must not
                    // reference {1} or higher.
                    string result = string.Format(h3c, replace);
                    dest = reg.Replace(cmd_Proto, result);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译前面是interface的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig2(string cmd_Proto, string cisco, string h3c)
        {
            // The newline-suffixed copy is stored as the source piece in both the matched and the
            // unmatched result. Matching and replacing still run on the original line without the
            // newline, so the destination piece has no trailing newline.
            string cmd_ = cmd_Proto + "\n";
            string dest = string.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    var m = reg.Match(cmd_Proto);
                    // Group 1 of the first match, usually the interface name, fills slot {0} of
                    // the template.
                    string result = string.Format(h3c, m.Groups[1].ToString());
                    dest = reg.Replace(cmd_Proto, result);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig3(string cmd_Proto, string cisco, string h3c)
        {
            // Any exception has already been logged and wrapped by the routine, so this method
            // adds no handling of its own.
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig4(string cmd_Proto, string cisco, string h3c)
        {
            // Same delegation as the rule above; only the pattern and template that the caller
            // supplies tell the two apart.
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(show|no)(\s)(\S+)格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig5(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    // Match runs twice on the same input and pattern, so both calls give the same
                    // match; the template may use {0} and {1} but no higher slot.
                    replace = String.Format(h3c, reg.Match(cmd_Proto).Groups[1].ToString(), reg.Match(cmd_Proto).Groups[2].ToString());
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig6(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    String replace_h3c = String.Empty;
                    // Maps the captured spanning-tree mode keyword, compared exactly and
                    // case-sensitively: "pvst" stays "pvst", "mst" becomes "mstp" and "rapid-pvst"
                    // becomes "rstp".
                    switch (reg.Match(cmd_Proto).Groups[1].ToString())
                    {
                        case "pvst":
                            replace_h3c = "pvst";
                            break;
                        case "mst":
                            replace_h3c = "mstp";
                            break;
                        case "rapid-pvst":
                            replace_h3c = "rstp";
                            break;
                        // Any other captured mode leaves the keyword empty, so the template is
                        // filled with an empty string while the result is still marked as changed.
                        default:
                            break;
                    }
                    replace = String.Format(h3c, replace_h3c);
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig7(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    var m = reg.Match(cmd_Proto);
                    var m1 = m.Groups[1].ToString();
                    string replacei = "";
                    // A captured "mst" is rewritten as "instance", "vlan" is kept as it is, and
                    // anything else gives an empty keyword.
                    if (m1 == "mst")
                    {
                        replacei = "instance";
                    }
                    else if (m1 == "vlan")
                    {
                        replacei = "vlan";
                    }
                    // For example, groups "mst", "1" and "4096" with the template "stp {0} {1}
                    // priority {2}" would give "stp instance 1 priority 4096".
                    replace = String.Format(h3c, replacei, m.Groups[2].ToString(), m.Groups[3].ToString());
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig8(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    // All matches are collected, because the "mst" form can appear more than once
                    // in one line.
                    MatchCollection m = reg.Matches(cmd_Proto);
                    // The "mst" branch reads the first two matches, rewrites each as an instance
                    // root line with its own groups 2 and 3, and replaces each match's exact text
                    // with plain string replacement.
                    if (m[0].Groups[1].ToString() == "mst")
                    {
                        string instance = string.Format("stp instance {0} root {1}", m[0].Groups[2].ToString(), m[0].Groups[3].ToString());
                        // String.Replace swaps every occurrence of each match's text, so duplicate
                        // text in the line is rewritten more than once.
                        dest = cmd_Proto.Replace(m[0].Value.ToString(), instance);
                        if (m.Count > 1)
                        {
                            string instance1 = string.Format("stp instance {0} root {1}", m[1].Groups[2].ToString(), m[1].Groups[3].ToString());
                            dest = dest.Replace(m[1].Value.ToString(), instance1);
                        }
                    }
                    else
                    {
                        // For example, groups 2 = "10" and 3 = "primary" give "stp vlan 10 root
                        // primary", and Regex.Replace puts that same text in place of every match.
                        replace = String.Format("stp vlan {0} root {1}", m[0].Groups[2].ToString(), m[0].Groups[3].ToString());
                        dest = reg.Replace(cmd_Proto, replace);
                    }
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig9(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig10(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c
                );
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig11(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig12(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    var m  = reg.Match(cmd_Proto);
                    // Group 3 is compared with exact strings, so " to" must include its leading
                    // space to reach the range branch.
                    switch (m.Groups[3].ToString())
                    {
                        case "":
                            // Empty group 3 means a single VLAN: groups 1 = "1" and 2 = "10" give
                            // "instance 1 vlan 10".
                            replace = string.Format("instance {0} vlan {1}", m.Groups[1].ToString(), m.Groups[2].ToString());
                            break;
                        case " to":
                            // Range form: group 5 is appended straight after "to" with no space
                            // added, so any spacing has to come from the capture itself.
                            replace = string.Format("instance {0} vlan {1} to{2}", m.Groups[1].ToString(), m.Groups[2].ToString(),m.Groups[5].ToString());
                            break;
                        default:
                          // Any other group 3 text is appended unchanged after the first VLAN
                          // number, as with a comma-separated tail.
                          replace = string.Format("instance {0} vlan {1}{2}", m.Groups[1].ToString(), m.Groups[2].ToString(), m.Groups[3].ToString());
                            break;
                    }
                  
                    // Every match in the line is replaced with the text built from the first
                    // match.
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig13(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig14(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig15(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig16(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig17(string cmd_Proto, string cisco, string h3c)
        {
            return TranslateLanForOne(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig18(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    String replace = String.Empty;
                    var m = reg.Match(cmd_Proto);
                    // An empty group 2 means a single VLAN, for example group 1 = "10" gives "port
                    // trunk permit vlan 10".
                    switch (m.Groups[2].ToString())
                    {
                        case "":
                            replace = string.Format("port trunk permit vlan {0}", m.Groups[1].ToString());
                            break;
                        case " to":
                            // For the range form, group 4 follows "to" directly, so the capture
                            // has to supply its own spacing.
                            replace = string.Format("port trunk permit vlan {0} to{1}", m.Groups[1].ToString(), m.Groups[4].ToString());
                            break;
                        default:
                            // Any other group 2 text is appended unchanged after the first VLAN
                            // number.
                            replace = string.Format("port trunk permit vlan {0}{1}", m.Groups[1].ToString(), m.Groups[2].ToString());
                            break;
                    }
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig19(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    string replace = string.Empty;
                    Match m = reg.Match(cmd_Proto);
                    if (m.Groups[2].ToString() !="")
                    {
                        replace = string.Format("interface bridge-aggregation {0}", m.Groups[1].ToString());
                    }
                    else
                    {
                        replace = string.Format("interface route-aggregation {0}", m.Groups[1].ToString());
                    }
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///翻译后面是(\S+)的格式
        /// </summary>
        /// <param name="cmd_Proto">翻译语句</param>
        /// <param name="cisco">作为正则用的</param>
        public TranslatorResult LanTranslatorConfig20(string cmd_Proto, string cisco, string h3c)
        {
            string dest = String.Empty;
            TranslatorResult translatorRes = new TranslatorResult(false, cmd_Proto, cmd_Proto);
            Regex reg = null;
            try
            {
                if (base.isMatch(cmd_Proto, cisco, out reg))
                {
                    string replace = string.Empty;
                    Match m = reg.Match(cmd_Proto);
                    // If the mapper does not recognise the keyword, the mode is empty, which
                    // leaves the prefix followed by a single trailing space.
                    replace = string.Format("link-aggregation load-sharing mode {0}", CiscoCmdToH3cCmd(m.Groups[1].ToString()));
                    dest = reg.Replace(cmd_Proto, replace);
                    translatorRes.IsChange = true;
                    translatorRes.SourcePiece = cmd_Proto;
                    translatorRes.DestPiece = dest;
                }
                return translatorRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
