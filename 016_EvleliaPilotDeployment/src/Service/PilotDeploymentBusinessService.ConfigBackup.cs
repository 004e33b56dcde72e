/*
 * Drives configuration-file work on network devices through an open command-line session and saves
 * configuration text to local folders. Delete, copy and restore take command templates and reply
 * patterns from GetXmlValue, fill in file names and paths, and send the command with
 * NewDeviceCommunication.ExecCmd. They answer "y" to prompts and judge success by matching the
 * replies against further patterns. The backup paths log in with LoginDevice, read the device's
 * display outputs and write them as timestamped .cfg files, which GetNewConfigFile can later rank
 * by their numeric stamp. The DoWork_ wrappers turn most exceptions into a JobResult for the
 * background worker.
 */
namespace Evlelia.PilotDeployment.Service
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using Evlelia.Common.Model.CustomException;
    using Evlelia.Common.Model.DbMap;
    using Evlelia.Common.Model.Extensions;
    using Evlelia.Common.Model.Job;
    using Evlelia.Common.Model.LocalResource;
    using Evlelia.Common.Utils.Communication;
    using Evlelia.DeviceCommuniactionModule;
    using Evlelia.PilotDeployment.Model;
    using Evlelia.PilotDeployment.Model.DataGridItemMain;
    using Evlelia.PilotDeployment.Model.DataGridItemUpload;
    using Evlelia.PilotDeployment.Service.Interface;

    internal partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {
        /// <summary>
        /// Deletes a file on the device and returns true only when a confirm prompt appears and the
        /// reply to "y" matches the first "success" pattern. The "command" template has $fileName
        /// replaced by delName. If no "confirm" pattern matches the first reply, a second attempt
        /// sends "delete" plus the tail of that command and repeats the same confirm check. An
        /// empty "command" or "success" list makes First() throw, and the general catch reports
        /// this as code 220000013.
        /// </summary>
        public bool DelCommon(string deviceType, string mode, string delName, NewDeviceCommunication dc)
        {
            try
            {
                // A missing session is reported as code 220010008 before any command is sent.
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                string cmd = "";
                List<string> utilCmd = GetXmlValue(deviceType, mode, "command");
                cmd = utilCmd.First().Replace("$fileName", delName);
                string retStr = dc.ExecCmd(cmd, 20);
                // A reply containing "Execution failure" ends the attempt with false, and the
                // fallback command is not tried.
                if (retStr.Contains("Execution failure"))
                {
                    return false;
                }
                // Newlines are removed so that a prompt split across lines can still match a
                // single-line pattern; any one "confirm" pattern matching is enough.
                retStr = retStr.Replace("\n", "").Trim();
                List<string> confirmPatterns = this.GetXmlValue(deviceType, mode, "confirm");
                bool CmdToDeviceFalg = false;
                foreach (string e in confirmPatterns)
                {
                    Regex confirmReg = new Regex(e);
                    if (confirmReg.IsMatch(retStr))
                    {
                        CmdToDeviceFalg = true;
                        break;
                    }
                }
                if (CmdToDeviceFalg)
                {
                    // Answers the prompt with "y"; only the first "success" pattern is checked
                    // against the reply to that answer.
                    string ConfirmFeedback = dc.ExecCmd("y", 20);
                    List<string> successPatterns = this.GetXmlValue(deviceType, mode, "success");
                    Regex successReg = new Regex(successPatterns.First());
                    if (successReg.IsMatch(ConfirmFeedback))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    // Keeps the text after the last '#' of the substituted command, so "abc#f.cfg"
                    // becomes "delete f.cfg"; with no '#', LastIndexOf gives -1 and the whole
                    // command follows "delete". The flag is still false here, so only this second
                    // reply decides.
                    cmd = "delete " + cmd.Substring(cmd.LastIndexOf("#") + 1);
                    retStr = dc.ExecCmd(cmd, 20);
                    retStr = retStr.Replace("\n", "").Trim();
                    foreach (string e in confirmPatterns)
                    {
                        Regex confirmReg = new Regex(e);
                        if (confirmReg.IsMatch(retStr))
                        {
                            CmdToDeviceFalg = true;
                            break;
                        }
                    }
                    if (CmdToDeviceFalg)
                    {
                        string ConfirmFeedback = dc.ExecCmd("y", 20);
                        List<string> successPatterns = this.GetXmlValue(deviceType, mode, "success");
                        Regex successReg = new Regex(successPatterns.First());
                        if (successReg.IsMatch(ConfirmFeedback))
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return false;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_delcommonfail"));
                throw;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(220000013);
                return false;
            }
        }

        /// <summary>
        /// Loads OperateCommand.xml from the process's current directory and returns its root
        /// element. Setting XmlResolver to null stops the loader from fetching external DTDs or
        /// entities that the file references. A missing or malformed file lands in the general
        /// catch and is reported as code 220000014.
        /// </summary>
        public XmlElement GetXMlRoot()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load("OperateCommand.xml");
                return doc.DocumentElement;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getrootxmlfail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(220000014);
                return null;
            }
        }

        /// <summary>
        /// Restores a configuration on the device. For type "CentralizedUnstuck" it uses the
        /// "command" and "success" keys, otherwise "recoveryCommand" and "recoverySuccess", with
        /// $fileName replaced by name. When isBackup is set, the same command with every "main"
        /// turned into "backup" is run as well. Returns true only when every command's reply
        /// matches a success pattern; any miss raises code 220000035.
        /// </summary>
        public bool RecoveryFile(string name, string mode, string type, NewDeviceCommunication dc, bool isBackup)
        {
            try
            {
                bool success = false;
                int initNum = 0;
                string cmdType = "";
                string successType = "";
                if (type == "CentralizedUnstuck")
                {
                    cmdType = "command";
                    successType = "success";
                }
                else
                {
                    cmdType = "recoveryCommand";
                    successType = "recoverySuccess";
                }

                List<string> utilCmd = GetXmlValue(mode, type, cmdType);
                // With no template for the key, nothing is sent and false is returned without
                // raising an error.
                if (utilCmd.Count == 0)
                {
                    return false;
                }

                string mainCmd = utilCmd.First().Replace("$fileName", name);
                List<string> cmdlist = new List<string>();
                cmdlist.Add(mainCmd);
                // For example, "x main" also yields "x backup"; Replace changes every occurrence
                // of "main" in the command.
                if (isBackup)
                {
                    cmdlist.Add(mainCmd.Replace("main", "backup"));
                }

                foreach (string cmd in cmdlist)
                {
                    string sentCmd = cmd;
                    string retStr = dc.ExecCmd(sentCmd, 20);
                    Lgr.Info(sentCmd + "命令回显：" + retStr);
                    // A literal '^' anywhere in the reply triggers one retry of that command, and
                    // the retry's reply is the one that gets judged.
                    string caretPattern = "\\^";
                    Regex caretReg = new Regex(caretPattern);
                    if (caretReg.IsMatch(retStr))
                    {
                        // The test is made on the unmodified command, so the main command is
                        // retried without "main" and the backup command without "backup".
                        if (cmd.Contains("main"))
                        {
                            sentCmd = sentCmd.Replace("main", "");
                            retStr = dc.ExecCmd(sentCmd, 20);
                            Lgr.Info(sentCmd + "命令1回显：" + retStr);
                        }
                        else
                        {
                            sentCmd = sentCmd.Replace("backup", "");
                            retStr = dc.ExecCmd(sentCmd, 20);
                            Lgr.Info(sentCmd + "命令2回显：" + retStr);
                        }
                    }
                    // initNum counts the commands whose reply matched. success alone is not
                    // enough, because it stays true once any command has succeeded.
                    List<string> successPatterns = GetXmlValue(mode, type, successType);
                    foreach (string rex in successPatterns)
                    {
                        Regex regex = new Regex(rex);
                        if (regex.IsMatch(retStr))
                        {
                            success = true;
                            initNum++;
                            break;
                        }
                    }
                }

                // With isBackup true the list holds two commands; if only the first matched,
                // initNum is 1 against a count of 2, so success is reset to false and code
                // 220000035 is raised.
                if (cmdlist.Count != initNum)
                {
                    success = false;
                }
                if (!success)
                {
                    EvleliaExceptionThrowHelper.Throw(220000035);
                }
                return success;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return false;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getrecoveryuploadlfail"));
                throw;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(220000015);
                return false;
            }
        }

        /// <summary>
        /// Copies a file on the device to the location given in path, answering the device's
        /// prompts. The first reply must match the first "copyConfirm" pattern, and then "y" is
        /// sent. If that reply matches a "copyOverwrite" pattern, a second "y" confirms the
        /// overwrite. Success is judged by the first "copySuccess" pattern against the last reply.
        /// </summary>
        public bool CopyFile(string name, string type, string mode, string path, NewDeviceCommunication dc)
        {
            try
            {
                bool success = false;
                name = name.Trim();
                List<string> utilCmd = this.GetXmlValue(type, mode, "copyCommand");
                string cmd = string.Empty;
                // The non-distributed placeholder ends with a '#' and the "DistributedStuck" one
                // does not, so path replaces exactly those characters and must carry any
                // separators they stood for.
                if (mode != "DistributedStuck")
                {
                    cmd = utilCmd.First().Replace("$slotID#$space#", path);
                }
                else
                {
                    cmd = utilCmd.First().Replace("$chassisID#$slotID#$space", path);
                }

                cmd = cmd.Replace("$srcFileName", name);
                cmd = cmd.Replace("$fileName", name);
                // Newlines are stripped so that a template spanning several lines is sent as one
                // command line.
                cmd = cmd.Replace("\n", string.Empty);
                Lgr.InfoFormat("开始复制文件{0},复制命令为: {1}", name, cmd);
                string retStr = dc.ExecCmd(cmd, 20);
                Lgr.Info(retStr);
                // The reply is lowered before the check. Source and destination being the same
                // file counts as success, because the file is already in place.
                if (retStr.ToLower().Trim().Contains("the destination file can't be the same as the source file"))
                {
                    return true;
                }
                bool overWriteFlag = false;
                List<string> confirm = this.GetXmlValue(type, mode, "copyConfirm");
                Regex regStr = new Regex(confirm.First());
                // Without the confirm prompt the copy is treated as failed and code 220000016 is
                // raised.
                if (regStr.IsMatch(retStr))
                {
                    string overWriteConfirm = dc.ExecCmd("y", 20);
                    Lgr.InfoFormat("复制文件完成后回显：{0}", overWriteConfirm);
                    List<string> overWriteList = this.GetXmlValue(type, mode, "copyOverwrite");
                    foreach (string rex in overWriteList)
                    {
                        regStr = new Regex(rex);
                        if (regStr.IsMatch(overWriteConfirm))
                        {
                            overWriteFlag = true;
                            break;
                        }
                    }

                    // The device asked to overwrite an existing file. A second "y" is sent and
                    // only its reply is checked; a mismatch raises code 220000016.
                    if (overWriteFlag)
                    {
                        Lgr.InfoFormat("设备上含有该文件，进行覆盖操作！");
                        string confirmConfirm = dc.ExecCmd("y", 20);
                        Lgr.InfoFormat("复制文件覆盖输入y后回显：{0}", confirmConfirm);
                        List<string> successPatterns = this.GetXmlValue(type, mode, "copySuccess");
                        Regex successReg = new Regex(successPatterns.First());
                        if (successReg.IsMatch(confirmConfirm))
                        {
                            Lgr.InfoFormat("复制文件{0}到{1}成功！", name, path);
                            success = true;
                        }
                        else
                        {
                            EvleliaExceptionThrowHelper.Throw(220000016);
                        }
                    }
                    else
                    {
                        // With no overwrite prompt, the reply to the first "y" is checked
                        // directly, and a mismatch returns false without raising an error.
                        List<string> successPatterns = GetXmlValue(type, mode, "copySuccess");
                        Regex successReg = new Regex(successPatterns.First());
                        if (successReg.IsMatch(overWriteConfirm))
                        {
                            Lgr.InfoFormat("复制文件{0}到{1}成功！", name, path);
                            success = true;
                        }
                    }
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(220000016);
                    success = false;
                }
                return success;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return false;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_copyfilefail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(220000016);
                return false;
            }
        }

        /// <summary>
        /// Picks the newest configuration file from the list by the digits the pattern captures
        /// after an underscore; for files written by CfgBackup these are the yyyyMMddHHmmss stamp.
        /// A later entry replaces the pick when its number is larger, or when the numbers tie and
        /// the entry contains "current_" followed by digits. For example, x_saved_5.cfg,
        /// x_current_5.cfg, x_saved_3.cfg gives x_current_5.cfg. An empty list, or a list with no
        /// matching names, returns an empty string.
        /// </summary>
        public string GetNewConfigFile(List<string> filesList)
        {
            try
            {
                string specialFile = "";
                long newestNumber = 0L;
                for (int i = 0; i < filesList.Count; i++)
                {
                    string fileItem = filesList[i];
                    long current_number;
                    Regex stampReg = new Regex(@"(?:current|saved)_([0-9]+).*");
                    if (stampReg.IsMatch(fileItem))
                    {
                        // A 14-digit stamp fits in a long; a digit run too long for a long makes
                        // long.Parse throw, and that is reported as code 220000017.
                        current_number = long.Parse(stampReg.Match(fileItem).Groups[1].ToString());
                        // The first entry seeds the pick only when it matches; otherwise newestNumber
                        // stays 0 and later entries compete against 0.
                        if (i == 0)
                        {
                            newestNumber = current_number;
                            specialFile = fileItem;
                        }

                        if (i > 0)
                        {
                            if (current_number.CompareTo(newestNumber) == 0)
                            {
                                Regex currentReg = new Regex(@"current_([0-9]+).*");
                                if (currentReg.IsMatch(fileItem))
                                {
                                    newestNumber = current_number;
                                    specialFile = fileItem;
                                }
                            }

                            if (current_number.CompareTo(newestNumber) > 0)
                            {
                                newestNumber = current_number;
                                specialFile = fileItem;
                            }
                        }
                    }
                }

                return specialFile;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getmostnewcfglfail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(220000017);
                return null;
            }
        }

        /// <summary>
        /// Runs Backup for the job's device on a BackgroundWorker and reports the outcome as a
        /// JobResult: ErrorCode 0 on success, or -1 with the message for coded and other errors.
        /// Connection failures are instead raised again through the helper, so the caller sees them
        /// as exceptions rather than as a result.
        /// </summary>
        public JobResult DoWork_BackupDeviceCfg(JobBizCfgBackupUpload jobBizCfgBackupUpload, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;
            try
            {
                this.Backup(jobBizCfgBackupUpload.device, bw, e, deviceBackupUpload);
                return jobResult;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
            }
            catch (EvleliaException e1)
            {
                Lgr.Error(e1);
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e1.Message;
                return jobResult;
            }
            catch (Exception e2)
            {
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e2.ToString();
                return jobResult;
            }

            return jobResult;
        }

        /// <summary>
        /// Logs in, checks the device identity from "display version", and captures both the
        /// current and saved configuration. Each is written to disk through CfgBackup, while the
        /// progress bar and the row's StepInfo text are updated. The device ID is first added to
        /// the GetRunDeviceID collection, and CfgBackup removes it after the first file is written.
        /// Returns true or throws; the finally block resets progress and logs out whenever a
        /// session was opened.
        /// </summary>
        public bool Backup(Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            NewDeviceCommunication dc = null;
            try
            {
                this.GetRunDeviceID().Add(device.DeviceId.ToString());
                // This must be set before ReportProgress is called, because BackgroundWorker
                // throws when progress reporting is off.
                bw.WorkerReportsProgress = true;
                bool login3Success = true;
                bw.ReportProgress(10, device);
                deviceBackupUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                // login3Success is passed on to CfgBackup, which uses it to choose between two
                // error codes when the device rejects a display command.
                dc = this.LoginDevice(device, true, true, out login3Success);
                if (dc == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }

                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_findinfo");
                bw.ReportProgress(15, device);
                string cmdRetStr = dc.ExecCmd("display version", 20);
                Lgr.Info(cmdRetStr);
                // Both the uptime line and the version line must be present: a missing uptime line
                // raises 220000001 and a missing version line raises 220000002. For example, "SW-A
                // uptime is 0 weeks, 1 day, 2 hours, 3 minutes" captures "SW-A".
                Regex getVersion = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                Regex getModelName = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                if (getModelName.IsMatch(cmdRetStr))
                {
                    if (getVersion.IsMatch(cmdRetStr))
                    {
                        string modelName = getModelName.Match(cmdRetStr).Groups[1].ToString();
                        // The model name only gets the prefix added and is written to the debug
                        // log; nothing else here uses it.
                        if (!modelName.ToUpper().StartsWith("H3C "))
                        {
                            modelName = "H3C " + modelName;
                        }

                        Lgr.Debug("device model: " + modelName);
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

                // Both outputs are read before any file is written, so a failure on the second
                // command leaves no files from this run.
                string curRetStr = dc.ExecCmd("display current-configuration", 20);
                Lgr.Info("获取current-configuration 回显成功");
                string saveRetStr = dc.ExecCmd("display saved-configuration", 20);
                Lgr.Info("获取saved-configuration 回显成功");
                // Timed progress only: 83 steps of 50 ms (about 4 s) move the bar from 15 to 97,
                // with dots added to StepInfo at 65 and 75. The outputs have already been read by
                // this point.
                for (int i = 15; i <= 97; i++)
                {
                    Thread.Sleep(50);
                    if (i == 65)
                    {
                        deviceBackupUpload.StepInfo += "..";
                    }

                    if (i == 75)
                    {
                        deviceBackupUpload.StepInfo += "....";
                    }

                    bw.ReportProgress(i, device);
                }

                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_savecfg");
                // The command text lets CfgBackup choose the _current_ or _saved_ file tag and
                // name the command in its errors.
                this.CfgBackup(curRetStr, device, deviceBackupUpload, login3Success, "display current-configuration");
                this.CfgBackup(saveRetStr, device, deviceBackupUpload, login3Success, "display saved-configuration");
                bw.ReportProgress(99, device);
                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_backupfinish");
                return true;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return false;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception);
                EvleliaExceptionThrowHelper.Throw(220010001);
                return false;
            }
            finally
            {
                // This runs on success too, so the bar always returns to 0 after the final report
                // of 99.
                bw.ReportProgress(0, device);
                if (dc != null)
                {
                    dc.Logout();
                }
            }
        }

        /// <summary>
        /// Turns one command reply into a .cfg file in the cfgSave folder under the device's data
        /// directory, and writes a copy to the row's BackupDir when that folder differs. The reply
        /// must contain '#', because the kept text starts at the first '#'; without one, Substring
        /// gets -1 and throws.
        /// </summary>
        private void CfgBackup(string returnInfo, Device device, DataGridItemDeviceBackupUpload deviceBackupUpload, bool isGet3Success, string command)
        {
            // The device rejected the command. With login3Success false, code 220000038 is raised;
            // otherwise 220000039 is raised, naming the command.
            if (returnInfo.Contains("command found at '^' position"))
            {
                if (!isGet3Success)
                {
                    Lgr.Error(220000038);
                    EvleliaExceptionThrowHelper.Throw(220000038);
                }

                Lgr.Error(220000039);
                EvleliaExceptionThrowHelper.Throw(220000039, command);
            }

            // Keeps the text from the first '#' through the end of the first "return" (6
            // characters). For example, "x\n#\nsysname A\n#\nreturn\n<A>" keeps "#\nsysname
            // A\n#\nreturn", dropping the leading echo and the trailing text.
            if (returnInfo.Contains("return"))
            {
                returnInfo = returnInfo.Substring(returnInfo.IndexOf("#"), returnInfo.IndexOf("return") + 6 - returnInfo.IndexOf("#"));
            }
            else
            {
                returnInfo = returnInfo.Substring(returnInfo.IndexOf("#"), returnInfo.Length - returnInfo.IndexOf("#"));
            }

            DateTime dtNow = DateTime.Now;
            string date = string.Format("{0:yyyyMMddHHmmss}", dtNow);
            string fileName = string.Empty;
            // The name is DeviceName(address) followed by _current_ or _saved_, a yyyyMMddHHmmss
            // stamp and .cfg, with the COM port used when no address is set. GetNewConfigFile
            // ranks files by the stamp's digits.
            if (device.DeviceAddress != null && device.DeviceAddress != string.Empty)
            {
                if (command == "display current-configuration")
                {
                    fileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + date + ".cfg";
                }
                else
                {
                    fileName = device.DeviceName + "(" + device.DeviceAddress + ")_saved_" + date + ".cfg";
                }
            }
            else
            {
                if (command == "display current-configuration")
                {
                    fileName = device.DeviceName + "(" + device.ConnectionCom().Port + ")_current_" + date + ".cfg";
                }
                else
                {
                    fileName = device.DeviceName + "(" + device.ConnectionCom().Port + ")_saved_" + date + ".cfg";
                }
            }

            // All spaces are removed, so a DeviceName of "Core SW" yields
            // "CoreSW(...)_current_....cfg".
            fileName = fileName.Replace(" ", string.Empty);
            string[] strArray = returnInfo.Split('\n');
            string cfgSavePath = device.DataDirectory() + @"\cfgSave";
            // FileMode.Create overwrites a file of the same name. The cfgSave folder is not
            // created here and must already exist. Lines are written in code page 936.
            FileStream fs = new FileStream(cfgSavePath + "\\" + fileName, FileMode.Create);
            StreamWriter streamWriter = new StreamWriter(fs, Encoding.GetEncoding(936));
            foreach (string str in strArray)
            {
                streamWriter.WriteLine(str);
            }

            streamWriter.Close();
            fs.Close();
            // This is a plain string comparison: when BackupDir is the cfgSave path itself, the
            // second write is skipped. The target folder is created if it is missing.
            if (deviceBackupUpload.BackupDir != cfgSavePath)
            {
                if (!Directory.Exists(deviceBackupUpload.BackupDir))
                {
                    Directory.CreateDirectory(deviceBackupUpload.BackupDir);
                }

                FileStream toFile = new FileStream(Path.Combine(deviceBackupUpload.BackupDir, fileName), FileMode.Create);
                StreamWriter toWriter = new StreamWriter(toFile, Encoding.GetEncoding(936));
                foreach (string str in strArray)
                {
                    toWriter.WriteLine(str);
                }

                toWriter.Close();
                toFile.Close();
            }

            // Clears the running-device marker added by Backup. On the second call for the same
            // device the marker is already gone, so Remove runs only when the ID is present.
            if (this.GetRunDeviceID().Contains(device.DeviceId.ToString()))
            {
                this.GetRunDeviceID().Remove(device.DeviceId.ToString());
            }
        }

        /// <summary>
        /// Works like DoWork_BackupDeviceCfg, but for BackupToOther, and a coded error is not
        /// logged before it becomes ErrorCode -1.
        /// </summary>
        public JobResult DoWork_BackupToOther(JobBizCfgBackupToOtherUpload jobBizCfgBackupToOtherUpload, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;
            try
            {
                this.BackupToOther(jobBizCfgBackupToOtherUpload.device, bw, e, deviceBackupUpload);
                return jobResult;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
            }
            catch (EvleliaException e1)
            {
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e1.Message;
                return jobResult;
            }
            catch (Exception e2)
            {
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e2.ToString();
                return jobResult;
            }

            return jobResult;
        }

        /// <summary>
        /// Writes only the current configuration, straight into the row's BackupDir, with no
        /// version check and no cfgSave copy; the folder is not created here. The reply must
        /// contain both '#' and "return", because the kept text always ends after the first
        /// "return"; otherwise Substring throws and code 220010002 is raised. File names keep their
        /// spaces.
        /// </summary>
        public bool BackupToOther(Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            NewDeviceCommunication dc = null;
            try
            {
                bw.WorkerReportsProgress = true;
                bool login3Success = true;
                bw.ReportProgress(10, device);
                deviceBackupUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                dc = this.LoginDevice(device, true, true, out login3Success);
                if (dc == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }

                // Timed progress: 80 steps of 100 ms (about 8 s) from 11 to 90. The find-info step
                // is added at 55 and dots at 65 and 75, all before the configuration is read.
                for (int i = 11; i <= 90; i++)
                {
                    Thread.Sleep(100);
                    if (i == 55)
                    {
                        deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_findinfo");
                    }

                    if (i == 65)
                    {
                        deviceBackupUpload.StepInfo += ".";
                    }

                    if (i == 75)
                    {
                        deviceBackupUpload.StepInfo += ".";
                    }

                    bw.ReportProgress(i, device);
                }

                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_savecfg");
                string returnInfo = dc.ExecCmd("display current-configuration", 20);
                // The same rejection check and error codes as in CfgBackup.
                if (returnInfo.Contains("command found at '^' position"))
                {
                    if (!login3Success)
                    {
                        Lgr.Error(220000038);
                        EvleliaExceptionThrowHelper.Throw(220000038);
                    }

                    Lgr.Error(220000039);
                    EvleliaExceptionThrowHelper.Throw(220000039, "display current-configuration");
                }

                DateTime dtNow = DateTime.Now;
                string date = string.Format("{0:yyyyMMddHHmmss}", dtNow);
                string fileName = string.Empty;
                // Serial connections fall back to the COM port when no address is set; other
                // connection types always use DeviceAddress.
                if (device.ConnectionType == ConnectionType.SerialPort)
                {
                    if (device.DeviceAddress != null && device.DeviceAddress != string.Empty)
                    {
                        fileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + date + ".cfg";
                    }
                    else
                    {
                        fileName = device.DeviceName + "(" + device.ConnectionCom().Port + ")_current_" + date + ".cfg";
                    }
                }
                else
                {
                    fileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + date + ".cfg";
                }

                returnInfo = returnInfo.Substring(returnInfo.IndexOf("#"), returnInfo.IndexOf("return") + 6 - returnInfo.IndexOf("#"));
                FileStream fs = new FileStream(deviceBackupUpload.BackupDir + "\\" + fileName, FileMode.Create);
                StreamWriter streamWriter = new StreamWriter(fs, Encoding.GetEncoding(936));
                string[] strArray = returnInfo.Split('\n');
                foreach (string str in strArray)
                {
                    streamWriter.WriteLine(str);
                }

                streamWriter.Close();
                fs.Close();
                bw.ReportProgress(100, device);
                // Progress is set to 100 just before the session is logged out on this path.
                dc.Logout();
                dc = null;
                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_backupfinish");
                return true;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return false;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backuptofail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(220010002);
                return false;
            }
            finally
            {
                if (dc != null)
                {
                    dc.Logout();
                }
            }
        }

        /// <summary>
        /// Opens the row's BackupDir in the system shell. The folder is created first, so the start
        /// never targets a missing path. Process.Start on a directory path hands it to the shell's
        /// file manager. Failures other than coded errors become code 220000019.
        /// </summary>
        public void OpenBackupDocument(DataGridItemDeviceBackupUpload p)
        {
            try
            {
                DataGridItemDeviceBackupUpload deviceItem = p;
                string filePath = deviceItem.BackupDir;
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                Process.Start(filePath);
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_openbackupdocumentfail"));
                throw;
            }
            catch (Exception exception)
            {
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(220000019);
            }
        }

        /// <summary>
        /// Passes all arguments to BackupRecovery and wraps the result. Unlike the backup wrappers,
        /// a coded error keeps its own ErrorCode in the JobResult instead of -1. A connection
        /// failure is raised again through the helper.
        /// </summary>
        public JobResult DoWork_RecoveryDeviceCfg(List<DataGridItemDeviceBackupUpload> deviceList, JobBizCfgRecovery jobBizCfgRecovery, BackgroundWorker bw, DoWorkEventArgs e, ObservableCollection<DeviceConfigUploadItem> deviceConfigUploadItemList, bool isSelect, bool isBackup, DataGridItemDeviceBackupUpload deviceBackupUpload, bool isReboot, bool IsStartCfg)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;
            try
            {
                this.BackupRecovery(deviceList, jobBizCfgRecovery, bw, e, deviceConfigUploadItemList, isSelect, isBackup, deviceBackupUpload, isReboot, IsStartCfg);
                return jobResult;
            }
            catch (EvleliaDeviceConnException exception)
            {
                Lgr.Error(exception.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(exception.ErrorCode, exception.Reason);
                return null;
            }
            catch (EvleliaException e1)
            {
                jobResult.ErrorCode = e1.ErrorCode;
                jobResult.ErrorDesc = e1.Message;
                return jobResult;
            }
            catch (Exception e2)
            {
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e2.ToString();
                return jobResult;
            }
        }
    }
}
