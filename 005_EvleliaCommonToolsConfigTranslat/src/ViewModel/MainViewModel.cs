/*
 * Drives the main conversion workflow: choosing source and target vendors, importing up to ten
 * files into SourceFileTree, running the conversion in TranslateProgressView and receiving its
 * results through translateVM_TranslateCompleteEvent. The constructor fills the [Import] services
 * with MEF. It then starts a background usage-record thread and loads savePath from an XML file in
 * the working directory, using the working directory itself when nothing is stored. The save-path
 * dialog persists a new folder through vm_SetSavePathEvent and SetSavePath. Every command depends
 * on the imported services, which stay null if composition fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

using System.Xml;
using System.Windows.Documents;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using Evlelia.CommonTools.ConfigTranslationTool.Util;
using Evlelia.CommonTools.ConfigTranslationTool.View;
using Evlelia.CommonTools.Service.Interface;
using Microsoft.Win32;
using log4net;


namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        /// <summary>
        /// Replaced with a new empty list each time TranslateCommand has shown the progress window.
        /// </summary>
        private List<Dictionary<string, Dictionary<int, int>>> SourceTargetMatchDicList;
        private string translateStrategy = string.Empty;
        /// <summary>
        /// Filled by ComposeParts in the constructor and used for every message, confirmation and
        /// popup below.
        /// </summary>
        [Import(typeof(INotifyService))]
        public INotifyService _notifyService { get; set; }
	
        /// <summary>
        /// Output folder, passed to the progress and save-path dialogs and opened by
        /// OpenTargetFolderCommand; never left blank once the constructor has finished.
        /// </summary>
        public string savePath { get; set; }
        /// <summary>
        /// Static initializer, so the path is fixed from the working directory when the type is
        /// first used; a later change of working directory does not move it.
        /// </summary>
        private static string savePathCfg = Directory.GetCurrentDirectory() + "//CfgTransSavePathCfg.xml";

        /// <summary>
        /// MEF also sets non-public imports, so these private properties are filled by ComposeParts
        /// like the public one.
        /// </summary>
        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }
        

        [Import(typeof(IRegistryService))]
        private IRegistryService _registryService { get; set; }

        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        /// <summary>
        /// 缺省从页面引用
        /// 源厂商类型
        /// </summary>
        private string _sourceManufacture = "Cisco IOS";
        /// <summary>
        /// The default applies until SelectSourceCommand confirms a choice; ImportCommand refuses
        /// to run while either vendor is blank.
        /// </summary>
        public string SourceManufacture
        {
            get { return _sourceManufacture; }
            set
            {
                Set("SourceManufacture", ref _sourceManufacture, value);
            }
        }
        /// <summary>
        /// 缺省从页面引用
        /// 目的厂商类型
        /// </summary>
        private string _targetManufacture = "H3C Comware";
        public string TargetManufacture
        {
            get { return _targetManufacture; }
            set
            {
                Set("TargetManufacture", ref _targetManufacture, value);
            }
        }
        /// <summary>
        /// 缺省从页面引用
        /// 输出区默认显示项
        /// </summary>
        private int _outputTabIndex;
        /// <summary>
        /// The completion handler sets 1 together with ErrorInfo and 0 together with StandardInfo.
        /// </summary>
        public int OutputTabIndex
        {
            get { return _outputTabIndex; }
            set { Set("OutputTabIndex", ref _outputTabIndex, value); }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 错误信息显示区
        /// </summary>
        private string _errorInfo = string.Empty;
        public string ErrorInfo
        {
            get { return _errorInfo; }
            set { Set("ErrorInfo", ref _errorInfo, value); }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 详细信息显示区
        /// </summary>
        private string _standardInfo = string.Empty;
        public string StandardInfo
        {
            get { return _standardInfo; }
            set { Set("StandardInfo", ref _standardInfo, value); }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 原文件行号
        /// </summary>
        private FlowDocument _orginal_Line;
        public FlowDocument Orginal_Line
        {
            get { return _orginal_Line; }
            set { Set("Orginal_Line", ref _orginal_Line, value); }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 原文件内容
        /// </summary>
        private FlowDocument _orginal_Context;
        public FlowDocument Orginal_Context
        {
            get { return _orginal_Context; }
            set
            {
                Set("Orginal_Context", ref _orginal_Context, value);
            }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 转换文件行号
        /// </summary>
        private FlowDocument _translate_Line;
        public FlowDocument Translate_Line
        {
            get { return _translate_Line; }
            set { Set("Translate_Line", ref _translate_Line, value); }
        }

        /// <summary>
        /// 缺省从页面传入
        /// 转换文件内容
        /// </summary>
        private FlowDocument _translate_Context;
        public FlowDocument Translate_Context
        {
            get { return _translate_Context; }
            set { Set("Translate_Context", ref _translate_Context, value); }
        }
        /// <summary>
        /// After an import, holds exactly one FilePathInfo for the selected folder, whose children
        /// are the chosen files with FileID 0, 1, 2… in selection order; TranslateCommand checks
        /// only this first entry.
        /// </summary>
        private ObservableCollection<FilePathInfo> _sourceFileTree = new ObservableCollection<FilePathInfo>();
        public ObservableCollection<FilePathInfo> SourceFileTree
        {
            get { return _sourceFileTree; }
            set { Set("SourceFileTree", ref _sourceFileTree, value); }
        }
        /// <summary>
        /// Replaced by the completion handler; a non-empty tree means earlier results exist, and
        /// TranslateCommand then asks for confirmation.
        /// </summary>
        private ObservableCollection<FilePathInfo> _targetFileTree = new ObservableCollection<FilePathInfo>();
        public ObservableCollection<FilePathInfo> TargetFileTree
        {
            get { return _targetFileTree; }
            set { Set("TargetFileTree", ref _targetFileTree, value); }
        }

        private ObservableCollection<LineData> _sourcePiecses = new ObservableCollection<LineData>();
        public ObservableCollection<LineData> SourcePiecses
        {
            get { return _sourcePiecses; }
            set { Set("SourcePiecses", ref _sourcePiecses, value); }
        }
        /// <summary>
        /// Replaced as a whole by the completion handler and cleared by import and by
        /// ClearFileCommand, together with the trees.
        /// </summary>
        private Dictionary<int, ObservableCollection<LineData>> _sourceLinesDic = new Dictionary<int, ObservableCollection<LineData>>();
        public Dictionary<int, ObservableCollection<LineData>> SourceLinesDic
        {
            get { return _sourceLinesDic; }
            set { Set("SourceLinesDic", ref _sourceLinesDic, value); }
        }
        private ObservableCollection<LineData> _targetPiecses = new ObservableCollection<LineData>();
        public ObservableCollection<LineData> TargetPiecses
        {
            get { return _targetPiecses; }
            set { Set("TargetPiecses", ref _targetPiecses, value); }
        }
        private Dictionary<int, ObservableCollection<LineData>> _targetLinesDic = new Dictionary<int, ObservableCollection<LineData>>();
        public Dictionary<int, ObservableCollection<LineData>> TargetLinesDic
        {
            get { return _targetLinesDic; }
            set { Set("TargetLinesDic", ref _targetLinesDic, value); }
        }
        /// <summary>
        /// 初始化函数mef(mef)
        /// </summary>
        public MainViewModel()
        {


            try
            {
                // Only these two assemblies in the application's base directory are searched for
                // exports.
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(
                AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                catalog.Catalogs.Add(new DirectoryCatalog(
                AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
                var container = new CompositionContainer(catalog);
                // ComposeParts fills the [Import] properties and throws when an import cannot be
                // satisfied. The catch then skips the record thread and the savePath load, leaving
                // savePath null.
                container.ComposeParts(this);

                // Recording runs off the constructor's thread, so registry and service calls do
                // not delay building the window.
                Thread iniRecordThread = new Thread(new ThreadStart(UserDataRecordThread));
                iniRecordThread.Start();
                // GetSavePath returns an empty string on any failure, which sends control to the
                // fallback below.
                savePath=GetSavePath();
                if (string.IsNullOrWhiteSpace(savePath))
                {
                    savePath = Environment.CurrentDirectory;
                }

            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }

        }
        
        /// <summary>
        /// Reads the text of the root element's SavePath child. A missing file, malformed XML or a
        /// missing node (which gives a null xn) all end in the catch, which logs and returns an
        /// empty string.
        /// </summary>
        private string GetSavePath()
        {
            try
            {
                //装载本地xml文件
                XmlDocument xd = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                xd.XmlResolver = null;
                xd.Load(savePathCfg);
                //读取节点
                XmlElement xe = xd.DocumentElement;
                XmlNode xn = xe.SelectSingleNode("SavePath");
                return xn.InnerText;
            }
            catch (Exception e)
            {
                Lgr.Error("获取输出目录失败，原因：" + e.ToString());
                return "";
                
            }
            
        }
        /// <summary>
        /// Rewrites the SavePath node of an existing file, or creates a new one such as
        /// &lt;config&gt;&lt;SavePath&gt;D:\out&lt;/SavePath&gt;&lt;/config&gt; with a UTF-8
        /// declaration. Returns false after logging any failure.
        /// </summary>
        private bool SetSavePath(string newSavePath)
        {
            try
            {
                if (File.Exists(savePathCfg))
                {
                    //装载本地xml文件
                    XmlDocument xd = new XmlDocument();
                    xd.XmlResolver = null;
                    xd.Load(savePathCfg);
                    //读取节点
                    XmlElement xe = xd.DocumentElement;
                    XmlNode xn = xe.SelectSingleNode("SavePath");

                    // If the file exists but has no SavePath node, xn is null and this throws, so
                    // the method returns false and the file is unchanged.
                    xn.InnerText = newSavePath;

                    xd.Save(savePathCfg);
                }
                else
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                    xmlDoc.AppendChild(node);
                    //创建根节点  
                    XmlNode root = xmlDoc.CreateElement("config");
                    xmlDoc.AppendChild(root);
                    XmlElement id = xmlDoc.CreateElement("SavePath");
                    id.InnerText = newSavePath;
                    root.AppendChild(id);
                    xmlDoc.Save(savePathCfg);
                }

                
                return true;
            }
            catch (Exception e)
            {
                Lgr.Error("保存输出目录错误，原因：" + e.ToString());
                return false;
            }
        }
        /// <summary>
        /// 清除
        /// </summary>
        private RelayCommand _clearFileCommand;
        public RelayCommand ClearFileCommand
        {
            get
            {
                return _clearFileCommand ?? (_clearFileCommand = new RelayCommand(() =>
                {
                    // Resets files, results and messages only; the vendors and savePath keep their
                    // values.
                    SourceFileTree.Clear();
                    TargetFileTree.Clear();
                    SourceLinesDic.Clear();
                    TargetLinesDic.Clear();
                    ErrorInfo = string.Empty;
                    StandardInfo = string.Empty;
                }));
            }
        }

        /// <summary>
        /// 设置目标文件夹
        /// </summary>
        private RelayCommand _setTargetFolderCommand;
        public RelayCommand SetTargetFolderCommand
        {
            get
            {
                return _setTargetFolderCommand ?? (_setTargetFolderCommand = new RelayCommand(() =>
                {
                    SetSavePathView win = new SetSavePathView();
                    (win.DataContext as SetSavePathViewModel).SetSavePathEvent += vm_SetSavePathEvent;
                    (win.DataContext as SetSavePathViewModel).InitParam(win, savePath, _notifyService);
                    // vm_SetSavePathEvent may already have set savePath; on OK it is read again
                    // from the dialog's view model.
                    if (win.ShowDialog() == true)
                    {
                        savePath = (win.DataContext as SetSavePathViewModel).SavePath;
                    }
                }));
            }
        }

        /// <summary>
        /// Persists at once. If SetSavePath fails, the failure is only logged and the new folder is
        /// kept for this session.
        /// </summary>
        void vm_SetSavePathEvent(string newSavePath)
        {
            savePath = newSavePath;
            SetSavePath(savePath);
        }

        /// <summary> 打开目录
        /// </summary>
        private RelayCommand _openTargetFolderCommand;
        public RelayCommand OpenTargetFolderCommand
        {
            get
            {
                return _openTargetFolderCommand ?? (_openTargetFolderCommand = new RelayCommand(() =>
                {
                    Thread echo;
                    try
                    {
                        // The folder is created first so explorer is always given a folder that
                        // exists.
                        if (!System.IO.Directory.Exists(savePath))
                        {
                            System.IO.Directory.CreateDirectory(savePath);
                        }
                        // explorer is launched on its own thread, and the UI thread then sleeps
                        // for one second.
                        echo = new Thread(() =>
                        {
                            Process.Start("explorer", savePath);
                        });
                        echo.Start();
                        Thread.Sleep(1000);
                    }
                    catch (Exception e)
                    {
                        // Failures from the directory check or creation are logged and shown in
                        // the error area.
                        Lgr.Error(e);
                        ErrorInfo = e.Message;
                    }
                }));
            }
        }

        /// <summary> 选择本端
        /// </summary>
        private RelayCommand _selectSourceCommand;
        public RelayCommand SelectSourceCommand
        {
            get
            {
                return _selectSourceCommand ?? (_selectSourceCommand = new RelayCommand(() =>
                {
                    SelectManufacturerSourceView win = new SelectManufacturerSourceView();
                    SelectManufacturerSourceViewModel vm = win.DataContext as SelectManufacturerSourceViewModel;
                    vm.InitParam(win, "请选择");
                    // The vendor changes only when the popup reports confirmation; cancelling
                    // keeps the previous value.
                    if (_notifyService.ShowPopupEx(win))
                    {
                        SourceManufacture = vm.SourceManufactureName;
                    }
                }));
            }
        }


        /// <summary> 选择对端
        /// </summary>
        private RelayCommand _selectTargetCommand;
        public RelayCommand SelectTargetCommand
        {
            get
            {
                return _selectTargetCommand ?? (_selectTargetCommand = new RelayCommand(() =>
                {

                    SelectManufacturerTargetView win = new SelectManufacturerTargetView();
                    SelectManufacturerTargetViewModel vm = win.DataContext as SelectManufacturerTargetViewModel;
                    vm.InitParam(win, "请选择");
                    if (_notifyService.ShowPopupEx(win))
                    {
                        TargetManufacture = vm.TargetManufactureName;
                    }
                }));
            }
        }

        /// <summary>
        /// 导入文件
        /// </summary>
        private RelayCommand _importCommand;
        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand ?? (_importCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(SourceManufacture) ||
                            string.IsNullOrWhiteSpace(TargetManufacture))
                        {
                            _notifyService.ShowInfo("请先选择厂商类型！", "通知");
                            return;
                        }
                        OpenFileDialog file = new OpenFileDialog();
                        file.Multiselect = true;
                        file.Title = "选择配置文件（最多支持选择10个）";
                        file.Filter = "配置文件(*.cfg;*.txt;*.log)|*.cfg;*.txt;*.log";
                        if (file.ShowDialog() == true)
                        {
                            // The limit is checked after the dialog closes; selecting more than
                            // ten files aborts before anything is cleared, so the previous import
                            // stays.
                            if (file.FileNames.Length > 10)
                            {
                                _notifyService.ShowInfo("最多支持选择10个配置文件，请重新选择！", "通知");
                                return;
                            }
                            // A successful selection discards the previous import, results and
                            // messages.
                            SourceFileTree.Clear();
                            TargetFileTree.Clear();
                            SourceLinesDic.Clear();
                            TargetLinesDic.Clear();
                            ErrorInfo = string.Empty;
                            StandardInfo = string.Empty;
                            FilePathInfo file1 = new FilePathInfo();
                            // The folder comes from the first selected path up to its last
                            // separator, for example C:\cfg\r1.cfg gives C:\cfg; all files picked
                            // in one dialog share this folder.
                            file1.FilePath = file.FileName.Substring(0, file.FileName.LastIndexOf(Path.DirectorySeparatorChar));
                            file1.Children = new ObservableCollection<FileCfgInfo>();
                            // One file keeps FileID 0. With several files, SafeFileNames already
                            // holds bare names, so LastIndexOf returns -1 and Substring(0) keeps
                            // the whole name, for example "r2.cfg".
                            if (file.FileNames.Length == 1)
                            {
                                FileCfgInfo fileCfg = new FileCfgInfo();
                                fileCfg.FileName = file.FileName.Substring(file.FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                fileCfg.FileID = 0;
                                file1.Children.Add(fileCfg);
                            }
                            else
                            {
                                int ID = 0;
                                foreach (string name in file.SafeFileNames)
                                {
                                    FileCfgInfo fileCfg = new FileCfgInfo();
                                    fileCfg.FileName = name.Substring(name.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    fileCfg.FileID = ID;
                                    file1.Children.Add(fileCfg);
                                    ID++;
                                }
                            }
                            SourceFileTree.Add(file1);

                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e.ToString());
                        _notifyService.ShowError(e.Message,"错误");
                    }

                }));
            }
        }

        /// <summary> 转换
        /// </summary>
        private RelayCommand _translateCommand;
        public RelayCommand TranslateCommand
        {
            get
            {
                return _translateCommand ?? (_translateCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Asks only when earlier results exist; declining leaves them untouched.
                        if (TargetFileTree.Count > 0 && !_notifyService.ShowConfirm("重新转换将关闭上次转换结果，确认继续转换？","请确认"))
                        {
                            return;
                        }
                        // FirstOrDefault cannot be null here because Count was checked first in
                        // the same condition.
                        if (SourceFileTree.Count <= 0 || SourceFileTree.FirstOrDefault().Children.Count <= 0)
                        {
                            _notifyService.ShowError("请导入需要转换的文件","错误");
                            return;
                        }

                        TranslateProgressView win = new TranslateProgressView();
                        (win.DataContext as TranslateProgressViewModel).TranslateCompleteEvent += translateVM_TranslateCompleteEvent ;
                        (win.DataContext as TranslateProgressViewModel).InitParam(SourceFileTree, savePath, win); 
                        _notifyService.ShowPopup(win);
                        // Reached only after ShowPopup returns, so the list is reset after the
                        // progress window has been shown.
                        SourceTargetMatchDicList = new List<Dictionary<string, Dictionary<int, int>>>();
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e.ToString());
                        // Logged first, then rethrown with the full text so the failure leaves the
                        // command.
                        throw new Exception(e.ToString());
                    }


                   

                }));
            }
        }

        /// <summary>
        /// Results replace the current trees and dictionaries only when at least one target file
        /// came back; otherwise earlier results stay. Any non-blank error message selects the error
        /// tab even when some files converted. A blank message shows success on tab 0.
        /// </summary>
        void translateVM_TranslateCompleteEvent(Dictionary<int, ObservableCollection<LineData>> sourceLinesDic, Dictionary<int, ObservableCollection<LineData>> targetLinesDic, ObservableCollection<FilePathInfo> targetFileTree, string errorMessage)
        {
            //完成后执行动作
            if (targetFileTree.Count > 0)
            {
                SourceLinesDic = sourceLinesDic;
                TargetLinesDic = targetLinesDic;
                TargetFileTree = targetFileTree;
            }

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                ErrorInfo = errorMessage;
                OutputTabIndex = 1;
            }
            else
            {
                StandardInfo = "转换成功!";
                OutputTabIndex = 0;
            }
        }


        /// <summary>
        /// 用户数据记录
        /// </summary>
        private void UserDataRecordThread()
        {
            // Runs on the background thread started by the constructor and uses the services
            // composed just before it.
            try
            {
                _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(),
                    _toolRecordService.GetToolID("配置迁移"), "null", Helper.GetBiaoGanVersion());
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }

        }

        /// <summary>
        /// Any value other than "0", "1" or "2", and any exception from the registry service,
        /// yields "0".
        /// </summary>
        private string GetAccountType()
        {
            string accountType = "0";
            try
            {
                accountType = _registryService.GetKeyValue(Evlelia.Common.Utils.Constants.RegisterPath,
                                                           Evlelia.Common.Utils.Constants.AccountTypeKey);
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
        /// An exception from the registry service yields an empty name, which is then recorded as
        /// is.
        /// </summary>
        private string GetAccountName()
        {
            var accountName = "";
            try
            {
                accountName = _registryService.GetKeyValue(Evlelia.Common.Utils.Constants.RegisterPath,
                                                           Evlelia.Common.Utils.Constants.AccountNameKey);

            }
            catch (Exception)
            {

            }
            return accountName;
        }
    }
}
