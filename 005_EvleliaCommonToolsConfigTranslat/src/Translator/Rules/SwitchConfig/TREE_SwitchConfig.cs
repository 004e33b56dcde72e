/*
 * Translates spanning-tree, link and interface-policy command lines from the source syntax to the
 * target syntax, one method per rule, each taking the line, a source regex and a target template.
 * Simple rules pass straight to the inherited replace. The rest build a Regex, read numbered
 * groups, reject the line when a required group is empty, and write the values into {1}, {2} and
 * {3} markers before Regex.Replace rewrites the matches. SwitchTranslate8 and SwitchTranslate10
 * also limit a captured keyword to a fixed set, and SwitchTranslate15 and SwitchTranslate16 return
 * the source line with a line break after the matched text. Failures are logged and rethrown as
 * plain Exception.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System;
using log4net;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    /// <summary>
    /// Holds no state apart from the static logger, so one instance can serve any number of lines
    /// in any order.
    /// </summary>
    class TREE_SwitchConfig : RuleService
    {
        /// <summary>
        /// Static and shared by all instances; log4net names it after this type, so entries from
        /// these rules can be filtered by class.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TREE_SwitchConfig));

        #region 翻译引擎 Cisco4000-To-H3c5500
        /// <summary>
        ///基本配置  桥优先级 3
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // A new Regex is built from the pattern on each call; a malformed pattern throws
                // here and goes to the catch block.
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // Both groups must be non-empty; with no match they are both empty, so the line
                // comes back untranslated with a false flag.
                string command = ma.Groups[1].ToString();
                string orderNumber = ma.Groups[2].ToString();
                if (command == "" || orderNumber == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // {1} is filled before {2}, and each call replaces every occurrence of its marker,
                // so a template may repeat a marker.
                h3c = h3c.Replace("{1}", command);
                h3c = h3c.Replace("{2}", orderNumber);
                // Regex.Replace puts the filled template in place of every match and leaves the
                // rest of the line as it was, so text before or after the match survives in the
                // result.
                string s = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, s);
            }
            catch (Exception ex)
            {
                // The pattern, not the command, heads the log entry; the exception text including
                // the stack trace is written here and again as the new exception's message.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        ///数据链路  时钟速率  4 -----时钟速率     
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegates to the inherited replace; exceptions from it are logged and rewrapped
                // like everywhere else in this class.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 数据链路 接口描述    5 ---MSTP端口描述
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 数据链路 专线接口  6 -----专线接口  流量控制
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Same delegation as SwitchTranslate4; the method adds nothing beyond logging and
                // rewrapping failures.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 数据链路 专线接口  7 -----专线接口  传输带宽
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        ///  数据链路 系统生成树协议类型   8----STP协议 生成树类型
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // The comparisons below are exact and case-sensitive; a value in another case,
                // such as MST, falls to the final else and fails.
                string SpanningTree = ma.Groups[1].ToString();//生成树类型
                if (SpanningTree == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // Maps the source mode keyword to the target one: mst becomes mstp, rapid-pvst
                    // becomes rstp and pvst stays pvst. For example a capture of rapid-pvst turns
                    // a template "stp mode {1}" into "stp mode rstp".
                    if (SpanningTree == "mst")
                    {
                        SpanningTree = "mstp";
                    }
                    else if (SpanningTree == "rapid-pvst")
                    {
                        SpanningTree = "rstp";
                    }
                    else if (SpanningTree == "pvst")
                    {
                        SpanningTree = "pvst";
                    }
                    else
                    {                       
                        // Any other mode captured by the pattern is not translated; the result is
                        // false with the line unchanged, even though the pattern matched.
                        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                    }
                    
                  
                    h3c = h3c.Replace("{1}", SpanningTree);
                    // Only the mapped keyword enters through a marker; other groups reach the
                    // output only through $ references the template itself contains.
                    string strResut = rg.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, strResut);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 交换设备 接入链路--stp  9 ----STP协议 数据通信类型 
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // Group 2 is copied as captured, so a VLAN list keeps the source's own separators
                // and range syntax in the output.
                string instance = ma.Groups[1].ToString();//实例
                string vlanNumber = ma.Groups[2].ToString();//VLAN实例绑定的VLAN列表
                if (instance == "" || vlanNumber == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", instance);
                h3c = h3c.Replace("{2}", vlanNumber);
                // Both values go into the template as text; the instance number is not parsed, so
                // leading zeros or anything else the pattern captured are kept.
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///交换设备 接入链路--stp  10 ----STP协议 接口开启
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate10(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                string VlanID = ma.Groups[1].ToString();
                string ChainState = ma.Groups[2].ToString();//链路状态
                if (VlanID == "" || ChainState == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // {1} is filled before ChainState is checked; this only changes the local template
                // copy, so a later failure return is unaffected.
                h3c = h3c.Replace("{1}", VlanID);
                // Only the exact words primary and secondary are accepted, and each maps to
                // itself; anything else captured yields a false result.
                if (ChainState == "primary")
                {
                    ChainState = "primary";
                }
                else if (ChainState == "secondary")
                {
                    ChainState = "secondary";
                }
                else
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
               
               
                h3c = h3c.Replace("{2}", ChainState);
                // The filled template replaces each match in the line; a $ inside the template is
                // read by Regex.Replace as a substitution token.
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Delegates to the inherited replace inside the same logging wrapper as SwitchTranslate4.
        /// </summary>
        public TranslatorResult SwitchTranslate101(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        ///交换设备 接入链路--stp  11 ----STP协议 指定划1个实例中所包含Vlan
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate11(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


        /// <summary>
        ///交换设备 接入失败--stp  12 ----STP协议 Vlan隧道协议
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate12(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///交换设备 交换机接口  13 ----MSTP 实例配置
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate13(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // Two captures are required, the instance value and the port priority; if either
                // is empty, including on no match, the line is returned unchanged.
                string hostNumberr = ma.Groups[1].ToString();//实例数值
                string portPriority = ma.Groups[2].ToString();//端口优先级
                if (hostNumberr == "" || portPriority == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", hostNumberr);
                h3c = h3c.Replace("{2}", portPriority);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }

        }
        /// <summary>
        /// 交换设备 交换机接口  14 ----MSTP 星拓扑变更时发送次数
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate14(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // A single capture fills {1}; no range check is made on the value, so any text the
                // pattern accepts is copied.
                string sendNumber = ma.Groups[1].ToString();
                if (sendNumber == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", sendNumber);
                // The result keeps the source line as given; only SwitchTranslate15 and
                // SwitchTranslate16 alter the line they return.
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 交换设备 交换机接口  15 ----MSTP 安全接入终端
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate15(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                string enableSecurity = ma.Groups[1].ToString();
                if (enableSecurity == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // The result text is built from the unmodified line before the line itself is
                // altered below.
                h3c = h3c.Replace("{1}", enableSecurity);
                string strResult = rg.Replace(cmd_Proto, h3c);
                // The returned source line is rewritten to put \r\n after the whole matched text
                // (group 0), so the reported original breaks after the match; string.Replace
                // inserts it after every identical occurrence, not just the first. For example "x
                // y" with match "x" becomes "x\r\n y".
                cmd_Proto = cmd_Proto.Replace(ma.Groups[0].ToString(), ma.Groups[0].ToString() + "\r\n");
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// 交换设备 交换机接口  16 ----STP 状态转换次数划分
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate16(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // All three groups are required; for example captures 5, 10 and 64 fill {1}, {2}
                // and {3} in that order.
                string countNumber = ma.Groups[1].ToString();//次数
                string interval = ma.Groups[2].ToString();//时间
                string sendNumber = ma.Groups[3].ToString();//包
                if (countNumber == "" || interval == "" || sendNumber == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", countNumber);
                h3c = h3c.Replace("{2}", interval);
                h3c = h3c.Replace("{3}", sendNumber);              
                string strResult = rg.Replace(cmd_Proto, h3c);
                // As in SwitchTranslate15, the line is changed only after strResult is computed,
                // and the returned source carries a line break after each occurrence of the
                // matched text.
                cmd_Proto = cmd_Proto.Replace(ma.Groups[0].ToString(), ma.Groups[0].ToString() + "\r\n");
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        ///接口绑定策略配置  17 ----接口绑定策略配置
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate17(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegates to the inherited replace; the policy binding line goes through the
                // same logging wrapper.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
    }
}
