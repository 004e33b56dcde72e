/*
 * Provides the two shared translation paths that the rule subclasses delegate to. Both ask the
 * inherited isMatch whether the source command fits the rule's cisco pattern, and if so get back
 * the regex to work with. They then build a TranslatorResult holding the source and translated
 * text, with IsChange set. ParseCmd fills the h3c text as a format string with captured values,
 * while replace hands h3c to Regex.Replace as a replacement pattern. Each pads one side by
 * comparing newline counts in the two rule texts, and any failure is logged and rethrown as a new
 * Exception that names the cisco pattern.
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
    class RouteConfig : RuleService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(RouteConfig));
        /// <summary>
        /// Builds the translated text by treating h3c as a composite format string filled with the
        /// pattern's captured values, then pads whichever side has fewer rule-text newlines.
        /// </summary>
        protected TranslatorResult ParseCmd(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult translatorResult = new TranslatorResult();
            // Set before matching so a non-matching command is returned as its own source piece.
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
                    // Starts at 1 because group 0 is the whole match. Empty groups are skipped, so
                    // later values shift down: captures "10", "" and "eth0" give {0}="10" and
                    // {1}="eth0".
                    for (int i = 1; i < gcol.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(gcol[i].ToString()))
                        {
                            InnerText.Add(gcol[i].ToString());
                        }
                    }

                    Lgr.DebugFormat("提取到的参数数量:{0}", InnerText.Count);
                    // The pattern matches the literal characters backslash, r, backslash, n, so
                    // rule text that stores an escaped line break becomes a real newline before
                    // formatting and before its newlines are counted.
                    Regex entnter=new Regex(@"\\r\\n");
                    h3c = entnter.Replace(h3c,"\n");
                    // Throws FormatException when h3c names a placeholder beyond the kept values
                    // or holds an unescaped brace; the catch turns that into a failed translation.
                    string dest = string.Format(h3c, InnerText.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", dest);
                    string src = gcol[0].ToString();

                    //多行下数值统计
                    Regex regex2 = new Regex("\n");
                    // Counts real newline characters only, and cisco gets no escape conversion.
                    // Example: cisco with 2 newlines and h3c with 0 appends two "\r\n" to dest.
                    int intCisco = regex2.Matches(cisco).Count;
                    int intH3C = regex2.Matches(h3c).Count;

                    if (intCisco > intH3C)
                    {
                        for (int i = 0; i < intCisco - intH3C; i++)
                        {
                            dest = dest + "\r\n";
                        }
                    }
                    // The reverse case pads the source side; equal counts add nothing.
                    if (intCisco < intH3C)
                    {
                        for (int i = 0; i < intH3C - intCisco; i++)
                        {
                            src = src + "\r\n";
                        }
                    }

                    // dest replaces every match in cmd_Proto while text outside the match is kept,
                    // and its text is inserted as is, so a '$' in it stays a literal character.
                    translatorResult.DestPiece =  regex.Replace(cmd_Proto, m => dest);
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
                // The original exception is logged; the new Exception carries only its text, not
                // the exception itself as inner exception.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                Lgr.Error(ex);
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }

            return translatorResult;
        }
        /// <summary>
        /// 使用正则表达式进行替换
        /// </summary>
        public TranslatorResult replace(string cmd_Proto, string cisco, string h3c)
        {

            Regex regexs = null;
            TranslatorResult translatorResult = new TranslatorResult();
            //添加源命令，做动作匹配
            translatorResult.SourcePiece = cmd_Proto;
            try
            {
                //判断返回类型是否正确，并得到正则表达式
                if (isMatch(cmd_Proto, cisco, out regexs))
                {
                    //单行下数值统计
                    Regex regex1 = new Regex("\n",RegexOptions.Multiline);
                    // Counts newlines in the raw rule texts, with no escaped line-break
                    // conversion. Example: cisco with 1 newline and h3c with 3 appends two "\n" to
                    // src.
                    int intCisco = regex1.Matches(cisco).Count;
                    int intH3C = regex1.Matches(h3c).Count;

                    //数据处理--对换行符进行特殊处理
                    string src= regexs.Match(cmd_Proto).Value;
                    if (intCisco>intH3C)
                    {
                        for (int i = 0; i < intCisco - intH3C; i++)
                        {
                            h3c = h3c + "\n";
                        }
                    }
                    if (intCisco<intH3C)
                    {
                        for (int i = 0; i < intH3C - intCisco; i++)
                        {
                            src = src + "\n";
                        }
                    }

                    //添加处理后的命令，做替换
                    translatorResult.DestPiece = string.Concat(regexs.Replace(cmd_Proto, h3c));
                    translatorResult.SourcePiece = string.Concat(regexs.Replace(cmd_Proto, src));
                    translatorResult.IsChange = true;
                }
                else
                {
                    // Both pieces stay the original command, so a non-matching line reads the same
                    // on both sides.
                    translatorResult.DestPiece = cmd_Proto;
                    translatorResult.SourcePiece = cmd_Proto;
                    translatorResult.IsChange = false;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + @"翻译失败：" + ex.ToString());
                // The rethrown message holds only the pattern and a fixed failure text; the
                // details are in the log only.
                throw new Exception(cisco + "翻译失败！");
            }
            return translatorResult;
        }


    }
}
