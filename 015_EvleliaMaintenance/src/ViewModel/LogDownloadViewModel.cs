/*
 * Drives a grid screen for downloading device log files. The screen browses an area tree, searches
 * it, starts "newest one" or "newest three" downloads per selected device, stops them, and opens a
 * per-device log-collection popup. Navigation rebuilds the grid rows from the current node,
 * reusing row objects for devices that were already started so their progress survives leaving and
 * re-entering a folder. A download runs in two steps: a validation pass sorts the selected rows
 * and enqueues the startable ones, then a drain loop reserves each device through the resource
 * service and hands a BackgroundWorker job to JobCenter. The worker's DoWork and
 * RunWorkerCompleted handlers in this class write the outcome back onto the row and release the
 * reservation. Shared mutable state (the tracked-device dictionary and its registration with the
 * service) is guarded by locking on the view model instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel.Composition;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.ViewModel;
using System.ComponentModel;
using Evlelia.Common.Utils;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Maintenance.View;
using Evlelia.Common.Model.LocalResource;
using log4net;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Model.Message;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Keeps a private dictionary from DeviceId to the row object of every device that has been
    /// started or configured; that dictionary is the single source of row state for tracked devices
    /// and is what the worker handlers look up when a job finishes.
    /// </summary>
    public class LogDownloadViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LogDownloadViewModel));
        /// <summary>
        /// Static, so every instance of this view model shares one current node; a navigation in
        /// any instance changes what the others reload on search or node updates.
        /// </summary>
        private static Node _curNode;
        private ILogModuleService _service;
        private INotifyService _notifyService;
        /// <summary>
        /// Also static and overwritten by each constructed instance; the user-record thread reads
        /// it when a download starts.
        /// </summary>
        private static IUserRecordService _userRecordService;


        private LocalMessageManager _messageManager = LocalMessageManager.Instance;
        //类中完成窗口初始化中的设备items
        private Dictionary<long, DataGridItemDeviceLogDownload> _downloadingDevices = new Dictionary<long, DataGridItemDeviceLogDownload>();

        private IResService _resService;

        private FtpServerCommon _myServerCommon = FtpServerCommon.instance;
        /// <summary>
        /// The open tips window, or null when none is shown; it makes TipsCommand reuse a single
        /// window instead of opening duplicates.
        /// </summary>
        private TipsView tipsV;

        /// <summary>
        /// Fills the grid from the area the shared data service currently holds, then subscribes to
        /// messages, so area switches and node-tree edits made elsewhere refresh this grid.
        /// </summary>
        [ImportingConstructor]
        public LogDownloadViewModel(ILogModuleService service, INotifyService notifyService, IUserRecordService userRecordService, IShareDataService shareDataService, IResService resService)
        {
            _userRecordService = userRecordService;
            _service = service;
            _notifyService = notifyService;
            _resService = resService;
            SwitchDataContext(shareDataService.CurAreaNode);

            // Another screen switching area moves this grid to the new target node.
            Messenger.Default.Register<SwitchAreaMessage>(this, (p) =>
            {
                SwitchDataContext(p.TargetNode);
            });
            //更新节点
            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, (m) =>
            {
                // Reloads only when the changed node lies on the breadcrumb path of the current
                // node; changes in unrelated branches leave the grid as it is.
                if (ParentNodesToArea.Contains(m.TargetNode))
                {
                    SwitchDataContext(_curNode);
                }
            });
            //tips视窗
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                // A TipsView message equal to the window held here clears the reference, so the
                // next TipsCommand builds a fresh window rather than activating a closed one.
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
            (Application.Current.MainWindow).Deactivated +=
                (sender, args) => {
                    // Closes the start-options drop-down whenever the main window loses focus, so
                    // it does not stay floating over other applications.
                    IsPopupOpen = false;
                };
        }

        public IEnumerable<DataGridItemDeviceLogDownload> DeviceItems
        {
            get
            {
                // Folder rows are filtered out; every other row is cast to the download row type,
                // since rows are only ever built as folder rows or download rows.
                return DataGridItems.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceLogDownload>();
            }
        }

        private IEnumerable<DataGridItemDeviceLogDownload> DeviceItemsInSearchMode
        {
            get
            {
                return DataGridItemsInSearchMode.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceLogDownload>();
            }
        }

        public IEnumerable<DataGridItemDeviceLogDownload> CurDeviceItems
        {
            get
            {
                // The grid binds to two collections; this picks the one matching the search box,
                // so commands act on what the user sees.
                return IsInSearchMode ? DeviceItemsInSearchMode : DeviceItems;
            }
        }

        /// <summary>
        /// 被选中项
        /// </summary>
        private IEnumerable<DataGridItemDeviceLogDownload> SelectedDeviceItems
        {
            get
            {
                // Selection is read from the IsSelectedDevice flag that SelectedItemChangedCommand
                // maintains, not from the DataGrid itself.
                return DeviceItems.Where(item => item.IsSelectedDevice);
            }
        }

        private IEnumerable<DataGridItemDeviceLogDownload> SelectedDeviceItemsInSearchMode
        {
            get
            {
                return DeviceItemsInSearchMode.Where(item => item.IsSelectedDevice);
            }
        }

        private IEnumerable<DataGridItemDeviceLogDownload> CurSelectedDeviceItems
        {
            get
            {
                // Every start and stop command reads this, so in search mode only selected rows
                // among the search results are acted on.
                return IsInSearchMode ? SelectedDeviceItemsInSearchMode : SelectedDeviceItems;
            }
        }

        private IEnumerable<Device> SelectedDevices
        {
            get
            {
                // Maps selected rows of the normal (non-search) grid to their device objects.
                return SelectedDeviceItems.Select(item => item.TargetDevice);
            }
        }

        private ObservableCollection<Node> _parentNodesToArea;
        public ObservableCollection<Node> ParentNodesToArea
        {
            get { return _parentNodesToArea; }
            set { Set(() => ParentNodesToArea, ref _parentNodesToArea, value); }
        }

        private string _searchText = string.Empty;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Runs only on a real change, so re-typing the same text does not rebuild the
                // search results.
                if (_searchText != value)
                {
                    _searchText = value;
                    RaisePropertyChanged(() => SearchText);

                    // For non-empty text, IsInSearchMode already reports true here, so
                    // CurDeviceItems yields the previous search results, whose selection is
                    // cleared before the results are replaced with matches for the trimmed text.
                    if (!string.IsNullOrEmpty(_searchText))
                    {
                        IsAllSelect = false;
                        foreach (DataGridItemDeviceLogDownload item in CurDeviceItems)
                        {
                            item.IsSelected = false;
                        }
                        //刷新CurDeviceItems
                        SwitchDataContext(_searchText.Trim());
                    }
                    else
                    {
                        // Clearing the box still rebuilds the search collection with an empty
                        // search string; the visible grid then falls back to DataGridItems because
                        // IsInSearchMode turns false.
                        SwitchDataContext("");
                    }

                    // IsInSearchMode has no backing field, so its change has to be announced by
                    // hand after SearchText changes.
                    RaisePropertyChanged(() => IsInSearchMode);
                }
            }
        }

        /// <summary>
        /// 是否处于搜索状态
        /// </summary>
        public bool IsInSearchMode
        {
            // Derived purely from SearchText: any non-empty text, even whitespace, counts as
            // search mode.
            get { return !string.IsNullOrEmpty(SearchText); }
        }

        private ObservableCollection<DataGridItemBase> _dataGridItems = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// Rows for the current node: folder rows first, then download rows for eligible devices,
        /// rebuilt on each navigation.
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItems
        {
            get { return _dataGridItems; }
            set { Set(() => DataGridItems, ref _dataGridItems, value); }
        }

        private ObservableCollection<DataGridItemBase> _dataGridItemsInSearchMode = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// Rows matching the search text below the current node; download rows here are the same
        /// instances as in the tracked-device dictionary when a device is tracked.
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItemsInSearchMode
        {
            get { return _dataGridItemsInSearchMode; }
            internal set { Set(() => DataGridItemsInSearchMode, ref _dataGridItemsInSearchMode, value); }
        }

        private DataGridItemBase _selectedDataGridItem;
        public DataGridItemBase SelectedDataGridItem
        {
            get { return _selectedDataGridItem; }
            set { Set(() => SelectedDataGridItem, ref _selectedDataGridItem, value); }
        }

        private ObservableCollection<LogFile> _fileList = new ObservableCollection<LogFile>();
        public ObservableCollection<LogFile> FileList
        {
            get { return _fileList; }
            internal set { Set(() => FileList, ref _fileList, value); }
        }

        private bool _isPopupOpen;
        /// <summary>
        /// Bound to the drop-down of the start button; the two "collect latest" commands close it
        /// after starting, and main-window deactivation closes it too.
        /// </summary>
        public bool IsPopupOpen
        {
            get
            {
                return _isPopupOpen;
            }
            set
            {
                Set(() => IsPopupOpen, ref _isPopupOpen, value);
            }
        }

        private bool _isAllSelect;
        /// <summary>
        /// Reset to false on navigation and on search changes so a select-all state never carries
        /// over to a different set of rows.
        /// </summary>
        public bool IsAllSelect { get { return _isAllSelect; } set { Set(() => IsAllSelect, ref _isAllSelect, value); } }

        private RelayCommand<SelectionChangedEventArgs> _selectedItemChangedCommand;
        public RelayCommand<SelectionChangedEventArgs> SelectedItemChangedCommand
        {
            get
            {
                // Mirrors the DataGrid's selection delta into each row's IsSelectedDevice; OfType
                // skips folder rows, which therefore can never be selected for download.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new RelayCommand<SelectionChangedEventArgs>((p) =>
                {
                    foreach (var item in p.AddedItems.OfType<DataGridItemDeviceLogDownload>())
                    {
                        item.IsSelectedDevice = true;
                    }

                    foreach (var item in p.RemovedItems.OfType<DataGridItemDeviceLogDownload>())
                    {
                        item.IsSelectedDevice = false;
                    }
                }));
            }
        }

        private RelayCommand<DataGridItemBase> _logCollectConfigCommand;
        /// <summary>
        /// 日志配置命令，弹出Popup窗口
        /// </summary>
        public RelayCommand<DataGridItemBase> LogCollectConfigCommand
        {
            get
            {
                // Refuses to open the configuration popup while the row's config window is still
                // initialising or stopping, or while a newest-one/three download is starting,
                // running or stopping, so only one activity per device runs at a time.
                return _logCollectConfigCommand ?? (_logCollectConfigCommand = new RelayCommand<DataGridItemBase>(p =>
                {
                    var target = (DataGridItemDeviceLogDownload)p;
                    switch (target.WindowLoadState)
                    {
                        case WindowLoadState.InitRunning:
                            _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_logCollecttingAndWait"), "通知", null);
                            return;
                        case WindowLoadState.InitStopping:
                            _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_isStoppingLogCollectConfig"), "通知", null);
                            return;
                    }
                    switch (target.DownloadState)
                    {
                        case ProcessState.Starting:
                            _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_bootingDownload"), "通知", null);
                            return;
                        case ProcessState.Processing:
                            _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_loadingAndWait"), "通知", null);
                            return;
                        case ProcessState.Stopping:
                            _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_stoppingAndWait"), "通知", null);
                            return;
                    }

                    // A new popup and view model are created on every invocation; nothing from a
                    // previous popup is reused.
                    LogCollectConfigView popup = new LogCollectConfigView();
                    LogCollectConfigViewModel logFtpSetVM = new LogCollectConfigViewModel();
                    popup.DataContext = logFtpSetVM;
                    // Each popup gets its own temp file name from an incrementing counter, so two
                    // popups opened in one session do not share a file.
                    string tempFileName = GetTempFileName();

                    // The dictionary is also read and written from worker callbacks, so membership
                    // test, insert and service registration happen as one step under the lock.
                    lock (this)
                    {
                        if (!this._downloadingDevices.ContainsKey(target.TargetDevice.DeviceId))
                        {
                            this._downloadingDevices.Add(target.TargetDevice.DeviceId, target);
                            // The whole dictionary is handed to the service again after each
                            // insert, so the service sees every tracked device, not just the new
                            // one.
                            _service.InitDownloadDevs(this._downloadingDevices);
                        }
                    }
                    //初始化popWindow数据
                    logFtpSetVM.InitPopWindow(popup, target, string.Format(_messageManager.GetMessage("maintenance_logDown_logCollectConfig")), tempFileName);

                    // The popup is shown only after InitPopWindow has filled its data, so it never
                    // appears half initialised.
                    _notifyService.ShowPopup(popup);
                }));
            }
        }

        private int _countNum = 0;
        /// <summary>
        /// Per-instance counter: the first call yields "temp1.log", the second "temp2.log", and so
        /// on.
        /// </summary>
        private string GetTempFileName()
        {
            this._countNum++;
            string tempFileName = "temp" + _countNum + ".log";
            return tempFileName;
        }


        private RelayCommand<DataGridItemBase> _openLogDirCommand;
        public RelayCommand<DataGridItemBase> OpenLogDirCommand
        {
            get
            {
                return _openLogDirCommand ?? (_openLogDirCommand = new RelayCommand<DataGridItemBase>(p =>
                {

                    try
                    {
                        DataGridItemDeviceLogDownload target = (DataGridItemDeviceLogDownload)p;

                        // The service decides the folder for this device; the folder is created on
                        // first use, so opening it works even before any log was downloaded.
                        string path = _service.GetDestFileAddress(target.TargetDevice);
                        //若文件夹没创建，则主动创建
                        if (!System.IO.Directory.Exists(path))
                        {
                            System.IO.Directory.CreateDirectory(path);
                        }
                        try
                        {
                            // The folder path is handed to the shell on a separate thread and any
                            // failure there is only logged, so the user gets no error dialog if
                            // the launch itself fails.
                            ThreadStart p1s = new ThreadStart(() => { try { System.Diagnostics.Process.Start(path); } catch (Exception openE) { Lgr.Error(openE); } });
                            Thread start_openDir = new Thread(p1s);
                            start_openDir.Start();
                            // The calling thread is held for one second after starting the opener
                            // thread.
                            Thread.Sleep(1000);
                        }
                        catch (Exception innerE)
                        {
                            Lgr.Error(innerE);
                        }
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        // Only failures outside the opener thread, such as resolving or creating
                        // the folder, reach this error dialog.
                        _notifyService.ShowError(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.OPEN_LOG_DIR_FAILED), "错误", null);
                    }

                }));
            }
        }

        private RelayCommand _collectLatestOneCommand;
        public RelayCommand CollectLatestOneCommand
        {
            get
            {
                return _collectLatestOneCommand ?? (_collectLatestOneCommand = new RelayCommand(() =>
                {
                    // Same download as StartCollectCommand; this variant is bound to the drop-down
                    // and closes it afterwards.
                    this.DownNewestOne(CurSelectedDeviceItems);
                    IsPopupOpen = false;
                }));
            }
        }

        private RelayCommand _collectLatestThreeCommand;
        public RelayCommand CollectLatestThreeCommand
        {
            get
            {
                return _collectLatestThreeCommand ?? (_collectLatestThreeCommand = new RelayCommand(() =>
                {
                    // Starts the three-newest-files download for the selected rows of the visible
                    // grid and then closes the drop-down.
                    this.DownLoadNewestThree(CurSelectedDeviceItems);
                    IsPopupOpen = false;
                }));
            }
        }

        #region 下载 最新三个日志

        /// <summary>
        /// Filled by IsAllStartHandleNotValid with the rows that passed validation and drained by
        /// DownLoadNewestThree; the validation call has to run first or the drain loop finds
        /// nothing to start.
        /// </summary>
        private ConcurrentQueue<DataGridItemDeviceLogDownload> _downLoadThreeQueue = new ConcurrentQueue<DataGridItemDeviceLogDownload>();

        private void DownLoadNewestThree(IEnumerable<DataGridItemDeviceLogDownload> selectedDeviceItems)
        {
            // With no selection, the shown text is the second comma-separated segment of the
            // message for the error code.
            if (selectedDeviceItems == null || !selectedDeviceItems.Any())
            {
                String _useropItemsNull = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.AT_LEAST_CHOOSE_ONE_DEVICE);
                _notifyService.ShowError(_useropItemsNull.Split(',')[1], "错误", null);
                return;
            }

            // Besides validating, this call enqueues every startable row; true means every
            // selected row was busy, and the error has already been shown.
            if (IsAllStartHandleNotValid(selectedDeviceItems, 3))
            {
                return;
            }
            // Usage is recorded on its own thread only after validation passed, so blocked
            // attempts are not counted and the UI does not wait for the record.
            Thread threadUserRecord = new Thread(UserDataRecordThread);
            threadUserRecord.Start();

            Dictionary<DataGridItemDeviceLogDownload, string> errorListInfo = new Dictionary<DataGridItemDeviceLogDownload, string>();

            DataGridItemDeviceLogDownload item;
            // Collects per-device reservation failures instead of showing them one by one; they
            // are reported in a single dialog after the loop.
            while (this._downLoadThreeQueue.TryDequeue(out item))
            {
                // Locks per row so completion handlers of jobs already running cannot modify the
                // tracked dictionary halfway through this row's setup.
                lock (this)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.WorkerSupportsCancellation = true;
                    bw.DoWork += new DoWorkEventHandler(JobBizDownLoadNewestThreeStart);
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(JobBizDownLoadNewestThreeComplete);

                    // The worker is created and wired before the reservation because the resource
                    // service keys the device reservation by this worker; DeleteRes later releases
                    // it by the same worker.
                    ResDevice rd = new ResDevice(item.TargetDevice, bw, ResUsageType.Login, string.Format(_messageManager.GetMessage("maintenance_logDown_downingLogFile"), item.ItemName));
                    String resError = String.Empty;
                    item.StepInfo = "";
                    // If the device is already reserved by another activity, the row goes straight
                    // to Trouble with the reason in StepInfo, and no job is created.
                    if (!_resService.TryAddRes(rd, out resError))
                    {
                        Lgr.Error(resError);
                        item.ErrorInfo = resError;
                        item.DownloadState = ProcessState.Trouble;
                        item.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                        // StepInfo was just reset for this run, so it now holds only the reason
                        // this start failed.
                        item.StepInfo = item.StepInfo + _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_startDownloadFaileAndWhy") + resError + "\n";
                        errorListInfo.Add(item, resError);
                    }
                    else
                    {
                        // Only devices not yet tracked are added; a device started again keeps its
                        // existing row object, which is also the one being updated here.
                        if (!this._downloadingDevices.ContainsKey(item.TargetDevice.DeviceId))
                        {
                            this._downloadingDevices.Add(item.TargetDevice.DeviceId, item);
                            _service.InitDownloadDevs(this._downloadingDevices);
                        }
                        // The row shows Starting until the worker's DoWork switches it to
                        // Processing.
                        item.DownloadState = ProcessState.Starting;
                        item.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_loadIniting");
                        item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                        // The job business object carries the device and download type; the DoWork
                        // handler reads it back from the worker argument to find the row.
                        JobBizDownLoadFile jobBizDLFile = new JobBizDownLoadFile();
                        jobBizDLFile.DownLoadType = DownLoadType.DownLoadNewestThree;
                        jobBizDLFile.device = item.TargetDevice;
                        // Stored on the row so validation can tell a running one-file download
                        // from a three-file one in its message.
                        item.DownloadType = DownLoadType.DownLoadNewestThree;
                        //new Job
                        JobItem job = new JobItem();
                        job.JobState = JobItem.JobStateEnum.Pending;
                        job.JobBizInfo = jobBizDLFile;
                        job.JobBw = bw;

                        // Job state starts as Pending; the completion handler sets it to Completed
                        // after releasing the reservation.
                        JobCenter.Instance.AddJob(job);
                        //启动下载后，存储在字典中
                        _service.InitDownLoadStopParam(jobBizDLFile);
                    }
                }
            }
            // Builds one message for all failed devices. For failures on A and B the body becomes
            // the device prefix plus "A、B、" and the reasons become "r1；r2；"; both trailing
            // separators are cut below.
            string tipsHead = "";
            string tipsBody = _messageManager.GetMessage("maintenance_device");
            foreach (DataGridItemDeviceLogDownload dt in errorListInfo.Keys)
            {
                tipsBody = tipsBody + dt.TargetDevice.DeviceName + "、";
                // Full stops inside each reason are removed so the joined text ends with a single
                // full stop.
                tipsHead = tipsHead + errorListInfo[dt].Replace("。", "") + "；";
            }
            // Skipped when every reservation succeeded, so no dialog appears and the separators,
            // which would be missing, are never looked up.
            if (errorListInfo.Count > 0)
            {
                tipsBody = tipsBody.Substring(0, tipsBody.LastIndexOf('、'));
                tipsHead = tipsHead.Substring(0, tipsHead.LastIndexOf('；'));
                _notifyService.ShowError(tipsBody + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + tipsHead + "。", "错误", null);
            }
        }

        /// <summary>
        /// 下载3个日志文件线程完成
        /// </summary>
        private void JobBizDownLoadNewestThreeComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try so the catch can still mark the row as failed if the
            // exception came after the lookup.
            DataGridItemDeviceLogDownload item = null;
            try
            {
                lock (this)
                {
                    BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
                    // The job is found by its worker, the same key used when the resource was
                    // reserved.
                    JobItem job = JobCenter.Instance.GetJob(backgroundWorker);
                    JobBizDownLoadFile jobBiz = (JobBizDownLoadFile)job.JobBizInfo;
                    // A device missing from the tracked dictionary leaves job and reservation
                    // untouched, because this block is skipped entirely.
                    if (_downloadingDevices.ContainsKey(jobBiz.device.DeviceId))
                    {
                        item = _downloadingDevices[jobBiz.device.DeviceId];

                        // Checked in this order: an exception from DoWork, then cancellation, then
                        // the result's error code, then the service's LoadFlag; reading Result
                        // before the first two checks would throw.
                        if (e.Error != null)
                        {
                            item.DownLoadInfo = e.Error.ToString();
                            item.DownloadState = ProcessState.Trouble;
                        }
                        //如果被取消
                        else if (e.Cancelled)
                        {
                            item.DownloadState = ProcessState.Stopped;
                            item.DownLoadInfo = _messageManager.GetMessage(string.Format("maintenance_logDown_stoppedDownload"));
                            item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                        }
                        else if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            // An error code of -1 puts the service's description into StepInfo
                            // unless it is already there.
                            ShowErrorAndMessage(item, ((JobResult)e.Result).ErrorDesc);
                        }
                        else
                        {
                            // A normal return with LoadFlag false still counts as a failed
                            // download.
                            if (jobBiz.LoadFlag == true)
                            {
                                item.DownloadState = ProcessState.Completed;
                                item.DownLoadInfo = _messageManager.GetMessage(string.Format("maintenance_logDown_threeSucceed"));
                                item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                            }
                            else
                            {
                                String downError =_messageManager.GetMessage(EvleliaMaintenanceErrorCode.DOWNLOAD_NEWEST_THREE_FAILED);
                                // The same failure text is appended to StepInfo at most once, and
                                // when it is already present the state is not changed either.
                                if (!item.StepInfo.Contains(downError))
                                {
                                    item.DownloadState = ProcessState.Trouble;
                                    item.DownLoadInfo = downError;
                                    item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                                }
                            }
                        }
                        // The reservation is released and the job closed on every handled outcome,
                        // so the device can be started again.
                        _resService.DeleteRes(backgroundWorker);
                        job.JobState = JobItem.JobStateEnum.Completed;
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // Any exception while recording the outcome still releases the worker's
                // reservation and job, on a best-effort basis.
                ReleaseFailedJob(sender);
                if (item != null)
                {
                    item.DownloadState = ProcessState.Trouble;
                    item.DownLoadInfo = ex.Message;
                    item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread; it expects the job's JobDownLoadFile business object as the
        /// worker argument.
        /// </summary>
        private void JobBizDownLoadNewestThreeStart(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bW = (BackgroundWorker)sender;

            JobBizDownLoadFile jobBiz = (JobBizDownLoadFile)e.Argument;
            DataGridItemDeviceLogDownload item;
            bool found;
            // Only the dictionary lookup is locked; the long download itself runs outside the lock
            // so other rows can start or finish meanwhile.
            lock (this)
            {
                found = _downloadingDevices.TryGetValue(jobBiz.device.DeviceId, out item);
            }
            if (found)
            {
                // Switches the row from Starting to Processing, which validation then reports as a
                // running download.
                item.DownloadState = ProcessState.Processing;
                // The service's JobResult becomes the worker result that the completion handler
                // checks for error code -1.
                e.Result = _service.DoWork_DownLoadNewestThree(jobBiz, bW, e, item);
            }

        }
        #endregion

        #region 下载 最新一个日志文件

        /// <summary>
        /// Starts a newest-one download for the selected rows of the visible grid without touching
        /// the drop-down.
        /// </summary>
        private RelayCommand _startCollectCommand;
        public RelayCommand StartCollectCommand
        {
            get
            {
                return _startCollectCommand ?? (_startCollectCommand = new RelayCommand(() =>
                {
                    this.DownNewestOne(CurSelectedDeviceItems);
                }));
            }
        }

        /// <summary>
        /// 待下载最新一个日志文件的设备队列
        /// </summary>
        private ConcurrentQueue<DataGridItemDeviceLogDownload> _downLoadOneQueue = new ConcurrentQueue<DataGridItemDeviceLogDownload>();
        /// <summary>
        /// Same flow as DownLoadNewestThree with the one-file job type and handlers: validate and
        /// enqueue, record usage, reserve and queue each job, then report reservation failures
        /// together.
        /// </summary>
        private void DownNewestOne(IEnumerable<DataGridItemDeviceLogDownload> selectedDeviceItems)
        {
            if (selectedDeviceItems == null || !selectedDeviceItems.Any())
            {
                String _notStrat = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.AT_LEAST_CHOOSE_ONE_DEVICE);
                _notifyService.ShowError(_notStrat.Split(',')[1], "错误", null);
                return;
            }

            // Passing 1 sends the startable rows into the one-file queue that the loop below
            // drains.
            if (IsAllStartHandleNotValid(selectedDeviceItems, 1))
            {
                return;
            }
            Thread threadUserRecord = new Thread(UserDataRecordThread);
            threadUserRecord.Start();
            Dictionary<DataGridItemDeviceLogDownload, string> errorListInfo = new Dictionary<DataGridItemDeviceLogDownload, string>();

            DataGridItemDeviceLogDownload item;
            // Each dequeued row gets its own worker, reservation and job; a reservation failure on
            // one device does not stop the others.
            while (this._downLoadOneQueue.TryDequeue(out item))
            {
                lock (this)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.WorkerSupportsCancellation = true;
                    bw.DoWork += new DoWorkEventHandler(JobBizDownLoadNewestOneStart);
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(JobBizDownLoadNewestOneComplete);

                    ResDevice rd = new ResDevice(item.TargetDevice, bw, ResUsageType.Login, string.Format(_messageManager.GetMessage("maintenance_logDown_downingLogFile"), item.ItemName));
                    String resError = String.Empty;
                    item.StepInfo = "";
                    if (!_resService.TryAddRes(rd, out resError))
                    {
                        Lgr.Error(resError);
                        item.ErrorInfo = resError;
                        item.DownloadState = ProcessState.Trouble;
                        item.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                        item.StepInfo = item.StepInfo + _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_startDownloadFaileAndWhy") + resError + "\n";
                        errorListInfo.Add(item, resError);
                    }
                    else
                    {
                        if (!this._downloadingDevices.ContainsKey(item.TargetDevice.DeviceId))
                        {
                            this._downloadingDevices.Add(item.TargetDevice.DeviceId, item);
                            _service.InitDownloadDevs(this._downloadingDevices);
                        }
                        item.DownloadState = ProcessState.Starting;
                        item.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_loadIniting");
                        item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                        JobBizDownLoadFile jobBizDLFile = new JobBizDownLoadFile();
                        jobBizDLFile.device = item.TargetDevice;
                        jobBizDLFile.DownLoadType = DownLoadType.DownLoadNewestOne;
                        item.DownloadType = DownLoadType.DownLoadNewestOne;

                        JobItem job = new JobItem();
                        job.JobState = JobItem.JobStateEnum.Pending;
                        job.JobBizInfo = jobBizDLFile;
                        job.JobBw = bw;

                        JobCenter.Instance.AddJob(job);

                        //启动下载后，存储在字典中
                        _service.InitDownLoadStopParam(jobBizDLFile);
                    }
                }
            }
            string tipsHead = "";
            string tipsBody = _messageManager.GetMessage("maintenance_device");
            foreach (DataGridItemDeviceLogDownload dt in errorListInfo.Keys)
            {
                tipsBody = tipsBody + dt.TargetDevice.DeviceName + "、";
                tipsHead = tipsHead + errorListInfo[dt].Replace("。", "") + "；";
            }
            if (errorListInfo.Keys.Count > 0)
            {
                tipsBody = tipsBody.Substring(0, tipsBody.LastIndexOf('、'));
                tipsHead = tipsHead.Substring(0, tipsHead.LastIndexOf('；'));
                _notifyService.ShowError(tipsBody + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + tipsHead + "。", "错误", null);
            }

        }

        /// <summary>
        /// Records one use of the log download module through the user-record service; it runs on a
        /// separate thread started by each download command.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("日志下载"), "null", Constants.CURR_VERSION);
        }

        /// <summary>
        /// Returns true when every selected row is busy (starting, running or stopping), so nothing
        /// can start; otherwise enqueues the free rows for the download size given by downNum (1 or
        /// 3) and returns false, showing an error for any busy ones.
        /// </summary>
        private bool IsAllStartHandleNotValid(IEnumerable<DataGridItemDeviceLogDownload> selectedDeviceItems, int downNum)
        {
            List<DataGridItemDeviceLogDownload> stateListStarting = new List<DataGridItemDeviceLogDownload>();
            List<DataGridItemDeviceLogDownload> stateListStopping = new List<DataGridItemDeviceLogDownload>();
            List<DataGridItemDeviceLogDownload> stateListDowningNewOne = new List<DataGridItemDeviceLogDownload>();
            List<DataGridItemDeviceLogDownload> stateListStoppingCollect = new List<DataGridItemDeviceLogDownload>();
            
            List<string> errorMessagList = new List<string>();
            string stateListDeviceName = _messageManager.GetMessage("maintenance_device");

            // Materialised once because the selection is a lazy query, and its length is compared
            // with the busy count below.
            DataGridItemDeviceLogDownload[] items = selectedDeviceItems as DataGridItemDeviceLogDownload[] ?? selectedDeviceItems.ToArray();
            var errorNum = 0;

            foreach (var item in items)
            {
                // Clears the grid selection of each checked row, so after a start attempt the rows
                // appear unselected.
                item.IsSelected = false;
                // Busy states are Starting, Processing and Stopping; all other states are treated
                // as free.
                if (item.DownloadState == ProcessState.Starting)
                {
                    errorNum++;
                    stateListDeviceName += item.TargetDevice.DeviceName + "、";
                    string starting = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_isStarting").Replace("。", "；");
                    errorMessagList.Add(starting);
                    stateListStarting.Add(item);
                }
                else if (item.DownloadState == ProcessState.Processing)
                {
                    errorNum++;
                    stateListDeviceName += item.TargetDevice.DeviceName + "、";
                    string downLoading;
                    if (item.DownloadType == DownLoadType.DownLoadNewestOne)
                    {
                        downLoading = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_downloadingOne").Replace("。", "；");
                    }
                    else
                    {
                        downLoading = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_downloadingThree").Replace("。", "；");
                    }
                    errorMessagList.Add(downLoading);
                    stateListDowningNewOne.Add(item);
                }
                else if (item.DownloadState == ProcessState.Stopping)
                {
                    // A Stopping row whose config window is also stopping gets the collect-config
                    // message; any other Stopping row gets the download-stopping message.
                    if (item.WindowLoadState == WindowLoadState.InitStopping)
                    {
                        errorNum++;
                        stateListDeviceName += item.TargetDevice.DeviceName + "、";
                        string stoppingConfig = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_stoppingCollectConfig").Replace("。", "；");
                        errorMessagList.Add(stoppingConfig);
                        stateListStoppingCollect.Add(item);
                    }
                    else
                    {
                        errorNum++;
                        stateListDeviceName += item.TargetDevice.DeviceName + "、";
                        string stopping = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_stoppingDownload").Replace("。", "；");
                        errorMessagList.Add(stopping);
                        stateListStopping.Add(item);
                    }
                }
                else
                {
                    // Any downNum other than 1 goes to the three-file queue.
                    if (downNum == 1)
                    {
                        this._downLoadOneQueue.Enqueue(item);
                    }
                    else
                    {
                        this._downLoadThreeQueue.Enqueue(item);
                    }
                }
            }
           
            // Removes the trailing "、" after the last busy device name; with no busy devices the
            // prefix is left unchanged.
            if (errorNum >= 1)
            {
                stateListDeviceName = stateListDeviceName.Substring(0, stateListDeviceName.LastIndexOf('、'));
            }
            {
                string errorMessage = "";
                // Example: 3 selected and all 3 busy gives true and a dialog; 3 selected with 1
                // Processing shows a dialog for that one and returns false so the other 2 start.
                if (stateListStarting.Count + stateListStopping.Count + stateListDowningNewOne.Count + stateListStoppingCollect.Count == items.Length)
                {
                    errorMessage = GetErrorMessage(errorMessagList, errorNum);
                    _notifyService.ShowError(stateListDeviceName + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + errorMessage, "错误", null);
                    return true;
                }
                else if (errorNum > 0)
                {
                    errorMessage = GetErrorMessage(errorMessagList, errorNum);
                    _notifyService.ShowError(stateListDeviceName + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + errorMessage, "错误", null);
                }
                // Partial or no conflict lets the caller go on with the queued rows.
                return false;
            }
        }

        /// <summary>
        /// Joins the first errorNum messages, each ending in "；", then swaps the final "；" for "。".
        /// For "A…；" and "B…；" the result is "A…；B…。".
        /// </summary>
        private string GetErrorMessage(List<string> errorMessagList, int errorNum)
        {
            // The caller passes errorNum equal to the list size and only when it is at least 1.
            string message = errorMessagList[0];
            if (errorNum >= 2)
            {
                for (int i = 1; i < errorNum; i++)
                {
                    message += errorMessagList[i];
                }
                // Both branches end the same way; only the count of joined messages differs.
                message = message.Substring(0, message.LastIndexOf('；')) + "。";
            }
            else
            {
                message = message.Substring(0, message.LastIndexOf('；')) + "。";
            }
            return message;
        }

        /// <summary>
        /// 下载最近一个日志文件线程完成
        /// </summary>
        private void JobBizDownLoadNewestOneComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unlike the three-file handler, the whole body including the catch runs under the
            // lock.
            lock (this)
            {
                DataGridItemDeviceLogDownload item = null;
                try
                {
                    BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
                    JobItem job = JobCenter.Instance.GetJob(backgroundWorker);
                    JobBizDownLoadFile jobBiz = (JobBizDownLoadFile)job.JobBizInfo;

                    // Rows of devices no longer tracked are ignored, which also leaves the job and
                    // its reservation in place.
                    if (_downloadingDevices.ContainsKey(jobBiz.device.DeviceId))
                    {
                        item = _downloadingDevices[jobBiz.device.DeviceId];

                        // Exception text goes to ErrorInfo here, while the visible DownLoadInfo
                        // gets the fixed one-file failure message.
                        if (e.Error != null)
                        {
                            item.ErrorInfo = e.Error.ToString();
                            item.DownloadState = ProcessState.Trouble;
                            item.DownLoadInfo = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.DOWNLOAD_NEWEST_ONE_FAILED);
                            item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                        }
                        //如果被取消
                        else if (e.Cancelled)
                        {
                            item.DownloadState = ProcessState.Stopped;
                            item.DownLoadInfo = _messageManager.GetMessage(string.Format("maintenance_logDown_stoppedDownload"));
                            item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                        }
                        else if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            ShowErrorAndMessage(item, ((JobResult)e.Result).ErrorDesc);
                        }
                        else
                        {
                            // LoadFlag is set by the service during the download; a normal return
                            // without it is still shown as a failure.
                            if (jobBiz.LoadFlag == true)
                            {
                                item.DownloadState = ProcessState.Completed;
                                item.DownLoadInfo = _messageManager.GetMessage(string.Format("maintenance_logDown_oneSucceed"));
                                item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                            }
                            else
                            {
                                String downError = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.DOWNLOAD_NEWEST_ONE_FAILED);
                                // Prevents the failure line being appended twice if the service
                                // already wrote it to StepInfo.
                                if (!item.StepInfo.Contains(downError))
                                {
                                    item.DownloadState = ProcessState.Trouble;
                                    item.DownLoadInfo = downError;
                                    item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                                }
                            }
                        }
                        // Releases the device reservation taken when the job was created and
                        // closes the job, so the device can be downloaded again.
                        _resService.DeleteRes(backgroundWorker);
                        job.JobState = JobItem.JobStateEnum.Completed;
                    }
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    // Cleans up the worker's reservation and job even when the outcome could not
                    // be recorded.
                    ReleaseFailedJob(sender);
                    if (item != null)
                    {
                        item.DownloadState = ProcessState.Trouble;
                        item.DownLoadInfo = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.DOWNLOAD_NEWEST_ONE_FAILED);
                        item.StepInfo = item.StepInfo + item.DownLoadInfo + "\n";
                    }
                }
            }
        }

        /// <summary>
        /// Worker-thread counterpart of the three-file start handler; it differs only in the
        /// service call it delegates to.
        /// </summary>
        private void JobBizDownLoadNewestOneStart(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bW = (BackgroundWorker)sender;

            JobBizDownLoadFile jobBiz = (JobBizDownLoadFile)e.Argument;
            DataGridItemDeviceLogDownload item;
            bool found;
            lock (this)
            {
                found = _downloadingDevices.TryGetValue(jobBiz.device.DeviceId, out item);
            }
            if (found)
            {
                item.DownloadState = ProcessState.Processing;
                e.Result = _service.DoWork_DownLoadNewestOne(jobBiz, bW, e, item);
            }
        }

        /// <summary>
        /// Used when a job returns error code -1: marks the row as failed and appends the message
        /// to StepInfo, unless that message is already there, in which case the row is left as it
        /// is.
        /// </summary>
        private void ShowErrorAndMessage(DataGridItemDeviceLogDownload devItem, string message)
        {
            if (!devItem.StepInfo.Contains(message))
            {
                devItem.DownloadState = ProcessState.Trouble;
                devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                devItem.StepInfo = devItem.StepInfo + message + "\n";
            }
        }

        /// <summary>
        /// Best-effort cleanup after a completion handler failed: releases the reservation and
        /// closes the job if JobCenter still knows it, logging rather than rethrowing any further
        /// error.
        /// </summary>
        private void ReleaseFailedJob(object sender)
        {
            try
            {
                BackgroundWorker failedWorker = (BackgroundWorker)sender;
                _resService.DeleteRes(failedWorker);
                JobItem failedJob = JobCenter.Instance.GetJob(failedWorker);
                // The job may already be gone, so it is closed only when found.
                if (failedJob != null)
                {
                    failedJob.JobState = JobItem.JobStateEnum.Completed;
                }
            }
            catch (Exception releaseEx)
            {
                Lgr.Error(releaseEx);
            }
        }

        #endregion

        #region 停止下载

        private RelayCommand _stopCollectCommand;
        public RelayCommand StopCollectCommand
        {
            get
            {
                // Stops the downloads of the selected rows of the visible grid; rows that are not
                // downloading or are already stopping are reported in one dialog and skipped.
                return _stopCollectCommand ?? (_stopCollectCommand = new RelayCommand(() =>
                {
                    if (CurSelectedDeviceItems == null || !CurSelectedDeviceItems.Any())
                    {
                        String _useropItemsNull = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.AT_LEAST_CHOOSE_ONE_DEVICE);
                        _notifyService.ShowError(_useropItemsNull.Split(',')[1], "错误", null);
                        return;
                    }
                    // Validation fills the stop queue as a side effect and must run before the
                    // drain loop; a true result means nothing was stoppable.
                    if (!IsAllStopHandleNotValid(CurSelectedDeviceItems))
                    {
                        DataGridItemDeviceLogDownload item;
                        // The service has two job tables: jobs held in its job dictionary take
                        // precedence, otherwise the newest-one/three stop parameters stored when
                        // the download started are used.
                        while (this._stopDownLoadQueue.TryDequeue(out item))
                        {
                            if (_service.GetJobDictionary().ContainsKey(item))
                            {
                                _service.StopDownLoadJob(item, _service.GetJobDictionary()[item]);
                                JobBizWindowDownLoad outJobBiz;
                                // The entry is removed after the stop request, so a second stop
                                // does not find it.
                                _service.GetJobDictionary().TryRemove(item, out outJobBiz);
                            }
                            else
                            {
                                // Untracked rows have no known job and are left alone.
                                if (_downloadingDevices.ContainsKey(item.TargetDevice.DeviceId))
                                {
                                    if (_service.GetDownLoadStopParamDictionary().ContainsKey(item.TargetDevice))
                                    {
                                        _service.StopDownLoadJob(item, _service.GetDownLoadStopParamDictionary()[item.TargetDevice].JobBizDownLoadFile);
                                    }
                                    else
                                    {
                                        // A tracked device with no stored stop parameters is
                                        // skipped silently.
                                        continue;
                                    }
                                }
                            }
                        }
                    }

                }));
            }
        }

        /// <summary>
        /// Filled by IsAllStopHandleNotValid with rows that can be stopped and drained by
        /// StopCollectCommand.
        /// </summary>
        private ConcurrentQueue<DataGridItemDeviceLogDownload> _stopDownLoadQueue = new ConcurrentQueue<DataGridItemDeviceLogDownload>();
        /// <summary>
        /// Mirror of the start validation: returns true and shows an error when no selected row can
        /// be stopped, otherwise enqueues the stoppable rows and shows an error for the rest.
        /// </summary>
        private bool IsAllStopHandleNotValid(IEnumerable<DataGridItemDeviceLogDownload> selectedDeviceItems)
        {
            List<DataGridItemDeviceLogDownload> stateListNotStart = new List<DataGridItemDeviceLogDownload>();
            List<DataGridItemDeviceLogDownload> stateListStoppingCollect = new List<DataGridItemDeviceLogDownload>();
            List<DataGridItemDeviceLogDownload> stateListStopping = new List<DataGridItemDeviceLogDownload>();
            List<string> errorMessagList = new List<string>();
            string stateListDeviceName = _messageManager.GetMessage("maintenance_device");
            var items = selectedDeviceItems as DataGridItemDeviceLogDownload[] ?? selectedDeviceItems.ToArray();
            var errorNum = 0;

            foreach (var item in items)
            {
                item.IsSelected = false;
                // Stopped, Trouble, NotStart and Completed all count as "not downloading";
                // Starting and Processing, plus any other state, are treated as stoppable.
                if (item.DownloadState == ProcessState.Stopped || item.DownloadState == ProcessState.Trouble
                    || item.DownloadState == ProcessState.NotStart || item.DownloadState == ProcessState.Completed)
                {
                    errorNum++;
                    stateListDeviceName += item.TargetDevice.DeviceName + "、";
                    string noStart = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_notDownloading").Replace("。", "；");
                    errorMessagList.Add(noStart);
                    stateListNotStart.Add(item);
                }
                else if (item.DownloadState == ProcessState.Stopping)
                {
                    if (item.WindowLoadState == WindowLoadState.InitStopping)
                    {
                        errorNum++;
                        stateListDeviceName += item.TargetDevice.DeviceName + "、";
                        string stoppingConfig = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_stoppingCollectConfig").Replace("。", "；");
                        errorMessagList.Add(stoppingConfig);
                        stateListStoppingCollect.Add(item);
                    }
                    else
                    {
                        errorNum++;
                        stateListDeviceName += item.TargetDevice.DeviceName + "、";
                        string stopping = _messageManager.GetMessage("maintenance_device") + item.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_stoppingDownload").Replace("。", "；");
                        errorMessagList.Add(stopping);
                        stateListStopping.Add(item);
                    }
                }
                else
                {
                    // Only these rows are stopped by the command; the others were reported above.
                    this._stopDownLoadQueue.Enqueue(item);
                }
            }

            if (errorNum >= 1)
            {
                stateListDeviceName = stateListDeviceName.Substring(0, stateListDeviceName.LastIndexOf('、'));
            }
            {
                string errorMessage = "";
                // Example: 2 selected, one Completed and one Processing, gives one error line and
                // returns false, so the Processing row is still stopped.
                if (stateListNotStart.Count + stateListStopping.Count + stateListStoppingCollect.Count == items.Length)
                {
                    errorMessage = GetErrorMessage(errorMessagList, errorNum);
                    _notifyService.ShowError(stateListDeviceName + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + errorMessage, "错误", null);
                    return true;
                }
                else if (errorNum > 0)
                {
                    errorMessage = GetErrorMessage(errorMessagList, errorNum);
                    _notifyService.ShowError(stateListDeviceName + _messageManager.GetMessage("maintenance_logDown_handleFailWhy") + errorMessage, "错误", null);
                }
                return false;
            }
        }

        #endregion

        #region 显示小技巧
        private RelayCommand _tipsCommand;
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // Only one tips window at a time; a repeated click brings the existing one
                    // forward and restores it if minimised.
                    if (this.tipsV == null)
                    {
                        tipsV = new TipsView();
                        TipsViewModel tmpTipsVm = new TipsViewModel("日志文件下载小技巧");
                        tmpTipsVm.InitParams(SetTipsList(), "Evlelia.Maintenance.dll",false);
                        tipsV.DataContext = tmpTipsVm;
                        tipsV.Show();
                    }
                    else
                    {
                        // Activation alone does not undo a minimised state, so the window state is
                        // reset as well.
                        tipsV.Activate();
                        tipsV.WindowState = WindowState.Normal;
                    }
                }));
            }
        }
        #endregion

        #region 在Switch表格区域，寻找其他的节点
        
        private RelayCommand<Node> _navigateCommand;
        public RelayCommand<Node> NavigateCommand
        {
            get
            {
                // Bound to the breadcrumb; clicking a parent node rebuilds the grid for that node.
                return _navigateCommand ?? (_navigateCommand = new RelayCommand<Node>(SwitchDataContext));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _enterFolderCommand;
        public RelayCommand<MouseButtonEventArgs> EnterFolderCommand
        {
            get
            {
                return _enterFolderCommand ?? (_enterFolderCommand = new RelayCommand<MouseButtonEventArgs>((e) =>
                {
                    // Walks up from the clicked element to its row, so a double-click anywhere
                    // inside a folder row opens that folder.
                    DataGridRow dgr = UiTools.FindAncestor<DataGridRow>(e.OriginalSource as DependencyObject, typeof(DataGrid));
                    if (dgr != null)
                    {
                        // Device rows are not folder rows, so clicking them does not navigate.
                        DataGridItemFolder folderItem = dgr.DataContext as DataGridItemFolder;

                        if (folderItem != null)
                        {
                            SwitchDataContext(folderItem.TargetNode);
                        }
                    }
                }));
            }
        }
        #endregion
        #region 切换界面部分

        /// <summary>
        /// 动态切换当前的dataGridItems
        /// </summary>
        /// <param name="n"></param>
        public void SwitchDataContext(Node n)
        {

            // Records the node as current first, because the search rebuild triggered later
            // through SearchText reads the current node.
            RegUnregCollectionChangedEvents(n);

            // Old rows are cleaned up before removal; tracked download rows are re-added below as
            // the same instances.
            ClearItems();

            ReloadingDevices(n);
            UpdateNaivgationBar(n);
            // Resetting the search only runs the setter when text was present, which then rebuilds
            // the search collection for the new node.
            SearchText = string.Empty;
            ClearCheckItems();
        }

        private void ClearCheckItems()
        {
            IsAllSelect = false;
        }

        private void RegUnregCollectionChangedEvents(Node node)
        {
            // Only assigns the node; since the field is static, the change is seen by every
            // instance.
            if (_curNode != node)
            {
                _curNode = node;
            }
        }

        private void ClearItems()
        {
            // A copy is iterated so that Cleanup cannot interfere with the live collection before
            // it is cleared.
            DataGridItems.ToList().ForEach((item) => { item.Cleanup(); });
            DataGridItems.Clear();
        }

        /// <summary>
        /// Folders come first, then devices, matching the child order of the node.
        /// </summary>
        private void ReloadingDevices(Node n)
        {
            foreach (var child in n.ChildNodesReadonly)
            {
                DataGridItems.Add(new DataGridItemFolder(child));
            }

            foreach (var device in n.ChildDevicesReadonly)
            {
                // Devices flagged as CAS or VCFC never get a log download row.
                if (!device.IsCASDevice && !device.IsVCFCDevice)
                {
                    // Tracked devices reuse their existing row so an ongoing or finished download
                    // keeps its state and step log after navigation.
                    DataGridItems.Add(_downloadingDevices.ContainsKey(device.DeviceId) ? _downloadingDevices[device.DeviceId] : new DataGridItemDeviceLogDownload(device));
                }
            }
        }

        private void UpdateNaivgationBar(Node node)
        {
            // A fresh collection is assigned so the breadcrumb binding sees one property change,
            // then it is filled from the node's parents up to the area.
            ParentNodesToArea = new System.Collections.ObjectModel.ObservableCollection<Node>();

            foreach (Node item in node.ParentNodesToAreaReadonly)
            {
                ParentNodesToArea.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds only the search collection from matches below the current node; the normal grid
        /// is not touched.
        /// </summary>
        private void SwitchDataContext(string searchText)
        {
            IsAllSelect = false;
            // Clears the device selection of the rows currently visible before they are replaced.
            foreach (DataGridItemDeviceLogDownload item in CurDeviceItems)
            {
                item.IsSelectedDevice = false;
            }
            // Cleans up and clears the previous search rows before the new matches are added.
            DataGridItemsInSearchMode.ToList().ForEach((item) => { item.Cleanup(); });
            DataGridItemsInSearchMode.Clear();
            // Folders and devices are matched through the node's own search methods, so the
            // matching rule lives there.
            foreach (Node child in _curNode.SearchChildNode(searchText))
            {
                DataGridItemsInSearchMode.Add(new DataGridItemFolder(child));
            }

            foreach (Device device in _curNode.SearchChildDevices(searchText))
            {
                if (!device.IsCASDevice && !device.IsVCFCDevice)
                {
                    // Same eligibility filter and row reuse as the normal grid, so a device shows
                    // identical progress in both views.
                    DataGridItemsInSearchMode.Add(_downloadingDevices.ContainsKey(device.DeviceId) ? _downloadingDevices[device.DeviceId] : new DataGridItemDeviceLogDownload(device));
                }
            }
        }

        private void OnNodeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        private void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }
        #endregion

        /// <summary>
        /// Builds the content of the tips window: each key is a tip title, each value its text with
        /// inline image tags pointing to embedded resources.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> tipsList = new Dictionary<string, string>();

            string transitionTitle1 = "小技巧- 1.日志收集配置";
            string transitionExplain1 = @"单击设备对应的操作列“日志收集配置”按钮，弹出日志收集配置对话框；待信息获取完成后，选中需下载的一个或多个日志文件，单击“确定”按钮，开始下载。
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.logdownload1_1_1.png"" />
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.logdownload1_1_2.png"" />";
            // Titles must differ because Dictionary.Add throws on a duplicate key.
            tipsList.Add(transitionTitle1, transitionExplain1);

            string transitionTitle3 = "小技巧- 2.开始下载";
            string transitionConstrains3 = @"1，选择需下载日志的设备；
                                2，点击“开始”按钮，下载最新的一个日志文件；或点击“开始”按钮下拉箭头，在下拉菜单中按需选择“下载最新1个”或“下载最新3个”选项，下载相应数量的日志；
                                <img src=""/Evlelia.Maintenance.Resources.TipImages.logdownload1_2.png"" />";
            tipsList.Add(transitionTitle3, transitionConstrains3);
            return tipsList;

        }

    }
}
