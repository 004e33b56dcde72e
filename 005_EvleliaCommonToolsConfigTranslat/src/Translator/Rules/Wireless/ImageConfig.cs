/*
 * Turns a matched source command into one or more target lines by filling captured groups into a
 * comma-separated template. Each method compiles the given pattern and takes groups 1 and 2 from
 * the first match; methods 3, 7 and 8 also take group 3. If any of those groups is empty, the
 * piece is returned unchanged. The digits 1, 2 and 3 in the template are replaced in one pass,
 * commas become CRLF line breaks, and every match in the piece is replaced by the result. The
 * source piece is also returned rewritten, with each match's own text plus a line break in its
 * place.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public partial class ImageConfig : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ImageConfig));

        //cisco        switchport trunk allowed vlan 100,300  
        //1 单vlan      port trunk permit vlan 100 

        //2  off        undo port trunk permit vlan 100

        //3 恢复到默认   undo port trunk permit vlan all 
        //switchport mode access  
        //port link-type access


        /// <summary>
        /// 替换vlan配置-识别替换0
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult ImageTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Default options apply: matching is case-sensitive, and ^ and $ anchor only at
                // the start and end of the whole piece.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                // Captures are used untrimmed, so any spaces the pattern captures reach the
                // output.
                string one = mh.Groups[1].ToString(); ;
                string two = mh.Groups[2].ToString(); ;
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Every '1' and every '2' is replaced in one pass, so a '2' that the first capture
                // brings in stays as it is. For example, groups '100' and '300' with 'port trunk
                // permit vlan 1,port trunk permit vlan 2' give 'port trunk permit vlan 100,port
                // trunk permit vlan 300'.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                // Each comma-separated part becomes its own line ending in CRLF. A comma inside a
                // captured value splits that value across lines as well.
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                // Trim removes the final CRLF and any outer whitespace before the text replaces
                // each match. A $ in the text is read as a Regex substitution token.
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                // Every match in the source piece is replaced by its own text plus CRLF.
                // A piece with one match therefore comes back as the command followed by a line
                // break, with its surrounding text kept.
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The rethrown Exception carries only the original exception text; the pattern
                // appears in the log entry.
                throw new Exception(ex.ToString());
            }
        }


        /*
        2     cisco        switchport trunk allowed all 
                       

        h3c__1_1      default   允许全部


                      
         */
        /// <summary>
        /// 替换vlan配置-识别替换１
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult ImageTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate1: both groups are required, the digits
                // are filled, and commas are turned into CRLF lines.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString(); ;
                string two = mh.Groups[2].ToString(); ;
                // If either capture is empty, nothing changes and the source piece is returned
                // without the added line break.
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                // The source piece is rebuilt from each match plus CRLF, the same way as in
                // ImageTranslate1.
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         cisco    switchport trunk encapsulation dot1q
                       

        h3c_1_2  port link-type trunk

        3    cisco    switchport trunk native vlan 100
                   

             h3c  port trunk pvid vlan 100
                      
                      1.正则原cisco配置**********
                      2.静态域捕获 255 0 vlan encapsulation{switchport trunk encapsulation dot1q}


         */
        /// <summary>
        /// 替换默认vlan-识别替换３
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult ImageTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                string three = mh.Groups[3].ToString();
                // All three groups are required; group 3 chooses the direction word.
                if (one == "" || two == "" || three == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The digits 1, 2 and 3 are filled in one pass, so a '3' brought in by group 1 or
                // 2 stays as it is.
                string word = "3";
                // Group 3 is mapped: 'both' stays 'both', 'rx' becomes 'inbound' and 'tx' becomes
                // 'outbound'. Any other value leaves the template's '3' as it is, and the result
                // is still marked changed. For example, groups 'x', 'y' and 'rx' with 'a 1 b 2 c
                // 3' give 'a x b y c inbound'.
                if (three == "both")
                {
                    word = "both";
                }
                if (three == "rx")
                {
                    word = "inbound";
                }
                if (three == "tx")
                {
                    word = "outbound";
                }
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? one : (m.Value == "2" ? two : word));
                // Commas in the filled template become CRLF line breaks, so one source command can
                // yield several target lines.
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                // The source and destination pieces are both rebuilt around every match in the
                // piece.
                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /*
        4     cisco   no switchport
                      default  exec-timeout 10 0
        default思路 1.4以上{exec­timeout }正则识别替换{default}

        h3c    user-interface console 0  
               idle-timeout 0 0
         */
        /// <summary>
        /// 识别替换亮端口和特殊端口设置
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult ImageTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate1: two required groups, untrimmed
                // captures, and comma-separated lines.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                // If either group is empty, the piece comes back unchanged.
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                // The outer Trim drops the CRLF added after the last line.
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         INSECURE KEEPALIVE SETTINGS

        cisco   no service tcp­keepalives­in
                    no service tcp­keepalives­out

        h3c_1_1      tcp timer quiet 730
                        tcp timer fin-timeout 500
                        tcp timer syn-timeout 200
                        tcp timer timewait 200

        h3c_1_2      ip ttl-expires enable
                        ip unreachables enable
         */

        /// <summary>
        /// TCP KEE­PALIVES
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult ImageTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate1. A template with several commas
                // produces one line per part.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                // For example, a template with four comma-separated commands becomes four
                // CRLF-separated lines in the destination piece.
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         NO UNREACHABLES UPLINK TO CORE
              cisco   no ip unreachables
              h3c  ip ttl-expires enable
              ip unreachables enable
                      



         */

        public TranslatorResult ImageTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate1, so the pattern must still define two
                // non-empty groups even when the template uses neither digit.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                // A pattern without two participating groups always gives the unchanged result.
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
                NO UNREACHABLES UPLINK TO USER SUBN
                NO UNREACHABLES FOR USER SVI
                USER INTERFACE HAS IP DIRECTED-BROADCAST ENABLED。

            
                cisco   interface(\s?)[\s\S]*?ip directed-broadcast(\s?)[\s\S]*?[\r?\n]
             


                h3c     ip bypass broadcast
                        ip unreachables enable
                        ip ttl-expires enable
                          ip host-unreacha enable
                          ip host-unreacha cloud-module

                 



                思路   识别替换   cisco  正则处理记录   接口名字为备用

         */
        public TranslatorResult ImageTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Takes three groups like ImageTranslate3, but each output line is built with a
                // leading space.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                string three = mh.Groups[3].ToString();
                if (one == "" || two == "" || three == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string word = "3";
                // Only 'both', 'rx' and 'tx' are mapped. Any other group 3 keeps the template's
                // '3' as it is.
                if (three == "both")
                {
                    word = "both";
                }
                if (three == "rx")
                {
                    word = "inbound";
                }
                if (three == "tx")
                {
                    word = "outbound";
                }
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? one : (m.Value == "2" ? two : word));
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    // Each line gets a leading space, and Trim later removes it from the first
                    // line only, so the later lines keep a one-space indent. For example, 'a,b'
                    // builds ' a\r\n b\r\n' and ends as 'a\r\n b'.
                    aa = aa + " " + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
          USER INTERFACE HAS IP PROXY ARP ENABLED,

            cisco  ip proxy-arp

             h3c    h3c proxy-arp enable
                    undo ip gratuitous-arp   (gratuitous-arping)
                    undo wlan gratuitous-arp  (gratuitous-ARP虚拟机)



            思路   识别替换 

         */

        public TranslatorResult ImageTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate7: three required groups, the direction
                // mapping for group 3, and space-indented lines.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                string three = mh.Groups[3].ToString();
                if (one == "" || two == "" || three == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The digits 1, 2 and 3 are filled in one pass, so a '3' brought in by group 1 or
                // 2 stays as it is.
                string word = "3";
                if (three == "both")
                {
                    word = "both";
                }
                if (three == "rx")
                {
                    word = "inbound";
                }
                if (three == "tx")
                {
                    word = "outbound";
                }
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? one : (m.Value == "2" ? two : word));
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    // Lines after the first keep a single leading space once the outer Trim has
                    // run.
                    aa = aa + " " + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
         TRAPPING ALERTS
         cisco        no logging trap
         h3c           undo   info-center trap       ----------------


         */

        public TranslatorResult ImageTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Follows the same steps as ImageTranslate1: two required groups and
                // comma-separated target lines.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString();
                string two = mh.Groups[2].ToString();
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The '1' and '2' placeholders are filled in one pass, so a '2' that group 1
                // brings in stays as it is.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                string[] list = h3c.Split(',');
                string aa = string.Empty;
                foreach (string item in list)
                {
                    aa = aa + item + "\r\n";
                }
                string destResult = re.Replace(cmd_Proto, aa.Trim());
                // The source piece gets each match's own text plus CRLF in place of it.
                string sourceResult = re.Replace(cmd_Proto, "$0\r\n");

                return new TranslatorResult(true, sourceResult, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

    }
}
