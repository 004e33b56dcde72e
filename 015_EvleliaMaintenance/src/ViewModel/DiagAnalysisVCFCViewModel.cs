/*
 * Drives a three-step VCFC diagnosis page. Step one creates controller entries through a popup.
 * Step two connects to each controller and collects a diagnostic file from it. Step three analyses
 * the collected files and exports reports. Each per-device or per-file unit of work is a
 * BackgroundWorker wrapped in a JobItem and handed to JobCenter: its DoWork handler calls
 * IVCFCAnalysisService, and its completion handler updates the bound grid rows through the UI
 * dispatcher. Static dictionaries and a list hold the work still in flight for each phase, and a
 * phase closes when that store becomes empty, while static flags record whether a job is running
 * and whether earlier analyses or exports succeeded.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Utils;
using System.IO;
using Evlelia.Common.Model.LocalResource;
using System.Collections.ObjectModel;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Modules.DeviceManage.View;
using GalaSoft.MvvmLight.Messaging;
using System;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.Job;
using System.Diagnostics;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Evlelia.Common.Model;
using Evlelia.Common.Services;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// </summary>
    public class DiagAnalysisVCFCViewModel : ViewModelBase
    {


        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DiagAnalysisVCFCViewModel));
        /// <summary>
        /// Connect rows still in progress, keyed by target device. A row is added before its job is
        /// queued and removed in JobBizVCFCConnectComplete, and the connect phase closes when the
        /// map is empty. Being static, it is shared by every instance of this view model.
        /// </summary>
        private static readonly Dictionary<VCFCDevice, DataGridItemVCFCDiagCollect> _dataGridConnectItems = new Dictionary<VCFCDevice, DataGridItemVCFCDiagCollect>();
        /// <summary>
        /// Plays the same role for collection jobs. Rows enter in DiagCollectForAllVCFCs and leave
        /// in JobBizVCFCCollectComplete on success, failure or cancellation. An empty map means no
        /// collection is running, which lets step two report completion.
        /// </summary>
        private static readonly Dictionary<VCFCDevice, DataGridItemVCFCDiagCollect> _dataGridCollectItems = new Dictionary<VCFCDevice, DataGridItemVCFCDiagCollect>();
        /// <summary>
        /// Analysis sessions waiting for their job's result, keyed by diagnostic file name, so a
        /// second file with the same name overwrites the earlier entry. JobBizVCFCAnalysisComplete
        /// removes each entry and closes step three when the map is empty.
        /// </summary>
        private static readonly Dictionary<string, DiagAnalysisSession> _sessionAnalysisItems = new Dictionary<string, DiagAnalysisSession>();
        private static bool isVCFCJobBusying = false;//VCFC分析工具正在启动诊断收集、导出过程中时，不可进行界面切换操作
        /// <summary>
        /// Reset to true at the start of each analysis run and cleared by any failed analysis job.
        /// It is read together with isAllAnalysisFail to pick the final step three summary.
        /// </summary>
        private static bool isAllAnalysisSuccess = true;
        /// <summary>
        /// Reset to true and cleared by the first successful analysis job. While it is false,
        /// earlier results exist, so the step commands ask for confirmation before wiping them.
        /// </summary>
        private static bool isAllAnalysisFail = true;
        /// <summary>
        /// Cleared by the first successful export job of a round; decides whether the round ends as
        /// Fail or Success.
        /// </summary>
        private static bool isAllExportFail = true;
        /// <summary>
        /// These service references are static but assigned by the constructor, so each new
        /// instance replaces the services used by all instances and by the background completion
        /// handlers.
        /// </summary>
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IShareDataService _shareDataService;
        private IVCFCAnalysisService _vCFCAnalysisService;
        /// <summary>
        /// Source file names of export jobs that have not finished yet. The export round closes
        /// once every queued name has been removed.
        /// </summary>
        private List<string> diagFileExportRecoder;
        /// <summary>
        /// Rows handed to the last analysis run: those whose collection ended as Completed or
        /// Trouble.
        /// </summary>
        private List<DataGridItemVCFCDiagCollect> diagCollectList;
        /// <summary>
        /// Collects one error description line per failed export job; shown in a single error box
        /// when the export round ends.
        /// </summary>
        private static string exportErrorInfo;
        private bool isTempDevice;//当新增临时设备时，该值为true
        private bool isVCFCDevice;//当新增VCFC设备时，该值为true
        /// <summary>
        /// Sessions created by the current analysis run, in row order. They are copied into
        /// DiagAnalysisSessionList when the run ends, and cleared whenever earlier results are
        /// discarded.
        /// </summary>
        private List<DiagAnalysisSession> diagAnalysisSessions = new List<DiagAnalysisSession>();
        private List<string> selectedFiles = new List<string>();
        private NewTempDeviceViewModel tempDeviceVm = new NewTempDeviceViewModel(null, null, null);
        private NewTempDeviceView tempDeviceWin;
        /// <summary>
        /// Controllers created in step one. CleanEarlierResults clears them, and StepOneNextCommand
        /// turns them into grid rows.
        /// </summary>
        private List<VCFCDevice> vcfcDevList = new List<VCFCDevice>();
        /// <summary>
        /// The tips window this instance opened, or null. The Messenger handler registered in the
        /// constructor resets it to null.
        /// </summary>
        private TipsView tipsV;

        /// <summary>
        /// Initializes a new instance of the DiagAnalysisVCFCViewModel class.
        /// </summary>
        public DiagAnalysisVCFCViewModel(INotifyService notifyService, IShareDataService shareDataService, IUserRecordService userRecordService, IVCFCAnalysisService iVCFCAnalysisService)
        {
            _userRecordService = userRecordService;
            _shareDataService = shareDataService;
            _notifyService = notifyService;
            this._vCFCAnalysisService = iVCFCAnalysisService;
            ShallExpandStepOne = true;//设为True，否则一开始不会自动展开步骤一
            // When a TipsView message arrives for the window this instance opened, the reference
            // is dropped, so TipsCommand creates a new window next time instead of activating the
            // old one.
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (m == tipsV) tipsV = null;
            });

        }

        private List<DiagAnalysisSession> _diagAnalysisSessionList = new List<DiagAnalysisSession>();
        public List<DiagAnalysisSession> DiagAnalysisSessionList
        {
            get { return _diagAnalysisSessionList; }
            // The change is raised only when a different list object is assigned. Results are
            // therefore published by assigning a fresh list, as the analysis code does with new
            // List<DiagAnalysisSession>(...).
            set
            {
                if (_diagAnalysisSessionList != value)
                {
                    _diagAnalysisSessionList = value;
                    RaisePropertyChanged("DiagAnalysisSessionList");
                }
            }
        }


        #region Fields
        private DiagAnalysisSession _selectedAnalySession;
        /// <summary>
        /// Set to the first session whenever an analysis run publishes its results.
        /// </summary>
        public DiagAnalysisSession SelectedAnalySession
        {
            get
            {
                return _selectedAnalySession;
            }
            set
            {
                Set(() => this.SelectedAnalySession, ref _selectedAnalySession, value);
            }
        }
        private string _newTempDeviceCompositeName = string.Empty;
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                if (value == _newTempDeviceCompositeName) return;
                _newTempDeviceCompositeName = value;
                RaisePropertyChanged(() => this.NewTempDeviceCompositeName);
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => this.IsSelected, ref _isSelected, value); }
        }
        /// <summary>
        /// ExpandCommand and NewNetExpandCommand set this to 1 and SolExpandCommand sets it to 2;
        /// LineLocation takes the other value of the pair in each of those commands.
        /// </summary>
        private int _cornerLocation = 1;
        public int CornerLocation
        {
            get { return _cornerLocation; }
            set { Set(() => this.CornerLocation, ref _cornerLocation, value); }
        }
        private int _lineLocation = 2;
        public int LineLocation
        {
            get { return _lineLocation; }
            set { Set(() => this.LineLocation, ref _lineLocation, value); }
        }
        private string _detailText;
        public string DetailText
        {
            get { return _detailText; }
            set { Set(() => this.DetailText, ref _detailText, value); }
        }
        private Visibility _detailLine;
        public Visibility DetailLine
        {
            get { return _detailLine; }
            set { Set(() => this.DetailLine, ref _detailLine, value); }
        }

        /// <summary>
        /// Bound grid rows, one per controller. The background completion handlers change them only
        /// through Application.Current.Dispatcher.Invoke.
        /// </summary>
        private ObservableCollection<DataGridItemVCFCDiagCollect> _diagCollectionList = new ObservableCollection<DataGridItemVCFCDiagCollect>();
        public ObservableCollection<DataGridItemVCFCDiagCollect> DiagCollectionList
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

        private bool _collectAllEnabled;
        public bool CollectAllEnabled
        {
            get { return _collectAllEnabled; }
            set { Set(() => this.CollectAllEnabled, ref _collectAllEnabled, value); }
        }
        private bool _stopAllEnabled;
        public bool StopAllEnabled
        {
            get { return _stopAllEnabled; }
            set { Set(() => this.StopAllEnabled, ref _stopAllEnabled, value); }
        }
        /// <summary>
        /// Turned on when a collection round ends with at least one row Completed or Trouble.
        /// Turned off when connect, collect, analysis or export work starts.
        /// </summary>
        private bool _startAnalysisEnabled;
        public bool StartAnalysisEnabled
        {
            get { return _startAnalysisEnabled; }
            set { Set(() => this.StartAnalysisEnabled, ref _startAnalysisEnabled, value); }
        }
        private bool _fileAnalysisEnabled;
        public bool FileAnalysisEnabled
        {
            get { return _fileAnalysisEnabled; }
            set { Set(() => this.FileAnalysisEnabled, ref _fileAnalysisEnabled, value); }
        }
        /// <summary>
        /// Commands clear this when they start work, and it is turned back on when that phase
        /// finishes.
        /// </summary>
        private bool _isNextStepEnabled;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => this.IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }
        private string _diagInfoPath = string.Empty;
        public string DiagInfoPath
        {
            get
            {
                return _diagInfoPath;
            }
            set
            {
                if (value == _diagInfoPath)
                    return;
                _diagInfoPath = value;
                RaisePropertyChanged(() => this.DiagInfoPath);
            }
        }
        /// <summary>
        /// Starts true; CheckedRadioButtonCommand keeps IsSelectedExistedDiagInfoV set to its
        /// opposite.
        /// </summary>
        private bool _isRealTimeDiagInfoV = true;
        public bool IsRealTimeDiagInfoV
        {
            get
            {
                return _isRealTimeDiagInfoV;
            }
            set
            {
                Set(() => this.IsRealTimeDiagInfoV, ref _isRealTimeDiagInfoV, value);
            }
        }
        private bool _isSelectedExistedDiagInfoV;
        public bool IsSelectedExistedDiagInfoV
        {
            get
            {
                return _isSelectedExistedDiagInfoV;
            }
            set
            {
                Set(() => this.IsSelectedExistedDiagInfoV, ref _isSelectedExistedDiagInfoV, value);
            }
        }
        private bool _stepOneEnabled = true;
        public bool StepOneEnabled
        {
            get
            {
                return _stepOneEnabled;
            }
            set
            {
                Set("StepOneEnabled", ref _stepOneEnabled, value);
            }
        }
        private bool _shallExpandStepOne = false;
        public bool ShallExpandStepOne
        {
            get
            {
                return _shallExpandStepOne;
            }
            set
            {
                Set("ShallExpandStepOne", ref _shallExpandStepOne, value);
            }
        }
        /// <summary>
        /// Becomes Success once step one has created controllers, and CleanEarlierResults resets it
        /// to Default.
        /// </summary>
        private StepResultEnum _stepOneResult = StepResultEnum.Default;
        public StepResultEnum StepOneResult
        {
            get
            {
                return _stepOneResult;
            }
            internal set
            {
                Set(() => this.StepOneResult, ref _stepOneResult, value);
            }
        }
        private string _stepOneSummary = string.Empty;
        public string StepOneSummary
        {
            get { return _stepOneSummary; }
            set
            {
                if (value == _stepOneSummary)
                    return;
                _stepOneSummary = value;
                RaisePropertyChanged(() => this.StepOneSummary);
            }
        }
        private string _stepOneSummaryToolTip = string.Empty;
        public string StepOneSummaryToolTip
        {
            get { return _stepOneSummaryToolTip; }
            internal set { Set(() => this.StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value); }
        }
        private bool _stepTwoEnabled = false;
        public bool StepTwoEnabled
        {
            get
            {
                return _stepTwoEnabled;
            }
            set
            {
                Set("StepTwoEnabled", ref _stepTwoEnabled, value);
            }
        }
        private bool _shallExpandStepTwo = false;
        public bool ShallExpandStepTwo
        {
            get
            {
                return _shallExpandStepTwo;
            }
            set
            {
                Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value);
            }
        }
        /// <summary>
        /// Running while connecting or collecting. It becomes Success when the connect or collect
        /// map empties, whatever the per-row outcomes were.
        /// </summary>
        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepTwoResult
        {
            get
            {
                return _stepTwoResult;
            }
            internal set
            {
                Set(() => this.StepTwoResult, ref _stepTwoResult, value);
            }
        }
        private string _stepTwoSummary = string.Empty;
        public string StepTwoSummary
        {
            get { return _stepTwoSummary; }
            set
            {
                if (value == _stepTwoSummary)
                    return;
                _stepTwoSummary = value;
                RaisePropertyChanged(() => this.StepTwoSummary);
            }
        }
        private bool _stepThreeEnabled = false;
        public bool StepThreeEnabled
        {
            get
            {
                return _stepThreeEnabled;
            }
            set
            {
                Set("StepThreeEnabled", ref _stepThreeEnabled, value);
            }
        }
        private bool _shallExpandStepThree = false;
        public bool ShallExpandStepThree
        {
            get
            {
                return _shallExpandStepThree;
            }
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
                    return;
                _stepThreeSummary = value;
                RaisePropertyChanged(() => this.StepThreeSummary);
            }
        }
        private string _stepThreeSummaryToolTip = string.Empty;
        public string StepThreeSummaryToolTip
        {
            get { return _stepThreeSummaryToolTip; }
            set
            {
                if (value == _stepThreeSummaryToolTip)
                    return;
                _stepThreeSummaryToolTip = value;
                RaisePropertyChanged(() => this.StepThreeSummaryToolTip);
            }    
        }
        /// <summary>
        /// Step three reuses StepTwoResultEnum: Running while analysing or exporting, then Success
        /// or Fail depending on the outcome flags.
        /// </summary>
        private StepTwoResultEnum _stepThreeResult = StepTwoResultEnum.Default;
        public StepTwoResultEnum StepThreeResult
        {
            get
            {
                return _stepThreeResult;
            }
            internal set
            {
                Set(() => this.StepThreeResult, ref _stepThreeResult, value);
            }
        }
        private bool _exportAllReportEnabled = false;
        /// <summary>
        /// Turned on at the end of an analysis run with at least one successful file, or at the end
        /// of an export round. It is turned off while an export round runs.
        /// </summary>
        public bool ExportAllReportEnabled
        {
            get
            {
                return _exportAllReportEnabled;
            }
            set
            {
                Set("ExportAllReportEnabled", ref _exportAllReportEnabled, value);
            }
        }


        private RelayCommand<bool> _checkedRadioButtonCommand;

        /// <summary>
        /// Gets the CheckedRadioButtonCommand.
        /// </summary>
        public RelayCommand<bool> CheckedRadioButtonCommand
        {
            get
            {
                // The command parameter is ignored. The existing-info option is just set to the
                // opposite of the current real-time option.
                return _checkedRadioButtonCommand
                    ?? (_checkedRadioButtonCommand = new RelayCommand<bool>(
                    p =>
                    {
                        if (IsRealTimeDiagInfoV == true)
                        {
                            IsSelectedExistedDiagInfoV = false;
                        }
                        else
                        {
                            IsSelectedExistedDiagInfoV = true;
                        }
                    }));
            }
        }
        #endregion

        #region Collapse & Expand
        private bool _isExpanded = false;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }

            set
            {
                Set(() => this.IsExpanded, ref _isExpanded, value);
            }
        }
        private RelayCommand<Object> _expandCommand;

        /// <summary>
        /// Gets the ExpandCommand.
        /// </summary>
        public RelayCommand<Object> ExpandCommand
        {
            get
            {
                // Handles a click on a result row's description area. It sets the pair 1/2 for
                // CornerLocation/LineLocation, closes the solution panel and toggles the
                // description tree.
                return _expandCommand
                    ?? (_expandCommand = new RelayCommand<Object>(
                    o =>
                    {
                        CornerLocation = 1;
                        LineLocation = 2;
                        DiagAnalysisResultItem result = o as DiagAnalysisResultItem;
                        result.IsSolExpanded = false;
                        // A description with no child nodes never opens, although the line above
                        // still closes the solution panel. IsAnyExpanded is then recomputed from
                        // both panels.
                        if (result.DescriptionTree.Children.Count > 0)
                        {
                            result.IsExpanded = !result.IsExpanded;
                        }
                        result.IsAnyExpanded = result.IsExpanded || result.IsSolExpanded;
                    }));
            }
        }
        private RelayCommand<Object> _newNetExpandCommand;

        /// <summary>
        /// Gets the NewNetExpandCommand.
        /// </summary>
        public RelayCommand<Object> NewNetExpandCommand
        {
            get
            {
                return _newNetExpandCommand
                    ?? (_newNetExpandCommand = new RelayCommand<Object>(
                    o =>
                    {
                        CornerLocation = 1;
                        LineLocation = 2;
                        // Toggles an item of the new-net list without checking for children,
                        // unlike ExpandCommand.
                        DiagAnalysisNewNetItem result = o as DiagAnalysisNewNetItem;
                        result.IsExpanded = !result.IsExpanded;
                    }));
            }
        }

        private RelayCommand<Object> _solExpandCommand;

        /// <summary>
        /// Gets the SolExpandCommand.
        /// </summary>
        public RelayCommand<Object> SolExpandCommand
        {
            get
            {
                return _solExpandCommand
                    ?? (_solExpandCommand = new RelayCommand<Object>(
                    o =>
                    {
                        // Mirrors ExpandCommand for the solution text: the pair becomes 2/1 and
                        // the description tree is closed first.
                        CornerLocation = 2;
                        LineLocation = 1;
                        DiagAnalysisResultItem result = o as DiagAnalysisResultItem;
                        result.IsExpanded = false;
                        // Solution text that is empty or only whitespace keeps the panel from
                        // opening.
                        if (result.DescriptionTree.SolutionContent.Trim() != "")
                        {
                            result.IsSolExpanded = !result.IsSolExpanded;
                            result.IsAnyExpanded = result.IsExpanded || result.IsSolExpanded;
                        }

                    }));
            }
        }
        private RelayCommand<Object> _expandChildCommand;

        /// <summary>
        /// Gets the ExpandChildCommand.
        /// </summary>
        public RelayCommand<Object> ExpandChildCommand
        {
            get
            {
                return _expandChildCommand
                    ?? (_expandChildCommand = new RelayCommand<Object>(
                    o =>
                    {
                        // Toggles one node of a description tree; leaf nodes stay as they are.
                        DiagDescripNodeItem item = o as DiagDescripNodeItem;
                        if (item.Children.Count > 0)
                        {
                            item.IsExpanded = !item.IsExpanded;
                        }
                    }));
            }
        }
        #endregion

        #region Step 1
        /// <summary>
        /// Exposes the shared busy flag. It is raised when a connect, collect, analysis or export
        /// phase starts and cleared when that phase closes or its queueing fails.
        /// </summary>
        public bool GetVCFCDiagStatus()
        {
            return isVCFCJobBusying;
        }
        private RelayCommand _stepOneCreateVCFCCommand;

        /// <summary>
        /// Gets the StepOneCreateVCFCCommand.
        /// </summary>
        public RelayCommand StepOneCreateVCFCCommand
        {
            get
            {
                return _stepOneCreateVCFCCommand
                    ?? (_stepOneCreateVCFCCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Creating controllers is refused while any job is busy; the user gets
                            // a notice and nothing changes.
                            if (isVCFCJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_create_device_later"), "通知");
                                return;
                            }
                            bool shallCancel;
                            // Earlier successful analysis results exist here, so the user is asked
                            // first; a false answer leaves everything as it was.
                            if (!isAllAnalysisFail)
                            {
                                shallCancel = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!shallCancel)
                                {
                                    return;
                                }
                            }
                            NewVCFCView vcfcView = new NewVCFCView();
                            NewVCFCViewModel vcfcViewModel = vcfcView.DataContext as NewVCFCViewModel;
                            vcfcViewModel.InitParam(vcfcView, LocalMessageManager.Instance.GetMessage("maintenance_create_vcfc_device"));
                            // State changes only after the popup is confirmed. Earlier results are
                            // wiped first, so vcfcDevList holds only the newly created
                            // controllers.
                            if (_notifyService.ShowPopupEx(vcfcView))
                            {
                                CleanEarlierResults();
                                string devCombineName = string.Empty;
                                int devCount = 0;
                                foreach (var vcf in vcfcViewModel.VCFCDevices)
                                {
                                    this.vcfcDevList.Add(vcf);
                                    // Builds the tooltip text as Name(Ip) entries joined by "||".
                                    // For devices dev1 and dev2 the loop gives
                                    // "dev1(ip1)||dev2(ip2)||", and the Remove below drops the
                                    // trailing two-character separator.
                                    devCombineName += vcf.DeviceName + "(" + vcf.IpAddress + ")" +"||";
                                    devCount += 1;
                                }
                                devCombineName = devCombineName.Remove((devCombineName.Length-2));
                                IsNextStepEnabled = true;
                                isVCFCDevice = true;
                                StepOneResult = StepResultEnum.Success;//步骤一执行完成
                                // The count comes from vcfcDevList, which equals the number of
                                // controllers the popup returned because the list was cleared just
                                // before.
                                StepOneSummary = string.Format("已创建{0}台VCF控制器！", vcfcDevList.Count);
                                StepOneSummaryToolTip = devCombineName;
                            }
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            // A known error is shown as the localized message for its error code,
                            // and any other exception is shown with its raw message; both are
                            // logged first.
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }

                    }));
            }
        }

        private void UserDataRecordThread()
        {
            // Records one usage entry for the VCFC diagnosis module. DiagCollectForAllVCFCs runs
            // it on its own thread, so a collection round does not wait for it.
            _userRecordService.RecordUserData("module_data",
                   Constants.BiaoGanAccountName,
                   Constants.BiaoGanAccountType,
                   _userRecordService.GetModuleID("VCFC诊断"),
                   "null",
                   Constants.CURR_VERSION);

        }

        private RelayCommand _stepOneNextCommand;

        /// <summary>
        /// Gets the StepOneNextCommand.
        /// </summary>
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand
                    ?? (_stepOneNextCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The busy flag is raised before the confirmation prompt, so a
                            // declined prompt has to restore both the flag and the next-step
                            // button, as the branch below does.
                            IsNextStepEnabled = false;
                            isVCFCJobBusying = true;

                            bool shallCancel=false;
                            if (!isAllAnalysisFail)
                            {
                                shallCancel = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!shallCancel)
                                {
                                    IsNextStepEnabled = true;
                                    isVCFCJobBusying = false;
                                    return;
                                }
                                else
                                {
                                    // Accepting means the earlier analysis results count as gone,
                                    // so later commands stop asking.
                                    isAllAnalysisFail = true;
                                }
                            }

                            // Rebuilds step two from scratch. Rows and sessions are cleared, and
                            // step three is reset and collapsed, before new rows are made from
                            // vcfcDevList.
                            DiagCollectionList.Clear();
                            diagAnalysisSessions.Clear();
                            StartAnalysisEnabled = false;
                            CollectAllEnabled = false;
                            StepThreeSummary = "";
                            StepThreeSummaryToolTip = "";
                            StepThreeResult = StepTwoResultEnum.Default;
                            ShallExpandStepThree = false;
                            StepThreeEnabled = false;
                            // One grid row per created controller, in creation order.
                            foreach (VCFCDevice device in this.vcfcDevList)
                            {
                                DataGridItemVCFCDiagCollect item = new DataGridItemVCFCDiagCollect(device);
                                DiagCollectionList.Add(item);
                            }
                            ShallExpandStepOne = false;//创建一个VCFC设备后，执行步骤二时，自动折叠步骤1操作区
                            StepTwoEnabled = true;
                            ShallExpandStepTwo = true;//进入第二步时，自动展开步骤2
                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_processing_tittle");

                            // The connect loop gets a copy of the rows, so it iterates a plain
                            // list and not the bound collection.
                            List<DataGridItemVCFCDiagCollect> vCFCList = new List<DataGridItemVCFCDiagCollect>();
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                vCFCList.Add(item);
                            }
                            DiagGetModelForAllDevices(vCFCList);
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }

                    }));
            }
        }

        #endregion

        #region Step 2
        private RelayCommand<DataGridItemVCFCDiagCollect> _startOneCollectCommand;

        /// <summary>
        /// Gets the StartOneCollectCommand.
        /// </summary>
        public RelayCommand<DataGridItemVCFCDiagCollect> StartOneCollectCommand
        {
            get
            {
                return _startOneCollectCommand
                    ?? (_startOneCollectCommand = new RelayCommand<DataGridItemVCFCDiagCollect>(
                    p =>
                    {
                        try
                        {
                            bool shallCancel;
                            // Collects from the single row passed as parameter. Confirming
                            // discards earlier analysis results and resets step three, just as
                            // collect-all does.
                            if (!isAllAnalysisFail)
                            {
                                shallCancel = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!shallCancel)
                                {
                                    return;
                                }
                                else
                                {
                                    isAllAnalysisFail = true;
                                    StepThreeSummary = string.Empty;
                                    StepThreeSummaryToolTip = "";
                                    StepThreeResult = StepTwoResultEnum.Default;
                                    ShallExpandStepThree = false;
                                    StepThreeEnabled = false;
                                    diagAnalysisSessions.Clear();
                                }
                            }
                            IsNextStepEnabled = false;
                            StartAnalysisEnabled = false;
                            // The clicked row's button is turned off before the scan below, so the
                            // scan only finds other rows.
                            p.OneCollectEnabled = false;
                            isVCFCJobBusying = true;

                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing_tittle");
                            int count = 0;
                            // Collect-all stays enabled only while some other connected row (state
                            // 1) can still start. With two connected idle rows, starting one
                            // leaves the other enabled, so count becomes 1 and the button stays
                            // on.
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                if (item.DeviceLinkState == 1 && item.OneCollectEnabled)
                                {
                                    count = 1;
                                    break;
                                }
                            }
                            if (count == 0)
                            {
                                CollectAllEnabled = false;
                            }
                            List<DataGridItemVCFCDiagCollect> vCFCList = new List<DataGridItemVCFCDiagCollect>();
                            // A one-element list lets a single start reuse the same queueing path
                            // as collect-all.
                            vCFCList.Add(p);
                            DiagCollectForAllVCFCs(vCFCList);//对单个vcfc进行诊断收集
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand<DataGridItemVCFCDiagCollect> _stopOneCollectCommand;

        /// <summary>
        /// Gets the StopOneCollectCommand.
        /// </summary>
        public RelayCommand<DataGridItemVCFCDiagCollect> StopOneCollectCommand
        {
            get
            {
                return _stopOneCollectCommand
                    ?? (_stopOneCollectCommand = new RelayCommand<DataGridItemVCFCDiagCollect>(
                    p =>
                    {
                        try
                        {
                            // The row's stop button is disabled first, then stop-all is turned off
                            // when no connected row still offers a stop.
                            p.OneStopEnabled = false;
                            int stopStatus = 0;
                            int count = 0;
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                if (item.DeviceLinkState == 1 && item.OneStopEnabled)
                                {
                                    count = 1;
                                    break;
                                }
                            }
                            if (count == 0)
                            {
                                StopAllEnabled = false;
                            }
                            // The row shows Stopping at once. Its final state is set by
                            // JobBizVCFCCollectComplete when the worker ends.
                            p.CollectState = ProcessState.Stopping;
                            p.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_stopping");
                            p.CollectInfo = p.CollectInfo + "\r\n" + p.CollectStateDes;

                            // A fresh JobBizVCFCCollect carrying the row's device is passed to
                            // JobCenter.StopJob to identify the job to stop.
                            JobBizVCFCCollect jobBizVCFCCollect = new JobBizVCFCCollect();
                            jobBizVCFCCollect.vDevice = p.TargetVCFCDevice;

                            stopStatus = JobCenter.Instance.StopJob(jobBizVCFCCollect);
                            // A return of 2 is logged as the collection having already completed;
                            // any other value is logged as stopped.
                            if (stopStatus == 2)
                            {
                                Lgr.Info(p.TargetVCFCDevice.DeviceName + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                            }
                            else
                            {
                                Lgr.Info(p.TargetVCFCDevice.DeviceName + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped"));
                            }
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }
                    }));
            }
        }

        private RelayCommand _startCollectCommand;

        /// <summary>
        /// Gets the StartCollectCommand.
        /// </summary>
        public RelayCommand StartCollectCommand
        {
            get
            {
                return _startCollectCommand
                    ?? (_startCollectCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            bool shallCancel;
                            // Collect-all goes through the same confirm-and-reset as a single
                            // start, then queues every connected row whose collect button is still
                            // on.
                            if (!isAllAnalysisFail)
                            {
                                shallCancel = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!shallCancel)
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
                                    diagAnalysisSessions.Clear();
                                }
                            }
                            IsNextStepEnabled = false;
                            StartAnalysisEnabled = false;
                            CollectAllEnabled = false;
                            isVCFCJobBusying = true;

                            StepTwoResult = StepTwoResultEnum.Running;
                            StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing_tittle");

                            List<DataGridItemVCFCDiagCollect> vCFCList = new List<DataGridItemVCFCDiagCollect>();
                            if (DiagCollectionList.Count != 0)
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    // Only rows with DeviceLinkState 1 (connected) and an enabled
                                    // collect button are queued, and each button is turned off as
                                    // the row is taken.
                                    if (item.DeviceLinkState == 1 && item.OneCollectEnabled)
                                    {
                                        item.OneCollectEnabled = false;
                                        vCFCList.Add(item);
                                    }
                                }
                                DiagCollectForAllVCFCs(vCFCList);
                            }


                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }
                    }));
            }
        }
        private RelayCommand _stopCollectCommand;

        /// <summary>
        /// Gets the StopCollectCommand.
        /// </summary>
        public RelayCommand StopCollectCommand
        {
            get
            {
                return _stopCollectCommand
                    ?? (_stopCollectCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Stops every connected row that still offers a stop, with one StopJob
                            // call per row. Each row gets the same Stopping display and result
                            // logging as in StopOneCollectCommand.
                            StopAllEnabled = false;
                            if (DiagCollectionList.Count != 0)
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.DeviceLinkState == 1 && item.OneStopEnabled)
                                    {
                                        item.OneStopEnabled = false;

                                        item.CollectState = ProcessState.Stopping;
                                        item.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_stopping");
                                        item.CollectInfo = item.CollectInfo + "\r\n" + item.CollectStateDes;


                                        JobBizVCFCCollect jobBizVCFCCollect = new JobBizVCFCCollect();
                                        jobBizVCFCCollect.vDevice = item.TargetVCFCDevice;

                                        int stopStatus = JobCenter.Instance.StopJob(jobBizVCFCCollect);
                                        if (stopStatus == 2)
                                        {
                                            Lgr.Info(item.TargetVCFCDevice.DeviceName + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                                        }
                                        else
                                        {
                                            Lgr.Info(item.TargetVCFCDevice.DeviceName + LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped"));
                                        }
                                    }
                                }
                            }
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }
                    }));
            }
        }
        private RelayCommand _startAnalysisCommand;

        /// <summary>
        /// Gets the StartAnalysisCommand.
        /// </summary>
        public RelayCommand StartAnalysisCommand
        {
            get
            {
                return _startAnalysisCommand
                    ?? (_startAnalysisCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Unlike collection, analysis cannot start while any job is busy; the
                            // user gets a notice and nothing changes.
                            if (isVCFCJobBusying)
                            {
                                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_warn"), "通知");
                                return;
                            }

                            bool shallCancel;
                            if (!isAllAnalysisFail)
                            {
                                shallCancel = _notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_diag_operation_clean_earlier_result"), "\r\n"), "请确认");
                                if (!shallCancel)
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
                                    diagAnalysisSessions.Clear();
                                }
                            }

                            // Both outcome flags are set to true for the new run, and each
                            // analysis completion clears one of them. After the run,
                            // isAllAnalysisFail false means at least one success and
                            // isAllAnalysisSuccess false means at least one failure.
                            isVCFCJobBusying = true;
                            StepThreeEnabled = false;
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = true;
                            StepThreeResult = StepTwoResultEnum.Running;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_processing_tittle");
                            // A new list per run, so diagCollectList holds only this run's rows.
                            diagCollectList = new List<DataGridItemVCFCDiagCollect>();
                            string devCombinedName = string.Empty;
                            StartAnalysisEnabled = false;
                            ShallExpandStepOne = false;
                            CollectAllEnabled = false;
                            StopAllEnabled = false;
                            IsNextStepEnabled = false;
                            // Every row's collect and stop buttons are turned off for the run.
                            // Only rows whose collection ended Completed or Trouble are analysed,
                            // so Stopped rows are left out.
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                item.OneCollectEnabled = false;
                                item.OneStopEnabled = false;
                                if (item.CollectState == ProcessState.Completed || item.CollectState == ProcessState.Trouble)
                                {
                                    diagCollectList.Add(item);
                                }
                            }
                            // Queues the analysis jobs; the call is skipped when no row qualifies.
                            if (diagCollectList != null && diagCollectList.Count != 0)
                            {
                                DiagAnalysisForDiagCollect(diagCollectList);
                            }
                            if (devCombinedName != string.Empty)
                            {
                                devCombinedName.Remove(devCombinedName.LastIndexOf(","));
                                Lgr.Error(string.Format(Evlelia.Common.Model.LocalResource.LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING), devCombinedName));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING, devCombinedName);
                            }

                        }
                        catch (EvleliaException e)
                        {
                            // A failure while queuing puts the page back into an idle, all-failed
                            // state: busy is cleared, step three is marked Fail with the error
                            // text as tooltip, and the step two buttons are re-enabled.
                            Lgr.Error(e);
                            isVCFCJobBusying = false;
                            StepThreeEnabled = false;
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = false;
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                            StartAnalysisEnabled = true;
                            CollectAllEnabled = true;
                            IsNextStepEnabled = true;
                            StepThreeSummaryToolTip = e.Message;
                            _notifyService.ShowError(e.Message, "错误");
                        }
                        catch (Exception e)
                        {
                            // Unexpected errors take the same path, but the generic
                            // analysis-failed message is shown instead of the exception text.
                            Lgr.Error(e);
                            isVCFCJobBusying = false;
                            StepThreeEnabled = false;
                            isAllAnalysisFail = true;
                            isAllAnalysisSuccess = false;
                            StepThreeResult = StepTwoResultEnum.Fail;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                            StartAnalysisEnabled = true;
                            CollectAllEnabled = true;
                            IsNextStepEnabled = true;
                            StepThreeSummaryToolTip = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED), "错误");

                        }
                    }));
            }
        }
        #endregion

        #region Step 3

        /// <summary>
        /// 步骤三导出报告按钮
        /// </summary>
        private RelayCommand _exportReportCommand;

        /// <summary>
        /// Gets the ExportReportCommand.
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand
                    ?? (_exportReportCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Starts an export round without a busy check. The export button is
                            // enabled only at the end of an analysis run or of an earlier export
                            // round.
                            isVCFCJobBusying = true;
                            ExportAllReportEnabled = false;
                            // The error text and the all-failed flag are reset for each round, and
                            // each export completion appends to or clears them.
                            exportErrorInfo = string.Empty;
                            isAllExportFail = true;
                            IsNextStepEnabled = false;
                            CollectAllEnabled = false;
                            StartAnalysisEnabled = false;
                            // Collect buttons on connected rows stay off until the round ends,
                            // when JobBizVCFCExportComplete re-enables the button on every row.
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                if (item.DeviceLinkState == 1)
                                {
                                    item.OneCollectEnabled = false;
                                }
                            }
                            // Step three shows Running with the export-in-progress summary until
                            // the last export completion closes the round.
                            StepThreeResult = StepTwoResultEnum.Running;
                            StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_tittle");
                            DiagExportAllReports();
                        }
                        catch (EvleliaException e)
                        {
                            // For known errors only the localized text is logged, not the
                            // exception itself.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(e.ErrorCode), "错误");
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            _notifyService.ShowError(e.Message, "错误");
                        }

                    }));
            }
        }
        #endregion

        #region Tips
        private RelayCommand _tipsCommand;

        /// <summary>
        /// Gets the TipsCommand.
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand
                    ?? (_tipsCommand = new RelayCommand(
                    () =>
                    {
                        // At most one tips window is kept per instance. The first click creates it
                        // with the entries from SetTipsList, and later clicks bring the existing
                        // window forward and restore it from minimized.
                        if (tipsV == null)
                        {
                            tipsV = new TipsView();
                            TipsViewModel tipsVM = new TipsViewModel("VCFC诊断分析小技巧");
                            tipsVM.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", false);
                            tipsV.DataContext = tipsVM;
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
        #endregion

        #region 方法
        private void DiagGetModelForAllDevices(List<DataGridItemVCFCDiagCollect> diagCollectDevices)
        {
            try
            {
                // Queues one connect job per row. A row whose device is already in
                // _dataGridConnectItems is skipped, so a device with a pending connect is not
                // queued again.
                int count = diagCollectDevices.Count;
                BackgroundWorker[] workers = new BackgroundWorker[count];
                JobItem[] jobs = new JobItem[count];
                Dictionary<DataGridItemVCFCDiagCollect, string> errors = new Dictionary<DataGridItemVCFCDiagCollect, string>();

                for (int i = 0; i < count; i++)
                {
                    if (!_dataGridConnectItems.ContainsKey(diagCollectDevices[i].TargetVCFCDevice))
                    {
                        workers[i] = new BackgroundWorker();
                        workers[i].DoWork += JobBizVCFCConnectStart;
                        workers[i].RunWorkerCompleted += JobBizVCFCConnectComplete;
                        // The row is registered before AddJob, so JobBizVCFCConnectStart can find
                        // it by device.
                        lock (this)
                        {
                            _dataGridConnectItems[diagCollectDevices[i].TargetVCFCDevice] = diagCollectDevices[i];
                        }
                        // State 0 marks the row as connecting, and completion sets 1 for connected
                        // or 2 for failed.
                        diagCollectDevices[i].DeviceLinkState = 0;
                        diagCollectDevices[i].DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_processing");

                        // The device travels in the job's business info. The DoWork handler casts
                        // e.Argument back to JobBizVCFCConnect and uses its vDevice as the map
                        // key.
                        JobBizVCFCConnect jobBizVCFCConnect = new JobBizVCFCConnect();
                        jobBizVCFCConnect.vDevice = diagCollectDevices[i].TargetVCFCDevice;
                        // Each job owns its own worker, which is how the completion handlers find
                        // the job again with JobCenter.GetJob(worker).
                        jobs[i] = new JobItem();
                        jobs[i].JobState = JobItem.JobStateEnum.Ready;

                        jobs[i].JobBizInfo = jobBizVCFCConnect;
                        jobs[i].JobBw = workers[i];

                        JobCenter.Instance.AddJob(jobs[i]);
                    }
                }
                string devices = "";
                foreach (DataGridItemVCFCDiagCollect device in errors.Keys)
                {
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDecription = errors[device];
                    devices = devices + device.DeviceLinkStateDecription + "\r\n";
                }
                if (errors.Count > 0)
                {
                    _notifyService.ShowError(devices.ToString(), "错误");
                }
                if (errors.Count == count)// 说明连接全部失败
                {
                    StepTwoResult = StepTwoResultEnum.Success;
                    StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed_tittle");
                    isVCFCJobBusying = false;
                    IsNextStepEnabled = true;
                }
            }
            catch (EvleliaException e)
            {
                // Known errors are rethrown to the command that shows them. Other errors are
                // logged and replaced by the add-connect-job error code.
                Lgr.Error(e);
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_CONNECT_JOB_ERROR);
            }
        }
        public void CleanEarlierResults()
        {
            // Returns the page to its initial state. Rows, sessions, collected items and
            // controllers are emptied, every step summary and result is reset, steps two and three
            // are disabled and collapsed, and the outcome flags go back to their start values. The
            // in-flight job maps and the busy flag are left unchanged.
            NewTempDeviceCompositeName = string.Empty;

            DiagCollectionList.Clear();
            diagAnalysisSessions.Clear();
            if (diagCollectList != null)
            {
                diagCollectList.Clear();
            }
            // An existing vcfcDevList is cleared rather than replaced, so the same list object
            // survives.
            if (vcfcDevList != null)
            {
                vcfcDevList.Clear();
            }
            else
            {
                vcfcDevList = new List<VCFCDevice>();
            }
            StartAnalysisEnabled = false;
            IsNextStepEnabled = false;
            CollectAllEnabled = false;

            isVCFCDevice = false;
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
        #endregion


        #region vcfc增加的东西
        private void JobBizVCFCConnectStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread. It finds the row for the job's device under the lock
                // and lets the service connect.
                BackgroundWorker worker = (BackgroundWorker)sender;//通过sender对象捕获引发事件的worker
                JobBizVCFCConnect jobBizVCFCConnect = (JobBizVCFCConnect)e.Argument;
                DataGridItemVCFCDiagCollect connectItem;
                lock (this)
                {
                    connectItem = _dataGridConnectItems[jobBizVCFCConnect.vDevice];
                }
                e.Result = _vCFCAnalysisService.DiagConnectForVCFC(connectItem, worker, e, jobBizVCFCConnect.vDevice);
            }
            catch (EvleliaException he)
            {
                // An exception is turned into a JobResult with an error code and localized text,
                // so e.Result still holds a JobResult for the completion handler.
                Lgr.Error(he);
                JobResult jr = new JobResult();
                jr.ErrorCode = he.ErrorCode;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                e.Result = jr;
            }
            catch (Exception   ex)
            {
                Lgr.Error(ex);
                JobResult jr = new JobResult();
                jr.ErrorCode = EvleliaMaintenanceErrorCode.START_CONNECT_JOB_ERROR;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_CONNECT_JOB_ERROR);
                e.Result = jr;
            }
        }

        private void JobBizVCFCConnectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Finishes one connect job. The job is looked up by its worker, the matching row
                // is updated on the UI thread, the device leaves _dataGridConnectItems, and the
                // last job to finish closes the connect phase.
                BackgroundWorker worker;
                JobItem job;
                lock(this)
                {
                    worker = (BackgroundWorker)sender;
                    job = JobCenter.Instance.GetJob(worker);//根据一个job有唯一的backgroundworker属性对应操作
                    JobBizVCFCConnect jobBizVCFCConnect = (JobBizVCFCConnect)job.JobBizInfo;
            
                    // ErrorCode 0 means connected: the row gets state 1 and its collect button is
                    // enabled.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed"));
                        Application.Current.Dispatcher.Invoke(new Action(() =>//方法参数为Delegate类型
                        {
                            try
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.TargetVCFCDevice == jobBizVCFCConnect.vDevice)
                                    {
                                        item.DeviceLinkState = 1;
                                        item.DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed");
                                        item.OneCollectEnabled = true;
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                        // Dispatcher.Invoke has returned by this point, so the row update is done
                        // before the device is removed and before the count check below runs.
                        _dataGridConnectItems.Remove(jobBizVCFCConnect.vDevice);
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // On failure the row gets state 2 and the error text from the
                                // JobResult, and the device is removed from the map inside the
                                // UI-thread callback.
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.TargetVCFCDevice == jobBizVCFCConnect.vDevice)
                                    {
                                        if (_dataGridConnectItems.ContainsKey(item.TargetVCFCDevice))
                                        {
                                            _dataGridConnectItems.Remove(item.TargetVCFCDevice);
                                        }
                                        item.DeviceLinkStateDecription = ((JobResult)e.Result).ErrorDesc;
                                        item.DeviceLinkState = 2;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                    }
                    // Runs only when no connect job remains. Step two is marked Success,
                    // collect-all is enabled if at least one row is connected, and the busy flag
                    // is cleared. For example, with three devices where one fails, the third
                    // completion empties the map and collect-all is enabled because two rows have
                    // state 1.
                    if (_dataGridConnectItems.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                StepTwoResult = StepTwoResultEnum.Success;
                                StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_has_completed_tittle");
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.DeviceLinkState == 1)
                                    {
                                        CollectAllEnabled = true;
                                        break;
                                    }
                                }
                                isVCFCJobBusying = false;
                                IsNextStepEnabled = true;
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));

                    }
                    // Marks the job as done in its JobItem record.
                    job.JobState = JobItem.JobStateEnum.Done;
                }
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private void DiagCollectForAllVCFCs(List<DataGridItemVCFCDiagCollect> diagCollectVCFCs)
        {
            try
            {
                // The usage record runs on a separate thread, so queueing does not wait for it.
                Thread dataRecordThread = new Thread(new ThreadStart(UserDataRecordThread));
                dataRecordThread.Start();
                int count = diagCollectVCFCs.Count;
                BackgroundWorker[] workers = new BackgroundWorker[count];
                JobItem[] jobs = new JobItem[count];
                Dictionary<DataGridItemVCFCDiagCollect, string> errors = new Dictionary<DataGridItemVCFCDiagCollect, string>();
                for (int i = 0; i < count; i++)
                {
                    // Queues one collect job per given row and skips rows whose device already has
                    // a collection running.
                    if (!_dataGridCollectItems.ContainsKey(diagCollectVCFCs[i].TargetVCFCDevice))
                    {
                        diagCollectVCFCs[i].OneCollectEnabled = false;
                        workers[i] = new BackgroundWorker();
                        // Unlike the connect workers, these workers allow cancellation and report
                        // progress. A cancelled job ends with e.Cancelled, which
                        // JobBizVCFCCollectComplete treats as a user stop.
                        workers[i].WorkerSupportsCancellation = true;
                        workers[i].WorkerReportsProgress = true;
                        workers[i].DoWork += JobBizVCFCCollectStart;
                        workers[i].RunWorkerCompleted += JobBizVCFCCollectComplete;
                        // The row is registered before its job is queued, so the DoWork handler
                        // can find it by device.
                        _dataGridCollectItems[diagCollectVCFCs[i].TargetVCFCDevice] = diagCollectVCFCs[i];
                        diagCollectVCFCs[i].CollectState = ProcessState.Starting;
                        diagCollectVCFCs[i].CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_starting");
                        // CollectInfo starts over here, and later stages append lines to it.
                        diagCollectVCFCs[i].CollectInfo = diagCollectVCFCs[i].CollectStateDes;

                        JobBizVCFCCollect jobBizVCFCCollect = new JobBizVCFCCollect();
                        jobBizVCFCCollect.vDevice = diagCollectVCFCs[i].TargetVCFCDevice;

                        jobs[i] = new JobItem();
                        jobs[i].JobState = JobItem.JobStateEnum.Ready;
                        jobs[i].JobBizInfo = jobBizVCFCCollect;
                        jobs[i].JobBw = workers[i];
                        JobCenter.Instance.AddJob(jobs[i]);
                    }
                }
                string devices = "";
                foreach (DataGridItemVCFCDiagCollect device in errors.Keys)
                {
                    device.CollectState = ProcessState.Trouble;
                    device.CollectStateDes = errors[device];
                    device.CollectInfo = device.CollectInfo + device.CollectStateDes;
                    device.OneCollectEnabled = true;
                    device.OneStopEnabled = false;
                    devices = devices + device.CollectStateDes + "\r\n";
                }
                if (errors.Count > 0)
                {
                    _notifyService.ShowError(devices.ToString(), "错误");
                    CollectAllEnabled = true;
                }
                // The static map counts every running collection, not only the ones from this
                // call. If anything is running, stop-all is offered; if nothing is, step two
                // closes at once and the page returns to idle.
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
                    isVCFCJobBusying = false;
                }
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e);
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_COLLECT_JOB_ERROR);
            }
        }

        private void JobBizVCFCCollectStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                // On the worker thread, the job's row is first switched to Processing, with its
                // stop button enabled, through the UI dispatcher. The row is then read from
                // _dataGridCollectItems and the service collects from it.
                BackgroundWorker worker = (BackgroundWorker)sender;
                JobBizVCFCCollect jobBizVCFCCollect = (JobBizVCFCCollect)e.Argument;
                DataGridItemVCFCDiagCollect collectItem;
                lock(this)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                // The null check keeps a row without a device from matching a job
                                // whose device is null.
                                if (item.TargetVCFCDevice == jobBizVCFCCollect.vDevice && item.TargetVCFCDevice != null)
                                {
                                    item.CollectState = ProcessState.Processing;
                                    item.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_processing");
                                    item.CollectInfo = item.CollectInfo + "\r\n" + item.CollectStateDes;
                                    item.OneStopEnabled = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }));
                    collectItem = _dataGridCollectItems[jobBizVCFCCollect.vDevice];
                }
                e.Result = _vCFCAnalysisService.DiagCollectForVCFC(collectItem, worker, e, jobBizVCFCCollect.vDevice);
            }
            catch (EvleliaException he)
            {
                // As in the connect handler, an exception becomes a JobResult carrying either the
                // thrown code or the start-collect error.
                Lgr.Error(he);
                JobResult jr = new JobResult();
                jr.ErrorCode = he.ErrorCode;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                e.Result = jr;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jr = new JobResult();
                jr.ErrorCode = EvleliaMaintenanceErrorCode.START_COLLECT_JOB_ERROR;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_COLLECT_JOB_ERROR);
                e.Result = jr;
            }

        }

        private void JobBizVCFCCollectComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                BackgroundWorker worker;
                JobItem job;
                lock(this)
                {
                    // Ends one collect job in one of three ways, and closes step two when it was
                    // the last running collection.
                    worker = (BackgroundWorker)sender;
                    job = JobCenter.Instance.GetJob(worker);
                    JobBizVCFCCollect jobBizVCFCCollect = (JobBizVCFCCollect)job.JobBizInfo;

                    // A cancelled job counts as a user stop. The row becomes Stopped, its buttons
                    // are reset for another try, and the file named in DiagFileName is deleted if
                    // it exists.
                    if (e.Cancelled)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.TargetVCFCDevice == jobBizVCFCCollect.vDevice)
                                    {
                                        if (_dataGridCollectItems.ContainsKey(item.TargetVCFCDevice))
                                        {
                                            _dataGridCollectItems.Remove(item.TargetVCFCDevice);
                                        }
                                        item.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_stopped");
                                        item.CollectInfo = item.CollectInfo + "\r\n" + item.CollectStateDes;
                                        item.OneCollectEnabled = true;
                                        item.OneStopEnabled = false;
                                        item.CollectState = ProcessState.Stopped;
                                        if (File.Exists(item.DiagFileName))
                                        {
                                            File.Delete(item.DiagFileName);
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
                    else
                    {
                        // ErrorCode 0 means success. The row becomes Completed and keeps its
                        // diagnostic file, which StartAnalysisCommand later analyses.
                        if (((JobResult)e.Result).ErrorCode == 0)
                        {
                            Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed"));
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                    {
                                        if (item.TargetVCFCDevice == jobBizVCFCCollect.vDevice)
                                        {
                                            item.CollectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed");
                                            item.CollectInfo = item.CollectInfo + "\r\n" + item.CollectStateDes;
                                            item.OneCollectEnabled = true;
                                            item.OneStopEnabled = false;
                                            item.CollectState = ProcessState.Completed;
                                            break;
                                        }
                                    }
                                    _dataGridCollectItems.Remove(jobBizVCFCCollect.vDevice);
                                }
                                catch (Exception ex)
                                {
                                    Lgr.Error(ex);
                                }
                            }));
                        }

                        else
                        {
                            // On error the row becomes Trouble with the job's error text, and its
                            // diagnostic file is deleted if present. Trouble rows are still handed
                            // to analysis later.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                    {
                                        if (item.TargetVCFCDevice == jobBizVCFCCollect.vDevice)
                                        {
                                            if (_dataGridCollectItems.ContainsKey(item.TargetVCFCDevice))
                                            {
                                                _dataGridCollectItems.Remove(item.TargetVCFCDevice);
                                            }
                                            item.CollectStateDes = ((JobResult)e.Result).ErrorDesc;
                                            item.CollectInfo = item.CollectInfo + "\r\n" + item.CollectStateDes;
                                            item.OneCollectEnabled = true;
                                            item.OneStopEnabled = false;
                                            item.CollectState = ProcessState.Trouble;
                                            if (File.Exists(item.DiagFileName))
                                            {
                                                File.Delete(item.DiagFileName);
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
                    }

                    // Collect-all is turned back on after every completion, even while other
                    // collections are still running.
                    CollectAllEnabled = true;
                    // When the map is empty, analysis is enabled if any row ended Completed or
                    // Trouble. If every row ended Stopped, the loop finds nothing and analysis
                    // stays off.
                    if (_dataGridCollectItems.Count == 0)//只有时间开销最大的收集执行完毕，才能for循环下一步执行动作
                    {
                        StepTwoResult = StepTwoResultEnum.Success;
                        StepTwoSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_has_completed_tittle");
                        foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                        {
                            if (item.CollectState == ProcessState.Completed || item.CollectState == ProcessState.Trouble)
                            {
                                StartAnalysisEnabled = true;
                                break;
                            }
                        }
                        StopAllEnabled = false;
                        IsNextStepEnabled = true;
                        isVCFCJobBusying = false;
                    }
                }
                job.JobState = JobItem.JobStateEnum.Done;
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


         

        private void DiagAnalysisForDiagCollect(List<DataGridItemVCFCDiagCollect> diagCollectList)
        {
            try
            {
                // Creates one session per row. An analysis job is queued for each session whose
                // ErrorInfo equals string.Empty at this point, after the session is registered
                // under its file name. The flag stays true only when no job was queued; in that
                // case the run closes right here as all failed, because no completion handler will
                // run.
                bool diagAnSessionErrorStatus = true;
                foreach (DataGridItemVCFCDiagCollect item in diagCollectList)
                {
                    DiagAnalysisSession diagAnalySession = new DiagAnalysisSession();//每个单独诊断文件的分析session
                    diagAnalySession.DiagName = item.DiagFileName;
                    diagAnalySession.DeviceName = item.TargetVCFCDevice.DeviceName;
                    diagAnalysisSessions.Add(diagAnalySession);
                    if (diagAnalySession.ErrorInfo == string.Empty)
                    {
                        diagAnSessionErrorStatus = false;
                        BackgroundWorker worker = new BackgroundWorker();
                        JobItem job = new JobItem();
                        worker.DoWork += JobBizVCFCAnalysisStart;
                        worker.RunWorkerCompleted += JobBizVCFCAnalysisComplete;
                        JobBizVCFCAnalysis jobBizVCFCAnalysis = new JobBizVCFCAnalysis();
                        jobBizVCFCAnalysis.diagFile = item.DiagFileName;
                        jobBizVCFCAnalysis.collectTime = item.CollectTime;
                        lock (this)
                        {
                            _sessionAnalysisItems[item.DiagFileName] = diagAnalySession;
                        }
                        job.JobState = JobItem.JobStateEnum.Ready;
                        job.JobBizInfo = jobBizVCFCAnalysis;
                        job.JobBw = worker;
                        JobCenter.Instance.AddJob(job);
                    }
                    else
                    {
                        // Sessions that are not analysed are marked failed but still listed.
                        diagAnalySession.AnalysisSuccess = false;
                    }
                }
                if (diagAnSessionErrorStatus==true)
                {
                    isAllAnalysisFail = true;
                    // A fresh list object is assigned so the setter raises its change, and the
                    // first session becomes the selection.
                    DiagAnalysisSessionList = new List<DiagAnalysisSession>(diagAnalysisSessions);
                    SelectedAnalySession = DiagAnalysisSessionList[0];
                    ShallExpandStepOne = false;
                    StepThreeEnabled = true;
                    ShallExpandStepThree = true;
                    StartAnalysisEnabled = true;
                    CollectAllEnabled = true;
                    ShallExpandStepTwo = false;
                    IsNextStepEnabled = true;

                    // Rows that are still connected get their collect button back on the UI
                    // thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>//方法参数为Delegate类型
                    {
                        try
                        {
                            foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                            {
                                if (item.DeviceLinkState == 1)
                                {
                                    item.OneCollectEnabled = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }));
                    isVCFCJobBusying = false;
                    if (isAllAnalysisFail)
                    {
                        ExportAllReportEnabled = false;
                        StepThreeResult = StepTwoResultEnum.Fail;
                        StepThreeSummary = LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_all_failed_tittle");
                    }

                }
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e);
                throw;
            }
            catch(Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_ANALYSIS_JOB_ERROR, e);
            }
        }

        private void JobBizVCFCAnalysisStart(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Before analysing, the session for the job's file is looked up again in
                // diagAnalysisSessions and written back into _sessionAnalysisItems, so the map
                // points at the listed session object. If several sessions share the file name,
                // the last one wins. The service then analyses that session on the worker thread.
                BackgroundWorker worker = (BackgroundWorker)sender;
                JobBizVCFCAnalysis jobBizVCFCAnalysis = (JobBizVCFCAnalysis)e.Argument;
                DiagAnalysisSession analysisSession;
                lock (this)
                {
                    foreach (DiagAnalysisSession session in diagAnalysisSessions)
                    {
                        if (session.DiagName == jobBizVCFCAnalysis.diagFile)
                        {
                            _sessionAnalysisItems[jobBizVCFCAnalysis.diagFile] = session;
                        }
                    }
                    analysisSession = _sessionAnalysisItems[jobBizVCFCAnalysis.diagFile];
                }
                e.Result = _vCFCAnalysisService.DiagAnalysisForOneFile(analysisSession, worker, e);
            }
            catch (EvleliaException he)
            {
                // As in the other start handlers, an exception is turned into a JobResult for the
                // completion handler.
                Lgr.Error(he);
                JobResult jr = new JobResult();
                jr.ErrorCode = he.ErrorCode;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                e.Result = jr;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jr = new JobResult();
                jr.ErrorCode = EvleliaMaintenanceErrorCode.START_ANALYSIS_JOB_ERROR;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_ANALYSIS_JOB_ERROR);
                e.Result = jr;
            }
        }

        private void JobBizVCFCAnalysisComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Records one analysis result on its session and removes the session from the
                // pending map. The last completion publishes the sessions and sets step three's
                // outcome.
                BackgroundWorker worker = (BackgroundWorker)sender;
                JobItem job = JobCenter.Instance.GetJob(worker);
                JobBizVCFCAnalysis jobBizVCFCAnalysis = (JobBizVCFCAnalysis)job.JobBizInfo;
                lock(this)
                {
                    // A success clears isAllAnalysisFail. A failure clears isAllAnalysisSuccess
                    // and stores the error text on the session.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        isAllAnalysisFail = false;
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_analysis_has_completed"));
                        if (_sessionAnalysisItems.ContainsKey(jobBizVCFCAnalysis.diagFile))
                        {
                            if (_sessionAnalysisItems[jobBizVCFCAnalysis.diagFile] != null)
                            {
                                _sessionAnalysisItems[jobBizVCFCAnalysis.diagFile].AnalysisSuccess = true;
                                _sessionAnalysisItems.Remove(jobBizVCFCAnalysis.diagFile);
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
                        if (_sessionAnalysisItems.ContainsKey(jobBizVCFCAnalysis.diagFile))
                        {
                            if (_sessionAnalysisItems[jobBizVCFCAnalysis.diagFile] != null)
                            {
                                _sessionAnalysisItems[jobBizVCFCAnalysis.diagFile].ErrorInfo = ((JobResult)e.Result).ErrorDesc;
                                _sessionAnalysisItems[jobBizVCFCAnalysis.diagFile].AnalysisSuccess = false;
                                _sessionAnalysisItems.Remove(jobBizVCFCAnalysis.diagFile);
                            }
                            else
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED);
                            }
                        }
                    }

                    // The final outcome comes from the two flags. No success gives Fail with
                    // export disabled; mixed results give Fail with the partial-failure summary
                    // but export enabled; all successes give Success. For example, with three
                    // files where one fails, both flags end false, so the result is Fail with
                    // export on.
                    if (_sessionAnalysisItems.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                // The list is published and the first session selected on the UI
                                // thread.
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
                        StartAnalysisEnabled = true;
                        CollectAllEnabled = true;
                        ShallExpandStepTwo = false;
                        IsNextStepEnabled = true;
                        Application.Current.Dispatcher.Invoke(new Action(() =>//方法参数为Delegate类型
                        {
                            try
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    if (item.DeviceLinkState == 1)
                                    {
                                        item.OneCollectEnabled = true;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));
                        isVCFCJobBusying = false;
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
                    job.JobState = JobItem.JobStateEnum.Done;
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

        private void DiagExportAllReports()
        {
            try
            {
                // Queues one export job per session whose analysis succeeded, keyed by
                // SourceFileName. The no-file error is thrown when there are no sessions at all.
                if (DiagAnalysisSessionList != null && DiagAnalysisSessionList.Count != 0)
                {
                    diagFileExportRecoder = new List<string>();
                    foreach (var item in DiagAnalysisSessionList)
                    {
                        if (item.AnalysisSuccess == true)
                        {
                            diagFileExportRecoder.Add(item.SourceFileName);//将所有需要导出报告的文件放入该列表，每个job完成导出，对应的文件名移除

                            JobItem job = new JobItem();
                            BackgroundWorker worker = new BackgroundWorker();
                            worker.DoWork += JobBizVCFCExportStart;
                            worker.RunWorkerCompleted += JobBizVCFCExportComplete;
                            JobBizVCFCExport jobBizVCFCExport = new JobBizVCFCExport();
                            jobBizVCFCExport.diagFile = item.SourceFileName;
                            Lgr.Debug("Export file name: " + jobBizVCFCExport.diagFile);
                            job.JobState = JobItem.JobStateEnum.Ready;
                            job.JobBizInfo = jobBizVCFCExport;
                            job.JobBw = worker;
                            JobCenter.Instance.AddJob(job);
                        }
                    }
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_NO_FILE));
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_NO_FILE);
                }
            }
            catch (EvleliaException e)
            {
                // Known errors are rethrown by code and other errors as the add-export-job error;
                // ExportReportCommand catches and shows them.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode);
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_DIAG_EXPORT_JOB_ERROR, e);
            }
        }


        private void JobBizVCFCExportStart(object sender, DoWorkEventArgs e)
        {
            try
            {

                // Exports one file through the service on the worker thread and turns exceptions
                // into a JobResult, like the other start handlers.
                BackgroundWorker worker = (BackgroundWorker)sender;
                JobBizVCFCExport jobBizVCFCExport = (JobBizVCFCExport)e.Argument;
                e.Result = _vCFCAnalysisService.DiagExportForOneFile(jobBizVCFCExport);
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                JobResult jr = new JobResult();
                jr.ErrorCode = he.ErrorCode;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                e.Result = jr;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                JobResult jr = new JobResult();
                jr.ErrorCode = EvleliaMaintenanceErrorCode.START_EXPORT_JOB_ERROR;
                jr.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.START_EXPORT_JOB_ERROR);
                e.Result = jr;
            }
        }

        private void JobBizVCFCExportComplete(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {
                // Removes the finished file from diagFileExportRecoder and records either the
                // success or the error text; when the list is empty, the round closes.
                BackgroundWorker worker = (BackgroundWorker)sender;
                JobItem job = JobCenter.Instance.GetJob(worker);
                JobBizVCFCExport jobBizVCFCExport = (JobBizVCFCExport)job.JobBizInfo;
                Lgr.Debug("导出报告完成");
                System.Threading.Thread thread;

                lock(this)
                {
                    // Any success clears isAllExportFail, and a failure adds one line to
                    // exportErrorInfo. Either way the file leaves the pending list.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        isAllExportFail = false;
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_has_completed"));
                        if (diagFileExportRecoder.Contains(jobBizVCFCExport.diagFile))
                        {
                            diagFileExportRecoder.Remove(jobBizVCFCExport.diagFile);
                        }

                    }
                    else
                    {
                        if (diagFileExportRecoder.Contains(jobBizVCFCExport.diagFile))
                        {
                            diagFileExportRecoder.Remove(jobBizVCFCExport.diagFile);
                        }
                        exportErrorInfo = exportErrorInfo + ((JobResult)e.Result).ErrorDesc + "\r\n";
                    }




                    // When the last export is done, steps and buttons are re-enabled, every row's
                    // collect button comes back, collected errors are shown once, and step three
                    // is marked Fail only if every export failed. For example, with two exports
                    // where one fails, the error box shows one line and the result is Success.
                    if (diagFileExportRecoder.Count == 0)
                    {
                        IsNextStepEnabled = true;
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = false;
                        CollectAllEnabled = true;
                        StartAnalysisEnabled = true;

                        Application.Current.Dispatcher.Invoke(new Action(() =>//方法参数为Delegate类型
                        {
                            try
                            {
                                foreach (DataGridItemVCFCDiagCollect item in DiagCollectionList)
                                {
                                    item.OneCollectEnabled = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }));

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


                            // If the user agrees, the tempData folder under the current directory
                            // is opened with Process.Start on a separate thread, and this thread
                            // then sleeps for one second.
                            if (_notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_diag_export_check_temp_report"), "请确认"))
                            {
                                thread = new System.Threading.Thread(new ThreadStart(() =>
                                {
                                    try
                                    {
                                        Process.Start(Path.Combine(System.Environment.CurrentDirectory, "tempData"));
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex);
                                    }
                                }));
                                thread.Start();
                                System.Threading.Thread.Sleep(1000);
                            }
                            Lgr.Debug("打开文件夹完毕");
                        }
                        // Busy is cleared, and step three stays enabled and expanded with export
                        // turned back on for another round.
                        isVCFCJobBusying = false;
                        StepOneEnabled = true;
                        ShallExpandStepOne = false;
                        StepThreeEnabled = true;
                        ShallExpandStepThree = true;
                        ExportAllReportEnabled = true;
                    }
                    job.JobState = JobItem.JobStateEnum.Done;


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

        #region vcfc引入提示
        private Dictionary<String, String> SetTipsList()
        {
            // Returns a single title/detail pair for the tips window. The detail is markup text
            // with an embedded image path, passed on to TipsViewModel.InitParams.
            Dictionary<String, String> rs = new Dictionary<string, string>();
            string title = "小技巧-创建VCFC控制器";
            string detail = @"在创建VCFC控制器窗口中输入设备名称、设备IP、HTTPS端口号等信息，VCFC默认HTTPS端口号为8443，点击“确定”；
                                VCFC诊断分析模块目前支持同时创建5台VCF控制器；
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.diaganalysisvcfc1_1.png"" />";
            rs.Add(title, detail);
            return rs;
        }
        #endregion
    }
}
