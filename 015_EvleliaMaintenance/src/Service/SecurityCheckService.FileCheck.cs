/*
 * Runs the security check offline on a saved CLI transcript instead of a live device. The file is
 * split into per-command sections at prompt lines followed by display. The sections for twelve
 * display commands are picked out, and the version section supplies the device version and type. A
 * Python analysis script then judges nineteen fixed check items, numbered 1 to 19. Each item takes
 * its result and advice from the script's two-element answer, or shows "-" with advice naming the
 * display commands whose output is missing or unrecognized. The finished record is added to the
 * shared result list on the dispatcher thread, and any failure becomes ErrorCode -1.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using log4net;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Hosting.Providers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Tool;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace Evlelia.Maintenance.Service
{
    public partial class SecurityCheckService: ISecurityCheckService
    {
        /// <summary>
        /// The record is added to securityCheckResultList only after all nineteen items are built.
        /// An exception from any step, including any Python call, therefore fails the whole file
        /// and adds nothing.
        /// </summary>
        public JobResult DoWork_securityFileCheck(JobBizSecurityFileCheck jobBizSecurityFileCheck, BackgroundWorker bgw, DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList, ObservableCollection<SessionItem> SessionList)
        {
            JobResult result = new JobResult() { ErrorCode = 0 };

            try
            {
                Lgr.Info("开始执行检查方法SecurityCheckResult");
                string fileName = jobBizSecurityFileCheck.fileName;
                // A missing file is reported with the FileNotExists code before anything is read.
                if (!File.Exists(fileName))
                {
                    Lgr.Error(fileName + " is not existing!");
                    EvleliaExceptionThrowHelper.Throw((int)(ErrorMapping.MaintenanceManagementErrorCode.FileNotExists));
                }

                string strAllFileContent = string.Empty;
                List<string> commandListSplited = new List<string>();
                // The record is filled step by step: first the device name, then the file name,
                // version, type and IP, and last the item list.
                SecurityCheckResult securityCheck = new SecurityCheckResult();
                try
                {
                    // The whole file is read at once; empty or whitespace-only content counts as a
                    // format mismatch.
                    strAllFileContent = File.ReadAllText(fileName);
                    if (string.IsNullOrWhiteSpace(strAllFileContent))
                    {
                        EvleliaExceptionThrowHelper.Throw((int)(ErrorMapping.MaintenanceManagementErrorCode.SecurityCheckFileFormatNotMatch));
                    }
                    // The device name comes from the first prompt followed by display. For
                    // "<Sw1>display version" the group is "<Sw1>", and Substring(1, Length - 2)
                    // strips the brackets to give "Sw1"; "[Sw1] display" gives the same. The
                    // greedy .* stays on one line but reaches the last > or ] before display on
                    // that line.
                    Regex re = new Regex(@"(<.*>|\[.*\])[ ]*display");
                    if (re.IsMatch(strAllFileContent))
                    {
                        Match m = re.Match(strAllFileContent);
                        string displayStr = m.Groups[1].ToString();
                        securityCheck.SecDeviceName = displayStr.Substring(1, displayStr.Length - 2);
                    }
                    else
                    {
                        // A file with no prompt-plus-display line is rejected as not matching the
                        // format.
                        EvleliaExceptionThrowHelper.Throw((int)(ErrorMapping.MaintenanceManagementErrorCode.SecurityCheckFileFormatNotMatch));
                    }
                    // SplitList receives the same prompt pattern anchored with ^; each entry of
                    // its result is tested below against the command names.
                    commandListSplited = SplitList(strAllFileContent, "^(<.*>|\\[.*\\])[ ]*display", "first");
                }
                catch (EvleliaException he)
                {
                    // Errors raised on purpose above keep their own code; any other failure while
                    // reading or splitting, such as an I/O error, is reported as
                    // SecurityFileSplitFailed.
                    Lgr.Error(he);
                    throw;
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    EvleliaExceptionThrowHelper.Throw((int)(ErrorMapping.MaintenanceManagementErrorCode.SecurityFileSplitFailed));
                }

                securityCheck.SecFileName = fileName;

                // Each variable holds the last section found for one display command; empty means
                // that command's output is absent from the file.
                string verInfo = string.Empty;
                string snmAgentSysInfo = string.Empty;
                string brief = string.Empty;
                string userInterface = string.Empty;
                string currentConfig = string.Empty;
                string httpInfo = string.Empty;
                string httpsInfo = string.Empty;
                string ftpInfo = string.Empty;
                string trapInfo = string.Empty;
                string snmpcommuWrite = string.Empty;
                string snmpcommuRead = string.Empty;
                string debugInfo = string.Empty;
                // The result of GetCommandList is passed to every OnlyRexContains test below.
                List<string> cmdList = GetCommandList();
                // Each section goes to at most one variable. The tests run in this order and the
                // first that passes wins, so a display ip https section is tried against display
                // ip http first. A later section that passes the same test replaces an earlier
                // one.
                foreach (var sp in commandListSplited)
                {
                    if (this.OnlyRexContains(sp, "display version", cmdList))
                    {
                        verInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display snmp-agent sys-info version", cmdList))
                    {
                        snmAgentSysInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display interface brief", cmdList))
                    {
                        brief = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display user-interface", cmdList))
                    {
                        userInterface = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display current-configuration", cmdList))
                    {
                        currentConfig = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display ip http", cmdList))
                    {
                        httpInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display ip https", cmdList))
                    {
                        httpsInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display ftp-server", cmdList))
                    {
                        ftpInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display snmp-agent trap-list", cmdList))
                    {
                        trapInfo = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display snmp-agent community write", cmdList))
                    {
                        snmpcommuWrite = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display snmp-agent community read", cmdList))
                    {
                        snmpcommuRead = sp;
                    }
                    else if (this.OnlyRexContains(sp, "display debugging", cmdList))
                    {
                        debugInfo = sp;
                    }
                }
                // The version section is the only one required; without it the whole file fails
                // with ShowVersionNotFound.
                if (verInfo != string.Empty)
                {
                    // Version and device type are both parsed from the same version section.
                    securityCheck.SecDeviceVersion = GetDeviceVersion(verInfo);
                    securityCheck.SecDeviceType = GetDeviceType(verInfo);
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw((int)(ErrorMapping.MaintenanceManagementErrorCode.ShowVersionNotFound));
                }
                // No device address is known for a file, so the IP column shows "-".
                securityCheck.SecDeviceIp = "-";

                InitRuntime initRuntime = new InitRuntime();
                // The analysis script's path is read from the localized resources under
                // maintenance_check_analysisPath and loaded unencrypted; pyClass exposes the
                // script's analysis functions to the dynamic calls below.
                initRuntime.loadPythonFileNoEncrypted(LocalMessageManager.Instance.GetMessage("maintenance_check_analysisPath"));
                var pyClass = initRuntime.GetDPython();
                // The first four characters of the version select the analysis variant, e.g.
                // "CMW7..." gives "CMW7". A version shorter than four characters makes Substring
                // throw, which ends in the generic failure at the bottom.
                var verInfoArray = securityCheck.SecDeviceVersion.Substring(0, 4);
                // A CMW7 version whose current configuration contains user-interface is analysed
                // as CMW5.
                if (currentConfig != string.Empty && currentConfig.Contains("user-interface") && verInfoArray == "CMW7")
                {
                    verInfoArray = "CMW5";
                }

                List<SecurityCheckResultItem> securityCheckResultItemList = new List<SecurityCheckResultItem>();
                // Every item takes i++ whichever branch builds it, so CheckNum runs 1 to 19 in a
                // fixed order; both branches must keep the same items in the same order.
                int i = 1;
                // Items 1 to 8 depend only on the current configuration. A section is analysed
                // only if it is non-empty and passes CmdRecongnized. Each analysis function
                // returns a pair whose [0] is the result and [1] the advice.
                if (currentConfig != string.Empty && CmdRecongnized(currentConfig))
                {
                    // Some functions also take the version token and others take only the
                    // configuration; each call's arguments follow the script function it names, so
                    // they are matched only at run time.
                    var resultUserPasswordSecurity = pyClass.analysisUserPasswordSecurity(currentConfig, verInfoArray);
                    SecurityCheckResultItem securityCheckResultItem1 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "用户口令加密安全",
                        CheckResult = resultUserPasswordSecurity[0],
                        CheckAdvice = resultUserPasswordSecurity[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem1);
                    Lgr.Info("用户口令安全性" + securityCheckResultItem1.CheckResult);

                    var resultPasswordAuthenticationSecurity = pyClass.analysisPasswordAuthenticationSecurity(currentConfig, verInfoArray);
                    SecurityCheckResultItem securityCheckResultItem2 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "密码认证登录安全",
                        CheckResult = resultPasswordAuthenticationSecurity[0],
                        CheckAdvice = resultPasswordAuthenticationSecurity[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem2);
                    Lgr.Info("密码认证登录安全" + securityCheckResultItem2.CheckResult);

                    // This call and the next two pass only the configuration, without the version
                    // token.
                    dynamic resultLevelAccessSwitch = pyClass.analysisGatherLevelAccessSwitchResult(currentConfig);
                    SecurityCheckResultItem securityCheckResultItem3 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "访问级别切换密码",
                        CheckResult = resultLevelAccessSwitch[0],
                        CheckAdvice = resultLevelAccessSwitch[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem3);
                    Lgr.Info("访问级别切换密码安全" + securityCheckResultItem3.CheckResult);

                    dynamic resultGatherDelUnCorrelateAccount = pyClass.analysisGatherDelUnCorrelateAccountResult(currentConfig);
                    SecurityCheckResultItem securityCheckResultItem4 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "删除与设备运行、维护工作无关的账号",
                        CheckResult = resultGatherDelUnCorrelateAccount[0],
                        CheckAdvice = resultGatherDelUnCorrelateAccount[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem4);
                    Lgr.Info("删除与设备运行、维护工作无关的账号" + securityCheckResultItem4.CheckResult);

                    dynamic resultGatherRemoteLogServerDec = pyClass.analysisGatherRemoteLogServerDecResult(currentConfig);
                    SecurityCheckResultItem securityCheckResultItem5 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "配置远程日志服务器",
                        CheckResult = resultGatherRemoteLogServerDec[0],
                        CheckAdvice = resultGatherRemoteLogServerDec[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem5);
                    Lgr.Info("配置远程日志服务器" + securityCheckResultItem5.CheckResult);

                    dynamic resultSshEncryManagement = pyClass.analysisSshEncryManagement(currentConfig, verInfoArray);
                    SecurityCheckResultItem securityCheckResultItem6 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "SSH加密管理安全",
                        CheckResult = resultSshEncryManagement[0],
                        CheckAdvice = resultSshEncryManagement[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem6);
                    Lgr.Info("SSH加密管理安全" + securityCheckResultItem6.CheckResult);

                    dynamic resultRemoteAccessSpecificAddress = pyClass.analysisRemoteAccessSpecificAddress(currentConfig, verInfoArray);
                    SecurityCheckResultItem securityCheckResultItem7 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "远程服务仅允许特定地址访问",
                        CheckResult = resultRemoteAccessSpecificAddress[0],
                        CheckAdvice = resultRemoteAccessSpecificAddress[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem7);
                    Lgr.Info("远程服务仅允许特定地址访问" + securityCheckResultItem7.CheckResult);

                    // Item 8 is the last item drawn from the configuration alone; from item 9 on,
                    // each item needs its own section.
                    dynamic resultLoginTimeOut = pyClass.analysisLoginTimeOut(currentConfig, verInfoArray);
                    SecurityCheckResultItem securityCheckResultItem8 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "账号登录超时安全",
                        CheckResult = resultLoginTimeOut[0],
                        CheckAdvice = resultLoginTimeOut[1]
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem8);
                    Lgr.Info("账号登录超时安全" + securityCheckResultItem8.CheckResult);
                }
                else
                {
                    // Without a usable current configuration, the same eight items are listed with
                    // result "-" and advice naming display current-configuration, keeping the
                    // numbers 1 to 8 of the branch above.
                    SecurityCheckResultItem securityCheckResultItem1 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "用户口令加密安全",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem1);
                    Lgr.Info("用户口令安全性" + securityCheckResultItem1.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem2 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "密码认证登录安全",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem2);
                    Lgr.Info("密码认证登录安全" + securityCheckResultItem2.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem3 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "访问级别切换密码",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem3);
                    Lgr.Info("访问级别切换密码安全" + securityCheckResultItem3.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem4 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "删除与设备运行、维护工作无关的账号",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem4);
                    Lgr.Info("删除与设备运行、维护工作无关的账号" + securityCheckResultItem4.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem5 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "配置远程日志服务器",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem5);
                    Lgr.Info("配置远程日志服务器" + securityCheckResultItem5.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem6 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "SSH加密管理安全",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem6);
                    Lgr.Info("SSH加密管理安全" + securityCheckResultItem6.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem7 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "远程服务仅允许特定地址访问",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem7);
                    Lgr.Info("远程服务仅允许特定地址访问" + securityCheckResultItem7.CheckResult);

                    SecurityCheckResultItem securityCheckResultItem8 = new SecurityCheckResultItem()
                    {
                        CheckNum = i++,
                        CheckItem = "账号登录超时安全",
                        CheckResult = "-",
                        CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display current-configuration\""
                    };
                    securityCheckResultItemList.Add(securityCheckResultItem8);
                    Lgr.Info("账号登录超时安全" + securityCheckResultItem8.CheckResult);
                }

                SecurityCheckResultItem securityCheckResultItem9 = new SecurityCheckResultItem();
                securityCheckResultItem9.CheckNum = i++;
                securityCheckResultItem9.CheckItem = "FTP服务状态";
                // Item 9 needs only the display ftp-server section.
                if (ftpInfo != string.Empty && CmdRecongnized(ftpInfo))
                {
                    var resultFtp = pyClass.analysisGatherFtpResult(ftpInfo);
                    // As in items 1 to 8, index 0 is the result and index 1 the advice.
                    securityCheckResultItem9.CheckResult = resultFtp[0];
                    securityCheckResultItem9.CheckAdvice = resultFtp[1];
                    Lgr.Info("FTP服务状态" + securityCheckResultItem9.CheckResult);
                }
                else
                {
                    securityCheckResultItem9.CheckResult = "-";
                    securityCheckResultItem9.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display ftp-server\"";
                }
                securityCheckResultItemList.Add(securityCheckResultItem9);

                SecurityCheckResultItem securityCheckResultItem10 = new SecurityCheckResultItem();
                securityCheckResultItem10.CheckNum = i++;
                securityCheckResultItem10.CheckItem = "HTTP服务状态";
                // Item 10 needs both the http section and the current configuration; the script
                // receives the http section with the version token.
                if (httpInfo != string.Empty && currentConfig != string.Empty && CmdRecongnized(httpInfo) && CmdRecongnized(currentConfig))
                {
                    var resultHttp = pyClass.analysisGatherHttpResult(httpInfo, verInfoArray);
                    securityCheckResultItem10.CheckResult = resultHttp[0];
                    securityCheckResultItem10.CheckAdvice = resultHttp[1];
                    Lgr.Info("http服务状态" + securityCheckResultItem10.CheckResult);
                }
                else
                {
                    securityCheckResultItem10.CheckResult = "-";
                    // The advice lists only the commands that are missing or unrecognized,
                    // appended in order. With http output present but no usable configuration, it
                    // ends in "display current-configuration".
                    securityCheckResultItem10.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (httpInfo == string.Empty || !CmdRecongnized(httpInfo))
                    {
                        securityCheckResultItem10.CheckAdvice += "\"display ip http\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem10.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem10);

                SecurityCheckResultItem securityCheckResultItem11 = new SecurityCheckResultItem();
                securityCheckResultItem11.CheckNum = i++;
                securityCheckResultItem11.CheckItem = "HTTPS服务状态";
                // Item 11 follows item 10 for the https section, with the same gating and advice.
                if (httpsInfo != string.Empty && currentConfig != string.Empty && CmdRecongnized(httpsInfo) && CmdRecongnized(currentConfig))
                {
                    var resultHttps = pyClass.analysisGatherHttpsResult(httpsInfo, verInfoArray);
                    securityCheckResultItem11.CheckResult = resultHttps[0];
                    securityCheckResultItem11.CheckAdvice = resultHttps[1];
                    Lgr.Info("https服务状态" + securityCheckResultItem11.CheckResult);
                }
                else
                {
                    securityCheckResultItem11.CheckResult = "-";
                    securityCheckResultItem11.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (httpsInfo == string.Empty || !CmdRecongnized(httpsInfo))
                    {
                        securityCheckResultItem11.CheckAdvice += "\"display ip https\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem11.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem11);

                SecurityCheckResultItem securityCheckResultItem12 = new SecurityCheckResultItem();
                securityCheckResultItem12.CheckNum = i++;
                securityCheckResultItem12.CheckItem = "SNMP的基本设置";
                // Item 12 needs the write and read community sections and the current
                // configuration; all three go to the script, configuration first.
                if (snmpcommuWrite != string.Empty && snmpcommuRead != string.Empty && currentConfig != string.Empty
                    && CmdRecongnized(snmpcommuWrite) && CmdRecongnized(snmpcommuRead) && CmdRecongnized(currentConfig))
                {
                    var resultSnmpSecurity = pyClass.analysisSnmpSecurity(currentConfig, snmpcommuWrite, snmpcommuRead);
                    securityCheckResultItem12.CheckResult = resultSnmpSecurity[0];
                    securityCheckResultItem12.CheckAdvice = resultSnmpSecurity[1];
                    Lgr.Info("snmp基本设备" + securityCheckResultItem12.CheckResult);
                }
                else
                {
                    securityCheckResultItem12.CheckResult = "-";
                    // Each of the three commands that is missing is appended; all but the
                    // configuration command carry a trailing space.
                    securityCheckResultItem12.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (snmpcommuWrite == string.Empty || !CmdRecongnized(snmpcommuWrite))
                    {
                        securityCheckResultItem12.CheckAdvice += "\"display snmp-agent community write\" ";
                    }
                    if (snmpcommuRead == string.Empty || !CmdRecongnized(snmpcommuRead))
                    {
                        securityCheckResultItem12.CheckAdvice += "\"display snmp-agent community read\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem12.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem12);

                SecurityCheckResultItem securityCheckResultItem13 = new SecurityCheckResultItem();
                securityCheckResultItem13.CheckNum = i++;
                securityCheckResultItem13.CheckItem = "TRAP安全性";
                // Item 13 needs only the trap-list section.
                if (trapInfo != string.Empty && CmdRecongnized(trapInfo))
                {
                    var resultTrap = pyClass.analysisGatherTrapResult(trapInfo);
                    securityCheckResultItem13.CheckResult = resultTrap[0];
                    securityCheckResultItem13.CheckAdvice = resultTrap[1];
                    Lgr.Info("trap安全性" + securityCheckResultItem13.CheckResult);
                }
                else
                {
                    securityCheckResultItem13.CheckResult = "-";
                    securityCheckResultItem13.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display snmp-agent trap-list\"";
                }
                securityCheckResultItemList.Add(securityCheckResultItem13);

                SecurityCheckResultItem securityCheckResultItem14 = new SecurityCheckResultItem();
                securityCheckResultItem14.CheckNum = i++;
                securityCheckResultItem14.CheckItem = "默认安全级别";
                // Item 14 needs the user-interface section and the current configuration; the
                // script receives the user-interface section and the version token.
                if (userInterface != string.Empty && currentConfig != string.Empty && CmdRecongnized(userInterface) && CmdRecongnized(currentConfig))
                {
                    var resultDefaultSecurity = pyClass.analysisDefaultSecurity(userInterface, verInfoArray);
                    securityCheckResultItem14.CheckResult = resultDefaultSecurity[0];
                    securityCheckResultItem14.CheckAdvice = resultDefaultSecurity[1];
                    Lgr.Info("配置默认安全级别" + securityCheckResultItem14.CheckResult);
                }
                else
                {
                    securityCheckResultItem14.CheckResult = "-";
                    securityCheckResultItem14.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (userInterface == string.Empty || !CmdRecongnized(userInterface))
                    {
                        securityCheckResultItem14.CheckAdvice += "\"display user interface\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem14.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem14);

                SecurityCheckResultItem securityCheckResultItem15 = new SecurityCheckResultItem();
                securityCheckResultItem15.CheckNum = i++;
                securityCheckResultItem15.CheckItem = "配置Console口密码防护";
                // Item 15 uses the same two sections as item 14 and passes both, configuration
                // first, plus the version token.
                if (userInterface != string.Empty && currentConfig != string.Empty && CmdRecongnized(userInterface) && CmdRecongnized(currentConfig))
                {
                    var resultConsolePasswordProtect = pyClass.analysisConsolePasswordProtectResult(currentConfig, userInterface, verInfoArray);
                    securityCheckResultItem15.CheckResult = resultConsolePasswordProtect[0];
                    securityCheckResultItem15.CheckAdvice = resultConsolePasswordProtect[1];
                    Lgr.Info("配置Console口密码防护" + securityCheckResultItem15.CheckResult);
                }
                else
                {
                    securityCheckResultItem15.CheckResult = "-";
                    securityCheckResultItem15.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (userInterface == string.Empty || !CmdRecongnized(userInterface))
                    {
                        securityCheckResultItem15.CheckAdvice += "\"display user interface\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem15.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem15);

                SecurityCheckResultItem securityCheckResultItem16 = new SecurityCheckResultItem();
                securityCheckResultItem16.CheckNum = i++;
                securityCheckResultItem16.CheckItem = "SNMP版本安全";
                // Item 16 needs only the snmp-agent sys-info version section.
                if (snmAgentSysInfo != string.Empty && CmdRecongnized(snmAgentSysInfo))
                {
                    var resultSnmpVersionSecurity = pyClass.analysisGatherSnmpVersionSecurityResult(snmAgentSysInfo);
                    securityCheckResultItem16.CheckResult = resultSnmpVersionSecurity[0];
                    securityCheckResultItem16.CheckAdvice = resultSnmpVersionSecurity[1];
                    Lgr.Info("SNMP版本安全" + securityCheckResultItem16.CheckResult);
                }
                else
                {
                    securityCheckResultItem16.CheckResult = "-";
                    securityCheckResultItem16.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display snmp-agent sys-info version\"";
                }
                securityCheckResultItemList.Add(securityCheckResultItem16);

                SecurityCheckResultItem securityCheckResultItem17 = new SecurityCheckResultItem();
                securityCheckResultItem17.CheckNum = i++;
                securityCheckResultItem17.CheckItem = "SNMP访问控制安全";
                // Item 17 passes the sys-info section and then the current configuration.
                if (snmAgentSysInfo != string.Empty && currentConfig != string.Empty && CmdRecongnized(snmAgentSysInfo) && CmdRecongnized(currentConfig))
                {
                    var resultSnmpAccess = pyClass.analysisGatherSnmpAccessResult(snmAgentSysInfo, currentConfig);
                    securityCheckResultItem17.CheckResult = resultSnmpAccess[0];
                    securityCheckResultItem17.CheckAdvice = resultSnmpAccess[1];
                    Lgr.Info("SNMP访问控制安全" + securityCheckResultItem17.CheckResult);
                }
                else
                {
                    securityCheckResultItem17.CheckResult = "-";
                    securityCheckResultItem17.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息： ";
                    if (snmAgentSysInfo == string.Empty || !CmdRecongnized(snmAgentSysInfo))
                    {
                        securityCheckResultItem17.CheckAdvice += "\"display snmp-agent sys-info version\" ";
                    }
                    if (currentConfig == string.Empty || !CmdRecongnized(currentConfig))
                    {
                        securityCheckResultItem17.CheckAdvice += "\"display current-configuration\"";
                    }
                }
                securityCheckResultItemList.Add(securityCheckResultItem17);

                SecurityCheckResultItem securityCheckResultItem18 = new SecurityCheckResultItem();
                securityCheckResultItem18.CheckNum = i++;
                securityCheckResultItem18.CheckItem = "关闭未使用端口安全";
                // Item 18 judges unused ports from the interface brief section alone.
                if (brief != string.Empty && CmdRecongnized(brief))
                {
                    var resultClosePort = pyClass.analysisCloseNoUsePort(brief);
                    securityCheckResultItem18.CheckResult = resultClosePort[0];
                    securityCheckResultItem18.CheckAdvice = resultClosePort[1];
                    Lgr.Info("关闭未使用端口安全" + securityCheckResultItem18.CheckResult);
                }
                else
                {
                    securityCheckResultItem18.CheckResult = "-";
                    securityCheckResultItem18.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display interface brief\"";
                }
                securityCheckResultItemList.Add(securityCheckResultItem18);

                SecurityCheckResultItem securityCheckResultItem19 = new SecurityCheckResultItem();
                securityCheckResultItem19.CheckNum = i++;
                securityCheckResultItem19.CheckItem = "Debug设置安全";
                // Item 19 judges the debugging section alone.
                if (debugInfo != string.Empty && CmdRecongnized(debugInfo))
                {
                    var resultDebugging = pyClass.analysisDebugging(debugInfo);
                    securityCheckResultItem19.CheckResult = resultDebugging[0];
                    securityCheckResultItem19.CheckAdvice = resultDebugging[1];
                    Lgr.Info("账号登录超时安全" + securityCheckResultItem19.CheckResult);
                }
                else
                {
                    securityCheckResultItem19.CheckResult = "-";
                    securityCheckResultItem19.CheckAdvice = "未检测到该安全项信息，请使用如下命令获取相应信息：\"display debugging\"";
                }
                securityCheckResultItemList.Add(securityCheckResultItem19);

                // The item list is wrapped in an ObservableCollection only once all nineteen items
                // exist.
                securityCheck.SecurityCheckResultItemList = new ObservableCollection<SecurityCheckResultItem>(securityCheckResultItemList);
                // Invoke blocks this worker until the add has run on the application's dispatcher
                // thread, so the shared list changes only there, and the logged count already
                // includes this record.
                Application.Current.Dispatcher.Invoke(new Action(() => 
                {
                    securityCheckResultList.Add(securityCheck);
                    Lgr.Info("添加检查项,添加后数量：" + securityCheckResultList.Count);
                }));
            }
            catch (EvleliaDeviceConnException hde)
            {
                // Connection errors report their Reason and other Evlelia errors their Message;
                // any other exception is logged in full but reported to the job with a fixed text.
                Lgr.Error("3" + LocalMessageManager.Instance.GetMessage(hde.ErrorCode));
                result.ErrorCode = -1;
                result.ErrorDesc = hde.Reason;
            }
            catch (EvleliaException he)
            {
                Lgr.Error("4" + he.Message);
                result.ErrorCode = -1;
                result.ErrorDesc = he.Message;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                result.ErrorCode = -1;
                result.ErrorDesc = "配置审查失败";
            }

            return result;
        }
    }
}
