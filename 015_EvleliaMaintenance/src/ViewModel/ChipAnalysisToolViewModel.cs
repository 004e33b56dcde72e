/*
 * Runs a three-step wizard for chip packet-loss analysis on network devices. Step one picks
 * managed devices or builds one temporary device. Step two logs into each device, reads its type
 * and version, and matches a script folder from an embedded XML library; a later scan runs that
 * folder's Python scripts per device and turns their output into ChipAnalysisContent entries,
 * which a review pass folds into result lists that the full-screen view and the report export use.
 * Long work runs on background threads started by the relay commands, and workers push collection
 * changes back through Application.Current.Dispatcher. Busy state is held in the static
 * isQuickJobBusying plus isChecking and isExporting, and StopCommand sets the isStop flag that the
 * scan loop polls between items.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using log4net;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Util;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml;
using System.IO;
using System.Reflection;
using Evlelia.Common.Model.LocalResource;
using System.Windows.Threading;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Utils.Secret;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Common.Model.PublicProcess;
using Evlelia.Common.Model.Res;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Evlelia.Common.Services.Inerfaces;
using Aspose.Words;
using Aspose.Words.Tables;

namespace Evlelia.Maintenance.ViewModel
{
    public class ChipAnalysisToolViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        #region ConstFields

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ChipAnalysisToolViewModel));
        /// <summary>
        /// Manifest name of the embedded XML script library that GetChipPathFromScriptLib reads
        /// through InitScripts. Its root element holds version nodes whose value attribute is
        /// compared with a "V" plus major-version string, and each version node's chip children
        /// carry the dotted script path prefix used for every script of an item.
        /// </summary>
        private string scriptsLibPath = @"Evlelia.Maintenance.ChipAnalysisScriptLibrary.ChipAnalysisScriptLibrary.xml";

        #endregion

        #region Static Fileds
        /// <summary>
        /// The service references below are static, so every instance of this view model shares
        /// them and each constructor call overwrites what an earlier instance stored; _resService
        /// is the only per-instance service reference.
        /// </summary>
        private static IAnalysisEchoService _analysisEcoService;
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IShareDataService _shareDataService;
        private IResService _resService;
        private static IPreContionService _iprPreContionService;
        /// <summary>
        /// Public static busy flag shared by all instances. StepOneNextCommand and
        /// StartCheckCommand set it before starting their workers, and it is cleared when step two
        /// completes, when the scan ends or stops, or when starting step two fails; the
        /// device-selection commands, GetInfoQuickCollectionStatus, GetCollectionState and
        /// GetCanCloseApplicationStatus read it.
        /// </summary>
        public static bool isQuickJobBusying = false;
        /// <summary>
        /// Named values for the status codes that CheckDeviceApplicableState returns and
        /// ExecuteStartCheck switches on: ZERO means the device reported itself down and ONE means
        /// it reported a change; ZERO is also the reset value written to an item's
        /// TechAnnoCheckState before a scan starts.
        /// </summary>
        private const int ZERO = 0;
        private const int ONE = 1;
        /// <summary>
        /// Python script runtime that is created on first use and reused for each script load;
        /// GetTypeAndVersion replaces it with a fresh instance whenever a device reports both a
        /// version and a type, so each device's scripts start from a new runtime in that case.
        /// </summary>
        InitRuntime pythonRuntime;
        /// <summary>
        /// True from StartCheckCommand until HandleStartCheckCommand finishes or honours a stop;
        /// GetCanCloseApplicationStatus refuses closing while it is set.
        /// </summary>
        bool isChecking;

        /// <summary>
        /// One-based position of the device that HandleGotoNextStepCommand is processing, shown in
        /// the "device N of M" progress text built by ExecuteNextStep.
        /// </summary>
        int devNum = 0;
        /// <summary>
        /// Set when a temporary device is created and cleared by CleanEarlierResults; after a
        /// report export it decides whether the local tempData folder or the current area node's
        /// data directory is offered for opening.
        /// </summary>
        public bool isTempDevice = false;

        /// <summary>
        /// Static dictionary shared across instances; in this class it is only emptied before each
        /// export run starts.
        /// </summary>
        private static readonly Dictionary<long, TechAnnounce> techAnnoCheckedDic = new Dictionary<long, TechAnnounce>();
        string initJobResInfo = String.Empty;
        private static int exportNum = 0;
        private static int exportFailNum = 0;
        /// <summary>
        /// Replaced on every scanned item by the second element of the list that
        /// HandlePreConditonFileExt returns, and then read by GetTechAnnoContent, so that call has
        /// to follow the pre-condition step for the same item.
        /// </summary>
        Dictionary<string, string> AnalysisResultDic = new Dictionary<string, string>();
        /// <summary>
        /// Holds the most recent worker thread started by the step-two, scan or export commands;
        /// StopCommand only raises isStop when this field is non-null and not aborted.
        /// </summary>
        Thread thread;
        /// <summary>
        /// Store of the temporary device's connection settings, filled field by field from the
        /// creation dialog; LoginTempDevice, GetDeviceCompositeName and the Com resource creation
        /// read its values later.
        /// </summary>
        private NewTempDeviceViewModel tempDeviceVm;
        /// <summary>
        /// Set by StopCommand on the UI thread and read by the scan worker between items; volatile
        /// so the worker's reads see the UI thread's write rather than a cached value.
        /// </summary>
        private volatile bool isStop = false;
        /// <summary>
        /// Tips window currently open, or null; the Messenger registration in the constructor
        /// clears it when a matching TipsView message arrives, so TipsCommand builds a new window
        /// next time.
        /// </summary>
        TipsView tipsV;
        private bool isExporting;
        /// <summary>
        /// Device type names loaded from the embedded text resource. ExecuteNextStep checks the
        /// upper-cased device type against it with a case-sensitive List.Contains, so entries must
        /// be stored in upper case to match.
        /// </summary>
        private List<string> DeviceList;
        private CommandUtil util = new CommandUtil();


        #endregion

        #region Constructor of ChipAnalysisToolViewModel Class
        /// <summary>
        /// Stores the injected services, creates the temporary-device settings store, loads the
        /// supported device list and opens the wizard on step one. The Messenger registration keys
        /// on this instance, so only a message carrying the exact TipsView object held in tipsV
        /// resets that field.
        /// </summary>
        public ChipAnalysisToolViewModel(IAnalysisEchoService analysisEcoService, INotifyService notifyService, IUserRecordService userRecordService, IShareDataService shareDataService, IResService iResService, IPreContionService iprPreContionService, IPlatDataService platDataService, IValidateService validateService)
        {
            // Starts as an empty list so Count checks in the selection command work before any
            // device has been chosen.
            CheckedDevices = new List<Device>();
            _analysisEcoService = analysisEcoService;
            _userRecordService = userRecordService;
            _iprPreContionService = iprPreContionService;
            _shareDataService = shareDataService;
            _notifyService = notifyService;
            _resService = iResService;
            tempDeviceVm = new NewTempDeviceViewModel(notifyService, platDataService, validateService);
            // The list is read once here; changing the embedded resource needs a new view model
            // instance to take effect.
            DeviceList = LoadDeviceList();

            ShallExpandStepOne = true;
            Messenger.Default.Register<TipsView>(this, m =>
            {
                if (this.tipsV == m)
                {
                    this.tipsV = null;
                }
                return;
            });
        }

        
        #endregion

        #region Non-Public Fileds
        /// <summary>
        /// Per-device report folder, recomputed for each item inside HandleExportReportCommand
        /// before that item is exported.
        /// </summary>
        private string ChipAnalysisExportReportPath = string.Empty;
        /// <summary>
        /// Review output built by SetTechAnnoCheckedListForReviewResult, usually one entry per
        /// checked device; export iterates it and the empty-list guards in both export entry points
        /// test it.
        /// </summary>
        private List<TechAnnounce> _chipLossAnalysisList = new List<TechAnnounce>();
        private string _checkedDevChildrenCompositeNames = string.Empty;
        private string _newTempDeviceCompositeName = string.Empty;
        private bool _exportReportEnabled;
        /// <summary>
        /// Last full-screen view model that was opened; after an export finishes its export button
        /// is re-enabled through this field.
        /// </summary>
        private ChipAnalysisFullScreenDisplayViewModel davrfcdvm;
        
        private bool _isNextStepEnabled;
        private bool _collectAllEnabled;
        private bool _stopAllEnabled;

        private TechAnnounce _checkedTechAnnounce;
        private TechAnnounce _selectedTechAnnoItem;
        
        private bool _exportAllReportEnabled;
        
        private bool _shallExpandStepOne;

        private StepResultEnum _stepOneResult;
        
        private bool _shallExpandStepTwo;
        /// <summary>
        /// Step-two result list with one TechAnnounce per device that got past resource
        /// registration; the scan loop walks it in order and the stop handling counts positions in
        /// it.
        /// </summary>
        private ObservableCollection<TechAnnounce> _chipAnalysisList = new ObservableCollection<TechAnnounce>();
        private bool _shallExpandStepThree;
        private Device _tempDevice;
        private bool _reviewResultEnabled;


        #endregion

        #region Public Properties

        /// <summary>
        /// Replaced wholesale by SetCheckedDevChildrenCompositeNames and cleared or refilled in
        /// place elsewhere, so code must not keep a reference to an older list across a device
        /// selection.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }
        public TechAnnounce CheckedTechAnnounce
        {
            get { return _checkedTechAnnounce; }
            set { Set(() => CheckedTechAnnounce, ref _checkedTechAnnounce, value); }
        }

        /// <summary>
        /// Set only by the temporary-device command; GetDeviceByCompositeName falls back to it, and
        /// LoginTempDevice writes the link state onto it.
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
        /// A List rather than an observable collection, so only assigning a different instance
        /// raises a change notification; Add and Clear on it notify nothing.
        /// </summary>
        public List<TechAnnounce> ChipLossAnalysisList
        {
            get { return _chipLossAnalysisList; }
            set
            {
                if (_chipLossAnalysisList == value)
                {
                    return;
                }

                _chipLossAnalysisList = value;

                RaisePropertyChanged("ChipLossAnalysisList");
            }
        }
       
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            private set
            {
                if (value == _checkedDevChildrenCompositeNames) return;
                _checkedDevChildrenCompositeNames = value;
                RaisePropertyChanged(() => CheckedDevChildrenCompositeNames);
            }
        }
        public bool ExportReportEnabled
        {
            get { return _exportReportEnabled; }
            set { Set(() => ExportReportEnabled, ref _exportReportEnabled, value); }
        }
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                if (value == _newTempDeviceCompositeName) return;
                _newTempDeviceCompositeName = value;
                RaisePropertyChanged(() => NewTempDeviceCompositeName);
            }
        }
      
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }
        /// <summary>
        /// Observable collection bound to the UI; worker threads add to it only through the
        /// dispatcher, because WPF rejects changes to such a collection from threads other than its
        /// owner's.
        /// </summary>
        public ObservableCollection<TechAnnounce> ChipAnalysisList
        {
            get { return _chipAnalysisList; }
            set
            {
                if (_chipAnalysisList == value)
                {
                    return;
                }

                _chipAnalysisList = value;
                RaisePropertyChanged("ChipAnalysisList");
            }
        }

        public bool CollectAllEnabled
        {
            get { return _collectAllEnabled; }
            set { Set(() => CollectAllEnabled, ref _collectAllEnabled, value); }
        }
        public bool StopAllEnabled
        {
            get { return _stopAllEnabled; }
            set { Set(() => StopAllEnabled, ref _stopAllEnabled, value); }
        }
        public TechAnnounce SelectedTechAnnoItem
        {
            get { return _selectedTechAnnoItem; }
            set { Set("SelectedTechAnnoItem", ref _selectedTechAnnoItem, value); }
        }
      
        public bool ExportAllReportEnabled
        {
            get { return _exportAllReportEnabled; }
            set { Set("ExportAllReportEnabled", ref _exportAllReportEnabled, value); }
        }
        private bool _stepOneEnabled = true;

        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set { Set("StepOneEnabled", ref _stepOneEnabled, value); }
        }

        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { Set("ShallExpandStepOne", ref _shallExpandStepOne, value); }
        }
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            internal set { Set(() => StepOneResult, ref _stepOneResult, value); }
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
            internal set { Set(() => StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value); }
        }
        private ObservableCollection<TechAnnounce> _chipLossAnalysisObserList = new ObservableCollection<TechAnnounce>();
        /// <summary>
        /// UI-bound copy of ChipLossAnalysisList that ReviewResultCommand fills with entries whose
        /// TechAnnoCheckState is not 3; the full-screen view receives this same collection.
        /// </summary>
        public ObservableCollection<TechAnnounce> ChipLossAnalysisObserList
        {
            get { return _chipLossAnalysisObserList; }
            set
            {
                if (_chipLossAnalysisObserList == value)
                {
                    return;
                }

                _chipLossAnalysisObserList = value;
                RaisePropertyChanged("ChipLossAnalysisObserList");
            }
        }
        /// <summary>
        /// Devices that the review pass reports as scanned; when no stop occurred it is refilled
        /// with every checked device, otherwise SetStatusAfterStopCommand fills it with devices
        /// that had an item processed.
        /// </summary>
        private List<Device> checkedDevicesBeforeStop = new List<Device>();
        public List<Device> CheckedDevicesBeforeStop
        {
            get { return checkedDevicesBeforeStop; }
            set { checkedDevicesBeforeStop = value; }
        }
        /// <summary>
        /// Devices whose items were not reached before a stop; SetStatusAfterStopCommand replaces
        /// the list instance and the review pass adds a "not checked" entry for each.
        /// </summary>
        private List<Device> checkedDevicesAfterStop = new List<Device>();
        public List<Device> CheckedDevicesAfterStop
        {
            get { return checkedDevicesAfterStop; }
            set { checkedDevicesAfterStop = value; }
        }
        private bool _stepTwoEnabled = true;

        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set { Set("StepTwoEnabled", ref _stepTwoEnabled, value); }
        }

        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value); }
        }
        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            internal set { Set(() => StepTwoResult, ref _stepTwoResult, value); }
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
        private bool _stepThreeEnabled = true;

        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set { Set("StepThreeEnabled", ref _stepThreeEnabled, value); }
        }

        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { Set("ShallExpandStepThree", ref _shallExpandStepThree, value); }
        }
        private StepThreeResultEnum _stepThreeResult = StepThreeResultEnum.Default;
        public StepThreeResultEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            internal set { Set(() => StepThreeResult, ref _stepThreeResult, value); }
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
        private string _sepThreeOperateString = string.Empty;
        public string StepThreeOperateString
        {
            get { return _sepThreeOperateString; }
            internal set { Set(() => StepThreeOperateString, ref _sepThreeOperateString, value); }
        }

        public bool ReviewResultEnabled
        {
            get { return _reviewResultEnabled; }
            set { Set(() => ReviewResultEnabled, ref _reviewResultEnabled, value); }
        }
        #endregion


        #region Public Commands

        //点击说明帮助页面
        private RelayCommand _tipsCommand;
        /// <summary>
        /// Keeps a single tips window: it creates and shows one when none is open, otherwise it
        /// restores the existing window from minimised state and brings it to the front.
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    if (this.tipsV == null)
                    {
                        tipsV = new TipsView();
                        TipsViewModel tipsVm = new TipsViewModel("芯片丢包分析小技巧");
                        // Passes the one-entry title/content dictionary built by SetTipsList
                        // together with the assembly name string.
                        tipsVm.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", true);
                        tipsV.DataContext = tipsVm;
                        tipsV.Show();
                    }
                    else
                    {
                        tipsV.WindowState = WindowState.Normal;
                        tipsV.Activate();
                    }
                    return;
                }));
            }
        }


        private RelayCommand _stepOneSelectDeviceCommand;
        /// <summary>
        /// Opens the managed-device picker. A running job blocks it, and an existing temporary
        /// device is only replaced after the user confirms, since accepting the picker wipes all
        /// earlier wizard state.
        /// </summary>
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知");
                            return;
                        }

                        // A non-empty temporary device name means a temporary device is currently
                        // selected.
                        if (!string.IsNullOrWhiteSpace(NewTempDeviceCompositeName))
                        {
                            var confirm =
                                _notifyService.ShowConfirm(
                                    LocalMessageManager.Instance.GetMessage(
                                        "maintenance_confirmClearExistedDeviceTip"), "请确认");
                            if (!confirm)
                            {
                                return;
                            }
                        }

                        var selDlg = new SelectDeviceListView();
                        var vm = selDlg.DataContext as SelectDeviceListViewModel;
                        // The prompt text depends on whether devices are already chosen, and the
                        // current CheckedDevices list is handed to the dialog.
                        vm.InitParam(selDlg, CheckedDevices.Count == 0 ? LocalMessageManager.Instance.GetMessage("maintenance_check_please_choose")
                            : LocalMessageManager.Instance.GetMessage("maintenance_check_please_again_choose"), CheckedDevices);
                        var confirmSelect = _notifyService.ShowPopupExEx(selDlg, null);

                        // CleanEarlierResults clears CheckedDevices before
                        // SetCheckedDevChildrenCompositeNames assigns the new selection; reversing
                        // the two calls would empty the freshly chosen devices.
                        if (confirmSelect)
                        {
                            CleanEarlierResults();
                            SetCheckedDevChildrenCompositeNames(vm.CheckedDevChildren);
                            // An empty selection joins to an empty string, so step one stays
                            // unfinished and the next step stays disabled; for two devices named A
                            // and B the tooltip becomes "A  ||  B".
                            if (!string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames))
                            {
                                IsNextStepEnabled = true;
                                StepOneResult = StepResultEnum.Success;
                                // Summary is the localized prefix, the device count and the
                                // localized suffix, for example prefix + "3" + suffix for three
                                // devices.
                                StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + CheckedDevices.Count.ToString() + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                                StepOneSummaryToolTip = CheckedDevChildrenCompositeNames;
                            }
                        }
                    }
                    catch (EvleliaException hex)
                    {
                        // Known application errors are shown through their localized error code,
                        // while any other exception shows its raw message.
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                    }
                }));
            }
        }

        //开始芯片丢包分析 
        private RelayCommand _startCheckCommand;
        public RelayCommand StartCheckCommand
        {
            get
            {
                return _startCheckCommand ?? (_startCheckCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The reset of every item's state and the step-three controls has to
                        // finish on the UI thread before the worker starts reading
                        // ChipAnalysisList.
                        InitDataForStartCheckCommand();
                        isChecking = true;
                        isQuickJobBusying = true;

                        // The scan runs on its own thread so the UI stays responsive; only
                        // failures raised before the thread starts reach the catch blocks below.
                        thread = new Thread(new ThreadStart(HandleStartCheckCommand));
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                        StepTwoResult = StepTwoResultEnum.Fail;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                        isChecking = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        StepTwoResult = StepTwoResultEnum.Fail;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECKE_TECHANNOFORDEVICE_FAILED);
                        isChecking = false;
                    }
                }));
            }
        }
        //导出芯片丢包分析报告
        private RelayCommand _exportReportCommand;
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The same monitor is taken by ExecuteNextStep and the full-screen export
                        // handler, so starting an export waits for a device in step two to finish.
                        lock (this)
                        {
                            // With no review entries there is nothing to export; the user is sent
                            // back to step two.
                            if (this.ChipLossAnalysisList.Count == 0)
                            {
                                var msg = "扫描结果为空，不能导出，请重新扫描！";

                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.StepThreeOperateString = msg;
                                }));

                                _notifyService.ShowError(msg, "错误");
                                this.ShallExpandStepTwo = true;
                                return;
                            }
                            // The static counters are compared against the list count once the
                            // worker finishes, so they must start from zero for each run.
                            exportNum = 0;
                            exportFailNum = 0;
                            this.ExportReportEnabled = false;
                            this.ReviewResultEnabled = false;
                            this.isExporting = true;
                            // Buttons are disabled and isExporting is set before the worker
                            // starts, which keeps a second export from being started and blocks
                            // closing while files are written.
                            this.StepThreeResult = StepThreeResultEnum.Running;

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_StepThreeOperateStringRunningTip");
                                }));

                            if (techAnnoCheckedDic.Count > 0)
                            {
                                techAnnoCheckedDic.Clear();
                            }

                            thread = new Thread(new ThreadStart(HandleExportReportCommand));
                            thread.Priority = ThreadPriority.Normal;
                            thread.Start();
                        }
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                        this.StepThreeResult = StepThreeResultEnum.Fail;
                        this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                        this.isExporting = false;
                        this.ExportReportEnabled = true;
                        this.ReviewResultEnabled = true;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        this.StepThreeResult = StepThreeResultEnum.Fail;
                        this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                        this.isExporting = false;
                        this.ExportReportEnabled = true;
                        this.ReviewResultEnabled = true;
                    }
                }));
            }
        }
        /// <summary>
        /// Worker for both export entry points. It writes one report per entry of
        /// ChipLossAnalysisList into that device's folder, counting successes and failures, and
        /// then picks one of three outcomes: all exported, all failed, or a partial result naming
        /// the failed devices. For example with three entries and one failing device, exportNum
        /// ends at 2 and exportFailNum at 1, so the partial branch lists that device's name. It
        /// finishes by re-enabling the step-three buttons and the full-screen export button.
        /// </summary>
        private void HandleExportReportCommand()
        {
            try
            {
                List<TechAnnounce> failedList = new List<TechAnnounce>();
                foreach (TechAnnounce oTechAnnounce in ChipLossAnalysisList)
                {
                    Device targetDevice = oTechAnnounce.TargetDevice;
                    string suffixReportPath = "芯片丢包分析报告";
                    // A temporary device has no managed data folder, so its report goes under the
                    // process's current directory, for example <current
                    // dir>\tempData\SW1\芯片丢包分析报告.
                    if (targetDevice.IsTempDevice)
                    {
                        ChipAnalysisExportReportPath = Directory.GetCurrentDirectory() + @"\tempData\" + targetDevice.DeviceName + @"\" + suffixReportPath;
                    }
                    else
                    {
                        // Resolving a managed device's data directory can fail; that entry is
                        // counted as failed and skipped without creating a folder.
                        try
                        {
                            ChipAnalysisExportReportPath = targetDevice.DataDirectory() + @"\" + suffixReportPath;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            failedList.Add(oTechAnnounce);
                            exportFailNum++;
                            continue;
                        }
                    }

                    // The report folder is created when missing, so the export call can write into
                    // it directly.
                    var reportDir = new DirectoryInfo(ChipAnalysisExportReportPath);
                    if (!reportDir.Exists)
                        reportDir.Create();

                    //导出单个设备
                    bool exportFlag = ExecuteExportReport(oTechAnnounce, ChipAnalysisExportReportPath);

                    if (exportFlag)
                    {
                        exportNum++;
                    }
                    else
                    {
                        failedList.Add(oTechAnnounce);
                        exportFailNum++;
                    }
                }

                string reportPath = string.Empty;
                string displayFailResultStr = string.Empty;
                string confirmStr = string.Empty;

                // All entries exported. The export entry points refuse an empty list, so equality
                // here never comes from two zeros.
                if (exportNum == ChipLossAnalysisList.Count)
                {
                    this.StepThreeResult = StepThreeResultEnum.Success;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    confirmStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportSuccesStringTip");
                    // On confirmation the folder is opened through Process.Start on a separate
                    // thread, and the worker then sleeps for one second before continuing.
                    if (_notifyService.ShowConfirm(confirmStr, "请确认"))
                    {
                        // The folder opened follows isTempDevice: the local tempData folder for a
                        // temporary device, otherwise the current area node's data directory
                        // rather than a single device's folder.
                        if (this.isTempDevice)
                        {
                            try
                            {
                                Thread thread = new Thread(delegate(Object s)
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                Thread thread = new Thread(delegate(Object s)
                                {
                                    Process.Start(_shareDataService.CurAreaNode.DataDirectory());
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                    }
                }
                else if (exportFailNum == ChipLossAnalysisList.Count)
                {
                    this.StepThreeResult = StepThreeResultEnum.Fail;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                    reportPath = this.DisplayFailedExportName(failedList);
                    displayFailResultStr = string.Format("报告导出失败，原因：当前正导出的所有设备（{0}）可能都已经删除。", reportPath);
                    _notifyService.ShowError(displayFailResultStr, "错误");
                }
                else
                {
                    this.StepThreeResult = StepThreeResultEnum.Success;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    reportPath = this.DisplayFailedExportName(failedList);
                    confirmStr = string.Format("部分设备（{0}）报告导出失败，导出成功的报告已经在设备目录下生成成功，是否打开目录以便查看相关报告？", reportPath);
                    if (_notifyService.ShowConfirm(confirmStr, "请确认"))
                    {
                        if (this.isTempDevice)
                        {
                            try
                            {
                                Thread thread = new Thread(delegate(Object s)
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                Thread thread = new Thread(delegate(Object s)
                                {
                                    Process.Start(_shareDataService.CurAreaNode.DataDirectory());
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                    }
                }
                // Re-enables export and review and clears isExporting; this runs only on the
                // normal path, and the catch blocks below restore the same state themselves.
                CompleteExportReportStatus();

                // The full-screen window's own export button is re-enabled only if one was opened
                // and its button is currently off.
                if (this.davrfcdvm != null && !davrfcdvm.ExportReportEnabled)
                {
                    this.davrfcdvm.ExportReportEnabled = true;
                }
            }
            catch (EvleliaException hex)
            {
                // An application error shows its Message text directly, while any other exception
                // shows the localized EXPORT_REPORT_FAILED text.
                Lgr.Error(hex.Message);
                this.StepThreeResult = StepThreeResultEnum.Fail;
                this.StepThreeOperateString = hex.Message;
                this.isExporting = false;
                this.ExportReportEnabled = true;
                this.ReviewResultEnabled = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                this.StepThreeResult = StepThreeResultEnum.Fail;
                this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                this.isExporting = false;
                this.ExportReportEnabled = true;
                this.ReviewResultEnabled = true;
            }
        }

        /// <summary>
        /// Exports one entry's report and turns every exception into a false result, so a single
        /// device's failure only adds to exportFailNum and the loop moves on.
        /// </summary>
        public bool ExecuteExportReport(TechAnnounce techAnnoPara, string fileExportPath)
        {
            bool result = false;
            try
            {
                result = WordHelper.CreateWordReportWithSyncForChip(techAnnoPara, fileExportPath);
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }

            return result;
        }

        private RelayCommand _reviewResultCommand;
        /// <summary>
        /// Builds the review from the last scan: it resets per-device scan marks, then on the UI
        /// thread discards the previous review lists, rebuilds them, selects the first entry not in
        /// state 3, copies every entry not in state 3 into the UI-bound list and opens step three.
        /// </summary>
        public RelayCommand ReviewResultCommand
        {
            get
            {
                return _reviewResultCommand ?? (_reviewResultCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The collect button stays off while the lists are rebuilt and is
                        // re-enabled by SetStartCheckEnabled at the end of the dispatched block.
                        SetStartCheckDisabled();
                        StepThreeOperateString = "";
                        StepThreeResult = StepThreeResultEnum.Default;
                        // IsTechAnnoCheck is cleared on every checked device before the lists are
                        // rebuilt.
                        ResetCheckedDeviceCheckedStatus();

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Old review entries have their TechAnnoContentList emptied before the
                            // list itself is cleared.
                            ClearTechAnnoListContetn(ChipLossAnalysisList);
                            ChipLossAnalysisList.Clear();
                            ChipLossAnalysisObserList.Clear();
                            SetTechAnnoCheckedListForReviewResult();
                            // If every entry is in state 3, CheckedTechAnnounce keeps whatever
                            // value it had before.
                            if (ChipLossAnalysisList.Count > 0)
                            {
                                foreach (var innerTechAnno in ChipLossAnalysisList)
                                {
                                    if (innerTechAnno.TechAnnoCheckState != 3)
                                    {
                                        CheckedTechAnnounce = innerTechAnno;
                                        break;
                                    }
                                }
                            }
                            foreach (var oTechAnnounce in ChipLossAnalysisList)
                            {
                                if (oTechAnnounce.TechAnnoCheckState != 3)
                                {
                                    ChipLossAnalysisObserList.Add(oTechAnnounce);
                                }
                            }
                            SetStepThreeExpanderStatus();
                            SetStartCheckEnabled();
                        }));
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                        StepThreeResult = StepThreeResultEnum.Fail;
                        StepThreeOperateString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        StepThreeResult = StepThreeResultEnum.Fail;
                        StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED);
                    }
                }));
            }
        }

        //创建临时设备
        private RelayCommand _stepOneCreateTempDeviceCommand;
        /// <summary>
        /// Creates a single temporary device from a dialog. A running job blocks it, and an
        /// existing managed selection is only replaced after the user confirms. On confirmation the
        /// dialog's settings are copied into tempDeviceVm, earlier wizard state is cleared, and
        /// TempDevice becomes the only entry of CheckedDevices.
        /// </summary>
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get 
            {
                return _stepOneCreateTempDeviceCommand ?? (_stepOneCreateTempDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知");
                            return;
                        }

                        if (!string.IsNullOrWhiteSpace(this.CheckedDevChildrenCompositeNames))
                        {
                            var confirm = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认");
                            if (!confirm)
                            {
                                return;
                            }
                        }

                        var tempDeviceView = new NewTempDeviceView();
                        var vm = tempDeviceView.DataContext as NewTempDeviceViewModel;
                        // Passes the dialog itself, a null second argument, a title and false.
                        vm.InitParam(tempDeviceView, null, "芯片丢包分析创建临时设备", false);
                        var confirm2 = _notifyService.ShowPopupEx(tempDeviceView);

                        if (confirm2)
                        {
                            // Each connection sub-view-model is rebuilt fresh and its values
                            // copied one by one, so tempDeviceVm holds the values entered in this
                            // dialog when LoginTempDevice reads them later.
                            tempDeviceVm.SelectedConnectionType = vm.SelectedConnectionType;
                            
                            tempDeviceVm.TelnetVm = new TelnetConnectionViewModel(null);
                            tempDeviceVm.TelnetVm.UserName = vm.TelnetVm.UserName;
                            tempDeviceVm.TelnetVm.Password = vm.TelnetVm.Password;
                            tempDeviceVm.TelnetVm.AdminPassword = vm.TelnetVm.AdminPassword;
                            
                            tempDeviceVm.SshVm = new SshConnectionViewModel(null);
                            tempDeviceVm.SshVm.UserName = vm.SshVm.UserName;
                            tempDeviceVm.SshVm.Password = vm.SshVm.Password;
                            tempDeviceVm.SshVm.AdminPassword = vm.SshVm.AdminPassword;

                            tempDeviceVm.ComVm = new ConsoleConnectionViewModel(null);
                            tempDeviceVm.ComVm.Port = vm.ComVm.Port;
                            tempDeviceVm.ComVm.SelectedBaudRate = vm.ComVm.SelectedBaudRate;
                            tempDeviceVm.ComVm.SelectedDataBits = vm.ComVm.SelectedDataBits;
                            tempDeviceVm.ComVm.SelectedParity = vm.ComVm.SelectedParity;
                            tempDeviceVm.ComVm.SelectedStopBits = vm.ComVm.SelectedStopBits;

                            tempDeviceVm.DevicePort = vm.DevicePort;
                            tempDeviceVm.SelectedDeviceType = vm.SelectedDeviceType;
                            // A serial-console temporary device has no network address, so the
                            // address is stored as empty and the name then shows empty brackets,
                            // for example "SW1()".
                            if (tempDeviceVm.ConnectionType == ConnectionType.Com)
                            {
                                tempDeviceVm.DeviceAddress = "";
                            }
                            else
                            {
                                tempDeviceVm.DeviceAddress = vm.DeviceAddress;
                            }
                            
                            tempDeviceVm.DeviceName = vm.DeviceName;
                            tempDeviceVm.IsProxyEnabled = vm.IsProxyEnabled;
                            tempDeviceVm.IsAdminEnable = vm.IsAdminEnable;

                            // Proxy settings are copied into new DeviceProxy objects with owner id
                            // -20, the same placeholder id given to the temporary Device below.
                            var deviceProxyList = new List<DeviceProxy>();
                            foreach (var deviceProxyCfg in vm.ProxiesVm.ResultProxies)
                            {
                                var deviceProxy = new DeviceProxy(-20L, deviceProxyCfg.ProxyLevel, deviceProxyCfg.ProxyType, deviceProxyCfg.LoginMode, deviceProxyCfg.IP, deviceProxyCfg.Port, deviceProxyCfg.UserName, deviceProxyCfg.Password);
                                deviceProxyList.Add(deviceProxy);
                            }

                            tempDeviceVm.ProxiesVm = new ProxiesViewModel(deviceProxyList, null);

                            // Called before the new name is set, because it empties
                            // NewTempDeviceCompositeName and CheckedDevices.
                            CleanEarlierResults();

                            //临时设备名称、IP显示去除空格
                            NewTempDeviceCompositeName = string.Format("{0}({1})", tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress.Trim());
                            // The formatted name always contains the brackets, so this test passes
                            // once the dialog has been confirmed.
                            if (!string.IsNullOrWhiteSpace(NewTempDeviceCompositeName))
                            {
                                // Both ids are -20, the creation time is now, and the device type
                                // string is mapped to its numeric code; IsTempDevice is set right
                                // after so login and naming take the temporary-device paths.
                                TempDevice = new Device(-20L, -20L, tempDeviceVm.DeviceName,
                                 tempDeviceVm.DeviceAddress, tempDeviceVm.ResultDevice.LoginMode, tempDeviceVm.ResultDevice.ProxyEnabled, tempDeviceVm.ResultDevice.AdminAccessEnabled, DateTime.Now,
                                 Mapper.MapDeviceTypeStringToShort(tempDeviceVm.SelectedDeviceType), false, false);
                                TempDevice.IsTempDevice = true;
                                this.isTempDevice = true;

                                // CheckedDevices then holds only the temporary device, which is
                                // why step two processes exactly one device in this mode.
                                if (CheckedDevices != null)
                                {
                                    CheckedDevices.Clear();
                                }
                                CheckedDevices.Add(TempDevice);
                                IsNextStepEnabled = true;

                                this.isTempDevice = true;
                                StepOneResult = StepResultEnum.Success;
                                StepOneSummary = NewTempDeviceCompositeName;
                                StepOneSummaryToolTip = NewTempDeviceCompositeName;
                            }
                        }
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                    }
                }));
            }
        }

        //去下一步
        private RelayCommand _stepOneNextCommand;
        /// <summary>
        /// Starts step two: it clears the previous per-device list, marks the job busy, opens step
        /// two, disables collect, stop, review and step three, and runs HandleGotoNextStepCommand
        /// on a worker thread.
        /// </summary>
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    try
                    {
                        ChipAnalysisList.Clear();

                        this.IsNextStepEnabled = false;
                        isQuickJobBusying = true;
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;

                        CollectAllEnabled = false;
                        StopAllEnabled = false;

                        ReviewResultEnabled = false;

                        ShallExpandStepThree = false;
                        StepThreeEnabled = false;

                        thread = new Thread(new ThreadStart(HandleGotoNextStepCommand));
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                    }
                    catch (EvleliaException hex)
                    {
                        // If the worker cannot be started, the next button and the busy flag are
                        // restored so the user can retry.
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                    }
                    catch (Exception ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                    }

                }));
            }
        }

        /// <summary>
        /// Processes the checked devices one after another on the worker thread; ExecuteNextStep
        /// handles exceptions from its own body, so a failing device reaches the catch blocks there
        /// and the loop continues.
        /// </summary>
        private void HandleGotoNextStepCommand()
        {
            // Counter starts at 1 so the progress text reads "device 1 of N" for the first device.
            devNum = 1;

            foreach (var device in CheckedDevices)
            {
                ExecuteNextStep(device);
                devNum++;
            }

            //完成的时候更新状态
            CompleteNextStepStatus(CheckedDevices);
        }

        /// <summary>
        /// Marks step two successful and clears the busy flag once every device has been processed,
        /// whatever each device's individual outcome was.
        /// </summary>
        private void CompleteNextStepStatus(List<Device> checkedDevicesPara)
        {
            StepTwoSummary = "选中的设备初步筛选芯片丢包分析脚本完成";
            isQuickJobBusying = false;
            StepTwoResult = StepTwoResultEnum.Success;
            ModifyStateForCompleteNextStep(checkedDevicesPara);
        }

        /// <summary>
        /// Enables collection if at least one device's link description contains neither "不支持" nor
        /// "失败". For example, descriptions "登录失败" and "芯片丢包分析不支持X设备" leave it disabled, while one
        /// successful login description enables it.
        /// </summary>
        private void ModifyStateForCompleteNextStep(List<Device> checkedDevicesPara)
        {
            IsNextStepEnabled = true;
            foreach (Device device in checkedDevicesPara)
            {
                if (!device.DeviceLinkStateDescription.Contains("不支持") && !device.DeviceLinkStateDescription.Contains("失败"))
                {
                    CollectAllEnabled = true;
                }
            }
        }

        /// <summary>
        /// Step-two work for one device. It shows progress, registers the device or serial port
        /// with the resource service, and short-circuits unsupported device types. Otherwise it
        /// logs in, reads type and version, and adds one TechAnnounce to ChipAnalysisList whose
        /// content reflects which case applied. A failed resource registration returns without
        /// adding any item; the finally block deletes the resource entry and logs out on every
        /// path.
        /// </summary>
        public void ExecuteNextStep(Device devicePara)
        {
            Lgr.DebugFormat("ExecuteNextStep");
            // A fresh object serves as the resource key, so the finally block removes exactly the
            // entry registered for this call.
            object resId = new object();
            ResBase res = null;
            string errorInfo = string.Empty;
            NewDeviceCommunication deviceCommunication = null;

            lock (this)
            {
                try
                {
                    string deviceName = string.Empty;
                    // Temporary devices are named through GetDeviceCompositeName so a
                    // serial-console device shows its port rather than an empty address.
                    if (devicePara.IsTempDevice)
                    {
                        deviceName = string.Format("正在初步筛选设备\"{0}\"的芯片丢包分析...（当前是第 {1} 台设备，共 {2} 台设备.）", GetDeviceCompositeName(devicePara), devNum, CheckedDevices.Count);
                    }
                    else
                    {
                        deviceName = string.Format("正在初步筛选设备\"{0}\"的芯片丢包分析...（当前是第 {1} 台设备，共 {2} 台设备.）", devicePara.CompositeName, devNum, CheckedDevices.Count);
                    }

                    // Invoke blocks until the UI thread has applied the progress text.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoSummary = deviceName;
                        StepTwoResult = StepTwoResultEnum.Running;
                    }));

                    //创建资源
                    if (devicePara.IsTempDevice && devicePara.ConnectionType == ConnectionType.Com)
                    {
                        res = new ResDeviceCom(tempDeviceVm.ComVm.Port, resId, ResUsageType.Maintenance, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, deviceName));
                    }
                    else
                    {
                        res = new ResDevice(devicePara, resId, ResUsageType.Maintenance, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, deviceName));
                    }

                    string resFailCause = string.Empty;
                    // When the resource is held elsewhere, the device is marked with link state 2
                    // and the refusal reason; the later review treats that state as a failed link.
                    if (!_resService.TryAddRes(res, ref resFailCause))
                    {
                        Lgr.Info(resFailCause);
                        devicePara.DeviceLinkState = 2;
                        devicePara.DeviceLinkStateDescription = resFailCause;
                        return;
                    }

                    // These device types get a "not supported" entry without logging in; that
                    // entry's description contains "不支持", which ModifyStateForCompleteNextStep and
                    // the scan loop look for.
                    if (devicePara.DeviceType == DeviceType.Other || devicePara.DeviceType == DeviceType.Mips64 || devicePara.DeviceType == DeviceType.NewNet || devicePara.DeviceType == DeviceType.RMAC)
                    {
                        DisplayTechAnnoceListFilterNewNetDeviceType(devicePara);
                        return;
                    }

                    if (devicePara.IsTempDevice)
                    {
                        Lgr.DebugFormat("vm==IsTempDevice:{0}", devicePara.IsTempDevice);
                        // tempDeviceVm is created in the constructor; the service locator is used
                        // only if it has been set to null.
                        if (tempDeviceVm == null)
                        {
                            tempDeviceVm = ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
                        }
                        deviceCommunication = LoginTempDevice(tempDeviceVm);
                    }
                    else
                    {
                        Lgr.DebugFormat("vm==else:{0}", "设备管理");
                        deviceCommunication = LoginDevice(devicePara);
                    }

                    if (deviceCommunication != null)
                    {
                        // Reads "display version" and stores the version and type on the device;
                        // when either is missing, the type is left empty and the link state
                        // becomes 2.
                        GetTypeAndVersion(devicePara, deviceCommunication);
                        // An empty type reaches this branch only when DeviceList contains an empty
                        // token, for example from a blank line or a trailing comma in the
                        // resource; otherwise it falls to the empty-type branch below.
                        if (DeviceList.Contains(devicePara.DeviceTechAnnoType.ToUpper()))
                        {
                            if (string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoType) || string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoVersion))
                            {
                                DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                            }
                            else
                            {
                                // An empty chip path means the script library has no entry for
                                // this major version, so the device is listed as unsupported
                                // rather than failed.
                                string chipPath = GetChipPathFromScriptLib(devicePara.DeviceTechAnnoVersion);
                                if (string.IsNullOrEmpty(chipPath))
                                {
                                    DisplayTechAnnoceListFilterListDeviceType(devicePara);
                                }
                                else
                                {
                                    DisplayTechAnnoceListFilterWithDeviceType(devicePara, chipPath);
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(devicePara.DeviceTechAnnoType))
                        {
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoSummary = "设备连接失败";
                            DisplayTechAnnoceListFilterWithoutNullDeviceType(devicePara);
                        }
                        else
                        {
                            DisplayTechAnnoceListFilterListDeviceType(devicePara);
                            return;
                        }
                    }
                    else
                    {
                        StepTwoResult = StepTwoResultEnum.Fail;
                        StepTwoSummary = "设备连接失败";
                        DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                    }
                }
                catch (EvleliaException hex)
                {
                    // Each failure still adds an entry to ChipAnalysisList carrying the error
                    // text, so the device stays visible in step two.
                    errorInfo = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                    Lgr.Error(errorInfo);
                    DisplayTechAnnoceListFilterForError(devicePara, errorInfo);
                }
                catch (EvleliaDeviceConnException hdcEx)
                {
                    errorInfo = string.Format(LocalMessageManager.Instance.GetMessage(hdcEx.ErrorCode, hdcEx.Reason));
                    Lgr.Error(errorInfo);
                    DisplayTechAnnoceListFilterForError(devicePara, errorInfo);
                }
                catch (Exception ex)
                {
                    errorInfo = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION_FAIL);
                    Lgr.Error(ex.Message);
                    DisplayTechAnnoceListFilterForError(devicePara, errorInfo);
                }
                finally
                {
                    // Runs even after the early returns above, so the resource entry is always
                    // released and any open session is logged out.
                    _resService.DeleteRes(resId);
                    if (deviceCommunication != null)
                    {
                        deviceCommunication.Logout();
                    }
                }
            }
        }

        private RelayCommand _stopCommand;
        /// <summary>
        /// Requests a stop rather than aborting: the scan loop polls isStop before each item and
        /// after each ExecuteStartCheck, so the current item finishes first.
        /// HandleStartCheckCommand resets the flag at the start of every scan.
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand ?? (_stopCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The field may hold the step-two or export thread; the flag is set
                        // whenever any such thread exists and is not aborted.
                        if (thread != null && thread.ThreadState != System.Threading.ThreadState.Aborted)
                        {
                            isStop = true;
                        }

                        StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopRunningTip");
                        StepTwoResult = StepTwoResultEnum.Running;
                    }
                    catch (EvleliaException)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED));
                        StepTwoResult = StepTwoResultEnum.Fail;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                        isChecking = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        StepTwoResult = StepTwoResultEnum.Fail;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                        isChecking = false;
                    }
                }));
            }
        }

        //全屏显示芯片丢包分析结果
        private RelayCommand _fullScreenDisplay;
        /// <summary>
        /// Opens the results in a modal window bound to the same ChipLossAnalysisObserList. The
        /// window's export request is routed to vm_TechAnnExportEvent, and the view model is kept
        /// in davrfcdvm so that an export can re-enable its button afterwards.
        /// </summary>
        public RelayCommand FullScreenDisplay
        {
            get
            {
                return _fullScreenDisplay ?? (_fullScreenDisplay = new RelayCommand(() =>
                {
                    ChipAnalysisFullScreenDisplayView davrfcd = new ChipAnalysisFullScreenDisplayView();
                    ChipAnalysisFullScreenDisplayViewModel davrfcdvm = new ChipAnalysisFullScreenDisplayViewModel(ChipLossAnalysisObserList, ExportReportEnabled);
                    davrfcdvm.TechAnnExportEvent += new ChipAnalysisFullScreenDisplayViewModel.TechAnnExportEventHandler(vm_TechAnnExportEvent);
                    davrfcd.DataContext = davrfcdvm;
                    this.davrfcdvm = davrfcdvm;
                    davrfcd.ShowDialog();
                }));
            }
        }
        /// <summary>
        /// Same start-up sequence as ExportReportCommand, queued onto the dispatcher with
        /// BeginInvoke so the full-screen window's event handler returns at once; the inner Invoke
        /// calls then run directly because the code is already on the UI thread.
        /// </summary>
        void vm_TechAnnExportEvent()
        {
            Application.Current.Dispatcher.BeginInvoke(
                  new Action(() =>
                  {
                      try
                      {
                          lock (this)
                          {
                              if (this.ChipLossAnalysisList.Count == 0)
                              {
                                  var msg = "扫描结果为空，不能导出，请重新扫描！";

                                  Application.Current.Dispatcher.Invoke(new Action(() =>
                                  {
                                      this.StepThreeOperateString = msg;
                                  }));

                                  _notifyService.ShowError(msg, "错误");
                                  this.ShallExpandStepTwo = true;
                                  return;
                              }

                              exportNum = 0;
                              exportFailNum = 0;

                              this.ExportReportEnabled = false;
                              this.ReviewResultEnabled = false;
                              this.isExporting = true;
                              this.StepThreeResult = StepThreeResultEnum.Running;

                              Application.Current.Dispatcher.Invoke(new Action(() =>
                              {
                                  this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_StepThreeOperateStringRunningTip");
                              }));

                              if (techAnnoCheckedDic.Count > 0)
                              {
                                  techAnnoCheckedDic.Clear();
                              }

                              thread = new Thread(new ThreadStart(HandleExportReportCommand));
                              thread.Priority = ThreadPriority.Normal;
                              thread.Start();
                          }
                      }
                      catch (EvleliaException hex)
                      {
                          Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                          this.StepThreeResult = StepThreeResultEnum.Fail;
                          this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                          this.isExporting = false;
                          this.ExportReportEnabled = true;
                          this.ReviewResultEnabled = true;
                      }
                      catch (Exception ex)
                      {
                          Lgr.Error(ex.Message);
                          this.StepThreeResult = StepThreeResultEnum.Fail;
                          this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                          this.isExporting = false;
                          this.ExportReportEnabled = true;
                          this.ReviewResultEnabled = true;
                      }
                  }));
        }

        /// <summary>
        /// Asks whether to close while a task is running; returns true only when the user confirms.
        /// </summary>
        public bool WarningBox()
        {
            if (_notifyService.ShowConfirm("当前有任务正在执行，是否仍然要关闭？", "请确认"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans one item on the scan thread. It builds four script paths from the item's script
        /// prefix, registers the resource, logs in, checks the device state, runs the pre-condition
        /// script and then the analysis script, and adds one ChipAnalysisContent to the item. The
        /// state written to the item is 4 when the problem is found, 1 for a "false2" result, and 2
        /// for every refusal, failure or "false1" result. The finally block releases the resource
        /// and logs out on every path.
        /// </summary>
        private void ExecuteStartCheck(object objPara)
        {
            string tempInfo = string.Empty;
            Device targetDevice = null;
            object resId = new object();
            ResBase res = null;
            NewDeviceCommunication deviceCommunication = null;
            TechAnnounce oTechAnnounce = (TechAnnounce)objPara;
            ChipAnalysisContent oTechAnnoContent = null;
            string techAnnoCheckOper = string.Empty;
            string analysisPyPath = string.Empty;
            string preConditionTxtPath = string.Empty;
            string preConditionPyPath = string.Empty;
            string preConditionStr = string.Empty;
            string analysisContentStr = string.Empty;
            List<object> preConditionList = new List<object>();
            try
            {
                // The state is reset first, so an item that fails early does not keep the value
                // from a previous scan.
                oTechAnnounce.TechAnnoCheckState = ZERO;
                // The item only carries the composite name; when no checked device matches it, the
                // lookup falls back to TempDevice.
                targetDevice = GetDeviceByCompositeName(oTechAnnounce.TechAnnoDeviceName);
                // Script paths are formed by appending suffixes to the stored prefix, for example
                // a prefix "lib.chipA" gives "lib.chipA.checkCpuMemory.py" and
                // "lib.chipA.analysis.py".
                techAnnoCheckOper = oTechAnnounce.TechAnnoScriptPath + ".checkCpuMemory.py";
                analysisPyPath = oTechAnnounce.TechAnnoScriptPath + ".analysis.py";
                preConditionTxtPath = oTechAnnounce.TechAnnoScriptPath + ".preConditionExt.txt";
                preConditionPyPath = oTechAnnounce.TechAnnoScriptPath + ".preConditionExt.py";

                preConditionStr = string.Empty;
                preConditionList = new List<object>();
                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}开始资源互斥检查", (oTechAnnounce.TargetDevice.DeviceName));
                // For a temporary device the connection type is read from tempDeviceVm rather than
                // from the Device object; a COM temporary device is registered as its port.
                if (oTechAnnounce.TargetDevice.IsTempDevice && this.tempDeviceVm.ConnectionType == ConnectionType.Com)
                {
                    //创建资源
                    res = new ResDeviceCom(tempDeviceVm.ComVm.Port, resId, ResUsageType.Maintenance, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, oTechAnnounce.TargetDevice.CompositeName));
                }
                else
                {
                    //创建资源
                    res = new ResDevice(oTechAnnounce.TargetDevice, resId, ResUsageType.Analysis, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING, oTechAnnounce.TargetDevice.CompositeName));
                }
                
                string resFailCause = string.Empty;
                // A busy resource ends this item with state 2 and a content entry carrying the
                // refusal reason.
                if (!_resService.TryAddRes(res, ref resFailCause))
                {
                    Lgr.Info(resFailCause);

                    oTechAnnounce.TechAnnoCheckState = 2;
                    tempInfo = string.Format("设备名：{0}芯片丢包分析失败，原因：{1}", oTechAnnounce.TargetDevice.CompositeName, resFailCause);
                    oTechAnnounce.TechAnnoCheckResultDecription += "\n" + tempInfo;
                    oTechAnnoContent = new ChipAnalysisContent("", tempInfo, "");
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                    }));

                    return;
                }

                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}资源互斥检查成功", (oTechAnnounce.TargetDevice.DeviceName));
               
                if (targetDevice.IsTempDevice)
                {
                    deviceCommunication = LoginTempDevice(tempDeviceVm);
                }
                else
                {
                    deviceCommunication = LoginDevice(targetDevice);
                }

                // The listed device kinds skip the CPU and memory check; 4 matches no case below,
                // so the default branch records the device as normal.
                int checkStatus = ZERO;
                if (targetDevice.IsCASDevice || targetDevice.DeviceType == DeviceType.NewNet || targetDevice.DeviceType == DeviceType.Other || targetDevice.IsVCFCDevice || targetDevice.DeviceType == DeviceType.RMAC || targetDevice.DeviceType == DeviceType.Mips64)
                {
                    checkStatus = 4;
                }
                else
                {
                    oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}开始检查设备适用状态", (oTechAnnounce.TargetDevice.DeviceName));
                    checkStatus = CheckDeviceApplicableState(deviceCommunication, targetDevice, techAnnoCheckOper);
                }

                // 1 means the device changed, 0 means the connection dropped, 3 means CPU or
                // memory is too high, and any other code means normal; a non-empty message stops
                // the item.
                switch (checkStatus)
                {
                    case ONE:
                        tempInfo = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceIsChangeInfo");
                        oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}适用状态 - 设备已经变更", (oTechAnnounce.TargetDevice.DeviceName));
                        break;
                    case ZERO:
                        tempInfo = "芯片分析失败，原因:设备连接已断开";
                        oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}适用状态 - 设备连接已断开", (oTechAnnounce.TargetDevice.DeviceName));
                        break;
                    case 3:
                            tempInfo = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceBadCpuMemoryInfo");
                            oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}适用状态 - 该设备Cpu或内存利用率过高", (oTechAnnounce.TargetDevice.DeviceName));
                            break;
                    default:
                        tempInfo = string.Empty;
                        oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}适用状态 - 设备正常", (oTechAnnounce.TargetDevice.DeviceName));
                        break;
                }

                // A stopping condition replaces the accumulated progress description instead of
                // appending to it, and the content entry hides its info section.
                if (!string.IsNullOrWhiteSpace(tempInfo))
                {
                    oTechAnnounce.TechAnnoCheckState = 2;
                    oTechAnnounce.TechAnnoCheckResultDecription = tempInfo;
                    oTechAnnoContent = new ChipAnalysisContent("", tempInfo, tempInfo);
                    oTechAnnoContent.IsInfoVisible = Visibility.Collapsed;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                    }));

                    return;
                }

                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}开始处理公告脚本", oTechAnnounce.TargetDevice.DeviceName);
                
                //发送预条件检查命令
                Lgr.Info(string.Format("进入新流程****"));
                // The returned list must hold at least two elements: a result string first and a
                // string dictionary second; both casts below fail otherwise and end in the general
                // catch.
                preConditionList = HandlePreConditonFileExt(targetDevice, deviceCommunication, preConditionTxtPath, preConditionPyPath);
                preConditionStr = (string)preConditionList[0];
                AnalysisResultDic = (Dictionary<string, string>)preConditionList[1];
                Lgr.Info(string.Format("进入新流程返回结果{0}****", preConditionStr));

                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}公告脚本处理完成", (oTechAnnounce.TargetDevice.DeviceName));
                // Only the exact text "false" (ignoring case and surrounding spaces) counts as a
                // failed command fetch; "false1:..." or "false2:..." continue to the analysis
                // script.
                if (!preConditionStr.ToLower().Trim().Equals("false"))
                {
                    oTechAnnoContent = GetTechAnnoContent(analysisPyPath, preConditionStr);
                    oTechAnnoContent.AnalysisHeader = oTechAnnounce.TechAnnoName;
                    oTechAnnoContent.DeviceName = oTechAnnounce.TechAnnoDeviceName;
                    // "false1" is tested before "false2", so text containing both is treated as
                    // "false1". For example "False2:port" lower-cases to "false2:port" and sets
                    // state 1.
                    if (preConditionStr.ToLower().Trim().Contains("false1"))
                    {
                        oTechAnnounce.TechAnnoCheckState = 2;
                        oTechAnnounce.TechAnnoCheckResultDecription = oTechAnnoContent.LossReason;
                        oTechAnnoContent.IsInfoVisible = Visibility.Collapsed;
                    }
                    else if (preConditionStr.ToLower().Trim().Contains("false2"))
                    {
                        oTechAnnounce.TechAnnoCheckState = 1;
                        oTechAnnounce.TechAnnoCheckResultDecription = oTechAnnoContent.LossReason;
                    }
                    else
                    {
                        // No marker present: the problem described by this analysis is reported as
                        // found on the device.
                        oTechAnnounce.TechAnnoCheckState = 4;
                        oTechAnnounce.TechAnnoCheckResultDecription = string.Format("设备{0}存在该芯片丢包分析描述的问题。", (oTechAnnounce.TargetDevice.DeviceName));
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                    }));
                }
                else
                {
                    oTechAnnounce.TechAnnoCheckState = 2;
                    tempInfo = "设备命令获取失败,请重新扫描";
                    oTechAnnounce.TechAnnoCheckResultDecription = tempInfo;
                    oTechAnnoContent = new ChipAnalysisContent("", tempInfo, tempInfo);
                    oTechAnnoContent.IsInfoVisible = Visibility.Collapsed;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                    }));
                }
            }
            catch (EvleliaDeviceConnException hdcEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hdcEx.ErrorCode, hdcEx.Reason)));
                oTechAnnounce.TechAnnoCheckState = 2;
                tempInfo = "设备命令获取失败,请重新扫描";
                oTechAnnounce.TechAnnoCheckResultDecription = tempInfo;
                // A content object built before the failure is reused; otherwise a new one
                // carrying the failure text is added.
                oTechAnnoContent = oTechAnnoContent ?? new ChipAnalysisContent("", tempInfo, tempInfo);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                }));
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                oTechAnnounce.TechAnnoCheckState = 2;
                tempInfo = "设备命令获取失败,请重新扫描";
                oTechAnnounce.TechAnnoCheckResultDecription = tempInfo;
                oTechAnnoContent = oTechAnnoContent ?? new ChipAnalysisContent("", tempInfo, tempInfo);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                }));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                oTechAnnounce.TechAnnoCheckState = 2;
                tempInfo = "设备命令获取失败,请重新扫描";
                // This branch appends the message to the existing description, while the two
                // branches above replace it.
                oTechAnnounce.TechAnnoCheckResultDecription += tempInfo;
                oTechAnnoContent = oTechAnnoContent ?? new ChipAnalysisContent("", tempInfo, tempInfo);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    oTechAnnounce.AnalysisContentList.Add(oTechAnnoContent);
                }));
            }
            finally
            {
                // Runs after the early returns as well, releasing the resource key created at the
                // top and logging out of any session.
                DeleteResouce(resId);
                if (deviceCommunication != null)
                {
                    deviceCommunication.Logout();
                }
            }
        }


        /// <summary>
        /// Finds the checked device whose CompositeName equals the trimmed name, and falls back to
        /// TempDevice when none matches, for example when a serial-console temporary device's
        /// displayed name includes its port. A blank name gives null.
        /// </summary>
        private Device GetDeviceByCompositeName(string compositeNamePara)
        {
            if (string.IsNullOrWhiteSpace(compositeNamePara))
            {
                return null;
            }

            Device targetDevice = null;

            if (CheckedDevices != null)
            {
                targetDevice = CheckedDevices.Where(d => d.CompositeName.Equals(compositeNamePara.Trim())).FirstOrDefault();
            }
            if (targetDevice == null && TempDevice != null)
            {
                targetDevice = TempDevice;
            }
            return targetDevice;
        }

        /// <summary>
        /// Logs into a managed device using its stored connection settings and returns the open
        /// session, or null on failure. Link state is set to 1 for a usable session and to 2 for a
        /// failed login, with a matching description. A failed admin-privilege request still
        /// returns the session with state 1.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device device)
        {
            NewDeviceCommunication deviceCommunication = null;
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }

                // Link state is set to 0 first; the paths below overwrite it with 1 or 2.
                device.DeviceLinkState = 0;
                string port = "";
                string userName = "";
                string password = "";
                string adminPassword = "";
                string connectionType = "";

                // Serial connections send no credentials and a lower-cased port name; SSH and
                // Telnet carry port, user, password and admin password; any other type leaves
                // every field empty.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        port = device.ConnectionCom().Port.ToLower();
                        connectionType = "com";
                        userName = "";
                        password = "";
                        break;
                    case ConnectionType.Ssh:
                        port = device.ConnectionSsh().Port.ToString();
                        password = device.ConnectionSsh().Password;
                        userName = device.ConnectionSsh().UserName;
                        adminPassword = device.ConnectionSsh().AdminPassword;
                        connectionType = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        port = device.ConnectionTelnet().Port.ToString();
                        password = device.ConnectionTelnet().Password;
                        userName = device.ConnectionTelnet().UserName;
                        adminPassword = device.ConnectionTelnet().AdminPassword;
                        connectionType = "telnet";
                        break;
                }

                var config = new DeviceCommunicationConfiguration();
                config.SetLoginDeviceConfig(port, connectionType, device.DeviceAddress, userName, password, null, null);
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    // Serial line settings are added only for COM connections; parity and stop
                    // bits go through Mapper.ToStringEx.
                    config.SetComConfig(device.ConnectionCom().BaudRate.ToString(), Mapper.ToStringEx(device.ConnectionCom().Parity), device.ConnectionCom().DataBits.ToString(), Mapper.ToStringEx(device.ConnectionCom().StopBits));
                }

                var proxyConfig = new DeviceCommunicationProxyConfiguration();
                // Proxies are attached only when the device enables them; a null proxy list still
                // builds an empty proxy configuration.
                if (device.IsProxyEnable)
                {
                    List<DeviceProxy> proxies = device.DeviceProxies();
                    if (proxies != null)
                    {
                        proxyConfig.ProxyArr = proxies.ToProxyConfigurations().ToArray();
                    }
                    deviceCommunication = new NewDeviceCommunication(config, proxyConfig);
                }
                else
                {
                    deviceCommunication = new NewDeviceCommunication(config, null);
                }

                var loginResult = deviceCommunication.Login();
                Lgr.DebugFormat("vm.LoginDevice{0}", loginResult);
                if (loginResult != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    return null;
                }

                // Devices with admin access enabled request the higher privilege level with the
                // stored admin password.
                if (device.IsAdminAccessEnable)
                {
                    if (deviceCommunication.GetLevel3Privilege(adminPassword) == NewDeviceCommunication.DeviceCommunicationEnum.PrivilegeFailed)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        device.DeviceLinkState = 1;
                        device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperFailTip");
                        return deviceCommunication;
                    }

                    device.DeviceLinkState = 1;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperTip");
                    return deviceCommunication;
                }

                // Without admin access the session is still returned with link state 1, although
                // the missing privilege is logged as an error.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.NOTSET_3_PRIVILEDGE_FAILED));
                device.DeviceLinkState = 1;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithoutSuperTip");
                return deviceCommunication;
            }
            catch (EvleliaDeviceConnException hdcEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hdcEx.ErrorCode, hdcEx.Reason)));
                // On a connection exception the partly opened session is logged out before null is
                // returned.
                LogoutQuietly(deviceCommunication);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
        }

        /// <summary>
        /// Logs into the temporary device from the settings held in vm and writes the link state
        /// onto TempDevice rather than onto a Device argument. The connection type string is
        /// compared case-insensitively; a value other than com, ssh or telnet leaves
        /// deviceCommunication null, so the Login call throws and the general catch reports a
        /// failed login.
        /// </summary>
        public NewDeviceCommunication LoginTempDevice(NewTempDeviceViewModel vm)
        {
            NewDeviceCommunication deviceCommunication = null;
            try
            {
                string port = "";
                string userName = "";
                string password = "";
                string adminPassword = "";
                string connectionType = "";
                var config = new DeviceCommunicationConfiguration();

                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        port = vm.ComVm.Port.ToLower();
                        connectionType = "com";
                        // A serial login has no address or credentials; baud rate, parity, data
                        // bits and stop bits come straight from the console settings.
                        config.SetLoginDeviceConfig(port, connectionType, "", "", "", null, null);
                        config.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
                        deviceCommunication = new NewDeviceCommunication(config, null);
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        userName = vm.SshVm.UserName;
                        adminPassword = vm.SshVm.AdminPassword;
                        connectionType = vm.SelectedConnectionType;
                        port = vm.DevicePort.Trim();
                        config.SetLoginDeviceConfig(port, connectionType, vm.DeviceAddress, userName, password, null, null);
                        // Proxies are used only when enabled and at least one is configured; each
                        // proxy password is decrypted with SecretHelper before it is handed to the
                        // connection.
                        if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                        {
                            var proxyConfig = new DeviceCommunicationProxyConfiguration();
                            proxyConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                            foreach (var proxyCfg in vm.ProxiesVm.ResultProxies)
                            {
                                proxyConfig.SetProxyConfig(proxyCfg.ProxyLevel, Mapper.MapProxyLoginModeShortToEnum(proxyCfg.LoginMode).ToString().ToLower(), proxyCfg.IP, proxyCfg.Port.ToString(), proxyCfg.UserName, SecretHelper.DecryptPasswordStr(proxyCfg.Password), Mapper.MapProxyTypeShortToEnum(proxyCfg.ProxyType).ToString());
                            }
                            deviceCommunication = new NewDeviceCommunication(config, proxyConfig);
                        }
                        else
                        {
                            deviceCommunication = new NewDeviceCommunication(config, null);
                        }
                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        userName = vm.TelnetVm.UserName;
                        adminPassword = vm.TelnetVm.AdminPassword;
                        connectionType = vm.SelectedConnectionType;
                        port = vm.DevicePort.Trim();
                        config.SetLoginDeviceConfig(port, connectionType, vm.DeviceAddress, userName, password, null, null);
                        if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                        {
                            var proxyConfig = new DeviceCommunicationProxyConfiguration();
                            proxyConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                            foreach (var proxyCfg in vm.ProxiesVm.ResultProxies)
                            {
                                proxyConfig.SetProxyConfig(proxyCfg.ProxyLevel, Mapper.MapProxyLoginModeShortToEnum(proxyCfg.LoginMode).ToString().ToLower(), proxyCfg.IP, proxyCfg.Port.ToString(), proxyCfg.UserName, SecretHelper.DecryptPasswordStr(proxyCfg.Password), Mapper.MapProxyTypeShortToEnum(proxyCfg.ProxyType).ToString());
                            }
                            deviceCommunication = new NewDeviceCommunication(config, proxyConfig);
                        }
                        else
                        {
                            deviceCommunication = new NewDeviceCommunication(config, null);
                        }
                        break;
                }

                var loginResult = deviceCommunication.Login();
                if (loginResult != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    TempDevice.DeviceLinkState = 2;
                    return null;
                }

                // Here only an explicit Success result from the privilege request counts as
                // elevated; any other result is logged and the session is still returned with
                // state 1.
                if (vm.IsAdminEnable)
                {
                    if (deviceCommunication.GetLevel3Privilege(adminPassword) == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        TempDevice.DeviceLinkState = 1;
                        TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperTip");
                        return deviceCommunication;
                    }

                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                    TempDevice.DeviceLinkState = 1;
                    TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperFailTip");
                    return deviceCommunication;
                }

                // Admin access not enabled: the session is returned with state 1 and a description
                // asking the user to choose admin permission.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHOOSE_ADMINPERMISSION_TIP));
                TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_chooseAdminPermissionTip");
                TempDevice.DeviceLinkState = 1;
                return deviceCommunication;
            }
            catch (EvleliaDeviceConnException hdcEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hdcEx.ErrorCode, hdcEx.Reason)));
                LogoutQuietly(deviceCommunication);
                TempDevice.DeviceLinkState = 2;
                TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(hex);
                TempDevice.DeviceLinkState = 2;
                TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                TempDevice.DeviceLinkState = 2;
                TempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
        }

        /// <summary>
        /// Logs out and records any logout exception without rethrowing, so a failed cleanup inside
        /// a catch block does not replace the original error.
        /// </summary>
        private void LogoutQuietly(NewDeviceCommunication deviceCommunication)
        {
            try
            {
                if (deviceCommunication != null)
                {
                    deviceCommunication.Logout();
                }
            }
            catch (Exception logoutEx)
            {
                Lgr.Error(logoutEx.Message);
            }
        }

        /// <summary>
        /// Maps a device's version text to a chip script path. The regex takes the digits after
        /// "version" and before the next character and digits, so "...version 7.1.070..." gives
        /// "V7", which is compared case-insensitively with each version node's value. When a
        /// version node matches, the value of its last chip child wins; with no match an empty
        /// string is returned. The match is case-sensitive on the word "version".
        /// </summary>
        private string GetChipPathFromScriptLib(string devicTypePara)
        {
            string chipPath = "";
            if (string.IsNullOrWhiteSpace(devicTypePara))
            {
                // A blank version raises DEVICEVERSION_NULL_ERROR before the library is read.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DEVICEVERSION_NULL_ERROR);
            }

            try
            {
                string scriptsLibContent = InitScripts.instance.getFileContent(scriptsLibPath);
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, external DTDs and entities referenced by the library are
                // not fetched while parsing.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(scriptsLibContent);
                XmlElement root = xmlDoc.DocumentElement;
                if (root == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.THECANNOSCRIPTNODE_GET_FAILED);
                }

                if (root.HasChildNodes)
                {
                    // The root and each version node may contain only element children; any other
                    // node type, such as an XML comment, fails the foreach cast and is reported as
                    // THECHANNOPATH_GET_FAILED.
                    foreach (XmlElement versionNode in root.ChildNodes)
                    {
                        string versionValue = versionNode.GetAttribute("value");
                        // When the text has no match, the group is empty and the comparison string
                        // becomes just "V".
                        Match match = Regex.Match(devicTypePara, @"version\s+(\d+).\d+");
                        string version = "V" + match.Groups[1].Value;
                        if (version.ToLower().Equals(versionValue.ToLower()) && versionNode.HasChildNodes)
                        {
                            foreach (XmlElement chipNode in versionNode.ChildNodes)
                            {
                                chipPath = chipNode.GetAttribute("value");
                            }
                        }
                    }
                }
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.THECHANNOPATH_GET_FAILED);
            }
            return chipPath;
        }

        /// <summary>
        /// Builds the step-two item for a supported device with a known chip path: the display name
        /// comes from the description file next to the scripts, the script prefix is stored for the
        /// later scan, and a completion note chosen by link state is appended to the link
        /// description.
        /// </summary>
        private void DisplayTechAnnoceListFilterWithDeviceType(Device checkDevicePara, string techAnnoListPathPara)
        {
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }

            try
            {
                TechAnnounce oTechAnnounce = new TechAnnounce();
                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                string descriptionPath = techAnnoListPathPara + ".description.txt";
                oTechAnnounce.TechAnnoName = OperateScriptHelper.GetDescriptContentFromDll(descriptionPath).Trim();
                oTechAnnounce.TechAnnoScriptPath = techAnnoListPathPara;
                oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
                oTechAnnounce.TargetDevice = checkDevicePara;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;
                // State 1 gets a fixed "info obtained, pre-screen done" note, state 2 the
                // localized pre-check-failed text, and any other state the pre-check-success text.
                switch (oTechAnnounce.TechAnnoDeviceLinkState)
                {
                    case 1:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n已完成设备信息获取操作，芯片丢包分析初步筛选操作完成。";
                        break;
                    case 2:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckFailedTip");
                        break;
                    default:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");
                        break;
                }

                Lgr.Info(string.Format("获取文件{0}公告信息", descriptionPath));
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipAnalysisList.Add(oTechAnnounce);
                }));
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TECHANNOLIST_DISPLAY_ERROR);
            }
        }

        /// <summary>
        /// Returns the name that ties ChipAnalysisList items back to devices during the scan, the
        /// review and stop handling, so it must give the same value when items are built and when
        /// they are looked up. A serial-console temporary device uses the temporary device's
        /// trimmed name plus the selected COM port, for example "SW1(COM3)"; other temporary
        /// devices use TempDevice's composite name. A null device gives an empty string.
        /// </summary>
        private string GetDeviceCompositeName(Device checkDevicePara)
        {
            string compositeName = string.Empty;
            if (checkDevicePara != null)
            {
                if (checkDevicePara.IsTempDevice)
                {
                    if (checkDevicePara.ConnectionType == ConnectionType.Com)
                    {
                        compositeName = string.Format("{0}({1})", TempDevice.DeviceName.Trim(), tempDeviceVm.SelectedComPort);
                    }
                    else
                    {
                        compositeName = TempDevice.CompositeName;
                    }
                }
                else
                {
                    compositeName = checkDevicePara.CompositeName;
                }
            }
            return compositeName;
        }

        /// <summary>
        /// Returns ZERO when the status check reports the device down, ONE when it reports the
        /// device changed, and otherwise 2, which ExecuteStartCheck treats as normal. In that last
        /// case the script is also loaded into the shared runtime and the CPU and memory checks are
        /// run against it.
        /// </summary>
        private int CheckDeviceApplicableState(NewDeviceCommunication newDeviceCommunication, Device devicePara, string scriptPath)
        {
            Lgr.Info(string.Format("开始检查设备{0}的适用状态...", devicePara.CompositeName));
            int flag = 2;

            try
            {
                CommandUtil.DeviceStatusEnum deviceCheckResult = util.CheckDeviceStatus(newDeviceCommunication, devicePara.DeviceTechAnnoType, devicePara.DeviceTechAnnoVersion);
                if (deviceCheckResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISDOWN));
                    flag = ZERO;
                    return flag;
                }

                if (deviceCheckResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISCHANGE));
                    flag = ONE;
                    return flag;
                }

                bool cpuFlag, memoryFlag;
                if (devicePara != null)
                {
                    #region Use IronPython
                    if (pythonRuntime == null)
                    {
                        pythonRuntime = new InitRuntime();
                    }

                    Lgr.Info(string.Format("开始加载脚本{0}", scriptPath));

                    pythonRuntime.loadPythonFile(scriptPath);
                    cpuFlag = _iprPreContionService.ISCPURate(newDeviceCommunication, pythonRuntime);
                    memoryFlag = _iprPreContionService.ISMemoryRate(newDeviceCommunication, pythonRuntime);
                    #endregion


                    if (cpuFlag)
                    {
                        if (memoryFlag)
                        {
                            flag = 2;
                            Lgr.Info(string.Format("设备状态检测结束：设备Cpu和内存适合，可执行脚本。"));
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException hdcException)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hdcException.ErrorCode, hdcException.Reason)));
                // Connection and unexpected errors are rethrown as
                // CHECK_TECHANNOFORDEVICESTATE_TIP, which ExecuteStartCheck's catch turns into
                // state 2 for the item.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }

            return flag;
        }
        /// <summary>
        /// Loads the item's pre-condition script into the shared runtime and lets the pre-condition
        /// service run it with the matching text file; the service's list is returned unchanged,
        /// and ExecuteStartCheck reads its first two elements.
        /// </summary>
        private List<object> HandlePreConditonFileExt(Device device, NewDeviceCommunication newDeviceCommunication, string preConditionExtTXTPathPara, string preConditionExtPYPathPara)
        {
            List<object> resultList = new List<object>();
            try
            {
                //Use IronPython
                if (pythonRuntime == null)
                {
                    pythonRuntime = new InitRuntime();
                }
                Lgr.Info(string.Format("开始加载{0}脚本文件", preConditionExtPYPathPara));
                pythonRuntime.loadPythonFile(preConditionExtPYPathPara);
                Lgr.Info(string.Format("成功加载{0}脚本文件", preConditionExtPYPathPara));
                resultList = _iprPreContionService.HandlePreConditionExtForChip(newDeviceCommunication, pythonRuntime, preConditionExtTXTPathPara);
            }
            catch (Evlelia.Common.Model.CustomException.EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.HANDLE_PRECONDITIONSCRIPT_FAILED);
            }
            return resultList;
        }
        /// <summary>
        /// Builds ChipLossAnalysisList from the scan results. Devices counted as scanned get a
        /// merged entry of their error and success contents, or, when they have none, an entry
        /// explaining the link state or reusing their step-two item. Devices left unscanned by a
        /// stop get their step-two item with a "not checked" content. Any unexpected exception,
        /// including First finding no item for a linked device, is rethrown as
        /// REVIEWRESULT_TECHANNOFORDEVICE_FAILED.
        /// </summary>
        private void SetTechAnnoCheckedListForReviewResult()
        {
            try
            {
                TechAnnounce oTechAnnounce = null;

                //如果不是点击停止的情况下
                if (!isStop)
                {
                    // Without a stop every checked device counts as scanned; Take(Count).ToList()
                    // makes a separate list so later changes to CheckedDevices do not alter it.
                    CheckedDevicesBeforeStop = CheckedDevices.Take(CheckedDevices.Count).ToList();
                    CheckedDevicesAfterStop.Clear();
                }

                //点击停止前已检查的设备
                foreach (Device checkedDevice in CheckedDevicesBeforeStop)
                {
                    bool sucFlag = false;
                    oTechAnnounce = new TechAnnounce();

                    // Items belong to a device when their stored name equals
                    // GetDeviceCompositeName for that device.
                    var technoList = ChipAnalysisList.Where(p => p.TechAnnoDeviceName == GetDeviceCompositeName(checkedDevice)).ToList();
                    var errTechnoList = technoList.Where(p => p.TechAnnoCheckState == (int)CheckState_TechAnno.Check_Error).ToList();
                    var sucTechnoList = technoList.Where(p => p.TechAnnoCheckState == (int)CheckState_TechAnno.Check_Success).ToList();

                    if (errTechnoList.Count > 0 || sucTechnoList.Count > 0)
                    {
                        if (errTechnoList.Count > 0)
                        {
                            foreach (var errTechno in errTechnoList)
                            {//检查出丢包原因

                                // Only the first content of each matching item is merged into the
                                // new entry.
                                var techAnnoContent = errTechno.AnalysisContentList[0];
                                oTechAnnounce.AnalysisContentList.Add(techAnnoContent);
                            }
                            sucFlag = true;
                        }

                        foreach (var sucTechno in sucTechnoList)
                        {
                            var techAnnoContent = sucTechno.AnalysisContentList[0];
                            // A success content with a blank header is given a fixed "no chip
                            // analysis covers this device" header.
                            if (techAnnoContent.AnalysisHeader.Trim() == "")
                            {
                                techAnnoContent.AnalysisHeader = "恭喜,芯片丢包分析库暂无涉及此设备的芯片丢包分析,请放心使用";
                            }
                            oTechAnnounce.AnalysisContentList.Add(techAnnoContent);
                        }
                        sucFlag = true;

                        oTechAnnounce.TechAnnoDeviceVersion = checkedDevice.DeviceTechAnnoVersion;
                        oTechAnnounce.TechAnnoDeviceType = checkedDevice.DeviceTechAnnoType;
                        oTechAnnounce.TechAnnoDeviceIp = checkedDevice.DeviceAddress;
                        oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkedDevice);
                        oTechAnnounce.TargetDevice = checkedDevice;
                        // The merged entry is marked state 1 whatever mix of error and success
                        // contents it holds.
                        oTechAnnounce.TechAnnoCheckState = oTechAnnounce.TechAnnoCheckState = 1;
                        ChipLossAnalysisList.Add(oTechAnnounce);
                    }
                    //=======When this device doedn't have Chip..., we display a info ============= 
                    string techAnnoConentStr = string.Empty;
                    TechAnnoContent techAnnoContent2 = null;
                    string techAnnoQuoHeader = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_headerNameWithQuoteTip");

                    // The device had neither error nor success items, so its entry is built from
                    // its link state instead.
                    if (!sucFlag)
                    {
                        oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkedDevice);
                        if (checkedDevice.DeviceLinkState == 1)
                        {
                            TechAnnounce tAnno = null;

                            // The name used to find the device's existing item depends on whether
                            // it has an address, matching how step two named temporary serial
                            // devices.
                            if (string.IsNullOrWhiteSpace(checkedDevice.DeviceAddress))
                            {
                                tAnno = ChipAnalysisList.First(t => t.TechAnnoDeviceName.Equals(GetDeviceCompositeName(checkedDevice)));
                            }
                            else
                            {
                                tAnno = ChipAnalysisList.First(t => t.TechAnnoDeviceName.Equals(checkedDevice.CompositeName));
                            }
                            // A checked item without content gets a single placeholder whose text
                            // follows its state: the stored result for a failure (or "获取命令失败" when
                            // the link description says so), a no-info text, or a generic error
                            // text.
                            if (tAnno.AnalysisContentList.Count <= 0 && tAnno.TechAnnoCheckState != (int)CheckState_TechAnno.NotCheck)
                            {
                                if (tAnno.TechAnnoCheckState == (int)CheckState_TechAnno.Check_Fail)
                                {
                                    if (tAnno.TechAnnoDeviceLinkStateDecription.Contains("获取命令失败"))
                                    {
                                        tAnno.TechAnnoCheckResultDecription = "获取命令失败";
                                        tAnno.IpVisibility = Visibility.Collapsed;
                                        tAnno.VersionVisibility = Visibility.Collapsed;
                                    }
                                    techAnnoConentStr = tAnno.TechAnnoCheckResultDecription;
                                }
                                else if (tAnno.TechAnnoCheckState == (int)CheckState_TechAnno.Check_NoChipAnalysisInfo)
                                {
                                    techAnnoConentStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoCheckInfo");
                                }
                                else
                                {
                                    techAnnoConentStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                                }
                                techAnnoContent2 = new TechAnnoContent(techAnnoQuoHeader, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, "");
                                tAnno.TechAnnoContentList.Add(techAnnoContent2);
                            }
                            else
                            {
                                if (tAnno.TechAnnoContentList.Count > 0)
                                {
                                    tAnno.TechAnnoContentList[0].TechAnnoHeader = techAnnoQuoHeader;
                                }
                            }
                            // The existing step-two item is reused as the device's review entry
                            // instead of a new object.
                            tAnno.TechAnnoDeviceIp = checkedDevice.DeviceAddress;
                            oTechAnnounce = tAnno;
                        }
                        else if (checkedDevice.DeviceLinkState == 2)
                        {
                            techAnnoConentStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForDeviceLinkFailedInfo");
                            oTechAnnounce.TechAnnoDeviceIp = techAnnoConentStr;
                            oTechAnnounce.TechAnnoDeviceVersion = techAnnoConentStr;
                            oTechAnnounce.TechAnnoDeviceType = techAnnoConentStr;
                            techAnnoContent2 = new TechAnnoContent(techAnnoQuoHeader, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, "");
                            oTechAnnounce.IpVisibility = Visibility.Collapsed;
                            oTechAnnounce.VersionVisibility = Visibility.Collapsed;
                            oTechAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_NoChipAnalysisInfo;
                            oTechAnnounce.TechAnnoCheckResultDecription = techAnnoConentStr;
                            oTechAnnounce.TechAnnoContentList.Add(techAnnoContent2);

                        }
                        else
                        {
                            // Any other link state: unsupported device kinds get a "not supported"
                            // type text, while the rest are shown as never linked.
                            techAnnoConentStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoLinkDeviceInfo");
                            if (checkedDevice.DeviceType == DeviceType.NewNet || checkedDevice.DeviceType == DeviceType.Other || checkedDevice.DeviceType == DeviceType.RMAC || checkedDevice.DeviceType == DeviceType.Mips64)
                            {
                                oTechAnnounce.TechAnnoDeviceType = "芯片丢包分析不支持" + checkedDevice.DeviceType + "设备";
                                oTechAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_NoChipAnalysisInfo;
                                oTechAnnounce.IpVisibility = Visibility.Collapsed;
                                oTechAnnounce.VersionVisibility = Visibility.Collapsed;
                            }
                            else
                            {

                                oTechAnnounce.TechAnnoDeviceIp = techAnnoConentStr;
                                oTechAnnounce.TechAnnoDeviceVersion = techAnnoConentStr;
                                oTechAnnounce.TechAnnoDeviceType = techAnnoConentStr;
                                techAnnoContent2 = new TechAnnoContent(techAnnoQuoHeader, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, techAnnoConentStr, "");
                                oTechAnnounce.TechAnnoContentList.Add(techAnnoContent2);
                            }
                        }
                        oTechAnnounce.TargetDevice = checkedDevice;
                        ChipLossAnalysisList.Add(oTechAnnounce);
                    }
                }

                //这部分的设备是点击停止后没有检查的
                foreach (Device checkedDevice in checkedDevicesAfterStop)
                {
                    foreach (TechAnnounce checkedTechAnno in ChipAnalysisList)
                    {
                        if (GetDeviceCompositeName(checkedDevice).Equals(checkedTechAnno.TechAnnoDeviceName)
                            && checkedTechAnno.TechAnnoCheckState == 3)
                        {

                            string techAnnoConentStr = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoCheckInfo");
                            string techAnnoQuoHeader = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_headerNameWithQuoteTip");

                            ChipAnalysisContent techAnnoContent2 = new ChipAnalysisContent(techAnnoQuoHeader, techAnnoConentStr, "");
                            checkedTechAnno.AnalysisContentList.Add(techAnnoContent2);

                            oTechAnnounce = checkedTechAnno;
                            ChipLossAnalysisList.Add(oTechAnnounce);
                            break;
                        }
                    }
                }

            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED);
            }

        }

        /// <summary>
        /// Runs the item's analysis script and parses its output. The flag passed to the service is
        /// the text before the first colon, for example "false2:port" gives "false2"; the returned
        /// text is parsed together with AnalysisResultDic, which must already hold this item's
        /// pre-condition results.
        /// </summary>
        private ChipAnalysisContent GetTechAnnoContent(string analysisPyPathPara, string preConditionStrPara)
        {
            ChipAnalysisContent techAnnoContent = new ChipAnalysisContent();

            try
            {
                //Use IronPython
                if (pythonRuntime == null)
                {
                    pythonRuntime = new InitRuntime();
                }
                Lgr.Info(string.Format("开始加载脚本{0}", analysisPyPathPara));
                pythonRuntime.loadPythonFile(analysisPyPathPara);

                string preConditionFlag = preConditionStrPara.Split(':')[0];

                string deviceInfo = _analysisEcoService.GetTechAnnoContent(preConditionFlag, pythonRuntime);
                Lgr.Info(string.Format("{0}的回显信息{1}", analysisPyPathPara, deviceInfo));
                techAnnoContent = OperateScriptHelper.GetAnalysisContent(deviceInfo, AnalysisResultDic);
                return techAnnoContent;
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GEE_TECHANNOFROSCRIPT_FAILED);
                return techAnnoContent;
            }
        }

        /// <summary>
        /// Clears the per-device scan mark that SetStatusAfterStopCommand sets, so a new review or
        /// stop count starts from unmarked devices.
        /// </summary>
        private void ResetCheckedDeviceCheckedStatus()
        {
            foreach (Device checkedDevice in CheckedDevices)
            {
                checkedDevice.IsTechAnnoCheck = false;
            }
        }
        private void SetStartCheckEnabled()
        {
            CollectAllEnabled = true;
        }
        /// <summary>
        /// Empties each entry's TechAnnoContentList; AnalysisContentList is left as it is.
        /// </summary>
        private void ClearTechAnnoListContetn(List<TechAnnounce> techAnnouncesPara)
        {
            foreach (TechAnnounce techAnnounce in techAnnouncesPara)
            {
                techAnnounce.TechAnnoContentList.Clear();
            }
        }
        /// <summary>
        /// Opens step three alone, enables export and shows no result icon.
        /// </summary>
        private void SetStepThreeExpanderStatus()
        {
            ShallExpandStepOne = false;
            ShallExpandStepTwo = false;
            ShallExpandStepThree = true;
            StepThreeEnabled = true;
            ExportReportEnabled = true;


            this.StepThreeResult = StepThreeResultEnum.Default;
        }

        /// <summary>
        /// Releases a resource entry by its key; a null key is ignored.
        /// </summary>
        private void DeleteResouce(object resId)
        {
            if (resId != null)
            {
                _resService.DeleteRes(resId);
            }
        }

        #region DisplayStringFormat
        /// <summary>
        /// Joins the failed entries' device names with commas, for example two names A and B give
        /// "A,B"; a null or empty list gives an empty string.
        /// </summary>
        private string DisplayFailedExportName(List<TechAnnounce> techAnnounces)
        {
            string result = string.Empty;
            List<string> techAnnoNameList = new List<string>();
            if (techAnnounces != null && techAnnounces.Count > 0)
            {
                techAnnoNameList = techAnnounces.Select(t => t.TechAnnoDeviceName).ToList();
                if (techAnnoNameList.Count > 0)
                {
                    result = string.Join(",", techAnnoNameList);
                }
            }
            return result;
        }

        #endregion

        #region Setting status related fileds

        private void SetStartCheckDisabled()
        {
            CollectAllEnabled = false;
        }

        /// <summary>
        /// 加载设备列表txt文件
        /// </summary>
        private List<string> LoadDeviceList()
        {
            // The resource must exist: GetManifestResourceStream returns null for a missing name,
            // and the StreamReader constructor below, which sits outside the try, would then throw
            // out of the view-model constructor.
            List<string> list = new List<string>();
            Assembly _assembly = Assembly.GetExecutingAssembly();
            Stream _assemblySteam = _assembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.ChipDeviceList.txt");
            // Encoding.Default is the system's ANSI code page, so the resource has to be saved in
            // that encoding for non-ASCII names to read correctly.
            StreamReader _txtStreamReader = new StreamReader(_assemblySteam, System.Text.Encoding.Default);

            try
            {
                string line;
                while ((line = _txtStreamReader.ReadLine()) != null)
                {
                    // Tokens are kept untrimmed, so "S1,S2" yields "S1" and "S2", but "S1, S2"
                    // yields " S2", which will not match a device type.
                    string[] strArray = Regex.Split(line, ",", RegexOptions.IgnoreCase);
                    foreach (var str in strArray)
                    {
                        list.Add(str);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return list;
            }
            finally
            {
                _txtStreamReader.Close();
            }
        }

        #endregion

        #region Get related filed from dialog of SelectDeviceViewModel
        /// <summary>
        /// Resets the wizard to its initial state: it clears both selection names, the step-two
        /// list and the checked devices, and resets all three steps' summaries, results and enable
        /// flags. Result lists from a previous review are left untouched.
        /// </summary>
        public void CleanEarlierResults()
        {
            CheckedDevChildrenCompositeNames = string.Empty;
            NewTempDeviceCompositeName = string.Empty;

            ChipAnalysisList.Clear();
            if (CheckedDevices != null)
            {
                CheckedDevices.Clear();
            }

            IsNextStepEnabled = false;
            CollectAllEnabled = false;

            this.isTempDevice = false;

            StepOneSummary = "";
            StepOneResult = StepResultEnum.Default;

            StepTwoSummary = "";
            StepTwoResult = StepTwoResultEnum.Default;
            this.ShallExpandStepTwo = false;
            StepTwoEnabled = false;

            StepThreeOperateString = "";
            StepThreeResult = StepThreeResultEnum.Default;
            this.ShallExpandStepThree = false;
            StepThreeEnabled = false;
            ReviewResultEnabled = false;
        }
        /// <summary>
        /// Builds the tooltip text by joining composite names with "  ||  ", then replaces
        /// CheckedDevices with a new list of the selected devices in the dialog's order.
        /// </summary>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            List<string> checkedDevChildrenCompositeNames = checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName).ToList();
            CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedDevChildrenCompositeNames);

            CheckedDevices = checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
        }
        #endregion

        #region Complete methods
        /// <summary>
        /// Restores the buttons after a normal export and clears isExporting so closing is allowed
        /// again.
        /// </summary>
        private void CompleteExportReportStatus()
        {
            this.ExportReportEnabled = true;
            this.ReviewResultEnabled = true;
            isExporting = false;
        }
        /// <summary>
        /// Wraps up to ten devices in pre-checked tree nodes, for example fifteen devices give the
        /// first ten; a null list gives an empty collection.
        /// </summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            ObservableCollection<DevSelectTreeDev> stackPanel = new ObservableCollection<DevSelectTreeDev>();

            DevSelectTreeDev devSelectPanel = null;
            if (checkedDevicesPara == null)
            {
                return stackPanel;
            }

            if (checkedDevicesPara.Count > 10)
            {
                checkedDevicesPara = checkedDevicesPara.Take(10).ToList();
            }

            foreach (Device device in checkedDevicesPara)
            {
                devSelectPanel = new DevSelectTreeDev(device, true);
                stackPanel.Add(devSelectPanel);
            }

            return stackPanel;
        }

        /// <summary>
        /// Records one use of this feature with the user-record service; the scan starts it on its
        /// own thread for each item it actually analyses.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, 
                Constants.BiaoGanAccountType, _userRecordService.GetModuleID("芯片丢包分析"), "null", Constants.CURR_VERSION);
        }
        #endregion


        #region Use in View
        /// <summary>
        /// Reports the shared busy flag to the view.
        /// </summary>
        public bool GetCollectionState()
        {
            return isQuickJobBusying;
        }
        /// <summary>
        /// Returns a single title/content pair for the tips window.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            string title = "小技巧-功能简介";
            string content = "H3C交换机芯片丢包分析功能主要是针对H3C的部分交换机底层芯片丢包计数的分析，适用于设备运行出现丢包故障的时候诊断设备底层丢包计数这种应用场景。\r\n                            该功能只提供对设备存在丢包的情况下一个芯片丢包的计数参考，其中检查出的芯片丢包并非一定是异常的丢包记录，需要结合实际的设备丢包情况，如果设备实际业务转发上存在异常丢包的情况，请进行多次查看该丢包记录，确认可能导致业务丢包的接口底层丢包计数上是否存在实时增长的情况。\r\n                            本计数作为排查实际丢包的参考数据，并非表明该接口一定存在业务转发丢包的情况。该功能仅支持H3C工程师使用。";
            list.Add(title, content);
            return list;
        }
        #endregion


        #region 快速采集操作检查方法

        /// <summary>
        /// Returns false and shows a notice while a job is running, otherwise true.
        /// </summary>
        public bool GetInfoQuickCollectionStatus()
        {
            if (isQuickJobBusying)
            {
                _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知");
                return false;
            }
            return true;
        }


        #endregion

        #region GetMethod

        /// <summary>
        /// Closing is allowed only when no job is running, no scan is in progress and no export is
        /// in progress.
        /// </summary>
        public bool GetCanCloseApplicationStatus()
        {
            bool flag = true;
            if (isQuickJobBusying)
            {
                flag = false;
            }
            if (isChecking)
            {
                flag = false;
            }
            if (isExporting)
            {
                flag = false;
            }

            return flag;
        }
        #endregion


        /// <summary>
        /// Resets the tool when it is opened from device management. The selection lists are
        /// cleared only when devices were selected, and the result lists only when the UI-bound
        /// result list has entries; steps two and three are then reset in every case.
        /// </summary>
        public void InitDataForNavigateFromDeviceManagement()
        {
            if (CheckedDevices != null && CheckedDevices.Count > 0)
            {
                CheckedDevices.Clear();
                checkedDevicesBeforeStop.Clear();
                checkedDevicesAfterStop.Clear();
            }
            if (ChipLossAnalysisObserList.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipAnalysisList.Clear();
                    ChipLossAnalysisObserList.Clear();
                }));
            }
            NewTempDeviceCompositeName = "";
            InitDataForGotoNextStepCommand();
        }
        /// <summary>
        /// Clears the UI-bound result list on the UI thread, closes and disables steps two and
        /// three, disables the next button and clears both steps' summaries and results.
        /// </summary>
        private void InitDataForGotoNextStepCommand()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ChipLossAnalysisObserList.Clear();
            }));
            SetRepeaterGotoNextStepStatus();
            StepTwoSummary = "";
            StepTwoResult = StepTwoResultEnum.Default;

            StepThreeOperateString = "";
            StepThreeResult = StepThreeResultEnum.Default;
        }
        private void SetRepeaterGotoNextStepStatus()
        {
            ShallExpandStepTwo = false;
            StepTwoEnabled = false;
            ShallExpandStepThree = false;
            StepThreeEnabled = false;
            IsNextStepEnabled = false;
        }

        /// <summary>
        /// Rebuilds the step-one summary and tooltip from the current CheckedDevices and
        /// CheckedDevChildrenCompositeNames and enables the next step.
        /// </summary>
        public void UpdateStepOneResult()
        {
            IsNextStepEnabled = true;

            StepOneResult = StepResultEnum.Success;
            StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + CheckedDevices.Count.ToString() + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
            StepOneSummaryToolTip = CheckedDevChildrenCompositeNames;
        }
        /// <summary>
        /// Reads "display version" with a value of 20 passed alongside the command and lets the
        /// echo service split the reply into version (element 0) and type (element 1). If either is
        /// null the device gets link state 2 and an empty type, which sends ExecuteNextStep to its
        /// empty-type branch; otherwise both are stored and a fresh Python runtime is created.
        /// </summary>
        private void GetTypeAndVersion(object obj, NewDeviceCommunication newDeviceCommunication)
        {
            try
            {
                Device device = (Device)obj;
                string disVerResult = newDeviceCommunication.ExecCmd("display version", 20);
                Lgr.Info(String.Format(@"display version的回显信息;{0}", disVerResult));

                string[] strs = _analysisEcoService.GetDeviceTypeAndVersion(disVerResult);
                if ((strs[0] == null) || (strs[1] == null))
                {
                    device.DeviceTechAnnoVersion = strs[0];
                    device.DeviceTechAnnoType = strs[1];
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_failedToGetVersionTypeTip");

                    device.DeviceTechAnnoType = "";
                }
                else
                {
                    device.DeviceTechAnnoVersion = strs[0];
                    device.DeviceTechAnnoType = strs[1];

                    #region Add the code segment for handling IronPython instance
                    pythonRuntime = new InitRuntime();
                    #endregion
                }
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hex.ErrorCode)));
                throw hex;
            }
            catch (EvleliaDeviceConnException hdcEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hdcEx.ErrorCode, hdcEx.Reason)));
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
        }

        /// <summary>
        /// Builds the step-two item after an exception, with link state 2 and the error text; the
        /// type and version show localized "could not read" texts when no type was obtained.
        /// </summary>
        private void DisplayTechAnnoceListFilterForError(Device checkDevicePara, string errorInfo)
        {
            TechAnnounce oTechAnnounce = new TechAnnounce();

            if (string.IsNullOrWhiteSpace(checkDevicePara.DeviceTechAnnoType))
            {
                oTechAnnounce.TechAnnoDeviceType = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceTypeFailedInfo");
                oTechAnnounce.TechAnnoDeviceVersion = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceVersionFailedInfo");
            }
            else
            {
                oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
            }

            oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
            oTechAnnounce.TechAnnoDeviceLinkState = 2;
            oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
            oTechAnnounce.TechAnnoDeviceLinkStateDecription = errorInfo;
            oTechAnnounce.TargetDevice = checkDevicePara;
            oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ChipAnalysisList.Add(oTechAnnounce);
            }));
        }

        /// <summary>
        /// Builds the step-two item for a device whose login failed or whose type or version is
        /// missing; a blank type shows a connection-failure reason in both the type and version
        /// fields.
        /// </summary>
        private void DisplayTechAnnoceListFilterWithoutDeviceType(Device checkDevicePara)
        {
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }

            try
            {
                TechAnnounce oTechAnnounce = new TechAnnounce();
                if (string.IsNullOrWhiteSpace(checkDevicePara.DeviceTechAnnoType))
                {
                    oTechAnnounce.TechAnnoDeviceType = @"原因：设备连接失败，请确认是否连接正确或是否为H3C品牌设备。";
                    oTechAnnounce.TechAnnoDeviceVersion = @"原因：设备连接失败，请确认是否连接正确或是否为H3C品牌设备。";
                }
                else
                {
                    oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                    oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
                }
                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;
                oTechAnnounce.TargetDevice = checkDevicePara;
                switch (oTechAnnounce.TechAnnoDeviceLinkState)
                {
                    case 1:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");
                        break;
                    case 2:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n设备信息获取失败，芯片丢包分析初步筛选操作完成。";
                        break;
                    default:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");
                        break;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipAnalysisList.Add(oTechAnnounce);
                }));
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DISPLAY_TECHANNOLIST_FAILED);
            }
        }

        /// <summary>
        /// Builds the step-two item for a device that logged in but returned no type, explaining in
        /// both fields that the model and version could not be read.
        /// </summary>
        private void DisplayTechAnnoceListFilterWithoutNullDeviceType(Device checkDevicePara)
        {
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }

            try
            {
                TechAnnounce oTechAnnounce = new TechAnnounce();
                if (string.IsNullOrWhiteSpace(checkDevicePara.DeviceTechAnnoType))
                {
                    oTechAnnounce.TechAnnoDeviceVersion = @"设备连接成功，但无法获取设备型号、版本信息，请确认是否由于权限不够或非H3C品牌设备或CAS设备选项勾选错误导致。";
                    oTechAnnounce.TechAnnoDeviceType = @"设备连接成功，但无法获取设备型号、版本信息，请确认是否由于权限不够或非H3C品牌设备或CAS设备选项勾选错误导致。";
                }
                else
                {
                    oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                    oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
                }

                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;
                oTechAnnounce.TargetDevice = checkDevicePara;
                switch (oTechAnnounce.TechAnnoDeviceLinkState)
                {
                    case 1:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");
                        break;
                    case 2:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n设备信息获取失败，芯片丢包分析初步筛选操作完成。";
                        break;
                    default:
                        oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckSuccessTip");
                        break;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipAnalysisList.Add(oTechAnnounce);
                }));
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DISPLAY_TECHANNOLIST_FAILED);
            }
        }


        /// <summary>
        /// Builds the "not supported" item for excluded device kinds using the enum name, and also
        /// writes the text onto the device, whose "不支持" marker the scan and the step-two completion
        /// look for.
        /// </summary>
        private void DisplayTechAnnoceListFilterNewNetDeviceType(Device checkDevicePara)
        {
            try
            {
                TechAnnounce oTechAnnounce = new TechAnnounce();
                oTechAnnounce.TechAnnoDeviceType = "不支持" + checkDevicePara.DeviceType + "设备";
                oTechAnnounce.TechAnnoDeviceVersion = "不支持" + checkDevicePara.DeviceType + "设备";
                oTechAnnounce.TechAnnoName = "不支持" + checkDevicePara.DeviceType + "设备";
                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = "芯片丢包分析不支持" + checkDevicePara.DeviceType + "设备";
                oTechAnnounce.TargetDevice = checkDevicePara;
                checkDevicePara.DeviceLinkStateDescription = "芯片丢包分析不支持" + checkDevicePara.DeviceType + "设备";
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ChipAnalysisList.Add(oTechAnnounce);
                    }));

            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DISPLAY_TECHANNOLIST_FAILED);
            }
        }
        /// <summary>
        /// Same as the excluded-kind item but worded with the reported type string; the type field
        /// keeps the real type while version and name show the "not supported" text.
        /// </summary>
        private void DisplayTechAnnoceListFilterListDeviceType(Device checkDevicePara)
        {
            try
            {
                TechAnnounce oTechAnnounce = new TechAnnounce();
                oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                oTechAnnounce.TechAnnoDeviceVersion = "不支持" +checkDevicePara.DeviceTechAnnoType + "设备";
                oTechAnnounce.TechAnnoName = "不支持" + checkDevicePara.DeviceTechAnnoType + "设备";
                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = "芯片丢包分析不支持" + checkDevicePara.DeviceTechAnnoType + "设备";
                oTechAnnounce.TargetDevice = checkDevicePara;
                checkDevicePara.DeviceLinkStateDescription = "芯片丢包分析不支持" + checkDevicePara.DeviceTechAnnoType + "设备";
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipAnalysisList.Add(oTechAnnounce);
                }));

            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DISPLAY_TECHANNOLIST_FAILED);
            }
        }
        /// <summary>
        /// Prepares every step-two item for a new scan and resets the scan controls; it runs on the
        /// UI thread before the worker starts.
        /// </summary>
        private void InitDataForStartCheckCommand()
        {
            foreach (var oTechAnnounce in ChipAnalysisList)
            {
                // Items start in the no-info state with no contents and the "未扫描" description, so
                // an item the scan skips still shows a defined state.
                oTechAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_NoChipAnalysisInfo;
                oTechAnnounce.AnalysisContentList.Clear();

                oTechAnnounce.TechAnnoCheckResultDecription = @"未扫描";
            }
            SetRepeaterStartCheckStatus();

            StepTwoSummary = "";
            StepTwoResult = StepTwoResultEnum.Default;

            StepThreeOperateString = "";
            StepThreeResult = StepThreeResultEnum.Default;

            // Preselects the first review entry from any earlier review, if one exists.
            if (ChipLossAnalysisList.Count > 0)
            {
                this.SelectedTechAnnoItem = ChipLossAnalysisList[0];
            }
        }
        private void SetRepeaterStartCheckStatus()
        {
            SetStopEnabled();
            ShallExpandStepThree = false;
            StepThreeEnabled = false;
        }
        

        /// <summary>
        /// Leaves only the stop button enabled while the scan runs.
        /// </summary>
        private void SetStopEnabled()
        {
            IsNextStepEnabled = false;
            CollectAllEnabled = false;
            StopAllEnabled = true;
            ReviewResultEnabled = false;
        }
        /// <summary>
        /// Scans ChipAnalysisList in order on the worker thread. Items without a link, without a
        /// type or marked unsupported are given a final state and skipped; the rest are analysed by
        /// ExecuteStartCheck. A stop is checked before each item and after each analysis, and in
        /// either case the items processed so far are recorded before the loop returns.
        /// </summary>
        private void HandleStartCheckCommand()
        {
            int techAnnoNum = 1;
            isChecking = true;
            isStop = false;

            foreach (var techAnnounce in ChipAnalysisList)
            {
                if (isStop)
                {
                    // At this check techAnnoNum - 1 equals the number of items already handled;
                    // for example a stop seen before the third item passes 2.
                    SetStatusAfterStopCommand(techAnnoNum - 1);
                    SetReviewResultEanbled();
                    StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                    StepTwoResult = StepTwoResultEnum.Success;
                    isChecking = false;
                    isQuickJobBusying = false;
                    return;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepTwoSummary = string.Format("正在匹配\"{0}\"的芯片分析，查找芯片分析库...（当前第 {1} 个，共 {2} 个）", techAnnounce.TechAnnoDeviceName, techAnnoNum, ChipAnalysisList.Count);
                    StepTwoResult = StepTwoResultEnum.Running;
                    SelectedTechAnnoItem = techAnnounce;
                }));

                // The dispatched block above has already set SelectedTechAnnoItem to the current
                // item, so this writes to that item.
                SelectedTechAnnoItem.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}开始芯片丢包分析...", techAnnounce.TargetDevice.DeviceName);

                // Incremented before the skip tests, so skipped items also count towards the
                // processed total passed on a stop.
                techAnnoNum++;

                // A device whose link check failed in step two is not analysed.
                if (techAnnounce.TechAnnoDeviceLinkState == Convert.ToInt32(Device.DeviceLinkStateEnum.LinkCheckFailed))
                {
                    techAnnounce.TechAnnoCheckState = (int) CheckState_TechAnno.Check_NoChipAnalysisInfo;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}芯片丢包分析扫描失败，原因：无法连接该设备致芯片丢包分析失败！", SelectedTechAnnoItem.TargetDevice.DeviceName);
                    continue;
                }

                // No type was read: items carrying the "不支持" marker are reported as unsupported,
                // others as an information failure.
                if (string.IsNullOrWhiteSpace(techAnnounce.TargetDevice.DeviceTechAnnoType))
                {
                    if (techAnnounce.TechAnnoDeviceLinkStateDecription.Contains("不支持"))
                    {
                        techAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_NoChipAnalysisInfo;
                        techAnnounce.TechAnnoCheckResultDecription = techAnnounce.TechAnnoDeviceLinkStateDecription;
                        continue;
                    }
                    else
                    {
                        techAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_Fail;
                        techAnnounce.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}芯片丢包分析扫描失败，原因：芯片丢包分析信息获取失败！", SelectedTechAnnoItem.TargetDevice.DeviceName);
                        continue;
                    }
                }

                if (techAnnounce.TechAnnoDeviceLinkStateDecription.Contains("不支持"))
                {
                    techAnnounce.TechAnnoCheckState = (int)CheckState_TechAnno.Check_NoChipAnalysisInfo;
                    techAnnounce.TechAnnoCheckResultDecription = techAnnounce.TechAnnoDeviceLinkStateDecription;
                    continue;
                }

                //Update technology user record data
                Thread thread = new Thread(new ThreadStart(UserDataRecordThread));
                thread.Start();

                ExecuteStartCheck(SelectedTechAnnoItem);
                if (isStop)
                {
                    // techAnnoNum was already incremented for this item, so the count passed
                    // includes it; for example a stop during the second item passes 2.
                    SetStatusAfterStopCommand(techAnnoNum - 1);
                    SetReviewResultEanbled();
                    // Review is enabled when at least one item has left state 3.
                    foreach (var oTechAnnounce in ChipAnalysisList)
                    {
                        if (oTechAnnounce.TechAnnoCheckState != 3)
                        {
                            this.ReviewResultEnabled = true;
                        }
                    }
                    StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                    StepTwoResult = StepTwoResultEnum.Success;
                    isChecking = false;
                    isQuickJobBusying = false;
                    return;
                }
            }

            SetReviewResultEanbled();
            foreach (var oTechAnnounce in ChipAnalysisList)
            {
                if (oTechAnnounce.TechAnnoCheckState != 3)
                {
                    this.ReviewResultEnabled = true;
                }
            }
            StepTwoSummary = "芯片丢包分析完成";
            StepTwoResult = StepTwoResultEnum.Success;
            isChecking = false;
            isQuickJobBusying = false;
        }
        /// <summary>
        /// Re-enables next and collect and disables stop once the scan ends or stops.
        /// </summary>
        private void SetReviewResultEanbled()
        {
            IsNextStepEnabled = true;
            CollectAllEnabled = true;
            this.StopAllEnabled = false;
        }
        /// <summary>
        /// Splits the checked devices at a stop. Device names are taken from the first stopFlag
        /// items of ChipAnalysisList; each matching device is marked and added to the scanned list,
        /// and every unmarked device goes to the unscanned list. For example devices A, B and C
        /// with one item each and stopFlag 2 give {A, B} and {C}. Unscanned devices must start
        /// unmarked, which ResetCheckedDeviceCheckedStatus ensures when it runs first.
        /// </summary>
        private void SetStatusAfterStopCommand(int stopFlag)
        {
            CheckedDevicesBeforeStop.Clear();
            CheckedDevicesAfterStop.Clear();

            if (ChipLossAnalysisList.Count > 0)
            {
                // Earlier review lists are cleared on the UI thread because the UI-bound list
                // belongs to that thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ChipLossAnalysisList.Clear();
                    ChipLossAnalysisObserList.Clear();
                }));
            }

            var analysisDoneList = ChipAnalysisList.Take(stopFlag).ToList();

            var deviceNameList = analysisDoneList.Select(t => t.TechAnnoDeviceName).Distinct().ToList();

            Device device = null;
            foreach (string name in deviceNameList)
            {
                device = CheckedDevices.Where(d => GetDeviceCompositeName(d).Equals(name)).FirstOrDefault();
                if (device != null)
                {
                    device.IsTechAnnoCheck = true;
                    CheckedDevicesBeforeStop.Add(device);
                }
            }
            // Assigns a new list instead of refilling the old one, so references to the earlier
            // list no longer see this change.
            checkedDevicesAfterStop = CheckedDevices.Where(d => d.IsTechAnnoCheck == false).ToList();
        }
        #endregion
    }
}
