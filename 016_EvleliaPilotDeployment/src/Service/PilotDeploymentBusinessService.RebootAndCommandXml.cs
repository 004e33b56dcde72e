/*
 * Reboots a device over a command session and reads the XML of command steps and reply patterns
 * that drives that session, and it also keeps the per-device version-upload job list and runs one
 * device's upload. InitXml must run first: it parses each "operate" element into an XmlProperty
 * whose dictionary maps a step type to its values, and it stores the result in the shared xmlList.
 * ReadXml returns that list, and GetXmlValue picks one list of values by operate, mode and step
 * type. RebootDevice fetches every command and every reply pattern through GetXmlValue. It then
 * sends those commands in order and matches each echo before it sends the next command.
 * DoWork_VersionUpload turns DeviceUpdate's outcome or exception into a JobResult.
 */
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Timers;
using System.Collections.ObjectModel;
using System.Windows;
using System.Text.RegularExpressions;

using System.Xml;


namespace Evlelia.PilotDeployment.Service
{
    /// <summary>
    /// 业务服务类
    /// </summary>
    internal partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {
        /// <summary>
        /// 设备公共重启,自行登录关闭连接
        /// </summary>
        /// <returns>重启成功返回true</returns>
        public bool RebootDevice(Device device, INotifyService notifyService)
        {
            // Declared outside the try so every catch block can log out a session that was already
            // opened.
            NewDeviceCommunication ssh = null;
            try
            {
                Lgr.Info("开始公共重启");
                // The initial true is overwritten, because LoginDevice sets this out value; it
                // only decides which error is raised when the device rejects the reboot command.
                bool isSop = true;
                ssh = LoginDevice(device, true, true, out isSop);
                // A null session means the login failed; the error is logged and raised before any
                // command is sent.
                if (ssh == null)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010008));
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                // Mode "" matches a reboot "operate" element that has no mode attribute, because
                // XmlElement.GetAttribute returns an empty string for a missing attribute. If no
                // reboot entry exists, the list is empty, FirstOrDefault gives null, and the
                // Replace on the next line throws into the general catch.
                string reboot = GetXmlValue("reboot", "", "command").FirstOrDefault();

                // Removes line breaks that come from the XML text, so a single command line is
                // sent.
                reboot = reboot.Replace("\r\n", "").ToString().Trim();
                Lgr.Info("公共重启命令：" + reboot);

                // The echo of the reboot command is kept in result, because the save-config prompt
                // and the reboot-confirm prompt are both looked for in it later.
                string result = ssh.ExecCmd(reboot, 20);

                // This text in the echo means the device did not accept the command. The error
                // code raised depends on isSop from the login, and in both cases control ends in
                // the EvleliaException catch, which logs out.
                if (result.Contains("command found at '^' position"))
                {
                    if (!isSop)
                    {
                        Lgr.Error(220000038);
                        EvleliaExceptionThrowHelper.Throw(220000038);
                    }
                    Lgr.Error(220000039);
                    EvleliaExceptionThrowHelper.Throw(220000039, reboot);
                }


                // The saveCfg pattern is used as a regular expression, not as literal text, so
                // regex metacharacters in the XML take effect.
                string saveConfig_scu = GetXmlValue("reboot", "", "saveCfg").FirstOrDefault().Trim();
                Regex saveConfigRg_scu = new Regex(saveConfig_scu);

                //结果
                string saveEcho = "";
                Lgr.Info("公共重启获取保存配置确认：" + saveConfig_scu);
                // The save branch runs only when the device asks whether to save its
                // configuration. Otherwise the flow goes straight to the reboot confirmation with
                // the unchanged echo.
                if (saveConfigRg_scu.IsMatch(result))
                {
                    //返回匹配设备名（当前文件名）
                    DateTime dt = DateTime.Now;

                    // Gives a 14-digit timestamp. For example, device "R1" reached through an
                    // address gives "R1(<address>)_current_<timestamp>.cfg".
                    string curFileName = string.Format("{0:yyyyMMddHHmmss}", dt);

                    string confileName = "";

                    // A NoChasis device without an address is named after its serial port instead.
                    // Every other connection type always uses DeviceAddress, even when it is
                    // empty.
                    if (device.ConnectionType == ConnectionType.NoChasis)
                    {
                        if (!string.IsNullOrEmpty(device.DeviceAddress))
                        {
                            confileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + curFileName +
                                          ".cfg";
                        }
                        else
                        {
                            confileName = device.DeviceName + "(" + device.ConnectionCom().Port + ")_current_" + curFileName +
                                          ".cfg";
                        }
                    }
                    else
                    {
                        confileName = device.DeviceName + "(" + device.DeviceAddress + ")_current_" + curFileName +
                                      ".cfg";
                    }


                    //弹窗保存配置
                    string msg = string.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_savecfg"), device.DeviceName,
                                                      confileName);
                    // The confirm dialog runs on the UI thread through Dispatcher.Invoke. Invoke
                    // is synchronous, so iSok already holds the user's answer when the worker
                    // thread reads it.
                    bool iSok = false;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {

                        iSok = _notifyService.ShowConfirmWithCountDown(msg, "请确认", null,10000);

                    }));



                    Lgr.Info("公共重启是否保存：" + iSok);

                    if (iSok)
                    {
                        // Answers yes to the save prompt; the echo decides whether an overwrite
                        // prompt and a file-name prompt follow.
                        saveEcho = ssh.ExecCmd("y", 20);


                        // Looser than the earlier check: any text between "at" and "position"
                        // counts as a rejected reply, and the user is shown an error.
                        Regex rejectedReg = new Regex("command found at.*position");
                        Lgr.Info("公共重启保存配置回显：" + saveEcho);
                        if (rejectedReg.IsMatch(saveEcho))
                        {
                            _notifyService.ShowError(
                                LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_operatetimeout"), "错误");
                            ssh.Logout();
                            return false;
                        }



                        // Newlines are removed before matching, so a pattern can match a prompt
                        // that the device split across lines.
                        saveEcho = saveEcho.Replace("\n", "");



                        //覆盖
                        string overwrite_scu = GetXmlValue("reboot", "", "overwrite").FirstOrDefault();
                        // The overwrite pattern is only checked, not required. If it does not
                        // match, saveEcho keeps the previous echo for the config-name check.
                        Lgr.Info("公共重启覆盖命令：" + overwrite_scu);
                        saveConfigRg_scu = new Regex(overwrite_scu.Trim());
                        if (saveConfigRg_scu.IsMatch(saveEcho))
                        {
                            Lgr.Info("公共重启需要覆盖");



                            // Confirms the overwrite; the new echo replaces saveEcho and is then
                            // tested against the config-name prompt.
                            saveEcho = ssh.ExecCmd("y", 20);
                        }



                        saveEcho = saveEcho.Replace("\n", "");

                        //保存配置
                        string saveConfigR_scu = GetXmlValue("reboot", "", "config").FirstOrDefault();
                        Lgr.Info("公共重启保存配置命令");
                        // When the device asks for a file name, the timestamped name built above
                        // is sent. Its echo replaces result, so the reboot-confirm check looks at
                        // the reply after saving.
                        saveConfigRg_scu = new Regex(saveConfigR_scu.Trim());
                        if (saveConfigRg_scu.IsMatch(saveEcho))
                        {
                            Lgr.Info("公共重启保存配置");
                            result = ssh.ExecCmd(confileName, 20);
                        }

                    }
                    else
                    {
                        Lgr.Info("公共重启不保存配置");
                        // Declining also replaces result with the device's reply, which is then
                        // checked for the reboot confirmation.
                        result = ssh.ExecCmd("n", 20);
                    }

                }
                // Like the other patterns, confirm is trimmed and used as a regex; only the first
                // confirm value is used here, although InitXml keeps all of them.
                string rebootConfirm = GetXmlValue("reboot", "", "confirm").FirstOrDefault().Trim();
                Regex change = new Regex(rebootConfirm);
                string szResult = "";
                Lgr.Info("重启确认信息：" + rebootConfirm);
                Lgr.Info("回显：" + result);
                // If the confirm prompt does not appear, no "y" is sent and the reboot fails.
                if (change.IsMatch(result))
                {
                    Lgr.Info("公共重启确认3次重启");
                    // The shorter second argument here, 3 instead of 20, is passed with the reboot
                    // confirmation.
                    szResult = ssh.ExecCmd("y", 3);
                }
                else
                {
                    ssh.Logout();
                    return false;
                }

                Lgr.Info("reboot回显：" + szResult);

                // An empty reply counts as success, since the device may drop the session while it
                // reboots; the session is logged out before returning.
                if (szResult.Equals(String.Empty) || szResult.Equals(""))
                {
                    ssh.Logout();
                    Lgr.Info("匹配空回显，已断开连接！");
                    return true;
                }

                // Every success pattern is tried in order, and the first one that matches ends the
                // method with true.
                List<string> successList = GetXmlValue("reboot", "", "success");
                foreach (string success in successList)
                {
                    change = new Regex(success.Trim());
                    if (change.IsMatch(szResult))
                    {
                        Lgr.Info("公共重启出成功");
                        ssh.Logout();
                        return true;
                    }
                }
                // No success pattern matched a non-empty reply, so the reboot is reported as
                // failed after logging out.
                ssh.Logout();
                return false;


            }
            catch (EvleliaDeviceConnException ex)
            {

                // Only this one connection error code counts as a successful reboot. Any other
                // connection error returns false.
                if (ex.ErrorCode == 110010009)
                {
                    if (ssh != null)
                        ssh.Logout();
                    Lgr.Info("公共重启连接超时成功！");
                    return true;
                }

                // This path logs out before returning.
                if (ssh != null)
                    ssh.Logout();
                return false;
            }
            catch (EvleliaException ee)
            {
                // Device-side failures raised with the helper in the try block, such as the
                // rejected command, are logged and passed on to the caller after logging out.
                if (ssh != null)
                    ssh.Logout();

                Lgr.Error("1"+LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfail"));

                throw ee;

            }
            catch (Exception ex)
            {
                // Any other exception, including a null pattern from a missing XML entry, is
                // turned into a EvleliaException through the helper.
                if (ssh != null)
                    ssh.Logout();
                Lgr.Error("2"+ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220030001);
                return false;
            }
        }

        public List<XmlProperty> InitXml()
        {
            try
            {
                // Each direct "operate" child of the root becomes one XmlProperty; child elements
                // named differently are ignored.
                XmlElement root = GetXMlRoot();
                XmlNodeList userList = root.SelectNodes("operate");
                List<XmlProperty> properties = new List<XmlProperty>();
                foreach (XmlNode xnd in userList)
                {
                    XmlProperty prop = new XmlProperty();
                    // Maps a step type to its values. For most types the list holds the single
                    // trimmed text of that step. For the prompt and result types handled per
                    // branch, it holds every step of that type, in document order.
                    Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
                    XmlElement xe = (XmlElement)xnd;            // 将节点转换为元素，便于访问子元素
                    // GetAttribute never returns null, so these checks always pass; a missing
                    // attribute gives an empty string.
                    if (xe.GetAttribute("type") != null)
                    { prop.XmlOperate = xe.GetAttribute("type"); }

                    if (xe.GetAttribute("mode") != null)
                    { prop.XmlMode = xe.GetAttribute("mode"); }



                    // For save, every step type becomes a one-item list. Two steps with the same
                    // type make Dictionary.Add throw, and the general catch turns that into error
                    // 220000021.
                    if (prop.XmlOperate == "save")
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string step = ele.InnerText.Trim();
                                steps.Add(step);
                                dic.Add(ele.GetAttribute("type"), steps);
                            }
                        }

                    }


                    //reboot
                    if (prop.XmlOperate == "reboot")
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string step = ele.InnerText.Trim();
                                // Success and confirm may repeat, so they are skipped here and
                                // added below as lists of all their steps. Every other type must
                                // be unique within the element.
                                if (ele.GetAttribute("type") != "success" && ele.GetAttribute("type") != "confirm")
                                {
                                    steps.Add(step);
                                    dic.Add(ele.GetAttribute("type"), steps);
                                }

                            }
                        }
                        // These keys are always added, even as empty lists, so GetXmlValue finds
                        // "success" and "confirm" for reboot even when the XML has none.
                        dic.Add("success", GetValueList(stepList, "success"));
                        dic.Add("confirm", GetValueList(stepList, "confirm"));
                    }

                    // The && pairs bind tighter than ||, so each alternative needs both the
                    // operate and the mode. An operate whose mode does not match any branch ends
                    // up with an empty dictionary.
                    if (prop.XmlOperate.Equals("delete") &&
                        xe.GetAttribute("mode").Equals("DistributedStuck"))
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string step = ele.InnerText.Trim();
                                if (ele.GetAttribute("type") != "confirm")
                                {
                                    steps.Add(step);
                                    dic.Add(ele.GetAttribute("type"), steps);
                                }

                            }
                        }
                        dic.Add("confirm", GetValueList(stepList, "confirm"));
                    }

                    // The two centralized delete modes share one parsing rule: every step type
                    // except confirm must be unique.
                    if (prop.XmlOperate.Equals("delete") &&
                        xe.GetAttribute("mode").Equals("CentralizedUnstuck") ||
                        (prop.XmlOperate.Equals("delete") &&
                        xe.GetAttribute("mode").Equals("CentralizedStuckDistributedUnstuck")))
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string attr=ele.GetAttribute("type");
                                string step = ele.InnerText.Trim();
                                if (ele.GetAttribute("type") != "confirm")
                                {
                                    steps.Add(step);
                                    dic.Add(ele.GetAttribute("type"), steps);
                                }


                            }
                        }
                        dic.Add("confirm", GetValueList(stepList, "confirm"));
                    }

                    // Centralized unstuck recovery collects its outcomes under "success", while
                    // the other two recovery modes below use "recoverySuccess".
                    if (prop.XmlOperate.Equals("recovery") &&
                        xe.GetAttribute("mode").Equals("CentralizedUnstuck"))
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string step = ele.InnerText.Trim();
                                if (ele.GetAttribute("type") != "success")
                                {
                                    steps.Add(step);
                                    dic.Add(ele.GetAttribute("type"), steps);
                                }

                            }
                        }
                        dic.Add("success", GetValueList(stepList, "success"));
                    }

                    // Same rule as above, with recoverySuccess as the only type that may repeat.
                    if (prop.XmlOperate.Equals("recovery") &&
                        xe.GetAttribute("mode").Equals("CentralizedStuckDistributedUnstuck") ||
                        (prop.XmlOperate.Equals("recovery") &&
                        xe.GetAttribute("mode").Equals("DistributedStuck")))
                    {
                        XmlNodeList stepList = xe.SelectNodes("step");
                        foreach (XmlNode node in stepList)
                        {
                            List<string> steps = new List<string>();
                            XmlElement ele = (XmlElement)node;
                            if (ele.GetAttribute("type") != null)
                            {
                                string step = ele.InnerText.Trim();
                                if (ele.GetAttribute("type") != "recoverySuccess")
                                {
                                    steps.Add(step);
                                    dic.Add(ele.GetAttribute("type"), steps);
                                }

                            }
                        }
                        dic.Add("recoverySuccess", GetValueList(stepList, "recoverySuccess"));
                    }

                    // Update and backup in CentralizedUnstuck mode share one key set: confirm,
                    // overwrite and success are collected as lists.
                    if (prop.XmlOperate.Equals("update") ||
                        prop.XmlOperate.Equals("backup"))
                    {
                        if (xe.GetAttribute("mode").Equals("CentralizedUnstuck"))
                        {
                            XmlNodeList stepList = xe.SelectNodes("step");
                            foreach (XmlNode node in stepList)
                            {
                                List<string> steps = new List<string>();
                                XmlElement ele = (XmlElement)node;
                                if (ele.GetAttribute("type") != null)
                                {
                                    string step = ele.InnerText.Trim();
                                    if (ele.GetAttribute("type") != "confirm" &&
                                        ele.GetAttribute("type") != "overwrite" &&
                                        ele.GetAttribute("type") != "success")
                                    {
                                        steps.Add(step);
                                        dic.Add(ele.GetAttribute("type"), steps);
                                    }

                                }
                            }
                            dic.Add("confirm", GetValueList(stepList, "confirm"));
                            dic.Add("overwrite", GetValueList(stepList, "overwrite"));
                            dic.Add("success", GetValueList(stepList, "success"));
                        }
                    }

                    // The other two update modes use separate names for the copy and update
                    // prompts. All four keys are always present, as empty lists when absent.
                    if (prop.XmlOperate.Equals("update"))
                    {
                        if (xe.GetAttribute("mode").Equals("CentralizedStuckDistributedUnstuck") ||
                           xe.GetAttribute("mode").Equals("DistributedStuck"))
                        {
                            XmlNodeList stepList = xe.SelectNodes("step");
                            foreach (XmlNode node in stepList)
                            {
                                List<string> steps = new List<string>();
                                XmlElement ele = (XmlElement)node;
                                if (ele.GetAttribute("type") != null)
                                {
                                    string step = ele.InnerText.Trim();
                                    if (ele.GetAttribute("type") != "copyOverwrite" &&
                                        ele.GetAttribute("type") != "updateConfirm" &&
                                        ele.GetAttribute("type") != "updateOverwrite" &&
                                        ele.GetAttribute("type") != "updateSuccess")
                                    {
                                        steps.Add(step);
                                        dic.Add(ele.GetAttribute("type"), steps);
                                    }

                                }
                            }
                            dic.Add("copyOverwrite", GetValueList(stepList, "copyOverwrite"));
                            dic.Add("updateConfirm", GetValueList(stepList, "updateConfirm"));
                            dic.Add("updateOverwrite", GetValueList(stepList, "updateOverwrite"));
                            dic.Add("updateSuccess", GetValueList(stepList, "updateSuccess"));
                        }
                    }

                    // Mirrors the update branch above, with backup-prefixed names for the confirm,
                    // overwrite and success prompts.
                    if (prop.XmlOperate.Equals("backup"))
                    {
                        if (xe.GetAttribute("mode").Equals("CentralizedStuckDistributedUnstuck") ||
                            xe.GetAttribute("mode").Equals("DistributedStuck"))
                        {
                            XmlNodeList stepList = xe.SelectNodes("step");
                            foreach (XmlNode node in stepList)
                            {
                                List<string> steps = new List<string>();
                                XmlElement ele = (XmlElement)node;
                                if (ele.GetAttribute("type") != null)
                                {
                                    string step = ele.InnerText.Trim();
                                    if (ele.GetAttribute("type") != "copyOverwrite" &&
                                        ele.GetAttribute("type") != "backupConfirm" &&
                                        ele.GetAttribute("type") != "backupOverwrite" &&
                                        ele.GetAttribute("type") != "backupSuccess")
                                    {
                                        steps.Add(step);
                                        dic.Add(ele.GetAttribute("type"), steps);
                                    }

                                }
                            }
                            dic.Add("copyOverwrite", GetValueList(stepList, "copyOverwrite"));
                            dic.Add("backupConfirm", GetValueList(stepList, "backupConfirm"));
                            dic.Add("backupOverwrite", GetValueList(stepList, "backupOverwrite"));
                            dic.Add("backupSuccess", GetValueList(stepList, "backupSuccess"));
                        }
                    }

                    //添加指令类型及value数值

                    prop.XmlValue = dic;
                    //添加XML属性集合

                    properties.Add(prop);
                    // The shared field points to the list that is being filled, so ReadXml sees a
                    // partial list while parsing is still running.
                    xmlList = properties;

                }
                // An XML file with no "operate" elements returns an empty list, which also becomes
                // xmlList.
                return properties;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initxmlfail"));
                throw e;
            }
            catch (Exception ex)
            {
                // Errors such as a duplicate step type or a failure to load the root end up here
                // and are raised again as error 220000021.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000021);
                return null;
            }
        }

        /// <summary>
        /// 获取已解析的xml属性集合
        /// </summary>
        /// <returns></returns>
        public List<XmlProperty> ReadXml()
        {
            try
            {

                // Returns the list InitXml stored, as the same instance; nothing is parsed here,
                // so InitXml must have run first.
                return xmlList;

            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_returnxmlfail"));
                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220040022);
                return null;
            }
        }

        /// <summary>
        /// 获取CurDeviceDetail
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, CurDeviceDetail> GetCurDeviceDetailList()
        {
            try
            {

                // Returns the shared dictionary instance, so changes a caller makes are seen by
                // every other user of the service.
                return CurDeviceDetailList;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_returnuploadinfofail"));

                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000023);
                return null;
            }
        }

        /// <summary>
        /// 获得升级工具上传集合
        /// </summary>
        /// <returns></returns>
        /// <exception cref="EvleliaException"></exception>
        /// <exception cref="Exception"></exception>
        public Dictionary<string, JobBizVersionUpload> GetJobBizVersionUploadList()
        {
            try
            {
                // Returns the live dictionary, not a copy, so it shows every entry added through
                // SaveJobBizVersionUploadList.
                return jobBizVersionUploadList;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_returnuploadinfofail"));

                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000023);
                return null;
            }
        }

        /// <summary>
        /// 保存升级工具上传集合
        /// </summary>
        /// <param name="devicename"></param>
        /// <param name="jobBizVersionUpload"></param>
        /// <exception cref="EvleliaException"></exception>
        /// <exception cref="Exception"></exception>
        public void SaveJobBizVersionUploadList(string devicename, JobBizVersionUpload jobBizVersionUpload)
        {
            try
            {
                // Dictionary.Add allows one entry per device name. A second save for the same
                // name, or a null name, throws and is reported as error 220000024 without
                // replacing the existing entry.
                jobBizVersionUploadList.Add(devicename, jobBizVersionUpload);
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_saveuploadinfofail"));

                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000024);
            }
        }

        /// <summary>
        /// 获取nodelist集合按类型取值的方法
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<string> GetValueList(XmlNodeList nodeList, string type)
        {
            try
            {
                List<string> value = new List<string>();
                // Only elements whose type attribute exactly equals the given type are collected,
                // in document order. No match gives an empty list, not null.
                foreach (XmlNode node in nodeList)
                {
                    XmlElement ele = (XmlElement)node;
                    if (ele.GetAttribute("type") == type)
                    {
                        // Trimming here matches the trimming done for single-value step types, so
                        // patterns are stored without surrounding whitespace.
                        string step = ele.InnerText.Trim();
                        value.Add(step);
                    }
                }
                return value;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getxmlmovevaluelfail"));
                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000025);
                return null;
            }
        }

        /// <summary>
        /// 通过读取XML字典获取所需要的value值
        /// </summary>
        /// <param name="operate"></param>
        /// <param name="mode"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<string> GetXmlValue(string operate, string mode, string key)
        {
            try
            {
                List<XmlProperty> xmlProperties = new List<XmlProperty>();
                // Reads the list that InitXml stored. If InitXml has not run and the list is null,
                // the foreach throws and the general catch reports error 220000026.
                xmlProperties = ReadXml();
                List<string> value = new List<string>();
                // Every property is checked, so if several elements share the same operate and
                // mode, the last one in document order wins.
                foreach (XmlProperty xmlProperty in xmlProperties)
                {
                    if (xmlProperty.XmlOperate.Equals(operate) && xmlProperty.XmlMode.Equals(mode))
                    {
                        Dictionary<string, List<string>> dic = xmlProperty.XmlValue;
                        // A matching element without this key makes the indexer throw
                        // KeyNotFoundException, which becomes error 220000026. If no element
                        // matches, the empty list from above is returned.
                        value = dic[key];
                    }
                }
                return value;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getxmlvaluelfail"));

                throw e;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                // Callers that use FirstOrDefault on the result depend on this path raising an
                // exception, so they never get a null list.
                EvleliaExceptionThrowHelper.Throw(220000026);
                return null;
            }
        }

        /// <summary>
        ///  版本升级后台运行方法
        /// </summary>
        /// <param name="devItem"></param>
        /// <param name="jobBizVersionUpload"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="devicesToUpload"></param>
        /// <param name="UpdateFile"></param>
        /// <param name="IsSetCurSoftAsBackupSoft"></param>
        /// <param name="IsDelCurSoft"></param>
        /// <param name="IsDelBackupSoft"></param>
        /// <param name="IsReboot"></param>
        /// <param name="IsBootStart"></param>
        /// <returns></returns>
        public JobResult DoWork_VersionUpload(DataGridItemDeviceVersionUpload devItem, JobBizVersionUpload jobBizVersionUpload, BackgroundWorker bw, DoWorkEventArgs e, ObservableCollection<DeviceVersionUploadItem> devicesToUpload, string UpdateFile, bool IsSetCurSoftAsBackupSoft, bool IsDelCurSoft, bool IsDelBackupSoft, bool IsReboot, bool IsBootStart)
        {
            // Starts as success (0). Every failure path that returns a result sets the code to -1
            // and fills ErrorDesc.
            JobResult result = new JobResult { ErrorCode = 0 };
            try
            {

                Lgr.Info("DevicesToUpload_4个数" + devicesToUpload.Count);
                // All the upload options and the background worker are passed on unchanged;
                // DeviceUpdate does the actual work and reports only true or false.
                bool dealResult = DeviceUpdate(devItem,
                  //devicesToUpload=datagrid的所有内容。
                  jobBizVersionUpload, bw, e, devicesToUpload, UpdateFile, IsSetCurSoftAsBackupSoft, IsDelCurSoft,
                  IsDelBackupSoft, IsReboot, IsBootStart);
                // A false result becomes a generic failure message. Any detail about the cause
                // comes only from exceptions.
                if (!dealResult)
                {
                    result.ErrorCode = -1;
                    result.ErrorDesc = LocalMessageManager.Instance.GetMessage(220020003);
                }
                return result;

            }
            catch (EvleliaDeviceConnException ex)
            {
                // Connection errors are not turned into a JobResult; they are raised again through
                // the helper with their own code and reason, so the caller handles them.
                Lgr.Error(ex.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode, ex.Reason);
            }
            catch (EvleliaException ex)
            {
                // Other Evlelia errors are reported through the result with their message, so the
                // job fails without throwing.
                result.ErrorCode = -1;
                result.ErrorDesc = ex.Message;
                return result;

            }
            catch (Exception ex)
            {
                // Unexpected exceptions are also reported through the result, and their full
                // ToString text becomes the description.
                result.ErrorCode = -1;
                result.ErrorDesc = ex.ToString();
                return result;
            }

            // Reached only if the helper call in the connection-error catch returns instead of
            // throwing; result then still holds its initial success code.
            return result;
        }
    }
}
