/*
 * Runs a batch conversion of switch configuration files behind a progress dialog and returns the
 * results through an event. InitParam stores the output folder, the dialog window and the source
 * tree, then arms a one-shot timer. When the timer fires, timer_Elapsed walks the files under the
 * tree's first root and converts each through TranslateCommandCiscoToH3C, which saves the output
 * and records before/after line lists keyed by file ID. Failures are gathered into one message,
 * and the dialog closes with a matching result. The private rule methods build paired
 * source/target LineData lists whose line numbers stay aligned.
 */
#region  using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using Microsoft.Practices.ServiceLocation;
using System.Timers;
using Evlelia.CommonTools.ConfigTranslationTool.Util;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Util.Translator;

#endregion

namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class TranslateProgressViewModel : ViewModelBase
    {
        #region 变量
        /// <summary>
        /// One logger shared by all instances. Every catch block in the class writes its exception
        /// here before it rethrows or returns false.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(TranslateProgressViewModel));

        /// <summary>
        /// Created in InitParam as a one-shot 2000 ms timer and disposed inside its own Elapsed
        /// handler, so each InitParam call triggers one conversion run.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Output folder given to InitParam. Converted files are written here, and it becomes the
        /// FilePath of the output tree node. It is created on demand before the first save.
        /// </summary>
        private string SavePath { get; set; }

        /// <summary>
        /// Status text shown in the dialog. InitParam sets it to a ready message, and each file in
        /// the loop sets it to an in-progress message.
        /// </summary>
        private string _translateText = string.Empty;

        /// <summary>
        /// Sets and gets the TranslateText property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string TranslateText
        {
            get
            {
                return _translateText;
            }

            set
            {
                Set("TranslateText", ref _translateText, value);
            }
        }

        /// <summary>
        /// Percent complete, from 0 to 100, written as whole numbers by the loop in timer_Elapsed.
        /// InitParam replaces the initial double.Epsilon with 0.
        /// </summary>
        private double _jobProgress = double.Epsilon;

        /// <summary>
        /// Sets and gets the JobProgress property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public double JobProgress
        {
            get
            {
                return _jobProgress;
            }

            set
            {
                Set("JobProgress", ref _jobProgress, value);
            }
        }

        /// <summary>
        /// Counter text in the form done/total. For example, it reads "0/5" after InitParam and
        /// "3/5" while the third of five files is processed.
        /// </summary>
        private string _jobContent = string.Empty;

        /// <summary>
        /// Sets and gets the JobContent property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string JobContent
        {
            get
            {
                return _jobContent;
            }

            set
            {
                Set("JobContent", ref _jobContent, value);
            }
        }

        /// <summary>
        /// Completion callback: per-file source lines and target lines keyed by FileID, the output
        /// tree, and the concatenated error text, which is empty when every file converted.
        /// </summary>
        public delegate void TranslateCompleteEventHandler(Dictionary<int, ObservableCollection<LineData>> sourceLinesDic,
            Dictionary<int, ObservableCollection<LineData>> targetLinesDic,
            ObservableCollection<FilePathInfo> targetFileTree, string errorMessage);
        /// <summary>
        /// Raised once from timer_Elapsed on the timer's thread-pool thread, not the UI thread. It
        /// fires after all files are processed and before the dialog is closed, so handlers that
        /// touch UI elements must marshal to the dispatcher themselves.
        /// </summary>
        public event TranslateCompleteEventHandler TranslateCompleteEvent;

        /// <summary>
        /// Dialog window set by InitParam. Closing works by setting its DialogResult, so it must
        /// have been opened with ShowDialog.
        /// </summary>
        public Window Win { get; private set; }

        #endregion

        /// <summary>
        /// Before-conversion lines for each converted file, keyed by the FileID of its output
        /// entry. The dictionary is cleared at the start of every run and gains an entry as each
        /// file's conversion succeeds.
        /// </summary>
        private Dictionary<int, ObservableCollection<LineData>> _sourceLinesDic = new Dictionary<int, ObservableCollection<LineData>>();

        /// <summary>
        /// Sets and gets the SourceLinesDic property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Dictionary<int, ObservableCollection<LineData>> SourceLinesDic
        {
            get
            {
                return _sourceLinesDic;
            }

            set
            {
                Set("SourceLinesDic", ref _sourceLinesDic, value);
            }
        }

        /// <summary>
        /// After-conversion lines, keyed the same way as SourceLinesDic so a file's two collections
        /// can be paired for side-by-side display.
        /// </summary>
        private Dictionary<int, ObservableCollection<LineData>> _targetLinesDic = new Dictionary<int, ObservableCollection<LineData>>();

        /// <summary>
        /// Sets and gets the TargetLinesDic property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Dictionary<int, ObservableCollection<LineData>> TargetLinesDic
        {
            get
            {
                return _targetLinesDic;
            }

            set
            {
                Set("TargetLinesDic", ref _targetLinesDic, value);
            }
        }

        #region FilePathInfo
        /// <summary>
        /// Input tree given to InitParam. Only its first root is used: that root's FilePath is the
        /// folder, and its Children name the files to convert.
        /// </summary>
        private ObservableCollection<FilePathInfo> _sourceFileTree = new ObservableCollection<FilePathInfo>();

        /// <summary>
        /// Sets and gets the SourceFileTree property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<FilePathInfo> SourceFileTree
        {
            get
            {
                return _sourceFileTree;
            }

            set
            {
                Set("SourceFileTree", ref _sourceFileTree, value);
            }
        }

        /// <summary>
        /// Output tree published to the view. It receives a single node for SavePath once a run
        /// produces at least one file, and stays empty if every file failed.
        /// </summary>
        private ObservableCollection<FilePathInfo> _targetFileTree = new ObservableCollection<FilePathInfo>();

        /// <summary>
        /// Sets and gets the TargetFileTree property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<FilePathInfo> TargetFileTree
        {
            get
            {
                return _targetFileTree;
            }

            set
            {
                Set("TargetFileTree", ref _targetFileTree, value);
            }
        }
        #endregion

        /// <summary>
        /// Does no setup. InitParam must be called before the timer-driven run can start.
        /// </summary>
        public TranslateProgressViewModel()
        {
        }

        /// <summary>
        /// Converts one input file and records its result. Any failure is logged and rethrown so
        /// timer_Elapsed can add its message to the run's error text.
        /// </summary>
        private void TranslateCommandCiscoToH3C(string fileName, int fileID, FilePathInfo outFileInfo)
        {
            try
            {
                //保存所有转化前行的数据结构
                ObservableCollection<LineData> sourceLinesCol = new ObservableCollection<LineData>();
                //保存所有转化后行的数据结构
                ObservableCollection<LineData> targetLinesCol = new ObservableCollection<LineData>();
                // Translate is handed two empty collections. Whatever it leaves in targetLinesCol
                // is what gets written to disk, and both collections are stored per file for
                // comparison.
                TranslateHepler translateHepler = new TranslateHepler();
                List<string> hostNameCfgTextLines = translateHepler.ReadCiscoFileToList(fileName);
                bool isTranslated = translateHepler.Translate(hostNameCfgTextLines, sourceLinesCol, targetLinesCol);
                // A false result is turned into an exception below, so that file counts as failed
                // and nothing is saved for it.
                if (isTranslated)
                {
                    //合成新的文件名称
                    string sourceFileName = Path.GetFileNameWithoutExtension(fileName);
                    // The extension includes its leading dot and is empty when the file name has
                    // none. The base name above is the file name without that extension.
                    string extName = Path.GetExtension(fileName);
                    // The output name is base name, underscore, time of day and original
                    // extension. For example, C:\cfg\sw1.txt converted at 14:05:09 becomes
                    // sw1_14_05_09.txt inside SavePath.
                    string outFileName = Path.Combine(SavePath, sourceFileName + "_" + DateTime.Now.ToString("HH_mm_ss") + extName);
                    //开始保存转化后的文件到配置文件输出目录
                    if (!Directory.Exists(SavePath))
                    {
                        // Runs only when the folder is missing. CreateDirectory also builds any
                        // missing parent folders.
                        Directory.CreateDirectory(SavePath);
                    }
                    // Saving happens before any bookkeeping, so if the save throws, this file gets
                    // no tree entry and no line data.
                    SaveTranslatedFile(outFileName, targetLinesCol);
                    FileCfgInfo outCfgInfo = new FileCfgInfo();
                    outCfgInfo.FileID = fileID;
                    // Only the bare file name goes into the tree. The folder is carried by the
                    // parent node's FilePath, which is SavePath.
                    outCfgInfo.FileName = outFileName.Substring(outFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    outFileInfo.Children.Add(outCfgInfo);
                    // Dictionary.Add throws on a repeated FileID. By then the file is already
                    // saved and listed, but the exception still marks it as failed in the run's
                    // error text.
                    SourceLinesDic.Add(
                        outCfgInfo.FileID, sourceLinesCol);
                    TargetLinesDic.Add(
                        outCfgInfo.FileID, targetLinesCol);
                }
                else
                {
                    // The message carries the full input path, so the collected error text names
                    // the file.
                    throw new Exception(fileName + "转化失败");
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 保存转化后的文件，跳过空行
        /// </summary>
        /// <param name="outFileName"></param>
        /// <param name="targetLinesCol"></param>
        private void SaveTranslatedFile(string outFileName, ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // CreateNew makes the open throw IOException if the file already exists, so an
                // existing file is never overwritten. That exception reaches the caller as this
                // file's failure.
                using (FileStream fileStream = new FileStream(outFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        foreach (LineData lineData in targetLinesCol)
                        {
                            // Empty and whitespace-only target lines are dropped, including the
                            // padding lines the rule methods add for alignment. The saved file can
                            // therefore have fewer lines than targetLinesCol.
                            if (!string.IsNullOrWhiteSpace(lineData.LineContent))
                            {
                                writer.WriteLine(lineData.LineContent);
                            }
                        }
                        // Flush is explicit here, though disposing the writer would also flush
                        // before the stream closes.
                        writer.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        #region 模板 
        /// <summary>
        /// 简单复制规则
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        private void CopyString(string sourcePiece, ref int lineNum,
                                          ObservableCollection<LineData> sourceLinesCol,
                                          ObservableCollection<LineData> targetLinesCol)
        {
            // Copies every line of the piece unchanged to both sides under the same LineNum, with
            // IsModified false. lineNum advances once per line through ref, so the next rule call
            // continues the numbering: a three-line piece starting at 10 uses 10 to 12 and leaves
            // lineNum at 13. Splitting only on '\n' leaves any '\r' on each line.
            string[] lines = sourcePiece.Split(new char[] { '\n' });
            foreach (string line in lines)
            {
                LineData sourceData = new LineData();
                sourceData.LineNum = lineNum;
                sourceData.LineContent = line;
                sourceData.IsModified = false;
                sourceLinesCol.Add(sourceData);

                LineData targetData = new LineData();
                targetData.LineNum = lineNum;
                targetData.LineContent = line;
                targetData.IsModified = false;
                targetLinesCol.Add(targetData);
                lineNum++;
            }
        }

        /// <summary>
        /// 替换规则
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool ReplaceString(string sourcePiece, string source, string target,
                                                  ref int lineNum,
                                                  ObservableCollection<LineData> sourceLinesCol,
                                                  ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // If the substring is absent, nothing is added, lineNum is left untouched, and
                // false reports that this rule did not apply.
                if (sourcePiece.Contains(source))
                {
                    //新建行对象方便操作
                    string[] lines = sourcePiece.Split(new char[] { '\n' });
                    foreach (string line in lines)
                    {
                        // Only lines containing the substring are marked modified, and every
                        // occurrence in such a line is replaced. Both sides get one entry per line
                        // with the same LineNum, so no padding is needed.
                        if (line.Contains(source))
                        {
                            LineData sourceData = new LineData();
                            sourceData.LineNum = lineNum;
                            sourceData.LineContent = line;
                            sourceData.IsModified = true;
                            sourceLinesCol.Add(sourceData);

                            LineData targetData = new LineData();
                            targetData.LineNum = lineNum;
                            targetData.LineContent = line.Replace(source, target);
                            targetData.IsModified = true;
                            targetLinesCol.Add(targetData);
                        }
                        else
                        {
                            LineData sourceData = new LineData();
                            sourceData.LineNum = lineNum;
                            sourceData.LineContent = line;
                            sourceData.IsModified = false;
                            sourceLinesCol.Add(sourceData);

                            LineData targetData = new LineData();
                            targetData.LineNum = lineNum;
                            targetData.LineContent = line;
                            targetData.IsModified = false;
                            targetLinesCol.Add(targetData);
                        }
                        lineNum++;
                    }
                    return true; ;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // Any exception is logged and reported the same way as a non-match.
                return false;
            }
        }

        /// <summary>
        /// 使用正则表达式替换规则
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool ReplaceStringByRegular(string sourcePiece, string source, string target,
                                                  ref int lineNum,
                                                  ObservableCollection<LineData> sourceLinesCol,
                                                  ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // The pattern is compiled on every call. An invalid pattern throws here, ends in
                // the catch, and the method returns false.
                Regex regex = new Regex(source);
                if (regex.IsMatch(sourcePiece))
                {
                    //记录规则关联行
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    // Only the first match's text is taken, and string.Replace then swaps every
                    // literal occurrence of that text in the piece for target. target is inserted
                    // as plain text, so $1-style group references are not expanded.
                    string matchString = regex.Match(sourcePiece).Groups[0].Value;
                    //使用统一的替换计算格式
                    string replacedString = sourcePiece.Replace(matchString, target);
                    string[] targetLines = replacedString.Split(new char[] { '\n' });
                    // localLineNum starts at the same number so target lines are numbered
                    // alongside source lines. Every source line is marked modified, even lines the
                    // match did not touch.
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        // Trim removes indentation and any '\r' left by splitting on '\n'. Target
                        // lines hold bare commands, while source lines keep their original
                        // spacing.
                        targetData.LineContent = line.Trim();
                        targetData.IsModified = true;
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    //行数对齐
                    if (localLineNum < lineNum)
                    {
                        // When the replacement has fewer lines, empty target lines fill the gap so
                        // both lists end at the same number. For example, a 3-line piece starting
                        // at 20 and replaced by 2 lines leaves lineNum at 23 and localLineNum at
                        // 22, so one empty target line numbered 22 is added. A longer replacement
                        // just makes the target side end later.
                        while (localLineNum < lineNum)
                        {
                            LineData targetData = new LineData();
                            targetData.LineNum = localLineNum;
                            targetData.LineContent = string.Empty;
                            targetData.IsModified = true;
                            targetLinesCol.Add(targetData);
                            localLineNum++;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 域规则转换
        /// eg：
        ///cisco：
        ///domain system
        ///  access-limit disable
        ///  state block
        ///	 idle-cut disable
        ///	 self-service-url disable
        ///		   
        ///domain tencent_domain
        ///	 access-limit disable
        ///	 state active
        ///	 idle-cut disable
        ///	 self-service-url disable
        ///
        ///H3C：
        ///domain system
        ///	state block
        /// 
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool V5ToV7RuleDomain(string sourcePiece, ref int lineNum,
                                          ObservableCollection<LineData> sourceLinesCol,
                                          ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // The whole matched domain system block is replaced by domaiSystemTemplate, so of
                // its sub-commands only state block survives in the target.
                Regex regexDomaiSystem = new Regex("domain system\\s+" +
                    "(access-limit disable)?\\s+" +
                    "state block\\s+" +
                    "(idle-cut disable)?\\s+" +
                    "(self-service-url disable)?");
                // The eight spaces of indentation are removed later by Trim, giving the target
                // lines "domain system" and "state block".
                string domaiSystemTemplate = "domain system\r\n        state block";
                // Group 1 runs from domain tencent_domain up to just before the access-limit line.
                // [\s\S]+ is greedy and crosses newlines, so it stretches to the last place where
                // the four sub-commands appear in sequence.
                Regex regexDomainTencent = new Regex("(domain tencent_domain" +
                    "[\\s\\S]+)" +
                    "(access-limit disable\\s+)" +
                    "(state active\\s+)" +
                    "(idle-cut disable\\s+)" +
                    "(self-service-url disable)");

                // Both rules work on the same working copy in turn, so the second rule sees the
                // text after the first replacement. isChanged records whether either one fired.
                string matchString = sourcePiece;
                //进行规则匹配标记
                bool isChanged = false;
                if (regexDomaiSystem.IsMatch(sourcePiece))
                {
                    matchString = sourcePiece.Replace(regexDomaiSystem.Match(sourcePiece).Groups[0].Value, domaiSystemTemplate);
                    isChanged = true;
                }
                if (regexDomainTencent.IsMatch(matchString))
                {
                    // Replacing the whole match with group 1 keeps the domain header and any lines
                    // before the access-limit line, and drops the four sub-commands.
                    matchString = matchString.Replace(regexDomainTencent.Match(matchString).Groups[0].Value, regexDomainTencent.Match(matchString).Groups[1].Value);
                    isChanged = true;
                }

                if (isChanged)
                {
                    // Source lines come from the untouched piece and target lines from the
                    // rewritten copy, each numbered from the same start.
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    string[] targetLines = matchString.Split(new char[] { '\n' });
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetData.IsModified = true;
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    //行数对齐
                    if (localLineNum < lineNum)
                    {
                        // When the rewrite is shorter, padding goes on the target side. For
                        // example, a 12-line piece rewritten to 8 lines gets 4 empty target lines.
                        while (localLineNum < lineNum)
                        {
                            LineData targetData = new LineData();
                            targetData.LineNum = localLineNum;
                            targetData.LineContent = string.Empty;
                            targetData.IsModified = true;
                            targetLinesCol.Add(targetData);
                            localLineNum++;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 用户规则转换
        /// eg：
        ///cisco：
        /// local-user tencent
        /// password cipher &lt;cipher&gt;
        /// service-type telnet terminal
        ///H3C：
        /// local-user tencent class manage
        ///	password hash &lt;hash&gt;
        ///	service-type telnet ssh terminal
        ///	authorization-attribute user-role network-operator
        ///   
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool V5ToV7Rulelocaluser(string sourcePiece, ref int lineNum,
                                          ObservableCollection<LineData> sourceLinesCol,
                                          ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // Matches only the literal sequence local-user tencent, password cipher with its
                // cipher text (group 1) and service-type telnet terminal, with nothing but
                // whitespace between them.
                Regex regexlocaluser = new Regex(@"local-user tencent\s+password cipher\s+(\S+)\s+service-type telnet terminal");

                if (regexlocaluser.IsMatch(sourcePiece))
                {
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    // The matched text is swapped for a four-line block with class, hash, ssh and
                    // user-role settings. Text around the match stays in place.
                    sourcePiece = sourcePiece.Replace(regexlocaluser.Match(sourcePiece).Groups[0].Value,
                                                                                                          string.Format("local-user tencent class manage\r\n" +
                                                                                                             "password hash {0}\r\n" +
                                                                                                             "service-type telnet ssh terminal\r\n" +
                                                                                                             "authorization-attribute user-role network-operator",
                                                                                                             regexlocaluser.Match(sourcePiece).Groups[1].Value));
                    string[] targetLines = sourcePiece.Split(new char[] { '\n' });
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetData.IsModified = true;
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    //行数对齐
                    if (lineNum < localLineNum)
                    {
                        // Here the rewrite grows, so the source side is padded instead. For
                        // example, a 3-line piece that becomes 4 target lines gets one empty
                        // source line, and lineNum ends one past the last target number.
                        while (lineNum < localLineNum)
                        {
                            LineData sourceData = new LineData();
                            sourceData.LineNum = lineNum;
                            sourceData.LineContent = string.Empty;
                            sourceData.IsModified = true;
                            sourceLinesCol.Add(sourceData);
                            lineNum++;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// DHCP规则转换
        /// eg：
        /// cisco：
        /// interface Vlan-interface3850
        ///        ip address dhcp-alloc
        /// H3C：
        /// interface vlan-interface3850
        ///	ip address dhcp-alloc
        ///   
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool V5ToV7RuleDHCP1(string sourcePiece, ref int lineNum,
                                          ObservableCollection<LineData> sourceLinesCol,
                                          ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // The VLAN number is captured and reused in the output. .* runs to the end of the
                // dhcp-alloc line because . does not match '\n'.
                Regex regexlocaluser = new Regex(@"interface Vlan-interface(\d+)\s+ip address dhcp-alloc.*");

                if (regexlocaluser.IsMatch(sourcePiece))
                {
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    // The replacement keeps the VLAN number and indents the second line with eight
                    // spaces, which Trim then strips on the target side.
                    sourcePiece = sourcePiece.Replace(regexlocaluser.Match(sourcePiece).Groups[0].Value,
                                                      string.Format("interface Vlan-interface{0}\r\n        ip address dhcp-alloc", regexlocaluser.Match(sourcePiece).Groups[1].Value));
                    string[] targetLines = sourcePiece.Split(new char[] { '\n' });
                    // Both sides are numbered independently from the same start, and lineNum
                    // advances only by the source line count, with no padding step.
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetData.IsModified = true;
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// NTP规则转换
        /// eg：
        /// cisco：
        /// ntp-service source-interface Vlan-interface3
        /// H3C：
        /// ntp-service enable
        ///	ntp-service source Vlan-interface3
        ///	ntp-service unicast-server 172.26.160.118 vpn-instance mgt_vrf 
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool V5ToV7RuleNTP(string sourcePiece, ref int lineNum,
                                         ObservableCollection<LineData> sourceLinesCol,
                                         ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // regexNTP1 needs the source-interface line followed by a unicast-server line with
                // mgt_vrf. regexNTP2 accepts a lone unicast-server line written with mgt-vrf. The
                // first pattern is tried first, and only one of them is applied per call.
                Regex regexNTP1 = new Regex(@"ntp-service source-interface Vlan-interface(\d+)" +
                    "\\s+ntp-service unicast-server vpn-instance mgt_vrf (\\S+)");
                Regex regexNTP2 = new Regex(@"ntp-service unicast-server vpn-instance mgt-vrf\s+(\S+)");
                if (regexNTP1.IsMatch(sourcePiece))
                {
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    // Group 1 is the VLAN number and group 2 the token after mgt_vrf. The two
                    // matched lines become three: enable, source interface, and the unicast server
                    // with that token placed before vpn-instance.
                    sourcePiece = sourcePiece.Replace(regexNTP1.Match(sourcePiece).Groups[0].Value,
                                                      string.Format("ntp-service enable\r\n" +
                                                                    "ntp-service source Vlan-interface{0}\r\n" +
                                                                    "ntp-service unicast-server {1} vpn-instance mgt_vrf", regexNTP1.Match(sourcePiece).Groups[1].Value, regexNTP1.Match(sourcePiece).Groups[2].Value));
                    string[] targetLines = sourcePiece.Split(new char[] { '\n' });
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        // Target entries in this rule keep the default IsModified value, unlike
                        // the source entries.
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    LineData sourceData2 = new LineData();
                    sourceData2.LineNum = lineNum;
                    sourceData2.LineContent = string.Empty;
                    sourceData2.IsModified = true;
                    sourceLinesCol.Add(sourceData2);
                    lineNum++;
                    return true;
                }
                if (regexNTP2.IsMatch(sourcePiece))
                {
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    // A single unicast-server line becomes two, ntp-service enable followed by the
                    // server line, so again one empty source line balances the sides.
                    sourcePiece = sourcePiece.Replace(regexNTP2.Match(sourcePiece).Groups[0].Value,
                                                      string.Format("ntp-service enable\r\n" +
                                                                    "ntp-service unicast-server {0} vpn-instance mgt_vrf", regexNTP2.Match(sourcePiece).Groups[1].Value));
                    string[] targetLines = sourcePiece.Split(new char[] { '\n' });
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    LineData sourceData2 = new LineData();
                    sourceData2.LineNum = lineNum;
                    sourceData2.LineContent = string.Empty;
                    sourceData2.IsModified = true;
                    sourceLinesCol.Add(sourceData2);
                    lineNum++;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// VTY规则转换
        /// eg：
        /// cisco：
        /// user-interface vty 0 4
        ///  acl 3850 inbound
        ///  authentication-mode scheme command authorization command accounting
        /// H3C：
        ///telnet server acl 3850
        ///line vty 0 4
        /// authentication-mode scheme
        /// user-role network-admin
        /// user-role network-operator
        /// command authorization
        /// command accounting
        /// </summary>
        /// <param name="sourcePiece"></param>
        /// <param name="lineNum"></param>
        /// <param name="sourceLinesCol"></param>
        /// <param name="targetLinesCol"></param>
        /// <returns></returns>
        private bool V5ToV7RuleVTYTelnet(string sourcePiece, ref int lineNum,
                                          ObservableCollection<LineData> sourceLinesCol,
                                          ObservableCollection<LineData> targetLinesCol)
        {
            try
            {
                // Captures: group 1 is the two numbers after vty including their leading
                // whitespace, group 2 is the acl number, and groups 3 and 4 are the optional
                // command lines. Absent optional groups yield empty strings.
                Regex regexvty = new Regex("user-interface vty(\\s+\\d+\\s+\\d+)" +
                    "\\s+acl\\s+(\\d+)" +
                    "\\s+inbound\\s+authentication-mode scheme\\s+" +
                    "(command authorization)?\\s+(command accounting)?");
                // Placeholders {0} to {3} are filled in order from groups 1 to 4 below. The
                // template always yields seven lines, and an absent optional command leaves an
                // empty line that SaveTranslatedFile later skips.
                string template = "telnet server acl {1}\r\n" +
                                  "line vty{0}\r\n" +
                                  "authentication-mode scheme\r\n" +
                                  "user-role network-admin\r\n" +
                                  "user-role network-operator\r\n" +
                                  "{2}\r\n" +
                                  "{3}";

                if (regexvty.IsMatch(sourcePiece))
                {
                    string[] sourceLines = sourcePiece.Split(new char[] { '\n' });
                    string matchString = regexvty.Match(sourcePiece).Groups[0].Value;
                    string vtyRange = regexvty.Match(sourcePiece).Groups[1].Value;
                    string aclNumber = regexvty.Match(sourcePiece).Groups[2].Value;
                    string commandAuthorization = regexvty.Match(sourcePiece).Groups[3].Value;
                    string commandAccounting = regexvty.Match(sourcePiece).Groups[4].Value;
                    sourcePiece = sourcePiece.Replace(matchString,
                                                              string.Format(template,
                                                                        vtyRange,
                                                                        aclNumber,
                                                                        commandAuthorization,
                                                                        commandAccounting));
                    string[] targetLines = sourcePiece.Split(new char[] { '\n' });
                    int localLineNum = lineNum;
                    foreach (string line in sourceLines)
                    {
                        LineData sourceData = new LineData();
                        sourceData.LineNum = lineNum;
                        sourceData.LineContent = line;
                        sourceData.IsModified = true;
                        sourceLinesCol.Add(sourceData);
                        lineNum++;
                    }
                    foreach (string line in targetLines)
                    {
                        LineData targetData = new LineData();
                        targetData.LineNum = localLineNum;
                        targetData.LineContent = line.Trim();
                        targetData.IsModified = true;
                        targetLinesCol.Add(targetData);
                        localLineNum++;
                    }
                    //行数对齐
                    if (lineNum < localLineNum)
                    {
                        // The seven-line template is usually longer than the matched block, so
                        // empty source lines are appended until lineNum catches up with
                        // localLineNum. For example, a 3-line source piece gets 4 of them.
                        while (lineNum < localLineNum)
                        {
                            LineData sourceData = new LineData();
                            sourceData.LineNum = lineNum;
                            sourceData.LineContent = string.Empty;
                            sourceData.IsModified = true;
                            sourceLinesCol.Add(sourceData);
                            lineNum++;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }



        #region util
        /// <summary>
        /// Reads a file using the system's default ANSI code page, drops empty and whitespace-only
        /// lines, and ends every kept line with '\n'. On an error it logs and returns whatever text
        /// was gathered, which is empty if the file could not be opened.
        /// </summary>
        private string ReadFromFile(string filePath)
        {
            string fileText = string.Empty;
            StreamReader file = null;
            try
            {
                string strLine;
                file =
                    new StreamReader(filePath, Encoding.Default);

                while ((strLine = file.ReadLine()) != null)
                {
                    if (!string.IsNullOrWhiteSpace(strLine))
                    {
                        // Each kept line is followed by exactly one '\n', including the last line.
                        fileText += strLine + "\n";
                    }
                }
                file.Close();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
            return fileText;
        }

        /// <summary>
        /// 字符串分片
        /// position: first last
        /// </summary>
        /// <param name="textContent"></param>
        /// <param name="splitContent"></param>
        /// <returns></returns>
        private List<string> SplitList(string textContent, string splitContent, string position)
        {
            // Cuts text into pieces at lines matching splitContent, a case-insensitive regex
            // tested per line. With "first", each piece begins at a matching line; with "last",
            // each piece ends after one; any other position returns an empty list. Offsets come
            // from the trimmed text, counting each line's length plus one for its '\n'.
            List<string> retList = new List<string>();
            string contentString = "";
            string[] contentStringArray = null;
            int propText = 0;
            int configPropText = 0;
            int codeLength = 0;
            int matchType = 0;
            if (position.ToLower() == "first")
            {
                matchType = 1;
            }
            else if (position.ToLower() == "last")
            {
                matchType = 0;
            }
            else
            {
                return retList;
            }
            contentString = textContent.Trim();
            contentStringArray = textContent.Trim().Split(new char[] { '\n' });
            Regex enterReg = new Regex(splitContent, RegexOptions.IgnoreCase);
            foreach (string contentStrArray in contentStringArray)
            {
                // codeLength is the offset just past this line's '\n', which is the start of the
                // next line.
                codeLength = codeLength + contentStrArray.Count() + 1;
                if (enterReg.IsMatch(contentStrArray))
                {
                    if (matchType == 0)
                    {
                        configPropText = codeLength;
                    }
                    else
                    {
                        configPropText = codeLength - contentStrArray.Count() - 1;
                    }
                    // A cut equal to the previous one, such as a match on the very first line in
                    // first mode, produces no empty piece.
                    if (configPropText > propText)
                    {
                        // A cut past the end can only come from the last line, which has no '\n'
                        // after trimming, so one is subtracted to stay inside the string.
                        if (configPropText > contentString.Count())
                        {
                            retList.Add(contentString.Substring(propText,
                           configPropText - 1 - propText));
                        }
                        else
                        {
                            retList.Add(contentString.Substring(propText,
                        configPropText - propText));
                        }
                        propText = configPropText;
                    }
                }
            }
            // After the loop, the remainder from the last cut to the end is added. Trace with
            // first mode, lines a, X1, b, X2, c (11 chars) and pattern X: X1 cuts at 2 giving
            // "a\n", X2 cuts at 7 giving "X1\nb\n", and here codeLength 12 exceeds 11, so the tail
            // is Substring(7, 4), "X2\nc".
            configPropText = codeLength;
            if (configPropText > propText)
            {
                if (configPropText > contentString.Count())
                {
                    retList.Add(contentString.Substring(propText,
                            configPropText - 1 - propText));
                }
                else
                {
                    retList.Add(contentString.Substring(propText,
                configPropText - propText));
                }
            }
            return retList;
        }
        #endregion
        #endregion

        #region MVVM
        private RelayCommand _loadedCommand;

        public RelayCommand LoadedCommand
        {
            get
            {
                // Created on first access and reused afterwards. Its action does nothing.
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                                          () =>
                                          {
                                          }));
            }
        }

        private RelayCommand _closeCommand;

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Closes only when a window was supplied through
                                              // InitParam, and reports a false dialog result.
                                              if (Win != null)
                                              {
                                                  CloseWindow(false);
                                              }
                                          }));
            }
        }
        /// <summary>
        /// 关闭窗口并设置对话框结果
        /// </summary>
        /// <param name="value"></param>
        private void CloseWindow(bool value)
        {
            if (Win != null)
            {
                // In WPF, setting DialogResult on a window opened with ShowDialog closes it and
                // makes ShowDialog return this value.
                Win.DialogResult = value;
            }
        }
        #endregion

        /// <summary>
        /// Prepares a run: stores the inputs, resets the progress display, and starts a one-shot
        /// timer that performs the run two seconds later on a thread-pool thread. It always returns
        /// true. sourceFileTree must hold at least one root, since that root's Children are counted
        /// here.
        /// </summary>
        public bool InitParam(ObservableCollection<FilePathInfo> sourceFileTree, string savePath, Window win)
        {
            SavePath = savePath;
            Win = win;
            SourceFileTree = sourceFileTree;
            timer = new System.Timers.Timer(2000);
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            // AutoReset false makes the timer fire once, and the handler also stops and disposes
            // it.
            timer.AutoReset = false;
            timer.Start();
            TranslateText = "准备开始转换";

            var subSourceFilePathInfo = SourceFileTree.FirstOrDefault();
            // This total matches the loop's count in timer_Elapsed, which also reads the first
            // root's Children.
            int subFileCount = subSourceFilePathInfo.Children.Count;
            JobContent = string.Format("{0}/{1}", 0, subFileCount);
            JobProgress = 0;
            return true;
        }

        /// <summary>
        /// Performs the whole run on the timer's thread: converts every child of the first root in
        /// order, records failures, publishes the output tree and closes the dialog.
        /// </summary>
        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            timer.Dispose();

            // fileIndex is 1-based, so the counter reads 1/N while the first file is converted and
            // progress reaches 100 after the last.
            int fileIndex = 1;
            var filePathInfo = SourceFileTree.FirstOrDefault();
            string subDirectiory = filePathInfo.FilePath;
            int subFileCount = filePathInfo.Children.Count;
            string errorMessage = string.Empty;
            // One output node collects every converted file under SavePath. It is filled
            // off-screen and only added to TargetFileTree at the end.
            FilePathInfo outFileInfo = new FilePathInfo();
            outFileInfo.FilePath = SavePath;
            outFileInfo.Children = new ObservableCollection<FileCfgInfo>();
            // Results from any earlier run are cleared so the dictionaries and tree hold only this
            // run's files.
            SourceLinesDic.Clear();
            TargetLinesDic.Clear();
            TargetFileTree.Clear();
            foreach (var subFilePathInfo in SourceFileTree.FirstOrDefault().Children)
            {
                // Setting these bound scalar properties from this thread works because WPF
                // delivers PropertyChanged for simple property bindings to the UI thread.
                TranslateText = "正在转换文件";
                JobContent = string.Format("{0}/{1}", fileIndex, subFileCount);
                // The finally block advances progress whether or not the file failed. Progress
                // uses integer division: file 1 of 3 gives 33, file 2 gives 66, file 3 gives 100.
                // With no files the loop never runs, so there is no division by zero.
                try
                {
                    //转换文件
                    TranslateCommandCiscoToH3C(Path.Combine(subDirectiory, subFilePathInfo.FileName),
                        subFilePathInfo.FileID, outFileInfo);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    // Messages are appended with no separator, in processing order. One failing
                    // file does not stop the remaining ones.
                    errorMessage += ex.Message;
                }
                finally
                {
                    //更新进度条
                    JobProgress = fileIndex * 100 / subFileCount;
                    fileIndex++;
                }
            }
            //刷新输出文件树
            if (outFileInfo.Children.Count > 0)
            {
                // The collection bound to the view is changed through the dispatcher because
                // ObservableCollection change notifications must be raised on the UI thread.
                // Invoke waits until the add is done, so the event below sees the filled tree.
                Application.Current.Dispatcher.Invoke(new Action(() => TargetFileTree.Add(outFileInfo)));
            }
            // Handlers receive the live dictionaries and tree, not copies, and run on this
            // background thread before the dialog closes.
            TranslateCompleteEvent(SourceLinesDic, TargetLinesDic, TargetFileTree, errorMessage);
            // Any error text closes the dialog with false even if other files succeeded; true
            // means every file converted.
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                Application.Current.Dispatcher.Invoke(new Action(() => CloseWindow(false)));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() => CloseWindow(true)));
            }
        }
    }
}
