/*
 * Drives a dialog that prepares and then runs configuration restores for a batch of devices.
 * BackupDeviceInitCfg resets state and calls InitParam, which filters out busy, proxy-enabled and
 * serial devices and hooks the window's Activated event. The first activation creates one
 * initialization job per remaining device and registers it with JobCenter. Each job logs in,
 * gathers slots, device type, current configuration, chosen file and upload directories, and
 * reports progress at fixed steps; the progress handler copies the values into DevicesToUpload
 * rows, and the job then waits until the handler marks it finished. Completion handlers count
 * successes against useCount, and ConfirmCommand checks that count, free space and row
 * completeness before starting the restore jobs, whose handlers update the shared
 * _backingupDevices rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Util;
using Evlelia.PilotDeployment.View;
using log4net;
using Application = System.Windows.Application;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// Holds the state of one dialog session. Several fields are static, so _backingupDevices, the
    /// services and the counters are shared by every instance. Whichever instance last ran its
    /// constructor or BackupDeviceInitCfg replaces them for all the others.
    /// </summary>
    public class UploadConfigViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(UploadConfigViewModel));

        /// <summary>
        /// Assigned in every constructor call; because it is static, a second view model replaces
        /// the service that the handlers of the first one use.
        /// </summary>
        private static IPilotDeploymentBusinessService _businessService;
        /// <summary>
        /// InitParam sets this to false when it subscribes to Activated, and the first activation
        /// sets it to true. Activated fires every time the window regains focus, so this flag makes
        /// job start-up in WindowOnActivated run only once per InitParam call.
        /// </summary>
        private bool _isFristActivated;
        /// <summary>
        /// Counts the devices whose initialization job finished with ErrorCode 0. When it equals
        /// useCount, the gathered data is treated as complete.
        /// </summary>
        private static int _showAllInfoCount = 0;
        /// <summary>
        /// JobBizCfgRecoveryInitComplete sets this to true when the success count reaches useCount.
        /// Until then CfgRecoveryInitComplete does nothing and ConfirmCommand refuses to run.
        /// </summary>
        private bool _isShowAllInfo;

        /// <summary>
        /// Incremented once for each cancelled initialization job in JobBizCfgRecoveryInitComplete,
        /// and reset to zero in WindowOnActivated.
        /// </summary>
        private static int _stopDeviceCount = 0;
        private static int _deviceInitCount = 0;
        /// <summary>
        /// Set in the progress handler once a job's 100% step has been applied to DevicesToUpload;
        /// it is one of the three conditions ConfirmCommand checks.
        /// </summary>
        private bool _isHasInit;
        private static int cut = 0;
        /// <summary>
        /// Collects "name Ip地址:address," for each device whose initialization ended with a nonzero
        /// ErrorCode. When it is not empty, CfgRecoveryInitComplete reports partial or total
        /// failure instead of success.
        /// </summary>
        private string deviceTipStr = "";
        /// <summary>
        /// Number of devices still expected to finish initialization. It starts at the selected
        /// count and drops by one for each device skipped in InitParam, refused a resource in
        /// WindowOnActivated, or failing in DoWork_CfgRecoveryInit. Example: 4 selected, 1 serial
        /// and 1 failing later gives 2, so two successes complete the set.
        /// </summary>
        private int useCount;
        /// <summary>
        /// Becomes true when any initialization job returns ErrorCode 0. While it is false,
        /// ConfirmCommand stops, and CfgRecoveryInitComplete reports that fetching every device
        /// failed.
        /// </summary>
        private bool isAnyUploadConfigSuccessful;

        /// <summary>
        /// Maps DeviceId to the grid row that the jobs update. BackupDeviceInitCfg replaces it with
        /// the caller's dictionary, so the rows the caller shows and the rows the workers change
        /// are the same objects. Handlers index it directly, which throws KeyNotFoundException for
        /// an id that was never added.
        /// </summary>
        private static Dictionary<long, DataGridItemDeviceBackupUpload> _backingupDevices =
            new Dictionary<long, DataGridItemDeviceBackupUpload>();

        /// <summary>
        /// Job descriptors created in the current activation round. The Close and Control commands
        /// search it by device name and address to find the job to stop.
        /// </summary>
        private List<JobBizCfgRecoveryInit> jobBizCfgRecoveryInitList = new List<JobBizCfgRecoveryInit>();

        public string UpdateFilePath
        {
            get { return _updateFilePath; }
            set { Set("UpdateFilePath", ref _updateFilePath, value); }
        }

        private string _updateFilePath = string.Empty;
        /// <summary>
        /// The caller's device list as passed to BackupDeviceInitCfg. It keeps every selected
        /// device, skipped ones included, and is what the stop commands, the file lookup and the
        /// error path of the completion handler search.
        /// </summary>
        private List<DataGridItemDeviceBackupUpload> deviceList = new List<DataGridItemDeviceBackupUpload>();

        /// <summary>
        /// Copy of deviceList without the devices excluded by InitParam or by a failed job. It
        /// drives job creation in WindowOnActivated and the checks in ConfirmCommand.
        /// </summary>
        private List<DataGridItemDeviceBackupUpload> deviceAllList = new List<DataGridItemDeviceBackupUpload>();
        private static INotifyService _notifyService;
        private static IResService _resService;
        /// <summary>
        /// These three options are bound through their properties and passed unchanged to
        /// DoWork_RecoveryDeviceCfg; BackupDeviceInitCfg resets all three to false at the start of
        /// each session.
        /// </summary>
        private bool _isDeleteCurrentConfig;
        private bool _isReboot;
        private bool _isBackupStartConfig;
        private RelayCommand _minimizeCommand;
        private RelayCommand _closeCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _controlCommand;
        private string _title = string.Empty;
        private RelayCommand<DeviceConfigUploadItem> _cfgFileChoseCommand;

        /// <summary>
        /// Holds one row per slot key of each device, filled in stages by the initialization
        /// progress handler. Rows belonging to the same device are found again by their
        /// TargetDevice address, and by name as well in most places.
        /// </summary>
        private ObservableCollection<DeviceConfigUploadItem> _devicesToUpload =
            new ObservableCollection<DeviceConfigUploadItem>();

        /// <summary>
        /// Defaults to true, and BackupDeviceInitCfg resets it to true. When it is false,
        /// ConfirmCommand asks for confirmation first and a successful restore shows a different
        /// success message.
        /// </summary>
        private bool _isStartCfg = true;
        private string _errorInfo = string.Empty;

        /// <summary>
        /// Stores the services in static fields, so the instance constructed last decides which
        /// services every instance uses.
        /// </summary>
        public UploadConfigViewModel(IPilotDeploymentBusinessService busService, INotifyService notifyService,
            IResService resService)
        {
            _businessService = busService;
            _notifyService = notifyService;
            _resService = resService;
        }

        /// <summary>
        /// Entry point for one dialog session. It resets the option flags and counters, adopts the
        /// caller's window, title, device list and row dictionary, empties DevicesToUpload, and
        /// then returns the result of InitParam. Win is assigned before InitParam runs, so
        /// InitParam's unsubscribe step targets this same window.
        /// </summary>
        public bool BackupDeviceInitCfg(Window window, List<DataGridItemDeviceBackupUpload> deviceItems,
            Dictionary<long, DataGridItemDeviceBackupUpload> backingupDevices, string title = "")
        {
            try
            {
                IsReboot = false;
                IsBackupStartConfig = false;
                IsDeleteCurrentConfig = false;
                _showAllInfoCount = 0;
                _isHasInit = false;
                IsStartCfg = true;
                Win = window;
                Title = title;
                deviceList = deviceItems;
                _backingupDevices = backingupDevices;
                // Empties DevicesToUpload so rows from an earlier session do not mix with the new
                // ones; this has to happen before any job starts adding rows.
                ClearParam();
                ErrorInfo = string.Empty;
                bool result = InitParam(window, deviceItems, title);

                return result;
            }
            catch (EvleliaException ex)
            {
                // A custom exception is logged and replaced by one raised through the throw helper
                // with a fixed code. Any other exception is rethrown as a new Exception that
                // carries the full text of the original.
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(220010003);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                throw new Exception(ex.ToString());
            }

            // Reached only when a catch block completes without throwing.
            return false;
        }

        /// <summary>
        /// Decides which selected devices can be initialized and arms the window's Activated
        /// handler, which starts the jobs. It returns true only when every device was skipped and
        /// useCount has dropped to zero; in that case no handler is attached and nothing runs.
        /// Otherwise it subscribes and returns false.
        /// </summary>
        public bool InitParam(Window window, List<DataGridItemDeviceBackupUpload> deviceItems, string title = "")
        {
            deviceTipStr = "";
            isAnyUploadConfigSuccessful = false;
            _isShowAllInfo = false;
            bool result = false;
            string str = "";
            // Starts from the full selection and loses one for each device skipped below. Example:
            // three devices, one InitRunning and one serial, leave useCount at 1.
            useCount = deviceItems.Count();
            try
            {
                // Built as a separate list, so the loop below can enumerate deviceList while
                // removing from deviceAllList without invalidating the enumerator.
                deviceAllList = new List<DataGridItemDeviceBackupUpload>();
                foreach (var item in deviceList)
                {
                    deviceAllList.Add(item);
                }

                foreach (var item in deviceList)
                {
                    // Devices that are already backing up, initializing or stopping keep their
                    // state and only add a line to the combined error text. The checks run in
                    // order, so a device in one of these states is never tested for a proxy or
                    // serial connection.
                    if (item.RunningState == DeviceBackupState.Running || item.RunningState == DeviceBackupState.Starting)
                    {
                        str = str + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                              item.TargetDevice.DeviceName +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuping") + "\r";
                        useCount--;
                        deviceAllList.Remove(item);
                    }
                    else if (item.RunningState == DeviceBackupState.InitStarting ||
                             item.RunningState == DeviceBackupState.InitRunning)
                    {
                        str = str + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                              item.TargetDevice.DeviceName +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing") + "\r";
                        useCount--;
                        deviceAllList.Remove(item);
                    }
                    else if (item.RunningState == DeviceBackupState.InitStopping)
                    {
                        str = str + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                              item.TargetDevice.DeviceName +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping") + "\r";
                        useCount--;
                        deviceAllList.Remove(item);
                    } //代理功能和Serial暂时不可用
                    else if (item.TargetDevice.IsProxyEnable)
                    {
                        // Substring(IndexOf(",") + 1) keeps the text after the first comma.
                        // Without a comma IndexOf returns -1 and the whole message is kept.
                        // Example: "abc,def" gives "def".
                        string errorMsg = LocalMessageManager.Instance.GetMessage(220000033);
                        str = str + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                              item.TargetDevice.DeviceName +
                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                              errorMsg.Substring(errorMsg.IndexOf(",") + 1);

                        useCount--;
                        this.deviceAllList.Remove(item);

                        // Unlike the busy states above, proxy-enabled and serial devices are also
                        // set to Error on their own row, with the message text as StepInfo and a
                        // generic error as ErrorInfo.
                        item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                        item.TargetDevice.DeviceName +
                                        errorMsg.Substring(errorMsg.IndexOf(",") + 1) + "\r";

                        string busyStatus = LocalMessageManager.Instance.GetMessage(220010003);
                        item.ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                        item.RunningState = DeviceBackupState.Error;
                    }
                    else if (item.TargetDevice.ConnectionType == ConnectionType.Serial)
                    {
                        string errorMsg = LocalMessageManager.Instance.GetMessage(220000034);
                        str +=
                            LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                            item.TargetDevice.DeviceName +
                            LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                            errorMsg.Substring(errorMsg.IndexOf(",") + 1);

                        useCount--;
                        this.deviceAllList.Remove(item);

                        item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                        item.TargetDevice.DeviceName +
                                        errorMsg.Substring(errorMsg.IndexOf(",") + 1) + "\r";

                        string busyStatus = LocalMessageManager.Instance.GetMessage(220010003);
                        item.ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                        item.RunningState = DeviceBackupState.Error;
                    }
                }

                // All skipped devices are reported together in one error dialog before the
                // remaining devices start.
                if (str != "")
                {
                    _notifyService.ShowError(str, "错误");
                }

                // With nothing left to initialize, the method returns before the Activated handler
                // is attached, so no job is started.
                if (useCount == 0)
                {
                    result = true;
                    return result;
                }

                // Detaching first stops the handler from being attached twice when the same window
                // goes through InitParam again; removing a handler that is not attached has no
                // effect.
                if (Win != null)
                    window.Activated -= WindowOnActivated;
                Win = window;

                if (Win != null)
                {
                    // Cleared so the next Activated event runs the job start-up.
                    _isFristActivated = false;
                    Win.Activated += WindowOnActivated;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(220010003);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                throw new Exception(ex.ToString());
            }

            // Still false at this point, because only the early return above sets result to true.
            return result;
        }


        /// <summary>
        /// 窗口被激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void WindowOnActivated(object sender, EventArgs eventArgs)
        {
            // Later activations return here at once. The first one resets the counters, releases
            // resources held by workers from an earlier run, and creates one BackgroundWorker job
            // for each device in deviceAllList.
            if (_isFristActivated)
                return;
            {
                // Clearing the job list and counters here means the stop commands and the
                // completion counting only see jobs created in this round.
                jobBizCfgRecoveryInitList.Clear();
                _isFristActivated = true;
                _stopDeviceCount = 0;
                _deviceInitCount = 0;
                _showAllInfoCount = 0;
                cut = 0;

                //没有选中准备初始化的设备，提示用户选中设备
                if (deviceList.Count == 0)
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_lastchooseonedevice"),
                        "通知");
                    return;
                }

                // Taking lock (this) serializes job creation with the completion handlers, which
                // take the same lock. A job that finishes quickly therefore cannot update the
                // counters while this loop is still creating the others.
                lock (this)
                {
                    try
                    {
                        // Each entry's Value is passed to DeleteRes before the collection is
                        // cleared, releasing resources still registered for workers of an earlier
                        // run.
                        foreach (var item in _businessService.GetBackgroundWorker())
                        {
                            _resService.DeleteRes(item.Value);
                        }

                        _businessService.GetBackgroundWorker().Clear();
                        // Shown while the jobs run; later replaced by resource errors below or by
                        // completion messages.
                        ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing");
                        foreach (var item in deviceAllList)
                        {
                            // Each worker supports cancellation so the stop commands can end it,
                            // and its three handlers are the initialization stages of this class.
                            // The worker is not started here; it is handed to JobCenter through
                            // the JobItem created below.
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.WorkerSupportsCancellation = true;

                            bw.DoWork += JobBizCfgRecoveryInitStart;
                            bw.ProgressChanged += JobBizCfgRecoveryInitProgress;
                            bw.RunWorkerCompleted += JobBizCfgRecoveryInitComplete;
                            // The ResDevice claims the device for this worker. TryAddRes returns
                            // false, with a message, when the claim is refused, and that message
                            // text is what the operator sees.
                            var res = new ResDevice(item.TargetDevice, bw, ResUsageType.BizCfgBackup,
                                string.Format("相同IP地址或相同COM口连接的设备{0}正在配置恢复初始化中", item.ItemName));

                            string strErrMsg = string.Empty;
                            // A refused device is counted out of useCount but stays in
                            // deviceAllList. Its row is switched to Error only when it is idle,
                            // finished, stopped or already in error; rows still doing something
                            // else keep their state.
                            if (_resService.TryAddRes(res, ref strErrMsg) == false)
                            {
                                // ErrorInfo shows the refusal only in a single-device run; with
                                // several devices the refusal is only logged and written to the
                                // row.
                                if (deviceAllList.Count == 1)
                                {
                                    ErrorInfo = strErrMsg.Substring(strErrMsg.IndexOf(',') + 1);
                                }

                                Lgr.Info(strErrMsg);
                                if (item.RunningState == DeviceBackupState.Finished ||
                                    item.RunningState == DeviceBackupState.InitFinished ||
                                    item.RunningState == DeviceBackupState.InitStopped ||
                                    item.RunningState == DeviceBackupState.NotExecute ||
                                    item.RunningState == DeviceBackupState.Reboot ||
                                    item.RunningState == DeviceBackupState.Error)
                                {
                                    item.RunningState = DeviceBackupState.Error;
                                    string busyStatus = LocalMessageManager.Instance.GetMessage(220010003);
                                    item.ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);

                                    item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                    item.TargetDevice.DeviceName +
                                                    LocalMessageManager.Instance.GetMessage(
                                                        "pilotdeploy_common_recoverinitfailresaion") +
                                                    strErrMsg.Substring(strErrMsg.IndexOf(',') + 1);
                                }

                                useCount--;
                            }
                            else
                            {
                                // InitStarting marks the row as in progress, and it is one of the
                                // two states the stop commands look for.
                                item.RunningState = DeviceBackupState.InitStarting;

                                // The descriptor carries everything the worker gathers. The
                                // progress and completion handlers reach it through
                                // JobItem.JobBizInfo.
                                JobBizCfgRecoveryInit jobBizCfgRecoveryInit = new JobBizCfgRecoveryInit();
                                jobBizCfgRecoveryInit.device = item.TargetDevice;
                                jobBizCfgRecoveryInitList.Add(jobBizCfgRecoveryInit);

                                // Added only when missing, so a row already registered for this
                                // DeviceId by the caller or an earlier run stays the one that gets
                                // updated.
                                if (!_backingupDevices.ContainsKey(jobBizCfgRecoveryInit.device.DeviceId))
                                {
                                    _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId] = item;
                                }

                                // The job is registered with JobCenter in Exec state together with
                                // its worker. The progress and completion handlers find this
                                // JobItem again with JobCenter.Instance.GetJob(bw).
                                JobItem jobItem = new JobItem();
                                jobItem.JobState = JobItem.JobStateEnum.Exec;
                                jobItem.JobBizInfo = jobBizCfgRecoveryInit;
                                jobItem.JobBw = bw;
                                JobCenter.Instance.AddJob(jobItem);

                                //获取线程并存储起来
                                var curItemInfo = new Service.CurInitDeviceInfo();
                                // Records the worker and job in the business service's init list
                                // with IsControl set to true. The catch blocks of the progress
                                // handler and of CfgRecoveryInit clear that list when its first
                                // record has IsControl set.
                                curItemInfo.BackgroundWorker = bw;
                                curItemInfo.JobItem = jobItem;
                                curItemInfo.IsControl = true;
                                _businessService.GetInitBackgroundWorker().Add(curItemInfo);
                            }
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        // A failure while creating jobs ends the loop, so devices after the
                        // failing one get no job.
                        ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220010003));
                        ErrorInfo = LocalMessageManager.Instance.GetMessage(220010003);
                    }
                }
            }
        }

        /// <summary>
        /// 配置恢复初始化启动方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobBizCfgRecoveryInitStart(object sender, DoWorkEventArgs e)
        {
            // DoWork handler of an initialization job. The cast of e.Argument requires the worker
            // to be started with the JobBizCfgRecoveryInit of its job.
            BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
            JobBizCfgRecoveryInit jobBizCfgRecoveryInit = (JobBizCfgRecoveryInit)e.Argument;

            try
            {
                // Marks the shared row InitRunning before the work starts. WindowOnActivated has
                // already added this DeviceId, so the lookup finds the row for jobs it created.
                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].RunningState = DeviceBackupState.InitRunning;
                // The JobResult becomes e.Result, and the completion handler reads its ErrorCode.
                // Exceptions reaching this method are caught below, set ErrorInfo, write the log
                // and are rethrown, so the completion handler sees them through e.Error.
                e.Result = DoWork_CfgRecoveryInit(jobBizCfgRecoveryInit, backgroundWorker, e);
            }
            catch (EvleliaException ex)
            {
                ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw;
            }
            catch (Exception ex)
            {
                ErrorInfo = LocalMessageManager.Instance.GetMessage(220010003);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010003));
                throw;
            }
        }

        /// <summary>
        /// 配置恢复初始化进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobBizCfgRecoveryInitProgress(object sender, ProgressChangedEventArgs e)
        {
            // Applies each reported step to DevicesToUpload, choosing the step by percentage band.
            // CfgRecoveryInit reports 15 and 20 (band 10-20, device type), 50 (band 20-50, current
            // configuration), 70 (band 50-70, file to upload) and 100 (band 70-100, upload
            // directories and finish).
            BackgroundWorker bw = (BackgroundWorker)sender;
            // The job is looked up by its worker to reach the descriptor the worker has filled.
            // The descriptor holds the values; the progress call only signals which stage is
            // ready.
            JobItem jobItem = JobCenter.Instance.GetJob(bw);
            JobBizCfgRecoveryInit jobBizCfgRecoveryInit = new JobBizCfgRecoveryInit();
            jobBizCfgRecoveryInit = (JobBizCfgRecoveryInit)jobItem.JobBizInfo;

            ObservableCollection<string> list = new ObservableCollection<string>();
            CfgFile cf = new CfgFile("");
            // dg and configItem are new objects built from the device for the checks and the row
            // in this handler; they are not the rows that DevicesToUpload already holds.
            DataGridItemDeviceBackupUpload dg = new DataGridItemDeviceBackupUpload(jobBizCfgRecoveryInit.device);

            try
            {
                DeviceConfigUploadItem configItem = new DeviceConfigUploadItem("", "", "", list, dg,
                    jobBizCfgRecoveryInit.device, cf);
                // Updates stop being applied once cancellation has been requested for the worker.
                if (bw.CancellationPending || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    return;
                }

                configItem.GatherInfoProgress = e.ProgressPercentage.ToString();

                if (e.ProgressPercentage <= 10)
                {
                    if (bw.CancellationPending)
                    {
                        return;
                    }

                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        for (int i = 0; i < jobBizCfgRecoveryInit.size; i++)
                        {
                            DevicesToUpload.Add(configItem);
                        }
                    }));
                    return;
                }

                // Example: ReportProgress(15) and ReportProgress(20) both land here. Rows whose
                // device address matches get ItemSerial from deviceType, and each call copies
                // whatever deviceType holds at that moment.
                if (e.ProgressPercentage > 10 && e.ProgressPercentage <= 20)
                {
                    if (bw.CancellationPending
                        || dg.RunningState == DeviceBackupState.InitStopped)
                    {
                        return;
                    }

                    // Dispatcher.Invoke runs the block synchronously on the application's
                    // dispatcher thread. DevicesToUpload and its rows are changed there, and the
                    // handler continues only after the changes are made.
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        foreach (var item in DevicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress ==
                                jobBizCfgRecoveryInit.device.DeviceAddress)
                            {
                                item.ItemSerial = jobBizCfgRecoveryInit.deviceType;
                                item.GatherInfoProgress = e.ProgressPercentage.ToString();
                            }
                        }

                        // StepInfo is assigned here and appended to with a newline in the later
                        // bands, so the row ends up with one line per completed stage.
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo =
                            LocalMessageManager.Instance.GetMessage(
                                "pilotdeploy_recoverycfg_gettypesuccess");
                    }));
                }
                else if (20 < e.ProgressPercentage && e.ProgressPercentage <= 50)
                {
                    if (bw.CancellationPending
                        || dg.RunningState == DeviceBackupState.InitStopped)
                    {
                        return;
                    }

                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        foreach (var item in DevicesToUpload)
                        {
                            if (item.TargetDevice
                                    .DeviceAddress ==
                                jobBizCfgRecoveryInit.device.DeviceAddress)
                            {
                                // The current configuration file name, which CfgRecoveryInit took
                                // from the cached device details or read from the device.
                                item.CurCfgFileName =
                                    jobBizCfgRecoveryInit.deviceCurConfigFile;
                                item.GatherInfoProgress = e.ProgressPercentage.ToString();
                            }
                        }

                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo +=
                            "\n" + LocalMessageManager.Instance.GetMessage(
                                "pilotdeploy_recoverycfg_getcurcfgsuccess");
                    }));
                }
                else if (50 < e.ProgressPercentage && e.ProgressPercentage <= 70)
                {
                    if (bw.CancellationPending
                        || dg.RunningState == DeviceBackupState.InitStopped)
                    {
                        return;
                    }

                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        foreach (var item in DevicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress ==
                                jobBizCfgRecoveryInit.device.DeviceAddress)
                            {
                                // Copies the file name and full path, both empty when no usable
                                // file was found. CfgRecoveryInit has already emptied updateFile
                                // when the file was missing on disk.
                                item.CfgFileToUpload =
                                    jobBizCfgRecoveryInit.updateFile;
                                item.CfgFilePath = jobBizCfgRecoveryInit.updateFilePath;
                                item.GatherInfoProgress = e.ProgressPercentage.ToString();
                            }
                        }

                        // Whether updateFile is empty decides between a success line and a prompt
                        // asking the operator to pick a file.
                        if (jobBizCfgRecoveryInit.updateFile != string.Empty)
                        {
                            _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo +=
                                "\n" + LocalMessageManager.Instance.GetMessage(
                                    "pilotdeploy_recoverycfg_getuploadcfgsuccess");
                        }

                        if (jobBizCfgRecoveryInit.updateFile == string.Empty)
                        {
                            _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo +=
                                "\n" + LocalMessageManager.Instance.GetMessage(
                                    "pilotdeploy_recoverycfg_promptmsg");
                        }
                    }));
                }
                else if (70 < e.ProgressPercentage && e.ProgressPercentage <= 100)
                {
                    if (bw.CancellationPending
                        || dg.RunningState == DeviceBackupState.InitStopped)
                    {
                        return;
                    }

                    // Reached by the 100 report, the last step of a job.
                    Lgr.Info("开始 进度 100%");

                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        // Rows get directories by containment: a row receives a key's directories
                        // when its DeviceName contains the key, ignoring case. Example: key
                        // "slot1" matches a row named "dev-SLOT1". A row whose name contains
                        // several keys keeps the directories of the last key enumerated.
                        // SelectedFileUploadDir starts at the first directory, or null when the
                        // collection is empty.
                        for (var i = 0; i < DevicesToUpload.Count; i++)
                        {
                            if (DevicesToUpload[i].TargetDevice.DeviceAddress ==
                                jobBizCfgRecoveryInit.device.DeviceAddress)
                            {
                                foreach (var item in jobBizCfgRecoveryInit.deviceSpaceList)
                                {
                                    if (DevicesToUpload[i].DeviceName.ToLower()
                                        .Contains(item.Key.ToLower()))
                                    {
                                        DevicesToUpload[i].FileUploadDirs = item.Value;
                                        DevicesToUpload[i].SelectedFileUploadDir =
                                            item.Value.FirstOrDefault();
                                        DevicesToUpload[i].GatherInfoProgress =
                                            e.ProgressPercentage.ToString();
                                    }
                                }
                            }
                        }
                    }));

                    // This line and the ones after it run outside Dispatcher.Invoke, on the thread
                    // that raised ProgressChanged.
                    _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo +=
                        "\n" + LocalMessageManager.Instance.GetMessage(
                            "pilotdeploy_recoverycfg_getuploadpathsuccess");
                    // isFinish is the handshake with the worker. After reporting 100,
                    // CfgRecoveryInit polls this flag and returns only after this line has run.
                    // The rows are therefore fully filled before the completion handler counts the
                    // device.
                    jobBizCfgRecoveryInit.isFinish = true;
                    // Becomes true after the first device reaches this point, not after all of
                    // them, which is why ConfirmCommand also compares the counts.
                    _isHasInit = true;
                    Lgr.Info("完成 进度 100%");
                }
            }
            catch (EvleliaException ex)
            {
                // The row gets the generic error message as ErrorInfo and the text after the first
                // comma of the code's message as StepInfo.
                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                    LocalMessageManager.Instance.GetMessage(220010003);
                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo = LocalMessageManager.Instance
                    .GetMessage(ex.ErrorCode)
                    .Substring(
                        LocalMessageManager.Instance.GetMessage(ex.ErrorCode).IndexOf(",") + 1);
                ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                // For other exceptions, the handler clears the list and stops without reporting
                // when the first init record has IsControl set, as every record added in
                // WindowOnActivated does. An empty list also ends the handler silently.
                var curDeviceInfo = _businessService.GetInitBackgroundWorker();
                if (curDeviceInfo.Count == 0)
                {
                    return;
                }

                if (curDeviceInfo.First().IsControl)
                {
                    _businessService.GetInitBackgroundWorker().Clear();
                    return;
                }

                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                    LocalMessageManager.Instance.GetMessage(220010003);
                ErrorInfo = LocalMessageManager.Instance.GetMessage(220010003);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010003));
            }
        }

        /// <summary>
        /// Runs once per initialization job after DoWork returns, under the same lock as job
        /// creation. e.Error marks the matching deviceList rows Error, and cancellation marks the
        /// matching ControlDeviceList rows InitStopped and returns early. ErrorCode 0 marks success
        /// and counts it; any other code marks failure and adds the device to deviceTipStr. When
        /// the success count reaches useCount, the round is completed.
        /// </summary>
        private void JobBizCfgRecoveryInitComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                _businessService.GetInitBackgroundWorker();
                BackgroundWorker bw = (BackgroundWorker)sender;
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizCfgRecoveryInit jobBizCfgRecoveryInit = (JobBizCfgRecoveryInit)jobItem.JobBizInfo;

                //提示是否获取相应信息成功
                if (e.Error != null)
                {
                    // Rows are matched by both address and name, so every row of that device gets
                    // the error, with the full exception text in ErrorInfo.
                    foreach (var item in deviceList)
                    {
                        if (item.TargetDevice.DeviceAddress == jobBizCfgRecoveryInit.device.DeviceAddress
                            && item.TargetDevice.DeviceName == jobBizCfgRecoveryInit.device.DeviceName)
                        {
                            ErrorInfo = e.Error.ToString();
                            item.ErrorInfo = e.Error.ToString();
                            item.RunningState = DeviceBackupState.Error;
                        }
                    }
                }
                else
                {
                    // Cancelled is tested before Result because RunWorkerCompletedEventArgs.Result
                    // throws InvalidOperationException for a cancelled run; the same holds for a
                    // run with Error, which is handled above.
                    if (e.Cancelled)
                    {
                        // Cancelled rows come from the business service's ControlDeviceList rather
                        // than deviceList. They become InitStopped, get a stop line in StepInfo
                        // and are deselected.
                        foreach (var item in _businessService.ControlDeviceList())
                        {
                            if (item.TargetDevice.DeviceAddress == jobBizCfgRecoveryInit.device.DeviceAddress
                                && item.TargetDevice.DeviceName == jobBizCfgRecoveryInit.device.DeviceName)
                            {
                                item.RunningState = DeviceBackupState.InitStopped;
                                item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopped");
                                item.StepInfo +=
                                    "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_initstop");
                                item.IsSelected = false;
                            }
                        }

                        _stopDeviceCount++;
                        // The early return skips the shared release at the end of the method, so
                        // the resource claim and the job state are released here.
                        _resService.DeleteRes(bw);
                        jobItem.JobState = JobItem.JobStateEnum.Cancel;
                        return;
                    }

                    // ErrorCode 0 means success. DoWork_CfgRecoveryInit uses -1 for ordinary
                    // exceptions and the exception's own code for custom ones.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        // Every slot row of the device shows 100 and gets its file-choose button
                        // enabled; CfgRecoveryInit disabled that button when it created the rows.
                        foreach (var item in DevicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress == jobBizCfgRecoveryInit.device.DeviceAddress
                                && item.TargetDevice.DeviceName == jobBizCfgRecoveryInit.device.DeviceName)
                            {
                                item.GatherInfoProgress = "100";
                                item.IsCfgFileChoseBtnEnable = true;
                            }
                        }

                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].RunningState =
                            DeviceBackupState.InitFinished;
                        isAnyUploadConfigSuccessful = true;
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                            LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitsuccess");
                        Lgr.Debug(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitsuccess"));
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].IsSelected = false;
                        // Counted as a success toward useCount. Failures are not counted here
                        // because DoWork_CfgRecoveryInit has already lowered useCount for them.
                        _showAllInfoCount++;
                    }
                    else if (((JobResult)e.Result).ErrorCode == -1)
                    {
                        // For -1, ErrorDesc holds the full exception text. Only the part after its
                        // first comma is appended to ErrorInfo, which builds up one entry per
                        // failed device.
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220010003) + ((JobResult)e.Result).ErrorDesc);
                        ErrorInfo = ErrorInfo + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                    jobBizCfgRecoveryInit.device.DeviceName + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].RunningState = DeviceBackupState.Error;
                        string busyStatus = LocalMessageManager.Instance.GetMessage(220010003);
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                            busyStatus.Substring(busyStatus.IndexOf(",") + 1);

                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                                                            _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].TargetDevice.DeviceName +
                                                                                            LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                                                                                            ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                        foreach (var item in _devicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress == jobBizCfgRecoveryInit.device.DeviceAddress
                                && item.TargetDevice.DeviceName == jobBizCfgRecoveryInit.device.DeviceName)
                            {
                                // Failed devices also get the choose button enabled, with their
                                // progress reset to "0".
                                item.GatherInfoProgress = "0";
                                item.IsCfgFileChoseBtnEnable = true;
                            }
                        }

                        // Builds the failed-device list for CfgRecoveryInitComplete. Each entry
                        // ends with a comma, and the final one is trimmed there.
                        deviceTipStr += jobBizCfgRecoveryInit.device.DeviceName + " Ip地址:" +
                                        jobBizCfgRecoveryInit.device.DeviceAddress +
                                        ",";
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].IsSelected = false;
                    }
                    else
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode) +
                                  ((JobResult)e.Result).ErrorCode);
                        ErrorInfo = ErrorInfo + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                    jobBizCfgRecoveryInit.device.DeviceName + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                        string message = LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode);

                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].RunningState = DeviceBackupState.Error;

                        string busyStatus = LocalMessageManager.Instance.GetMessage(220010003);
                        // In this branch the generic text is appended to the row's existing
                        // ErrorInfo rather than replacing it.
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo +=
                            busyStatus.Substring(busyStatus.IndexOf(",") + 1);

                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                                                            _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].TargetDevice.DeviceName +
                                                                                            LocalMessageManager.Instance.GetMessage("pilotdeploy_common_recoverinitfailresaion") +
                                                                                            ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                        foreach (var item in _devicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress == jobBizCfgRecoveryInit.device.DeviceAddress
                                && item.TargetDevice.DeviceName == jobBizCfgRecoveryInit.device.DeviceName)
                            {
                                item.GatherInfoProgress = "0";
                                item.IsCfgFileChoseBtnEnable = true;
                            }
                        }

                        deviceTipStr += jobBizCfgRecoveryInit.device.DeviceName + " Ip地址:" +
                                        jobBizCfgRecoveryInit.device.DeviceAddress +
                                        ",";
                        _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].IsSelected = false;
                    }
                }

                // The error, success and failure paths all reach this point, where the device's
                // resource claim is released and the job is set to the Cancel state.
                _resService.DeleteRes(bw);
                jobItem.JobState = JobItem.JobStateEnum.Cancel;

                Lgr.Info("初始化结束" + _showAllInfoCount + "个，设备个数" + useCount + "个");
                //加载完成后检查数据
                if (_showAllInfoCount == useCount)
                {
                    // Example: with three devices and one failure, the failing worker lowers
                    // useCount to 2, and the second success brings _showAllInfoCount to 2, so the
                    // summary is built. The counts can also become equal right after a failed job,
                    // because its decrement happened before this handler runs.
                    _isShowAllInfo = true;
                    CfgRecoveryInitComplete();
                }
            }
        }

        /// <summary>
        /// 实际执行批量恢复动作
        /// </summary>
        /// <param name="jobBizCfgRecoveryInit"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        public JobResult DoWork_CfgRecoveryInit(JobBizCfgRecoveryInit jobBizCfgRecoveryInit, BackgroundWorker bw,
            DoWorkEventArgs e)
        {
            // Wraps CfgRecoveryInit and turns its outcome into a JobResult. A normal return or a
            // stop gives ErrorCode 0. A custom exception gives the exception's code and message,
            // and any other exception gives -1 with the full text. A stop is signalled by setting
            // e.Cancel, so the completion handler sees Cancelled.
            JobResult jobResult = new JobResult { ErrorCode = 0 };

            //停止时传入的device
            DataGridItemDeviceBackupUpload dataGridItemDeviceBackupUpload =
                new DataGridItemDeviceBackupUpload(jobBizCfgRecoveryInit.device);

            // The row built above is a new object. Its RunningState is what CheckJobStoping
            // receives and what the InitStopped tests below read.
            try
            {
                CfgRecoveryInit(jobBizCfgRecoveryInit, bw, e);
                return jobResult;
            }
            catch (EvleliaException ex)
            {
                // A stop is checked before treating an exception as a failure, so an exception
                // raised while a stop was requested is reported as a cancellation, not an error.
                if (_businessService.CheckJobStoping(bw, e, dataGridItemDeviceBackupUpload))
                {
                    e.Cancel = true;
                    return jobResult;
                }

                if (dataGridItemDeviceBackupUpload.RunningState ==
                    DeviceBackupState.InitStopped)
                {
                    e.Cancel = true;
                    return jobResult;
                }

                // Only code 110010003 also marks the shared row Error and appends the message to
                // its StepInfo. Every custom failure then lowers useCount and leaves
                // deviceAllList, so the device no longer counts toward completion or confirmation.
                if (ex.ErrorCode == 110010003)
                {
                    deviceAllList.Remove(_backingupDevices[jobBizCfgRecoveryInit.device.DeviceId]);
                    _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].RunningState = DeviceBackupState.Error;
                    _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo += ex.Message;
                    _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                        LocalMessageManager.Instance.GetMessage(220010003);
                }

                // Remove returns false when the row is already gone, so the second removal for
                // code 110010003 has no effect.
                Interlocked.Decrement(ref useCount);
                this.deviceAllList.Remove(_backingupDevices[jobBizCfgRecoveryInit.device.DeviceId]);

                jobResult.ErrorCode = ex.ErrorCode;
                jobResult.ErrorDesc = ex.Message;
                return jobResult;
            }
            catch (Exception ex)
            {
                if (_businessService.CheckJobStoping(bw, e, dataGridItemDeviceBackupUpload))
                {
                    e.Cancel = true;
                    return jobResult;
                }

                if (dataGridItemDeviceBackupUpload.RunningState ==
                    DeviceBackupState.InitStopped)
                {
                    e.Cancel = true;

                    return jobResult;
                }

                // Ordinary exceptions are handled the same way: the device leaves the count and
                // deviceAllList, and -1 marks the result for the completion handler.
                Interlocked.Decrement(ref useCount);
                this.deviceAllList.Remove(_backingupDevices[jobBizCfgRecoveryInit.device.DeviceId]);

                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = ex.ToString();
                return jobResult;
            }
        }

        /// <summary>
        /// 配置恢复初始化实际执行方法
        /// </summary>
        /// <param name="jobBizCfgRecoveryInit"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private void CfgRecoveryInit(JobBizCfgRecoveryInit jobBizCfgRecoveryInit, BackgroundWorker bw, DoWorkEventArgs e)
        {
            // Worker-thread body of one initialization job. It logs in once to read the storage
            // slots and create the rows, logs out and reports 15. It then logs in again to gather
            // the device type (reports 20), the current configuration (50), the file to upload
            // (70) and the upload directories (100). Finally it logs out and waits until the
            // progress handler sets isFinish. Between steps it checks for a stop request or the
            // InitStopped state and returns early.
            ObservableCollection<string> list = new ObservableCollection<string>();


            CfgFile cf = new CfgFile("");
            DataGridItemDeviceBackupUpload dg = new DataGridItemDeviceBackupUpload(jobBizCfgRecoveryInit.device);
            bool isLogin = true;
            DeviceConfigUploadItem configItem = new DeviceConfigUploadItem("", "", "", list, dg,
                jobBizCfgRecoveryInit.device, cf);
            // Whether an early return here counts as a cancellation depends on what
            // CheckJobStoping sets on e; otherwise the result stays at ErrorCode 0.
            if (_businessService.CheckJobStoping(bw, e, dg))
            {
                return;
            }

            if (dg.RunningState == DeviceBackupState.InitStopped)
            {
                return;
            }

            //登录标杆
            NewDeviceCommunication deviceCom =
                _businessService.LoginDevice(jobBizCfgRecoveryInit.device, false, false, out isLogin);

            //获取磁盘个数
            Dictionary<string, ObservableCollection<string>> _everyDeviceSpaceList =
                _businessService.GetSpaceForChassisOrSlotList(jobBizCfgRecoveryInit.device, deviceCom, isLogin);
            // The slot dictionary is stored on the descriptor because the progress handler reads
            // deviceSpaceList in the 100 band to fill each row's upload directories.
            jobBizCfgRecoveryInit.deviceSpaceList = _everyDeviceSpaceList;
            Lgr.Info("设备初始化个数：" + _everyDeviceSpaceList.Count);
            // An empty dictionary leaves no rows to build. The throw helper is called outside the
            // inner try, so whatever it raises goes to DoWork_CfgRecoveryInit's handlers and ends
            // the job as a failure.
            if (_everyDeviceSpaceList.Count == 0)
            {
                Lgr.Error("获取设备存储空间信息失败！");
                if (deviceCom != null)
                    deviceCom.Logout();
                EvleliaExceptionThrowHelper.Throw(220010010);
            }

            if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
            {
                deviceCom.Logout();
                return;
            }

            //获取准备恢复初始化设备基础信息，用于显示提示用户初始化
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                // One row is added for each slot key, with its choose button disabled until the
                // completion handler enables it. Example: two keys give this device two rows, and
                // the later stages find both by the device's address.
                int count = _everyDeviceSpaceList.Count;
                for (int i = 0; i < count; i++)
                {
                    // Keys.ToArray() is rebuilt on every pass but yields the same order each time,
                    // so index i walks through the keys in turn.
                    configItem = new DeviceConfigUploadItem("", "", _everyDeviceSpaceList.Keys.ToArray()[i],
                        list, dg, jobBizCfgRecoveryInit.device, cf);
                    configItem.IsCfgFileChoseBtnEnable = false;
                    DevicesToUpload.Add(configItem);
                }
            }));
            //退出
            deviceCom.Logout();
            deviceCom = null;

            if (_businessService.CheckJobStoping(bw, e, dg))
            {
                return;
            }

            if (dg.RunningState == DeviceBackupState.InitStopped)
            {
                return;
            }

            // WorkerReportsProgress must be true before ReportProgress, which otherwise throws
            // InvalidOperationException. It is set here because WindowOnActivated creates the
            // worker without it.
            bw.WorkerReportsProgress = true;
            // Reports 15 with the device as user state. The progress handler does not use that
            // state and reads the descriptor instead.
            bw.ReportProgress(15, jobBizCfgRecoveryInit.device);

            if (_businessService.CheckJobStoping(bw, e, dg))
            {
                return;
            }

            if (dg.RunningState == DeviceBackupState.InitStopped)
            {
                return;
            }

            //登录标杆
            try
            {
                // Cached details keyed by device name. Each value below falls back to a query over
                // the live session when the cache has no entry for the name or holds an empty
                // value.
                var everyDevices = _businessService.GetCurDeviceDetailList();

                deviceCom = _businessService.LoginDevice(jobBizCfgRecoveryInit.device, false, false, out isLogin);
                // A null session is reported with its own code through the throw helper. This
                // happens inside the inner try, so the catch blocks of this method handle it.
                if (deviceCom == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }

                var device = jobBizCfgRecoveryInit.device;

                if (_businessService.CheckJobStoping(bw, e, dg))
                {
                    deviceCom.Logout();
                    return;
                }

                if (dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                var deviceName = jobBizCfgRecoveryInit.device.DeviceName;
                jobBizCfgRecoveryInit.deviceName = deviceName;
                jobBizCfgRecoveryInit.size = _everyDeviceSpaceList.Count;

                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                jobBizCfgRecoveryInit.deviceType = "";
                // A non-empty cached DeviceType is used as is; otherwise GetDeviceVersion asks the
                // device over the open session.
                if (everyDevices.ContainsKey(device.DeviceName))
                {
                    var curdevice = everyDevices[device.DeviceName];
                    if (curdevice.DeviceType != "")
                    {
                        jobBizCfgRecoveryInit.deviceType = curdevice.DeviceType;
                    }
                    else
                    {
                        jobBizCfgRecoveryInit.deviceType =
                            _businessService.GetDeviceVersion(device, deviceCom);
                    }
                }
                else
                {
                    jobBizCfgRecoveryInit.deviceType =
                        _businessService.GetDeviceVersion(device, deviceCom);
                }


                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                // 20 falls in the same progress band as 15, so the handler copies deviceType again
                // now that it has been set.
                bw.ReportProgress(20, device);

                //获取当前配置文件
                jobBizCfgRecoveryInit.deviceCurConfigFile = "";
                if (everyDevices.ContainsKey(device.DeviceName))
                {
                    if (everyDevices[device.DeviceName].DeviceCurrentCfg != "")
                    {
                        jobBizCfgRecoveryInit.deviceCurConfigFile = everyDevices[device.DeviceName].DeviceCurrentCfg;
                    }
                    else
                    {
                        jobBizCfgRecoveryInit.deviceCurConfigFile =
                            _businessService.GetCurrentConfigFileName(device, deviceCom);
                    }
                }
                else
                {
                    jobBizCfgRecoveryInit.deviceCurConfigFile =
                        _businessService.GetCurrentConfigFileName(device, deviceCom).Trim();
                }


                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                // 50 selects the band that copies deviceCurConfigFile into CurCfgFileName.
                bw.ReportProgress(50, device);

                //获取需要上传的配置文件
                jobBizCfgRecoveryInit.updateFile = "";

                // The file comes from the matching deviceList row: the first CfgFiles entry marked
                // selected, or else the row's CfgInfo. If several rows match, the last one wins.
                foreach (var deviceRow in deviceList)
                {
                    if (deviceRow.TargetDevice.DeviceAddress == device.DeviceAddress &&
                        deviceRow.TargetDevice.DeviceName == device.DeviceName)
                    {
                        if (deviceRow.CfgFiles.FirstOrDefault(file => file.IsSelected == true) != null)
                        {
                            jobBizCfgRecoveryInit.updateFile = deviceRow.CfgFiles
                                .FirstOrDefault(file => file.IsSelected == true).FileName;
                        }
                        else
                        {
                            jobBizCfgRecoveryInit.updateFile = deviceRow.CfgInfo;
                        }
                    }
                }

                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                // Example: with DataDirectory() returning D and updateFile set to a.cfg, the path
                // becomes D\cfgSave\a.cfg; with no file the path stays empty.
                string appPath = device.DataDirectory();
                jobBizCfgRecoveryInit.updateFilePath = "";

                if (jobBizCfgRecoveryInit.updateFile == string.Empty)
                {
                    jobBizCfgRecoveryInit.updateFilePath = "";
                }
                else
                {
                    jobBizCfgRecoveryInit.updateFilePath = appPath + "\\cfgSave\\" + jobBizCfgRecoveryInit.updateFile;
                }

                //上传首先判断是否存在
                if (!File.Exists(jobBizCfgRecoveryInit.updateFilePath))
                {
                    // File.Exists also returns false for the empty path. A file that was never
                    // chosen and a file missing on disk both clear updateFile and the CfgInfo of
                    // the matching deviceList rows, and the progress handler then prompts for a
                    // file.
                    jobBizCfgRecoveryInit.updateFile = "";


                    foreach (var item in deviceList)
                    {
                        if (item.TargetDevice.DeviceAddress == device.DeviceAddress &&
                            item.TargetDevice.DeviceName == device.DeviceName)
                        {
                            item.CfgInfo = "";
                        }
                    }
                }

                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                // 70 selects the band that copies updateFile and updateFilePath into the rows.
                bw.ReportProgress(70, device);

                //获取设备磁盘存储路径(新需求，多磁盘显示)
                jobBizCfgRecoveryInit.path = new List<ObservableCollection<string>>();
                // path is taken from the cached DeviceCurrentPath when it is not null; otherwise
                // it is built from the slot dictionary's values, one collection per slot.
                if (everyDevices.ContainsKey(device.DeviceName))
                {
                    var curdevice = everyDevices[device.DeviceName];
                    if (curdevice.DeviceCurrentPath != null)
                    {
                        jobBizCfgRecoveryInit.path = curdevice.DeviceCurrentPath;
                    }
                    else
                    {
                        foreach (var item in _everyDeviceSpaceList)
                        {
                            jobBizCfgRecoveryInit.path.Add(item.Value);
                        }
                    }
                }
                else
                {
                    foreach (var item in _everyDeviceSpaceList)
                    {
                        jobBizCfgRecoveryInit.path.Add(item.Value);
                    }
                }

                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                // 100 triggers the band that fills the upload directories and sets isFinish.
                bw.ReportProgress(100, device);

                if (_businessService.CheckJobStoping(bw, e, dg) || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    deviceCom.Logout();
                    return;
                }

                //退出       
                deviceCom.Logout();

                // Polls every 500 ms until the progress handler has applied the 100 step, so the
                // job completes only after its rows are filled. A stop request or the InitStopped
                // state also ends the wait.
                while (jobBizCfgRecoveryInit.isFinish == false)
                {
                    if (_businessService.CheckJobStoping(bw, e, dg))
                    {
                        return;
                    }

                    if (dg.RunningState == DeviceBackupState.InitStopped)
                    {
                        return;
                    }


                    Thread.Sleep(500);
                    Lgr.Info("循环等待执行完成方法!");
                }
            }
            catch (NullReferenceException ex)
            {
                // A null reference during the gathering steps is logged, and when the first init
                // record has IsControl set the list is cleared; it is then passed on to
                // DoWork_CfgRecoveryInit.
                Lgr.Error(ex.ToString());
                if (deviceCom != null)
                    deviceCom.Logout();

                var curDeviceInfo = _businessService.GetInitBackgroundWorker();

                if (curDeviceInfo.First().IsControl)
                {
                    _businessService.GetInitBackgroundWorker().Clear();
                }
                throw;
            }
            catch (EvleliaException ex)
            {
                // Custom exceptions from the gathering steps are handled here and then passed on
                // to DoWork_CfgRecoveryInit. Unless the init list is empty or starts with an
                // IsControl record, the shared row gets the generic error and the code's message
                // as StepInfo.
                if (deviceCom != null)
                    deviceCom.Logout();
                var curDeviceInfo = _businessService.GetInitBackgroundWorker();

                if (curDeviceInfo.Count == 0)
                {
                    throw;
                }

                if (curDeviceInfo.First().IsControl)
                {
                    _businessService.GetInitBackgroundWorker().Clear();
                    throw;
                }

                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                    LocalMessageManager.Instance.GetMessage(220010003);
                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo =
                    LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw;
            }
            catch (Exception ex)
            {
                if (deviceCom != null)
                    deviceCom.Logout();
                var curDeviceInfo = _businessService.GetInitBackgroundWorker();

                if (curDeviceInfo.Count == 0)
                {
                    throw;
                }

                if (curDeviceInfo.First().IsControl)
                {
                    _businessService.GetInitBackgroundWorker().Clear();
                    throw;
                }

                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].ErrorInfo =
                    LocalMessageManager.Instance.GetMessage(220010003);
                _backingupDevices[jobBizCfgRecoveryInit.device.DeviceId].StepInfo =
                    LocalMessageManager.Instance.GetMessage(ex.ToString());

                Lgr.Error(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// 清理参数
        /// </summary>
        private void ClearParam()
        {
            // Clears the collection in place, so the same ObservableCollection instance stays
            // bound through DevicesToUpload.
            DevicesToUpload.Clear();
        }

        /// <summary>
        /// The window that the commands minimize or close; BackupDeviceInitCfg and InitParam set
        /// it.
        /// </summary>
        public Window Win { get; private set; }

        /// <summary>
        /// MVVM Light's Set raises PropertyChanged only when the new value differs from the stored
        /// one.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        public ObservableCollection<DeviceConfigUploadItem> DevicesToUpload
        {
            get { return _devicesToUpload; }
            set { Set("DevicesToUpload", ref _devicesToUpload, value); }
        }

        public bool IsDeleteCurrentConfig
        {
            get { return _isDeleteCurrentConfig; }
            set { Set("IsDeleteCurrentConfig", ref _isDeleteCurrentConfig, value); }
        }

        public bool IsReboot
        {
            get { return _isReboot; }
            set { Set("IsReboot", ref _isReboot, value); }
        }

        public bool IsStartCfg
        {
            get { return _isStartCfg; }
            set { Set("IsStartCfg", ref _isStartCfg, value); }
        }

        public bool IsBackupStartConfig
        {
            get { return _isBackupStartConfig; }
            set { Set("IsBackupStartConfig", ref _isBackupStartConfig, value); }
        }

        /// <summary>
        /// Written from worker threads as well as from the dispatcher thread; the internal setter
        /// keeps writers inside the assembly.
        /// </summary>
        public string ErrorInfo
        {
            get { return _errorInfo; }
            internal set { Set("ErrorInfo", ref _errorInfo, value); }
        }

        #region 命令

        //最小化
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Each command is created on first access and cached in its field, so bindings get
                // the same instance every time.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(
                           () =>
                           {
                               if (Win != null)
                                   System.Windows.SystemCommands.MinimizeWindow(Win);
                           }));
            }
        }

        //关闭
        public RelayCommand CloseCommand
        {
            get
            {
                // Requests a stop for every deviceList row still in InitStarting or InitRunning,
                // matching jobs of this round by device name and address, and then closes the
                // dialog. Matched rows move to InitStopping before StopCfgInit is called; the
                // completion handler later sets InitStopped when the run is cancelled.
                return _closeCommand ?? (_closeCommand = new RelayCommand(
                           () =>
                           {
                               int temp = 0;
                               foreach (var item in deviceList)
                               {
                                   if (item.RunningState.Equals(DeviceBackupState.InitStarting) ||
                                       item.RunningState.Equals(DeviceBackupState.InitRunning))
                                   {
                                       ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initrecoverystop");
                                       foreach (var itemJob in jobBizCfgRecoveryInitList)
                                       {
                                           if (itemJob.device.DeviceName == item.TargetDevice.DeviceName &&
                                               itemJob.device.DeviceAddress == item.TargetDevice.DeviceAddress)
                                           {
                                               item.RunningState = DeviceBackupState.InitStopping;
                                               item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                                               _businessService.StopCfgInit(item, itemJob);
                                               item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                                           }
                                       }

                                       continue;
                                   }

                                   temp++;
                               }

                               // Setting DialogResult closes a window shown with ShowDialog and
                               // becomes its return value; for a window not shown as a dialog it
                               // throws InvalidOperationException.
                               if (Win != null)
                                   Win.DialogResult = true;
                           }));
            }
        }

        //确认
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Checks that initialization finished and is usable, and drops devices that lack
                // an address, have incomplete rows or lack enough free space. It then creates one
                // restore job for each remaining device and closes the dialog.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(
                           () =>
                           {
                               // Turning the start configuration option off requires explicit
                               // confirmation; declining sets the option back to true and abandons
                               // the confirm.
                               if (IsStartCfg == false)
                               {
                                   bool confirmresult = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_checkstartcfg"),
                                               "请确认");

                                   if (confirmresult == false)
                                   {
                                       IsStartCfg = true;
                                       Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_checkstartcfg"));
                                       return;
                                   }
                               }

                               string str = "";
                               // All three must hold: the round has finished, at least one device
                               // reached the 100 step, and every counted device succeeded.
                               if (!(_isShowAllInfo == true && _isHasInit == true && useCount == _showAllInfoCount))
                               {
                                   ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitfail");
                                   Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitfail"));
                                   return;
                               }

                               // Stops when no device in the round succeeded.
                               if (isAnyUploadConfigSuccessful == false)
                               {
                                   ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_getinfofail");

                                   Lgr.Error("获取信息不完整，初始化失败！");
                                   return;
                               }

                               // deviceItems is the list of devices to restore. The removals below
                               // act on it while the loop enumerates deviceAllList, so the
                               // enumeration is not affected.
                               List<DataGridItemDeviceBackupUpload> deviceItems =
                                   new List<DataGridItemDeviceBackupUpload>();

                               foreach (var item in deviceAllList)
                               {
                                   deviceItems.Add(item);
                               }

                               foreach (var item in deviceAllList)
                               {
                                   if (item.TargetDevice.DeviceAddress == null ||
                                       item.TargetDevice.DeviceAddress.Equals(""))
                                   {
                                       ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_noiprecoveryfail"), item.TargetDevice.DeviceType);
                                       str += ErrorInfo;
                                       deviceItems.Remove(item);
                                       item.ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_noiprecoveryfail"), item.TargetDevice.DeviceType);
                                       Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_noiprecoveryfail"), item.TargetDevice.DeviceType));
                                       continue;
                                   }
                                   else
                                   {
                                       var deviceName = item.TargetDevice.DeviceName;


                                       foreach (var slotRow in DevicesToUpload)
                                       {
                                           // Every slot row of the device is checked. A row
                                           // missing any gathered value, the chosen file or a
                                           // selected directory marks the device Error and drops
                                           // it. Removing a device that an earlier row already
                                           // dropped has no effect.
                                           if (deviceName.Equals(slotRow.TargetDevice.DeviceName))
                                           {
                                               if (slotRow.DeviceName == string.Empty ||
                                                   slotRow.DeviceChassisIDSlotID == string.Empty ||
                                                   slotRow.CfgFileToUpload == string.Empty ||
                                                   slotRow.ItemSerial == string.Empty ||
                                                   slotRow.FileUploadDirs.Count == 0 ||
                                                   slotRow.SelectedFileUploadDir == string.Empty)
                                               {
                                                   item.RunningState = DeviceBackupState.Error;
                                                   item.StepInfo = "获取信息不完整，初始化失败！";
                                                   item.ErrorInfo = "获取信息不完整，初始化失败！";
                                                   deviceItems.Remove(item);
                                                   Lgr.Error(deviceName + "获取信息不完整，初始化失败！");
                                                   continue;
                                               }
                                               else
                                               {
                                                   // Free space is parsed from the selected directory
                                                   // text as the number after 剩余 and before M,
                                                   // following a colon; with no match spaceNum stays 0.
                                                   // Example: text ending in ":剩余123.5M" gives 123.5.
                                                   string spaceDir = slotRow.SelectedFileUploadDir;
                                                   double spaceNum = 0;
                                                   Regex freeSpaceReg = new Regex(":.*剩余([0-9]+.?[0-9]*)\\s*M");
                                                   if (freeSpaceReg.IsMatch(spaceDir))
                                                       spaceNum = double.Parse(freeSpaceReg.Match(spaceDir).Groups[1]
                                                           .ToString());

                                                   // File size in megabytes, rounded to two places,
                                                   // where the first division by 1024 is an integer
                                                   // division. Example: 3670016 bytes gives 3584, then
                                                   // 3.5. A 2000-byte file gives 1, then about 0.001,
                                                   // which rounds to 0 and passes even when spaceNum is 0.
                                                   FileInfo file = new FileInfo(slotRow.CfgFilePath);
                                                   double filelenth =
                                                       file.Length / 1024 / 1024d;
                                                   var thufilelenth = Math.Round(
                                                       double.Parse(filelenth.ToString()), 2);

                                                   // Too little space drops only this device, and its
                                                   // message is added to the combined error text.
                                                   if (spaceNum.CompareTo(thufilelenth) < 0)
                                                   {
                                                       ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_nospacerecoveryfail"), item.TargetDevice.DeviceName);
                                                       str += ErrorInfo;
                                                       deviceItems.Remove(item);
                                                       item.ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_nospacerecoveryfail"), item.TargetDevice.DeviceName);
                                                       Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_nospacerecoveryfail"), item.TargetDevice.DeviceName));
                                                       continue;
                                                   }
                                               }
                                           }
                                       }
                                   }
                               }

                               // Restore jobs are created under the same lock the completion
                               // handlers take.
                               lock (this)
                               {
                                   try
                                   {
                                       foreach (var item in deviceItems)
                                       {
                                           // Rows already in Error get no restore job.
                                           if (item.RunningState == DeviceBackupState.Error)
                                           {
                                               continue;
                                           }

                                           // BackupProgress starts at 0 and is set to 3 once the
                                           // job is registered; later values come from
                                           // JobBizCfgRecoveryProgress.
                                           item.BackupProgress = 0;

                                           BackgroundWorker bw = new BackgroundWorker();
                                           bw.WorkerSupportsCancellation = true;

                                           bw.DoWork += JobBizCfgRecoveryStart;
                                           bw.ProgressChanged += JobBizCfgRecoveryProgress;
                                           bw.RunWorkerCompleted += JobBizCfgRecoveryComplete;

                                           // Claims the device for the restore worker, just as the
                                           // initialization stage does, but with the restore
                                           // stage's message.
                                           var res = new ResDevice(item.TargetDevice, bw, ResUsageType.BizCfgBackup,
                                               string.Format("相同IP地址或相同COM口连接的设备{0}正在配置备份上传中", item.ItemName));

                                           var strErrMsg = string.Empty;
                                           // A refused device adds a line to the combined error
                                           // text and gets no job. Its row becomes Error only when
                                           // it is idle, finished, stopped or already in error.
                                           if (_resService.TryAddRes(res, ref strErrMsg) == false)
                                           {
                                               Lgr.Info(strErrMsg);
                                               str = str + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                     item.TargetDevice.DeviceName +
                                                     LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuprecoveryfailresaion") +
                                                     strErrMsg.Substring(strErrMsg.IndexOf(',') + 1);

                                               if (item.RunningState == DeviceBackupState.Finished ||
                                                   item.RunningState == DeviceBackupState.InitFinished ||
                                                   item.RunningState == DeviceBackupState.InitStopped ||
                                                   item.RunningState == DeviceBackupState.NotExecute ||
                                                   item.RunningState == DeviceBackupState.Reboot ||
                                                   item.RunningState == DeviceBackupState.Error)
                                               {
                                                   item.RunningState = DeviceBackupState.Error;
                                                   string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                                                   item.ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);

                                                   item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                                   item.TargetDevice.DeviceName +
                                                                   LocalMessageManager.Instance.GetMessage(
                                                                       "pilotdeploy_common_backuprecoveryfailresaion") +
                                                                   strErrMsg.Substring(strErrMsg.IndexOf(',') + 1);
                                               }

                                               continue;
                                           }

                                           JobBizCfgRecovery jobBizCfgRecovery = new JobBizCfgRecovery();
                                           jobBizCfgRecovery.device = item.TargetDevice;

                                           item.RunningState = DeviceBackupState.Starting;

                                           // The row is registered in _backingupDevices and, if
                                           // absent, in the business service's device backup list,
                                           // which stores the same row object.
                                           if (!_backingupDevices.ContainsKey(jobBizCfgRecovery.device.DeviceId))
                                           {
                                               _backingupDevices[jobBizCfgRecovery.device.DeviceId] = item;
                                           }

                                           if (!_businessService.GetDeviceBackupList()
                                                   .ContainsKey(jobBizCfgRecovery.device.DeviceId))
                                           {
                                               _businessService.GetDeviceBackupList().Add(
                                                   jobBizCfgRecovery.device.DeviceId,
                                                   _backingupDevices[jobBizCfgRecovery.device.DeviceId]);
                                           }

                                           // The restore job is registered with JobCenter together
                                           // with its JobBizCfgRecovery, which
                                           // JobBizCfgRecoveryStart expects as e.Argument.
                                           var jobItem = new JobItem();
                                           jobItem.JobState = JobItem.JobStateEnum.Exec;
                                           jobItem.JobBizInfo = jobBizCfgRecovery;
                                           jobItem.JobBw = bw;
                                           JobCenter.Instance.AddJob(jobItem);

                                           item.BackupProgress = 3;
                                       }


                                       // Refusals and earlier check failures are shown together
                                       // once all jobs have been created.
                                       if (str != "")
                                       {
                                           _notifyService.ShowError(str, "错误");
                                       }
                                   }
                                   catch (EvleliaException ex)
                                   {
                                       Lgr.Error(LocalMessageManager.Instance.GetMessage(220020001));
                                       ErrorInfo = LocalMessageManager.Instance.GetMessage(220020001);
                                   }
                                   catch (Exception ex)
                                   {
                                       Lgr.Error(LocalMessageManager.Instance.GetMessage(220020001));
                                       ErrorInfo = LocalMessageManager.Instance.GetMessage(220020001);
                                   }
                               }

                               // The dialog closes even when some devices were dropped, while the
                               // restore jobs go on updating the shared rows.
                               if (Win != null)
                                   Win.DialogResult = true;
                           }));
            }
        }

        //控制按钮
        public RelayCommand ControlCommand
        {
            get
            {
                // Same stop logic as CloseCommand, except that exceptions are logged instead of
                // propagating; both commands end by closing the dialog.
                return _controlCommand ?? (_controlCommand = new RelayCommand(
                           () =>
                           {
                               try
                               {
                                   int temp = 0;
                                   foreach (var item in deviceList)
                                   {
                                       if (item.RunningState.Equals(DeviceBackupState.InitStarting) ||
                                           item.RunningState.Equals(DeviceBackupState.InitRunning))
                                       {
                                           ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initrecoverystop");
                                           foreach (var itemJob in jobBizCfgRecoveryInitList)
                                           {
                                               if (itemJob.device.DeviceName == item.TargetDevice.DeviceName &&
                                                   itemJob.device.DeviceAddress == item.TargetDevice.DeviceAddress)
                                               {
                                                   item.RunningState = DeviceBackupState.InitStopping;
                                                   item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                                                   _businessService.StopCfgInit(item, itemJob);
                                                   item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                                               }
                                           }

                                           continue;
                                       }

                                       temp++;
                                   }

                                   if (Win != null)
                                       Win.DialogResult = true;
                               }
                               catch (EvleliaException ex)
                               {
                                   Lgr.Error(ex.Message);
                               }
                               catch (Exception ex)
                               {
                                   Lgr.Error(ex.ToString());
                               }
                           }));
            }
        }

        /// <summary>
        /// 选择上传配置文件
        /// </summary>
        public RelayCommand<DeviceConfigUploadItem> CfgFileChoseCommand
        {
            get
            {
                // p is the row whose button was used, and the operator is asked whether to
                // continue when its gathered values are incomplete. The chosen .cfg file's full
                // path and file name are copied to every row of the same device, so all slots of a
                // device upload the same file.
                return _cfgFileChoseCommand ?? (_cfgFileChoseCommand = new RelayCommand<DeviceConfigUploadItem>(
                p =>
                {
                    if (p.DeviceName == string.Empty || p.DeviceChassisIDSlotID == string.Empty ||
                        p.CurCfgFileName == string.Empty || p.ItemSerial == string.Empty || p.FileUploadDirs.Count == 0)
                    {
                        if (_notifyService.ShowConfirm("设备其他信息不完整，是否继续选择？", "请确认") == false)
                        {
                            return;
                        }
                    }

                    var open = new OpenFileDialog { Multiselect = false, Title = "请选择配置文件", Filter = "CFG文件(*.cfg)|*.cfg" };
                    // Any ShowDialog result other than OK leaves the rows unchanged.
                    if (open.ShowDialog() == DialogResult.OK)
                    {
                        p.CfgFilePath = open.FileName;
                        p.CfgFileToUpload = open.SafeFileName;

                        foreach (var item in DevicesToUpload)
                        {
                            if (item.TargetDevice.DeviceAddress == p.TargetDevice.DeviceAddress &&
                                item.TargetDevice.DeviceName == p.TargetDevice.DeviceName)
                            {
                                item.CfgFilePath = open.FileName;
                                item.CfgFileToUpload = open.SafeFileName;
                            }
                        }

                        // Rebuilds the summary in ErrorInfo so the prompt for this device
                        // disappears; this has no effect before the initialization round has
                        // finished.
                        CfgRecoveryInitComplete();
                    }
                }));
            }
        }

        #endregion

        /// <summary>
        /// 配置恢复启动方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobBizCfgRecoveryStart(object sender, DoWorkEventArgs e)
        {
            // DoWork handler of a restore job, whose e.Argument must be the job's
            // JobBizCfgRecovery. The business service does the work and receives the rows, the
            // option flags and this device's shared row.
            BackgroundWorker backgroundWorker = (BackgroundWorker)sender;

            JobBizCfgRecovery jobBizCfgRecovery = (JobBizCfgRecovery)e.Argument;
            // Only this ErrorInfo write happens under the lock.
            lock (this)
            { _backingupDevices[jobBizCfgRecovery.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_runningrecovery"); }
            try
            {
                _backingupDevices[jobBizCfgRecovery.device.DeviceId].RunningState = DeviceBackupState.Running;
                e.Result = _businessService.DoWork_RecoveryDeviceCfg(deviceList, jobBizCfgRecovery, backgroundWorker, e,
                     DevicesToUpload, IsDeleteCurrentConfig, IsBackupStartConfig,
                       _backingupDevices[jobBizCfgRecovery.device.DeviceId], IsReboot, IsStartCfg);
            }
            catch (EvleliaException ex)
            {
                // Failures are written to the row and rethrown, so the completion handler sees
                // them through e.Error.
                _backingupDevices[jobBizCfgRecovery.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                _backingupDevices[jobBizCfgRecovery.device.DeviceId].ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw ex;
            }
            catch (Exception ex)
            {
                string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                _backingupDevices[jobBizCfgRecovery.device.DeviceId].ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                _backingupDevices[jobBizCfgRecovery.device.DeviceId].StepInfo = ex.ToString();
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220020001);
            }
        }

        /// <summary>
        /// 配置恢复进度条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobBizCfgRecoveryProgress(object sender, ProgressChangedEventArgs e)
        {
            // e.UserState must be the Device, whose DeviceId selects the row that receives the
            // percentage as BackupProgress.
            Device dev = (Device)e.UserState;
            try
            {
                DataGridItemDeviceBackupUpload backingupDevice = _backingupDevices[dev.DeviceId];
                backingupDevice.BackupProgress = e.ProgressPercentage;
            }
            catch (EvleliaException ex)
            {
                string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                _backingupDevices[dev.DeviceId].ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                _backingupDevices[dev.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode).Substring(LocalMessageManager.Instance.GetMessage(ex.ErrorCode).IndexOf(",") + 1);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw ex;
            }
            catch (Exception ex)
            {
                string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                _backingupDevices[dev.DeviceId].ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                _backingupDevices[dev.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ToString()).Substring(LocalMessageManager.Instance.GetMessage(ex.ToString()).IndexOf(",") + 1);
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220020001);
            }
        }

        /// <summary>
        /// 配置恢复完成方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobBizCfgRecoveryComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Handles the outcome of a restore job. An error writes a message to the matching
            // deviceList rows, and a cancellation only releases the job. ErrorCode 0 marks
            // success; -1 and other codes mark Error and return after releasing the job.
            lock (this)
            {
                BackgroundWorker bw = (BackgroundWorker)sender;
                JobItem jobItem = JobCenter.Instance.GetJob(bw);
                JobBizCfgRecovery jobBizCfgRecovery = (JobBizCfgRecovery)jobItem.JobBizInfo;
                Device device = jobBizCfgRecovery.device;

                if (e.Error != null)
                {
                    foreach (var item in deviceList)
                    {
                        if (item.TargetDevice.DeviceAddress == device.DeviceAddress
                            && item.TargetDevice.DeviceName == device.DeviceName)
                        {
                            item.ErrorInfo = LocalMessageManager.Instance.GetMessage(220020001);
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220020001));
                        }
                    }
                }
                else
                {
                    if (e.Cancelled)
                    {
                        _resService.DeleteRes(bw);
                        jobItem.JobState = JobItem.JobStateEnum.Cancel;

                        return;
                    }

                    DataGridItemDeviceBackupUpload curBackupDevice =
                    _backingupDevices[device.DeviceId];
                    // The success message depends on IsStartCfg, and the row becomes Reboot unless
                    // it is already Finished.
                    if (((JobResult)e.Result).ErrorCode == 0)
                    {
                        if (!IsStartCfg)
                        {
                            curBackupDevice.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");
                        }
                        else
                        {
                            curBackupDevice.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoverysuccess");
                        }
                        curBackupDevice.BackupProgress = 100;
                        // A row already in Finished keeps that state.
                        if (curBackupDevice.RunningState != DeviceBackupState.Finished)
                        {
                            curBackupDevice.RunningState = DeviceBackupState.Reboot;
                        }

                        curBackupDevice.IsSelected = false;
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoverysuccess"));
                    }
                    else
                    {
                        // ErrorInfo is set from ErrorDesc and then overwritten with the generic
                        // message, while StepInfo keeps ErrorDesc after its first comma.
                        if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            curBackupDevice.ErrorInfo = ((JobResult)e.Result).ErrorDesc;
                            curBackupDevice.BackupProgress = 0;
                            _backingupDevices[device.DeviceId].RunningState = DeviceBackupState.Error;
                            string errorStatus = LocalMessageManager.Instance.GetMessage(220020001);
                            curBackupDevice.ErrorInfo = errorStatus.Substring(errorStatus.IndexOf(",") + 1);


                            curBackupDevice.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                       curBackupDevice.TargetDevice.DeviceName +
                                                       LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuprecoveryfailresaion") +
                                                       ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);

                            Lgr.Info(LocalMessageManager.Instance.GetMessage(220020001) + ((JobResult)e.Result).ErrorDesc);
                            _resService.DeleteRes(bw);
                            jobItem.JobState = JobItem.JobStateEnum.Cancel;
                            curBackupDevice.IsSelected = false;
                            return;
                        }

                        // Other codes take the same path with the code's own message, which is
                        // likewise replaced in ErrorInfo by the generic text.
                        _backingupDevices[device.DeviceId].RunningState = DeviceBackupState.Error;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode) +
                                  ((JobResult)e.Result).ErrorCode);
                        curBackupDevice.ErrorInfo = LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode);
                        string busyStatus = LocalMessageManager.Instance.GetMessage(220020001);
                        curBackupDevice.ErrorInfo = busyStatus.Substring(busyStatus.IndexOf(",") + 1);
                        curBackupDevice.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") +
                                                   curBackupDevice.TargetDevice.DeviceName +
                                                   LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuprecoveryfailresaion") +
                                                   ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);

                        curBackupDevice.BackupProgress = 0;
                        _resService.DeleteRes(bw);
                        jobItem.JobState = JobItem.JobStateEnum.Cancel;
                        curBackupDevice.IsSelected = false;
                        return;
                    }
                }

                //为了让设备先从备份队列中删除，尽快显示执行信息
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    // Reached on success and when e.Error is set. A new CfgBackupUploadView is
                    // built on the dispatcher thread, and the row is removed from the running list
                    // of the view model in its DataContext.
                    var devices = new CfgBackupUploadView();
                    CfgBackupUploadViewModel curDevices = devices.DataContext as CfgBackupUploadViewModel;
                    curDevices.DataGridItemsRunningDevices.Remove(_backingupDevices[device.DeviceId]);
                }));

                // Releases the resource claim and sets the job to Cancel, as every finished path
                // in this class does.
                _resService.DeleteRes(bw);
                jobItem.JobState = JobItem.JobStateEnum.Cancel;
            }
        }

        /// <summary>
        /// 配置恢复初始化完成方法
        /// </summary>
        private void CfgRecoveryInitComplete()
        {
            // Builds the summary in ErrorInfo once the round is complete. It adds a line for each
            // row with missing gathered data and a prompt for each row without a chosen file. It
            // then writes either a failure report from deviceTipStr or the success message when
            // nothing was reported.
            if (_isShowAllInfo == false)
            {
                return;
            }

            ErrorInfo = string.Empty;
            foreach (var item in DevicesToUpload)
            {
                if (item.DeviceName == string.Empty ||
                    item.DeviceChassisIDSlotID == string.Empty ||
                    item.CurCfgFileName == string.Empty ||
                    item.ItemSerial == string.Empty ||
                    item.FileUploadDirs.Count == 0)
                {
                    ErrorInfo += "设备：" + item.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_getinfofail") + "\n";
                    Lgr.Error("获取信息不完整，初始化失败！");
                }
                else if (item.CfgFileToUpload == string.Empty)
                {
                    ErrorInfo += "设备：" + item.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_promptmsg") + "\n";
                    Lgr.Info("请选择待上传配置文件！");
                }
            }

            // Any failed device overrides the plain summary. If no device succeeded the message
            // says all failed; otherwise the row lines are kept and the failed-device list is
            // added.
            if (deviceTipStr != "")
            {
                if (isAnyUploadConfigSuccessful == false)
                {
                    ErrorInfo = "获取所有设备信息失败！";
                }
                else
                {
                    // Example: "n1 Ip地址:a1,n2 Ip地址:a2," loses its final comma before being shown.
                    if (deviceTipStr.EndsWith(","))
                    {
                        deviceTipStr = deviceTipStr.Substring(0, deviceTipStr.Length - 1);
                    }

                    ErrorInfo = ErrorInfo + "获取部分设备信息失败，请确认设备配置是否正确或是否为标杆支持设备！失败设备名称:" + deviceTipStr + "\n";
                }

                return;
            }

            // The success message is written only when neither per-row message appears in
            // ErrorInfo.
            if (!ErrorInfo.Contains(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_getinfofail")) &&
                !ErrorInfo.Contains(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_promptmsg")))
            {
                ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitsuccess");
            }
            else
            {
                return;
            }
        }
    }
}
