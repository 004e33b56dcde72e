/*
 * Drives a two-step wizard that merges inter-domain policy rules found in device configuration
 * files. In step one the user picks up to ten files, each shown as one grid row;
 * StepOneNextCommand then resets the rows and opens step two. StartMergeCommand checks the option
 * lists that arrive over the Messenger with the "StartMessageUnion" token, locks the option
 * controls and starts a worker thread running ExecuteStartMergeCommand. For each file, the worker
 * parses the file into the static DomainProlicyConstant fields, runs the selected Handle cases for
 * every policy, rebuilds the address, service and policy text and writes a .txt result and a Word
 * report. All working data lives in those static fields, so the order parse, analyse, handle,
 * collect, clear must be kept; StopMergeCommand aborts the worker and clears the same fields.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DomainPolicy;
using Evlelia.Maintenance.Util;
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;

namespace Evlelia.Maintenance.ViewModel
{
    public class PolicyMergeViewModel : ViewModelBase
    {
        /// <summary>
        /// One logger shared by every instance; errors from the commands and the worker, and
        /// per-case progress messages, are written here.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(PolicyMergeViewModel));
        /// <summary>
        /// Dotted name of the Python script that the handle(file, detailsXmlPath, resultsXmlPath)
        /// method passes to InitRuntime.loadPythonFile.
        /// </summary>
        private readonly string PythonPathPara = "Evlelia.Maintenance"
                + "." + "DomainPolicyMerge" + "." + "DomainPolicyMerge.py";
        /// <summary>
        /// Built by plain concatenation, so it relies on AppDomain BaseDirectory ending with a
        /// directory separator, which it normally does.
        /// </summary>
        private readonly string DllPath = AppDomain.CurrentDomain.BaseDirectory + "Evlelia.Maintenance" + ".dll";
        /// <summary>
        /// Created on the first call to the Python handle method and reused by later calls on this
        /// instance.
        /// </summary>
        private InitRuntime pythonRuntime;
        /// <summary>
        /// Snapshot of IsEnablAddress and IsEnablService taken when a merge starts; the worker's
        /// finally block writes these values back to the checkbox flags.
        /// </summary>
        private bool IsAddress,IsService;
        /// <summary>
        /// Static, so constructing another instance replaces the service used by every instance.
        /// </summary>
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        /// <summary>
        /// 线程是否正在工作
        /// </summary>
        private bool isMergeJobBusying = false;
        /// <summary>
        /// Worker thread started by StartMergeCommand; StopMergeCommand aborts it and sets it back
        /// to null, which is also how the stop command knows whether anything is running.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// Grid row of the file being merged right now. It is set at the start of each file and
        /// nulled when that file ends or has no policy data, so StopMergeCommand marks only a row
        /// that is still in progress.
        /// </summary>
        private DataGridItemDomainPolicyMerge DataGridDomainPolcy;
        /// <summary>
        /// Two option arrays from the "StartMessageUnion" message: index 0 holds the object-group
        /// merge options and index 1 the same-address merge options. Both are null until the first
        /// message arrives.
        /// </summary>
        List<String[]> policyUnion;

        /// <summary>
        /// Registers for List&lt;string[]&gt; messages sent with the "StartMessageUnion" token;
        /// each message replaces policyUnion through ReviceUnionMessenger.
        /// </summary>
        public PolicyMergeViewModel(INotifyService notifyService, IUserRecordService userRecordService)
        {
            _userRecordService = userRecordService;
            _notifyService = notifyService;
            Messenger.Default.Register<List<String[]>>(this, "StartMessageUnion", ReviceUnionMessenger);
        }

        private bool _isCheckPolicy;
        /// <summary>
        /// 选择策略
        /// </summary>
        public bool IsCheckPolicy
        {
            get
            {
                return _isCheckPolicy;
            }
            set
            {
                // MVVM Light Set stores the value and raises PropertyChanged only when the new
                // value differs from the old one; the other properties here that use Set behave
                // the same way.
                this.Set(() => this.IsCheckPolicy, ref _isCheckPolicy, value);
            }
        }



        private bool _choicePoliceEnabled;
        /// <summary>
        /// Bound flag with no logic in this class beyond change notification.
        /// </summary>
        public bool ChoicePoliceEnabled
        {
            get
            {
                return _choicePoliceEnabled;
            }
            set
            {
                this.Set(() => this.ChoicePoliceEnabled, ref _choicePoliceEnabled, value);
            }
        }

        private bool _isEnableRadioService=true;
        /// <summary>
        /// Starts true; StartMergeCommand turns it off while a merge runs and the worker's finally
        /// block turns it back on unconditionally.
        /// </summary>
        public bool IsEnableRadioService
        {
            get
            {
                return _isEnableRadioService;
            }
            set
            {
                this.Set(() => this.IsEnableRadioService, ref _isEnableRadioService, value);
            }
        }

        private bool _isEnableRadioAddress=true;
        /// <summary>
        /// Same lifecycle as IsEnableRadioService: cleared when a merge starts and forced back to
        /// true when the worker ends.
        /// </summary>
        public bool IsEnableRadioAddress
        {
            get
            {
                return _isEnableRadioAddress;
            }
            set
            {
                this.Set(() => this.IsEnableRadioAddress, ref _isEnableRadioAddress, value);
            }
        }
        private bool _isEnablService=true;
        /// <summary>
        /// Cleared when a merge starts; at the end of the worker it is restored from the IsService
        /// snapshot rather than forced to true.
        /// </summary>
        public bool IsEnablService
        {
            get
            {
                return _isEnablService;
            }
            set
            {
                this.Set(() => this.IsEnablService, ref _isEnablService, value);
            }
        }
        private bool _isEnablAddress=true;
        /// <summary>
        /// Cleared when a merge starts and restored from the IsAddress snapshot at the end of the
        /// worker, mirroring IsEnablService.
        /// </summary>
        public bool IsEnablAddress
        {
            get
            {
                return _isEnablAddress;
            }
            set
            {
                this.Set(() => this.IsEnablAddress, ref _isEnablAddress, value);
            }
        }

        /// <summary>
        /// 第一步骤提示信息返回
        /// </summary>
        private string _stepOneFailString = string.Empty;
        /// <summary>
        /// The setter is internal, so only code in this assembly can change the message that the
        /// view shows.
        /// </summary>
        public string StepOneFailString
        {
            get
            {
                return _stepOneFailString;
            }
            internal set
            {
                this.Set(() => this.StepOneFailString, ref _stepOneFailString, value);
            }
        }
        /// <summary>
        /// 第二步骤
        /// </summary>
        private string _stepTwoOperateString = string.Empty;
        /// <summary>
        /// Updated from the worker thread with the current file, policy or export step, and set to
        /// a final message by the worker's finally block or by the stop command.
        /// </summary>
        public string StepTwoOperateString
        {
            get
            {
                return _stepTwoOperateString;
            }
            internal set
            {
                this.Set(() => this.StepTwoOperateString, ref _stepTwoOperateString, value);
            }
        }

        private string _policyInfoPath = string.Empty;
        /// <summary>
        /// Holds the full path when one file is chosen, or the short names each followed by ';'
        /// when several are chosen (for example "a.cfg;b.cfg;"). The manual equality check and
        /// RaisePropertyChanged do the same job as Set.
        /// </summary>
        public string PolicyInfoPath
        {
            get
            {
                return _policyInfoPath;
            }
            set
            {
                if (value == _policyInfoPath)
                {
                    return;
                }
                _policyInfoPath = value;
                RaisePropertyChanged(() => PolicyInfoPath);
            }
        }

        /// <summary>
        /// 第三步骤操作提示
        /// </summary>
        private string _stepThreeOperateString = string.Empty;
        /// <summary>
        /// Internal setter; nothing in this class writes it, so it keeps its initial empty value
        /// unless other code in the assembly sets it.
        /// </summary>
        public string StepThreeOperateString
        {
            get
            {
                return _stepThreeOperateString;
            }
            internal set
            {
                this.Set(() => this.StepThreeOperateString, ref _stepThreeOperateString, value);
            }
        }

        private ObservableCollection<DataGridItemDomainPolicyMerge> _domainPolicyMergeList = new ObservableCollection<DataGridItemDomainPolicyMerge>();
        /// <summary>
        /// One row per chosen file. The commands clear and refill this same instance; the setter
        /// notifies only when a different collection reference is assigned.
        /// </summary>
        public ObservableCollection<DataGridItemDomainPolicyMerge> DomainPolicyMergeList
        {
            get
            {
                return _domainPolicyMergeList;
            }
            set
            {
                if (_domainPolicyMergeList == value)
                    return;
                _domainPolicyMergeList = value;
                RaisePropertyChanged("DomainPolicyMergeList");
            }
        }

        private bool _isNextStepEnabled = true;
        /// <summary>
        /// 步骤一的下一步是否可用
        /// </summary>
        public bool IsNextStepEnabled
        {
            get
            {
                return _isNextStepEnabled;
            }
            set
            {
                this.Set(() => this.IsNextStepEnabled, ref _isNextStepEnabled, value);
            }
        }

        /// <summary>
        /// 开始合并策略是否可用
        /// </summary>
        private bool _startMergeEnabled;
        /// <summary>
        /// Toggled opposite to StopMergeEnabled: on when step two opens or a job ends, off while
        /// the worker runs.
        /// </summary>
        public bool StartMergeEnabled
        {
            get
            {
                return _startMergeEnabled;
            }
            set
            {
                this.Set(() => this.StartMergeEnabled, ref _startMergeEnabled, value);
            }
        }

        /// <summary>
        /// 停止合并策略是否可用
        /// </summary>
        private bool _stopMergeEnabled;
        /// <summary>
        /// On only while a worker runs; the stop command turns it off first, so a second click
        /// cannot start a second abort.
        /// </summary>
        public bool StopMergeEnabled
        {
            get
            {
                return _stopMergeEnabled;
            }
            set
            {
                this.Set(() => this.StopMergeEnabled, ref _stopMergeEnabled, value);
            }
        }

        /// <summary>
        /// 步骤一是否开启
        /// </summary>
        private bool _stepOneEnabled = true;
        /// <summary>
        /// This and the other Set calls that pass a property name string notify under that literal
        /// name, so the string must match the property name exactly.
        /// </summary>
        public bool StepOneEnabled
        {
            get
            {
                return _stepOneEnabled;
            }
            set
            {
                this.Set("StepOneEnabled", ref _stepOneEnabled, value);
            }
        }

        /// <summary>
        /// 第一步骤是否展开
        /// </summary>
        private bool _shallExpandStepOne = true;
        /// <summary>
        /// Starts expanded; StepOneNextCommand collapses it when step two opens.
        /// </summary>
        public bool ShallExpandStepOne
        {
            get
            {
                return _shallExpandStepOne;
            }
            set
            {
                this.Set("ShallExpandStepOne", ref _shallExpandStepOne, value);
            }
        }

        /// <summary>
        /// 第一步骤测试结果
        /// </summary>
        private StepResultEnum _stepOneResult;
        /// <summary>
        /// Set to Success once a file selection has been accepted; nothing here sets a failure
        /// value.
        /// </summary>
        public StepResultEnum StepOneResult
        {
            get
            {
                return _stepOneResult;
            }
            internal set
            {
                this.Set(() => this.StepOneResult, ref _stepOneResult, value);
            }
        }

        private string _stepOneSummary = string.Empty;
        /// <summary>
        /// 第一步骤测试结果摘要
        /// </summary>
        public string StepOneSummary
        {
            get
            {
                return _stepOneSummary;
            }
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

        /// <summary>
        /// 第一步骤测试摘要提示
        /// </summary>
        private string _stepOneSummaryToolTip = string.Empty;
        /// <summary>
        /// Shows the same text as PolicyInfoPath, so with several files the tooltip lists the short
        /// names separated by ';'.
        /// </summary>
        public string StepOneSummaryToolTip
        {
            get
            {
                return _stepOneSummaryToolTip;
            }
            internal set
            {
                this.Set(() => this.StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value);
            }
        }

        /// <summary>
        /// 第二步骤是否开启
        /// </summary>
        private bool _stepTwoEnabled;
        /// <summary>
        /// Starts false and is turned on only by StepOneNextCommand; a new file choice turns it off
        /// again.
        /// </summary>
        public bool StepTwoEnabled
        {
            get
            {
                return _stepTwoEnabled;
            }
            set
            {
                this.Set("StepTwoEnabled", ref _stepTwoEnabled, value);
            }
        }

        /// <summary>
        /// 第二步骤是否展开
        /// </summary>
        private bool _shallExpandStepTwo;
        /// <summary>
        /// Opened by StepOneNextCommand and closed again by a new file choice.
        /// </summary>
        public bool ShallExpandStepTwo
        {
            get
            {
                return _shallExpandStepTwo;
            }
            set
            {
                this.Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value);
            }
        }
        /// <summary>
        /// 第二步骤测试结果
        /// </summary>
        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;
        /// <summary>
        /// Starts at Default; the start command sets Running, and the worker's finally block sets
        /// Success even if some files failed.
        /// </summary>
        public StepTwoResultEnum StepTwoResult
        {
            get
            {
                return _stepTwoResult;
            }
            internal set
            {
                this.Set(() => this.StepTwoResult, ref _stepTwoResult, value);
            }
        }





        #region Command

        private RelayCommand _chooseDomainPolicyCommand;
        /// <summary>
        /// 选择策略处理过程
        /// </summary>
        public RelayCommand ChooseDomainPolicyCommand
        {
            get
            {

                // Created once on first access; later reads return the same RelayCommand, so the
                // lambda below captures this instance for the life of the view model.
                return _chooseDomainPolicyCommand ?? (_chooseDomainPolicyCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // A new selection is refused while a merge is running, because the worker
                        // indexes DomainPolicyMergeList, which the lines below clear.
                        if (isMergeJobBusying == true)
                        {
                            _notifyService.ShowInfo("正在进行策略合并，请稍后选择！", "通知");
                            return;
                        }
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Multiselect = true;//该值确定是否可以选择多个文件
                        dlg.Title = "选择配置文件";
                        // "All Files" is the first filter entry, so the dialog opens showing every
                        // file.
                        dlg.Filter = "All Files (*.*)|*.*|Text File (.txt)|*.txt";

                        // ShowDialog returns a nullable bool; comparing with true treats both
                        // false and null as cancel, and in that case the previous selection stays
                        // in place.
                        if (dlg.ShowDialog() == true)
                        {
                            // More than ten files are rejected before anything is cleared, so the
                            // earlier selection and grid are kept.
                            if (dlg.FileNames.Length > 10)
                            {
                                _notifyService.ShowInfo("最多支持选择10个配置文件，请重新选择！", "通知");
                                return;
                            }

                            // Any step-two state from an earlier selection is hidden and the grid
                            // is emptied before the new rows are added.
                            StepTwoEnabled = false;
                            ShallExpandStepTwo = false;
                            DomainPolicyMergeList.Clear();

                            // Reset first because the multi-file branch appends to the property.
                            PolicyInfoPath = "";
                            //获取选择的文件数
                            if (dlg.FileNames.Length == 1)
                            {
                                PolicyInfoPath = dlg.FileName;
                            }
                            else
                            {
                                // SafeFileNames carries names without directories, so the joined
                                // string shows only short names.
                                foreach (string fileName in dlg.SafeFileNames)
                                {
                                    PolicyInfoPath += fileName + ";";
                                }
                            }

                            //把选择的文件加入到datagrid中
                            for (int i = 0; i < dlg.FileNames.Length; i++)
                            {
                                // FileNames and SafeFileNames are parallel arrays, so the same
                                // index gives a file's full path and its short name.
                                DataGridItemDomainPolicyMerge item = new DataGridItemDomainPolicyMerge();
                                item.FileName = dlg.FileNames[i];
                                item.SafeFileName = dlg.SafeFileNames[i];
                                DomainPolicyMergeList.Add(item);
                            }
                            // The count is read after the rows are added, so it equals the number
                            // of chosen files.
                            StepOneSummary = "已选择" + DomainPolicyMergeList.Count + "个配置文件";
                            StepOneSummaryToolTip = PolicyInfoPath;
                            StepOneResult = StepResultEnum.Success;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        //记录自定义异常并提示
                        Lgr.Error(ex);
                        // Errors raised as EvleliaException are shown through the localized text
                        // for their ErrorCode; any other exception is shown with its raw Message.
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

        /// <summary>
        /// 步骤一的下一步处理过程
        /// </summary>
        private RelayCommand _stepOneNextCommand;
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Step two needs at least one row to process.
                        if (DomainPolicyMergeList.Count == 0)
                        {
                            _notifyService.ShowInfo("请至少选择一个配置文件！", "通知");
                            return;
                        }
                        // Stops the row reset below from racing with a running worker.
                        if (isMergeJobBusying == true)
                        {
                            _notifyService.ShowInfo("正在进行策略合并，请稍后执行！", "通知");
                            return;
                        }

                        // Puts every row back to the not-merged state, with zero progress and the
                        // open-file buttons disabled.
                        InitialMergeData();

                        #region Do for StepTWo

                        //第二步界面初始化数据
                        StepTwoResult = StepTwoResultEnum.Default;
                        // Step two opens in its default state with only the start button
                        // available, and step one collapses.
                        StepTwoOperateString = "";
                        StartMergeEnabled = true;
                        StopMergeEnabled = false;
                        ShallExpandStepOne = false;
                        ShallExpandStepTwo = true;
                        StepTwoEnabled = true;
                        #endregion

                    }
                    catch (EvleliaException ex)
                    {
                        //记录自定义异常并提示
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
        /// <summary>
        /// 开始合并策略
        /// </summary>
        private RelayCommand _startMergeCommand;
        public RelayCommand StartMergeCommand
        {
            get
            {
                return _startMergeCommand ?? (_startMergeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Requires policyUnion to have been received with at least two entries.
                        // Contains here is LINQ element equality over each string array, so an
                        // option counts only when an entry equals the text exactly. The job is
                        // refused when both arrays hold the "please choose" entry.
                        if (policyUnion[0].Contains("请选择一个或多个策略") && policyUnion[1].Contains("请选择一个或多个策略"))
                        {
                            _notifyService.ShowInfo("请选择一个或多个策略!", "通知");
                            return;
                        }
                        // The checkbox flags are saved before they are turned off, so the worker's
                        // finally block can write them back.
                        IsAddress = IsEnablAddress;
                        IsService = IsEnablService;
                        IsEnablAddress = false;
                        IsEnablService = false;
                        IsEnableRadioAddress = false;
                        IsEnableRadioService = false;

                        // This check comes after the controls are locked; when a job is already
                        // running, that job's finally block restores the controls when it ends.
                        if (isMergeJobBusying == true)
                        {
                            _notifyService.ShowInfo("正在进行策略合并,请等待合并完成或停止合并!", "通知");
                            return;
                        }

                        //数据初始化设置
                        InitialMergeData();

                        StartMergeEnabled = false;
                        StopMergeEnabled = true;
                        // The busy flag is set before the thread starts, so a second click between
                        // these lines and the thread's first step is already refused.
                        isMergeJobBusying = true;
                        StepTwoResult = StepTwoResultEnum.Running;

                        //开启线程合并策略文件
                        thread = new Thread(ExecuteStartMergeCommand);
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                        // Sent as soon as the thread has started, not when the merge finishes.
                        Messenger.Default.Send<string>("FinishMessage", "FinishMessage");
                    }
                    catch (Exception ex)
                    {
                        // If starting fails, the buttons and busy flag are put back and step two
                        // shows a failure.
                        Lgr.Error(ex);
                        isMergeJobBusying = false;
                        StartMergeEnabled = true;
                        StopMergeEnabled = false;
                        StepTwoOperateString = "合并策略文件失败";
                        StepTwoResult = StepTwoResultEnum.Fail;
                    }

                }));
            }
        }

        /// <summary>
        /// 停止合并策略
        /// </summary>
        private RelayCommand _stopMergeCommand;
        public RelayCommand StopMergeCommand
        {
            get
            {
                return _stopMergeCommand ?? (_stopMergeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        StopMergeEnabled = false;
                        // Abort raises ThreadAbortException inside the worker, so the worker's
                        // catch and finally blocks still run and restore the controls.
                        if (thread != null)
                        {
                            thread.Abort();
                            thread = null;
                            // Blocks the calling thread for one second before the button states
                            // and the shared static data below are reset.
                            Thread.Sleep(1000);
                            StartMergeEnabled = true;
                            isMergeJobBusying = false;
                            StepTwoOperateString = "停止合并策略文件信息";
                            // A user stop is reported with the Success result and a stop message,
                            // not with Fail.
                            StepTwoResult = StepTwoResultEnum.Success;

                          

                            //清除策略国定义的常亮
                            DomainProlicyConstant.policyObjectList.Clear();
                            DomainProlicyConstant.addGroupList.Clear();
                            DomainProlicyConstant.serviceGroupList.Clear();
                            DomainProlicyConstant.policyMergeDetaisList.Clear();
                            DomainProlicyConstant.policyMergeDetailsConstant = null;
                            DomainProlicyConstant.objectGroupNameDic.Clear();
                            DomainProlicyConstant.strAddressObjectGroup = "";
                            DomainProlicyConstant.strPolicyObject = "";
                            DomainProlicyConstant.strServiceObjectGroup = "";
                            DomainProlicyConstant.oriAddGroupList.Clear();
                            DomainProlicyConstant.oriSerGroupList.Clear();
                            DomainProlicyConstant.oriPolicy = null;

                            

                            //ui变化
                            if (DataGridDomainPolcy != null)
                            {
                                // State 0 is the same code InitialMergeData uses for not merged;
                                // the row keeps its description and gets a stop line appended.
                                DataGridDomainPolcy.MergeState = 0;
                                DataGridDomainPolcy.MergeStateDesc = "停止合并";
                                DataGridDomainPolcy.MergeResultDecription += "\n停止合并";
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

        /// <summary>
        /// Worker body run on a separate thread. It processes each row in order; a failure in one
        /// file is caught inside the loop, so the remaining files are still attempted.
        /// </summary>
        private void ExecuteStartMergeCommand()
        {
            try
            {
                if (DomainPolicyMergeList != null && DomainPolicyMergeList.Count > 0)
                {
                    // The usage record runs on its own thread and is not waited for, so merging
                    // does not depend on it.
                    Thread record = new Thread(UserDataRecordThread);
                    record.Start();
                    // Collects the rule texts produced by the selected cases for the current
                    // policy; it is cleared after each policy.
                    List<string> policyList = new List<string>();
                    // One parser and one handler are reused across all files; their results pass
                    // through the static DomainProlicyConstant fields rather than return values.
                    AnalysisFile aFile = new AnalysisFile();
                    Handle handle = new Handle();
                    for (int j = 0; j < DomainPolicyMergeList.Count; j++)
                    {
                        try
                        {
                            DataGridDomainPolcy = DomainPolicyMergeList[j];
                            // State codes used in this file: 0 not merged or stopped, 1 merging, 2
                            // merged, 3 failed.
                            DomainPolicyMergeList[j].MergeState = 1;
                            DomainPolicyMergeList[j].MergeStateDesc = "合并中";
                            DomainPolicyMergeList[j].MergeResultDecription = String.Format("加载文件\r\n");
                            StepTwoOperateString = String.Format("加载{0}文件", DomainPolicyMergeList[j].FileName);

                            // Parsing fills DomainProlicyConstant.policyObjectList and the related
                            // group lists, which the next lines and the export step read.
                            aFile.GetFileUserfullInfo(DomainPolicyMergeList[j].FileName);
                            // Weights must be computed after parsing because they come from the
                            // sizes of the parsed policies.
                            List<double> progressV = getProgess();//加载后再合并测试
                            // Loading the file counts as 1%; the per-policy weights, which add up
                            // to about 96, and the final jump to 100 make up the rest.
                            DomainPolicyMergeList[j].ProgressValue += 1;
                            DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);

                            //加载的文件里不包含需要合并的数据
                            if (DomainProlicyConstant.policyObjectList.Count == 0)
                            {
                                // A file with no policies is marked failed, its shared data is
                                // cleared and the loop moves on to the next file.
                                DomainPolicyMergeList[j].MergeState = 3;
                                DomainPolicyMergeList[j].MergeStateDesc = "合并失败";
                                DomainPolicyMergeList[j].MergeResultDecription += "没有找到域间策略相关配置信息";
                                DomainPolicyMergeList[j].ProgressValue = 0;
                                DomainPolicyMergeList[j].ProgressValueDesc = "0%";
                                DataGridDomainPolcy = null;
                                ClearDomainConstantData();
                                continue;
                            }
                            // Each entry is a policy as an array of lines; element 0 is the policy
                            // header used in messages and in the output, and the later elements
                            // are its rules.
                            for (int i = 0; i < DomainProlicyConstant.policyObjectList.Count; i++)
                            {
                                // A fresh details object per policy collects what the cases and
                                // GetDelRules record; it is added to policyMergeDetaisList after
                                // all cases have run.
                                DomainProlicyConstant.policyMergeDetailsConstant = new PolicyMergeDetails();
                                List<string> orgRuleList = DomainProlicyConstant.policyObjectList[i].ToList();
                                DomainPolicyMergeList[j].MergeResultDecription += String.Format("解析文件中{0}下的rule\r\n", orgRuleList[0]);
                                StepTwoOperateString = String.Format("解析{0}文件中{1}下的rule", DomainPolicyMergeList[j].FileName, orgRuleList[0]);
                                // When the same-address list holds only the placeholder, the
                                // object-group cases CON1 to CON7 run for each option chosen in
                                // policyUnion[0]; otherwise the else branch runs the same-address
                                // cases.
                                if (policyUnion[1].Contains("请选择一个或多个策略"))//源目的地址。服务对象组         只勾选了源目的地址和服务对象组
                                {

                                    //处理源IP相同媒体 
                                    if (policyUnion[0].Contains("只含源地址对象组"))
                                    {
                                        // analysis sets DomainProlicyConstant.oriPolicy for the
                                        // chosen case; a null result skips the rest of this
                                        // policy, including its header line, and adds the whole
                                        // weight at once. For example, a weight of 48 jumps the
                                        // row by 48 points.
                                        aFile.analysis(orgRuleList, RuleConEnum.CON1);
                                        if (DomainProlicyConstant.oriPolicy == null)
                                        {
                                            //处理下一条policy
                                            DomainPolicyMergeList[j].ProgressValue += progressV[i];
                                            DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                            continue;
                                        }
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;

                                        policyList.Clear();
                                        // The order matters: handle rewrites oriPolicy.resRules,
                                        // the two collectors read the result, and only then does
                                        // clearConstant null oriPolicy so that the next case
                                        // starts from a fresh analysis.
                                        handle.handle(RuleConEnum.CON1);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第1种情况(rule中配置了source-ip参数且不是any,未配置destination-ip,service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }
                                    // The policy header, preceded by a "#" separator line, is
                                    // written after case 1 whether or not case 1 was selected, so
                                    // the rule lines added later by AddRuleToPolicy fall under it.
                                    DomainProlicyConstant.strPolicyObject += "#" + "\r\n";
                                    DomainProlicyConstant.strPolicyObject += orgRuleList[0] + "\r\n";
                                    // Each policy advances in seven equal steps of its weight
                                    // divided by 7, rounded to two decimals. With a weight of 48,
                                    // each step is 6.86 and the seven steps total 48.02.
                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);

                                    if (policyUnion[0].Contains("只含目的地址对象组"))
                                    {

                                        // Cases 2 to 7 follow the same analyse, handle, collect,
                                        // clear order as case 1 and differ only in the case value.
                                        aFile.analysis(orgRuleList, RuleConEnum.CON2);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON2);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第2种情况(rule中配置destination-ip参数且不是any,未配置source-ip,service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }
                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    if (policyUnion[0].Contains("只含服务对象组"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON3);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON3);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第3种情况(rule中配置service参数且不是any，未配置source-ip,destination-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }

                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    if (policyUnion[0].Contains("具有源地址对象组和服务对象组"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON4);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON4);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第4种情况(rule中配置source-ip和service参数且不是any,未配置destiantion-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }

                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    if (policyUnion[0].Contains("具有目的地址对象组和服务对象组"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON5);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON5);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第5种情况(rule中配置destination-ip和service且都不是any,未配置source-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }

                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    if (policyUnion[0].Contains("具有源地址对象组和目的地址对象组"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON6);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON6);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第6种情况(rule中配置source-ip和destination-ip参数都不为any，未配置service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }

                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    if (policyUnion[0].Contains("具有源目的地址对象和服务对象"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON7);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON7);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理服务组相同的第7种情况(rule中配置了source-ip,destination-ip和service参数且都未配置为any)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }
                                    // After all selected cases, the details are stored, the
                                    // collected rules are renumbered into strPolicyObject, and
                                    // original rules missing from the result are recorded as
                                    // deleted.
                                    DomainProlicyConstant.policyMergeDetaisList.Add(DomainProlicyConstant.policyMergeDetailsConstant);
                                    AddRuleToPolicy(policyList);
                                    GetDelRules(orgRuleList, policyList);
                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    // Emptied so that the next policy's rules are not mixed with
                                    // this one's.
                                    policyList.Clear();
                                }
                                else//合并地址并相等
                                {
                                    //处理相同的责人源地址---源地址并相等
                                    if (policyUnion[1].Contains("只具有Source-ip且相同合并"))
                                    {
                                        // This branch parses with the same CON1 to CON7 values as
                                        // the object-group branch but runs Handle with CON9 to
                                        // CON15, pairing CON1 with CON9, CON2 with CON10 and so
                                        // on.
                                        aFile.analysis(orgRuleList, RuleConEnum.CON1);
                                        if (DomainProlicyConstant.oriPolicy == null)
                                        {
                                            //处理下一条policy
                                            DomainPolicyMergeList[j].ProgressValue += progressV[i];
                                            DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                            continue;
                                        }
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;

                                        policyList.Clear();
                                        handle.handle(RuleConEnum.CON9);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第1种情况(rule中配置了source-ip参数且不是any,未配置destination-ip,service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                     
                                    }
                                    DomainProlicyConstant.strPolicyObject += "#" + "\r\n";
                                    // As in the object-group branch, the header line is written
                                    // after the first case and before the rule lines.
                                    DomainProlicyConstant.strPolicyObject += orgRuleList[0] + "\r\n";
													// Progress follows the same seven steps of one
													// seventh of the policy weight as in the
													// object-group branch.
													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    
                                    //目的地址相并相同
                                    if (policyUnion[1].Contains("只具有Destation-ip且相同合并"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON2);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON10);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第2种情况(rule中配置destination-ip参数且不是any,未配置source-ip,service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                    }

													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
													// Option matching is exact element equality, so this
													// option and "只具有Source-ip和Service" are told apart
													// even though they share words.
													if (policyUnion[1].Contains("只具有Service"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON3);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON11);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第3种情况(rule中配置service参数且不是any，未配置source-ip,destination-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                       
                                    }
                                   
													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    
                                    if (policyUnion[1].Contains("只具有Source-ip和Service"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON4);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON12);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第4种情况(rule中配置source-ip和service参数且不是any,未配置destiantion-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                      
                                    }
                                    
													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    
                                    if (policyUnion[1].Contains("只具有Destation-ip和Service"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON5);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON13);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第5种情况(rule中配置destination-ip和service且都不是any,未配置source-ip参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                     
                                    }

													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
													if (policyUnion[1].Contains("只具有Source-ip和Destation-ip"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON6);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON14);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第6种情况(rule中配置source-ip和destination-ip参数都不为any，未配置service参数)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                      
                                    }

													DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
													DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
													// This seventh option is a separate array entry from
													// the Source-ip and Destation-ip option above; both
													// can be selected and each runs its own case.
													if (policyUnion[1].Contains("只具有Source-ip和Destation-ip和Service"))
                                    {

                                        aFile.analysis(orgRuleList, RuleConEnum.CON7);
                                        DomainProlicyConstant.policyMergeDetailsConstant.content = DomainProlicyConstant.oriPolicy.content;
                                        handle.handle(RuleConEnum.CON15);
                                        CollectionAddAndServiceByRules();
                                        collectPolicyRule(policyList);
                                        Lgr.Info(String.Format("{0}处理地址组相同的第7种情况(rule中配置了source-ip,destination-ip和service参数且都未配置为any)完成....", DomainProlicyConstant.oriPolicy.content));
                                        clearConstant();
                                      
                                    }

                                    // Same closing sequence as the object-group branch: store the
                                    // details, renumber the collected rules into the policy text,
                                    // record deleted rules, and add the last progress step.
                                    DomainProlicyConstant.policyMergeDetaisList.Add(DomainProlicyConstant.policyMergeDetailsConstant);
                                    AddRuleToPolicy(policyList);
                                    GetDelRules(orgRuleList, policyList);
                                    DomainPolicyMergeList[j].ProgressValue += Math.Round((progressV[i] / 7), 2);
                                    DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                    policyList.Clear();
                                }



                                //处理前进度都是均匀的，不涉及到布局变化，线程修改进度也没变化，这里不需要进度线程
                            }

                            //处理完成后，后期将所有域间规则文件存放在此目录下
                            String path = Directory.GetCurrentDirectory() + @"\域间策略";
                            // Output goes to a folder under the process's current directory, not
                            // the application directory; it is created on first use.
                            DirectoryInfo di = new DirectoryInfo(path);
                            if (!di.Exists)
                            {
                                di.Create();
                            }

                            // One timestamp, precise to the second, names both outputs, so a
                            // file's .txt result and .docx report share the same stem.
                            string strTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒");
                            //报表名
                            string fileNameResutl = DomainPolicyMergeList[j].SafeFileName + "-" + strTime + ".txt";
                            // The .docx name is the source short name, a dash, the timestamp and
                            // the extension, matching the .txt name above.
                            string fileNameForDetail = DomainPolicyMergeList[j].SafeFileName + "-" + strTime + ".docx";
                            string fileNameResultTemp = Path.Combine(path, fileNameResutl);
                            string fileNameDetailTemp = Path.Combine(path, fileNameForDetail);


                            // The row description grows line by line so the grid shows each stage
                            // completed for this file.
                            DomainPolicyMergeList[j].MergeResultDecription += String.Format("导出结果文件:{0}\r\n", fileNameResutl);
                            StepTwoOperateString = String.Format("导出结果文件:{0}", fileNameResutl);

                            //生成合并策略后的文本，reslut.txt



                            ReportResultTxt(fileNameResultTemp);

                            // By this point ReportResultTxt has already written the text result,
                            // so a report failure below still leaves the .txt available.
                            DomainPolicyMergeList[j].MergeResultDecription += String.Format("导出分析文件:{0}\r\n", fileNameForDetail);
                            StepTwoOperateString = String.Format("导出分析文件:{0}", fileNameForDetail);



                            // Both lists must be read before ClearDomainConstantData runs, since
                            // they compare the group lists against the rebuilt text that the clear
                            // erases.
                            List<string[]> addList = getDelAddressObject();
                            List<string[]> serList = getDelServiceObject();
                            //生成word文档
                            bool ret = WordHelper.CreateWordReportPolicyMerge(DomainProlicyConstant.policyMergeDetaisList, fileNameDetailTemp, addList,serList);

                            // On success the row jumps to 100% and both open buttons are enabled.
                            // On failure the row is marked failed, but the result text can still
                            // be opened.
                            if (ret == true)
                            {
                                DomainPolicyMergeList[j].ProgressValue = 100;
                                DomainPolicyMergeList[j].ProgressValueDesc = String.Format("{0}%", DomainPolicyMergeList[j].ProgressValue);
                                DataGridDomainPolcy = null;
                                DomainPolicyMergeList[j].MergeState = 2;
                                DomainPolicyMergeList[j].MergeStateDesc = "合并成功";
                                DomainPolicyMergeList[j].MergeFileDetailDoc = fileNameDetailTemp;
                                DomainPolicyMergeList[j].MergeFileResultTxt = fileNameResultTemp;
                                DomainPolicyMergeList[j].OpenResultFileEnabled = true;
                                DomainPolicyMergeList[j].OpenDetailFileEnable = true;
                                // Per-file shared data is cleared so the next file starts with
                                // empty lists and strings.
                                ClearDomainConstantData();
                            }
                            else
                            {
                                DomainPolicyMergeList[j].ProgressValue = 0;
                                DomainPolicyMergeList[j].ProgressValueDesc = "0%";
                                DataGridDomainPolcy = null;
                                DomainPolicyMergeList[j].MergeState = 3;
                                DomainPolicyMergeList[j].MergeStateDesc = "导出报告失败！";
                                DomainPolicyMergeList[j].MergeFileDetailDoc = fileNameDetailTemp;
                                DomainPolicyMergeList[j].MergeFileResultTxt = fileNameResultTemp;
                                DomainPolicyMergeList[j].OpenResultFileEnabled = true;
                                DomainPolicyMergeList[j].OpenDetailFileEnable = false;
                                ClearDomainConstantData();
                            }


                        }
                        catch (Exception ex)
                        {
                            // A failure in one file marks only that row, clears both groups of
                            // shared state and the collected rules, and lets the loop continue
                            // with the next file.
                            Lgr.Error(ex);
                            StepTwoOperateString = String.Format("解析{0}文件异常", DomainPolicyMergeList[j].FileName);
                            DomainPolicyMergeList[j].MergeState = 3;
                            DomainPolicyMergeList[j].MergeStateDesc = "合并失败";
                            DomainPolicyMergeList[j].MergeResultDecription += String.Format("解析{0}文件异常", DomainPolicyMergeList[j].FileName);
                            DomainPolicyMergeList[j].ProgressValue = 0;
                            ClearDomainConstantData();
                            clearConstant();
                            policyList.Clear();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the per-file try, for example when the
                // usage-record thread cannot be started.
                Lgr.Error(ex);
            }
            finally
            {

                // Runs after normal completion, after an outer exception and after an abort. It
                // restores the checkbox flags from the snapshot, forces the radio flags on,
                // re-enables start and clears the busy flag.
                IsEnablService = IsService;
                IsEnablAddress = IsAddress;
                IsEnableRadioAddress = true;
                IsEnableRadioService = true;
                StartMergeEnabled = true;
                StopMergeEnabled = false;
                isMergeJobBusying = false;
                StepTwoOperateString = "合并策略文件完成";
                StepTwoResult = StepTwoResultEnum.Success;
            }
        }


        #endregion

        /// <summary>
        /// Message handler registered in the constructor; it replaces the whole option list with
        /// the received reference.
        /// </summary>
        private void ReviceUnionMessenger(List<string[]> messenger)
        {
            policyUnion = messenger;
        }

        #region 为策略合并做的优化



        /// <summary>
        /// 集中收集所有rule用到的地址组。服务组。指向他们的父类
        /// </summary>
        private void CollectionAddAndServiceByRules()
        {

            // Reads the rules as Handle left them, so it must run before clearConstant nulls
            // oriPolicy. Each non-null destination, source and service group of every rule is
            // added to the shared output text.
            foreach (Rule rule in DomainProlicyConstant.oriPolicy.resRules)
            {
                if (rule.destinationIp != null)
                {
                    // Destination groups are added before source groups, so when a rule has both,
                    // the destination group's block comes first in strAddressObjectGroup.
                    CollectionAddObjByAdd(rule.destinationIp);
                }
                if (rule.sourceIp != null)
                {
                    CollectionAddObjByAdd(rule.sourceIp);
                }

                if (rule.service != null)
                {
                    CollectionSerObjByService(rule.service);
                }

            }
        }

        /// <summary>
        /// 将地址组成员信息以及所有以它为父类的成员都一并收集
        /// 目的：保存目标各种全局变量，收集目标地址组下各种地址组信息
        /// </summary>
        /// <param name="addObjGroup"></param>
        private void CollectionAddObjByAdd(AddressObjectGroup addObjGroup)
        {

            // The group itself is written first, then each entry of its flat
            // subAllAddressObjectGroups list; this method does not recurse, so nesting depth
            // depends on how that list was filled.
            addAddToDomainConstant(addObjGroup);
            if (addObjGroup.subAllAddressObjectGroups == null)
            {
                return;
            }
            for (int i = 0; i < addObjGroup.subAllAddressObjectGroups.Count; i++)
            {
                addAddToDomainConstant(addObjGroup.subAllAddressObjectGroups[i]);

            }

        }

        /// <summary>
        /// 添加合成以及新的namein addgroup至全局变量
        /// </summary>
        /// <param name="addObjGroup"></param>
        private void addAddToDomainConstant(AddressObjectGroup addObjGroup)
        {
            //没有合并前就存在的
            if (Regex.IsMatch(DomainProlicyConstant.strAddressObjectGroup,"object-group ip address "+Regex.Escape(addObjGroup.name)+"\r\n"))
            {
                //有从属地址
                if(Regex.IsMatch(DomainProlicyConstant.strAddressObjectGroup, "object-group ip address " + Regex.Escape(addObjGroup.name) + "\r\n\\s*\\d+\\s*network"))
                {
                    // A header that is already followed by a numbered "network" member line counts
                    // as complete, so nothing is added for a group that appears again.
                    return;
                }
                //没有数据
                string tempDel = "#\\r\\nobject-group ip address " + Regex.Escape(addObjGroup.name) + "\r\n";
                // A bare header written earlier ("#", then the header line, with no members) is
                // removed and rewritten at the end together with its members.
                DomainProlicyConstant.strAddressObjectGroup = Regex.Replace(DomainProlicyConstant.strAddressObjectGroup,tempDel,"");

                DomainProlicyConstant.strAddressObjectGroup += "#" + "\r\n";
                DomainProlicyConstant.strAddressObjectGroup += "object-group ip address " + addObjGroup.name + "\r\n";

                // Groups with no makedBy entries keep their member lines as they are; the others
                // have member sequence numbers rewritten by position. For example, the second
                // member "3 network ..." becomes "10 network ...".
                if (addObjGroup.makedBy == null || addObjGroup.makedBy.Count() == 0)
                {
                    for (int i = 0; i < addObjGroup.addressObjects.Count; i++)
                    {
                        DomainProlicyConstant.strAddressObjectGroup += " " + addObjGroup.addressObjects[i].content + "\r\n";
                    }
                    return;
                }
                for (int i = 0; i < addObjGroup.addressObjects.Count; i++)
                {
                    DomainProlicyConstant.strAddressObjectGroup += " " + Regex.Replace(addObjGroup.addressObjects[i].content, "\\d+ network", (i * 10) + " network") + "\r\n";
                }
                return;
            }
            //全新的
            DomainProlicyConstant.strAddressObjectGroup += "#" + "\r\n";
            // A group not yet in the text is appended as a "#" separator, the header line and its
            // members, using the same verbatim or renumbered rule as above.
            DomainProlicyConstant.strAddressObjectGroup += "object-group ip address " + addObjGroup.name + "\r\n";

            if (addObjGroup.makedBy == null || addObjGroup.makedBy.Count() == 0)
            {
                for (int i = 0; i < addObjGroup.addressObjects.Count; i++)
                {
                    DomainProlicyConstant.strAddressObjectGroup += " " + addObjGroup.addressObjects[i].content + "\r\n";
                }
                return;
            }
            for (int i = 0; i < addObjGroup.addressObjects.Count; i++)
            {
                DomainProlicyConstant.strAddressObjectGroup += " " + Regex.Replace(addObjGroup.addressObjects[i].content, "\\d+ network", (i * 10) + " network") + "\r\n";
            }
        }


        /// <summary>
        /// 将服务组成员信息以及所有以它为父类的成员都一并收集
        /// 目的：保存目标各种全局变量，收集目标服务组下各种地址组信息
        /// </summary>
        /// <param name="serObj"></param>
        private void CollectionSerObjByService(ServiceObjectGroup serObj)
        {
            // The group itself is written first, then every entry of subAllServiceObjectGroups;
            // like the address version, it does not recurse.
            addServiceToDomainConstant(serObj);
            if (serObj.subAllServiceObjectGroups == null)
            {
                return;
            }
            for (int i = 0; i < serObj.subAllServiceObjectGroups.Count; i++)
            {
                addServiceToDomainConstant(serObj.subAllServiceObjectGroups[i]);

            }

        }

        /// <summary>
        /// 添加合成以及新的namein sergroup至全局变量
        /// </summary>
        /// <param name="serObj"></param>
        private void addServiceToDomainConstant(ServiceObjectGroup serObj)
        {
            // A service group with no members is never written.
            if (serObj.serviceObjects.Count == 0)
            {
                return;
            }
            //没有合并前就存在的
            if (Regex.IsMatch(DomainProlicyConstant.strServiceObjectGroup, "object-group service " + Regex.Escape(serObj.name) + "\r\n"))
            {
                // A name already in the text counts as written, so repeated references add
                // nothing.
                return;
            }
            //和之前的某个step中添加的ser相等
            string tempConcat = "";
            // Builds the member block with positional numbering 0, 10, 20 and so on, so it can be
            // compared with blocks already written.
            for (int i = 0; i < serObj.serviceObjects.Count; i++)
            {
                tempConcat += " " + Regex.Replace(serObj.serviceObjects[i].content, "\\d+ service", (i * 10) + " service") + "\r\n";

            }

            // Takes "object-group service" plus the letters that start the group name, stopping at
            // the first non-letter; for example, "object-group service svc12" gives "object-group
            // service svc". An empty string results if the content has no such header.
            string objHead = Regex.Match(serObj.content, @"object-group service [A-Za-z]+").Groups[0].Value;
            // The group is skipped only when both a header with the same letter prefix and an
            // identical renumbered member block are already present; AddRuleToPolicy later points
            // rules at that existing prefix group.
            if (!DomainProlicyConstant.strServiceObjectGroup.Contains(objHead)
                || !DomainProlicyConstant.strServiceObjectGroup.Contains(tempConcat))
            {
                DomainProlicyConstant.strServiceObjectGroup += "#" + "\r\n";
                DomainProlicyConstant.strServiceObjectGroup += "object-group service " + serObj.name + "\r\n";

                // Groups with no makedBy entries keep their member numbers; the others are written
                // with positional numbers, matching the tempConcat block used for comparison.
                if (serObj.makedBy == null || serObj.makedBy.Count() == 0)
                {
                    for (int i = 0; i < serObj.serviceObjects.Count; i++)
                    {
                        DomainProlicyConstant.strServiceObjectGroup += " " + serObj.serviceObjects[i].content + "\r\n";

                    }
                    return;
                }
                for (int i = 0; i < serObj.serviceObjects.Count; i++)
                {
                    DomainProlicyConstant.strServiceObjectGroup += " " + Regex.Replace(serObj.serviceObjects[i].content, "\\d+ service", (i * 10) + " service") + "\r\n";

                }
            }

            return;
        }

        /// <summary>
        /// 清除常量
        /// </summary>
        private void clearConstant()
        {
            // Resets the per-case analysis state, so each case's analysis and Handle call starts
            // without the previous case's policy or groups.
            DomainProlicyConstant.oriAddGroupList.Clear();
            DomainProlicyConstant.oriSerGroupList.Clear();
            DomainProlicyConstant.oriPolicy = null;

        }

        /// <summary>
        /// Returns the name attribute of every child of MergeDetails/DelGroup. The XPath is
        /// absolute, so it is evaluated from the document root of the given node. An empty list is
        /// returned when the node has no children.
        /// </summary>
        public List<string> getDelObj(XmlNode root)
        {
            List<string> retList = new List<string>();
            if (!root.HasChildNodes)
            {
                return retList;
            }
            var policyDel2 = root.SelectSingleNode(@"/MergeDetails/DelGroup");
            foreach (XmlNode node in policyDel2.ChildNodes)
            {
                retList.Add(node.Attributes["name"].Value.ToString());
            }
            return retList;
        }


        /// <summary>
        /// 将合并后的policy收集
        /// </summary>
        /// <param name="strPolicy"></param>
        private void collectPolicyRule(List<string> strPolicy)
        {

            // Appends the rule texts in resRules order; the caller clears the list between
            // policies, so it holds the results of every selected case for one policy.
            foreach (Rule rule in DomainProlicyConstant.oriPolicy.resRules)
            {

                strPolicy.Add(rule.content);

            }

        }
        /// <summary>
        /// 讲变化过的policy添加到全局策略中，以便合并写入
        /// </summary>
        /// <param name="ruleContent"></param>
        private void AddRuleToPolicy(List<string> ruleContent)
        {
            // 为了支持新的规则，将已经合并完且修改了SERVICE的policy按照不同规则归类（rule 后面带的参数不同）
            List<string> orgDropList = new List<string>();
            // Rules are grouped by action; a rule matching neither the drop nor the pass pattern
            // goes into the third list.
            List<string> orgInspect = new List<string>();
            List<string> orgPassRule = new List<string>();
            foreach (String item in ruleContent)
            {
                if (Regex.IsMatch(item, @"rule \d+ drop.*"))
                {
                    orgDropList.Add(item);
                    continue;
                }
                if (Regex.IsMatch(item, @"rule \d+ pass.*"))
                {
                    orgPassRule.Add(item); continue;
                }
                orgInspect.Add(item);
            }
            // Output order is all pass rules, then all drop rules, then the rest, numbered
            // continuously by i from 0. For example, the inputs "rule 5 drop", "rule 2 pass" and
            // "rule 7 inspect" become rule 0 pass, rule 1 drop and rule 2 inspect.
            int orgPolicyCount = orgPassRule.Count();
            int orgDropCount = orgDropList.Count();
            int orgInspectCount = orgInspect.Count();
            int i = 0;
            for (int j = 0; j < orgPolicyCount; j++)
            {
                // The token after "service "; it is empty when the rule has no service clause.
                string serviceName = Regex.Match(orgPassRule[j], @"service (\S+)").Groups[1].Value;
                // A rule keeps its service when that name is already a header in the service text,
                // or when the name is not letters followed by digits; an empty name takes this
                // path too.
                if (DomainProlicyConstant.strServiceObjectGroup.Contains("object-group service " + serviceName) || !Regex.IsMatch(serviceName, @"[a-zA-Z]+\d+"))
                {
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgPassRule[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }
                // Letter prefix of the service name, for example "svc" from "svc12".
                string servicePrefix = Regex.Match(serviceName, @"([a-zA-Z]+)\d+").Groups[1].Value;

                // Takes the digits after the first header in the service text that starts with the
                // prefix; the result is empty when that header has no digits or when there is no
                // such header.
                string groupNumber = Regex.Match(DomainProlicyConstant.strServiceObjectGroup, @"object-group service " + servicePrefix + @"(\d*)").Groups[1].Value;

                if (!String.IsNullOrEmpty(groupNumber))
                {
                    // Points the rule at the numbered group found in the text, for example
                    // "service svc12" becomes "service svc3" when "object-group service svc3" is
                    // present.
                    orgPassRule[j] = Regex.Replace(orgPassRule[j], @"service \S+", @"service " + servicePrefix + groupNumber);
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgPassRule[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }
                // With no number found, the rule is pointed at the bare prefix name, for example
                // "service svc".
                orgPassRule[j] = Regex.Replace(orgPassRule[j], @"service \S+", @"service " + servicePrefix);
                //获取这条线根组相符的地址
                DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgPassRule[j], @"rule \d+", "rule " + i) + "\r\n";
                i++;
                continue;
            }
            for (int j = 0; j < orgDropCount; j++)
            {
                // Drop rules go through the same service remapping as pass rules, and their
                // numbering continues after the last pass rule.
                string serviceName = Regex.Match(orgDropList[j], @"service (\S+)").Groups[1].Value;
                if (DomainProlicyConstant.strServiceObjectGroup.Contains("object-group service " + serviceName) || !Regex.IsMatch(serviceName, @"[a-zA-Z]+\d+"))
                {
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgDropList[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }
                string servicePrefix = Regex.Match(serviceName, @"([a-zA-Z]+)\d+").Groups[1].Value;
                string groupNumber = Regex.Match(DomainProlicyConstant.strServiceObjectGroup, @"object-group service " + servicePrefix + @"(\d*)").Groups[1].Value;
                if (!String.IsNullOrEmpty(groupNumber))
                {
                    orgDropList[j] = Regex.Replace(orgDropList[j], @"service \S+", @"service " + servicePrefix + groupNumber);
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgDropList[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }
                orgDropList[j] = Regex.Replace(orgDropList[j], @"service \S+", @"service " + servicePrefix);
                //获取这条线根组相符的地址
                DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgDropList[j], @"rule \d+", "rule " + i) + "\r\n";
                i++;
                continue;
            }
            for (int j = 0; j < orgInspectCount; j++)
            {
                // The remaining rules go through the same service remapping and continue the
                // numbering after the drop rules.
                string serviceName = Regex.Match(orgInspect[j], @"service (\S+)").Groups[1].Value;
                if (DomainProlicyConstant.strServiceObjectGroup.Contains("object-group service " + serviceName) || !Regex.IsMatch(serviceName, @"[a-zA-Z]+\d+"))
                {
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgInspect[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }
                string servicePrefix = Regex.Match(serviceName, @"([a-zA-Z]+)\d+").Groups[1].Value;
                string groupNumber = Regex.Match(DomainProlicyConstant.strServiceObjectGroup, @"object-group service " + servicePrefix + @"(\d*)").Groups[1].Value;
                if (!String.IsNullOrEmpty(groupNumber))
                {
                    orgInspect[j] = Regex.Replace(orgInspect[j], @"service \S+", @"service " + servicePrefix + groupNumber);
                    //获取这条线根组相符的地址
                    DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgInspect[j], @"rule \d+", "rule " + i) + "\r\n";
                    i++;
                    continue;
                }

                orgInspect[j] = Regex.Replace(orgInspect[j], @"service \S+", @"service " + servicePrefix);
                //获取这条线根组相符的地址
                DomainProlicyConstant.strPolicyObject += " " + Regex.Replace(orgInspect[j], @"rule \d+", "rule " + i) + "\r\n";
                i++;
                continue;
            }

        }


        

        private string ChangeToString(List<string> canNotMergeList)
        {

            // Numbers the lines from 1 by replacing the digits that are followed by a space and
            // "pass" or "drop". For example, "rule 17 pass ..." at index 0 becomes "rule 1 pass
            // ...". Lines with other actions keep their numbers, and the list itself is changed in
            // place.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < canNotMergeList.Count; i++)
            {
                string temp = (i + 1).ToString();
                canNotMergeList[i] = Regex.Replace(canNotMergeList[i], @"(\d+)(?=\s(?=pass|drop))", temp);
                builder.Append(canNotMergeList[i] + "\r\n");
            }
            return builder.ToString();


        }



        #endregion

        /// <summary>
        /// 写结果文件
        /// </summary>
        /// <param name="fileNamePar"></param>
        private void ReportResultTxt(String fileNamePar)
        {
            // Opened in append mode with the system default ANSI code page, so writing to an
            // existing name adds to it rather than replacing it.
            using (StreamWriter stw = new StreamWriter(fileNamePar, true, Encoding.Default))
            {
                // Renumbering runs before the writes, so the last section already shows the rules
                // numbered from 1.
                String addCan = ChangeToString(DomainProlicyConstant.NotMergeGroupList);
                // Four sections are written in this order: address groups, service groups,
                // policies and rules that were not merged, each ending with a "#" line.
                stw.WriteLine("\r\n地址对象组=========================================\r\n\r\n"
                        + DomainProlicyConstant.strAddressObjectGroup + "\r\n#");
                stw.WriteLine("\r\n服务对象组==========================================\r\n\r\n"
                        + DomainProlicyConstant.strServiceObjectGroup + "\r\n#");
                stw.WriteLine("\r\n策略对象组===========================================\r\n\r\n"
                    + DomainProlicyConstant.strPolicyObject + "\r\n#");
                stw.WriteLine("\r\n没有被合并组===========================================\r\n\r\n"
                    + addCan + "\r\n#");
                // The not-merged and can-merge lists are cleared here and not by
                // ClearDomainConstantData, so each file's report shows only its own rules.
                DomainProlicyConstant.NotMergeGroupList.Clear();
                DomainProlicyConstant.CanMergeGroupList.Clear();
                stw.Flush();
                stw.Close();
            }
        }

        /// <summary>
        /// 统计进度
        /// </summary>
        /// <returns></returns>
        private List<Double> getProgess()
        {
            // Weights are based on line counts: each policy gets its share of all lines, rounded
            // to two decimals, times 96. For example, policies of 30 and 10 lines give 0.75 × 96 =
            // 72 and 0.25 × 96 = 24.
            List<Double> progressVarlue = new List<double>();
            Double totalCount = 0;
            for (int i = 0; i < DomainProlicyConstant.policyObjectList.Count; i++)
            {
                totalCount += DomainProlicyConstant.policyObjectList[i].Length;
            }
            // Returns null when no lines were parsed; for an empty policy list, the caller's
            // empty-list check stops before the result is indexed.
            if (totalCount == 0)
            {
                return null;
            }
            for (int i = 0; i < DomainProlicyConstant.policyObjectList.Count; i++)
            {
                // Rounding happens before the multiplication, so the sum can differ slightly from
                // 96. Three equal policies give 0.33 × 96 = 31.68 each, or 95.04 in total.
                double temp = Math.Round((DomainProlicyConstant.policyObjectList[i].Length / totalCount), 2) * 96;
                progressVarlue.Add(temp);
            }
            return progressVarlue;
        }

        /// <summary>
        /// 初始化合并数据
        /// </summary>
        private void InitialMergeData()
        {
            // Also clears the output paths and disables both open buttons, so no row points at the
            // files of an earlier run.
            foreach (var item in DomainPolicyMergeList)
            {
                item.MergeStateDesc = "未合并";
                item.MergeState = 0;
                item.ProgressValue = 0;
                item.ProgressValueDesc = "0%";
                item.MergeResultDecription = "等待合并";
                item.MergeFileDetailDoc = "";
                item.MergeFileResultTxt = "";
                item.OpenDetailFileEnable = false;
                item.OpenResultFileEnabled = false;
            }
        }
        /// <summary>
        /// 清除所有已经定义的域间策略相关的常量
        /// </summary>
        private void ClearDomainConstantData()
        {
            //清除策略国定义的常亮
            DomainProlicyConstant.policyObjectList.Clear();
            DomainProlicyConstant.addGroupList.Clear();
            DomainProlicyConstant.serviceGroupList.Clear();
            DomainProlicyConstant.policyMergeDetaisList.Clear();
            DomainProlicyConstant.policyMergeDetailsConstant = null;
            DomainProlicyConstant.objectGroupNameDic.Clear();
            DomainProlicyConstant.strAddressObjectGroup = "";
            DomainProlicyConstant.strPolicyObject = "";
            DomainProlicyConstant.strServiceObjectGroup = "";
        }

        private List<string[]> getDelAddressObject()
        {
            // An entry counts as deleted when its first element, followed by a line break, no
            // longer appears in the rebuilt address text; the element is regex-escaped so that
            // dots and similar characters match literally.
            List<string[]> ret = new List<string[]>();
            for (int i = 0; i < DomainProlicyConstant.addGroupList.Count; i++)
            {
                if (!Regex.IsMatch(DomainProlicyConstant.strAddressObjectGroup, Regex.Escape(DomainProlicyConstant.addGroupList[i][0]) + "\r\n"))
                {
                    ret.Add(DomainProlicyConstant.addGroupList[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 得到domain里没有合并的服务，存储的地址不是最终地址，而是在执行方法前被设置过了
        /// </summary>
        /// <returns></returns>
        private List<string[]> getDelServiceObject()
        {
            // Same test as getDelAddressObject, applied to the service group list and the rebuilt
            // service text.
            List<string[]> ret = new List<string[]>();
            for (int i = 0; i < DomainProlicyConstant.serviceGroupList.Count; i++)
            {
                if (!Regex.IsMatch(DomainProlicyConstant.strServiceObjectGroup, Regex.Escape(DomainProlicyConstant.serviceGroupList[i][0]) + "\r\n"))
                {
                    ret.Add(DomainProlicyConstant.serviceGroupList[i]);
                }
            }
            return ret;
        }
        /// <summary>
        /// 收集需要删除的rule
        /// </summary>
        /// <param name="orgRuleList"></param>
        /// <param name="newRuleList"></param>
        private void GetDelRules(List<string> orgRuleList, List<string> newRuleList)
        {
            // Starts at 1 to skip the policy header. Only lines shaped like "rule N drop", "rule N
            // pass" or "rule N inspect" are compared; each one that has no exact match among the
            // collected rule texts is recorded as deleted in the current policy's details.
            for (int i = 1; i < orgRuleList.Count; i++)
            {
                if (Regex.IsMatch(orgRuleList[i], @"rule (?<id>\d+) (?<action>drop|pass|inspect).*"))
                {
                    bool isMatch = false;
                    for (int j = 0; j < newRuleList.Count; j++)
                    {
                        // newRuleList holds the texts as collectPolicyRule gathered them, because
                        // AddRuleToPolicy renumbers copies in its own lists and never changes the
                        // strings in this list.
                        if (orgRuleList[i] == newRuleList[j])
                        {
                            isMatch = true; break;
                        }

                    }
                    if (!isMatch)
                    {
                        DomainProlicyConstant.policyMergeDetailsConstant.delele.Add(orgRuleList[i]);
                    }
                }
            }
        }


        private void UserDataRecordThread()
        {
            // Records one use of this module under the module ID looked up by name; the literal
            // text "null" is passed as an argument, not a null reference.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType,
              _userRecordService.GetModuleID("域间策略合并"), "null", Constants.CURR_VERSION);
        }


        #region 调用python脚本
        /// <summary>
        /// 调用python脚本合并策略
        /// </summary>
        private void handle(String file, String detailsXmlPath, String resultsXmlPath)
        {
            // The runtime is created once per instance, while the script is loaded again on every
            // call. The script's Merge function is called with the input file and the two XML
            // paths, and its bool result is kept only in a local variable.
            if (pythonRuntime == null)
            {
                pythonRuntime = new InitRuntime();
            }
            pythonRuntime.loadPythonFile(PythonPathPara);
            dynamic sample = pythonRuntime.GetDPython();
            bool result;
            result = sample.callPython("Merge", file, detailsXmlPath, resultsXmlPath);
        }
        #endregion



    }
}
