/*
 * Holds the state of a three-step technical-bulletin check: the injected services, the chosen or
 * temporary devices, busy flags shared with a worker thread, and bindable properties that raise
 * change notification through MVVM Light's Set. InitDataForNavigateFromDeviceManagement and
 * InitDirtyDataForRepeatStepOne both empty the device list and the device names, then call
 * InitDataForGotoNextStepCommand. That method clears the bulletin collections on the UI dispatcher
 * and resets the texts and results of steps two and three. HandleGotoNextStepCommand passes each
 * chosen device to ExecuteNextStep, then re-enables the buttons and clears isNextStep, one of the
 * three flags that GetCanCloseApplicationStatus reads. The composite-name helpers map display
 * names to Device objects and back, falling back to tempDevice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.View;
using log4net;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Technical-bulletin check: the view model's state (services, chosen and temporary devices, the
    /// three steps' flags and texts, the bulletin lists and the commands' fields) and the small
    /// helpers that set it. The steps themselves are in TechnologyAnnouncementViewModel.cs and .NextStepAndCheck.cs.
    /// </summary>
    public partial class TechnologyAnnouncementViewModel
    {
        /// <summary>
        /// A single static logger serves every instance of the view model.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TechnologyAnnouncementViewModel));

        /// <summary>
        /// The services are stored exactly as passed and the constructor checks none of them for
        /// null, so later calls such as DeleteResouce's use of _resService need a real instance.
        /// </summary>
        private readonly INotifyService _notifyService;
        private readonly IResService _resService;
        private readonly IUserRecordService _userRecordService;

        public TechnologyAnnouncementViewModel(INotifyService notifyService, IResService resService, IUserRecordService userRecordService)
        {
            _notifyService = notifyService;
            _resService = resService;
            _userRecordService = userRecordService;
        }

        #region 设备与作业状态
        /// <summary>Settings of the temporary device (NewTempDeviceView) and of the temporary CAS host (NewCasDeviceView).</summary>
        private NewTempDeviceViewModel tempDeviceVm = new NewTempDeviceViewModel(null, null, null);
        /// <summary>
        /// The dialog view model is created once, when the field is initialized, so settings
        /// entered in the CAS dialog stay in this instance between openings unless other code
        /// replaces it.
        /// </summary>
        private NewCasDeviceViewModel tempCasDeviceVm = new NewCasDeviceViewModel(null, null, null);
        private NewTempDeviceView tempDeviceWin;
        private NewCasDeviceView casDeviceWin;
        /// <summary>The temporary device built from the dialog (id -20, not stored).</summary>
        private Device tempDevice;
        /// <summary>Devices of step one: chosen with SelectDeviceListView, or the temporary device / CAS host.</summary>
        private List<Device> checkedDevices;
        /// <summary>
        /// Returns the same list object that the field holds, not a copy. It stays null until
        /// something assigns checkedDevices, for example SetCheckedDevChildrenCompositeNames.
        /// </summary>
        public List<Device> CheckedDevices { get { return checkedDevices; } }

        /// <summary>
        /// These two are public fields rather than properties, so changing them raises no binding
        /// notification.
        /// </summary>
        public bool isTempDevice;
        public bool isTempCas;
        /// <summary>
        /// isNextStep, isChecking and isExporting are the busy flags read by
        /// GetCanCloseApplicationStatus. HandleGotoNextStepCommand clears isNextStep as its last
        /// step.
        /// </summary>
        private bool isNextStep;
        private bool isChecking;
        private bool isExporting;
        /// <summary>
        /// Marked volatile so that a write made on one thread is seen by a loop on another thread
        /// instead of a cached stale value.
        /// </summary>
        private volatile bool isStop;
        private Thread thread;
        /// <summary>Number (from 1) of the device step two is working on.</summary>
        private int devNum;
        private TechnologyAnnouncementFullScreenDisplayViewModel davrfcdvm;
        #endregion

        #region 绑定属性
        private bool _isSelectAnnounceLibraryEabled = true;
        private bool _isQueryCollectEnabled = true;
        private string _selectedTechAnnoName = string.Empty;

        private string _checkedDevChildrenCompositeNames = string.Empty;
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            // MVVM Light's Set raises PropertyChanged only when the new value differs from the
            // stored one. Every bindable property below follows this same pattern.
            set { Set(() => CheckedDevChildrenCompositeNames, ref _checkedDevChildrenCompositeNames, value); }
        }

        private string _newTempDeviceCompositeName = string.Empty;
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            set { Set(() => NewTempDeviceCompositeName, ref _newTempDeviceCompositeName, value); }
        }

        private string _newCasDeviceCompositeName = string.Empty;
        public string NewCasDeviceCompositeName
        {
            get { return _newCasDeviceCompositeName; }
            set { Set(() => NewCasDeviceCompositeName, ref _newCasDeviceCompositeName, value); }
        }

        private bool _isSelectDeviceChecked = true;
        public bool IsSelectDeviceChecked
        {
            get { return _isSelectDeviceChecked; }
            set { Set(() => IsSelectDeviceChecked, ref _isSelectDeviceChecked, value); }
        }

        private bool _isNextStepEnabled;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }

        private bool _stepOneEnabled = true;
        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set { Set(() => StepOneEnabled, ref _stepOneEnabled, value); }
        }

        private bool _shallExpandStepOne = true;
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { Set(() => ShallExpandStepOne, ref _shallExpandStepOne, value); }
        }

        private StepResultEnum _stepOneResult = StepResultEnum.Default;
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            set { Set(() => StepOneResult, ref _stepOneResult, value); }
        }

        private string _stepOneSuccessString = string.Empty;
        public string StepOneSuccessString
        {
            get { return _stepOneSuccessString; }
            set { Set(() => StepOneSuccessString, ref _stepOneSuccessString, value); }
        }

        private string _stepOneFailString = string.Empty;
        public string StepOneFailString
        {
            get { return _stepOneFailString; }
            set { Set(() => StepOneFailString, ref _stepOneFailString, value); }
        }

        private bool _shallExpandStepTwo;
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { Set(() => ShallExpandStepTwo, ref _shallExpandStepTwo, value); }
        }

        private bool _stepTwoEnabled;
        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set { Set(() => StepTwoEnabled, ref _stepTwoEnabled, value); }
        }

        /// <summary>
        /// The offline variant of step two has its own expander and enabled flag, and it pairs with
        /// TechAnnoCheckedObserOffLineList.
        /// </summary>
        private bool _shallExpandOffLineStepTwo;
        public bool ShallExpandOffLineStepTwo
        {
            get { return _shallExpandOffLineStepTwo; }
            set { Set(() => ShallExpandOffLineStepTwo, ref _shallExpandOffLineStepTwo, value); }
        }

        private bool _stepOffLineTwoEnabled;
        public bool StepOffLineTwoEnabled
        {
            get { return _stepOffLineTwoEnabled; }
            set { Set(() => StepOffLineTwoEnabled, ref _stepOffLineTwoEnabled, value); }
        }

        private string _stepTwoOperateString = string.Empty;
        public string StepTwoOperateString
        {
            get { return _stepTwoOperateString; }
            set { Set(() => StepTwoOperateString, ref _stepTwoOperateString, value); }
        }

        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            set { Set(() => StepTwoResult, ref _stepTwoResult, value); }
        }

        private bool _startCheckEnabled;
        public bool StartCheckEnabled
        {
            get { return _startCheckEnabled; }
            set { Set(() => StartCheckEnabled, ref _startCheckEnabled, value); }
        }

        private bool _stopEnabled;
        public bool StopEnabled
        {
            get { return _stopEnabled; }
            set { Set(() => StopEnabled, ref _stopEnabled, value); }
        }

        private bool _shallExpandStepThree;
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { Set(() => ShallExpandStepThree, ref _shallExpandStepThree, value); }
        }

        private bool _stepThreeEnabled;
        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set { Set(() => StepThreeEnabled, ref _stepThreeEnabled, value); }
        }

        private string _stepThreeOperateString = string.Empty;
        public string StepThreeOperateString
        {
            get { return _stepThreeOperateString; }
            set { Set(() => StepThreeOperateString, ref _stepThreeOperateString, value); }
        }

        private StepThreeResultEnum _stepThreeResult = StepThreeResultEnum.Default;
        public StepThreeResultEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            set { Set(() => StepThreeResult, ref _stepThreeResult, value); }
        }

        private bool _reviewResultEnabled;
        public bool ReviewResultEnabled
        {
            get { return _reviewResultEnabled; }
            set { Set(() => ReviewResultEnabled, ref _reviewResultEnabled, value); }
        }

        private bool _exportReportEnabled;
        public bool ExportReportEnabled
        {
            get { return _exportReportEnabled; }
            set { Set(() => ExportReportEnabled, ref _exportReportEnabled, value); }
        }

        private TechAnnounce _selectedTechAnnoItem;
        public TechAnnounce SelectedTechAnnoItem
        {
            get { return _selectedTechAnnoItem; }
            set { Set(() => SelectedTechAnnoItem, ref _selectedTechAnnoItem, value); }
        }

        private TechAnnounce _checkedTechAnnounce;
        public TechAnnounce CheckedTechAnnounce
        {
            get { return _checkedTechAnnounce; }
            set { Set(() => CheckedTechAnnounce, ref _checkedTechAnnounce, value); }
        }

        /// <summary>
        /// The setters of the collection properties replace the whole instance and notify the view.
        /// Calling Clear on the existing instance instead raises CollectionChanged on the bound
        /// view, which is why the reset helpers clear these collections through the dispatcher.
        /// </summary>
        private ObservableCollection<TechAnnounce> _techAnnounceList = new ObservableCollection<TechAnnounce>();
        public ObservableCollection<TechAnnounce> TechAnnounceList
        {
            get { return _techAnnounceList; }
            set { Set(() => TechAnnounceList, ref _techAnnounceList, value); }
        }

        /// <summary>
        /// This is a plain List, so adding or removing items notifies no one; only assigning a new
        /// list through the setter does. TechAnnoCheckedObserList is the copy the view observes.
        /// </summary>
        private List<TechAnnounce> _techAnnoCheckedList = new List<TechAnnounce>();
        public List<TechAnnounce> TechAnnoCheckedList
        {
            get { return _techAnnoCheckedList; }
            set { Set(() => TechAnnoCheckedList, ref _techAnnoCheckedList, value); }
        }

        private ObservableCollection<TechAnnounce> _techAnnoCheckedObserList = new ObservableCollection<TechAnnounce>();
        public ObservableCollection<TechAnnounce> TechAnnoCheckedObserList
        {
            get { return _techAnnoCheckedObserList; }
            set { Set(() => TechAnnoCheckedObserList, ref _techAnnoCheckedObserList, value); }
        }

        private ObservableCollection<TechAnnounce> _techAnnoCheckedObserOffLineList = new ObservableCollection<TechAnnounce>();
        public ObservableCollection<TechAnnounce> TechAnnoCheckedObserOffLineList
        {
            get { return _techAnnoCheckedObserOffLineList; }
            set { Set(() => TechAnnoCheckedObserOffLineList, ref _techAnnoCheckedObserOffLineList, value); }
        }

        #endregion

        #region 命令
        private RelayCommand _stepOneSelectDeviceCommand;
        private RelayCommand _stepOneCreateTempDeviceCommand;
        private RelayCommand _stepOneCreateCasDeviceCommand;
        private RelayCommand _goToNextStepCommand;
        private RelayCommand _startCheckCommand;
        private RelayCommand _stopCommand;
        private RelayCommand _reviewResultCommand;
        private RelayCommand _fullScreenDisplay;
        private RelayCommand _fullScreenOffLineDisplay;
        #endregion

        #region 状态方法
        /// <summary>False while a step runs, so the shell does not close.</summary>
        public bool GetCanCloseApplicationStatus()
        {
            // Returns true only when none of the three flags is set. For example, a running check
            // (isChecking true) gives false.
            return !(isNextStep || isChecking || isExporting);
        }

        /// <summary>The devices chosen in the area tree (at most 10 are shown) as checked tree items.</summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            // A null input gives an empty collection rather than null, so the result can be bound
            // directly.
            ObservableCollection<DevSelectTreeDev> devs = new ObservableCollection<DevSelectTreeDev>();
            if (checkedDevicesPara == null)
            {
                return devs;
            }
            // Take(10) caps the items: with 15 devices the result holds the first 10, and the
            // input list still keeps all 15.
            foreach (Device device in checkedDevicesPara.Take(10))
            {
                devs.Add(new DevSelectTreeDev(device, true));
            }
            return devs;
        }

        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            // The names are joined with "  ||  ", so devices A and B give "A  ||  B". An empty
            // collection gives an empty string.
            CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName));
            // checkedDevices is replaced by a new list built from the tree items, so the earlier
            // list object, and anything it held, is dropped.
            checkedDevices = checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
        }

        /// <summary>Opened from the device tree's context menu: forget the earlier devices and results.</summary>
        public void InitDataForNavigateFromDeviceManagement()
        {
            // A null check is needed because the list is null until first assigned. Clear empties
            // it in place, so any other holder of this list object sees it empty as well.
            if (CheckedDevices != null)
            {
                CheckedDevices.Clear();
            }
            NewTempDeviceCompositeName = string.Empty;
            NewCasDeviceCompositeName = string.Empty;
            // Shares the bulletin and step reset with InitDirtyDataForRepeatStepOne.
            InitDataForGotoNextStepCommand();
        }

        /// <summary>Step one chosen again: clear what steps two and three showed.</summary>
        public void InitDirtyDataForRepeatStepOne()
        {
            CheckedDevChildrenCompositeNames = string.Empty;
            NewTempDeviceCompositeName = string.Empty;
            NewCasDeviceCompositeName = string.Empty;
            // Unlike the navigation reset, this path also blanks the chosen-device names and
            // disables the next-step button until devices are chosen again.
            IsNextStepEnabled = false;
            if (checkedDevices != null)
            {
                checkedDevices.Clear();
            }
            InitDataForGotoNextStepCommand();
        }

        private void InitDataForGotoNextStepCommand()
        {
            // Dispatcher.Invoke runs the clears synchronously on the UI thread, so the collections
            // are already empty when the step texts below are reset, even if the caller is a
            // worker thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                TechAnnounceList.Clear();
                TechAnnoCheckedList.Clear();
                TechAnnoCheckedObserList.Clear();
                TechAnnoCheckedObserOffLineList.Clear();
            }));
            StepTwoOperateString = string.Empty;
            StepTwoResult = StepTwoResultEnum.Default;
            StepThreeOperateString = string.Empty;
            StepThreeResult = StepThreeResultEnum.Default;
        }

        private void InitDataForStartCheckCommand()
        {
            // Each bulletin in the full list goes back to check state 3 with the fixed not-scanned
            // description, and its content list is emptied so a new run starts from nothing.
            foreach (TechAnnounce techAnnounce in TechAnnounceList)
            {
                techAnnounce.TechAnnoCheckState = 3;
                techAnnounce.TechAnnoContentList.Clear();
                techAnnounce.TechAnnoCheckResultDecription = "未扫描";
            }
            // While a check runs, only the stop button stays enabled; next step, start and review
            // are switched off.
            IsNextStepEnabled = false;
            StartCheckEnabled = false;
            StopEnabled = true;
            ReviewResultEnabled = false;
            // Only the content lists of the checked bulletins are cleared; TechAnnoCheckedList
            // keeps its items, while its observable display copy is emptied on the UI thread.
            ClearTechAnnoListContetn(TechAnnoCheckedList);
            Application.Current.Dispatcher.Invoke(new Action(() => TechAnnoCheckedObserList.Clear()));
            StepThreeOperateString = string.Empty;
            StepThreeResult = StepThreeResultEnum.Default;
            // When the checked list is empty, SelectedTechAnnoItem keeps whatever value it held
            // before.
            if (TechAnnoCheckedList.Count > 0)
            {
                SelectedTechAnnoItem = TechAnnoCheckedList[0];
            }
        }

        /// <summary>Runs step two on every chosen device (thread body of GoToNextStepCommand).</summary>
        private void HandleGotoNextStepCommand()
        {
            // devNum starts at 1 and is incremented after each device, so the first device is
            // worked on as number 1; after three devices the counter ends at 4.
            devNum = 1;
            // ToList takes a snapshot, so clearing or changing CheckedDevices while the loop runs
            // does not break the enumeration. CheckedDevices must be non-null here.
            foreach (Device device in CheckedDevices.ToList())
            {
                ExecuteNextStep(device);
                devNum++;
            }
            // The success text and result are set once every device has been passed to
            // ExecuteNextStep. isNextStep is cleared last, after the buttons are re-enabled.
            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringPreComplteteTip");
            StepTwoResult = StepTwoResultEnum.Success;
            IsNextStepEnabled = true;
            StartCheckEnabled = true;
            isNextStep = false;
        }

        private void ModifyControlsStatus()
        {
            // On entering step two, step one collapses and start, stop and review stay off until
            // HandleGotoNextStepCommand re-enables start at the end of its run.
            ShallExpandStepOne = false;
            ShallExpandStepTwo = true;
            StepTwoEnabled = true;
            StartCheckEnabled = false;
            StopEnabled = false;
            ReviewResultEnabled = false;
        }

        private void SetStartCheckEnabled()
        {
            StartCheckEnabled = true;
        }

        private void SetStartCheckDisabled()
        {
            StartCheckEnabled = false;
        }

        private void SetReviewResultEanbled()
        {
            // This is the state after a check ends: everything except stop is enabled, so the user
            // can review, run the check again or go back.
            IsNextStepEnabled = true;
            StartCheckEnabled = true;
            StopEnabled = false;
            ReviewResultEnabled = true;
        }

        private void SetStepThreeExpanderStatus()
        {
            // Opens step three alone and resets its result to Default, but keeps the earlier
            // StepThreeOperateString.
            ShallExpandStepOne = false;
            ShallExpandStepTwo = false;
            ShallExpandStepThree = true;
            StepThreeEnabled = true;
            ExportReportEnabled = true;
            StepThreeResult = StepThreeResultEnum.Default;
        }

        private void ResetCheckedDeviceCheckedStatus()
        {
            // Clears IsTechAnnoCheck on each chosen device; CheckedDevices must be non-null.
            foreach (Device checkedDevice in CheckedDevices)
            {
                checkedDevice.IsTechAnnoCheck = false;
            }
        }

        private void ClearTechAnnoListContetn(List<TechAnnounce> techAnnouncesPara)
        {
            foreach (TechAnnounce techAnnounce in techAnnouncesPara)
            {
                techAnnounce.TechAnnoContentList.Clear();
            }
        }

        private void DeleteResouce(object resId)
        {
            // A null id is skipped, so the resource service is never called with null.
            if (resId != null)
            {
                _resService.DeleteRes(resId);
            }
        }

        private Device GetDeviceByCompositeName(string compositeNamePara)
        {
            // Null, empty or whitespace-only names return null without looking at any device.
            if (string.IsNullOrWhiteSpace(compositeNamePara))
            {
                return null;
            }
            // The search name is trimmed but the device names are not, and string.Equals compares
            // ordinally and case-sensitively. For example, " A " matches "A" but not "a".
            Device targetDevice = CheckedDevices == null ? null : CheckedDevices.FirstOrDefault(d => d.CompositeName.Equals(compositeNamePara.Trim()));
            // When nothing matches, tempDevice is returned, which may itself be null. Any
            // non-blank name that is not found therefore maps to the temporary device.
            return targetDevice ?? tempDevice;
        }

        private string GetDeviceCompositeName(Device checkDevicePara)
        {
            if (checkDevicePara == null)
            {
                return string.Empty;
            }
            // A temporary COM device shows its trimmed name followed by the port chosen in the
            // dialog, so "Dev1 " on COM3 gives "Dev1(COM3)". The port is read from tempDeviceVm's
            // current selection, not from the device.
            if (checkDevicePara.IsTempDevice && checkDevicePara.ConnectionType == ConnectionType.Com)
            {
                return string.Format("{0}({1})", checkDevicePara.DeviceName.Trim(), tempDeviceVm.SelectedComPort);
            }
            // All other devices, including temporary ones on other connection types, use
            // CompositeName unchanged.
            return checkDevicePara.CompositeName;
        }
        #endregion
    }
}
