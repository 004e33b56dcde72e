/*
 * Holds the link-state routing rules. Each public method takes a command line, a match pattern
 * (cisco) and an output template (h3c) and returns a TranslatorResult, mostly by handing all three
 * to the base class's ParseCmd or replace helper. Three rules work on the regex that isMatch
 * returns: OSPFTranslate12 maps network-type words and may append the second group,
 * OSPFTranslate236 renames keywords inside the matched text one after another, and
 * OSPFTranslate245 maps in/out to import/export and emits two lines. In each of the three, the
 * output replaces the matched span through Regex.Replace, an unmatched command comes back
 * unchanged, and any error is logged and rethrown with the pattern text. Only the static logger is
 * shared, so calls can come in any order.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /*
     * 翻译规则方法说明
     * 1、ParseCmd，使用正则表达式解析命令，一般都能实现翻译
     * 2、replace，使用字符串替换进行翻译，该方法适用字符大小写转换，不一致小写下划线等与N5K的配置命令
     *      也可以传入正则表达式进行字符串替换
     */

    class OSPF : RouteConfig
    {
        /// <summary>
        /// This logger is shared by the whole class. Only the three custom rules write to it: at
        /// debug level for intermediate values and at error level just before rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(OSPF));

        /// <summary>
        /// Forwards to the base replace helper, so the rule is defined only by the pattern and
        /// template passed in.
        /// </summary>
        public TranslatorResult OSPFTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Its body is identical to OSPFTranslate8, so any difference in output between the two
        /// comes only from the arguments each is called with.
        /// </summary>
        public TranslatorResult OSPFTranslate8_1(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate10(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate11(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate12(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            // SourcePiece is set before the try, so the original command is recorded on both the
            // matching and the non-matching path.
            tr.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                if (isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> list = new List<string>();

                    // Group 0 is skipped because it holds the whole match. Every remaining capture
                    // group, not just one, goes through the keyword switch, so any group whose
                    // whole text equals one of the network-type words is rewritten too.
                    for (int i = 1; i < gc.Count; i++)
                    {
                        string type = string.Empty;
                        // The comparison is exact and case-sensitive on the whole group text.
                        // broadcast stays broadcast, non-broadcast becomes nbma in group 1 and
                        // unicast after it (point-to-multipoint non-broadcast),
                        // point-to-multipoint becomes p2mp and point-to-point becomes p2p. Text
                        // that matches no case, such as a number, is kept as captured.
                        switch (gc[i].ToString())
                        {
                            case "broadcast":
                                type = "broadcast";
                                break;
                            case "non-broadcast" when i == 1:
                                type = "nbma";
                                break;
                            case "point-to-multipoint":
                                type = "p2mp";
                                break;
                            case "point-to-point":
                                type = "p2p";
                                break;
                            case "non-broadcast":
                                type = "unicast";
                                break;
                            default:
                                type = gc[i].ToString();
                                break;
                        }


                        list.Add(type);//需要略过第一个分组

                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", list.Count);

                    string cmd_h3c = string.Format(h3c, list.ToArray());

                    // With exactly two groups, the second one is appended after a space, even if
                    // the template already used it. Example: groups ["point-to-point","5"] with
                    // template "network-type {0}" give "network-type p2p", which becomes
                    // "network-type p2p 5". With one or three groups nothing is appended.
                    if (list.Count == 2)
                    {
                        cmd_h3c = string.Format(cmd_h3c + " {0}", list[1]);

                    }
                    Lgr.DebugFormat("翻译后的命令：{0}", cmd_h3c);

                    // Only the matched span is replaced, so any text before or after it in the
                    // command stays around the translated words.
                    tr.DestPiece = regex.Replace(cmd_Proto, cmd_h3c);
                    tr.IsChange = true;//表示是否替换
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (System.Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new System.Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return tr;
        }
        public TranslatorResult OSPFTranslate13(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate18(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate24(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate25(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        #region OSPF配置
        public TranslatorResult OSPFTranslate84(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate85(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate86(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate87(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate88(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        #endregion

        #region OSPF配置--路由引入
        public TranslatorResult OSPFTranslate221(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate222(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate223(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate224(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate225(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate226(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        #endregion

        #region OSPF配置--路由引入&10
        public TranslatorResult OSPFTranslate227(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate228(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate229(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate230(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        #endregion

        #region OSPF配置--缺省路由引入
        /// <summary>
        /// The default-route rules in this region go through ParseCmd, while OSPFTranslate236
        /// further down handles its command with hand-written keyword renames.
        /// </summary>
        public TranslatorResult OSPFTranslate232(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate233(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate234(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        #endregion

        #region OSPF配置 路由引入--物理接口&ppp
        public TranslatorResult OSPFTranslate235_1(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate235_2(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        #endregion

        #region OSPF配置--缺省路由引入
        public TranslatorResult OSPFTranslate236(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                if (isMatch(cmd_Proto, cisco, out regex))
                {
                    // This method works on group 0, the whole matched text, instead of splitting
                    // it into groups. Every option in the match is therefore carried over, and
                    // only its keywords are renamed.
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    Regex create = new Regex("default-information originate");
                    // The local variable named replace is a string and hides the base helper of
                    // the same name for the rest of this method. The first step puts the h3c text
                    // in place of the leading keyword phrase. Because it runs first, any keyword
                    // inside h3c is also subject to the later renames.
                    string replace = create.Replace(gc[0].ToString(), h3c);
                    // The lookahead stops metric from matching the start of metric-type, so this
                    // step must stay before the metric-type rename. Each rename is case-sensitive
                    // and hits every occurrence. Example: "default-information originate metric 10
                    // metric-type 1 route-map M" with h3c "X" becomes "X cost 10 type 1
                    // route-policy M".
                    create = new Regex("metric(?!-type)");
                    replace = create.Replace(replace, "cost");
                    create = new Regex("metric-type");
                    replace = create.Replace(replace, "type");
                    create = new Regex("route-map");
                    replace = create.Replace(replace, "route-policy");


                    Lgr.DebugFormat("翻译后的命令：{0}", replace);

                    // The rewritten text replaces the matched span, and any text outside that span
                    // is left in place.
                    tr.DestPiece = regex.Replace(cmd_Proto, replace);
                    tr.IsChange = true;//表示是否替换
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }

            }
            catch (System.Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new System.Exception(cisco + "翻译失败：" + ex.ToString());
            }

            return tr;
        }
        public TranslatorResult OSPFTranslate237(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult OSPFTranslate238(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        #endregion

        #region OSPF配置--在某一接口发布 通过接口名称
        public TranslatorResult OSPFTranslate240(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate241(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate242(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate243(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate244(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        #endregion

        #region OSPF 配置--路由过滤
        public TranslatorResult OSPFTranslate245(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                if (isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> list = new List<string>();

                    for (int i = 1; i < gc.Count; i++)
                    {
                        list.Add(gc[i].ToString());//需要略过第一个分组

                    }

                    // This needs at least three capture groups, because the direction is read from
                    // the third; with fewer, list[2] throws into the catch. Only the exact words
                    // in and out are mapped, to import and export, and any other value passes
                    // through unchanged.
                    if (list[2] == "in")
                    {
                        list[2] = "import";
                    }
                    else if (list[2] == "out")
                    {
                        list[2] = "export";
                    }

                    Lgr.DebugFormat("提取到的参数数量:{0}", list.Count);

                    string cmd_h3c = string.Format(h3c, list.ToArray());

                    // The template must contain a comma that separates two commands; the formatted
                    // text is split there and the first two pieces are joined with CRLF into two
                    // output lines. With no comma, cmdstrs[1] throws. Text after a second comma is
                    // dropped, and a comma inside a captured value moves the split point. Example:
                    // template "a {0},b {2}" with groups ["x","y","in"] yields "a x" CRLF "b
                    // import".
                    string[] cmdstrs = cmd_h3c.Split(new char[] { ',' });
                    cmd_h3c = cmdstrs[0] + "\r\n" + cmdstrs[1];

                    Lgr.DebugFormat("翻译后的命令：{0}", cmd_h3c);

                    tr.DestPiece = regex.Replace(cmd_Proto, cmd_h3c);
                    tr.IsChange = true;//表示是否替换
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (System.Exception ex)
            {
                // As in the other custom rules, the new exception's message names the pattern that
                // failed and includes the full text of the caught exception.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new System.Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return tr;
        }

        public TranslatorResult OSPFTranslate246(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate247(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate248(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult OSPFTranslate249(string cmd_Proto, string cisco, string h3c)
        {
            // This is the final route-filter rule, and it forwards to replace with no processing
            // of its own.
            return replace(cmd_Proto, cisco, h3c);
        }
        #endregion
    }
}
