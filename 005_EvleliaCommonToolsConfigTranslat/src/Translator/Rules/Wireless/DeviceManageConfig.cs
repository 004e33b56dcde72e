/*
 * Rewrites one configuration piece for device-management settings by matching the source pattern
 * and putting the target template in its place, returning a TranslatorResult that says whether
 * anything changed. Rules 1, 3 and 4 go through the private parseCmd, which writes group 1 of the
 * first match into the template's {0} slot. DeviceManageConfigRule5 runs its own multiline regex
 * and turns group 2 into an add or minus clause in place of member1. The remaining rules pass
 * their arguments straight to replace. No state is kept between calls apart from the static
 * logger, and failures are logged and rethrown as Exception.
 */
using System;
using System.Linq;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    /// <summary>
    /// 设备管理安全配置
    /// </summary>
    public class DeviceManageConfig : RuleService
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
            Regex regRef = null;
            string destResult = string.Empty;
            TranslatorResult result = new TranslatorResult();
            try
            {
                string reservationIP = string.Empty;
                // regRef is assigned through the out parameter and read only after isMatch has
                // returned true.
                if (isMatch(cmd_Proto, cisco, out regRef))
                {
                    GroupCollection cGc = regRef.Match(cmd_Proto).Groups;
                    // Only group 1 of the first match is used. A missing or non-participating
                    // group gives an empty string, which leads to the unchanged result.
                    reservationIP = cGc[1].ToString();
                }
                if (reservationIP != null && !reservationIP.Equals(""))
                {



                    // The capture fills {0} in the template. Stray braces that are not format
                    // items make String.Format throw, and the catch below handles it.
                    string base_wav_file = String.Format(h3c, reservationIP);






                    // Every match in the piece gets the same formatted text. The text is treated
                    // as a Regex replacement pattern, so a $ in it is read as a substitution
                    // token.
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
                // The message rethrown carries the source pattern and the original exception text,
                // but the original exception type is lost.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return result;
        }
        #endregion

        /*
        INSECURE IDLE TIMEOUT

        cisco   line console 0
                 exec­timeout 0 0

        h3c     user-interface console 0
                idle-timeout 0 0

        思路  1识别替换

                

         */

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DeviceManageConfig));
        /// <summary>
        /// 识别替换
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd, so the template needs a {0} slot for capture
            // group 1.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }

        /*
        1.4 cisco  no aaa new-model    ds-virtual-router vr-name   undo switchport

        1.3 h3c  aaa local authentication attempts lockout-time 0

        FAILED USERNAME LOGIN LIMIT NOT SPECIFIED思路  替换
                
         */
        /// <summary>
        /// 识别替换
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }


        /*
        PORT SECURITY DISABLE
 
        cisco      switchport port-security 
                    switchport port-security aging time 0
                    switchport port-security aging type inactivity

        h3c          port-security enable
        ------------------------------
                     undo port-security timer autolearn 

        思路  1识别替换  支持不连续
                    
                
        */
        /// <summary>
        /// 识别替换
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule3(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd. Only the first match's group 1 is carried into
            // the template, even if the piece holds several matches.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }

        /*
         PORT SECURITY DISABLE

         cisco    no vtp mode client
                  no vtp mode server
                  no vtp mode transparent
                  no vtp mode off

         h3c      undo vtp  

        思路     1 静态域识别替换  支持非连续配置
         */
        /// <summary>
        /// 识别替换
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule4(string cmd_Proto, string cisco, string h3c)
        {
            // Sends the arguments through parseCmd. Only the first match's group 1 is carried into
            // the template.
            return this.parseCmd(cmd_Proto, cisco, h3c);
        }


        /*
         VTP PRUNING IS DISABLED

        cisco      switchport mode trunk
                   switchport trunk pruning vlan none
        h3c        port trunk permit vlan member1

               eg. port trunk permit vlan 1 2 3 
                   port trunk permit vlan all


         思路   1 识别替换  支持不连续配置模式  替换member1 的识别替换为{内部添加single-quote转换private string single-qoute（string str）}
         */
        /// <summary>
        /// 识别替换
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {


                // Multiline makes ^ and $ match at the start and end of each line, so the pattern
                // can anchor on a single line inside a multi-line piece.
                Regex re = new Regex(cisco, RegexOptions.Multiline);
                Match mh = re.Match(cmd_Proto);
                // The VLAN list is taken from group 2, trimmed. Group 1 must exist in the pattern
                // but is not read.
                string one = mh.Groups[2].ToString().Trim();
                if (one == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // A leading hyphen switches to a removal clause: that hyphen is stripped and the
                // rest follows 'minus'. For example, '-20' puts 'minus 20' in place of member1,
                // and '10' puts 'add 10'.
                if (one.StartsWith("-"))
                {
                    h3c = h3c.Replace("member1", "minus " + one.Substring(1));
                }
                else
                {
                    h3c = h3c.Replace("member1", "add " + one);
                }
                // Every match in the piece is replaced by the filled template. A $ in the built
                // text is read as a Regex substitution token.
                string destResult = re.Replace(cmd_Proto, h3c);


                return new TranslatorResult(true, cmd_Proto, destResult);




            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Only the original exception text goes into the rethrown message, after the
                // pattern has been logged.
                throw new Exception(ex.ToString());
            }
        }

        /*
        false许掩码应答
         cisco     no ip mask-reply
        h3c         undo icmp mask-reply
         */
        /// <summary>
        /// 识别替换false许掩码应答
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule6(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
        false许dns应答
         cisco     no ip domain-lookup
        h3c          undo dns resolve

         */
        /// <summary>
        /// 识别替换false许mu应答
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule7(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }


        /*
         DNS DOWMAIN LOOKUP IS ENABLED
               cisco    ip domain name company.com
              h3c       dns domain company.com
        思路     1 识别替换  
         */
        /// <summary>
        /// 识别替换域名应答
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule8(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
         NO DEFAULT ROUTE IS DEFINED
         思路    1识别替换
         */
        /// <summary>
        /// 识别替换NO DEFAULT ROUTE IS DEFINED
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule9(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /*
         INSECURE DEFAULT GATEWAY
         思路    识别替换
         */
        /// <summary>
        /// 识别替换不安全的默认路由
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult DeviceManageConfigRule10(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }
    }
}
