/*
 * Compares two configuration files by running diff.exe with -b and reading its normal-format hunk
 * headers such as "12,14c12,13". Hunks whose lines are all blank or start with "#" are dropped,
 * and the rest are drawn as two-column WPF tables. InitParam does all the work: it reads both
 * files into line arrays, turns the kept hunks into zero-based StDiffLine ranges, and builds two
 * views from those ranges. One is a table of changed blocks with context rows (flowDocument); the
 * other is a numbered full listing (saveFlowDocument). The Insert*Para helpers add the context row
 * next to a hunk, and AddTableRow turns each paragraph pair into a row. ChangeColor must run
 * before the rows are built, and IsCheckedCommand swaps which document ScriptContent shows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.PilotDeployment.Service;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Util;
using Evlelia.PilotDeployment.View;
using Microsoft.Practices.ServiceLocation;
using log4net;
using Paragraph = System.Windows.Documents.Paragraph;
using Point = System.Windows.Point;


namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// 显示文件比较的ViewModel
    /// </summary>
    public class CompareCfgFileViewModel : ViewModelBase
    {
        /// <summary>
        /// 当前类的日志类
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CompareCfgFileViewModel));

        //声明一个FlowDocument对象
        private FlowDocument saveFlowDocument = new FlowDocument();

        /// <summary>
        /// Background for highlighted changed lines; lineSize below is the background of the "Line
        /// N" header rows in the changed-blocks view. ChangeColor sets both from the current skin,
        /// and they stay null if that lookup fails on the first call.
        /// </summary>
        private SolidColorBrush diffLine;

        //页数行号
        private SolidColorBrush lineSize;

        //声明FlowDocument对象
        private FlowDocument flowDocument = new FlowDocument();

        //左边行行集合，用于滚动左右联动
        private List<Paragraph[]> okParagraphList = new List<Paragraph[]>();

        //右边行行集合
        private List<Paragraph[]> errorParagraphList = new List<Paragraph[]>();

        /// <summary>
        /// Static, so every instance shares the service passed to whichever constructor ran last.
        /// </summary>
        private static IPilotDeploymentBusinessService _businessService;

        private string _preName = string.Empty;

        private string _aftName = string.Empty;

        /// <summary>
        /// Viewer bound by the view; InitParam and IsCheckedCommand replace its Document rather
        /// than replacing the viewer.
        /// </summary>
        private FlowDocumentScrollViewer _scriptContent = new FlowDocumentScrollViewer();

        /// <summary>
        /// Raises change notification when set through Set; InitParam writes into saveFlowDocument
        /// and flowDocument instead of this property.
        /// </summary>
        private FlowDocument _scriptContentToFile = new FlowDocument();

        private RelayCommand _isCheckedCommand;

        private RelayCommand _minimizeCommand;

        private RelayCommand _closeCommand;

        /// <summary>
        /// False selects the numbered full listing, true the changed-blocks view; InitParam resets
        /// it to false so the view it shows matches the check box.
        /// </summary>
        private bool _isCheckedDiff;

        /// <summary>
        /// Exposed as SameLine and DifferentLine; InitParam assigns them only at the end of the
        /// path where diff reported differences.
        /// </summary>
        private int _sameLine;

        private int _differentLine;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="busService">业务服务</param>
        public CompareCfgFileViewModel(IPilotDeploymentBusinessService busService)
        {
            // Assigned to the static field, so constructing another instance replaces it for all
            // instances.
            _businessService = busService;

            // A skin change re-reads the shared divider brush; cells built earlier keep the brush
            // object they were given, and only rows added later pick up the new one.
            Messenger.Default.Register<SwitchSkinMessage>(this, m =>
            {
                UpdateSpliter();
            });
        }


        /// <summary>
        /// The dialog window handed in by InitParam; CloseCommand sets its DialogResult, so
        /// InitParam must run before the close button is used.
        /// </summary>
        public Window Win { get; private set; }

        /// <summary>
        /// Bound to the "differences only" switch; IsCheckedCommand reads it to pick the document.
        /// </summary>
        public bool IsCheckedDiff
        {
            get { return _isCheckedDiff; }
            set { Set(() => IsCheckedDiff, ref _isCheckedDiff, value); }
        }

        /// <summary>
        /// Count bindings; the setters raise PropertyChanged only when the value actually changes.
        /// </summary>
        public int SameLine
        {
            get { return _sameLine; }
            set { Set(() => SameLine, ref _sameLine, value); }
        }

        public int DifferentLine
        {
            get { return _differentLine; }
            set { Set(() => DifferentLine, ref _differentLine, value); }
        }


        /// <summary>
        /// Header text: a localized label, a line break, then the file name passed to InitParam.
        /// </summary>
        public string PreName
        {
            get { return _preName; }
            set { Set(() => PreName, ref _preName, value); }
        }

        public string AftName
        {
            get { return _aftName; }
            set { Set(() => AftName, ref _aftName, value); }
        }

        /// <summary>
        /// 脚本内容
        /// </summary>
        public FlowDocumentScrollViewer ScriptContent
        {
            // Setting a new viewer notifies the binding; setting its Document does not go through
            // this setter.
            get { return _scriptContent; }
            set { Set(() => ScriptContent, ref _scriptContent, value); }
        }

        /// <summary>
        /// 保存脚本的flowDocument
        /// </summary>
        public FlowDocument ScriptContentToFile
        {
            // Kept as a bindable FlowDocument; InitParam builds its output in separate
            // FlowDocument fields.
            get { return _scriptContentToFile; }
            set { Set(() => ScriptContentToFile, ref _scriptContentToFile, value); }
        }

        /// <summary>
        /// 功能:加载文件
        /// </summary>
        public void InitParam(CompareCfgFileView window, string leftPath, string rightPath, string compareFile, string compareToFile)
        {
            // Stored first so CloseCommand can close the dialog even if loading later throws.
            Win = window;
            // Brushes must be chosen before any row is built, because rows copy diffLine and
            // lineSize as they are created.
            ChangeColor();

            #region diff.exe方式

            try
            {
                // Forces the view back to the full listing, which is the document assigned at the
                // end of both result paths.
                IsCheckedDiff = false;
                //存在差异的行告集合
                var arrDiffLineIndex = new StDiffLine();
                // Collects the kept hunks in diff's output order; both rendering passes walk it
                // from first to last and depend on that ascending order.
                var arrDiffLineIndexList = new List<StDiffLine>();

                StreamReader sr = null;

                //FlowDocument初始化
                saveFlowDocument = new FlowDocument();
                // Fresh documents and lists on every call, so calling InitParam again does not add
                // rows to the previous comparison.
                flowDocument = new FlowDocument();
                errorParagraphList = new List<Paragraph[]>();
                okParagraphList = new List<Paragraph[]>();

                //总数行计算
                int onSameNum = 0;
                int onDiffNum = 0;

                // Both labels use the same localized prefix; only the file name differs.
                PreName = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filename") + "\n" + compareFile;
                AftName = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filename") + "\n" + compareToFile;

                string strs = "";

                errorParagraphList = new List<Paragraph[]>();

                //被比较文件
                FileStream fs = null;
                // The "//" separator is turned into "\" later, for the diff.exe arguments only;
                // File.Exists and FileStream receive the path as built here.
                string cfgPath = leftPath + "//" + compareFile;
                string curCfgPath = cfgPath;

                string[] beforeCompareStrings;

                //比较文件
                if (File.Exists(cfgPath))
                {
                    // Encoding.Default is the system ANSI code page on .NET Framework, so the
                    // files are read with that encoding rather than UTF-8 detection.
                    fs = new FileStream(cfgPath, FileMode.Open, FileAccess.Read);
                    using (StreamReader sw = new StreamReader(fs, Encoding.Default))
                    {
                        //读取文件
                        strs = sw.ReadToEnd();
                        sw.Close();
                    }

                }
                // Removing "\r" lets CRLF and LF files split the same way; a file ending in a
                // newline yields one trailing empty element, which the tail loop at the end skips.
                strs = strs.Replace("\r", "");

                //以行为单位，将文件转化为字符串数组
                beforeCompareStrings = strs.Split('\n');

                //被比较文件
                cfgPath = rightPath + "//" + compareToFile;
                // Right-hand path, built the same way as the left; curCfgPath keeps the left one
                // for the diff.exe call.
                string savCfgPath = cfgPath;
                string[] afterCompareStrings;

                //比较文件
                if (File.Exists(cfgPath))
                {
                    // Same read as the left file; if the file is missing, strs keeps the left
                    // file's text.
                    fs = new FileStream(cfgPath, FileMode.Open, FileAccess.Read);
                    using (StreamReader sw = new StreamReader(fs, Encoding.Default))
                    {
                        //读取文件
                        strs = sw.ReadToEnd();
                        sw.Close();
                    }

                }
                // Same normalization as the left side, so indexes into both arrays are comparable.
                strs = strs.Replace("\r", "");

                //以行为单位，将文件转化为字符串数组
                afterCompareStrings = strs.Split('\n');
                // fs here is the stream opened for the right file; the using block has already
                // closed its reader.
                fs.Close();
                // outputTable holds the changed-blocks view (it ends up in flowDocument), and
                // outputTable1 holds the numbered full listing (it ends up in saveFlowDocument).
                var outputTable = new Table();
                var outputTable1 = new Table();

                // Reused holder for the paragraph pair of the current row.
                Paragraph[] rows = new[] { new Paragraph(), new Paragraph() };
                var k = 1;

                // Output is redirected so it can be read line by line; diff.exe is resolved from
                // the working directory or PATH.
                var p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.FileName = "diff.exe";
                p.StartInfo.CreateNoWindow = true;
                // Backslashes are needed for the Windows diff.exe arguments; each path is quoted
                // so spaces survive.
                curCfgPath = curCfgPath.Replace("//", "\\");
                savCfgPath = savCfgPath.Replace("//", "\\");
                // -b makes diff ignore changes in the amount of white space, so indentation-only
                // edits produce no hunk.
                p.StartInfo.Arguments = "-b \"" + curCfgPath + "\" \"" + savCfgPath + "\"";

                // The output is read synchronously below, and the process is waited on only after
                // the stream has been read to its end.
                p.Start();
                sr = p.StandardOutput;
                // The first line is read before the check because an empty first line means diff
                // reported no differences.
                string sresult = sr.ReadLine();
                // Matches a hunk header: group 1 is the left start, group 3 the optional left end,
                // group 4 the letter a, c or d, group 5 the right start and group 7 the optional
                // right end. For "12,14c12,13" this gives 12, 14, c, 12, 13.
                Regex reg = new Regex(@"([0-9]+)(,([0-9]+))?([a-z])([0-9]+)(,([0-9]+))?");
                //当diff.exe对比两文件完全相同时，diff.exe输出为null（""）
                if (sresult == null || sresult.Equals(""))
                {
                    // Identical files: every line is listed with its one-based number on both
                    // sides, and nothing is highlighted.
                    for (int i = 0; i < beforeCompareStrings.Count(); i++)
                    {
                        //整体数据的添加
                        var leftPara = new Paragraph(new Run(i + 1 + ". " + beforeCompareStrings[i]));
                        // Uses the left index for the right array; the two files are expected to
                        // have the same line count here.
                        var rightPara = new Paragraph(new Run(i + 1 + ". " + afterCompareStrings[i]));
                        leftPara.FontSize = 14;
                        rightPara.FontSize = 14;
                        leftPara.FontFamily = new FontFamily("Times New Roman");
                        rightPara.FontFamily = new FontFamily("Times New Roman");
                        rows = new[] { leftPara, rightPara };
                        AddTableRow(outputTable, rows);
                        onSameNum = beforeCompareStrings.Count();
                        onDiffNum = 0;
                    }
                    // In this path, the changed-blocks view gets the empty outputTable1, while the
                    // full listing is outputTable.
                    flowDocument.Blocks.Add(outputTable1);
                    saveFlowDocument.Blocks.Add(outputTable);
                    ScriptContent.Document = saveFlowDocument;
                    SameLine = onSameNum;
                    DifferentLine = onDiffNum;
                    return;
                }
                // Walks diff's output. Only hunk headers are parsed; content lines ("<", ">"),
                // "---" separators and other non-matching lines are skipped.
                while (!sr.EndOfStream)
                {
                    // Blank output lines are skipped without parsing.
                    if (sresult == null || sresult.Equals(""))
                    {
                        sresult = sr.ReadLine();
                        continue;
                    }
                    // HasStrAsTailDir comes from the project's extension methods; lines for which
                    // it returns true with "\" are skipped like content lines.
                    if (sresult.StartsWith(">") || sresult.StartsWith("<") || sresult.StartsWith("-") || (sresult.HasStrAsTailDir("\\")))
                    {
                        sresult = sr.ReadLine();
                        continue;
                    }
                    // Anything the header pattern rejects is ignored, so unexpected diff messages
                    // do not stop the loop.
                    if (!reg.IsMatch(sresult))
                    {
                        sresult = sr.ReadLine();
                        continue;
                    }

                    
                    // diff numbers lines from 1. For "a" hunks this is the left line after which
                    // the insertion happens, and 0 means before the first line.
                    var startLine1 = int.Parse(reg.Match(sresult).Groups[1].ToString()); //对比文件中出现差异的左侧起始行数
                    var endLine1 = 0;
                    if (reg.Match(sresult).Groups[3].ToString() != "")
                    {
                        endLine1 = int.Parse(reg.Match(sresult).Groups[3].ToString()); //左侧终止行数
                    }

                    // "a" means lines were added on the right, "d" that lines were deleted from
                    // the left, and "c" that a left range was replaced by a right range.
                    var diffTag = reg.Match(sresult).Groups[4].ToString(); //差异类型


                    // For "d" hunks this is the right line after which the deleted lines would
                    // have stood.
                    var startLine2 = int.Parse(reg.Match(sresult).Groups[5].ToString()); //对比文件中出现差异的右侧起始行数
                    var endLine2 = 0;
                    if (reg.Match(sresult).Groups[7].ToString() != "")
                    {
                        endLine2 = int.Parse(reg.Match(sresult).Groups[7].ToString()); //右侧终止行数
                    }
                    // A header without a comma names a single line, so the end equals the start;
                    // "7c9" gives 7..7 and 9..9.
                    if (endLine1.ToString() == "0")
                    {
                        //表示数据行只有1个，line1表示起始和终止值，line2表示数据行值
                        endLine1 = startLine1;
                    }

                    if (endLine2.ToString() == "0")
                    {
                        //表示数据行只有1个，line3表示起始和终止值，line4表示数据行值
                        endLine2 = startLine2;
                    }
                    //判断出现添加还是删除
                    if (diffTag == "a")
                    {
                        var flag = true;
                        // An added block is kept only if some added line is non-blank and not a
                        // "#" comment. "3a4,5" with lines "# note" and "" is dropped.
                        for (int i = startLine2; i <= endLine2; i++)
                        {
                            string sa = afterCompareStrings[i - 1];
                            if (sa.Trim() != "" && !sa.Trim().StartsWith("#"))
                            {
                                flag = false;
                            }
                        }

                        //如果是注释值则不做判断
                        if (!flag)
                        {
                            // Stored as zero-based ranges by addAstDiffLine.
                            addAstDiffLine(arrDiffLineIndexList, startLine1, endLine1, "a", startLine2, endLine2);
                        }
                    }

                    //判断出现修改
                    if (diffTag == "c")
                    {
                        var flag = true;
                        if ((endLine2 - startLine2) > (endLine1 - startLine1))
                        {
                            for (int i = startLine2; i <= endLine2; i++)
                            {
                                var s = "";
                                if ((i - startLine2) <= (endLine1 - startLine1))
                                {
                                    s = beforeCompareStrings[(i - startLine2) + startLine1 - 1];
                                }
                                string sa = afterCompareStrings[i - 1];
                                if ((sa.Trim() != "" && !sa.Trim().StartsWith("#")) || (s.Trim() != "" && s.Trim().StartsWith("#")))
                                {
                                    flag = false;
                                }

                            }
                        }
                        else
                        {
                            // Left side is as long or longer: each left line is paired by offset
                            // with a right line, and with "" past the right range's end. The block
                            // is kept if some paired right line has content, or some left line is
                            // a non-blank "#" line.
                            for (int i = startLine1; i <= endLine1; i++)
                            {
                                var s = "";
                                if ((i - startLine1) <= (endLine2 - startLine2))
                                {
                                    s = afterCompareStrings[(i - startLine1 + startLine2) - 1];
                                }

                                string sa = beforeCompareStrings[i - 1];
                                if ((s.Trim() != "" && !s.Trim().StartsWith("#")) || (sa.Trim() != "" && sa.Trim().StartsWith("#")))
                                {
                                    flag = false;
                                }

                            }
                        }
                        //如果是注释值则不做判断
                        if (!flag)
                        {
                            // The kept "c" hunk keeps both ranges so both views can show the two
                            // sides next to each other.
                            addAstDiffLine(arrDiffLineIndexList, startLine1, endLine1, "c", startLine2, endLine2);
                        }
                    }

                    if (diffTag == "d")
                    {
                        var flag = true;
                        // A deletion is kept only if some removed left line holds more than a
                        // blank or a "#" comment.
                        for (int i = startLine1; i <= endLine1; i++)
                        {
                            string sa = beforeCompareStrings[i - 1];
                            if (sa.Trim() != "" && !sa.Trim().StartsWith("#"))
                            {
                                flag = false;
                            }

                        }
                        //如果是注释值则不做判断
                        if (!flag)
                        {
                            addAstDiffLine(arrDiffLineIndexList, startLine1, endLine1, "d", startLine2, endLine2);
                        }
                    }

                    sresult = sr.ReadLine();
                }

                // The output stream has been read to its end before waiting, so diff.exe cannot
                // block on a full pipe at this point.
                p.WaitForExit();
                p.Close();

                //此时得到了一个完整比较完成的流程
                int checkLine = 1;
                // First pass builds the changed-blocks view: for each hunk, a "Line N" header, a
                // context row above, the changed rows, and a context row below.
                for (int i = 0; i < arrDiffLineIndexList.Count; i++)
                {
                    //对比文件中出现差异的左侧起始行数
                    var curLfLineString = "Line " + (arrDiffLineIndexList[i].CurStartLine + 1);
                    //对比文件中出现差异的右侧起始行数
                    var savRiLineString = "Line " + (arrDiffLineIndexList[i].SavStartLine + 1);

                    var leftPara = new Paragraph(new Run(curLfLineString));
                    leftPara.Background = lineSize;
                    var rightPara = new Paragraph(new Run(savRiLineString));
                    rightPara.Background = lineSize;
                    var rows1 = new[] { leftPara, rightPara };
                    leftPara.FontSize = 14;
                    rightPara.FontSize = 14;
                    leftPara.FontFamily = new FontFamily("Times New Roman");
                    rightPara.FontFamily = new FontFamily("Times New Roman");
                    // k and checkLine count rows; the layout itself comes from the table order,
                    // not from these counters.
                    k = k + 1;
                    okParagraphList.Add(rows1);
                    AddTableRow(outputTable, rows1);
                    //从1开始，
                    checkLine++;

                    //准备要写入的内容
                    var leftText = "";
                    var rightText = "";

                    //根据当前是增加还是修改，再分情况判断要拼接的字符串内容
                    if (arrDiffLineIndexList[i].DiffTag == "a")
                    {
                        //增加：中间对应行前的部分，和增加的部分
                        for (int j = arrDiffLineIndexList[i].SavStartLine; j <= arrDiffLineIndexList[i].SavEndLine; j++)
                        {
                            if (arrDiffLineIndexList[i].SavStartLine == j)
                            {
                                checkLine = InsertAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                            }
                            // Added lines appear on the right with an empty left cell; only
                            // non-comment, non-blank lines are highlighted.
                            rightText = afterCompareStrings[j];
                            leftPara = new Paragraph(new Run(""));
                            rightPara = new Paragraph(new Run(rightText));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            rows1 = new[] { leftPara, rightPara };
                            k = k + 1;
                            if (!afterCompareStrings[j].Trim().StartsWith("#") && afterCompareStrings[j].Trim() != string.Empty)
                            {
                                rightPara.Background = diffLine;
                            }
                            checkLine = checkLine + 1;

                            // At the last added line, the row following the hunk (left
                            // CurEndLine+1, right SavEndLine+1) is added by InsertBelowPara.
                            okParagraphList.Add(rows1);
                            AddTableRow(outputTable, rows1);
                            if (j == arrDiffLineIndexList[i].SavEndLine)
                            {
                                checkLine = InsertBelowPara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                            }

                        }

                    }

                    // Deleted lines appear on the left with an empty right cell, framed by the
                    // same context rows.
                    if (arrDiffLineIndexList[i].DiffTag == "d")
                    {
                        //删除：中间对应行前的部分，和减少的部分
                        for (int j = arrDiffLineIndexList[i].CurStartLine; j <= arrDiffLineIndexList[i].CurEndLine; j++)
                        {
                            if (j == arrDiffLineIndexList[i].CurStartLine)
                            {
                                checkLine = InsertAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                            }
                            leftText = beforeCompareStrings[j];
                            leftPara = new Paragraph(new Run(leftText));
                            rightPara = new Paragraph(new Run(""));
                            rows1 = new[] { leftPara, rightPara };
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            k = k + 1;

                            // Only lines with real content get the highlight; blank and "#" lines
                            // in a kept hunk stay plain.
                            if (!beforeCompareStrings[j].Trim().StartsWith("#") && beforeCompareStrings[j].Trim() != string.Empty)
                            {
                                leftPara.Background = diffLine;
                            }
                            okParagraphList.Add(rows1);
                            AddTableRow(outputTable, rows1);
                            checkLine = checkLine + 1;

                            if (j == arrDiffLineIndexList[i].CurEndLine)
                            {
                                checkLine = InsertBelowPara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                            }
                        }
                    }

                    if (arrDiffLineIndexList[i].DiffTag == "c")
                    {
                        // Replacement with the longer left side: left lines drive the loop, and
                        // the right cell is filled by offset until the right range runs out.
                        if ((arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine) > (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine))
                        {
                            for (int j = arrDiffLineIndexList[i].CurStartLine; j <= arrDiffLineIndexList[i].CurEndLine; j++)
                            {
                                if (j == arrDiffLineIndexList[i].CurStartLine)
                                {
                                    checkLine = InsertAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                                }
                                leftText = beforeCompareStrings[j];
                                // Offset pairing: for left 4..6 against right 4..4, left 4 pairs
                                // with right 4, and left 5 and 6 pair with "".
                                if ((j - arrDiffLineIndexList[i].CurStartLine) <= (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine))
                                {
                                    rightText = afterCompareStrings[(arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine)];
                                }
                                else
                                {
                                    rightText = "";
                                }
                                leftPara = new Paragraph(new Run(leftText));
                                rightPara = new Paragraph(new Run(rightText));
                                leftPara.FontSize = 14;
                                rightPara.FontSize = 14;
                                leftPara.FontFamily = new FontFamily("Times New Roman");
                                rightPara.FontFamily = new FontFamily("Times New Roman");
                                rows1 = new[] { leftPara, rightPara };
                                k = k + 1;

                                if (!beforeCompareStrings[j].Trim().StartsWith("#") && beforeCompareStrings[j].Trim() != string.Empty)
                                {
                                    leftPara.Background = diffLine;
                                }
                                // The right cell is highlighted only when a paired right line
                                // exists and it is neither a comment nor blank.
                                if (((j - arrDiffLineIndexList[i].CurStartLine) <= (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine)) && !(afterCompareStrings[arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine].Trim().StartsWith("#")) && !(afterCompareStrings[arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine].Trim() == string.Empty))
                                {
                                    rightPara.Background = diffLine;
                                }
                                okParagraphList.Add(rows1);
                                AddTableRow(outputTable, rows1);
                                checkLine = checkLine + 1;
                                if (j == arrDiffLineIndexList[i].CurEndLine)
                                {
                                    checkLine = InsertBelowPara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                                }
                            }
                        }
                        else
                        {
                            // Right side is as long or longer: right lines drive the loop and the
                            // left cell is filled by offset.
                            for (int j = arrDiffLineIndexList[i].SavStartLine; j <= arrDiffLineIndexList[i].SavEndLine; j++)
                            {
                                if (j == arrDiffLineIndexList[i].SavStartLine)
                                {
                                    checkLine = InsertAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                                }
                                rightText = afterCompareStrings[j];
                                // Same offset pairing mirrored: for right 4..6 against left 4..4,
                                // right 5 and 6 pair with an empty left cell.
                                if ((j - arrDiffLineIndexList[i].SavStartLine) <= (arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine))
                                {
                                    leftText = beforeCompareStrings[(arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine)];
                                }
                                else
                                {
                                    leftText = "";
                                }
                                leftPara = new Paragraph(new Run(leftText));
                                rightPara = new Paragraph(new Run(rightText));
                                leftPara.FontSize = 14;
                                rightPara.FontSize = 14;
                                leftPara.FontFamily = new FontFamily("Times New Roman");
                                rightPara.FontFamily = new FontFamily("Times New Roman");
                                rows1 = new[] { leftPara, rightPara };
                                k = k + 1;
                                if (!afterCompareStrings[j].Trim().StartsWith("#") && afterCompareStrings[j].Trim() != string.Empty)
                                {
                                    rightPara.Background = diffLine;
                                }
                                if (((j - arrDiffLineIndexList[i].SavStartLine) <= (arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine)) && !(beforeCompareStrings[arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine].Trim().StartsWith("#")) && !(beforeCompareStrings[arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine].Trim() == string.Empty))
                                {
                                    leftPara.Background = diffLine;
                                }
                                okParagraphList.Add(rows1);
                                AddTableRow(outputTable, rows1);
                                checkLine = checkLine + 1;
                                if (j == arrDiffLineIndexList[i].SavEndLine)
                                {
                                    checkLine = InsertBelowPara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, checkLine, outputTable);
                                }
                            }
                        }
                    }
                }

                //右边行指针开始初始化
                var successLine = 1;
                //开始左右行增加标志
                var lineNum = 0;
                // leftIndex and rightIndex are zero-based read positions in the left and right arrays for the
                // full listing; unchanged lines are copied from both in step.
                var leftIndex = 0;
                var rightIndex = 0;
                // The last unchanged left line copied; InsertSuccessAbovePara compares against it
                // so the line just printed is not repeated as context.
                var preInfo = "";

                //正式开始显示
                for (var i = 0; i < arrDiffLineIndexList.Count; i++)
                {
                    // Second pass: builds the numbered full listing. Before each hunk it copies
                    // unchanged pairs up to the hunk, then skips both pointers past the hunk's
                    // ranges.
                    var curLfLineString = "Line " + (arrDiffLineIndexList[i].CurStartLine + 1);
                    var savRiLineString = "Line " + (arrDiffLineIndexList[i].SavStartLine + 1);
                    Paragraph leftPara, rightPara;
                    Paragraph[] rows1;

                    // Row numbers shown in this view come from lineNum, not from this counter.
                    successLine = successLine + 1;

                    //有删有加的情况
                    var leftText = "";
                    var rightText = "";
                    //根据当前是增加还是修改，再分情况判断要拼接的字符串内容
                    if (arrDiffLineIndexList[i].DiffTag == "a")
                    {
                        //判断前面没有相同的行，需要新加
                        //如果没有相等的行，leftIndex为右边从前一条结束行数加1开始算，左边行数不变
                        for (int j = leftIndex; j < arrDiffLineIndexList[i].CurStartLine; j++)
                        {
                            // Unchanged lines before an "a" hunk stop short of CurStartLine, so
                            // the anchor line is printed later by InsertSuccessAbovePara with its
                            // right partner.
                            lineNum = lineNum + 1;
                            leftPara = new Paragraph(new Run(lineNum + ". " + beforeCompareStrings[leftIndex++]));
                            rightPara = new Paragraph(new Run(lineNum + ". " + afterCompareStrings[rightIndex++]));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            // Remembered so InsertSuccessAbovePara can see whether its context
                            // line was just printed.
                            preInfo = beforeCompareStrings[leftIndex - 1];
                            rows = new[] { leftPara, rightPara };
                            okParagraphList.Add(rows);
                            AddTableRow(outputTable1, rows);
                        }
                        // Both branches continue after the hunk's left range; for a single-line
                        // range CurEndLine equals CurStartLine, so they give the same position.
                        if (arrDiffLineIndexList[i].CurEndLine == 0)
                        {
                            //当只添加了一行的时候，不需要将指针下移2位
                            leftIndex = arrDiffLineIndexList[i].CurStartLine + 1;
                        }
                        else
                        {
                            //右指针移动到结束行位置，防止多次循环109-100=9次
                            leftIndex = arrDiffLineIndexList[i].CurEndLine + 1;
                        }

                        // Right pointer moves past the right range in the same way, so the next
                        // equal-lines copy stays in step on both sides.
                        if (arrDiffLineIndexList[i].SavEndLine == 0)
                        {
                            rightIndex = arrDiffLineIndexList[i].SavStartLine + 1;
                        }
                        else
                        {
                            rightIndex = arrDiffLineIndexList[i].SavEndLine + 1;

                        }

                        for (int j = arrDiffLineIndexList[i].SavStartLine; j <= arrDiffLineIndexList[i].SavEndLine; j++)
                        {
                            if (arrDiffLineIndexList[i].SavStartLine == j)
                            {
                                // Adds the context row above the hunk unless its left text equals
                                // preInfo; it returns the updated running row number.
                                lineNum = InsertSuccessAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, successLine, outputTable1, lineNum, preInfo);
                            }
                            rightText = afterCompareStrings[j];

                            // Every listing row, changed or not, takes the next number in one
                            // sequence shared by both columns.
                            lineNum = lineNum + 1;

                            leftPara = new Paragraph(new Run(lineNum + ". "));
                            rightPara = new Paragraph(new Run(lineNum + ". " + rightText));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            rows1 = new[] { leftPara, rightPara };
                            k = k + 1;
                            onDiffNum = onDiffNum + 1;

                            if (!afterCompareStrings[j].Trim().StartsWith("#") && afterCompareStrings[j].Trim() != string.Empty)
                            {
                                rightPara.Background = diffLine;
                            }
                            successLine = successLine + 1;

                            okParagraphList.Add(rows1);
                            AddTableRow(outputTable1, rows1);
                        }
                    }

                    // Deleted block in the full listing: unchanged lines first, then left-only
                    // rows, with the right cell showing just the number.
                    if (arrDiffLineIndexList[i].DiffTag == "d")
                    {
                        //判断前面没有相同的行，需要新加
                        //如果没有相等的行，leftIndex为左边从前一条结束行数加1开始算，右边行数不变
                        for (int j = leftIndex; j < arrDiffLineIndexList[i].CurStartLine; j++)
                        {
                            lineNum = lineNum + 1;
                            rightPara = new Paragraph(new Run(lineNum + ". " + afterCompareStrings[rightIndex++]));
                            leftPara = new Paragraph(new Run(lineNum + ". " + beforeCompareStrings[leftIndex++]));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            rows = new[] { leftPara, rightPara };


                            preInfo = beforeCompareStrings[leftIndex - 1];
                            okParagraphList.Add(rows);
                            AddTableRow(outputTable1, rows);
                        }
                        if (arrDiffLineIndexList[i].CurEndLine == 0)
                        {
                            //当只添加了一行的时候，不需要将指针下移2位
                            leftIndex = arrDiffLineIndexList[i].CurStartLine + 1;
                        }
                        else
                        {
                            //右指针移动到结束行位置，防止多次循环109-100=9次
                            leftIndex = arrDiffLineIndexList[i].CurEndLine + 1;
                        }
                        if (arrDiffLineIndexList[i].SavEndLine == 0)
                        {

                            rightIndex = arrDiffLineIndexList[i].SavStartLine + 1;
                        }
                        else
                        {
                            rightIndex = arrDiffLineIndexList[i].SavEndLine + 1;
                        }

                        // The context row is inserted at the first deleted line, then each deleted
                        // line is highlighted unless blank or a comment.
                        for (int j = arrDiffLineIndexList[i].CurStartLine; j <= arrDiffLineIndexList[i].CurEndLine; j++)
                        {
                            if (j == arrDiffLineIndexList[i].CurStartLine)
                            {
                                lineNum = InsertSuccessAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, successLine, outputTable1, lineNum, preInfo);
                            }
                            lineNum = lineNum + 1;
                            leftText = beforeCompareStrings[j];
                            leftPara = new Paragraph(new Run(lineNum + ". " + leftText));
                            rightPara = new Paragraph(new Run(lineNum + ". "));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            rows1 = new[] { leftPara, rightPara };
                            k = k + 1;
                            onDiffNum = onDiffNum + 1;

                            if (!beforeCompareStrings[j].Trim().StartsWith("#") && beforeCompareStrings[j].Trim() != string.Empty)
                            {
                                leftPara.Background = diffLine;
                            }
                            okParagraphList.Add(rows1);
                            AddTableRow(outputTable1, rows1);
                            successLine = successLine + 1;

                        }
                    }

                    // Replacement block in the full listing, following the same pointer rules as
                    // "a" and "d" before pairing the two ranges by offset.
                    if (arrDiffLineIndexList[i].DiffTag == "c")
                    {
                        //判断前面没有相同的行，需要新加
                        //如果没有相等的行，leftIndex为左边从前一条结束行数加1开始算，右边行数不变
                        for (int j = leftIndex; j < arrDiffLineIndexList[i].CurStartLine; j++)
                        {
                            lineNum = lineNum + 1;
                            leftPara = new Paragraph(new Run(lineNum + ". " + beforeCompareStrings[leftIndex++]));
                            rightPara = new Paragraph(new Run(lineNum + ". " + afterCompareStrings[rightIndex++]));
                            leftPara.FontSize = 14;
                            rightPara.FontSize = 14;
                            leftPara.FontFamily = new FontFamily("Times New Roman");
                            rightPara.FontFamily = new FontFamily("Times New Roman");
                            rows = new[] { leftPara, rightPara };
                            preInfo = beforeCompareStrings[leftIndex - 1];
                            okParagraphList.Add(rows);
                            AddTableRow(outputTable1, rows);
                        }
                        if (arrDiffLineIndexList[i].CurEndLine == 0)
                        {
                            leftIndex = arrDiffLineIndexList[i].CurStartLine + 1;
                        }
                        else
                        {
                            leftIndex = arrDiffLineIndexList[i].CurEndLine + 1;
                        }

                        if (arrDiffLineIndexList[i].SavEndLine == 0)
                        {
                            rightIndex = arrDiffLineIndexList[i].SavStartLine + 1;
                        }
                        else
                        {
                            rightIndex = arrDiffLineIndexList[i].SavEndLine + 1;
                        }

                        // Same longer-side choice as in the first pass, so both views pair lines
                        // identically.
                        if ((arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine) > (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine))
                        {
                            for (int j = arrDiffLineIndexList[i].CurStartLine; j <= arrDiffLineIndexList[i].CurEndLine; j++)
                            {
                                if (j == arrDiffLineIndexList[i].CurStartLine)
                                {
                                    lineNum = InsertSuccessAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, successLine, outputTable1, lineNum, preInfo);
                                }
                                leftText = beforeCompareStrings[j];
                                if ((j - arrDiffLineIndexList[i].CurStartLine) <= (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine))
                                {
                                    // The right line at the same offset from the range start, or
                                    // "" once the shorter right range is used up.
                                    rightText = afterCompareStrings[(arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine)];
                                }
                                else
                                {
                                    rightText = "";
                                }
                                lineNum = lineNum + 1;
                                leftPara = new Paragraph(new Run(lineNum + ". " + leftText));
                                rightPara = new Paragraph(new Run(lineNum + ". " + rightText));
                                leftPara.FontSize = 14;
                                rightPara.FontSize = 14;
                                leftPara.FontFamily = new FontFamily("Times New Roman");
                                rightPara.FontFamily = new FontFamily("Times New Roman");
                                rows1 = new[] { leftPara, rightPara };
                                k = k + 1;
                                onDiffNum = onDiffNum + 1;

                                if (!beforeCompareStrings[j].Trim().StartsWith("#") && beforeCompareStrings[j].Trim() != string.Empty)
                                {
                                    leftPara.Background = diffLine;
                                }
                                if ((j - arrDiffLineIndexList[i].CurStartLine) <= (arrDiffLineIndexList[i].SavEndLine - arrDiffLineIndexList[i].SavStartLine) && !(afterCompareStrings[arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine].Trim().StartsWith("#")) && !(afterCompareStrings[arrDiffLineIndexList[i].SavStartLine + j - arrDiffLineIndexList[i].CurStartLine].Trim() == string.Empty))
                                {
                                    rightPara.Background = diffLine;
                                }
                                okParagraphList.Add(rows1);
                                AddTableRow(outputTable1, rows1);
                                successLine = successLine + 1;
                            }
                        }
                        else
                        {
                            // Right range is as long or longer; right lines drive the loop and
                            // left cells are filled by offset.
                            for (int j = arrDiffLineIndexList[i].SavStartLine; j <= arrDiffLineIndexList[i].SavEndLine; j++)
                            {
                                if (j == arrDiffLineIndexList[i].SavStartLine)
                                {
                                    lineNum = InsertSuccessAbovePara(arrDiffLineIndexList[i], beforeCompareStrings, afterCompareStrings, successLine, outputTable1, lineNum, preInfo);
                                }
                                rightText = afterCompareStrings[j];
                                if ((j - arrDiffLineIndexList[i].SavStartLine) <= (arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine))
                                {
                                    leftText = beforeCompareStrings[(arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine)];
                                }
                                else
                                {
                                    leftText = "";
                                }
                                lineNum = lineNum + 1;
                                leftPara = new Paragraph(new Run(lineNum + ". " + leftText));
                                rightPara = new Paragraph(new Run(lineNum + ". " + rightText));
                                leftPara.FontSize = 14;
                                rightPara.FontSize = 14;
                                leftPara.FontFamily = new FontFamily("Times New Roman");
                                rightPara.FontFamily = new FontFamily("Times New Roman");
                                rows1 = new[] { leftPara, rightPara };
                                k = k + 1;
                                onDiffNum = onDiffNum + 1;

                                if (!afterCompareStrings[j].Trim().StartsWith("#") && afterCompareStrings[j].Trim() != string.Empty)
                                {
                                    rightPara.Background = diffLine;
                                }
                                if ((j - arrDiffLineIndexList[i].SavStartLine) <= (arrDiffLineIndexList[i].CurEndLine - arrDiffLineIndexList[i].CurStartLine) && !(beforeCompareStrings[arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine].Trim().StartsWith("#")) && !(beforeCompareStrings[arrDiffLineIndexList[i].CurStartLine + j - arrDiffLineIndexList[i].SavStartLine].Trim() == string.Empty))
                                {
                                    leftPara.Background = diffLine;
                                }

                                okParagraphList.Add(rows1);
                                AddTableRow(outputTable1, rows1);
                                successLine = successLine + 1;
                            }
                        }


                    }
                }
                //右边最后遗留未打印的行
                while (true)
                {
                    // Tail loop: prints the lines left after the last hunk, pairing leftIndex with
                    // rightIndex and using "" on a side that has run out.
                    string leftText = string.Empty;
                    string rightText = string.Empty;
                    // Stops only when both pointers have passed their array ends; the shorter file
                    // contributes empty cells until then.
                    if ((leftIndex >= beforeCompareStrings.Count()) && (rightIndex >= afterCompareStrings.Count()))
                    {
                        break;
                    }
                    if (leftIndex >= beforeCompareStrings.Count())
                    {
                        leftText = string.Empty;
                    }
                    else
                    {
                        leftText = beforeCompareStrings[leftIndex];
                    }
                    if (rightIndex >= afterCompareStrings.Count())
                    {
                        rightText = string.Empty;

                    }
                    else
                    {
                        rightText = afterCompareStrings[rightIndex];
                    }
                    // Rows where both sides are empty are not printed, but both pointers still
                    // advance; this drops the trailing "" from the line split.
                    if (leftText == string.Empty && rightText == string.Empty)
                    {
                        leftIndex = leftIndex + 1;
                        rightIndex = rightIndex + 1;
                        continue;
                    }
                    else
                    {
                        // Tail rows set font size only, so they keep the document's default font
                        // family.
                        lineNum = lineNum + 1;
                        Paragraph leftPara1 = new Paragraph(new Run(lineNum + ". " + leftText));
                        Paragraph rightPara1 = new Paragraph(new Run(lineNum + ". " + rightText));
                        leftPara1.FontSize = 14;
                        rightPara1.FontSize = 14;
                        Paragraph[] rows3 = new[] { leftPara1, rightPara1 };
                        okParagraphList.Add(rows3);
                        AddTableRow(outputTable1, rows3);
                        successLine = successLine + 1;
                        leftIndex = leftIndex + 1;
                        rightIndex = rightIndex + 1;
                        continue;
                    }
                }

                // Toolbar hidden before the documents are attached; the full listing is shown
                // because IsCheckedDiff was reset to false.
                ScriptContent.IsToolBarVisible = false;
                // outputTable goes into flowDocument as the changed-blocks view, and outputTable1
                // into saveFlowDocument as the full listing.
                flowDocument.Blocks.Add(outputTable);
                saveFlowDocument.Blocks.Add(outputTable1);
                ScriptContent.Document = saveFlowDocument;
                // Rows of kept hunks count as different; every other numbered row of the full
                // listing counts as the same.
                onSameNum = lineNum - onDiffNum;
                SameLine = onSameNum;
                DifferentLine = onDiffNum;
            }
            catch (EvleliaException)
            {
                // Logs the localized message for the fixed code, then rethrows through the project
                // helper with the same code.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010005));
                EvleliaExceptionThrowHelper.Throw(220010005);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and rethrown as a plain Exception whose message
                // carries the original exception text and stack.
                Lgr.Error(ex.ToString());
                throw new Exception(ex.ToString());
            }
            #endregion

        }

        /// <summary>
        /// Drops the last four characters of name, then tests each remaining character alone
        /// against the pattern. Returns true at the first character the pattern rejects or that is
        /// the full-width "。", and false otherwise. A name shorter than four characters makes
        /// Substring throw.
        /// </summary>
        private bool IsChangeName(string name)
        {
            var isTrue = false;
            // Alternation of single-character choices; the string is joined from two parts and
            // used as one pattern.
            var temp = "[0-9a-zA-Z]|-|_|!|@|\\$|%|\\^|&|\\(|\\)|\\+|=|";
            temp += ";|,|`|.";
            var regex = new Regex(temp);
            var txt = name.Substring(0, name.Length - 4);
            foreach (var chr in txt)
            {

                if (!regex.IsMatch(chr.ToString()))
                {
                    isTrue = true;
                    break;
                }
                // Checked after the pattern test, so "。" yields true even when the pattern accepts
                // it.
                if ("。".Equals(chr.ToString()))
                {
                    isTrue = true;
                    break;
                }
            }
            if (isTrue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the skin from IConfigService through the service locator and sets the highlight
        /// and header brushes. LightBlue and similar skins use semi-transparent colors; White and
        /// Yellow use opaque ones.
        /// </summary>
        private void ChangeColor()
        {
            try
            {
                // Resolved on every call, so a skin changed since the last comparison is picked up
                // by the next InitParam.
                var curSkinType = ServiceLocator.Current.GetInstance<IConfigService>().GetSkinType();
                switch (curSkinType)
                {
                    case SkinType.LightBlue:
                        diffLine = new SolidColorBrush(Color.FromArgb(70, 237, 28, 36));
                        lineSize = new SolidColorBrush(Color.FromArgb(70, 0, 0, 0));
                        break;
                    case SkinType.DeepBlue:
                        diffLine = new SolidColorBrush(Color.FromArgb(100, 247, 0, 6));
                        lineSize = new SolidColorBrush(Color.FromArgb(60, 8, 52, 83));
                        break;
                    case SkinType.Pink:
                        diffLine = new SolidColorBrush(Color.FromArgb(163, 102, 221, 15));
                        lineSize = new SolidColorBrush(Color.FromArgb(123, 249, 91, 173));
                        break;
                    case SkinType.White:
                        diffLine = new SolidColorBrush(Color.FromArgb(255, 227, 251, 17));
                        lineSize = new SolidColorBrush(Color.FromArgb(255, 227, 251, 222));
                        break;
                    case SkinType.ForestGreen:
                        diffLine = new SolidColorBrush(Color.FromArgb(100, 247, 0, 61));
                        lineSize = new SolidColorBrush(Color.FromArgb(123, 133, 141, 57));
                        break;
                    case SkinType.Yellow:
                        diffLine = new SolidColorBrush(Color.FromArgb(255, 227, 251, 17));
                        lineSize = new SolidColorBrush(Color.FromArgb(255, 227, 251, 222));
                        break;
                    // Skins not listed get fixed named brushes.
                    default:
                        diffLine = Brushes.ForestGreen;
                        lineSize = Brushes.LawnGreen;
                        break;
                }
            }
            catch (Exception e)
            {
                // Failure only logs; the brushes keep their previous values.
                Lgr.Error("判断皮肤失败：" + e);
            }
        }

        /// <summary>
        /// Full-listing version of InsertAbovePara: finds the last common line on each side above
        /// the hunk and adds a numbered row for them. The parameter named successLine carries the
        /// caller's running row number and is returned, increased by one only when a row is added;
        /// lIndex changes only locally.
        /// </summary>
        private int InsertSuccessAbovePara(StDiffLine stDiffLine, string[] beforeCompareStrings, string[] afterCompareStrings,
            int lIndex, Table outputTable, int successLine, string preInfo)
        {
            var curLfLine = string.Empty;
            var savRiLine = string.Empty;

            // A negative start comes from diff's "0" line, such as "0a1,2" or "1,2d0", and means
            // there is no line above on that side.
            if (stDiffLine.CurStartLine >= 0)
            {

                // For "a", diff's left number is itself the anchor line, so index CurStartLine is
                // used; for "c" and "d" it is the first changed line, so the line above is
                // CurStartLine-1, and at 0 there is none.
                if (stDiffLine.CurStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        curLfLine = string.Empty;
                    }
                }
                else
                {
                    // Example "3a4,5": CurStartLine 2 gives left anchor before[2]. For "5,6d4",
                    // CurStartLine 4 gives before[3].
                    if (stDiffLine.DiffTag == "a")
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine - 1];
                    }

                }
            }
            else
            {
                curLfLine = string.Empty;
            }

            // Mirror of the left rule: for "d", diff's right number is the anchor on the right;
            // for "a" and "c", the right line above is SavStartLine-1.
            if (stDiffLine.SavStartLine >= 0)
            {
                if (stDiffLine.SavStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        savRiLine = string.Empty;
                    }
                }
                else
                {
                    // For "5,6d4", SavStartLine 3 gives after[3], the fourth right line.
                    if (stDiffLine.DiffTag == "d")
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine - 1];
                    }


                }
            }
            else
            {
                savRiLine = string.Empty;
            }
            if (!((curLfLine == string.Empty) && (savRiLine == string.Empty)))
            {
                // Skips the row when the left anchor is the line just copied as unchanged, so it
                // is not listed twice; the number is then returned unchanged.
                if (preInfo == curLfLine)
                {
                    return successLine;
                }
                // The context row takes the next number in the listing's sequence.
                successLine = successLine + 1;
                Paragraph successLeftPara = new Paragraph(new Run(successLine + ". " + curLfLine));
                Paragraph successrightPara = new Paragraph(new Run(successLine + ". " + savRiLine));
                successLeftPara.FontSize = 14;
                successrightPara.FontSize = 14;
                successLeftPara.FontFamily = new FontFamily("Times New Roman");
                successrightPara.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] rows1 = new[] { successLeftPara, successrightPara };
                okParagraphList.Add(rows1);
                AddTableRow(outputTable, rows1);
                lIndex = lIndex + 1;
            }
            // Returns the running row number; the caller stores it back into lineNum.
            return successLine;
        }

        /// <summary>
        /// Adds a numbered row with the lines just after the hunk on each side, or "" for a side
        /// whose range ends at its last line. Returns lIndex plus one when a row is added.
        /// </summary>
        private int InsertSuccessBelowPara(StDiffLine arrDiffLineIndex, string[] beforeCompareStrings, string[] afterCompareStrings,
           int lIndex, Table outputTable, int successLine, int curIndex)
        {
            string curLfLine = string.Empty;
            string savRiLine = string.Empty;

            // The last index of each array marks the end of the file; anything past it has no next
            // line.
            if (arrDiffLineIndex.CurEndLine == beforeCompareStrings.Count() - 1)
            {
                curLfLine = string.Empty;
            }
            else
            {
                curLfLine = beforeCompareStrings[arrDiffLineIndex.CurEndLine + 1];
            }

            if (arrDiffLineIndex.SavEndLine == afterCompareStrings.Count() - 1)
            {
                savRiLine = string.Empty;

            }
            else
            {
                savRiLine = afterCompareStrings[arrDiffLineIndex.SavEndLine + 1];
            }
            // No row when both sides have nothing after the hunk.
            if (!((curLfLine == string.Empty) && (savRiLine == string.Empty)))
            {
                successLine = successLine + 1;
                Paragraph successLeftPara = new Paragraph(new Run(successLine + ". " + curLfLine));
                Paragraph successrightPara = new Paragraph(new Run(successLine + ". " + savRiLine));
                successLeftPara.FontSize = 14;
                successrightPara.FontSize = 14;
                successLeftPara.FontFamily = new FontFamily("Times New Roman");
                successrightPara.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] rows1 = new[] { successLeftPara, successrightPara };
                okParagraphList.Add(rows1);
                AddTableRow(outputTable, rows1);
                lIndex = lIndex + 1;
            }
            // The incremented successLine is local; only lIndex is reported back.
            return lIndex;
        }

        /// <summary>
        /// Adds an unnumbered row to the changed-blocks table with left CurEndLine+1 and right
        /// SavEndLine+1, the first lines after the hunk. For "3a4,5" that is before[3] and
        /// after[5]. Returns lIndex plus one if a row was added.
        /// </summary>
        private int InsertBelowPara(StDiffLine arrDiffLineIndex, string[] beforeCompareStrings, string[] afterCompareStrings,
            int lIndex, Table inputTable)
        {
            var curLfLine = string.Empty;
            var savRiLine = string.Empty;

            // When a range ends on the file's last line there is no following line, so that cell
            // stays empty.
            if (arrDiffLineIndex.CurEndLine == beforeCompareStrings.Count() - 1)
            {
                curLfLine = string.Empty;
            }
            else
            {
                curLfLine = beforeCompareStrings[arrDiffLineIndex.CurEndLine + 1];
            }

            if (arrDiffLineIndex.SavEndLine == afterCompareStrings.Count() - 1)
            {
                savRiLine = string.Empty;
            }
            else
            {
                savRiLine = afterCompareStrings[arrDiffLineIndex.SavEndLine + 1];
            }
            // Nothing is added when both following lines are empty; a real blank line after the
            // hunk on both sides is skipped too.
            if (!((curLfLine == string.Empty) && (savRiLine == string.Empty)))
            {
                var leftPara = new Paragraph(new Run(curLfLine));
                var rightPara = new Paragraph(new Run(savRiLine));
                leftPara.FontSize = 14;
                rightPara.FontSize = 14;
                leftPara.FontFamily = new FontFamily("Times New Roman");
                rightPara.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] rows1 = new[] { leftPara, rightPara };
                okParagraphList.Add(rows1);
                AddTableRow(inputTable, rows1);
                lIndex = lIndex + 1;
            }
            return lIndex;
        }

        /// <summary>
        /// Changed-blocks version of the context-above row: same anchor rules as
        /// InsertSuccessAbovePara, but no number prefix and no duplicate check against the previous
        /// line. Returns lIndex plus one when a row is added.
        /// </summary>
        private int InsertAbovePara(StDiffLine stDiffLine, string[] beforeCompareStrings, string[] afterCompareStrings, int lIndex, Table inputTable)
        {
            string curLfLine;
            string savRiLine;

            if (stDiffLine.CurStartLine >= 0)
            {

                // For "a" at left index 0, diff's anchor is the first line itself; for "c" and "d"
                // starting at the first line, nothing lies above.
                if (stDiffLine.CurStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        curLfLine = string.Empty;
                    }
                }
                else
                {
                    // "a" uses the anchor line itself; other tags use the line before the first
                    // changed one.
                    if (stDiffLine.DiffTag == "a")
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        curLfLine = beforeCompareStrings[stDiffLine.CurStartLine - 1];
                    }

                }
            }
            else
            {
                curLfLine = string.Empty;
            }

            // Right side: "d" anchors at SavStartLine, and "a"/"c" use the line before the first
            // changed right line.
            if (stDiffLine.SavStartLine >= 0)
            {
                if (stDiffLine.SavStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        savRiLine = string.Empty;
                    }
                }
                else
                {
                    // Example "7,8d5": SavStartLine 4 gives after[4], the fifth right line, which
                    // diff names as the point of deletion.
                    if (stDiffLine.DiffTag == "d")
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        savRiLine = afterCompareStrings[stDiffLine.SavStartLine - 1];
                    }


                }
            }
            else
            {
                savRiLine = string.Empty;
            }
            // A context row made only of empty strings would add nothing visible, so it is left
            // out.
            if (!((curLfLine == string.Empty) && (savRiLine == string.Empty)))
            {
                var leftPara = new Paragraph(new Run(curLfLine));
                var rightPara = new Paragraph(new Run(savRiLine));
                leftPara.FontSize = 14;
                rightPara.FontSize = 14;
                leftPara.FontFamily = new FontFamily("Times New Roman");
                rightPara.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] rows1 = { leftPara, rightPara };
                okParagraphList.Add(rows1);
                AddTableRow(inputTable, rows1);
                lIndex = lIndex + 1;
            }
            return lIndex;
        }


        /// <summary>
        /// Converts diff's one-based, inclusive ranges to zero-based indexes into the split arrays.
        /// "12,14c12,13" becomes Cur 11..13 and Sav 11..12; a header "0" becomes -1, which the
        /// context helpers treat as no line.
        /// </summary>
        private void addAstDiffLine(List<StDiffLine> astDiffLine, int leftStartNo, int leftEndNo, string tag, int rightStartNo, int rightEndNo)
        {
            StDiffLine stDiffLine;
            stDiffLine = new StDiffLine();
            // Every index used during rendering relies on this shift by one.
            stDiffLine.CurStartLine = leftStartNo - 1;
            stDiffLine.CurEndLine = leftEndNo - 1;
            stDiffLine.DiffTag = tag;
            stDiffLine.SavStartLine = rightStartNo - 1;
            stDiffLine.SavEndLine = rightEndNo - 1;

            astDiffLine.Add(stDiffLine);
        }

        /// <summary>
        /// Compares info[index] with regex and returns index when they are equal and index is below
        /// length; otherwise returns 0, so a hit at 0 and no hit look the same.
        /// </summary>
        private int getSameLine(int index, int length, string regex, string[] info)
        {
            for (var i = index; i < length; i++)
            {
                if (regex.Equals(info[index]) || regex == info[index])
                {
                    return index;
                }
            }
            return 0;
        }

        /// <summary>
        /// 为表格添加一行数据
        /// </summary>
        /// <param name="table">表格Table对象</param>
        /// <param name="rowData"></param>
        public static TableRow AddTableRow(Table table, Paragraph[] rowData)
        {
            // Builds one row per paragraph pair; cells alternate between the left style and the
            // bordered right style.
            var row = new TableRow();

            // Each call adds a new row group, but the row always goes into group 0, so rows appear
            // in call order.
            table.RowGroups.Add(new TableRowGroup());
            table.RowGroups[0].Rows.Add(row);

            // Reset on every call; the value of the last call is what the table uses.
            table.CellSpacing = 6;

            // n toggles per cell: the first gets only right padding, and the second a one-pixel
            // left border that forms the column divider.
            int n = 1;

            foreach (var p in rowData)
            {

                var cell = new TableCell(p);
                // Left cell: padding on the right keeps its text away from the divider.
                if (n == 1)
                {
                    cell.Padding = new Thickness(0, 0, 20, 0);
                    n = -1;
                }
                else
                {
                    // SpliterBrush is resolved lazily, so the first row built triggers the
                    // resource lookup.
                    cell.BorderBrush = SpliterBrush;
                    cell.BorderThickness = new Thickness(1, 0, 0, 0);
                    cell.Padding = new Thickness(20, 0, 20, 0);
                    n = 1;
                }
                row.Cells.Add(cell);
            }
            return row;
        }

        /// <summary>
        /// Shared by all instances; UpdateSpliter refreshes it on skin change.
        /// </summary>
        private static Brush _spliterBrush;

        /// <summary>
        /// Resolves the divider brush on first use when it is still null.
        /// </summary>
        private static Brush SpliterBrush
        {
            get
            {
                // After a failed lookup that logged an exception, this stays null and is retried
                // on the next read.
                if (_spliterBrush == null)
                {
                    UpdateSpliter();
                }
                return _spliterBrush;
            }
        }

        /// <summary>
        /// Looks up the application resource for the divider and falls back to black when it is
        /// missing or is not a Brush.
        /// </summary>
        private static void UpdateSpliter()
        {
            try
            {
                // TryFindResource returns null instead of throwing for a missing key, so the
                // fallback below handles that case.
                _spliterBrush = System.Windows.Application.Current.TryFindResource("PdCfgCompareSpliterBrush") as Brush;
                if (_spliterBrush == null)
                {
                    // Ensures AddTableRow always gets a non-null border brush after a lookup that
                    // did not throw.
                    _spliterBrush = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Swaps the viewer between the two documents built by InitParam; it relies on
        /// IsCheckedDiff already holding the new check state when the command runs.
        /// </summary>
        public RelayCommand IsCheckedCommand
        {
            get
            {
                return _isCheckedCommand ?? (_isCheckedCommand = new RelayCommand(() =>
                {
                    // Checked shows the changed blocks with headers and context; unchecked shows
                    // the numbered full listing.
                    if (IsCheckedDiff)
                    {
                        ScriptContent.Document = flowDocument;
                    }
                    else
                    {
                        ScriptContent.Document = saveFlowDocument;
                    }
                }));
            }
        }

        /// <summary>
        /// Minimizes the application's main window, not the dialog held in Win.
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    // Application.Current.MainWindow is the first window the application opened
                    // unless it was reassigned.
                    System.Windows.Application.Current.MainWindow.WindowState = WindowState.Minimized;
                }));
            }
        }

        /// <summary>
        /// Closes the dialog by setting DialogResult, which only works for a window shown with
        /// ShowDialog.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    // Guarded because Win is set only by InitParam.
                    if (Win != null)
                        Win.DialogResult = false;
                }));
            }
        }


    }
}
