/*
 * Runs a three-step wizard that checks selected devices against a library of
 * technical-announcement scripts and exports the results as reports. Step one fills checkedDevices
 * with existing devices or one temporary device. GoToNextStepCommand then logs into each device on
 * a worker thread, reads its version and adds rows to TechAnnounceList. StartCheckCommand runs
 * each row's Python scripts on its device, and StopCommand sets a flag that loop polls.
 * ReviewResultCommand groups the rows per device into TechAnnoCheckedList, and the export commands
 * write one report per group. The flags isNextStepExecuting, isChecking and isExporting stop a
 * step from starting while another one runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Maintenance.View;
using log4net;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// VCFC技术公告维护视图模型
    /// </summary>
    public class VCFCTechAnnoViewModel : ViewModelBase
    {
        /// <summary>
        /// Static log4net logger shared by every instance; the catch blocks below write messages or
        /// exceptions to it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(VCFCTechAnnoViewModel));



        /// <summary>
        /// Named integers compared with DeviceLinkState and TechAnnoCheckState values. TEN caps how
        /// many devices CheckedDeviceListConvertToObservableCollection returns.
        /// </summary>
        private const int ZERO = 0;
        private const int ONE = 1;
        private const int TEN = 10;

        /// <summary>
        /// Static, so one dictionary is shared by all instances of this view model; both export
        /// paths clear it before starting the export worker.
        /// </summary>
        private static readonly Dictionary<long, TechAnnounce> techAnnoCheckedDic = new Dictionary<long, TechAnnounce>();
        /// <summary>
        /// Static per-type dictionary keyed by long; InitDataForGotoNextStepCommand clears it on
        /// the UI thread before step two rebuilds its rows.
        /// </summary>
        private static readonly Dictionary<long, DataGridItemDeviceTechAnnoCheck> _checkedDeviceItems = new Dictionary<long, DataGridItemDeviceTechAnnoCheck>();
        /// <summary>
        /// Service references kept in static fields and assigned by the constructor; the command
        /// handlers and worker threads read them from here.
        /// </summary>
        private static IAnalysisEchoService _analysisEcoService;
        private static ICallPythonService _iCallPythonService;
        private static IPreContionService _iprPreContionService;
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IShareDataService _shareDataService;
        /// <summary>
        /// Resource name passed to InitScripts.getFileContent in GetTechAnnoPathFromScriptLib; the
        /// XML it names maps device types to lists of script paths.
        /// </summary>
        private string scriptsLibPath = "Evlelia.Maintenance.VCFCTechnologyAnnounceScriptLibrary.VCFCTechnologyAnnounceScriptLibrary.xml";

        private IResService _resService;
        private IMaintenanceBusinessService _maintenanceBusinessService;

        /// <summary>
        /// Used only by CheckDeviceApplicableState to query the device's status before any script
        /// is loaded.
        /// </summary>
        private CommandUtil util = new CommandUtil();
        /// <summary>
        /// Holds the worker most recently started by step two, the scan or an export; StopCommand
        /// checks that it exists and has not been aborted before it sets isStop.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Busy flags for step two, the scan and the export. Each is set before its worker starts
        /// and cleared when the worker finishes, and every step-one command and
        /// GetVCFCTechAnnoStatus refuse to proceed while any is true.
        /// </summary>
        private bool isNextStepExecuting = false;
        private bool isChecking = false;
        private bool isExporting = false;


        /// <summary>
        /// Static counters reset to zero by both export entry points and increased by
        /// HandleExportReportCommand; comparing them with TechAnnoCheckedList.Count selects the
        /// full, failed or partial outcome.
        /// </summary>
        private static int exportNum = 0;
        private static int exportFailNum = 0;


        //stop flag
        private volatile bool isStop = false;
        /// <summary>
        /// True once step one has created a temporary device. It selects the Cas variants of the
        /// precondition services and the tempData export folder, and StepOneSelectDeviceCommand
        /// resets it to false.
        /// </summary>
        public bool isTempVCFC = false;

        /// <summary>
        /// Folder for the report being written; HandleExportReportCommand recomputes it for every
        /// grouped entry before it calls ExecuteExportReport.
        /// </summary>
        private string techANnoExportReportPath = string.Empty;
        //初始化python环境
        private InitRuntime pythonRuntime;
        //设备管理-->弹出的设备列表显示界面
        private NewCasDeviceView vcfcDeviceWin;

        /// <summary>
        /// Keeps a copy of the connection settings entered in the create dialog, because that
        /// dialog's own view model is discarded. LoginVCFCDevice reads address, port and SSH
        /// credentials from it whenever the temporary device must be reached.
        /// </summary>
        private NewCasDeviceViewModel tempVCFCDeviceVm = new NewCasDeviceViewModel(null, null, null);
        /// <summary>
        /// Last full-screen view model opened by FullScreenDisplay; after an export,
        /// HandleExportReportCommand turns its export button back on.
        /// </summary>
        private TechnologyAnnouncementFullScreenDisplayViewModel davrfcdvm;
        /// <summary>
        /// The temporary device built by StepOneCreateCasDeviceCommand. LoginVCFCDevice writes the
        /// link state onto it, and GetDeviceByCompositeName falls back to it when a name has no
        /// match.
        /// </summary>
        private Device tempDevice;
        #region define property field

        #region Expander status property fields

        /// <summary>
        /// Expander state for step one; InitExpanderStatus opens it and the step-two and step-three
        /// helpers close it again.
        /// </summary>
        private bool _shallExpandStepOne;
        private bool _stepOneExpandEnabled = true;

        /// <summary>
        /// Step-one outcome and the texts shown for success or failure; the selection commands and
        /// their catch blocks write these.
        /// </summary>
        private StepResultEnum _stepOneResult;
        private string _stepOneSuccessString = string.Empty;
        private string _stepOneFailString = string.Empty;
        /// <summary>
        /// Gates GoToNextStepCommand in the view. It becomes true once step one has a device, false
        /// while step two or a scan runs, and true again when either finishes.
        /// </summary>
        private bool _isNextStepEnabled = false;


        /// <summary>
        /// Step-two expander and status. ModifyControlsStatus opens it after GoToNextStepCommand,
        /// and the scan worker writes progress text and a result here.
        /// </summary>
        private bool _stepTwoExpandEnabled;
        private bool _shallExpandStepTwo;
        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        private string _stepTwoOperateString = string.Empty;

        /// <summary>
        /// Button gates for the scan phase, switched together by SetStopEnabled,
        /// SetReviewResultEanbled and ModifyControlsStatus so that only the buttons valid for the
        /// current phase are active.
        /// </summary>
        private bool _startCheckEnabled;
        private bool _stopEnabled;
        private bool _reviewResultEnabled;

        /// <summary>
        /// Step-three expander and status. SetStepThreeExpanderStatus opens it after a review, and
        /// the export handlers report their outcome through these fields.
        /// </summary>
        private bool _stepThreeExpandEnabled;
        private bool _shallExpandStepThree;
        private StepThreeResultEnum _stepThreeResult = StepThreeResultEnum.Default;
        private string _sepThreeOperateString = string.Empty;
        /// <summary>
        /// Cleared while an export runs and set again by CompleteExportReportStatus or by any
        /// export catch block, so a failure does not leave the button disabled.
        /// </summary>
        private bool _exportReportEnabled;

        /// <summary>
        /// Display strings for step one. Only one of them is non-empty at a time, because each
        /// step-one command clears the other after the user confirms.
        /// </summary>
        private string _checkedDevChildrenCompositeNames = string.Empty;
        private string _newTempVCFCDeviceCompositeName = string.Empty;

        #endregion

        #region business property fields
        /// <summary>
        /// Row shown as current during the scan; the worker sets it through the dispatcher and then
        /// reads it back.
        /// </summary>
        private TechAnnounce _selectedTechAnnoItem;
        private TechAnnounce _checkedTechAnnounce;
        /// <summary>
        /// Devices chosen in step one. The list is replaced by a new one on each selection or
        /// create and cleared in place by the reset paths, and step two iterates it.
        /// </summary>
        private List<Device> checkedDevices;
        /// <summary>
        /// One row per device and matching script, or one status row per device that could not be
        /// matched; the scan loop walks these rows in order.
        /// </summary>
        private ObservableCollection<TechAnnounce> _techAnnounceList = new ObservableCollection<TechAnnounce>();
        /// <summary>
        /// Per-device groups built by the review. It is a plain List, so adding to it raises no
        /// change notification; TechAnnoCheckedObserList carries the same items for binding.
        /// </summary>
        private List<TechAnnounce> _techAnnoCheckedList = new List<TechAnnounce>();
        /// <summary>
        /// Observable mirror of TechAnnoCheckedList for the view. The review fills it after the
        /// list is built, and the full-screen window receives this same collection.
        /// </summary>
        private ObservableCollection<TechAnnounce> _techAnnoCheckedObserList = new ObservableCollection<TechAnnounce>();


        /// <summary>
        /// Devices split by SetStatusAfterStopCommand into those whose rows the scan reached and
        /// those it never reached; the review treats the two groups differently.
        /// </summary>
        private List<Device> checkedDevicesBeforeStop = new List<Device>();
        private List<Device> checkedDevicesAfterStop = new List<Device>();
        #endregion

        #endregion

        #region define command

        #region search command
        //设备选择
        private RelayCommand _stepOneSelectDeviceCommand;
        //创建VCFC
        private RelayCommand _stepOneCreateCasDeviceCommand;
        //扫描公告库
        private RelayCommand _goToNextStepCommand;
        #endregion

        private RelayCommand _startCheckCommand;
        private RelayCommand _stopCommand;
        private RelayCommand _reviewResultCommand;

        private RelayCommand _exportReportCommand;
        private RelayCommand _fullScreenDisplay;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the injected services in their fields and opens only the step-one expander.
        /// </summary>
        public VCFCTechAnnoViewModel(IAnalysisEchoService analysisEcoService, ICallPythonService callPythonService,
            IPreContionService preContionService, IShareDataService shareDataService, INotifyService notifyService,
            IUserRecordService userRecordService,
            IResService iResService, IMaintenanceBusinessService imaintenanceBusinessService)
        {
            _userRecordService = userRecordService;
            _shareDataService = shareDataService;
            _analysisEcoService = analysisEcoService;
            _iCallPythonService = callPythonService;
            _iprPreContionService = preContionService;
            _notifyService = notifyService;
            _resService = iResService;
            _maintenanceBusinessService = imaintenanceBusinessService;
            InitExpanderStatus();
        }
        #endregion
        #region property

        #region Expander status properties

        /// <summary>
        /// 第一步展开状态
        /// </summary>
        public bool StepOneExpandEnabled
        {
            get { return _stepOneExpandEnabled; }
            // MvvmLight Set raises PropertyChanged only when the new value differs from the stored
            // one.
            set { Set("StepOneExpandEnabled", ref _stepOneExpandEnabled, value); }
        }

        /// <summary>
        /// 第一步是否展开
        /// </summary>
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { Set("ShallExpandStepOne", ref _shallExpandStepOne, value); }
        }


        /// <summary>
        /// 第一步操作结果
        /// </summary>
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            // The result and text setters are internal, so only code in this assembly can change
            // step status.
            internal set { Set(() => StepOneResult, ref _stepOneResult, value); }
        }
        /// <summary>
        /// 操作成功时第一步显示信息
        /// </summary>
        public string StepOneSuccessString
        {
            get { return _stepOneSuccessString; }
            internal set
            {
                Set(() => StepOneSuccessString,
                    ref _stepOneSuccessString,
                    value);
            }
        }
        /// <summary>
        /// 操作失败时第一步显示信息
        /// </summary>
        public string StepOneFailString
        {
            get { return _stepOneFailString; }
            internal set
            {
                Set(() => StepOneFailString,
                    ref _stepOneFailString,
                    value);
            }
        }


        /// <summary>
        /// 下一步操作能否有效
        /// </summary>
        public bool IsNextStepEnabled
        {
            // Bound to the next-step button; step-one success sets it, and
            // InitDirtyDataForRepeatStepOne and SetRepeaterGotoNextStepStatus clear it.
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }


        /// <summary>
        /// 第二步展开状态
        /// </summary>
        public bool StepTwoExpandEnabled
        {
            get { return _stepTwoExpandEnabled; }
            set { Set("StepTwoExpandEnabled", ref _stepTwoExpandEnabled, value); }
        }

        /// <summary>
        /// 第二步是否展开
        /// </summary>
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value); }
        }

        /// <summary>
        /// 第二步操作结果
        /// </summary>
        public StepTwoResultEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            internal set { Set(() => StepTwoResult, ref _stepTwoResult, value); }
        }
        /// <summary>
        /// 第二步显示文本内容
        /// </summary>
        public string StepTwoOperateString
        {
            get { return _stepTwoOperateString; }
            internal set
            {
                Set(() => StepTwoOperateString,
                    ref _stepTwoOperateString,
                    value);
            }
        }



        /// <summary>
        /// 开始扫描按钮能否有效
        /// </summary>
        public bool StartCheckEnabled
        {
            get { return _startCheckEnabled; }
            set { Set(() => StartCheckEnabled, ref _startCheckEnabled, value); }
        }
        /// <summary>
        /// 停止扫描按钮能否有效
        /// </summary>
        public bool StopEnabled
        {
            get { return _stopEnabled; }
            set { Set(() => StopEnabled, ref _stopEnabled, value); }
        }
        /// <summary>
        /// 复核扫描结果能否有效
        /// </summary>
        public bool ReviewResultEnabled
        {
            get { return _reviewResultEnabled; }
            set { Set(() => ReviewResultEnabled, ref _reviewResultEnabled, value); }
        }


        /// <summary>
        /// 第三步展开状态
        /// </summary>
        public bool StepThreeExpandEnabled
        {
            get { return _stepThreeExpandEnabled; }
            set { Set("StepThreeExpandEnabled", ref _stepThreeExpandEnabled, value); }
        }

        /// <summary>
        /// 第三步是否展开
        /// </summary>
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { Set("ShallExpandStepThree", ref _shallExpandStepThree, value); }
        }

        /// <summary>
        /// 第三步操作结果
        /// </summary>
        public StepThreeResultEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            internal set { Set(() => StepThreeResult, ref _stepThreeResult, value); }
        }
        /// <summary>
        /// 第三步显示文本内容
        /// </summary>
        public string StepThreeOperateString
        {
            get { return _sepThreeOperateString; }
            internal set
            {
                Set(() => StepThreeOperateString,
                    ref _sepThreeOperateString,
                    value);
            }
        }
        /// <summary>
        /// 导出报告能否有效
        /// </summary>
        public bool ExportReportEnabled
        {
            get { return _exportReportEnabled; }
            set { Set(() => ExportReportEnabled, ref _exportReportEnabled, value); }
        }

        #endregion

        #region business properties


        /// <summary>
        /// Existing-device names joined with "  ||  ". A non-empty value means step one used
        /// existing devices; StepOneCreateCasDeviceCommand checks it to ask before discarding them.
        /// </summary>
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            private set
            {
                // Manual equality check, so PropertyChanged is raised only when the text actually
                // changes.
                if (value == _checkedDevChildrenCompositeNames) return;
                _checkedDevChildrenCompositeNames = value;
                RaisePropertyChanged(() => CheckedDevChildrenCompositeNames);
            }
        }

        /// <summary>
        /// Name of the temporary device; StepOneSelectDeviceCommand checks it to ask before
        /// discarding the device.
        /// </summary>
        public string NewTempVCFCDeviceCompositeName
        {
            get { return _newTempVCFCDeviceCompositeName; }
            private set
            {
                if (value == _newTempVCFCDeviceCompositeName) return;
                _newTempVCFCDeviceCompositeName = value;
                RaisePropertyChanged(() => NewTempVCFCDeviceCompositeName);
            }
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged, but the code here clears and adds in
        /// place. Because the collection is bound, every change is marshalled to the UI thread.
        /// </summary>
        public ObservableCollection<TechAnnounce> TechAnnounceList
        {
            get { return _techAnnounceList; }
            set
            {
                // Reference comparison: assigning the same collection raises no notification.
                if (_techAnnounceList == value)
                    return;
                _techAnnounceList = value;
                RaisePropertyChanged("TechAnnounceList");
            }
        }

        /// <summary>
        /// The scan worker sets this through Dispatcher.Invoke and then reads it back as the row it
        /// is processing.
        /// </summary>
        public TechAnnounce SelectedTechAnnoItem
        {
            get { return _selectedTechAnnoItem; }
            set { Set("SelectedTechAnnoItem", ref _selectedTechAnnoItem, value); }
        }

        /// <summary>
        /// Reset, filled and cleared by the review and by the stop and reset helpers; the export
        /// runs over it and refuses an empty list.
        /// </summary>
        public List<TechAnnounce> TechAnnoCheckedList
        {
            get { return _techAnnoCheckedList; }
            set
            {
                if (_techAnnoCheckedList == value)
                    return;
                _techAnnoCheckedList = value;
                RaisePropertyChanged("TechAnnoCheckedList");
            }
        }
        /// <summary>
        /// Only filled by ReviewResultCommand after TechAnnoCheckedList is complete, so the view
        /// sees whole groups rather than partial ones.
        /// </summary>
        public ObservableCollection<TechAnnounce> TechAnnoCheckedObserList
        {
            get { return _techAnnoCheckedObserList; }
            set
            {
                if (_techAnnoCheckedObserList == value)
                    return;
                _techAnnoCheckedObserList = value;
                RaisePropertyChanged("TechAnnoCheckedObserList");
            }
        }

        /// <summary>
        /// Set to the last group after a review so the view has a selection.
        /// </summary>
        public TechAnnounce CheckedTechAnnounce
        {
            get { return _checkedTechAnnounce; }
            set { Set(() => CheckedTechAnnounce, ref _checkedTechAnnounce, value); }
        }

        /// <summary>
        /// Wraps the checkedDevices field without change notification; the step-one guards and step
        /// two's progress message read it.
        /// </summary>
        public List<Device> CheckedDevices
        {
            get { return checkedDevices; }
            set { checkedDevices = value; }
        }

        /// <summary>
        /// Setting either list replaces the reference. SetStatusAfterStopCommand refills the
        /// before-stop list and assigns the after-stop field directly.
        /// </summary>
        public List<Device> CheckedDevicesBeforeStop
        {
            get { return checkedDevicesBeforeStop; }
            set { checkedDevicesBeforeStop = value; }
        }
        /// <summary>
        /// When the scan ran to the end, the review empties this list and copies every device into
        /// the before-stop list.
        /// </summary>
        public List<Device> CheckedDevicesAfterStop
        {
            get { return checkedDevicesAfterStop; }
            set { checkedDevicesAfterStop = value; }
        }
        #endregion

        #endregion

        #region Command

        #region Search Command

        /// <summary>
        /// 设备选择
        /// </summary>
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                // Created once and reused. The lambda refuses to run while another step is busy,
                // may ask to discard a temporary device, shows the selection dialog and then
                // applies its result.
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {//设备检查--公告扫描--导出报告过程中不能进行其他业务操作
                            // These guards run in a fixed order and the first one that matches
                            // shows its message and returns, so the selection cannot change under
                            // a running worker.
                            if (isNextStepExecuting)
                            {
                                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                                // Only the text after the first comma is shown: for "code,text"
                                // the user sees "text". When there is no comma, IndexOf returns -1
                                // and the whole message is shown.
                                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                return;
                            }
                            if (isChecking)
                            {
                                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                return;
                            }
                            if (isExporting)
                            {
                                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                return;
                            }
                            // A device with a non-zero link state and a zero check state counts as
                            // busy, and one such device blocks reselection.
                            if (CheckedDevices != null && CheckedDevices.Count != 0)
                            {
                                foreach (var item in CheckedDevices)
                                {
                                    if (item.DeviceLinkState != ZERO && item.DeviceTechAnnoCheckState == ZERO)
                                    { _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知"); return; }
                                }
                            }
                            // Checked separately from isExporting so that the step-three status
                            // also blocks while it reads Running.
                            if (StepThreeResult == StepThreeResultEnum.Running)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING), "通知");
                                return;
                            }

                            bool flag = false;

                            //如果以前已经选择过设备，并进行后面的流程；如果再次选择设备，需要同步更新界面上显示的设备名称
                            if (!string.IsNullOrWhiteSpace(NewTempVCFCDeviceCompositeName))
                            {
                                // ShowConfirm returns true only when the user accepts.
                                flag = _notifyService.ShowConfirm(
                                    LocalMessageManager.Instance.GetMessage("maintenance_confirmClearTempDeviceTip"), "请确认");
                                if (flag)
                                {
                                    //1.初始化界面数据，且checkedDevices清空
                                    NewTempVCFCDeviceCompositeName = "";

                                    // Clears the step-two rows and resets steps two and three
                                    // before the new selection is taken.
                                    InitDataForGotoNextStepCommand();
                                }
                                else
                                {
                                    return;
                                }
                            }
                            // Devices picked in this dialog are existing ones, so the temporary
                            // paths (tempData export, Cas precondition calls) are switched off.
                            isTempVCFC = false;

                            var selectDeviceWin = new SelectDeviceListView();
                            // The dialog's DataContext is expected to be a
                            // SelectDeviceListViewModel; if it is not, vm is null and the call
                            // below throws into the catch.
                            var vm = selectDeviceWin.DataContext as SelectDeviceListViewModel;

                            string mutiSelecyMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_selectedTip");
                            string repeaterSelectMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_repeaterSelectedTp");
                            // The prompt depends on whether devices were chosen before, and the
                            // current list is passed so the dialog can show the earlier choice.
                            vm.InitParam(selectDeviceWin, checkedDevices == null || checkedDevices.Count == 0 ? mutiSelecyMsg : repeaterSelectMsg, checkedDevices);
                            // If the dialog is cancelled, nothing is reset and the earlier
                            // selection stays.
                            if (!_notifyService.ShowPopupEx(selectDeviceWin)) return;
                            // The reset must come before the new selection is applied, because it
                            // clears checkedDevices and both name strings.
                            InitDirtyDataForRepeatStepOne();
                            // Replaces checkedDevices with the devices ticked in the dialog and
                            // builds the joined name text.
                            SetCheckedDevChildrenCompositeNames(vm.CheckedDevChildren);
                            // An empty selection yields an empty name string, so the next step
                            // stays disabled even though StepOneResult may already read Success.
                            if (!string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames))
                            {
                                IsNextStepEnabled = true;
                                StepOneResult = StepResultEnum.Success;
                            }
                        }
                        catch (EvleliaException he)
                        {
                            // Both catch blocks show the same fixed failure text; only the logged
                            // message differs.
                            Lgr.Error(he.Message);
                            StepOneResult = StepResultEnum.Fail;
                            StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_EXISTEDDEVICE_FAILED);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepOneResult = StepResultEnum.Fail;
                            StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_EXISTEDDEVICE_FAILED);
                        }
                    }));
            }
        }

        /// <summary>
        /// 用户记录
        /// </summary>
        private void UserDataRecordThread()
        {
            // Records use of this module through the user-record service. The scan loop starts it
            // on its own thread once for each row it does not skip.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("VCFC公告"), "null", Constants.CURR_VERSION);
        }
        /// <summary>
        /// 创建VCFC
        /// </summary>
        public RelayCommand StepOneCreateCasDeviceCommand
        {
            get
            {
                // Created once. It uses the same busy guards, may ask to discard existing devices,
                // and then builds one temporary device from the create dialog.
                return
                    _stepOneCreateCasDeviceCommand ??
                    (_stepOneCreateCasDeviceCommand = new RelayCommand(
                        () =>
                        {
                            try
                            {
                                //设备检查--公告扫描--导出报告过程中不能进行其他业务操作
                                if (isNextStepExecuting)
                                {
                                    string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                                    _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                    return;
                                }
                                if (isChecking)
                                {
                                    string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                    _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                    return;
                                }
                                if (isExporting)
                                {
                                    string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                    _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                                    return;
                                }
                                if (CheckedDevices != null && CheckedDevices.Count != 0)
                                {
                                    foreach (var item in CheckedDevices)
                                    {
                                        if (item.DeviceLinkState != ZERO && item.DeviceTechAnnoCheckState == ZERO)
                                        { _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知"); return; }
                                    }
                                }
                                if (StepThreeResult == StepThreeResultEnum.Running)
                                {
                                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING), "通知");
                                    return;
                                }

                                bool flag = false;

                                // Existing devices were chosen earlier; confirming clears their
                                // names and the list, and declining returns without any change.
                                if (!string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames))
                                {
                                    flag = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认");
                                    if (flag)
                                    {
                                        //1.初始化界面数据，且checkedDevices清空
                                        CheckedDevChildrenCompositeNames = "";
                                        StepOneSuccessString = "";
                                        // checkedDevices is non-null here, because a non-empty
                                        // CheckedDevChildrenCompositeNames is only set together
                                        // with it in SetCheckedDevChildrenCompositeNames.
                                        checkedDevices.Clear();
                                        InitDataForGotoNextStepCommand();
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                vcfcDeviceWin = new NewCasDeviceView();
                                var vm = vcfcDeviceWin.DataContext as NewCasDeviceViewModel;
                                // The create dialog receives its window, no device and the caption
                                // text.
                                vm.InitParam(vcfcDeviceWin, null, "创建VCFC");
                                // If the dialog is cancelled, nothing after this line runs and the
                                // previous state stays.
                                if (!_notifyService.ShowPopupEx(vcfcDeviceWin)) return;
                                // Clears all step data before the temporary device replaces the
                                // selection.
                                InitDirtyDataForRepeatStepOne();
                                // The settings are copied into the long-lived tempVCFCDeviceVm
                                // because the dialog's view model goes away. ExecuteNextStep and
                                // ExecuteStartCheck later log in with these values.
                                tempVCFCDeviceVm.SelectedConnectionType = vm.SelectedConnectionType;
                                tempVCFCDeviceVm.SshVm = new SshConnectionForCasViewModel(null)
                                {
                                    UserName = vm.SshVm.UserName,
                                    Password = vm.SshVm.Password,
                                }; tempVCFCDeviceVm.DevicePort = vm.DevicePort;
                                // For a CLOUD connection the stored address is blanked; for every
                                // other type the address typed into the dialog is kept.
                                if (tempVCFCDeviceVm.ConnectionType == ConnectionType.CLOUD)
                                {
                                    tempVCFCDeviceVm.DeviceAddress = "";
                                }
                                else
                                {
                                    tempVCFCDeviceVm.DeviceAddress = vm.DeviceAddress;
                                }
                                tempVCFCDeviceVm.DeviceName = vm.DeviceName;
                                tempVCFCDeviceVm.IsAdminEnable = vm.IsAdminEnable;
                                // Built with the fixed constructor arguments shown and flagged
                                // IsVCFCDevice and IsTempDevice. Those two flags route
                                // ExecuteNextStep and ExecuteStartCheck to LoginVCFCDevice.
                                tempDevice = new Device(
                                    -20,
                                   -20,
                                   tempVCFCDeviceVm.DeviceName,
                                   tempVCFCDeviceVm.DeviceAddress,
                                   tempVCFCDeviceVm.ResultDevice.LoginMode,
                                   tempVCFCDeviceVm.ResultDevice.ProxyEnabled,
                                   tempVCFCDeviceVm.ResultDevice.AdminAccessEnabled,
                                   DateTime.Now, 1, false, false)
                                {
                                    IsVCFCDevice = true,
                                    IsTempDevice = true
                                };
                                // The temporary device becomes the whole selection as a new
                                // one-element list, so step two processes exactly this device.
                                isTempVCFC = true;
                                checkedDevices = new List<Device> { tempDevice };
                                // For a temporary device this returns tempDevice.CompositeName.
                                NewTempVCFCDeviceCompositeName = GetVCFCDeviceCompositeName(tempDevice);
                                // The next step is enabled only when the device yields a non-blank
                                // name.
                                if (!string.IsNullOrWhiteSpace(NewTempVCFCDeviceCompositeName))
                                {
                                    IsNextStepEnabled = true;
                                    isTempVCFC = true;
                                    StepOneResult = StepResultEnum.Success;
                                }

                            }
                            catch (EvleliaException he)
                            {
                                // An Evlelia error shows its own localized message; any other
                                // exception shows a fixed failure text.
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                                StepOneResult = StepResultEnum.Fail;
                                StepOneFailString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                            }
                            catch (Exception ex)
                            {
                                // Here ex.Message is passed to GetMessage as if it were a key,
                                // while the failure text comes from a fixed code.
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.Message));
                                StepOneResult = StepResultEnum.Fail;
                                StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_TEMPDEVICE_FAILED);
                            }
                        }));
            }
        }




        //经过初始化--扫描公告库业务操作
        /// <summary>
        /// 扫描公告库
        /// </summary>
        public RelayCommand GoToNextStepCommand
        {
            get
            {
                // Created once. It resets the result lists, sets the busy flag and runs
                // HandleGotoNextStepCommand on a new thread.
                return _goToNextStepCommand ?? (_goToNextStepCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Called on the UI thread, so its Dispatcher.Invoke runs at once and
                            // the lists are empty before the worker starts adding rows.
                            InitDataForGotoNextStepCommand();
                            // Set before the thread starts so the step-one guards block at once.
                            // CompleteNextStepStatus clears it on the worker after the last
                            // device.
                            isNextStepExecuting = true;
                            // The worker runs HandleGotoNextStepCommand, which goes through
                            // checkedDevices one device at a time.
                            thread = new Thread(HandleGotoNextStepCommand)
                            {
                                Priority = ThreadPriority.Normal
                            };
                            thread.Start();
                        }
                        catch (EvleliaException he)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                            isNextStepExecuting = false;
                        }
                        catch (EvleliaDeviceConnException hce)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(hce.ErrorCode));
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(hce.ErrorCode);
                            isNextStepExecuting = false;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SEARCH_TECHANNOFORDEVICE_FAILED);
                            isNextStepExecuting = false;
                        }
                        // Runs on both the success and the failure path, right after the thread
                        // starts: it opens step two and disables the scan buttons until the worker
                        // enables StartCheck.
                        ModifyControlsStatus();
                    }));
            }
        }
        /// <summary>
        /// 开始扫描
        /// </summary>
        public RelayCommand StartCheckCommand
        {
            get
            {
                // Created once. It marks every row as not scanned, sets isChecking and runs
                // HandleStartCheckCommand on a new thread.
                return _startCheckCommand ?? (_startCheckCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Resets every row's state and content and switches the buttons to the
                            // stop-only state before the worker reads the rows.
                            InitDataForStartCheckCommand();
                            // Set here as well as inside the worker, so the guards block even
                            // before the new thread runs.
                            isChecking = true;
                            // Stored in the shared thread field; StopCommand looks at this
                            // reference.
                            thread = new Thread(HandleStartCheckCommand)
                            {
                                Priority = ThreadPriority.Normal
                            };
                            thread.Start();
                        }
                        catch (EvleliaException he)
                        {
                            // isChecking is cleared only when starting the worker fails; once it
                            // runs, the worker clears the flag itself.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                            isChecking = false;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECKE_TECHANNOFORDEVICE_FAILED);
                            isChecking = false;
                        }
                    }));
            }
        }
        /// <summary>
        /// 扫描开始用户记录
        /// </summary>
        /// <param name="announceName">公告名</param>
        private void UserAnnounceDataRecordThread(object announceName)
        {
            _userRecordService.RecordUserData("announce_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, Util.Helper.GetAnnounceID(announceName.ToString()), "null", Constants.CURR_VERSION);
        }
        /// <summary>
        /// 停止扫描
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {

                // Created once. It only asks the scan worker to stop; the worker notices the flag
                // at its next check.
                return _stopCommand ?? (_stopCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // isStop is volatile because the worker reads it. The loop checks it
                            // before each row and after each script run, so a script already
                            // running finishes first.
                            if (thread != null && thread.ThreadState != System.Threading.ThreadState.Aborted)
                            {
                                isStop = true;
                                StopEnabled = false;
                            }
                            // Shows the stopping text with a Running result; the worker replaces
                            // both with a success message once it sees the flag.
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopRunningTip");
                            StepTwoResult = StepTwoResultEnum.Running;
                        }
                        catch (EvleliaException)
                        {
                            // A failure here clears isChecking, but the flag the worker polls
                            // stays as it was.
                            string errorStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                            Lgr.Error(errorStr);
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = errorStr;
                            isChecking = false;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepTwoResult = StepTwoResultEnum.Fail;
                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                            isChecking = false;
                        }
                    }));
            }

        }
        /// <summary>
        /// 复核扫描结果
        /// </summary>
        public RelayCommand ReviewResultCommand
        {
            get
            {
                // Created once. It rebuilds the per-device groups from the scanned rows and opens
                // step three.
                return _reviewResultCommand ?? (_reviewResultCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Disabled during the rebuild and enabled again at its end or in the
                            // catch blocks.
                            StartCheckEnabled = false;
                            StepThreeResult = StepThreeResultEnum.Default;
                            StepThreeOperateString = "";
                            // Clears every device's IsTechAnnoCheck mark. If no device was ever
                            // chosen, checkedDevices is null and the general catch reports a
                            // review failure.
                            foreach (var item in checkedDevices)
                            {
                                item.IsTechAnnoCheck = false;
                            }
                            // The work runs through the dispatcher because it changes bound
                            // collections and the selection.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                foreach (var item in TechAnnoCheckedList)
                                {
                                    // Some groups are the actual rows of TechAnnounceList (the
                                    // failed and not-reached cases), so clearing their content
                                    // here keeps a repeated review from adding the same entries
                                    // twice.
                                    item.TechAnnoContentList.Clear();
                                }
                                TechAnnoCheckedList.Clear();
                                TechAnnoCheckedObserList.Clear();


                                // Fills TechAnnoCheckedList from the current rows and from the
                                // before-stop and after-stop lists.
                                this.SetTechAnnoCheckedListForReviewResult();


                                // After a review that produced groups, the last one becomes the
                                // current item; when there are none, the previous selection stays.
                                if (TechAnnoCheckedList.Count > 0)
                                {
                                    CheckedTechAnnounce = TechAnnoCheckedList[TechAnnoCheckedList.Count - 1];
                                }
                                foreach (var item in TechAnnoCheckedList)
                                {
                                    TechAnnoCheckedObserList.Add(item);
                                }

                                // Shows only step three and enables export once the groups exist.
                                SetStepThreeExpanderStatus();
                                StartCheckEnabled = true;
                            }
                                );

                        }
                        catch (EvleliaException he)
                        {
                            // The helper wraps unknown errors in an Evlelia error with the
                            // review-failed code, so most failures show that code's message.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                            StepThreeResult = StepThreeResultEnum.Fail;
                            StepThreeOperateString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                            StartCheckEnabled = true;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepThreeResult = StepThreeResultEnum.Fail;
                            StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED);
                            StartCheckEnabled = true;
                        }
                    }));
            }
        }
        //导出

        private void HandleExportReportCommand()
        {
            // Runs on a worker started by ExportReportCommand or vm_TechAnnExportEvent. It writes
            // one report per group into a per-device folder, counts each success or failure, then
            // picks one of three outcomes and asks whether to open the folder.
            try
            {
                List<TechAnnounce> failExportAnoouncesList = new List<TechAnnounce>();
                string exportReportFileName = string.Empty;
                string failExportNameStr = string.Empty;
                string exportSuccessOrFailMsg = string.Empty;
                foreach (var techAnnounceItem in TechAnnoCheckedList)
                {
                    // Each group's TargetDevice decides where its report goes.
                    Device deviceObj = techAnnounceItem.TargetDevice;
                    exportReportFileName = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportReportFolderName");

                    // Temporary devices, and every device while isTempVCFC is set, write under the
                    // current directory: tempData, then the device name, then the localized report
                    // folder name.
                    if (deviceObj.IsTempDevice || isTempVCFC)
                    {
                        techANnoExportReportPath = Directory.GetCurrentDirectory() + "\\tempData\\" + deviceObj.DeviceName + "\\" + exportReportFileName;
                    }
                    else
                    {
                        try
                        {//防止后台查找之后，用户删除之前的那一个节点
                            // DataDirectory throws if the device node was removed after the scan;
                            // that group is counted as failed and the loop moves on.
                            techANnoExportReportPath = deviceObj.DataDirectory() + "\\" + exportReportFileName;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            failExportAnoouncesList.Add(techAnnounceItem);
                            exportFailNum++;
                            continue;
                        }
                    }

                    // The folder is created if missing, so the report writer can assume it exists.
                    DirectoryInfo fileDirectoryInfo = new DirectoryInfo(techANnoExportReportPath);
                    if (!fileDirectoryInfo.Exists)
                    {
                        fileDirectoryInfo.Create();
                    }
                    //得到执行结果
                    bool tempFlag = ExecuteExportReport(techAnnounceItem, techANnoExportReportPath);
                    // ExecuteExportReport turns every exception into false, so one failed report
                    // is counted and the loop continues.
                    if (tempFlag)
                    {
                        exportNum++;
                    }
                    else
                    {
                        failExportAnoouncesList.Add(techAnnounceItem);
                        exportFailNum++;
                    }

                }


                // Worked outcome: with 3 groups, 3 successes take this branch, 3 failures take the
                // error branch, and 2 successes with 1 failure take the partial branch. An empty
                // list never gets here, because both entry points refuse it.
                if (exportNum == TechAnnoCheckedList.Count)
                {
                    StepThreeResult = StepThreeResultEnum.Success;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    exportSuccessOrFailMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportSuccesStringTip");
                    // On success the user is asked whether to open the output folder; declining
                    // just finishes.
                    if (_notifyService.ShowConfirm(exportSuccessOrFailMsg, "请确认"))
                    {
                        if (isTempVCFC)
                        {
                            try
                            {
                                // The folder is opened from a separate thread, and this worker
                                // then sleeps for 1000 ms. Exceptions thrown inside that thread
                                // are not caught by this try.
                                Thread thread = new Thread(() =>
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception exp)
                            {
                                Lgr.Error(exp);
                            }

                        }
                        else
                        {
                            try
                            {
                                Thread thread = new Thread(() =>
                                {
                                    // For existing devices the current area node's data directory
                                    // is opened, not any single device's folder.
                                    Process.Start(_shareDataService.CurAreaNode.DataDirectory());
                                });
                                thread.Start();
                                Thread.Sleep(1000);

                            }
                            catch (Exception exp)
                            {
                                Lgr.Error(exp);
                            }

                        }
                    }
                }
                else if (exportFailNum == TechAnnoCheckedList.Count)
                {
                    // Every group failed: the status reads Fail and the error names all the
                    // affected devices.
                    StepThreeResult = StepThreeResultEnum.Fail;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                    // The device names of the failed groups, joined by commas.
                    failExportNameStr = DisplayFailedExportName(failExportAnoouncesList);
                    exportSuccessOrFailMsg =
                        string.Format("报告导出失败，原因：当前正导出的所有设备（{0}）可能都已经删除。",
                            failExportNameStr);
                    _notifyService.ShowError(exportSuccessOrFailMsg, "错误");
                }
                else
                {
                    // A partial export still counts as Success; the prompt lists the failed
                    // devices and offers to open the folder.
                    StepThreeResult = StepThreeResultEnum.Success;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    failExportNameStr = DisplayFailedExportName(failExportAnoouncesList);
                    exportSuccessOrFailMsg = string.Format("部分设备（{0}）报告导出失败，导出成功的报告已经在设备目录下生成成功，是否打开目录以便查看相关报告？", failExportNameStr);
                    if (_notifyService.ShowConfirm(exportSuccessOrFailMsg, "请确认"))
                    {
                        if (isTempVCFC)
                        {
                            try
                            {
                                Thread thread = new Thread(() =>
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception exp)
                            {
                                Lgr.Error(exp);
                            }

                        }
                        else
                        {
                            try
                            {
                                Thread thread = new Thread(() =>
                                {
                                    Process.Start(_shareDataService.CurAreaNode.DataDirectory());
                                });
                                thread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception exp)
                            {
                                Lgr.Error(exp);
                            }

                        }

                    }
                }
                // Runs after all three outcomes: it re-enables export and review and clears
                // isExporting.
                CompleteExportReportStatus();
                // Also re-enables the export button in the full-screen window, if one was opened.
                if (davrfcdvm != null && !davrfcdvm.ExportReportEnabled)
                {
                    davrfcdvm.ExportReportEnabled = true;
                }
            }
            catch (EvleliaException he)
            {
                // Both catch blocks restore the same button and flag state as
                // CompleteExportReportStatus, so the wizard is not left locked.
                Lgr.Error(he.Message);
                StepThreeResult = StepThreeResultEnum.Fail;
                StepThreeOperateString = he.Message;
                isExporting = false;
                ExportReportEnabled = true;
                ReviewResultEnabled = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                StepThreeResult = StepThreeResultEnum.Fail;
                StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                isExporting = false;
                ExportReportEnabled = true;
                ReviewResultEnabled = true;
            }

        }
        /// <summary>
        /// 导出报告
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get
            {
                // Created once. It refuses an empty result, resets the export counters and state,
                // then starts HandleExportReportCommand on a new thread.
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Locks on this instance, the same lock ExecuteNextStep takes, so
                            // starting an export waits for any device check that holds it.
                            lock (this)
                            {
                                // With no groups (no review yet, or an empty one) nothing is
                                // exported and step two is reopened so the user can scan again.
                                if (TechAnnoCheckedList.Count == 0)
                                {
                                    const string msg = "扫描结果为空，不能导出，请重新扫描！";

                                    // From the UI thread, Invoke runs the delegate at once.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        StepThreeOperateString = msg;
                                    });
                                    _notifyService.ShowError(msg, "错误");
                                    // Reopening step two points the user back to scanning.
                                    ShallExpandStepTwo = true;
                                    return;
                                }
                                // The counters are static and are only increased by the worker, so
                                // they must be zeroed before each run or earlier results would
                                // count.
                                exportNum = 0;
                                exportFailNum = 0;
                                // Export and review are disabled and the step is marked Running
                                // before the worker exists, so a second click is blocked.
                                ExportReportEnabled = false;
                                ReviewResultEnabled = false;
                                isExporting = true;
                                StepThreeResult = StepThreeResultEnum.Running;
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_StepThreeOperateStringRunningTip")));
                                // Clears the shared static dictionary before the worker starts.
                                if (techAnnoCheckedDic.Count > 0)
                                {
                                    techAnnoCheckedDic.Clear();
                                }
                                // The export worker replaces the shared thread field.
                                thread = new Thread(HandleExportReportCommand)
                                {
                                    Priority = ThreadPriority.Normal
                                };
                                thread.Start();
                            }
                        }
                        catch (EvleliaException he)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                            StepThreeResult = StepThreeResultEnum.Fail;
                            StepThreeOperateString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                            isExporting = false;
                            ExportReportEnabled = true;
                            ReviewResultEnabled = true;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                            StepThreeResult = StepThreeResultEnum.Fail;
                            StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                            isExporting = false;
                            ExportReportEnabled = true;
                            ReviewResultEnabled = true;

                        }
                    }));
            }
        }



        public RelayCommand FullScreenDisplay
        {
            get
            {


                // Created once. Each run opens a modal full-screen window over the current groups
                // and routes its export request back here.
                return _fullScreenDisplay ?? (_fullScreenDisplay = new RelayCommand(
                    () =>
                    {
                        // The same observable collection is passed on, so the window shows exactly
                        // the items the review produced.
                        var techAnnoObserColl = this.TechAnnoCheckedObserList;
                        var vm = new TechnologyAnnouncementFullScreenDisplayViewModel(techAnnoObserColl, ExportReportEnabled);
                        var win = new TechnologyAnnouncementFullScreenDisplayView();
                        // Each opening builds a new view model and subscribes
                        // vm_TechAnnExportEvent, so an export started in the window runs this
                        // class's export logic.
                        vm.TechAnnExportEvent += new TechnologyAnnouncementFullScreenDisplayViewModel.TechAnnExportEventHandler(vm_TechAnnExportEvent);
                        win.DataContext = vm;
                        // Kept so that the end of an export can re-enable the window's export
                        // button.
                        davrfcdvm = vm;
                        // ShowDialog blocks this command until the window closes.
                        win.ShowDialog();
                    }));
            }
        }

        /// <summary>
        /// Handles an export request from the full-screen window. The body repeats
        /// ExportReportCommand: it rejects an empty result, resets the counters and state, and
        /// starts the same worker.
        /// </summary>
        void vm_TechAnnExportEvent()
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so the window's
            // event call does not wait for it.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {

                try
                {
                    // The same instance lock as ExportReportCommand and ExecuteNextStep.
                    lock (this)
                    {
                        if (TechAnnoCheckedList.Count == 0)
                        {
                            const string msg = "扫描结果为空，不能导出，请重新扫描！";

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                StepThreeOperateString = msg;
                            });
                            _notifyService.ShowError(msg, "错误");
                            ShallExpandStepTwo = true;
                            return;
                        }
                        exportNum = 0;
                        exportFailNum = 0;
                        ExportReportEnabled = false;
                        ReviewResultEnabled = false;
                        isExporting = true;
                        StepThreeResult = StepThreeResultEnum.Running;
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                            StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_StepThreeOperateStringRunningTip")));
                        if (techAnnoCheckedDic.Count > 0)
                        {
                            techAnnoCheckedDic.Clear();
                        }
                        thread = new Thread(HandleExportReportCommand)
                        {
                            Priority = ThreadPriority.Normal
                        };
                        thread.Start();
                    }
                }
                catch (EvleliaException he)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                    StepThreeResult = StepThreeResultEnum.Fail;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                    isExporting = false;
                    ExportReportEnabled = true;
                    ReviewResultEnabled = true;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex.Message);
                    StepThreeResult = StepThreeResultEnum.Fail;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                    isExporting = false;
                    ExportReportEnabled = true;
                    ReviewResultEnabled = true;

                }

            });
        }


        //下一步方法
        private void HandleGotoNextStepCommand()
        {
            // Runs on the worker started by GoToNextStepCommand. devNum is 1-based and only feeds
            // the progress text, for example device 2 of 3.
            int devNum = 1;
            foreach (var deciceTemp in checkedDevices)
            {
                // ExecuteNextStep catches its own exceptions and records a failure row, so one bad
                // device does not stop the others.
                ExecuteNextStep(deciceTemp, devNum);
                devNum++;
            }
            // Runs after the last device: it shows completion, enables the next and scan buttons,
            // and clears isNextStepExecuting.
            CompleteNextStepStatus();
        }
        /// <summary>
        /// 下一步方法
        /// </summary>
        /// <param name="devicePara">设备对象</param>
        /// <param name="devNum">设备序号</param>
        public void ExecuteNextStep(Device devicePara, int devNum)
        {
            Lgr.DebugFormat("ExecuteNextStep");
            // A fresh object serves as the resource key; the finally block releases the
            // registration with the same key on every exit path.
            object resId = new object();
            ResBase resObj = null;
            string errorString = string.Empty;
            NewDeviceCommunication deviceCommunication = null;
            // Locks on this instance, so the check of one device cannot overlap an export being
            // started.
            lock (this)
            {
                try
                {
                    string tipMsg = string.Empty;
                    // Progress text with the device name, its 1-based position and the total, for
                    // example device 2 of 3.
                    if (devicePara.IsTempDevice)
                    {
                        tipMsg = string.Format("正在初步筛选设备\"{0}\"的公告...（当前是第 {1} 台设备，共 {2} 台设备.）", GetDeviceCompositeName(devicePara), devNum, CheckedDevices.Count);
                    }
                    else
                    {
                        tipMsg = string.Format("正在初步筛选设备\"{0}\"的公告...（当前是第 {1} 台设备，共 {2} 台设备.）", devicePara.CompositeName, devNum, CheckedDevices.Count);
                    }
                    // Invoke blocks the worker until the UI has shown the text and the Running
                    // status.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        StepTwoOperateString = tipMsg; StepTwoResult = StepTwoResultEnum.Running;
                    });
                    // Registers the device with the resource service for the announcement search,
                    // with the progress text as the busy message other users of the device see.
                    resObj = new ResDevice(devicePara, resId, ResUsageType.TechAnnoSearch, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, tipMsg));
                    string objReason = string.Empty;
                    // If the device is already held by another operation, the reason is stored, an
                    // error row is added and the method returns; the finally block still runs.
                    if (!_resService.TryAddRes(resObj, ref objReason))
                    {
                        Lgr.Info(objReason);
                        // Link state 2 marks the device as failed; the scan loop later skips its
                        // row for this reason.
                        devicePara.DeviceLinkState = 2;
                        devicePara.DeviceLinkStateDescription = objReason;
                        DisplayTechAnnoceListFilterForError(devicePara, objReason);
                        return;
                    }
                    // A device not flagged as VCFC gets "--" for type and version.
                    // DisplayTechAnnoceListFilterForError copies both into a row with link state
                    // 2, which the scan loop reports as not VCFC.
                    if (!devicePara.IsVCFCDevice)
                    {
                        objReason = "设备连接失败，原因:该设备不是VCFC设备。";
                        devicePara.DeviceTechAnnoType = "--";
                        devicePara.DeviceTechAnnoVersion = "--";
                        devicePara.DeviceLinkState = 1;
                        DisplayTechAnnoceListFilterForError(devicePara, objReason);
                        Lgr.DebugFormat("设备{0}登陆失败！--->不是VCFC设备。", devicePara.DeviceAddress);
                        return;
                    }

                    // A temporary device logs in with the settings saved from the create dialog;
                    // existing devices use their stored connection.
                    if (devicePara.IsTempDevice)
                    {
                        Lgr.DebugFormat("vm==IsTempDevice:{0}", devicePara.IsTempDevice);
                        // If the field is null, a view model is taken from the ServiceLocator
                        // instead.
                        if (tempVCFCDeviceVm == null)
                        {
                            tempVCFCDeviceVm = ServiceLocator.Current.GetInstance<NewCasDeviceViewModel>();
                        }
                        deviceCommunication = LoginVCFCDevice(tempVCFCDeviceVm);
                    }
                    else
                    {
                        Lgr.DebugFormat("vm==else:{0}", "设备管理");
                        deviceCommunication = LoginDevice(devicePara);
                    }

                    // A null connection means login failed; both login methods have already set
                    // link state 2 and a failure description on the device.
                    if (deviceCommunication != null)
                    {
                        // On failure the device keeps type "VCFC" and version "--", so its error
                        // row reaches the scan loop's version-failed branch.
                        bool flagTemp = GetTypeAndVersionForVCFC(deviceCommunication, devicePara);
                        if (!flagTemp)
                        {
                            objReason = "获取设备版本信息失败，原因:该设备可能不是VCFC设备。";
                            DisplayTechAnnoceListFilterForError(devicePara, objReason);
                            Lgr.DebugFormat("获取设备版本信息失败，原因:该设备可能不是VCFC设备。", devicePara.DeviceAddress);
                            return;
                        }
                        // A row without type or version gets one status row; otherwise the library
                        // supplies the script rows.
                        if (string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoType) ||
                            string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoVersion))
                        {
                            this.DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                        }
                        else
                        {
                            // Looks up scripts by type only; the version read above is kept on the
                            // rows but does not affect which scripts are chosen.
                            List<string> techAnnoListPathTemp = this.GetTechAnnoPathFromScriptLib(devicePara.DeviceTechAnnoType);

                            DisplayTechAnnoceListFilterWithDeviceType(devicePara, techAnnoListPathTemp);

                        }
                    }
                    else
                    {
                        // Login failure: one status row whose link state (2) is copied from the
                        // device, which the scan loop reports as a connection failure.
                        this.DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                    }
                }
                catch (EvleliaException he)
                {
                    // Every failure adds an error row for the device, so each selected device ends
                    // up with at least one row.
                    errorString = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                    Lgr.Error(errorString);
                    DisplayTechAnnoceListFilterForError(devicePara, errorString);
                }
                catch (EvleliaDeviceConnException hce)
                {
                    // Formats the reason-filled message with an empty argument array.
                    errorString = string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]);
                    Lgr.Error(errorString);
                    DisplayTechAnnoceListFilterForError(devicePara, errorString);
                }
                catch (Exception ex)
                {
                    errorString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION_FAIL);
                    Lgr.Error(ex.Message);
                    DisplayTechAnnoceListFilterForError(devicePara, errorString);
                }
                finally
                {
                    // Runs on every exit path: it releases the resource key and logs out when a
                    // session was opened.
                    DeleteResouce(resId);
                    if (deviceCommunication != null)
                    {
                        deviceCommunication.Logout();
                    }
                }

            }

        }

        /// <summary>
        /// 扫描按钮
        /// </summary>
        private void HandleStartCheckCommand()
        {
            // Runs on the worker started by StartCheckCommand and handles the rows in list order.
            // Both flags are set again here; isStop is cleared so an earlier Stop does not end
            // this run.
            isChecking = true;
            isStop = false;
            // 1-based position of the row being handled. It is increased before any skip check, so
            // skipped rows count as started.
            int techAnnoNum = 1;
            foreach (var techAnnounce in TechAnnounceList)
            {
                // Stop check before each row. Example: after rows 1 to 3, techAnnoNum is 4, so 3
                // is passed on and the devices of the first three rows count as reached.
                if (isStop)
                {
                    // Splits the devices into reached and not reached, enables review and restart,
                    // then reports a successful stop.
                    SetStatusAfterStopCommand(techAnnoNum - 1);
                    SetReviewResultEanbled();
                    StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                    StepTwoResult = StepTwoResultEnum.Success;
                    isChecking = false;
                    return;
                }
                // Invoke blocks until the UI shows the progress and selects the row, so
                // SelectedTechAnnoItem is this row after the call.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    StepTwoOperateString =
                        string.Format(
                            "正在匹配\"{0}\"的公告，查找公告库...（当前第 {1} 个，共 {2} 个）", techAnnounce.TechAnnoDeviceName
                            , techAnnoNum, TechAnnounceList.Count);
                    StepTwoResult = StepTwoResultEnum.Running;
                    SelectedTechAnnoItem = techAnnounce;

                });



                // SelectedTechAnnoItem was just set to this row, so this writes the row's own
                // description.
                SelectedTechAnnoItem.TechAnnoCheckResultDecription = string.Format("设备名：{0}开始技术公告扫描...",
                    techAnnounce.TargetDevice.DeviceName);
                // Increased before the skip checks, so continue keeps the numbering right.
                techAnnoNum++;
                // The order of these checks matters. Type and version both "--" means not VCFC,
                // version "--" alone means reading the version failed, and any other link state 2
                // is a connection failure. State 2 marks a failed check.
                if (techAnnounce.TechAnnoDeviceLinkState == 2 && techAnnounce.TechAnnoDeviceVersion == "--" &&
                    techAnnounce.TechAnnoDeviceType == "--")
                {
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format("设备名：{0}技术公告扫描失败，原因：设备不是VCFC设备！",
                        SelectedTechAnnoItem.TargetDevice.DeviceName);
                    continue;

                }
                // This branch catches rows whose version stayed "--" after
                // GetTypeAndVersionForVCFC failed.
                if (techAnnounce.TechAnnoDeviceLinkState == 2 && techAnnounce.TechAnnoDeviceVersion == "--")
                {
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format("设备名：{0}技术公告扫描失败，原因：获取设备版本失败！",
                        SelectedTechAnnoItem.TargetDevice.DeviceName);
                    continue;
                }
                // Any remaining link-state-2 row, such as one from a failed login or a busy
                // resource.
                if (techAnnounce.TechAnnoDeviceLinkState == 2)
                {
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format(
                        "设备名：{0}技术公告扫描失败，原因：无法连接该设备致公告扫描失败！", SelectedTechAnnoItem.TargetDevice.DeviceName);
                    continue;
                }
                // A row whose device has no announcement type cannot be matched, so it is marked
                // failed.
                if (string.IsNullOrWhiteSpace(techAnnounce.TargetDevice.DeviceTechAnnoType))
                {
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format("设备名：{0}技术公告扫描失败，原因：技术公告信息获取失败！",
                        SelectedTechAnnoItem.TargetDevice.DeviceName);
                    continue;
                }
                // Starts a separate thread to record module use for each row that gets this far.
                Thread userDataTemp = new Thread(this.UserDataRecordThread);
                userDataTemp.Start();
                // Rows for devices with no matching script carry the placeholder name set in
                // DisplayTechAnnoceListFilterWithDeviceType. They are recognised by that exact
                // trimmed text, marked state 1 and given one content entry built from that text.
                if (techAnnounce.TechAnnoName.Trim() == "恭喜，技术公告库中暂无涉及此设备的技术公告信息，请放心使用！")
                {
                    techAnnounce.TechAnnoCheckState = 1;
                    string msg = "恭喜，技术公告库中暂无涉及此设备的技术公告信息，请放心使用！";
                    techAnnounce.TechAnnoCheckResultDecription = msg;
                    // The same message fills each text field, so any view of the content shows it.
                    var oTechAnnoContent = new TechAnnoContent("", msg, msg, msg, msg, "");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SelectedTechAnnoItem.TechAnnoContentList.Add(oTechAnnoContent);
                    });
                    continue;
                }
                // Runs the row's scripts on the device; it catches its own errors and records them
                // on the row.
                this.ExecuteStartCheck(SelectedTechAnnoItem);
                // Second stop check: a Stop pressed during a script takes effect here, once that
                // script has finished.
                if (isStop)
                {
                    this.SetStatusAfterStopCommand(techAnnoNum - 1);
                    SetReviewResultEanbled();
                    StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                    StepTwoResult = StepTwoResultEnum.Success;
                    isChecking = false;
                    return;
                }


            }
            // Normal end: review and rescan are enabled and the step reports completion.
            SetReviewResultEanbled();
            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringCompleteTip");
            StepTwoResult = StepTwoResultEnum.Success;
            isChecking = false;
        }
        /// <summary>
        /// 扫描方法
        /// </summary>
        /// <param name="objPara">扫描的公告对象</param>
        private void ExecuteStartCheck(object objPara)
        {
            // Logs into the row's device, runs its precondition script and, if the device has the
            // issue, runs the analysis script. The row ends with state 4 (issue), 1 (no issue) or
            // 2 (failed) and exactly one content entry.
            string successMsg = string.Empty;
            Device deviceObj = null;
            object resId = new object();
            ResBase resObj = null;
            NewDeviceCommunication newDeviceCommunication = null;
            // The parameter is object-typed, but the caller always passes a TechAnnounce.
            TechAnnounce oTechAnnounce = (TechAnnounce)objPara;
            TechAnnoContent oTechAnnoContent = null;
            try
            {
                // State 0 while the check runs; InitDataForStartCheckCommand had set 3 (not
                // scanned) before the loop.
                oTechAnnounce.TechAnnoCheckState = ZERO;
                // Found by composite name among checkedDevices, falling back to tempDevice; it
                // decides which login path is used.
                deviceObj = GetDeviceByCompositeName(oTechAnnounce.TechAnnoDeviceName);
                //得到脚本脚本路径
                string preConditionPathTemp = oTechAnnounce.TechAnnoScriptPath + ".preCondition.py";
                // All script resource names are built from the row's script path plus fixed
                // suffixes.
                string analysisPyPathTemp = oTechAnnounce.TechAnnoScriptPath + ".analysis.py";
                string preConditionExtTXTPath = oTechAnnounce.TechAnnoScriptPath + ".preConditionExt.txt";
                string preConditionExtPYPath = oTechAnnounce.TechAnnoScriptPath + ".preConditionExt.py";
                string preConditionStr = string.Empty;
                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}开始资源互斥检查", oTechAnnounce.TargetDevice.DeviceName);
                // Registers the device for the check, with a busy message naming it.
                resObj = new ResDevice(oTechAnnounce.TargetDevice, resId, ResUsageType.TechAnnoCheck, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING, oTechAnnounce.TargetDevice.CompositeName));
                string objReason = string.Empty;
                // Device busy: the row is marked failed with the reason and one content entry, and
                // the method returns; the finally block releases the key.
                if (!_resService.TryAddRes(resObj, ref objReason))
                {
                    Lgr.Info(objReason);
                    oTechAnnounce.TechAnnoCheckState = 2;
                    successMsg = string.Format("设备名：{0}技术公告扫描失败，原因：{1}",
                        oTechAnnounce.TargetDevice.CompositeName, objReason);
                    oTechAnnounce.TechAnnoCheckResultDecription += "\n" + successMsg;
                    oTechAnnoContent = new TechAnnoContent("", successMsg, successMsg, successMsg,
                        successMsg, "");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                    });
                    return;
                }
                else
                {
                    oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}资源互斥检查成功", oTechAnnounce.TargetDevice.DeviceName);
                }
                // A temporary device logs in with the saved dialog settings; any other device uses
                // its stored connection.
                if (deviceObj.IsTempDevice)
                {
                    newDeviceCommunication = LoginVCFCDevice(tempVCFCDeviceVm);
                }
                else
                {
                    newDeviceCommunication = LoginDevice(deviceObj);
                }
                successMsg = "";
                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}适用状态 - 设备正常", oTechAnnounce.TargetDevice.DeviceName);
                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}开始处理公告脚本", oTechAnnounce.TargetDevice.DeviceName);//---设备ip有可能为空
                // If the script library has an extended precondition text file for this
                // announcement, the extended pair is run; otherwise the plain precondition script.
                if (Model.InitScripts.instance.resourceNameList.Contains(preConditionExtTXTPath))
                {
                    preConditionStr = HandlePreConditonFileExt(newDeviceCommunication, preConditionExtTXTPath, preConditionExtPYPath);
                }
                else
                {
                    preConditionStr = HandlePreConditonPyFile(newDeviceCommunication, preConditionPathTemp);
                }
                oTechAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format("设备名：{0}公告脚本处理完成", oTechAnnounce.TargetDevice.DeviceName);
                // Any result other than "false" (trimmed, case-insensitive) means the issue is
                // present. "False " counts as no issue, while an empty string counts as present.
                if (!(preConditionStr.ToLower().Trim().Equals("false")))
                {
                    // Records the announcement hit on its own thread, passing the name as the
                    // thread argument.
                    Thread userAnnounceTemp = new Thread(this.UserAnnounceDataRecordThread);
                    userAnnounceTemp.Start(oTechAnnounce.TechAnnoName);
                    oTechAnnounce.TechAnnoCheckState = 4;
                    oTechAnnounce.TechAnnoCheckResultDecription = string.Format("设备{0}存在该技术公告描述的问题。", oTechAnnounce.TargetDevice.DeviceName);
                    // The analysis script turns the precondition output into the content shown for
                    // the issue, and the announcement name becomes its header.
                    oTechAnnoContent = this.GetTechAnnoContent(analysisPyPathTemp, preConditionStr);
                    oTechAnnoContent.TechAnnoHeader = oTechAnnounce.TechAnnoName;
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                    });
                }
                else
                {
                    // No issue: state 1 with a localized message as the row's only content.
                    oTechAnnounce.TechAnnoCheckState = 1;
                    successMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkCompletedNoTechInfo");
                    oTechAnnounce.TechAnnoCheckResultDecription = successMsg;
                    oTechAnnoContent = new TechAnnoContent(oTechAnnounce.TechAnnoName, successMsg, successMsg, successMsg, successMsg, "");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                    });
                }
            }
            catch (EvleliaDeviceConnException hce)
            {
                // Each catch marks the row failed and adds one failure entry, reusing content
                // built before the error if there is any.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]));
                oTechAnnounce.TechAnnoCheckState = 2;
                successMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                oTechAnnounce.TechAnnoCheckResultDecription = successMsg;
                // Content from the analysis step is kept if it was built before the error.
                oTechAnnoContent = oTechAnnoContent ?? new TechAnnoContent(oTechAnnounce.TechAnnoName, successMsg, successMsg, successMsg, successMsg, "");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                oTechAnnounce.TechAnnoCheckState = 2;
                successMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                oTechAnnounce.TechAnnoCheckResultDecription = successMsg;
                oTechAnnoContent = oTechAnnoContent ?? new TechAnnoContent(oTechAnnounce.TechAnnoName, successMsg, successMsg, successMsg, successMsg, "");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                });
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                oTechAnnounce.TechAnnoCheckState = 2;
                successMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                // This catch appends the failure text to the description, while the other two
                // replace it.
                oTechAnnounce.TechAnnoCheckResultDecription += successMsg;
                oTechAnnoContent = oTechAnnoContent ?? new TechAnnoContent(oTechAnnounce.TechAnnoName, successMsg, successMsg, successMsg, successMsg, "");

                Application.Current.Dispatcher.Invoke(() =>
                {
                    oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                });
            }
            finally
            {
                // Releases the resource registration and logs out on every path, including the
                // early return for a busy device.
                DeleteResouce(resId);
                if (newDeviceCommunication != null)
                {
                    newDeviceCommunication.Logout();
                }
            }
        }

        public NewDeviceCommunication LoginDevice(Device device)
        {
            // Opens a session using the device's stored connection. It returns the session or
            // null, recording the outcome on DeviceLinkState: 1 logged in, 2 failed.
            NewDeviceCommunication deviceCommunication = null;
            try
            {
                // A null device raises an Evlelia error that the catch blocks below handle.
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }
                // Reset to 0 before each attempt, so a stale state from an earlier run is not
                // kept.
                device.DeviceLinkState = 0;
                var port = "";
                var password = "";
                var username = "";
                var adminPassword = "";
                var type = "";
                switch (device.ConnectionType)
                {
                    // CLOUD reads the port text, lower-cased, into both port and type, and sends
                    // no credentials.
                    case ConnectionType.CLOUD:
                        port = device.ConnectionCom().Port.ToLower();
                        type = device.ConnectionCom().Port.ToLower();
                        password = "";
                        username = "";
                        break;
                    // SSH and Telnet read port, credentials and the admin password from the
                    // device's connection settings.
                    case ConnectionType.SSH:
                        port = device.ConnectionSsh().Port.ToString();
                        password = device.ConnectionSsh().Password;
                        username = device.ConnectionSsh().UserName;
                        adminPassword = device.ConnectionSsh().AdminPassword;
                        type = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        port = device.ConnectionTelnet().Port.ToString();
                        password = device.ConnectionTelnet().Password;
                        username = device.ConnectionTelnet().UserName;
                        adminPassword = device.ConnectionTelnet().AdminPassword;
                        type = "telnet";
                        break;
                    // Any other connection type leaves every field empty.
                    default:
                        break;
                }

                var parameterConfiguration = new DeviceCommunicationConfiguration();
                // The last two settings are passed as null.
                parameterConfiguration.SetLoginDeviceConfig(port, type,
                    device.DeviceAddress,
                    username, password, null, null);
                var proxyConfiguration = new DeviceCommunicationProxyConfiguration();
                // Proxies are used only when enabled; an enabled device without proxies gets an
                // empty proxy configuration.
                if (device.IsProxyEnable)
                {
                    var proxies = device.DeviceProxies();
                    if (proxies != null)
                    {
                        proxyConfiguration.ProxyArr =proxies.ToProxyConfigurations().ToArray();
                    }
                    deviceCommunication = new NewDeviceCommunication(parameterConfiguration, proxyConfiguration);
                }
                else
                {
                    deviceCommunication = new NewDeviceCommunication(parameterConfiguration, null);
                }
                var loginRes = deviceCommunication.Login();
                Lgr.DebugFormat("vm.LoginDevice{0}", loginRes);

                // Any login result other than SuccessEnum closes no session here, sets state 2 and
                // returns null.
                if (loginRes != NewDeviceCommunication.DeviceCommunicationEnum.SuccessEnum)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    return null;
                }
                // With admin access enabled, the higher privilege is requested. The session is
                // kept either way; only the description tells whether the privilege was granted.
                if (device.IsAdminAccessEnable)
                {
                    var result = deviceCommunication.GetLevel3Privilege(adminPassword);
                    // Only Level3PasswordError counts as failure; every other result counts as
                    // granted.
                    if (result != NewDeviceCommunication.DeviceCommunicationEnum.Level3PasswordError)
                    {
                        device.DeviceLinkState = 1;
                        device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperTip");
                    }
                    else
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        device.DeviceLinkState = 1;
                        device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperFailTip");
                    }
                }
                else
                {
                    // Without admin access the session is still used, at state 1, with its own
                    // description.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.NOTSET_3_PRIVILEDGE_FAILED));
                    device.DeviceLinkState = 1;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithoutSuperTip");
                }
                return deviceCommunication;

            }
            catch (EvleliaDeviceConnException hce)
            {
                // Every catch logs out quietly, sets state 2 and returns null, so callers see
                // failure only as a null session.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]));
                // Logs out of a session that was opened before the exception; null is ignored.
                LogoutQuietly(deviceCommunication);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                LogoutQuietly(deviceCommunication);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;

            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                LogoutQuietly(deviceCommunication);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
        }

        public NewDeviceCommunication LoginVCFCDevice(NewCasDeviceViewModel vm)
        {
            // Logs into the temporary device over SSH with the address, port and credentials
            // stored in vm. The result is written onto the tempDevice field, whichever device the
            // caller is working on.
            try
            {
                var ip = vm.DeviceAddress;
                // The port text is trimmed; a null port throws and ends in the general catch,
                // which returns null.
                var port = vm.DevicePort.Trim();
                var password = vm.SshVm.Password;
                var username = vm.SshVm.UserName;
                var type = "ssh";


                NewDeviceCommunication deviceCommunication = null;
                DeviceCommunicationConfiguration parameterConfiguration = new DeviceCommunicationConfiguration();
                parameterConfiguration.SetLoginDeviceConfig(port, type,
                    ip,
                    username, password, null, null);

                deviceCommunication = new NewDeviceCommunication(parameterConfiguration, null);

                var loginRes = deviceCommunication.Login();
                // On success the link state is 1; any other result sets 2 and returns null.
                if (loginRes == NewDeviceCommunication.DeviceCommunicationEnum.SuccessEnum)
                {
                    tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_chooseAdminPermissionTip");
                    tempDevice.DeviceLinkState = 1;
                }
                else
                {
                    tempDevice.DeviceLinkState = 2;
                    tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    return null;
                }
                return deviceCommunication;

            }
            catch (EvleliaDeviceConnException hce)
            {
                // As with LoginDevice, every error leaves tempDevice at state 2 and returns null.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]));
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
        }
        /// <summary>
        /// 复核扫描结果为公告列表布值方法
        /// </summary>
        private void SetTechAnnoCheckedListForReviewResult()
        {
            // Builds one group per device for the report. Devices with successful rows get a new
            // group of their contents; others get a status group; devices the stopped scan never
            // reached get their first unscanned row.
            try
            {
                TechAnnounce oTechAnnounce = null;
                // If the scan was not stopped, every checked device counts as reached; after a
                // stop, the lists from SetStatusAfterStopCommand are used as they are.
                if (!isStop)
                {
                    // Take(Count).ToList() makes a new list, so clearing checkedDevices later does
                    // not empty it.
                    CheckedDevicesBeforeStop = CheckedDevices.Take(CheckedDevices.Count).ToList();
                    CheckedDevicesAfterStop.Clear();
                }

                // Each device is handled on its own, in selection order.
                foreach (Device checkedDevice in CheckedDevicesBeforeStop)
                {
                    bool checkSuccessState = false;
                    oTechAnnounce = new TechAnnounce();
                    // The device's rows are found by composite name; a null device matches rows
                    // with an empty name.
                    var checkedTechAnoceListTemp = TechAnnounceList.Where(p => p.TechAnnoDeviceName == GetDeviceCompositeName(checkedDevice)).ToList();
                    // Splits the device's rows into state 4 (issue found) and state 1 (no issue);
                    // other states do not count here.
                    var normalTechAnnoceListTemp =
                        checkedTechAnoceListTemp.Where(p => p.TechAnnoCheckState == 4).ToList();
                    var abnormalTechAnnoceListTemp =
                        checkedTechAnoceListTemp.Where(p => p.TechAnnoCheckState == 1).ToList();

                    // With at least one state 4 or state 1 row, the group gets the first content
                    // entry of each such row plus the device's type, version, address and name.
                    if (normalTechAnnoceListTemp.Count > 0 || abnormalTechAnnoceListTemp.Count > 0)
                    {
                        #region 处理有content内容的公告设备
                        if (normalTechAnnoceListTemp.Count > 0)
                        {
                            foreach (var oTechAnnouncement in normalTechAnnoceListTemp)
                            {
                                // Each state 4 or state 1 row holds exactly one content entry,
                                // because InitDataForStartCheckCommand clears the list and
                                // ExecuteStartCheck adds one.
                                var oTechAnnoContent = oTechAnnouncement.TechAnnoContentList[0];
                                oTechAnnoContent.TechAnnoHeader = oTechAnnouncement.TechAnnoName;
                                oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                            }
                            checkSuccessState = true;
                        }
                        foreach (var oTechAnnouncement in abnormalTechAnnoceListTemp)
                        {
                            // State 1 rows add their content without the header being changed.
                            var oTechAnnoContent = oTechAnnouncement.TechAnnoContentList[0];
                            oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent);
                        }
                        checkSuccessState = true;
                        // Device fields are copied into the group so the report can show them.
                        oTechAnnounce.TechAnnoDeviceVersion = checkedDevice.DeviceTechAnnoVersion;
                        oTechAnnounce.TechAnnoDeviceType = checkedDevice.DeviceTechAnnoType;
                        oTechAnnounce.TechAnnoDeviceIp = checkedDevice.DeviceAddress;
                        oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkedDevice);
                        oTechAnnounce.TargetDevice = checkedDevice;
                        TechAnnoCheckedList.Add(oTechAnnounce);

                        #endregion
                    }

                    string content = string.Empty;
                    TechAnnoContent oTechAnnoContent1 = null;
                    string techAnoceContent2 = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_headerNameWithQuoteTip");
                    // No usable row: the device's link state picks the group's text.
                    if (!checkSuccessState)
                    {
                        oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkedDevice);
                        // Link state 1 means the login worked but no check succeeded, so the
                        // device's first row becomes the group instead of the new object.
                        if (checkedDevice.DeviceLinkState == ONE)
                        {
                            TechAnnounce failTechAnnouce = null;

                            // The two branches differ only for a null device. First throws when no
                            // row matches, and the catch turns that into a review failure.
                            if (string.IsNullOrWhiteSpace(checkedDevice.DeviceAddress))
                            {
                                failTechAnnouce =
                                    TechAnnounceList.First(
                                        t =>
                                            t.TechAnnoDeviceName.Equals(GetDeviceCompositeName(checkedDevice)));
                            }
                            else
                            {
                                failTechAnnouce =
                                    TechAnnounceList.First(t => t.TechAnnoDeviceName.Equals(checkedDevice.CompositeName));
                            }

                            // A row with no content gets one. State 2 uses the row's description,
                            // state 3 the not-scanned message, and any other non-zero state a
                            // generic failure. A row in state 0 gets none.
                            if (failTechAnnouce.TechAnnoContentList.Count <= 0 && failTechAnnouce.TechAnnoCheckState != ZERO)
                            {

                                if (failTechAnnouce.TechAnnoCheckState == 2)
                                {
                                    content = failTechAnnouce.TechAnnoCheckResultDecription;
                                }
                                else if (failTechAnnouce.TechAnnoCheckState == 3)
                                {
                                    content =
                                        LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoCheckInfo");
                                }
                                else
                                {
                                    content =
                                        LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                                }
                                oTechAnnoContent1 = new TechAnnoContent(techAnoceContent2, content, content, content, content, "");
                                failTechAnnouce.TechAnnoContentList.Add(oTechAnnoContent1);
                            }
                            else if (failTechAnnouce.TechAnnoContentList.Count > 0)
                            {
                                // A row that already has content only has its first entry's header
                                // changed.
                                failTechAnnouce.TechAnnoContentList[0].TechAnnoHeader = techAnoceContent2;
                            }
                            // The group is the row itself, so clearing it in a later review also
                            // clears this row's content.
                            oTechAnnounce = failTechAnnouce;
                        }
                        else if (checkedDevice.DeviceLinkState == 2)//链接设备失败
                        {
                            // Link state 2: the link-failed message fills address, version, type
                            // and content.
                            content = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForDeviceLinkFailedInfo");
                            oTechAnnounce.TechAnnoDeviceIp = content;
                            oTechAnnounce.TechAnnoDeviceVersion = content;
                            oTechAnnounce.TechAnnoDeviceType = content;
                            oTechAnnoContent1 = new TechAnnoContent(techAnoceContent2, content, content, content, content, "");
                            oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent1);
                        }
                        else
                        {
                            // Any other link state, such as 0, uses the no-link message in the
                            // same fields.
                            content = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoLinkDeviceInfo");
                            oTechAnnounce.TechAnnoDeviceIp = content;
                            oTechAnnounce.TechAnnoDeviceVersion = content;
                            oTechAnnounce.TechAnnoDeviceType = content;
                            oTechAnnoContent1 = new TechAnnoContent(techAnoceContent2, content, content, content, content, "");
                            oTechAnnounce.TechAnnoContentList.Add(oTechAnnoContent1);
                        }
                        // The status group gets the device and is added once for this device.
                        oTechAnnounce.TargetDevice = checkedDevice;
                        TechAnnoCheckedList.Add(oTechAnnounce);

                    }
                }

                // For each device the stopped scan never reached, the first row still in state 3
                // is given the not-scanned content and added as the group; break keeps it to one
                // group per device.
                foreach (var checkedDevice in checkedDevicesAfterStop)
                {
                    foreach (var techAnnounce in TechAnnounceList)
                    {
                        // A device whose rows all left state 3 gets no group here.
                        if (GetDeviceCompositeName(checkedDevice).Equals(techAnnounce.TechAnnoDeviceName) && techAnnounce.TechAnnoCheckState == 3)//说明该设备没有进行扫描
                        {
                            var content = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoCheckInfo");
                            string techAnoceContent2 = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_headerNameWithQuoteTip");
                            TechAnnoContent oTechAnnoContent1 = new TechAnnoContent(techAnoceContent2, content, content, content, content, "");
                            techAnnounce.TechAnnoContentList.Add(oTechAnnoContent1);

                            oTechAnnounce = techAnnounce;

                            TechAnnoCheckedList.Add(oTechAnnounce);
                            break;
                        }
                    }

                }
            }
            catch (EvleliaException he)
            {
                // Evlelia errors are logged and rethrown to ReviewResultCommand, which shows their
                // message.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                // Every other error is rethrown with the review-failed code.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED);

            }
        }


        #endregion

        #endregion

        #region 初始化界面数据

        /// <summary>
        /// 扫描公告库按钮点击后进行界面显示内容
        /// </summary>
        private void InitDataForGotoNextStepCommand()
        {
            // Called on the UI thread by the commands, so Invoke clears the shared dictionary and
            // the rows at once.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _checkedDeviceItems.Clear();
                TechAnnounceList.Clear();
            });
            // Closes and locks steps two and three and disables the next step until step two
            // finishes.
            SetRepeaterGotoNextStepStatus();
            StepTwoOperateString = string.Empty;
            StepTwoResult = StepTwoResultEnum.Default;

            StepThreeOperateString = string.Empty;
            StepThreeResult = StepThreeResultEnum.Default;
        }
        /// <summary>
        /// 初始化脏数据并且重新获取数据的操作
        /// </summary>
        public void InitDirtyDataForRepeatStepOne()
        {
            // Clears every result from step one onward so a new selection starts fresh: names,
            // step texts, devices, rows, groups and expanders.
            CheckedDevChildrenCompositeNames = "";
            NewTempVCFCDeviceCompositeName = "";
            StepTwoOperateString = "";
            //第一步需要初始化为false
            IsNextStepEnabled = false;
            StepTwoResult = StepTwoResultEnum.Default;
            StepThreeOperateString = "";
            StepThreeResult = StepThreeResultEnum.Default;
            // The stop lists are cleared only when devices existed, and checkedDevices is cleared
            // in place rather than replaced.
            if (checkedDevices != null && checkedDevices.Count > 0)
            {
                checkedDevices.Clear();
                checkedDevicesBeforeStop.Clear(); checkedDevicesAfterStop.Clear();
            }
            // The bound collections are cleared through the dispatcher; TechAnnoCheckedList is
            // cleared there as well.
            if (TechAnnounceList.Count > 0)
            { Application.Current.Dispatcher.Invoke(() => TechAnnounceList.Clear()); }
            if (TechAnnoCheckedList.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TechAnnoCheckedList.Clear();
                    TechAnnoCheckedObserList.Clear();
                });
            }
            // Reopens step one and locks the later steps.
            InitExpanderStatus();
        }

        /// <summary>
        /// 设定界面显示设备名称数据
        /// </summary>
        /// <param name="checkedDevChildren"></param>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            // A null collection changes nothing, so after the reset the names stay empty and the
            // next step stays disabled.
            if (checkedDevChildren != null)
            {
                var checkedCompositeNameList =
                    checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName).ToList();
                CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedCompositeNameList);
                // Names and devices come from the same collection, so they match in count and
                // order. Example: two devices A and B give "A  ||  B".
                checkedDevices =
                    checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
                // Set to Success even for an empty collection; the caller then enables the next
                // step only for non-empty names.
                StepOneResult = StepResultEnum.Success;
                StepOneSuccessString = string.Format("已选择{0}台设备！", checkedDevChildren.Count);

            }
        }
        private string GetDeviceCompositeName(Device checkDevicePara)
        {
            // Null gives an empty string instead of an exception, so callers can compare the
            // result with row names.
            string deviceCompositeNameTemp = string.Empty;
            if (checkDevicePara != null)
            {
                deviceCompositeNameTemp = checkDevicePara.CompositeName;
            }
            return deviceCompositeNameTemp;
        }
        #endregion



        #region VCFC登陆设备，以及获取设备的版本信息


        private string GetVCFCDeviceCompositeName(Device checkDevicePara)
        {
            // A temporary device takes its name from the tempDevice field; any other device uses
            // its own.
            string deviceCompositeNameTemp = string.Empty;
            if (checkDevicePara != null)
            {
                if (checkDevicePara.IsTempDevice == true)
                    deviceCompositeNameTemp = tempDevice.CompositeName;
                else
                    deviceCompositeNameTemp = checkDevicePara.CompositeName;
            }
            return deviceCompositeNameTemp;
        }




        /// <summary>
        /// 通过VCFC设备登录取得设备的版本
        /// </summary>
        /// <param name="deviceCommuniactionPara">设备的登陆的对象</param>
        /// <param name="obj">设备</param>
        internal static bool GetTypeAndVersionForVCFC(NewDeviceCommunication deviceCommuniactionPara, object obj)
        {
            // Reads the installed version over the session and writes type "VCFC" and a formatted
            // version onto the device. It returns true only when the version has a known shape.
            try
            {
                Device device = (Device)obj;
                // These defaults stay on the device whenever this method returns false.
                device.DeviceTechAnnoType = "VCFC";
                device.DeviceTechAnnoVersion = "--";
                // Lists installed rpm packages, keeps the controller package lines, drops lines
                // containing "lic", and prints the third dash-separated field; the echo is
                // trimmed.
                string tempEcho = deviceCommuniactionPara.ExecCmd("rpm -qa |grep vcf-controller |grep -v lic |awk -F'-' '{print $3}'", 20).Trim();

                Lgr.DebugFormat("执行rpm -qa |grep vcf-controller |grep -v lic |awk -F'-' '{print $3}的命令回显是:{0}", tempEcho);
                //识别命令是否正确
                if (CmdRecongnized(tempEcho))
                {
                    // The first line made only of digits is kept; when there is none, the result
                    // is empty and the length checks fail.
                    tempEcho = getVCFCVersionNumber(tempEcho);
                    // Formatting by length. "0510" gives "E0510", "051008" gives "E0510P08",
                    // "05100801" gives "E0510P08H01". Any other length, including 0, returns
                    // false.
                    if (tempEcho.Length == 4 && Regex.IsMatch(tempEcho, "\\d{4}"))
                        device.DeviceTechAnnoVersion = "E" + tempEcho;
                    else if (tempEcho.Length == 6 && Regex.IsMatch(tempEcho, "\\d{6}"))
                        device.DeviceTechAnnoVersion = "E" + tempEcho.Substring(0, 4) + "P" +
                                                       tempEcho.Substring(4, 2);
                    else if (tempEcho.Length == 8 && Regex.IsMatch(tempEcho, "\\d{8}"))
                        device.DeviceTechAnnoVersion = "E" + tempEcho.Substring(0, 4) + "P" +
                                                   tempEcho.Substring(4, 2) + "H" + tempEcho.Substring(6, 2);
                    else
                        return false;
                    // Reached only after one of the three formats matched.
                    return true;
                }
                // A "^" line in the echo means the command was not recognised, so the method
                // returns false.
                return false;
            }
            catch (EvleliaException he)
            {
                // Evlelia errors are rethrown; connection and other errors become the
                // version-failed Evlelia error.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(he.ErrorCode), new object[0]));
                throw he;
            }
            catch (EvleliaDeviceConnException hce)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]));
                // The helper throws, so the return below it is never executed.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
                return false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
                return false;
            }
        }
        /// <summary>
        /// 取得设备的版本
        /// </summary>
        /// <param name="obj">设备对象</param>
        /// <param name="newDeviceCommunication">设备的登陆对象</param>
        private void GetTypeAndVersion(object obj, NewDeviceCommunication newDeviceCommunication)
        {
            try
            {
                // Parses "display version" output through the analysis service into [version,
                // type].
                Device device = (Device)obj;
                var echoTemp = newDeviceCommunication.ExecCmd("display version", 20);
                Lgr.Info(string.Format("display version的回显信息;{0}", echoTemp));
                //分析得到设备型号和版本
                string[] deviceVersionTemp = _analysisEcoService.GetDeviceTypeAndVersion(echoTemp);
                // If either value is null, both are still copied, the device is marked link state
                // 2 with a failure description, and the method returns.
                if (deviceVersionTemp[0] == null || deviceVersionTemp[1] == null)
                {
                    device.DeviceTechAnnoVersion = deviceVersionTemp[0];
                    device.DeviceTechAnnoType = deviceVersionTemp[1];
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription =
                        LocalMessageManager.Instance.GetMessage("设备连接成功，但无法获取设备型号、版本信息，请确认是否由于权限不够或非H3C品牌设备或VCFC设备选项勾选错误导致。");
                    return;

                }
                device.DeviceTechAnnoVersion = deviceVersionTemp[0];
                device.DeviceTechAnnoType = deviceVersionTemp[1];

                // After a successful parse, a new Python runtime replaces the shared one.
                pythonRuntime = new InitRuntime();
            }
            catch (EvleliaException he)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(he.ErrorCode), new object[0]));
                throw he;
            }
            catch (EvleliaDeviceConnException hce)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason), new object[0]));
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
        }

        #endregion

        #region 根据设备型号获取扫描公告

        /// <summary>
        /// 将获取设备公告情况进行封装后返回
        /// </summary>
        /// <param name="checkDevicePara">设备对象</param>
        /// <param name="errorInfo">错误信息</param>
        private void DisplayTechAnnoceListFilterForError(Device checkDevicePara, string errorInfo)
        {
            // Builds one error row for the device and adds it on the UI thread. The link state is
            // fixed at 2, so the scan loop always skips the row.
            TechAnnounce oTechAnnounce = new TechAnnounce();
            // If the type is blank, the type and version fields get localized failure text;
            // otherwise the device's values are copied, "--" included.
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
            // Forced to 2 whatever state the device is in; the scan loop's skip branches test
            // this.
            oTechAnnounce.TechAnnoDeviceLinkState = 2;
            oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
            oTechAnnounce.TechAnnoDeviceLinkStateDecription = errorInfo;
            oTechAnnounce.TargetDevice = checkDevicePara;
            // The pre-check-failed tip is added after the caller's reason.
            oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" + LocalMessageManager.Instance.GetMessage("maintenance_techAnno_devicePreCheckFailedTip");
            // Invoke blocks the worker until the row is in the bound list.
            Application.Current.Dispatcher.Invoke(() =>
            {
                TechAnnounceList.Add(oTechAnnounce);
            });
        }
        /// <summary>
        /// 根据设备型号版本得到的脚本地址列表得到得到扫描公告数据
        /// </summary>
        /// <param name="checkDevicePara">设备对象</param>
        /// <param name="techAnnoListPathPara">设备对象对应的脚本文件Path的集合，不为空！</param>
        private void DisplayTechAnnoceListFilterWithDeviceType(Device checkDevicePara, List<string> techAnnoListPathPara)
        {
            // A null device throws before any row is built.
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }

            TechAnnounce oTechAnnounce = null;
            #region 处理可以进行技术公告扫描的设备的逻辑
            // No script matched: one placeholder row whose fixed name the scan loop recognises and
            // reports as no issue.
            if (techAnnoListPathPara.Count <= 0)
            {
                oTechAnnounce = new TechAnnounce();
                oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                // The scan loop compares this exact text after trimming.
                oTechAnnounce.TechAnnoName = "恭喜，技术公告库中暂无涉及此设备的技术公告信息，请放心使用！";
                oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
                oTechAnnounce.TargetDevice = checkDevicePara;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;
                if (oTechAnnounce.TechAnnoDeviceLinkState == 1)
                {
                    oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                       LocalMessageManager.Instance.GetMessage(
                                                                           "maintenance_techAnno_devicePreCheckSuccessTip");
                }
                // The placeholder row is added on the UI thread and the method returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TechAnnounceList.Add(oTechAnnounce);
                });
                return;
            }

            #endregion

            try
            {
                // One row per script path in library order. If an error happens partway, the rows
                // already added stay in the list.
                foreach (string scriptPathTemp in techAnnoListPathPara)
                {
                    oTechAnnounce = new TechAnnounce();
                    oTechAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(checkDevicePara);
                    oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                    oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                    // The row's announcement name is read from the script path plus
                    // ".description.txt" and trimmed.
                    string descriptionFile = scriptPathTemp + ".description.txt";
                    oTechAnnounce.TechAnnoName =
                        OperateScriptHelper.GetDescriptContentFromDll(descriptionFile).Trim();
                    oTechAnnounce.TechAnnoScriptPath = scriptPathTemp;
                    oTechAnnounce.TechAnnoDeviceType = checkDevicePara.DeviceTechAnnoType;
                    oTechAnnounce.TechAnnoDeviceVersion = checkDevicePara.DeviceTechAnnoVersion;
                    oTechAnnounce.TargetDevice = checkDevicePara;
                    oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;

                    // States 1 and default add the success tip and state 2 the failure tip.
                    switch (oTechAnnounce.TechAnnoDeviceLinkState)
                    {
                        case 1:
                            {
                                oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                                   LocalMessageManager.Instance.GetMessage(
                                                                                       "maintenance_techAnno_devicePreCheckSuccessTip");
                                break;
                            }
                        case 2:
                            {
                                oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                                   LocalMessageManager.Instance.GetMessage(
                                                                                       "maintenance_techAnno_devicePreCheckFailedTip");
                                break;
                            }
                        default:
                            {
                                oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                                   LocalMessageManager.Instance.GetMessage(
                                                                                       "maintenance_techAnno_devicePreCheckSuccessTip");
                                break;
                            }
                    }
                    
                    Lgr.Info(string.Format("获取文件{0}公告信息", descriptionFile));
                    // Each row is added on the UI thread as soon as it is built.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        TechAnnounceList.Add(oTechAnnounce);
                    });
                }
            }
            catch (EvleliaException he)
            {
                // Evlelia errors are rethrown; other errors become the list-display error.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                // ExecuteNextStep catches these and adds an error row for the device.
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TECHANNOLIST_DISPLAY_ERROR);
            }
        }

        /// <summary>
        /// 根据错误信息，得到相应的公告
        /// </summary>
        /// <param name="checkDevicePara">设备</param>
        private void DisplayTechAnnoceListFilterWithoutDeviceType(Device checkDevicePara)
        {
            // Builds a single status row for a device with no type or version, or whose login
            // failed.
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }
            try
            {
                // Blank type: the type and version fields get localized failure text.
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
                // The device's link state is copied, so after a failed login the row carries 2 and
                // is skipped by the scan loop.
                oTechAnnounce.TechAnnoDeviceLinkState = checkDevicePara.DeviceLinkState;
                oTechAnnounce.TechAnnoDeviceIp = checkDevicePara.DeviceAddress;
                oTechAnnounce.TechAnnoDeviceLinkStateDecription = checkDevicePara.DeviceLinkStateDescription;
                oTechAnnounce.TargetDevice = checkDevicePara;
                switch (oTechAnnounce.TechAnnoDeviceLinkState)
                {
                    case 1:
                        {
                            oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                               LocalMessageManager.Instance.GetMessage(
                                                                                   "maintenance_techAnno_devicePreCheckSuccessTip");
                            break;
                        }
                    case 2:
                        {
                            oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                               LocalMessageManager.Instance.GetMessage(
                                                                                   "maintenance_techAnno_devicePreCheckFailedTip");
                            break;
                        }
                    default:
                        {
                            oTechAnnounce.TechAnnoDeviceLinkStateDecription += "\n" +
                                                                               LocalMessageManager.Instance.GetMessage(
                                                                                   "maintenance_techAnno_devicePreCheckSuccessTip");
                            break;
                        }
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TechAnnounceList.Add(oTechAnnounce);
                });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DISPLAY_TECHANNOLIST_FAILED);
            }

        }
        /// <summary>
        /// 根据设备型号版本得到的脚本地址列表得到得到脚本地址
        /// </summary>
        /// <param name="devicTypePara">设备型号</param>
        private List<string> GetTechAnnoPathFromScriptLib(string devicTypePara)
        {
            // Returns script paths for one device type from the library XML; the list is empty,
            // never null, when nothing matches.
            List<string> techAnnoListPathTemp = new List<string>();
            // A blank type throws before the library is read.
            if (string.IsNullOrWhiteSpace(devicTypePara))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DEVICEVERSION_NULL_ERROR);
            }
            try
            {
                // The library XML is read from the embedded resources named by scriptsLibPath.
                string scriptsLibConfigFileContentTemp = Model.InitScripts.instance.getFileContent(scriptsLibPath);

                XmlDocument allScriptsXmlDocTemp = new XmlDocument();
                allScriptsXmlDocTemp.LoadXml(scriptsLibConfigFileContentTemp);
                // Without a root element, the library-node error is thrown.
                XmlElement xmlRootTemp = allScriptsXmlDocTemp.DocumentElement;
                if (xmlRootTemp == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.THECANNOSCRIPTNODE_GET_FAILED);
                }

                //遍历脚本配置目录
                if (xmlRootTemp.HasChildNodes)
                {
                    // Each child of the root is a folder whose "value" attribute lists the device
                    // types it covers.
                    XmlNodeList xnlFolderTemp = xmlRootTemp.ChildNodes;
                    foreach (var folderTemp in xnlFolderTemp)
                    {
                        // The cast throws for non-element children such as comments, and the
                        // general catch turns that into the path-lookup error. A missing attribute
                        // yields an empty string.
                        string valueFolderTemp = ((XmlElement)folderTemp).GetAttribute("value");
                        //获取xml中<item>的value字段
                        List<string> deviceValueListTemp = new List<string>();
                        // A value with commas is split into several types; otherwise it is one
                        // type.
                        if (valueFolderTemp.Contains(","))
                        {
                            deviceValueListTemp = GetDeviceTypeValuesList(valueFolderTemp);
                        }
                        else
                        {
                            deviceValueListTemp.Add(valueFolderTemp);
                        }
                        foreach (var deviceTemp in deviceValueListTemp)
                        {
                            // Case-insensitive match. Every folder that matches adds all its
                            // scripts, so a type listed in two folders gets both sets.
                            if (devicTypePara.ToLower().Equals(deviceTemp.ToLower()))
                            {
                                var xmlElementFolderTemp = folderTemp as XmlElement;
                                if (xmlElementFolderTemp != null && xmlElementFolderTemp.HasChildNodes)
                                {
                                    XmlNodeList xnlScriptTemp = xmlElementFolderTemp.ChildNodes;
                                    foreach (var scriptTemp in xnlScriptTemp)
                                    {
                                        // Each script child contributes its "value" attribute as
                                        // one path.
                                        string valueScriptTemp = ((XmlElement)scriptTemp).GetAttribute("value");
                                        techAnnoListPathTemp.Add(valueScriptTemp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (EvleliaException he)
            {
                // Evlelia errors are rethrown; other errors become the path-lookup error.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.THECHANNOPATH_GET_FAILED);
            }
            // Empty when no folder matched; DisplayTechAnnoceListFilterWithDeviceType then adds
            // the placeholder row.
            return techAnnoListPathTemp;
        }
        /// <summary>
        /// 将脚本库配置xml中item的value值按逗号拆分为设备型号列表
        /// </summary>
        /// <param name="deviceTypeValuesPara">以逗号分隔的设备型号</param>
        /// <returns>设备型号列表</returns>
        private List<string> GetDeviceTypeValuesList(string deviceTypeValuesPara)
        {
            // The list with capacity 100 is replaced by the result of Split on the next line.
            List<string> deviceValueListTemp = new List<string>(100);
            // Split on commas with empty entries kept. Example: "A,B" gives "A" and "B".
            deviceValueListTemp = deviceTypeValuesPara.Split(new Char[] { ',' }).ToList();
            for (int i = 0; i < deviceValueListTemp.Count; i++)
            {
                string deviceTemp = deviceValueListTemp[i];
                // Only entries containing CRLF are stripped of it and trimmed. "A,\r\n B" gives
                // "A" and "B", while "A, B" keeps " B" with its leading space.
                if (deviceTemp.Contains("\r\n"))
                    deviceValueListTemp[i] = deviceTemp.Replace("\r\n", "").Trim();
            }
            return deviceValueListTemp;
        }
        /// <summary>
        /// 通过CompositeName获取Device对象
        /// </summary>
        /// <param name="compositeNamePara"></param>
        /// <returns></returns>
        private Device GetDeviceByCompositeName(string compositeNamePara)
        {
            // A blank name returns null at once.
            if (string.IsNullOrWhiteSpace(compositeNamePara)) return null;
            // The first device whose composite name equals the trimmed name; null when no devices
            // are chosen.
            var deviceObjTemp =
                checkedDevices != null && checkedDevices.Count > 0
                    ? checkedDevices.Where(d => d.CompositeName.Equals(compositeNamePara.Trim())).FirstOrDefault()
                    : null;
            // With no match, tempDevice is returned if one was ever created.
            if (deviceObjTemp == null && tempDevice != null)
            {
                deviceObjTemp = tempDevice;
            }
            return deviceObjTemp;
        }
        #endregion

        #region 检查设备适用状态
        private int CheckDeviceApplicableState(NewDeviceCommunication newDeviceCommunication, Device devicePara, string scriptPath)
        {
            Lgr.Info(string.Format("开始检查设备{0}的适用状态...", devicePara.CompositeName));

            // Returns 0 when the device is down, 1 when it changed, and 2 otherwise.
            int result = 2;
            try
            {
                CommandUtil.DeviceStatusEnum tempResult = util.CheckDeviceStatus(newDeviceCommunication, devicePara.DeviceTechAnnoType, devicePara.DeviceTechAnnoVersion);
                // The status check runs before any script loads, so a down or changed device never
                // reaches the CPU and memory checks.
                if (tempResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISDOWN));
                    result = 0;
                    return result;
                }
                else if (tempResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISCHANGE));
                    result = 1;
                    return result;
                }
                // The runtime is created on first use and the script loaded before the CPU and
                // memory checks run against it.
                if (devicePara != null)
                {
                    if (pythonRuntime == null)
                    {
                        pythonRuntime = new InitRuntime();
                    }
                    Lgr.Info(string.Format("开始加载脚本{0}", scriptPath));
                    // The same shared runtime is used by the precondition and analysis helpers,
                    // each loading its own script into it.
                    pythonRuntime.loadPythonFile(scriptPath);
                    var isCpuStateTemp = _iprPreContionService.ISCPURate(newDeviceCommunication, pythonRuntime);
                    var isMemoryStateTemp = _iprPreContionService.ISMemoryRate(newDeviceCommunication, pythonRuntime);

                    if (isCpuStateTemp && isMemoryStateTemp)
                    {
                        result = 2;
                        Lgr.Info(string.Format("设备状态检测结束：设备Cpu和内存适合，可执行脚本。"));
                    }
                }
            }
            catch (EvleliaDeviceConnException hce)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason)));
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }
            return result;
        }
        #endregion



        #region 设备管理中的资源及连接操作

        /// <summary>
        /// 释放设备的资源
        /// </summary>
        /// <param name="resId">资源对象</param>
        private void DeleteResouce(object resId)
        {
            // A null key is ignored; otherwise the registration made with TryAddRes under this key
            // is released.
            if (resId != null)
            {
                _resService.DeleteRes(resId);
            }
        }

        /// <summary>
        /// 释放连接
        /// </summary>
        /// <param name="deviceCommunication"></param>
        private void ReleaseDeviceCommnunication(DeviceCommuniaction deviceCommunication)
        {
            // Logs out and logs the release failure if logout throws a connection exception; any
            // other exception propagates.
            if (deviceCommunication != null)
            {
                try
                {
                    // Setting the parameter to null affects only this method's copy.
                    deviceCommunication.Logout();
                    deviceCommunication = null;
                }
                catch (EvleliaDeviceConnException hce)
                {
                    Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode), hce.Reason));
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.RELEASE_HAMMERCONN_FAILED));
                }
            }
        }

        private void LogoutQuietly(NewDeviceCommunication deviceCommunication)
        {
            // Used in the login catch blocks: any logout error is logged and swallowed, so the
            // failure handling can go on to set the link state.
            if (deviceCommunication == null) return;
            try
            {
                deviceCommunication.Logout();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }
        #endregion

        #region 控制按钮的状态

        /// <summary>
        /// 下一步操作完结步骤
        /// </summary>
        private void CompleteNextStepStatus()
        {
            // Runs on the step-two worker after the last device; it shows completion, enables next
            // and scan, and clears isNextStepExecuting last.
            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringPreComplteteTip");
            StepTwoResult = StepTwoResultEnum.Success;
            ModifyStateForCompleteNextStep();
            // Cleared after the buttons are set, so the guards keep blocking until the buttons are
            // ready.
            isNextStepExecuting = false;
        }
        /// <summary>
        /// 导出报告完结步骤
        /// </summary>
        private void CompleteExportReportStatus()
        {
            // Shared end of a normal export: buttons back on, flag off.
            ExportReportEnabled = true;
            ReviewResultEnabled = true;
            isExporting = false;
        }


        /// <summary>
        /// 设定第三步可执行操作
        /// </summary>
        private void SetStepThreeExpanderStatus()
        {
            // Shows only step three and enables export with its result reset.
            ShallExpandStepOne = false;
            ShallExpandStepTwo = false;
            ShallExpandStepThree = true;
            StepThreeExpandEnabled = true;
            ExportReportEnabled = true;
            StepThreeResult = StepThreeResultEnum.Default;
        }
        /// <summary>
        /// 修改按钮显示状态
        /// </summary>
        private void ModifyControlsStatus()
        {
            // Runs right after step two starts: step two opens, and scan, stop and review stay off
            // until the worker enables StartCheck.
            ShallExpandStepOne = false;
            ShallExpandStepTwo = true;
            StepTwoExpandEnabled = true;
            StartCheckEnabled = false;
            StopEnabled = false;
            ReviewResultEnabled = false;
        }
        /// <summary>
        /// 初始化数据进入扫描阶段
        /// </summary>
        private void InitDataForStartCheckCommand()
        {
            // Before a scan every row is reset to state 3 (not scanned) with empty content, so the
            // loop and a later review see only this run's results.
            foreach (var techAnno in TechAnnounceList)
            {
                // Check-state values used here: 0 running, 1 no issue, 2 failed, 3 not scanned, 4
                // issue found.
                techAnno.TechAnnoCheckState = 3;
                techAnno.TechAnnoContentList.Clear();
                techAnno.TechAnnoCheckResultDecription = "未扫描";
            }
            SetRepeaterStartCheckStatus();
            StepTwoOperateString = string.Empty;
            StepTwoResult = StepTwoResultEnum.Default;
            StepThreeOperateString = string.Empty;
            StepThreeResult = StepThreeResultEnum.Default;

            // If an earlier review left groups, the first one is selected.
            if (TechAnnoCheckedList.Count > 0)
            {
                SelectedTechAnnoItem = TechAnnoCheckedList[0];
            }
        }
        /// <summary>
        /// 设定重复扫描形成报告时步骤状态
        /// </summary>
        private void SetRepeaterStartCheckStatus()
        {
            // Only Stop is enabled and step three is closed while the scan runs.
            SetStopEnabled();
            ShallExpandStepThree = false;
            StepThreeExpandEnabled = false;
        }
        /// <summary>
        /// 停止按钮能否使用
        /// </summary>
        private void SetStopEnabled()
        {
            // Only the stop button is enabled during a scan.
            IsNextStepEnabled = false;
            StartCheckEnabled = false;
            StopEnabled = true;
            ReviewResultEnabled = false;
        }
        private void SetReviewResultEanbled()
        {
            // After a scan ends or stops, next, scan and review are enabled and stop is disabled.
            IsNextStepEnabled = true;
            StartCheckEnabled = true;
            ReviewResultEnabled = true;
            StopEnabled = false;
        }

        private void ModifyStateForCompleteNextStep()
        {
            // After step two, next and scan are enabled.
            IsNextStepEnabled = true;
            StartCheckEnabled = true;
        }


        /// <summary>
        /// 停止扫面终止操作步骤
        /// </summary>
        private void SetStatusAfterStopCommand(int stopFlag)
        {
            // stopFlag is the number of rows started. Example: rows A1, A2, B1, C1 with stopFlag 3
            // give the names A and B, so A and B count as reached and C as not reached.
            CheckedDevicesBeforeStop.Clear();
            CheckedDevicesAfterStop.Clear();
            // Groups from earlier reviews are removed on the UI thread.
            if (TechAnnoCheckedList.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TechAnnoCheckedList.Clear();
                    TechAnnoCheckedObserList.Clear();
                });
            }

            //扫描完成的设备=taken(0, i)
            var checkedTechAnnounces = TechAnnounceList.Take(stopFlag).ToList();
            //被扫描的设备名称
            var checkedDeviceNames =
                checkedTechAnnounces.Select(t => t.TechAnnoDeviceName).Distinct().ToList();
            //被扫描的设备对象
            Device checkedDevice = null;
            // Each reached device is marked IsTechAnnoCheck and added to the reached list. The
            // not-reached list then becomes every device still unmarked, as a new list.
            foreach (var name in checkedDeviceNames)
            {
                // Names that match no checked device are skipped.
                checkedDevice = checkedDevices.FirstOrDefault(d => d.CompositeName.Equals(name));
                if (checkedDevice != null)
                {
                    checkedDevice.IsTechAnnoCheck = true;
                    CheckedDevicesBeforeStop.Add(checkedDevice);
                }
            }
            //没有被扫描到设备
            checkedDevicesAfterStop = checkedDevices.Where(d => d.IsTechAnnoCheck == false).ToList();
        }

        /// <summary>
        /// 重复设定公告库中值作业
        /// </summary>
        private void SetRepeaterGotoNextStepStatus()
        {
            // Closes and locks steps two and three and disables next until step two finishes.
            ShallExpandStepTwo = false;
            StepTwoExpandEnabled = false;
            ShallExpandStepThree = false;
            StepThreeExpandEnabled = false;
            IsNextStepEnabled = false;
        }
        #endregion

        #region 公告扫描设备以及导出的相关业务

        private string HandlePreConditonPyFile(NewDeviceCommunication newDeviceCommunication, string preConditionPathPara)
        {
            Lgr.Info("开始处理处理preCondition.py文件");
            // Defaults to "false". The service turns the script's raw output into the string that
            // ExecuteStartCheck compares with "false".
            string resultTemp = "false";
            string[] preConditionResult = null;
            try
            {
                // The runtime is created on first use and shared with the other script helpers.
                if (pythonRuntime == null)
                {
                    pythonRuntime = new InitRuntime();
                }
                Lgr.Info(string.Format("开始加载{0}脚本文件", preConditionPathPara));
                pythonRuntime.loadPythonFile(preConditionPathPara);
                Lgr.Info(string.Format("成功加载{0}脚本文件", preConditionPathPara));
                // The temporary-device path uses the Cas variant of the precondition service.
                if (isTempVCFC)
                {
                    preConditionResult = _iprPreContionService.HandlePreConditionForCas(newDeviceCommunication, pythonRuntime);
                }
                else
                {
                    preConditionResult = _iprPreContionService.HandlePreCondition(newDeviceCommunication, pythonRuntime);
                }
                // Its result decides whether ExecuteStartCheck runs the analysis script.
                resultTemp = _iprPreContionService.GetPreConditionResult(pythonRuntime, preConditionResult);

                return resultTemp;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.HANDLE_PRECONDITIONSCRIPT_FAILED);
                return resultTemp;
            }
        }
        #endregion



        #region 初始化界面显示菜单栏





        private void InitExpanderStatus()
        {
            // Starting layout: step one open and enabled, steps two and three closed and disabled.
            ShallExpandStepOne = true;
            StepOneExpandEnabled = true;

            ShallExpandStepTwo = false;
            StepTwoExpandEnabled = false;

            ShallExpandStepThree = false;
            StepThreeExpandEnabled = false;
        }
        #endregion

        private string HandlePreConditonFileExt(NewDeviceCommunication newDeviceCommunication, string preConditionExtTXTPathPara, string preConditionExtPYPathPara)
        {
            // Loads the extended precondition script and passes the text file's resource name to
            // the service, which returns the string compared with "false".
            string flag = "false";
            try
            {
                if (pythonRuntime == null)
                {
                    pythonRuntime = new InitRuntime();
                }
                Lgr.Info(string.Format("开始加载{0}脚本文件", preConditionExtPYPathPara));
                pythonRuntime.loadPythonFile(preConditionExtPYPathPara);
                Lgr.Info(string.Format("成功加载{0}脚本文件", preConditionExtPYPathPara));



                // The temporary-device path again picks the Cas variant.
                if (isTempVCFC)
                {
                    flag = _iprPreContionService.HandlePreConditionForCasExt(newDeviceCommunication, pythonRuntime, preConditionExtTXTPathPara);
                }
                else
                {
                    flag = _iprPreContionService.HandlePreConditionExt(newDeviceCommunication, pythonRuntime, preConditionExtTXTPathPara);
                }

            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.HANDLE_PRECONDITIONSCRIPT_FAILED);
            }
            return flag;
        }

        /// <summary>
        /// 进行脚本执行得到TechAnnoContect对象
        /// </summary>
        /// <param name="analysisPyPathPara">analysiPy-path</param>
        /// <param name="preConditionStrPara">处理前提的脚本得到的字符串</param>
        /// <returns>扫描结果是异常的展示的Content对象</returns>
        private TechAnnoContent GetTechAnnoContent(string analysisPyPathPara, string preConditionStrPara)
        {
            // Loads the analysis script, feeds it the precondition output, and parses the echo
            // into the content shown for an issue.
            TechAnnoContent oTechAnnoContent = new TechAnnoContent();
            try
            {
                if (pythonRuntime == null)
                {
                    pythonRuntime = new InitRuntime();
                }
                Lgr.Info(string.Format("开始加载脚本{0}", analysisPyPathPara));
                pythonRuntime.loadPythonFile(analysisPyPathPara);
                // The precondition output is passed on unchanged as the script's input.
                string echoTemp = _analysisEcoService.GetTechAnnoContent(preConditionStrPara, pythonRuntime);
                Lgr.Info(string.Format("{0}的回显信息{1}", analysisPyPathPara, echoTemp));
                // The parsed object goes back to ExecuteStartCheck, which sets its header.
                oTechAnnoContent = OperateScriptHelper.GetTechAnnoContent(echoTemp);
                return oTechAnnoContent;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GEE_TECHANNOFROSCRIPT_FAILED);
            }
            return oTechAnnoContent;

        }

        /// <summary>
        /// 将通过技术公告扫描得到的信息通过导出Word，非同步操作
        /// </summary>
        /// <param name="techAnnoPara">扫描公告对象</param>
        /// <param name="fileExportPath">报告保存位置</param>
        /// <returns>是否导出成功</returns>
        public bool ExecuteExportReport(TechAnnounce techAnnoPara, string fileExportPath)
        {
            // Any exception is logged and turned into false, so the export loop counts a failure
            // instead of stopping.
            bool flag = false;
            try
            {
                // Writes one report for the group into the given folder.
                flag = WordHelper.CreateWordReportWithSync(techAnnoPara, fileExportPath);
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            return flag;
        }
        #region 导出操作相关

        /// <summary>
        /// 得到失败的公告
        /// </summary>
        /// <param name="techAnnounces">被导出的公告对象集合</param>
        /// <returns></returns>
        private string DisplayFailedExportName(List<TechAnnounce> techAnnounces)
        {
            // Device names of the failed groups joined by commas, for example "A,B"; null or empty
            // input gives an empty string.
            string failExportNameStr = String.Empty;
            List<string> failExportNameList = new List<string>();
            // Each failed group contributes its device name; duplicates stay.
            if (techAnnounces != null && techAnnounces.Count > 0)
            {
                failExportNameList = techAnnounces.Select(t => t.TechAnnoDeviceName).ToList();
                if (failExportNameList.Count > 0)
                {
                    // Join leaves no trailing comma.
                    failExportNameStr = string.Join(",", failExportNameList);
                }
            }
            return failExportNameStr;
        }
        #endregion



        #region 方法
        /// <summary>
        /// 判定命令查找是否正确
        /// </summary>
        /// <param name="returnContent">回显信息</param>
        /// <returns>回显正确为true，错误为false</returns>
        private static bool CmdRecongnized(string returnContent)
        {
            // The command was not recognised if any echo line, trimmed, is exactly "^".
            string[] outInfos = returnContent.Split(new char[] { '\n' });
            foreach (string outInfo in outInfos)
            {
                // A line such as "  ^" counts, while "a^" does not.
                if (outInfo.Trim() == "^")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 提取出VCFC技术公告扫描版本号
        /// </summary>
        /// <param name="strEcho">回显信息</param>
        /// <returns>VCFC设备技术公告例E0510P08</returns>
        private static string getVCFCVersionNumber(string strEcho)
        {
            // Returns the first trimmed line made only of digits, or an empty string when there is
            // none.
            string[] sArray = strEcho.Split(new char[] { '\n' });
            foreach (string s in sArray)
            {
                // Example: an echo of "x\n0510\n" gives "0510".
                if (Regex.IsMatch(s.Trim(), "^\\d+$"))
                {
                    return s.Trim();
                }
            }
            return "";
        }
        #endregion


        /// <summary>
        /// 得到VCFC技术声明视图界面是否可以操作
        /// </summary>
        /// <returns>true：扫描步骤正常进行可以进行操作;false：扫描步骤非正常执行状态，不能进行操作</returns>
        public bool GetVCFCTechAnnoStatus()
        {

            //设备检查--公告扫描--导出报告过程中不能进行其他业务操作
            if (isNextStepExecuting)
            {
                // Same guards as the step-one commands, in the same order; the first that matches
                // shows its message and returns false.
                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                return false;
            }
            if (isChecking)
            {
                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                return false;
            }
            if (isExporting)
            {
                string errorMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                _notifyService.ShowInfo(errorMsg.Substring((errorMsg.IndexOf(",") + 1)), "通知");
                return false;
            }
            // A device with a non-zero link state and a zero check state blocks, as in the
            // step-one commands.
            if (CheckedDevices != null && CheckedDevices.Count != 0)
            {
                foreach (var item in CheckedDevices)
                {
                    if (item.DeviceLinkState != ZERO && item.DeviceTechAnnoCheckState == ZERO)
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知");
                        return false;
                    }
                }
            }
            if (StepThreeResult == StepThreeResultEnum.Running)
            {
                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING), "通知");
                return false;
            }
            // True only when no step is busy.
            return true;
        }

        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(
            List<Device> checkedDevicesPara)
        {
            // Wraps devices for a selection tree: null gives an empty collection, and more than 10
            // devices are cut to the first 10.
            ObservableCollection<DevSelectTreeDev> oDevSelectTreeDevOC = new ObservableCollection<DevSelectTreeDev>();
            DevSelectTreeDev oDevSelectTreeDev = null;

            // A null list gives an empty collection rather than an exception.
            if (checkedDevicesPara == null)
            {
                return oDevSelectTreeDevOC;
            }
            // Example: 12 devices give 10 entries; the caller's list is left as it is.
            if (checkedDevicesPara.Count > TEN)
            {
                checkedDevicesPara = checkedDevicesPara.Take(TEN).ToList();
            }
            foreach (var device in checkedDevicesPara)
            {
                // Each entry is created with true, so every returned device appears ticked.
                oDevSelectTreeDev = new DevSelectTreeDev(device, true);
                oDevSelectTreeDevOC.Add(oDevSelectTreeDev);
            }
            return oDevSelectTreeDevOC;
        }
    }

}
