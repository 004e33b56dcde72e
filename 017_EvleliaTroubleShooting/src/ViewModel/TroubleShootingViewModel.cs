/*
 * Drives a five-stage troubleshooting wizard for one network device and keeps all of its state in
 * this view model. Stage one logs in and reads the device type and version. Stage two resolves the
 * chosen script's gather path. Stage three turns preCondition files and device output into
 * prompts, one small step at a time, until the answers select the gather commands. Stage four runs
 * those commands on a worker thread into a timestamped file, with pause, stop and debug capture
 * coordinated through one AutoResetEvent, and stage five analyses that file in Python. Each device
 * step logs in afresh and holds resource-service entries only while it runs.
 */
using System;
using log4net;
using Evlelia.TroubleShooting.Model.GatherCommand;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.Util;
using Evlelia.TroubleShooting.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.TroubleShooting.Model;
using Evlelia.TroubleShooting.Service.Interface;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Evlelia.TroubleShooting.Model.preContidion;
using System.Threading;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.TroubleShooting.InitPythonRuntime;
using System.Windows.Forms;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.TroubleShooting.Model.Message;
using Evlelia.TroubleShooting.Model.PreConditionUi;
using Evlelia.TroubleShooting.ViewModel.ConnectionViewModel;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using IronPython.Runtime.Operations;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Controls;
using Evlelia.Common.Utils.Secret;

namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// Worker threads (ExecuteOneStep, startPreCondition, confirmStart, startGaher, startAnalysis)
    /// set the bindable properties directly. They send only collection changes and panel expansion
    /// through the application Dispatcher. StepTwoNextStepCommand, startPreCondition and startGaher
    /// also lock on the instance, so building prompts and gathering never overlap.
    /// </summary>
    public class TroubleShootingViewModel : ViewModelBase
    {
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(TroubleShootingViewModel));
        #region 构造函数
        /// <summary>
        /// The services are stored in static fields, so building a second instance replaces them
        /// for every instance. The PcUiConfirmedMessage registration lets a prompt block confirm
        /// itself through the messenger, with the same effect as the small-step command; the false
        /// argument means messages of derived types are not delivered. The TipsView registration
        /// forgets the tips window when that window sends itself, so TipsCommand builds a new one
        /// next time.
        /// </summary>
        public TroubleShootingViewModel(IAnalysisEchoService analysisEcoService,ICallPythonService callPythonService, IPreContionService preContionService, INotifyService notifyService, IUserRecordService userRecordService, ICmdExtendService cmdExtendService, IResService iResService, IScriptManagerService iscScriptManagerService)
        {
            _analysisEcoService = analysisEcoService;
            _iCallPythonService = callPythonService;
            _iprPreContionService = preContionService;
            _notifyService = notifyService;
            _userRecordService = userRecordService;
            _iCmdExtendService = cmdExtendService;
            _resService = iResService;
            _scriptManagerService = iscScriptManagerService;
            Messenger.Default.Register<PcUiConfirmedMessage>(this,false,m =>
            {
                StepThreeConfrimSmallStepCommand.Execute(m.PcUi);
            });
            // Stage one's panel starts expanded; the progress value starts at
            // DefaultProcessProgress through its field initializer.
            ShallExpandStepOne = true;
            Messenger.Default.Register<TipsView>(this, m =>
            {
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
        }
        #region 静态实例
        private static IAnalysisEchoService _analysisEcoService;
        private static ICallPythonService _iCallPythonService;
        private static IPreContionService _iprPreContionService;
        /// <summary>
        /// Unlike the services above, the resource and script-manager services are kept per
        /// instance.
        /// </summary>
        private IResService _resService;
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static ICmdExtendService _iCmdExtendService;
        private IScriptManagerService _scriptManagerService;
        #endregion
        #endregion

        #region 私有变量
        /// <summary>
        /// Worker for the step now running: device login, small-step confirmation, gathering or
        /// analysis. Each start overwrites it, and IsGatherOrAnaylsis and StepFourStopCommand test
        /// only whether this latest thread is alive.
        /// </summary>
        private Thread thread;
        private Thread debugThread;
        /// <summary>
        /// Gather result file writer. startGaher opens it, and collectDebugInfo writes debug output
        /// into the same stream from its own thread while the gather thread waits.
        /// </summary>
        private StreamWriter writer;
        /// <summary>
        /// The interval_command being run; collectDebugInfo reads its arg, cmd2, midDebugCmds and
        /// view from here.
        /// </summary>
        private CommandItem debugItem;
        /// <summary>
        /// Set by collectDebugInfo when its loop throws; startGaher reads it after waking to decide
        /// whether to end the gather as failed.
        /// </summary>
        private bool debugIsError = false;
        /// <summary>
        /// Countdown thread for a timed pause_command. The pause and stop commands check whether it
        /// is alive to decide who signals autoResetEvent.
        /// </summary>
        private Thread pauseThread;
        /// <summary>
        /// IronPython runtime into which the check, preCondition and analysis scripts are loaded;
        /// getTypeAndVersion replaces it with a fresh one each time a device is accepted.
        /// </summary>
        private InitRuntime pythonRuntime;
        /// <summary>
        /// Filled from the display version output in stage one. Later steps compare the live device
        /// against these values, and frozen scripts use them to pick their device folder.
        /// </summary>
        private string deviceType = "";//采集到的设备型号
        private string deviceVersion = "";//采集到的设备版本
        /// <summary>
        /// For a frozen script this is a dotted resource path such as a.b.V5, later suffixed with
        /// .gather.txt or replaced by a role path. For a custom script it is a file path ending in
        /// \gather.txt. Sibling files are found by replacing gather.txt, so the suffix must be in
        /// place before that replacement.
        /// </summary>
        private string gatherPath = "";//采集脚本路径 
        private string checkCpuPath = "";//帮助脚本路径

        //前置条件和采集命令
        Dictionary<int, System.Collections.Generic.List<string>> preConditionDic = new Dictionary<int, System.Collections.Generic.List<string>>();
        /// <summary>
        /// Post-collection lines, the second part returned by ReadPreCondition; confirmStart runs
        /// them after the last small step when the list is not empty. preConditionDic above holds
        /// the first part: prompt lines keyed by small-step number, starting at 1.
        /// </summary>
        System.Collections.Generic.List<string> postCollectionList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Gather command blocks keyed by gather step. After the last small step, getGatherStep
        /// picks the key from the answers, and a missing key fails stage three.
        /// </summary>
        Dictionary<int, System.Collections.Generic.List<string>> gatherDic = new Dictionary<int, System.Collections.Generic.List<string>>();



        //脚本3的相关
        Dictionary<int, System.Collections.Generic.List<TransferInfo>> saveStepsDic = new Dictionary<int, System.Collections.Generic.List<TransferInfo>>();
        /// <summary>
        /// All saved answers, flattened once the last small step is confirmed; startGaher writes
        /// them into the result file header. saveStepsDic above holds a copy of each confirmed
        /// step's answers, keyed by step number.
        /// </summary>
        System.Collections.Generic.List<TransferInfo> list = new System.Collections.Generic.List<TransferInfo>();
        /// <summary>
        /// Raw lines of the chosen gather block, overwritten by getCmdItemList and by the final
        /// branch of confirmStart.
        /// </summary>
        System.Collections.Generic.List<string> gatherList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Parsed commands that stage four runs; StepFourStartCommand refuses to start while this
        /// list is empty.
        /// </summary>
        System.Collections.Generic.List<CommandItem> gatherCmdList = new System.Collections.Generic.List<CommandItem>();
        /// <summary>
        /// Timestamp of the latest gather run. It names the result file that analysis reads and the
        /// report file, so both refer to the most recent gather. It stays empty until a gather
        /// starts, which makes those lookups fail.
        /// </summary>
        private string dateStr = "";
        /// <summary>
        /// Tables parsed from the analysis output; report export needs at least one.
        /// </summary>
        System.Collections.Generic.List<TableInfo> tableList = new System.Collections.Generic.List<TableInfo>();
        /// <summary>
        /// Copy of a temporary device's connection settings, made in stage one. Later steps log in
        /// again through loginDevice(tempDevVM) after the dialog's own view model is gone.
        /// </summary>
        AddTmpDeviceViewModel tempDevVM = new AddTmpDeviceViewModel(null, null, null);
        CommandUtil util = new CommandUtil();

        //前置条件 预处理
        System.Collections.Generic.List<TransferInfo> sendList = new System.Collections.Generic.List<TransferInfo>();
        /// <summary>
        /// Answers of the small step being confirmed; sendList above holds the prompts being built
        /// for the next step. Both are emptied in place at the start of each confirmation.
        /// </summary>
        System.Collections.Generic.List<TransferInfo> receiveList = new System.Collections.Generic.List<TransferInfo>();

        //两种情况下的主线程挂起与唤醒
        AutoResetEvent autoResetEvent = new AutoResetEvent(false);

        //资源
        //设备资源和脚本资源
        private object devResId;
        /// <summary>
        /// Ids under which the current device and script are registered with the resource service.
        /// Each registration uses a new object, so deleteResouce removes only that entry; a null id
        /// is skipped.
        /// </summary>
        private object scrResId;

        private bool isNextStep;//判断是否可以进入下一步

        /// <summary>
        /// The single open tips window, or null. TipsCommand reuses it, and the constructor's
        /// registration clears it when the window reports itself.
        /// </summary>
        private TipsView tipsV = null;
        #endregion

        #region public 属性
        private static TroubleShootingView _tsView;
        /// <summary>
        /// Resolved once from the service locator and cached in a static field; ShallExpandStepFour
        /// uses it to attach or detach view events.
        /// </summary>
        private static TroubleShootingView TsView
        {
            get
            {
                return _tsView ??
                       (_tsView = ServiceLocator.Current.GetInstance<TroubleShootingView>());
            }
        }

        private Device _selectedDevice;
        public Device SelectedDevice
        {
            get { return _selectedDevice; }
            private set
            {
                if (_selectedDevice == value) return;
                _selectedDevice = value;
                RaisePropertyChanged(() => SelectedDevice);
            }
        }

        private GatherScriptBase _selectedScript;
        public GatherScriptBase SelectedScript
        {
            get { return _selectedScript; }
            private set
            {
                if (_selectedScript == value) return;
                _selectedScript = value;
                RaisePropertyChanged(() => SelectedScript);
                // A permanent script and a temporary one exclude each other: setting either to
                // non-null clears the other. Each setter then refreshes the derived flags, so
                // bindings on IsSelectedScriptNotFrozen and IsDirectlyAnalyze read them again.
                if (value != null)
                {
                    SelectedTempScript = null;
                }
                RaisePropertyChanged(() => IsSelectedScriptCustom);
                IsSelectedScriptNotNull = SelectedScript != null;
                // Stored rather than computed, so its own change notification fires through Set.
                IsSelectedScriptFrozen = SelectedScript != null && SelectedScript.ScriptType == ScriptType.Frozen;
                RaisePropertyChanged(() => IsSelectedScriptNotFrozen);
                RaisePropertyChanged(() => IsDirectlyAnalyze);
            }
        }

        private GatherScriptTemp _selectedTempScript;
        public GatherScriptTemp SelectedTempScript
        {
            get { return _selectedTempScript; }
            internal set
            {
                if (_selectedTempScript == value) return;
                _selectedTempScript = value;
                RaisePropertyChanged(() => SelectedTempScript);
                if (value != null)
                {
                    SelectedScript = null;
                }
                RaisePropertyChanged(() => IsSelectedScriptTemp);
                RaisePropertyChanged(() => IsSelectedScriptNotFrozen);
                RaisePropertyChanged(() => IsDirectlyAnalyze);
            }
        }

        private bool _isSelectedScriptFrozen;
        /// <summary>
        /// 选中的脚本是否是冻结的脚本，在点击脚本预览按钮时，判断是冻结的脚本还是自定义脚本，对应弹出不同的对话框
        /// </summary>
        public bool IsSelectedScriptFrozen
        {
            get { return _isSelectedScriptFrozen; }
            set { Set(() => IsSelectedScriptFrozen, ref _isSelectedScriptFrozen, value); }
        }

        /// <summary>
        /// 脚本是否是用户自定义的脚本或临时脚本
        /// </summary>
        public bool IsSelectedScriptNotFrozen
        {
            // True for a custom script or any temporary one; false for a frozen script or when
            // nothing is selected.
            get { return IsSelectedScriptCustom || IsSelectedScriptTemp; }
        }

        /// <summary>
        /// 脚本是否是用户自定义的脚本
        /// </summary>
        public bool IsSelectedScriptCustom
        {
            get { return SelectedScript != null && SelectedScript.ScriptType == ScriptType.Custom; }
        }

        /// <summary>
        /// 脚本是否是临时脚本
        /// </summary>
        public bool IsSelectedScriptTemp
        {
            get { return SelectedTempScript != null; }
        }

        private bool _isSelectedScriptNotNull = false;
        public bool IsSelectedScriptNotNull
        {
            get { return _isSelectedScriptNotNull; }
            set { Set(() => IsSelectedScriptNotNull, ref _isSelectedScriptNotNull, value); }
        }

        /// <summary>
        /// 处理进度条支持单点进度条功能
        /// 每次跨步骤进度条进度应为20%
        /// </summary>
        public double ProcessProgress
        {
            get { return _progressProgress; }
            internal set
            {
                // Changes under 1 are ignored. Real values are steps of 20 from 5 (5, 25, 45, 65,
                // 85), so this only filters repeats. Every accepted change also notifies
                // ProcessStage, which ProcessStageHelper maps from the value.
                if (Math.Abs(_progressProgress - value) < 1) return;
                _progressProgress = value;
                RaisePropertyChanged(() => ProcessProgress);
                RaisePropertyChanged(() => ProcessStage);
            }
        }

        public ProcessStage ProcessStage
        {
            get { return ProcessStageHelper.ValueToStage(ProcessProgress); }
        }

        private bool _shallExpandStepOne;
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { Set(() => ShallExpandStepOne, ref _shallExpandStepOne, value); }
        }

        private bool _shallExpandStepTwo;
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { Set(() => ShallExpandStepTwo, ref _shallExpandStepTwo, value); }
        }

        private bool _shallExpandStepThree;
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { Set(() => ShallExpandStepThree, ref _shallExpandStepThree, value); }
        }

        private bool _shallExpandStepFour;
        public bool ShallExpandStepFour
        {
            get { return _shallExpandStepFour; }
            set
            {
                if (_shallExpandStepFour == value) return;
                _shallExpandStepFour = value;
                RaisePropertyChanged(() => ShallExpandStepFour);

                // Opening stage four's panel attaches the view's events and closing it detaches
                // them; nothing is done when the view cannot be resolved.
                if (TsView == null) return;
                if (value)
                {
                    TsView.RegEvents();
                }
                else
                {
                    TsView.UnRegEvents();
                }
            }
        }

        private bool _shallExpandStepFive;
        public bool ShallExpandStepFive
        {
            get { return _shallExpandStepFive; }
            set { Set(() => ShallExpandStepFive, ref _shallExpandStepFive, value); }
        }

        private bool _stepOneEnabled = true;
        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set { Set(() => StepOneEnabled, ref _stepOneEnabled, value); }
        }

        /// <summary>
        /// Cleared while a device step runs on a worker thread and restored in that step's finally
        /// block.
        /// </summary>
        private bool _isPageEnable = true;
        public bool IsPageEnable
        {
            get { return _isPageEnable; }
            set { Set(() => IsPageEnable, ref _isPageEnable, value); }
        }


        private bool _stepTwoEnabled;
        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set { Set(() => StepTwoEnabled, ref _stepTwoEnabled, value); }
        }

        private bool _stepThreeEnabled;
        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set { Set(() => StepThreeEnabled, ref _stepThreeEnabled, value); }
        }

        private bool _stepFourEnabled;
        public bool StepFourEnabled
        {
            get { return _stepFourEnabled; }
            set { Set(() => StepFourEnabled, ref _stepFourEnabled, value); }
        }

        private bool _stepFiveEnabled;
        public bool StepFiveEnabled
        {
            get { return _stepFiveEnabled; }
            set { Set(() => StepFiveEnabled, ref _stepFiveEnabled, value); }
        }

        #region 第一步
        private StepResultEnum _stepOneResult = StepResultEnum.NotDesided;
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            internal set { Set(() => StepOneResult, ref _stepOneResult, value); }
        }

        private string _stepOneSuccessString = string.Empty;
        public string StepOneSuccessString
        {
            get { return _stepOneSuccessString; }
            internal set { Set(() => StepOneSuccessString, ref _stepOneSuccessString, value); }
        }

        private string _stepOneFailString = string.Empty;
        public string StepOneFailString
        {
            get { return _stepOneFailString; }
            internal set { Set(() => StepOneFailString, ref _stepOneFailString, value); }
        }

        #endregion

        #region 第二步

        private StepResultEnum _stepTwoResult = StepResultEnum.NotDesided;
        public StepResultEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            internal set { Set(() => StepTwoResult, ref _stepTwoResult, value); }
        }

        private string _stepTwoSuccessString = string.Empty;
        public string StepTwoSuccessString
        {
            get { return _stepTwoSuccessString; }
            internal set { Set(() => StepTwoSuccessString, ref _stepTwoSuccessString, value); }
        }

        private string _stepTwoFailString = string.Empty;
        public string StepTwoFailString
        {
            get { return _stepTwoFailString; }
            internal set { Set(() => StepTwoFailString, ref _stepTwoFailString, value); }
        }

        #endregion

        #region 第三步

        private StepResultEnum _stepThreeResult = StepResultEnum.NotDesided;
        public StepResultEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            internal set { Set(() => StepThreeResult, ref _stepThreeResult, value); }
        }

        private string _stepThreeSuccessString = string.Empty;
        public string StepThreeSuccessString
        {
            get { return _stepThreeSuccessString; }
            internal set { Set(() => StepThreeSuccessString, ref _stepThreeSuccessString, value); }
        }

        private string _stepThreeFailString = string.Empty;
        public string StepThreeFailString
        {
            get { return _stepThreeFailString; }
            internal set { Set(() => StepThreeFailString, ref _stepThreeFailString, value); }
        }

        /// <summary>
        /// One PreConditionUi per shown small step, in step order. Confirming a step removes every
        /// block with a higher step number before the next block is added.
        /// </summary>
        private ObservableCollection<PreConditionUi> _stepThreePreConditions = new ObservableCollection<PreConditionUi>();
        public ObservableCollection<PreConditionUi> StepThreePreConditions
        {
            get { return _stepThreePreConditions; }
            internal set { Set(() => StepThreePreConditions, ref _stepThreePreConditions, value); }
        }

        /// <summary>
        /// Cleared when gathering starts, so answers cannot change mid-gather;
        /// StepTwoNextStepCommand and the end of startGaher set it back.
        /// </summary>
        private bool _isPreConditionsEnable = true;
        public bool IsPreConditionsEnable
        {
            get { return _isPreConditionsEnable; }
            set { Set(() => IsPreConditionsEnable, ref _isPreConditionsEnable, value); }
        }
        #endregion

        #region 第四步

        private StepResultEnum _stepFourResult = StepResultEnum.NotDesided;
        public StepResultEnum StepFourResult
        {
            get { return _stepFourResult; }
            internal set { Set(() => StepFourResult, ref _stepFourResult, value); }
        }

        private string _stepFourSuccessString = string.Empty;
        public string StepFourSuccessString
        {
            get { return _stepFourSuccessString; }
            internal set { Set(() => StepFourSuccessString, ref _stepFourSuccessString, value); }
        }

        private string _stepFourFailString = string.Empty;
        public string StepFourFailString
        {
            get { return _stepFourFailString; }
            internal set { Set(() => StepFourFailString, ref _stepFourFailString, value); }
        }

        /// <summary>
        /// Running log shown in stage four; the gather, pause and debug threads all append to it.
        /// </summary>
        private string _stepFourGatherDetails = string.Empty;
        public string StepFourGatherDetails
        {
            get { return _stepFourGatherDetails; }
            internal set { Set(() => StepFourGatherDetails, ref _stepFourGatherDetails, value); }
        }

        private bool _isInputAnylisis;
        public bool IsInputAnylisis
        {
            get { return _isInputAnylisis; }
            set { Set(() => IsInputAnylisis, ref _isInputAnylisis, value); }
        }

        private string _analysisPath = string.Empty;
        public string AnalysisPath
        {
            get { return _analysisPath; }
            set { Set(() => AnalysisPath, ref _analysisPath, value); }
        }

        /// <summary>
        /// Disabled for a chosen analysis script when the selected custom script has no ParentNode.
        /// </summary>
        private bool _isBingingGatherEnable = true;
        public bool IsBingingGatherEnable
        {
            get { return _isBingingGatherEnable; }
            set { Set(() => IsBingingGatherEnable, ref _isBingingGatherEnable, value); }
        }

        private bool _stepFourIsScriptBinded = false;
        public bool StepFourIsScriptBinded
        {
            get { return _stepFourIsScriptBinded; }
            set { Set(() => StepFourIsScriptBinded, ref _stepFourIsScriptBinded, value); }
        }

        private string _stepFourAnanyzeScriptName = string.Empty;
        public string StepFourAnanyzeScriptName
        {
            get { return _stepFourAnanyzeScriptName; }
            internal set { Set(() => StepFourAnanyzeScriptName, ref _stepFourAnanyzeScriptName, value); }
        }

        private bool _isStartGather = true;//开始采集可以点击
        public bool IsStartGather
        {
            get { return _isStartGather; }
            set { Set(() => IsStartGather, ref _isStartGather, value); }
        }
        /// <summary>
        /// Declared volatile because the gather, pause and debug threads poll it while the UI
        /// thread flips it. True makes startGaher block on autoResetEvent at its next check, and
        /// keeps pauseGather and collectDebugInfo looping.
        /// </summary>
        private volatile bool _isPauseGather = false;//暂停中
        public bool IsPauseGather
        {
            get { return _isPauseGather; }
            set { Set(() => IsPauseGather, ref _isPauseGather, value); }
        }
        /// <summary>
        /// Also tells IsGatherOrAnaylsis whether the running thread is gathering (stop enabled) or
        /// analysing.
        /// </summary>
        private bool _isStopGather = false;//终止采集点击状态
        public bool IsStopGather
        {
            get { return _isStopGather; }
            set { Set(() => IsStopGather, ref _isStopGather, value); }
        }
        private bool _isEnablePause = false;//暂停采集按钮可以点击状态
        public bool IsEnablePause
        {
            get { return _isEnablePause; }
            set { Set(() => IsEnablePause, ref _isEnablePause, value); }
        }
        private bool _isViewGatherTxt = false;//预览采集文本可以点击
        public bool IsViewGatherTxt
        {
            get { return _isViewGatherTxt; }
            set { Set(() => IsViewGatherTxt, ref _isViewGatherTxt, value); }
        }
        private bool _isStartAnalysis = false;//开始分析可以点击
        public bool IsStartAnalysis
        {
            get { return _isStartAnalysis; }
            set { Set(() => IsStartAnalysis, ref _isStartAnalysis, value); }
        }
        #endregion

        #region 第五步

        private StepResultEnum _stepFiveResult = StepResultEnum.NotDesided;
        public StepResultEnum StepFiveResult
        {
            get { return _stepFiveResult; }
            internal set { Set(() => StepFiveResult, ref _stepFiveResult, value); }
        }

        private string _stepFiveSuccessString = string.Empty;
        public string StepFiveSuccessString
        {
            get { return _stepFiveSuccessString; }
            internal set { Set(() => StepFiveSuccessString, ref _stepFiveSuccessString, value); }
        }

        private string _stepFiveFailString = string.Empty;
        public string StepFiveFailString
        {
            get { return _stepFiveFailString; }
            internal set { Set(() => StepFiveFailString, ref _stepFiveFailString, value); }
        }

        /// <summary>
        /// Set by StepFourStopCommand. The gather loop returns at its next check and the helper
        /// threads end their loops; startGaher clears it when the next gather starts.
        /// </summary>
        private bool _isStop;
        public bool IsStop
        {
            get { return _isStop; }
            set { Set(() => IsStop, ref _isStop, value); }
        }
        private ObservableCollection<TabItemWithDataGrid> _multipleDataGrids = new ObservableCollection<TabItemWithDataGrid>();

        public ObservableCollection<TabItemWithDataGrid> MultipleDataGrids
        {
            get { return _multipleDataGrids; }
            set { Set(() => MultipleDataGrids, ref _multipleDataGrids, value); }
        }
        private bool _isStartAnalysisWhenSelectScript;
        public bool IsStartAnalysisWhenSelectScript
        {

            get { return _isStartAnalysisWhenSelectScript; }


            internal set { Set(() => IsStartAnalysisWhenSelectScript, ref _isStartAnalysisWhenSelectScript, value); }
        }

        /// <summary>
        /// True when the selected script has an analysis script: always for frozen scripts, and for
        /// custom scripts only when bound. It is cleared while an analysis runs.
        /// </summary>
        private bool _isDirectlyAnalyze;
        public bool IsDirectlyAnalyze
        {

            get { return _isDirectlyAnalyze; }


            internal set { Set(() => IsDirectlyAnalyze, ref _isDirectlyAnalyze, value); }
        }

        private bool _isShowSelectScriptPopup = false;
        public bool IsShowSelectScriptPopup
        {
            // Reading this flag also sets IsStartAnalysisWhenSelectScript from whether an analysis
            // script name has been picked. The popup's start button therefore follows the name
            // each time the binding reads the flag.
            get
            {
                if (string.IsNullOrEmpty(StepFourAnanyzeScriptName))
                {
                    IsStartAnalysisWhenSelectScript = false;
                }
                else
                {
                    IsStartAnalysisWhenSelectScript = true;
                }
                return _isShowSelectScriptPopup;
            }
            set
            {
                Set(() => IsShowSelectScriptPopup, ref _isShowSelectScriptPopup, value);
            }
        }


        private TabItemWithDataGrid _stepFiveSelectedDataGridItem;
        public TabItemWithDataGrid StepFiveSelectedDataGridItem
        {
            get { return _stepFiveSelectedDataGridItem; }
            set { Set(() => StepFiveSelectedDataGridItem, ref _stepFiveSelectedDataGridItem, value); }
        }
        #endregion

        #endregion

        #region 进度条相关
        private RelayCommand<MouseButtonEventArgs> _clickProgressBarCommand;
        public RelayCommand<MouseButtonEventArgs> ClickProgressBarCommand
        {
            get { return _clickProgressBarCommand ?? (_clickProgressBarCommand = new RelayCommand<MouseButtonEventArgs>(p =>
            {
                var currentStage = ProcessStage;
                // The clicked element's nearest ContentControl ancestor names the stage, for
                // example "Stage2". CheckProcessStageCanClick allows only stages before the
                // current one, and clicks are ignored while a gather or analysis thread runs.
                var source = p.OriginalSource as System.Windows.DependencyObject;
                var stageControl = UiTools.FindAncestor<ContentControl>(source, null);
                if (stageControl == null || !CheckProcessStageCanClick(currentStage, stageControl.Name))
                {
                    return;
                }
                if (IsGatherOrAnaylsis())
                {
                    return;
                }
                IsShowSelectScriptPopup = false;
                if (stageControl != null && stageControl.Name.Any())
                {
                    // Only the last character is passed on, so "Stage2" reaches GotoStage(char) as
                    // '2'.
                    GotoStage(stageControl.Name.Last());
                }
            })); }
        }
        /// <summary>
        /// Progress starts at 5 and moves by 20 per stage, so stage n sits at 5 + 20 × (n − 1): 5,
        /// 25, 45, 65, 85.
        /// </summary>
        private double _progressProgress = 5;
        private const double ProcessStep = 20;
        private const double DefaultProcessProgress = 5;
        #endregion

        #region 第一步相关
        private RelayCommand _stepOneSelectDeviceCommand;
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    var analysisRuntime = new InitRuntime();
                    string gatherFile = "Evlelia.TroubleShooting.Scripts.无线.无线设备内存利用率高问题故障排查.Wireless_V5.analysis.py";
                    analysisRuntime.loadPythonFile(gatherFile);
                    analysisRuntime.GetDPython();
                   
                    try
                    {
                        if (IsGatherOrAnaylsis())
                        {
                            return;
                        }

                        // The dialog receives the current device and a reselect title when a
                        // device is already chosen. On confirmation, the login and version query
                        // run on a worker thread so the UI stays responsive.
                        var page = new SelectDeviceView();
                        var pageVM = page.DataContext as SelectDeviceViewModel;
                        pageVM.InitParam(page, SelectedDevice == null ? "请选择" : "请重新选择", SelectedDevice);
                        if (_notifyService.ShowPopupEx(page))
                        {
                            thread = new Thread(ExecuteOneStep);
                            thread.Priority = ThreadPriority.Normal;
                            thread.Start(pageVM.SelectedDevice);
                          
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        GotoStage(ProcessStage.Stage1);
                        Lgr.Error(ex.Message);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }

        }


        /// <summary>
        /// 上传模块使用数据到服务器
        /// </summary>
        private void UserDataRecordThread()
        {
            /*用户使用模块*/
           _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("故障排查"), "null", Constants.CURR_VERSION);
        }

        /// <summary>
        /// 上传脚本使用数据到服务器
        /// </summary>
        private void UserScriptDataRecordThread(object scriptName)
        {
            /*用户使用脚本数据*/
            _userRecordService.RecordUserData("script_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, Util.Helper.GetScriptID(scriptName.ToString()), "null", Constants.CURR_VERSION);

        }
        
        /// <summary>
        /// 第一步事件
        /// </summary>
        /// <param name="ob"></param>
        public void ExecuteOneStep(object ob)
        {
            // Accepts either a saved Device or the temporary-device dialog's view model and tells
            // them apart with as casts. The session opened here is local: finally logs it out, and
            // later steps open their own sessions.
            NewDeviceCommunication deviceCommuniaction=null;
            try
            {
                StepOneResult = StepResultEnum.Run;
                // The page stays disabled until finally. Any device and script entries still
                // registered from an earlier run are released before the new device is claimed.
                IsPageEnable = false;
                //初始化页面
                deleteResouce(devResId, scrResId);

                //标杆设备分支
                var savedDevice = ob as Device;
                if (savedDevice != null)
                {
                    // A Permanent device entry under a fresh id; if the resource service refuses
                    // it, its message becomes stage one's failure text.
                    devResId = new object();
                    var res = new ResDevice(savedDevice, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_oneStep"), savedDevice.CompositeName));
                    string resMessage = "";
                    if (_resService.TryAddRes(res, ref resMessage))
                    {
                        // Login and the version query both run before SelectedDevice is set, so a
                        // failure leaves the previous selection untouched until the stage-one
                        // reset in the catch blocks.
                        deviceCommuniaction = loginDevice(savedDevice);

                        //继续后续操作
                        getTypeAndVersion(savedDevice, deviceCommuniaction);
                    }
                    else
                    {
                        Lgr.Info(resMessage);
                        GotoStage(ProcessStage.Stage1);
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = resMessage;
                    }
                }
                else
                {
                    var vm = ob as AddTmpDeviceViewModel;
                    // Temporary devices are built with -20 as the first two arguments; later steps
                    // test DeviceId against -20 to choose between the saved and temporary login
                    // paths.
                    var device = new Device(-20, -20, vm.DeviceName, vm.ResultDevice.IP, vm.ResultDevice.LoginMode,
                           vm.ResultDevice.ProxyEnabled, vm.ResultDevice.AdminAccessEnabled, DateTime.Now, 1, false, false);
                    devResId = new object();
                    ResBase res = null;
                    // A console device is registered as a ResDeviceCom keyed by its port name;
                    // network devices are registered as a ResDevice.
                    if ((device.ConnectionType == ConnectionType.Com))
                    {
                        res = new ResDeviceCom(vm.ComVm.Port, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_oneStep"), string.Format("{0}({1})", device.DeviceName, vm.ComVm.Port)));
                    }
                    else
                    {
                        res = new ResDevice(device, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_oneStep"), device.CompositeName));
                    }
                    var resMessage = "";
                    if (_resService.TryAddRes(res, ref resMessage))
                    {
                        //保存账户密码信息
                        tempDevVM.SelectedConnectionType = vm.SelectedConnectionType;
                        // Credentials and console settings are copied field by field into
                        // tempDevVM because later steps log in through it. Every connection view
                        // model is rebuilt, so settings for the connection types not selected are
                        // carried too.
                        tempDevVM.TelnetVm = new TelnetConnectionViewModel(null);
                        tempDevVM.TelnetVm.UserName = vm.TelnetVm.UserName;
                        tempDevVM.TelnetVm.Password = vm.TelnetVm.Password;
                        tempDevVM.TelnetVm.AdminPassword = vm.TelnetVm.AdminPassword;
                        tempDevVM.SshVm = new SshConnectionViewModel(null);
                        tempDevVM.SshVm.UserName = vm.SshVm.UserName;
                        tempDevVM.SshVm.Password = vm.SshVm.Password;
                        tempDevVM.SshVm.AdminPassword = vm.SshVm.AdminPassword;
                        tempDevVM.ComVm = new ConsoleConnectionViewModel(null);
                        tempDevVM.ComVm.Port = vm.ComVm.Port;
                        tempDevVM.ComVm.SelectedBaudRate = vm.ComVm.SelectedBaudRate;
                        tempDevVM.ComVm.SelectedDataBits = vm.ComVm.SelectedDataBits;
                        tempDevVM.ComVm.SelectedParity = vm.ComVm.SelectedParity;
                        tempDevVM.ComVm.SelectedStopBits = vm.ComVm.SelectedStopBits;
                        tempDevVM.DevicePort = vm.DevicePort;
                        tempDevVM.DeviceAddress = vm.DeviceAddress;
                        tempDevVM.DeviceName = vm.DeviceName;
                        tempDevVM.IsProxyEnabled = vm.IsProxyEnabled;
                        tempDevVM.IsAdminEnable = vm.IsAdminEnable;
                        var proxies= new List<DeviceProxy>();
                        foreach (var m in vm.ProxiesVm.ResultProxies)
                        {
                            // Each proxy is rebuilt as a DeviceProxy with id -20, so
                            // tempDevVM.ProxiesVm can be constructed from the list.
                            var proxy = new DeviceProxy(-20, m.ProxyLevel, m.ProxyType, m.LoginMode, m.IP, m.Port,
                                m.UserName, m.Password); 
                            proxies.Add(proxy);
                        }


                        tempDevVM.ProxiesVm = new ProxiesViewModel(proxies, null);

                        deviceCommuniaction = loginDevice(vm);

                        //继续后续操作
                        getTypeAndVersion(device, deviceCommuniaction);
                    }
                    else
                    {
                        Lgr.Info(resMessage);
                        GotoStage(ProcessStage.Stage1);
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = resMessage;
                    }
                }
            }
            catch (EvleliaException ex)
            {
                // Any failure returns the wizard to stage one, whose UpdateStage clears the
                // selected device, type and version; the message becomes stage one's failure text.
                GotoStage(ProcessStage.Stage1);
                Lgr.Error(ex.Message);
                StepOneResult = StepResultEnum.Fail;
                StepOneFailString = ex.Message;
            }
            catch (EvleliaDeviceConnException ex)
            {
                GotoStage(ProcessStage.Stage1);
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                StepOneResult = StepResultEnum.Fail;
                StepOneFailString = string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason);
            }
            catch (Exception ex)
            {
                GotoStage(ProcessStage.Stage1);
                Lgr.Error(ex.Message);
                StepOneResult = StepResultEnum.Fail;
                StepOneFailString = ex.Message;
            }
            finally
            {
                // Runs on success too. The session is closed, the step-two Next command
                // re-evaluates CanExecute on the UI thread, and only the device entry is released,
                // since this step registers no script.
                if (deviceCommuniaction != null)
                {
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException ex)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { StepTwoNextStepCommand.RaiseCanExecuteChanged(); }));
                deleteResouce(devResId);
                IsPageEnable = true;
            }
        }

        /// <summary>
        /// 获取设备类型和版本
        /// </summary>
        /// <param name="obj">设备对象</param>
        /// <param name="deviceCommuniaction">设备连接对象</param>
        private void getTypeAndVersion(Object obj, NewDeviceCommunication deviceCommuniaction)
        {
            try
            {
                var cmd = "display version";
                // The analysis service returns the version in slot 0 and the type in slot 1. If
                // either is missing the output was not recognised, so stage one fails and the raw
                // output is logged.
                string str = deviceCommuniaction.ExecCmd(cmd, 20);
                string[] result = _analysisEcoService.GetDeviceTypeAndVersion(str);
                if (result[0] == null || result[1] == null)
                {
                    Lgr.Error("匹配失败的型号版本回显" + str);
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
                }
                else
                {
                    deviceVersion = result[0];
                    deviceType = result[1];
                    Lgr.Info("提取到设备型号：" + deviceType + "     提取到设备版本：" + deviceVersion);
                    // A fresh Python runtime is created for each accepted device, so scripts
                    // loaded for an earlier device do not carry over. Stage two is entered last,
                    // and its UpdateStage clears any previously chosen script.
                    pythonRuntime = new InitRuntime();
                    SelectedDevice = (Device)obj;
                    StepOneResult = StepResultEnum.Success;
                    StepOneSuccessString = SelectedDevice.DeviceName;
                    GotoStage(ProcessStage.Stage2);
                }
            }
            catch(EvleliaException ex)
            {
                throw ex;
            }
            catch (EvleliaDeviceConnException ex)
            {
                throw ex;
            }
        }

        private RelayCommand _stepOneCreateTempDeviceCommand;
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                return _stepOneCreateTempDeviceCommand ?? (_stepOneCreateTempDeviceCommand = new RelayCommand(() =>
                {
                    if (IsGatherOrAnaylsis())
                    {
                        return;
                    }
                    try
                    {
                        // Same flow as selecting a saved device, but the worker receives the
                        // dialog's view model, which ExecuteOneStep turns into a device with id
                        // -20.
                        var page = new AddTmpDeviceView();
                        var pageVM = page.DataContext as AddTmpDeviceViewModel;
                        pageVM.InitParam(page, "创建临时设备");
                        if (_notifyService.ShowPopupEx(page))
                        {
                            thread = new Thread(ExecuteOneStep);
                            thread.Priority = ThreadPriority.Normal;
                            thread.Start(pageVM);
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        GotoStage(ProcessStage.Stage1);
                        Lgr.Error(ex.Message);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }


                }));
            }
        }
        #endregion

        #region 第二步相关
        private RelayCommand _stepTwoSelectScriptCommand;
        public RelayCommand StepTwoSelectScriptCommand
        {
            get
            {
                return _stepTwoSelectScriptCommand ?? (_stepTwoSelectScriptCommand = new RelayCommand(() =>
                {
                    if (IsGatherOrAnaylsis())
                    {
                        return;
                    }
                    try
                    {
                        var page = new SelectScriptView();
                        var pageVM = page.DataContext as SelectScriptViewModel;
                        pageVM.InitParams(page, SelectedScript == null ? "请选择" : "重新选择", SelectedScript);
                        // ExecuteTwoStep runs on the UI thread here; afterwards any device or
                        // script entries are released whatever the outcome.
                        if (_notifyService.ShowPopupEx(page))
                        {
                            ExecuteTwoStep(pageVM.SelectedScript);
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        GotoStage(ProcessStage.Stage2);
                        Lgr.Error(ex.Message);
                        StepTwoResult = StepResultEnum.Fail;
                        StepTwoFailString = ex.Message;
                    }
                    finally
                    {
                        deleteResouce(devResId, scrResId);
                    }
                }));
            }
        }

        public void ExecuteTwoStep(GatherScriptBase selectScript)
        {
            try
            {
                // Entering stage two first clears the previous script and all stage-three data
                // through UpdateStage; only then is the new selection applied.
                GotoStage(ProcessStage.Stage2);
                // For a frozen script, Python maps the stage-one type and version to one of the
                // script's device folders. A folder missing from TypeDic means the script does not
                // support this device, and stage two fails.
                if (selectScript.ScriptType.Equals(ScriptType.Frozen))
                {
                    //获取设备的路径 如果报错，认为这个型号不支持这个故障类型。
                    var deviceName = _iCallPythonService.GetGatherPath(selectScript.ScriptDir, deviceType, deviceVersion, pythonRuntime);
                    Lgr.Debug("deviceName:" + deviceName);

                    var selectScriptTemp = (GatherScriptFrozen)selectScript;
                    foreach (var k in selectScriptTemp.TypeDic.Keys)
                    {
                        Lgr.Debug("key:" + k);
                    }
                    if (!selectScriptTemp.TypeDic.ContainsKey(deviceName))
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.DIR_NOT_MATCH);
                    }
                    //上传用户数据
                    Thread thread = new Thread(UserDataRecordThread);
                    thread.Start();
                    //上传脚本数据
                    Thread scriptDataThread = new Thread(UserScriptDataRecordThread);
                    scriptDataThread.Start(selectScript.ScriptName);
                    //确认后的显示界面
                    var gatherTypeList = new List<string>();
                    foreach (var k in selectScriptTemp.TypeDic)
                    {
                        gatherTypeList.Add(k.Key);
                    }
                    //采集脚本路径
                    gatherPath = selectScriptTemp.ScriptDir+ "." + deviceName;
                    // gatherPath stays dotted: ScriptDir "a.b" with folder "V5" gives "a.b.V5" and
                    // checkCpuPath "a.b.V5.checkCpuMemory.py". The .gather.txt suffix is added
                    // later, where a file is read.
                    checkCpuPath = gatherPath + ".checkCpuMemory.py";
                    //初始化校验cpu&内存的python脚本
                    pythonRuntime.loadPythonFile(checkCpuPath);
                    // Direct analysis is always enabled for frozen scripts. The selection is
                    // applied only after the device check and runtime load have succeeded.
                    IsDirectlyAnalyze = true;
                    SelectedScript = selectScriptTemp;
                }
                else
                {
                    // A custom script is a folder holding gather.txt and checkCpuMemory.py side by
                    // side. It becomes the selection before its check script loads, and direct
                    // analysis follows whether it is bound to an analysis script.
                    SelectedScript = selectScript;
                    gatherPath = SelectedScript.ScriptDir + "\\gather.txt";
                    checkCpuPath = gatherPath.Replace("gather.txt", "checkCpuMemory.py");
                    pythonRuntime.loadPythonFile(checkCpuPath);
                    if (!((GatherScriptCustom)SelectedScript).IsBoundToAnalyzeScript)
                    {
                        //如果没有绑定分析脚本则不禁用单步执行
                        IsDirectlyAnalyze = false;
                    }
                    else
                    {
                        //如果已经绑定分析脚本则禁用单步执行
                        IsDirectlyAnalyze = true;
                    }
                }
 
                //初始化页面
                IsRepeatNextStep = false;
                // With IsRepeatNextStep cleared just above, the first Next after this selection
                // keeps the paths computed here; later Nexts rebuild them.
                StepTwoResult = StepResultEnum.Success;
                StepTwoSuccessString = SelectedScript.ScriptName;
            }
            catch (EvleliaException ex)
            {
                GotoStage(ProcessStage.Stage2);
                Lgr.Error(ex.Message);
                StepTwoResult = StepResultEnum.Fail;
                StepTwoFailString = ex.Message;
            }
        }

        private RelayCommand _stepTwoCheckCloudChartCommand;
        public RelayCommand StepTwoCheckCloudChartCommand
        {
            get
            {
                return _stepTwoCheckCloudChartCommand ?? (_stepTwoCheckCloudChartCommand = new RelayCommand(() =>
                {

                    if (SelectedScript != null && SelectedScript.ScriptType == ScriptType.Frozen)
                    {
                        try
                        {
                            //云图
                            string ImagePath = SelectedScript.ScriptDir + ".CloundView.png";
                            // Only frozen scripts have a cloud chart, found at ScriptDir plus
                            // ".CloundView.png". A EvleliaException while opening it shows an
                            // informational notice instead of an error.
                            var page = new CheckCloudChartView();
                            var pageVM = new CheckCloudChartViewModel();
                            page.DataContext = pageVM;
                            pageVM.InitParams(page, ImagePath, SelectedScript.ScriptName);

                            _notifyService.ShowPopup(page);
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex.Message);
                            _notifyService.ShowInfo("云图正在开发中，敬请期待！", "通知", null);
                        }
                    }
                }));
            }
        }

        private RelayCommand _stepTwoPrevScriptCommand;
        public RelayCommand StepTwoPrevScriptCommand
        {
            get
            {
                return _stepTwoPrevScriptCommand ?? (_stepTwoPrevScriptCommand = new RelayCommand(() =>
                {
                    if (SelectedScript != null)
                    {
                        try
                        {
                            if (SelectedScript.ScriptType == ScriptType.Frozen)
                            {
                                var selectScriptTemp = (GatherScriptFrozen)SelectedScript;
                                // A non-empty list in the first TypeDic entry means role
                                // subfolders: each role gets its own tab, read from
                                // ScriptDir.<key>.<role>.gather.txt. Otherwise one tab shows
                                // ScriptDir.<key>.gather.txt. The first key is used here, not the
                                // folder matched to the device.
                                if (selectScriptTemp.TypeDic.First().Value.Count > 0)
                                {
                                    var scriptDetails = new ObservableCollection<ScriptDetail>();
                                    var typeNames = selectScriptTemp.TypeDic.First().Value;
                                    foreach (var t in typeNames)
                                    {
                                        var scriptDetail = new ScriptDetail();
                                        scriptDetail.TargetDeviceType = t+".gather.txt";
                                        scriptDetail.ScriptContent = util.readGatherCmd(selectScriptTemp.ScriptDir + "." + selectScriptTemp.TypeDic.First().Key + "." + t+".gather.txt");
                                        scriptDetails.Add(scriptDetail);
                                    }
                                    var page = new CheckFrozenScriptView();
                                    var pageVM = page.DataContext as CheckFrozenScriptViewModel;
                                    pageVM.InitParams(page, scriptDetails, "预览脚本");
                                    _notifyService.ShowPopup(page);
                                }
                                else
                                {
                                    var scriptDetails = new ObservableCollection<ScriptDetail>();
                                    var scriptDetail = new ScriptDetail();
                                    scriptDetail.TargetDeviceType = "gather.txt";
                                    scriptDetail.ScriptContent = util.readGatherCmd(selectScriptTemp.ScriptDir + "." + selectScriptTemp.TypeDic.First().Key+".gather.txt");
                                    scriptDetails.Add(scriptDetail);
                                    var page = new CheckFrozenScriptView();
                                    var pageVM = page.DataContext as CheckFrozenScriptViewModel;
                                    pageVM.InitParams(page, scriptDetails, "预览脚本");
                                    _notifyService.ShowPopup(page);
                                }
                            }
                            else if (SelectedScript.ScriptType == ScriptType.Custom)
                            {
                                // A custom script previews its single gather.txt in the custom
                                // preview dialog.
                                var scriptDetail = new ScriptDetail();
                                scriptDetail.TargetDeviceType = SelectedScript.ScriptName;
                                scriptDetail.ScriptContent = util.readGatherCmd(SelectedScript.ScriptDir + "\\gather.txt");
                                var page = new CheckCustomScriptView();
                                var pageVM = page.DataContext as CheckCustomScriptViewModel;
                                pageVM.InitParams(page, scriptDetail, "预览脚本");
                                _notifyService.ShowPopup(page);
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            Lgr.Error(ex.Message);
                            _notifyService.ShowError(ex.Message, "错误", null);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.ToString());
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.VIEW_GATHER_CONTENT_FAILED), "错误", null);
                        }
                    }
                }));
            }
        }

        private RelayCommand _stepTwoSelectTempScriptCommand;
        public RelayCommand StepTwoSelectTempScriptCommand
        {
            get
            {
                return _stepTwoSelectTempScriptCommand ?? (_stepTwoSelectTempScriptCommand = new RelayCommand(() =>
                {
                    if (IsGatherOrAnaylsis())
                    {
                        return;
                    }
                    try
                    {
                        FolderBrowserDialog folder = new FolderBrowserDialog();
                        DialogResult result = folder.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            // The folder's last path segment becomes the script name.
                            string ScriptDir = folder.SelectedPath.Trim();
                            string ScriptName = ScriptDir.Split('\\').Last();

                            DirectoryInfo folderInfo = new DirectoryInfo(ScriptDir);
                            FileInfo[] fileInfo = folderInfo.GetFiles();
                            GatherScriptCustom SelectTempScript;
                            // Exactly five files in the folder is taken to mean that gather and
                            // analysis scripts are both present, and the folder is validated as a
                            // complete group. Any other count is validated as a gather-only group,
                            // and the script is left unbound.
                            if (fileInfo.Length == 5)
                            {
                                //采集和分析脚本都存在
                                _scriptManagerService.checkGatherScriptsGroup(ScriptDir);
                                SelectTempScript = new GatherScriptCustom(ScriptName, ScriptDir, "已绑定分析脚本", null);
                                SelectTempScript.IsBoundToAnalyzeScript = true;

                            }
                            else
                            {
                                _scriptManagerService.checkGatherScriptsGroup_notAnalysis(ScriptDir);
                                SelectTempScript = new GatherScriptCustom(ScriptName, ScriptDir, "暂时没绑定分析脚本", null); 
                                SelectTempScript.IsBoundToAnalyzeScript = false;
                            }
                            // The folder is wrapped as a custom script and goes through
                            // ExecuteTwoStep like a managed one, so it becomes SelectedScript, not
                            // SelectedTempScript.
                            ExecuteTwoStep(SelectTempScript);
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        GotoStage(ProcessStage.Stage2);
                        Lgr.Error(ex.Message);
                        StepTwoResult = StepResultEnum.Fail;
                        StepTwoFailString = ex.Message;
                    }
                    finally
                    {
                        deleteResouce(devResId, scrResId);
                    }
                }));
            }
        }

        private RelayCommand _stepTwoNextStepCommand;

        /// <summary>
        /// False only for the first Next after a script is chosen. Once it is true,
        /// startPreCondition recomputes gatherPath and checkCpuPath from the script, undoing the
        /// .gather.txt suffix or role-specific path left by an earlier pass.
        /// </summary>
        private bool IsRepeatNextStep = false;

        /// <summary>
        /// 采集前置条件
        /// </summary>
        private bool IsExistsPreConditions(string path, string step)
        {
            try
            {

                // A frozen script with role subfolders always has a stage-three prompt, the role
                // choice, so "step2" returns true without reading any file. Otherwise a frozen
                // base path is suffixed ("a.b.V5" becomes "a.b.V5.gather.txt"), and the sibling
                // "a.b.V5.preCondition.txt" is read.
                if (SelectedScript.ScriptType.Equals(ScriptType.Frozen) && step.Equals("step2"))
                {
                    var temp = (GatherScriptFrozen)SelectedScript;
                    if (temp.TypeDic.First().Value.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        if (!StringOps.endswith(path, ".gather.txt"))
                        {
                            path = path + ".gather.txt";
                        }
                    }
                }
                var strs = _iprPreContionService.ReadPreCondition(path.Replace("gather.txt", "preCondition.txt"));
                // Side effect: the parsed prompts replace preConditionDic. At least one line in
                // the first step means there are preconditions. An empty dictionary makes First
                // throw; that lands in the generic catch, which raises a EvleliaException.
                preConditionDic = (Dictionary<int, List<string>>)strs[0];
                if (preConditionDic.First().Value.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PRECONDITION_ERROR);

                return true;
            }
        }
        private List<CommandItem> getCmdItemList(string path, string step)
        {
            try
            {

                if (SelectedScript.ScriptType.Equals(ScriptType.Frozen) && step.Equals("step2"))
                {
                    if (!StringOps.endswith(path, ".gather.txt"))
                    {
                        path = path + ".gather.txt";
                    }
                }
                var result = new List<CommandItem>();

                // Only the first gather block is used, since callers reach this only when there
                // are no preconditions to choose a block. Every line must parse into a CommandItem
                // or the whole list fails, and the raw lines also replace gatherList.
                gatherList = _iprPreContionService.ReadGather(path).First().Value;
                foreach (var g in gatherList)
                {
                    var gT = util.parseCommandItem(g);
                    if (gT == null)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PARSE_COMMANDSTR_FAILED), g));
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PARSE_GATHER_CMD_ERROR);
                    }
                    result.Add(gT);
                }
                return result;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.READ_GATHER_TXT_FAILED);
                return null;
            }
        }



        public RelayCommand StepTwoNextStepCommand
        {
            get
            {
                return _stepTwoNextStepCommand ?? (_stepTwoNextStepCommand = new RelayCommand(() =>
                {
                    if (IsGatherOrAnaylsis())
                    {
                        return;
                    }
                    bool lockTaken = false;
                    try
                    {
                        IsPreConditionsEnable = true;
                        // The UI thread holds the instance lock until finally. The
                        // startPreCondition thread started below therefore blocks at its own
                        // Monitor.Enter until this handler returns, and the same lock keeps a
                        // gather from starting while prompts are built. If a worker already
                        // holds the lock, the click returns at once.
                        Monitor.TryEnter(this, ref lockTaken);
                        if (!lockTaken)
                        {
                            return;
                        }
                        //1.清空资源
                        deleteResouce(devResId, scrResId);
                        //2.校验前置条件是否为空
                        if (!IsExistsPreConditions(gatherPath, "step2"))
                        {
                            // No preconditions: the first gather block is parsed right away, stage
                            // three is marked done with its prompt blocks cleared, and stage four
                            // opens.
                            gatherCmdList = getCmdItemList(gatherPath, "step2");
                            StepThreeResult = StepResultEnum.Success;
                            StepThreeSuccessString = "完成";
                            //清空前置条件
                            ClearStepThreePreConditions();
                            GotoStage(ProcessStage.Stage4);
                            return;
                        }

                        bool _isChoice = false;
                        saveStepsDic.Clear();
                        // _isChoice tells the worker whether to recompute the script paths; only
                        // the first Next after a script selection skips that.
                        if (IsRepeatNextStep)
                        {
                            _isChoice = true;
                        }
                        IsRepeatNextStep = true;
                        //3.开启线程
                        Thread mythread = new Thread(startPreCondition)
                        {
                            Priority = ThreadPriority.Normal
                        };
                        mythread.Start(_isChoice);
                    }
                    catch (EvleliaException ex)
                    {
                        _notifyService.ShowError(ex.Message, "错误", null);
                        return;
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(this);
                        }
                    }
                }, () =>
                {

                    // Enabled once a script is selected; ExecuteOneStep raises CanExecuteChanged
                    // when it ends.
                    return SelectedScript != null;
                }));
            }
        }

        private void startPreCondition(object obj)
        {
            NewDeviceCommunication deviceCommuniaction = null;
            try
            {
                // Holds the instance lock for the whole run. It acquires the lock after
                // StepTwoNextStepCommand releases it and gives it up in finally.
                Monitor.Enter(this);
                IsPageEnable = false;
                StepThreeResult = StepResultEnum.Run;

                if (((bool)obj))
                {
                        if (SelectedScript.ScriptType.Equals(ScriptType.Frozen))
                        {
                            var deviceName = _iCallPythonService.GetGatherPath(SelectedScript.ScriptDir, deviceType, deviceVersion, pythonRuntime);
                            gatherPath = SelectedScript.ScriptDir  +"."+ deviceName;
                            checkCpuPath = gatherPath + ".checkCpuMemory.py";

                        }
                        else
                        {
                            gatherPath = SelectedScript.ScriptDir + "\\gather.txt";
                            checkCpuPath = gatherPath.Replace("gather.txt", "checkCpuMemory.py");
                        }
                }
                

                //登陆设备
                //如果是标杆设备
                if (SelectedDevice.DeviceId != -20)
                {
                    // Saved devices log in from their stored settings; temporary ones (id -20) log
                    // in from tempDevVM.
                    deviceCommuniaction = loginDevice(SelectedDevice);
                }
                //如果是临时设备
                else
                {
                    deviceCommuniaction = loginDevice(tempDevVM);
                }



                //检查设备类型和版本是否有变
                CommandUtil.DeviceStatusEnum deviceGetResult = util.CheckDeviceStatus(deviceCommuniaction, deviceType, deviceVersion);
                // The live device is compared with stage one's type and version. A device that is
                // down, or that now reports something else, fails stage three before anything is
                // registered.
                if (deviceGetResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.DEVICE_ISDOWN);
                }
                else if (deviceGetResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.DEVICE_ISCHANGE);
                }


                //添加资源
                devResId = new object();
                // Device and script are registered under fresh ids. On success they stay
                // registered while the user answers the prompts, and confirmStart or a failure
                // path releases them.
                ResBase res = null;
                if ((SelectedDevice.DeviceId == -20) && (SelectedDevice.ConnectionType == ConnectionType.Com))
                {
                    res = new ResDeviceCom(tempDevVM.ComVm.Port, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_threeStep_dev"), string.Format("{0}({1})", SelectedDevice.DeviceName, tempDevVM.ComVm.Port)));
                }
                else
                {
                    res = new ResDevice(SelectedDevice, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_threeStep_dev"), SelectedDevice.CompositeName));
                }
                var resMessage = "";
                scrResId = new object();
                var scriptRes = new ResScript(SelectedScript, scrResId, ResUsageType.Temporary, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_threeStep_scr"), SelectedScript.ScriptName));
                var scriptResMessage = "";
                if (_resService.TryAddRes(res, ref resMessage))
                {
                    // The script entry is added without checking its result; only the device entry
                    // decides whether the step proceeds.
                    _resService.TryAddRes(scriptRes, ref scriptResMessage);
                    //检验内存和Cpu利用率是否满足要求

                    bool IsCpuUseful = _iprPreContionService.ISCPURate(deviceCommuniaction, pythonRuntime);
                    // Both checks use the checkCpuMemory script loaded in stage two and both must
                    // pass. The failure text tells whether the CPU check, the memory check or both
                    // failed.
                    bool IsMemoryUseful = _iprPreContionService.ISMemoryRate(deviceCommuniaction, pythonRuntime);
                    if (IsCpuUseful && IsMemoryUseful != false)
                    {
                        //0.初始化
                        if (sendList.Count != 0)
                        {
                            sendList.RemoveRange(0, sendList.Count);
                        }
                        //1.1如果是冻结脚本且有角色文件夹，读preCondition.txt获取role
                        if (SelectedScript.ScriptType.Equals(ScriptType.Frozen))
                        {
                            //1.如果是冻结脚本且有角色文件夹，读preCondition.txt获取role

                            GatherScriptFrozen frozenScript = (GatherScriptFrozen)SelectedScript;
                            // Role subfolders: the first prompt is a single combo box keyed
                            // "^^role" listing the role names, shown as small step 0. Choosing a
                            // role selects the preCondition and gather files in confirmStart.
                            if (frozenScript.TypeDic.First().Value.Count > 0)
                            {
                                Lgr.Debug("如果存在角色文件夹");
                                var firstinfo = new TransferInfo();
                                firstinfo.keyName = "^^role";
                                firstinfo.label = "请选择设备角色";
                                firstinfo.type = "comboBox";
                                firstinfo.valueList = new List<string>();
                                foreach (var p in frozenScript.TypeDic.First().Value)
                                {
                                    firstinfo.valueList.Add(p);
                                }
                                sendList.Add(firstinfo);

                                // The collection is replaced through the Dispatcher because this
                                // code runs on a worker thread.
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {

                                    ResetStepThreePreConditions(StepThreeFirstSmallStemp(sendList));
                                }));

                                GotoStage(ProcessStage.Stage3);
                            }
                            //1.2如果是冻结脚本且没有角色文件夹或自定义脚本
                            //读preCondition.txt获取数据
                            else
                            {
                                Lgr.Debug("bu存在角色文件夹");
                                // The endswith test keeps the suffix from being added twice when
                                // the path already carries it.
                                if (!StringOps.endswith(gatherPath, ".gather.txt"))
                                {
                                    gatherPath = gatherPath + ".gather.txt";
                                }
                                pythonRuntime.loadPythonFile(gatherPath.Replace("gather.txt", "preCondition.py"));

                                // ReadPreCondition returns the step-keyed prompt lines at index 0
                                // and the post-collection lines at index 1.
                                var strs = _iprPreContionService.ReadPreCondition(gatherPath.Replace("gather.txt", "preCondition.txt"));
                                preConditionDic = (Dictionary<int, List<string>>)strs[0];
                                postCollectionList = (List<string>)strs[1];

                                //读取gather命令

                                gatherDic = _iprPreContionService.ReadGather(gatherPath);

                                //2.1获且替换值
                                var result = preConditionDic[1];
                                // Each step-one line becomes a prompt. GetCondition may run device
                                // commands and the preCondition script to fill its choices, with
                                // receiveList passed as the earlier answers.
                                foreach (var r in result)
                                {
                                    var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, receiveList,
                                       pythonRuntime);
                                    sendList.Add(transfer);
                                }

                                //检查选择框的类型
                                checkTransferType(sendList);

                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    ResetStepThreePreConditions(StepThreeFirstSmallStemp(sendList));
                                }));

                                GotoStage(ProcessStage.Stage3);
                            }
                        }
                        else
                        {
                            //1.初始化脚本文件
                            if (!_iprPreContionService.isFileExists(gatherPath.Replace("gather.txt", "preCondition.txt")))
                            {
                                // A custom script must have a preCondition.txt next to its
                                // gather.txt. Without one, the wizard returns to stage two and
                                // releases the entries just added; the same holds for a missing
                                // gather file below.
                                initPageIfError(ProcessStage.Stage2);
                                deleteResouce(devResId, scrResId);
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PRECONDITION_TXT_NOTEXISTS));
                                StepThreeResult = StepResultEnum.Fail;
                                StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PRECONDITION_TXT_NOTEXISTS);
                                return;
                            }
                            pythonRuntime.loadPythonFile(gatherPath.Replace("gather.txt", "preCondition.py"));

                            var strs = _iprPreContionService.ReadPreCondition(gatherPath.Replace("gather.txt", "preCondition.txt"));
                            preConditionDic = (Dictionary<int, System.Collections.Generic.List<string>>)strs[0];
                            postCollectionList = (List<string>)strs[1];
                            //2.读gather文件
                            if (!_iprPreContionService.isFileExists(gatherPath))
                            {
                                initPageIfError(ProcessStage.Stage2);
                                deleteResouce(devResId, scrResId);
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHER_FILE_NOTEXISTS));
                                StepThreeResult = StepResultEnum.Fail;
                                StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHER_FILE_NOTEXISTS);
                                return;
                            }
                            gatherDic = _iprPreContionService.ReadGather(gatherPath);

                            //2.1获取替换值
                            var result = preConditionDic[1];
                            foreach (var r in result)
                            {
                                var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, receiveList,
                                    pythonRuntime);
                                sendList.Add(transfer);
                            }

                            //检查选择框的类型
                            checkTransferType(sendList);
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ResetStepThreePreConditions(StepThreeFirstSmallStemp(sendList));
                            }));

                            GotoStage(ProcessStage.Stage3);
                        }
                    }
                    else
                    {
                        initPageIfError(ProcessStage.Stage2);
                        deleteResouce(devResId, scrResId);
                        StepThreeResult = StepResultEnum.Fail;
                        if (!IsCpuUseful && !IsMemoryUseful)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CPU_MEMORY_RATE_HIGH));
                            StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CPU_MEMORY_RATE_HIGH);
                        }
                        else if (!IsCpuUseful)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CPU_RATE_HIGH));
                            StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CPU_RATE_HIGH);
                        }
                        else
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.MEMORY_RATE_HIGH));
                            StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.MEMORY_RATE_HIGH);
                        }

                    }
                }
                else
                {

                    // The device could not be claimed, so nothing was registered here; only the
                    // refusal message is shown.
                    initPageIfError(ProcessStage.Stage2);

                    Lgr.Error(resMessage);
                    StepThreeResult = StepResultEnum.Fail;
                    StepThreeFailString = resMessage;
                }
            }
            catch (EvleliaException ex)
            {
                // Every failure returns to stage two's layout through initPageIfError, which keeps
                // the device and script but drops precondition data.
                initPageIfError(ProcessStage.Stage2);
                deleteResouce(devResId, scrResId);
                Lgr.Error(ex.Message);
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = ex.Message;
            }
            catch (EvleliaDeviceConnException ex)
            {
                initPageIfError(ProcessStage.Stage2);
                deleteResouce(devResId, scrResId);
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason);
            }
            catch (Exception ex)
            {
                initPageIfError(ProcessStage.Stage2);
                deleteResouce(devResId, scrResId);
                Lgr.Error(ex.ToString());
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = "操作失败";
            }
            finally
            {
                //退出设备
                if (deviceCommuniaction != null)
                {
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException ex)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
                // A result still at Run means prompts were shown and no outcome is known yet, so
                // the step goes back to NotDesided until the user confirms.
                if (StepThreeResult == StepResultEnum.Run)
                {
                    StepThreeResult = StepResultEnum.NotDesided;
                }
                IsPageEnable = true;
                Monitor.Exit(this);
            }
        }

        private RelayCommand<PreConditionUi> _StepThreeConfrimSmallStepCommand;
        /// <summary>
        /// 第三大步中每个小步的提交命令
        /// </summary>
        public RelayCommand<PreConditionUi> StepThreeConfrimSmallStepCommand
        {
            get
            {
                // Runs with the block's answers and its small-step number; the constructor also
                // routes PcUiConfirmedMessage here.
                return _StepThreeConfrimSmallStepCommand ??
                       (_StepThreeConfrimSmallStepCommand =
                           new RelayCommand<PreConditionUi>((p) => { StepThreeConfirmSmallStep(p.Results, p.Step); }));
            }
        }

        private void StepThreeConfirmSmallStep(List<TransferInfo> infos, int step)
        {
            foreach (var info in infos)
            {
                // Every answer needs a non-empty first value; otherwise the user is notified and
                // nothing changes.
                if (info.valueList == null || info.valueList.Count == 0 || info.valueList[0] == null || info.valueList[0].Equals(""))
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PRE_CONDITION_NOT_NULL), "通知", null);
                    return;
                }
            }
            if (IsGatherOrAnaylsis())
            {
                return;
            }

            //点击四五步结果变为待判断
            StepFourEnabled = false;
            StepFiveEnabled = false;
            StepFourResult = StepResultEnum.NotDesided;
            StepFiveResult = StepResultEnum.NotDesided;
            ShallExpandStepFour = false;
            ShallExpandStepFive = false;
            //清除对应的该步骤之后的所有对话框的值
            StepThreeResult = StepResultEnum.Run;
            IsPageEnable = false;
            //删除在此部分之后的所有部分
            for (int i = 0; i < StepThreePreConditions.Count; i++)
            {
                // Blocks for later small steps are removed. The index steps back after each
                // removal because the collection shifts left.
                if (StepThreePreConditions[i].Step > step)
                {
                    RemoveStepThreePreCondition(i);
                    i--;
                }
            }


            // The step number and its answers travel to the worker as a one-entry dictionary.
            var stepAnswers = new Dictionary<int, System.Collections.Generic.List<TransferInfo>>();
            stepAnswers.Add(step, infos);
            thread = new Thread(confirmStart);
            thread.Start(stepAnswers);
        }

        private void confirmStart(object obj)
        {
            NewDeviceCommunication deviceCommuniaction = null;

            try
            {
                int max = -1;

                var stepAnswers = (Dictionary<int, System.Collections.Generic.List<TransferInfo>>)obj;
                //0.初始化
                if (receiveList.Count != 0)
                {
                    receiveList.RemoveRange(0, receiveList.Count);
                }

                if (sendList.Count != 0)
                {
                    sendList.RemoveRange(0, sendList.Count);
                }
                // receiveList is re-pointed at this block's answers after the previous lists were
                // emptied in place.
                receiveList = stepAnswers.Values.First();
                int step = stepAnswers.Keys.First();

                //登陆设备
                //如果是标杆设备
                if (SelectedDevice.DeviceId != -20)
                {
                    deviceCommuniaction = loginDevice(SelectedDevice);
                }
                //如果是临时设备
                else
                {
                    deviceCommuniaction = loginDevice(tempDevVM);
                }

                // A lone "^^role" answer is the role choice from small step 0; it starts a new
                // precondition chain for that role.
                if (receiveList.Count == 1 && receiveList[0].keyName.Equals("^^role"))
                {
                    //开采集脚本
                    if (receiveList[0].valueList.Count != 1)
                    {
                        // Exactly one role must be chosen; any other count fails stage three and
                        // releases the entries.
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_ROLE_ERROR));
                        StepThreeResult = StepResultEnum.Fail;
                        StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_ROLE_ERROR);
                        deleteResouce(devResId, scrResId);
                        return;
                    }
                    GatherScriptFrozen temp = (GatherScriptFrozen)SelectedScript;
                    // Role files sit one level deeper: ScriptDir "a.b", device folder "V5" and role
                    // "core" give "a.b.V5.core.gather.txt".
                    var deviceName = _iCallPythonService.GetGatherPath(temp.ScriptDir, deviceType, deviceVersion, pythonRuntime);
                    gatherPath = temp.ScriptDir + "." + deviceName + "." + receiveList[0].valueList[0] + ".gather.txt";
                    //1.1判断有没有前置条件
                    if (!IsExistsPreConditions(gatherPath, "step3"))
                    {
                        // A role without preconditions goes straight to stage four with its first
                        // gather block.
                        gatherCmdList = getCmdItemList(gatherPath, "step3");

                        StepThreeResult = StepResultEnum.Success;
                        StepThreeSuccessString = "完成";
                        deleteResouce(devResId, scrResId);
                        GotoStage(ProcessStage.Stage4);
                        return;
                    }

                    pythonRuntime.loadPythonFile(gatherPath.Replace("gather.txt", "preCondition.py"));
                    var strs = _iprPreContionService.ReadPreCondition(gatherPath.Replace("gather.txt", "preCondition.txt"));
                    preConditionDic = (Dictionary<int, System.Collections.Generic.List<string>>)strs[0];
                    postCollectionList = (List<string>)strs[1];

                    gatherDic = _iprPreContionService.ReadGather(gatherPath);
                    //2.1获且替换值
                    var result = preConditionDic[1];
                    foreach (var r in result)
                    {
                        var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, receiveList,
                           pythonRuntime);
                        //判断是否没有提取到值
                        if (transfer.valueList.Count == 1 && transfer.valueList[0].Equals(""))
                        {
                            // A prompt whose extraction gave only an empty string is dropped. If
                            // it is the step's only prompt, it becomes instead a notify message
                            // that the user just acknowledges.
                            if (result.Count == 1)
                            {
                                transfer.type = "notify";
                                transfer.label = "在命令回显中没有提取到" + transfer.keyName + "的值，请点击【确定】按钮继续。";
                                transfer.valueList = new List<string>();
                            }
                            else
                            {
                                continue;
                            }
                        }
                        sendList.Add(transfer);
                    }


                    // If every prompt was dropped, a "^^^^none" notify placeholder keeps the step
                    // confirmable so the chain can continue.
                    if (sendList.Count == 0)
                    {
                        var transf = new TransferInfo();
                        transf.keyName = "^^^^none";
                        transf.type = "notify";
                        transf.label = "这个步骤没有提取到前置条件值，请点击【确定】按钮继续。";
                        transf.valueList = new List<string>();
                        sendList.Add(transf);
                    }

                    //检查选择框的类型
                    saveStepsDic.Clear();
                    // Saved answers were just cleared because a role choice restarts the chain.
                    // The prompt types are validated before the block, numbered step + 1 = 1, is
                    // shown.
                    checkTransferType(sendList);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepThreePreConditions.Add(new PreConditionUi(step + 1, sendList));
                    }));

                }
                else
                {
                    //1.1如果有保存之前步骤，删除下一步在保存中的数据
                    max = preConditionDic.Keys.Last();
                    // max is the last key of preConditionDic, taken as the final small step. Saved
                    // answers from this step onward are discarded, stopping at the first missing
                    // step: with steps 1 to 4 saved, confirming step 2 again drops 2, 3 and 4.
                    for (int laterStep = step; laterStep <= max; laterStep++)
                    {
                        if (saveStepsDic.ContainsKey(laterStep))
                        {
                            saveStepsDic.Remove(laterStep);
                        }
                        else
                        {
                            break;
                        }
                    }
                    //1.2保存当前步骤用户的选择
                    var info = new List<TransferInfo>();
                    // A copy is saved, so later emptying of receiveList leaves the stored answers
                    // intact.
                    foreach (var i in receiveList)
                    {
                        info.Add(i);
                    }
                    saveStepsDic.Add(step, info);

                    //2.1如果下一步骤存在，则构造下一步骤的输入菜单
                    if (step + 1 <= max)
                    {
                        // The next step's prompts see every saved answer flattened into one list,
                        // so they can draw on any earlier value.
                        var result = preConditionDic[step + 1];
                        var saveData = new List<TransferInfo>();
                        foreach (var i in saveStepsDic.Keys)
                        {
                            foreach (var j in saveStepsDic[i])
                            {
                                saveData.Add(j);
                            }
                        }
                        foreach (var r in result)
                        {
                            var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, saveData,
                                    pythonRuntime);

                            //判断是否没有提取到值
                            if (transfer.valueList.Count == 1 && transfer.valueList[0].Equals(""))
                            {
                                if (result.Count == 1)
                                {
                                    transfer.type = "notify";
                                    transfer.label = "在命令回显中没有提取到" + transfer.keyName + "的值，请点击【确定】按钮继续。";
                                    transfer.valueList = new List<string>();
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            sendList.Add(transfer);
                        }

                        if (sendList.Count == 0)
                        {
                            var transf = new TransferInfo();
                            transf.keyName = "^^^^none";
                            transf.type = "notify";
                            transf.label = "这个步骤没有提取到前置条件值，请点击【确定】按钮继续。";
                            transf.valueList = new List<string>();
                            sendList.Add(transf);
                        }
                        //检查选择框的类型
                        checkTransferType(sendList);
                        // If any prompt is visible, the whole set is shown as the next block. Only
                        // when every prompt has type "hide" is the step confirmed automatically,
                        // through hideConfirmStart on this thread, with no user input.
                        foreach (var transfer in sendList)
                        {
                            if (transfer.type.ToLower() != "hide")
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { StepThreePreConditions.Add(new PreConditionUi(step + 1, sendList)); }));
                                return;
                            }
                        }
                        // The prompts are copied because hideConfirmStart empties sendList before
                        // reading its argument.
                        var ws = new List<TransferInfo>();
                        foreach (var w in sendList)
                        {
                            ws.Add(w);
                        }
                        var ADD = new Dictionary<int, List<TransferInfo>>();
                        ADD.Add(step + 1, ws);
                        hideConfirmStart(ADD);


                    }
                    else//否则，组织所有命令并且开始执行
                    {
                        // Last step: all saved answers are flattened into list, which also feeds
                        // the result file header in stage four.
                        list = new List<TransferInfo>();
                        foreach (var i in saveStepsDic.Keys)
                        {
                            foreach (var j in saveStepsDic[i])
                            {
                                list.Add(j);
                            }
                        }

                        //2根据用户输入组织后续命令

                        //判断是否有后置操作
                        if (postCollectionList.Count != 0)
                        {
                            // Post-collection lines run against the device with the answers before
                            // validation.
                            _iprPreContionService.DoPostCondition(postCollectionList, list, deviceCommuniaction, pythonRuntime);
                        }
                        string str = _iprPreContionService.PreConditionToString(list);
                        // The Python legality check returns "0" in slot 0 to accept; any other
                        // value fails stage three, with slot 1 as the message.
                        var result = _iprPreContionService.isLegal(str, pythonRuntime);
                        if (result[0].Equals("0"))
                        {

                            // The answers name which gather block to use, and its lines are
                            // expanded with the answers into the final command list.
                            int gatherStep = _iprPreContionService.getGatherStep(list);
                            if (!gatherDic.ContainsKey(gatherStep))
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.GATHERSTEP_NOT_EXISTS);
                            }
                            gatherList = gatherDic[gatherStep];
                            gatherCmdList = _iCmdExtendService.getGatherCmdList(list, gatherList);
                            GotoStage(ProcessStage.Stage4);
                            StepFourGatherDetails = "";
                            StepThreeResult = StepResultEnum.Success;
                            StepThreeSuccessString = "完成";
                        }
                        else
                        {
                            Lgr.Error(result[1]);
                            StepThreeResult = StepResultEnum.Fail;
                            StepThreeFailString = result[1];
                        }

                        // Device and script entries are released whether or not the answers were
                        // accepted.
                        deleteResouce(devResId, scrResId);
                    }
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                deleteResouce(devResId, scrResId);
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = ex.Message;
            }
            catch (EvleliaDeviceConnException ex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                deleteResouce(devResId, scrResId);
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                deleteResouce(devResId, scrResId);
                StepThreeResult = StepResultEnum.Fail;
                StepThreeFailString = "操作失败";
            }
            finally
            {
                //退出设备
                if (deviceCommuniaction != null)
                {
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException ex)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
                // Prompts were shown but nothing was decided, so the result reverts to NotDesided.
                if (StepThreeResult == StepResultEnum.Run)
                {
                    StepThreeResult = StepResultEnum.NotDesided;
                }
                IsPageEnable = true;
            }
        }


        /// <summary>
        /// Mirrors confirmStart for a step whose prompts are all hidden, with three differences. It
        /// opens its own session, rethrows every failure so confirmStart's handlers report it, and
        /// leaves StepThreeResult alone in finally. It always shows the next step's prompts, so
        /// only one all-hidden step in a row is confirmed automatically.
        /// </summary>
        private void hideConfirmStart(object obj)
        {
            NewDeviceCommunication deviceCommuniaction = null;
            try
            {
                int max = -1;
                var stepAnswers = (Dictionary<int, System.Collections.Generic.List<TransferInfo>>)obj;
                //0.初始化
                if (receiveList.Count != 0)
                {
                    receiveList.RemoveRange(0, receiveList.Count);
                }

                if (sendList.Count != 0)
                {
                    sendList.RemoveRange(0, sendList.Count);
                }

                receiveList = stepAnswers.Values.First();
                int step = stepAnswers.Keys.First();

                //登陆设备
                //如果是标杆设备
                if (SelectedDevice.DeviceId != -20)
                {
                    deviceCommuniaction = loginDevice(SelectedDevice);
                }
                //如果是临时设备
                else
                {
                    deviceCommuniaction = loginDevice(tempDevVM);
                }



                if (receiveList.Count == 1 && receiveList[0].keyName.Equals("^^role"))
                {
                    //开采集脚本
                    if (receiveList[0].valueList.Count != 1)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_ROLE_ERROR));
                        StepThreeResult = StepResultEnum.Fail;
                        StepThreeFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_ROLE_ERROR);
                        deleteResouce(devResId, scrResId);
                        return;
                    }
                    GatherScriptFrozen temp = (GatherScriptFrozen)SelectedScript;
                    gatherPath = temp.ScriptDir + "." + temp.TypeDic.Keys.First() + "." + receiveList[0].valueList[0] + ".gather.txt";
                    //1.1判断有没有前置条件
                    if (!IsExistsPreConditions(gatherPath, "step3"))
                    {
                        gatherCmdList = getCmdItemList(gatherPath, "step3");

                        StepThreeResult = StepResultEnum.Success;
                        StepThreeSuccessString = "完成";
                        deleteResouce(devResId, scrResId);
                        GotoStage(ProcessStage.Stage4);
                        return;
                    }

                    pythonRuntime.loadPythonFile(gatherPath.Replace("gather.txt", "preCondition.py"));
                    var strs = _iprPreContionService.ReadPreCondition(gatherPath.Replace("gather.txt", "preCondition.txt"));
                    preConditionDic = (Dictionary<int, System.Collections.Generic.List<string>>)strs[0];
                    postCollectionList = (List<string>)strs[1];

                    gatherDic = _iprPreContionService.ReadGather(gatherPath);
                    //2.1获且替换值
                    var result = preConditionDic[1];
                    Lgr.Info(result);
                    Lgr.Info(receiveList);
                    foreach (var r in result)
                    {
                        var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, receiveList,
                            pythonRuntime);
                        //判断是否没有提取到值
                        if (transfer.valueList.Count == 1 && transfer.valueList[0].Equals(""))
                        {
                            if (result.Count == 1)
                            {
                                transfer.type = "notify";
                                transfer.label = "在命令回显中没有提取到" + transfer.keyName + "的值，请点击【确定】按钮继续。";
                                transfer.valueList = new List<string>();
                            }
                            else
                            {
                                continue;
                            }
                        }
                        sendList.Add(transfer);
                    }
                    if (sendList.Count == 0)
                    {
                        var transf = new TransferInfo();
                        transf.keyName = "^^^^none";
                        transf.type = "notify";
                        transf.label = "这个步骤没有提取到前置条件值，请点击【确定】按钮继续。";
                        transf.valueList = new List<string>();
                        sendList.Add(transf);
                    }

                    //检查选择框的类型
                    saveStepsDic.Clear();
                    checkTransferType(sendList);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepThreePreConditions.Add(new PreConditionUi(step + 1, sendList));
                    }));
                }
                else
                {
                    //1.1如果有保存之前步骤，删除下一步在保存中的数据
                    max = preConditionDic.Keys.Last();
                    for (int laterStep = step; laterStep <= max; laterStep++)
                    {
                        if (saveStepsDic.ContainsKey(laterStep))
                        {
                            saveStepsDic.Remove(laterStep);
                        }
                        else
                        {
                            break;
                        }
                    }
                    //1.2保存当前步骤用户的选择
                    var info = new List<TransferInfo>();
                    foreach (var i in receiveList)
                    {
                        info.Add(i);
                    }
                    saveStepsDic.Add(step, info);

                    //2.1如果下一步骤存在，则构造下一步骤的输入菜单
                    if (step + 1 <= max)
                    {
                        var result = preConditionDic[step + 1];
                        var saveData = new List<TransferInfo>();
                        foreach (var i in saveStepsDic.Keys)
                        {
                            foreach (var j in saveStepsDic[i])
                            {
                                saveData.Add(j);
                            }
                        }
                        foreach (var r in result)
                        {
                            var transfer = _iprPreContionService.GetCondition(r, deviceCommuniaction, saveData,
                                    pythonRuntime);

                            //判断是否没有提取到值
                            if (transfer.valueList.Count == 1 && transfer.valueList[0].Equals(""))
                            {
                                if (result.Count == 1)
                                {
                                    transfer.type = "notify";
                                    transfer.label = "在命令回显中没有提取到" + transfer.keyName + "的值，请点击【确定】按钮继续。";
                                    transfer.valueList = new List<string>();
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            sendList.Add(transfer);
                        }
                        if (sendList.Count == 0)
                        {
                            var transf = new TransferInfo();
                            transf.keyName = "^^^^none";
                            transf.type = "notify";
                            transf.label = "这个步骤没有提取到前置条件值，请点击【确定】按钮继续。";
                            transf.valueList = new List<string>();
                            sendList.Add(transf);
                        }

                        //检查选择框的类型

                        checkTransferType(sendList);
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            StepThreePreConditions.Add(new PreConditionUi(step + 1, sendList));
                        }));
                    }
                    else//否则，组织所有命令并且开始执行
                    {
                        list = new List<TransferInfo>();
                        foreach (var i in saveStepsDic.Keys)
                        {
                            foreach (var j in saveStepsDic[i])
                            {
                                list.Add(j);
                            }
                        }

                        //2根据用户输入组织后续命令

                        //判断是否有后置操作
                        if (postCollectionList.Count != 0)
                        {
                            _iprPreContionService.DoPostCondition(postCollectionList, list, deviceCommuniaction, pythonRuntime);
                        }
                        string str = _iprPreContionService.PreConditionToString(list);
                        var result = _iprPreContionService.isLegal(str, pythonRuntime);
                        if (result[0].Equals("0"))
                        {
                            int gatherStep = _iprPreContionService.getGatherStep(list);
                            if (!gatherDic.ContainsKey(gatherStep))
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.GATHERSTEP_NOT_EXISTS);
                            }
                            gatherList = gatherDic[gatherStep];
                            gatherCmdList = _iCmdExtendService.getGatherCmdList(list, gatherList);
                            GotoStage(ProcessStage.Stage4);
                            StepFourGatherDetails = "";
                            StepThreeResult = StepResultEnum.Success;
                            StepThreeSuccessString = "完成";
                        }
                        else
                        {
                            Lgr.Error(result[1]);
                            StepThreeResult = StepResultEnum.Fail;
                            StepThreeFailString = result[1];
                        }

                        deleteResouce(devResId, scrResId);
                    }
                }
            }

            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                deleteResouce(devResId, scrResId);
                throw;
            }
            catch (EvleliaDeviceConnException ex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                deleteResouce(devResId, scrResId);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                deleteResouce(devResId, scrResId);
                throw;
            }
            finally
            {
                //退出设备
                if (deviceCommuniaction != null)
                {
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException ex)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
            }
        }
        #endregion

        #region 第四步相关
        private RelayCommand _stepFourStartCommand;
        public RelayCommand StepFourStartCommand
        {
            get
            {
                return _stepFourStartCommand ?? (_stepFourStartCommand = new RelayCommand(() =>
                {
                    // The gather runs on the shared thread field, and answers are locked against
                    // edits until startGaher finishes.
                    if (gatherCmdList.Count != 0)
                    {
                        thread = new Thread(startGaher);
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                        IsPreConditionsEnable = false;

                    }
                    else
                    {
                        _notifyService.ShowInfo("无采集命令", "通知", null);
                    }

                }));
            }
        }

        private void startGaher()
        {
            // Waits for any precondition run to release the instance lock. The lock is freed in
            // finally, or directly when the device cannot be claimed. GotoStage(Stage4) resets the
            // log, tables and buttons before the run.
            Monitor.Enter(this);
            GotoStage(ProcessStage.Stage4);
            //添加资源
            devResId = new object();
            ResBase res = null;
            // A temporary console device is claimed by its port; everything else is claimed by the
            // device itself.
            if ((SelectedDevice.DeviceId == -20) && (SelectedDevice.ConnectionType == ConnectionType.Com))
            {
                res = new ResDeviceCom(tempDevVM.ComVm.Port, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_fourStep_dev"), string.Format("{0}({1})", SelectedDevice.DeviceName, tempDevVM.ComVm.Port)));
            }
            else
            {
                res = new ResDevice(SelectedDevice, devResId, ResUsageType.Permanent, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_fourStep_dev"), SelectedDevice.CompositeName));
            }
            var resMessage = "";
            scrResId = new object();
            var scriptRes = new ResScript(SelectedScript, scrResId, ResUsageType.Temporary, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_fourStep_scr"), SelectedScript.ScriptName));
            var scriptResMessage = "";
            if (_resService.TryAddRes(res, ref resMessage))
            {
                // Buttons for a running gather: pause and stop on; start, preview and analysis
                // off.
                IsStartGather = false;
                IsPauseGather = false;
                IsEnablePause = true;
                IsStopGather = true;
                IsViewGatherTxt = false;
                IsStartAnalysis = false;
                IsStop = false;

                //1.1添加采集资源
                _resService.TryAddRes(scriptRes, ref scriptResMessage);
                StreamReader reader = null;

               

                NewDeviceCommunication deviceCommuniaction = null;
                try
                {
                    StepFourGatherDetails = "开始建立设备连接...\n";
                    //1.创建设备连接
                    //登陆设备
                    //如果是标杆设备
                    if (SelectedDevice.DeviceId != -20)
                    {
                        deviceCommuniaction = loginDevice(SelectedDevice);
                    }
                    //如果是临时设备
                    else
                    {
                        deviceCommuniaction = loginDevice(tempDevVM);
                    }

                    //2.检查设备类型和版本是否有变
                    CommandUtil.DeviceStatusEnum deviceGetResult = util.CheckDeviceStatus(deviceCommuniaction, deviceType, deviceVersion);
                    if (deviceGetResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.DEVICE_ISDOWN);
                    }
                    else if (deviceGetResult.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.DEVICE_ISCHANGE);
                    }

                    System.Collections.Generic.List<string> gatherNumList = new System.Collections.Generic.List<string>();

                    //记录调用时间
                    DateTime now = DateTime.Now;
                    // The timestamp, formatted with the invariant culture and the 时/分/秒 markers,
                    // names this run's result file and later the report.
                    dateStr = now.ToString("yyyy-MM-dd HH时mm分ss秒", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    //3.循环采集文件
                    string resultPath;
                    // Saved devices keep results in their data directory, temporary ones under
                    // tempData\<device name> in the working directory; each script gets its own
                    // gatherResult folder.
                    if (SelectedDevice.DeviceId != -20)
                    {
                        resultPath = SelectedDevice.DataDirectory() + "\\gatherResult\\" + SelectedScript.ScriptName;
                    }
                    else
                    {
                        resultPath = Directory.GetCurrentDirectory() + "\\tempData\\" + SelectedDevice.DeviceName +
                                     "\\gatherResult\\" + SelectedScript.ScriptName;
                    }
                    string path = resultPath + "\\" + dateStr + ".txt";
                    DirectoryInfo resultFolder = new DirectoryInfo(resultPath);
                    if (!resultFolder.Exists)
                    {
                        resultFolder.Create();
                    }
                    // Opened for appending with UTF-8; the file is rewritten with a header after
                    // the loop.
                    writer = new StreamWriter(path, true, Encoding.UTF8);
                    // Total duration in seconds defaults to 60, and a leading config command sets
                    // it from its arg. config lines themselves are skipped during execution.
                    int totalTime = 60;
                    if (gatherCmdList[0].op.Equals("config"))
                    {
                        totalTime = gatherCmdList[0].arg;
                    }
                    //开始执行采集
                    var startEndCommands = new List<CommandItem>();
                    double timeRecord = 0;
                    var startTime = DateTime.Now;
                    // Each pass walks the whole command list. The loop ends only through the time
                    // check at the bottom, a stop, or an exception.
                    for (int timeIndex = 1; ; timeIndex++)
                    {
                        foreach (var g in gatherCmdList)
                        {
                            if (g.op.Equals("config"))
                            {
                                continue;
                            }
                            // A pause takes effect before the next command. Reset drops any stale
                            // signal, so WaitOne blocks until the pause or stop command,
                            // pauseGather or collectDebugInfo sets the event.
                            if (IsPauseGather)
                            {
                                autoResetEvent.Reset();
                                autoResetEvent.WaitOne();
                            }

                            // Stop returns at once. finally still logs out, closes the file and
                            // releases the entries, but the header is not written and the step
                            // result is not set.
                            if (IsStop)
                            {
                                return;
                            }
                            // On later passes a periodic command runs only once its interval has
                            // passed. With arg 120 and a last run 65 seconds ago, it is skipped
                            // this pass.
                            if (timeIndex > 1 && g.op.Equals("periodic_command"))
                            {
                                var time = g.arg;
                                TimeSpan span = DateTime.Now.Subtract(g.LastExcTime);
                                if (span.TotalSeconds >= time)
                                {
                                    g.LastExcTime = DateTime.Now;
                                    gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                    StepFourGatherDetails += "命令\"" + g.cmd1[0] + "\"开始执行。\n";
                                    //采集结果写入文本
                                    string txt = util.executeCommand(g, deviceCommuniaction);
                                    writer.Write(txt);
                                }
                                continue;
                            }
                            
                            // start_end commands are collected on the first pass for a final run
                            // after the loop. No branch below matches their op, so they also run
                            // through the default branch on every pass, the first included.
                            if (timeIndex == 1 && g.op.Equals("start_end_command"))
                            {
                                startEndCommands.Add(g);
                            }
                            
                            // A continues command runs continues_count times with continues_time
                            // seconds between runs and none after the last: count 3 and time 5
                            // give run, 5 s, run, 5 s, run. After the first pass, continues and
                            // interval commands are not special-cased and run once through the
                            // default branch.
                            if (timeIndex == 1 && g.op.Equals("continues_command"))
                            {
                                var continuesTime = g.continues_count;
                                var continuesInterupt = g.continues_time;
                                for (int t = 1; t <= continuesTime; t++)
                                {
                                    if (IsPauseGather)
                                    {
                                        autoResetEvent.Reset();
                                        autoResetEvent.WaitOne();
                                    }

                                    if (IsStop)
                                    {
                                        return;
                                    }
                                    gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                    StepFourGatherDetails += "命令\"" + g.cmd1[0] + "\" " + t + "次开始执行。\n";
                                    //采集结果写入文本
                                    string txt = util.executeCommand(g, deviceCommuniaction);
                                    writer.Write(txt);
                                    if (t < continuesTime)
                                    {
                                        //间隔时间转换为毫秒后程序暂停运行
                                        System.Threading.Thread.Sleep(continuesInterupt * 1000);
                                    }
                                }

                            }
                            else if (timeIndex == 1 && g.op.Equals("periodic_command"))
                            {
                                // The first run of a periodic command records its time, so later
                                // passes can measure the interval.
                                g.LastExcTime = DateTime.Now;
                                gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"" + g.cmd1[0] + "\"开始执行。\n";
                                //采集结果写入文本
                                string txt = util.executeCommand(g, deviceCommuniaction);
                                writer.Write(txt);
                            }
                            else if (timeIndex == 1 && g.op.Equals("interval_command"))
                            {
                                // interval_command starts a debug capture. Pause and stop are
                                // disabled while cmd1 turns debugging on; then IsPauseGather is
                                // set, so collectDebugInfo keeps reading output until the user
                                // resumes or stops it, or it times out.
                                debugItem = g;
                                debugIsError = false;
                                IsEnablePause = false;
                                IsStopGather = false;
                                if (g.tips == null || g.tips.Equals(""))
                                {
                                    StepFourGatherDetails += "debug开启...\n";
                                }
                                else
                                {
                                    StepFourGatherDetails += "debug开启...  提示：" + g.tips + "\n";
                                }

                                //执行采集
                                foreach (var cmd1 in g.cmd1)
                                {
                                    gatherNumList.Add(cmd1.Trim() + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                    string initialtxt = util.executeDebugCmd(cmd1, g.view, deviceCommuniaction);
                                    writer.Write(initialtxt);
                                }

                                //暂停并收集debug过程的数据
                                autoResetEvent.Reset();
                                IsPauseGather = true;
                                object[] param_arr = new object[2];
                                param_arr[0] = deviceCommuniaction;
                                // arg -1 means no time limit, so only the user's continue or stop
                                // ends the capture; otherwise collectDebugInfo ends it after arg
                                // seconds.
                                if (g.arg == -1)
                                {
                                    StepFourGatherDetails += "采集脚本没有设定debug时间，继续执行须用户手动点击[继续]按钮。\n";
                                    param_arr[1] = false;
                                    debugThread = new Thread(collectDebugInfo);
                                    debugThread.Priority = ThreadPriority.Normal;
                                    debugThread.Start(param_arr);
                                }
                                else
                                {
                                    StepFourGatherDetails += "采集脚本设定了debug时间，等待" + g.arg + "秒自动恢复执行。\n";
                                    param_arr[1] = true;
                                    debugThread = new Thread(collectDebugInfo);
                                    debugThread.Priority = ThreadPriority.Normal;
                                    debugThread.Start(param_arr);
                                }
                                IsEnablePause = true;
                                IsStopGather = true;
                                // The gather thread sleeps here until collectDebugInfo sets the
                                // event on exit.
                                autoResetEvent.WaitOne();
                                // A failed capture runs cmd2 from this thread, marks stage four
                                // failed and ends the gather.
                                if (debugIsError)
                                {
                                    IsStartGather = true;
                                    IsEnablePause = false;
                                    IsStopGather = false;
                                    IsViewGatherTxt = true;
                                    IsStartAnalysis = false;
                                    foreach (var cmd2 in g.cmd2)
                                    {
                                        string resetxt = util.executeDebugCmd(cmd2, g.view, deviceCommuniaction);
                                        writer.Write(resetxt);
                                    }
                                    StepFourResult = StepResultEnum.Fail;
                                    StepFourFailString = "采集debug信息出错";
                                    return;
                                }

                                // collectDebugInfo has already run the mid-debug and cmd2
                                // commands; only their times are recorded here.
                                if (g.midDebugCmds != null && g.midDebugCmds.Length > 0)
                                {
                                    foreach (var item in g.midDebugCmds)
                                    {
                                        gatherNumList.Add(item.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                    }
                                }
                                //采集取消debug结果
                                foreach (var cmd2 in g.cmd2)
                                {
                                    gatherNumList.Add(cmd2.Trim() + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                }
                                //方法完成
                            }
                            else if (g.op.Equals("pause_command"))
                            {
                                // pause_command blocks the gather until it is resumed. With arg -1
                                // only the user resumes it; otherwise pauseGather counts down arg
                                // seconds and clears the pause itself. The branch has no
                                // first-pass condition, so the pause repeats on every pass.
                                autoResetEvent.Reset();
                                IsPauseGather = true;
                                if (g.tips == null || g.tips.Equals(""))
                                {
                                    StepFourGatherDetails += "采集暂停\n";
                                }
                                else
                                {
                                    StepFourGatherDetails += "采集暂停,提示：" + g.tips + "\n";
                                }
                                //三个分支暂停方式不同，须判断
                                if (g.arg == -1)
                                {
                                    StepFourGatherDetails += "脚本没有指定暂停时间，如须继续采集请点击[继续]按钮\n";
                                }
                                else
                                {
                                    StepFourGatherDetails += g.arg + "秒后自动继续采集\n";
                                    pauseThread = new Thread(pauseGather);
                                    pauseThread.Priority = ThreadPriority.Normal;
                                    pauseThread.Start(g);
                                }
                                autoResetEvent.WaitOne();
                            }
                            else if (g.op.Equals("quitsubsys_command"))
                            {
                                // Failures of quit are only logged; an empty command follows, and
                                // its output is written to the file.
                                gatherNumList.Add("quit:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"quit\"开始执行。\n";
                                try
                                {
                                    writer.Write(deviceCommuniaction.ExecCmd("quit", 5));
                                }
                                catch (EvleliaDeviceConnException ex)
                                {
                                    Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                                }
                                writer.Write(deviceCommuniaction.ExecCmd(string.Empty, 20));
                            }
                            else if (g.op.Equals("telnet_command"))
                            {
                                gatherNumList.Add("telnet " + g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"telnet " + g.cmd1[0] + "\"开始执行。\n";
                                // Telnet hop from the current session to another device: cmd1[0]
                                // is the target and cmd2 supplies two further arguments. Nothing
                                // from this hop is written to the file.
                                deviceCommuniaction.TelnetToOtherDev(g.cmd1[0], g.cmd2[0], g.cmd2[1]);
                            }
                            else if (g.op.Equals("quittelnet_command"))
                            {
                                gatherNumList.Add("quit:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"quit\"开始执行。\n";

                                string quitresult = deviceCommuniaction.QuitTelnetToOtherDev();
                                // The quit output is checked by util.checkQuitTelnet before it is
                                // written.
                                util.checkQuitTelnet(quitresult);
                                writer.Write(quitresult);
                            }
                            else if (g.op.Equals("tips_command"))
                            {
                                StepFourGatherDetails += "提示：" + g.tips + "\n";
                            }
                            else if (g.op.Equals("special_command"))
                            {
                                gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"" + g.cmd2[0] + "\"开始执行。\n";
                                // special_command sends one character whose code is cmd1[0] read
                                // as hexadecimal, so "1B" gives code 27; cmd2[0] is only the label
                                // shown in the log.
                                string hex = ((char)int.Parse(g.cmd1[0], System.Globalization.NumberStyles.HexNumber)).ToString();
                                string cmdsp = hex;
                                writer.Write(deviceCommuniaction.ExecCmdSpecialSign(cmdsp));
                            }
                            else if (g.op.Equals("change_command"))
                            {
                                gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"" + g.cmd1[0] + "\"开始执行。\n";
                                writer.Write(deviceCommuniaction.ExecCmdSlot(g.cmd1[0]));
                            }
                            else
                            {
                                gatherNumList.Add(g.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                                StepFourGatherDetails += "命令\"" + g.cmd1[0] + "\"开始执行。\n";
                                string txt = util.executeCommand(g, deviceCommuniaction);
                                writer.Write(txt);
                            }
                        }

                        // Timing: the loop stops once one more minute would reach totalTime;
                        // otherwise it sleeps until the next minute boundary. With totalTime 300
                        // and 50 s elapsed, 110 < 300, so at second 37 the thread sleeps 23 s. The
                        // default of 60 always stops after one pass.
                        var elapsed = DateTime.Now.Subtract(startTime);
                        timeRecord = elapsed.TotalSeconds;
                        if (timeRecord + 60 >= totalTime)
                        {
                            break;
                        }
                        else
                        {
                            int sleepTime = 60 - (DateTime.Now.Second % 60);
                            System.Threading.Thread.Sleep(sleepTime* 1000);
                        }
                    }
                    //start_end_command命令，只能执行一次且在采集结束前执行
                    if (startEndCommands.Count != 0)
                    {
                        // start_end commands run once more here, after the last pass.
                        foreach (var item in startEndCommands)
                        {
                            gatherNumList.Add(item.cmd1[0] + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.DateTimeFormatInfo.InvariantInfo) + ";");
                            StepFourGatherDetails += "命令\"" + item.cmd1[0] + "\"开始执行。\n";
                            writer.Write(util.executeCommand(item, deviceCommuniaction));
                        }
                    }

                    writer.Close();
                    reader = new StreamReader(path);
                    var str = reader.ReadToEnd();
                    reader.Close();
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    writer = new StreamWriter(path, true);
                    writer.WriteLine("/**");
                    writer.WriteLine("deviceType:" + deviceType + ";");
                    writer.WriteLine("deviceVersion:" + deviceVersion + ";");
                    writer.WriteLine("//The preCondition args");
                    foreach (var s in list)
                    {
                        // Each answer becomes one header line: key "k" with values "a" and "b"
                        // gives "k:a;b;".
                        StringBuilder write = new StringBuilder();
                        foreach (String t in s.valueList)
                        {
                            write.Append(t + ";");
                        }

                        writer.WriteLine(s.keyName + ":" + write.ToString());
                    }
                    writer.WriteLine("//every gatherCmd execute time");
                    foreach (string temps in gatherNumList)
                    {
                        writer.WriteLine(temps);
                    }
                    writer.WriteLine("**/");
                    writer.WriteLine("");

                    writer.Write(str);
                    IsStartGather = true;
                    IsPauseGather = false;
                    IsEnablePause = false;
                    IsStopGather = false;
                    IsViewGatherTxt = true;
                    IsStartAnalysis = true;
                    StepFourResult = StepResultEnum.Success;
                    StepFourSuccessString = "完成";
                }
                catch (EvleliaDeviceConnException ex)
                {
                    // A failure leaves the partial results previewable but keeps analysis
                    // disabled.
                    IsStartGather = true;
                    IsEnablePause = false;
                    IsStopGather = false;
                    IsViewGatherTxt = true;
                    IsStartAnalysis = false;
                    Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                    StepFourResult = StepResultEnum.Fail;
                    StepFourFailString = string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason);
                }
                catch (EvleliaException ex)
                {
                    IsStartGather = true;
                    IsEnablePause = false;
                    IsStopGather = false;
                    IsViewGatherTxt = true;
                    IsStartAnalysis = false;
                    Lgr.Error(ex.Message);
                    StepFourResult = StepResultEnum.Fail;
                    StepFourFailString = ex.Message;
                }
                catch (Exception ex)
                {
                    IsStartGather = true;
                    IsEnablePause = false;
                    IsStopGather = false;
                    IsViewGatherTxt = true;
                    IsStartAnalysis = false;
                    Lgr.Error(ex.ToString());
                    StepFourResult = StepResultEnum.Fail;
                    StepFourFailString = "操作失败";
                }
                finally
                {
                    //退出设备
                    if (deviceCommuniaction != null)
                    {
                        try
                        {
                            StepFourGatherDetails += "关闭设备连接...\n";
                            deviceCommuniaction.Logout();
                            StepFourGatherDetails += "连接已关闭。\n";
                        }
                        catch (EvleliaDeviceConnException ex)
                        {
                            Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.RELEASE_HAMMERCONN_FAILED));
                        }
                    }
                    // Runs after stop and failure too. The session is logged out, both files are
                    // closed, the entries are released and the lock is freed before answers are
                    // re-enabled.
                    if (writer != null) writer.Close();
                    if (reader != null) reader.Close();
                    deleteResouce(devResId, scrResId);
                    IsStartGather = true;
                    IsViewGatherTxt = true;
                    StepFourGatherDetails += "采集结束。\n";
                    Monitor.Exit(this);
                    IsPreConditionsEnable = true;
                }
            }

            else
            {
                // The device could not be claimed, so nothing was started and only the lock is
                // released.
                Lgr.Info(resMessage);
                StepFourResult = StepResultEnum.Fail;
                StepFourFailString = resMessage;
                Monitor.Exit(this);
            }
        }
        /// <summary>
        /// 暂停采集operation类pause_command
        /// </summary>
        /// <param name="obj">pause_command命令</param>
        private void pauseGather(object obj)
        {

            try
            {
                // Polls every 2 seconds until the user resumes or stops, or until arg seconds
                // pass, in which case it clears the pause itself. A remaining-time line is logged
                // when the whole elapsed seconds modulo 10 is 0 or 1, about every 10 seconds: at
                // 10.3 s with arg 30 it logs 20.
                CommandItem g = (CommandItem)obj;
                DateTime startTime = DateTime.Now;
                for (; ; )
                {
                    if (!IsPauseGather || IsStop)
                    {
                        if (IsStop)
                        {
                            StepFourGatherDetails += "已点击[停止]，暂停结束\n";
                        }
                        else
                        {
                            StepFourGatherDetails += "已点击[继续]，暂停结束\n";
                        }
                        return;
                    }
                    else
                    {
                        var elapsed = DateTime.Now.Subtract(startTime);
                        if (elapsed.TotalSeconds >= g.arg)
                        {
                            StepFourGatherDetails += "暂停结束\n";
                            IsPauseGather = false;
                            return;
                        }
                        else if ((int)elapsed.TotalSeconds % 10 < 2)
                        {
                            StepFourGatherDetails += "还剩" + (g.arg - (int)elapsed.TotalSeconds) + "秒自动继续采集\n";
                        }
                    }
                    System.Threading.Thread.Sleep(2000);//两秒检查一次
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
            finally
            {
                // Whatever ended the wait, finally restores the buttons for the running or stopped
                // state and sets the event that wakes the gather thread.
                if (!IsStop)
                {
                    IsEnablePause = true;
                    IsStopGather = true;

                }
                else
                {
                    IsStartGather = true;
                    IsViewGatherTxt = true;
                }
                autoResetEvent.Set();
            }
        }

        /// <summary>
        /// 采集debug类型的debug信息
        /// </summary>
        /// <param name="obj">设备连接和是否设定了debug时间</param>
        private void collectDebugInfo(object obj)
        {
            try
            {
                //非用户手动停止采集debug信息退出情况
                object[] param_arr = (object[])obj;
                // Uses the gather thread's session while that thread waits, reading output for a
                // limit of 2 per turn and appending it to the shared writer.
                NewDeviceCommunication deviceCommuniaction = (NewDeviceCommunication)param_arr[0];
                bool IsSetTime = (bool)param_arr[1];
                DateTime startTime = DateTime.Now;
                DateTime showTime = DateTime.Now;
                int errorTimes = 0;
                for (; ; )
                {
                    // On resume or stop, the mid-debug commands and cmd2 run before the loop ends,
                    // so their output follows the captured debug output in the file.
                    if (!IsPauseGather || IsStop)
                    {
                        if (IsStop)
                        {
                            StepFourGatherDetails += "正在停止...\n";
                        }
                        else
                        {
                            StepFourGatherDetails += "正在恢复...\n";
                        }
                        //info:记录中间用户输入的debug指令
                        if (debugItem.midDebugCmds != null && debugItem.midDebugCmds.Length > 0)
                        {
                            foreach (var item in debugItem.midDebugCmds)
                            {
                                writer.Write(util.executeCommand(item, deviceCommuniaction));
                            }
                        }
                        //采集debug阶段性信息
                        foreach (var cmd2 in debugItem.cmd2)
                        {
                            writer.Write(util.executeDebugCmd(cmd2, debugItem.view, deviceCommuniaction));
                        }
                        StepFourGatherDetails += "debug关闭\n";
                        break;
                    }
                    else
                    {
                        try
                        {
                            Lgr.Debug("执行debug时间限制方法每隔两秒记录开始");
                            string debugResult = deviceCommuniaction.ReceiveTimeLimit(2);
                            writer.Write(debugResult);
                            Lgr.Debug("执行结果：" + debugResult);
                            Lgr.Debug("执行debug时间限制方法每隔两秒记录完成");

                        }
                        catch (Exception ex)
                        {
                            errorTimes++;
                            Lgr.Error("执行debug时间限制方法每隔两秒记录异常：" + ex.ToString());
                            // Five failed reads clear the pause flag, so the next turn runs the
                            // closing commands and the gather goes on.
                            if (errorTimes >= 5)
                            {
                                IsPauseGather = false;
                                continue;
                            }
                        }
                        if (IsSetTime)
                        {
                            var elapsed = DateTime.Now.Subtract(startTime);
                            // A timed capture ends by clearing the pause flag, which the next turn
                            // treats as a resume; the buttons stay off until finally.
                            if (elapsed.TotalSeconds >= debugItem.arg)
                            {
                                Lgr.Debug("超时：debugItem.arg：" + debugItem.arg);
                                IsPauseGather = false;
                                IsEnablePause = false;
                                IsStopGather = false;
                            }
                            else if (DateTime.Now.Subtract(showTime).Seconds % 10 < 2)
                            {
                                //avoid too many times the same log display
                                showTime = DateTime.Now;
                                // showTime is reset each time a line is logged. Since each turn
                                // reads for about 2 seconds, the next line appears when the
                                // seconds part of the time since then reaches 10 or 11.
                                StepFourGatherDetails += "debug还剩" + (debugItem.arg - (int)elapsed.TotalSeconds) + "秒\n";
                                Lgr.Debug(string.Format("离debug完成还差时间{0}s", debugItem.arg - (int)elapsed.TotalSeconds));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                // Any other failure marks the capture as failed; startGaher then runs cmd2 itself
                // and stops.
                debugIsError = true;
            }
            finally
            {
                if (!IsStop)
                {
                    IsEnablePause = true;
                    IsStopGather = true;

                }
                else
                {
                    IsStartGather = true;
                    IsViewGatherTxt = true;
                }
                autoResetEvent.Set();
            }
        }
        private RelayCommand _stepFourPauseCommand;
        public RelayCommand StepFourPauseCommand
        {
            get
            {
                return _stepFourPauseCommand ?? (_stepFourPauseCommand = new RelayCommand(() =>
                {
                    // Pausing only sets the flag; the gather thread blocks at its next check.
                    if (!IsPauseGather)
                    {
                        IsPauseGather = true;
                    }
                    else
                    {
                        IsPauseGather = false;
                        //增加主线程休眠时的判断条件
                        if ((debugThread != null && debugThread.IsAlive) || (pauseThread != null && pauseThread.IsAlive))
                        {
                            // While a pause or debug helper is alive, clearing the flag lets that
                            // helper finish and set the event itself, so the buttons are only
                            // disabled here. Otherwise the gather thread is woken directly.
                            IsEnablePause = false;
                            IsStopGather = false;
                        }
                        else
                        {
                            autoResetEvent.Set();
                        }
                    }
                }));
            }
        }

        private RelayCommand _stepFourStopCommand;
        public RelayCommand StepFourStopCommand
        {
            get
            {
                return _stepFourStopCommand ?? (_stepFourStopCommand = new RelayCommand(() =>
                {
                    // Acts only while the latest worker is alive. A live helper sets the event
                    // once it sees IsStop; otherwise the event is set here. The pause flag is then
                    // cleared so the helper loops exit.
                    if (thread.IsAlive)
                    {
                        IsStop = true;
                        if ((debugThread != null && debugThread.IsAlive) || (pauseThread != null && pauseThread.IsAlive))
                        {
                            IsStartGather = false;
                            IsViewGatherTxt = false;
                        }
                        else
                        {
                            IsStartGather = false;
                            IsViewGatherTxt = false;
                            autoResetEvent.Set();
                        }
                        IsPauseGather = false;
                        IsEnablePause = false;
                        IsStopGather = false;
                        IsStartAnalysis = false;

                    }
                }));
            }
        }

        private RelayCommand _stepFourCheckFileCommand;
        public RelayCommand StepFourCheckFileCommand
        {
            get
            {
                return _stepFourCheckFileCommand ?? (_stepFourCheckFileCommand = new RelayCommand(() =>
     {
         try
         {
             string gatherResultForld;
             // Same folder rule as startGaher; a missing folder means nothing has been gathered
             // yet for this device and script.
             if (SelectedDevice.DeviceId != -20)
             {
                 gatherResultForld = SelectedDevice.DataDirectory() + "\\gatherResult\\" + SelectedScript.ScriptName;
             }
             else
             {
                 gatherResultForld = Directory.GetCurrentDirectory() + "\\tempData\\" + SelectedDevice.DeviceName +
                                     "\\gatherResult\\" + SelectedScript.ScriptName;
             }
             DirectoryInfo di = new DirectoryInfo(gatherResultForld);
             if (!di.Exists)
             {
                 _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHER_RESULT_DIR_NOTEXISTS), "通知", null);
                 return;
             }

             try
             {

                 // The folder opens through the shell on its own thread, and the UI thread then
                 // waits one second.
                 Thread thread = new Thread(() =>
                 {
                     System.Diagnostics.Process.Start(gatherResultForld);
                 });
                 thread.Start();
                 Thread.Sleep(1000);
             }
             catch (Exception e)
             {
                 Lgr.Error(e);
             }
         }
         catch (EvleliaException ex)
         {
             Lgr.Error(ex.Message);
             _notifyService.ShowError(ex.Message, "错误", null);
         }
     }));
            }
        }

        private RelayCommand _stepFourSelectAnanyzeScriptcommand;
        public RelayCommand StepFourSelectAnanyzeScriptcommand
        {
            get
            {
                return _stepFourSelectAnanyzeScriptcommand ?? (_stepFourSelectAnanyzeScriptcommand = new RelayCommand(() =>
                {
                    try
                    {
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Filter = "分析脚本(*.py)|*.py";  //设置要选择的文件的类型
                        dlg.Title = "选择分析脚本";      //设置文件对话框的标题
                        DialogResult result = dlg.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            var path = dlg.FileName;
                            // The chosen .py is validated before it is remembered both as the
                            // popup's name and as AnalysisPath.
                            _scriptManagerService.checkAnalysisScript(path);
                            StepFourAnanyzeScriptName = path;
                            AnalysisPath = path;
                            // Casts to a custom script. A script with no ParentNode keeps its
                            // binding choice locked.
                            GatherScriptCustom scriptTemp = (GatherScriptCustom)SelectedScript;
                            //判断是否为脚本管理新添加的脚本，如果是则在不允许改变分析脚本是否绑定采集脚本
                            if (scriptTemp.ParentNode == null)
                            {
                                IsBingingGatherEnable = false;
                            }
                            else
                            {
                                IsBingingGatherEnable = true;
                            }
                            IsStartAnalysisWhenSelectScript = true;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                }));
            }
        }


        private RelayCommand _stepFourStartAnalyzeCommand;
        public RelayCommand StepFourStartAnalyzeCommand
        {
            get
            {
                return _stepFourStartAnalyzeCommand ?? (_stepFourStartAnalyzeCommand = new RelayCommand(() =>
                {
                    // Derives analysis.py next to the gather file: "a.b.V5" becomes
                    // "a.b.V5.gather.txt" and then "a.b.V5.analysis.py", and a custom
                    // "...\gather.txt" becomes "...\analysis.py". gatherPath keeps the added
                    // suffix.
                    if (!StringOps.endswith(gatherPath, "gather.txt"))
                    {
                        gatherPath = gatherPath + ".gather.txt";
                    }
                    var path = gatherPath.Replace("gather.txt", "analysis.py");
                    ExecuteFourStep(path);
                }));
            }
        }

        public void ExecuteFourStep(string path)
        {
            try
            {
                //支持重复执行分析操作，isStartAnalysis可置false，使分析按钮不可点击
                StepFiveEnabled = false;
                ShallExpandStepFive = false;
                //clear the DataGrids that displays the analyse result on the UI
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MultipleDataGrids.Clear();
                }));
                //1.判断采集文件是否存在
                string resultPath;
                // Analysis needs this run's result file, located through dateStr. Before any
                // gather dateStr is empty, so the check fails and an error notice is shown.
                if (SelectedDevice.DeviceId != -20)
                {
                    resultPath = SelectedDevice.DataDirectory() + "\\gatherResult\\" + SelectedScript.ScriptName;
                }
                else
                {
                    resultPath = Directory.GetCurrentDirectory() + "\\tempData\\" + SelectedDevice.DeviceName +
                                 "\\gatherResult\\" + SelectedScript.ScriptName;
                }
                string TxtPath = resultPath + "\\" + dateStr + ".txt";
                if (File.Exists(TxtPath))
                {
                    // Only a script entry is registered; the device is not used during analysis.
                    // Start, analysis and direct analysis stay disabled until startAnalysis
                    // finishes.
                    scrResId = new object();
                    var scriptRes = new ResScript(SelectedScript, scrResId, ResUsageType.Temporary, String.Format(LocalMessageManager.Instance.GetMessage("TroubleShoot_fiveStep_scr"), SelectedScript.ScriptName));
                    var scriptResMessage = "";
                    _resService.TryAddRes(scriptRes, ref scriptResMessage);
                    IsStartGather = false;
                    IsStartAnalysis = false;
                    IsDirectlyAnalyze = false;
                    //重新开启线程进行异步的处理
                    thread = new Thread(startAnalysis);
                    thread.Priority = ThreadPriority.Normal;
                    thread.Start(path);
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHERRESULT_FILE_NOTEXISTS));
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHERRESULT_FILE_NOTEXISTS), "错误", null);
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                _notifyService.ShowError(ex.Message, "错误", null);
                StepFiveResult = StepResultEnum.NotDesided;
            }
        }

        private RelayCommand _stepFourStartAnalyzeAfterSelectScriptCommand;
        public RelayCommand StepFourStartAnalyzeAfterSelectScriptCommand
        {
            get
            {
                return _stepFourStartAnalyzeAfterSelectScriptCommand ?? (_stepFourStartAnalyzeAfterSelectScriptCommand = new RelayCommand(() =>
                {

                    // Only for custom scripts. A checked binding copies the chosen file over the
                    // folder's analysis.py; an unchecked one deletes that file. Either way the
                    // chosen file itself is then run.
                    GatherScriptCustom temp = (GatherScriptCustom)SelectedScript;
                    var bindedStatusBeforeChange = StepFourIsScriptBinded;
                    try
                    {
                        if (StepFourIsScriptBinded)
                        {
                            var analysisPath = temp.ScriptDir + "\\analysis.py";
                            //执行复制操作，即分析脚本文件出现在绑定的采集脚本文件夹下
                            File.Copy(AnalysisPath, analysisPath, true);
                            temp.IsBoundToAnalyzeScript = true;
                            //开启模拟器单步执行
                            IsDirectlyAnalyze = true;
                        }
                        else
                        {
                            //删除分析脚本，即解除本地和分析脚本文件的绑定关系
                            var analysisPath = temp.ScriptDir + "\\analysis.py";
                            if (File.Exists(analysisPath))
                            {
                                File.Delete(analysisPath);
                            }
                            temp.IsBoundToAnalyzeScript = false;
                            //禁用模拟器单步执行
                            IsDirectlyAnalyze = false;
                        }


                        var path = AnalysisPath;
                        ExecuteFourStep(path);
                    }
                    catch (Exception ex)
                    {
                        // On failure the binding flag's backing field gets its earlier value, and
                        // the message depends on whether the script ended up bound.
                        _stepFourIsScriptBinded = bindedStatusBeforeChange;
                        Lgr.Error(ex.ToString());
                        if (temp.IsBoundToAnalyzeScript)
                        {
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.DELETE_ANALYSISPY_FAILED), "错误", null);
                        }
                        else
                        {
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_ANALYSISPY_FAILED), "错误", null);
                        }
                    }
                }));
            }
        }

        private RelayCommand _stepFourCancelAnalyzeWhenSelectScriptCommand;
        public RelayCommand StepFourCancelAnalyzeWhenSelectScriptCommand
        {
            get
            {
                return _stepFourCancelAnalyzeWhenSelectScriptCommand ?? (_stepFourCancelAnalyzeWhenSelectScriptCommand =
                    new RelayCommand(() =>
                    {
                        // Cancelling forgets the chosen analysis script and the binding choice.
                        IsShowSelectScriptPopup = false;
                        StepFourAnanyzeScriptName = string.Empty;
                        StepFourIsScriptBinded = false;
                    }));
            }
        }

        #endregion

        #region 第五步相关
        private void startAnalysis(object path)
        {
            try
            {

                // This local holds the analysis script path and hides the gatherPath field of the
                // same name.
                var gatherPath = (String)path;
                string resultPath;
                if (SelectedDevice.DeviceId != -20)
                {
                    resultPath = SelectedDevice.DataDirectory() + "\\gatherResult\\" + SelectedScript.ScriptName;
                }
                else
                {
                    resultPath = Directory.GetCurrentDirectory() + "\\tempData\\" + SelectedDevice.DeviceName +
                                 "\\gatherResult\\" + SelectedScript.ScriptName;
                }
                string TxtPath = resultPath + "\\" + dateStr + ".txt";
                //初始化脚本文件
                pythonRuntime.loadPythonFile(gatherPath);
                dynamic dPython = pythonRuntime.GetDPython();
                string pythoncode = dPython.callPython("analysisGatherResult", TxtPath);
                if (pythoncode == null || pythoncode.Equals(""))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.ANALYSIS_RETURN_STR_IS_NULL);
                }
                //这个地方的结果是列表
                tableList = util.parseAnalysisResult(pythoncode);
                // The returned text is parsed into tables, each shown as one grid tab on the UI
                // thread, with the first tab selected.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MultipleDataGrids = MultiDataGridHelper.GetDataGrids(tableList);
                    StepFiveSelectedDataGridItem = MultipleDataGrids.FirstOrDefault();
                }));
                // Stage five succeeds only if every table reports success; an empty table list
                // counts as success.
                bool isAllSuccess = true;
                //检查每个表格都成功
                foreach (TableInfo t in tableList)
                {
                    if (!t.isSuccess)
                    {
                        isAllSuccess = false;
                        break;
                    }
                }
                if (isAllSuccess)
                {
                    StepFiveResult = StepResultEnum.Success;
                    StepFiveSuccessString = "完成";
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ANALYSIS_GATHERRESULT_ERROR));
                    StepFiveResult = StepResultEnum.Fail;
                    StepFiveFailString = LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ANALYSIS_GATHERRESULT_ERROR);
                }
                GotoStage(ProcessStage.Stage5);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                StepFiveResult = StepResultEnum.Fail;
                StepFiveFailString = ex.Message;
                // A failed analysis also forgets the chosen analysis script and binding.
                StepFourIsScriptBinded = false;
                StepFourAnanyzeScriptName = string.Empty;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                StepFiveResult = StepResultEnum.Fail;
                StepFiveFailString = "操作失败";
                StepFourIsScriptBinded = false;
                StepFourAnanyzeScriptName = string.Empty;
            }
            finally
            {
                // finally releases the script entry, re-enables gather and analysis, and asks the
                // view to scroll to the end; the string message reaches only TroubleShootingView
                // recipients.
                deleteResouce(scrResId);
                IsStartGather = true;
                IsStartAnalysis = true;
                IsDirectlyAnalyze = SelectedScript != null && (SelectedScript.ScriptType == ScriptType.Frozen || (SelectedScript.ScriptType == ScriptType.Custom && ((GatherScriptCustom)SelectedScript).IsBoundToAnalyzeScript));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Messenger.Default.Send<string, TroubleShootingView>("ScrollToEnd");
                }));
            }
        }

        private RelayCommand _stepFiveFinishCommand;
        public RelayCommand StepFiveFinishCommand
        {
            get
            {
                return _stepFiveFinishCommand ?? (_stepFiveFinishCommand = new RelayCommand(() =>
                {
                    // Finishing returns to stage one, whose reset clears the device and every
                    // later stage.
                    GotoStage(ProcessStage.Stage1);
                }));
            }

        }

        private RelayCommand _stepFiveExportReportCommand;
        public RelayCommand StepFiveExportReportCommand
        {
            get
            {
                return _stepFiveExportReportCommand ?? (_stepFiveExportReportCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The report sits in a report folder beside gatherResult and shares the
                        // result file's timestamp, so each gather run has at most one report; if
                        // one already exists, the user is only offered to open its folder.
                        string reportForld;
                        if (SelectedDevice.DeviceId != -20)
                        {
                            reportForld = SelectedDevice.DataDirectory() + "\\report\\" + SelectedScript.ScriptName;
                        }
                        else
                        {
                            reportForld = Directory.GetCurrentDirectory() + "\\tempData\\" + SelectedDevice.DeviceName +
                                          "\\report\\" + SelectedScript.ScriptName;
                        }
                        var txtPath = reportForld + "\\" + dateStr + ".docx";
                        if (File.Exists(txtPath))
                        {
                            bool flag = false;
                            flag = _notifyService.ShowConfirm("报告已经存在，是否打开目录", "提示", null);
                            if (flag)
                            {
                                try
                                {
                                    Thread thread = new Thread(() =>
                                    {
                                        System.Diagnostics.Process.Start(reportForld);
                                    });
                                    thread.Start();
                                    Thread.Sleep(1000);
                                }
                                catch (Exception e)
                                {
                                    Lgr.Error(e);
                                }
                            }
                        }
                        else if (tableList.Count != 0)
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(reportForld);
                            if (!dirInfo.Exists)
                            {
                                dirInfo.Create();
                            }
                            // util.exportWords writes the tables to the .docx file; the folder is
                            // created first.
                            var flag = util.exportWords(tableList, txtPath);
                            if (flag)
                            {
                                if (_notifyService.ShowConfirm("报告生成成功，是否打开目录", "提示", null))
                                {
                                    try
                                    {
                                        Thread thread = new Thread(() =>
                                        {
                                            System.Diagnostics.Process.Start(reportForld);
                                        });
                                        thread.Start();
                                        Thread.Sleep(1000);
                                    }
                                    catch (Exception e)
                                    {
                                        Lgr.Error(e);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ANALYSISRESULT_NODATA));
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ANALYSISRESULT_NODATA), "错误", null);
                        }

                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message);
                        _notifyService.ShowError(ex.Message, "错误", null);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.ToString());
                        _notifyService.ShowError("导出报告失败！", "错误", null);
                    }
                }));
            }
        }

        private RelayCommand _stepFiveCollectInfoCommand;
        public RelayCommand StepFiveCollectInfoCommand
        {
            get
            {
                return _stepFiveCollectInfoCommand ?? (_stepFiveCollectInfoCommand = new RelayCommand(() =>
                {

                }));
            }
        }

        private RelayCommand _stepFiveContactCommand;
        public RelayCommand StepFiveContactCommand
        {
            get
            {
                return _stepFiveContactCommand ?? (_stepFiveContactCommand = new RelayCommand(() =>
                {
                }));
            }
        }

        #endregion

        #region 辅助方法
        private RelayCommand _tipsCommand;
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // One tips window at a time: a new one is built only when none is open;
                    // otherwise the open one is restored and activated.
                    if (tipsV == null)
                    {
                        tipsV = new TipsView();
                        var t = new Evlelia.Common.Modules.DeviceManage.ViewModel.TipsViewModel("故障排查小技巧");
                        t.InitParams(SetTipsList(), "Evlelia.TroubleShooting.dll", false);
                        tipsV.DataContext = t;
                        tipsV.Show();
                    }
                    else
                    {
                        tipsV.WindowState = WindowState.Normal;
                        tipsV.Activate();
                    }

                }));
            }
        }

        /// <summary>
        /// 因为出错而初始化，此时进度条应该回退
        /// </summary>
        public void initPageIfError(ProcessStage stage)
        {
            //这句话放在跳转每一个步骤中
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Same progress and panel update as GotoStage: progress becomes 5 plus 20 times
                // the stage's enum value. It runs through the Dispatcher because the callers are
                // worker threads.
                ProcessProgress = DefaultProcessProgress + (int)stage * ProcessStep;
                ShallExpandStepOne = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage1;
                ShallExpandStepTwo = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage2;
                ShallExpandStepThree = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage3;
                ShallExpandStepFour = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage4;
                ShallExpandStepFive = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage5;
            }));
            // Unlike GotoStage, this skips UpdateStage. The device and script stay selected and
            // steps one and two stay enabled; only precondition data and the results from stage
            // three on are dropped.
            IsShowSelectScriptPopup = false;
            StepOneEnabled = true;
            StepTwoEnabled = true;
            StepThreeEnabled = false;
            StepFourEnabled = false;
            StepFiveEnabled = false;
            //清空绑定的数据
            preConditionDic.Clear();
            postCollectionList.Clear();
            gatherList.Clear();
            //清空之前的结果
            StepThreeResult = StepResultEnum.NotDesided;
            StepFourResult = StepResultEnum.NotDesided;
            StepFiveResult = StepResultEnum.NotDesided;
        }

        private void ResetSteps()
        {
            ProcessProgress = DefaultProcessProgress;
        }

        /// <summary>
        /// 当条件不满足时，不能跳到下一步
        /// </summary>
        /// <param name="s">当前进度条的位置</param>
        /// <param name="stageName">传过来的stage名</param>
        /// <returns></returns>
        private bool CheckProcessStageCanClick(ProcessStage s, string stageName)
        {
            // Only earlier stages are clickable. At Stage4, "Stage1" to "Stage3" pass while
            // "Stage4" and "Stage5" fail; at Stage1 nothing passes.
            bool result = true;
            switch (s)
            {
                case ProcessStage.Stage1:
                    result = false;
                    break;
                case ProcessStage.Stage2:
                    if (stageName != "Stage1")
                    {
                        result = false;
                    }
                    break;
                case ProcessStage.Stage3:
                    if (stageName != "Stage1" && stageName != "Stage2")
                    {
                        result = false;
                    }
                    break;
                case ProcessStage.Stage4:
                    if (stageName != "Stage1" && stageName != "Stage2" && stageName != "Stage3")
                    {
                        result = false;
                    }
                    break;
                case ProcessStage.Stage5:
                    if (stageName != "Stage1" && stageName != "Stage2" && stageName != "Stage3" && stageName != "Stage4")
                    {
                        result = false;
                    }
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 这个方法在进度条点击以及进度条初始化的时候被调用
        /// </summary>
        public void GotoStage(ProcessStage stage)
        {
            //这句话放在跳转每一个步骤中
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Progress becomes 5 plus 20 times the stage's enum value, and only the panel of
                // the resulting stage is expanded. This runs through the Dispatcher so worker
                // threads can call it, and UpdateStage then resets that stage and the ones after
                // it.
                ProcessProgress = DefaultProcessProgress + (int)stage * ProcessStep;
                ShallExpandStepOne = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage1;
                ShallExpandStepTwo = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage2;
                ShallExpandStepThree = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage3;
                ShallExpandStepFour = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage4;
                ShallExpandStepFive = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage5;
            }));
            IsShowSelectScriptPopup = false;
            UpdateStage();
        }

        /// <summary>
        /// 当进度条点击对应的键的时候把进度条变成对应的颜色
        /// 当返回处理时，
        /// 1.若是返回到第三步处理与其他部分不同，回到第三步，但是需要输入框仍然保持为之前的设置
        /// 2.若是返回到一，二，三步，则之后的步骤中
        /// </summary>
        /// <param name="stage"></param>
        private void GotoStage(char stage)
        {
            try
            {
                // Only backward moves are taken: '2' gives 5 + (2 − 1) × 20 = 25, which is
                // accepted only while progress is above 25. A non-digit character makes Convert
                // throw, and the exception is logged.
                var targetProgress = DefaultProcessProgress + ((Convert.ToInt32(stage.ToString())) - 1) * ProcessStep;
                if (targetProgress < ProcessProgress)
                {
                    // Going back to stage three runs StepTwoNextStepCommand again, so the prompts
                    // are rebuilt from the device instead of reusing the old blocks.
                    if (ProcessStageHelper.ValueToStage(targetProgress) == ProcessStage.Stage3)
                    {
                        StepTwoNextStepCommand.Execute(null);
                    }
                    else
                    {
                        ProcessProgress = targetProgress;
                        ShallExpandStepOne = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage1;
                        ShallExpandStepTwo = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage2;
                        ShallExpandStepThree = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage3;
                        ShallExpandStepFour = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage4;
                        ShallExpandStepFive = ProcessStageHelper.ValueToStage(ProcessProgress) == ProcessStage.Stage5;
                        UpdateStage();
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 当到达不同步骤时，要清空状态
        /// 对应重置脚本，重置设备，重置变量等
        /// </summary>
        private void UpdateStage()
        {
            // Each case enables the steps up to the current one and clears what belongs to that
            // stage and every later one.
            switch (ProcessStage)
            {
                case ProcessStage.Stage1:
                    StepOneEnabled = true;
                    StepTwoEnabled = false;
                    StepThreeEnabled = false;
                    StepFourEnabled = false;
                    StepFiveEnabled = false;
                    // Stage one drops the device, its type and version, and any registered
                    // entries.
                    SelectedDevice = null;
                    deviceType = "";
                    deviceVersion = "";
                    //初始化资源
                    deleteResouce(devResId, scrResId);
                    StepOneResult = StepResultEnum.NotDesided;
                    StepTwoResult = StepResultEnum.NotDesided;
                    StepThreeResult = StepResultEnum.NotDesided;
                    StepFourResult = StepResultEnum.NotDesided;
                    StepFiveResult = StepResultEnum.NotDesided;
                    break;
                case ProcessStage.Stage2:
                    StepOneEnabled = true;
                    StepTwoEnabled = true;
                    StepThreeEnabled = false;
                    StepFourEnabled = false;
                    StepFiveEnabled = false;
                    // Stage two drops the script and all parsed precondition and gather data.
                    SelectedScript = null;
                    preConditionDic.Clear();
                    postCollectionList.Clear();
                    gatherDic.Clear();
                    gatherList.Clear();
                    list.Clear();
                    StepTwoResult = StepResultEnum.NotDesided;
                    StepThreeResult = StepResultEnum.NotDesided;
                    StepFourResult = StepResultEnum.NotDesided;
                    StepFiveResult = StepResultEnum.NotDesided;
                    break;
                case ProcessStage.Stage3:
                    StepOneEnabled = true;
                    StepTwoEnabled = true;
                    StepThreeEnabled = true;
                    StepFourEnabled = false;
                    StepFiveEnabled = false;
                    // Stage three drops the saved answers and the command list but keeps
                    // preConditionDic, from which the prompts were built.
                    saveStepsDic.Clear();
                    list.Clear();
                    gatherList.Clear();
                    gatherCmdList.Clear();
                    StepFourResult = StepResultEnum.NotDesided;
                    StepFiveResult = StepResultEnum.NotDesided;
                    break;
                case ProcessStage.Stage4:
                    StepOneEnabled = true;
                    StepTwoEnabled = true;
                    StepThreeEnabled = true;
                    StepFourEnabled = true;
                    StepFiveEnabled = false;
                    // Stage four clears the log, tables and grids and sets the buttons for a fresh
                    // gather.
                    StepFourGatherDetails = "";
                    tableList.Clear();
                    IsStartGather = true;
                    IsPauseGather = false;
                    IsEnablePause = false;
                    IsStopGather = false;
                    IsViewGatherTxt = false;
                    IsStartAnalysis = false;
                    StepFourResult = StepResultEnum.NotDesided;
                    StepFiveResult = StepResultEnum.NotDesided;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MultipleDataGrids.Clear();
                    }));
                    break;
                case ProcessStage.Stage5:
                    StepOneEnabled = true;
                    StepTwoEnabled = true;
                    StepThreeEnabled = true;
                    StepFourEnabled = true;
                    StepFiveEnabled = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 第二页得到的scripts有两种类型，都需要解析
        /// 这个方法根据不同的类型返回不同的界面
        /// </summary>
        /// <param name="transferInfos"></param>
        /// <returns></returns>
        private PreConditionUi StepThreeFirstSmallStemp(List<TransferInfo> transferInfos)
        {
            try
            {
                // A lone "^^role" prompt is small step 0, so the role's own prompts can start at
                // 1; anything else is step 1.
                int step = -1;
                if (transferInfos.Count == 1 && transferInfos[0].keyName.Equals("^^role"))
                {
                    step = 0;
                }
                else
                {
                    step = 1;
                }
                return new PreConditionUi(step, transferInfos);
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 更新界面
        /// </summary>
        /// <param name="condition"></param>
        private void ResetStepThreePreConditions(PreConditionUi condition)
        {
            // Old blocks are cleaned up before the collection is replaced; callers run this on the
            // UI thread.
            StepThreePreConditions.ToList().ForEach(item => item.Cleanup());
            StepThreePreConditions = new ObservableCollection<PreConditionUi>() { condition };
        }
        private void ResetStepThreePreConditions(ObservableCollection<PreConditionUi> conditions)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                StepThreePreConditions.ToList().ForEach(item => item.Cleanup());
                StepThreePreConditions = conditions;
            }));
        }
        private void ClearStepThreePreConditions()
        {
            // Called on the UI thread from StepTwoNextStepCommand.
            StepThreePreConditions.ToList().ForEach(item => item.Cleanup());
            StepThreePreConditions.Clear();
        }
        private void RemoveStepThreePreCondition(int index)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Out-of-range indexes are ignored.
                if (StepThreePreConditions.Count > index)
                {
                    StepThreePreConditions[index].Cleanup();
                    StepThreePreConditions.RemoveAt(index);
                }
            }));
        }

        public bool IsGatherOrAnaylsis()
        {
            // Busy only when stage four or five is enabled and the latest worker is alive. The
            // notice says gathering when stop is enabled and analysing otherwise, and callers
            // abandon their action on true.
            if (StepFourEnabled || StepFiveEnabled)
            {
                if (thread.IsAlive)
                {
                    if (IsStopGather)
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("TroubleShoot_IsGather"), "通知", null);
                    }
                    else
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("TroubleShoot_IsAnalysis"), "通知", null);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Device登陆设备
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public NewDeviceCommunication loginDevice(Device device)
        {
            try
            {
                string cmdPort = "";
                string username = "";
                string password = "";
                string Adminpassword = "";
                string command_port = "";
                // A console device uses its lowercased port name as both port and mode, with no
                // credentials. SSH and Telnet pass the port number and the protocol name. An
                // unknown type leaves every value empty.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        cmdPort = device.ConnectionCom().Port.ToLower();
                        command_port = device.ConnectionCom().Port.ToLower();
                        username = "";
                        password = "";
                        break;
                    case ConnectionType.Ssh:
                        password = device.ConnectionSsh().Password;
                        username = device.ConnectionSsh().UserName;
                        Adminpassword = device.ConnectionSsh().AdminPassword;
                        cmdPort = device.ConnectionSsh().Port + "";
                        command_port = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        password = device.ConnectionTelnet().Password;
                        username = device.ConnectionTelnet().UserName;
                        Adminpassword = device.ConnectionTelnet().AdminPassword;
                        cmdPort = device.ConnectionTelnet().Port + "";
                        command_port = "telnet";
                        break;
                }

                var devconfig = new DeviceCommunicationConfiguration();
                devconfig.SetLoginDeviceConfig(cmdPort, command_port, device.DeviceAddress, username, password, null, null);
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    devconfig.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(),
                        device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                }
                NewDeviceCommunication deviceCommuniaction;
                // Proxies are used only when enabled and at least one exists; each is passed with
                // its level, login type, address, port, credentials and type.
                if (device.IsProxyEnable && device.DeviceProxies().Count > 0)
                {
                    var deviceProxy = new DeviceCommunicationProxyConfiguration();
                    deviceProxy.SetProxyNumber(device.DeviceProxies().Count);
                    foreach (var p in device.DeviceProxies())
                    {
                        deviceProxy.SetProxyConfig(p.ProxyLevel, p.LoginType.ToString().ToLower(), p.ProxyAddress,
                            p.ProxyPort.ToString(), p.ProxyUsername, p.ProxyPassword, p.ProxyType.ToString());
                    }
                    deviceCommuniaction = new NewDeviceCommunication(devconfig, deviceProxy);
                }
                else
                {
                    deviceCommuniaction = new NewDeviceCommunication(devconfig, null);
                }


                // Anything other than SUCCESS is a login failure. A failed admin privilege request
                // is only logged, so the session continues at its current level.
                var result = deviceCommuniaction.Login();
                if (!result.Equals(NewDeviceCommunication.DeviceCommunicationEnum.SUCCESS))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOGIN_DEVICE_FAILED);
                }
                if (device.IsAdminAccessEnable)
                {
                    if (!deviceCommuniaction.GetLevel3Privilege(Adminpassword).Equals(NewDeviceCommunication.DeviceCommunicationEnum.SUCCESS))
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GET_3_PRIVILEDGE_FAILED));
                    }
                }
                return deviceCommuniaction;
            }
            catch (EvleliaDeviceConnException ex)
            {
                // Connection exceptions are logged with their reason and turned into a login
                // EvleliaException. The caller owns the returned session and must log it out, as
                // every caller's finally does.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOGIN_DEVICE_FAILED);
                return null;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.FROZEN_DEVICE_PARAM_LOAD_FAILED);
                return null;
            }
        }

        /// <summary>
        /// 临时设备登陆设备
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        public NewDeviceCommunication loginDevice(AddTmpDeviceViewModel vm)
        {
            try
            {
                string cmdPort = "";
                string username = "";
                string password = "";
                string Adminpassword = "";
                string command_port = "";
                // The connection type string is compared case-insensitively. SSH and Telnet both
                // take vm.DevicePort, and the address is trimmed.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        cmdPort = vm.ComVm.Port.ToLower();
                        command_port = vm.ComVm.Port.ToLower();
                        username = "";
                        password = "";
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        username = vm.SshVm.UserName;
                        Adminpassword = vm.SshVm.AdminPassword;
                        cmdPort = vm.DevicePort;
                        command_port = "ssh";
                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        username = vm.TelnetVm.UserName;
                        Adminpassword = vm.TelnetVm.AdminPassword;
                        cmdPort = vm.DevicePort;
                        command_port = "telnet";
                        break;
                }
                var devconfig = new DeviceCommunicationConfiguration();
                devconfig.SetLoginDeviceConfig(cmdPort, command_port, vm.DeviceAddress.Trim(), username, password, null, null);
                if (vm.SelectedConnectionType.ToLower().Equals("com"))
                {
                    devconfig.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits,
                        vm.ComVm.SelectedStopBits);
                }
                NewDeviceCommunication deviceCommuniaction;
                if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                {
                    var deviceProxy = new DeviceCommunicationProxyConfiguration();
                    deviceProxy.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                    foreach (var p in vm.ProxiesVm.ResultProxies)
                    {
                        // Proxy login mode and type are stored in short form and mapped to enums
                        // here, and each stored proxy password is decrypted before use.
                        deviceProxy.SetProxyConfig(p.ProxyLevel, p.LoginMode.MapProxyLoginModeShortToEnum().ToString().ToLower(), p.IP,
                            p.Port.ToString(), p.UserName, SecretHelper.DecryptPasswordStr(p.Password), p.ProxyType.MapProxyTypeShortToEnum().ToString());
                    }
                    deviceCommuniaction = new NewDeviceCommunication(devconfig, deviceProxy);
                }
                else
                {
                    deviceCommuniaction = new NewDeviceCommunication(devconfig, null);
                }

                var result = deviceCommuniaction.Login();
                if (!result.Equals(NewDeviceCommunication.DeviceCommunicationEnum.SUCCESS))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOGIN_DEVICE_FAILED);
                }
                if (vm.IsAdminEnable)
                {
                    if (!deviceCommuniaction.GetLevel3Privilege(Adminpassword).Equals(NewDeviceCommunication.DeviceCommunicationEnum.SUCCESS))
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GET_3_PRIVILEDGE_FAILED));
                    }
                }
                return deviceCommuniaction;
            }
            catch (EvleliaDeviceConnException ex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ex.ErrorCode), ex.Reason));
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOGIN_DEVICE_FAILED);
                return null;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.TEMP_DEVICE_PARAM_LOAD_FAILED);
                return null;
            }
        }
        /// <summary>
        /// 清除资源
        /// </summary>
        private void deleteResouce(Object resId)
        {
            //初始化资源
            if (resId != null)
                _resService.DeleteRes(resId);
        }

        /// <summary>
        /// Releases both entries; a null id is skipped, so nothing happens for an id that was never
        /// registered.
        /// </summary>
        private void deleteResouce(Object devId, Object scrId)
        {
            //初始化资源
            if (devId != null)
                _resService.DeleteRes(devId);
            if (scrId != null)
                _resService.DeleteRes(scrId);
        }

        /// <summary>
        /// Accepts the eight known prompt types in any letter case; any other type raises an error
        /// naming it before the block reaches the UI.
        /// </summary>
        private void checkTransferType(List<TransferInfo> transferInfos)
        {
            foreach (var t in transferInfos)
            {
                switch (t.type.ToLower())
                {
                    case "textbox": continue;
                    case "combobox": continue;
                    case "radiobutton": continue;
                    case "checkbox": continue;
                    case "table": continue;
                    case "hide": continue;
                    case "notify": continue;
                    case "edittable": continue;
                    default: EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PRECONDITION_TYPE_NOTLEDGE, t.type); break;
                }
            }
        }

        /// <summary>
        /// Maps each tip heading to HTML content with embedded image resources; headings must
        /// differ, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            var result = new Dictionary<string, string>();
            var headTips1 = "小技巧- 1.如何对未添加到标杆的设备进行排查？";
            var contentTips1 = "如果您只想对设备进行故障排查，不需要添加到神器中进行其他操作，那么可以使用临时设备的方式哦：" +
                "在故障排查页面中，点开“选择故障设备”链接，点击“创建临时设备”按钮，填写临时设备信息后就可以开始排查了！" +
                "<img src=\"/Evlelia.TroubleShooting.Resources.TipImages.troubleshooting1_1.png\" />";
            result.Add(headTips1, contentTips1);
            var headTips2 = "小技巧- 2.如何进行步骤快速回退？";
            var contentTips2 = "当您在排查的过程中突然发现操作失误，如何快速定位到失误的步骤处呢？" +
                "例如，当您操作到第四步信息收集时，发现第二步故障类型选择错误，可以点击步骤导航栏中的2，快速回退到第二步选择故障类型。" +
                "<img src=\"/Evlelia.TroubleShooting.Resources.TipImages.troubleshooting1_2.png\" />";
            result.Add(headTips2, contentTips2);
            var headTips3 = "小技巧- 3.选择脚本";
            var contentTips3 = "点击“选择脚本”按钮，弹出脚本选择对话框，选择相应故障类型的排查脚本，为后续智能排障做准备。" +
                "<img src=\"/Evlelia.TroubleShooting.Resources.TipImages.troubleshooting1_3_1.png\" />" +
                "<img src=\"/Evlelia.TroubleShooting.Resources.TipImages.troubleshooting1_3_2.png\" />";
            result.Add(headTips3, contentTips3);
            var headTips4 = "小技巧- 4.预览脚本和查看云图";
            var contentTips4 = "第二步选择完故障类型之后，可以点击“查看云图”和“预览脚本”按钮，查看相应的云图和脚本；" +
                "<img src=\"/Evlelia.TroubleShooting.Resources.TipImages.troubleshooting1_4.png\" />";
            result.Add(headTips4, contentTips4);
            return result;
        }
        #endregion
    }
}
