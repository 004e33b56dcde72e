/*
 * Drives real-time log reception for the devices shown in a data grid under the current area node.
 * The Start and Stop commands take the selected device rows, from the search list or the normal
 * list. They reject rows whose ReceiveState rules out the action and queue the rest. Each queued
 * row gets a BackgroundWorker, wrapped in a JobItem and handed to JobCenter. The DoWork handlers
 * call the log module service, and the completion handlers update the row and release the resource
 * registered through the resource service. A static dictionary keyed by device id keeps started
 * rows, so rebuilding the grid after navigation, messenger messages or search reuses the same row
 * objects.
 */
namespace Evlelia.Maintenance.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Evlelia.Common.Model;
    using Evlelia.Common.Model.CustomException;
    using Evlelia.Common.Model.DbMap;
    using Evlelia.Common.Model.Extensions;
    using Evlelia.Common.Model.Job;
    using Evlelia.Common.Model.LocalResource;
    using Evlelia.Common.Model.Message;
    using Evlelia.Common.Model.Res;
    using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
    using Evlelia.Common.Modules.DeviceManage.View;
    using Evlelia.Common.Modules.DeviceManage.ViewModel;
    using Evlelia.Common.ServicesExport.Interface;
    using Evlelia.Common.Utils;
    using Evlelia.DeviceCommuniactionModule;
    using Evlelia.Maintenance.Model;
    using Evlelia.Maintenance.Model.DataGridItem;
    using Evlelia.Maintenance.Service.Interface;
    using Evlelia.Maintenance.SyslogServer;
    using Evlelia.Maintenance.SyslogServer.Interface;
    using log4net;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 日志接收
    /// </summary>
    public class LogReceiveViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Shared logger for every instance; start, stop and folder-opening failures are written
        /// here as well as shown on the rows.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LogReceiveViewModel));
        /// <summary>
        /// Node whose children fill the grid. It is static, so every instance shares it, and the
        /// search rebuild and the UpdateNodeChildrenMessage handler both read it.
        /// </summary>
        private static Node _curNode;
        /// <summary>
        /// Device id to grid row for devices that have passed the start checks. ReloadingItems and
        /// the search rebuild put the stored row back in the grid instead of a new one, so a
        /// running device keeps its state across navigation; the job handlers look rows up here.
        /// </summary>
        private static Dictionary<long, DataGridItemDeviceLogRecveive> _receivingDevices = new Dictionary<long, DataGridItemDeviceLogRecveive>();
        /// <summary>
        /// Serialises the start and stop validity checks, which both fill queues and read row
        /// states.
        /// </summary>
        private static readonly object _stopAndStartLock = new object();
        private LocalMessageManager _messageManager = LocalMessageManager.Instance;
        private ILogModuleService _logModuleService;
        private INotifyService _notifyService;
        /// <summary>
        /// Static, so each new instance's constructor replaces the reference used by
        /// UserDataRecordThread.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private IResService _resService;

        /// <summary>
        /// Open tips window, or null. The TipsView message handler resets it when that window
        /// reports itself, so TipsCommand opens a fresh one next time.
        /// </summary>
        private TipsView tipsV;

        #region 属性

        private bool _waitLogReceiveFlag;

        private string _logRceiveWarning = string.Empty;

        private ObservableCollection<Node> _parentNodesToArea;

        private string _searchText = string.Empty;

        /// <summary>
        /// Rows for the current node: DataGridItemFolder rows first, then
        /// DataGridItemDeviceLogRecveive rows.
        /// </summary>
        private ObservableCollection<DataGridItemBase> _dataGridItems = new ObservableCollection<DataGridItemBase>();

        /// <summary>
        /// Rows built by the search overload of SwitchDataContext; used instead of DataGridItems
        /// while IsInSearchMode is true.
        /// </summary>
        private ObservableCollection<DataGridItemBase> _dataGridItemsInSearchMode = new ObservableCollection<DataGridItemBase>();

        private DataGridItemBase _selectedDataGridItem;

        private bool _isAllSelect;

        /// <summary>
        /// Filled by IsAllStartHandleNotValid with the rows allowed to start, and drained by
        /// StartReceiveLog right after.
        /// </summary>
        private ConcurrentQueue<DataGridItemDeviceLogRecveive> _logReceiveQueue = new ConcurrentQueue<DataGridItemDeviceLogRecveive>();
        /// <summary>
        /// Per device, true once its reception resource has been released by a failure path. The
        /// stop completion handler checks it so the resource is not deleted a second time.
        /// </summary>
        private ConcurrentDictionary<Device, bool> _isDeleteResDictionary = new ConcurrentDictionary<Device, bool>();
        /// <summary>
        /// Filled by IsAllStopHandleNotValid with the rows allowed to stop, and drained by
        /// StopReceiveLog.
        /// </summary>
        private ConcurrentQueue<DataGridItemDeviceLogRecveive> _stopReceiveQueue = new ConcurrentQueue<DataGridItemDeviceLogRecveive>();
        private ISyslogServer _server;

        #endregion

        #endregion

        #region 构造函数
        /// <summary>
        /// Stores the services, loads the grid for the shared current area node and subscribes to
        /// navigation-related messages. The first SwitchDataContext call also sets the static
        /// _curNode, which later search and refresh calls depend on.
        /// </summary>
        public LogReceiveViewModel(ILogModuleService logModuleService, INotifyService notifyService, IUserRecordService userRecordService, IShareDataService shareDataService, IResService resService)
        {
            _userRecordService = userRecordService;
            _logModuleService = logModuleService;
            _notifyService = notifyService;
            _resService = resService;
            SwitchDataContext(shareDataService.CurAreaNode);

            _server = SyslogServer.Instance;
            // The false argument subscribes only to SwitchAreaMessage itself, not to derived
            // message types; the grid switches to the node the message names.
            Messenger.Default.Register<SwitchAreaMessage>(this, false, (m) =>
            {
                SwitchDataContext(m.TargetNode);
            });

            // Rebuilds only when the changed node is one of the nodes in the navigation bar; it
            // reloads the node already shown rather than the one in the message.
            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, false, (m) =>
            {
                if (ParentNodesToArea.Contains(m.TargetNode))
                {
                    SwitchDataContext(_curNode);
                }
            });

            // A TipsView sent through the messenger clears the stored window only when it is the
            // one this instance opened.
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (m == tipsV) tipsV = null;
            });
            LogRceiveWarning = _messageManager.GetMessage("maintenance_logReceive_warning"); ;

        }
        #endregion

        #region 属性

        /// <summary>
        /// Lazy query, re-run on each read. Every row that is not NodeDeviceType.文件夹 is cast to
        /// DataGridItemDeviceLogRecveive. That holds because ReloadingItems adds only folder rows
        /// and DataGridItemDeviceLogRecveive rows.
        /// </summary>
        public IEnumerable<DataGridItemDeviceLogRecveive> DeviceItems
        {
            get
            {
                return DataGridItems.Where(item => item.ItemType != NodeDeviceType.文件夹).Cast<DataGridItemDeviceLogRecveive>();
            }
        }

        private IEnumerable<DataGridItemDeviceLogRecveive> DeviceItemsInSearchMode
        {
            get
            {
                return DataGridItemsInSearchMode.Where(item => item.ItemType != NodeDeviceType.文件夹).Cast<DataGridItemDeviceLogRecveive>();
            }
        }

        /// <summary>
        /// Picks the device rows of whichever list the grid is showing, based on whether search
        /// text is set.
        /// </summary>
        public IEnumerable<DataGridItemDeviceLogRecveive> CurDeviceItems
        {
            get
            {
                return IsInSearchMode ? DeviceItemsInSearchMode : DeviceItems;
            }
        }

        private IEnumerable<DataGridItemDeviceLogRecveive> SelectedDeviceItems
        {
            get
            {
                return DeviceItems.Where(item => item.IsSelected);
            }
        }

        private IEnumerable<DataGridItemDeviceLogRecveive> SelectedDeviceItemsInSearchMode
        {
            get
            {
                return DeviceItemsInSearchMode.Where(item => item.IsSelected);
            }
        }

        /// <summary>
        /// Source of the rows acted on by StartCommand and StopCommand, so the commands act only on
        /// what is visible.
        /// </summary>
        private IEnumerable<DataGridItemDeviceLogRecveive> CurSelectedDeviceItems
        {
            get
            {
                return IsInSearchMode ? SelectedDeviceItemsInSearchMode : SelectedDeviceItems;
            }
        }

        /// <summary>
        /// 离线告警提示
        /// </summary>
        public string LogRceiveWarning
        {
            get
            {
                return _logRceiveWarning;
            }
            internal set
            {
                // MVVM Light's Set stores the value and raises PropertyChanged only when the value
                // differs.
                Set(() => LogRceiveWarning, ref _logRceiveWarning, value);
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Unchanged text returns early. This also stops the call from
                // SwitchDataContext(Node) from rebuilding anything when the text is already empty.
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                this.RaisePropertyChanged(() => SearchText);
                // _searchText is already updated, so IsInSearchMode is true here and
                // CurDeviceItems refers to the search list. Its selections are cleared before the
                // list is rebuilt from the trimmed text; the stored text keeps its spaces.
                if (!string.IsNullOrEmpty(_searchText))
                {
                    IsAllSelect = false;
                    foreach (var item in CurDeviceItems)
                    {
                        item.IsSelected = false;
                    }
                    SwitchDataContext(_searchText.Trim());
                }
                else
                {
                    // The string literal binds to the string overload of SwitchDataContext, so
                    // this refreshes the search list from _curNode instead of reloading the node
                    // view.
                    SwitchDataContext("");
                }
                // IsInSearchMode is derived from SearchText and has no setter, so its change is
                // announced here by hand.
                this.RaisePropertyChanged(() => IsInSearchMode);
            }
        }

        public bool IsInSearchMode
        {
            get
            {
                // Any non-empty text counts, including text that is only spaces.
                return !string.IsNullOrEmpty(SearchText);
            }
        }

        public ObservableCollection<Node> ParentNodesToArea
        {
            get { return _parentNodesToArea; }
            set
            {
                // Replacing the collection raises one change notification; UpdateNavigationBar
                // then fills the new instance.
                Set("ParentNodesToArea", ref _parentNodesToArea, value);
            }
        }

        public ObservableCollection<DataGridItemBase> DataGridItems
        {
            get
            {
                return _dataGridItems;
            }
            set
            {
                Set("DataGridItems", ref _dataGridItems, value);
            }
        }

        public ObservableCollection<DataGridItemBase> DataGridItemsInSearchMode
        {
            get
            {
                return _dataGridItemsInSearchMode;
            }
            internal set
            {
                Set("DataGridItemsInSearchMode", ref _dataGridItemsInSearchMode, value);
            }
        }

        public DataGridItemBase SelectedDataGridItem
        {
            get
            {
                return _selectedDataGridItem;
            }
            set
            {
               Set("SelectedDataGridItem", ref _selectedDataGridItem, value);
            }
        }

        public bool IsAllSelect
        {
            get
            {
                return _isAllSelect;
            }
            set
            {
                Set("IsAllSelect", ref _isAllSelect, value);
            }
        }
        #endregion

        #region 命令

        #region 开启

        private RelayCommand _startCommand;

        public RelayCommand StartCommand
        {
            get
            {
                return _startCommand ?? (_startCommand = new RelayCommand(() =>
                {
                    // The selection is read when the command runs, from the list currently shown.
                    StartReceiveLog(CurSelectedDeviceItems);
                }));
            }
        }

        /// <summary>
        /// Sorts the rows into rejected and startable ones and returns true only when every row is
        /// rejected. Rows in Starting, Processing or Stopping are rejected, each with a message
        /// piece; all other rows go onto _logReceiveQueue. The error dialog appears whenever at
        /// least one row is rejected. When only some are rejected, it returns false so the caller
        /// still starts the queued rows.
        /// </summary>
        private bool IsAllStartHandleNotValid(IEnumerable<DataGridItemDeviceLogRecveive> selectedDeviceItems)
        {
            lock (_stopAndStartLock)
            {
                // Materialises the lazy selection once, so counting and the loop see the same rows
                // even if selection flags change.
                var items = selectedDeviceItems as DataGridItemDeviceLogRecveive[] ?? selectedDeviceItems.ToArray();
                List<DataGridItemDeviceLogRecveive> startedDevsDataGridItems = new List<DataGridItemDeviceLogRecveive>();
                List<DataGridItemDeviceLogRecveive> stopingedDevsDataGridItems = new List<DataGridItemDeviceLogRecveive>();
                List<DataGridItemDeviceLogRecveive> startingDevsDataGridItems = new List<DataGridItemDeviceLogRecveive>(); 
                List<string> nameList = new List<string>();
                // Starts with the device prefix message; each rejected device name is appended
                // followed by "、".
                string deviceNames = _messageManager.GetMessage("maintenance_device");
                int errorNum = 0;
                foreach (var p in items)
                {
                    if (p.ReceiveState == ProcessState.Starting)
                    {
                        errorNum++;
                        deviceNames = deviceNames + p.TargetDevice.DeviceName + "、";
                        // "。" is turned into "；" so the pieces can be joined and GetErrorMessage
                        // can replace the last separator with a final "。".
                        var errorMsg = _messageManager.GetMessage("maintenance_device") + p.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logReceive_isStarting").Replace("。", "；");
                        nameList.Add(errorMsg);
                        startedDevsDataGridItems.Add(p);
                    }
                    else if (p.ReceiveState == ProcessState.Processing)
                    {
                        errorNum++;
                        deviceNames = deviceNames + p.TargetDevice.DeviceName + "、";
                        var errorMsg = _messageManager.GetMessage("maintenance_device") + p.TargetDevice.DeviceName +
                                       _messageManager.GetMessage("maintenance_logReceive_isReceiving").Replace("。", "；");
                        nameList.Add(errorMsg);
                        startingDevsDataGridItems.Add(p);
                    }
                    else if (p.ReceiveState == ProcessState.Stopping)
                    {
                        errorNum++;
                        deviceNames = deviceNames + p.TargetDevice.DeviceName + "、";
                        var errorMsg = _messageManager.GetMessage("maintenance_device") + p.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logReceive_stopWorking").Replace("。", "；");
                        nameList.Add(errorMsg);
                        stopingedDevsDataGridItems.Add(p);
                    }
                    else
                    {
                        _logReceiveQueue.Enqueue(p);
                    }
                }
                if (errorNum >= 1)
                {
                    // Cuts the trailing "、". For example, prefix + "A、B、" becomes prefix + "A、B".
                    deviceNames = deviceNames.Substring(0, deviceNames.LastIndexOf('、'));
                }

                string msg = "";
                // Equality means nothing was queued. StartReceiveLog has already rejected an empty
                // selection, so this cannot match on zero rows.
                if (startedDevsDataGridItems.Count + stopingedDevsDataGridItems.Count + startingDevsDataGridItems.Count == items.Length)
                {
                    if (nameList.Count > 0)
                    {
                        msg = GetErrorMessage(nameList, errorNum);
                    }
                    _notifyService.ShowError(deviceNames + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + msg, "错误");
                    return true;
                }
                // Partial rejection: the user is told about the skipped rows, but false lets the
                // queued ones proceed.
                if (errorNum > 0)
                {
                    msg = GetErrorMessage(nameList, errorNum);
                    _notifyService.ShowError(deviceNames + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + msg, "错误");
                }
            }
            return false;
        }
        //开启多台设备日志接收
        private void StartReceiveLog(IEnumerable<DataGridItemDeviceLogRecveive> selectedDeviceItems)
        {
            // The message for the error code is split on ',' and only the second field is shown.
            if (selectedDeviceItems == null || !selectedDeviceItems.Any())
            {
                var msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.AT_LEAST_CHOOSE_ONE_DEVICE);
                _notifyService.ShowError(msg.Split(',')[1]);
                return;
            }
            // Besides deciding, this call fills _logReceiveQueue, which the loop below drains.
            if (IsAllStartHandleNotValid(selectedDeviceItems))
            {
                return;
            }
            // The usage record runs on its own thread, so starting the jobs does not wait for it.
            var thread = new Thread(UserDataRecordThread);
            thread.Start();

            // Rows whose resource registration failed, with the reason, gathered for one combined
            // error after the loop.
            Dictionary<DataGridItemDeviceLogRecveive, string> logReceiveErrorDictionary = new Dictionary<DataGridItemDeviceLogRecveive, string>();
            DataGridItemDeviceLogRecveive item;
            //启动日志接收任务
            while (_logReceiveQueue.TryDequeue(out item))
            {
                // Same lock as JobReceiveLogComplete, so adding to _receivingDevices and the
                // completion lookup do not interleave.
                lock (this)
                {
                    try
                    {
                        // Clears the step history, so the row shows only this attempt.
                        item.StepInfo = "";
                        //创建后台任务
                        var jobImportDeviceConfig = new BackgroundWorker();
                        jobImportDeviceConfig.WorkerSupportsCancellation = true;
                        // JobReceiveLogStart casts the worker argument to JobBizReceiveLog, which
                        // matches the JobBizInfo put on the JobItem below.
                        jobImportDeviceConfig.DoWork += JobReceiveLogStart;
                        jobImportDeviceConfig.RunWorkerCompleted += JobReceiveLogComplete;
                        ResDevice resDevice = new ResDevice(
                            item.TargetDevice,
                            item,
                            ResUsageType.日志接收,
                            string.Format(_messageManager.GetMessage("maintenance_logReceive_working"), item.ItemName));
                        string errorMsg = string.Empty;
                        // Claims the device for 日志接收 usage. On failure, the row is marked Trouble
                        // with the reason, no job is created and the loop moves to the next queued
                        // row.
                        if (!_resService.TryAddRes(resDevice, out errorMsg))
                        {
                            Lgr.Error(errorMsg);
                            item.ErrorInfo = errorMsg;
                            item.ReceiveState = ProcessState.Trouble;
                            item.ReceiveStateInfo =
                                _messageManager.GetMessage("maintenance_logReceive_startReceiveFaile");
                            item.StepInfo += _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName +
                                             _messageManager.GetMessage("maintenance_logReceive_startReceiveFaileAndWhy") + errorMsg +
                                             "\n";
                            logReceiveErrorDictionary.Add(item, errorMsg);
                            continue;
                        }
                        // Starting is set only after the resource was taken. ReleaseStartingItem
                        // relies on this state to know there is a resource to delete.
                        item.ReceiveState = ProcessState.Starting;
                        item.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_isStarting");
                        item.StepInfo += item.ReceiveStateInfo + "\n";
                        var jobBizReceiveLog = new JobBizReceiveLog();
                        jobBizReceiveLog.device = item.TargetDevice;

                        //避免重复开启日志接收功能， 造成InitDictionary 方法中后启动的设备监测前一台已经启动•••
                        if (!_receivingDevices.ContainsKey(jobBizReceiveLog.device.DeviceId))
                        {
                            _receivingDevices.Add(jobBizReceiveLog.device.DeviceId, item);
                            //由于动态库IVendor中的设备表需要与此界面数据保持一致，故在此初始化_receivingDevices
                            _logModuleService.InitReceiveDevs(_receivingDevices);
                        }

                        // Called on every start, whether or not the device was already in
                        // _receivingDevices.
                        _logModuleService.InitDictionary(jobBizReceiveLog);
                        var jobItem = new JobItem();
                        jobItem.JobState = JobItem.JobStateEnum.等待执行;
                        jobItem.JobBizInfo = jobBizReceiveLog;
                        jobItem.JobBw = jobImportDeviceConfig;
                        // The job is queued in the 等待执行 state; JobCenter decides when the worker
                        // runs.
                        JobCenter.Instance.AddJob(jobItem);
                    }
                    catch (EvleliaException e)
                    {
                        Lgr.Error(_messageManager.GetMessage(e.ErrorCode));
                        // Releases the resource and marks the row Trouble only if it reached
                        // Starting; rows that failed before that are left as they were.
                        ReleaseStartingItem(item);
                    }
                    catch (Exception)
                    {
                        Lgr.Error(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.START_RECEIVE_LOG_FAILED));
                        ReleaseStartingItem(item);
                    }
                }
            }
            // Builds one message for all registration failures. For reasons "X。" for device A and
            // "Y。" for device B: names become prefix + "A、B" and reasons "X；Y；". After the cuts
            // below, the dialog shows prefix + "A、B" + text + "X；Y" + "。".
            string failReasons = "";
            string deviceListName = _messageManager.GetMessage("maintenance_device");
            foreach (var keyItem in logReceiveErrorDictionary.Keys)
            {
                deviceListName = deviceListName + keyItem.TargetDevice.DeviceName + "、";
                failReasons = failReasons + logReceiveErrorDictionary[keyItem].Replace("。", "") + "；";
            }
            if (logReceiveErrorDictionary.Count > 0)
            {
                deviceListName = deviceListName.Substring(0, deviceListName.LastIndexOf('、'));
                failReasons = failReasons.Substring(0, failReasons.LastIndexOf('；'));
                _notifyService.ShowError(deviceListName + _messageManager.GetMessage("maintenance_logReceive_handleFailWhy") + failReasons + "。", "错误");
            }
        }

        private void UserDataRecordThread()
        {
            // Records one use of the module whose id is looked up for "日志接收"; runs on the thread
            // started in StartReceiveLog.
            _userRecordService.RecordUserData(
                "module_data",
                Constants.BiaoGanAccountName,
                Constants.BiaoGanAccountType,
                _userRecordService.GetModuleID("日志接收"),
                "null",
                Constants.CURR_VERSION
                );
        }

        /// <summary>
        /// 日志接收开启任务
        /// </summary>
        /// <param name="sender">后台工作线程</param>
        /// <param name="e">日志接收业务</param>
        private void JobReceiveLogStart(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Exceptions are caught here rather than left to the
            // worker, so the completion handler then sees no Error and a null Result. That makes
            // ReleaseFailedReceive the only cleanup for these failures.
            try
            {
                var bw = (BackgroundWorker)sender;
                var jobBizReceiveLog = (JobBizReceiveLog)e.Argument;
                //更改listview项状态
                var runningItem = _receivingDevices[jobBizReceiveLog.device.DeviceId];
                runningItem.ReceiveState = ProcessState.Processing;
                // False records that the resource is still held. The stop completion handler reads
                // this entry, so it exists for every device whose start job ran.
                _isDeleteResDictionary[jobBizReceiveLog.device] = false;
                // The JobResult returned here is read by JobReceiveLogComplete, where ErrorCode -1
                // means failure.
                e.Result = _logModuleService.DoWork_ReceiveLog(
                    jobBizReceiveLog,
                    bw,
                    e,
                    runningItem);
            }
            catch (EvleliaDeviceConnException hdce)
            {
                // Connection failures are described through the error code plus the reason the
                // exception carries.
                Lgr.Error(_messageManager.GetMessage(hdce.ErrorCode, hdce.Reason));
                ReleaseFailedReceive((JobBizReceiveLog)e.Argument, _messageManager.GetMessage(hdce.ErrorCode, hdce.Reason));
            }
            catch (EvleliaException e2)
            {
                Lgr.Error(e2.Message);
                ReleaseFailedReceive((JobBizReceiveLog)e.Argument, e2.Message);
            }
            catch (Exception e3)
            {
                Lgr.Error(e3);
                ReleaseFailedReceive((JobBizReceiveLog)e.Argument, e3.Message);
            }
        }

        private void ShowErrorMessage(JobBizReceiveLog jobBizReceiveLog, string msg)
        {
            // Marks the stored row Trouble with the start-failure text and appends the specific
            // message to its step history. It is used by both the DoWork catch paths and the
            // completion handler.
            var runningItem = _receivingDevices[jobBizReceiveLog.device.DeviceId];
            runningItem.ReceiveState = ProcessState.Trouble;
            runningItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_startReceiveFaile");
            runningItem.StepInfo += msg + "\n";
            Lgr.Error(msg);
        }

        private void ReleaseFailedReceive(JobBizReceiveLog jobBizReceiveLog, string msg)
        {
            // The row is updated before the resource is deleted, and the flag is set last, so a
            // later stop completion skips its own delete.
            ShowErrorMessage(jobBizReceiveLog, msg);
            _resService.DeleteRes(_receivingDevices[jobBizReceiveLog.device.DeviceId]);
            _isDeleteResDictionary[jobBizReceiveLog.device] = true;
        }

        private void ReleaseStartingItem(DataGridItemDeviceLogRecveive item)
        {
            // Only rows that reached Starting in StartReceiveLog hold a resource from this
            // attempt; other states return without changes.
            if (item.ReceiveState != ProcessState.Starting)
            {
                return;
            }
            _resService.DeleteRes(item);
            item.ReceiveState = ProcessState.Trouble;
            item.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_startReceiveFaile");
            item.StepInfo += item.ReceiveStateInfo + "\n";
        }

        /// <summary>
        /// 日志接收完成显示
        /// </summary>
        /// <param name="sender">后台工作线程</param>
        /// <param name="e">日志接收业务</param>
        private void JobReceiveLogComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try so the catch can mark the row when it was found before the
            // failure.
            DataGridItemDeviceLogRecveive logReceiveDeviceSrc = null;
            try
            {
                lock (this)
                {
                    var jobBw = (BackgroundWorker)sender;
                    // JobCenter maps the finished worker back to its JobItem, whose JobBizInfo
                    // holds the device.
                    var job = JobCenter.Instance.GetJob(jobBw);
                    var jobBizReceiveLog = (JobBizReceiveLog)job.JobBizInfo;
                    var device = jobBizReceiveLog.device;
                    if (_receivingDevices.Keys.Count > 0)
                    {
                        if (_receivingDevices.ContainsKey(jobBizReceiveLog.device.DeviceId))
                        {
                            logReceiveDeviceSrc = _receivingDevices[jobBizReceiveLog.device.DeviceId];
                            // Errors and cancellations reported by the worker are skipped;
                            // failures caught in JobReceiveLogStart were already handled there.
                            if (e.Error == null && !e.Cancelled)
                            {
                                //执行出错
                                if (e.Result != null && ((JobResult)e.Result).ErrorCode == -1)
                                {
                                    ShowErrorMessage(jobBizReceiveLog, ((JobResult)e.Result).ErrorDesc);
                                    var logReceiveConfigs = _logModuleService.GetLogReceiveConfigs();
                                    //启动“实时日志接收”功能错误后，软件会进行恢复操作，将已添加的“loghost source”及“loghost”命令删除。
                                    var recoveryInfo = _messageManager.GetMessage("maintenance_logReceive_startReceiveErrorAndHandleRecovery");
                                    // The three checks show the same notice, and the else-if chain
                                    // shows it at most once. It appears when any of IsEnable,
                                    // IsConfigLoghost or IsConfigSource is set.
                                    if (logReceiveConfigs[device].IsEnable)
                                    {
                                        _notifyService.ShowInfo(recoveryInfo);
                                        Lgr.Error(device.DeviceAddress + " " + recoveryInfo);
                                    }
                                    else if (logReceiveConfigs[device].IsConfigLoghost)
                                    {
                                        _notifyService.ShowInfo(recoveryInfo);
                                        Lgr.Error(device.DeviceAddress + " " + recoveryInfo);
                                    }
                                    else if (logReceiveConfigs[device].IsConfigSource)
                                    {
                                        _notifyService.ShowInfo(recoveryInfo);
                                        Lgr.Error(device.DeviceAddress + " " + recoveryInfo);
                                    }
                                    // The resource is released and the flag set to true, whether
                                    // or not the device had an entry, so the stop path does not
                                    // release it again.
                                    _resService.DeleteRes(logReceiveDeviceSrc);
                                    if (!_isDeleteResDictionary.ContainsKey(device))
                                    {
                                        _isDeleteResDictionary.TryAdd(device, true);
                                    }
                                    else
                                    {
                                        _isDeleteResDictionary[device] = true;
                                    }
                                }
                            }
                        }
                    }
                    // Marks the job 已执行 on every path through the lock, including when the device
                    // is not in _receivingDevices.
                    job.JobState = JobItem.JobStateEnum.已执行;
                }
            }
            catch (Exception ex)
            {
                // Without a found row nothing is shown and the exception is not logged.
                if (logReceiveDeviceSrc != null)
                {
                    logReceiveDeviceSrc.ReceiveState = ProcessState.Trouble;
                    logReceiveDeviceSrc.ReceiveStateInfo = ex.Message;
                    logReceiveDeviceSrc.StepInfo += logReceiveDeviceSrc.ReceiveStateInfo + "\n";
                    Lgr.Error(ex.ToString());
                }
            }
        }
        #endregion

        #region 停止

        private RelayCommand _stopCommand;

        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand ?? (_stopCommand = new RelayCommand(() =>
                {
                    // Reads the current selection at execution time, like StartCommand.
                    StopReceiveLog(CurSelectedDeviceItems);
                }));
            }
        }

        /// <summary>
        /// Joins the first errorNum message pieces and turns the last "；" into "。". For pieces
        /// "A…；" and "B…；" with errorNum 2, the result is "A…；B…。". With errorNum 1, only the first
        /// piece is cut. If a piece has no "；" or the list is empty, the exception is logged and
        /// the text built so far is returned.
        /// </summary>
        private string GetErrorMessage(List<string> errorMessagList, int errorNum)
        {
            string msg = "";
            try
            {
                msg = errorMessagList[0];
                if (errorNum >= 2)
                {
                    for (int i = 1; i < errorNum; i++)
                    {
                        msg += errorMessagList[i];
                    }
                    msg = msg.Substring(0, msg.LastIndexOf('；')) + "。";
                }
                else
                {
                    msg = msg.Substring(0, msg.LastIndexOf('；')) + "。";
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
            return msg;
        }

        private bool IsAllStopHandleNotValid(IEnumerable<DataGridItemDeviceLogRecveive> selectedDeviceItems)
        {
            // Mirror of the start check. Rows in Stopped, Trouble, WaitConfig or Completed are
            // rejected as not receiving, and rows in Stopping as already stopping. Any other
            // state, such as Starting or Processing, is queued on _stopReceiveQueue. It returns
            // true only when every row is rejected, and shows an error whenever at least one is.
            lock (_stopAndStartLock)
            {
                var items = selectedDeviceItems as DataGridItemDeviceLogRecveive[] ??
                            selectedDeviceItems.ToArray();
                List<DataGridItemDeviceLogRecveive> stopedDevsDataGridItems = new List<DataGridItemDeviceLogRecveive>();
                List<DataGridItemDeviceLogRecveive> stoppingDevsDataGridItems = new List<DataGridItemDeviceLogRecveive>();
                List<string> nameList = new List<string>();
                string deviceNames = _messageManager.GetMessage("maintenance_device");
                int errorNum = 0;

                foreach (var p in items)
                {
                    if (p.ReceiveState == ProcessState.Stopped || p.ReceiveState == ProcessState.Trouble || p.ReceiveState == ProcessState.WaitConfig || p.ReceiveState == ProcessState.Completed)
                    {
                        errorNum++;
                        deviceNames = deviceNames + p.TargetDevice.DeviceName + "、";
                        var errorMsg = _messageManager.GetMessage("maintenance_device") + p.TargetDevice.DeviceName +
                                       _messageManager.GetMessage("maintenance_logReceive_notWorking").Replace("。", "；");
                        nameList.Add(errorMsg);
                        stopedDevsDataGridItems.Add(p);
                    }
                    else if (p.ReceiveState == ProcessState.Stopping)
                    {
                        errorNum++;
                        deviceNames = deviceNames + p.TargetDevice.DeviceName + "、";
                        var errorMsg = _messageManager.GetMessage("maintenance_device") + p.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logReceive_stopWorking").Replace("。", "；");
                        nameList.Add(errorMsg);
                        stoppingDevsDataGridItems.Add(p);
                    }
                    else
                    {
                        _stopReceiveQueue.Enqueue(p);
                    }
                }
                if (errorNum >= 1)
                {
                    deviceNames = deviceNames.Substring(0, deviceNames.LastIndexOf('、'));
                }

                string msg = "";
                // Reached only with at least one row, so equal counts mean nothing was queued.
                if (stopedDevsDataGridItems.Count + stoppingDevsDataGridItems.Count == items.Length)
                {
                    msg = GetErrorMessage(nameList, errorNum);
                    _notifyService.ShowError(deviceNames + _messageManager.GetMessage("maintenance_logReceive_handleFailWhy") + msg, "错误");
                    return true;
                }
                if (errorNum > 0)
                {
                    msg = GetErrorMessage(nameList, errorNum);
                    _notifyService.ShowError(deviceNames + _messageManager.GetMessage("maintenance_logReceive_handleFailWhy") + msg, "错误");
                }
            }
            return false;
        }

        //停止多台设备日志接收
        private void StopReceiveLog(IEnumerable<DataGridItemDeviceLogRecveive> selectedDeviceItems)
        {
            // Same empty-selection handling as StartReceiveLog.
            if (selectedDeviceItems == null || !selectedDeviceItems.Any())
            {
                var msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.AT_LEAST_CHOOSE_ONE_DEVICE);
                _notifyService.ShowError(msg.Split(',')[1]);
                return;
            }
            // Besides deciding, this call fills _stopReceiveQueue.
            if (IsAllStopHandleNotValid(selectedDeviceItems))
            {
                return;
            }
            DataGridItemDeviceLogRecveive item;
            //停止日志接收任务
            while (_stopReceiveQueue.TryDequeue(out item))
            {
                try
                {
                    // Stopping is set before the job exists, so a repeated Stop or a Start on this
                    // row is rejected by the validity checks.
                    item.ReceiveState = ProcessState.Stopping;
                    item.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_waitStopping");
                    item.StepInfo += item.ReceiveStateInfo + "\n";
                    //创建后台任务
                    var jobImportDeviceConfig = new BackgroundWorker();
                    jobImportDeviceConfig.WorkerSupportsCancellation = true;
                    // JobStopReceiveLog casts the worker argument to JobBizStopReceiveLog, which
                    // matches the JobBizInfo set below.
                    jobImportDeviceConfig.DoWork += JobStopReceiveLog;
                    jobImportDeviceConfig.RunWorkerCompleted += JobStopReceiveLogComplete;
                    var jobBizStopReceiveLog = new JobBizStopReceiveLog();
                    jobBizStopReceiveLog.device = item.TargetDevice;

                    var jobItem = new JobItem();
                    //添加后台任务至后台任务运行中心
                    jobItem.JobState = JobItem.JobStateEnum.等待执行;
                    jobItem.JobBizInfo = jobBizStopReceiveLog;
                    jobItem.JobBw = jobImportDeviceConfig;
                    JobCenter.Instance.AddJob(jobItem);
                }
                catch (EvleliaException e1)
                {
                    Lgr.Error(_messageManager.GetMessage(e1.ErrorCode));
                }
                catch (Exception)
                {
                    Lgr.Error(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.STOP_RECEIVE_LOG_FAILED));
                }
            }
        }

        /// <summary>
        /// 停止日志接收任务
        /// </summary>
        /// <param name="sender">后台工作线程</param>
        /// <param name="e">日志接收业务</param>
        private void JobStopReceiveLog(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. It calls the service only for devices in
            // _receivingDevices; otherwise e.Result stays null. Exceptions are only logged.
            try
            {
                var bw = (BackgroundWorker)sender;
                var jobBizStopReceiveLog = (JobBizStopReceiveLog)e.Argument;
                if (_receivingDevices.ContainsKey(jobBizStopReceiveLog.device.DeviceId))
                {
                    var runningItem = _receivingDevices[jobBizStopReceiveLog.device.DeviceId];
                    e.Result = _logModuleService.DoWork_StopReceiveLog(jobBizStopReceiveLog, bw, e, runningItem);
                }
            }
            catch (EvleliaException e2)
            {
                Lgr.Error(e2);
            }
            catch (Exception e3)
            {
                Lgr.Error(e3);
            }
        }

        private void ShowErrorInfo(DataGridItemDeviceLogRecveive devItem, string message)
        {
            // Stop-failure counterpart of ShowErrorMessage: marks the row Trouble and appends the
            // message.
            devItem.ReceiveState = ProcessState.Trouble;
            devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_stopReceiveFaile");
            devItem.StepInfo += message + "\n";
        }

        /// <summary>
        /// 停止日志接收完成
        /// </summary>
        /// <param name="sender">后台工作</param>
        /// <param name="e">日志接收业务</param>
        private void JobStopReceiveLogComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try so the catch can mark the row when it was found.
            DataGridItemDeviceLogRecveive logReceiveDeviceSrc = null;
            try
            {
                lock (this)
                {
                    var jobBw = (BackgroundWorker)sender;
                    var job = JobCenter.Instance.GetJob(jobBw);
                    var jobBizStopReceiveLog = (JobBizStopReceiveLog)job.JobBizInfo;
                    var device = jobBizStopReceiveLog.device;

                    if (_receivingDevices.Keys.Count > 0)
                    {
                        // Devices never started through this view have no row here; their job is
                        // then left without the 已执行 state.
                        if (_receivingDevices.ContainsKey(jobBizStopReceiveLog.device.DeviceId))
                        {
                            logReceiveDeviceSrc = _receivingDevices[jobBizStopReceiveLog.device.DeviceId];
                            if (e.Error == null && !e.Cancelled)
                            {
                                //执行出错
                                if (((JobResult)e.Result).ErrorCode == -1)
                                {
                                    ShowErrorInfo(logReceiveDeviceSrc, ((JobResult)e.Result).ErrorDesc);
                                    var logReceiveConfigs = _logModuleService.GetLogReceiveConfigs();
                                    // Unlike the start handler, this checks that the device has a
                                    // config entry before reading it.
                                    if (logReceiveConfigs.ContainsKey(device))
                                    {
                                        //停止“实时日志接收”功能错误后，软件会进行恢复操作，将已添加的“loghost source”及“loghost”命令删除。;
                                        var recoveryInfo = _messageManager.GetMessage("maintenance_logReceive_stopReceiveErrorAndHandleRecovery");
                                        // The notice appears when a setting was applied and its
                                        // matching Undo flag is still false; the else-if chain
                                        // shows it at most once.
                                        if (logReceiveConfigs[device].IsEnable && !logReceiveConfigs[device].UndoEnable)
                                        {
                                            _notifyService.ShowInfo(recoveryInfo);
                                            Lgr.Error(recoveryInfo);
                                        }
                                        else if (logReceiveConfigs[device].IsConfigLoghost && !logReceiveConfigs[device].UndoConfigLoghost)
                                        {
                                            _notifyService.ShowInfo(recoveryInfo);
                                            Lgr.Error(recoveryInfo);
                                        }
                                        else if (logReceiveConfigs[device].IsConfigSource && !logReceiveConfigs[device].UndoConfigSource)
                                        {
                                            _notifyService.ShowInfo(recoveryInfo);
                                            Lgr.Error(recoveryInfo);
                                        }
                                    }
                                }
                                else
                                {
                                    var msg = _messageManager.GetMessage("maintenance_logReceive_receiveStopped");
                                    logReceiveDeviceSrc.ReceiveState = ProcessState.Stopped;
                                    logReceiveDeviceSrc.ReceiveStateInfo = msg;
                                    logReceiveDeviceSrc.StepInfo += logReceiveDeviceSrc.ReceiveStateInfo + "\n";
                                }
                            }
                            // The flag is true when a start failure already released the resource;
                            // otherwise the resource is released here. This applies to both
                            // successful and failed stops.
                            if (!_isDeleteResDictionary[device])
                            {
                                _resService.DeleteRes(logReceiveDeviceSrc);
                            }
                            job.JobState = JobItem.JobStateEnum.已执行;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the generic stop-failure text rather than the exception message, which
                // goes only to the log.
                if (logReceiveDeviceSrc != null)
                {
                    logReceiveDeviceSrc.ReceiveState = ProcessState.Trouble;
                    logReceiveDeviceSrc.ReceiveStateInfo = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.STOP_RECEIVE_LOG_FAILED);
                    logReceiveDeviceSrc.StepInfo += logReceiveDeviceSrc.ReceiveStateInfo + "\n";
                    Lgr.Error(ex);
                }
            }
        }
        #endregion

        #region 打开日志目录
        private RelayCommand<DataGridItemBase> _openLogDirCommand;
        /// <summary>
        /// 打开日志目录
        /// </summary>
        public RelayCommand<DataGridItemBase> OpenLogDirCommand
        {
            get
            {
                // Opens the receive-log folder for a device row. An empty path from the service
                // becomes an EvleliaException and is caught by the outer handler. A missing folder
                // is created first, so the shell always has a directory to open.
                return _openLogDirCommand ?? (_openLogDirCommand = new RelayCommand<DataGridItemBase>(
                        (p) =>
                        {
                            try
                            {
                                // The parameter is expected to be a device row; any other row type
                                // fails the cast and ends in the general catch below.
                                var dev = (DataGridItemDeviceLogRecveive)p;
                                var path = _logModuleService.GetLogReceivePath(dev.TargetDevice);
                                if (string.IsNullOrEmpty(path))
                                {
                                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_RECEIVE_LOG_PATH_FAILED);
                                }
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }
                                try
                                {
                                    // Process.Start with a directory path asks the shell to open
                                    // it. The inner catch covers only creating and starting the
                                    // thread, not failures inside it.
                                    var thread = new Thread(() => { Process.Start(path); });
                                    thread.Start();
                                    // Blocks the calling thread for one second after starting the
                                    // opener thread.
                                    Thread.Sleep(1000);
                                }
                                catch (Exception e2)
                                {
                                    Lgr.Error(e2);
                                }
                            }
                            catch (EvleliaException he)
                            {
                                Lgr.Error(he);
                                var errMsg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_RECEIVE_LOG_PATH_FAILED);
                                // Shows the text after the first comma. For "ab,cd", IndexOf gives
                                // 2 and Substring(3, 5 - 1 - 2) gives "cd".
                                _notifyService.ShowError(errMsg.Substring(errMsg.IndexOf(',') + 1, errMsg.Length - 1 - errMsg.IndexOf(',')));
                            }
                            catch (Exception exp)
                            {
                                Lgr.Error(exp);
                                var errMsg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.FILE_DIR_DES_NOT_EXEIST);
                                _notifyService.ShowError(errMsg.Substring(errMsg.IndexOf(',') + 1, errMsg.Length - 1 - errMsg.IndexOf(',')));
                            }
                        }));
            }

        }
        #endregion

        #region 技巧提示

        private RelayCommand _tipsCommand;

        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // Keeps at most one tips window per instance: it opens one when none is
                    // stored, otherwise brings the existing one to the front.
                    if (tipsV == null)
                    {
                        tipsV = new TipsView();
                        TipsViewModel tipsViewModel = new TipsViewModel("实时日志接收小技巧");
                        // Passes the title-to-text map from SetTipsList and the assembly name
                        // given here to the tips view model.
                        tipsViewModel.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", false);
                        tipsV.DataContext = tipsViewModel;
                        tipsV.Show();
                    }
                    else
                    {
                        tipsV.Activate();
                        // Restores the window if it was minimised, since Activate alone does not
                        // do that.
                        tipsV.WindowState = WindowState.Normal;
                    }
                }));
            }
        }
        #endregion

        #region 进入子文件夹
        private RelayCommand<MouseButtonEventArgs> _enterFolderCommand;
        public RelayCommand<MouseButtonEventArgs> EnterFolderCommand
        {
            get
            {
                return _enterFolderCommand ?? (_enterFolderCommand = new RelayCommand<MouseButtonEventArgs>((e) =>
                {
                    // Finds the DataGridRow that contains the clicked element, so double-clicks
                    // outside a row are ignored.
                    var row = UiTools.FindAncestor<DataGridRow>(
                                    e.OriginalSource as DependencyObject,
                                    typeof(DataGrid));

                    if (row != null)
                    {
                        var item = row.DataContext as DataGridItemFolder;
                        // Only folder rows navigate; device rows and other row types are ignored.
                        if (item != null)
                        {
                            SwitchDataContext(item.TargetNode);
                        }
                    }
                }));
            }
        }

        #endregion

        #region 进入父文件夹

        private RelayCommand<Node> _navigateCommand;

        public RelayCommand<Node> NavigateCommand
        {
            get
            {
                // The method group binds to the Node overload, so the navigation bar reloads the
                // grid for the chosen ancestor.
                return _navigateCommand ?? (_navigateCommand = new RelayCommand<Node>(SwitchDataContext));
            }
        }

        public void SwitchDataContext(Node n)
        {
            // _curNode must be updated first. Resetting SearchText below can call the string
            // overload, which searches _curNode.
            RegUnregCollectionChangedEvents(n);
            ClearItems();
            ReloadingItems(n);
            UpdateNavigationBar(n);
            // Leaves search mode; when the text was already empty the setter returns early and
            // nothing else happens.
            SearchText = string.Empty;
            ClearCheckItems();
        }

        private void ClearCheckItems()
        {
            IsAllSelect = false;
        }

        #endregion

        #endregion

        #region 方法

        #region 数据加载入口--注册事件 
        /// <summary>
        /// Only records the node as current; because _curNode is static, this also changes the node
        /// seen by other instances.
        /// </summary>
        void RegUnregCollectionChangedEvents(Node node)
        {
            if (_curNode != node)
            {
                _curNode = node;
            }
        }

        #endregion

        #region 数据初始加载相关
        /// <summary>
        /// Builds the title-to-text map shown in the tips window. Dictionary.Add throws on a
        /// repeated key, so each title must be distinct.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> tipsList = new Dictionary<string, string>();
            //添加业务逻辑相关的数据
            string title1 = "小技巧- 1.info-center loghost 配置数量已达到上限解决方法";
            string text1 = @"1，设备日志实时接收失败，且提示信息“ErrorCode:230010015,info-center loghost 配置数量已达到上限。”
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.logreceive1_1_1.png"" />
                                2，在设备管理中找到此设备，右键点击，选择“连接设备”，按如下命令操作：
                                   1）输入“display cu | include loghost”查看info-center loghost配置数量已经达到上限，并且不包含本机IP，需要删除至少一个配置；
                                    <img src=""/Evlelia.Maintenance.Resources.TipImages.logreceive1_1_2.png"" /> 
                                    2）输入“sys”进入系统视图；
                                    3）输入“undo info-center loghost <要删除的IP地址>”删除某个配置；
                                    4）输入“display cu | include loghost”重新查看info-center loghost配置，确认删除配置已生效；
                                    <img src=""/Evlelia.Maintenance.Resources.TipImages.logreceive1_1_3.png"" /> 
                                    5）返回日志实时接收重新接收日志；";
            tipsList.Add(title1, text1);

            string title2 = "小技巧- 2.实时日志接收注意事项";
            string text2 = @"启动“实时日志接收”功能后，将指定设备的loghost source为软件管理地址，并在设备上自动添加loghost主机：info-center loghost <本地IP地址> port <端口号>；
                                停止“实时日志接收”功能时，将自动删除此主机。
                                如果软件运行出现异常中断，请手动删除相关命令。
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.logreceive1_2.png"" />";
            tipsList.Add(title2, text2);

            return tipsList;
        }
        
        /// <summary>
        /// 清空项目列表
        /// </summary>
        private void ClearItems()
        {
            // Clears the tick boxes on the list currently shown, which in search mode is the
            // search list, before the normal list is emptied.
            IsAllSelect = false;
            foreach (var item in CurDeviceItems)
            {
                item.IsSelected = false;
            }
            // ObservableCollection has no ForEach, so the rows are copied to a List; Cleanup runs
            // on each row before the collection is cleared.
            DataGridItems.ToList().ForEach(item =>
            {
                item.Cleanup();
            });
            DataGridItems.Clear();
        }

        /// <summary>
        /// 重新装填项目
        /// </summary>
        private void ReloadingItems(Node n)
        {
            // Child folders come first, then the child devices.
            foreach (var p in n.ChildNodesReadonly)
            {
                DataGridItems.Add(new DataGridItemFolder(p));
            }
            foreach (var p in n.ChildDevicesReadonly)
            {
                //非C-P机框及VCFC设备
                if (!p.IsCASDevice && !p.IsVCFCDevice)
                { 
                    // A device already in _receivingDevices shows its stored row, so its reception
                    // state and step history stay visible.
                    DataGridItems.Add(_receivingDevices.ContainsKey(p.DeviceId) ? _receivingDevices[p.DeviceId] : new DataGridItemDeviceLogRecveive(p));
                }
            }
        }

        /// <summary>
        /// 更新导航栏
        /// </summary>
        /// <param name="node">当前树节点</param>
        private void UpdateNavigationBar(Node node)
        {
            // A new collection is assigned first, raising one property change, and is then filled
            // from the node's ancestors.
            ParentNodesToArea = new ObservableCollection<Node>();
            foreach (var item in node.ParentNodesToAreaReadonly)
            {
                ParentNodesToArea.Add(item);
            }
        }
        #endregion

        #region 数据搜索加载

        /// <summary>
        /// Rebuilds the search list from the current node and needs _curNode to be set. It clears
        /// selection on the list currently shown and calls Cleanup on the old search rows before
        /// matching. Results use the same folder-then-device order, device filter and row reuse as
        /// ReloadingItems.
        /// </summary>
        private void SwitchDataContext(string searchText)
        {
            IsAllSelect = false;
            foreach (var item in CurDeviceItems)
            {
                item.IsSelected = false;
            }
            DataGridItemsInSearchMode.ToList().ForEach(item =>
            {
                item.Cleanup();
            });
            DataGridItemsInSearchMode.Clear();
            //查看直接子节点
            var results = _curNode.SearchChildNode(searchText);
            foreach (var n in results)
            {
                DataGridItemsInSearchMode.Add(new DataGridItemFolder(n));
            }

            //查看直接子设备
            var devices = _curNode.SearchChildDevices(searchText);
            foreach (var dev in devices)
            {
                //非CP机框类型及VCFC设备
                if (!dev.IsCASDevice && !dev.IsVCFCDevice)
                {
                    DataGridItemsInSearchMode.Add(_receivingDevices.ContainsKey(dev.DeviceId) ? _receivingDevices[dev.DeviceId] : new DataGridItemDeviceLogRecveive(dev));
                }
            }
        }

        private void OnDeviceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reloads the current node's view when a collection change is reported; does nothing
            // before a node has been set.
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        private void OnNodeCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Same reload as OnDeviceCollectionChanged, used for changes to the node collection.
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }
        #endregion

        #endregion
    }
}
