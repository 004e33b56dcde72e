/*
 * Serves the pilot deployment screens in four ways: it hands out shared grid state, stops running
 * jobs, runs the device upgrade dialogue and runs the configuration save dialogue. The grid
 * dictionaries and lists are static, so every instance and every caller of the getters works on
 * the same collections. Both dialogues follow the same pattern. A command template is read through
 * GetXmlValue and filled in, sent with NewDeviceCommunication.ExecCmd, and each reply is matched
 * against confirm, overwrite and success regex patterns, with "y" answering any prompt found. A
 * failed step raises a Evlelia error. DoWork_SaveDeviceCfg turns that error into a JobResult with
 * ErrorCode -1, except connection errors, which still propagate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.View;
using log4net;
using Evlelia.Common.Model.Job;
using Evlelia.PilotDeployment.Util;

namespace Evlelia.PilotDeployment.Service
{
    partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {
        #region memberVariable

        /// <summary>
        /// One static logger for the class, shared by every instance and every background worker
        /// that calls into it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(PilotDeploymentBusinessService));

        /// <summary>
        /// 设备列表(设备重启)
        /// </summary>
        private static readonly Dictionary<long, DataGridItemDeviceRebootDevice> deviceRebootList = new Dictionary<long, DataGridItemDeviceRebootDevice>();

        /// <summary>
        /// Static, so one dictionary is shared by all instances for the whole process;
        /// GetDeviceBackupList returns this same object, and additions or removals made by any
        /// caller are seen everywhere.
        /// </summary>
        private static readonly Dictionary<long, DataGridItemDeviceBackupUpload> deviceBackupList = new Dictionary<long, DataGridItemDeviceBackupUpload>();

        /// <summary>
        /// 设备列表(版本升级)
        /// </summary>
        private static readonly Dictionary<long, DataGridItemDeviceVersionUpload> deviceUploadList = new Dictionary<long, DataGridItemDeviceVersionUpload>();

        /// <summary>
        /// 操作设备ID
        /// </summary>
        private static List<String> runDeviceID = new List<String>();

        /// <summary>
        /// Static list shared across instances; GetNode hands out this same reference.
        /// </summary>
        private static List<Node> node = new List<Node>();

        /// <summary>
        /// 记录页签点击状态
        /// </summary>
        private static List<Boolean> isUploadItem = new List<bool>();

        /// <summary>
        /// 配置保存、恢复、版本升级、设备重启时添加登录锁，防止多线程时登录设备数过多，导致不能登录成功
        /// </summary>
        private static readonly object _loginDevLock = new object();
        #endregion

        #region memberFunction

        /// <summary>
        /// 获取设备重启grid中信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, DataGridItemDeviceRebootDevice> GetDeviceRebootList()
        {
            // Returns the live static dictionary rather than a copy, so callers mutate the shared
            // grid state directly.
            return deviceRebootList;
        }

        /// <summary>
        /// 获取备份恢复出厂界面配置grid中信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, DataGridItemDeviceBackupUpload> GetDeviceBackupList()
        {
            return deviceBackupList;
        }

        /// <summary>
        /// 获取版本升级界面配置grid中信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<long, DataGridItemDeviceVersionUpload> GetDeviceUploadList()
        {
            return deviceUploadList;
        }

        /// <summary>
        /// 获取操作设备ID集合
        /// </summary>
        /// <returns></returns>
        public List<String> GetRunDeviceID()
        {
            // Returns the live static list; callers that add or remove IDs change what every other
            // instance sees.
            return runDeviceID;
        }

        /// <summary>
        /// 获取页面状态点击集合
        /// </summary>
        /// <returns></returns>
        public List<Boolean> GetUploadItem()
        {
            return isUploadItem;
        }

        /// <summary>
        /// 获取Node
        /// </summary>
        /// <returns></returns>
        public List<Node> GetNode()
        {
            return node;
        }
        #endregion

        public List<CurInitDeviceInfo> GetInitBackgroundWorker()
        {
            // Returns the instance's own list reference, unlike the static collections above, so
            // state here is per service instance.
            return this.initWorkerJob;
        }

        public List<DataGridItemDeviceBackupUpload> ControlDeviceList()
        {
            return this.controlInitList;
        }

        public Dictionary<string, BackgroundWorker> GetBackgroundWorker()
        {
            return this.backgroundWorker;
        }

        #region 通用
        /// <summary>
        /// 按照停止标志确认是否停止
        /// </summary>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="dg"></param>
        /// <returns></returns>
        public bool CheckJobUploadStoping(BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceVersionUpload dg)
        {
            // Called between steps of an upgrade job to decide whether to abandon it.
            try
            {
                // Stops when the worker has a cancel request or the row is already Stoped or
                // InitStoped; the InitStoping state does not count, so a job whose stop is still
                // pending keeps running.
                if (bw.CancellationPending || dg.RunningState == DeviceRunningState.Stoped ||
                    dg.RunningState == DeviceRunningState.InitStoped)
                {
                    // Setting e.Cancel lets the BackgroundWorker report the run as cancelled
                    // instead of completed.
                    e.Cancel = true;
                    return true;
                }
                return false;
            }
            catch (EvleliaException e1)
            {
                // Evlelia errors are logged with a localized message and passed on unchanged.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_checkstopfail"));
                throw e1;

            }
            catch (Exception eu)
            {
                // Any other exception is logged in full and converted to Evlelia error 220020003;
                // the return value after it is only reached if the helper does not raise.
                Lgr.Error(eu.ToString());
                EvleliaExceptionThrowHelper.Throw(220020003);
                return false;
            }
        }

        public void StopUpdate(DataGridItemDeviceVersionUpload devItem, JobBizVersionUpload jobBizVersionUpload)
        {
            // Locking on the instance makes stop requests from this service run one at a time,
            // together with the other stop methods that lock the same object.
            lock (this)
            {
                try
                {
                    // The result of StopJob is not inspected here, so the row's RunningState is
                    // left for other code to update.
                    JobCenter.Instance.StopJob(jobBizVersionUpload);
                }
                catch (EvleliaException e)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_actionstopfail"));
                    // The message is written to the row so the grid can show why the stop failed.
                    devItem.ErrorInfo = e.Message;
                    throw e;

                }
                catch (Exception ea)
                {
                    Lgr.Error(ea.ToString());
                    devItem.ErrorInfo = ea.ToString();
                    EvleliaExceptionThrowHelper.Throw(220020004);
                }
            }
        }

        public void StopUpdateInit(DataGridItemDeviceVersionUpload devItem, JobBizDeviceUpdateInit jobBizDeviceUpdateInit)
        {
            lock (this)
            {
                try
                {
                    // JobCenter reports how the stop went: 0 means the job ended at once, 1 means
                    // it is still winding down; any other value leaves the row state unchanged.
                    var result = JobCenter.Instance.StopJob(jobBizDeviceUpdateInit);
                    if (result == 0)
                    {
                        // With result 0 the row moves straight to InitStoped, which
                        // CheckJobUploadStoping treats as a stop signal.
                        devItem.RunningState = DeviceRunningState.InitStoped;
                        devItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stopedversionupload");
                    }
                    else if (result == 1)
                    {
                        // With result 1 the row only shows InitStoping, which
                        // CheckJobUploadStoping does not treat as stopped.
                        devItem.RunningState = DeviceRunningState.InitStoping;
                    }

                }
                catch (EvleliaException e)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_stopinitupladfail"));
                    devItem.ErrorInfo = e.Message;
                    throw e;

                }
                catch (Exception ea)
                {
                    Lgr.Error(ea.ToString());
                    devItem.ErrorInfo = ea.ToString();
                    EvleliaExceptionThrowHelper.Throw(220000027);

                }
            }
        }

        public void StopCfgInit(DataGridItemDeviceBackupUpload devItem, JobBizCfgRecoveryInit jobBizCfgRecoveryInit)
        {
            lock (this)
            {
                try
                {
                    // Same 0/1 mapping as StopUpdateInit, applied to the backup row's
                    // DeviceBackupState.
                    var result = JobCenter.Instance.StopJob(jobBizCfgRecoveryInit);
                    if (result == 0)
                    {
                        devItem.RunningState = DeviceBackupState.InitStopped;
                        devItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_recoverycfg_initstop");
                    }
                    else if (result == 1)
                    {
                        devItem.RunningState = DeviceBackupState.InitStopping;
                    }
                }
                catch (EvleliaException e1)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initrecoveryfail"));
                    // Unlike the upgrade stop methods, the row gets the localized message rather
                    // than the exception's own text.
                    devItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initrecoveryfail");
                    throw e1;

                }
                catch (Exception e2)
                {
                    Lgr.Error(e2.ToString());
                    devItem.ErrorInfo = e2.ToString();
                    EvleliaExceptionThrowHelper.Throw(220000028);
                }
            }
        }
        #endregion

        #region 版本升级 操作

        /// <summary>
        /// 指定命令升级设备
        /// </summary>
        /// <param name="device">设备：必填项</param>
        /// <param name="operate">升级命令：必填项</param>
        /// <param name="type">升级操作类型：必填项</param>
        /// <returns>
        /// 是否成功
        /// </returns>
        public bool DeviceUpdateOpearate(JobBizVersionUpload jobBizVersionUpload, List<String> updateFileList, List<String> spacePath, string operate, string type, NewDeviceCommunication dc, string name, Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceVersionUpload deviceVersionUpload)
        {
            try
            {
                Lgr.Info("开始升级方法！");

                //获取直通上传的目录
                String firstSpacePath = spacePath.FirstOrDefault();


                // firstSpacePath is the first upload location and is used only by the
                // CentralizedUnstuck branch; it is null when spacePath is empty.
                Lgr.Info("spacePath.First" + firstSpacePath);

                //升级成功标示
                bool updateSuccess = false;

                // Only two families of type values are handled; any other type skips both branches
                // and the method returns false without sending a command.
                if (type == "CentralizedUnstuck")
                {
                    //集中直通
                    foreach (var updateFile in updateFileList)
                    {
                        updateSuccess = false;
                        //执行命令
                        string command = GetXmlValue(operate, type, "command").FirstOrDefault();
                        Lgr.Info("command" + command);
                        // The template placeholder is "$" + operate + "File"; it becomes the first
                        // upload path followed by name.
                        command = command.Replace("$" + operate + "File", firstSpacePath + name);

                        //集中部署 不堆叠 新os 命令中需要添加卡槽
                        int slotIndex = 0;
                        // The slot number is taken from the file name. For example, "Slot2#main"
                        // lowercases to "slot2#main", group 1 is "2" and the command gets "Slot
                        // 2". With no match slotIndex stays 0, giving "Slot 0".
                        Regex repslot = new Regex("slot([0-9]+)");
                        if (repslot.IsMatch(updateFile.ToLower()))
                        {
                            slotIndex = int.Parse(repslot.Match(updateFile.ToLower()).Groups[1].ToString());
                        }

                        command = command.Replace("$slotID", "Slot " + slotIndex);

                        Lgr.Info("升级命令： " + command);
                        // Every reply of this dialogue is read back as text and checked with regex
                        // patterns from the settings.
                        String returnMessage = dc.ExecCmd(command, 20);
                        Lgr.Info("升级命令回显： " + returnMessage);


                        //命令回显判断
                        string caretPattern = "\\^";
                        // A caret in the reply is taken as the device marking the command as
                        // invalid. The command is rebuilt from the template with only name, no
                        // path prefix, and with the slot placeholder removed, then sent again.
                        Regex caretReg = new Regex(caretPattern);
                        if (caretReg.IsMatch(returnMessage))
                        {
                            Lgr.Info("回显命令匹配到'^'!");

                            command = GetXmlValue(operate, type, "command").FirstOrDefault();

                            command = command.Replace("$" + operate + "File", name);
                            command = command.Replace("$slotID", "");
                            Lgr.Info("升级命令修改为：" + command);
                            returnMessage = dc.ExecCmd(command, 20);
                            Lgr.Info("新命令回显：" + returnMessage);
                        }


                        //记录执行操作命令回显
                        if (jobBizVersionUpload.commandMainReturn == "")
                        {
                            jobBizVersionUpload.commandMainReturn = returnMessage;
                        }
                        List<string> confirmList = GetXmlValue(operate, type, "confirm");
                        bool needOverwriteFlag = false;
                        bool confirm = false; //是否匹配到升级确认信息
                        // The patterns are tried in settings order, and only the first one that
                        // matches is answered.
                        foreach (string confirmString in confirmList)
                        {
                            Lgr.Info("确认信息：" + confirmString);
                            Regex reg = new Regex(confirmString);
                            if (reg.IsMatch(returnMessage))
                            {
                                confirm = true;

                                Lgr.Info("匹配到升级确认信息！输入y");
                                // Answering the confirm prompt; the reply decides whether an
                                // overwrite prompt follows.
                                string confirmReply = dc.ExecCmd("y", 20);

                                List<string> overwriteList = GetXmlValue(operate, type, "overwrite");
                                Lgr.Info("匹配到升级确认信息！输入y后回显" + confirmReply);
                                foreach (string overwrite in overwriteList)
                                {
                                    Lgr.Info("覆盖信息：" + overwrite);
                                    reg = new Regex(overwrite);
                                    if (reg.IsMatch(confirmReply))
                                    {
                                        Lgr.Info("匹配到升级覆盖信息！输入y");

                                        // The flag tells the confirm loop below to stop, since
                                        // success has already been checked on the overwrite reply.
                                        needOverwriteFlag = true;
                                        // The overwrite answer gets a timeout of 300 rather than
                                        // 20, as the device may take much longer to reply once it
                                        // starts writing the file.
                                        confirmReply = dc.ExecCmd("y", 300);
                                        List<string> successList = GetXmlValue(operate, type, "success");
                                        Lgr.Info("覆盖后回显" + confirmReply);
                                        foreach (string success in successList)
                                        {
                                            Lgr.Info("成功信息：" + success);
                                            reg = new Regex(success);
                                            if (reg.IsMatch(confirmReply))
                                            {
                                                Lgr.Info("匹配到升级成功确认信息！");

                                                updateSuccess = true;
                                                // The first success pattern that matches ends the
                                                // check for this file.
                                                break;
                                            }
                                        }

                                        // The overwrite reply matched no success pattern, so the
                                        // upgrade is reported as failed with error 220000035.
                                        if (!updateSuccess)
                                        {
                                            EvleliaExceptionThrowHelper.Throw(220000035);
                                        }
                                        break;
                                    }
                                }
                                // When there was no overwrite prompt, success is judged on the
                                // reply to the first "y" instead.
                                if (needOverwriteFlag) break;
                                Lgr.Info("没有覆盖，判断成功！");

                                List<String> successPatterns = GetXmlValue(operate, type, "success");

                                Lgr.Info("没有覆盖后回显" + confirmReply);
                                foreach (string success in successPatterns)
                                {
                                    Lgr.Info("判断成功信息：" + success);
                                    reg = new Regex(success);
                                    if (reg.IsMatch(confirmReply))
                                    {
                                        Lgr.Info("匹配到升级成功确认信息！");
                                        updateSuccess = true;
                                        break;
                                    }
                                }

                                //没有匹配成功确认信息
                                if (!updateSuccess)
                                {
                                    // The confirm was answered but no success text followed, so
                                    // the upgrade fails.
                                    Lgr.Info("没有匹配成功确认信息！");
                                    EvleliaExceptionThrowHelper.Throw(220000035);
                                }
                                break;

                            }
                        }
                        // The command reply matched none of the confirm patterns, so nothing was
                        // answered and the upgrade fails.
                        if (!confirm)
                        {
                            Lgr.Info("匹没有匹配到确认升级信息！");
                            EvleliaExceptionThrowHelper.Throw(220000035);

                        }
                    }
                    return updateSuccess;

                }
                else if (type == "CentralizedStuckDistributedUnstuck"
                    || type == "DistributedStuck")
                {
                    //集中堆叠部分直通,分布式
                    string defaultUpdateFile = "";

                    // A working copy lets files be removed while updateFileList itself is still
                    // being iterated.
                    List<String> updateFileListCopy = new List<string>();
                    foreach (var updateFile in updateFileList)
                    {
                        updateFileListCopy.Add(updateFile);
                    }
                    foreach (var path in spacePath)
                    {
                        Lgr.Info("堆叠升级位置：" + path);
                        // The first path segment, lowercased, names the target. Any file whose
                        // lowercased name is a prefix of it is removed from the copy, at most one
                        // per path. For example, files ["slot1#a","slot2#b"] with path
                        // "slot1#a/dir" leave ["slot2#b"].
                        string upDir = (path.Split('/').ToList())[0].ToLower();
                        foreach (var updateFile in updateFileList)
                        {
                            if (upDir.StartsWith(updateFile.ToLower()))
                            {
                                updateFileListCopy.Remove(updateFile);
                                break;
                            }
                        }
                    }

                    //获得默认slot号对应的运行软件
                    Lgr.Info("默认slot号对应的运行软件：" + updateFileListCopy.First());
                    // The first file left over becomes the fallback for slot numbers when a path
                    // has none. If every file was removed, First() throws and the generic catch
                    // below turns it into error 220020003.
                    defaultUpdateFile = updateFileListCopy.First();

                    foreach (var path in spacePath)
                    {
                        // Reset for each path; a path that does not succeed ends the loop below.
                        updateSuccess = false;
                        //执行命令
                        string command = GetXmlValue(operate, "CentralizedStuckDistributedUnstuck", operate + "Command").FirstOrDefault();
                        // Both type values read from the "CentralizedStuckDistributedUnstuck"
                        // section, with keys built from operate, for example operate + "Command".
                        // The file placeholder becomes the first path segment, lowercased, plus
                        // "/" plus name.
                        List<string> pathList = path.Split('/').ToList<string>();
                        command = command.Replace("$" + operate + "File", pathList[0].ToLower() + "/" + name);
                        // "chassis" anywhere in the path selects the chassis-and-slot form of the
                        // target.
                        if (path.ToLower().Contains("chassis"))  // 分布式部署
                        {
                            string chassisIndex = "";
                            string slotId = "";
                            // For example, "chassis1#slot3" gives group 1 "1" and group 2 "3", and
                            // the command gets "Chassis 1 Slot 3". If neither the path nor the
                            // fallback file matches, "$slotID" stays in the command unchanged.
                            Regex chassisSlotReg = new Regex("chassis([0-9]+)#slot([0-9]+)");

                            if (chassisSlotReg.IsMatch(pathList[0].ToLower()))
                            {
                                chassisIndex = chassisSlotReg.Match(pathList[0].ToLower()).Groups[1].ToString();
                                slotId = chassisSlotReg.Match(pathList[0].ToLower()).Groups[2].ToString();
                                command = command.Replace("$slotID",
                                    "Chassis " + chassisIndex + " Slot " + slotId);
                                Lgr.Info("升级命令chassis1：" + command);
                            }
                            else if (chassisSlotReg.IsMatch(defaultUpdateFile.ToLower()))
                            {
                                chassisIndex = chassisSlotReg.Match(defaultUpdateFile.ToLower()).Groups[1].ToString();
                                slotId = chassisSlotReg.Match(defaultUpdateFile.ToLower()).Groups[2].ToString();
                                command = command.Replace("$slotID",
                                    "Chassis " + chassisIndex + " Slot " + slotId);
                                Lgr.Info("升级命令chassis2：" + command);
                            }

                        }
                        else  //集中部署
                        {
                            string slotId = "";
                            // The path must have a "#" after the slot digits, for example
                            // "slot2#x" gives "Slot 2". The fallback file only needs "slot"
                            // followed by digits. If neither matches, "$slotID" is left as is.
                            Regex repslot = new Regex("slot([0-9]+)#(.*)");
                            Regex fallbackSlotReg = new Regex("slot([0-9]+)");

                            if (repslot.IsMatch(pathList[0].ToLower()))
                            {
                                slotId = repslot.Match(pathList[0].ToLower()).Groups[1].ToString();
                                command = command.Replace("$slotID", "Slot " + slotId);
                                Lgr.Info("升级命令slot1：" + command);
                            }
                            else if (fallbackSlotReg.IsMatch(defaultUpdateFile.ToLower()))
                            {
                                slotId = fallbackSlotReg.Match(defaultUpdateFile.ToLower()).Groups[1].ToString();
                                command = command.Replace("$slotID", "Slot " + slotId);
                                Lgr.Info("升级命令slot2：" + command);
                            }
                        }

                        Lgr.Info("堆叠升级命令： " + command);
                        String returnMessage = dc.ExecCmd(command, 20);
                        Lgr.Info("堆叠升级命令回显： " + returnMessage);

                        // Tracks whether an overwrite prompt was answered for this path, which
                        // decides which reply success is checked against.
                        bool needOverwriteFlg = false;

                        List<string> stuckConfirmList = GetXmlValue(operate, "CentralizedStuckDistributedUnstuck", operate+"Confirm");

                        foreach (string confirmString in stuckConfirmList)
                        {
                            Lgr.Info("堆叠升级升级确认信息：" + confirmString);
                            // Once this path has succeeded, the remaining confirm patterns are
                            // skipped.
                            if (updateSuccess)
                                break;
                            Regex confirmReg = new Regex(confirmString);

                            //是否确认
                            if (confirmReg.IsMatch(returnMessage))
                            {
                                Lgr.Info("堆叠匹配到升级确认信息！输入y");
                                string confirmReply = dc.ExecCmd("y", 20);

                                List<string> stuckOverwriteList = GetXmlValue(operate, "CentralizedStuckDistributedUnstuck", operate + "Overwrite");

                                Lgr.Info("匹配到升级确认信息！输入y后回显" + confirmReply);
                                // This loop keeps going after a match, so later overwrite patterns
                                // are tested against the reply to the overwrite answer.
                                foreach (string overwriteString in stuckOverwriteList)
                                {
                                    Lgr.Info("堆叠升级覆盖确认信息：" + overwriteString);
                                    confirmReg = new Regex(overwriteString);

                                    //是否需要覆盖
                                    if (confirmReg.IsMatch(confirmReply))
                                    {
                                        Lgr.Info("堆叠匹配到升级覆盖信息！输入y");

                                        //确认覆盖
                                        needOverwriteFlg = true;
                                        // Same long timeout of 300 as in the other branch once the
                                        // overwrite is confirmed.
                                        confirmReply = dc.ExecCmd("y", 300);
                                        List<string> stuckSuccessList = GetXmlValue(operate, "CentralizedStuckDistributedUnstuck", operate + "Success");

                                        Lgr.Info("匹配到升级覆盖信息！输入y后回显" + confirmReply);
                                        foreach (string successString in stuckSuccessList)
                                        {
                                            confirmReg = new Regex(successString);
                                            if (confirmReg.IsMatch(confirmReply))
                                            {
                                                Lgr.Info("堆叠匹配到升级成功确认信息！");
                                                updateSuccess = true;
                                                break;
                                            }
                                        }

                                        //没有匹配成功确认信息
                                        if (!updateSuccess)
                                        {
                                            // The overwrite was confirmed but no success text came
                                            // back, so this path fails and the remaining paths are
                                            // not tried.
                                            Lgr.Error("升级失败！覆盖后没有成功回显");
                                            EvleliaExceptionThrowHelper.Throw(220000035);
                                        }

                                    }
                                }


                                //未进行覆盖确认
                                if (!needOverwriteFlg)
                                {
                                    Lgr.Info("升级命令没有覆盖");

                                    Lgr.Info("匹配到没有覆盖信息！输入y后回显" + confirmReply);

                                    List<string> stuckSuccessList = GetXmlValue(operate, "CentralizedStuckDistributedUnstuck", operate + "Success");
                                    updateSuccess = false;

                                    foreach (string successString in stuckSuccessList)
                                    {
                                        Lgr.Info("堆叠升级成功确认信息：" + successString);
                                        confirmReg = new Regex(successString);
                                        if (confirmReg.IsMatch(confirmReply))
                                        {
                                            Lgr.Info("堆叠匹配到升级成功确认信息！");
                                            updateSuccess = true;
                                            break;
                                        }
                                    }
                                    // The confirm was answered but the reply held no success text,
                                    // so the upgrade fails here.
                                    if (!updateSuccess)
                                    {
                                        Lgr.Error("升级失败！不覆盖没有成功回显");
                                        EvleliaExceptionThrowHelper.Throw(220000035);
                                    }
                                }

                            }
                        }
                        // A path whose reply matched no confirm pattern is not raised, but fails
                        // the upgrade: false is returned and the remaining paths are not tried.
                        if (!updateSuccess) return false;
                    }
                    // Every path succeeded, or spacePath was empty and updateSuccess stays false.
                    return updateSuccess;
                }
                // Reached only for an unrecognised type.
                return false;
            }
            catch (EvleliaDeviceConnException e1)
            {
                // Connection failures are raised again with the same code and reason, so callers
                // can tell them apart from command failures.
                Lgr.Error(e1.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e1.ErrorCode, e1.Reason);
                return false;

            }
            catch (EvleliaException e2)
            {
                // Evlelia errors, including those raised inside the try above, are logged and
                // passed on as they are, so they do not reach the generic catch.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_deviceuploadfail"));
                throw e2;

            }
            catch (Exception e3)
            {
                Lgr.Error(e3.ToString());
                EvleliaExceptionThrowHelper.Throw(220020003);
                return false;
            }

        }
        #endregion

        #region 配置保存 操作

        /// <summary>
        /// 配置保存 Job
        /// </summary>
        /// <param name="jobBizCfgSave"></param>
        /// <param name="deviceBackupUpload"></param>
        public JobResult DoWork_SaveDeviceCfg(JobBizCfgSave jobBizCfgSave, BackgroundWorker bw, DoWorkEventArgs e,
            DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            // ErrorCode 0 is the success result; the catches below switch it to -1.
            JobResult jobResult = new JobResult() { ErrorCode = 0 };
            try
            {
                // SaveDeviceCfg has no return value and signals failure only by raising, so
                // reaching the next line means the save worked.
                SaveDeviceCfg(jobBizCfgSave.device, bw, e, deviceBackupUpload);
                return jobResult;
            }
            catch (EvleliaDeviceConnException connectException)
            {
                Lgr.Error(connectException.ErrorCode);
                // Connection errors are not folded into the JobResult; they leave the job as
                // exceptions.
                EvleliaExceptionThrowHelper.Throw(connectException.ErrorCode, connectException.Reason);
            }
            catch (EvleliaException evleliaException)
            {
                Lgr.Error(evleliaException);
                // Other Evlelia errors become ErrorCode -1 with the exception message as the
                // description.
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = evleliaException.Message;
                return jobResult;
            }
            catch (Exception e1)
            {
                // Unexpected exceptions also give -1, with the full exception text as the
                // description.
                jobResult.ErrorCode = -1;
                jobResult.ErrorDesc = e1.ToString();
                return jobResult;
            }
            return jobResult;
        }

        /// <summary>
        /// 配置保存
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="deviceBackupUpload">DataGridItemDeviceBackupUpload</param>
        public void SaveDeviceCfg(Device device, BackgroundWorker bw, DoWorkEventArgs e,
            DataGridItemDeviceBackupUpload deviceBackupUpload)
        {
            // Filled by LoginDevice's out parameter and used later to pick the error code when the
            // device rejects the save command.
            bool taskSuccess = true;

            NewDeviceCommunication deviceComm = null;

            try
            {
                deviceBackupUpload.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_step_logindevice");
                // Progress runs through 10, 15, 45, 60, 75 and 99, with the device as the user
                // state so the handler can find its row. Every failure path resets it to 0.
                bw.ReportProgress(10, device);
                // 登录设备
                deviceComm = LoginDevice(device, true, true, out taskSuccess);
                // Without a connection no command can be sent, so the save fails with error
                // 220010008.
                if (deviceComm == null)
                {

                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }


                deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_step_beginsave");
                bw.ReportProgress(15, device);

                //执行save命令
                string command = GetXmlValue("save", "", "command").FirstOrDefault();
                // Line breaks and surrounding blanks from the settings text are stripped so the
                // device receives a single clean line.
                command = command.Replace("\r\n", "").ToString().Trim();
                string returnMessage = deviceComm.ExecCmd(command, 20);
                Lgr.Info("save：" + returnMessage);
                // A reply reporting an error at the caret position means the command was rejected.
                // The error code depends on the login outcome: 220000038 when taskSuccess is
                // false, otherwise 220000039 together with the command text.
                if (returnMessage.Contains("command found at '^' position"))     //common error leading to exception throw
                {
                    if (!taskSuccess)
                    {
                        Lgr.Error(220000038);
                        EvleliaExceptionThrowHelper.Throw(220000038);
                    }
                    Lgr.Error(220000039);
                    EvleliaExceptionThrowHelper.Throw(220000039, command);
                }

                //确认执行save命令
                string confirmString = GetXmlValue("save", "", "confirm").FirstOrDefault().Trim();
                Regex reg = new Regex(confirmString);
                // Newlines are removed from each reply before matching, so a prompt the device
                // wraps over several lines still matches a single-line pattern; carriage returns
                // stay.
                returnMessage = returnMessage.Replace("\n", "");

                // The confirm prompt is required; a reply without it fails the save with error
                // 220010011.
                if (reg.IsMatch(returnMessage))
                {
                    deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_step_savecfg");
                    // Unlike the upgrade dialogue, the confirm prompt here is answered with an
                    // uppercase "Y".
                    string lastReply = deviceComm.ExecCmd("Y", 20);
                    Lgr.Info("确认：" + lastReply);
                    // A looser error pattern than the literal check above; it is applied after
                    // every answer that follows.
                    Regex errorReg = new Regex("command found at.*position");
                    if (errorReg.IsMatch(lastReply))
                    {
                        EvleliaExceptionThrowHelper.Throw(220010011);
                    }
                    bw.ReportProgress(45, device);

                    //有些os版本需要确认执行save命令
                    lastReply = lastReply.Replace("\n", "");

                    string configString = GetXmlValue("save", "", "config").FirstOrDefault();
                    reg = new Regex(configString.Trim());
                    // The config prompt is optional. When it appears, an empty line is sent to
                    // accept it. When it does not, lastReply is carried unchanged into the
                    // overwrite check.
                    if (reg.IsMatch(lastReply))
                    {
                        lastReply = deviceComm.ExecCmd("", 20);
                        Lgr.Info("确认保存：" + lastReply);
                    }
                    if (errorReg.IsMatch(lastReply))
                    {
                        EvleliaExceptionThrowHelper.Throw(220010011);
                    }

                    bw.ReportProgress(60, device);

                    //是否覆盖
                    lastReply = lastReply.Replace("\n", "");
                    string overwriteString = GetXmlValue("save", "", "overwrite").FirstOrDefault();
                    reg = new Regex(overwriteString.Trim());
                    // The overwrite prompt is optional too and is answered with "y" only when it
                    // matches; otherwise the earlier reply carries forward.
                    if (reg.IsMatch(lastReply))
                    {
                        lastReply = deviceComm.ExecCmd("y", 20);
                        Lgr.Info("是否覆盖：" + lastReply);
                    }
                    if (errorReg.IsMatch(lastReply))
                    {
                        EvleliaExceptionThrowHelper.Throw(220010011);
                    }

                    bw.ReportProgress(75, device);

                    //确认匹配返回值是否成功
                    lastReply = lastReply.Replace("\n", "");
                    string returnString = GetXmlValue("save", "", "success").FirstOrDefault();
                    reg = new Regex(returnString.Trim());
                    // Success is judged on the last reply received, whichever of the optional
                    // prompts appeared; no match fails the save.
                    if (reg.IsMatch(lastReply))
                    {
                        deviceBackupUpload.StepInfo = deviceBackupUpload.StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_saveDevicecfg_savesuccess");
                        Lgr.Info("保存配置成功");

                    }
                    else
                    {
                        Lgr.Error("配置保存失败！");
                        EvleliaExceptionThrowHelper.Throw(220010011);
                    }
                }
                else
                {
                    Lgr.Error("save回显匹配失败！");
                    EvleliaExceptionThrowHelper.Throw(220010011);
                }
                bw.ReportProgress(99, device);

                // 设备退出
                deviceComm.Logout();
                deviceComm = null;
            }
            catch (EvleliaDeviceConnException e1)
            {
                Lgr.Error(e1.ErrorCode);
                // The progress bar is reset to 0 before the connection error is raised again with
                // its original code and reason.
                bw.ReportProgress(0, device);
                EvleliaExceptionThrowHelper.Throw(e1.ErrorCode, e1.Reason);

            }
            catch (EvleliaException e2)
            {
                // Evlelia errors raised in the steps above are logged and passed on unchanged,
                // after the progress is reset.
                bw.ReportProgress(0, device);
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_savefail"));
                throw e2;

            }
            catch (Exception e3)
            {
                bw.ReportProgress(0, device);
                Lgr.Error(e3.ToString());
                // Any other exception is reported as save failure 220010011.
                EvleliaExceptionThrowHelper.Throw(220010011);

            }
            finally
            {
                // A step that failed after login still releases the device session.
                if (deviceComm != null)
                {
                    deviceComm.Logout();
                }
            }
        }

        #endregion
    }
}
