/*
 * Drives a side-by-side comparison of two text files for a WPF view. Two browse commands fill the
 * left and right paths. The compare command checks the paths, reads both files, runs an external
 * diff.exe with -b, and parses its hunk headers into zero-based StDiffLine records, filtered by
 * whether the lines hold anything besides blank or '#' lines. Kept hunks are rendered twice: as a
 * table of changed blocks with context (flowDocument) and as a numbered full-file table
 * (saveFlowDocument), between which IsCheckedCommand later switches. Highlight brushes are
 * re-chosen from the skin name on every compare, the divider brush is static and refreshed on
 * skin-switch messages, and construction composes MEF imports and starts a thread that records
 * tool usage.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.Compare.Models;
using Evlelia.CommonTools.Compare.Util;
using Helper = Evlelia.CommonTools.Compare.Util.Helper;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.CommonTools.Compare.ViewModels
{
    /// <summary>
    /// Holds per-compare state in fields that CompareCommand rebuilds on every run. The view binds
    /// to the public properties, and each setter goes through ViewModelBase.Set, which raises
    /// PropertyChanged only when the value actually changes.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {

        /// <summary>
        /// Full-file view: the numbered side-by-side table from the second rendering pass, or the
        /// numbered copy of both files when diff reports nothing. ScriptContent shows it right
        /// after a compare and whenever IsCheckedDiff is false.
        /// </summary>
        private FlowDocument saveFlowDocument;
        /// <summary>
        /// Receives every paragraph pair appended to either table during a compare; CompareCommand
        /// replaces it with a new list at the start of each run.
        /// </summary>
        private List<Paragraph[]> okParagraphList = new List<Paragraph[]>();
        /// <summary>
        /// Changed-blocks view built by the first rendering pass and shown when IsCheckedDiff is
        /// true. When diff reports no differences it holds only an empty table.
        /// </summary>
        private FlowDocument flowDocument;
        private List<Paragraph[]> errorParagraphList = new List<Paragraph[]>();
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        /// <summary>
        /// Background for highlighted changed lines. ChangeColor sets it, so it is null until the
        /// first compare has picked a skin.
        /// </summary>
        private SolidColorBrush diffLine;
        /// <summary>
        /// Background for the "Line N" header rows that open each changed block in the
        /// changed-blocks view.
        /// </summary>
        private SolidColorBrush lineSize;
        private string _leftFilePath = string.Empty;
        private string _rightFilePath = string.Empty;
        /// <summary>
        /// The view model owns the viewer control itself and replaces its Document, instead of
        /// exposing the two documents for binding.
        /// </summary>
        private System.Windows.Controls.FlowDocumentScrollViewer _scriptContent = new System.Windows.Controls.FlowDocumentScrollViewer();
        private bool _isBrowserLeftFileEnabled = true;
        private bool _isBrowserRightFileEnabled = true;
        private bool _isCompareEnabled = true;
        private bool _isCheckedEnabled = true;
        private bool _isCheckedDiff = false;
        /// <summary>
        /// Collapsed after a successful compare and Visible after a failed one; the skin-switch
        /// handler does not touch it.
        /// </summary>
        private Visibility _isSpliterVisibled = Visibility.Collapsed;
        private int _sameLine = 0;
        private int _differentLine = 0;

        /// <summary>
        /// Filled by ComposeParts in the constructor. MEF can set these even though three of them
        /// are private, and all four stay null until composition has run, so nothing may use them
        /// earlier.
        /// </summary>
        [Import(typeof(INotifyService))]
        public INotifyService _notifyService { get; set; }
        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }
        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }
        [Import(typeof(IRegistryService))]
        private IRegistryService _registryService { get; set; }

        /// <summary>
        /// Composition runs first so that the services exist before the skin listener or the usage
        /// thread can touch them.
        /// </summary>
        public MainViewModel()
        {
            // Only two named assemblies from the application base directory are scanned, so every
            // import must be exported from one of them. ComposeParts throws if a required import
            // cannot be satisfied, and the view model is then never created.
            var catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
            var container = new CompositionContainer(catalog);
            container.ComposeParts(this);

            Helper.SetResources();

            // A skin switch refreshes only the static divider brush. The highlight brushes wait
            // until the next compare calls ChangeColor, and table cells already built keep the
            // brush object they were given.
            Messenger.Default.Register<SwitchSkinMessage>(this, false, m =>
            {
                UpdateSpliter();
            });

            // Usage recording runs on its own thread so the registry reads and the recording call
            // do not delay window creation. The thread is not marked as background, so the process
            // does not end until it finishes.
            System.Threading.Thread threadObj = new System.Threading.Thread(new System.Threading.ThreadStart(UserDataRecordThread));
            threadObj.Start();
        }
        /// <summary>
        /// Path of the left-hand file. It is passed to diff as the first argument, so its lines
        /// fill the left column and are the ones reported as deleted.
        /// </summary>
        public string LeftFilePath
        {
            get { return _leftFilePath; }
            set
            {
                Set("LeftFilePath", ref _leftFilePath, value);
            }
        }
        /// <summary>
        /// Path of the right-hand file; diff gets it as the second argument, so added lines come
        /// from it and appear in the right column.
        /// </summary>
        public string RightFilePath
        {
            get { return _rightFilePath; }
            set
            {
                Set("RightFilePath", ref _rightFilePath, value);
            }
        }
        public System.Windows.Controls.FlowDocumentScrollViewer ScriptContent
        {
            get
            {
                return _scriptContent;
            }
            set
            {
                Set(() => ScriptContent, ref _scriptContent, value);
            }
        }
        /// <summary>
        /// Selects which document IsCheckedCommand shows: true for changed blocks only, false for
        /// the full files. CompareCommand resets it to false so the check box matches the full view
        /// it displays.
        /// </summary>
        public bool IsCheckedDiff
        {
            get { return _isCheckedDiff; }
            set
            {
                Set("IsCheckedDiff", ref _isCheckedDiff, value);
            }
        }
        public Visibility IsSpliterVisibled
        {
            get
            {
                return _isSpliterVisibled;
            }
            set
            {
                Set("IsSpliterVisibled", ref _isSpliterVisibled, value);
            }
        }
        /// <summary>
        /// Counts shown by the view. CompareCommand copies its local totals into SameLine and
        /// DifferentLine at the end of each compare.
        /// </summary>
        public int SameLine
        {
            get { return _sameLine; }
            set
            {
                Set(() => SameLine, ref _sameLine, value);
            }
        }
        public int DifferentLine
        {
            get { return _differentLine; }
            set
            {
                Set(() => DifferentLine, ref _differentLine, value);
            }
        }
        public bool IsBrowserLeftFileEnabled
        {
            get { return _isBrowserLeftFileEnabled; }
            set
            {
                Set("IsBrowserLeftFileEnabled", ref _isBrowserLeftFileEnabled, value);
            }
        }
        public bool IsBrowserRightFileEnabled
        {
            get { return _isBrowserRightFileEnabled; }
            set
            {
                Set("IsBrowserRightFileEnabled", ref _isBrowserRightFileEnabled, value);
            }
        }
        public bool IsCompareEnabled
        {
            get { return _isCompareEnabled; }
            set
            {
                Set("IsCompareEnabled", ref _isCompareEnabled, value);
            }
        }
        public bool IsCheckedEnabled
        {
            get { return _isCheckedEnabled; }
            set
            {
                Set("IsCheckedEnabled", ref _isCheckedEnabled, value);
            }
        }

        /// <summary>
        /// Returns the account type from the registry, normalised to "0", "1" or "2". Any other
        /// value, a null value, or an exception from the registry service yields "0".
        /// </summary>
        private string GetAccountType()
        {
            string accountType = "0";

            try
            {
                accountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (accountType != "0" && accountType != "1" && accountType != "2")
                {
                    accountType = "0";
                }

            }
            catch (Exception)
            {

            }
            return accountType;
        }
        /// <summary>
        /// Returns the account name stored in the registry, or an empty string when the read
        /// throws; whatever the service returns, null included, is passed through unchanged.
        /// </summary>
        private string GetAccountName()
        {
            string accountName = "";

            try
            {
                accountName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);

            }
            catch (Exception)
            {

            }
            return accountName;
        }

        /// <summary>
        /// Runs on the thread started by the constructor, after composition, so the record and
        /// registry services are already set. The tool ID is looked up by a fixed name string, and
        /// Helper.GetBiaoGanVersion supplies the last field.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("配置文件对比工具"), "null", Helper.GetBiaoGanVersion());
        }

        /// <summary>
        /// Picks the two highlight brushes from the skin name returned by Helper.LoadConfigFile.
        /// Unknown names fall to the default pair of named brushes. If reading the skin throws, the
        /// error is logged and both brushes keep what they held before, which is null on the very
        /// first compare.
        /// </summary>
        private void ChangeColor()
        {
            try
            {
                switch (Helper.LoadConfigFile())
                {
                    case "Metal":
                        this.diffLine = new SolidColorBrush(System.Windows.Media.Color.FromArgb(70, 237, 28, 36));
                        this.lineSize = new SolidColorBrush(System.Windows.Media.Color.FromArgb(70, 0, 0, 0));
                        break;
                    case "StarrySkin":
                        this.diffLine = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 247, 0, 6));
                        this.lineSize = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(60, 8, 52, 83));
                        break;
                    case "LanXiang":
                        this.diffLine = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(163, 102, 221, 15));
                        this.lineSize = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(123, 249, 91, 173));
                        break;
                    case "Watch":
                        this.diffLine = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 227, 251, 17));
                        this.lineSize = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 227, 251, 222));
                        break;
                    case "Digital":
                        this.diffLine = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 247, 0, 61));
                        this.lineSize = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(123, 133, 141, 57));
                        break;
                    case "Purple":
                        this.diffLine = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 227, 251, 17));
                        this.lineSize = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 227, 251, 222));
                        break;
                    default:
                        this.diffLine = System.Windows.Media.Brushes.ForestGreen;
                        this.lineSize = System.Windows.Media.Brushes.LawnGreen;
                        break;
                }
            }
            catch (Exception e)
            {
                Lgr.Error("判断皮肤失败：" + e.ToString());
            }

        }

        #region 富文本
        /// <summary>
        /// Appends one row to the table with one cell per paragraph, alternating two styles. Odd
        /// positions get only right padding. Even positions get a left border in the divider brush
        /// plus padding on both sides, which draws the vertical line between the two files. Callers
        /// always pass two paragraphs, so each row is a left cell, the divider, then a right cell.
        /// </summary>
        public static TableRow AddTableRow(Table table, Paragraph[] rowData)
        {
            TableRow newValue = new TableRow();
            // Each call adds another TableRowGroup, but the row always goes into RowGroups[0].
            // Every row of a table therefore ends up in its first group, in call order.
            table.RowGroups.Add(new TableRowGroup());
            table.RowGroups[0].Rows.Add(newValue);
            table.CellSpacing = 6;
            // flag tracks the position within rowData: 1 means the next cell takes the left style,
            // -1 means it takes the divider style.
            int flag = 1;
            foreach (Paragraph data in rowData)
            {
                TableCell cell = new TableCell(data);
                if (flag == 1) {
                    cell.Padding = new Thickness(0, 0, 20, 0);
                    flag = -1;
                } else {
                    cell.BorderBrush = SpliterBrush;
                    cell.BorderThickness=new Thickness(1,0,0,0);
                    cell.Padding = new Thickness(20, 0, 20, 0);
                    flag = 1;
                }

                newValue.Cells.Add(cell);
            }
            return newValue;
        }
        #region 自定义PdCfgSpliterBrush画刷
        /// <summary>
        /// Shared by every instance. It is resolved lazily on first use and replaced whenever
        /// UpdateSpliter runs.
        /// </summary>
        private static Brush _spliterBrush;
        private static Brush SpliterBrush {
            get {
                if (_spliterBrush == null) {
                    UpdateSpliter();
                }

                return _spliterBrush;
            }
        }
        /// <summary>
        /// Looks up the application resource PdCfgCompareSpliterBrush and falls back to black if
        /// the resource is absent or is not a Brush. If the lookup throws, for example when there
        /// is no current Application, the error is only logged and the previous brush, possibly
        /// null, stays in place.
        /// </summary>
        private static void UpdateSpliter() {
            try {
                _spliterBrush = Application.Current.TryFindResource("PdCfgCompareSpliterBrush") as Brush;

                if (_spliterBrush == null) {
                    _spliterBrush = System.Windows.Media.Brushes.Black;
                }
            } catch (Exception ex) {
                Lgr.Error(ex);
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Converts a one-based diff hunk into a zero-based StDiffLine and appends it. Example:
        /// header 3,5c4,7 becomes CurStartLine 2, CurEndLine 4, SavStartLine 3, SavEndLine 6. A
        /// hunk such as 0a1 gives CurStartLine -1, which the context helpers treat as having no
        /// line above.
        /// </summary>
        private void addAstDiffLine(List<StDiffLine> astDiffLine, int leftStartNo, int leftEndNo, string tag, int rightStartNo, int rightEndNo)
        {
            StDiffLine stDiffLine = new StDiffLine();
            stDiffLine.CurStartLine = leftStartNo - 1;
            stDiffLine.CurEndLine = leftEndNo - 1;
            stDiffLine.DiffTag = tag;
            stDiffLine.SavStartLine = rightStartNo - 1;
            stDiffLine.SavEndLine = rightEndNo - 1;
            astDiffLine.Add(stDiffLine);
        }

        /// <summary>
        /// Adds one context row holding the line just after the hunk on each side, or an empty cell
        /// on a side whose hunk ends at the last array element. For an 'a' hunk CurEndLine is the
        /// anchor line, so the left context is the line after the anchor. lIndex comes back one
        /// higher only when a row was added.
        /// </summary>
        private int InsertBelowPara(StDiffLine arrDiffLineIndex, string[] beforeCompareStrings, string[] afterCompareStrings, int lIndex, Table inputTable)
        {
            string beforeLine = string.Empty;
            string afterLine = string.Empty;
            if (arrDiffLineIndex.CurEndLine == beforeCompareStrings.Count() - 1)//最后一行
            {
                beforeLine = string.Empty;
            }
            else
            {
                beforeLine = beforeCompareStrings[arrDiffLineIndex.CurEndLine + 1];
            }

            if (arrDiffLineIndex.SavEndLine == afterCompareStrings.Count() - 1)//最后一行
            {
                afterLine = string.Empty;
            }
            else
            {
                afterLine = afterCompareStrings[arrDiffLineIndex.SavEndLine + 1];
            }
            // Empty on both sides means nothing to show. This also suppresses a row whose
            // neighbours are both genuinely blank lines.
            if (beforeLine != string.Empty || afterLine != string.Empty)
            {
                Paragraph beforeParagraph = new Paragraph(new Run(beforeLine));
                Paragraph afterParagraph = new Paragraph(new Run(afterLine));
                beforeParagraph.FontSize = 14;
                afterParagraph.FontSize = 14;
                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] _para = new Paragraph[2];
                _para[0] = beforeParagraph;
                _para[1] = afterParagraph;
                okParagraphList.Add(_para);
                AddTableRow(inputTable, _para);
                lIndex++;
            }
            return lIndex;
        }

        private int InsertAbovePara(StDiffLine stDiffLine, string[] beforeCompareStrings, string[] afterCompareStrings, int lIndex, Table inputTable)
        {
            string beforeLine = string.Empty;
            string afterLine = string.Empty;
            if (stDiffLine.CurStartLine >= 0)
            {
                if (stDiffLine.CurStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        beforeLine = string.Empty;
                    }
                }
                else
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine - 1];
                    }
                }
            }
            else
            {
                beforeLine = string.Empty;
            }
            if (stDiffLine.SavStartLine >= 0)
            {
                if (stDiffLine.SavStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        afterLine = string.Empty;
                    }
                }
                else
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine - 1];
                    }
                }
            }
            else
            {
                afterLine = string.Empty;
            }
            // The row is added only when at least one side has text, so a hunk such as 0a1 (no
            // line above on either side) gets no context row.
            if (beforeLine != string.Empty || afterLine != string.Empty)
            {
                Paragraph beforeParagraph = new Paragraph(new Run(beforeLine));
                Paragraph afterParagraph = new Paragraph(new Run(afterLine));
                beforeParagraph.FontSize = 14;
                afterParagraph.FontSize = 14;
                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                Paragraph[] _para = new Paragraph[2];
                _para[0] = beforeParagraph;
                _para[1] = afterParagraph;
                okParagraphList.Add(_para);
                AddTableRow(inputTable, _para);
                lIndex++;
            }
            return lIndex;
        }
        /// <summary>
        /// Uses the same context selection as InsertAbovePara, but writes to the full-file table.
        /// The row is prefixed with the shared counter on both sides and is skipped when the left
        /// line equals preInfo. Returns the counter, one higher only when a row is added.
        /// </summary>
        private int InsertSuccessAbovePara(StDiffLine stDiffLine, string[] beforeCompareStrings, string[] afterCompareStrings, int lIndex, Table outputTable, int successLine, string preInfo)
        {
            string beforeLine = string.Empty;
            string afterLine = string.Empty;
            if (stDiffLine.CurStartLine >= 0)
            {
                if (stDiffLine.CurStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        beforeLine = string.Empty;
                    }
                }
                else
                {
                    if (stDiffLine.DiffTag == "a")
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine];
                    }
                    else
                    {
                        beforeLine = beforeCompareStrings[stDiffLine.CurStartLine - 1];
                    }
                }
            }
            else
            {
                beforeLine = string.Empty;
            }
            if (stDiffLine.SavStartLine >= 0)
            {
                if (stDiffLine.SavStartLine == 0)
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        afterLine = string.Empty;
                    }
                }
                else
                {
                    if (stDiffLine.DiffTag == "d")
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine];
                    }
                    else
                    {
                        afterLine = afterCompareStrings[stDiffLine.SavStartLine - 1];
                    }
                }
            }
            else
            {
                afterLine = string.Empty;
            }
            if (beforeLine != string.Empty || afterLine != string.Empty)
            {
                if (preInfo == beforeLine)
                {
                    return successLine;
                }
                else
                {
                    successLine++;
                    Paragraph beforeParagraph = new Paragraph(new Run(successLine + ". " + beforeLine));
                    Paragraph afterParagraph = new Paragraph(new Run(successLine + ". " + afterLine));
                    beforeParagraph.FontSize = 14;
                    afterParagraph.FontSize = 14;
                    beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                    afterParagraph.FontFamily = new FontFamily("Times New Roman");

                    Paragraph[] _para = new Paragraph[2];
                    _para[0] = beforeParagraph;
                    _para[1] = afterParagraph;
                    
                    okParagraphList.Add(_para);
                    AddTableRow(outputTable, _para);
                }
            }
            return successLine;
        }
        /// <summary>
        /// 判断路径是否为空
        /// </summary>
        public bool HasLoadNull(string left_Path, string right_Path)
        {
            // Returns true when either path is null or empty, and shows one notice naming every
            // empty side; the last character, the separator after the final side name, is removed
            // before the closing text is added. Any exception is logged and rethrown as a new
            // Exception carrying the original's text.
            bool result = false;
            try
            {
                string tishi = "";
                if (left_Path == null || left_Path == "")
                {
                    result = true;
                    tishi = tishi + "左目录，";
                }
                if (right_Path == null || right_Path == "")
                {
                    result = true;
                    tishi = tishi + "右目录，";
                }
                if (tishi != "")
                {
                    string messageString = tishi.Substring(0, tishi.Length - 1) + "不能为空！";
                    _notifyService.ShowInfo(messageString, "通知", null);

                }
            }
            catch (Exception e)
            {
                Lgr.Error("HasLoadNull判断路劲是否为空失败：" + e.ToString());
                throw new Exception(e.ToString());
            }
            return result;

        }
        /// <summary>
        /// 判断路径是否存在
        /// </summary>
        public bool FileIsExist(string left_Path, string right_Path)
        {
            // Checks the left path first and returns false at the first missing file, so only one
            // notice appears even when both are missing. File.Exists also returns false for a
            // directory or for a path it cannot access.
            string message = string.Empty;
            try
            {
                if (!System.IO.File.Exists(left_Path))
                {
                    message = System.IO.Path.GetFileName(left_Path);
                    _notifyService.ShowInfo("左目录" + message + "不存在！", "通知", null);
                    return false;
                }
                if (!System.IO.File.Exists(right_Path))
                {
                    message = System.IO.Path.GetFileName(right_Path);
                    _notifyService.ShowInfo("右目录" + message + "不存在！", "通知", null);
                    return false;
                }
                return true;

            }
            catch (Exception e)
            {

                throw e;
            }
        }
        private RelayCommand _browserLeftFileCommand;
        public RelayCommand BrowserLeftFileCommand
        {
            get
            {
                // The command is created on first access and cached, so the view always receives
                // the same instance. Cancelling the dialog leaves the current path unchanged.
                return _browserLeftFileCommand
                    ?? (_browserLeftFileCommand = new RelayCommand(
                    () =>
                    {
                        System.Windows.Forms.OpenFileDialog m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();

                        if (m_OpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string strFilePath = m_OpenFileDialog.FileName;
                            LeftFilePath = strFilePath;
                        }
                    }));
            }
        }
        private RelayCommand _browserRightFileCommand;
        public RelayCommand BrowserRightFileCommand
        {
            get
            {
                // Same as the left browse command, but the chosen file goes into RightFilePath.
                return _browserRightFileCommand
                    ?? (_browserRightFileCommand = new RelayCommand(
                    () =>
                    {
                        System.Windows.Forms.OpenFileDialog m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();

                        if (m_OpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string strFilePath = m_OpenFileDialog.FileName;
                            RightFilePath = strFilePath;
                        }
                    }));
            }
        }
        private RelayCommand _compareCommand;
        public RelayCommand CompareCommand
        {
            get
            {
                return _compareCommand
                    ?? (_compareCommand = new RelayCommand(
                    () =>
                    {
                        // Brushes are chosen before validation, so even a compare rejected for an
                        // empty path picks up the current skin's colours.
                        ChangeColor();
                        Process p = null;
                        try
                        {
                            // Both checks show their own notice, so the command just returns on
                            // failure and the previously displayed comparison stays as it was.
                            if (HasLoadNull(LeftFilePath, RightFilePath))
                            {
                                return;
                            }
                            if (!FileIsExist(LeftFilePath, RightFilePath))
                            {
                                return;
                            }
                            // Resets the check box to the full-file view that this compare shows
                            // at the end.
                            IsCheckedDiff = false;
                            List<StDiffLine> astDiffLine = new List<StDiffLine>();
                            StreamReader sr = null;
                            // Both documents and the row list are replaced at the start of every
                            // compare. If a later step throws, ScriptContent keeps showing the
                            // previous document, while IsCheckedCommand would switch to the new,
                            // partly filled ones.
                            saveFlowDocument = new FlowDocument();

                            flowDocument = new FlowDocument();
                            errorParagraphList = new List<Paragraph[]>();
                            okParagraphList = new List<Paragraph[]>();

                            // Local totals that are copied into SameLine and DifferentLine at the
                            // end of either branch.
                            int lSameLine = 0;
                            int lDiffLine = 0;

                            string sRead = "";
                            errorParagraphList = new List<Paragraph[]>();
                            FileStream fs = null;
                            string inputFile = LeftFilePath;

                            // Each file is read whole using Encoding.Default, the system's ANSI
                            // code page on this framework, so a file saved in another encoding may
                            // show altered characters.
                            if (File.Exists(this.LeftFilePath))
                            {
                                fs = new FileStream(this.LeftFilePath, FileMode.Open, FileAccess.Read);
                                using (StreamReader reader1 = new StreamReader(fs, Encoding.Default))
                                {
                                    sRead = reader1.ReadToEnd();//当前经办人的文本
                                    reader1.Close();
                                }
                            }
                            // Removing every carriage return and splitting on line feed gives one
                            // array element per line. A file ending in a newline yields a trailing
                            // empty element, and an empty file yields a single empty element. The
                            // arrays are zero-based, while diff numbers lines from 1.
                            sRead = sRead.Replace("\r", "");
                            string[] beforeCompareStrings = sRead.Split('\n');

                            string pmout = this.RightFilePath;
                            if (File.Exists(this.RightFilePath))
                            {
                                fs = new FileStream(this.RightFilePath, FileMode.Open, FileAccess.Read);
                                using (StreamReader reader2 = new StreamReader(fs, Encoding.Default))
                                {
                                    sRead = reader2.ReadToEnd();//保存的文本
                                    reader2.Close();
                                }
                            }
                            sRead = sRead.Replace("\r", "");
                            string[] afterCompareStrings = sRead.Split('\n');

                            fs.Close();
                            Table inputTable = new Table();
                            Table outputTable = new Table();
                            Paragraph[] _para = new Paragraph[2];
                            // diff.exe is started directly, without the shell, so Windows must
                            // find it through its normal executable search (application folder,
                            // current folder, system folders, PATH). If it is not found, Start
                            // throws and the catch at the end reports a failed compare.
                            p = new Process();
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.RedirectStandardInput = true;

                            p.StartInfo.FileName = "diff.exe";
                            p.StartInfo.CreateNoWindow = true;
                            // Doubled forward slashes become one backslash, and each path is then
                            // wrapped in quotes so a path with spaces stays one argument.
                            inputFile = inputFile.Replace("//", "\\");
                            pmout = pmout.Replace("//", "\\");
                            // -b makes diff ignore changes in the amount of white space, so lines
                            // that differ only in spacing are never reported. The left file is the
                            // first argument, so deletions refer to its lines.
                            p.StartInfo.Arguments = "-b " + "\"" + inputFile + "\" \"" + pmout + "\"";

                            p.Start();
                            // Only standard output is read. Its first line decides whether any
                            // differences were reported at all.
                            sr = p.StandardOutput;
                            string s = sr.ReadLine();

                            // Matches a normal-format hunk header. Group 1 is the left start,
                            // group 3 the optional left end, group 4 the change letter (a, c or
                            // d), group 5 the right start and group 7 the optional right end.
                            // Example: 3,5c4,7 gives 3, 5, c, 4, 7; 2a3 gives 2, empty, a, 3,
                            // empty.
                            Regex re = new Regex(@"([0-9]+)(,([0-9]+))?([a-z])([0-9]+)(,([0-9]+))?");

                            // An empty first output line is taken to mean identical files. Every
                            // left line is numbered and paired with the right line of the same
                            // index, the numbered table goes into saveFlowDocument, and
                            // flowDocument gets an empty table.
                            if (s == null || s.Equals(""))
                            {
                                // Rows are numbered from 1 by array index, and both sides use that
                                // same index, so the two arrays are paired line for line.
                                for (int i = 0; i < beforeCompareStrings.Count(); i++)
                                {
                                    Paragraph beforeParagraph = new Paragraph(new Run((i + 1).ToString() + ". " + beforeCompareStrings[i]));
                                    Paragraph afterParagraph = new Paragraph(new Run((i + 1).ToString() + ". " + afterCompareStrings[i]));
                                    beforeParagraph.FontSize = 14;
                                    afterParagraph.FontSize = 14;
                                    beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                    afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                    _para = new Paragraph[2];
                                    _para[0] = beforeParagraph;
                                    _para[1] = afterParagraph;
                                    AddTableRow(inputTable, _para);
                                    lSameLine = beforeCompareStrings.Count();
                                    lDiffLine = 0;

                                }
                                IsSpliterVisibled = Visibility.Collapsed;
                                flowDocument.Blocks.Add(outputTable);
                                saveFlowDocument.Blocks.Add(inputTable);
                                this.ScriptContent.Document = saveFlowDocument;
                                this.SameLine=lSameLine;
                                this.DifferentLine=lDiffLine;

                            }
                            else
                            {
                                // Handles the current line s, then reads the next one, either at
                                // the bottom of the loop or in each skip branch. The loop ends
                                // once the output stream reports its end.
                                while (!sr.EndOfStream)
                                {
                                    if (s == null || s.Equals(""))
                                    {
                                        s = sr.ReadLine();
                                        continue;
                                    }
                                    // Changed-content lines starting with '<' or '>', the '---'
                                    // separator, and lines for which HasStrAsTailDir with a
                                    // backslash returns true are all skipped, leaving only hunk
                                    // headers.
                                    if (s.StartsWith(">") || s.StartsWith("<") || s.StartsWith("-") || s.HasStrAsTailDir("\\"))
                                    {
                                        s = sr.ReadLine();
                                        continue;
                                    }
                                    // Any remaining line that is not a hunk header is ignored.
                                    if (!re.IsMatch(s))
                                    {
                                        s = sr.ReadLine();
                                        continue;
                                    }
                                    // Each group is read by matching again. The optional end
                                    // groups are empty strings when the header names a single
                                    // line, and the end then stays 0.
                                    int leftStartNo = int.Parse(re.Match(s).Groups[1].ToString());
                                    int leftEndNo = 0;
                                    if (re.Match(s).Groups[3].ToString() != "")
                                    {
                                        leftEndNo = int.Parse(re.Match(s).Groups[3].ToString());
                                    }
                                    string tag = re.Match(s).Groups[4].ToString();

                                    int rightStartNo = int.Parse(re.Match(s).Groups[5].ToString());
                                    int rightEndNo = 0;
                                    if (re.Match(s).Groups[7].ToString() != "")
                                    {
                                        rightEndNo = int.Parse(re.Match(s).Groups[7].ToString());
                                    }

                                    // A missing end, kept as 0, means a one-line range, so the end
                                    // is set to the start. Example: 7d6 becomes left 7..7 and
                                    // right 6..6.
                                    if (leftEndNo.ToString() == "0")
                                    {
                                        leftEndNo = leftStartNo;
                                    }
                                    if (rightEndNo.ToString() == "0")
                                    {
                                        rightEndNo = rightStartNo;
                                    }
                                    // An addition is kept only if at least one added right line,
                                    // after trimming, is neither blank nor starts with '#'.
                                    // Otherwise the hunk is dropped and never shown in either
                                    // table.
                                    if (tag == "a")
                                    {
                                        bool bEmptyOrAnnotation = true;
                                        for (int rStartNo = rightStartNo; rStartNo <= rightEndNo; rStartNo++)
                                        {
                                            string aRow = afterCompareStrings[rStartNo - 1];//当前行

                                            if (aRow.Trim() != "" && (!aRow.Trim().StartsWith("#")))
                                            {
                                                bEmptyOrAnnotation = false;
                                            }


                                        }
                                        if (!bEmptyOrAnnotation)
                                        {
                                            addAstDiffLine(astDiffLine, leftStartNo, leftEndNo, "a", rightStartNo, rightEndNo);
                                        }
                                    }
                                    // A change is checked pair by pair over the longer side. Each
                                    // of its lines is paired with the line at the same offset on
                                    // the other side, or with an empty string once the shorter
                                    // side runs out.
                                    if (tag == "c")
                                    {
                                        bool bEmptyOrAnnotation = true;
                                        // Right side longer: a pair keeps the hunk when the right
                                        // line has text that is not a '#' line, or when the paired
                                        // left line is a non-empty '#' line.
                                        if (rightEndNo - rightStartNo > leftEndNo - leftStartNo)
                                        {

                                            for (int rStartNo = rightStartNo; rStartNo <= rightEndNo; rStartNo++)
                                            {
                                                string bRow;//保存行

                                                if (rStartNo - rightStartNo <= leftEndNo - leftStartNo)
                                                {
                                                    bRow = beforeCompareStrings[rStartNo - rightStartNo + leftStartNo - 1];
                                                }
                                                else
                                                {
                                                    bRow = "";//当前行
                                                }


                                                string aRow = afterCompareStrings[rStartNo - 1];

                                                if (((aRow.Trim() != "" && (!aRow.Trim().StartsWith("#")))) || ((bRow.Trim() != "" && bRow.Trim().StartsWith("#"))))
                                                {
                                                    bEmptyOrAnnotation = false;
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // Left side no shorter: a pair keeps the hunk when the
                                            // paired right line has text that is not a '#' line,
                                            // or when the left line is a non-empty '#' line.
                                            // Example: 4,5c4 checks left 4 against right 4, then
                                            // left 5 against an empty string.
                                            for (int lStartNo = leftStartNo; lStartNo <= leftEndNo; lStartNo++)
                                            {
                                                string bRow;//保存行
                                                if (lStartNo - leftStartNo <= rightEndNo - rightStartNo)
                                                {
                                                    bRow = afterCompareStrings[lStartNo - leftStartNo + rightStartNo - 1];
                                                }
                                                else
                                                {
                                                    bRow = "";//当前行
                                                }


                                                string aRow = beforeCompareStrings[lStartNo - 1];
                                                if (((bRow.Trim() != "" && (!bRow.Trim().StartsWith("#")))) || ((aRow.Trim() != "" && aRow.Trim().StartsWith("#"))))
                                                {
                                                    bEmptyOrAnnotation = false;
                                                }

                                            }
                                        }
                                        if (!bEmptyOrAnnotation)
                                        {
                                            addAstDiffLine(astDiffLine, leftStartNo, leftEndNo, "c", rightStartNo, rightEndNo);
                                        }
                                    }

                                    // A deletion is kept only if at least one removed left line is
                                    // neither blank nor a '#' line.
                                    if (tag == "d")
                                    {
                                        bool bEmptyOrAnnotation = true;
                                        for (int lStartNo = leftStartNo; lStartNo <= leftEndNo; lStartNo++)
                                        {
                                            string bRow = beforeCompareStrings[lStartNo - 1];//保存行

                                            if (bRow.Trim() != "" && (!bRow.Trim().StartsWith("#")))
                                            {
                                                bEmptyOrAnnotation = false;
                                            }


                                        }
                                        if (!bEmptyOrAnnotation)
                                        {
                                            addAstDiffLine(astDiffLine, leftStartNo, leftEndNo, "d", rightStartNo, rightEndNo);
                                        }
                                    }
                                    s = sr.ReadLine();
                                }

                                // Waiting happens only after standard output has been read to its
                                // end. Waiting first could stall if diff filled the output pipe
                                // buffer while nothing was reading it.
                                p.WaitForExit();
                                p.Close();
                                int lINdex = 1;

                                // First pass, building the changed-blocks table. Each kept hunk
                                // gets a "Line N" header row on both sides in the lineSize brush,
                                // then the context line above, the hunk's lines and the context
                                // line below. N is the one-based start from the header; for an 'a'
                                // hunk on the left and a 'd' hunk on the right, that is the anchor
                                // line rather than a changed one.
                                for (int k = 0; k < astDiffLine.Count; k++)
                                {
                                    string leftLineNo = "Line " + (astDiffLine[k].CurStartLine + 1);
                                    string rightLine = "Line " + (astDiffLine[k].SavStartLine + 1);
                                    Paragraph beforeParagraph = new Paragraph(new Run(leftLineNo));
                                    beforeParagraph.Background = this.lineSize;
                                    Paragraph afterParagraph = new Paragraph(new Run(rightLine));
                                    afterParagraph.Background = this.lineSize;
                                    _para = new Paragraph[2];
                                    beforeParagraph.FontSize = 14;
                                    afterParagraph.FontSize = 14;
                                    beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                    afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                    _para[0] = beforeParagraph;
                                    _para[1] = afterParagraph;
                                    okParagraphList.Add(_para);
                                    AddTableRow(inputTable, _para);//添加序号
                                    lINdex++;
                                    string inputStr = "";
                                    string outputStr = "";
                                    // Additions show each right line beside an empty left cell.
                                    if (astDiffLine[k].DiffTag == "a")
                                    {
                                        for (int index = astDiffLine[k].SavStartLine; index <= astDiffLine[k].SavEndLine; index++)//遍历文件
                                        {
                                            // The context row above is added just before the first
                                            // added line is emitted.
                                            if (astDiffLine[k].SavStartLine == index)
                                            {
                                                lINdex = InsertAbovePara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                            }
                                            outputStr = afterCompareStrings[index];
                                            beforeParagraph = new Paragraph(new Run(""));
                                            afterParagraph = new Paragraph(new Run(outputStr));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para = new Paragraph[2];
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            // Blank lines and '#' lines stay unhighlighted even
                                            // inside a kept hunk, so the highlight marks only
                                            // lines with content.
                                            if ((!afterCompareStrings[index].Trim().StartsWith("#")) && (afterCompareStrings[index].Trim() != string.Empty))
                                            {
                                                afterParagraph.Background = this.diffLine;//将行绿化
                                            }



                                            okParagraphList.Add(_para);
                                            AddTableRow(inputTable, _para);
                                            lINdex++;
                                            if (index == astDiffLine[k].SavEndLine)
                                            {
                                                lINdex = InsertBelowPara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                            }

                                        }
                                    }
                                    // Deletions mirror additions: each removed left line sits
                                    // beside an empty right cell and is highlighted under the same
                                    // rule.
                                    if (astDiffLine[k].DiffTag == "d")
                                    {
                                        for (int index = astDiffLine[k].CurStartLine; index <= astDiffLine[k].CurEndLine; index++)//遍历文件
                                        {
                                            if (index == astDiffLine[k].CurStartLine)
                                            {
                                                lINdex = InsertAbovePara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                            }
                                            inputStr = beforeCompareStrings[index];
                                            beforeParagraph = new Paragraph(new Run(inputStr));
                                            afterParagraph = new Paragraph(new Run(""));
                                            _para = new Paragraph[2];
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            if ((!beforeCompareStrings[index].Trim().StartsWith("#")) && (beforeCompareStrings[index].Trim() != string.Empty))
                                            {
                                                beforeParagraph.Background = this.diffLine;//将行标红
                                            }

                                            okParagraphList.Add(_para);
                                            AddTableRow(inputTable, _para);
                                            lINdex++;
                                            if (index == astDiffLine[k].CurEndLine)
                                            {
                                                lINdex = InsertBelowPara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                            }
                                        }
                                    }
                                    // Changes walk the longer side and pair each line with the
                                    // line at the same offset on the other side, leaving the
                                    // shorter side's cell empty once it runs out. When both sides
                                    // have the same length, the second branch is taken.
                                    if (astDiffLine[k].DiffTag == "c")
                                    {
                                        if ((astDiffLine[k].CurEndLine - astDiffLine[k].CurStartLine) > (astDiffLine[k].SavEndLine - astDiffLine[k].SavStartLine))
                                        {
                                            for (int index = astDiffLine[k].CurStartLine; index <= astDiffLine[k].CurEndLine; index++)//遍历文件
                                            {
                                                if (index == astDiffLine[k].CurStartLine)
                                                {
                                                    lINdex = InsertAbovePara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                                }
                                                inputStr = beforeCompareStrings[index];
                                                if ((index - astDiffLine[k].CurStartLine) <= (astDiffLine[k].SavEndLine - astDiffLine[k].SavStartLine))
                                                {
                                                    outputStr = afterCompareStrings[astDiffLine[k].SavStartLine + index - astDiffLine[k].CurStartLine];
                                                }
                                                else
                                                {
                                                    outputStr = "";
                                                }
                                                beforeParagraph = new Paragraph(new Run(inputStr));
                                                afterParagraph = new Paragraph(new Run(outputStr));
                                                beforeParagraph.FontSize = 14;
                                                afterParagraph.FontSize = 14;
                                                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                                _para = new Paragraph[2];
                                                _para[0] = beforeParagraph;
                                                _para[1] = afterParagraph;
                                                if ((!beforeCompareStrings[index].Trim().StartsWith("#")) && (beforeCompareStrings[index].Trim() != string.Empty))
                                                {
                                                    beforeParagraph.Background = this.diffLine;//将行标记

                                                }
                                                // The right cell is highlighted only when a paired
                                                // right line exists and is neither blank nor a '#'
                                                // line.
                                                if ((((index - astDiffLine[k].CurStartLine) <= (astDiffLine[k].SavEndLine - astDiffLine[k].SavStartLine)) && (!afterCompareStrings[astDiffLine[k].SavStartLine + index - astDiffLine[k].CurStartLine].Trim().StartsWith("#")) && (afterCompareStrings[astDiffLine[k].SavStartLine + index - astDiffLine[k].CurStartLine].Trim() != string.Empty)))
                                                {
                                                    afterParagraph.Background = this.diffLine;//将行标记
                                                }




                                                okParagraphList.Add(_para);
                                                AddTableRow(inputTable, _para);
                                                lINdex++;
                                                if (index == astDiffLine[k].CurEndLine)
                                                {
                                                    lINdex = InsertBelowPara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Right side at least as long: iterate over the right
                                            // lines and pair each with the left line at the same
                                            // offset, or with an empty cell past the end of the
                                            // left block.
                                            for (int index = astDiffLine[k].SavStartLine; index <= astDiffLine[k].SavEndLine; index++)//遍历文件
                                            {
                                                if (index == astDiffLine[k].SavStartLine)
                                                {
                                                    lINdex = InsertAbovePara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                                }
                                                outputStr = afterCompareStrings[index];
                                                if ((index - astDiffLine[k].SavStartLine) <= (astDiffLine[k].CurEndLine - astDiffLine[k].CurStartLine))
                                                {
                                                    inputStr = beforeCompareStrings[astDiffLine[k].CurStartLine + index - astDiffLine[k].SavStartLine];
                                                }
                                                else
                                                {
                                                    inputStr = "";
                                                }
                                                beforeParagraph = new Paragraph(new Run(inputStr));
                                                afterParagraph = new Paragraph(new Run(outputStr));
                                                beforeParagraph.FontSize = 14;
                                                afterParagraph.FontSize = 14;
                                                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                                _para = new Paragraph[2];
                                                _para[0] = beforeParagraph;
                                                _para[1] = afterParagraph;
                                                if ((!afterCompareStrings[index].Trim().StartsWith("#")) && (afterCompareStrings[index].Trim() != string.Empty))
                                                {
                                                    afterParagraph.Background = this.diffLine;//将行标记
                                                }
                                                if ((((index - astDiffLine[k].SavStartLine) <= (astDiffLine[k].CurEndLine - astDiffLine[k].CurStartLine)) && (!beforeCompareStrings[astDiffLine[k].CurStartLine + index - astDiffLine[k].SavStartLine].Trim().StartsWith("#")) && (beforeCompareStrings[astDiffLine[k].CurStartLine + index - astDiffLine[k].SavStartLine].Trim() != string.Empty)))
                                                {
                                                    beforeParagraph.Background = this.diffLine;//将行标记
                                                }
                                                okParagraphList.Add(_para);
                                                AddTableRow(inputTable, _para);
                                                lINdex++;
                                                if (index == astDiffLine[k].SavEndLine)
                                                {
                                                    lINdex = InsertBelowPara(astDiffLine[k], beforeCompareStrings, afterCompareStrings, lINdex, inputTable);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Second pass, building the full-file table. beNo and afNo are
                                // zero-based cursors to the next unprinted line of each file, and
                                // sameLineNumber is the shared row number printed on both sides.
                                // preInfo holds the last unchanged left line printed, so that line
                                // is not repeated as context.
                                lINdex = 1;
                                int sameLineNumber = 0;
                                int beNo = 0;
                                int afNo = 0;
                                string preInfo = "";
                                for (int indexDiff = 0; indexDiff < astDiffLine.Count; indexDiff++)
                                {
                                    string inputStr = "";
                                    string outputStr = "";
                                    lINdex++;

                                    if (astDiffLine[indexDiff].DiffTag == "a")
                                    {
                                        // Prints the unchanged lines before the hunk, from beNo up
                                        // to CurStartLine, advancing both cursors together and
                                        // numbering each row. For an 'a' hunk CurStartLine is the
                                        // anchor, so the anchor line itself is left for the
                                        // context row.
                                        for (int index = beNo; index < astDiffLine[indexDiff].CurStartLine; index++)//遍历文档中间没有差异行
                                        {
                                            sameLineNumber++;
                                            Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + beforeCompareStrings[beNo++]));
                                            Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + afterCompareStrings[afNo++]));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            // preInfo records the left line just printed, and
                                            // InsertSuccessAbovePara compares its candidate
                                            // context line against it.
                                            preInfo = beforeCompareStrings[beNo - 1];
                                            _para = new Paragraph[2];
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            okParagraphList.Add(_para);
                                            AddTableRow(outputTable, _para);
                                        }
                                        if (astDiffLine[indexDiff].CurEndLine == 0)
                                        {
                                            beNo = astDiffLine[indexDiff].CurStartLine + 1;
                                        }
                                        else
                                        {
                                            beNo = astDiffLine[indexDiff].CurEndLine + 1;
                                        }
                                        if (astDiffLine[indexDiff].SavEndLine == 0)
                                        {
                                            afNo = astDiffLine[indexDiff].SavStartLine + 1;
                                        }
                                        else
                                        {
                                            afNo = astDiffLine[indexDiff].SavEndLine + 1;
                                        }

                                        // The added right lines follow, each numbered, beside an
                                        // empty numbered left cell. The context row is inserted
                                        // before the first of them.
                                        for (int index = astDiffLine[indexDiff].SavStartLine; index <= astDiffLine[indexDiff].SavEndLine; index++)//遍历文件
                                        {

                                            if (astDiffLine[indexDiff].SavStartLine == index)
                                            {
                                                sameLineNumber = InsertSuccessAbovePara(astDiffLine[indexDiff], beforeCompareStrings, afterCompareStrings, lINdex, outputTable, sameLineNumber, preInfo);
                                            }
                                            outputStr = afterCompareStrings[index];
                                            sameLineNumber++;
                                            lDiffLine++;
                                            Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". "));
                                            Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + outputStr));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para = new Paragraph[2];
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            if ((!afterCompareStrings[index].Trim().StartsWith("#")) && (afterCompareStrings[index].Trim() != string.Empty))
                                            {
                                                afterParagraph.Background = this.diffLine;//将行标记
                                            }

                                            lINdex++;
                                            okParagraphList.Add(_para);
                                            AddTableRow(outputTable, _para);
                                        }
                                    }
                                    // Deletions get the same unchanged-line printing and cursor
                                    // jump. Then come the context row and each removed left line
                                    // beside an empty numbered right cell.
                                    if (astDiffLine[indexDiff].DiffTag == "d")
                                    {
                                        for (int index = beNo; index < astDiffLine[indexDiff].CurStartLine; index++)//遍历文档中间没有差异行
                                        {
                                            sameLineNumber++;
                                            Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + beforeCompareStrings[beNo++]));
                                            Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + afterCompareStrings[afNo++]));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para = new Paragraph[2];
                                            preInfo = beforeCompareStrings[beNo - 1];
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            okParagraphList.Add(_para);
                                            AddTableRow(outputTable, _para);

                                        }
                                        if (astDiffLine[indexDiff].CurEndLine == 0)
                                        {
                                            beNo = astDiffLine[indexDiff].CurStartLine + 1;
                                        }
                                        else
                                        {
                                            beNo = astDiffLine[indexDiff].CurEndLine + 1;
                                        }
                                        if (astDiffLine[indexDiff].SavEndLine == 0)
                                        {
                                            afNo = astDiffLine[indexDiff].SavStartLine + 1;
                                        }
                                        else
                                        {
                                            afNo = astDiffLine[indexDiff].SavEndLine + 1;
                                        }

                                        for (int index = astDiffLine[indexDiff].CurStartLine; index <= astDiffLine[indexDiff].CurEndLine; index++)//遍历文件
                                        {
                                            if (index == astDiffLine[indexDiff].CurStartLine)
                                            {
                                                sameLineNumber = InsertSuccessAbovePara(astDiffLine[indexDiff], beforeCompareStrings, afterCompareStrings, lINdex, outputTable, sameLineNumber, preInfo);
                                            }
                                            sameLineNumber++;
                                            lDiffLine++;
                                            inputStr = beforeCompareStrings[index];
                                            Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + inputStr));
                                            Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". "));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para = new Paragraph[2];

                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            if ((!beforeCompareStrings[index].Trim().StartsWith("#")) && (beforeCompareStrings[index].Trim() != string.Empty))
                                            {
                                                beforeParagraph.Background = this.diffLine;//将行标记
                                            }
                                            okParagraphList.Add(_para);
                                            AddTableRow(outputTable, _para);
                                            lINdex++;
                                        }
                                    }
                                    // Changes get the same unchanged-line and cursor handling. The
                                    // lines are then paired by offset over the longer side, as in
                                    // the first pass, with each pair sharing one number.
                                    if (astDiffLine[indexDiff].DiffTag == "c")
                                    {
                                        for (int index = beNo; index < astDiffLine[indexDiff].CurStartLine; index++)//遍历文档中间没有差异行
                                        {
                                            sameLineNumber++;
                                            Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + beforeCompareStrings[beNo++]));
                                            Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + afterCompareStrings[afNo++]));
                                            beforeParagraph.FontSize = 14;
                                            afterParagraph.FontSize = 14;
                                            beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                            afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                            _para = new Paragraph[2];
                                            preInfo = beforeCompareStrings[beNo - 1];
                                            _para[0] = beforeParagraph;
                                            _para[1] = afterParagraph;
                                            okParagraphList.Add(_para);
                                            AddTableRow(outputTable, _para);
                                        }
                                        if (astDiffLine[indexDiff].CurEndLine == 0)
                                        {
                                            beNo = astDiffLine[indexDiff].CurStartLine + 1;
                                        }
                                        else
                                        {
                                            beNo = astDiffLine[indexDiff].CurEndLine + 1;
                                        }
                                        if (astDiffLine[indexDiff].SavEndLine == 0)
                                        {
                                            afNo = astDiffLine[indexDiff].SavStartLine + 1;
                                        }
                                        else
                                        {
                                            afNo = astDiffLine[indexDiff].SavEndLine + 1;
                                        }
                                        if ((astDiffLine[indexDiff].CurEndLine - astDiffLine[indexDiff].CurStartLine) > (astDiffLine[indexDiff].SavEndLine - astDiffLine[indexDiff].SavStartLine))
                                        {
                                            for (int index = astDiffLine[indexDiff].CurStartLine; index <= astDiffLine[indexDiff].CurEndLine; index++)//遍历文件
                                            {
                                                if (index == astDiffLine[indexDiff].CurStartLine)
                                                {
                                                    sameLineNumber = InsertSuccessAbovePara(astDiffLine[indexDiff], beforeCompareStrings, afterCompareStrings, lINdex, outputTable, sameLineNumber, preInfo);
                                                }
                                                inputStr = beforeCompareStrings[index];
                                                if ((index - astDiffLine[indexDiff].CurStartLine) <= (astDiffLine[indexDiff].SavEndLine - astDiffLine[indexDiff].SavStartLine))
                                                {
                                                    outputStr = afterCompareStrings[astDiffLine[indexDiff].SavStartLine + index - astDiffLine[indexDiff].CurStartLine];
                                                }
                                                else
                                                {
                                                    outputStr = "";
                                                }
                                                sameLineNumber++;
                                                lDiffLine++;
                                                Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + inputStr));
                                                Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + outputStr));
                                                beforeParagraph.FontSize = 14;
                                                afterParagraph.FontSize = 14;
                                                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                                _para = new Paragraph[2];
                                                _para[0] = beforeParagraph;
                                                _para[1] = afterParagraph;
                                                if ((!beforeCompareStrings[index].Trim().StartsWith("#")) && (beforeCompareStrings[index].Trim() != string.Empty))
                                                {
                                                    beforeParagraph.Background = this.diffLine;//将行标记
                                                }
                                                if ((((index - astDiffLine[indexDiff].CurStartLine) <= (astDiffLine[indexDiff].SavEndLine - astDiffLine[indexDiff].SavStartLine)) && (!afterCompareStrings[astDiffLine[indexDiff].SavStartLine + index - astDiffLine[indexDiff].CurStartLine].Trim().StartsWith("#")) && (afterCompareStrings[astDiffLine[indexDiff].SavStartLine + index - astDiffLine[indexDiff].CurStartLine].Trim() != string.Empty)))
                                                {
                                                    afterParagraph.Background = this.diffLine;//将行标记
                                                }
                                                okParagraphList.Add(_para);
                                                AddTableRow(outputTable, _para);
                                                lINdex++;
                                            }
                                        }
                                        else
                                        {
                                            for (int index = astDiffLine[indexDiff].SavStartLine; index <= astDiffLine[indexDiff].SavEndLine; index++)//遍历文件
                                            {
                                                if (index == astDiffLine[indexDiff].SavStartLine)
                                                {
                                                    sameLineNumber = InsertSuccessAbovePara(astDiffLine[indexDiff], beforeCompareStrings, afterCompareStrings, lINdex, outputTable, sameLineNumber, preInfo);
                                                }
                                                outputStr = afterCompareStrings[index];
                                                if ((index - astDiffLine[indexDiff].SavStartLine) <= (astDiffLine[indexDiff].CurEndLine - astDiffLine[indexDiff].CurStartLine))
                                                {
                                                    inputStr = beforeCompareStrings[astDiffLine[indexDiff].CurStartLine + index - astDiffLine[indexDiff].SavStartLine];
                                                }
                                                else
                                                {
                                                    inputStr = "";
                                                }
                                                sameLineNumber++;
                                                lDiffLine++;
                                                Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + inputStr));
                                                Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + outputStr));
                                                beforeParagraph.FontSize = 14;
                                                afterParagraph.FontSize = 14;
                                                beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                                afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                                _para = new Paragraph[2];

                                                _para[0] = beforeParagraph;
                                                _para[1] = afterParagraph;
                                                if ((!afterCompareStrings[index].Trim().StartsWith("#")) && (afterCompareStrings[index].Trim() != string.Empty))
                                                {
                                                    afterParagraph.Background = this.diffLine;//将行标记
                                                }
                                                if ((((index - astDiffLine[indexDiff].SavStartLine) <= (astDiffLine[indexDiff].CurEndLine - astDiffLine[indexDiff].CurStartLine)) && (!beforeCompareStrings[astDiffLine[indexDiff].CurStartLine + index - astDiffLine[indexDiff].SavStartLine].Trim().StartsWith("#")) && (beforeCompareStrings[astDiffLine[indexDiff].CurStartLine + index - astDiffLine[indexDiff].SavStartLine].Trim() != string.Empty)))
                                                {
                                                    beforeParagraph.Background = this.diffLine;//将行标记
                                                }
                                                okParagraphList.Add(_para);
                                                AddTableRow(outputTable, _para);
                                                lINdex++;
                                            }
                                        }
                                    }

                                }
                                // Prints whatever follows the last hunk, or the whole files when
                                // no hunk was kept, pairing lines by cursor until both files are
                                // exhausted. Example: a left array of 10 elements, a right array
                                // of 12, and both cursors at 10 give rows with empty left cells
                                // for right elements 10 and 11, unless those elements are empty.
                                while (true)//遍历文件尾相同部分
                                {
                                    string inputStr = string.Empty;
                                    string outputStr = string.Empty;
                                    // The loop stops only when both cursors are at or beyond their
                                    // array lengths. A cursor past its end contributes an empty
                                    // cell.
                                    if (beNo >= (beforeCompareStrings.Count()) && afNo >= (afterCompareStrings.Count()))
                                    {
                                        break;
                                    }

                                    if (beNo >= (beforeCompareStrings.Count()))
                                    {
                                        inputStr = string.Empty;
                                    }
                                    else
                                    {
                                        inputStr = beforeCompareStrings[beNo];
                                    }

                                    if (afNo >= (afterCompareStrings.Count()))
                                    {
                                        outputStr = string.Empty;
                                    }
                                    else
                                    {
                                        outputStr = afterCompareStrings[afNo];
                                    }
                                    // A pair that is empty on both sides, such as the trailing
                                    // element left by a final newline in both files, advances the
                                    // cursors without using a row number.
                                    if (inputStr == string.Empty && outputStr == string.Empty)
                                    {
                                        beNo++;
                                        afNo++;
                                    }
                                    else
                                    {

                                        sameLineNumber++;
                                        Paragraph beforeParagraph = new Paragraph(new Run(sameLineNumber + ". " + inputStr));
                                        Paragraph afterParagraph = new Paragraph(new Run(sameLineNumber + ". " + outputStr));
                                        beforeParagraph.FontSize = 14;
                                        afterParagraph.FontSize = 14;
                                        beforeParagraph.FontFamily = new FontFamily("Times New Roman");
                                        afterParagraph.FontFamily = new FontFamily("Times New Roman");
                                        _para = new Paragraph[2];

                                        _para[0] = beforeParagraph;
                                        _para[1] = afterParagraph;
                                        okParagraphList.Add(_para);
                                        AddTableRow(outputTable, _para);
                                        lINdex++;
                                        beNo++;
                                        afNo++;
                                    }
                                }
                                // In both branches saveFlowDocument ends up holding the numbered
                                // full view and flowDocument the other view.
                                flowDocument.Blocks.Add(inputTable);
                                saveFlowDocument.Blocks.Add(outputTable);
                                IsSpliterVisibled = Visibility.Collapsed;
                                // Only this branch hides the viewer's built-in toolbar; the
                                // no-difference branch leaves it as it was.
                                this.ScriptContent.IsToolBarVisible = false;
                                this.ScriptContent.Document = saveFlowDocument;
                                // Rows of kept hunks count as different; every other numbered
                                // row of the full view counts as the same.
                                lSameLine = sameLineNumber - lDiffLine;
                                this.SameLine=lSameLine;
                                this.DifferentLine=lDiffLine;
                            }

                        }
                        catch (Exception e)
                        {
                            // Any failure from reading, running diff or building the tables lands
                            // here. It is logged, the splitter area is made visible and an error
                            // notice is shown; documents built so far are not assigned to the
                            // viewer.
                            Lgr.Error("对比失败！"+e.ToString());
                            IsSpliterVisibled = Visibility.Visible;
                            _notifyService.ShowError("对比失败！", "错误", null);
                        }
                        finally
                        {
                            if (p != null)
                            {
                                p.Close();
                            }
                        }
                    }));
            }
        }
        /// <summary>
        /// Created on first access and cached, like the other commands.
        /// </summary>
        private RelayCommand _isCheckedCommand;

        /// <summary>
        /// Gets the IsCheckedCommand.
        /// </summary>
        public RelayCommand IsCheckedCommand
        {
            get
            {
                return _isCheckedCommand
                    ?? (_isCheckedCommand = new RelayCommand(
                    () =>
                    {

                        // Shows the document that matches the check box. Both are the documents
                        // built by the last compare, and before any compare they are null, which
                        // leaves the viewer empty.
                        if (IsCheckedDiff)
                        {
                            this.ScriptContent.Document = flowDocument;
                        }
                        else
                        {
                            this.ScriptContent.Document = saveFlowDocument;
                        }
                    }));
            }
        }


    }
}
