/*
 * Rewrites single configuration lines for the WAN interconnection rules: each public method takes
 * the line, a source pattern and a target template, and returns a TranslatorResult holding both
 * the original and the rewritten text. The first two methods do the work inline. isMatch supplies
 * the Regex, its capture groups are collected in order, and the template is adjusted before
 * Regex.Replace swaps out the matched span. Method 1 adds an undo prefix for a leading negation;
 * method 2 uses positional formatting and shortens frame-relay. The remaining methods forward all
 * three arguments unchanged to the inherited ParseCmd or replace helpers. Lines that do not match
 * come back unchanged, and any exception is logged and rethrown with the pattern in its message.
 */
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// WAN互连
    /// </summary>
    internal class WANInterconnection : RouteConfig
    {
        /// <summary>
        /// One static logger shared by every instance and keyed to this type; both the inline
        /// methods write debug traces and error entries through it, so log output for all rules
        /// here appears under one logger name.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(WANInterconnection));

        /// <summary>
        /// 无类别路由
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate1(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult r = new TranslatorResult();

            // SourcePiece is set before matching is tried, so both the matched and the unmatched
            // branches return the original line next to the output.
            r.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                // The Regex handed back through the out parameter is used both to read the
                // captures and to do the replacement, so the parameters and the rewritten span
                // always come from the same pattern; it is only touched when isMatch returns true.
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // Only the first match supplies the groups, and group 0 (the whole match) is
                    // skipped by starting at 1. For example, a pattern with two capture groups
                    // gives g.Count of 3 and two entries in paramStrs; an optional group that took
                    // no part in the match still adds an empty string, so positions never shift.
                    GroupCollection g = regex.Match(cmd_Proto).Groups;
                    List<string> paramStrs = new List<string>();
                    for (int i = 1; i < g.Count; i++)
                    {
                        paramStrs.Add(g[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", paramStrs.Count);
                    string destCmd = h3c;
                    // The negation test needs the first capture to be exactly "no " with its
                    // trailing space and in lower case. With no capture groups FirstOrDefault
                    // yields null, which fails the test, so the template is used as given.
                    if (paramStrs.FirstOrDefault() == "no ")
                    {
                        // A negated line keeps the template text but gains an undo prefix. For
                        // example, a first capture of "no " and a template of "X" give "undo X".
                        // The template is not passed through string.Format here, so any braces in
                        // it stay literal.
                        destCmd = "undo " + h3c;
                    }
                    Lgr.DebugFormat("翻译后的命令：{0}", destCmd);
                    // Regex.Replace treats destCmd as a replacement pattern, so $1-style group
                    // references in the template are filled from the captures. Every match in the
                    // line is rewritten, and text outside the matched span is kept as it was.
                    r.DestPiece = regex.Replace(cmd_Proto, destCmd);
                    r.IsChange = true;
                }
                else
                {
                    // An unmatched line passes through untouched; IsChange is not set on this
                    // path, so it keeps whatever value the new TranslatorResult started with.
                    r.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the pattern and the full exception text, then rethrown
                // as a new Exception carrying the same message. Callers therefore get an exception
                // instead of a result, and the original exception reaches them only as text, not
                // as InnerException.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return r;

        }

        /// <summary>
        /// 转发表项收集方式
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate2(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult r = new TranslatorResult();

            r.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // Captures are gathered the same way as in the first method: group 0 is
                    // skipped, and a group that did not take part still adds an empty string, so
                    // each capture's index matches its {n} slot in the template.
                    GroupCollection g = regex.Match(cmd_Proto).Groups;
                    List<string> paramStrs = new List<string>();
                    for (int i = 1; i < g.Count; i++)
                    {
                        paramStrs.Add(g[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", paramStrs.Count);
                    string destCmd = h3c;
                    // Only the first capture is checked. It must equal "frame-relay" exactly,
                    // including case, and it is then swapped for "fr" before formatting; the same
                    // word in later captures is left alone. No "no " negation handling is done in
                    // this method.
                    if (paramStrs.FirstOrDefault() == "frame-relay")
                    {
                        paramStrs[0] = "fr";
                    }
                    // The captures fill the numbered placeholders of the template. For example,
                    // captures ["frame-relay", "16"] with a template of "{0} {1}" give "fr 16".
                    // Captures the template does not reference are ignored. A placeholder index at
                    // or beyond the capture count, or an unpaired brace, makes string.Format throw
                    // FormatException, which the catch below logs and rethrows.
                    destCmd = string.Format(h3c, paramStrs.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", destCmd);
                    // The formatted text is used as a replacement pattern, so any $ sequences that
                    // remain after formatting are read as group references, and only the matched
                    // span of the line is replaced.
                    r.DestPiece = regex.Replace(cmd_Proto, destCmd);
                    r.IsChange = true;
                }
                else
                {
                    r.DestPiece = cmd_Proto;
                }
            }
            catch (Exception ex)
            {
                // Same handling as the first method: the error is logged with the pattern, then
                // rethrown as a plain Exception that holds the full text of the original.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return r;

        }

        /// <summary>
        /// 配置接口的 X.25 映射关系
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate3(string cmd_Proto, string cisco, string h3c)
        {
            // ParseCmd is not declared in this class, so it comes from RouteConfig or a base above
            // it. All three arguments pass through untouched, so negation handling, parameter use
            // and the returned TranslatorResult come entirely from that helper.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// X.25 地址翻译
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate4(string cmd_Proto, string cisco, string h3c)
        {
            // replace is also inherited rather than declared here. The only difference between
            // this rule and the ParseCmd rules is which helper is called, so the pattern pair the
            // caller supplies must suit replace.
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 配置接口的 Frame-Relay 路由类型映射关系
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate5(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置发送Frame-Relay拓扑变化信息的接口
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate6(string cmd_Proto, string cisco, string h3c)
        {
            // Forwards to the inherited replace; the method name is how the caller reaches this
            // rule, so renaming it or changing the helper it calls changes output for the same
            // pattern pair.
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置当对端路由设备禁用 CDP 时，启用 Frame-Relay 的支持公用的 DLCI的 功能
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate7(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 禁用 Frame-Relay 自动安装偏离链路
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate8(string cmd_Proto, string cisco, string h3c)
        {
            // Forwards the line and both patterns to the inherited ParseCmd unchanged; nothing in
            // this method checks or adjusts them first.
            return ParseCmd(cmd_Proto, cisco, h3c);

        }

        /// <summary>
        /// 配置交换 LMI 时的循环时间间隔、报告时间间隔和错误门限
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate9(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 禁止 Frame-Relay 语句层帧的传送
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate10(string cmd_Proto, string cisco, string h3c)
        {
            // Uses replace, like rules 4, 6, 7, 11, 13, 15, 20, 24, 26 and 27, so any change to
            // that helper affects all of them at once.
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// LMI 全状态请求显示数
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate11(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置 Frame-Relay 逆向 ARP 的发送时间间隔
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate12(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 启动逆向 ARP 地址解析
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate13(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 配置线路级别的区分服务
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate14(string cmd_Proto, string cisco, string h3c)
        {
            // Uses ParseCmd, like rules 3, 5, 8, 9, 12 and 16 to 30 apart from 20, 24, 26 and 27;
            // a change to that helper reaches every one of these rules.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 设置 DCE 标志被改变时发送 LMI 告警消息
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate15(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 交换当前虚电路的接口检索
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate16(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置交换连接
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate17(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);

        }

        /// <summary>
        /// 配置检测 Frame-Relay 目的地址不可达的功能
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate18(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 设置以太型封装方式
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate19(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);

        }

        /// <summary>
        /// 设置 Frame-Relay 封装时的 LMI 类型
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate20(string cmd_Proto, string cisco, string h3c)
        {
            // Delegates to replace without catching anything, so exceptions raised inside the
            // helper reach the caller without the logging and rewrapping done in the first two
            // methods.
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 配置角色判定计数
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate21(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 交换字典语句
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate22(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置分裂决策时间间隔
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate23(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置 CIR
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate24(string cmd_Proto, string cisco, string h3c)
        {
            // Delegates to replace; as with the other one-line rules, no SourcePiece or IsChange
            // value is set here, and whatever the helper returns is passed back as is.
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 配置非对称呼叫的测量间隔
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate25(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置字典恢复的欢迎消息间隔
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate26(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 临时中止交换虚电路
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate27(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto,cisco,h3c);
        }

        /// <summary>
        /// 配置交换虚电路的闭塞间隔数
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate28(string cmd_Proto, string cisco, string h3c)
        {
            // Delegates to ParseCmd with the arguments in the same order it receives them: the
            // line, then the source pattern, then the target template.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 创建交换虚电路起始银次点连接
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate29(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        /// <summary>
        /// 配置交换虚电路的一级终端地址
        /// </summary>
        /// <param name="cmd_Proto">待翻译的命令行</param>
        /// <param name="cisco">cisco命令模式</param>
        /// <param name="h3c">h3c命令模式</param>
        /// <returns>翻译后的命令行</returns>
        public TranslatorResult WANInterconnectionTraslate30(string cmd_Proto, string cisco, string h3c)
        {
            // Last of the ParseCmd rules; like the others it adds no checks, so a null line or
            // pattern is handled only by whatever the inherited helper does with it.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
    }
}
