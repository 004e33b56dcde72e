/*
 * Maps each supported command form to its own public method, which takes the command text
 * (cmd_Proto), a match pattern (cisco) and an output template (h3c) and returns a
 * TranslatorResult. Nearly every method hands all three arguments straight to the base class's
 * replace or ParseCmd helper, so the choice of helper is the whole rule. MPLSTranslate15 alone
 * does its own work. It collects the capture groups of the regex that isMatch supplies, rewrites
 * the second group to cipher or plain, fills the template and splices the result back over the
 * matched text. The only state the methods share is the static logger, so calls can come in any
 * order.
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

    class MPLS : RouteConfig
    {
        /// <summary>
        /// One logger is shared by every instance of this class. Here only MPLSTranslate15 writes
        /// to it: at debug level for the extracted parameters and the output, and at error level
        /// just before rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MPLS));

        /// <summary>
        /// Passes the three arguments unchanged to the base replace helper, so what this rule does
        /// depends only on the pattern and template the caller supplies.
        /// </summary>
        public TranslatorResult MPLSTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// This is the first rule that uses ParseCmd instead of replace. The delegating methods
        /// differ only in which helper they call, so moving a rule from one helper to the other is
        /// the only change such a method can carry.
        /// </summary>
        public TranslatorResult MPLSTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate10(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate11(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate12(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate13(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate14(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// The template receives the capture groups in order, as in a pattern-parsing rule, except
        /// that the second group is swapped for a keyword before formatting.
        /// </summary>
        public TranslatorResult MPLSTranslate15(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            try
            {
                Regex regex = null;
                // The regex that isMatch hands back through the out parameter is used both to read
                // the groups and to replace the matched span, so both steps work on the same
                // match.
                if (isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> list = new List<string>();

                    // Group 0 is the whole match, so starting at 1 makes placeholder {0} the first
                    // capture group, {1} the second, and so on. An optional group that did not
                    // take part adds an empty string.
                    for (int i = 1; i < gc.Count; i++)
                    {
                        list.Add(gc[i].ToString());//需要略过第一个分组

                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", list.Count);
                    // This needs at least two capture groups; with fewer, list[1] throws and the
                    // catch below wraps the error. Only the exact text 7 becomes cipher, and
                    // anything else, including an empty group, becomes plain. Example: groups
                    // ["x","7","y"] become ["x","cipher","y"] before formatting.
                    string type = (list[1] == "7" ? "cipher" : "plain");
                    list[1] = type;
                    // Each {n} in the template is filled from list[n]. A placeholder index at or
                    // beyond the number of groups throws FormatException, which also ends up in
                    // the catch.
                    string cmd_h3c = string.Format(h3c, list.ToArray());

                    Lgr.DebugFormat("翻译后的命令：{0}", cmd_h3c);

                    // Regex.Replace swaps the matched span for the formatted text, so any words
                    // outside the match stay in the output.
                    tr.DestPiece = regex.Replace(cmd_Proto, m => cmd_h3c);
                    tr.SourcePiece = cmd_Proto;
                    tr.IsChange = true;//表示是否替换
                }
                else
                {
                    // When nothing matches, the command passes through untouched and IsChange is
                    // not set on this path.
                    tr.DestPiece = cmd_Proto;
                    tr.SourcePiece = cmd_Proto;
                }
            }
            catch (System.Exception ex)
            {
                // The failure is logged with the pattern text and rethrown as a plain Exception.
                // Its message carries the full text of the caught exception, but that exception is
                // not attached as InnerException.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new System.Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return tr;
        }
        public TranslatorResult MPLSTranslate16(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate17(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate18(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate19(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate20(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate21(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate22(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate23(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate24(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate25(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate26(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate27(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate28(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate29(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate30(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate31(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate32(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate33(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate34(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate35(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate36(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate37(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate38(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate39(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate40(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate41(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate42(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate43(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate44(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate45(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate46(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate47(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult MPLSTranslate48(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// This is the last rule in the class. Like the other replace-based rules, it forwards its
        /// arguments with no processing of its own.
        /// </summary>
        public TranslatorResult MPLSTranslate49(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

    }
}
