/*
 * Drives the upload dialog for one device in two background phases, both queued through JobCenter.
 * InitParam prepares the dialog. The first time the window is activated, an init job logs in to
 * the device and reads its slots, type, running software and storage paths, and its progress
 * reports fill DevicesToUpload on the UI thread. ConfirmCommand then checks the chosen image file,
 * the gathered rows and the free space, and queues an upload job that hands the real work to the
 * business service; the completion handlers write the outcome into the shared
 * DataGridItemDeviceVersionUpload row. Each job holds an exclusive reservation on the device until
 * its completion handler releases it. The services and the map from device id to row sit in static
 * fields, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.Windows.Shell;
using System.IO;
using System.Timers;
using System.Text.RegularExpressions;
using System.Threading;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.CustomException;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Service;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Utils;
using Evlelia.PilotDeployment.Model;
using log4net;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using System.Diagnostics;
using Evlelia.PilotDeployment.Model.DataGridItemMain;

namespace Evlelia.PilotDeployment.ViewModel
{
    public class UploadVersionViewModel : ViewModelBase
    {

        /// <summary>
        /// Class-wide log4net logger; every failure path below logs through it as well as writing
        /// ErrorInfo or the row's texts.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(UploadVersionViewModel));

        /// <summary>
        /// The constructor assigns these services to static fields, so a later instance replaces
        /// them for every instance, including handlers of jobs that an earlier dialog started.
        /// </summary>
        private static IPilotDeploymentBusinessService _businessService;
        private static IResService _resService;
        private static INotifyService _notifyService;
        private static Device _device;
        /// <summary>
        /// Business info of the running init job. WindowOnActivated replaces it, the close and
        /// control commands pass it to StopUpdateInit, and the init completion handler clears it.
        /// </summary>
        private JobBizDeviceUpdateInit JobInit = new JobBizDeviceUpdateInit();
        /// <summary>
        /// Grid row of the device this dialog works on. Its RunningState gates every command, and
        /// the init handlers write their status into it.
        /// </summary>
        private static DataGridItemDeviceVersionUpload _deviceVersionUpload;
        /// <summary>
        /// Maps DeviceId to its grid row. InitParam replaces it with the caller's dictionary, and
        /// every worker and completion handler finds its row here by the device id carried in the
        /// job info. A row must therefore be registered before its job starts, which
        /// WindowOnActivated and ConfirmCommand do.
        /// </summary>
        private static Dictionary<long, DataGridItemDeviceVersionUpload> _uploadingDevices = new Dictionary<long, DataGridItemDeviceVersionUpload>();
        /// <summary>
        /// Reset by InitParam so that only the first Activated event after it starts the init job;
        /// later activations, such as focus changes, are ignored.
        /// </summary>
        private bool _isFristActivated;

        /// <summary>
        /// Set only by the last init progress step, once upload directories are known;
        /// ConfirmCommand refuses to start an upload while it is false.
        /// </summary>
        private bool _isShowAllInfo;

        private static bool _isAction = false;


        
        /// <summary>
        /// Dialog window used to minimize it, to close it through DialogResult and to hook the
        /// Activated event that starts initialization; set only by InitParam.
        /// </summary>
        public Window Win
        {
            get;
            private set;
        }


        private string _title = string.Empty;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                Set(() => Title, ref _title, value);
            }

        }

        /// <summary>
        /// One row per device slot. DeviceUploadInit creates the rows and
        /// JobBizDeviceUpdateInitProgress fills them in step by step. ConfirmCommand checks every
        /// row, and the upload worker receives a copy of the whole collection.
        /// </summary>
        private ObservableCollection<DeviceVersionUploadItem> _devicesToUpload = new ObservableCollection<DeviceVersionUploadItem>();

        public ObservableCollection<DeviceVersionUploadItem> DevicesToUpload
        {
            get
            {
                return _devicesToUpload;
            }
            set
            {
                Set(() => DevicesToUpload, ref _devicesToUpload, value);
            }

        }

        /// <summary>
        /// Display text for the chosen file, built from a localized format with the full path and
        /// the size in MB; emptied when the file is rejected or by ClearPrarm.
        /// </summary>
        private string _versionChosen = string.Empty;

        public string VersionChosen
        {
            get
            {
                return _versionChosen;
            }

            set
            {
                Set(() => VersionChosen, ref _versionChosen, value);
            }

        }


        /// <summary>
        /// The option flags IsSetCurSoftAsBackupSoft, IsDelCurSoft, IsDelBackupSoft, IsReboot and
        /// IsBootStart are read when ConfirmCommand queues the upload job and passed as they are to
        /// DoWork_VersionUpload. InitParam resets them all for each device.
        /// </summary>
        private bool _isSetCurSoftAsBackupSoft;

        public bool IsSetCurSoftAsBackupSoft
        {
            get
            {
                return _isSetCurSoftAsBackupSoft;
            }
            set
            {
                Set(() => IsSetCurSoftAsBackupSoft, ref _isSetCurSoftAsBackupSoft, value);
            }
        }

        private bool _isDelCurSoft;

        public bool IsDelCurSoft
        {
            get
            {
                return _isDelCurSoft;
            }
            set
            {
                Set(() => IsDelCurSoft, ref _isDelCurSoft, value);
            }
        }

        private bool _isDelBackupSoft;

        public bool IsDelBackupSoft
        {
            get
            {
                return _isDelBackupSoft;
            }
            set
            {
                Set(() => IsDelBackupSoft, ref _isDelBackupSoft, value);
            }
        }

        private bool _isCheckDeviceSpace;

        public bool IsCheckDeviceSpace
        {
            get
            {
                return _isCheckDeviceSpace;
            }
            set
            {
                Set(() => IsCheckDeviceSpace, ref _isCheckDeviceSpace, value);
            }
        }

        private bool _isReboot;

        public bool IsReboot
        {
            get
            {
                return _isReboot;
            }
            set
            {
                Set(() => IsReboot, ref _isReboot, value);
            }
        }

        /// <summary>
        /// Defaults to true and InitParam resets it to true. When it is false, ConfirmCommand asks
        /// the user to confirm first and sets it back to true if they decline.
        /// </summary>
        private bool _isBootStart = true;

        public bool IsBootStart
        {
            get
            {
                return _isBootStart;
            }
            set
            {
                Set(() => IsBootStart, ref _isBootStart, value);
            }
        }

        /// <summary>
        /// Local path of the image to upload. ConfirmCommand checks its extension and existence
        /// again, and the upload worker passes it to the business service.
        /// </summary>
        private string _deviceUpdateFileName = "";
        public string DeviceUpdateFileName
        {
            get
            {
                return _deviceUpdateFileName;
            }
            set
            {
                Set(() => DeviceUpdateFileName, ref _deviceUpdateFileName, value);
            }
        }

        /// <summary>
        /// Status text shown in the dialog itself, separate from the row's ErrorInfo; only code in
        /// this assembly can set it.
        /// </summary>
        private string _errorInfo = string.Empty;

        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }

            internal set
            {
                Set(() => ErrorInfo, ref _errorInfo, value);
            }
        }

        //################################
        private RelayCommand _minimizeCommand;
        /// <summary>
        /// Minimizes the dialog through the shell helper; does nothing while no window is attached.
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }
        //################################
        private RelayCommand _closeCommand;
        /// <summary>
        /// Closes the dialog and first stops the init job if it is still running.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Anything other than Finished, NotStart, InitFinished or Error counts as
                        // an active init. Such a row is marked InitStoping and StopUpdateInit is
                        // called with the current JobInit.
                        if (!_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Finished) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.NotStart) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.InitFinished)
                            && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Error))
                        {
                            ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                            _deviceVersionUpload.RunningState = DeviceRunningState.InitStoping;
                            _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                            _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                            _businessService.StopUpdateInit(_deviceVersionUpload, JobInit);
                        }

                        // Setting DialogResult closes a window shown with ShowDialog. If the stop
                        // request throws, this line is skipped, so the dialog stays open and the
                        // row shows Error with a localized stop failure.
                        if (Win != null)
                        {
                            Win.DialogResult = true;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message);
                        _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                        _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.ToString());
                        _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                        _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);
                    }

                }));
            }
        }
        //##################################
        private RelayCommand _chooseVersionCommand;
        /// <summary>
        /// Lets the user pick the image file. A valid choice sets the display text and
        /// DeviceUpdateFileName. A wrong extension clears both and shows an error box.
        /// </summary>
        public RelayCommand ChooseVersionCommand
        {
            get
            {
                return _chooseVersionCommand ?? (_chooseVersionCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Title and filter come from localized messages; nothing changes if the
                        // user cancels the dialog.
                        var ofd = new OpenFileDialog();
                        ofd.Title = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_openfile");
                        ofd.Filter = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_uploadfiletype");

                        if (ofd.ShowDialog() == true)
                        {
                            var filePath = Path.GetFullPath(ofd.FileName);
                            var fileInfo = new FileInfo(filePath);
                            // Size in MB: the byte count is divided by 1024 as a long first, then
                            // by 1024D, then rounded to two places. Example: 5,000,000 bytes gives
                            // 4882, then 4.767…, then 4.77, shown as "4.77M".
                            var fileLenth = Math.Round(fileInfo.Length / 1024 / 1024D, 2);
                            var size = fileLenth + "M";
                            VersionChosen = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_fileversionandsize"), filePath, size);
                            // The extension test is case-insensitive and accepts .bin, .ipe and
                            // .app. Clearing both fields on rejection is what makes ConfirmCommand
                            // refuse this file later.
                            if (!filePath.ToLower().EndsWith(".bin") && !filePath.ToLower().EndsWith(".ipe") && !filePath.ToLower().EndsWith(".app"))
                            {
                                VersionChosen = string.Empty;
                                DeviceUpdateFileName = string.Empty;
                                ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooserightfile");
                                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooserightfile"));
                                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooserightfile"), "错误", null);
                                return;
                            }
                            // The path is cut back out of the formatted display text:
                            // filePath.Length characters starting at index 5. The result is the
                            // path only when the localized format puts the path at that offset. A
                            // text that is too short throws ArgumentOutOfRangeException, which the
                            // generic catch logs.
                            DeviceUpdateFileName = VersionChosen.Substring(5, filePath.Length);
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.ToString());
                    }

                }));
            }
        }

        //#####################################



        private RelayCommand _confirmCommand;
        /// <summary>
        /// Checks everything needed for an upload, then queues the upload job and closes the dialog
        /// while the upload runs on in the background.
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    // The checks run in this order, and each failure returns with the dialog left
                    // open: boot-start confirmation, row state, init completed, per-slot info,
                    // chosen file, extension, device address, file existence, then free space on
                    // every slot.
                    if (IsBootStart == false)
                    {
                        var resConfirmCheck = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_checkstartsoft"), "请确认", null);
                        if (resConfirmCheck == false)
                        {
                            IsBootStart = true;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_checkstartcfg"));
                            return;
                        }
                    }
                    // Refuses while the row is in a transitional state such as initializing or
                    // uploading; only Finished, NotStart, Error and InitFinished let the upload go
                    // ahead.
                    if (!_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Finished) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.NotStart) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Error)
                        && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.InitFinished))
                    {
                        ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitfail");
                        return;
                    }
                    // _isShowAllInfo is set only when the last init step has filled the upload
                    // directories, so this blocks confirming before initialization has completed.
                    if (!_isShowAllInfo)
                    {
                        ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitfail");
                        Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_recoveryinitfail"));
                        return;
                    }

                    Lgr.Info("DevicesToUpload_1个数" + DevicesToUpload.Count);
          

                    // Each row needs a name, a type in ItemSerial and at least one upload
                    // directory, or the whole confirm fails. A missing current software version
                    // only needs the user to accept it in a confirm box.
                    foreach (var device in DevicesToUpload)
                    {
                        if (device.DeviceName == string.Empty || device.ItemSerial == string.Empty || device.VersionUploadDirs.Count == 0)
                        {
                            ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_getinfofail");
                            Lgr.Error("获取信息不完整，初始化失败！");
                            return;
                        }
                        if (device.CurSoftVersion == string.Empty)
                        {
                            var resConfirmCheck = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_getCurRunSoftFail"), "请确认", null);
                            Lgr.Error("获取当前运行软件失败！");
                            if (resConfirmCheck == false)
                            {
                                return;
                            }
                        }
                    }
                    // An empty name means no file was chosen or the choice was rejected in
                    // ChooseVersionCommand.
                    if (DeviceUpdateFileName == "" || DeviceUpdateFileName.Equals(null))
                    {
                        ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooseuploadfile");
                        Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooseuploadfile"));
                        return;
                    }
                    if (!DeviceUpdateFileName.ToLower().EndsWith(".bin") && !DeviceUpdateFileName.ToLower().EndsWith(".ipe") && !DeviceUpdateFileName.ToLower().EndsWith(".app"))
                    {
                        ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooserightfile");
                        Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_chooserightfile"));
                        return;
                    }
                    // The upload needs the device's address; the message is formatted with the
                    // device type and written to the dialog, the row and the log.
                    if (string.IsNullOrEmpty(_deviceVersionUpload.TargetDevice.DeviceAddress))
                    {
                        ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_noipaddress"), _deviceVersionUpload.TargetDevice.DeviceType);
                        _deviceVersionUpload.ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_noipaddress"), _deviceVersionUpload.TargetDevice.DeviceType);
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_noipaddress"), _deviceVersionUpload.TargetDevice.DeviceType));
                        return;
                    }

                    // The file is checked again here because it may have been moved or deleted
                    // after it was chosen.
                    var file = new FileInfo(DeviceUpdateFileName);


                    if (!file.Exists)
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notexistfile"), "通知", null);
                        return;
                    }
                    // Same MB calculation as in ChooseVersionCommand, rounded to two places; for
                    // example, 5,000,000 bytes gives 4.77.
                    var size = file.Length / 1024 / 1024D;
                    var uploadLenth = Math.Round(double.Parse(size.ToString()), 2);
                    Lgr.Info("DevicesToUpload_2个数" + DevicesToUpload.Count);

                    // Every slot row must have room for the whole file in its selected directory.
                    foreach (var dev in DevicesToUpload)
                    {
                        var spaceDir = dev.SelectedVersionUploadDir;
                        var spaceNum = 0D;
                        // Free space is read from the selected directory's text: after a colon and
                        // the fixed marker text, the number before M. An entry whose text ends in
                        // the marker followed by "120.5M" gives 120.5. If the pattern does not
                        // match, spaceNum stays 0, so any file of 0.01 MB or more is rejected.
                        var freeSpaceReg = new Regex(":.*剩余([0-9]+.?[0-9]*)\\s*M");
                        if (freeSpaceReg.IsMatch(spaceDir))
                        {
                            spaceNum = double.Parse(freeSpaceReg.Match(spaceDir).Groups[1].ToString());
                        }
                        // A slot passes when its free space is at least the rounded file size,
                        // e.g. 120.5 against 4.77. The first slot that falls short stops the whole
                        // upload, and the message names the device type rather than the slot.
                        if (spaceNum.CompareTo(uploadLenth) < 0)
                        {
                            ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_nousedspace"), _deviceVersionUpload.TargetDevice.DeviceType);
                            _deviceVersionUpload.ErrorInfo = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_nousedspace"), _deviceVersionUpload.TargetDevice.DeviceType);
                            Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_nousedspace"), _deviceVersionUpload.TargetDevice.DeviceType));
                            return;
                        }
                    }
                    _deviceVersionUpload.IsStopEnable = true;
                    // Job creation runs under the same lock that the completion handlers take, so
                    // a completing job cannot change the shared row while this one is being set
                    // up.
                    lock (this)
                    {
                        try
                        {
                            _deviceVersionUpload.UploadProgress = 0;

                            // The worker is not started here; it goes to JobCenter inside a job in
                            // JobRewait state. Its DoWork handler casts e.Argument to
                            // JobBizVersionUpload, so it must be started with this job's info.
                            var bw = new BackgroundWorker();
                            bw.WorkerSupportsCancellation = true;
                            // The worker gets this job's own row, slot rows, file and options as
                            // they are now: InitParam resets the dialog's for the next device while
                            // this job may still wait in the queue.
                            var uploadRow = _deviceVersionUpload;
                            var uploadSlots = new ObservableCollection<DeviceVersionUploadItem>(DevicesToUpload);
                            var uploadFile = DeviceUpdateFileName;
                            bool setBackup = IsSetCurSoftAsBackupSoft, delCur = IsDelCurSoft, delBackup = IsDelBackupSoft, reboot = IsReboot, bootStart = IsBootStart;
                            bw.DoWork += (s, a) => JobBizVersionUploadStart(s, a, uploadRow, uploadSlots, uploadFile, setBackup, delCur, delBackup, reboot, bootStart);
                            bw.ProgressChanged += JobBizVersionUploadProgress;
                            bw.RunWorkerCompleted += JobBizVersionUploadComplete;
                            // Exclusive reservation on the target device, tied to this worker.
                            // TryAddRes fails while another job holds the device, and its message
                            // is shown from the text after the first comma. The reservation stays
                            // in place until JobBizVersionUploadComplete calls DeleteRes with this
                            // worker.
                            var res = new ResDevice(_deviceVersionUpload.TargetDevice, bw, ResUsageType.Exclusion, "相同IP地址或相同COM口连接的设备" + _deviceVersionUpload.ItemName + "正在版本上传中");
                            var messageRes = string.Empty;
                            if (!_resService.TryAddRes(res, out messageRes))
                            {
                                Lgr.Info(messageRes);
                                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1), "错误", null);
                                // Only a row in an idle, finished or error state is switched to
                                // Error; a row busy with another job keeps its state.
                                if (_deviceVersionUpload.RunningState == DeviceRunningState.Finished || _deviceVersionUpload.RunningState == DeviceRunningState.InitFinished || _deviceVersionUpload.RunningState == DeviceRunningState.InitStoped
                                    || _deviceVersionUpload.RunningState == DeviceRunningState.NotStart || _deviceVersionUpload.RunningState == DeviceRunningState.Stoped || _deviceVersionUpload.RunningState == DeviceRunningState.Reboot || _deviceVersionUpload.RunningState == DeviceRunningState.Error)
                                {
                                    _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                                    var messErr = LocalMessageManager.Instance.GetMessage(220020003);
                                    // Localized messages are read as "code,text" and everything
                                    // after the first comma is kept, so "X,Upload failed" becomes
                                    // "Upload failed". Without a comma, IndexOf returns -1 and the
                                    // whole text is kept.
                                    _deviceVersionUpload.ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                                    _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1);
                                }
                                return;
                            }
                            // The job info carries only the device; the handlers use its DeviceId
                            // to find the row in _uploadingDevices.
                            var jobBizVersionUpload = new JobBizVersionUpload();
                            jobBizVersionUpload.device = _deviceVersionUpload.TargetDevice;
                            _deviceVersionUpload.RunningState = DeviceRunningState.Starting;

                            // The row is registered once per device id, and
                            // SaveJobBizVersionUploadList is called only on that first
                            // registration. WindowOnActivated registers the same id when it starts
                            // the init job, so after a normal init this block is skipped.
                            if (!_uploadingDevices.ContainsKey(jobBizVersionUpload.device.DeviceId))
                            {
                                _uploadingDevices[jobBizVersionUpload.device.DeviceId] = _deviceVersionUpload;
                                _businessService.SaveJobBizVersionUploadList(jobBizVersionUpload.device.DeviceName, jobBizVersionUpload);

                                _uploadingDevices[jobBizVersionUpload.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_startversionupload");
                            }
                            // The business service's own device list also gets the row if it lacks
                            // the id, so both lists point at the same row object.
                            var deviceUploadList = _businessService.GetDeviceUploadList();
                            if (!deviceUploadList.ContainsKey(jobBizVersionUpload.device.DeviceId))
                            {
                                deviceUploadList.Add(jobBizVersionUpload.device.DeviceId, _uploadingDevices[jobBizVersionUpload.device.DeviceId]);
                            }

                            // Recorded under the device id as text; JobBizVersionUploadComplete
                            // removes it by the same key once the job ends.
                            var newJobItem = new JobItem();
                            newJobItem.JobState = JobItem.JobStateEnum.JobRewait;
                            newJobItem.JobBizInfo = jobBizVersionUpload;
                            newJobItem.JobBw = bw;
                            _businessService.GetJobBizVersionUploadList().Add(jobBizVersionUpload.device.DeviceId.ToString(), jobBizVersionUpload);
                            JobCenter.Instance.AddJob(newJobItem);
                            // Progress 3 marks the job as queued; later values come from the
                            // worker's progress reports.
                            _deviceVersionUpload.UploadProgress = 3;
                        }
                        catch (EvleliaException e)
                        {
                            // A EvleliaException is logged and rethrown out of the command. Any
                            // other exception sets ErrorInfo and is raised again as error
                            // 220020003 through the helper. In both cases the dialog stays open.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                            throw e;
                        }
                        catch (Exception)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220020003));
                            ErrorInfo = LocalMessageManager.Instance.GetMessage(220020003);
                            EvleliaExceptionThrowHelper.Throw(220020003);
                        }
                    }
                    // Reached only when the job was queued; the dialog closes and the upload keeps
                    // reporting into the shared row.
                    if (Win != null)
                    {
                        Win.DialogResult = true;
                    }
                }));
            }
        }
        /// <summary>
        /// Worker body for the upload. It marks the row Running, then hands the whole upload to
        /// DoWork_VersionUpload, passing the rows, the file and the option flags; the returned
        /// JobResult becomes e.Result for the completion handler. Exceptions are caught here, reach
        /// the row's texts and the log, and become a failed JobResult.
        /// </summary>
        private void JobBizVersionUploadStart(object sender, DoWorkEventArgs e, DataGridItemDeviceVersionUpload row, ObservableCollection<DeviceVersionUploadItem> devicesToUpload,
            string updateFile, bool isSetCurSoftAsBackupSoft, bool isDelCurSoft, bool isDelBackupSoft, bool isReboot, bool isBootStart)
        {
            var bw = (BackgroundWorker)sender;
            var argument = (JobBizVersionUpload)e.Argument;

            try
            {
                // The row is looked up by the id from the job argument, so ConfirmCommand must
                // have registered it in _uploadingDevices first.
                _uploadingDevices[argument.device.DeviceId].IsStartEnable = false;
                _uploadingDevices[argument.device.DeviceId].RunningState = DeviceRunningState.Running;
                _uploadingDevices[argument.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_startversionupload");
                Lgr.Info("开始函数DevicesToUpload_3个数" + devicesToUpload.Count);
                // The row, slot rows, file and option flags are those taken when the job was
                // queued, not the dialog's current ones.
                e.Result = _businessService.DoWork_VersionUpload(row, argument, bw, e, devicesToUpload, updateFile, isSetCurSoftAsBackupSoft, isDelCurSoft, isDelBackupSoft,
                    isReboot, isBootStart);
            }
            catch (EvleliaException ex)
            {
                // The detail from the exception's code goes to StepInfo and the generic 220020003
                // text to ErrorInfo; both are trimmed after the first comma.
                var messErr = LocalMessageManager.Instance.GetMessage(220020003);
                _uploadingDevices[argument.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode).Substring(LocalMessageManager.Instance.GetMessage(ex.ErrorCode).IndexOf(",") + 1);
                _uploadingDevices[argument.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                e.Result = new JobResult { ErrorCode = ex.ErrorCode, ErrorDesc = ex.Message };

            }
            catch (Exception ex)
            {
                _uploadingDevices[argument.device.DeviceId].StepInfo = ex.ToString();
                var messErr = LocalMessageManager.Instance.GetMessage(220020003);
                _uploadingDevices[argument.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220020003));
                e.Result = new JobResult { ErrorCode = -1, ErrorDesc = ex.ToString() };
            }
        }

        /// <summary>
        /// Runs for each progress report of the upload worker. e.UserState must be the Device, and
        /// its id selects the row whose UploadProgress is set to the reported percentage.
        /// </summary>
        private void JobBizVersionUploadProgress(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                var device = (Device)e.UserState;
                var item = _uploadingDevices[device.DeviceId];
                item.UploadProgress = e.ProgressPercentage;
            }
            catch (EvleliaException ex)
            {

                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
            }
            catch (Exception)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220020003));
                ErrorInfo = LocalMessageManager.Instance.GetMessage(220020003);
            }
        }

        /// <summary>
        /// Runs under the same lock as ConfirmCommand. The job is found again through JobCenter by
        /// its worker, and the device id in its info selects the row. The branches are error,
        /// cancel, result code 0, code -1 and any other code, followed by cleanup common to all.
        /// </summary>
        private void JobBizVersionUploadComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                var bw = (BackgroundWorker)sender;
                var job = JobCenter.Instance.GetJob(bw);
                var jobBiz = (JobBizVersionUpload)job.JobBizInfo;
                var dev = jobBiz.device;

                // e.Error is checked first because reading e.Result after a worker exception or
                // cancellation throws. In this branch only the row's ErrorInfo changes; its state
                // and buttons stay as they were.
                if (e.Error != null)
                {
                    var item = _uploadingDevices[dev.DeviceId];
                    item.ErrorInfo = e.Error.ToString();
                    Lgr.Error(e.Error.ToString());
                }
                else if (e.Cancelled)
                {
                    // Cancelled: the row goes back to Stoped, progress 0 and start enabled, so the
                    // upload can be tried again.
                    var item = _uploadingDevices[dev.DeviceId];
                    item.RunningState = DeviceRunningState.Stoped;
                    item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stopedversionupload");
                    Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stopedversionupload"));
                    item.IsStartEnable = true;
                    item.IsStopEnable = false;
                    item.UploadProgress = 0;
                }
                else if (((JobResult)e.Result).ErrorCode == 0)
                {
                    // Success: the row gets the success text, progress 100 and "upload finished"
                    // added to StepInfo. The stop button is disabled, start is enabled and the row
                    // is deselected.
                    if (IsBootStart == false)
                    {
                        _uploadingDevices[jobBiz.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");

                    }
                    else
                    {
                        _uploadingDevices[jobBiz.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");
                    }
                    _uploadingDevices[jobBiz.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");
                    _uploadingDevices[jobBiz.device.DeviceId].UploadProgress = 100;
                    // Success leaves the row in Reboot unless the worker already set it to
                    // Finished.
                    if (_uploadingDevices[jobBiz.device.DeviceId].RunningState != DeviceRunningState.Finished)
                    {
                        _uploadingDevices[jobBiz.device.DeviceId].RunningState = DeviceRunningState.Reboot;
                    }
                    _uploadingDevices[jobBiz.device.DeviceId].IsStopEnable = false;
                    _uploadingDevices[jobBiz.device.DeviceId].IsStartEnable = true;
                    _uploadingDevices[jobBiz.device.DeviceId].IsSelected = false;
                    var item = _uploadingDevices[jobBiz.device.DeviceId];
                    item.StepInfo +=  "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_uploadFinish");

                    Lgr.Info(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess"));
                }
                else if (((JobResult)e.Result).ErrorCode == -1)
                {
                    // Code -1 and any other nonzero code both end with the row in Error. The step
                    // text is the device-name message followed by ErrorDesc after its first comma.
                    // They differ only in that this branch sets progress to 100, and in the log
                    // text.
                    var messErr = LocalMessageManager.Instance.GetMessage(220020003);
                    _uploadingDevices[jobBiz.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                    _uploadingDevices[jobBiz.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _uploadingDevices[jobBiz.device.DeviceId].TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring((((JobResult)e.Result).ErrorDesc).IndexOf(",") + 1);
                    _uploadingDevices[jobBiz.device.DeviceId].UploadProgress = 100;
                    _uploadingDevices[jobBiz.device.DeviceId].RunningState = DeviceRunningState.Error;
                    _uploadingDevices[jobBiz.device.DeviceId].IsStopEnable = false;
                    _uploadingDevices[jobBiz.device.DeviceId].IsStartEnable = true;
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220020003) + ((JobResult)e.Result).ErrorDesc.ToString());
                    _uploadingDevices[jobBiz.device.DeviceId].IsSelected = false;
                }
                else
                {
                    // Other nonzero codes: handled like -1 except that progress is left as it was
                    // and the log uses the localized text for the code.
                    _uploadingDevices[jobBiz.device.DeviceId].RunningState = DeviceRunningState.Error;
                    var messErr = LocalMessageManager.Instance.GetMessage(220020003);
                    _uploadingDevices[jobBiz.device.DeviceId].ErrorInfo =  messErr.Substring(messErr.IndexOf(",") + 1);
                    _uploadingDevices[jobBiz.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _uploadingDevices[jobBiz.device.DeviceId].TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring((((JobResult)e.Result).ErrorDesc).IndexOf(",") + 1);
                    _uploadingDevices[jobBiz.device.DeviceId].IsStopEnable = false;
                    _uploadingDevices[jobBiz.device.DeviceId].IsStartEnable = true;
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode) + ((JobResult)e.Result).ErrorDesc.ToString());
                    _uploadingDevices[jobBiz.device.DeviceId].IsSelected = false;
                }
                // On the UI thread, creates a DeviceVersionUploadView and removes this row from
                // its view model's DataGridItemsRunningDevices.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Evlelia.PilotDeployment.View.DeviceVersionUploadView deviceVersionUploadView = new View.DeviceVersionUploadView();
                    DeviceVersionUploadViewModel deviceVersionUploadViewModel = deviceVersionUploadView.DataContext as DeviceVersionUploadViewModel;
                    deviceVersionUploadViewModel.DataGridItemsRunningDevices.Remove(_uploadingDevices[jobBiz.device.DeviceId]);
                }));
                // Cleanup for every branch: stop is disabled, the job info is removed from the
                // business list under its id text, the device reservation is released and the job
                // is marked JobFinish.
                _uploadingDevices[jobBiz.device.DeviceId].IsStopEnable = false;
                _businessService.GetJobBizVersionUploadList().Remove(jobBiz.device.DeviceId.ToString());
                _resService.DeleteRes(bw);
                job.JobState = JobItem.JobStateEnum.JobFinish;
            }
        }

        //################################
        private RelayCommand _controlCommand;
        /// <summary>
        /// Behaves the same as CloseCommand: stops a running init job if there is one, then closes
        /// the dialog.
        /// </summary>
        public RelayCommand ControlCommand
        {
            get
            {
                return _controlCommand ?? (_controlCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (!_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Finished) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.NotStart) && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.InitFinished)
                            && !_deviceVersionUpload.RunningState.Equals(DeviceRunningState.Error))
                        {
                            ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                            _deviceVersionUpload.RunningState = DeviceRunningState.InitStoping;
                            _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopping");
                            _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                            _businessService.StopUpdateInit(_deviceVersionUpload, JobInit);
                        }

                        if (Win != null)
                        {
                            Win.DialogResult = true;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message);
                        _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                        _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.ToString());
                        _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                        _deviceVersionUpload.ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);
                    }

                }));
            }
        }

        /// <summary>
        /// Only stores the services, in static fields, so every instance uses the services given
        /// most recently. InitParam must be called before the dialog is used.
        /// </summary>
        public UploadVersionViewModel(IPilotDeploymentBusinessService busService, IResService resService, INotifyService notifyService)
        {
            _notifyService = notifyService;
            _businessService = busService;
            _resService = resService;

        }

        /// <summary>
        /// Prepares the dialog for one device. It resets the options and rows, checks that the
        /// device can be used, and hooks the window's Activated event, which starts initialization.
        /// It returns true when the device is rejected (already reserved, proxy enabled or AUX
        /// connection), and false when the dialog is ready. The proxy and AUX cases also set the
        /// row to Error.
        /// </summary>
        public bool InitParam(Dictionary<long, DataGridItemDeviceVersionUpload> uploadingDevices, Window window, DataGridItemDeviceVersionUpload p, Device dev, string title = "")
        {
            IsCheckDeviceSpace = false;
            IsDelBackupSoft = false;
            IsDelCurSoft = false;
            IsReboot = false;
            IsBootStart = true;
            IsSetCurSoftAsBackupSoft = false;
            DeviceUpdateFileName = string.Empty;

            _uploadingDevices = uploadingDevices;
            Win = window;
            Title = title;
            _device = dev;
            _deviceVersionUpload = p;
            ErrorInfo = string.Empty;
            _isShowAllInfo = false;
            ClearPrarm();
            try
            {
                // A throwaway reservation tests whether the device is free. It is released at once
                // on both paths, so nothing stays reserved until WindowOnActivated reserves the
                // device again for the init job.
                var bw = new BackgroundWorker();
                var res = new ResDevice(_deviceVersionUpload.TargetDevice, bw, ResUsageType.Exclusion, "相同IP地址或相同COM口连接的设备" + _deviceVersionUpload.ItemName + "正在版本上传初始化中");
                var messageRes = string.Empty;
                if (!_resService.TryAddRes(res, out messageRes))
                {
                    Lgr.Info(messageRes);
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1), "错误", null);
                    ErrorInfo = messageRes.Substring(messageRes.IndexOf(',') + 1);
                    if (_deviceVersionUpload.RunningState == DeviceRunningState.Finished || _deviceVersionUpload.RunningState == DeviceRunningState.InitFinished || _deviceVersionUpload.RunningState == DeviceRunningState.InitStoped
                        || _deviceVersionUpload.RunningState == DeviceRunningState.NotStart || _deviceVersionUpload.RunningState == DeviceRunningState.Stoped || _deviceVersionUpload.RunningState == DeviceRunningState.Reboot || _deviceVersionUpload.RunningState == DeviceRunningState.Error)
                    {
                        _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                        var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                        _deviceVersionUpload.ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                        _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1);
                    }
                    _resService.DeleteRes(bw);
                    return true;
                }
                _resService.DeleteRes(bw);
                // Devices behind a proxy and devices on an AUX connection are refused. The
                // localized text after the first comma is shown in an error box and written into
                // the row's StepInfo.
                if (_deviceVersionUpload.TargetDevice.IsProxyEnable)
                {
                    var mess = LocalMessageManager.Instance.GetMessage(220000033);
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + mess.Substring(mess.IndexOf(',') + 1), "错误", null);
                    _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                    _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + mess.Substring(mess.IndexOf(',') + 1);
                    var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                    _deviceVersionUpload.ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                    return true;
                }

                if (_deviceVersionUpload.TargetDevice.ConnectionType == ConnectionType.AUX)
                {
                    var mess = LocalMessageManager.Instance.GetMessage(220000034);
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + mess.Substring(mess.IndexOf(',') + 1), "错误", null);
                    _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                    _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + mess.Substring(mess.IndexOf(',') + 1);
                    var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                    _deviceVersionUpload.ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                    return true;
                }


                // Win already equals window at this point, so this removes any handler attached to
                // the same window by an earlier InitParam before adding it again, keeping exactly
                // one subscription.
                if (Win != null)
                {
                    window.Activated -= WindowOnActivated;
                }
                this.Win = window;
                if (Win != null)
                {
                    _isFristActivated = false;
                    Win.Activated += WindowOnActivated;

                }

            }
            catch (EvleliaException e)
            {
                Lgr.Error(e.Message);
                EvleliaExceptionThrowHelper.Throw(220020002);
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                throw new Exception(e.ToString());
            }
            return false;
            
        }
        /// <summary>
        /// Starts the init job once per InitParam, on the first activation. Unlike the test
        /// reservation in InitParam, the reservation taken here is kept until
        /// JobBizDeviceUpdateInitComplete releases it.
        /// </summary>
        private void WindowOnActivated(object sender, EventArgs eventArgs)
        {
            if (!_isFristActivated)
            {
                _isFristActivated = true;

                ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing");
                lock (this)
                {
                    try
                    {
                        var bw = new BackgroundWorker();
                        bw.WorkerSupportsCancellation = true;
                        bw.DoWork += JobBizDeviceUpdateInitStart;
                        bw.ProgressChanged += JobBizDeviceUpdateInitProgress;
                        bw.RunWorkerCompleted += JobBizDeviceUpdateInitComplete;
                        var res = new ResDevice(_deviceVersionUpload.TargetDevice, bw, ResUsageType.Exclusion, "相同IP地址或相同COM口连接的设备" + _deviceVersionUpload.ItemName + "正在版本上传初始化中");
                        var messageRes = string.Empty;
                        // If the device is already reserved, the text after the first comma of the
                        // reservation message goes to the row, the dialog and an error box. An
                        // idle or finished row is switched to Error.
                        if (!_resService.TryAddRes(res, out messageRes))
                        {
                            Lgr.Info(messageRes);
                            _deviceVersionUpload.ErrorInfo = messageRes.Substring(messageRes.IndexOf(',') + 1);
                            
                            ErrorInfo = messageRes.Substring(messageRes.IndexOf(',') + 1);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1), "错误", null);
                            if (_deviceVersionUpload.RunningState == DeviceRunningState.Finished || _deviceVersionUpload.RunningState == DeviceRunningState.InitFinished || _deviceVersionUpload.RunningState == DeviceRunningState.InitStoped
                                || _deviceVersionUpload.RunningState == DeviceRunningState.NotStart || _deviceVersionUpload.RunningState == DeviceRunningState.Stoped || _deviceVersionUpload.RunningState == DeviceRunningState.Reboot)
                            {
                                _deviceVersionUpload.RunningState = DeviceRunningState.Error;
                                var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                                _deviceVersionUpload.ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                                _deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _deviceVersionUpload.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + messageRes.Substring(messageRes.IndexOf(',') + 1);
                            }
                            return ;
                        }
                        // JobInit is kept so the close and control commands can pass it to
                        // StopUpdateInit while initialization runs.
                        var jobBizDeviceUpdateInit = new JobBizDeviceUpdateInit();
                        jobBizDeviceUpdateInit.device = _deviceVersionUpload.TargetDevice;
                        JobInit = jobBizDeviceUpdateInit;
                        _deviceVersionUpload.RunningState = DeviceRunningState.InitStarting;
                        // Registers the row under the device id, because every init handler looks
                        // the row up there.
                        if (!_uploadingDevices.ContainsKey(jobBizDeviceUpdateInit.device.DeviceId))
                        {
                            _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId] = _deviceVersionUpload;
                        }  
                        // Queued in JobRewait state. JobBizDeviceUpdateInitStart casts e.Argument
                        // to JobBizDeviceUpdateInit, so the worker must be started with this job's
                        // info.
                        var newJobItem = new JobItem();
                        newJobItem.JobState = JobItem.JobStateEnum.JobRewait;
                        newJobItem.JobBizInfo = jobBizDeviceUpdateInit;
                        newJobItem.JobBw = bw;
                        JobCenter.Instance.AddJob(newJobItem);
                    }
                    catch (EvleliaException e)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                        ErrorInfo = LocalMessageManager.Instance.GetMessage(e.ErrorCode);
                        throw e;
                    }
                    catch (Exception)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220020002));
                        ErrorInfo = LocalMessageManager.Instance.GetMessage(220020002);
                        EvleliaExceptionThrowHelper.Throw(220020002);
                    }
                }
            }
        }

        /// <summary>
        /// Worker body for initialization. It marks the row InitRunning and stores the JobResult
        /// from DoWork_DeviceUploadInit as e.Result. That method catches its own exceptions, so
        /// these catch blocks handle what escapes around the call. Any exception is rethrown and
        /// reaches the completion handler as e.Error.
        /// </summary>
        private void JobBizDeviceUpdateInitStart(object sender, DoWorkEventArgs e)
        {
            var bw = (BackgroundWorker)sender;
            var argument = (JobBizDeviceUpdateInit)e.Argument;
            try
            {
                _uploadingDevices[argument.device.DeviceId].RunningState = DeviceRunningState.InitRunning;
                e.Result = DoWork_DeviceUploadInit(argument, bw, e);
            }
            catch (EvleliaException ex)
            {
                // Generic init failure text in ErrorInfo and the code's detail in StepInfo, both
                // after their first comma; the dialog gets the full localized text.
                var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                _uploadingDevices[argument.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                _uploadingDevices[argument.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode).Substring(LocalMessageManager.Instance.GetMessage(ex.ErrorCode).IndexOf(",") + 1);
                ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw ex;
            }
            catch (Exception ex)
            {
                var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                _uploadingDevices[argument.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);

                _uploadingDevices[argument.device.DeviceId].StepInfo = ex.ToString();
                ErrorInfo = LocalMessageManager.Instance.GetMessage(220020002);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220020002));
                throw;
            }

        }


        /// <summary>
        /// Applies each init progress report to the rows. The percentage selects the step: up to 10
        /// adds rows, up to 30 names them, up to 50 sets the type, up to 70 sets the current
        /// software, and above 70 sets the upload directories. DeviceUploadInit reports 30, 50, 70
        /// and 100, so the first branch is never reached from it. Each step stops early once
        /// cancellation is pending.
        /// </summary>
        private void JobBizDeviceUpdateInitProgress(object sender, ProgressChangedEventArgs e)
        {
            var bgw = (BackgroundWorker)sender;
            // The job info holding the gathered data is found through JobCenter by this worker,
            // not through e.UserState.
            var job = JobCenter.Instance.GetJob(bgw);
            var jobBizDeviceUpdateInit = (JobBizDeviceUpdateInit)job.JobBizInfo;
            try
            {
                var list = new ObservableCollection<string>();
                var ls = new List<string>();
                var currDevice = new DeviceVersionUploadItem(_deviceVersionUpload.TargetDevice, string.Empty, string.Empty, list, ls);
                if (bgw.CancellationPending)
                {
                    return;
                }
                if (e.ProgressPercentage <= 10)
                {
                    if (bgw.CancellationPending)
                    {
                        return;
                    }
                    // Dispatcher.Invoke runs the change on the UI thread and waits for it,
                    // whichever thread raised this event, because DevicesToUpload is bound to the
                    // view.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        for (var i = 0; i < jobBizDeviceUpdateInit.size; i++)
                        {
                            DevicesToUpload.Add(currDevice);
                        }
                    }));
                }
                else if (e.ProgressPercentage <= 30)
                {
                    if (bgw.CancellationPending)
                    {
                        return;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The rows and slotIDLIst were both built by walking the same space
                        // dictionary, so index i pairs a row with its slot. For example,
                        // deviceName "Core(A)" with slot "2" gives "Core(A):2"; later steps match
                        // slots against this name.
                        for (var i = 0; i < DevicesToUpload.Count; i++)
                        {
                           DevicesToUpload[i].DeviceName = jobBizDeviceUpdateInit.deviceName + ":" + jobBizDeviceUpdateInit.slotIDLIst[i];
                        }
                    }));
                }
                else if (e.ProgressPercentage <= 50)
                {
                    if (bgw.CancellationPending)
                    {
                        return;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // deviceType, from GetDeviceVersion, goes into ItemSerial on every row;
                        // ConfirmCommand requires it to be non-empty.
                        foreach (var uploadItem in DevicesToUpload)
                        {
                            uploadItem.ItemSerial = jobBizDeviceUpdateInit.deviceType;
                            uploadItem.GatherInfoProgress = e.ProgressPercentage;
                        }
                        _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_getdevicetypesuccess");
                    }));
                }
                else if (e.ProgressPercentage <= 70)
                {
                    if (bgw.CancellationPending)
                    {
                        return;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //当前运行软件
                        var deviceCuRunFiles = jobBizDeviceUpdateInit.deviceCuRunFile;
                        // Current software per slot: the running-file names that start with the
                        // slot key are collected. Two names are joined with a newline, one name is
                        // used as it is, three or more keep only the first, and none leaves an
                        // empty version, which ConfirmCommand asks the user to accept. Example:
                        // "1/a.bin" and "1/b.bin" for slot "1" give "1/a.bin\n1/b.bin".
                        var dicSlot_CurVersion = new Dictionary<string, string>();
                        var slotNum = "";
                        foreach (var slotAndDir in jobBizDeviceUpdateInit.path)
                        {
                            var slotList = new ObservableCollection<string>();
                            slotNum = slotAndDir.Key;
                            Lgr.Info("======================soltID:" + slotNum);
                            foreach (var deviceCuRunFile in deviceCuRunFiles)
                            {
                                Lgr.Info("======================curRunFile:" + deviceCuRunFile); 
                                if (deviceCuRunFile.StartsWith(slotNum))
                                {
                                    slotList.Add(deviceCuRunFile);
                                }
                            }
                            var curSoftVersion = "";
                            for (var i = 0; i < slotList.Count; i++)
                            {
                                if (slotList.Count == 2)
                                {
                                    if (i == 0)
                                    {
                                        curSoftVersion = curSoftVersion + slotList[i] + "\n";
                                    }
                                    else
                                    {
                                        curSoftVersion += slotList[i];
                                    }
                                }
                                else
                                {
                                    curSoftVersion = slotList[0];
                                }

                            }
                            Lgr.Info("======================CurSoftVersion:" + curSoftVersion);
                            
                            dicSlot_CurVersion.Add(slotNum, curSoftVersion);
                            // This return leaves only the UI-thread action, so the remaining slots
                            // and rows stay unfilled for this step.
                            if (bgw.CancellationPending)
                            {
                                return;
                            }

                        }
                        foreach (var dev in DevicesToUpload)
                        {
                            if (bgw.CancellationPending)
                            {
                                return;
                            }
                            // Rows are matched to slots by the ":" and slot key that end the row
                            // name.
                            foreach (var item in dicSlot_CurVersion)
                            {
                                Lgr.Info("======================DeviceName:" + dev.DeviceName);
                                if (dev.DeviceName.EndsWith(":" + item.Key))
                                {
                                    dev.CurSoftVersion = item.Value;
                                }
                            }
                            dev.GatherInfoProgress = e.ProgressPercentage;
                        }
                        var uploadingItem = _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId];
                        uploadingItem.StepInfo = uploadingItem.StepInfo + "\n" +LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_getcurrunsoftsuccess");
                    }));
                }
                else
                {
                    if (bgw.CancellationPending)
                    {
                        return;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Final step: gives each row its slot's directory list and preselects the
                        // first entry.
                        foreach (var dev in DevicesToUpload)
                        {
                            if (bgw.CancellationPending)
                            {
                                return;
                            }
                            //此处数据拷贝只需拷贝key相同的值到目标字典的key
                            foreach (var item in jobBizDeviceUpdateInit.path)
                            {
                                if (bgw.CancellationPending)
                                {
                                    return;
                                }
                                // Only rows whose name ends with ":" and the slot key get that slot's
                                // directories. The preselected first entry is the one whose free
                                // space ConfirmCommand checks unless the user picks another.
                                if (dev.DeviceName.EndsWith(":" + item.Key))
                                {
                                    dev.VersionUploadDirs = item.Value;
                                    dev.SelectedVersionUploadDir = item.Value.FirstOrDefault();
                                    dev.GatherInfoProgress = e.ProgressPercentage;
                                }
                            }

                            dev.GatherInfoProgress = e.ProgressPercentage;
                        }
                        var uploadingItem = _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId];
                        uploadingItem.StepInfo = uploadingItem.StepInfo + "\n" +LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_getuploadpathsuccess"); 
                        // Both flags are set only here. _isShowAllInfo unlocks ConfirmCommand, and
                        // isFinish ends the wait loop in DeviceUploadInit, which keeps the worker
                        // alive until this step has been applied.
                        _isShowAllInfo = true;
                        jobBizDeviceUpdateInit.isFinish = true;
                    }));
                }
            }
            catch (EvleliaException ex)
            {
                // A failure while applying a step goes to the row and the dialog (generic init
                // text in ErrorInfo, detail in StepInfo); it does not stop the worker.
                var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);

                _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode).Substring(LocalMessageManager.Instance.GetMessage(ex.ErrorCode).IndexOf(",") + 1);
                ErrorInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                
            }
            catch (Exception ex)
            {
                var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);

                _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].StepInfo = ex.ToString();
                ErrorInfo = LocalMessageManager.Instance.GetMessage(220020002);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220020002));
            }

        }



        /// <summary>
        /// Completion for initialization, run under the same lock as WindowOnActivated.
        /// Cancellation and every result code release the reservation, mark the job finished and
        /// return. Only the e.Error path falls through to the release and dialog close at the end.
        /// </summary>
        private void JobBizDeviceUpdateInitComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                var bw = (BackgroundWorker)sender;
                var job = JobCenter.Instance.GetJob(bw);
                var jobBizDeviceUpdateInit = (JobBizDeviceUpdateInit)job.JobBizInfo;
                // e.Error is checked first because reading e.Result after an exception or
                // cancellation throws. Here only the texts change, and the row keeps its current
                // state.
                if (e.Error != null)
                {
                    _deviceVersionUpload.ErrorInfo = e.Error.ToString();
                    ErrorInfo = e.Error.ToString();
                    Lgr.Error(e.Error.ToString());
                }
                else if (e.Cancelled)
                {
                    // Cancelled: the row becomes InitStoped with "stopped" texts and JobInit is
                    // cleared, so a later close no longer refers to this job.
                    var currItem = _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId];
                    currItem.RunningState = DeviceRunningState.InitStoped;
                    currItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopped");
                    currItem.StepInfo = currItem.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stopedversionupload");
                    Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stopedversionupload"));
                    _resService.DeleteRes(bw);
                    job.JobState = JobItem.JobStateEnum.JobFinish;
                    currItem.IsSelected = false;
                    JobInit = null;
                    return;
                }
                else if (((JobResult)e.Result).ErrorCode == 0)
                {
                    // Success: the row becomes InitFinished, every slot row shows 100 gathering
                    // progress and JobInit is cleared. The dialog stays open so the user can pick
                    // a file and confirm.
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].RunningState = DeviceRunningState.InitFinished;
                    foreach (var item in _devicesToUpload)
                    {

                        item.GatherInfoProgress = 100;
                    }
                    JobInit = null;
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadinitsuccess");
                    ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadinitsuccess");
                    Lgr.Debug(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadinitsuccess"));
                    _resService.DeleteRes(bw);
                    job.JobState = JobItem.JobStateEnum.JobFinish;
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].IsSelected = false;
                    return;
                }
                else if (((JobResult)e.Result).ErrorCode == -1)
                {
                    // -1 is the code DoWork_DeviceUploadInit gives to any non-Evlelia exception.
                    // The dialog shows ErrorDesc after its first comma, and the row gets the
                    // generic init failure plus the device-name message.
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].RunningState = DeviceRunningState.Error;
                    foreach (var item in _devicesToUpload)
                    {

                        item.GatherInfoProgress = 100;
                    }
                    ErrorInfo = ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                    Lgr.Debug(LocalMessageManager.Instance.GetMessage(220020002) + ((JobResult)e.Result).ErrorDesc);
                    var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring((((JobResult)e.Result).ErrorDesc).IndexOf(",") + 1);
                    _resService.DeleteRes(bw);
                    job.JobState = JobItem.JobStateEnum.JobFinish;
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].IsSelected = false;
                    return;
                }
                else
                {
                    // Other nonzero codes come from a EvleliaException. They are handled like -1,
                    // except that the log uses the code's localized text and gathering progress is
                    // not set to 100.
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].RunningState = DeviceRunningState.Error;
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode) + ((JobResult)e.Result).ErrorDesc);
                    ErrorInfo = ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                    var messErr = LocalMessageManager.Instance.GetMessage(220020002);
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].ErrorInfo = messErr.Substring(messErr.IndexOf(",") + 1);
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring((((JobResult)e.Result).ErrorDesc).IndexOf(",") + 1);
                    _resService.DeleteRes(bw);
                    job.JobState = JobItem.JobStateEnum.JobFinish;
                    _uploadingDevices[jobBizDeviceUpdateInit.device.DeviceId].IsSelected = false;
                    return;
                }
                // Reached only from the e.Error branch, since every other branch returns. It
                // releases the device and closes the dialog on the UI thread.
                _resService.DeleteRes(bw);
                job.JobState = JobItem.JobStateEnum.JobFinish;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (Win != null)
                    {
                        Win.DialogResult = true;
                    }

                }));
            }
        }
        /// <summary>
        /// Turns the init outcome into a JobResult: ErrorCode 0 on success, the EvleliaException's
        /// code and message, or -1 with the full exception text for anything else. The message is
        /// also copied to ErrorInfo. An early return from DeviceUploadInit after a stop check also
        /// gives code 0.
        /// </summary>
        public JobResult DoWork_DeviceUploadInit(JobBizDeviceUpdateInit jobBizDeviceUpdateInit, BackgroundWorker bw, DoWorkEventArgs e)
        {
            var result = new JobResult { ErrorCode = 0 };
            try
            {
                DeviceUploadInit(jobBizDeviceUpdateInit, bw, e);
                return result;
            }
            catch (EvleliaException ex)
            {
                result.ErrorCode = ex.ErrorCode;
                result.ErrorDesc = ex.Message;
                ErrorInfo = ex.Message;
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = ex.ToString();
                ErrorInfo = ex.ToString();
                return result;
            }
        }
          

        /// <summary>
        /// Logs in and gathers what the dialog needs: a version check, the per-slot storage list,
        /// the type and the current software. Between steps it checks for a stop and, if one is
        /// found, logs out and returns. Results are stored in the job info and reach the UI through
        /// progress reports at 30, 50, 70 and 100.
        /// </summary>
        private void DeviceUploadInit(JobBizDeviceUpdateInit jobBizDeviceUpdateInit, BackgroundWorker bw, DoWorkEventArgs e)
        {
            try
            {
                _isAction = true;
                // Starts with empty collections, so a progress step that runs early sees empty
                // data, not null.
                jobBizDeviceUpdateInit.path = new Dictionary<string, ObservableCollection<string>>();
                jobBizDeviceUpdateInit.slotIDLIst = new List<string>();
                jobBizDeviceUpdateInit.deviceCuRunFile = new List<string>();
                var isGet3Success = true;

                // isGet3Success is filled by LoginDevice and later passed to
                // GetSpaceForChassisOrSlotList. A null session is reported as error 220010008.
                var telnetTrans = _businessService.LoginDevice(_deviceVersionUpload.TargetDevice, false, false, out isGet3Success);
                if (null == telnetTrans)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }

                try
                {
                // The "display version" output must contain a line matching "uptime is … day(s), …
                // hour(s), … minute(s)" and a software version line. A missing uptime line throws
                // 220000001, and a missing version line throws 220000002. The model text before
                // "uptime" gets a fixed prefix if it lacks one and is only logged.
                var retInfo = telnetTrans.ExecCmd("display version", 20);
                var versionReg = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                var uptimeReg = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);

                if (uptimeReg.IsMatch(retInfo))
                {
                    if (versionReg.IsMatch(retInfo))
                    {
                        var modelList = uptimeReg.Match(retInfo).Groups[1].ToString();
                        if (!modelList.ToUpper().StartsWith("ZALMETIX "))
                        {
                            modelList = "ZALMETIX " + modelList;
                        }

                        Lgr.Debug("device model: " + modelList);
                    }
                    else
                    {
                        EvleliaExceptionThrowHelper.Throw(220000002);
                    }
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(220000001);
                }

                // One entry per chassis or slot, keyed by slot id and holding that slot's storage
                // paths with free space; the entry count sets how many rows are created.
                var everyDeviceSpaceList = _businessService.GetSpaceForChassisOrSlotList(_deviceVersionUpload.TargetDevice, telnetTrans, isGet3Success);
                jobBizDeviceUpdateInit.size = everyDeviceSpaceList.Count;
                Lgr.Info("升级初始化个数：" + jobBizDeviceUpdateInit.size);

                // An empty list is accepted only when IsDeviceV5 returns a value; otherwise init
                // fails with 220010009.
                if (jobBizDeviceUpdateInit.size == 0)
                {
                    if (!_businessService.IsDeviceV5(_deviceVersionUpload.TargetDevice, telnetTrans).HasValue)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220010009));
                        EvleliaExceptionThrowHelper.Throw(220010009);
                    }
                }

                // Must be set before the first ReportProgress, which throws
                // InvalidOperationException on a worker that does not report progress.
                bw.WorkerReportsProgress = true;

                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }

                var list = new ObservableCollection<string>();
                var ls = new List<string>();
                var item = new DeviceVersionUploadItem(_deviceVersionUpload.TargetDevice, String.Empty, String.Empty, list, ls);

                // Rows are added on the UI thread, one per slot with the slot key as the third
                // constructor argument, and the call waits until they exist. This happens before
                // the report at 30 names them by index.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var slot in everyDeviceSpaceList)
                    {
                        item = new DeviceVersionUploadItem(
                            _deviceVersionUpload.TargetDevice,
                            String.Empty, slot.Key, list,
                            ls);
                        DevicesToUpload.Add(item);
                    }
                }));

                // Base name for the rows, "DeviceName(DeviceAddress)", to which the progress
                // handler appends ":" and the slot id.
                jobBizDeviceUpdateInit.deviceName = _deviceVersionUpload.TargetDevice.DeviceName + "(" + _deviceVersionUpload.TargetDevice.DeviceAddress + ")";
                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }
                var slotIDLIst = new List<string>();
                foreach (var slot in everyDeviceSpaceList)
                {
                    slotIDLIst.Add(slot.Key);
                }
                jobBizDeviceUpdateInit.slotIDLIst = slotIDLIst;
                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }

                // Each job-info field must be set before the report whose step reads it:
                // slotIDLIst before 30, deviceType before 50, deviceCuRunFile and path before 70.
                // The step above 70 reads path again.
                bw.ReportProgress(30, _deviceVersionUpload.TargetDevice);
                var type = _businessService.GetDeviceVersion(_deviceVersionUpload.TargetDevice, telnetTrans);
                jobBizDeviceUpdateInit.deviceType = type;
                var curRunFille = _businessService.GetCurrentRunningSoftName(_deviceVersionUpload.TargetDevice, "current", telnetTrans);
                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }
                bw.ReportProgress(50, _deviceVersionUpload.TargetDevice);
                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }
                // Assigned just before the report at 70, which builds the per-slot current
                // software from these two fields.
                jobBizDeviceUpdateInit.deviceCuRunFile = curRunFille;
                jobBizDeviceUpdateInit.path = everyDeviceSpaceList;
                bw.ReportProgress(70, _deviceVersionUpload.TargetDevice);

                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }

                type = _businessService.GetDeviceVersion(_deviceVersionUpload.TargetDevice, telnetTrans);
                bw.ReportProgress(100, _deviceVersionUpload.TargetDevice);

                if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                {
                    telnetTrans.Logout();
                    return;
                }
                }
                catch
                {
                    telnetTrans.Logout();
                    throw;
                }
                // The session is closed before waiting, because the remaining work happens on the
                // UI thread.
                telnetTrans.Logout();
                // Polls every 500 ms until the final progress step sets isFinish, and still
                // honours stop requests while waiting.
                while (!jobBizDeviceUpdateInit.isFinish)
                {
                    if (_businessService.CheckJobUploadStoping(bw, e, _deviceVersionUpload))
                    {
                        telnetTrans.Logout();
                        return;
                    }
                    Thread.Sleep(500);
                    Lgr.Info("循环等待执行完成方法!");
                }

            }
            catch (EvleliaException ex)
            {

                // A EvleliaException passes through unchanged. Anything else is logged and raised
                // again as error 220020002, which DoWork_DeviceUploadInit turns into the result
                // code.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220020002);
            }
        }

     


        /// <summary>
        /// Empties the slot rows and the chosen-file text. InitParam calls it so a reused dialog
        /// does not show the previous device's rows; DeviceUpdateFileName is reset separately
        /// there.
        /// </summary>
        private void ClearPrarm()
        {
            DevicesToUpload.Clear();
            VersionChosen = string.Empty;
        }
        public System.Windows.Input.ICommand OnClosed { get; set; }
    }
}
