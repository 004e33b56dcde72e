/*
 * Upgrades one field device from a BackgroundWorker thread. DeviceUpdate logs in once and keeps
 * that single session, dc, for every later helper call, logging it out on each exit it reaches. It
 * then stages the upgrade file, has the device fetch it over FTP while polling the transfer state,
 * and checks the uploaded size with GetFileSize. When boot start is requested it also installs the
 * file on the selected boards, can set the backup copy, can remove the old current or backup
 * software, and can reboot. The user sees the job through deviceVersionUpload.StepInfo, a growing
 * text built from localized messages, and through ReportProgress percentages, and cancellation is
 * polled between steps. CheckJobStoping is the matching stop test for backup-upload rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using log4net;
using Evlelia.Common.Model;
using Evlelia.Common;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using System.Text.RegularExpressions;
using System.Threading;
using Evlelia.PilotDeployment.Model;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.CustomException;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.Util;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Modules.FtpServerCommon;
using System.IO;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.DeviceCommuniactionModule;

namespace Evlelia.PilotDeployment.Service
{
    partial class PilotDeploymentBusinessService : Service.Interface.IPilotDeploymentBusinessService
    {
        #region 版本上传
        /// <summary>
        /// Returns true only when every step it runs completes, and false when the job is cancelled
        /// or a failure is detected without an exception. Progress rises in fixed steps: 3 and 10
        /// at login, 15 once the boards are read, 16 to 90 (85 on the V5 path when rebooting) while
        /// the transfer runs, then 93, 95 or 98, and 100 at the end. If IsBootStart is false, the
        /// job ends right after the transfer and the remaining flags are ignored.
        /// </summary>
        public bool DeviceUpdate(DataGridItemDeviceVersionUpload deviceVersionUpload, JobBizVersionUpload jobBizVersionUpload,
            BackgroundWorker bw, DoWorkEventArgs e, ObservableCollection<DeviceVersionUploadItem> devicesToUpload,
            string UpdateFile, bool IsSetCurSoftAsBackupSoft, bool IsDelCurSoft, bool IsDelBackupSoft, bool IsReboot, bool IsBootStart)
        {
            bool isLogin = true;
            NewDeviceCommunication dc = null;
            Device device;
            try
            {
                // Logs the board count at entry. It is logged again once the board lists are
                // built, so the two entries can be compared.
                Lgr.Info("DevicesToUpload_5个数" + devicesToUpload.Count);
                //允许工作线程报告进度
                bw.WorkerReportsProgress = true;
                isLogin = true;
                // The target device is passed as the progress userState so the handler can tell
                // which row to update.
                bw.ReportProgress(3, deviceVersionUpload.TargetDevice);

                //开始登录
                deviceVersionUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                // Opens the single command session that the FTP, install, delete and reboot steps
                // below all use.
                dc = LoginDevice(deviceVersionUpload.TargetDevice, false, false, out isLogin);
                //登录失败
                if (dc == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }

                string startPath;
                string testStartDir;

               // Both values are read but not used further in this method.
               startPath = deviceVersionUpload.TargetDevice.DataDirectory();
               testStartDir = deviceVersionUpload.TargetDevice.DeviceName;

                device = deviceVersionUpload.TargetDevice;

                // 检查是否要求停止
                if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                {
                    // Each cancel exit adds the stopping message to StepInfo and logs out the open
                    // session before returning false. After the FTP login, the exits also close
                    // the transfer ports first.
                    deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                    dc.Logout();
                    return false;
                }
                // The same cancel test runs twice more here, with no work between the checks.
                bw.ReportProgress(10, deviceVersionUpload.TargetDevice);


                // 检查是否要求停止
                if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                {
                    deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                    dc.Logout();
                    return false;

                }

                // 检查是否要求停止
                if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                {
                    deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                    dc.Logout();
                    return false;
                }

                #region 集散式软件上传

                // Holds one "board/" directory prefix for each selected board, in the same order
                // as devicesNeedUploadName. The two lists are passed together to the install
                // calls.
                List<String> devicesNeedUpload = new List<String>();

                Lgr.Info("DevicesToUpload_6个数" + devicesToUpload.Count);

                List<String> devicesNeedUploadName = new List<String>();
                //遍历上传板子列表
                foreach (DeviceVersionUploadItem devicesItem in devicesToUpload)
                {
                    // Keeps the text up to and including the first '/', so "x/y" becomes "x/". A
                    // directory with no '/' makes IndexOf return -1, and Substring then throws
                    // ArgumentOutOfRangeException. The general catch at the end turns that into
                    // error 220020003.
                    String devicesItemDir = devicesItem.SelectedVersionUploadDir.Substring(0, devicesItem.SelectedVersionUploadDir.IndexOf('/')) + "/";
                    //去除掉selectDir，得到板名  //存储板名
                    devicesNeedUpload.Add(devicesItemDir);

                    // Keeps the text after the first ':', so "cab:slot2" becomes "slot2". A name
                    // with no ':' is kept whole, because IndexOf returns -1 and the +1 makes the
                    // start index 0.
                    devicesNeedUploadName.Add(devicesItem.DeviceName.Substring(devicesItem.DeviceName.IndexOf(":") + 1));
                    //选中的 板
                    Lgr.Info("要上传的板号：" + devicesItemDir);
                }
                // Reported once both board lists are built, before the file is staged.
                bw.ReportProgress(15, deviceVersionUpload.TargetDevice);
                // 检查是否要求停止
                if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                {
                    deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                    dc.Logout();
                    return false;
                }


                //目标文件夹存在判断，下载的升级软件拷贝临时目录
                DirectoryInfo TargetFolder = new DirectoryInfo(Constants.APP_START_PATH + @"\FtpServerTemp");
                // Creates the FtpServerTemp staging folder under the application start path on
                // first use.
                if (!TargetFolder.Exists)
                {
                    TargetFolder.Create();
                }
                // Takes the bare file name after the last backslash, so "C:\pkg\app.bin" gives
                // "app.bin". A path with no backslash is kept whole. The same name is used for the
                // staged copy, for FTP_Get, for the size query and for the install calls.
                String upLoadedFile = UpdateFile.Substring(UpdateFile.LastIndexOf(@"\") + 1);
                // Overwrites any staged file of the same name left by an earlier run.
                File.Copy(UpdateFile, TargetFolder + @"\" + upLoadedFile, true);

                deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_ftplogin");

                // Null counts as V5 here. Only an explicit false takes the first branch, so any
                // other answer takes the else branch.
                bool? isV5 = IsDeviceV5(device, dc);

                FtpServerCommon ftpServerCommon = FtpServerCommon.instance;
                // The login state is only logged. Neither branch below depends on it.
                NewDeviceCommunication.DeviceCommunicationEnum ftpState = dc.FTP_Login();

                Lgr.Info("ftp登录状态：" + ftpState);
                // Starts at 0 so the status compares can run even when FTP_Get throws before
                // assigning it.
                NewDeviceCommunication.DeviceCommunicationEnum retFtp_Get = 0;
                // The local file length, which is later compared with the size the device reports.
                // It stays 0 on the V5 path, which does no size check.
                long fileLength = 0;

                if (isV5 == false)
                {
                    try
                    {
                        // On this path, control always ends up in the catch below, which polls the
                        // server-side transfer state instead of the device.
                        Lgr.Info("V7升级上传！");
                        //记录升级文件大小
                        FileInfo fileInfo = new FileInfo(UpdateFile);
                        if (!fileInfo.Exists)
                        {
                            _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notexistfile"));
                        }
                        // Reads the length even when the notice above reported that the file is
                        // missing.
                        fileLength = fileInfo.Length;
                        // Any failure starting the transfer closes the data connection for this
                        // device address and logs out of FTP before the error 220030003 is raised.
                        try
                        {
                            //开始传输FTP 服务
                            retFtp_Get = dc.FTP_Get(upLoadedFile, upLoadedFile);
                        }
                        catch (Exception)
                        {
                            Lgr.Error("ftp上传失败");
                            //关HPS端口
                            FtpServerCommon.instance.CloseDataConection(device.DeviceAddress);
                            //关终端端口
                            dc.FTP_Logout();
                            EvleliaExceptionThrowHelper.Throw(220030003);
                        }
                        Lgr.Info("ftp上传状态：" + retFtp_Get);
                        // 检查是否要求停止
                        if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                        {
                            deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                            //关HPS端口
                            FtpServerCommon.instance.CloseDataConection(deviceVersionUpload.TargetDevice.DeviceAddress);
                            //关终端端口
                            dc.FTP_Logout();
                            dc.Logout();
                            return false;

                        }

                        Lgr.Info("ftp状态：" + retFtp_Get);
                        // Answers "y" when the device reports that the target file exists and asks
                        // whether to overwrite it.
                        if (retFtp_Get == NewDeviceCommunication.DeviceCommunicationEnum.FTP_Cover)
                        {
                            retFtp_Get = dc.FTP_IsCover("y");
                        }

                        // Built and thrown on purpose, with the error code the catch below tests
                        // for. This is how the code moves from starting the transfer to polling
                        // it.
                        EvleliaDeviceConnException timeoutException = new EvleliaDeviceConnException(110010009, "w3r");

                        throw timeoutException;

                    }
                    catch (EvleliaDeviceConnException e1)
                    {
                        // Only error code 110010009 starts the polling. Any other connection error
                        // is raised again.
                        Lgr.Info("V7升级上传：出现超时！"); 
                        if (e1.ErrorCode == 110010009) //如果是超时
                        {
                            //进度条
                            int progressValue = 15;
                            //拼接上传中
                            String oldInfo = deviceVersionUpload.StepInfo;
                            // Cycles 0, 1, 2 to show the upload message with no dots, two dots,
                            // then four dots, one frame per poll.
                            int showStep = 0;
                            // Progress stops rising at 90, leaving 93 and above for the install
                            // steps.
                            int maxValue = 90;
                            //获取FTP的ClientTransferState
                            int status = FtpServerCommon.instance.GetClientTransferState(deviceVersionUpload.TargetDevice.DeviceAddress);
                            // Polls the FTP server's record of this device's transfer for as long
                            // as it reports FTPTransfer_Start. Any other value ends the loop.
                            while (status == (int)NewDeviceCommunication.DeviceCommunicationEnum.FTPTransfer_Start)
                            {
                                // Each pass adds 1% and then waits 1.5 s, so going from 15 to the
                                // cap of 90 takes 75 passes, about 112 seconds. Once the cap is
                                // reached, the body skips the cancel check, the progress report
                                // and the pause, and only reads the state again.
                                if (progressValue < maxValue)
                                {
                                    // 检查是否要求停止
                                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                                    {
                                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                                        //关HPS端口
                                        FtpServerCommon.instance.CloseDataConection(deviceVersionUpload.TargetDevice.DeviceAddress);
                                        //关终端端口
                                        dc.FTP_Logout();
                                        dc.Logout();
                                        return false;

                                    }
                                    // Resets the cycle after the four-dot frame so that frame 0 is
                                    // shown again.
                                    if (showStep == 3)
                                    {
                                        showStep = 0;
                                    }
                                    if (showStep == 0)
                                    {
                                        // Each frame rebuilds the text from oldInfo rather than
                                        // appending, so the animation never makes StepInfo grow.
                                        deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile");
                                    }
                                    if (showStep == 1)
                                    {
                                        deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile") + "..";
                                    }
                                    if (showStep == 2)
                                    {
                                        deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile") + "....";
                                    }

                                    showStep++;
                                    progressValue++;
                                    bw.ReportProgress(progressValue, device);

                                    // Sets the polling interval. Because this runs on the worker
                                    // thread, the UI stays responsive.
                                    Thread.Sleep(1500);
                                }

                                status = FtpServerCommon.instance.GetClientTransferState(deviceVersionUpload.TargetDevice.DeviceAddress);

                            }

                            // A state of -1 from the server means the transfer failed. Any other
                            // state that ends the loop is treated as done.
                            if (status == -1) //如果失败
                            {
                                Lgr.Error("V7:ftp上传失败！");
                                //关HPS端口
                                FtpServerCommon.instance.CloseDataConection(deviceVersionUpload.TargetDevice.DeviceAddress);
                                //关终端端口
                                dc.FTP_Logout();
                                dc.Logout();
                                return false;
                            }
                            else //如果成功 再LOGOUT
                            {
                                // Waits one second before logging out of FTP once the transfer has
                                // finished.
                                Thread.Sleep(1000);
                                Lgr.Info("V7升级上传：退出FTP");
                                dc.FTP_Logout();

                                #region
                                //根据大小判断是否成功
                                Lgr.Info("V7升级上传：获取上传文件大小！");
                                // Queries the device for the stored size of the file.
                                int tonlongth = GetFileSize(dc, upLoadedFile);
                                Lgr.Info("V7升级上传：获取上传文件大小！" + tonlongth);
                                // The success line is added only when the sizes match exactly. For
                                // example, 1048576 local bytes against a reported 1048576 matches.
                                // A mismatch, or a size of 0 because nothing could be parsed, is a
                                // failed transfer: the session is closed and the job returns false.
                                if (tonlongth == fileLength)
                                {
                                    Lgr.Info("V7升级上传：获取上传文件大小与文件大小一致");
                                    deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadsuccess");
                                }
                                else
                                {
                                    Lgr.Error("V7:ftp上传失败！");
                                    dc.Logout();
                                    return false;
                                }
                                #endregion
                            }

                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else
                {

                    // V5 path: the device runs the transfer and is polled for its state, with no
                    // server-side polling and no size check.
                    try
                    {
                        // Any failure here is handled as on the other path: close the data
                        // connection, log out of FTP, then raise 220030003.
                        retFtp_Get = dc.FTP_Get(upLoadedFile, upLoadedFile);
                    }
                    catch (Exception)
                    {
                        Lgr.Error("ftp上传失败");
                        //关HPS端口
                        FtpServerCommon.instance.CloseDataConection(device.DeviceAddress);
                        //关终端端口
                        dc.FTP_Logout();
                        EvleliaExceptionThrowHelper.Throw(220030003);
                    }
                    Lgr.Info("ftp上传状态：" + retFtp_Get);
                    // 检查是否要求停止
                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        //关HPS端口
                        FtpServerCommon.instance.CloseDataConection(deviceVersionUpload.TargetDevice.DeviceAddress);
                        //关终端端口
                        dc.FTP_Logout();
                        dc.Logout();
                        return false;
                    }

                    Lgr.Info("ftp状态：" + retFtp_Get);
                    // Confirms the overwrite when the device asks about an existing file.
                    if (retFtp_Get == NewDeviceCommunication.DeviceCommunicationEnum.FTP_Cover)
                    {
                        retFtp_Get = dc.FTP_IsCover("y");
                    }

                    //进度条
                    int progressValue = 15;
                    //日志
                    Lgr.Info("ftp传输状态：" + dc.FTP_GetFileState());
                    //拼接上传中
                    String oldInfo = deviceVersionUpload.StepInfo;
                    // Uses the same dot animation as the other path.
                    int showStep = 0;
                    int maxValue = 90;

                    // When a reboot follows, the cap drops to 85, leaving more of the bar for the
                    // later steps.
                    if (IsReboot)
                    {
                        maxValue = 85;
                    }

                    // Asks the device for the state on every pass. The loop leaves as soon as the
                    // state is anything other than FTPTransfer_Start.
                    while (dc.FTP_GetFileState() == NewDeviceCommunication.DeviceCommunicationEnum.FTPTransfer_Start)
                    {
                        // As on the other path, once the cap is reached the loop keeps asking for
                        // the state without sleeping, checking for cancel or reporting progress.
                        if (progressValue < maxValue)
                        {
                            // 检查是否要求停止
                            if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                            {
                                deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                                //关HPS端口
                                FtpServerCommon.instance.CloseDataConection(deviceVersionUpload.TargetDevice.DeviceAddress);
                                //关终端端口
                                dc.FTP_Logout();
                                dc.Logout();
                                return false;
                            }


                            // Cycles the frames 0, 1, 2.
                            if (showStep == 3)
                            {
                                showStep = 0;
                            }
                            if (showStep == 0)
                            {
                                deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile");
                            }
                            if (showStep == 1)
                            {
                                deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile") + "..";
                            }
                            if (showStep == 2)
                            {
                                deviceVersionUpload.StepInfo = oldInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadfile") + "....";
                            }

                            showStep++;
                            progressValue++;
                            bw.ReportProgress(progressValue, device);

                            // Pauses 1.5 s per progress step, so 15 to 90 takes about 112 seconds,
                            // or about 105 seconds up to 85.
                            Thread.Sleep(1500);
                        }
                    }
                    // The success line is added only after the status test below passes.
                    //如果上传失败
                    if (retFtp_Get == NewDeviceCommunication.DeviceCommunicationEnum.FTP_Fail ||
                        retFtp_Get == NewDeviceCommunication.DeviceCommunicationEnum.FTP_Trans_Fail)
                    {
                        // When the transfer failed, this logs out of FTP and asks the device to
                        // delete the partial file before returning false.
                        dc.FTP_Logout();

                        // The mode string "delete" selects removal in DelCommon; the file was
                        // fetched into the current folder, so the plain delete entry serves.
                        DelCommon("delete", "CentralizedUnstuck", upLoadedFile, dc);

                        Lgr.Error("ftp上传失败！");
                        dc.Logout();
                        return false;
                    }
                    deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploadsuccess");


                    // 检查是否要求停止
                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        dc.Logout();
                        return false;
                    }
                    // Logs out of FTP on success. The command session stays open for the install
                    // steps.
                    dc.FTP_Logout();
                }

                // Without boot start, the job ends here: the row is marked Finished and the
                // session is closed. No install, backup, delete or reboot takes place.
                if (IsBootStart == false)
                {
                    deviceVersionUpload.RunningState = DeviceRunningState.Finished;
                    deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");
                    dc.Logout();
                    return true;
                }
                else
                {
                    //裁决集中站类型
                    DeviceStuckType stuckType = GetDeviceType(device, dc);

                    // The device's stuck type was queried just before this. It decides which
                    // install sequence runs below.
                    bw.ReportProgress(93, deviceVersionUpload.TargetDevice);

                    // The returned list is not read, but the call is made before any install step.
                    List<String> startSoftName = GetCurrentRunningSoftName(device, "current", dc);

                    // Stays false unless the DeviceUpdateOpearate call for the device's stuck type
                    // reports success. It becomes the method's return value.
                    bool isSuccess = false;

                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        dc.Logout();
                        return false;
                    }
                    //如果设置当前运行软件 和备份软件  进度
                    if (IsSetCurSoftAsBackupSoft)
                    {
                        // Progress goes to 95 when a backup step follows, and to 98 otherwise.
                        bw.ReportProgress(95, deviceVersionUpload.TargetDevice);
                    }
                    else
                    {
                        bw.ReportProgress(98, deviceVersionUpload.TargetDevice);
                    }


                    // 检查是否要求停止
                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        dc.Logout();
                        return false;
                    }

                    // The "uploading" line here marks the start of installation.
                    deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_uploading");

                    // A CentralizedUnstuck device installs directly and needs no per-board copy.
                    // The other two cases first copy the file into each board directory.
                    if (stuckType == DeviceStuckType.CentralizedUnstuck)
                    {
                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_setmain");
                        isSuccess = DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "update",
                            "CentralizedUnstuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);
                    }
                    //集中式裁决 or 分散式裁决
                    else if (stuckType == DeviceStuckType.CentralizedStuck || stuckType == DeviceStuckType.DistributedUnstuck)
                    {
                        // 检查是否要求停止
                        if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                        {
                            deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                            dc.Logout();
                            return false;
                        }

                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_copytoall");
                        // Copies the uploaded file once per board prefix in devicesNeedUpload. The
                        // install call below then works on those copies.
                        foreach (String selectDev in devicesNeedUpload)
                        {
                            //要传到对应目录 
                            CopyFile(upLoadedFile, "update", "CentralizedStuckDistributedUnstuck", selectDev, dc);
                        }

                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_setmain");
                        // The mode string "CentralizedStuckDistributedUnstuck" is shared by both
                        // stuck types, so they take the same install path.
                        isSuccess = DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "update",
                            "CentralizedStuckDistributedUnstuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);


                        // On failure, only the finish line is added. The method still continues to
                        // the backup and reboot steps, but the deletes are skipped.
                        if (!isSuccess)
                        {
                            deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_finish");
                        }


                    }
                    else
                    {
                        // 检查是否要求停止
                        if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                        {
                            deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                            dc.Logout();
                            return false;
                        }

                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_copytoall");
                        // A DistributedStuck device, or any type not matched above, also copies to
                        // every board before installing.
                        foreach (String selectDev in devicesNeedUpload)
                        {
                            //要传到对应目录 
                            CopyFile(upLoadedFile, "update", "DistributedStuck", selectDev, dc);
                        }

                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_setmain");
                        // The result decides the return value and whether the reboot branch marks
                        // the row Finished.
                        isSuccess = DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "update",
                            "DistributedStuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);


                        if (!isSuccess)
                        {
                            deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_finish");

                        }

                    }
                    // A failed install keeps the existing current and backup software in place.
                    if (!isSuccess)
                    {
                        IsDelCurSoft = false;
                        IsDelBackupSoft = false;
                    }
                    // 检查是否要求停止
                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        dc.Logout();
                        return false;
                    }


                    //设置备份
                    if (IsSetCurSoftAsBackupSoft)
                    {
                        // Runs the same stuck-type dispatch as the install, but in "backup" mode.
                        // Its result is ignored, so a failed backup does not change isSuccess.
                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_setbackup");
                        GetCurrentRunningSoftName(device, "backup", dc);

                        // The mode strings must match those used for the install, so the backup
                        // reaches the same board layout.
                        if (stuckType == DeviceStuckType.CentralizedUnstuck)
                        {
                            DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "backup",
                                "CentralizedUnstuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);
                        }
                        else if (stuckType == DeviceStuckType.CentralizedStuck || stuckType == DeviceStuckType.DistributedUnstuck)
                        {
                            DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "backup",
                                "CentralizedStuckDistributedUnstuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);
                        }
                        else
                        {
                            DeviceUpdateOpearate(jobBizVersionUpload, devicesNeedUploadName, devicesNeedUpload, "backup",
                                "DistributedStuck", dc, upLoadedFile, deviceVersionUpload.TargetDevice, bw, e, deviceVersionUpload);
                        }
                    }


                    // 检查是否要求停止
                    if (CheckJobUploadStoping(bw, e, deviceVersionUpload))
                    {
                        deviceVersionUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_stopping");
                        dc.Logout();
                        return false;
                    }

                    // The backup-finish line is added even when IsSetCurSoftAsBackupSoft is false.
                    deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_backupfinish");

                    //重启后要删除的成功提示   本次所有删除提示
                    String infoTipsShow = String.Empty;


                    // The current software is read after installing, so this list reflects the
                    // state after the install. Entries have the form "prefix/name", and only the
                    // part after the first '/' is compared.
                    List<String> currentRunningSoftName = GetCurrentRunningSoftName(device, "current", dc);

                    // The reply text to the main install command, kept on the job object by the
                    // install calls. Deletion is cancelled for any running name that appears in
                    // this reply.
                    String returnString = jobBizVersionUpload.commandMainReturn;

                    Lgr.Info("发送命令的回显：" + returnString);


                    //遍历当前运行软件
                    if (IsDeviceV5(deviceVersionUpload.TargetDevice, dc) == false)
                    {


                        // Only on devices that IsDeviceV5 reports as not V5. If the reply names a
                        // current file, deleting the current software would remove the file just
                        // installed, so IsDelCurSoft is cleared and a notice is queued.
                        foreach (String taskItem in currentRunningSoftName)
                        {
                            // Clearing the flag on the first match means at most one notice is
                            // added, even when several names match.
                            if (returnString.Contains(taskItem.Substring(taskItem.IndexOf("/") + 1)))
                            {
                                if (IsDelCurSoft == true)
                                {
                                    //判断是否带输入的文件替换了当前与备份
                                    infoTipsShow += LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_filerepeat");
                                    IsDelCurSoft = false;
                                }
                            }
                        }
                    }
                    // Only the first current entry is compared with the uploaded name. An empty
                    // list leaves an empty string, which a file name from a path will not equal.
                    String currentRunningFile = String.Empty;
                    if (currentRunningSoftName.Count > 0)
                    {
                        currentRunningFile = currentRunningSoftName.First();
                        currentRunningFile = currentRunningFile.Substring(currentRunningFile.IndexOf("/") + 1);
                    }


                    // The same protection applies on every device version: if the uploaded file is
                    // now the current one, it is not deleted.
                    if (upLoadedFile == currentRunningFile)
                    {
                        if (IsDelCurSoft == true)
                        {
                            infoTipsShow += LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_filerepeat");
                            IsDelCurSoft = false;
                        }
                    }

                    //重启后要删除的运行软件
                    if (IsDelCurSoft == true)
                    {

                        // The old current software is deleted only when no check above cleared the
                        // flag.
                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_delcurrun");
                        // Read again just before deleting. The delete runs only if the device
                        // reports at least one current entry.
                        List<String> currentStartSoftName = GetCurrentRunningSoftName(device, "current", dc);
                        if (currentStartSoftName.Count > 0)
                        {
                            //策略主程序重启   设备主程序不需要，有执行结果显示。
                            deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_delcurmain");
                            // A failed delete is only logged. The job goes on to the backup
                            // cleanup and the reboot.
                            try
                            {
                                DelCurOrBackupStartSoft(device, currentStartSoftName, dc);
                            }
                            catch (Exception)
                            {
                                Lgr.Error("删除运行软件失败！1");
                            }


                        }
                    }

                    //重启后要删除的备份软件
                    List<String> backupRunningSoftName = GetCurrentRunningSoftName(device, "backup", dc);

                    // The same command reply is reused to protect the backup entries.
                    String mainCommandReturn = jobBizVersionUpload.commandMainReturn;

                    // Repeats the reply check for the backup list. A second notice is joined to
                    // the first with a comma.
                    if (IsDeviceV5(deviceVersionUpload.TargetDevice, dc) == false)
                    {
                        foreach (String taskItem in backupRunningSoftName)
                        {
                            // Compares the part after the first '/', as for the current list.
                            if (mainCommandReturn.Contains(taskItem.Substring(taskItem.IndexOf("/") + 1)))
                            {
                                if (IsDelBackupSoft == true)
                                {
                                    //判断是否带输入的文件替换了当前与备份
                                    if (infoTipsShow != String.Empty)
                                    {

                                        infoTipsShow += "," + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_backupfilerepeat");
                                    }
                                    else
                                    {
                                        infoTipsShow += LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_backupfilerepeat");
                                    }
                                    IsDelBackupSoft = false;
                                }
                            }
                        }
                    }
                    // Only the first backup entry is compared. An empty list leaves an empty
                    // string.
                    String bBackupRunningFile = String.Empty;
                    if (backupRunningSoftName.Count > 0)
                    {
                        bBackupRunningFile = backupRunningSoftName.First();
                        bBackupRunningFile = bBackupRunningFile.Substring(bBackupRunningFile.IndexOf("/") + 1);
                    }


                    // If the uploaded file is now the backup copy, deleting the backup is
                    // cancelled, and the notice is added only if the flag was still set.
                    if (upLoadedFile.Equals(bBackupRunningFile))
                    {
                        if (IsDelBackupSoft == true)
                        {
                            //判断是否带输入的文件替换了当前与备份
                            if (infoTipsShow != String.Empty)
                            {

                                infoTipsShow += "," + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_backupfilerepeat");
                            }
                            else
                            {
                                infoTipsShow += LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_backupfilerepeat");
                            }
                            IsDelBackupSoft = false;
                        }
                    }


                    //重启后要删除的备份软件
                    if (IsDelBackupSoft == true)
                    {
                        // Deletes the old backup only if no check cleared IsDelBackupSoft, and
                        // only if the device still lists a backup entry.
                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_delbackuprun");
                        List<String> backupStartSoftNames = GetCurrentRunningSoftName(device, "backup", dc);
                        if (backupStartSoftNames.Count > 0)
                        {
                            deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_delcurback");
                            try
                            {
                                DelCurOrBackupStartSoft(device, backupStartSoftNames, dc);
                            }
                            catch (Exception)
                            {
                                Lgr.Error("删除运行软件失败！2");
                            }


                        }
                    }

                    // All queued notices appear together in a single message, and only if at least
                    // one was added.
                    if (infoTipsShow != String.Empty)
                    {
                        _notifyService.ShowInfo(infoTipsShow);
                    }

                    //不需要重启
                    if (IsReboot == false)
                    {

                        // Without a reboot, the bar reaches 100 but RunningState is not set to
                        // Finished here.
                        bw.ReportProgress(100, deviceVersionUpload.TargetDevice);
                    }
                    else
                    {
                        // The reboot uses the device and the notify service, not the open session.
                        deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_reboot");

                        // The reboot-success line below is added only when RebootDevice returns true.
                        bool rebootSucc = RebootDevice(device, _notifyService);

                        if (rebootSucc)
                        {
                            deviceVersionUpload.StepInfo = deviceVersionUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootsuccess");
                        }

                        // The row is marked Finished, and the bar is set to 100, only when both
                        // the install and the reboot succeeded. Otherwise it falls through to the
                        // shared logout below.
                        if (isSuccess)
                        {
                            if (rebootSucc)
                            {
                                deviceVersionUpload.RunningState = DeviceRunningState.Finished;

                                dc.Logout();

                                bw.ReportProgress(100, deviceVersionUpload.TargetDevice);
                                return isSuccess;

                            }
                        }
                    }

                    // The shared exit for the boot-start path: it logs out and returns the install
                    // result.
                    dc.Logout();
                    return isSuccess;
                }
                #endregion
            }
            catch (EvleliaDeviceConnException evleliaDeviceConnException)
            {
                // Connection errors are caught first and raised again with their own code and
                // reason.
                Lgr.Error(evleliaDeviceConnException.ErrorCode);
                if (dc != null) dc.Logout();
                EvleliaExceptionThrowHelper.Throw(evleliaDeviceConnException.ErrorCode, evleliaDeviceConnException.Reason);
                return false;
            }
            catch (EvleliaException ex)
            {
                // Other EvleliaExceptions are logged with a generic message and rethrown as they
                // are.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_deviceuploadfail"));
                if (dc != null) dc.Logout();
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception, such as a bad Substring index or an I/O error while staging
                // the file, is logged in full and becomes error 220020003.
                Lgr.Error(ex.ToString());
                if (dc != null) dc.Logout();
                EvleliaExceptionThrowHelper.Throw(220020003);
                return false;
            }
        }

        /// <summary>
        /// Returns the size the device reports for a file, or 0 when the listing does not match.
        /// The result is compared with the local length in DeviceUpdate.
        /// </summary>
        private int GetFileSize(NewDeviceCommunication dc, String name)
        {
            //得到文件大小
            String retValue = dc.ExecCmd("dir " + name, 20);
            // Matches a listing line such as "-rwx-   1048576 Mar ...", with letters between
            // dashes, then spaces, the size, spaces and a word. It captures 1048576.
            Regex prItem = new Regex(@"-[a-zA-Z]+-\s+([0-9]+)\s+[a-zA-Z]+.*");

            if (prItem.IsMatch(retValue))
            {
                // int.Parse throws OverflowException for sizes above int.MaxValue, about 2 GB.
                // That exception reaches DeviceUpdate's general catch.
                int num = int.Parse(prItem.Match(retValue).Groups[1].ToString());

                return num;
            }
            else
            {
                // 0 also counts as a size, so an unmatched reply makes the later compare fail
                // unless the local file is empty.
                return 0;
            }


        }

        /// <summary>
        /// 检查是否要求停止升级设备
        /// </summary>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="dg"></param>
        /// <returns></returns>
        public bool CheckJobStoping(BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload dg)
        {
            // Either stop condition sets e.Cancel, so the worker's completion reports the run as
            // cancelled.
            try
            {
                // Stops on a cancel request from the worker, or when the row itself has been put
                // into InitStopped.
                if (bw.CancellationPending || dg.RunningState == DeviceBackupState.InitStopped)
                {
                    e.Cancel = true;
                    return true;
                }
                return false;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_checkstopfail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                // Unexpected errors become 220020003. The return after it is reached only if the
                // helper returns without throwing.
                EvleliaExceptionThrowHelper.Throw(220020003);
                return false;
            }
        }
        #endregion
    }

}
