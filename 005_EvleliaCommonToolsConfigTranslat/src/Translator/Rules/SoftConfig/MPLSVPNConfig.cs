/*
 * Translates MPLS VPN instance commands such as vrf, route distinguisher, route target,
 * description, interface address and route import. Most methods go through parseCmd, which fills a
 * composite format template with the first captured value. MPLSVPNConfig6, 13 and 23 instead
 * replace digit placeholders with two or three captures, and MPLSVPNConfig5 and 20 delegate to the
 * inherited replace. In parseCmd and the digit-placeholder methods, a missing capture yields an
 * unchanged result and the filled template replaces only the matched span; every method logs
 * failures and rethrows them as a plain Exception.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class MPLSVPNConfig : RuleService
    {
        //           规则ID : 7172.1.8.0
        //ip vrf {1}        1
        //route-distinguisher {2} ASN:nn或IP:nn（nn范围为0～65535） NO RD          2
        //rd ASN:nn或IP:nn（nn范围为0～65535）   undo rd
        //add rd    ADD RD
        //vpn-target {2} both   进入VPN实例视图      1    VPN目标列 1～5                  2
        //route-target {2} both                             VPN实例视图下的第2个参数还可以是none
        //target add               ADD TARGET
        //import-route policy     NO EXPORT
        //description {1}         1
        //ip address {2} {3}        vlanif                2     掩码转换        3
        //ip address {2} {3}        vlan-interface        2     掩码转换        3
        //import-route static
        //import-route connected
        //import-route rip
        //import-route ospf {2}      2  0
        //import-route isis {3}      3
        //import-route bgp
        //quit
        //redistribute static
        //redistribute connected
        //redistribute rip enable
        //redistribute ospf {2}
        //redistribute isi
        //redistribute bgp
        //exit
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(MPLSVPNConfig));
        /// <summary>
        /// Asks the inherited isMatch for a match decision and a Regex through its out parameter,
        /// then reads group 1. The result is built by setting its IsChange, SourcePiece and
        /// DestPiece properties directly.
        /// </summary>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            Regex reg = null;
            string destcmd = string.Empty;
            // Starts from the parameterless constructor; both branches below set all three
            // properties, so no default value is relied on.
            TranslatorResult trlRes = new TranslatorResult();
            try
            {

                string member1 = string.Empty;
                // When isMatch reports no match, member1 stays empty and reg is never read, so the
                // else branch returns the command unchanged.
                if (isMatch(cmd_Proto, cisco, out reg))
                {
                    GroupCollection cmdmember = reg.Match(cmd_Proto).Groups;
                    member1 = cmdmember[1].ToString();
                }

                if (member1 != null && !member1.Equals(""))
                {
                    // h3c is a composite format string whose only slot is {0}. For example, "ip
                    // vpn-instance {0}" with capture RED gives "ip vpn-instance RED". A literal
                    // brace must be written doubled, and a {1} slot throws FormatException, which
                    // the catch below logs.
                    string XiLieHaoRepalce = string.Format(h3c, member1);

                    // The formatted text is then used as a Regex.Replace pattern on the same
                    // regex, so only the matched span of the command is rewritten and any $
                    // sequence in it is read as a group reference.
                    destcmd = reg.Replace(cmd_Proto, XiLieHaoRepalce);
                    trlRes.IsChange = true;
                    trlRes.SourcePiece = cmd_Proto;
                    trlRes.DestPiece = destcmd;
                }
                else
                {
                    trlRes.IsChange = false;
                    trlRes.SourcePiece = cmd_Proto;
                    trlRes.DestPiece = cmd_Proto;
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // This message already carries the source pattern, and each public caller logs and
                // wraps it once more, so one failure appears twice in the log with the prefix
                // nested.
                throw new Exception(cisco+"翻译失败：" + ex.ToString());
            }
            return trlRes;
        }
        public TranslatorResult MPLSVPNConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Adds a second log entry and wrapping around parseCmd; the rule methods below
                // that call parseCmd differ only in the pattern and template supplied.
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //route-distinguisher {2}
        public TranslatorResult MPLSVPNConfig2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //route-distinguisher NO RD
        public TranslatorResult MPLSVPNConfig3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // undo route-distinguisher
        public TranslatorResult MPLSVPNConfig4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // vpn-target {2} both
        public TranslatorResult MPLSVPNConfig5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegates to the inherited replace instead of parseCmd.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult MPLSVPNConfig6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Here the template uses digit placeholders rather than a format slot: every 1
                // becomes group 1 and every 2 becomes group 2.
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();

                string member2 = mt_cisco.Groups[2].ToString();
                // Both captures are required. If either is empty, including when the pattern did
                // not match, the command comes back unchanged.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? member1 : member2);
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // route-target {2} both
        public TranslatorResult MPLSVPNConfig7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The both form goes through parseCmd like route-distinguisher, so only group 1
                // reaches the template's {0} slot.
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // target add
        public TranslatorResult MPLSVPNConfig8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult MPLSVPNConfig9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult MPLSVPNConfig10(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // description {1}
        public TranslatorResult MPLSVPNConfig11(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult MPLSVPNConfig13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                // member0, member1 and member2 hold groups 1, 2 and 3, so each name sits one below
                // the group and placeholder it stands for.
                string member0 = mt_cisco.Groups[1].ToString();

                string member1 = mt_cisco.Groups[2].ToString();

                string member2 = mt_cisco.Groups[3].ToString();
                // All three captures must be non-empty; otherwise no change is reported.
                if (member0 == "" || member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Placeholders 1, 2 and 3 in the template take groups 1, 2 and 3, and the filled
                // template replaces the matched span.
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? member0 : m.Value == "2" ? member1 : member2);
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        // ip address {2} {3}
        public TranslatorResult MPLSVPNConfig15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Goes through parseCmd, so the template receives group 1 as its only {0} value.
                return parseCmd(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }

        }
        //  import-route XXX
        //redistribute XXX
        public TranslatorResult MPLSVPNConfig20(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Import-route and redistribute forms are passed to the inherited replace.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult MPLSVPNConfig23(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                // Same group-to-name mapping as in MPLSVPNConfig13: member0 is group 1.
                string member0 = mt_cisco.Groups[1].ToString();

                string member1 = mt_cisco.Groups[2].ToString();

                string member2 = mt_cisco.Groups[3].ToString();
                if (member0 == "" || member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Identical to MPLSVPNConfig13 from here: the three digit placeholders are filled
                // in order, then the matched span is replaced.
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? member0 : m.Value == "2" ? member1 : member2);
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        
    }
}
