/*
 * Translates LLDP commands. LLDPTranslate1 handles the bare lldp command itself: it checks that
 * the pattern matched, then emits either the plain or the undo form of the target depending on
 * whether group 1 captured text. The TLV and management-address forms all delegate to the
 * inherited replace without a try block, so their failures are not logged in this class.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class LLDPConfig : RuleService
    {
        //           规则ID : 5760.1.8.0
        //lldp                   2=null 时 1
        //lldp  tlv-enable dot1-tlv {1}        2   1
        //lldp  tlv-enable dot3-tlv {1}        2   1
        //lldp  tlv-enable basic-tlv {1}       2   1
        //lldp  management-address-tlv 1
        //lldp  tlv-enable dot1-tlv {port-vlan-id | protocol-vlan-id vlan-id | vlan-name vlan-id}       3
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(LLDPConfig));
        //lldp
        public TranslatorResult LLDPTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                // Group 0 is the whole match. It is empty when the pattern failed, so this is the
                // match check.
                string member0 = mt_cisco.Groups[0].ToString();
                if (member0 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                string member1 = mt_cisco.Groups[1].ToString();
                // Group 1 selects the form: any captured text turns the template's 1 into undo,
                // while an empty capture removes the placeholder.
                if (member1=="")
                {
                    h3c = h3c.Replace("1","");
                }
                else
                {
                    // Every 1 in the template is replaced, so the template must hold the digit 1
                    // only as this placeholder.
                    h3c = h3c.Replace("1", "undo");
                }
                // Trim drops the space left at either end when the placeholder is removed. For
                // example, template "1 lldp enable" becomes " lldp enable" and then "lldp enable",
                // or "undo lldp enable" when group 1 captured text.
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c.Trim()));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // lldp  tlv-enable dot1-tlv {1}
        public TranslatorResult LLDPTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            // The bodies of LLDPTranslate2 through LLDPTranslate9 are identical; they differ only
            // in the pattern and template passed in.
            return replace(cmd_Proto, cisco, h3c);
        }
        // lldp  tlv-enable dot3-tlv {1}
        public TranslatorResult LLDPTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        // lldp  tlv-enable basic-tlv {1}
        public TranslatorResult LLDPTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult LLDPTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        // lldp  tlv-enable dot1-tlv
        public TranslatorResult LLDPTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        // lldp   tlv-enable dot3-tlv
        public TranslatorResult LLDPTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        // lldp  tlv-enable basic-tlv
        public TranslatorResult LLDPTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //  lldp  management-address-tlv
        public TranslatorResult LLDPTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

    }
}
