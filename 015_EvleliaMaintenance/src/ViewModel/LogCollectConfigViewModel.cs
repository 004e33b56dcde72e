/*
 * View model for a popup that lists a device's log files and starts their download, with each step
 * queued as a background job through JobCenter. The first time the window is activated, it
 * reserves the device as a resource and queues a collection job. When that job completes, FileList
 * is bound to the per-device list kept in the log module service's shared dictionary.
 * ConfirmCommand checks that at least one file is selected, reserves the device again, queues a
 * download job and closes the popup. Close and Quit stop a collection that is still running.
 * Progress goes into the shared row item _devDownload, which the worker handlers find through
 * _devDictionary. InitPopWindow must be called before the window is activated, and Cleanup removes
 * the Activated handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Evlelia.Maintenance.Model;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils;
using Microsoft.Windows.Shell;

namespace Evlelia.Maintenance.ViewModel
{
    public class LogCollectConfigViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolves localized texts from message keys; every status line written to the row item
        /// comes from here or from an error text.
        /// </summary>
        private readonly LocalMessageManager _messageManager = LocalMessageManager.Instance;
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LogCollectConfigViewModel));
        /// <summary>
        /// Host window, set by InitPopWindow and InitParam; used for the busy indicator,
        /// minimizing, DialogResult and as an argument to the download service call.
        /// </summary>
        public Window Win { get; private set; }
        /// <summary>
        /// Row item of the device this popup serves; all of its download and window states are
        /// written through this reference.
        /// </summary>
        private DataGridItemDeviceLogDownload _devDownload;
        /// <summary>
        /// Collection job parameters, kept so CommonCancelDeal can pass them to JobCenter.StopJob;
        /// assigned only after the device reservation succeeds in WindowOnActivated.
        /// </summary>
        private JobBizDownLoadFile _jobBizDownLoadFile;

        /// <summary>
        /// Starts as an empty list and is replaced, not filled, when collection completes, so the
        /// view then shows the service's own collection instance.
        /// </summary>
        private ObservableCollection<LogFile> _fileList = new ObservableCollection<LogFile>();
        public ObservableCollection<LogFile> FileList
        {
            get
            {
                return _fileList;
            }

            internal set
            {
                Set(() => FileList, ref _fileList, value);
            }
        }
        /// <summary>
        /// Text shown to the user when no log file exists or initialisation failed.
        /// </summary>
        private string _existText = "";
        public string ExistText
        {
            get
            {
                return _existText;
            }
            set
            {
                Set(() => ExistText, ref _existText, value);
            }
        }
        /// <summary>
        /// Collapsed by default; failure paths make it Visible, and cancelling a running collection
        /// collapses it again.
        /// </summary>
        private Visibility _showFlag = Visibility.Collapsed;
        public Visibility ShowFlag
        {
            get
            {
                return _showFlag;
            }
            set
            {
                Set(() => ShowFlag, ref _showFlag, value);
            }
        }

        /// <summary>
        /// Services are static, resolved once for the type in the static constructor and shared by
        /// every instance.
        /// </summary>
        private static readonly ILogModuleService _service;

        /// <summary>
        /// Limits the Activated handler to one run per InitParam call, so refocusing the window
        /// does not queue another job.
        /// </summary>
        private bool _isFristActivated;
        private static readonly IResService _resService ;

        private static readonly INotifyService _notifyService;

        private readonly DeviceCommuniactionConfig _dcf = new DeviceCommuniactionConfig();

        /// <summary>
        /// Runs once before the type is first used, so ServiceLocator.Current must already be
        /// configured by then.
        /// </summary>
        static LogCollectConfigViewModel()
        {
            _service = ServiceLocator.Current.GetInstance<ILogModuleService>();
            _resService = ServiceLocator.Current.GetInstance<IResService>();
            _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
            
        }

        /// <summary>
        /// Maps DeviceId to its row item; the worker handlers look items up here and do nothing
        /// when an id is absent. This class only adds entries.
        /// </summary>
        private readonly ConcurrentDictionary<long, DataGridItemDeviceLogDownload> _devDictionary
            = new ConcurrentDictionary<long, DataGridItemDeviceLogDownload>();
        private string _title = string.Empty;
        private string _logFileDir = string.Empty;
        /// <summary>
        /// Prepares the popup for one device: registers the row item, resets or creates the shared
        /// per-device state, clears bound properties and hooks window activation, which starts the
        /// actual work.
        /// </summary>
        public void InitPopWindow(Window window, DataGridItemDeviceLogDownload devDownload, string title, string tempFileName)
        {
           
            this.Win = window;
            _devDownload = devDownload;

            // For a repeated DeviceId the item registered first stays in the dictionary.
            if (!_devDictionary.ContainsKey(devDownload.TargetDevice.DeviceId))
            {
                _devDictionary.TryAdd(devDownload.TargetDevice.DeviceId, devDownload);
            }

            // 初始化需要的内容
            var dicPopWindow = _service.GetCommonDictionary();
            // The shared dictionary is keyed by the device object, not its id. A new device gets
            // an empty list and the dictionary is written back; a known device has its old list
            // cleared so earlier results do not reappear.
            if (!dicPopWindow.ContainsKey(devDownload.TargetDevice))
            {
                PopWindowParameter devModel = new PopWindowParameter();
                devModel.TempFileName = tempFileName;
                ObservableCollection<LogFile> list = new ObservableCollection<LogFile>();
                devModel.LogFileList = list;

                dicPopWindow.Add(devDownload.TargetDevice, devModel);
                _service.SetCommonDictionary(dicPopWindow);
            }
            else
            {
                dicPopWindow[devDownload.TargetDevice].LogFileList.Clear();
            }
            // Bound values are reset before InitParam so a reused view model starts clean.
            Title = title;
            FileList.Clear();
            LogFileDir = "";
            InitParam(this.Win);
        }
        /// <summary>
        /// Resets the first-activation flag and subscribes to Activated; with a null window nothing
        /// is hooked and no job starts.
        /// </summary>
        private void InitParam(Window window)
        {
            Win = window;
            if (Win != null)
            {
                _isFristActivated = false;
                window.Activated += WindowOnActivated;
            }
        }
        /// <summary>
        /// Activated fires each time the window gains focus; only the first call after InitParam
        /// reserves the device and queues the collection job.
        /// </summary>
        private void WindowOnActivated(object sender, EventArgs eventArgs)
        {
            if (!_isFristActivated)
            {
                _isFristActivated = true;

                lock (this)
                {
                    // The busy indicator stays on until the completion handler or a failure path
                    // turns it off.
                    _notifyService.ShowBusy(Win, true, "请稍等...");

                    // The worker is not started here; it is handed to JobCenter through
                    // JobItem.JobBw after its DoWork and completion handlers are wired.
                    BackgroundWorker take_bw = new BackgroundWorker();
                    take_bw.WorkerSupportsCancellation = true;

                    take_bw.DoWork += JobBizLogCollectConfigStart;
                    take_bw.RunWorkerCompleted += JobBizLogCollectConfigComplete;
                    // The reservation is tied to this worker, which is how the completion handler
                    // releases it with DeleteRes(sendBw).
                    ResDevice resDevice = new ResDevice(_devDownload.TargetDevice, take_bw, ResUsageType.OtherOption,
                        string.Format(_messageManager.GetMessage("maintenance_logDown_runningCollectConfig"), _devDownload.ItemName));
                    // 加载成功之前 设备已经是被占用的 其他页面需要禁止访问
                    var codeMsg = string.Empty;
                    _devDownload.StepInfo = "";
                    // If the device is already reserved, codeMsg carries the reason. The item is
                    // marked InitFailed and Trouble, the reason is shown, and no job is queued, so
                    // ConfirmCommand then only closes the window.
                    if (!_resService.TryAddRes(resDevice, ref codeMsg))
                    {
                        ErrorInformation = codeMsg;
                        Lgr.Error(codeMsg);
                        _devDownload.ErrorInfo = codeMsg;
                        _devDownload.WindowLoadState = WindowLoadState.InitFailed;
                        _devDownload.DownloadState = ProcessState.Trouble;
                        _devDownload.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_collectFaile");
                        _devDownload.StepInfo += _messageManager.GetMessage("maintenance_device")
                            + _devDownload.TargetDevice.DeviceName + _messageManager.GetMessage("maintenance_logDown_collectFaileAndWhy") + codeMsg + "\n";
                        ExistText = codeMsg;
                        ShowFlag = Visibility.Visible;
                        _notifyService.ShowBusy(Win, false, "请稍等...");
                    }
                    else
                    {
                        // WaitInit is one of the two states in which CommonCancelDeal will try to
                        // stop the collection.
                        _devDownload.WindowLoadState = WindowLoadState.WaitInit;
                        _devDownload.DownloadState = ProcessState.Starting;
                        _devDownload.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_waiting");
                        _devDownload.StepInfo += _devDownload.DownLoadInfo + "\n";
                        //工作项参数
                        JobBizDownLoadFile jobBizDownLoadFile = new JobBizDownLoadFile();
                        jobBizDownLoadFile.device = _devDownload.TargetDevice;
                        jobBizDownLoadFile.DownLoadType = DownLoadType.Other;
                        _jobBizDownLoadFile = jobBizDownLoadFile;
                        //工作类型
                        _devDownload.DownloadType = DownLoadType.Other;

                        JobItem downLogItem = new JobItem();
                        downLogItem.JobState = JobItem.JobStateEnum.JobIsReady;
                        downLogItem.JobBizInfo = jobBizDownLoadFile;
                        downLogItem.JobBw = take_bw;
                        JobCenter.Instance.AddJob(downLogItem);
                    }
                }
            }
        }
       
        /// <summary>
        /// Worker-thread body of the collection job; e.Argument must be a JobBizDownLoadFile. A
        /// pending cancellation is honoured before any work starts.
        /// </summary>
        private void JobBizLogCollectConfigStart(object sender, DoWorkEventArgs e)
        {   
            var bw = (BackgroundWorker)sender;
            var arg = (JobBizDownLoadFile)e.Argument;
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // The service result becomes e.Result, which the completion handler reads as a
            // JobResult. LogFileDir is set from this worker thread afterwards.
            if (_devDictionary.ContainsKey(arg.device.DeviceId))
            {
                var devItem = _devDictionary[arg.device.DeviceId];
                devItem.DownloadState = ProcessState.Processing;
                e.Result = _service.DoWork_LogCollectInit(arg, bw, e, devItem);

                // 下载时打开文件路径
                LogFileDir = _service.GetLogFileDir();
            }
        }
        /// <summary>
        /// With isDownloadError true, only the row item's download fields change, because downloads
        /// run after ConfirmCommand has closed the popup. Otherwise the window is also marked
        /// InitFailed, the message is shown and the busy indicator is hidden.
        /// </summary>
        private void ShowErrorMessage(DataGridItemDeviceLogDownload devItem, string msg, bool isDownloadError = false)
        {
            devItem.DownloadState = ProcessState.Trouble;
            if (isDownloadError)
            {
                devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                devItem.StepInfo += (msg + "\n");
                return;
            }
            devItem.WindowLoadState = WindowLoadState.InitFailed;
            devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_collectFaile");
            devItem.StepInfo += (msg + "\n");
            ShowFlag = Visibility.Visible;
            ExistText = msg;
            _notifyService.ShowBusy(Win, false, "请稍等...");
        }
        /// <summary>
        /// Takes the same lock as activation and ConfirmCommand. The job is found again by its
        /// worker to recover the device and its row item.
        /// </summary>
        private void JobBizLogCollectConfigComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                var sendBw = (BackgroundWorker)sender;
                var jobItem = JobCenter.Instance.GetJob(sendBw);//获取工作项
                var jobBiz = (JobBizDownLoadFile)jobItem.JobBizInfo;

                if (!_devDictionary.ContainsKey(jobBiz.device.DeviceId))
                {
                    return;
                }
                var devItem = _devDictionary[jobBiz.device.DeviceId];
                //出现异常
                if (e.Error != null)
                {
                    ErrorInformation = e.Error.ToString();
                    devItem.ErrorInfo = e.Error.ToString();
                    ShowErrorMessage(devItem, e.Error.Message, false);
                }
                else if (e.Cancelled)
                {
                    // Final state of a stop that StopLogCollectInit requested, which had set only
                    // Stopping.
                    devItem.DownloadState = ProcessState.Stopped;
                    devItem.WindowLoadState = WindowLoadState.InitStopped;
                    devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_stoppedLogCollectConfig");
                    devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                }
                else
                {
                    // ErrorCode -1 is the only result treated as a collection failure here.
                    if (((JobResult)e.Result).ErrorCode == -1)
                    {
                        ShowErrorMessage(devItem, ((JobResult)e.Result).ErrorDesc, false);
                    }
                    else
                    {
                        // 初始化绑定文件列表
                        FileList = _service.GetCommonDictionary()[jobBiz.device].LogFileList;
                        if (FileList.Count == 0)
                        {
                            ExistText = _messageManager.GetMessage("maintenance_logDown_notExistLogFile");
                        }
                        _notifyService.ShowBusy(Win, false, "请稍等...");
                        // An item that is already InitFailed keeps that state and is not reported
                        // as finished.
                        if (devItem.WindowLoadState != WindowLoadState.InitFailed)
                        {
                            devItem.DownloadState = ProcessState.Completed;
                            devItem.WindowLoadState = WindowLoadState.InitFinished;
                            devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_initWindowComplete");
                            devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                        }
                    }
                }
                //状态栏
                _resService.DeleteRes(sendBw);
                // Reached on every path except the early return: the device reservation is
                // released and the job is marked Completed.
                jobItem.JobState = JobItem.JobStateEnum.Completed;
            }
        }

        #region 绑定属性
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        /// <summary>
        /// 下载时打开文件路径
        /// </summary>
        public string LogFileDir
        {
            get { return _logFileDir; }
            set { Set(() => LogFileDir, ref _logFileDir, value); }
        }
        
        /// <summary>
        /// 错误信息
        /// </summary>
        private string _errorInformation;
        /// <summary>
        /// Holds the full exception text or the reservation failure reason.
        /// </summary>
        public string ErrorInformation
        {
            get { return _errorInformation; }
            set { Set(() => ErrorInformation, ref _errorInformation, value); }
        }

        
        #endregion

        #region 绑定命令

        private RelayCommand _minimizeCommand;   // 最小化 
        private RelayCommand _closeCommand;      // 关闭
        private RelayCommand _confirmCommand;    // 初始化窗口正常情况下  确定开始下载
        private RelayCommand _quitCommand;       // 初始化窗口错误情况下  关闭

        /// <summary>
        /// 最小化命令
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created on first access and reused; does nothing without a window.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                // Close and Quit share CommonCancelDeal, so both behave the same in every window
                // state.
                return _closeCommand ?? (_closeCommand = new RelayCommand(CommonCancelDeal));
            }
        }

        /// <summary>
        /// 取消公共处理
        /// </summary>
        private void CommonCancelDeal()
        {
            // Closes the window first, then acts by state. A running collection is stopped, and a
            // finished one records that no download was started. Other states, such as InitFailed
            // or InitStopped, only close. Any exception marks the item Trouble with the
            // stop-failure message.
            try
            {
                if (Win != null)
                {
                    // Setting DialogResult closes a window shown with ShowDialog; WPF throws
                    // InvalidOperationException otherwise, which the catch below turns into the
                    // Trouble state.
                    Win.DialogResult = true;
                    //1：收集信息中
                    if (_devDownload.WindowLoadState == WindowLoadState.WaitInit || _devDownload.WindowLoadState == WindowLoadState.InitRunning)
                    {
                        ShowFlag = Visibility.Collapsed;
                        //停止日志收集过程
                        StopLogCollectInit(_devDownload, _jobBizDownLoadFile);
                    }
                    //2：收集信息结束后
                    else if (_devDownload.WindowLoadState == WindowLoadState.InitFinished)
                    {
                        _devDownload.DownloadState = ProcessState.UnBegin;
                        _devDownload.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_notDownloading");
                        _devDownload.StepInfo += (_devDownload.DownLoadInfo + "\n");
                    }
                }
            }
            catch (Exception)
            {
                _devDownload.DownloadState = ProcessState.Trouble;
                _devDownload.DownLoadInfo = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.STOP_LOGCOLLECT_CONFIG_INIT_FAILED);
                _devDownload.StepInfo += (_devDownload.DownLoadInfo + "\n");
            }
        }

        /// <summary>
        /// 停止收集配置日志
        /// </summary>
        private void StopLogCollectInit(DataGridItemDeviceLogDownload devItem, JobBizDownLoadFile jobBizDownLoadFile)
        {
            // A StopJob return code of 1 is taken as an accepted stop request and marks the item
            // Stopping. Other codes change nothing. An EvleliaException writes a generic message,
            // and any other exception puts its full text into DownLoadInfo.
            try
            {
                int code = JobCenter.Instance.StopJob(jobBizDownLoadFile);
                if (code == 1)
                {
                    devItem.WindowLoadState = WindowLoadState.InitStopping;
                    devItem.DownloadState = ProcessState.Stopping;
                    devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_stoppingCollectConfig");
                    devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                }
            }
            catch (EvleliaException)
            {
                Lgr.Error(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.STOP_LOGCOLLECT_CONFIG_INIT_FAILED));
                devItem.DownLoadInfo = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.STOP_LOGCOLLECT_CONFIG_INIT_FAILED);
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                devItem.DownLoadInfo = e.ToString();
            }
        }
        /// <summary>
        /// 初始化窗口正常情况下  确定开始下载
        /// </summary> 
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Created once. After a failed initialisation it only closes the window; otherwise
                // it validates the selection, queues the download and closes the popup.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    // 初始化错误情况下  关闭
                    if (_devDownload.WindowLoadState == WindowLoadState.InitFailed)
                    {
                        Win.Close();
                        return;
                    }
                    // 1. 选中的文件是否为空验证
                    ObservableCollection<LogFile> list = _service.GetCommonDictionary()[_devDownload.TargetDevice].LogFileList;
                    bool flag = false;
                    // Stops at the first selected file. With none selected the user is told so and
                    // the popup stays open.
                    foreach (var model in list)
                    {
                        if (model.IsSelected)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        _notifyService.ShowInfo(_messageManager.GetMessage("maintenance_logDown_atleastChooseOneFile"), "通知", null);
                        return;
                    }

                    // 2. 开启工作项
                    lock (this)
                    {
                        // Same reserve-then-queue pattern as WindowOnActivated, but with a
                        // download job and JobBizWindowDownLoad parameters.
                        BackgroundWorker jobbw = new BackgroundWorker();
                        jobbw.WorkerSupportsCancellation = true;
                        jobbw.DoWork += JobBizWindowLogDownLoadStart;       //加载
                        jobbw.RunWorkerCompleted += JobBizWindowLogDownLoadComplete;    //加载完成
                        //资源
                        ResBase res = new ResDevice(_devDownload.TargetDevice, jobbw, ResUsageType.OtherOption,
                            String.Format(_messageManager.GetMessage("maintenance_logDown_downingLogFile"), _devDownload.ItemName));
                        var codeMsg = string.Empty;
                        // If the reservation fails, the user gets an info message and the item is
                        // marked Trouble; the popup is still closed in step 3.
                        if (!_resService.TryAddRes(res, ref codeMsg))
                        {
                            ErrorInformation = codeMsg;
                            Lgr.Error(codeMsg);
                            _devDownload.ErrorInfo = codeMsg;
                            _devDownload.DownloadState = ProcessState.Trouble;
                            _devDownload.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                            _devDownload.StepInfo += (_messageManager.GetMessage("maintenance_device")
                                + _devDownload.TargetDevice.DeviceName+_messageManager.GetMessage("maintenance_logDown_startDownloadFaileAndWhy") + codeMsg + "\n");
                            _notifyService.ShowInfo(codeMsg, "通知", null);
                        }
                        else
                        {
                            //工作项参数
                            _devDownload.DownloadState = ProcessState.Starting;
                            _devDownload.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_waitDownload");
                            _devDownload.StepInfo += (_devDownload.DownLoadInfo + "\n"); 
                            var downLoadFileInfo = new JobBizWindowDownLoad();
                            downLoadFileInfo.device = _devDownload.TargetDevice;
                            downLoadFileInfo.DownLoadType = DownLoadType.Other;
                            // Only the first confirm for a row item registers it. The
                            // cancelled-download branch removes the entry again, so a later
                            // download registers anew.
                            if (!_service.GetJobDictionary().ContainsKey(_devDownload))
                            {
                                _service.InitJobDictionary(_devDownload, downLoadFileInfo);
                            }
                            
                            JobItem downLogItem = new JobItem();
                            downLogItem.JobState = JobItem.JobStateEnum.JobIsReady;
                            downLogItem.JobBizInfo = downLoadFileInfo;
                            downLogItem.JobBw = jobbw;
                            JobCenter.Instance.AddJob(downLogItem);
                        }
                    }

                    // 3. 调用公共方法关闭init窗口
                    ClosePopWindow(Win);
                }));
            }
        }

        /// <summary>
        /// 初始化窗口错误情况下  关闭
        /// </summary>
        public RelayCommand QuitCommand
        {
            get
            {
                return _quitCommand ?? (_quitCommand = new RelayCommand(CommonCancelDeal));
            }
        }
        #endregion
 
        /// <summary>
        /// Worker-thread body of the download job; unlike the collection job, there is no
        /// cancellation check before the service call.
        /// </summary>
        private void JobBizWindowLogDownLoadStart(object sender, DoWorkEventArgs e)
        {
            var sendBw = (BackgroundWorker) sender;  
            var downLoadFileInfo = (JobBizWindowDownLoad) e.Argument;
            

            if (_devDictionary.ContainsKey(downLoadFileInfo.device.DeviceId))
            {
                var devItem = _devDictionary[downLoadFileInfo.device.DeviceId];
                devItem.DownloadState = ProcessState.Processing;
                e.Result = _service.DoWork_WindowLogDownLoad(downLoadFileInfo, Win, e, sendBw, devItem);
            }
        }
        /// <summary>
        /// Releases the reservation on every path except the early return. The busy indicator and
        /// ShowFlag are not touched because the popup is already closed.
        /// </summary>
        private void JobBizWindowLogDownLoadComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                var sendBw = (BackgroundWorker)sender;
                var jobItem = JobCenter.Instance.GetJob(sendBw);
                var jobBiz = (JobBizWindowDownLoad)jobItem.JobBizInfo;

                if (!_devDictionary.ContainsKey(jobBiz.device.DeviceId)) return;

                var devItem = _devDictionary[jobBiz.device.DeviceId];
                // 2.1.1：设备下载操作过程中异常
                if (e.Error != null)
                {
                    ErrorInformation = e.Error.ToString();
                    devItem.ErrorInfo = e.Error.ToString();
                    devItem.DownloadState = ProcessState.Trouble;
                    devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadFaile");
                    devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                }
                else if (e.Cancelled)
                {
                    JobBizWindowDownLoad dev;
                    // A cancelled download drops its job-dictionary entry so the next confirm
                    // registers fresh parameters.
                    _service.GetJobDictionary().TryRemove(devItem, out dev);
                    devItem.DownloadState = ProcessState.Stopped;
                    devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_stoppedDownload");
                    devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                }
                else
                {
                    // An ErrorCode of -1 is a reported failure, and a set LoadFlag is success.
                    // Otherwise the failure line is added only once: if StepInfo already contains
                    // it, the item's state and text are left as they are.
                    if (((JobResult)e.Result).ErrorCode == -1)
                    {
                        ShowErrorMessage(devItem, ((JobResult)e.Result).ErrorDesc, true);
                    }
                    else if (jobBiz.LoadFlag)
                    {
                        devItem.DownloadState = ProcessState.Completed;
                        devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downSucceed");
                        devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                    }
                    else
                    {
                        var downfailedStep = _messageManager.GetMessage("maintenance_logDown_downfailed");
                        if (!devItem.StepInfo.Contains(downfailedStep))
                        {
                            devItem.DownloadState = ProcessState.Trouble;
                            devItem.DownLoadInfo = downfailedStep;
                            devItem.StepInfo += (devItem.DownLoadInfo + "\n");
                           
                        }
                    }
                }
                _resService.DeleteRes(sendBw);
                jobItem.JobState = JobItem.JobStateEnum.Completed;
            }
        }
        
        /// <summary>
        /// 调用公共方法关闭pop窗体
        /// </summary>
        /// <param name="win"></param>
        private void ClosePopWindow(Window win)
        {
            // Dispatcher.Invoke runs the close on the UI thread, so it works when called off that
            // thread. Clearing IsSelected deselects the row in the list.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //关闭pop窗口
                if (win != null)
                {
                    win.DialogResult = true;
                    _devDownload.IsSelected = false;
                }
            }));
        }
        /// <summary>
        /// 窗口回收
        /// </summary>
        public override void Cleanup()
        {
            // Removing the Activated subscription means the window no longer refers back to this
            // view model through that handler.
            base.Cleanup();

            if (Win != null)
            {
                Win.Activated -= WindowOnActivated;
            }
        }
    }
}
