/*
 * Rewrites VRF-related commands. It matches each input line against a source regex and fills the
 * captured values into a target template. VPNVRFConfig1 and VPNVRFConfig2 both go through
 * parseCmd, which gets the regex from the inherited isMatch and puts one captured value into {0}
 * using string.Format. VPNVRFConfig3 to VPNVRFConfig5 build the regex themselves, need seven
 * captured groups, and put each one in place of a literal token memenber1 to memenber7. Any step
 * that throws is logged and rethrown as a new Exception whose message carries the full text of the
 * original.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class VPNVRFConfig : RuleService
    {
        /// <summary>
        /// Log4net日志组件
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(VPNVRFConfig));
        /// <summary>
        /// Returns a changed result only when the first group captured something non-empty;
        /// otherwise the input comes back untouched with IsChange false. For example, if h3c is "ip
        /// vpn-instance {0}" and the first group captures "RED", the matched text becomes "ip
        /// vpn-instance RED" and the rest of cmd_Proto is kept as it was.
        /// </summary>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            Regex regPattern = null;
            string strBetweenPars = string.Empty, strToReplaceWith = string.Empty;
            TranslatorResult result = new TranslatorResult();
            try
            {
                string strVrf = string.Empty;
                // strVrf is set only inside this branch and regPattern is used only when strVrf is
                // non-empty, so when isMatch reports false the code falls through to the unchanged
                // result.
                if (isMatch(cmd_Proto, cisco, out regPattern))
                {
                    GroupCollection groups = regPattern.Match(cmd_Proto).Groups;                   
                    // If the first capture group did not take part in the match its text is empty,
                    // and the check below treats that as nothing to translate.
                    strVrf = groups[1].ToString();   
                }
                if (strVrf != null && !strVrf.Equals(""))
                {
                    // h3c is used as a composite format string, so its only valid placeholder is
                    // {0}; a {1} or a lone brace makes string.Format throw FormatException, which
                    // is handled by the catch below.
                    strToReplaceWith = string.Format(h3c, strVrf);
                    // Every match in cmd_Proto is swapped for the filled template, and text
                    // outside the matches stays as it was.
                    strBetweenPars = regPattern.Replace(cmd_Proto, strToReplaceWith);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = strBetweenPars;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
            }
            catch(Exception e)
            {
                // The wrapped exception is caught and logged again by the public caller, so one
                // failure produces two log entries with nested messages.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Adds nothing beyond parseCmd except a second log entry and a second layer of wrapping
        /// around the exception message.
        /// </summary>
        public TranslatorResult VPNVRFConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Runs the same parseCmd path as VPNVRFConfig1, so any change to parseCmd affects both.
        /// </summary>
        public TranslatorResult VPNVRFConfig2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Needs the cisco pattern to capture seven groups in this order: VRF, RD, export from,
        /// export to, import from, import to, description. If any of them is empty, including when
        /// the pattern does not match at all, the input is returned unchanged and no change is
        /// flagged.
        /// </summary>
        public TranslatorResult VPNVRFConfig3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // An invalid cisco pattern throws ArgumentException here, and the catch logs and
                // rethrows it.
                Regex regPattern = new Regex(cisco);
                Match match = regPattern.Match(cmd_Proto);
                string strVrf = match.Groups[1].ToString();
                string strRd = match.Groups[2].ToString();
                string strExportFrom = match.Groups[3].ToString();
                string strExportTo = match.Groups[4].ToString();
                string strImportFrom = match.Groups[5].ToString();
                string strImportTo = match.Groups[6].ToString();
                string strDescription = match.Groups[7].ToString();
                if (strVrf == "" || strRd == "" || strExportFrom == "" || strExportTo == "" || strImportFrom == "" || strImportTo == "" || strDescription == "")
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                // Each memenberN token is replaced wherever it occurs, in the order 1 to 7. For
                // example, the template "vrf memenber1 rd memenber2" with groups "A" and "100:1"
                // becomes "vrf A rd 100:1".
                h3c = h3c.Replace("memenber1", strVrf).Replace("memenber2", strRd).Replace("memenber3", strExportFrom).Replace("memenber4", strExportTo).Replace("memenber5", strImportFrom).Replace("memenber6", strImportTo).Replace("memenber7", strDescription);
                return new TranslatorResult(true, cmd_Proto, regPattern.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Has the same body as VPNVRFConfig3, so the same seven-group, all-non-empty rule applies.
        /// </summary>
        public TranslatorResult VPNVRFConfig4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regPattern = new Regex(cisco);
                Match match = regPattern.Match(cmd_Proto);
                string strVrf = match.Groups[1].ToString();
                string strRd = match.Groups[2].ToString();
                string strExportFrom = match.Groups[3].ToString();
                string strExportTo = match.Groups[4].ToString();
                string strImportFrom = match.Groups[5].ToString();
                string strImportTo = match.Groups[6].ToString();
                string strDescription = match.Groups[7].ToString();
                if (strVrf == "" || strRd == "" || strExportFrom == "" || strExportTo == "" || strImportFrom == "" || strImportTo == "" || strDescription == "")
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("memenber1", strVrf).Replace("memenber2", strRd).Replace("memenber3", strExportFrom).Replace("memenber4", strExportTo).Replace("memenber5", strImportFrom).Replace("memenber6", strImportTo).Replace("memenber7", strDescription);
                return new TranslatorResult(true, cmd_Proto, regPattern.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Also matches VPNVRFConfig3 step for step, so changing one of these three bodies does not
        /// change the others.
        /// </summary>
        public TranslatorResult VPNVRFConfig5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regPattern = new Regex(cisco);
                Match match = regPattern.Match(cmd_Proto);
                string strVrf = match.Groups[1].ToString();
                string strRd = match.Groups[2].ToString();
                string strExportFrom = match.Groups[3].ToString();
                string strExportTo = match.Groups[4].ToString();
                string strImportFrom = match.Groups[5].ToString();
                string strImportTo = match.Groups[6].ToString();
                string strDescription = match.Groups[7].ToString();
                if (strVrf == "" || strRd == "" || strExportFrom == "" || strExportTo == "" || strImportFrom == "" || strImportTo == "" || strDescription == "")
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                h3c = h3c.Replace("memenber1", strVrf).Replace("memenber2", strRd).Replace("memenber3", strExportFrom).Replace("memenber4", strExportTo).Replace("memenber5", strImportFrom).Replace("memenber6", strImportTo).Replace("memenber7", strDescription);
                return new TranslatorResult(true, cmd_Proto, regPattern.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
        }                
    }
}
