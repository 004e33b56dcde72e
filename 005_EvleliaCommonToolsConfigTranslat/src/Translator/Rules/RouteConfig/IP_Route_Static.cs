/*
 * Translates static route commands with its own variant of ParseCmd. Captures keep fixed
 * positions, and an empty fourth capture gets a fallback value. No line-count padding or escaped
 * line-break conversion is done. A match yields h3c formatted with the captured values; no match
 * returns the command unchanged with IsChange false.
 */
using System;
using System.Collections.Generic;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System.Linq;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /// <summary>
    /// 静态路由子类
    /// </summary>
    class IP_Route_Static:RouteConfig
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IP_Route_Static));
        public TranslatorResult IP_Route_StaticTranslate14(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult translatorResult = new TranslatorResult();
            translatorResult.SourcePiece = cmd_Proto;
            try
            {
                Regex regex = null;
                //判断返回类型是否正确，并得到正则表达式
                if (isMatch(cmd_Proto, cisco, out regex))
                {
                    //获取匹配的正则表达式组
                    GroupCollection gcol = regex.Match(cmd_Proto).Groups;
                    //把捕获的组的内容放在列表里
                    List<string> InnerText = new List<string>();
                    // Every group is kept, empty ones too, so {3} always refers to group 4.
                    for (int i = 1; i < gcol.Count; i++)
                    {
                        InnerText.Add(gcol[i].ToString());
                    }
                    // Throws ArgumentOutOfRangeException when the pattern has fewer than four
                    // groups, which the catch reports as a failed translation; an empty fourth
                    // capture becomes "1" before formatting.
                    if (InnerText[3]=="")
                    {
                        InnerText[3]="1";
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", InnerText.Count);
                    string dest = string.Format(h3c, InnerText.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", dest);
                    string src = gcol[0].ToString();

                    //字符处理
                    translatorResult.DestPiece = regex.Replace(cmd_Proto, m => dest);
                    // The source side is the first matched text, and both sides replace every
                    // match in cmd_Proto.
                    translatorResult.SourcePiece = regex.Replace(cmd_Proto, m => src);
                    translatorResult.IsChange = true;
                }
                else
                {
                    translatorResult.DestPiece = cmd_Proto;
                    translatorResult.IsChange = false;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                Lgr.Error(ex);
                // Rethrown with the pattern and the full exception text in the message, after
                // logging it twice.
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }

            return translatorResult;
        }
    }
}
