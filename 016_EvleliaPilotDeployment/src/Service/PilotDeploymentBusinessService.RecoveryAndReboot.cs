/*
 * Restores a saved switch configuration and reboots switches, reporting progress through a
 * BackgroundWorker and a per-device StepInfo text. BackupRecovery logs in, finds the device's
 * entry in the upload list, and stages the file in a local FtpServerTemp folder. It then has the
 * device fetch the file over FTP and, when a startup configuration is wanted, applies it in the
 * way GetDeviceType reports for the device's stacking layout. Optionally it deletes the current
 * configuration and reboots. DoWork_DeviceReboot wraps RebootDevice, which sends the configured
 * reboot command and answers the save, overwrite, file-name and confirmation prompts using regex
 * patterns read through GetXmlValue. All device I/O goes through one NewDeviceCommunication
 * session per call.
 */
using GalaSoft.MvvmLight.Ioc;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.PilotDeployment.Service.Interface;

using log4net;
using log4net.Config;


using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace Evlelia.PilotDeployment.Service
{
    partial class PilotDeploymentBusinessService: IPilotDeploymentBusinessService
    {
        /// <summary>
        /// Returns true when the upload, or the upload plus recovery and optional reboot,
        /// succeeded, and false when a stacking branch or an unknown device type ends without
        /// success. Failures surface mostly as exceptions raised through
        /// EvleliaExceptionThrowHelper. isSelect asks for the current configuration to be deleted
        /// after recovery. isBackup is passed through to RecoveryFile. IsStartCfg false stops after
        /// the FTP upload. Progress is reported as 3..100 with the Device as user state, so the
        /// worker's ProgressChanged handler can tell devices apart.
        /// </summary>
        public bool BackupRecovery(
            List<DataGridItemDeviceBackupUpload> deviceList,
            JobBizCfgRecovery jobBizCfgRecovery,
            BackgroundWorker bw,
            DoWorkEventArgs e,
            ObservableCollection<DeviceConfigUploadItem> deviceConfigUploadItemList,
            bool isSelect,
            bool isBackup,
            DataGridItemDeviceBackupUpload deviceBackupUpload,
            bool isReboot,
            bool IsStartCfg
            )
        {
            // Declared outside the try so the catch blocks and every exit path share the same
            // session.
            NewDeviceCommunication dc = null;

            try
            {
                Device device;
                bool isStuck;
                device = jobBizCfgRecovery.device;

                // ReportProgress throws InvalidOperationException unless this flag is set, so it
                // is switched on before the first report.
                bw.WorkerReportsProgress = true;      

                deviceBackupUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                // isStuck is filled by the login but is not used further in this method.
                dc = LoginDevice(device, false, false ,out isStuck);
                if (dc == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                // The progress loops only pace the UI. Each step sleeps 100 ms, so this block adds
                // about 0.8 s, and the later blocks add 2 s and 2.5 s.
                for (int k = 3; k <= 10; k++)
                {
                    System.Threading.Thread.Sleep(100);
                    bw.ReportProgress(k, device);
                }

                DirectoryInfo info = new DirectoryInfo(jobBizCfgRecovery.device.DataDirectory());
                string devName = jobBizCfgRecovery.device.DeviceName;

                deviceBackupUpload.StepInfo += "\n"+LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_getdeviceinfo");
                string filePath = "";
                string cfgFileToUpload = "";
                string curCfgFileName = "";
                string deviceConfigUploadItemSerial = "";
                // When several items match both address and name, the last one wins. When none
                // match, all four strings stay empty and the File.Copy below fails, which ends in
                // the generic catch as error 220020001.
                foreach (var item in deviceConfigUploadItemList)
                {
                    if (item.TargetDevice.DeviceAddress == device.DeviceAddress && item.TargetDevice.DeviceName == device.DeviceName)
                    {
                        filePath = item.CfgFilePath;
                        cfgFileToUpload = item.CfgFileToUpload;
                        curCfgFileName = item.CurCfgFileName;
                        deviceConfigUploadItemSerial = item.ItemSerial;
                    }
                }
                // Compares the chosen file with the current file name after its first slash. For
                // example, "x:/a.cfg" becomes "a.cfg". A name with no slash is compared whole,
                // because IndexOf gives -1 and the start becomes 0. On a match, isSelect is
                // cleared so the later DeleteCurrentConfigCfg step cannot remove the file being
                // restored.
                if (cfgFileToUpload == curCfgFileName.Substring(curCfgFileName.IndexOf("/")+1))
                {
                    if (isSelect)
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filerepeat"), "通知");
                        isSelect = false;
                    }
                }
                for (int i = 11; i <= 30; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    bw.ReportProgress(i, device);
                }
                List<string> recoveryDeviceAndRespectiveCfgList = new List<string>();
                // Collects the board prefix of every upload item with the same serial and device
                // address. For example, "1/abc.cfg" gives "1/". The stacked branches later copy
                // the file to each of these prefixes. Each SelectedFileUploadDir is expected to
                // contain a slash.
                foreach (var item in deviceConfigUploadItemList)
                {
                    if (deviceConfigUploadItemSerial.Equals(item.ItemSerial) && device.DeviceAddress.Equals(item.TargetDevice.DeviceAddress))
                    {
                        string userClick = item.SelectedFileUploadDir.Substring(0, item.SelectedFileUploadDir.IndexOf('/')) + "/";
                        recoveryDeviceAndRespectiveCfgList.Add(userClick);
                        Lgr.Info("恢复：上传的板号有：" + userClick);
                    }
                }
                for (int j = 31; j <= 55; j++)
                {
                    System.Threading.Thread.Sleep(100);
                    bw.ReportProgress(j, device);
                }

                // Files are staged under the application start path. Copying with overwrite true
                // means a rerun replaces an earlier staged file of the same name.
                DirectoryInfo ftpServerFileTempDir = new DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");
                if (!ftpServerFileTempDir.Exists)
                {
                    ftpServerFileTempDir.Create();
                }

                File.Copy(filePath, ftpServerFileTempDir + "\\" + cfgFileToUpload, true);

                string telnetPwd = "";
                // Telnet and SSH sessions are raised to level-3 privilege with the admin password
                // before the FTP commands. Any other connection type continues without it.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Telnet:
                        telnetPwd = device.ConnectionTelnet().AdminPassword;
                        dc.GetLevel3Privilege(telnetPwd);
                        break;
                    case ConnectionType.SSH:
                        telnetPwd = device.ConnectionSsh().AdminPassword;
                        dc.GetLevel3Privilege(telnetPwd);
                        break;
                    default:
                        break;
                }

                //用户登录FTP服务器
                NewDeviceCommunication.DeviceCommunicationEnum status = dc.FTP_Login();
                Lgr.Info("ftp登录状态" + status);

                NewDeviceCommunication.DeviceCommunicationEnum isSuccess = NewDeviceCommunication.DeviceCommunicationEnum.Unknown;
                //上传文件到设备 只需要文件名
                try
                {
                    bool isContain = false;
                    // Each character of the file name is tested against this pattern on its own,
                    // so the pattern needs no anchors.
                    string CharString = "[0-9a-zA-Z]|-|_|!|@|\\$|%|\\^|&|\\(|\\)|\\+|=|;|,|`|\\.";
                    Regex regChar = new Regex(CharString);
                    // Drops the last four characters, the extension such as ".cfg", so only the
                    // base name is checked. Names shorter than four characters throw here and end
                    // in the catch below.
                    string substrFtp = cfgFileToUpload.Substring(0, cfgFileToUpload.Length - 4);
                    foreach (char c in substrFtp)
                    {

                        // A character that takes two bytes in the system ANSI code page, such as a
                        // CJK or full-width character, marks the name for renaming.
                        if (2 * c.ToString().Length == Encoding.Default.GetByteCount(c.ToString()))
                        {
                            isContain = true;
                            break;
                        }
                        if (!regChar.IsMatch(c.ToString()))
                        {
                            isContain = true;
                            break;
                        }
                    }
                    if (isContain)
                    {
                        // The renamed file keeps the name from one character before the device
                        // address onward. For example, "核心(A)_cfg.cfg", where A is the address,
                        // becomes "(A)_cfg.cfg". The staged copy is duplicated under that name so
                        // that FTP_Get finds it, and cfgFileToUpload is updated for every later
                        // step.
                        string tempStrFtp = cfgFileToUpload.Substring(cfgFileToUpload.IndexOf(device.DeviceAddress) - 1);
                        File.Copy(ftpServerFileTempDir + "\\" + cfgFileToUpload, ftpServerFileTempDir + "\\" + tempStrFtp, true);
                        isSuccess = dc.FTP_Get(tempStrFtp, tempStrFtp);
                        cfgFileToUpload = tempStrFtp;
                        deviceBackupUpload.StepInfo += "\n上传文件中含有全角字符，将上传文件名改为" + tempStrFtp;
                    }
                    else
                    {
                        isSuccess = dc.FTP_Get(cfgFileToUpload, cfgFileToUpload);
                    }



                }
                catch (Exception)
                {
                    Lgr.Error("ftp上传失败");
                    FtpServerCommon.instance.CloseDataConection(device.DeviceAddress);
                    dc.FTP_Logout();
                    EvleliaExceptionThrowHelper.Throw(220030003);

                }
                Lgr.Info("ftp上传状态" + isSuccess);
                // When the fetch reports Is, FTP_IsCover is answered "y", and its result replaces
                // isSuccess for the failure check below.
                if (isSuccess == NewDeviceCommunication.DeviceCommunicationEnum.Is)
                {
                    isSuccess = dc.FTP_IsCover("y");
                }

                deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_copyrecoverycfg");
                int n = 55;
                // While the transfer reports Success, progress creeps from 56 up to a cap of 60
                // with 200 ms between steps.
                while (dc.FTP_GetFileState() == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                {
                    if (n < 60)
                    {
                        n = n + 1;
                        bw.ReportProgress(n, device);
                        System.Threading.Thread.Sleep(200);
                    }
                }
                // Either an Error file state or a Failed fetch counts as failure. FTP is logged
                // out and DelCommon removes the partly uploaded file from the device before error
                // 220010004 is raised.
                if (dc.FTP_GetFileState() == NewDeviceCommunication.DeviceCommunicationEnum.Error || isSuccess == NewDeviceCommunication.DeviceCommunicationEnum.Failed)
                {
                    dc.FTP_Logout();
                    DelCommon("delete", "CentralizedUnstuck", cfgFileToUpload, dc);
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010004));
                    EvleliaExceptionThrowHelper.Throw(220010004);
                    return false;
                }


                Lgr.InfoFormat("恢复：上传文件{0}成功！", cfgFileToUpload);
                //用户退出FTP服务器 
                dc.FTP_Logout();

                // Without IsStartCfg the job ends after the upload. Nothing is recovered, deleted
                // or rebooted, and the row is marked Finished.
                if (!IsStartCfg)
                {
                    deviceBackupUpload.RunningState = DeviceBackupState.Finished;
                    deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionuploadsuccess");
                    dc.Logout();
                    return true;
                }
                // The stacking layout chosen here decides the path taken. An unstacked centralized
                // device is recovered directly. A distributed stacked device first gets the file
                // copied to each board prefix. The other two layouts share one path. A type
                // outside these cases falls through to return false.
                DeviceStuckType dst = GetDeviceType(device, dc);
                deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_beginrecovery");
                switch (dst)
                {
                    //集中不堆叠
                    case DeviceStuckType.CentralizedUnStuck:
                        // In this branch RecoveryFile runs before the progress loop, and its
                        // result is combined with the reboot result below.
                        var unstuckRecovered = RecoveryFile(cfgFileToUpload, "recovery","CentralizedUnstuck", dc, isBackup);
                        for (int j = 61; j <= 100; j++)
                        {
                            System.Threading.Thread.Sleep(100);
                            bw.ReportProgress(j, device);
                        }
                        // Failure to delete the current configuration is only logged, so recovery
                        // still counts as done.
                        if (isSelect)
                        {
                            deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_deletecurcfg");
                            try
                            {
                                DeleteCurrentConfigCfg(device, dc);
                            }
                            catch (Exception)
                            {
                                Lgr.Error("删除当前配置文件失败！1");
                            };
                        }
                        // The session is closed before rebooting because the reboot overload used
                        // here takes only the device and the notify service.
                        dc.Logout();
                        deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_recoveryfinish");
                        if (isReboot)
                        {
                            Lgr.Info("集中不堆叠需要重启 ");
                            deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_reboot");
                            var unstuckRebooted = RebootDevice(device, _notifyService);
                            if (unstuckRebooted) deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootsuccess");
                            // Only the combination of recovery and reboot both succeeding marks
                            // the row Finished. Otherwise the break leaves the switch and the
                            // method returns false.
                            if(unstuckRecovered && unstuckRebooted)
                            {
                                deviceBackupUpload.RunningState = DeviceBackupState.Finished;
                                return true;
                            }
                            else 
                            {
                                break;
                            }

                        }
                        else
                        {
                            return unstuckRecovered;
                        }
                    //分布堆叠
                    case DeviceStuckType.Distributedstuck:
                        for (int j = 61; j <= 70; j++)
                        {
                            System.Threading.Thread.Sleep(100);
                            bw.ReportProgress(j, device);
                        }
                        // Each board prefix gathered earlier receives its own copy of the uploaded
                        // file before the file is applied as the startup configuration.
                        foreach (var item in recoveryDeviceAndRespectiveCfgList)
                        {
                            CopyFile(cfgFileToUpload, "recovery", "DistributedStuck", item, dc);
                        }
                        bool distributedRecovered = RecoveryFile(cfgFileToUpload, "recovery","DistributedStuck", dc, isBackup);
                        for (int j = 71; j <= 100; j++)
                        {
                            System.Threading.Thread.Sleep(100);
                            bw.ReportProgress(j, device);
                        }
                        if (isSelect)
                        {
                            deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_deletecurcfg");
                            try
                            {
                                DeleteCurrentConfigCfg(device, dc);
                            }
                            catch (Exception)
                            {
                                Lgr.Error("删除当前配置文件失败！2");
                            };
                        }

                        dc.Logout();
                        deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_recoveryfinish");
                        if (isReboot)
                        {
                            Lgr.Info("分布堆叠需要重启 ");
                            deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_reboot");
                            var distributedRebooted = RebootDevice(device, _notifyService);
                            if (distributedRebooted) deviceBackupUpload.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootsuccess");
                            
                            // Same rule as the unstacked branch: both results must be true for
                            // Finished. Otherwise the switch exits to the final return false.
                            if (distributedRecovered && distributedRebooted)
                            {
                                deviceBackupUpload.RunningState = DeviceBackupState.Finished;
                                return true;
                            }
                            else 
                            {
                                break;
                            }
                        }
                        else
                        {
                            return distributedRecovered;
                        }

                    //集中堆叠、分布不堆叠
                    case DeviceStuckType.CentralizedStuck:
                    case DeviceStuckType.DistributedUnstuck:

                        foreach (var item in deviceConfigUploadItemList)
                        {
                            if (deviceConfigUploadItemSerial.Equals(item.ItemSerial))
                            {
                                string selectedFileUploadDir =  item.SelectedFileUploadDir;
                                
                                break;
                            }
                        }
                        for (int j = 61; j <= 70; j++)
                        {
                            System.Threading.Thread.Sleep(100);
                            bw.ReportProgress(j, device);
                        }
                        // Centralized-stacked and distributed-unstacked devices share this path.
                        // The file is copied to each selected board prefix, then applied with the
                        // same layout label.
                        foreach (var item in recoveryDeviceAndRespectiveCfgList)
                        {
                            CopyFile(cfgFileToUpload, "recovery","CentralizedStuckDistributedUnstuck", item, dc);
                        }
                        for (int j = 71; j <= 80; j++)
                        {
                            System.Threading.Thread.Sleep(100);
                            bw.ReportProgress(j, device);
                        }

                        deviceBackupUpload.StepInfo +="\n"+ LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_recoveryfinish");
                        bool centralizedRecovered = RecoveryFile(cfgFileToUpload, "recovery","CentralizedStuckDistributedUnstuck", dc, isBackup);
                        Lgr.Info("恢复成功！");
                        
                        if (isSelect)
                        {
                            deviceBackupUpload.StepInfo += "\n"+ LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_step_deletecurcfg");
                            try
                            {
                                DeleteCurrentConfigCfg(device, dc);
                            }
                            catch (Exception)
                            {
                                Lgr.Error("删除当前配置文件失败！3");
                            };
                        }
                        dc.Logout();
                        if (isReboot)
                        {
                            Lgr.Info("集中堆叠分布不堆叠需要重启 ");
                            deviceBackupUpload.StepInfo += "\n"+ LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_reboot");
                            var centralizedRebooted = RebootDevice(device, _notifyService);
                            if (centralizedRebooted) deviceBackupUpload.StepInfo += "\n"+ LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootsuccess");
                            if (centralizedRecovered && centralizedRebooted)
                            {
                                deviceBackupUpload.RunningState = DeviceBackupState.Finished;
                                return true;
                            }
                            // When recovery or reboot was not both successful, progress is still
                            // driven to 100 before this branch returns.
                            for (int j = 81; j <= 100; j++)
                            {
                                System.Threading.Thread.Sleep(100);
                                bw.ReportProgress(j, device);
                            }
                            return false;
                        }
                        else
                        {
                            return centralizedRecovered;
                        }
                }
                // Reached only by the break statements above or by a device type that no case
                // handles.
                return false;

            }
            catch (EvleliaDeviceConnException cEx)
            {
                Lgr.Error(cEx.ErrorCode);
                if (dc != null) dc.Logout();
                EvleliaExceptionThrowHelper.Throw(cEx.ErrorCode, cEx.Reason);
                return false;
            }
            catch (EvleliaException cEx)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuprecoveryfail"));
                if (dc != null) dc.Logout();
                throw cEx;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                if (dc != null) dc.Logout();
                EvleliaExceptionThrowHelper.Throw(220020001);
                return false;
            }
        }
        #region  程序

        #region 作业的主方法
        /// <summary>
        /// 作业的主方法（在后台线程中运行）
        /// </summary>
        public JobResult DoWork_DeviceReboot(JobBizDeviceReboot jobBizDeviceReboot, BackgroundWorker bw, DoWorkEventArgs e, INotifyService notifyService, DataGridItemDeviceRebootDevice rebootDevice)
        {
            #region 0、初始化返回结果

            // ErrorCode 0 means success and -1 means failure. Callers read ErrorDesc only when it
            // is -1.
            var rs = new JobResult { ErrorCode = 0 };
            #endregion
            bool isExistStuckCommand;
            #region 2、重启设备
            try
            {
                // A false result, meaning no success echo was matched, becomes a failed JobResult
                // with a localized description rather than an exception.
                isExistStuckCommand = RebootDevice(jobBizDeviceReboot.device, bw, e, notifyService, rebootDevice);
                if (!isExistStuckCommand)
                {
                    rs.ErrorCode = -1;
                    rs.ErrorDesc = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_returnNoMatch");
                    return rs;
                }
            }
            catch (EvleliaDeviceConnException cEx)
            {
                Lgr.Error(cEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(cEx.ErrorCode, cEx.Reason);
            }
            catch (EvleliaException cEx)
            {
                // The error code is found by searching the message text. An exception whose
                // message contains 110010009 is reported as success, the same code RebootDevice
                // treats as a completed reboot.
                if (cEx.Message.Contains(110010009.ToString()))
                {
                    rs.ErrorCode = 0;
                    return rs;
                }
                else
                {                    
                    rs.ErrorCode = -1;
                    rs.ErrorDesc = cEx.Message;
                    return rs;
                }
            }
            catch (Exception ex)
            {
                rs.ErrorCode = -1;
                rs.ErrorDesc = ex.ToString();
                return rs;

            }
            #endregion
            return rs;
        }

        /// <summary>
        /// Returns true when the device either stops answering after confirmation or echoes one of
        /// the configured success patterns. It returns false when no success pattern matches, or
        /// when the save step answers with the command-not-found pattern. All commands and prompt
        /// patterns come from the "reboot" section read by GetXmlValue, so each of the command,
        /// saveCfg, overwrite and config keys must exist there.
        /// </summary>
        public Boolean RebootDevice(Device device, BackgroundWorker bw, DoWorkEventArgs e, INotifyService notifyService, DataGridItemDeviceRebootDevice rebootDevice)
        {
            bool isStuck = true;
            NewDeviceCommunication dc = null;
            try
            {
                rebootDevice.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                // The two true arguments differ from BackupRecovery's login. isStuck from here
                // chooses the error code raised when the reboot command is rejected.
                dc = LoginDevice(device, true, true, out isStuck);
                if (dc == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }

                rebootDevice.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_step_beginreboot");
                string command = GetXmlValue("reboot", "", "command").FirstOrDefault();
                // Line breaks stored with the command in the configuration are removed so that a
                // single command line is sent.
                command = command.Replace("\r\n", "").ToString().Trim();
                string rebootRtnValue = dc.ExecCmd(command, 20);
                // The device echoes this text when it does not recognise the command. A stacked
                // login raises 220000039 with the command text, and an unstacked one raises
                // 220000038.
                if (rebootRtnValue.Contains("command found at '^' position")) 
                {
                    dc.Logout();
                    if (!isStuck)
                    {
                        Lgr.Error(220000038);
                        EvleliaExceptionThrowHelper.Throw(220000038);
                    }

                    Lgr.Error(220000039);

                    EvleliaExceptionThrowHelper.Throw(220000039, command);
                }

                string saveCfg = GetXmlValue("reboot", "", "saveCfg").FirstOrDefault().Trim();
                Regex r = new Regex(saveCfg);
                string command3Return = "";
                // The saveCfg pattern detects that the device is asking whether to save the
                // running configuration before rebooting.
                if (r.IsMatch(rebootRtnValue))
                {
                    DateTime nowDateTime = DateTime.Now;
                    string picPath = nowDateTime.ToString("yyyyMMddHHmmss");
                    string newFileName = "";
                    // The file name is DeviceName(address)_current_<14-digit timestamp>.cfg. Only
                    // a COM connection without an address uses the port instead, for example
                    // "SW1(COM3)_current_….cfg".
                    if (device.ConnectionType == ConnectionType.COM)
                    {
                        if (!string.IsNullOrEmpty(device.DeviceAddress))
                        {
                            newFileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + picPath + ".cfg";
                        }
                        else
                        {
                            newFileName = device.DeviceName + "(" + device.ConnectionCom().Port + ")_current_" + picPath + ".cfg";
                        }
                    }
                    else
                    {
                        newFileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + picPath + ".cfg";
                    }
                    string info = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_savecfg"), device.DeviceName, newFileName);
                    bool isSaveConfig = false;
                    // The dialog must run on the UI thread because this method runs on the worker.
                    // Dispatcher.Invoke is synchronous, so isSaveConfig is set before it is read
                    // below. The dialog counts down 10000 ms.
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        isSaveConfig = _notifyService.ShowConfirmWithCountDown(info, "请确认", null, 10000);
                    }));

                    //是否需要保存重启
                    if (isSaveConfig)
                    {
                        rebootDevice.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_step_savecfg");
                        //确认保存
                        command3Return = dc.ExecCmd("y", 20);

                        // If answering "y" brings back the command-not-found echo, an error is
                        // shown and the method returns false without rebooting.
                        Regex rMsgSaveCfgtimeOut = new Regex("command found at.*position");
                        if (rMsgSaveCfgtimeOut.IsMatch(command3Return))
                        {
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_operatetimeout"), "错误");
                            dc.Logout();
                            return false;
                        }
                        // Newlines are removed so the single-line prompt patterns can match output
                        // that the device wrapped over several lines.
                        command3Return = command3Return.Replace("\n", "");
                        string overwrite = GetXmlValue("reboot", "", "overwrite").FirstOrDefault();
                        r = new Regex(overwrite.Trim());
                        // An overwrite prompt is confirmed with another "y", and the config prompt
                        // check then runs on that newer reply.
                        if (r.IsMatch(command3Return))
                        {
                            command3Return = dc.ExecCmd("y", 20);
                        }
                        command3Return = command3Return.Replace("\n", "");
                        string config = GetXmlValue("reboot", "", "config").FirstOrDefault();

                        r = new Regex(config.Trim());
                        // When the device asks for a file name, the generated name is sent. Its
                        // reply replaces rebootRtnValue, so the reboot confirmation prompt is
                        // searched in that text. If the prompt does not appear, the original reply
                        // to the reboot command is kept.
                        if (r.IsMatch(command3Return))
                        {
                            rebootRtnValue = dc.ExecCmd(newFileName, 20);
                        }
                    }
                    else
                    {
                        // Declining the save answers "n", and the device's reply is then checked
                        // for the reboot confirmation prompt.
                        rebootRtnValue = dc.ExecCmd("n", 20);
                    }
                }

                List<string> rebootConfirmSuccessList = GetXmlValue("reboot", "", "confirm");
                string rs = "";
                bool confirmSent = false;
                // Only the first confirmation pattern that matches is answered. The "y" uses a
                // short timeout of 3 because the device may drop the session as it starts
                // rebooting.
                foreach (var item in rebootConfirmSuccessList)
                {
                    r = new Regex(item);
                    if (r.IsMatch(rebootRtnValue))
                    {
                        rebootDevice.StepInfo +="\n"+  LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_step_reboot");
                        Lgr.Info("匹配到重启确认命令：" + item);
                        confirmSent = true;
                         rs = dc.ExecCmd("y", 3);
                        break;
                    }

                }

                if (!confirmSent)
                {
                    dc.Logout();
                    return false;
                }
                Lgr.Info("reboot回显：" + rs);
                // An empty echo after the final "y" is taken as a successful reboot, and the
                // session is closed before returning.
                if (rs.Equals(string.Empty) || rs.Equals(""))
                {
                    dc.Logout();
                    Lgr.Info("匹配空回显，已断开连接！");
                    return true;
                }
                List<string> rebootSuccessList = GetXmlValue("reboot", "", "success");
                // Each success pattern is trimmed before use, and the first one that matches the
                // echo ends the method with success.
                foreach (var item in rebootSuccessList)
                {
                    Lgr.Info("要匹配的成功回显：" + item);
                    r = new Regex(item.Trim());
                    if (r.IsMatch(rs))
                    {
                        dc.Logout();
                        Lgr.Info(string.Format("匹配到成功回显：{0}设备重启成功！", item));
                        return true;
                    }
                }

                dc.Logout();
                return false;

            }
            catch (EvleliaDeviceConnException cEx)
            {
                // Error codes 110010009 and 110010003 arriving during the reboot are counted as
                // success, since the session is expected to drop. Other connection errors are
                // raised again with their own code and reason.
                if (cEx.ErrorCode == 110010009 || cEx.ErrorCode == 110010003)
                {
                    dc.Logout();
                    Lgr.Info("公共重启连接超时，重启成功！");
                    return true;

                }
                else
                {
                    Lgr.Error(cEx.ErrorCode);
                    EvleliaExceptionThrowHelper.Throw(cEx.ErrorCode, cEx.Reason);
                    return false;
                }


            }
            catch (EvleliaException cEx)
            {
                // EvleliaExceptions raised above, including the rejected-command codes, are logged
                // with a generic reboot-failure message and rethrown to DoWork_DeviceReboot.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfail"));
                throw cEx;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220030001);
                return false;
            }
        }
        #endregion
        #endregion
    }
}
