/*
 * Drives a stepped WPF screen that gathers device state in two phases: step one picks devices from
 * a selection dialog or builds one temporary device, and step two first connects to each device to
 * find its collection script, then runs those scripts and saves each result as a text file. Each
 * per-device task runs on its own BackgroundWorker registered with JobCenter, after a device
 * reservation is taken through IResService; the completion handler releases it. The static
 * isQuickJobBusying flag blocks overlapping runs, and DeviceLinkNumber counts finished devices so
 * that whichever path finishes last re-enables the buttons. Rows in QuickCollectionList are the
 * shared state: workers write link, script and collect fields into them while commands read
 * ScriptType, ScriptTypePath and CollectionFilePath back. StepOneNextCommand must run before any
 * collect command, because collection only has rows once script lookup has added them.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Modules.DeviceManage.Model;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;


namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Inherits MVVM Light's ViewModelBase, whose Set and RaisePropertyChanged raise binding
    /// notifications; most setters below return early when the value is unchanged so no
    /// notification fires.
    /// </summary>
    public class SwitchInfoQuickCollectionViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SwitchInfoQuickCollectionViewModel));
        /// <summary>
        /// Static, so one flag is shared by every instance of this class and by all worker
        /// callbacks. It is set true when a lookup or collection phase starts and set false when
        /// the finished-device counter reaches its target or when the phase throws.
        /// </summary>
        public static Boolean isQuickJobBusying = false;
        /// <summary>
        /// These three service fields are static while the constructor assigns them per instance,
        /// so each new instance replaces the services every existing instance uses.
        /// </summary>
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IShareDataService _shareDataService;
        private IResService _resService;
        private IQuickCollectionService _quickCollectionService;
        /// <summary>
        /// Counts devices whose task is finished in the current phase, whether they failed
        /// reservation, were skipped, or their worker completed. Both the lookup phase and the
        /// collection phase reset it to zero and share it.
        /// </summary>
        private int DeviceLinkNumber = 0;
        /// <summary>
        /// Target for DeviceLinkNumber during collection: the number of rows handed to
        /// StartCollectMethod, skipped rows included.
        /// </summary>
        private int CollectJobNum = 0;
        /// <summary>
        /// True only while the device list holds the single temporary device; both workers pass it
        /// to IQuickCollectionService and the collect worker uses it to choose the save directory.
        /// </summary>
        public Boolean isTempDevice = false;

        /// <summary>
        /// The open tips window, or null; kept so TipsCommand reactivates one window instead of
        /// opening a second.
        /// </summary>
        private TipsView tipsV = null;
        /// <summary>
        /// Keeps its own copy of the temporary device's connection settings; the workers pass it to
        /// the service alongside isTempDevice.
        /// </summary>
        private NewTempDeviceViewModel tempDeviceVm;
        /// <summary>
        /// Starts true for each lookup run and is cleared by any lookup worker that finds at least
        /// one script; the final completion uses it to decide whether collect-all is enabled.
        /// </summary>
        private bool isAllUnSupport = true;
        /// <summary>
        /// Collects reservation failure messages from a run's loop so they are shown together in
        /// one error box after it.
        /// </summary>
        private String initJobResInfo = string.Empty;

        /// <summary>
        /// The services are injected; platDataService and validateService are only handed to the
        /// NewTempDeviceViewModel that holds temporary-device settings.
        /// </summary>
        public SwitchInfoQuickCollectionViewModel(
            INotifyService notifyService,
            IUserRecordService userRecordService,
            IShareDataService shareDataService,
            IResService iResService,
            IQuickCollectionService iQuickCollectionService,
            IPlatDataService platDataService,
            IValidateService validateService)
        {
            // Starting with an empty list makes the first selection dialog use the "please choose"
            // title rather than the "choose again" one.
            this.CheckedDevices = new List<Device>();

            _userRecordService = userRecordService;
            _shareDataService = shareDataService;
            _notifyService = notifyService;

            _resService = iResService;
            _quickCollectionService = iQuickCollectionService;

            this.tempDeviceVm = new NewTempDeviceViewModel(notifyService, platDataService, validateService);

            ShallExpandStepOne = true;

            this.RebootCheckSessionList.Add(new RebootCheckSession());

            // When a TipsView is sent through the messenger and it is the window held here, the
            // reference is dropped so the next TipsCommand builds a fresh window.
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (this.tipsV == m)
                {
                    this.tipsV = null;
                }
            });
        }

        /// <summary>
        /// Replaced wholesale by SetCheckedDevChildrenCompositeNames, or cleared and refilled with
        /// the temporary device; its Count is the target the script lookup phase counts up to.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }

        private Device _tempDevice = null;
        public Device TempDevice
        {
            get { return _tempDevice; }
            private set
            {
                if (this._tempDevice == value)
                {
                    return;
                }

                this._tempDevice = value;
                this.RaisePropertyChanged(() => TempDevice);
            }
        }

        private string _checkedDevChildrenCompositeNames = String.Empty;
        /// <summary>
        /// Non-empty means the selection-dialog path is active; StepOneCreateTempDeviceCommand asks
        /// for confirmation before replacing it.
        /// </summary>
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            private set
            {
                if (value == this._checkedDevChildrenCompositeNames)
                {
                    return;
                }

                this._checkedDevChildrenCompositeNames = value;
                this.RaisePropertyChanged(() => CheckedDevChildrenCompositeNames);
            }
        }

        private string _newTempDeviceCompositeName = String.Empty;
        /// <summary>
        /// Non-empty means the temporary-device path is active; StepOneSelectDeviceCommand asks for
        /// confirmation before replacing it.
        /// </summary>
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                if (value == this._newTempDeviceCompositeName)
                {
                    return;
                }

                this._newTempDeviceCompositeName = value;
                this.RaisePropertyChanged(() => NewTempDeviceCompositeName);
            }
        }

        private bool _isNextStepEnabled = false;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { this.Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }

        private ObservableCollection<DataGridItemDeviceQuickCollect> _quickCollectionList = new ObservableCollection<DataGridItemDeviceQuickCollect>();
        /// <summary>
        /// One row per device of the current run; rows are added through the UI dispatcher because
        /// the lookup loop may not run on the UI thread, and the workers then update the same row
        /// objects.
        /// </summary>
        public ObservableCollection<DataGridItemDeviceQuickCollect> QuickCollectionList
        {
            get { return this._quickCollectionList; }
            set
            {
                if (_quickCollectionList == value)
                    return;

                _quickCollectionList = value;
                RaisePropertyChanged("QuickCollectionList");
            }
        }


        private bool _collectAllEnabled = false;
        public bool CollectAllEnabled
        {
            get { return _collectAllEnabled; }
            set { this.Set(() => CollectAllEnabled, ref _collectAllEnabled, value); }
        }

        private bool _stopAllEnabled = false;
        public bool StopAllEnabled
        {
            get { return _stopAllEnabled; }
            set { this.Set(() => StopAllEnabled, ref _stopAllEnabled, value); }
        }

        private bool _startAnalysisEnabled = false;
        public bool StartAnalysisEnabled
        {
            get { return _startAnalysisEnabled; }
            set { this.Set(() => StartAnalysisEnabled, ref _startAnalysisEnabled, value); }
        }

        private ObservableCollection<RebootCheckSession> _rebootAnalysisSessionList = new ObservableCollection<RebootCheckSession>();
        public ObservableCollection<RebootCheckSession> RebootCheckSessionList
        {
            get { return this._rebootAnalysisSessionList; }
            set
            {
                if (_rebootAnalysisSessionList == value)
                    return;

                _rebootAnalysisSessionList = value;
                RaisePropertyChanged("RebootCheckSessionList");
            }
        }

        private RebootCheckSession _selectedResultSession = null;
        public RebootCheckSession SelectedResultSession
        {
            get
            {
                return _selectedResultSession;
            }
            set
            {
                this.Set(() => SelectedResultSession, ref _selectedResultSession, value);
            }
        }

        private bool _exportAllReportEnabled = false;
        public bool ExportAllReportEnabled
        {
            get { return _exportAllReportEnabled; }
            set { this.Set("ExportAllReportEnabled", ref _exportAllReportEnabled, value); }
        }


        #region Step Expanders

        private bool _stepOneEnabled = true;
        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set { this.Set("StepOneEnabled", ref _stepOneEnabled, value); }
        }

        private bool _shallExpandStepOne = false;
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { this.Set("ShallExpandStepOne", ref _shallExpandStepOne, value); }
        }

        private StepResultEnum _stepOneResult = StepResultEnum.Default;
        /// <summary>
        /// Default until a selection or a temporary device is accepted, then Success;
        /// CleanEarlierResults puts it back to Default.
        /// </summary>
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            internal set { this.Set(() => StepOneResult, ref _stepOneResult, value); }
        }

        private string _stepOneSummary = string.Empty;
        public string StepOneSummary
        {
            get { return _stepOneSummary; }
            set
            {
                if (value == this._stepOneSummary)
                {
                    return;
                }

                this._stepOneSummary = value;
                this.RaisePropertyChanged(() => StepOneSummary);
            }
        }

        private string _stepOneSummaryToolTip = String.Empty;
        public string StepOneSummaryToolTip
        {
            get { return _stepOneSummaryToolTip; }
            internal set { this.Set(() => StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value); }
        }

        private bool _stepTwoEnabled = true;
        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set { this.Set("StepTwoEnabled", ref _stepTwoEnabled, value); }
        }

        private bool _shallExpandStepTwo = false;
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { this.Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value); }
        }

        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            internal set { this.Set(() => StepTwoResult, ref _stepTwoResult, value); }
        }

        private string _stepTwoSummary = string.Empty;
        public string StepTwoSummary
        {
            get { return _stepTwoSummary; }
            set
            {
                if (value == this._stepTwoSummary)
                {
                    return;
                }

                this._stepTwoSummary = value;
                this.RaisePropertyChanged(() => StepTwoSummary);
            }
        }

        private bool _stepThreeEnabled = true;
        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set { this.Set("StepThreeEnabled", ref _stepThreeEnabled, value); }
        }

        private bool _shallExpandStepThree = false;
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { this.Set("ShallExpandStepThree", ref _shallExpandStepThree, value); }
        }

        private StepTwoResultEnum _stepThreeResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            internal set { this.Set(() => StepThreeResult, ref _stepThreeResult, value); }
        }

        private string _stepThreeSummary = string.Empty;
        public string StepThreeSummary
        {
            get { return _stepThreeSummary; }
            set
            {
                if (value == this._stepThreeSummary)
                {
                    return;
                }

                this._stepThreeSummary = value;
                this.RaisePropertyChanged(() => StepThreeSummary);
            }
        }

        private string _stepThreeSummaryToolTip = String.Empty;
        public string StepThreeSummaryToolTip
        {
            get { return _stepThreeSummaryToolTip; }
            set
            {
                if (value == this._stepThreeSummaryToolTip)
                {
                    return;
                }

                this._stepThreeSummaryToolTip = value;
                this.RaisePropertyChanged(() => this.StepThreeSummaryToolTip);
            }
        }
        #endregion
        private RelayCommand _stepOneSelectDeviceCommand;
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                // The ?? creates the RelayCommand on first read and returns that same instance on
                // every later read; each command property below follows this pattern.
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Changing the device list is refused while any lookup or collection phase
                        // is running, because the workers still refer to the current rows.
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知", null);
                            return;
                        }
                        Boolean isTrue;
                        // A temporary device is already chosen; selecting devices discards it, so
                        // the user must confirm and cancelling leaves everything as it was.
                        if (!string.IsNullOrWhiteSpace(this.NewTempDeviceCompositeName))
                        {
                            isTrue = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认", null);
                            
                            if (!isTrue)
                            {
                                return;
                            }
                        }

                        SelectDeviceListView selectDeviceV = new SelectDeviceListView();
                        SelectDeviceListViewModel selectDeviceVM = selectDeviceV.DataContext as SelectDeviceListViewModel;

                        // The title depends on whether devices are already checked, and the
                        // current list is passed in so the dialog can show the existing choice.
                        string title = CheckedDevices.Count == 0 ? LocalMessageManager.Instance.GetMessage("maintenance_check_please_choose") : LocalMessageManager.Instance.GetMessage("maintenance_check_please_again_choose");
                        selectDeviceVM.InitParam(selectDeviceV, title, CheckedDevices);

                        // Only when the popup call returns true is the earlier state replaced;
                        // otherwise the previous selection and results stay.
                        if (_notifyService.ShowPopupExEx(selectDeviceV))
                        {
                            // CleanEarlierResults must run before
                            // SetCheckedDevChildrenCompositeNames, since it empties CheckedDevices
                            // and the composite names; in the other order the new selection would
                            // be wiped.
                            this.CleanEarlierResults();
                            this.SetCheckedDevChildrenCompositeNames(selectDeviceVM.CheckedDevChildren);

                            // An empty selection yields an empty joined name, so step one stays
                            // incomplete. With three devices the summary becomes the
                            // "alreadyCheck" message, then 3, then the "device" message.
                            if (!string.IsNullOrWhiteSpace(this.CheckedDevChildrenCompositeNames))
                            {
                                this.IsNextStepEnabled = true;
                                this.StepOneResult = StepResultEnum.Success;
                                this.StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + this.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                                this.StepOneSummaryToolTip = this.CheckedDevChildrenCompositeNames;
                            }
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _stepOneCreateTempDeviceCommand;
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
                            _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知", null);
                            return;
                        }
                        Boolean isTrue;
                        // A selected device list already exists; building a temporary device
                        // discards it, so the user must confirm first.
                        if (!string.IsNullOrWhiteSpace(this.CheckedDevChildrenCompositeNames))
                        {
                            isTrue = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认", null);

                            if (!isTrue)
                            {
                                return;
                            }
                        }

                        //创建临时设备
                        NewTempDeviceView newTempDeviceV = new NewTempDeviceView();
                        NewTempDeviceViewModel newTempDeviceVM = newTempDeviceV.DataContext as NewTempDeviceViewModel;
                        // The dialog is opened in create mode with no existing device and a fixed
                        // title; nothing is copied unless ShowPopupEx returns true.
                        newTempDeviceVM.InitParam(newTempDeviceV, null, "快速收集创建临时设备", false);

                        if (_notifyService.ShowPopupEx(newTempDeviceV))
                        {
                            // New Telnet, SSH and console view models are built and filled field
                            // by field, so tempDeviceVm keeps its own instances instead of the
                            // dialog's, whatever connection type was chosen.
                            this.tempDeviceVm.SelectedConnectionType = newTempDeviceVM.SelectedConnectionType;
                            this.tempDeviceVm.TelnetVm = new TelnetConnectionViewModel(null);
                            this.tempDeviceVm.TelnetVm.UserName = newTempDeviceVM.TelnetVm.UserName;
                            this.tempDeviceVm.TelnetVm.Password = newTempDeviceVM.TelnetVm.Password;
                            this.tempDeviceVm.TelnetVm.AdminPassword = newTempDeviceVM.TelnetVm.AdminPassword;
                            this.tempDeviceVm.SshVm = new SshConnectionViewModel(null);
                            this.tempDeviceVm.SshVm.UserName = newTempDeviceVM.SshVm.UserName;
                            this.tempDeviceVm.SshVm.Password = newTempDeviceVM.SshVm.Password;
                            this.tempDeviceVm.SshVm.AdminPassword = newTempDeviceVM.SshVm.AdminPassword;
                            this.tempDeviceVm.ComVm = new ConsoleConnectionViewModel(null);
                            this.tempDeviceVm.ComVm.Port = newTempDeviceVM.ComVm.Port;
                            this.tempDeviceVm.ComVm.SelectedBaudRate = newTempDeviceVM.ComVm.SelectedBaudRate;
                            this.tempDeviceVm.ComVm.SelectedDataBits = newTempDeviceVM.ComVm.SelectedDataBits;
                            this.tempDeviceVm.ComVm.SelectedParity = newTempDeviceVM.ComVm.SelectedParity;
                            this.tempDeviceVm.ComVm.SelectedStopBits = newTempDeviceVM.ComVm.SelectedStopBits;

                            this.tempDeviceVm.DevicePort = newTempDeviceVM.DevicePort;

                            // A serial connection gets an empty address; other types copy the
                            // address entered in the dialog.
                            if (tempDeviceVm.ConnectionType == ConnectionType.Serial)
                            {
                                this.tempDeviceVm.DeviceAddress = "";
                            }
                            else
                            {
                                this.tempDeviceVm.DeviceAddress = newTempDeviceVM.DeviceAddress;
                            }
                            this.tempDeviceVm.DeviceName = newTempDeviceVM.DeviceName;
                            this.tempDeviceVm.IsProxyEnabled = newTempDeviceVM.IsProxyEnabled;
                            this.tempDeviceVm.IsAdminEnable = newTempDeviceVM.IsAdminEnable;
                            // Each proxy from the dialog is rebuilt as a new DeviceProxy with -20
                            // as its first argument and its level, type, login mode, IP, port and
                            // credentials copied.
                            var newResultDevice = new List<DeviceProxy>();
                            foreach (var item in newTempDeviceVM.ProxiesVm.ResultProxies)
                            {
                                var newItem = new DeviceProxy(-20, item.ProxyLevel, item.ProxyType, item.LoginMode, item.IP, item.Port, item.UserName, item.Password);
                                newResultDevice.Add(newItem);
                            }
                            this.tempDeviceVm.ProxiesVm = new ProxiesViewModel(newResultDevice, null);

                            // Clearing first matters: CleanEarlierResults empties
                            // NewTempDeviceCompositeName, clears CheckedDevices and sets
                            // isTempDevice false, all of which are set again just below.
                            this.CleanEarlierResults();
                            // The display name is "name(address)" with the address trimmed, so a
                            // device named core with address " addr " becomes "core(addr)"; a
                            // serial device shows "core()".
                            this.NewTempDeviceCompositeName = string.Format("{0}({1})", this.tempDeviceVm.DeviceName, this.tempDeviceVm.DeviceAddress.Trim());
                            if (!string.IsNullOrWhiteSpace(this.NewTempDeviceCompositeName))
                            {
                                // The Device is built from tempDeviceVm's ResultDevice login mode,
                                // proxy and admin flags, with -20 for both leading arguments, and
                                // flagged as temporary.
                                this.TempDevice = new Device(-20, -20,
                                    this.tempDeviceVm.DeviceName, this.tempDeviceVm.DeviceAddress,
                                    this.tempDeviceVm.ResultDevice.LoginMode, this.tempDeviceVm.ResultDevice.ProxyEnabled, this.tempDeviceVm.ResultDevice.AdminAccessEnabled
                                    , DateTime.Now, 1, false, false);
                                TempDevice.IsTempDevice = true;
                                this.isTempDevice = true;
                                // The checked list is reduced to the temporary device alone, so
                                // the lookup phase runs exactly one job for it.
                                if (this.CheckedDevices != null)
                                {
                                    this.CheckedDevices.Clear();
                                }
                                this.CheckedDevices.Add(this.TempDevice);
                                this.IsNextStepEnabled = true;
                                this.isTempDevice = true;
                                this.StepOneResult = StepResultEnum.Success;
                                this.StepOneSummary = this.NewTempDeviceCompositeName;
                                this.StepOneSummaryToolTip = this.NewTempDeviceCompositeName;
                            }
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _stepOneNextCommand;
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // A second lookup cannot start while a phase is running, since both phases
                        // share DeviceLinkNumber and the row list.
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("任务进行中，请稍后再执行！", "通知", null);
                            return;
                        }
                        // Resets the per-run accumulators: lookup workers clear isAllUnSupport
                        // only when they find scripts, and initJobResInfo gathers this run's
                        // reservation errors.
                        this.initJobResInfo = string.Empty;
                        this.isAllUnSupport = true;
                        this.IsNextStepEnabled = false;
                        isQuickJobBusying = true;
                        this.QuickCollectionList.Clear();
                        
                        this.StepTwoEnabled = true;
                        this.ShallExpandStepTwo = true;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                        this.StepTwoSummary = "正在获取脚本信息...";
                        this.CollectAllEnabled = false;
                        this.StopAllEnabled = false;
                        // Starts one lookup job per checked device; the busy flag and buttons are
                        // restored later by the last completion, not when this call returns.
                        QuickGetModelForAllDevices();
                    }
                    catch (EvleliaException ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }


        private RelayCommand<DataGridItemDeviceQuickCollect> _checkCommandList;
        public RelayCommand<DataGridItemDeviceQuickCollect> CheckCommandList
        {
            get
            {
                return _checkCommandList ?? (_checkCommandList = new RelayCommand<DataGridItemDeviceQuickCollect>((p) =>
                {
                    try
                    {
                        // Builds a two-entry preview of the row's scripts: its preCondition and
                        // CommandList text, read through InitScripts, shown in a script preview
                        // popup.
                        ObservableCollection<ScriptDetail> scriptCollection = new ObservableCollection<ScriptDetail>();
                        ScriptDetail singleScriptDetail = new ScriptDetail();
                        // The file names append fixed suffixes to the row's ScriptTypePath, so a
                        // path "x.y" reads "x.y.preCondition.txt" and "x.y.CommandList.txt";
                        // ScriptTypePath is set only when lookup found a script.
                        string preConditionPath = p.ScriptTypePath + ".preCondition.txt";
                        string preConditionContent = InitScripts.instance.getFileContent(preConditionPath);
                        singleScriptDetail.TargetDeviceType = "preCondition.txt";
                        singleScriptDetail.ScriptContent = preConditionContent;
                        scriptCollection.Add(singleScriptDetail);
                        ScriptDetail singleScriptDetail1 = new ScriptDetail();
                        string commandListPath = p.ScriptTypePath + ".CommandList.txt";
                        string commandListContent = InitScripts.instance.getFileContent(commandListPath);
                        singleScriptDetail1.TargetDeviceType = "CommandList.txt";
                        singleScriptDetail1.ScriptContent = commandListContent;
                        scriptCollection.Add(singleScriptDetail1);
                        CheckFrozenScriptView checkFrozenV = new CheckFrozenScriptView();
                        CheckFrozenScriptViewModel checkFrozenVm = checkFrozenV.DataContext as CheckFrozenScriptViewModel;
                        checkFrozenVm.InitParams(checkFrozenV, scriptCollection, "预览脚本");
                        _notifyService.ShowPopup(checkFrozenV);
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand<DataGridItemDeviceQuickCollect> _startOneCollectCommand;
        public RelayCommand<DataGridItemDeviceQuickCollect> StartOneCollectCommand
        {
            get
            {
                return _startOneCollectCommand ?? (_startOneCollectCommand = new RelayCommand<DataGridItemDeviceQuickCollect>((p) =>
                {
                    try
                    {
                        // Runs collection for one row, refused while any phase is running.
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("任务进行中", "通知", null);
                            return;
                        }
                        this.IsNextStepEnabled = false;
                        isQuickJobBusying = true;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                        this.StepTwoSummary = string.Format("正在收集设备({0})信息...", p.TargetDevice.DeviceName);
                        this.CollectAllEnabled = false;
                        this.StopAllEnabled = false;
                        // The row's buttons stay disabled until JobBizQuickCollectComplete
                        // re-enables collect, and viewing the result is re-enabled only after a
                        // successful save.
                        p.OneCheckEnabled = false;
                        p.OneCollectEnabled = false;
                        List<DataGridItemDeviceQuickCollect> quickCollectionList = new List<DataGridItemDeviceQuickCollect>();
                        quickCollectionList.Add(p);
                        // Wrapping the row in a one-item list makes CollectJobNum 1, so this
                        // single job's completion ends the phase.
                        StartCollectMethod(quickCollectionList);
                    }
                    catch (EvleliaException ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = String.Format("正在收集设备({0})信息完成", p.TargetDevice.DeviceName);
                        this.CollectAllEnabled = true;
                        this.StopAllEnabled = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = String.Format("正在收集设备({0})信息完成", p.TargetDevice.DeviceName);
                        this.CollectAllEnabled = true;
                        this.StopAllEnabled = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand<DataGridItemDeviceQuickCollect> _checkCollectResult;
        public RelayCommand<DataGridItemDeviceQuickCollect> CheckCollectResult
        {
            get
            {
                return _checkCollectResult ?? (_checkCollectResult = new RelayCommand<DataGridItemDeviceQuickCollect>((p) =>
                {
                    try
                    {
                        // A row without a saved file has an empty CollectionFilePath, or its file
                        // may have been removed; either case only shows a notice.
                        if (p.CollectionFilePath == "" || !System.IO.File.Exists(p.CollectionFilePath))
                        {
                            _notifyService.ShowInfo("收集信息文件不存在", "通知", null);
                            return;
                        }
                        // Process.Start with a file path opens it with its associated program; the
                        // call is made on a separate thread.
                        Thread t = new Thread(new ThreadStart(() =>
                        {
                            System.Diagnostics.Process.Start(p.CollectionFilePath);

                            return;
                        }));
                        t.Start();
                        // Pauses the calling thread for one second after starting that thread.
                        Thread.Sleep(1000);
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _startCollectCommand;
        public RelayCommand StartCollectCommand
        {
            get
            {
                return _startCollectCommand ?? (_startCollectCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Collect-all is refused while any phase runs; unlike the single-row
                        // command, it enables stop-all.
                        if (isQuickJobBusying)
                        {
                            _notifyService.ShowInfo("任务进行中", "通知", null);
                            return;
                        }
                        this.IsNextStepEnabled = false;
                        isQuickJobBusying = true;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                        this.StepTwoSummary = "正在收集信息...";
                        this.CollectAllEnabled = false;
                        this.StopAllEnabled = true;
                        List<DataGridItemDeviceQuickCollect> quickCollectionList = new List<DataGridItemDeviceQuickCollect>();
                        // Copies the rows into a separate list, so the collection run works on a
                        // snapshot of which rows exist at this moment.
                        foreach (DataGridItemDeviceQuickCollect eachQuickCollectItem in this.QuickCollectionList)
                        {
                            quickCollectionList.Add(eachQuickCollectItem);
                        }
                        StartCollectMethod(quickCollectionList);
                    }
                    catch (EvleliaException ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = "收集信息完成";
                        this.CollectAllEnabled = true;
                        this.StopAllEnabled = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = "收集信息完成";
                        this.CollectAllEnabled = true;
                        this.StopAllEnabled = false;
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _stopCollectCommand;
        public RelayCommand StopCollectCommand
        {
            get
            {
                return _stopCollectCommand ?? (_stopCollectCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Stop-all is disabled at once so it cannot be pressed twice; the busy
                        // flag is not touched here, since each stopped worker still completes and
                        // counts toward the end of the phase.
                        this.StopAllEnabled = false;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                        this.StepTwoSummary = "停止收集信息...";
                        if (this.QuickCollectionList.Count != 0)
                        {
                            foreach (var eachQuickCollectItem in this.QuickCollectionList)
                            {
                                // Only rows that are collecting are stopped; rows waiting,
                                // skipped, finished or failed are left unchanged.
                                if (eachQuickCollectItem.CollectState == ProcessState.Processing)
                                {
                                    eachQuickCollectItem.CollectState = ProcessState.Stopping;
                                    eachQuickCollectItem.CollectStateDes = "正在停止收集";
                                    // StopJob receives a fresh wrapper around the row rather than
                                    // the JobBizInfo the job was registered with.
                                    JobBizQuickCollectStart quickCollectItemPara = new JobBizQuickCollectStart();
                                    quickCollectItemPara.quickCollect = eachQuickCollectItem;
                                    int resultCode = JobCenter.Instance.StopJob(quickCollectItemPara);
                                    // A return of 2 is logged as the collection having already
                                    // completed; any other value is logged as stopped.
                                    if (resultCode == 2)
                                    {
                                        Lgr.Info(eachQuickCollectItem.TargetDevice.DeviceId + "快速收集已经完成");
                                    }
                                    else
                                    {
                                        Lgr.Info(eachQuickCollectItem.TargetDevice.DeviceId + "快速收集停止收集");
                                    }
                                }
                            }
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _exportReportCommand;
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
                {
                }));
            }
        }

        private RelayCommand _tipsCommand;
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // Opens a single tips window; when it already exists it is restored from
                    // minimized and brought forward instead.
                    if (this.tipsV == null)
                    {
                        this.tipsV = new TipsView();
                        TipsViewModel tipsVm = new TipsViewModel("信息快速收集工具小技巧");
                        tipsVm.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", false);
                        tipsV.DataContext = tipsVm;
                        this.tipsV.Show();
                    }
                    else
                    {
                        this.tipsV.WindowState = WindowState.Normal;
                        this.tipsV.Activate();
                    }
                }));
            }
        }

        /// <summary>
        /// Script lookup phase: for each checked device, reserves its connection, adds a row, and
        /// queues a BackgroundWorker job. Devices whose reservation fails get a failed row and
        /// count as finished at once. With 3 devices where one reservation fails, the counter is 1
        /// after the loop and the two completions raise it to 2 and then 3, when the last one ends
        /// the phase.
        /// </summary>
        private void QuickGetModelForAllDevices()
        {
            try
            {
                int deviceNumber = this.CheckedDevices.Count;
                DeviceLinkNumber = 0;
                // Arrays are indexed by device position; slots stay unused for devices whose
                // reservation fails.
                BackgroundWorker[] subBwForAllJob = new BackgroundWorker[deviceNumber];
                JobItem[] jobItemForAllJob = new JobItem[deviceNumber];
                for (int deviceIndex = 0; deviceIndex < deviceNumber; deviceIndex++)
                {
                    subBwForAllJob[deviceIndex] = new BackgroundWorker();
                    //初始化资源容器
                    DataGridItemDeviceQuickCollect quickCollectResult = new DataGridItemDeviceQuickCollect(this.CheckedDevices[deviceIndex]);
                    quickCollectResult.DeviceName = this.CheckedDevices[deviceIndex].CompositeName;
                    // Reservation is by device connection: TryAddRes fails with the given message
                    // when another task already holds a device on the same IP address or COM port.
                    ResDevice deviceContainerResPara = new ResDevice(this.CheckedDevices[deviceIndex], subBwForAllJob[deviceIndex], ResUsageType.Dependent,
                                string.Format("相同IP地址或相同COM口连接的设备 {0} 正在设备连接中", this.CheckedDevices[deviceIndex].CompositeName));
                    string resMissionDescription = "";
                    // Link state 0 is paired with the "getting script info" text; the worker later
                    // sets 1 with a success text or 2 with a failure text.
                    if (_resService.TryAddRes(deviceContainerResPara, out resMissionDescription))
                    {
                        quickCollectResult.DeviceLinkState = 0;
                        quickCollectResult.DeviceLinkStateDecription = "获取脚本信息中..";
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.QuickCollectionList.Add(quickCollectResult);
                        }));

                        subBwForAllJob[deviceIndex].WorkerSupportsCancellation = true;
                        subBwForAllJob[deviceIndex].WorkerReportsProgress = true;
                        // JobBizQuickConnectNextStart does the lookup and
                        // JobBizQuickConnectNextComplete counts the finish and releases the
                        // reservation.
                        subBwForAllJob[deviceIndex].DoWork += new DoWorkEventHandler(this.JobBizQuickConnectNextStart);
                        subBwForAllJob[deviceIndex].RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.JobBizQuickConnectNextComplete);

                        JobBizQuickCollectNext quickCollectJob = new JobBizQuickCollectNext();
                        quickCollectJob.quickCollectItem = quickCollectResult;

                        jobItemForAllJob[deviceIndex] = new JobItem();
                        jobItemForAllJob[deviceIndex].JobState = JobItem.JobStateEnum.Exceuting;
                        jobItemForAllJob[deviceIndex].JobBizInfo = quickCollectJob;
                        jobItemForAllJob[deviceIndex].JobBw = subBwForAllJob[deviceIndex];

                        // The DoWork handler casts e.Argument to JobBizQuickCollectNext, so the
                        // job must be run with this JobBizInfo as its worker argument.
                        JobCenter.Instance.AddJob(jobItemForAllJob[deviceIndex]);
                    }
                    else
                    {
                        Lgr.Error(resMissionDescription);
                        this.initJobResInfo = this.initJobResInfo + resMissionDescription;
                        quickCollectResult.DeviceLinkState = 2;
                        quickCollectResult.DeviceLinkStateDecription = "相同连接设备已被占用，连接失败！";
                        quickCollectResult.ScriptType = "--";
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.QuickCollectionList.Add(quickCollectResult);
                        }));
                        DeviceLinkNumber++;
                    }
                }
                // Covers runs where no worker was started, such as an empty list or all
                // reservations failing; when workers exist the last completion does this work
                // instead.
                lock (this)
                {
                    if (DeviceLinkNumber == this.CheckedDevices.Count)
                    {
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = "获取脚本信息完成";
                        this.CollectAllEnabled = !this.isAllUnSupport;
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                    }
                }
                // All reservation failures of the run are shown together in one error box.
                if (!string.IsNullOrWhiteSpace(this.initJobResInfo))
                {
                    _notifyService.ShowError(this.initJobResInfo, "错误", null);
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                this.IsNextStepEnabled = true;
                isQuickJobBusying = false;
                this.StepTwoResult = StepTwoResultEnum.Success;
                this.StepTwoSummary = "获取脚本信息完成";
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                this.IsNextStepEnabled = true;
                isQuickJobBusying = false;
                this.StepTwoResult = StepTwoResultEnum.Success;
                this.StepTwoSummary = "获取脚本信息完成";
            }
        }

        /// <summary>
        /// Worker body of the lookup phase, run off the UI thread: asks the service for the
        /// device's script paths and records the outcome on the row. It always sets e.Result to a
        /// JobResult with ErrorCode 0, and failures are recorded only in the row.
        /// </summary>
        private void JobBizQuickConnectNextStart(object sender, DoWorkEventArgs e)
        {
            JobResult jobReslut = new JobResult()
            {
                 ErrorCode = 0
            };

            DataGridItemDeviceQuickCollect detailQuickCollectItem = null;
            try
            {
                BackgroundWorker jobBw = (BackgroundWorker)sender;

                JobBizQuickCollectNext quickCollectItemPara = (JobBizQuickCollectNext)(e.Argument);
                detailQuickCollectItem = quickCollectItemPara.quickCollectItem;

                // For a temporary device the service receives isTempDevice and tempDeviceVm, which
                // hold the connection settings.
                List<string> chooseScriptName = _quickCollectionService.GetDeviceVersionAndScripPath(detailQuickCollectItem, isTempDevice, tempDeviceVm);
                // Null means the device could not be reached: failed link state and "--" as script
                // type, which collection skips.
                if (chooseScriptName == null)
                {
                    detailQuickCollectItem.DeviceLinkState = 2;
                    detailQuickCollectItem.DeviceLinkStateDecription = "连接失败";
                    detailQuickCollectItem.ScriptType = "--";
                }
                else if (chooseScriptName.Count < 1)
                {
                    detailQuickCollectItem.DeviceLinkState = 1;
                    detailQuickCollectItem.DeviceLinkStateDecription = "连接成功";
                    detailQuickCollectItem.ScriptType = "无相关收集脚本信息";
                }
                else
                {
                    // At least one device has a script, so collect-all becomes available when the
                    // phase ends.
                    this.isAllUnSupport = false;
                    detailQuickCollectItem.DeviceLinkState = 1;
                    detailQuickCollectItem.DeviceLinkStateDecription = "获取脚本成功";
                    detailQuickCollectItem.OneCollectEnabled = true;
                    // Each iteration overwrites ScriptType and ScriptTypePath, so the row ends
                    // with the description and path of the last entry in the list.
                    for (int eachScriptIndex = 0; eachScriptIndex < chooseScriptName.Count; eachScriptIndex++)
                    {
                        String eachDescriptFileName = chooseScriptName[eachScriptIndex] + ".description.txt";
                        detailQuickCollectItem.ScriptType = OperateScriptHelper.GetDescriptContentFromDll(eachDescriptFileName).Trim();
                        detailQuickCollectItem.ScriptTypePath = chooseScriptName[eachScriptIndex];
                    }
                }
            }
            catch (EvleliaException ex)
            {
                if (detailQuickCollectItem != null)
                {
                    detailQuickCollectItem.DeviceLinkState = 2;
                    detailQuickCollectItem.DeviceLinkStateDecription = "连接失败";
                    detailQuickCollectItem.ScriptType = "--";
                }
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                if (detailQuickCollectItem != null)
                {
                    detailQuickCollectItem.DeviceLinkState = 2;
                    detailQuickCollectItem.DeviceLinkStateDecription = "连接失败";
                    detailQuickCollectItem.ScriptType = "--";
                }
                Lgr.Error(ex);
            }
            // Stored even when the body threw, since both catch blocks fall through to here.
            e.Result = jobReslut;
        }

        /// <summary>
        /// Lookup completion: counts the device as finished, ends the phase when all checked
        /// devices are counted, then releases the reservation and marks the job successful.
        /// </summary>
        private void JobBizQuickConnectNextComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker jobBw = (BackgroundWorker)sender;
                // The job is found by its worker, the same instance passed as the reservation
                // owner in QuickGetModelForAllDevices.
                JobItem job = JobCenter.Instance.GetJob(jobBw);
                lock (this)
                {
                    // The lock makes the increment and comparison one step, so two completions
                    // cannot both miss or both reach the final count.
                    this.DeviceLinkNumber++;
                    if (DeviceLinkNumber == this.CheckedDevices.Count)
                    {
                        // The final UI updates are marshalled to the dispatcher because this
                        // handler may run off the UI thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.StepTwoResult = StepTwoResultEnum.Success;
                            this.StepTwoSummary = "获取脚本信息完成";
                            if (this.isAllUnSupport)
                            {
                                this.CollectAllEnabled = false;
                            }
                            else
                            {
                                this.CollectAllEnabled = true;
                            }

                            this.IsNextStepEnabled = true;
                            isQuickJobBusying = false;
                        }));
                    }
                }
                // Releasing by worker frees the IP or COM port reservation taken for this job so
                // other tasks can use that connection.
                _resService.DeleteRes(jobBw);
                job.JobState = JobItem.JobStateEnum.Success;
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
        /// Collection phase for the given rows: resets their state, records usage, then reserves
        /// each row's device and queues a BackgroundWorker that runs its script. Rows without a
        /// script or with a failed reservation count as finished at once against CollectJobNum.
        /// With 4 rows where one has "--", the counter is 1 after the loop and the third completion
        /// brings it to 4.
        /// </summary>
        private void StartCollectMethod(List<DataGridItemDeviceQuickCollect> quickCollectionList)
        {
            try
            {
                //把已有的收集状态重置为未收集
                foreach (var eachItem in quickCollectionList)
                {
                    eachItem.CollectInfo = "未收集";
                    eachItem.OneCheckEnabled = false;
                    eachItem.CollectState = ProcessState.UnBegin;
                    eachItem.CollectStateDes = "未收集";
                }
             // Usage recording runs on its own thread, so the reporting call does not delay
             // starting the jobs.
             Thread thread = new Thread(new ThreadStart(UserDataRecordThread));
            thread.Start();
                int deviceNumber = quickCollectionList.Count;

                // The target counts every row passed in, including those skipped below, because
                // skipped rows increment the counter too.
                this.CollectJobNum = deviceNumber;
                DeviceLinkNumber = 0;
                BackgroundWorker[] subBwForAllJob = new BackgroundWorker[deviceNumber];
                JobItem[] jobItemForAllJob = new JobItem[deviceNumber];
                this.initJobResInfo = string.Empty;
                this.StopAllEnabled = true;
                for (int deviceIndex = 0; deviceIndex < deviceNumber; deviceIndex++)
                {
                    //跳过无可用收集脚本的设备
                    if (quickCollectionList[deviceIndex].ScriptType == "无相关收集脚本信息" || quickCollectionList[deviceIndex].ScriptType == "--")
                    {
                        DeviceLinkNumber++;
                        continue;
                    }
                    subBwForAllJob[deviceIndex] = new BackgroundWorker();
                    ResDevice deviceContainerResPara = new ResDevice(quickCollectionList[deviceIndex].TargetDevice, subBwForAllJob[deviceIndex], ResUsageType.Dependent, string.Format("相同IP地址或相同COM口连接的设备 {0} 正在信息收集中", quickCollectionList[deviceIndex].TargetDevice.CompositeName));

                    string resMissionDescription = "";
                    // Same connection reservation as in lookup; it fails if any other task holds a
                    // device with the same IP or COM port.
                    if (_resService.TryAddRes(deviceContainerResPara, out resMissionDescription))
                    {
                        subBwForAllJob[deviceIndex].WorkerSupportsCancellation = true;
                        subBwForAllJob[deviceIndex].WorkerReportsProgress = true;
                        subBwForAllJob[deviceIndex].DoWork += new DoWorkEventHandler(this.JobBizQuickCollectStart);
                        subBwForAllJob[deviceIndex].RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.JobBizQuickCollectComplete);

                        JobBizQuickCollectStart quickCollectJob = new JobBizQuickCollectStart();
                        quickCollectJob.quickCollect = quickCollectionList[deviceIndex];

                        jobItemForAllJob[deviceIndex] = new JobItem();
                        jobItemForAllJob[deviceIndex].JobState = JobItem.JobStateEnum.Exceuting;
                        jobItemForAllJob[deviceIndex].JobBizInfo = quickCollectJob;
                        jobItemForAllJob[deviceIndex].JobBw = subBwForAllJob[deviceIndex];

                        JobCenter.Instance.AddJob(jobItemForAllJob[deviceIndex]);
                    }
                    else
                    {
                        Lgr.Error(resMissionDescription);
                        this.initJobResInfo = this.initJobResInfo + resMissionDescription;
                        quickCollectionList[deviceIndex].CollectState = Evlelia.Maintenance.Model.DataGridItem.ProcessState.Trouble;
                        quickCollectionList[deviceIndex].CollectStateDes = "相同连接设备已被占用，连接失败！";
                        quickCollectionList[deviceIndex].CollectInfo = "未收集";
                        DeviceLinkNumber++;
                    }
                }
                // Covers runs where no job started, for example when every row was skipped;
                // otherwise the last completion ends the phase.
                lock (this)
                {
                    if (DeviceLinkNumber == CollectJobNum)
                    {
                        this.IsNextStepEnabled = true;
                        isQuickJobBusying = false;
                        this.StepTwoResult = StepTwoResultEnum.Success;
                        this.StepTwoSummary = "收集信息完成";
                        this.CollectAllEnabled = true;
                        this.StopAllEnabled = false;
                    }
                }
                if (!string.IsNullOrWhiteSpace(this.initJobResInfo))
                {
                    _notifyService.ShowError(this.initJobResInfo, "错误", null);
                }
            }
            catch (EvleliaException ex)
            {
                this.IsNextStepEnabled = true;
                isQuickJobBusying = false;
                this.StepTwoResult = StepTwoResultEnum.Success;
                this.StepTwoSummary = "收集信息完成";
                this.CollectAllEnabled = true;
                this.StopAllEnabled = false;
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                this.IsNextStepEnabled = true;
                isQuickJobBusying = false;
                this.StepTwoResult = StepTwoResultEnum.Success;
                this.StepTwoSummary = "收集信息完成";
                this.CollectAllEnabled = true;
                this.StopAllEnabled = false;
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Worker body of the collection phase, run off the UI thread: runs the row's script
        /// through the service, then saves the returned text to a timestamped file. An empty return
        /// is a failure and the text "quickStop" a stop; anything else is saved and the row marked
        /// complete. e.Result is always a JobResult with ErrorCode 0.
        /// </summary>
        private void JobBizQuickCollectStart(object sender, DoWorkEventArgs e)
        {
            JobResult jobReslut = new JobResult(){ ErrorCode = 0};
            BackgroundWorker subBw = (BackgroundWorker)sender;
            JobBizQuickCollectStart quickCollectStartPar = (JobBizQuickCollectStart)(e.Argument);
            DataGridItemDeviceQuickCollect detailQuickCollectItem = quickCollectStartPar.quickCollect;
            try
            {
                detailQuickCollectItem.CollectState = ProcessState.Processing;
                detailQuickCollectItem.CollectStateDes = "信息收集中...";
                detailQuickCollectItem.CollectInfo = "信息收集中...\r\n";
                detailQuickCollectItem.OneCheckEnabled = false;
                // The worker and its event args are passed so the service can react to a stop
                // request; stopping is signalled back through the returned text.
                string collectResult = _quickCollectionService.CollectionSwitchData(detailQuickCollectItem, this.isTempDevice, this.tempDeviceVm, subBw, e);

                // Empty or whitespace output is treated as a failed collection; nothing is written
                // to disk.
                if (string.IsNullOrWhiteSpace(collectResult))
                {
                    detailQuickCollectItem.CollectStateDes = "收集失败";
                    detailQuickCollectItem.CollectState = ProcessState.Trouble;
                    detailQuickCollectItem.CollectInfo += "收集失败";
                    e.Result = jobReslut;
                    return;
                }
                // This exact text means the run was stopped, so the row is marked stopped and no
                // file is saved.
                if (collectResult == "quickStop")
                {
                    detailQuickCollectItem.CollectStateDes = "停止收集";
                    detailQuickCollectItem.CollectState = ProcessState.Stopped;
                    detailQuickCollectItem.CollectInfo += "停止收集";
                    e.Result = jobReslut;
                    return;
                }               

                string saveDirPath = "";
                detailQuickCollectItem.CollectInfo += "正在导出信息文件\r\n";
                // A temporary device saves under the working directory in tempData, then its name,
                // then 快速收集; a stored device saves under its own DataDirectory() in a 快速收集
                // subfolder.
                if (this.isTempDevice)
                {
                    saveDirPath = Directory.GetCurrentDirectory() + "\\tempData\\" + detailQuickCollectItem.TargetDevice.DeviceName + "\\快速收集";
                }
                else
                {
                    saveDirPath = detailQuickCollectItem.TargetDevice.DataDirectory() + "\\快速收集";
                }
                DirectoryInfo saveDir = new DirectoryInfo(saveDirPath);
                if (!saveDir.Exists)
                {
                    saveDir.Create();
                }
                // The file name is the script description, a hyphen, then the local time as year,
                // month, day, hour, minute and second with Chinese unit characters, plus .txt; a
                // same-second rerun yields the same name.
                string saveTime = DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒");
                string saveFileName = String.Format("{0}-{1}.txt", detailQuickCollectItem.ScriptType, saveTime);

                string saveFilePath = Path.Combine(saveDirPath, saveFileName);
                detailQuickCollectItem.CollectionFilePath = saveFilePath;

                // The path is stored on the row before writing, so CheckCollectResult can open it;
                // viewing is re-enabled only after the write succeeds.
                ReportResultTxt(saveFilePath, collectResult);
                detailQuickCollectItem.CollectStateDes = "收集成功";
                detailQuickCollectItem.CollectState = ProcessState.Completed;
                detailQuickCollectItem.CollectInfo += "收集成功";
                detailQuickCollectItem.OneCheckEnabled = true;
            }
            catch (EvleliaException ex)
            {
                if (detailQuickCollectItem != null)
                {
                    detailQuickCollectItem.CollectStateDes = "收集失败";
                    detailQuickCollectItem.CollectInfo += "收集失败";
                    detailQuickCollectItem.CollectState = ProcessState.Trouble;
                }
                Lgr.Error(ex);
            }
            catch (Exception ex)
            {
                if (detailQuickCollectItem != null)
                {
                    detailQuickCollectItem.CollectStateDes = "收集失败";
                    detailQuickCollectItem.CollectInfo += "收集失败";
                    detailQuickCollectItem.CollectState = ProcessState.Trouble;
                }
                Lgr.Error(ex);
            }
            e.Result = jobReslut;
        }

        /// <summary>
        /// Collection completion: re-enables the row's single-collect button, counts it, and ends
        /// the phase when the counter reaches CollectJobNum; then releases the reservation and
        /// marks the job successful.
        /// </summary>
        private void JobBizQuickCollectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker jobBw = (BackgroundWorker)sender;
                JobItem job = JobCenter.Instance.GetJob(jobBw);

                lock (this)
                {
                    // JobBizInfo is the JobBizQuickCollectStart wrapper registered by
                    // StartCollectMethod, giving back the row this worker handled.
                    JobBizQuickCollectStart quickCollectStartPar = job.JobBizInfo as JobBizQuickCollectStart;
                    DataGridItemDeviceQuickCollect detailQuickCollectItem = quickCollectStartPar.quickCollect;
                    detailQuickCollectItem.OneCollectEnabled = true;

                    this.DeviceLinkNumber++;
                    if (DeviceLinkNumber == CollectJobNum)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.IsNextStepEnabled = true;
                            isQuickJobBusying = false;
                            this.StepTwoResult = StepTwoResultEnum.Success;
                            this.StepTwoSummary = "收集信息完成";
                            this.CollectAllEnabled = true;
                            this.StopAllEnabled = false;
                        }));                        
                    }
                    // Releasing the reservation frees the device connection for other tasks.
                    _resService.DeleteRes(jobBw);
                    job.JobState = JobItem.JobStateEnum.Success;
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
        /// Opens the file in append mode with the system default encoding and writes the text
        /// followed by a line break; the using block disposes the writer even if writing throws.
        /// </summary>
        private void ReportResultTxt(string fileNamePar, string fileContent)
        {
            using (StreamWriter infoStream = new StreamWriter(fileNamePar, true, System.Text.Encoding.Default))
            {
                infoStream.WriteLine(fileContent);
                infoStream.Flush();   //这个是用来刷新缓冲区的，主要在最后使用       
                infoStream.Close();
            }
        }
        
        /// <summary>
        /// Returns step one and step two to their initial state: names, rows, checked devices, temp
        /// flag, summaries and results. TempDevice and the tooltips are left as they are; a new
        /// temporary device replaces TempDevice.
        /// </summary>
        public void CleanEarlierResults()
        {
            this.CheckedDevChildrenCompositeNames = string.Empty;
            this.NewTempDeviceCompositeName = string.Empty;

            this.QuickCollectionList.Clear();
            if (this.CheckedDevices != null)
            {
                this.CheckedDevices.Clear();
            }

            this.IsNextStepEnabled = false;
            this.CollectAllEnabled = false;
            this.isTempDevice = false;
            this.StepOneSummary = "";
            this.StepOneResult = StepResultEnum.Default;
            this.StepTwoSummary = "";
            this.StepTwoResult = StepTwoResultEnum.Default;
            this.ShallExpandStepTwo = false;
            this.StepTwoEnabled = false;
            
        }

        /// <summary>
        /// Joins the checked devices' composite names with "  ||  ", so devices A and B give "A  ||
        /// B" and an empty selection gives an empty string. CheckedDevices is replaced by a new
        /// list of the same devices, in the same order.
        /// </summary>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            List<string> checkedDevices = checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName).ToList();
            this.CheckedDevChildrenCompositeNames = String.Join("  ||  ", checkedDevices);
            this.CheckedDevices = checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
        }

        /// <summary>
        /// Wraps devices as tree items passed true, returning an empty collection for null input.
        /// At most the first 10 are kept, so 12 devices yield 10 items.
        /// </summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            ObservableCollection<DevSelectTreeDev> result = new ObservableCollection<DevSelectTreeDev>();
            DevSelectTreeDev singleDevice = null;
            if (checkedDevicesPara == null)
            {
                return result;
            }
            if (checkedDevicesPara.Count > 10)
            {
                checkedDevicesPara = checkedDevicesPara.Take(10).ToList();
            }
            foreach (Device eachDevice in checkedDevicesPara)
            {
                singleDevice = new DevSelectTreeDev(eachDevice, true);
                result.Add(singleDevice);
            }
            return result;
        }

        /// <summary>
        /// Reads the embedded resource named below, passes it to
        /// DecryptTclScript.GetEncryptedTclScript, and writes the text as UTF-8 to check248.tcl in
        /// a FtpServerTemp folder under the working directory, creating the folder first if needed.
        /// </summary>
        private void GenerateScript()
        {
            string script = string.Empty;
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                script = DecryptTclScript.GetEncryptedTclScript(assembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.check248.tcl"));
                byte[] writeArray = System.Text.Encoding.UTF8.GetBytes(script);
                if (!Directory.Exists(Path.Combine(Environment.CurrentDirectory, "FtpServerTemp")))
                {
                    Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "FtpServerTemp"));
                }

                using (FileStream fs = new FileStream(Path.Combine(Environment.CurrentDirectory, "FtpServerTemp\\check248.tcl"),
                    FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
                {
                    fs.Write(writeArray, 0, writeArray.Length);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_REBOOT_CHECK_SCRIPT_FAIL);
            }
        }

        /// <summary>
        /// Asks whether to close while a task runs and returns the user's choice: true to close
        /// anyway.
        /// </summary>
        public bool WarningBox()
        {
            if (_notifyService.ShowConfirm("当前有任务正在执行，是否仍然要关闭？", "请确认", null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports one use of the quick collection module to the user record service, looking up
        /// the module ID by its display name; StartCollectMethod runs it on a new thread at each
        /// collection run.
        /// </summary>
        private void UserDataRecordThread()
        {
        _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("信息快速收集"), "null", Constants.CURR_VERSION);
        }

        /// <summary>
        /// Exposes the shared static busy flag, so the result reflects any instance's running
        /// phase.
        /// </summary>
        public Boolean GetCollectionState()
        {
            return isQuickJobBusying;
        }

        /// <summary>
        /// Returns false and shows the same wait notice as the step one commands when a phase is
        /// running; otherwise returns true.
        /// </summary>
        public Boolean GetInfoQuickCollectionStatus()
        {
            if (isQuickJobBusying)
            {
                _notifyService.ShowInfo("请待当前任务结束再选择设备", "通知", null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks step one complete from the current CheckedDevices and composite names, building
        /// the same summary as the select command; both should be set before calling it.
        /// </summary>
        public void UpdateStepOneResult()
        {
            this.IsNextStepEnabled = true;
            this.StepOneResult = StepResultEnum.Success;
            this.StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + this.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
            this.StepOneSummaryToolTip = this.CheckedDevChildrenCompositeNames;
        }

        #region 设置tips内容
        /// <summary>
        /// Builds a one-entry dictionary, a tip title mapped to its text, which TipsCommand passes
        /// to TipsViewModel.InitParams.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> tipsContentDic = new Dictionary<string, string>();
            string row1Title = "小技巧-功能简介";
            string row1Content = "信息快速收集工具主要用于快速采集设备的运行状态信息，适用于网络故障且无法长时间保留故障环境而需快速采集必要信息的场景。该功能支持如下型号的交换机：\r\n"
                + "S12500系列、S9500E系列、S7000系列、S7500E系列、S7600系列、S7600-X系列、S10500系列、S7500E-X系列、S7500E-XS系列、S12500-S系列、S7000E系列、S7500X系列、S9800系列、S9900系列、S12500-X系列、S12500X-AF系列、S12500-F系列、S12500F-AF系列、Blade 5500系列、B6300系列、S3100V2系列、S3600V2系列、S3500-EA V2系列、S5500系列、CE3000系列、S5800系列、CE3000-EI系列、S5820X系列、S5830系列、S5810系列、S6900F系列、S6800系列、S6300F系列、S6300系列、S5830V2系列、S5800F系列、S5820V2系列、S5800-EI系列、B6300系列、S5560X-EI系列；\r\n"
                + "WX系列（WX6103E、WX6108E、WX6112E、WX7306、WX7310）；\r\n"
                + "WP系列（WP5048、WP3024、WP3048）；\r\n"
                + "E系列（E126B、E152B、E328B、E352B、E528、E552、E552-X、E528-X）；\r\n"
                + "S5120系列（S5120EI、S5120LI、S5120SI、S5120HI、S5120EI-D）；\r\n"
                + "S5560系列（S5560SI、S5560EI、S5560HI）、S5130系列（S5130SI、S5130EI、S5130EI-D、S5130HI）；\r\n"
                + "MS系列（MS4320-28S、MS4320-52S、MS4320-28F、MS4320-28S-PWR、MS4320S-28F、MS4320S-28P、MS4520-28S）；\r\n"
                + "U8300系列（U8300-48XLG-U、U8300-48G）；";
            tipsContentDic.Add(row1Title, row1Content);
            return tipsContentDic;
        }
        #endregion
    }
}
