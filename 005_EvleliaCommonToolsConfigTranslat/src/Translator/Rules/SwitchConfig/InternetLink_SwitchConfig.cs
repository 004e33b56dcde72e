/*
 * Rewrites one source-syntax command into the target syntax for a handful of numbered rules: each
 * method compiles the given pattern, takes capture group 1 from the first match in the command,
 * fills it into the template's "{1}" placeholder and then substitutes the filled template for the
 * matched text. An empty or missing capture gives an unsuccessful result that carries the command
 * back unchanged as both texts. The methods share only the logger, so they can be called in any
 * order. Any exception is logged with the pattern and rethrown as a new Exception whose message is
 * the full text of the original.
 */
using System;

using System.Text.RegularExpressions;
using System.Reflection;
using System.Net.NetworkInformation;

using Microsoft.Win32;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class InternetLink_SwitchConfig : RuleService
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection, so every rule in this
        /// class logs under one name.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger
           (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Example: command "abc 10 xyz", pattern "abc (\d+)" and template "def {1}" give capture
        /// "10", template "def 10" and result text "def 10 xyz".
        /// </summary>
        public TranslatorResult SwitchTranslate45(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is compiled on every call, and a malformed pattern throws here and
                // goes to the catch block.
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                // With no match, or with a pattern lacking group 1, Groups[1] yields an empty
                // value, so both cases fall into the unsuccessful branch below, as does a group
                // that matched empty text.
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // String.Replace swaps every literal "{1}" in the template. After that the
                // template is used as a regex replacement, so any "$" in it or in the captured
                // value is read as a substitution token.
                h3c = h3c.Replace("{1}", vlan);
                // Regex.Replace rewrites every match in the command, and each one gets the
                // template filled from the first match only.
                string strAll = reg.Replace(cmd_Proto, h3c);
                // A CRLF is put after each occurrence of the matched text in the returned source
                // command only; the rewritten text is left as built above.
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Only the message text of the original exception is kept; the new exception has
                // no inner exception.
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult SwitchTranslate46(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", vlan);
                string strAll = reg.Replace(cmd_Proto, h3c);
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Same steps as SwitchTranslate45 but without adding a line break to the returned source
        /// command; SwitchTranslate48, 49 and 51 work the same way.
        /// </summary>
        public TranslatorResult SwitchTranslate47(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", vlan);
                string strAll = reg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult SwitchTranslate48(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", vlan);
                string strAll = reg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult SwitchTranslate49(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", vlan);
                string strAll = reg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Instead of copying the capture, this rule maps it to the target keywords; for example
        /// "dst-src-ip" becomes "source-ip destination-ip".
        /// </summary>
        public TranslatorResult SwitchTranslate50(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string intfs = match.Groups[1].ToString();
                if (intfs == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // A capture outside the six listed values gives an unsuccessful result, as an
                // empty capture does.
                if (intfs == "src-mac")
                {
                    h3c = h3c.Replace("{1}", "source-mac");
                }
                else if(intfs == "dst-mac")
                {
                    h3c = h3c.Replace("{1}", "destination-mac");
                }
                else if (intfs == "src-ip")
                {
                    h3c = h3c.Replace("{1}", "source-ip");
                }
                else if (intfs == "dst-ip")
                {
                    h3c = h3c.Replace("{1}", "destination-ip");
                }
                else if (intfs == "dst-src-mac")
                {
                    h3c = h3c.Replace("{1}", "source-mac destination-mac");
                }
                else if (intfs == "dst-src-ip")
                {
                    h3c = h3c.Replace("{1}", "source-ip destination-ip");
                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Both keyword lists contain spaces, so one captured value can expand into two
                // target keywords.
                string strAll = reg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult SwitchTranslate51(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match match = reg.Match(cmd_Proto);
                string vlan = match.Groups[1].ToString();
                if (vlan == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", vlan);
                string strAll = reg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strAll);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
