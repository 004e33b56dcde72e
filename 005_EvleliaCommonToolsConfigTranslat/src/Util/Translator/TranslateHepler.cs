/*
 * Reads a configuration file, cuts it into pieces at separator lines, runs each piece through rule
 * services built from XML rule files, and lays the source and translated lines side by side.
 * ReadCiscoFileToList produces the pieces. Translate loads the rule libraries into the shared
 * TranslateConstant.tServices list on first use, asks each service in turn to translate a piece,
 * and passes each result to SourceCompareToTaget. That method appends paired, numbered rows to two
 * collections owned by the caller and returns the next line number. Translate carries this number
 * forward, so numbering runs on across pieces.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Util.Translator
{
    public class TranslateHepler
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TranslateHepler));

        /// <summary>
        ///从选定的文件中读取数据
        /// </summary>
        /// <returns></returns>
        private string ReadFromFile(string filePath)
        {
            // On any read error the exception is logged and rethrown to the caller.
            string srcFileStr = string.Empty;
            StreamReader sr = null;
            try
            {
                string word;

                // Encoding.Default is the system's ANSI code page, so the file is decoded with the
                // machine's locale settings.
                sr = new StreamReader(filePath, Encoding.Default);        //读取文档
                while ((word = sr.ReadLine()) != null)                                 //按行读取文档
                {
                    if (!string.IsNullOrWhiteSpace(word))                              //读取的行为非空
                    {
                        // Every kept line is followed by "\n", so the result ends with a newline
                        // and contains no blank or whitespace-only lines.
                        srcFileStr += word + "\n";
                    }
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return srcFileStr;
        }
        /// <summary>
        /// SplitList
        /// </summary>
        /// <param name="textContent">原配置文本</param>
        /// <param name="splitContent">原配置类型</param>
        /// <returns>返回列表</returns>
        private List<string> SplitList(string textContent, string splitContent, string position)
        {
            // Cuts text into chunks at lines matching the case-insensitive pattern splitContent.
            // It works on character offsets into the trimmed text. With "first" a matching line
            // starts a new chunk, and with "last" it ends the current one. Any exception is logged
            // and null is returned.
            try
            {
                var outLists = new List<string>();

                string oldString = "";
                string[] textLines = null;
                int lastCount = 0;
                int nextCount = 0;
                int count = 0;
                int Tag = 0;
                // position is compared case-insensitively; an unknown value returns the empty list
                // before any text is read.
                switch (position.ToLower())
                {
                    case "first":
                        Tag = 1;
                        break;
                    case "last":
                        Tag = 0;
                        break;
                    default:
                        return outLists;
                }

                oldString = textContent.Trim();
                // Offsets and substrings both come from the same trimmed text, so they stay
                // aligned. Trimming also drops the trailing newline that ReadFromFile adds.
                textLines = textContent.Trim().Split('\n');
                // IsMatch is unanchored, so a line matches if the pattern occurs anywhere in it.
                Regex Check = new Regex(splitContent, RegexOptions.IgnoreCase);
                foreach (var s in textLines)
                {
                    // count is the offset just past this line and its newline. For the last line
                    // it overshoots the trimmed text by one, because that line has no newline.
                    count += s.Count() + 1;
                    if (Check.IsMatch(s))
                    {
                        if (Tag == 0)
                        {
                            nextCount = count;
                        }
                        else
                        {
                            // For "first" the cut falls just before the matching line. A match on
                            // the very first line gives 0, which is not past lastCount, so no
                            // empty chunk is made.
                            nextCount = count - s.Count() - 1;
                        }

                        if (nextCount > lastCount)
                        {
                            // The minus one makes up for the one-character overshoot when the cut
                            // lands after the final line.
                            if (nextCount > oldString.Count())
                            {
                                outLists.Add(oldString.Substring(lastCount, nextCount - 1 - lastCount));
                            }
                            else
                            {
                                outLists.Add(oldString.Substring(lastCount, nextCount - lastCount));
                            }


                            lastCount = nextCount;
                        }
                    }
                }
                // The text after the last cut becomes the final chunk. Example with "first" on
                // "a\n!\nb": the offsets after each line are 2, 4 and 6. The match at "!" cuts at
                // 2, giving "a\n". The tail cut at 6 exceeds the length of 5, so Substring(2, 3)
                // gives "!\nb".
                nextCount = count;
                // Empty text still yields one empty chunk, because its single empty line makes
                // count 1.
                if (nextCount > lastCount)
                {
                    if (nextCount > oldString.Count())
                    {
                        outLists.Add(oldString.Substring(lastCount, nextCount - 1 - lastCount));
                    }
                    else
                    {
                        outLists.Add(oldString.Substring(lastCount, nextCount - lastCount));
                    }

                }
                return outLists;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return null;
        }
        /// <summary>
        /// 读取Cisco文件转换为 list
        /// </summary>
        public List<string> ReadCiscoFileToList(string filePath)
        {
            try
            {
                // Each piece starts at a line containing "!" and, except the last, keeps its
                // trailing "\n". The result is null if reading or splitting failed.
                string srcFileStr = ReadFromFile(filePath);
                var output = SplitList(srcFileStr, @"!", "first");
                return output;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// 加载规则库
        /// </summary>
        /// <param name="load">规则库加载路径</param>
        /// <param name="tServices">加载的规则列表</param>
        /// <returns>返回加载是否成功</returns>
        private bool LoadRulesLib(string load, List<RuleService> tServices)
        {
            // The setting is joined to the working directory by plain string concatenation, so it
            // must begin with a path separator to name a subfolder.
            string fileName = System.Environment.CurrentDirectory + load;
            try
            {
                // The search is recursive, so rule files in any subfolder are picked up.
                string[] Files = Directory.GetFiles(fileName, "*.Rule.xml", SearchOption.AllDirectories); //以.Rule.xml为后缀结尾的文件文件为规则库文件
                if (Files != null && Files.Length > 0)
                {
                    Lgr.Info("开始加载规则库。");
                }
                else
                {
                    // Finding no rule files counts as a failure: the exception is caught below,
                    // logged, and false is returned.
                    throw new Exception("规则库加载失败，未找到以.Rule.xml结尾的文件。");
                }

                foreach (string Item in Files)
                {
                    // Each rule file yields one service, appended in file order, which is also the
                    // order Translate tries them in. If a file fails, the services already added
                    // stay in the list.
                    tServices.Add(LoadRules(Item));
                }
                Lgr.Info("规则库加载成功。");

                return true;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                return false;
            }
        }


        private RuleService LoadRules(string xmlFilePath)
        {
            ReflectService rs = new ReflectService();
            try
            {
                // Every Command element under the root is turned into an instance through
                // ReflectService from its ClassName and Rules children, but only the first one is
                // returned, or null when there is none. Any error is logged and rethrown with the
                // original text appended.
                XDocument doc = XDocument.Load(xmlFilePath);
                return doc.Root.Elements().Where((i) => { return i.Name == "Command"; }).Select(
                    (j) =>
                    {
                        return (RuleService)(rs.GetNewInstance(j.Element("ClassName").Value, GetPropertyInfo(j.Element("Rules"))));
                    }).ToList().FirstOrDefault();
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());

                throw new Exception("导入规则失败：" + e.ToString());
            }
        }

        private Dictionary<string, object> GetPropertyInfo(XElement Element)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            List<RuleInfo> rules = new List<RuleInfo>();
            try
            {
                // Each Rule child becomes a RuleInfo built from the values of its three child
                // elements, and the list is stored under the single key "Infos". A Rule that lacks
                // one of these elements makes .Value throw, which is logged and rethrown.
                rules = Element.Elements().Where(i => { return i.Name == ("Rule"); })
               .Select(j => { return new RuleInfo() { Cisco = j.Element("Cisco").Value, H3c = j.Element("H3c").Value, Method = j.Element("Method").Value }; }).ToList();
                dic.Add("Infos", rules);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                throw new Exception("获取XML中的属性信息失败：" + ex.ToString());
            }
            return dic;
        }



        /// <summary>
        ///  翻译入口（List）
        /// </summary>
        /// <param name="sourcePieces">源列表</param>
        /// <param name="sourceLinesCol">翻译后的源多行文本</param>
        /// <param name="targetLinesCol">翻译后的目的多行文本</param>
        /// <returns></returns>
        public bool Translate(List<string> sourcePieces, ObservableCollection<LineData> sourceLinesCol, ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                ///加载规则库
                if (TranslateConstant.tServices.Count <= 0)//加载规则库，只加载一次
                {
                    // A missing RulesLoad setting makes ToString throw, so Translate returns
                    // false.
                    string loadPath = ConfigurationManager.AppSettings["RulesLoad"].ToString(); //读取lib路径
                    // Loading happens only while the shared list is empty, so a failed load clears
                    // the list and is tried again on the next call.
                    if (!LoadRulesLib(loadPath, TranslateConstant.tServices))
                    {
                        TranslateConstant.tServices.Clear();
                        return false;
                    }
                }

                int lineNum = 1;
                TranslatorResult translatorResult = null;
                // Rows are appended to the caller's collections, which are not cleared here. If
                // the method fails, the rows already added remain.
                foreach (var srcPiece in sourcePieces)
                {
                    // Services are tried in load order, and the first result that reports IsChange
                    // wins. If none does, the last service's result is used. With no services
                    // loaded, translatorResult stays null, and the method returns false.
                    foreach (RuleService item in TranslateConstant.tServices)
                    {
                        translatorResult = item.ExecuteRules(srcPiece);
                        if (translatorResult.IsChange)
                        {
                            break;
                        }
                    }
                    // A "!" that begins a line of the translated text becomes "#". SourceCompareToTaget treats
                    // lines starting with "#" as unmodified, so separator lines are never
                    // highlighted.
                    translatorResult.DestPiece = Regex.Replace(translatorResult.DestPiece, @"^([ \t]*)!", "$1#", RegexOptions.Multiline);
                    //调用数据对比方法，将改变数据绑定到界面
                    lineNum = SourceCompareToTaget(lineNum, translatorResult.SourcePiece, translatorResult.DestPiece, sourceLinesCol, targetLinesCol);
                }
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 比较源配置与目的配置
        /// </summary>
        /// <param name="lineNum">源配置段所在位置</param>       
        /// <param name="sourcePiece">源配置</param>
        /// <param name="tagetPiece"> 目的配置</param>
        /// <param name="sourceLinesCol">源配置集</param>
        /// <param name="targetLinesCol">翻译好的目的配置集</param>
        /// <returns></returns>
        public int SourceCompareToTaget(int lineNum, string sourcePiece, string tagetPiece, ObservableCollection<LineData> sourceLinesCol, ObservableCollection<LineData> targetLinesCol)
        {
            // Splits both pieces on "\n" and pairs lines by index, giving both lines of a pair the
            // same LineNum. A pair is marked modified unless the texts are equal (ordinal,
            // case-sensitive) or the trimmed target line starts with "#". A piece that ends in
            // "\n" yields a trailing empty line, which gets its own row.
            try
            {
                string[] sourceLines = sourcePiece.Split('\n');
                string[] taretLines = tagetPiece.Split('\n');
                if (sourceLines.Count().Equals(taretLines.Count())) //若相等则不需要补全数据
                {
                    for (int i = 0; i < taretLines.Count(); i++)
                    {
                        LineData sourceLine = new LineData();
                        sourceLine.LineNum = lineNum;
                        sourceLine.LineContent = sourceLines[i];
                        LineData tagetLine = new LineData();
                        tagetLine.LineNum = lineNum;
                        tagetLine.LineContent = taretLines[i];

                        if (sourceLines[i].Equals(taretLines[i]) || taretLines[i].Trim().StartsWith("#"))  //若转换前和转换后数据一致或#开头数据则代表此行不需要转换或不用转换，并不需要高亮
                        {
                            sourceLine.IsModified = false;
                            tagetLine.IsModified = false;
                        }
                        else                                                                               //若源配置和目的块数据不一致则代表此行配置已转换,并标记高亮
                        {
                            sourceLine.IsModified = true;
                            tagetLine.IsModified = true;
                        }
                        sourceLinesCol.Add(sourceLine);
                        targetLinesCol.Add(tagetLine);
                        lineNum++;  //行数自增
                    }
                }
                else if (sourceLines.Count() > taretLines.Count())        //若源数据大则目的块数据补充
                {
                    // Example: 3 source lines against 2 target lines gives space 1. Rows 1 and 2
                    // are compared, and row 3 pairs the third source line with an empty target
                    // line and is always marked modified. lineNum advances by 3.
                    int space = sourceLines.Count() - taretLines.Count(); //差值
                    for (int i = 0; i < taretLines.Count(); i++)
                    {
                        LineData sourceLine = new LineData();
                        sourceLine.LineNum = lineNum;
                        sourceLine.LineContent = sourceLines[i];
                        LineData tagetLine = new LineData();
                        tagetLine.LineNum = lineNum;
                        tagetLine.LineContent = taretLines[i];
                        if (sourceLines[i].Equals(taretLines[i]) || taretLines[i].Trim().StartsWith("#"))
                        {
                            sourceLine.IsModified = false;
                            tagetLine.IsModified = false;
                        }
                        else
                        {
                            sourceLine.IsModified = true;
                            tagetLine.IsModified = true;
                        }
                        sourceLinesCol.Add(sourceLine);
                        targetLinesCol.Add(tagetLine);
                        lineNum++;
                    }
                    for (int i = taretLines.Count(); i < space + taretLines.Count(); i++)
                    {
                        LineData sourceLine = new LineData();
                        sourceLine.LineNum = lineNum;
                        sourceLine.LineContent = sourceLines[i];
                        LineData tagetLine = new LineData();
                        tagetLine.LineNum = lineNum;
                        tagetLine.LineContent = "";
                        sourceLine.IsModified = true;
                        tagetLine.IsModified = true;
                        sourceLinesCol.Add(sourceLine);
                        targetLinesCol.Add(tagetLine);
                        lineNum++;
                    }
                }
                else if (sourceLines.Count() < taretLines.Count())       //若源数据小则源数据补充
                {
                    // Mirrors the branch above: unmatched target lines get an empty source line
                    // and are always marked modified.
                    int space = taretLines.Count() - sourceLines.Count();//差值
                    for (int i = 0; i < sourceLines.Count(); i++)
                    {
                        LineData sourceLine = new LineData();
                        sourceLine.LineNum = lineNum;
                        sourceLine.LineContent = sourceLines[i];
                        LineData tagetLine = new LineData();
                        tagetLine.LineNum = lineNum;
                        tagetLine.LineContent = taretLines[i];
                        if (sourceLines[i].Equals(taretLines[i]) || taretLines[i].Trim().StartsWith("#"))
                        {
                            sourceLine.IsModified = false;
                            tagetLine.IsModified = false;
                        }
                        else
                        {
                            sourceLine.IsModified = true;
                            tagetLine.IsModified = true;
                        }
                        sourceLinesCol.Add(sourceLine);
                        targetLinesCol.Add(tagetLine);
                        lineNum++;
                    }
                    for (int i = sourceLines.Count(); i < space + sourceLines.Count(); i++)
                    {
                        LineData sourceLine = new LineData();
                        sourceLine.LineNum = lineNum;
                        sourceLine.LineContent = "";
                        LineData tagetLine = new LineData();
                        tagetLine.LineNum = lineNum;
                        tagetLine.LineContent = taretLines[i];
                        sourceLine.IsModified = true;
                        tagetLine.IsModified = true;
                        sourceLinesCol.Add(sourceLine);
                        targetLinesCol.Add(tagetLine);
                        lineNum++;
                    }
                }
                // Returns the number for the next row, so the caller can continue numbering with
                // the following piece.
                return lineNum;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // The original exception is only logged. Callers see just this message, and
                // Translate turns it into a false result.
                throw new Exception("源块与目的块对比出错");
            }
        }

    }
}
