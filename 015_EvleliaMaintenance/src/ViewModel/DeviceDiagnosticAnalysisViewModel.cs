/*
 * Drives a three-step WPF wizard for device diagnostics. Step one picks managed devices, builds
 * one temporary device, or takes up to ten local diagnostic files. Step two connects to each
 * device and collects a diagnostic file from it, and step three analyzes the files and exports
 * reports. Each long task is queued on JobCenter as a BackgroundWorker: its start handler calls
 * IDiagAnalysisService, and its completion handler updates the grid rows through the UI
 * dispatcher. Static dictionaries of in-flight connect, collect and analysis work mark a batch
 * finished once they empty, and the static isDiagJobBusying flag holds back new selections until
 * then. CleanEarlierResults must run before new input replaces the old.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Aspose.Words;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using log4net;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;


namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Several fields are static. The busy flag, the mode and result flags, the in-flight
    /// dictionaries, the full-screen view model and three service references are therefore shared
    /// by every instance of this view model. Each constructor call replaces those three services
    /// for all instances at once.
    /// </summary>
    public class DeviceDiagnosticAnalysisViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DeviceDiagnosticAnalysisViewModel));
        /// <summary>
        /// 连接设备的记录，以支持StopAll操作
        /// </summary>
        private static readonly Dictionary<Device, DataGridItemDeviceDiagCollect> _dataGridConnectItems = new Dictionary<Device, DataGridItemDeviceDiagCollect>();
        /// <summary>
        ///  收集诊断文件的记录，以支持StopAll操作
        /// </summary>
        private static readonly Dictionary<Device, DataGridItemDeviceDiagCollect> _dataGridCollectItems = new Dictionary<Device, DataGridItemDeviceDiagCollect>();
        /// <summary>
        ///  诊断信息分析的记录，以支持StopAll操作
        /// </summary>
        private static readonly Dictionary<string, DiagAnalysisSession> _sessionAnalysisItems = new Dictionary<string, DiagAnalysisSession>();
        /// <summary>
        /// 诊断模块阻断操作标志
        /// </summary>
        public static bool isDiagJobBusying = false;

        /// <summary>
        ///  用户是否选择临时创建设备模式
        /// </summary>
        private bool isTempDevice = false;

        /// <summary>
        ///  用户是否选择本地诊断文件路径
        /// </summary>
        private static bool isTempDiagFile = false;

        /// <summary>
        /// 全部诊断文件是否解析成功 分析结束之前属性值可能是true 因其初始值为true 
        /// 在最开始执行分析文件时，需要手动将其赋值为false 把该属性最为“所有分析执行完毕”的标志
        /// </summary>
        private static bool isAllAnalysisSuccess = true;

        /// <summary>
        /// 全部诊断文件是否解析失败
        /// </summary>
        private static bool isAllAnalysisFail = true;

        /// <summary>
        /// 全部诊断文件是否导出失败
        /// </summary>
        private static bool isAllExportFail = true;

        /// <summary>
        ///  诊断信息分析会话列表
        /// </summary>
        private List<DiagAnalysisSession> diagAnalysisSessions = new List<DiagAnalysisSession>();

        /// <summary>
        /// 本地选择临时诊断信息文件路径
        /// </summary>
        private List<string> selectedFiles = new List<string>();

        /// <summary>
        /// Created anew each time StepOneCreateTempDeviceCommand runs. Its DataContext is read only
        /// after the popup returns true, and the settings are then copied out of it.
        /// </summary>
        private NewTempDeviceView tempDeviceWin;
        /// <summary>
        /// Long-lived holder of the temporary device's connection settings. It is filled field by
        /// field from the dialog's view model and passed, together with isTempDevice, to the
        /// service calls made by the connect and collect jobs. It must therefore be complete before
        /// step two queues any job.
        /// </summary>
        private NewTempDeviceViewModel tempDeviceVm = new NewTempDeviceViewModel(null, null, null);
        /// <summary>
        /// Single tips window. It is non-null while this instance has one open, and the Messenger
        /// handler registered in the constructor sets it back to null so TipsCommand builds a fresh
        /// window next time.
        /// </summary>
        private TipsView tipsV;

        /// <summary>
        /// 全屏对话框中的ViewModel
        /// </summary>
        private static DiagnosticAnalysisViewResultFullScreenDisplayViewModel davrfcdvm;

        /// <summary>
        ///  诊断文件导出成功列表
        /// </summary>
        private List<string> diagFileExportRecoder;

        /// <summary>
        /// Rows handed to DiagAnalysisForDiagCollect by StartAnalysisCommand. In device mode these
        /// are the rows whose collection ended Completed or Trouble; in file mode there is one
        /// blank row per selected path. The list is rebuilt on each analysis run and emptied by
        /// CleanEarlierResults.
        /// </summary>
        private List<DataGridItemDeviceDiagCollect> diagCollectList;

        /// <summary>
        /// 错误信息
        /// </summary>
        private static string exportErrorInfo;

        /// <summary>
        /// Static although the constructor assigns it, so the most recently constructed instance
        /// decides which record service every instance and every worker callback uses.
        /// </summary>
        private static IUserRecordService _userRecordService;

        private static IShareDataService _shareDataService;

        /// <summary>
        /// Used for every info, error, confirm and popup dialog in this class, including dialogs
        /// raised from job completion handlers.
        /// </summary>
        private static INotifyService _notifyService;

        /// <summary>
        /// _resService reserves a device for a specific BackgroundWorker before a connect or
        /// collect job is queued, and the matching completion handler releases it with DeleteRes.
        /// _diagAnalysisService does the version query, collection, analysis and export work inside
        /// the job start handlers.
        /// </summary>
        private readonly IResService _resService;
        private readonly IDiagAnalysisService _diagAnalysisService;

        /// <summary>
        /// Stores the injected services, starts with no devices chosen and step one expanded, and
        /// subscribes to TipsView messages. When a message carries the very window this instance
        /// opened, the reference is dropped. TipsCommand then opens a new window instead of
        /// activating the old one.
        /// </summary>
        public DeviceDiagnosticAnalysisViewModel(INotifyService notifyService,
            IShareDataService shareDataService,
            IUserRecordService userRecordService,
            IResService iResService,
            IDiagAnalysisService iDiagAnalysisService
            )
        {
            CheckedDevices = null;
            _userRecordService = userRecordService;
            _shareDataService = shareDataService;
            _notifyService = notifyService;
            _resService = iResService;
            _diagAnalysisService = iDiagAnalysisService;
            ShallExpandStepOne = true;

            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
        }

        #region ObservableProperty

        private List<DiagAnalysisSession> _diagAnalysisSessionList = new List<DiagAnalysisSession>();

        /// <summary>
        /// The setter compares references, not contents. Results are therefore published by
        /// assigning a new List, as both analysis paths do; adding items to the existing list would
        /// not raise PropertyChanged.
        /// </summary>
        public List<DiagAnalysisSession> DiagAnalysisSessionList
        {
            get { return _diagAnalysisSessionList; }
            set
            {
                if (_diagAnalysisSessionList != value)
                {
                    _diagAnalysisSessionList = value;
                    RaisePropertyChanged("DiagAnalysisSessionList");
                }
            }
        }

        private DiagAnalysisSession _selectedAnalySession;
        /// <summary>
        /// Set to the first session whenever a new session list is published, so the result pane
        /// always opens on a session.
        /// </summary>
        public DiagAnalysisSession SelectedAnalySession
        {
            get { return _selectedAnalySession; }
            set
            {
                Set(() => SelectedAnalySession, ref _selectedAnalySession, value);
            }
        }

        private string _checkedDevChildrenCompositeNames = string.Empty;

        /// <summary>
        /// Composite names of the chosen non-COM devices joined with "  ||  ". The device-selection
        /// command treats a blank value as no usable selection and then leaves the Next button off.
        /// </summary>
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            private set
            {
                if (value == _checkedDevChildrenCompositeNames)
                {
                    return;
                }
                _checkedDevChildrenCompositeNames = value;
                RaisePropertyChanged(() => CheckedDevChildrenCompositeNames);
            }
        }

        private string _newTempDeviceCompositeName = string.Empty;

        /// <summary>
        /// Name plus COM port or trimmed address of the temporary device, in the form Name(port) or
        /// Name(address). It doubles as the step-one summary and tooltip.
        /// </summary>
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                if (value == _newTempDeviceCompositeName)
                {
                    return;
                }
                _newTempDeviceCompositeName = value;
                RaisePropertyChanged(() => NewTempDeviceCompositeName);
            }
        }


        private Device _tempDevice;
        /// <summary>
        /// Device built from the temporary device dialog's ResultDevice. It is also appended to
        /// CheckedDevices, so step two creates a grid row for it like any managed device.
        /// </summary>
        public Device TempDevice
        {
            get { return _tempDevice; }
            private set
            {
                if (_tempDevice == value)
                {
                    return;
                }
                _tempDevice = value;
                RaisePropertyChanged(() => TempDevice);
            }
        }
        /// <summary>
        /// Devices that step two connects to. It is null until the first selection.
        /// CleanEarlierResults empties it; the device picker path then replaces it with a new list,
        /// and the temporary device path adds one entry. StepOneNextCommand builds one grid row per
        /// entry.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }

        /// <summary>
        /// The expand commands set CornerLocation and LineLocation as a pair. Description expansion
        /// uses 1 and 2, solution expansion uses 2 and 1, so the two values always differ.
        /// </summary>
        private int _cornerLocation = 1;

        /// <summary>
        /// 菱形高度  1 标识文档描述   2 标识解决办法
        /// </summary>
        public int CornerLocation
        {
            get { return _cornerLocation; }
            set
            {
                Set(() => CornerLocation, ref _cornerLocation, value);
            }
        }
        private int _lineLocation = 2;
        /// <summary>
        /// 菱形竖线偏移量  1 标识文档描述   2 标识解决办法
        /// </summary>
        public int LineLocation
        {
            get { return _lineLocation; }
            set
            {
                Set(() => LineLocation, ref _lineLocation, value);
            }
        }



        private string _detailText;
        /// <summary>
        /// 简要描述
        /// </summary>
        public string DetailText
        {
            get { return _detailText; }
            set
            {
                Set(() => DetailText, ref _detailText, value);
            }
        }

        private Visibility _detailLine;
        /// <summary>
        /// 是否展示竖线，展开状态线路长一些
        /// </summary>
        public Visibility DetailLine
        {
            get { return _detailLine; }
            set
            {
                Set(() => DetailLine, ref _detailLine, value);
            }
        }
        private ObservableCollection<DataGridItemDeviceDiagCollect> _diagCollectionList = new ObservableCollection<DataGridItemDeviceDiagCollect>();

        /// <summary>
        /// One row per device in step two. The rows are the same objects stored as values in the
        /// static connect and collect dictionaries, so changes made through either reach the grid.
        /// Finished jobs find their row by comparing TargetDevice with the job's device.
        /// </summary>
        public ObservableCollection<DataGridItemDeviceDiagCollect> DiagCollectionList
        {
            get { return _diagCollectionList; }
            set
            {
                if (_diagCollectionList != value)
                {
                    _diagCollectionList = value;
                    RaisePropertyChanged("DiagCollectionList");
                }
            }
        }

        /// <summary>
        /// CollectAllEnabled, StopAllEnabled, StartAnalysisEnabled and FileAnalysisEnabled gate the
        /// batch buttons. Commands turn them off when a batch starts, and completion handlers turn
        /// them back on when the matching dictionary or pending list becomes empty.
        /// </summary>
        private bool _collectAllEnabled;
        public bool CollectAllEnabled
        {
            get { return _collectAllEnabled; }
            set
            {
                Set(() => CollectAllEnabled, ref _collectAllEnabled, value);
            }
        }

        private bool _stopAllEnabled;
        public bool StopAllEnabled
        {
            get { return _stopAllEnabled; }
            set
            {
                Set(() => StopAllEnabled, ref _stopAllEnabled, value);
            }
        }

        private bool _startAnalysisEnabled;
        public bool StartAnalysisEnabled
        {
            get { return _startAnalysisEnabled; }
            set
            {
                Set(() => StartAnalysisEnabled, ref _startAnalysisEnabled, value);
            }
        }

        private bool _fileAnalysisEnabled;
        public bool FileAnalysisEnabled
        {
            get { return _fileAnalysisEnabled; }
            set
            {
                Set(() => FileAnalysisEnabled, ref _fileAnalysisEnabled, value);
            }
        }

        private bool _isNextStepEnabled;
        /// <summary>
        /// Turned on once step one has a usable selection and again whenever a connect, collect,
        /// analysis or export batch ends. StepOneNextCommand turns it off before showing its
        /// confirmation, and turns it back on only if the user declines.
        /// </summary>
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set
            {
                Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value);
            }
        }

        private bool _isFullScreenDisplayEnabled = true;
        public bool IsFullScreenDisplayEnabled
        {
            get { return _isFullScreenDisplayEnabled; }
            set
            {
                Set(() => IsFullScreenDisplayEnabled, ref _isFullScreenDisplayEnabled, value);
            }
        }

        private string _diagInfoPath = string.Empty;
        /// <summary>
        /// Holds the full path when one file is chosen. For several files it holds each entry
        /// followed by ";", with bare names from the file dialog and full paths from a drop. It is
        /// also used as the step-one tooltip.
        /// </summary>
        public string DiagInfoPath
        {
            get { return _diagInfoPath; }
            set
            {
                if (value == _diagInfoPath)
                {
                    return;
                }
                _diagInfoPath = value;
                RaisePropertyChanged(() => DiagInfoPath);
            }
        }

        private bool _isRealTimeDiagInfoV = true;
        /// <summary>
        /// Unlike most properties here, this setter and the next one raise PropertyChanged even
        /// when the value is unchanged.
        /// </summary>
        public bool IsRealTimeDiagInfoV
        {
            get { return _isRealTimeDiagInfoV; }
            set
            {
                _isRealTimeDiagInfoV = value;
                RaisePropertyChanged(() => IsRealTimeDiagInfoV);
            }
        }

        private bool _isSelectedExistedDiagInfoV;
        public bool IsSelectedExistedDiagInfoV
        {
            get { return _isSelectedExistedDiagInfoV; }
            set
            {
                _isSelectedExistedDiagInfoV = value;
                RaisePropertyChanged(() => IsSelectedExistedDiagInfoV);
            }
        }

        private bool _stepOneEnabled = true;
        /// <summary>
        /// Each step has an Enabled, ShallExpand, Result and Summary property. Most use the
        /// string-name Set overload, so the string must match the property name or bound controls
        /// are not notified.
        /// </summary>
        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set
            {
                Set("StepOneEnabled", ref _stepOneEnabled, value);
            }
        }

        private bool _shallExpandStepOne;
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set
            {
                Set("ShallExpandStepOne", ref _shallExpandStepOne, value);
            }
        }

        private StepResultEnum _stepOneResult;
        /// <summary>
        /// Step one uses StepResultEnum, while steps two and three share StepTwoResultEnum. This
        /// class sets the latter to Default, Running, Success or Fail.
        /// </summary>
        public StepResultEnum StepOneResult
        {
            get
            {
                return _stepOneResult;
            }
            internal set
            {
                Set(() => StepOneResult, ref _stepOneResult, value);
            }
        }

        private string _stepOneSummary = string.Empty;
        public string StepOneSummary
        {
            get { return _stepOneSummary; }
            set
            {
                if (value == _stepOneSummary)
                {
                    return;
                }
                _stepOneSummary = value;
                RaisePropertyChanged(() => StepOneSummary);
            }
        }

        private string _stepOneSummaryToolTip = string.Empty;
        public string StepOneSummaryToolTip
        {
            get { return _stepOneSummaryToolTip; }
            internal set
            {
                Set(() => StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value);
            }
        }

        private bool _stepTwoEnabled;
        /// <summary>
        /// Enabled by StepOneNextCommand and again at the end of an export batch in either mode;
        /// CleanEarlierResults disables it.
        /// </summary>
        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set
            {
                Set("StepTwoEnabled", ref _stepTwoEnabled, value);
            }
        }

        private bool _shallExpandStepTwo;
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set
            {
                Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value);
            }
        }

        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepTwoResult
        {
            get
            {
                return _stepTwoResult;
            }
            internal set
            {
                Set(() => StepTwoResult, ref _stepTwoResult, value);
            }
        }

        private string _stepTwoSummary = string.Empty;
        public string StepTwoSummary
        {
            get { return _stepTwoSummary; }
            set
            {
                if (value == _stepTwoSummary)
                {
                    return;
                }
                _stepTwoSummary = value;
                RaisePropertyChanged(() => StepTwoSummary);
            }
        }

        private bool _stepThreeEnabled;
        /// <summary>
        /// Becomes true when an analysis batch publishes its sessions or an export batch ends.
        /// Commands that discard earlier results turn it off along with the step-three summary.
        /// </summary>
        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set
            {
                Set("StepThreeEnabled", ref _stepThreeEnabled, value);
            }
        }

        private bool _shallExpandStepThree;
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set
            {
                Set("ShallExpandStepThree", ref _shallExpandStepThree, value);
            }
        }

        private string _stepThreeSummary = string.Empty;
        public string StepThreeSummary
        {
            get { return _stepThreeSummary; }
            set
            {
                if (value == _stepThreeSummary)
                {
                    return;
                }
                _stepThreeSummary = value;
                RaisePropertyChanged(() => StepThreeSummary);
            }
        }

        private string _stepThreeSummaryToolTip = string.Empty;
        /// <summary>
        /// After a failed analysis start this holds the error text, so the step-three summary shows
        /// the reason on hover.
        /// </summary>
        public string StepThreeSummaryToolTip
        {
            get { return _stepThreeSummaryToolTip; }
            set
            {
                if (value == _stepThreeSummaryToolTip)
                {
                    return;
                }
                _stepThreeSummaryToolTip = value;
                RaisePropertyChanged(() => StepThreeSummaryToolTip);
            }
        }

        private StepTwoResultEnum _stepThreeResult = StepTwoResultEnum.Default;
        /// <summary>
        /// Step three covers both analysis and export progress, so this value moves to Running
        /// again when an export starts after a finished analysis.
        /// </summary>
        public StepTwoResultEnum StepThreeResult
        {
            get
            {
                return _stepThreeResult;
            }
            internal set
            {
                Set(() => StepThreeResult, ref _stepThreeResult, value);
            }
        }

        private bool _exportAllReportEnabled;
        /// <summary>
        /// Enabled only when at least one analysis job succeeded. Its value is passed to the
        /// full-screen view model when that view opens, and the view model's own copy is re-enabled
        /// separately when an export batch ends.
        /// </summary>
        public bool ExportAllReportEnabled
        {
            get { return _exportAllReportEnabled; }
            set
            {
                Set("ExportAllReportEnabled", ref _exportAllReportEnabled, value);
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                Set(() => IsExpanded, ref _isExpanded, value);
            }
        }
        #endregion
        private RelayCommand<object> _expandCommand;

        /// <summary>
        /// Toggles a result item's description tree, but only when that tree has children. The
        /// solution panel is always closed first, so at most one of the two panels is open, and
        /// IsAnyExpanded is then recomputed from both. The parameter must be a
        /// DiagAnalysisResultItem; any other object becomes null through the cast and the handler
        /// throws.
        /// </summary>
        public RelayCommand<object> ExpandCommand
        {
            get
            {
                return _expandCommand ??
                    (_expandCommand = new RelayCommand<object>(o =>
                    {
                        CornerLocation = 1;
                        LineLocation = 2;
                        DiagAnalysisResultItem result = o as DiagAnalysisResultItem;
                        result.IsSolExpanded = false;
                        if (result.DescriptionTree.Children.Count > 0)
                        {
                            result.IsExpanded = !result.IsExpanded;
                        }
                        result.IsAnyExpanded = result.IsExpanded || result.IsSolExpanded;
                    }));
            }
        }

        private RelayCommand _showProductListCommand;
        private ShowProductListView sp;

        /// <summary>
        /// Keeps one product list window. A visible window is activated and restored from the
        /// minimized state. A closed or never-opened one is replaced by a new window centered on
        /// the screen.
        /// </summary>
        public RelayCommand ShowProductListCommand
        {
            get
            {
                return _showProductListCommand ??
                    (_showProductListCommand = new RelayCommand(() =>
                    {
                        if (sp != null && sp.IsVisible)
                        {
                            sp.Activate();
                            sp.WindowState = WindowState.Normal;
                        }
                        else
                        {
                            sp = new ShowProductListView();
                            sp.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            sp.Show();
                        }
                    }));
            }
        }

        private RelayCommand<object> _newNetExpandCommand;

        /// <summary>
        /// Toggles a new-net item without the child-count check used for result items, and resets
        /// the marker positions to the description layout.
        /// </summary>
        public RelayCommand<object> NewNetExpandCommand
        {
            get
            {
                return _newNetExpandCommand ??
                    (_newNetExpandCommand = new RelayCommand<object>(o =>
                    {
                        CornerLocation = 1;
                        LineLocation = 2;
                        DiagAnalysisNewNetItem nn = o as DiagAnalysisNewNetItem;
                        nn.IsExpanded = !nn.IsExpanded;
                    }));
            }
        }

        private RelayCommand<object> _solExpandCommand;

        /// <summary>
        /// Mirror of ExpandCommand for the solution panel. It closes the description tree, then
        /// toggles the solution only when SolutionContent is not blank after trimming.
        /// IsAnyExpanded is recomputed only inside that branch.
        /// </summary>
        public RelayCommand<object> SolExpandCommand
        {
            get
            {
                return _solExpandCommand ??
                    (_solExpandCommand = new RelayCommand<object>(o =>
                    {
                        CornerLocation = 2;
                        LineLocation = 1;
                        DiagAnalysisResultItem result = o as DiagAnalysisResultItem;
                        result.IsExpanded = false;
                        if (result.DescriptionTree.SolutionContent.Trim() != "")
                        {
                            result.IsSolExpanded = !result.IsSolExpanded;
                            result.IsAnyExpanded = result.IsExpanded || result.IsSolExpanded;
                        }
                    }));
            }
        }

        private RelayCommand<object> _expandChildCommand;

        /// <summary>
        /// Toggles one node inside a description tree. Leaf nodes, which have no children, keep
        /// their state, so clicking them does nothing.
        /// </summary>
        public RelayCommand<object> ExpandChildCommand
        {
            get
            {
                return _expandChildCommand ??
                    (_expandChildCommand = new RelayCommand<object>(o =>
                    {
                        DiagDescripNodeItem diag = o as DiagDescripNodeItem;
                        if (diag.Children.Count > 0)
                        {
                            diag.IsExpanded = !diag.IsExpanded;
                        }
                    }));
            }
        }

        private RelayCommand _stepOneSelectDeviceCommand;

        /// <summary>
        /// Opens the device picker seeded with the current selection. It refuses while a diagnostic
        /// job is busy and asks before discarding earlier analysis results. After the picker
        /// confirms, it clears everything and keeps only non-COM devices. Step one counts as
        /// successful only if at least one device remains.
        /// </summary>
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                return _stepOneSelectDeviceCommand ??
                    (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            if (isDiagJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_select_device_later"), "通知");
                                return;
                            }
                            // isAllAnalysisFail becomes false only after some analysis job
                            // succeeded, so the discard confirmation appears only when there are
                            // results to lose.
                            if (!isAllAnalysisFail)
                            {
                                // The localized message takes "\r\n" as its format argument, which
                                // places a line break inside the question; every confirm of this
                                // kind below does the same.
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                            }
                            var selectDeviceView = new SelectDeviceListView();
                            var selectDeviceVM = selectDeviceView.DataContext as SelectDeviceListViewModel;
                            // The title differs between a first and a repeat selection, and the
                            // current CheckedDevices list is passed in. CleanEarlierResults runs
                            // only after the popup returns.
                            selectDeviceVM.InitParam(selectDeviceView,
                                CheckedDevices == null || CheckedDevices.Count == 0 ?
                                    LocalMessageManager.Instance.GetMessage("maintenance_check_please_choose")
                                    : LocalMessageManager.Instance.GetMessage("maintenance_check_please_again_choose"),
                                CheckedDevices);

                            if (_notifyService.ShowPopupEx(selectDeviceView))
                            {
                                // Cleaning happens only when the popup returned true, so
                                // cancelling the picker keeps all earlier state.
                                // SetCheckedDevChildrenCompositeNames then assigns the new non-COM
                                // devices to CheckedDevices.
                                CleanEarlierResults();
                                SetCheckedDevChildrenCompositeNames(selectDeviceVM.CheckedDevChildren);
                                if (!string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames))
                                {
                                    IsNextStepEnabled = true;
                                    StepOneResult = StepResultEnum.Success;
                                    // The summary is the localized prefix, the device count and
                                    // the localized suffix. For example, three remaining devices
                                    // give prefix + "3" + suffix, and the tooltip lists their
                                    // composite names.
                                    StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                                    StepOneSummaryToolTip = CheckedDevChildrenCompositeNames;
                                }
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            // EvleliaException carries an error code that is turned into a
                            // localized message, while any other exception shows its raw Message.
                            // All command handlers below follow this pattern.
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand _stepOneCreateTempDeviceCommand;

        /// <summary>
        /// Builds a single temporary device from the connection dialog. The dialog's values are
        /// copied field by field into the long-lived tempDeviceVm, with new Telnet, SSH and console
        /// sub-view models and proxies rebuilt from the dialog's ResultProxies. Earlier results are
        /// then cleared, and the new device becomes the only entry in CheckedDevices.
        /// </summary>
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                return _stepOneCreateTempDeviceCommand ??
                    (_stepOneCreateTempDeviceCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            if (isDiagJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_create_device_later"), "通知");
                                return;
                            }
                            if (!isAllAnalysisFail)
                            {
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                            }
                            tempDeviceWin = new NewTempDeviceView();
                            var tempDeviceW = tempDeviceWin.DataContext as NewTempDeviceViewModel;
                            tempDeviceW.InitParam(tempDeviceWin, false,
                                LocalMessageManager.Instance.GetMessage("maintenance_create_temp_device"), false);

                            if (_notifyService.ShowPopupEx(tempDeviceWin))
                            {
                                tempDeviceVm.SelectedConnectionType = tempDeviceW.SelectedConnectionType;
                                // Each connection type's user name, password and admin password
                                // are copied one property at a time into a new sub-view model held
                                // by tempDeviceVm. Settings for all three connection types are
                                // kept, whichever type was selected.
                                tempDeviceVm.TelnetVm = new ConnectionViewModel.TelnetConnectionViewModel(null);
                                tempDeviceVm.TelnetVm.UserName = tempDeviceW.TelnetVm.UserName;
                                tempDeviceVm.TelnetVm.Password = tempDeviceW.TelnetVm.Password;
                                tempDeviceVm.TelnetVm.AdminPassword = tempDeviceW.TelnetVm.AdminPassword;

                                tempDeviceVm.SshVm = new ConnectionViewModel.SshConnectionViewModel(null);
                                tempDeviceVm.SshVm.UserName = tempDeviceW.SshVm.UserName;
                                tempDeviceVm.SshVm.Password = tempDeviceW.SshVm.Password;
                                tempDeviceVm.SshVm.AdminPassword = tempDeviceW.SshVm.AdminPassword;

                                tempDeviceVm.ComVm = new ConnectionViewModel.ConsoleConnectionViewModel(null);
                                tempDeviceVm.ComVm.Port = tempDeviceW.ComVm.Port;
                                tempDeviceVm.ComVm.SelectedBaudRate = tempDeviceW.ComVm.SelectedBaudRate;
                                tempDeviceVm.ComVm.SelectedDataBits = tempDeviceW.ComVm.SelectedDataBits;
                                tempDeviceVm.ComVm.SelectedParity = tempDeviceW.ComVm.SelectedParity;
                                tempDeviceVm.ComVm.SelectedStopBits = tempDeviceW.ComVm.SelectedStopBits;

                                tempDeviceVm.DevicePort = tempDeviceW.DevicePort;
                                tempDeviceVm.DeviceAddress = tempDeviceW.DeviceAddress;
                                tempDeviceVm.DeviceName = tempDeviceW.DeviceName;
                                tempDeviceVm.IsProxyEnabled = tempDeviceW.IsProxyEnabled;
                                tempDeviceVm.IsAdminEnable = tempDeviceW.IsAdminEnable;
                                List<DeviceProxy> proxys = new List<DeviceProxy>();
                                // Each proxy configuration from the dialog becomes a DeviceProxy
                                // with the same level, type, login mode, IP, port and credentials.
                                // The resulting list feeds a new ProxiesViewModel on tempDeviceVm.
                                foreach (Common.DeviceProxyCfg p in tempDeviceW.ProxiesVm.ResultProxies)
                                {
                                    DeviceProxy proxy = new DeviceProxy(-20, p.ProxyLevel, p.ProxyType, p.LoginMode, p.IP, p.Port, p.UserName, p.Password);
                                    proxys.Add(proxy);
                                }
                                tempDeviceVm.ProxiesVm = new ConnectionViewModel.ProxiesViewModel(proxys, null);

                                // CleanEarlierResults runs after the copy but before the device is
                                // registered, because it empties CheckedDevices and resets
                                // isTempDevice. Running it later would wipe the new device.
                                CleanEarlierResults();
                                // A console connection is named by its COM port and any other
                                // connection by its trimmed address. For example, a device named
                                // Core on COM3 becomes "Core(COM3)".
                                if (tempDeviceVm.ConnectionType == ConnectionType.COM)
                                {
                                    NewTempDeviceCompositeName =
                                        string.Format("{0}({1})", tempDeviceVm.DeviceName, tempDeviceVm.SelectedComPort);
                                }
                                else
                                {
                                    NewTempDeviceCompositeName =
                                        string.Format("{0}({1})", tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress.Trim());
                                }
                                if (!string.IsNullOrWhiteSpace(NewTempDeviceCompositeName))
                                {
                                    // TempDevice takes the identifier, node, name, IP, login mode,
                                    // proxy flag, admin flag and modify time of ResultDevice, plus
                                    // fixed values for the remaining constructor arguments.
                                    TempDevice = new Device(tempDeviceVm.ResultDevice.DeviceID, tempDeviceVm.ResultDevice.NodeID, tempDeviceVm.ResultDevice.DeviceName
                                    , tempDeviceVm.ResultDevice.IP, tempDeviceVm.ResultDevice.LoginMode, tempDeviceVm.ResultDevice.ProxyEnabled
                                    , tempDeviceVm.ResultDevice.AdminAccessEnabled, tempDeviceVm.ResultDevice.ModifyTime, 1, false, false);
                                    if (CheckedDevices == null)
                                    {
                                        CheckedDevices = new List<Device>();
                                    }

                                    CheckedDevices.Add(TempDevice);
                                    IsNextStepEnabled = true;
                                    // isTempDevice is passed with tempDeviceVm to the connect and
                                    // collect service calls, and it selects the tempData folder
                                    // when an export finishes.
                                    isTempDevice = true;
                                    StepOneResult = StepResultEnum.Success;
                                    StepOneSummary = NewTempDeviceCompositeName;
                                    StepOneSummaryToolTip = NewTempDeviceCompositeName;
                                }
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }
        private RelayCommand _chooseDiagInfoCommand;
        /// <summary>
        /// Lets the user pick local diagnostic files instead of devices, switching the wizard into
        /// file mode. In that mode analysis works on selectedFiles rather than on collected grid
        /// rows, and only FileAnalysisEnabled is toggled during later work.
        /// </summary>
        public RelayCommand ChooseDiagInfoCommand
        {
            get
            {
                return _chooseDiagInfoCommand ??
                    (_chooseDiagInfoCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            if (isDiagJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_select_file_later"), "通知");
                                return;
                            }
                            bool isGo = false;
                            if (!isAllAnalysisFail)
                            {
                                isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                            }

                            OpenFileDialog openFiles = new OpenFileDialog();
                            //是否可以选择多个文件
                            openFiles.Multiselect = true;
                            //提示消息   
                            openFiles.Title = "选择诊断文件（最多支持选择10个）";
                            // The filter offers all files first and plain text files second; the
                            // ten-file limit in the title is enforced after the dialog closes.
                            openFiles.Filter = "All Files (*.*)|*.*|Text File (.txt)|*.txt";
                            if (openFiles.ShowDialog() == true)
                            {
                                // Earlier results are cleared before the ten-file limit is
                                // checked. An over-limit pick therefore also discards the previous
                                // selection and leaves file analysis disabled.
                                CleanEarlierResults();
                                if (openFiles.FileNames.Length > 10)
                                {
                                    _notifyService.ShowInfo("最多支持选择10个诊断文件，请重新选择！", "通知");
                                    return;
                                }
                                // One file stores its full path in DiagInfoPath. Several files
                                // store only their names, each followed by ";"; for example a.txt
                                // and b.txt give "a.txt;b.txt;". selectedFiles always receives
                                // full paths.
                                if (openFiles.FileNames.Length == 1)
                                {
                                    DiagInfoPath = openFiles.FileName;
                                    selectedFiles.Add(openFiles.FileName);
                                }
                                else
                                {
                                    foreach (string name in openFiles.SafeFileNames)
                                    {
                                        DiagInfoPath = DiagInfoPath + name + ";";
                                    }
                                    foreach (string name in openFiles.FileNames)
                                    {
                                        selectedFiles.Add(name);
                                    }
                                }

                                // The localized summary takes the number of chosen files as its
                                // format argument.
                                StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_select_several_file", openFiles.FileNames.Length.ToString());
                                StepOneSummaryToolTip = DiagInfoPath;
                                StepOneResult = StepResultEnum.Success;
                                FileAnalysisEnabled = true;
                                // A usage record is sent on a separate thread, so the command
                                // returns without waiting for it.
                                Thread dataRecordThread = new Thread(new ThreadStart(UserDataRecordThread));
                                dataRecordThread.Start();
                                // isTempDiagFile is static. It switches StartAnalysisCommand,
                                // DiagAnalysisForDiagCollect and the job handlers to file mode
                                // until CleanEarlierResults resets it.
                                isTempDiagFile = true;
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand<object> _dragFileCommand;
        /// <summary>
        /// Drag-over handler. It always shows the copy cursor and marks the event handled; the
        /// dragged content is checked only when it is dropped.
        /// </summary>
        public RelayCommand<object> DragFileCommand
        {
            get
            {
                return _dragFileCommand ??
                    (_dragFileCommand = new RelayCommand<object>((p) =>
                    {
                        (p as DragEventArgs).Effects = DragDropEffects.Copy;
                        (p as DragEventArgs).Handled = true;
                    }));
            }
        }

        private RelayCommand<object> _dropFileCommand;
        /// <summary>
        /// Drop counterpart of ChooseDiagInfoCommand. Unlike the dialog path, it checks the file
        /// count before clearing earlier results, so a rejected drop keeps the previous selection.
        /// For several files, DiagInfoPath lists full paths rather than bare names.
        /// </summary>
        public RelayCommand<object> DropFileCommand
        {
            get
            {
                return _dropFileCommand ??
                    (_dropFileCommand = new RelayCommand<object>((p =>
                    {
                        try
                        {
                            if (isDiagJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_select_file_later"), "通知");
                                return;
                            }
                            bool isGo = false;
                            if (!isAllAnalysisFail)
                            {
                                isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                            }
                            // Only file drops are accepted; dropped text or any other data format
                            // is reported and ignored.
                            if (!(p as DragEventArgs).Data.GetDataPresent(DataFormats.FileDrop))
                            {
                                _notifyService.ShowInfo("仅支持文件的拖放！", "通知");
                                return;
                            }
                            string[] strs = (string[])(p as DragEventArgs).Data.GetData(DataFormats.FileDrop);
                            // Zero files and more than ten files are both rejected with an error
                            // dialog, and the earlier state is left as it was.
                            if (strs.Length <= 0)
                            {
                                _notifyService.ShowError("未选取文件！", "错误");
                                return;
                            }
                            if (strs.Length > 10)
                            {
                                _notifyService.ShowError("至多选取10个文件！", "错误");
                                return;
                            }
                            CleanEarlierResults();
                            if (strs.Length == 1)
                            {
                                DiagInfoPath = strs[0];
                                selectedFiles.Add(strs[0]);
                            }
                            else
                            {
                                foreach (string name in strs)
                                {
                                    DiagInfoPath = DiagInfoPath + name + ";";
                                }
                                foreach (string name in strs)
                                {
                                    selectedFiles.Add(name);
                                }
                            }

                            StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_select_several_file", strs.Length.ToString());
                            StepOneSummaryToolTip = DiagInfoPath;
                            StepOneResult = StepResultEnum.Success;
                            FileAnalysisEnabled = true;
                            var dataRecordThread = new Thread(UserDataRecordThread);
                            dataRecordThread.Start();
                            isTempDiagFile = true;
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    })));
            }
        }

        /// <summary>
        /// Thread body that records one use of the diagnostic analysis module, with the fixed
        /// account constants and the current version. It is started from both file selection paths
        /// and once for each queued collect job.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("诊断分析"), "null", Constants.CURR_VERSION);
        }
        private RelayCommand _stepOneNextCommand;

        /// <summary>
        /// Moves from step one to step two. It resets step three, builds one grid row per device in
        /// CheckedDevices, expands step two in the Running state, and queues a connect job for
        /// every row through DiagGetModelForAllDevices.
        /// </summary>
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ??
                    (_stepOneNextCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            // The busy flag and the Next button are set before the confirmation
                            // dialog and restored if the user declines, so a declined confirm
                            // leaves step one usable.
                            IsNextStepEnabled = false;
                            isDiagJobBusying = true;
                            if (!isAllAnalysisFail)
                            {
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    IsNextStepEnabled = true;
                                    isDiagJobBusying = false;
                                    return;
                                }
                                else
                                {
                                    // Accepting resets isAllAnalysisFail, so later commands do not
                                    // ask again about the same results.
                                    isAllAnalysisFail = true;
                                }
                            }

                            // Old rows and sessions are dropped before new rows are built, so step
                            // two always starts from CheckedDevices alone.
                            DiagCollectionList.Clear();
                            diagAnalysisSessions.Clear();
                            StartAnalysisEnabled = false;
                            CollectAllEnabled = false;

                            StepThreeSummary = "";
                            StepThreeSummaryToolTip = "";
                            StepThreeResult = StepTwoResultEnum.Default;
                            ShallExpandStepThree = false;
                            StepThreeEnabled = false;
                            foreach (var d in CheckedDevices)
                            {
                                var dataGridItemDeviceDiagCollect = new DataGridItemDeviceDiagCollect(d);
                                DiagCollectionList.Add(dataGridItemDeviceDiagCollect);
                            }

                            ShallExpandStepOne = false;

                            StepTwoEnabled = true;
                            ShallExpandStepTwo = true;
                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_processing_tittle");
                            // The rows are copied into a separate list, and
                            // DiagGetModelForAllDevices iterates that list rather than the bound
                            // collection.
                            List<DataGridItemDeviceDiagCollect> diagCollectDevices = new List<DataGridItemDeviceDiagCollect>();
                            foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                            {
                                diagCollectDevices.Add(p);
                            }
                            DiagGetModelForAllDevices(diagCollectDevices);
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand<DataGridItemDeviceDiagCollect> _startOneCollectCommand;
        /// <summary>
        /// Starts collection for one connected row. After disabling that row's button, it scans the
        /// other connected rows and disables CollectAll too if none of them can still start. The
        /// row is then passed alone to DiagCollectForAllDevices.
        /// </summary>
        public RelayCommand<DataGridItemDeviceDiagCollect> StartOneCollectCommand
        {
            get
            {
                return _startOneCollectCommand ??
                    (_startOneCollectCommand = new RelayCommand<DataGridItemDeviceDiagCollect>(p =>
                    {
                        try
                        {
                            if (!isAllAnalysisFail)
                            {
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                                else
                                {
                                    isAllAnalysisFail = true;
                                    StepThreeSummary = string.Empty;
                                    StepThreeSummaryToolTip="";
                                    StepThreeResult = StepTwoResultEnum.Default;
                                    ShallExpandStepThree = false;
                                    StepThreeEnabled = false;
                                }
                            }
                            // Clearing the sessions drops analysis results computed before this
                            // collection, because the collected file will change.
                            if (diagAnalysisSessions != null)
                            {
                                diagAnalysisSessions.Clear();
                            }
                            IsNextStepEnabled = false;
                            StartAnalysisEnabled = false;
                            p.OneCollectEnabled = false;
                            isDiagJobBusying = true;
                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing_tittle");
                            // alterEnabled acts as a flag. It becomes 1 as soon as one connected
                            // row (DeviceLinkState 1) still has OneCollectEnabled, and the row
                            // just started is excluded because its button was turned off above.
                            int alterEnabled = 0;
                            foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                            {
                                if (d.DeviceLinkState == 1)
                                {
                                    if (d.OneCollectEnabled)
                                    {
                                        alterEnabled = 1;
                                        break;
                                    }
                                }
                            }
                            if (alterEnabled == 0)
                            {
                                CollectAllEnabled = false;
                            }
                            List<DataGridItemDeviceDiagCollect> diagCollectDevices = new List<DataGridItemDeviceDiagCollect>();
                            diagCollectDevices.Add(p);
                            DiagCollectForAllDevices(diagCollectDevices);
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand<DataGridItemDeviceDiagCollect> _stopOneCollectCommand;
        /// <summary>
        /// Asks one row's collect job to stop. The row shows Stopping at once, and
        /// JobCenter.StopJob receives a new JobBizDiagnosticCollect carrying only the row's device.
        /// A return of 2 is logged with the completed message and any other value with the stopped
        /// message. The row's final state is set by JobBizDiagnosticCollectComplete.
        /// </summary>
        public RelayCommand<DataGridItemDeviceDiagCollect> StopOneCollectCommand
        {
            get
            {
                return _stopOneCollectCommand ??
                    (_stopOneCollectCommand = new RelayCommand<DataGridItemDeviceDiagCollect>(p =>
                    {
                        try
                        {
                            p.OneStopEnabled = false;
                            int result;
                            // StopAll stays enabled only while some other connected row still has
                            // an enabled stop button.
                            int alterEnabled = 0;
                            foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                            {
                                if (d.DeviceLinkState == 1)
                                {
                                    if (d.OneStopEnabled)
                                    {
                                        alterEnabled = 1;
                                        break;
                                    }
                                }
                            }
                            if (alterEnabled == 0)
                            {
                                StopAllEnabled = false;
                            }


                            // The state text is also appended to CollectInfo on a new line, so
                            // each row keeps a running log of its collect steps.
                            p.CollectState = ProcessState.Stopping;
                            p.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_stopping");
                            p.CollectInfo = p.CollectInfo + "\r\n" + p.CollectStateDes;
                            JobBizDiagnosticCollect job = new JobBizDiagnosticCollect();
                            job.device = p.TargetDevice;
                            result = JobCenter.Instance.StopJob(job);
                            if (result == 2)
                            {
                                Lgr.Info(p.TargetDevice.DeviceId + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                            }
                            else
                            {
                                Lgr.Info(p.TargetDevice.DeviceId + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped"));
                            }

                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand _startCollectCommand;

        /// <summary>
        /// Collects from every connected row whose collect button is still enabled, disabling each
        /// chosen row's button first. Rows that are not connected (DeviceLinkState other than 1) or
        /// are already collecting are skipped.
        /// </summary>
        public RelayCommand StartCollectCommand
        {
            get
            {
                return _startCollectCommand ??
                    (_startCollectCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            if (!isAllAnalysisFail)
                            {
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                                else
                                {
                                    isAllAnalysisFail = true;
                                    StepThreeSummary = string.Empty;
                                    StepThreeSummaryToolTip = string.Empty;
                                    StepThreeResult = StepTwoResultEnum.Default;
                                    ShallExpandStepThree = false;
                                    StepThreeEnabled = false;
                                }
                            }
                            if (diagAnalysisSessions != null)
                            {
                                diagAnalysisSessions.Clear();
                            }
                            IsNextStepEnabled = false;
                            StartAnalysisEnabled = false;
                            CollectAllEnabled = false;
                            isDiagJobBusying = true;
                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing_tittle");
                            List<DataGridItemDeviceDiagCollect> diagCollectDevices = new List<DataGridItemDeviceDiagCollect>();
                            if (DiagCollectionList.Count != 0)
                            {
                                foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                                {
                                    if (p.DeviceLinkState == 1 && p.OneCollectEnabled)
                                    {
                                        p.OneCollectEnabled = false;
                                        diagCollectDevices.Add(p);
                                    }
                                }
                                DiagCollectForAllDevices(diagCollectDevices);
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand _stopCollectCommand;

        /// <summary>
        /// Stop-all counterpart of StopOneCollectCommand. Every connected row with an enabled stop
        /// button is marked Stopping and its job is asked to stop; the completion handler sets the
        /// final state.
        /// </summary>
        public RelayCommand StopCollectCommand
        {
            get
            {
                return _stopCollectCommand ??
                    (_stopCollectCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            StopAllEnabled = false;
                            if (DiagCollectionList.Count != 0)
                            {
                                int result;
                                foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                                {
                                    if (p.DeviceLinkState == 1 && p.OneStopEnabled)
                                    {
                                        p.OneStopEnabled = false;
                                        p.CollectState = ProcessState.Stopping;
                                        p.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_stopping");
                                        p.CollectInfo = p.CollectInfo + "\r\n" + p.CollectStateDes;
                                        JobBizDiagnosticCollect job = new JobBizDiagnosticCollect();
                                        job.device = p.TargetDevice;
                                        result = JobCenter.Instance.StopJob(job);

                                        if (result == 2)
                                        {
                                            Lgr.Info(p.TargetDevice.DeviceId + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                                        }
                                        else
                                        {
                                            Lgr.Info(p.TargetDevice.DeviceId + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped"));
                                        }
                                    }
                                }
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand _startAnalysisCommand;

        /// <summary>
        /// Starts step three. In device mode it analyzes rows whose collection ended Completed or
        /// Trouble and locks the step-two buttons. In file mode it builds a blank row for each
        /// selected path. The success flags are reset before DiagAnalysisForDiagCollect queues
        /// jobs, and on any exception the batch is marked failed and the buttons of the current
        /// mode come back.
        /// </summary>
        public RelayCommand StartAnalysisCommand
        {
            get
            {
                return _startAnalysisCommand ??
                    (_startAnalysisCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            if (isDiagJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_warn"), "通知");
                                return;
                            }
                            if (!isAllAnalysisFail)
                            {
                                bool isGo = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!isGo)
                                {
                                    return;
                                }
                                else
                                {
                                    StepThreeSummary = string.Empty;
                                    StepThreeSummaryToolTip = string.Empty;
                                    StepThreeResult = StepTwoResultEnum.Default;
                                    ShallExpandStepThree = false;
                                    StepThreeEnabled = false;
                                }
                            }
                            if (diagAnalysisSessions != null)
                            {
                                diagAnalysisSessions.Clear();
                            }

                            isDiagJobBusying = true;
                            StepThreeEnabled = false;
                            // Both flags start true. Each successful analysis clears
                            // isAllAnalysisFail and each failed one clears isAllAnalysisSuccess.
                            // After the batch, fail still true means no job succeeded, and success
                            // still true means no job failed.
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = true;
                            StepThreeResult = StepTwoResultEnum.Running;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_processing_tittle");
                            diagCollectList = new List<DataGridItemDeviceDiagCollect>();
                            string errorInfo = string.Empty;
                            // Device mode locks every step-one and step-two control while the
                            // analysis runs, including each row's own collect and stop buttons.
                            if (!isTempDiagFile)
                            {
                                StartAnalysisEnabled = false;
                                ShallExpandStepOne = false;
                                CollectAllEnabled = false;
                                StopAllEnabled = false;
                                IsNextStepEnabled = false;
                                foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                                {
                                    p.OneCollectEnabled = false;
                                    p.OneStopEnabled = false;
                                    // Trouble rows are included so that their failure appears as a
                                    // session. DiagAnalysisForDiagCollect gives them an error text
                                    // and queues no job for them.
                                    if ((p.CollectState == ProcessState.Completed) || (p.CollectState == ProcessState.Trouble))
                                    {
                                        diagCollectList.Add(p);
                                    }
                                }

                            }
                            else
                            {
                                FileAnalysisEnabled = false;
                                foreach (string name in selectedFiles)
                                {
                                    // A row built with the parameterless constructor has no
                                    // device; only DiagFileName is set, which is all the file-mode
                                    // branch of DiagAnalysisForDiagCollect reads.
                                    DataGridItemDeviceDiagCollect p = new DataGridItemDeviceDiagCollect();
                                    p.DiagFileName = name;
                                    diagCollectList.Add(p);
                                }
                            }
                            if (diagCollectList != null && diagCollectList.Count != 0)
                            {
                                DiagAnalysisForDiagCollect(diagCollectList);
                            }
                            if (errorInfo != string.Empty)
                            {
                                errorInfo = errorInfo.Remove(errorInfo.LastIndexOf(","));
                                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING), errorInfo));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING,
                                    errorInfo);
                            }
                        }
                        catch (EvleliaException ex1)
                        {
                            Lgr.Error(ex1);
                            // Recovery path. The batch is marked failed and released, step three
                            // shows the failure with the message as tooltip, and the mode's
                            // buttons are enabled again so the user can retry.
                            isDiagJobBusying = false;
                            StepThreeEnabled = false;
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = false;
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                            if (!isTempDiagFile)
                            {
                                StartAnalysisEnabled = true;
                                CollectAllEnabled = true;
                                IsNextStepEnabled = true;
                            }
                            else
                            {
                                FileAnalysisEnabled = true;
                            }
                            StepThreeSummaryToolTip = ex1.Message;
                            _notifyService.ShowError(ex1.Message, "错误");
                        }
                        catch (Exception ex2)
                        {
                            Lgr.Error(ex2);
                            isDiagJobBusying = false;
                            StepThreeEnabled = false;
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = false;
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                            if (!isTempDiagFile)
                            {
                                StartAnalysisEnabled = true;
                                CollectAllEnabled = true;
                                IsNextStepEnabled = true;
                            }
                            else
                            {
                                FileAnalysisEnabled = true;
                            }
                            StepThreeSummaryToolTip = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED), "错误");
                        }
                    }));
            }
        }
        private RelayCommand _fullScreenDisplay;

        /// <summary>
        /// Opens the results modally in a full-screen view, with its own view model built from the
        /// current session list and export flag. That view model is kept in the static davrfcdvm so
        /// the export completion handler can re-enable its export button. Its ExportEvent starts
        /// the same export as ExportReportCommand.
        /// </summary>
        public RelayCommand FullScreenDisplay
        {
            get
            {
                return _fullScreenDisplay ??
                    (_fullScreenDisplay = new RelayCommand(() =>
                    {
                        DiagnosticAnalysisViewResultFullScreenDisplayView davrfcd = new DiagnosticAnalysisViewResultFullScreenDisplayView();
                        DiagnosticAnalysisViewResultFullScreenDisplayViewModel vm = new DiagnosticAnalysisViewResultFullScreenDisplayViewModel(DiagAnalysisSessionList, ExportAllReportEnabled);
                        vm.ExportEvent += vm_ExportEvent;
                        davrfcd.DataContext = vm;
                        davrfcdvm = vm;
                        davrfcd.ShowDialog();
                    }));
            }
        }

        /// <summary>
        /// Handler for the full-screen view model's export request. The work is queued on the UI
        /// dispatcher with BeginInvoke, so it runs after this handler returns, and it then performs
        /// the same steps as ExportReportCommand.
        /// </summary>
        void vm_ExportEvent()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    isDiagJobBusying = true;
                    ExportAllReportEnabled = false;
                    exportErrorInfo = string.Empty;
                    isAllExportFail = true;
                    // Device mode locks the step-one and step-two buttons and each connected row's
                    // collect button while exporting; file mode locks only file analysis.
                    if (!isTempDiagFile)
                    {
                        IsNextStepEnabled = false;
                        CollectAllEnabled = false;
                        StartAnalysisEnabled = false;
                        foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                        {
                            if (p.DeviceLinkState == 1)
                            {
                                p.OneCollectEnabled = false;
                            }
                        }
                    }
                    else
                    {
                        FileAnalysisEnabled = false;
                    }
                    StepThreeResult = StepTwoResultEnum.Running;
                    StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_tittle");
                    DiagExportAllReports();
                }
                catch (EvleliaException ex)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    _notifyService.ShowError(ex.Message, "错误");
                }
            }));
        }
        private RelayCommand _exportReportCommand;

        /// <summary>
        /// Exports a report for every session that analyzed successfully. Buttons are locked here
        /// and unlocked in JobBizDiagnosticExportComplete once the last export job ends.
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ??
                    (_exportReportCommand = new RelayCommand(() =>
                    {
                        {
                            try
                            {
                                isDiagJobBusying = true;
                                ExportAllReportEnabled = false;
                                exportErrorInfo = string.Empty;
                                // isAllExportFail starts true and is cleared by the first
                                // successful export. exportErrorInfo starts empty and collects the
                                // error text of each failed export.
                                isAllExportFail = true;
                                if (!isTempDiagFile)
                                {
                                    IsNextStepEnabled = false;
                                    CollectAllEnabled = false;
                                    StartAnalysisEnabled = false;
                                    foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                                    {
                                        if (p.DeviceLinkState == 1)
                                        {
                                            p.OneCollectEnabled = false;
                                        }
                                    }
                                }
                                else
                                {
                                    FileAnalysisEnabled = false;
                                }
                                StepThreeResult = StepTwoResultEnum.Running;
                                StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_tittle");
                                DiagExportAllReports();
                            }
                            catch (EvleliaException ex)
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误");
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                                _notifyService.ShowError(ex.Message, "错误");
                            }
                        }
                    }));
            }
        }

        private RelayCommand _tipsCommand;

        /// <summary>
        /// Opens the tips window once and afterwards only activates and restores it, as long as
        /// tipsV is still set. The content comes from SetTipsList, with images resolved from the
        /// named assembly.
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ??
                    (_tipsCommand = new RelayCommand(() =>
                    {
                        if (tipsV == null)
                        {
                            tipsV = new TipsView();
                            TipsViewModel tipsViewModel = new TipsViewModel("诊断信息分析小技巧");
                            tipsViewModel.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", false);
                            tipsV.DataContext = tipsViewModel;
                            tipsV.Show();
                        }
                        else
                        {
                            tipsV.Activate();
                            tipsV.WindowState = WindowState.Normal;
                        }
                    }));
            }
        }
        /// <summary>
        /// Queues one connect job per row. Each row's device is first reserved through IResService
        /// with a message naming the row. A failed reservation marks the row failed
        /// (DeviceLinkState 2) with the reason. A successful one records the row in
        /// _dataGridConnectItems, marks it connecting (state 0) and adds a waiting JobItem to
        /// JobCenter. Rows whose device is already in the dictionary are skipped.
        /// </summary>
        private void DiagGetModelForAllDevices(List<DataGridItemDeviceDiagCollect> diagCollectDevices)
        {
            try
            {
                int number = diagCollectDevices.Count;
                BackgroundWorker[] bws = new BackgroundWorker[number];
                JobItem[] jis = new JobItem[number];
                Dictionary<DataGridItemDeviceDiagCollect, string> errorMessageDevices = new Dictionary<DataGridItemDeviceDiagCollect, string>();

                for (int i = 0; i < number; i++)
                {
                    // The static dictionary holds devices whose connect job is in flight. It is
                    // keyed by Device, and JobBizDiagnosticConnectComplete removes the entry when
                    // the job ends.
                    if (!_dataGridConnectItems.ContainsKey(diagCollectDevices[i].TargetDevice))
                    {
                        bws[i] = new BackgroundWorker();
                        bws[i].DoWork += JobBizDiagnosticConnectStart;
                        bws[i].RunWorkerCompleted += JobBizDiagnosticConnectComplete;
                        ResDevice resDevice = new ResDevice(diagCollectDevices[i].TargetDevice,
                            bws[i],
                            ResUsageType.Manual,
                            LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_IS_IN_COLLECTING, diagCollectDevices[i].ItemName));
                        string reason = "";
                        // The reason text returned by TryAddRes is logged, kept per row, and shown
                        // in the combined error dialog below.
                        if (!_resService.TryAddRes(resDevice, out reason))
                        {
                            Lgr.Error(reason);
                            errorMessageDevices.Add(diagCollectDevices[i], reason);
                        }
                        else
                        {
                            // The row is registered before the job is added, because
                            // JobBizDiagnosticConnectStart looks the row up by the job's device
                            // and would throw on a missing key.
                            _dataGridConnectItems[diagCollectDevices[i].TargetDevice] = diagCollectDevices[i];
                            diagCollectDevices[i].DeviceLinkState = 0;
                            diagCollectDevices[i].DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_processing");
                            JobBizDiagnosticConnect job = new JobBizDiagnosticConnect();
                            job.device = diagCollectDevices[i].TargetDevice;
                            jis[i] = new JobItem();
                            jis[i].JobState = JobItem.JobStateEnum.waiting;
                            jis[i].JobBizInfo = job;
                            jis[i].JobBw = bws[i];
                            JobCenter.Instance.AddJob(jis[i]);
                        }
                    }
                }
                string errorDeviceNames = "";
                foreach (DataGridItemDeviceDiagCollect d in errorMessageDevices.Keys)
                {
                    d.DeviceLinkState = 2;
                    d.DeviceLinkStateDecription = errorMessageDevices[d];
                    errorDeviceNames = errorDeviceNames + d.DeviceLinkStateDecription + "\r\n";
                }
                // All reservation failures are reported together in one error dialog, one reason
                // per line.
                if (errorMessageDevices.Count > 0)
                {
                    _notifyService.ShowError(errorDeviceNames, "错误");
                }
                // If every row failed to reserve, no job was queued and no completion handler will
                // finish the step, so it is finished here. For example, three rows with three
                // failures take this branch, while three rows with two failures wait for the one
                // queued job.
                if (errorMessageDevices.Count == number)
                {
                    StepTwoResult = StepTwoResultEnum.Success;
                    StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed_tittle");
                    isDiagJobBusying = false;
                    IsNextStepEnabled = true;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                // Coded exceptions are logged and rethrown, while any other exception becomes
                // ADD_DIAG_CONNECT_JOB_ERROR. The calling command shows either as a localized
                // message.
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_CONNECT_JOB_ERROR);
            }
        }

        #region gettredevice

        /// <summary>
        /// Worker-thread body of a connect job. It looks up the row for the job's device in
        /// _dataGridConnectItems and asks the service for the device version. Exceptions become a
        /// JobResult with an error code and localized text, so the completion handler can always
        /// cast e.Result to JobResult.
        /// </summary>
        private void JobBizDiagnosticConnectStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                JobBizDiagnosticConnect theJob = (JobBizDiagnosticConnect)e.Argument;
                e.Result = _diagAnalysisService.GetDeviceVersion(_dataGridConnectItems[theJob.device], bw, e, isTempDevice, tempDeviceVm);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = ex.ErrorCode;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                e.Result = jobRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = EvleliaMaintenanceErrorCode.START_CONNECT_JOB_ERROR;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_CONNECT_JOB_ERROR);
                e.Result = jobRes;
            }
        }

        /// <summary>
        /// Finishes one connect job under lock(this). A zero ErrorCode marks the row connected
        /// (state 1) and enables its collect button; otherwise the row gets state 2 and the error
        /// text. Grid updates go through Dispatcher.Invoke, which waits for the UI thread. When no
        /// connect job is left, step two is marked done and CollectAll is enabled if any row
        /// connected. Finally, the device reservation is released and the job is marked finished.
        /// </summary>
        private void JobBizDiagnosticConnectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                // The JobItem is looked up by its worker, and its JobBizInfo gives the device that
                // identifies the grid row.
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizDiagnosticConnect jobBizDiagnosticConnect = (JobBizDiagnosticConnect)jobItem.JobBizInfo;
                lock (this)
                {
                    // An ErrorCode of 0 means success for every job type handled in this class.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed"));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                                {
                                    if (d.TargetDevice == jobBizDiagnosticConnect.device)
                                    {
                                        d.DeviceLinkState = 1;
                                        d.DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed");
                                        d.OneCollectEnabled = true;
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                        // The success path removes the device after the dispatcher call; the
                        // failure path removes it inside that call. Either way the removal happens
                        // before the emptiness check below.
                        _dataGridConnectItems.Remove(jobBizDiagnosticConnect.device);
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                                {
                                    if (d.TargetDevice == jobBizDiagnosticConnect.device)
                                    {
                                        if (_dataGridConnectItems.ContainsKey(d.TargetDevice))
                                        {
                                            _dataGridConnectItems.Remove(d.TargetDevice);
                                        }
                                        d.DeviceLinkStateDecription = ((JobResult)e.Result).ErrorDesc;
                                        d.DeviceLinkState = 2;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                    }
                    // An empty dictionary means this was the last connect job still in flight,
                    // including jobs started by an earlier batch.
                    if (_dataGridConnectItems.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                StepTwoResult = StepTwoResultEnum.Success;
                                StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed_tittle");
                                foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                                {
                                    if (p.DeviceLinkState == 1)
                                    {
                                        CollectAllEnabled = true;
                                        break;
                                    }
                                }
                                isDiagJobBusying = false;
                                IsNextStepEnabled = true;
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));

                    }
                    // DeleteRes releases the reservation that TryAddRes made for this worker in
                    // DiagGetModelForAllDevices.
                    _resService.DeleteRes(bw);
                    jobItem.JobState = JobItem.JobStateEnum.finish;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// Queues a collect job for each given row after a support check. Models starting with
        /// "ZALMETIX" go through SupportDeviceCheck and all others through SupportDeviceCheckDHHK,
        /// and each row takes the resulting DiagTool either way. Unsupported models are listed once
        /// each in a confirmation. Declining resets the unsupported rows and continues with the
        /// supported ones only, or ends the step if there are none; accepting keeps every row.
        /// Queuing then mirrors DiagGetModelForAllDevices.
        /// </summary>
        private void DiagCollectForAllDevices(List<DataGridItemDeviceDiagCollect> diagCollectDevices)
        {
            try
            {
                string notCollecetDevice = string.Empty;
                List<DataGridItemDeviceDiagCollect> supportDevices = new List<DataGridItemDeviceDiagCollect>();
                List<string> notSupportDeviceNames = new List<string>();
                //记录选择的所有设备对应的诊断工具
                foreach (DataGridItemDeviceDiagCollect d in diagCollectDevices)
                {
                    SupportCheckResult supportCheckResult;
                    if (d.DeviceModel.StartsWith("ZALMETIX"))
                    {
                        supportCheckResult = SupportDeviceCheck(d.DeviceModel);
                    }
                    else
                    {
                        supportCheckResult = SupportDeviceCheckDHHK(d.DeviceModel);
                    }
                    d.DiagTool = supportCheckResult.DiagTool;
                    if (supportCheckResult.IsSupport == false)
                    {
                        if (!notSupportDeviceNames.Contains(d.DeviceModel))
                        {
                            notSupportDeviceNames.Add(d.DeviceModel);
                            // The name shown drops the first four and last seven characters of
                            // models at least 11 characters long; for example, a 20-character
                            // model keeps characters 4 through 12. Shorter models are shown whole,
                            // and each name ends with "; ".
                            notCollecetDevice = notCollecetDevice + (d.DeviceModel.Length >= 11 ? d.DeviceModel.Substring(4, d.DeviceModel.Length - 11) : d.DeviceModel) + "; ";
                        }
                    }
                    else
                    {
                        supportDevices.Add(d);
                    }
                }
                if (notCollecetDevice != string.Empty)
                {
                    // Substring removes the final "; " before the list is put into the localized
                    // question, which takes "\r\n" as its second argument.
                    if (!_notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_unsupport_device"), notCollecetDevice.Substring(0, notCollecetDevice.Length - 2), "\r\n"), "请确认"))
                    {
                        foreach (DataGridItemDeviceDiagCollect p in diagCollectDevices)
                        {
                            if (!supportDevices.Contains(p))
                            {
                                p.OneCollectEnabled = true;
                                p.OneStopEnabled = false;
                                // Only rows that never started get the not-supported text; rows
                                // with an earlier collect result keep their description.
                                if (p.CollectState == ProcessState.Ready)
                                {
                                    p.CollectInfo = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_unsupport_unbegin");
                                    p.CollectStateDes = p.CollectInfo;
                                }
                            }
                        }
                        // With no supported rows nothing is queued, so the step is reset here.
                        // StartAnalysis is re-enabled if any given row already holds a completed
                        // collection.
                        if (supportDevices.Count == 0)
                        {
                            foreach (DataGridItemDeviceDiagCollect p in diagCollectDevices)
                            {
                                if (p.CollectState == ProcessState.Completed)
                                {
                                    StartAnalysisEnabled = true;
                                }
                            }
                            CollectAllEnabled = true;
                            isDiagJobBusying = false;
                            IsNextStepEnabled = true;
                            StepTwoResult = StepTwoResultEnum.Default;
                            StepTwoSummary = string.Empty;
                            return;
                        }
                        else
                        {
                            // Declining narrows the batch to the supported rows; accepting leaves
                            // diagCollectDevices as passed, so unsupported models are collected
                            // with their fallback tool.
                            diagCollectDevices = supportDevices;
                        }
                    }
                }

                int number = diagCollectDevices.Count;
                BackgroundWorker[] bws = new BackgroundWorker[number];
                JobItem[] jis = new JobItem[number];
                Dictionary<DataGridItemDeviceDiagCollect, string> errorMessageDevices = new Dictionary<DataGridItemDeviceDiagCollect, string>();

                for (int i = 0; i < number; i++)
                {
                    // A device already in _dataGridCollectItems has a collect job running and is
                    // skipped without a reservation attempt.
                    if (!_dataGridCollectItems.ContainsKey(diagCollectDevices[i].TargetDevice))
                    {
                        diagCollectDevices[i].OneCollectEnabled = false;
                        bws[i] = new BackgroundWorker();
                        // The worker accepts cancellation, and JobBizDiagnosticCollectComplete
                        // handles that case through e.Cancelled.
                        bws[i].WorkerSupportsCancellation = true;
                        bws[i].WorkerReportsProgress = true;
                        bws[i].DoWork += JobBizDiagnosticCollectStart;
                        bws[i].RunWorkerCompleted += JobBizDiagnosticCollectComplete;

                        ResDevice resDevice = new ResDevice(diagCollectDevices[i].TargetDevice,
                            bws[i],
                            ResUsageType.Manual,
                            LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_IS_IN_COLLECTING, diagCollectDevices[i].ItemName));
                        string reason = "";
                        if (!_resService.TryAddRes(resDevice, out reason))
                        {
                            Lgr.Error(reason);
                            errorMessageDevices.Add(diagCollectDevices[i], reason);
                        }
                        else
                        {
                            //服务器每天收集诊断信息工具的使用量
                            Thread dataRecordThread = new Thread(new ThreadStart(UserDataRecordThread));
                            // One module usage record is sent for each queued collect job, on its
                            // own thread.
                            dataRecordThread.Start();

                            // The row is registered before the job is added, because
                            // JobBizDiagnosticCollectStart reads it from this dictionary by
                            // device.
                            _dataGridCollectItems[diagCollectDevices[i].TargetDevice] = diagCollectDevices[i];

                            diagCollectDevices[i].CollectState = ProcessState.Starting;
                            diagCollectDevices[i].CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_starting");
                            diagCollectDevices[i].CollectInfo = diagCollectDevices[i].CollectStateDes;
                            JobBizDiagnosticCollect job = new JobBizDiagnosticCollect();
                            job.device = diagCollectDevices[i].TargetDevice;
                            jis[i] = new JobItem();
                            jis[i].JobState = JobItem.JobStateEnum.waiting;
                            jis[i].JobBizInfo = job;
                            jis[i].JobBw = bws[i];
                            JobCenter.Instance.AddJob(jis[i]);
                        }
                    }
                }
                string errorDeviceNames = "";
                foreach (DataGridItemDeviceDiagCollect d in errorMessageDevices.Keys)
                {
                    // Rows whose reservation failed end in Trouble, with the reason appended to
                    // their log and their collect button enabled again.
                    d.CollectState = ProcessState.Trouble;
                    d.CollectStateDes = errorMessageDevices[d];
                    d.CollectInfo += d.CollectStateDes;
                    d.OneCollectEnabled = true;
                    d.OneStopEnabled = false;
                    errorDeviceNames = errorDeviceNames + d.CollectStateDes + "\r\n";
                }
                if (errorMessageDevices.Count > 0)
                {
                    _notifyService.ShowError(errorDeviceNames, "错误");
                    CollectAllEnabled = true;
                }
                // The static dictionary also counts collect jobs started earlier, so StopAll stays
                // enabled while any collection is running. If none is, the step is finished here,
                // because no completion handler will run for this call.
                if (_dataGridCollectItems.Count > 0)
                {
                    StopAllEnabled = true;
                }
                else
                {
                    CollectAllEnabled = true;
                    StopAllEnabled = false;
                    IsNextStepEnabled = true;
                    StepTwoResult = StepTwoResultEnum.Success;
                    StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed_tittle");
                    isDiagJobBusying = false;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                // Same error handling as DiagGetModelForAllDevices, with
                // ADD_DIAG_COLLECT_JOB_ERROR for uncoded exceptions.
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_COLLECT_JOB_ERROR);
            }
        }

        /// <summary>
        /// Finds the diagnostic tool for a model in the embedded SupportDeviceList.xml. Models
        /// containing "Release" are matched only in series CR16KV5, when the character after
        /// "Release " is 6, or in CR16KV7 otherwise. Other models are matched in every series,
        /// honoring an optional version attribute. Unlisted types get a default tool chosen by type
        /// prefix, and a usage record with tool and model is sent on a separate thread.
        /// </summary>
        private SupportCheckResult SupportDeviceCheck(string deviceModel)
        {

            // The type to match is the text before " CMW" minus its first nine characters, trimmed
            // and lower-cased; for example "ZALMETIX S5130 CMW V7" gives "s5130". Without " CMW",
            // IndexOf returns -1 and Remove throws ArgumentOutOfRangeException, and fewer than
            // nine characters before it make Substring throw likewise.
            string compareStr = deviceModel.Remove(deviceModel.IndexOf(" CMW")).Substring(9).Trim().ToLower();
            Assembly assembly = Assembly.GetExecutingAssembly();
            //打开xml文件
            XmlDocument m_xmlDoc = new XmlDocument();
            // With XmlResolver set to null the resource loads without resolving external entities
            // or DTDs.
            m_xmlDoc.XmlResolver = null;
            using (Stream resStream = assembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.SupportDeviceList.xml"))
            {
                m_xmlDoc.Load(resStream);
            }
            //获取节点list
            XmlNodeList list = m_xmlDoc.SelectNodes("zalmetixDevices/series");
            SupportCheckResult result = new SupportCheckResult();
            result.IsSupport = false;
            if (deviceModel.Contains("Release"))
            {
                // IndexOf("Release") + 8 points one character past "Release" and the character
                // after it, so "... Release 6xyz" yields "6". A model ending right after "Release"
                // makes Substring throw.
                if (deviceModel.Substring(deviceModel.IndexOf("Release") + 8, 1).Trim().ToLower().Equals("6"))
                {
                    foreach (XmlNode node in list)
                    {
                        if (node.Attributes["name"].Value == "CR16KV5")
                        {
                            foreach (XmlNode data in node)
                            {
                                //获取指定属性的值
                                if (compareStr.Equals(data.Attributes["type"].Value.Trim().ToLower()))
                                {
                                    result.IsSupport = true;
                                    result.DiagTool = node.Attributes["name"].Value;
                                    break;
                                }
                            }
                        }
                        if (result.IsSupport)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    foreach (XmlNode node in list)
                    {
                        if (node.Attributes["name"].Value == "CR16KV7")
                        {
                            foreach (XmlNode data in node)
                            {
                                //获取指定属性的值
                                if (compareStr.Equals(data.Attributes["type"].Value.Trim().ToLower()))
                                {
                                    result.IsSupport = true;
                                    result.DiagTool = node.Attributes["name"].Value;
                                    break;
                                }
                            }
                        }
                        if (result.IsSupport)
                        {
                            break;
                        }
                    }
                }

            }
            else
            {
                foreach (XmlNode node in list)
                {
                    foreach (XmlNode data in node)
                    {
                        //获取指定属性的值
                        if (compareStr.Equals(data.Attributes["type"].Value.Trim().ToLower()))
                        {
                            if ((data as XmlElement).HasAttribute("version"))
                            {
                                // The last two characters of the model are compared
                                // case-insensitively with the version attribute; for example "V7"
                                // comes from "... CMW V7". The inner loop stops at the first type
                                // match whether or not the version matched, and the outer loop
                                // then tries the next series.
                                if (deviceModel.Substring(deviceModel.Length - 2).Trim().ToLower().Equals(data.Attributes["version"].Value.Trim().ToLower()))
                                {
                                    result.IsSupport = true;
                                    result.DiagTool = node.Attributes["name"].Value;
                                }
                                break;
                            }
                            else
                            {
                                result.IsSupport = true;
                                result.DiagTool = node.Attributes["name"].Value;
                                break;
                            }
                        }
                    }
                    if (result.IsSupport)
                    {
                        break;
                    }
                }
            }
            // Default tools by type prefix: "wa", "wb" and "la" give WLCU, "er" and "msr" give
            // MidMSRV7, "sec" gives Security, and anything else gives MidSwitch. IsSupport stays
            // false, so the collect step still lists the model as unsupported.
            if (result.IsSupport == false)
            {
                //不在支持产品列表中的设备，按产品型号前缀选取默认的诊断工具
                if (compareStr.StartsWith("wa") || compareStr.StartsWith("wb") || compareStr.StartsWith("la"))
                {
                    result.DiagTool = "WLCU";
                }
                else if (compareStr.StartsWith("er") || compareStr.StartsWith("msr"))
                {
                    result.DiagTool = "MidMSRV7";
                }
                else if (compareStr.StartsWith("sec"))
                {
                    result.DiagTool = "Security";
                }
                else
                {
                    result.DiagTool = "MidSwitch";
                }
            }
            // The record runs on its own thread and receives a two-element string array of tool
            // and model, which is the shape UserDiagDataRecordThread casts to.
            Thread dataRecordThread = new Thread(new ParameterizedThreadStart(UserDiagDataRecordThread));
            dataRecordThread.Start(new string[] { result.DiagTool, deviceModel });
            return result;
        }

        /// <summary>
        /// Same lookup against the embedded SupportDeviceListDHHK.xml, without the release or
        /// version rules. A model beginning with the tested three-letter prefix loses its first
        /// four characters; any other model is only trimmed and lower-cased. The same prefix
        /// defaults and usage record apply.
        /// </summary>
        private SupportCheckResult SupportDeviceCheckDHHK(string deviceModel)
        {
            string compareStr;
            if (deviceModel.StartsWith("HIK"))
            {
                compareStr = deviceModel.Substring(4).Trim().ToLower();
            }
            else
            {
                compareStr = deviceModel.Trim().ToLower();
            }

            Assembly assembly = Assembly.GetExecutingAssembly();
            //打开xml文件
            XmlDocument m_xmlDoc = new XmlDocument();
            m_xmlDoc.XmlResolver = null;
            using (Stream resStream = assembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.SupportDeviceListDHHK.xml"))
            {
                m_xmlDoc.Load(resStream);
            }
            //获取节点list
            XmlNodeList list = m_xmlDoc.SelectNodes("zalmetixDevices/series");
            SupportCheckResult result = new SupportCheckResult();
            result.IsSupport = false;
            foreach (XmlNode node in list)
            {
                foreach (XmlNode data in node)
                {
                    //获取指定属性的值
                    if (compareStr.Equals(data.Attributes["type"].Value.Trim().ToLower()))
                    {
                        result.IsSupport = true;
                        result.DiagTool = node.Attributes["name"].Value;
                        break;
                    }
                }
                if (result.IsSupport)
                {
                    break;
                }
            }

            if (result.IsSupport == false)
            {
                //不在支持产品列表中的设备，按产品型号前缀选取默认的诊断工具
                if (compareStr.StartsWith("wa") || compareStr.StartsWith("wb") || compareStr.StartsWith("la"))
                {
                    result.DiagTool = "WLCU";
                }
                else if (compareStr.StartsWith("er") || compareStr.StartsWith("msr"))
                {
                    result.DiagTool = "MidMSRV7";
                }
                else if (compareStr.StartsWith("sec"))
                {
                    result.DiagTool = "Security";
                }
                else
                {
                    result.DiagTool = "MidSwitch";
                }
            }
            Thread dataRecordThread = new Thread(new ParameterizedThreadStart(UserDiagDataRecordThread));
            dataRecordThread.Start(new string[] { result.DiagTool, deviceModel });
            return result;
        }

        /// <summary>
        /// Thread body for the diag_data usage record. obj must be a string array whose first item
        /// is the tool name, turned into an ID by Helper.GetDiagID, and whose second item is the
        /// model.
        /// </summary>
        private void UserDiagDataRecordThread(object obj)
        {
            string[] strs = (string[])obj;
            _userRecordService.RecordUserData("diag_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, Util.Helper.GetDiagID(strs[0]), strs[1], Constants.CURR_VERSION);
        }

        /// <summary>
        /// Worker-thread body of a collect job. It first marks the matching row Processing and
        /// enables its stop button through a blocking Dispatcher.Invoke, then runs the collection
        /// for the row stored in _dataGridCollectItems. Errors become a JobResult as in the connect
        /// job, with START_COLLECT_JOB_ERROR for uncoded exceptions.
        /// </summary>
        private void JobBizDiagnosticCollectStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;

                JobBizDiagnosticCollect theJob = (JobBizDiagnosticCollect)e.Argument;
                lock (this)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                            {
                                // The null check skips rows without a device, such as the blank
                                // rows built in file mode.
                                if (d.TargetDevice == theJob.device && d.TargetDevice != null)
                                {
                                    d.CollectState = ProcessState.Processing;
                                    d.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing");
                                    d.CollectInfo = d.CollectInfo + "\r\n" + d.CollectStateDes;
                                    d.OneStopEnabled = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }));
                }
                e.Result = _diagAnalysisService.DiagCollectForOneDevice(_dataGridCollectItems[theJob.device], bw, e, isTempDevice, tempDeviceVm);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = ex.ErrorCode;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                e.Result = jobRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = EvleliaMaintenanceErrorCode.START_COLLECT_JOB_ERROR;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_COLLECT_JOB_ERROR);
                e.Result = jobRes;
            }
        }

        /// <summary>
        /// Finishes one collect job under lock(this). e.Cancelled is checked first, because
        /// RunWorkerCompletedEventArgs throws when Result is read after cancellation. A cancelled
        /// job leaves the row Stopped, a zero ErrorCode leaves it Completed, and any other result
        /// leaves it in Trouble with the error text. Stopped and failed rows have their diagnostic
        /// file deleted if it exists. Every case removes the device from _dataGridCollectItems
        /// before the count check below.
        /// </summary>
        private void JobBizDiagnosticCollectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizDiagnosticCollect jobBizDiagnosticCollect = (JobBizDiagnosticCollect)jobItem.JobBizInfo;
                lock (this)
                {
                    if (e.Cancelled)
                    {

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                                {
                                    if (d.TargetDevice == jobBizDiagnosticCollect.device)
                                    {
                                        if (_dataGridCollectItems.ContainsKey(d.TargetDevice))
                                        {
                                            _dataGridCollectItems.Remove(d.TargetDevice);
                                        }
                                        d.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped");
                                        d.CollectInfo = d.CollectInfo + "\r\n" + d.CollectStateDes;
                                        d.OneCollectEnabled = true;
                                        d.OneStopEnabled = false;
                                        d.CollectState = ProcessState.Stopped;
                                        // The file is deleted on the UI thread inside the Invoke,
                                        // and a failure there is only logged.
                                        if (File.Exists(d.DiagFileName))
                                        {
                                            File.Delete(d.DiagFileName);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                    }
                    else if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                                {
                                    if (d.TargetDevice == jobBizDiagnosticCollect.device)
                                    {
                                        d.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed");
                                        d.CollectInfo = d.CollectInfo + "\r\n" + d.CollectStateDes;
                                        d.OneCollectEnabled = true;
                                        d.OneStopEnabled = false;
                                        d.CollectState = ProcessState.Completed;
                                        break;
                                    }
                                }
                                _dataGridCollectItems.Remove(jobBizDiagnosticCollect.device);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                                {
                                    if (d.TargetDevice == jobBizDiagnosticCollect.device)
                                    {
                                        if (_dataGridCollectItems.ContainsKey(d.TargetDevice))
                                        {
                                            _dataGridCollectItems.Remove(d.TargetDevice);
                                        }
                                        d.CollectStateDes = ((JobResult)e.Result).ErrorDesc;
                                        d.CollectInfo = d.CollectInfo + "\r\n" + d.CollectStateDes;
                                        d.OneCollectEnabled = true;
                                        d.OneStopEnabled = false;
                                        d.CollectState = ProcessState.Trouble;
                                        if (File.Exists(d.DiagFileName))
                                        {
                                            File.Delete(d.DiagFileName);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                    }
                    // CollectAll is enabled after every collect completion, not only after the
                    // last one.
                    CollectAllEnabled = true;
                    // When the last collect job ends, step two is marked successful, and
                    // StartAnalysis is enabled if any row has something to analyze, Trouble rows
                    // included.
                    if (_dataGridCollectItems.Count == 0)
                    {
                        StepTwoResult = StepTwoResultEnum.Success;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed_tittle");
                        foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                        {
                            if ((p.CollectState == ProcessState.Completed) || (p.CollectState == ProcessState.Trouble))
                            {
                                StartAnalysisEnabled = true;
                                break;
                            }
                        }
                        StopAllEnabled = false;
                        IsNextStepEnabled = true;
                        isDiagJobBusying = false;
                    }
                }
                // The reservation made by DiagCollectForAllDevices is released outside the lock,
                // after the row update.
                _resService.DeleteRes(bw);
                jobItem.JobState = JobItem.JobStateEnum.finish;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        /// <summary>
        /// Builds one DiagAnalysisSession per row and queues an analysis job for each session that
        /// passed its checks. Device sessions take their details from the row and fail if
        /// collection did not complete or the file is gone. File sessions read the version block of
        /// the file, identify the platform and pick a tool. Failed sessions get AnalysisSuccess
        /// false and no job. If no job was queued, results are published and step three finishes
        /// here.
        /// </summary>
        private void DiagAnalysisForDiagCollect(List<DataGridItemDeviceDiagCollect> diagCollectList)
        {
            try
            {
                bool isAnalysisNone = true;
                foreach (DataGridItemDeviceDiagCollect d in diagCollectList)
                {
                    DiagAnalysisSession session = new DiagAnalysisSession();
                    if (!isTempDiagFile)
                    {
                        session.DiagName = d.DiagFileName;
                        Lgr.Debug("Analysis file name: " + session.DiagName);
                        // Device sessions are named "DeviceName(DeviceAddress)" and carry the CPU,
                        // version, memory and storage details gathered on the row.
                        session.DeviceName = d.TargetDevice.DeviceName + "(" + d.TargetDevice.DeviceAddress + ")";
                        session.DiagTool = d.DiagTool;
                        Lgr.Info("Generate analysis program: " + session.DiagTool);
                        session.CpuInfo = d.CpuInfo;
                        session.DeviceInformation = d.VersionInfo;
                        session.MemoryInfo = d.MemoryInfo;
                        session.StorageInfo = d.StorageInfo;
                        if (d.CollectState != ProcessState.Completed)
                        {
                            // A row that did not complete passes on its collect error text, or a
                            // fixed failure text when the row has none.
                            session.ErrorInfo = string.IsNullOrWhiteSpace(d.CollectStateDes) ? "收集失败！" : d.CollectStateDes;
                        }
                        else if (!File.Exists(session.DiagName))
                        {
                            session.ErrorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING, session.DiagName);
                        }
                    }
                    else
                    {
                        session.DiagName = d.DiagFileName;
                        session.IsTempDiagFile = true;
                        // File sessions are named by the part of the path after the last directory
                        // separator.
                        session.DeviceName = d.DiagFileName.Substring(d.DiagFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        if (!File.Exists(session.DiagName))
                        {
                            Lgr.Error(session.DiagName + " is not existing!");
                            session.ErrorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING, session.DiagName);
                        }
                        else
                        {
                            // Only the block after "display version" is read, as ReadFromFile
                            // describes. An empty or whitespace block marks the file as not a
                            // valid diagnostic file.
                            string startFileContent = ReadFromFile(d.DiagFileName);
                            if (string.IsNullOrWhiteSpace(startFileContent))
                            {
                                session.ErrorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE);
                            }
                            else
                            {
                                #region 判断是否是正确的诊断信息文件
                                //正确的诊断信息文件的特征“Comware Software , Version ***”

                                Regex dataRegex1 = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);

                                // The first group of the uptime line, meaning the text before "
                                // uptime", is taken as the model. Multiline mode lets that line
                                // sit anywhere in the block.
                                Regex dataRegex2 = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                                // normalError only records which check failed. Any non-zero value
                                // sends the file to the second platform check below, and the value
                                // is not used otherwise.
                                int normalError = 0;
                                //H3C产品
                                if (dataRegex2.IsMatch(startFileContent))
                                {
                                    if (dataRegex1.IsMatch(startFileContent))
                                    {
                                        //拿到产品型号，查找出该产品对应的分析工具 
                                        string deviceModel = dataRegex2.Match(startFileContent).Groups[1].ToString().Trim();
                                        // Models get the "ZALMETIX " prefix if it is missing, so
                                        // the nine-character cut in SupportDeviceCheck removes
                                        // exactly that prefix.
                                        if (!deviceModel.ToUpper().StartsWith("ZALMETIX "))
                                        {
                                            deviceModel = "ZALMETIX " + deviceModel;
                                        }
                                        Lgr.Debug("device model: " + deviceModel);
                                        var deviceVersion = _diagAnalysisService.GetDeviceVersion(startFileContent);
                                        // The service's version string is appended after " CMW V":
                                        // for CR16 models everything after its first three
                                        // characters, otherwise only its fourth character. This
                                        // supplies the " CMW" marker and the trailing characters
                                        // that SupportDeviceCheck needs.
                                        Regex cr16K = new Regex(@".*(ZALMETIX\s+CR16[0-9]+\s*)", RegexOptions.IgnoreCase);
                                        //CR16K系列需保留完整的版本号
                                        if (cr16K.IsMatch(deviceModel))
                                        {
                                            deviceModel = deviceModel + " CMW V" + deviceVersion.Substring(3);
                                        }
                                        else
                                        {
                                            deviceModel = deviceModel + " CMW V" + deviceVersion.Substring(3, 1);
                                        }

                                        session.DiagTool = SupportDeviceCheck(deviceModel).DiagTool;
                                        Lgr.Info("Generate analysis program: " + session.DiagTool);
                                    }
                                    else
                                    {
                                        normalError = 230050041;
                                    }
                                }
                                else
                                {
                                    normalError = 230050038;
                                }
                                if (normalError != 0)
                                {
                                    // Second platform: a "Switch Software, Version" line plus the
                                    // same uptime line. Its model goes to SupportDeviceCheckDHHK
                                    // without any prefix or version suffix.
                                    Regex dhXiaoyunRegex1 = new Regex(@".*(Switch\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);

                                    Regex dhXiaoyunRegex2 = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                                    //大华，海康,小云产品，产品型号在开头
                                    if (dhXiaoyunRegex2.IsMatch(startFileContent))
                                    {
                                        if (dhXiaoyunRegex1.IsMatch(startFileContent))
                                        {
                                            string deviceModel = dhXiaoyunRegex2.Match(startFileContent).Groups[1].ToString().Trim();
                                            session.DiagTool = SupportDeviceCheckDHHK(deviceModel).DiagTool;
                                        }
                                        else
                                        {
                                            // An uptime line without the version line gives the
                                            // unsupported-platform error; no uptime line at all
                                            // gives the version error.
                                            session.ErrorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_UNSUPPORT_PLAT_ERROR);
                                        }
                                    }
                                    else
                                    {
                                        session.ErrorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_VERSION_ERROR);

                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    // Every row yields a session before any job is queued, so the published list
                    // keeps input order and includes the sessions that failed their checks.
                    diagAnalysisSessions.Add(session);

                    if (session.ErrorInfo == string.Empty)
                    {
                        isAnalysisNone = false;
                        BackgroundWorker bw = new BackgroundWorker();
                        JobItem jobItem = new JobItem();
                        bw.DoWork += JobBizDiagnosticAnalysisStart;
                        bw.RunWorkerCompleted += JobBizDiagnosticAnalysisComplete;
                        JobBizDiagnosticAnalysis job = new JobBizDiagnosticAnalysis();
                        job.diagFile = d.DiagFileName;
                        lock (this)
                        {
                            // _sessionAnalysisItems is keyed by file path and counts the analysis
                            // jobs still running; JobBizDiagnosticAnalysisComplete empties it.
                            _sessionAnalysisItems[d.DiagFileName] = session;
                        }
                        jobItem.JobState = JobItem.JobStateEnum.waiting;
                        jobItem.JobBizInfo = job;
                        jobItem.JobBw = bw;
                        JobCenter.Instance.AddJob(jobItem);
                    }
                    else
                    {
                        // Sessions rejected before queuing are marked failed directly and never
                        // reach the completion handler.
                        session.AnalysisSuccess = false;
                    }

                }
                // isAnalysisNone is still true only when every session failed its checks, so no
                // completion handler will publish the results.
                if (isAnalysisNone)
                {
                    isAllAnalysisFail = true;
                    DiagAnalysisSessionList = new List<DiagAnalysisSession>(diagAnalysisSessions);
                    // diagAnalysisSessions holds one session per input row, and the caller passes
                    // a non-empty list, so index 0 exists.
                    SelectedAnalySession = DiagAnalysisSessionList[0];
                    ShallExpandStepOne = false;
                    StepThreeEnabled = true;
                    ShallExpandStepThree = true;
                    // As in the completion handler, device mode re-enables the collect button of
                    // every connected row on the UI thread.
                    if (!isTempDiagFile)
                    {
                        StartAnalysisEnabled = true;
                        CollectAllEnabled = true;
                        ShallExpandStepTwo = false;
                        IsNextStepEnabled = true;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                       {
                           try
                           {
                               foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                               {
                                   if (p.DeviceLinkState == 1)
                                   {
                                       p.OneCollectEnabled = true;
                                   }
                               }
                           }
                           catch (Exception ex)
                           {
                               Lgr.Error(ex);
                           }
                       }));

                    }
                    else
                    {
                        FileAnalysisEnabled = true;
                    }
                    isDiagJobBusying = false;
                    if (isAllAnalysisFail)
                    {
                        ExportAllReportEnabled = false;
                        StepThreeResult = StepTwoResultEnum.Fail;
                        StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                    }
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                // Coded exceptions are rethrown with their stack to StartAnalysisCommand. Others
                // become ADD_DIAG_ANALYSIS_JOB_ERROR, with the original exception passed along.
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_ANALYSIS_JOB_ERROR, ex);
            }
        }
        /// <summary>
        /// Worker-thread body of an analysis job. Under lock(this) it points the file's dictionary
        /// entry at the session in diagAnalysisSessions whose DiagName matches. It then passes that
        /// session, the file path and the file-mode flag to DiagAnalysisForOneFile. If no session
        /// matches, the entry stored when the job was queued is used.
        /// </summary>
        private void JobBizDiagnosticAnalysisStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;

                JobBizDiagnosticAnalysis theJob = (JobBizDiagnosticAnalysis)e.Argument;
                DiagAnalysisSession analysisSession;
                lock (this)
                {
                    foreach (DiagAnalysisSession session in diagAnalysisSessions)
                    {
                        if (session.DiagName == theJob.diagFile)
                        {
                            _sessionAnalysisItems[theJob.diagFile] = session;
                        }
                    }
                    // A missing entry makes the indexer throw KeyNotFoundException, which the
                    // catch below turns into START_ANALYSIS_JOB_ERROR.
                    analysisSession = _sessionAnalysisItems[theJob.diagFile];
                }
                e.Result = _diagAnalysisService.DiagAnalysisForOneFile(theJob.diagFile, isTempDiagFile, analysisSession, bw, e);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = ex.ErrorCode;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                e.Result = jobRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = EvleliaMaintenanceErrorCode.START_ANALYSIS_JOB_ERROR;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_ANALYSIS_JOB_ERROR);
                e.Result = jobRes;
            }
        }

        /// <summary>
        /// Records one analysis outcome under lock(this). Success clears isAllAnalysisFail and
        /// marks the session successful; failure clears isAllAnalysisSuccess and copies the error
        /// into the session. Once no entry remains, the sessions are published and step three gets
        /// its result. It is Fail if no job succeeded and Success if none failed; otherwise it is
        /// Fail with the partly-failed text and export enabled, as when two of three jobs succeed.
        /// </summary>
        private void JobBizDiagnosticAnalysisComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizDiagnosticAnalysis jobBizDiagnosticAnalysis = (JobBizDiagnosticAnalysis)jobItem.JobBizInfo;
                lock (this)
                {
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        isAllAnalysisFail = false;
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_has_completed"));
                        if (_sessionAnalysisItems.ContainsKey(jobBizDiagnosticAnalysis.diagFile))
                        {
                            if (_sessionAnalysisItems[jobBizDiagnosticAnalysis.diagFile] != null)
                            {
                                _sessionAnalysisItems[jobBizDiagnosticAnalysis.diagFile].AnalysisSuccess = true;

                                _sessionAnalysisItems.Remove(jobBizDiagnosticAnalysis.diagFile);
                            }
                            else
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED);
                            }
                        }
                    }
                    else
                    {
                        isAllAnalysisSuccess = false;
                        if (_sessionAnalysisItems.ContainsKey(jobBizDiagnosticAnalysis.diagFile))
                        {
                            if (_sessionAnalysisItems[jobBizDiagnosticAnalysis.diagFile] != null)
                            {
                                _sessionAnalysisItems[jobBizDiagnosticAnalysis.diagFile].ErrorInfo = ((JobResult)e.Result).ErrorDesc;
                                _sessionAnalysisItems[jobBizDiagnosticAnalysis.diagFile].AnalysisSuccess = false;

                                _sessionAnalysisItems.Remove(jobBizDiagnosticAnalysis.diagFile);
                            }
                            else
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED);
                            }
                        }
                    }
                    // An empty dictionary means this was the last analysis job of the batch.
                    if (_sessionAnalysisItems.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // A new list is assigned so the reference-comparing setter raises
                                // PropertyChanged.
                                DiagAnalysisSessionList = new List<DiagAnalysisSession>(diagAnalysisSessions);
                                SelectedAnalySession = DiagAnalysisSessionList[0];
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                        ShallExpandStepOne = false;
                        StepThreeEnabled = true;
                        ShallExpandStepThree = true;
                        if (!isTempDiagFile)
                        {
                            StartAnalysisEnabled = true;
                            CollectAllEnabled = true;
                            ShallExpandStepTwo = false;
                            IsNextStepEnabled = true;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                       {
                           try
                           {
                               foreach (DataGridItemDeviceDiagCollect p in DiagCollectionList)
                               {
                                   if (p.DeviceLinkState == 1)
                                   {
                                       p.OneCollectEnabled = true;
                                   }
                               }
                           }
                           catch (Exception ex)
                           {
                               Lgr.Error(ex);
                           }
                       }));
                        }
                        else
                        {
                            FileAnalysisEnabled = true;
                        }
                        isDiagJobBusying = false;
                        // Export is offered only when at least one analysis job succeeded.
                        if (isAllAnalysisFail)
                        {
                            ExportAllReportEnabled = false;
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                        }
                        else
                        {
                            ExportAllReportEnabled = true;
                            if (isAllAnalysisSuccess)
                            {
                                StepThreeResult = StepTwoResultEnum.Success;
                                StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_has_completed_tittle");
                            }
                            else
                            {
                                StepThreeResult = StepTwoResultEnum.Fail;
                                StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_has_failed_tittle");
                            }
                        }
                    }
                    // Analysis jobs reserve no device, so only the job state is updated here and
                    // DeleteRes is not called.
                    jobItem.JobState = JobItem.JobStateEnum.finish;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Queues one export job per successful session, passing its SourceFileName and DiagTool,
        /// and records each source name in diagFileExportRecoder. Completions remove names, and the
        /// last one ends the export. With no sessions published it throws
        /// DIAGNOSTIC_EXPORT_NO_FILE. Any failure leaves as an EvleliaException for the calling
        /// command to show.
        /// </summary>
        private void DiagExportAllReports()
        {
            try
            {
                if (DiagAnalysisSessionList != null && DiagAnalysisSessionList.Count != 0)
                {
                    diagFileExportRecoder = new List<string>();
                    foreach (DiagAnalysisSession session in DiagAnalysisSessionList)
                    {
                        if (session.AnalysisSuccess)
                        {
                            diagFileExportRecoder.Add(session.SourceFileName);
                            JobItem jobItem = new JobItem();
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.DoWork += JobBizDiagnosticExportStart;
                            bw.RunWorkerCompleted += JobBizDiagnosticExportComplete;
                            JobBizDiagnosticExport job = new JobBizDiagnosticExport();
                            job.diagFile = session.SourceFileName;
                            Lgr.Debug("Export file name: " + job.diagFile);
                            job.diagTool = session.DiagTool;
                            Lgr.Debug("Generate report program: " + job.diagTool);
                            jobItem.JobState = JobItem.JobStateEnum.waiting;
                            jobItem.JobBizInfo = job;
                            jobItem.JobBw = bw;
                            JobCenter.Instance.AddJob(jobItem);
                        }

                    }
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_NO_FILE));
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_NO_FILE);
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                // A coded exception is thrown again by its error code alone, so the caller sees
                // the same code and localized message.
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_EXPORT_JOB_ERROR, ex);
            }
        }


        /// <summary>
        /// Worker-thread body of an export job. The whole job object and the file-mode flag go to
        /// DiagExportForOneFile, and exceptions become a JobResult, with START_EXPORT_JOB_ERROR for
        /// uncoded ones.
        /// </summary>
        private void JobBizDiagnosticExportStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;

                JobBizDiagnosticExport theJob = (JobBizDiagnosticExport)e.Argument;
                e.Result = _diagAnalysisService.DiagExportForOneFile(theJob, isTempDiagFile);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = ex.ErrorCode;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                e.Result = jobRes;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jobRes = new JobResult();
                jobRes.ErrorCode = EvleliaMaintenanceErrorCode.START_EXPORT_JOB_ERROR;
                jobRes.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_EXPORT_JOB_ERROR);
                e.Result = jobRes;
            }
        }

        /// <summary>
        /// Counts down the export batch under lock(this). Each finished job removes one matching
        /// name from diagFileExportRecoder; a failure appends its error text to exportErrorInfo,
        /// and a success clears isAllExportFail. When the list is empty, the mode's buttons are
        /// unlocked and collected errors appear in one dialog. Step three gets Fail if nothing was
        /// exported and Success otherwise. On success the user may open the output location.
        /// </summary>
        private void JobBizDiagnosticExportComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizDiagnosticExport jobBizDiagnosticExport = (JobBizDiagnosticExport)jobItem.JobBizInfo;
                Lgr.Debug("导出报告完成");
                lock (this)
                {
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        isAllExportFail = false;
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_has_completed"));
                        // List.Remove drops one occurrence, so two sessions with the same source
                        // name still need two completions before the count reaches zero.
                        if (diagFileExportRecoder.Contains(jobBizDiagnosticExport.diagFile))
                        {
                            diagFileExportRecoder.Remove(jobBizDiagnosticExport.diagFile);
                        }
                    }
                    else
                    {
                        if (diagFileExportRecoder.Contains(jobBizDiagnosticExport.diagFile))
                        {
                            diagFileExportRecoder.Remove(jobBizDiagnosticExport.diagFile);
                        }
                        // Error texts are joined one per line for the single dialog shown at the
                        // end of the batch.
                        exportErrorInfo = exportErrorInfo + ((JobResult)e.Result).ErrorDesc + "\r\n";
                    }

                    //所有任务执行完后
                    if (diagFileExportRecoder.Count == 0)
                    {
                        if (!isTempDiagFile)
                        {
                            IsNextStepEnabled = true;
                            StepTwoEnabled = true;
                            ShallExpandStepTwo = false;
                            CollectAllEnabled = true;
                            StartAnalysisEnabled = true;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
              {
                  try
                  {
                      foreach (DataGridItemDeviceDiagCollect d in DiagCollectionList)
                      {
                          // Here every row's collect button is re-enabled, not only those of
                          // connected rows.
                          d.OneCollectEnabled = true;
                      }
                  }
                  catch (Exception ex)
                  {
                      Lgr.Error(ex);
                  }
              }));

                        }
                        else
                        {
                            FileAnalysisEnabled = true;

                        }
                        if (exportErrorInfo != string.Empty)
                        {
                            _notifyService.ShowError(exportErrorInfo, "错误");
                        }
                        if (isAllExportFail)
                        {
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_all_failed_tittle");
                        }
                        else
                        {
                            StepThreeResult = StepTwoResultEnum.Success;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_has_completed_tittle");
                            bool result = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_check_temp_report"), "请确认");
                            if (result)
                            {
                                if (!isTempDiagFile)
                                {
                                    // Device mode opens the tempData folder under the current
                                    // directory for a temporary device, and otherwise the data
                                    // directory of the current area node.
                                    if (isTempDevice)
                                    {
                                        var openFolder = new Thread(() => Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData")));
                                        openFolder.Start();
                                        Thread.Sleep(1000);
                                    }
                                    else
                                    {
                                        var openFolder = new Thread(() => Process.Start(_shareDataService.CurAreaNode.DataDirectory()));
                                        openFolder.Start();
                                        Thread.Sleep(1000);
                                    }
                                }
                                else
                                {
                                    Lgr.Debug("准备打开文件夹");

                                    try
                                    {
                                        ThreadStart openFolder = () =>
                                        {
                                            // File mode opens Explorer with a file selected: the
                                            // diagFile of the export job that completed last.
                                            Process.Start("explorer", @"/select," + jobBizDiagnosticExport.diagFile);
                                        };
                                        Thread openThread = new Thread(openFolder);
                                        openThread.Start();
                                        Thread.Sleep(1000);
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex);
                                    }
                                }
                            }
                            Lgr.Debug("打开文件夹完毕");
                        }
                        // Whatever the result, the batch ends with the busy flag released, step
                        // one enabled and step three expanded.
                        isDiagJobBusying = false;
                        StepOneEnabled = true;
                        ShallExpandStepOne = false;
                        StepThreeEnabled = true;
                        ShallExpandStepThree = true;
                        // The full-screen view model keeps its own export flag, so that flag is
                        // re-enabled separately when the view was opened.
                        if ((davrfcdvm != null) && (!davrfcdvm.ExportAllReportEnabled))
                        {
                            davrfcdvm.ExportAllReportEnabled = true;
                        }
                        ExportAllReportEnabled = true;
                    }
                    jobItem.JobState = JobItem.JobStateEnum.finish;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Returns the wizard to an empty step one. It clears selections, grid rows, pending
        /// sessions, chosen files and the path text, and resets both mode flags and all three
        /// result flags. It also disables the action buttons and clears the summaries and results
        /// of all three steps. The static in-flight dictionaries, isDiagJobBusying and the
        /// published DiagAnalysisSessionList are left unchanged.
        /// </summary>
        public void CleanEarlierResults()
        {
            CheckedDevChildrenCompositeNames = string.Empty;
            NewTempDeviceCompositeName = string.Empty;
            DiagCollectionList.Clear();
            diagAnalysisSessions.Clear();
            if (diagCollectList != null)
            {
                diagCollectList.Clear();
            }
            if (selectedFiles != null)
            {
                selectedFiles.Clear();
            }
            if (CheckedDevices != null)
            {
                CheckedDevices.Clear();
            }
            DiagInfoPath = string.Empty;
            StartAnalysisEnabled = false;
            IsNextStepEnabled = false;
            FileAnalysisEnabled = false;
            CollectAllEnabled = false;
            isTempDevice = false;
            // Resetting isTempDiagFile returns the static mode flag to device mode until a file is
            // chosen again.
            isTempDiagFile = false;
            isAllAnalysisFail = true;
            isAllAnalysisSuccess = true;
            isAllExportFail = true;
            StepOneSummary = "";
            StepOneResult = StepResultEnum.Default;
            StepTwoSummary = "";
            StepTwoResult = StepTwoResultEnum.Default;
            ShallExpandStepTwo = false;
            StepTwoEnabled = false;
            StepThreeSummary = "";
            StepThreeSummaryToolTip = string.Empty;
            StepThreeResult = StepTwoResultEnum.Default;
            ShallExpandStepThree = false;
            StepThreeEnabled = false;
        }
        /// <summary>
        /// Splits the picker's checked devices into COM devices, which are listed in an info
        /// message and dropped, and all others. The others become CheckedDevices and the "  ||
        /// "-joined composite names. For example, COM devices A and B build "A, B, ", trimmed at
        /// the last comma to "A, B" before the message suffix. A null collection leaves both
        /// properties untouched.
        /// </summary>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            string NotSupportItems = string.Empty;
            string successInfo = string.Empty;
            ObservableCollection<DevSelectTreeDev> SupportDevs = new ObservableCollection<DevSelectTreeDev>();
            if (checkedDevChildren != null)
            {

                foreach (DevSelectTreeDev item in checkedDevChildren)
                {
                    if (item.TargetDevice.ConnectionType == ConnectionType.COM)
                    {
                        NotSupportItems += item.TargetDevice.DeviceName + ", ";
                    }
                    else
                    {
                        SupportDevs.Add(item);
                    }
                }
                if (NotSupportItems != string.Empty)
                {
                    successInfo += NotSupportItems.Remove(NotSupportItems.LastIndexOf(",")) + LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_device");
                }
                if (successInfo != string.Empty)
                {
                    _notifyService.ShowInfo(successInfo, "通知");
                }


                // If every checked device uses COM, the names become empty and the calling command
                // keeps step one incomplete.
                List<String> checkedDevChildrenNames = SupportDevs.Select(dev => dev.TargetDevice.CompositeName).ToList();
                CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedDevChildrenNames);
                // CheckedDevices is replaced with a new list rather than filled in place.
                CheckedDevices = SupportDevs.Select(dev => dev.TargetDevice).ToList();
            }
        }

        /// <summary>
        /// Wraps up to the first ten devices as DevSelectTreeDev items created with true. A null
        /// list gives an empty collection, and devices from the eleventh onward are dropped.
        /// </summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            ObservableCollection<DevSelectTreeDev> result = new ObservableCollection<DevSelectTreeDev>();
            DevSelectTreeDev devSelectTreeDev = null;
            if (checkedDevicesPara==null)
            {
                return result;
            }
            if (checkedDevicesPara.Count > 10)
            {
                checkedDevicesPara = checkedDevicesPara.Take(10).ToList();
            }
            foreach (Device item in checkedDevicesPara)
            {
                devSelectTreeDev = new DevSelectTreeDev(item, true);
                result.Add(devSelectTreeDev);
            }
            return result;
        }
        /// <summary>
        /// 读取文件内容
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        private string ReadFromFile(string filePath)
        {
            // Returns the lines after the first line containing "display version", up to but not
            // including the next line containing "display", each ending in "\n". A file without
            // the marker gives an empty string, and so does any read error, which is logged.
            // Encoding.Default reads with the system's default code page.
            string content = string.Empty;
            try
            {
                string line;
                bool beginAppend = false;
                using (StreamReader read_result = new StreamReader(filePath, Encoding.Default))
                {
                    while ((line = read_result.ReadLine()) != null)
                    {
                        if (beginAppend)
                        {
                            // Any later command line containing "display" ends the block, so only
                            // the output of the version command is kept.
                            if (line.Contains("display"))
                            {
                                break;
                            }
                            content = content + line + "\n";
                        }
                        else
                        {
                            if (line.Contains("display version"))
                            {
                                beginAppend = true;
                            }
                        }
                    }
                    read_result.Close();
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
            return content;
        }

        /// <summary>
        /// Reports the static busy flag, which every instance shares, so a caller can tell whether
        /// a diagnostic batch is marked as running.
        /// </summary>
        public bool GetDiagnosticStatus()
        {
            return isDiagJobBusying;
        }
        /// <summary>
        /// Builds the tips shown by TipsCommand: titles mapped to text with embedded image tags
        /// naming resource images. Dictionary.Add would throw if two titles were equal.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> tList = new Dictionary<string, string>();
            string title = "小技巧- 1.查看支持产品列表";
            string tip = "诊断信息分析模块，点击“查看支持产品列表”按钮，会弹出支持产品列表对话框，可查看诊断分析功能支持产品型号列表；\r\n" +
                         "                                <img src=\"/Evlelia.Maintenance.Resources.TipImages.devicediagnosticanalysis1_1.png\" />\r\n" +
                         "                                <img src=\"/Evlelia.Maintenance.Resources.TipImages.devicediagnosticanalysis1_2.png\" />\r\n" +
                         "                                如果收集时弹出如下对话框，说明诊断分析功能当前不支持提示中的型号，但用户仍可进行收集和分析，结果仅供参考。\r\n" +
                         "                                <img src=\"/Evlelia.Maintenance.Resources.TipImages.devicediagnosticanalysis1_4.png\" />";
            tList.Add(title, tip);

            title = "小技巧- 2.查看收集到的诊断文件";
            tip = "标杆神器安装目录下“data\\局点\\设备\\DiagnosticAnalysis”中可查看收集到的诊断文件，例如：\r\n" +
                  "                                <img src=\"/Evlelia.Maintenance.Resources.TipImages.devicediagnosticanalysis1_3.png\" />";
            tList.Add(title, tip);
            return tList;
        }

    }
}
