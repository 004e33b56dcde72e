/*
 * Runs a security audit of one network device. It logs in, checks that CPU and memory pass
 * script-based limits, and runs a fixed set of display commands. Their concatenated echoes are
 * saved to a timestamped text file. It then builds a numbered list of check results: first the
 * items listed in an XML resource, each handled by ExecuteGatherAndPy, then a fixed group judged
 * by Python script functions using the echoes and a four-character platform version. The finished
 * SecurityCheckResult is appended to the caller's list on the UI dispatcher thread, progress text
 * is appended to the view model as each stage starts, and the device session is always logged out
 * at the end.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Xml;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Extensions;
using System.Net.Sockets;
using System.Security;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Maintenance.Service
{
    public partial class SecurityCheckService : ISecurityCheckService
    {

        #region 安全检查
        /// <summary>
        /// Produces one SecurityCheckResult for jobBizSecurityCheckResult.device and adds it to
        /// securityCheckResultList, or throws. Temporary devices log in with the credentials in
        /// tempDeviceVm and store their report under the working directory; other devices use their
        /// own data directory. The is3Pre out value comes from whichever LoginDevice overload runs.
        /// </summary>
        public void SecurityCheckResult(JobBizSecurityCheckResult jobBizSecurityCheckResult, BackgroundWorker bw, DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList, ObservableCollection<Model.SessionItem> SessionList, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, SecurityCheck model, out bool is3Pre)
        {
            // An out parameter must be assigned on every path, including when LoginDevice throws
            // before writing it, so it starts as true.
            is3Pre = true;
            // Stays null until a login succeeds; the finally block relies on this to skip Logout
            // when no session exists.
            NewDeviceCommunication sshClient = null;
            try
            {
                // Each stage appends a new line to the description text so the user sees progress;
                // the old text is kept and extended, never replaced.
                model.SecurityCheckResultDecription = model.SecurityCheckResultDecription + "\r\n" + LocalMessageManager.Instance.GetMessage("maintenance_check_loginDevice");
                Lgr.Info("登录设备");

                // The temporary-device overload also takes the view model, which is where
                // credentials for a device not yet saved come from.
                if (isTempDevice)
                {
                    sshClient=LoginDevice(jobBizSecurityCheckResult.device, tempDeviceVm,out is3Pre);
                
                }
                else
                {
                    sshClient=LoginDevice(jobBizSecurityCheckResult.device, out is3Pre);
                }
             


                
                // Reached only when LoginDevice returned without throwing, so the link state is
                // marked only after a working session exists.
                jobBizSecurityCheckResult.device.DeviceLinkState = 1;

            
              
               
                // Keys such as "Security_CpuUsage" are read from this map directly; a key missing
                // from the command file throws KeyNotFoundException, which the general catch turns
                // into the generic failure.
                Dictionary<string, string> mapCommand = GetCommand(LocalMessageManager.Instance.GetMessage("maintenance_check_getShootXmlPath"));

                // Both script files are loaded into one runtime before GetDPython, so a single
                // dynamic object exposes the CPU/memory parsers and every analysis function called
                // later.
                InitPythonRuntime.InitRuntime commonRuntime = new InitPythonRuntime.InitRuntime();
                commonRuntime.loadPythonFileNoEncrypted(LocalMessageManager.Instance.GetMessage("maintenance_check_analysisPath"));
                commonRuntime.loadPythonFileNoEncrypted(LocalMessageManager.Instance.GetMessage("maintenance_check_cputPath"));
                // Members of scriptClass are resolved at run time, so a misspelled or missing
                // script function fails only when that line runs, as a runtime binder exception.
                dynamic scriptClass = commonRuntime.GetDPython();
                Lgr.Info("获取脚本成功！");

                // CPU and memory are read with ExecCmd directly, not ExecuteCommand, so their
                // echoes are neither stored in strEchoDic nor written to the report file.
                string CPUResult = sshClient.ExecCmd(mapCommand["Security_CpuUsage"], 20);
                Lgr.Info("CPUInfo:" + CPUResult);
                // The script returns the string "1" when the echo passes; any other value,
                // including an empty string, counts as a failure below.
                string isCPUQualified = scriptClass.analysisCpuEcho(CPUResult);
                

                string MemoryResult = sshClient.ExecCmd(mapCommand["Security_Memory"], 20);
                Lgr.Info("MemoryInfo:" + MemoryResult);
                string isMemoryQualified = scriptClass.analysisMemoryEcho(MemoryResult);
                
                // Both values must be "1". If either fails, the audit stops here, before any
                // display command runs or any report file is written.
                if (isCPUQualified != "1" || isMemoryQualified != "1")
                {
                    Lgr.Info("CPU或内存不满足要求！");
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.SecurityCheckCPUOrMemoryExceedsInformation);
                }

                // Starts empty, so the report contains only the twelve echoes concatenated below,
                // in command order.
                string strEcho = string.Empty;

                // These two progress lines are appended together because the collection step below
                // does both parts in one pass.
                model.SecurityCheckResultDecription = model.SecurityCheckResultDecription + "\r\n" + LocalMessageManager.Instance.GetMessage("maintenance_check_getShootFile");

                model.SecurityCheckResultDecription = model.SecurityCheckResultDecription + "\r\n" + LocalMessageManager.Instance.GetMessage("maintenance_check_getReturnInfo");
                // Shared state: every ExecuteCommand call receives this dictionary, and the same
                // instance is later handed to each ExecuteGatherAndPy call for the XML-driven
                // items.
                Dictionary<string, string> strEchoDic = new Dictionary<string, string>();
                // The order of these calls sets the order of the echoes in the report file. Each
                // echo is also kept in its own variable because the fixed checks below parse them
                // separately.
                string securityVersionEcho = ExecuteCommand(mapCommand["Security_Version"], sshClient, strEchoDic);
                string securitySnmpAgentSysInfoEcho = ExecuteCommand(mapCommand["Security_SnmpAgentSysInfo"], sshClient, strEchoDic);
                string securityInterfaceBriefEcho = ExecuteCommand(mapCommand["Security_InterfaceBrief"], sshClient, strEchoDic);
                string securityUserInterfaceEcho = ExecuteCommand(mapCommand["Security_UserInterface"], sshClient, strEchoDic);
                string securityCurrentConfigEcho = ExecuteCommand(mapCommand["Security_CurrentConfig"], sshClient, strEchoDic);
                string securityIpHttpEcho = ExecuteCommand(mapCommand["Security_IpHttp"], sshClient, strEchoDic);
                string securityIpHttpsEcho = ExecuteCommand(mapCommand["Security_IpHttps"], sshClient, strEchoDic);
                string securityFtpServerEcho = ExecuteCommand(mapCommand["Security_FtpServer"], sshClient, strEchoDic);
                string securitySnmpAgentTrapListEcho = ExecuteCommand(mapCommand["Security_SnmpAgentTrapList"], sshClient, strEchoDic);
                string securitySnmpAgentCommunityWriteEcho = ExecuteCommand(mapCommand["Security_SnmpAgentCommunityWrite"], sshClient, strEchoDic);
                string securitySnmpAgentCommunityReadEcho = ExecuteCommand(mapCommand["Security_SnmpAgentCommunityRead"], sshClient, strEchoDic);
                string securityDebuggingEcho = ExecuteCommand(mapCommand["Security_Debugging"], sshClient, strEchoDic);


                // Echoes are joined with no separator, so any line breaks between them come only
                // from the echo text itself.
                strEcho = strEcho + securityVersionEcho + securitySnmpAgentSysInfoEcho + securityInterfaceBriefEcho + securityUserInterfaceEcho + securityCurrentConfigEcho
                    + securityIpHttpEcho + securityIpHttpsEcho + securityFtpServerEcho + securitySnmpAgentTrapListEcho + securitySnmpAgentCommunityWriteEcho + securitySnmpAgentCommunityReadEcho + securityDebuggingEcho;
                Lgr.Info("获取回显安全信息回显成功");

                string filePath = string.Empty;
                // Regular devices write under their own data directory. Temporary ones write under
                // the process working directory, in tempData\<DeviceName>\SecurityCheckReport\.
                if (!isTempDevice)
                {
                    filePath = jobBizSecurityCheckResult.device.DataDirectory() + "\\SecurityCheckReport\\";
                }
                else
                {
                    filePath = System.IO.Directory.GetCurrentDirectory() + "\\tempData\\" + jobBizSecurityCheckResult.device.DeviceName + "\\SecurityCheckReport\\";
                }
                DateTime datetime = DateTime.Now;
                string fileName = filePath + "SecurityInfo" + jobBizSecurityCheckResult.device.DeviceName + "(" + jobBizSecurityCheckResult.device.DeviceAddress + ")" + datetime.ToString("yyyy_MM_dd_HH_mm_ss") + ".txt";
                 
                // CreateDirectory also builds any missing parent folders, so a first run for a
                // device succeeds.
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                // File.Create overwrites an existing file of the same name, so two audits of the
                // same device within one second leave only the later echo.
                FileStream logFileStream = File.Create(fileName);
                StreamWriter logStream = new StreamWriter(logFileStream);
                logStream.Write(strEcho);
                logStream.Flush();
                logStream.Close();
                logFileStream.Close();

                // Header fields come from the version echo and the device record; the item list is
                // attached only after every check has been filled.
                SecurityCheckResult securityCheck = new SecurityCheckResult();
                model.SecurityCheckResultDecription = model.SecurityCheckResultDecription + "\r\n" + LocalMessageManager.Instance.GetMessage("maintenance_check_loadShootFile");

                // Both the device type and the version are parsed from the "Security_Version"
                // echo, so a failed version command affects the header and every version-dependent
                // check.
                securityCheck.SecDeviceType = GetDeviceType(securityVersionEcho);
                securityCheck.SecDeviceIp = jobBizSecurityCheckResult.device.DeviceAddress;
                Lgr.Info("当前设备：" + jobBizSecurityCheckResult.device.DeviceAddress);
                // The full version string is shown in the header; only the shortened form below is
                // passed to the scripts.
                string version = GetDeviceVersion(securityVersionEcho);
                securityCheck.SecDeviceVersion = LocalMessageManager.Instance.GetMessage("maintenance_check_version") + version;
                securityCheck.SecDeviceName = jobBizSecurityCheckResult.device.DeviceName;
                securityCheck.SecFileName = fileName;
                // Keeps just the first four characters as a platform tag, for example "CMW7" from
                // a string that starts "CMW7…". This throws ArgumentOutOfRangeException if the
                // parsed version is shorter than four characters.
                version = version.Substring(0, 4);


                // Filled in display order; CheckNum values follow the same order because
                // num_Number rises by one for each item added.
                var securityCheckResultItemList = new List<SecurityCheckResultItem>();
                // Numbering starts at 1 for the XML items and continues into the fixed items. With
                // three XML items they take 1–3, the eleven config-based items take 4–14, and the
                // last eight take 15–22.
                int num_Number = 1;

                

                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The checklist XML is read as a stream from InitScripts, and the using block
                    // closes the stream once the document is loaded.
                    using (Stream stream = InitScripts.instance.GetFileStream(LocalMessageManager.Instance.GetMessage("maintenance_check_getSecurityCheckXml")))
                    {
                        xmlDoc.Load(stream);
                    }

                    // Each /SecurityCheck/CheckItem element gives one result, in document order;
                    // an XML with no such elements just adds no items here.
                    XmlNodeList list = xmlDoc.SelectNodes("/SecurityCheck/CheckItem");
                    Lgr.Info("读取配置文件的所有测试项的命令路径和解析文件路径");
                    foreach (XmlNode xn in list)
                    {
                        string itemName = ((XmlElement)xn).GetAttribute("name");
                        // Drops everything up to and including the first "--": "A--Port check"
                        // becomes "Port check". Without "--", IndexOf returns -1, so only the
                        // first character is dropped.
                        string checkItem = itemName.Substring(itemName.IndexOf("--") + 2);
                        Lgr.Info(checkItem+"审查开始");
                        // A CheckItem without a GatherPath or AnalysisPath child yields null here,
                        // and GetAttribute then throws; the catch below logs that and rethrows,
                        // which ends the whole audit.
                        string GatherPath = ((XmlElement)xn.SelectSingleNode("GatherPath")).GetAttribute("value");
                        string analysisPath = ((XmlElement)xn.SelectSingleNode("AnalysisPath")).GetAttribute("value");
                        // The instance monitor is held while gathering and adding, so other code
                        // locking the same service object cannot run alongside this step.
                        lock (this)
                        {
                            SecurityCheckResultItem securityCheckResultItem = ExecuteGatherAndPy(checkItem, GatherPath, analysisPath, sshClient, strEchoDic);
                            securityCheckResultItem.CheckNum = num_Number;
                            securityCheckResultItemList.Add(securityCheckResultItem);
                        }
                        // Incremented outside the lock but still once per XML item, so the fixed
                        // items start right after the last XML number.
                        num_Number++;

                        Lgr.Info(checkItem + "审查结束");
                    }
                }
                catch (Exception ex)
                {
                    // Logs the original exception with its detail before it reaches the outer
                    // handler, which replaces it with a generic message.
                    Lgr.Error(ex);
                    throw;
                }

                // A CMW7 device whose running config still contains "user-interface" is analysed
                // with the CMW5 rules. Every later version-dependent call, including the HTTP and
                // HTTPS checks, sees this adjusted value.
                if (securityCurrentConfigEcho.Contains("user-interface") && version == "CMW7")
                {
                    version = "CMW5";
                }
                // Numbers are assigned at creation, before any analysis, so CheckNum stays fixed
                // whether an item is analysed or marked "-".
                SecurityCheckResultItem CheckItem13 = new SecurityCheckResultItem();
                CheckItem13.CheckNum = (num_Number++);
                CheckItem13.CheckItem = "用户口令加密安全";
                SecurityCheckResultItem CheckItem12 = new SecurityCheckResultItem();
                CheckItem12.CheckNum = (num_Number++);
                CheckItem12.CheckItem = "SNMP的基本设置";
                SecurityCheckResultItem CheckItem11 = new SecurityCheckResultItem();
                CheckItem11.CheckNum = (num_Number++);
                CheckItem11.CheckItem = "配置console口密码防护";
                SecurityCheckResultItem CheckItem10 = new SecurityCheckResultItem();
                CheckItem10.CheckNum = (num_Number++);
                CheckItem10.CheckItem = "密码认证登录安全";
                SecurityCheckResultItem CheckItem9 = new SecurityCheckResultItem();
                CheckItem9.CheckNum = (num_Number++);
                CheckItem9.CheckItem = "访问级别切换密码";
                SecurityCheckResultItem CheckItem8 = new SecurityCheckResultItem();
                CheckItem8.CheckNum = (num_Number++);
                CheckItem8.CheckItem = "删除与设备运行、维护工作无关的账号";
                SecurityCheckResultItem CheckItem7 = new SecurityCheckResultItem();
                CheckItem7.CheckNum = (num_Number++);
                CheckItem7.CheckItem = "配置远程日志服务器";
                SecurityCheckResultItem CheckItem6 = new SecurityCheckResultItem();
                CheckItem6.CheckNum = (num_Number++);
                CheckItem6.CheckItem = "SSH加密管理安全";
                SecurityCheckResultItem CheckItem5 = new SecurityCheckResultItem();
                CheckItem5.CheckNum = (num_Number++);
                CheckItem5.CheckItem = "远程服务仅允许特定地址访问";
                SecurityCheckResultItem CheckItem4 = new SecurityCheckResultItem();
                CheckItem4.CheckNum = (num_Number++);
                CheckItem4.CheckItem = "SNMP访问控制安全";
                SecurityCheckResultItem CheckItem3 = new SecurityCheckResultItem();
                CheckItem3.CheckNum = (num_Number++);
                CheckItem3.CheckItem = "账号登录超时安全";
                // Nearly every item in this group parses the running configuration. If that
                // command's echo is not recognised, all eleven items are marked "-" at once in the
                // else branch.
                if (CmdRecongnized(securityCurrentConfigEcho))
                {
                    // Each analysis function returns an indexable pair: element 0 is the result
                    // and element 1 is the advice text.
                    var currentResult_13 = scriptClass.analysisUserPasswordSecurity(securityCurrentConfigEcho, version);
                    CheckItem13.CheckResult = (currentResult_13[0]);
                    CheckItem13.CheckAdvice = (currentResult_13[1]);
                    Lgr.Info("用户口令加密安全" + CheckItem13.CheckResult);

                    // The SNMP basic check needs both community echoes as well as the config; if
                    // either is unrecognised, only this item gets "-" and the others in the group
                    // still run.
                    if (CmdRecongnized(securitySnmpAgentCommunityWriteEcho) && CmdRecongnized(securitySnmpAgentCommunityReadEcho))
                    {
                        var currentResult_12 = scriptClass.analysisSnmpSecurity(securityCurrentConfigEcho, securitySnmpAgentCommunityWriteEcho, securitySnmpAgentCommunityReadEcho);
                        CheckItem12.CheckResult = (currentResult_12[0]);
                        CheckItem12.CheckAdvice = (currentResult_12[1]);
                        Lgr.Info("SNMP的基本设置" + CheckItem12.CheckResult);
                    }
                    else
                    {
                        // "-" marks an item that could not be judged, and the advice names the
                        // command whose echo was unusable.
                        CheckItem12.CheckResult = ("-");
                        CheckItem12.CheckAdvice = ("使用 \"display snmp-agent community write\" 或 \"display snmp-agent community read\" 命令获取设备配置信息失败");
                    }
                    // The console check also needs the user-interface echo, so it has its own
                    // guard inside the config guard.
                    if (CmdRecongnized(securityUserInterfaceEcho))
                    {
                        var currentResult_11 = scriptClass.analysisConsolePasswordProtectResult(securityCurrentConfigEcho, securityUserInterfaceEcho, version);
                        CheckItem11.CheckResult = (currentResult_11[0]);
                        CheckItem11.CheckAdvice = (currentResult_11[1]);
                        Lgr.Info("配置Console口密码防护" + CheckItem11.CheckResult);
                    }
                    else
                    {
                        CheckItem11.CheckResult = ("-");
                        CheckItem11.CheckAdvice = ("使用 \"display user-interface\" 命令获取设备配置信息失败");
                    }
                    // The next checks in this block need only the config echo and, for some, the
                    // version, so they have no extra guard.
                    var currentResult_10 = scriptClass.analysisPasswordAuthenticationSecurity(securityCurrentConfigEcho, version);
                    CheckItem10.CheckResult = (currentResult_10[0]);
                    CheckItem10.CheckAdvice = (currentResult_10[1]);
                    Lgr.Info("密码认证登录安全" + CheckItem10.CheckResult);
                    var currentResult_9 = scriptClass.analysisGatherLevelAccessSwitchResult(securityCurrentConfigEcho);
                    CheckItem9.CheckResult = (currentResult_9[0]);
                    CheckItem9.CheckAdvice = (currentResult_9[1]);
                    Lgr.Info("访问级别切换密码安全" + CheckItem9.CheckResult);
                    var currentResult_8 = scriptClass.analysisGatherDelUnCorrelateAccountResult(securityCurrentConfigEcho);
                    CheckItem8.CheckResult = (currentResult_8[0]);
                    CheckItem8.CheckAdvice = (currentResult_8[1]);
                    Lgr.Info("删除与设备运行、维护工作无关的账号" + CheckItem8.CheckResult);
                    var currentResult_7 = scriptClass.analysisGatherRemoteLogServerDecResult(securityCurrentConfigEcho);
                    CheckItem7.CheckResult = (currentResult_7[0]);
                    CheckItem7.CheckAdvice = (currentResult_7[1]);
                    Lgr.Info("配置远程日志服务器" + CheckItem7.CheckResult);
                    var currentResult_6 = scriptClass.analysisSshEncryManagement(securityCurrentConfigEcho, version);
                    CheckItem6.CheckResult = (currentResult_6[0]);
                    CheckItem6.CheckAdvice = (currentResult_6[1]);
                    Lgr.Info("SSH加密管理安全" + CheckItem6.CheckResult);
                    var currentResult_5 = scriptClass.analysisRemoteAccessSpecificAddress(securityCurrentConfigEcho, version);
                    CheckItem5.CheckResult = (currentResult_5[0]);
                    CheckItem5.CheckAdvice = (currentResult_5[1]);
                    Lgr.Info("远程服务仅允许特定地址访问" + CheckItem5.CheckResult);
                    // SNMP access control combines the sys-info echo with the config, so it is
                    // skipped when the sys-info echo is unrecognised.
                    if (CmdRecongnized(securitySnmpAgentSysInfoEcho))
                    {
                        var currentResult_4 = scriptClass.analysisGatherSnmpAccessResult(securitySnmpAgentSysInfoEcho, securityCurrentConfigEcho);
                        CheckItem4.CheckResult = (currentResult_4[0]);
                        CheckItem4.CheckAdvice = (currentResult_4[1]);
                        Lgr.Info("SNMP访问控制安全" + CheckItem4.CheckResult);
                    }
                    else
                    {
                        CheckItem4.CheckResult = ("-");
                        CheckItem4.CheckAdvice = ("使用 \"display snmp-agent sys-info version\" 命令获取设备配置信息失败");
                    }
                    // The login timeout check is the last of the config-based group and is
                    // numbered after the SNMP access check.
                    var currentResult_3 = scriptClass.analysisLoginTimeOut(securityCurrentConfigEcho, version);
                    CheckItem3.CheckResult = (currentResult_3[0]);
                    CheckItem3.CheckAdvice = (currentResult_3[1]);
                    Lgr.Info("账号登录超时安全" + CheckItem3.CheckResult);
                }
                else
                {
                    // Chained assignment gives all eleven config-based items the same "-" result;
                    // the line below gives them the same advice.
                    CheckItem3.CheckResult = (CheckItem4.CheckResult = (CheckItem5.CheckResult = (CheckItem6.CheckResult = (CheckItem7.CheckResult = (CheckItem8.CheckResult = (CheckItem9.CheckResult = (CheckItem10.CheckResult = (CheckItem11.CheckResult = (CheckItem12.CheckResult = (CheckItem13.CheckResult = "-"))))))))));
                    CheckItem3.CheckAdvice = (CheckItem4.CheckAdvice = (CheckItem5.CheckAdvice = (CheckItem6.CheckAdvice = (CheckItem7.CheckAdvice = (CheckItem8.CheckAdvice = (CheckItem9.CheckAdvice = (CheckItem10.CheckAdvice = (CheckItem11.CheckAdvice = (CheckItem12.CheckAdvice = (CheckItem13.CheckAdvice = "使用 \"display current-configuration\" 命令获取设备配置信息失败"))))))))));
                }
                // Added in creation order, so list position and CheckNum both run from CheckItem13
                // down to CheckItem3.
                securityCheckResultItemList.Add(CheckItem13);
                securityCheckResultItemList.Add(CheckItem12);
                securityCheckResultItemList.Add(CheckItem11);
                securityCheckResultItemList.Add(CheckItem10);
                securityCheckResultItemList.Add(CheckItem9);
                securityCheckResultItemList.Add(CheckItem8);
                securityCheckResultItemList.Add(CheckItem7);
                securityCheckResultItemList.Add(CheckItem6);
                securityCheckResultItemList.Add(CheckItem5);
                securityCheckResultItemList.Add(CheckItem4);
                securityCheckResultItemList.Add(CheckItem3);
               

                // The items from here on do not depend on the running-config echo, so each has
                // only its own guard on its own echo.
                SecurityCheckResultItem CheckItem2 = new SecurityCheckResultItem();
                CheckItem2.CheckNum = (num_Number++);
                CheckItem2.CheckItem = "FTP服务状态";

                // The FTP result depends only on the ftp-server echo, so it can be judged even
                // when the running config was not recognised.
                if (CmdRecongnized(securityFtpServerEcho))
                {
                    var currentResult_2 = scriptClass.analysisGatherFtpResult(securityFtpServerEcho);
               
                    CheckItem2.CheckResult = (currentResult_2[0]);
                    CheckItem2.CheckAdvice = (currentResult_2[1]);
                    Lgr.Info("ftp服务状态" + CheckItem2.CheckResult);
                }
                else
                {
                    CheckItem2.CheckResult = ("-");
                    CheckItem2.CheckAdvice = ("使用 \"display ftp-server\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem2);
                SecurityCheckResultItem CheckItem1 = new SecurityCheckResultItem();
                CheckItem1.CheckNum = (num_Number++);
                CheckItem1.CheckItem = "HTTP服务状态";
                // On CMW7 the HTTP script runs even when the echo is not recognised, with the raw
                // echo and the version; other platforms need a recognised echo.
                if (CmdRecongnized(securityIpHttpEcho) || version == "CMW7")
                {
                    var currentResult_1 = scriptClass.analysisGatherHttpResult(securityIpHttpEcho, version);
                    CheckItem1.CheckResult = (currentResult_1[0]);
                    CheckItem1.CheckAdvice = (currentResult_1[1]);
                    Lgr.Info("http服务状态" + CheckItem1.CheckResult);
                }
                else
                {
                    CheckItem1.CheckResult = ("-");
                    CheckItem1.CheckAdvice = ("使用 \"display ip http\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem1);
                SecurityCheckResultItem CheckItem0 = new SecurityCheckResultItem();
                CheckItem0.CheckNum = (num_Number++);
                CheckItem0.CheckItem = "HTTPS服务状态";
                // Same rule as HTTP: CMW7 always reaches the HTTPS script, other platforms need a
                // recognised echo.
                if (CmdRecongnized(securityIpHttpsEcho) || version == "CMW7")
                {
                    var currentResult_0 = scriptClass.analysisGatherHttpsResult(securityIpHttpsEcho, version);
                    CheckItem0.CheckResult = (currentResult_0[0]);
                    CheckItem0.CheckAdvice = (currentResult_0[1]);
                    Lgr.Info("https服务状态" + CheckItem0.CheckResult);
                }
                else
                {
                    CheckItem0.CheckResult = ("-");
                    CheckItem0.CheckAdvice = ("使用 \"display ip https\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem0);
                SecurityCheckResultItem CheckItem1_0 = new SecurityCheckResultItem();
                CheckItem1_0.CheckNum = (num_Number++);
                CheckItem1_0.CheckItem = "TRAP安全性";
                // Trap security depends only on the trap-list echo.
                if (CmdRecongnized(securitySnmpAgentTrapListEcho))
                {
                    var currentResult_1_0 = scriptClass.analysisGatherTrapResult(securitySnmpAgentTrapListEcho);
                    CheckItem1_0.CheckResult = (currentResult_1_0[0]);
                    CheckItem1_0.CheckAdvice = (currentResult_1_0[1]);
                    Lgr.Info("trap安全性" + CheckItem1_0.CheckResult);
                }
                else
                {
                    CheckItem1_0.CheckResult = ("-");
                    CheckItem1_0.CheckAdvice = ("使用 \"display snmp-agent trap-list\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem1_0);
                SecurityCheckResultItem CheckItem2_0 = new SecurityCheckResultItem();
                CheckItem2_0.CheckNum = (num_Number++);
                CheckItem2_0.CheckItem = "默认安全级别";

                // Reuses the user-interface echo that also guards the console-password check, so
                // one failed command marks both items "-".
                if (CmdRecongnized(securityUserInterfaceEcho))
                {
                    var currentResult_2_0 = scriptClass.analysisDefaultSecurity(securityUserInterfaceEcho, version);
                    CheckItem2_0.CheckResult = (currentResult_2_0[0]);
                    CheckItem2_0.CheckAdvice = (currentResult_2_0[1]);
                    Lgr.Info("配置默认安全级别" + CheckItem2_0.CheckResult);
                }
                else
                {
                    CheckItem2_0.CheckResult = ("-");
                    CheckItem2_0.CheckAdvice = ("使用 \"display user-interface\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem2_0);
                SecurityCheckResultItem CheckItem3_0 = new SecurityCheckResultItem();
                CheckItem3_0.CheckNum = (num_Number++);
                CheckItem3_0.CheckItem = "SNMP版本安全";

                // Reuses the sys-info echo already used by the SNMP access check, judging the SNMP
                // version this time.
                if (CmdRecongnized(securitySnmpAgentSysInfoEcho))
                {
                    var currentResult_3_0 = scriptClass.analysisGatherSnmpVersionSecurityResult(securitySnmpAgentSysInfoEcho);
                    CheckItem3_0.CheckResult = (currentResult_3_0[0]);
                    CheckItem3_0.CheckAdvice = (currentResult_3_0[1]);
                    Lgr.Info("SNMP版本安全" + CheckItem3_0.CheckResult);
                }
                else
                {
                    CheckItem3_0.CheckResult = ("-");
                    CheckItem3_0.CheckAdvice = ("使用 \"display snmp-agent sys-info version\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem3_0);



                SecurityCheckResultItem CheckItem4_0 = new SecurityCheckResultItem();
                CheckItem4_0.CheckNum = (num_Number++);
                CheckItem4_0.CheckItem = "关闭未使用端口安全";

                // Unused-port analysis works on the interface brief echo only.
                if (CmdRecongnized(securityInterfaceBriefEcho))
                {
                    var currentResult_4_0 = scriptClass.analysisCloseNoUsePort(securityInterfaceBriefEcho);
                    CheckItem4_0.CheckResult = (currentResult_4_0[0]);
                    CheckItem4_0.CheckAdvice = (currentResult_4_0[1]);
                    Lgr.Info("关闭未使用端口安全" + CheckItem4_0.CheckResult);
                }
                else
                {
                    CheckItem4_0.CheckResult = ("-");
                    CheckItem4_0.CheckAdvice = ("使用 \"display interface brief\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem4_0);



                SecurityCheckResultItem CheckItem5_0 = new SecurityCheckResultItem();
                CheckItem5_0.CheckNum = (num_Number++);
                CheckItem5_0.CheckItem = "Debug设置安全";

                // The debugging check is the last item numbered, so its CheckNum equals the total
                // item count.
                if (CmdRecongnized(securityDebuggingEcho))
                {
                    var currentResult_5_0 = scriptClass.analysisDebugging(securityDebuggingEcho);
                    CheckItem5_0.CheckResult = (currentResult_5_0[0]);
                    CheckItem5_0.CheckAdvice = (currentResult_5_0[1]);
                    Lgr.Info("账号登录超时安全" + CheckItem5_0.CheckResult);
                }
                else
                {
                    CheckItem5_0.CheckResult = ("-");
                    CheckItem5_0.CheckAdvice = ("使用 \"display debugging\" 命令获取设备配置信息失败");
                }
                securityCheckResultItemList.Add(CheckItem5_0);

                // The list is copied into an ObservableCollection only after every item is
                // complete, so no half-built result is ever attached.
                securityCheck.SecurityCheckResultItemList = new ObservableCollection<SecurityCheckResultItem>(securityCheckResultItemList);
                // Dispatcher.Invoke runs the add on the UI thread and blocks the worker until it
                // finishes. The device session is still open while it waits, because logout
                // happens only in finally.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    securityCheckResultList.Add(securityCheck);

                    Lgr.Info("添加检查项,添加后数量：" + securityCheckResultList.Count);
                    
                }));
               
                
            }
            catch (EvleliaDeviceConnException hdce)
            {
                // Connection failures are re-raised through the helper with their own error code
                // and reason, so the caller sees the device-level cause.
                Lgr.Error(hdce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, hdce.Reason);
            }
            catch (EvleliaException)
            {
                // Other EvleliaException errors, including the CPU/memory failure when the helper
                // raises one, are logged with a fixed message key and rethrown with their original
                // stack.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfail"));
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged in full, then replaced by a plain Exception with a
                // fixed message; the caller does not receive the original as an inner exception.
                Lgr.Error(ex);
                throw new Exception("配置审查失败");
            }
            finally
            {
                // Runs on success and on every failure after a login, so an open session is logged
                // out; when login itself failed, sshClient is still null and nothing is called.
                if (sshClient != null)
                {
                    sshClient.Logout();
                }
            }
        }
        #endregion
    }
}
