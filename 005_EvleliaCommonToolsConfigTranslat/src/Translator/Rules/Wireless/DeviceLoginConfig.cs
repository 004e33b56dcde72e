/*
 * Rewrites one configuration piece for login, line-access, authentication-server and service
 * settings. Each rule matches a source regex against the piece and puts a target template in place
 * of the match. Every public rule takes the same three strings: the piece, the source pattern and
 * the target template. Each returns a TranslatorResult whose IsChange flag says whether the piece
 * was rewritten. Most rules hand off to the private parseCmd, which puts capture group 1 into the
 * template's {0} slot, or pass their arguments straight to replace; rules 1, 3, 6 and 9 run their
 * own regex and fill the digits 1, 2 and 3 in the template from captured groups. With no usable
 * match the piece comes back unchanged, and any exception is logged against the pattern and
 * rethrown as a plain Exception.
 */
using System;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    /// <summary>
    /// 设备登录方式配置
    /// </summary>
    public class DeviceLoginConfig : RuleService
    {
        #region 相同配置帮助方法

        /// <summary>
        /// 匹配静态域配置匹配方法
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            // regRef gets its value from isMatch through the out parameter and is used only after
            // isMatch has returned true.
            Regex regRef = null;
            string destResult = string.Empty;
            TranslatorResult result = new TranslatorResult();
            try
            {
                string reservationIP = string.Empty;
                // Only capture group 1 is ever read. A pattern with no first group, or a match
                // where that group takes no part, yields an empty string, so the piece ends in the
                // unchanged branch.
                if (isMatch(cmd_Proto, cisco, out regRef))
                {
                    // The pattern is matched a second time here, and only group 1 of the first
                    // match is kept, even when the piece holds several matches.
                    GroupCollection cGc = regRef.Match(cmd_Proto).Groups;
                    reservationIP = cGc[1].ToString();
                }
                // An empty capture means there is nothing to carry over, so the result reports no
                // change and both pieces are the input itself.
                if (reservationIP != null && !reservationIP.Equals(""))
                {



                    // The template is a String.Format pattern with the capture as {0}. For
                    // example, 'snmp-agent community write {0}' with group 1 'public' gives
                    // 'snmp-agent community write public'. Braces in the template that are not
                    // format items make String.Format throw, which ends in the catch below.
                    string base_wav_file = String.Format(h3c, reservationIP.Replace("$", "$$"));






                    // Every match of the pattern in the piece is replaced by the same formatted
                    // text, and text outside the matches is kept. Because the text is passed as a
                    // Regex replacement pattern, a $ in it is read as a substitution token, not as
                    // a literal.
                    destResult = regRef.Replace(cmd_Proto, base_wav_file);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = destResult;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the source pattern as context and then rethrown as a
                // plain Exception. Its message holds the pattern and the full text of the original
                // exception, so callers can no longer catch the original exception type.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return result;
        }
        #endregion


        /*
            INSECURE HTTP SERVER WEB INTERFACE

        cisco :    login(?:\s)?(local|tacacs)?(local|tacacs)?
        h3c :    user-interface vty 0 63 authentication-mode 1 1

        思路  1识别替换
         */

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DeviceLoginConfig));

        /// <summary>
        /// 匹配login
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // The pattern is compiled on each call with default options, so matching is
                // case-sensitive.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                // Group 0 is the whole match, trimmed. When nothing matches it is empty, and the
                // piece is returned unchanged.
                string one = mh.Groups[0].ToString().Trim();
                if (one == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The whole trimmed match must equal one of three exact strings. Any other text,
                // such as both keywords together or different inner spacing, falls to the
                // unchanged branch.
                if (one == "no login")
                {
                    // String.Replace swaps every '1' character in the template, so the template
                    // should hold that digit only where the mode keyword goes. For example,
                    // 'authentication-mode 1' becomes 'authentication-mode none'.
                    h3c = h3c.Replace("1", "none");
                }
                else if (one == "login local")
                {
                    h3c = h3c.Replace("1", "password");
                }
                else if (one == "login tacacs")
                {
                    h3c = h3c.Replace("1", "scheme");
                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Each match in the piece is replaced by the filled template, and the rest of the
                // piece is kept as it was.
                string destResult = re.Replace(cmd_Proto, h3c);


                return new TranslatorResult(true, cmd_Proto, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Unlike parseCmd, the rethrown message carries only the original exception text,
                // not the pattern.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 匹配静态域权限命令
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig2(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so the pattern needs a first capture group and
            // the template a {0} slot.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
            INSECURE TELNET ACCESS
        
        cisco   line vty 0 4
                no login

        h3c  authentication-mode scheme
           

        思路  1正则提取vty范围
              2正则替换 替换状态显示


         */

        /// <summary>
        /// 匹配看telnet状态
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                // Groups 1 and 2 must both be non-empty after trimming. For example, captures '0'
                // and '4' turn the template 'user-interface vty 1 2' into 'user-interface vty 0
                // 4'.
                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString().Trim();
                string two = mh.Groups[2].ToString().Trim();
                if (one == "" || two == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Both placeholders are filled in one pass, so digits brought in by a captured
                // value are kept as they are.
                h3c = Regex.Replace(h3c, "[12]", m => m.Value == "1" ? one : two);
                string destResult = re.Replace(cmd_Proto, h3c);


                return new TranslatorResult(true, cmd_Proto, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /*
            INSECURE TELNET ACCESS
        
        cisco   line vty 0 4
                no login

        h3c  undo telnet server enable
        ------------------------------

             user-interface vty 0 4
             protocol  inbound telnet

         

        思路  1替换默认不翻译---有问题的话希望收到反馈 
         */
        /// <summary>
        /// 匹配telnet开关
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig4(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the piece, pattern and template unchanged to replace and returns its result
            // as it is.
            return this.replace(cmd_Proto, cisco, h3c);
        }


        /*
            SSH ACCESS WITHOUT ENCRYPTION

        cisco  aaa new-model

        h3c      local-user admin  
                    service-type ssh

        思路  1.4替换默认不翻译
              2.4以上识别替换
         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig5(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, which needs group 1 of the pattern to be
            // non-empty before anything changes.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
           FTP SERVER WITHOUT ENCRYPTION

        cisco  ip ftp server
                 no login

        h3c      undo ftp server enable
        ------------------------------
                 user-interface vty 0 4
                 protocol inbound telnet

        思路  1替换默认不翻译---有问题的话希望收到反馈 
         */

        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig6(string cmd_Proto, string cisco, string h3c)
        {

            try
            {

                // IgnoreCase lets the source keywords match in any letter case. The captures are
                // copied with the case they had in the piece.
                Regex re = new Regex(cisco, RegexOptions.IgnoreCase);
                Match mh = re.Match(cmd_Proto);
                string one = mh.Groups[1].ToString().Trim();
                string two = mh.Groups[2].ToString().Trim();
                string three = mh.Groups[3].ToString().Trim();
                // All three groups must be non-empty after trimming; if any is empty, the piece
                // comes back unchanged.
                if (two == "" || three == "" || one == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // The placeholders 1, 2 and 3 are filled in one pass, so digits that a captured
                // value brings in are kept as they are.
                h3c = Regex.Replace(h3c, "[123]", m => m.Value == "1" ? one : m.Value == "2" ? two : three);
                string destResult = re.Replace(cmd_Proto, h3c);


                return new TranslatorResult(true, cmd_Proto, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


        /*


        cisco    line vty 0 4
                 no login

        h3c      authentication-mode none
             

        思路  1替换默认不翻译---有问题的话希望收到反馈 
         */


        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig7(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so group 1 fills the template's {0} slot.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
           TELNET ACCESS WITHOUT ENCRYPTION
       
       cisco   line vty 0 4
               password

       h3c      authentication-mode password
               

       思路  1替换默认不翻译---有问题的话希望收到反馈 
        */

        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig8(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }
        /*
            INSECURE TACACS SERVER SPECIFIED
        
           cisco         aaa authentication login default group tacacs+ local
                         aaa authentication login line-con none
                         aaa authentication login line-vty local
                         aaa authentication login web-loc local
        

        h3c       user-interface con 0
                  authentication-mode scheme
                                       
        --------------------------
                  user-interface vty 0 31
                  authentication-mode scheme

        --------------------------
                  local-user web-loc
                  service-type http

                  
         思路  1为default 则
                   user-interface con 0
                    authentication-mode scheme 
                  user-interface vty 0 31
                  authentication-mode scheme

               2 line-con 
                    user-interface con 0
                    authentication-mode none  

               3 lind-vty

               user-interface vty 0 4
               protocol inbound telnet 
               authentication-mode password

               4 web-log local

               local-user web-log
               service-type http
               password  simple

         */

        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {

                Regex re = new Regex(cisco);
                Match mh = re.Match(cmd_Proto);
                // Group 1 selects the password form and group 2 is the value written at the
                // template's '2'.
                string one = mh.Groups[1].ToString().Trim();
                string two = mh.Groups[2].ToString().Trim();
                if (two == "" || one == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Only '0' maps to 'simple' and '7' to 'cipher', and any other group 1 leaves the
                // piece unchanged. For example, groups '7' and 'abc' with the template 'password 1
                // 2' give 'password cipher abc'.
                if (one == "0")
                {
                   // The keyword goes in first. Neither 'simple' nor 'cipher' contains a '2', so
                   // the second pass touches only the template's own placeholder and what group 2
                   // supplies.
                   h3c= h3c.Replace("1", "simple" ).Replace("2", two.Replace("$", "$$"));
                }
                else if (one == "7")
                {
                    h3c = h3c.Replace("1", "cipher").Replace("2", two.Replace("$", "$$"));
                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                string destResult = re.Replace(cmd_Proto, h3c);


                return new TranslatorResult(true, cmd_Proto, destResult);



            }

            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /*
             INSECURE TACACS SERVER SPECIFIED

        cisco  tacacs-server host 1.1.1.1
        h3c    hwtacacs scheme 1
                primary authentication 1.1.1.1

                思路  1正则提取1.1.1.1



         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig10(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }
        /*
            INSECURE TACACS SERVER SPECIFIED

       cisco   tacacs-server key company
      h3c        hwtacacs scheme 1
                key authentication simple company



         思路   1替换不规则翻译
        */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig11(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
             INSECURE TIMED-OUT SESSIONS

         
        cisco   line vty 0 4
                exec-timeout 5 0
           
        h3c     user-interface vty 0 4
             idle-timeout 5 0

        思路   1识别替换
                  
                
        */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig13(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }



        /*
             TELNET ACCESS WITHOUT ENCRYPTION      
        
        cisco  no service password-encryption----------------------------
       h3c     undo password-recovery

        思路  1识别替换,原cisco命令用恢复恢复出厂设置命令来代替
                  
        */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig16(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so the pattern must capture a non-empty group
            // 1 for the piece to change.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }

        /*
          INSECURE TELNET ACCESS
         
        cisco      transport preferred none
        h3c     protocol inbound telnet

        

        思路    1静态域，当第一个keyword 为transport时查找node_4 config
         
                
        */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig17(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so group 1 of the first match fills the
            // template's {0} slot.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }



        /*
         思路    1静态域，当第一个keyword 为transport input时查找node_5 config
          */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig18(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so group 1 of the first match fills the
            // template's {0} slot.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
             TCP/UDP SMALL SERVERS

        cisco       no service tcp-small-servers
                    no service udp-small-servers
        h3c         undo tcp chargen
                    undo tcp echo
                    undo tcp finger
                    undo tcp daytime

                    undo udp chargen
                    undo udp echo

        思路    1静态域，
         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig20(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so group 1 of the first match fills the
            // template's {0} slot.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
             PASSWORD ENCRYPTION FACILITY IS DISABLED
    
        cisco   no service password-encryption
          

        h3c     undo password-recovery

        思路    1.替换
         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig21(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfigAll21(string cmd_Proto, string cisco, string h3c)
        {
            // Has the same body as DeviceLoginConfig21 and passes the arguments straight to
            // replace.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
            < cisco   no service pad


             h3c      认证
                      authentication-mode scheme

         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig22(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
            PUBLIC SNMP COMMUNITY STRING
             cisco  snmp-server community public

             h3c    snmp-agent community write company

         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig23(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd. For example, a captured community name becomes
            // the {0} value in the target template.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }

        /*
         BOOTP SERVER IS ENABLED

            cisco       no ip bootp server
            h3c         undo bootp-server
         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig25(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
         false许掩码应答
         cisco     no ip mask-reply
         h3c       仅第一次捕获规则：undo icmp mask-reply
         */
        /// <summary>
        /// 匹配
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceLoginConfig26(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }


    }
}
