/*
 * Connects to network devices over a serial port, SSH or Telnet, collects a diagnostic information
 * file from them, and runs an external analysis tool over such files to build result lists or HTML
 * reports. GetDeviceVersion and DiagCollectForOneDevice each log in through one of the two
 * LoginDevice overloads. They run CLI commands, parse the echoed text with regular expressions,
 * and log out in a finally block. Collection has the device write its file, pulls it over FTP into
 * the local FtpServerTemp folder served by FtpServerCommon, unpacks it into the device's
 * DiagnosticAnalysis folder and deletes the device copy. DiagAnalysisForOneFile and
 * DiagExportForOneFile start DiagTool's main.exe, gather its console output in two static strings,
 * and check for the XML or HTML file it should write. The four job methods report failures through
 * a JobResult error code and text instead of throwing.
 */
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils.Communication;
using log4net;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils;
using Evlelia.DeviceCommuniactionModule;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.ViewModel;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// Implements IDiagAnalysisService. An instance keeps the last device address and the local IP
    /// resolved for it. The tool-output strings further down are static and so are shared by every
    /// instance.
    /// </summary>
    public class DiagAnalysisService : IDiagAnalysisService
    {
        /// <summary>
        /// Local IP address that the FTP server is started on for the device at deviceIP.
        /// LoginDevice(Device, ...) recomputes it only when a different device address comes in, so
        /// repeated logins to one device reuse it.
        /// </summary>
        private string localIP = string.Empty;
        /// <summary>
        /// Address of the device for which localIP was last resolved; empty until the first SSH or
        /// Telnet login through the Device overload.
        /// </summary>
        private string deviceIP = string.Empty;

        /// <summary>
        /// Passed as the second argument of most ExecCmd calls, and also used by
        /// FormatTooltipContent as the number of characters per tooltip line.
        /// </summary>
        const int ONELINELENGTH = 20;
        /// <summary>
        /// Multiplier in CheckStorage that turns the free-to-total ratio into a whole percentage
        /// before integer division.
        /// </summary>
        const int ONELINELENGTHTWO = 100;
        static readonly ILog Lgr = LogManager.GetLogger(typeof(DiagAnalysisService));

        private static Dictionary<string, string> resultLevelDic = new Dictionary<string, string>() { { "pass", "通过" }, { "info", "提示" }, { "warn", "警告" }, { "error", "错误" }, { "fatal", "严重错误" } };

        /// <summary>
        /// 登录设备
        /// </summary>
        /// <param name="device">登录设备参数</param>
        /// <param name="is3PreSuccess">特权模式是否成功</param>
        /// <returns>登录设备对象</returns>
        private NewDeviceCommunication LoginDevice(Device device, out bool is3PreSuccess)
        {
            // Builds connection settings from a saved Device, logs in and, if admin access is
            // enabled, asks for level-3 privilege. The caller owns the returned connection and
            // must log it out. is3PreSuccess becomes false when GetLevel3Privilege returns
            // anything but success; the connection is still returned in that case, so work
            // continues with the rights the login gave. A null device is rejected before anything
            // else runs.
            is3PreSuccess = true;
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }

                // All five values stay empty for a connection type not handled by the switch. The
                // Com branch sends empty credentials.
                string port = "";
                string loginName = "";
                string password = "";
                string adminPassword = "";
                string linkType = "";
                DeviceCommunicationConfiguration loginDeviceConfig = new DeviceCommunicationConfiguration();
                //1.set basic login info
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        port = device.ConnectionCom().Port;
                        linkType = "com";
                        loginName = "";
                        password = "";
                        break;
                    case ConnectionType.Ssh:
                        password = device.ConnectionSsh().Password;
                        loginName = device.ConnectionSsh().UserName;
                        adminPassword = device.ConnectionSsh().AdminPassword;
                        linkType = "ssh";
                        port = device.ConnectionSsh().Port.ToString();
                        break;
                    case ConnectionType.Telnet:
                        password = device.ConnectionTelnet().Password;
                        loginName = device.ConnectionTelnet().UserName;
                        adminPassword = device.ConnectionTelnet().AdminPassword;
                        linkType = "telnet";
                        port = device.ConnectionTelnet().Port.ToString();
                        break;
                }

                //2. start ftp server if ssh or telnet
                FtpServerCommon ftpServerCommon = FtpServerCommon.instance;
                // Landing folder for files that devices push over FTP. DiagCollectForOneDevice
                // later reads the pulled diagnostic file from this same path, so the two paths
                // must match.
                System.IO.DirectoryInfo ftpTempFolder = new System.IO.DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");

                if (!ftpTempFolder.Exists)
                {
                    ftpTempFolder.Create();
                }
                CommonUtils cu = new CommonUtils();               

                //3.set extra login info
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    //Com
                    loginDeviceConfig.SetLoginDeviceConfig(port, linkType, device.DeviceAddress, loginName, password, null, null);//设置登录基本信息
                    loginDeviceConfig.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(), device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());//设置Com口配置信息
                }
                else
                {
                    // Only a change of device address triggers GetlocalIp, whose result is kept in
                    // the instance fields. The port is parsed as an int here, so a non-numeric SSH
                    // or Telnet port throws, and the generic catch turns it into
                    // ERROR_CODE_CONNECTION_DEVICE_FAIL.
                    if (device.DeviceAddress != deviceIP)
                    {
                        localIP = cu.GetlocalIp(int.Parse(port), device.DeviceAddress);
                        deviceIP = device.DeviceAddress;
                    }                 

                    //Ssh or Telnet or FTP
                    bool isStartSuccess = ftpServerCommon.StartServer(localIP, ftpTempFolder.ToString());
                    Lgr.Info("启动ftp server " + isStartSuccess.ToString());

                    // The FTP server is started on the resolved local IP and its listening port is
                    // read back. Both go into the login configuration so the device can send files
                    // to this machine. The start result is only logged, not checked.
                    string ftpListenPort = ftpServerCommon.GetListenPort(localIP).ToString();//get listenning ftp port if success
                    Lgr.Info("启动ftp server port: " + ftpListenPort);

                    loginDeviceConfig.SetLoginDeviceConfig(port, linkType, device.DeviceAddress, loginName, password, localIP, ftpListenPort);//set ftp info
                }

                // 4.set proxy info
                DeviceCommunicationProxyConfiguration loginDeviceProxyConfig = new DeviceCommunicationProxyConfiguration();
                NewDeviceCommunication dc;
                // With proxies enabled, the device's proxy list is converted into ProxyArr. A null
                // list leaves the proxy configuration without entries, but it is still passed to
                // the connection.
                if (device.IsProxyEnable)
                {
                    // 4.1 Multi-level proxy
                    var myProxies = device.DeviceProxies();
                    if (myProxies != null)
                    {
                        loginDeviceProxyConfig.ProxyArr = myProxies.ToProxyConfigurations().ToArray();
                    }
                    dc = new NewDeviceCommunication(loginDeviceConfig, loginDeviceProxyConfig);
                }
                else
                {
                    dc = new NewDeviceCommunication(loginDeviceConfig, null);
                }

                //login device
                var loginstate = dc.Login();

                // Only the explicit failure state aborts here; any other state returned by Login
                // lets the method go on.
                if (loginstate == NewDeviceCommunication.DeviceCommunicationEnum.失败)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL); //登入设备失败。
                }
                if (device.IsAdminAccessEnable)
                {
                    var level = NewDeviceCommunication.DeviceCommunicationEnum.失败;
                    // If asking for privilege throws, the session is logged out first, and errors
                    // from that logout are only logged at debug level. The original exception is
                    // then rethrown.
                    try
                    {
                        level = dc.GetLevel3Privilege(adminPassword);
                    }
                    catch
                    {
                        try
                        {
                            dc.Logout();
                        }
                        catch (Exception le)
                        {
                            Lgr.Debug(le);
                        }
                        throw;
                    }
                    if (level != NewDeviceCommunication.DeviceCommunicationEnum.成功)
                    {
                        is3PreSuccess = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                    }
                }
                return dc;
            }
            catch (EvleliaDeviceConnException dce)
            {
                // Exceptions of the project's own types are logged and rethrown unchanged.
                // Anything else is wrapped by the generic catch below.
                Lgr.Error(dce);
                throw;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw;
            }
            catch (Exception e)
            {
                // Unexpected errors are wrapped as ERROR_CODE_CONNECTION_DEVICE_FAIL with the
                // original exception attached. The return null is reached only if the throw helper
                // returns.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL, e);
                return null;
            }
        }

        /// <summary>
        /// Runs the same login sequence as the Device overload, but every setting comes from the
        /// temporary-device view model. The connection type is matched case-insensitively,
        /// addresses are trimmed, and the proxy list is built entry by entry from ProxiesVm. It
        /// neither reads nor updates localIP and deviceIP, and calls GetlocalIp again for each use.
        /// Unlike the other overload, any login state other than success is rejected. Unexpected
        /// errors map to TEMP_DEVICE_PARAM_LOAD_FAILED.
        /// </summary>
        private NewDeviceCommunication LoginDevice(Device tempDevice, NewTempDeviceViewModel vm, out bool is3PreSuccess)
        {
            is3PreSuccess = true;
            try
            {
                string port = "";
                string loginName = "";
                string password = "";
                string adminPassword = "";
                string linkType = "";
                // ToLower makes "SSH", "Ssh" and "ssh" equal. An unrecognised value leaves port
                // empty and falls into the non-Com branch, where int.Parse("") throws, and the job
                // reports TEMP_DEVICE_PARAM_LOAD_FAILED.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        // The COM port name is lower-cased, while addresses in this overload are
                        // only trimmed.
                        port = vm.ComVm.Port.ToLower();
                        linkType = "com";
                        loginName = "";
                        password = "";
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        loginName = vm.SshVm.UserName;
                        adminPassword = vm.SshVm.AdminPassword;
                        port = vm.DevicePort;
                        linkType = "ssh";
                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        loginName = vm.TelnetVm.UserName;
                        adminPassword = vm.TelnetVm.AdminPassword;
                        port = vm.DevicePort;
                        linkType = "telnet";
                        break;
                }

                //1.set basic login info
                DeviceCommunicationConfiguration loginDeviceConfig = new DeviceCommunicationConfiguration();

                FtpServerCommon ftpServerCommon = FtpServerCommon.instance;
                // Same shared FtpServerTemp folder as in the Device overload.
                System.IO.DirectoryInfo ftpTempFolder = new System.IO.DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");

                if (!ftpTempFolder.Exists)
                {
                    ftpTempFolder.Create();
                }

                CommonUtils cu = new CommonUtils();

                //3.set extra login info
                if (vm.SelectedConnectionType.ToLower().Equals("com"))
                {
                    //Com
                    loginDeviceConfig.SetLoginDeviceConfig(port, linkType, vm.DeviceAddress.Trim(), loginName, password, null, null);//设置登录基本信息
                    loginDeviceConfig.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);//设置Com口配置信息
                }
                else
                {
                    //Ssh or Telnet or FTP
                    bool isStartSuccess = ftpServerCommon.StartServer(cu.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), ftpTempFolder.ToString());
                    Lgr.Info("启动ftp server " + isStartSuccess.ToString());
                    // GetlocalIp is evaluated again with the same port and address for the
                    // listen-port lookup and for the login configuration. All three calls must
                    // resolve to the same local IP for the device to reach the server that was
                    // started.
                    string ftpListenPort = ftpServerCommon.GetListenPort(cu.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim())).ToString();//get listenning ftp port if success
                    Lgr.Info("启动ftp server port: " + ftpListenPort);
                    loginDeviceConfig.SetLoginDeviceConfig(port, linkType, vm.DeviceAddress.Trim(), loginName, password, cu.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), ftpListenPort);//设置ftp相关信息
                }

                // 4.set proxy info
                NewDeviceCommunication dc;
                // Proxies are used only when they are enabled and at least one is configured.
                // SetProxyNumber is called before the per-level SetProxyConfig calls. Each stored
                // password is decrypted with SecretHelper before it reaches the connection. The
                // login mode and proxy type are stored in short form and mapped to enum names
                // through Mapper.
                if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                {
                    DeviceCommunicationProxyConfiguration loginDeviceProxyConfig = new DeviceCommunicationProxyConfiguration();
                    // 4.1 Multi-level proxy
                    loginDeviceProxyConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                    foreach (var item in vm.ProxiesVm.ResultProxies)
                    {
                        loginDeviceProxyConfig.SetProxyConfig(item.ProxyLevel,
                            Mapper.MapProxyLoginModeShortToEnum(item.LoginMode).ToString().ToLower(),
                            item.IP,
                            item.Port.ToString(),
                            item.UserName,
                            Evlelia.Common.Utils.Secret.SecretHelper.DecryptPasswordStr(item.Password),
                            Mapper.MapProxyTypeShortToEnum(item.ProxyType).ToString());
                    }
                    dc = new NewDeviceCommunication(loginDeviceConfig, loginDeviceProxyConfig);
                }
                else
                {
                    dc = new NewDeviceCommunication(loginDeviceConfig, null);
                }

                NewDeviceCommunication.DeviceCommunicationEnum loginstate = dc.Login();

                if (loginstate != NewDeviceCommunication.DeviceCommunicationEnum.成功)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED); //登入设备失败。
                }
                // Privilege follows the same rules as in the other overload: a throw logs out and
                // rethrows, and a non-success result only clears is3PreSuccess.
                if (vm.IsAdminEnable)
                {
                    var level = NewDeviceCommunication.DeviceCommunicationEnum.失败;
                    try
                    {
                        level = dc.GetLevel3Privilege(adminPassword);
                    }
                    catch
                    {
                        try
                        {
                            dc.Logout();
                        }
                        catch (Exception le)
                        {
                            Lgr.Debug(le);
                        }
                        throw;
                    }
                    if (level != NewDeviceCommunication.DeviceCommunicationEnum.成功)
                    {
                        is3PreSuccess = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                    }
                }
                return dc;
            }
            catch (EvleliaDeviceConnException dce)
            {
                Lgr.Error(dce);
                throw;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw;
            }
            catch (Exception e)
            {
                // Unexpected errors become TEMP_DEVICE_PARAM_LOAD_FAILED without the original
                // exception attached, so the details survive only in the log.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TEMP_DEVICE_PARAM_LOAD_FAILED);
                return null;
            }
        }

        /// <summary>
        /// get device basic info
        /// </summary>
        /// <param name="diagCollectDevice"></param>
        /// <param name="currentWorker">work thread for background execution of an operation</param>
        /// <param name="eventArgs">Provides data for the System.ComponentModel.BackgroundWorker.DoWork event</param>
        /// <param name="isTempDevice">is temp device</param>
        /// <param name="tempDeviceVm">temp device info</param>
        /// <returns></returns>
        public JobResult GetDeviceVersion(DataGridItemDeviceDiagCollect diagCollectDevice, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            // Logs in, runs "display version" and derives VersionInfo and DeviceModel on the grid
            // item. DiagCollectForOneDevice builds the diagnostic file name from that DeviceModel.
            // Comware output is tried first. If it lacks the uptime line or the Comware version
            // line, a second pass accepts Switch Software output instead. Every failure is
            // returned in res rather than thrown, and the connection is logged out in finally.
            var res = new JobResult() { ErrorCode = 0 };
            NewDeviceCommunication dc = null;
            bool is3PreSuccess = true;
            try
            {
                // isTempDevice chooses which LoginDevice overload supplies the connection
                // settings.
                if (isTempDevice)
                {
                    dc = LoginDevice(diagCollectDevice.TargetDevice, tempDeviceVm, out is3PreSuccess);//登录设备
                }
                else
                {
                    dc = LoginDevice(diagCollectDevice.TargetDevice, out is3PreSuccess);//登录设备，非临时设备
                }


                if (dc != null)
                {
                    string backInfo = dc.ExecCmd("display version", ONELINELENGTH);
                    Lgr.Debug("device model: " + backInfo);

                    // The Comware pattern needs a "Comware Software, Version" line. The uptime
                    // pattern needs a line that mentions days, hours and minutes; its first group
                    // captures the text in front of "uptime is", which is taken as the device
                    // model.
                    Regex comwareSoftVerReg = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                    Regex isWorkingDevice = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);

                    int errorCode = 0;

                    if (isWorkingDevice.IsMatch(backInfo))
                    {
                        if (comwareSoftVerReg.IsMatch(backInfo))
                        {
                            // VersionInfo keeps everything from the start of the output up to and
                            // including the first "minutes" (IndexOf plus its 7 letters), with the
                            // echoed command removed. For example "...3 hours, 4 minutes\nmore" is
                            // cut right after "minutes".
                            diagCollectDevice.VersionInfo = backInfo.Substring(0, backInfo.IndexOf("minutes") + 7).Replace("display version", "").Trim();
                            diagCollectDevice.DeviceModel = isWorkingDevice.Match(backInfo).Groups[1].ToString().Trim();
                            // The model is normalised to begin with "ZALMETIX " (checked
                            // case-insensitively), so a captured "CR1600" becomes "ZALMETIX
                            // CR1600".
                            if (!diagCollectDevice.DeviceModel.ToUpper().StartsWith("ZALMETIX "))
                            {
                                diagCollectDevice.DeviceModel = "ZALMETIX " + diagCollectDevice.DeviceModel;
                            }
                            // GetDeviceVersion(string) returns "CMW<number>-<release>" for Comware
                            // output, so Substring(3) below drops the "CMW" prefix.
                            string version = GetDeviceVersion(backInfo);

                            Regex zalmetixCr16 = new Regex(@".*(ZALMETIX\s+CR16[0-9]+\s*)", RegexOptions.IgnoreCase);
                            // Models matching "ZALMETIX CR16" plus digits get the whole version
                            // after "CMW"; every other model gets only its first character. With
                            // version "CMW7.1.064-Release 7585", a CR16 model ends in " CMW
                            // V7.1.064-Release 7585" and any other model in " CMW V7".
                            if (zalmetixCr16.IsMatch(diagCollectDevice.DeviceModel))
                            {
                                diagCollectDevice.DeviceModel = diagCollectDevice.DeviceModel + " CMW V" + version.Substring(3);
                            }
                            else
                            {
                                diagCollectDevice.DeviceModel = diagCollectDevice.DeviceModel + " CMW V" + version.Substring(3, 1);
                            }
                        }
                        else
                        {
                            errorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_UNSUPPORT_PLAT_ERROR;
                        }
                    }
                    else
                    {
                        errorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_VERSION_ERROR;
                    }
                    // Any Comware mismatch falls back to Switch Software output. That path sets
                    // VersionInfo and the raw model, without the prefix or version suffix. If it
                    // fails too, the error for whichever line is missing is thrown.
                    if (errorCode != 0)
                    {
                        //System undocumented command
                        Regex switchSoftVerReg = new Regex(@".*(Switch\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                        Regex isWorkingDeviceSys = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);

                        if (isWorkingDeviceSys.IsMatch(backInfo))
                        {
                            if (switchSoftVerReg.IsMatch(backInfo))
                            {
                                diagCollectDevice.VersionInfo = backInfo.Substring(0, backInfo.IndexOf("minutes") + 7).Replace("display version", "").Trim();
                                diagCollectDevice.DeviceModel = isWorkingDeviceSys.Match(backInfo).Groups[1].ToString().Trim();
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_UNSUPPORT_PLAT_ERROR);
                            }
                        }
                        else
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_VERSION_ERROR);
                        }
                    }
                    else if (errorCode != 0)
                    {
                        EvleliaExceptionThrowHelper.Throw(errorCode);
                    }
                }
                else
                {
                    // A null connection is reported as DIAGNOSTIC_CONNECT_DEVICE_ERROR.
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR);
                }

                return res;
            }
            catch (EvleliaDeviceConnException dce)
            {
                // Connection exceptions are reported under DIAGNOSTIC_CONNECT_DEVICE_ERROR but
                // described with the exception's own code and reason. Project exceptions keep
                // their code. Anything else becomes DIAGNOSTIC_CONNECT_DEVICE_ERROR with its
                // standard text.
                Lgr.Error(dce);
                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR;
                res.ErrorDesc = LocalMessageManager.Instance.GetMessage(dce.ErrorCode, dce.Reason);
                return res;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                res.ErrorCode = he.ErrorCode;
                res.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
                return res;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR;
                res.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR);
                return res;
            }
            finally
            {
                // Logout runs whenever a connection was obtained. Its own failure is only logged
                // at debug level, so it cannot replace the result.
                try
                {
                    if (dc != null)
                        dc.Logout();
                }
                catch (Exception e)
                {
                    Lgr.Debug(e);
                }
            }
        }

        public string GetDeviceVersion(string versionInfo)
        {
            try
            {
                string version = "";
                Regex comwareSoftVerRge = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                if (comwareSoftVerRge.Match(versionInfo).Success)
                {
                    Regex compareSoftVerReg2 = new Regex(@"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright", RegexOptions.Multiline);
                    versionInfo = versionInfo.Replace("\n", "");
                    versionInfo = versionInfo.Replace("\r", "");
                    if (compareSoftVerReg2.IsMatch(versionInfo))
                    {
                        version += "CMW" + compareSoftVerReg2.Match(versionInfo).Groups[1] + "-" + compareSoftVerReg2.Match(versionInfo).Groups[3];
                    }
                }
                else
                {
                    // Non-Comware output falls back to the rest of the first line after "Product
                    // Version", trimmed.
                    Regex productVerReg = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);
                    Match productMatch = productVerReg.Match(versionInfo);
                    if (productMatch.Success)
                    {
                        GroupCollection gc = productMatch.Groups;
                        version = gc[1].ToString().Trim();
                    }
                }
                if (version == "")
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                }
                return version;
            }
            catch (Exception e)
            {
                // Every exception here, including the empty-version throw above, is logged and
                // replaced by the same error code.
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                return null;
            }
        }

        /// <summary>
        /// Runs one full collection. It logs in and refuses devices whose CPU load, memory or free
        /// storage fails the checks. It then has the device write its diagnostic file, pulls that
        /// file over FTP into FtpServerTemp and deletes the device copy. Finally it places the
        /// .diag file, unpacked if it came as .gz or .tar.gz, in the DiagnosticAnalysis folder and
        /// stores its path in DiagFileName. The file name uses DeviceModel, which GetDeviceVersion
        /// sets. Cancellation is checked between long steps, and a pending cancellation overrides
        /// any error in the returned JobResult.
        /// </summary>
        public JobResult DiagCollectForOneDevice(DataGridItemDeviceDiagCollect diagCollectDevice, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            var res = new JobResult() { ErrorCode = 0 };
            NewDeviceCommunication deviceCommunication = null;
            // Captured once, so every extension branch uses the same timestamp in the generated
            // file name.
            DateTime timeCollect = System.DateTime.Now;
            bool is3PreSuccess = true;
            try
            {
                if (isTempDevice)
                {
                    deviceCommunication = LoginDevice(diagCollectDevice.TargetDevice, tempDeviceVm, out is3PreSuccess);
                }
                else
                {
                    deviceCommunication = LoginDevice(diagCollectDevice.TargetDevice, out is3PreSuccess);
                }
                Thread.Sleep(1000);
                #region cpu, memory, storage
                try
                {
                    string failMsg = "";
                    // Waits one second after login before the first command.
                    string cm_outInfo = deviceCommunication.ExecCmd("display cpu-usage", ONELINELENGTH);
                    Lgr.Info("CPUInfo:" + cm_outInfo);
                    // Output is cut at the first "<" and the echoed command is removed. Output
                    // with no "<" makes Substring fail, and the generic catch below turns that
                    // into DIAGNOSTIC_DEVICE_GETCPUMEMSTOR_FAIL.
                    diagCollectDevice.CpuInfo = cm_outInfo.Substring(0, cm_outInfo.IndexOf("<")).Replace("display cpu-usage", "").Trim();
                    // CheckCpu returns false when any 5-second usage figure is above 85%. The CPU
                    // and memory messages are joined, so both problems can be reported in one
                    // error.
                    bool cpuIsUsed = CheckCpu(diagCollectDevice.CpuInfo);
                    if (!cpuIsUsed)
                    {
                        failMsg = "5秒内Cpu使用率高于85%";
                    }

                    cm_outInfo = deviceCommunication.ExecCmd("display memory", ONELINELENGTH);
                    Lgr.Info("MemoryInfo:" + cm_outInfo);
                    diagCollectDevice.MemoryInfo = cm_outInfo.Substring(0, cm_outInfo.IndexOf("<")).Replace("display memory", "").Trim();
                    bool memoryIsUsed = CheckMemory(diagCollectDevice.MemoryInfo);
                    if (!memoryIsUsed)
                    {
                        if (failMsg == "")
                        {
                            failMsg = "内存使用率高于85%";
                        }
                        else
                        {
                            failMsg += "、" + "内存使用率高于85%";
                        }
                    }

                    if (failMsg != "")
                    {
                        Lgr.Info(failMsg);
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_CPUORMEMORY_FAIL, failMsg);
                    }


                    string back = deviceCommunication.ExecCmd("dir", ONELINELENGTH);
                    Lgr.Info("StorageInfo:" + back);
                    // GetStorageInfo keeps only the "N KB total (M KB free)" part of the dir
                    // output; an empty result means that summary was not found.
                    diagCollectDevice.StorageInfo = GetStorageInfo(back);
                    if (string.IsNullOrWhiteSpace(diagCollectDevice.StorageInfo))
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_GETSTORAGE_FAIL);
                    }

                    // CheckStorage returns a message when free space is under both its absolute
                    // and its percentage limit, or when the summary cannot be parsed. Any
                    // non-empty message becomes the error detail.
                    string checkStorage = CheckStorage(diagCollectDevice.StorageInfo);
                    if (!string.IsNullOrWhiteSpace(checkStorage))
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_LOWSTORAGE, checkStorage);
                    }
                }
                catch (EvleliaException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Project exceptions from the checks above keep their specific code. Any other
                    // exception, such as a parse failure, becomes
                    // DIAGNOSTIC_DEVICE_GETCPUMEMSTOR_FAIL.
                    Lgr.Error(ex);
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_GETCPUMEMSTOR_FAIL);
                }
                #endregion

                Thread.Sleep(5000);

                #region generate diag file
                // The device answers this command with prompts: a confirmation, then a file-name
                // prompt whose default path appears in square brackets. The steps below answer
                // them in order.
                string outInfo = deviceCommunication.ExecCmd("display diagnostic-information", ONELINELENGTH);
                Lgr.Info(outInfo);
                //make delay! otherwise above cmd fails to be executed.
                Thread.Sleep(500);

                // Each cancellation check sets the same result fields and eventArgs.Cancel, then
                // returns at once. The finally block still logs out.
                if (currentWorker.CancellationPending)
                {
                    res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    res.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                    return res;
                }
                //error info: 
                //line 10 (vty) is in use now.
                //Only one user can display diagnostic information at the same time.
                if (outInfo.Contains("Only one user can display diagnostic information at the same time."))
                {
                    //230050022  Only one user can display diagnostic information at the same time.
                    //maintenance_diag_diagnostic_limit  Only one user can display diagnostic information at the same time.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ONLY_ONE_USER_CAN_DISPLAY_SAME_TIME));
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ONLY_ONE_USER_CAN_DISPLAY_SAME_TIME);
                }
                else
                {
                    // The confirmation prompt is answered with "Y", and the reply replaces
                    // outInfo, so the next check sees the following prompt.
                    if (outInfo.Contains("This operation may take a few minutes, continue?[Y/N]"))
                    {
                        outInfo = deviceCommunication.ExecCmd("Y", ONELINELENGTH);
                        Thread.Sleep(500);
                        Lgr.Info(outInfo);
                    }
                    //then
                    //Saving diagnostic information to file flash:/diag.diag.
                    //Saving diagnostic information to file diag/config/diag_01.diag.
                    //This operation will take a few minutes, continue?[Y/N]:
                    //Saving diagnostic information to file diag/config/diag_01.diag.
                    if (outInfo.Contains("[Y/N]"))
                    {
                        // The remaining "[Y/N]" prompt is answered with "Y". The reply is parsed
                        // next for the default file path in square brackets.
                        outInfo = deviceCommunication.ExecCmd("Y", 1);

                        if (currentWorker.CancellationPending)
                        {
                            res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                            res.ErrorDesc = "JobCancelled";
                            eventArgs.Cancel = true;
                            return res;
                        }
                        Lgr.Info(outInfo);

                        //生成diag文件名，消除中括号
                        string diagFileName = String.Empty;
                        // Cuts the output at the last "]" so it ends with the default path. For
                        // example "...[flash:/diag.tar.gz]" becomes "...[flash:/diag.tar.gz". With
                        // no "]" at all, Remove throws and the job ends with
                        // COLLECT_DIAGNOSTIC_INFO_ERROR.
                        outInfo = outInfo.Remove(outInfo.LastIndexOf("]"));

                        //configure db file property folder and name
                        string targetFolder;
                        //New traffic diagnostic in temp diag device
                        if (isTempDevice)
                        {
                            // Temporary devices store results under tempData\<device
                            // name>\DiagnosticAnalysis in the current directory; managed devices
                            // use their own data directory.
                            targetFolder = System.IO.Path.Combine(Environment.CurrentDirectory, @"tempData", tempDeviceVm.DeviceName, @"DiagnosticAnalysis");
                            // The local name copies the device file's extension. It joins
                            // DeviceModel, the address in parentheses and the collection time,
                            // then removes spaces and lower-cases it. Model "ZALMETIX CR1600 CMW
                            // V7" with .tar.gz gives
                            // "zalmetixcr1600cmwv7(<address>)<yyyy_mm_dd_hh_mm_ss>.tar.gz".
                            // .tar.gz is tested before .gz because a .tar.gz name also ends in
                            // .gz. Any other extension is rejected.
                            if (outInfo.EndsWith(".diag"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + tempDeviceVm.DeviceAddress.Trim() + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".diag";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else if (outInfo.EndsWith(".tar.gz"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + tempDeviceVm.DeviceAddress.Trim() + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".tar.gz";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else if (outInfo.EndsWith(".gz"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + tempDeviceVm.DeviceAddress.Trim() + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".gz";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE);
                            }
                        }
                        else//New traffic diagnostic in DM
                        {
                            // Same naming for managed devices, using the saved device address
                            // without trimming.
                            targetFolder = System.IO.Path.Combine(diagCollectDevice.TargetDevice.DataDirectory(), @"DiagnosticAnalysis");
                            //xml & diag
                            if (outInfo.EndsWith(".diag"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + diagCollectDevice.TargetDevice.DeviceAddress + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".diag";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else if (outInfo.EndsWith(".tar.gz"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + diagCollectDevice.TargetDevice.DeviceAddress + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".tar.gz";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else if (outInfo.EndsWith(".gz"))
                            {
                                diagFileName = diagCollectDevice.DeviceModel + "(" + diagCollectDevice.TargetDevice.DeviceAddress + ")" + timeCollect.ToString("yyyy_MM_dd_HH_mm_ss") + ".gz";
                                diagFileName = diagFileName.Replace(" ", "").ToLower();
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE);
                            }

                        }

                        // The device path is the default path's folder plus the new name: the text
                        // after the last "[" up to and including the last "/". For
                        // "...[flash:/diag.tar.gz" that is "flash:/", so the file is written as
                        // "flash:/" plus diagFileName.
                        string deviceFileName = outInfo.Substring((outInfo.LastIndexOf("[") + 1), (outInfo.LastIndexOf("/") - outInfo.LastIndexOf("["))) + diagFileName;
                        Lgr.Info(deviceFileName);
                        if (!Directory.Exists(targetFolder))
                        {
                            Directory.CreateDirectory(targetFolder);
                        }

                        try
                        {
                            // The new name answers the file-name prompt, and generation runs under
                            // this call. On any exception the device file is deleted, with no FTP
                            // "quit" since Login_Not_Start is passed, and then
                            // DIAGNOSTIC_GENERATE_DIAG_TIMEOUT is thrown.
                            outInfo = deviceCommunication.ExecCmd(diagFileName, 14400);
                            Lgr.Info(outInfo);
                        }
                        catch (Exception e)
                        {
                            DeleteDeviceDiagFile(deviceCommunication, NewDeviceCommunication.DeviceCommunicationEnum.Login_Not_Start, deviceFileName);

                            Lgr.Error(e);
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_GENERATE_DIAG_TIMEOUT);
                        }

                        //Adjust if device space is not enough in 24 10/16
                        try
                        {
                            // Each Info node under EchoInfo/NoEnoughSpace in the embedded
                            // EchoInfo.xml resource is used as a case-insensitive regular
                            // expression. A match in the generation output deletes the device file
                            // and aborts with DIAGNOSTIC_DEVICE_MEMORY_INSUFFICIENT. Any other
                            // failure while loading or matching also deletes the file and rethrows
                            // the original exception.
                            Assembly currentAssembly = Assembly.GetExecutingAssembly();
                            XmlDocument xmlDoc045 = new XmlDocument();
                            xmlDoc045.Load(currentAssembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.EchoInfo.xml"));
                            XmlNodeList xmlNoEnough = xmlDoc045.SelectNodes("EchoInfo/NoEnoughSpace/Info");
                            foreach (XmlNode xn in xmlNoEnough)
                            {
                                if (new Regex(xn.InnerText, RegexOptions.IgnoreCase).IsMatch(outInfo))
                                {
                                    DeleteDeviceDiagFile(deviceCommunication, NewDeviceCommunication.DeviceCommunicationEnum.Login_Not_Start, deviceFileName);
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_MEMORY_INSUFFICIENT));
                                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_MEMORY_INSUFFICIENT);
                                }
                            }
                        }
                        catch (EvleliaException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                            DeleteDeviceDiagFile(deviceCommunication, NewDeviceCommunication.DeviceCommunicationEnum.Login_Not_Start, deviceFileName);
                            throw;
                        }

                        // The device's refusal message can also appear only after the file name is
                        // answered, so the output is checked again here.
                        if (outInfo.Contains("Only one user can display diagnostic information at the same time."))
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ONLY_ONE_USER_CAN_DISPLAY_SAME_TIME));
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ONLY_ONE_USER_CAN_DISPLAY_SAME_TIME);
                        }
                        else
                        {
                            // Starts as failure, so the finally block sends no "quit" when FTP
                            // login was never reached.
                            NewDeviceCommunication.DeviceCommunicationEnum ftpLoginFlag = NewDeviceCommunication.DeviceCommunicationEnum.失败;

                            try
                            {
                                LogFile logInfo = new LogFile();
                                try
                                {
                                    // Lists the folder that holds the file: deviceFileName is cut
                                    // one character before diagFileName, so "flash:/name" gives
                                    // "dir flash:". GetDeviceLogList reads the file's size from
                                    // that listing, and that size is used later to verify the
                                    // download.
                                    string cmdIp = "dir " + deviceFileName.Substring(0, (deviceFileName.IndexOf(diagFileName) - 1));
                                    string getBack = deviceCommunication.ExecCmd(cmdIp, 300);
                                    Lgr.Debug(diagFileName);
                                    Lgr.Debug(getBack);
                                    logInfo = GetDeviceLogList(getBack, diagFileName);
                                }
                                catch (EvleliaException)
                                {
                                    throw;
                                }
                                catch (Exception e)
                                {
                                    Lgr.Error(e);
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_GENERATE_DIAG_ERROR));
                                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_GENERATE_DIAG_ERROR);
                                }

                                if (currentWorker.CancellationPending)
                                {
                                    res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                                    res.ErrorDesc = "JobCancelled";
                                    eventArgs.Cancel = true;
                                    return res;
                                }

                                // IsDeviceV35 sends "display version" again; its answer chooses
                                // how completion of the FTP transfer is awaited below.
                                bool isDeviceV35 = this.IsDeviceV35(diagCollectDevice.TargetDevice, deviceCommunication);

                                // The FTP login result is kept so that DeleteDeviceDiagFile in the
                                // finally block knows whether to send "quit" first.
                                ftpLoginFlag = deviceCommunication.FTP_Login();
                                Lgr.Debug("Login FTP: " + ftpLoginFlag);
                                if (ftpLoginFlag == NewDeviceCommunication.DeviceCommunicationEnum.成功)
                                {
                                    Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_diag_loginFtpSucceed"));
                                    NewDeviceCommunication.DeviceCommunicationEnum ftpPutEnum = NewDeviceCommunication.DeviceCommunicationEnum.成功;
                                    bool isOvertime = false;
                                    try
                                    {
                                        if (currentWorker.CancellationPending)
                                        {
                                            res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                                            res.ErrorDesc = "JobCancelled";
                                            eventArgs.Cancel = true;
                                            return res;
                                        }
                                        // The transferred file is looked up afterwards as
                                        // FtpServerTemp\diagFileName, both for the size check and
                                        // for unpacking.
                                        ftpPutEnum = deviceCommunication.FTP_Put(deviceFileName, diagFileName);//deviceFileName is equals to the remote_file_path
                                        Lgr.Debug("Download from ftp: " + ftpPutEnum);
                                    }
                                    catch (EvleliaDeviceConnException exx)
                                    {
                                        Lgr.Error(exx);
                                        ftpPutEnum = NewDeviceCommunication.DeviceCommunicationEnum.失败;
                                        // Only a device-connection exception whose ErrorCode is
                                        // 110010009 sets isOvertime. Other connection errors leave
                                        // the transfer marked as failed.
                                        if (exx.ErrorCode == 110010009)
                                        {
                                            isOvertime = true;
                                        }
                                    }

                                    // When IsDeviceV35 returned false and isOvertime is set, the
                                    // code polls the local FTP server's transfer state for the
                                    // device address. It loops while the state is 1 and treats -1
                                    // as failure. For any other value it waits one second and
                                    // accepts the transfer only if the local file size equals the
                                    // size from the device listing.
                                    if (!isDeviceV35 && isOvertime == true)
                                    {
                                        Lgr.Debug("version: V7; overtime true");
                                        int uploadState = FtpServerCommon.instance.GetClientTransferState(diagCollectDevice.TargetDevice.DeviceAddress);
                                        Lgr.Debug("uploadState: " + uploadState);

                                        while (uploadState == 1)
                                        {
                                            if (currentWorker.CancellationPending)
                                            {
                                                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                                                res.ErrorDesc = "JobCancelled";
                                                eventArgs.Cancel = true;
                                                return res;
                                            }
                                            uploadState = FtpServerCommon.instance.GetClientTransferState(diagCollectDevice.TargetDevice.DeviceAddress);
                                        }

                                        if (uploadState == -1)
                                        {
                                            ftpPutEnum = NewDeviceCommunication.DeviceCommunicationEnum.失败;
                                            Lgr.Debug("uploadState: -1; ftpPutState: " + ftpPutEnum);
                                        }
                                        else
                                        {
                                            Lgr.Debug("updatestate: " + uploadState);
                                            Thread.Sleep(1000);

                                            FileInfo serverFile = new FileInfo(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName);
                                            if (serverFile.Length == logInfo.Size)
                                            {
                                                ftpPutEnum = NewDeviceCommunication.DeviceCommunicationEnum.成功;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Lgr.Debug("version: V3V5V7");
                                        // In every other case the put result is polled through
                                        // FTP_GetFileState while it reports in progress (执行中). An
                                        // immediate failure skips the loop.
                                        while (ftpPutEnum == NewDeviceCommunication.DeviceCommunicationEnum.执行中)
                                        {
                                            if (currentWorker.CancellationPending)
                                            {
                                                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                                                res.ErrorDesc = "JobCancelled";
                                                eventArgs.Cancel = true;
                                                return res;
                                            }

                                            ftpPutEnum = deviceCommunication.FTP_GetFileState();
                                            Lgr.Debug("v357 ftpPutEnum: " + ftpPutEnum);
                                        }
                                    }

                                    Lgr.Debug("ftpPutEnum: " + ftpPutEnum);
                                    // When the local file exists, its length must equal
                                    // logInfo.Size, for example 1048576 bytes on both sides. A
                                    // mismatch, or any non-success state, ends in
                                    // DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR.
                                    if (ftpPutEnum == NewDeviceCommunication.DeviceCommunicationEnum.成功)
                                    {
                                        if (System.IO.File.Exists(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName))
                                        {
                                            FileInfo serverFile = new FileInfo(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName);
                                            if (serverFile.Length == logInfo.Size)
                                            {
                                                Lgr.Info(LocalMessageManager.Instance.GetMessage("maintenance_logDown_oneSucceed"));
                                            }
                                            else
                                            {
                                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR));
                                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR));
                                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR);
                                    }
                                }
                                else
                                {
                                    //230020007	登入FTP服务器失败
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_FTP_FAILED));
                                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_FTP_FAILED);
                                }
                            }
                            catch (EvleliaException e)
                            {
                                Lgr.Error(e);
                                throw;
                            }
                            catch (Exception e)
                            {
                                Lgr.Error(e);
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR);
                            }
                            finally
                            {
                                // The device copy is deleted whatever the outcome, including the
                                // cancellation returns inside the try. Passing ftpLoginFlag lets
                                // the helper leave the FTP session first.
                                DeleteDeviceDiagFile(deviceCommunication, ftpLoginFlag, deviceFileName);
                            }

                            #region  Extract zip,gzip in 24 10/18
                            try
                            {
                                // A .tar.gz is extracted into a temporary folder named after the
                                // file without ".tar.gz", and the first .gz directly inside it is
                                // unpacked into targetFolder. A plain .gz is unpacked straight
                                // into targetFolder. A .diag file is copied there, overwriting any
                                // existing file.
                                if (diagFileName.EndsWith(".gz"))
                                {
                                    string gzFileName = Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName;//gzip file in local server
                                    string tempFolder = Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName.Replace(@".tar.gz", "");//temp folder in local server for copying temporal file

                                    if (diagFileName.EndsWith(".tar.gz"))
                                    {
                                        ExtractTGZ(gzFileName, tempFolder);//extract tar.gz file to temp folder
                                        System.Threading.Thread.Sleep(1000);
                                        string innerGzFileName = string.Empty;
                                        DirectoryInfo tempDir = new DirectoryInfo(tempFolder);
                                        foreach (FileInfo tempFile in tempDir.GetFiles())
                                        {
                                            if (tempFile.Extension == ".gz")
                                            {
                                                innerGzFileName = tempFile.FullName;
                                                break;
                                            }
                                        }
                                        // If the top level of the extracted folder holds no .gz,
                                        // innerGzFileName stays empty, opening it fails, and the
                                        // catch reports
                                        // DIAGNOSTIC_COLLECT_COPY_FTP_TEMP_FILE_ERROR.
                                        ExtractGZip(innerGzFileName, targetFolder);//extract inner gz file to init folder
                                        System.Threading.Thread.Sleep(1000);
                                        // DiagFileName is the inner archive's name without ".gz",
                                        // matching the name ExtractGZip writes; for example
                                        // "...\abc.diag.gz" gives targetFolder\abc.diag.
                                        string extractedFileName = innerGzFileName.Substring(innerGzFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1).Replace(".gz", "");
                                        diagCollectDevice.DiagFileName = System.IO.Path.Combine(targetFolder, extractedFileName);
                                        Lgr.Debug("Copy tgz successfully!");
                                    }
                                    else
                                    {
                                        // For a plain .gz, DiagFileName is the downloaded name
                                        // without ".gz". ExtractGZip derives the same name through
                                        // GetFileNameWithoutExtension.
                                        diagCollectDevice.DiagFileName = System.IO.Path.Combine(targetFolder, diagFileName.Replace(@".gz", ""));
                                        ExtractGZip(gzFileName, targetFolder);//extract gz file to init folder
                                        System.Threading.Thread.Sleep(1000);
                                        Lgr.Debug("Copy gz successfully!");
                                    }
                                }
                                else
                                {
                                    diagCollectDevice.DiagFileName = System.IO.Path.Combine(targetFolder, diagFileName);//diag file(targetFolder + filename)
                                    System.IO.File.Copy(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName, diagCollectDevice.DiagFileName, true);
                                    System.Threading.Thread.Sleep(1000);
                                    Lgr.Debug("Copy diag successfully!");
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_COLLECT_COPY_FTP_TEMP_FILE_ERROR);
                            }


                            try
                            {
                                // Temporary download files are removed only once the final file
                                // exists in targetFolder. For a .tar.gz the extraction folder is
                                // removed as well. Cleanup errors are only logged.
                                if (System.IO.File.Exists(diagCollectDevice.DiagFileName))
                                {
                                    if (diagFileName.EndsWith("tar.gz"))
                                    {
                                        if (System.IO.File.Exists(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName))
                                        {
                                            System.IO.File.Delete(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName);
                                        }
                                        if (System.IO.Directory.Exists(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName.Replace(@".tar.gz", "")))
                                        {
                                            System.IO.Directory.Delete(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName.Replace(@".tar.gz", ""), true);
                                        }
                                    }
                                    else
                                    {
                                        if (System.IO.File.Exists(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName))
                                        {
                                            System.IO.File.Delete(Constants.APP_START_PATH + "\\FtpServerTemp\\" + diagFileName);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                                Lgr.Debug("Delete diagnostic collect download temp file failed!");
                            }

                            #endregion
                        }

                        // A cancellation noticed after the file has been placed also deletes the
                        // local result before returning.
                        if (currentWorker.CancellationPending)
                        {
                            res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                            res.ErrorDesc = "JobCancelled";
                            File.Delete(diagCollectDevice.DiagFileName);
                            eventArgs.Cancel = true;
                            return res;
                        }
                    }
                    else//wrong command 
                    {
                        // Reached when no "[Y/N]" prompt followed the generation command.
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DISPLAY_COMMAND_NO_REPONSE));
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DISPLAY_COMMAND_NO_REPONSE);
                        //230050020	未捕捉到搜集命令的响应，搜集诊断信息执行失败！
                    }
                }
                #endregion
                return res;
            }
            catch (EvleliaDeviceConnException dce)
            {
                // Connection failures report DIAGNOSTIC_CONNECT_DEVICE_ERROR with the exception's
                // own localised reason. Other errors keep their code and message; generic ones use
                // COLLECT_DIAGNOSTIC_INFO_ERROR. Both are prefixed with the privilege-failure text
                // when is3PreSuccess is false. In every branch a pending cancellation overrides
                // the error with DIAGNOSTIC_JOB_CANCELED.
                Lgr.Error(dce);
                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR;
                res.ErrorDesc = LocalMessageManager.Instance.GetMessage(dce.ErrorCode, dce.Reason);
                if (currentWorker.CancellationPending)
                {
                    res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    res.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return res;
            }
            catch (EvleliaException me)
            {
                Lgr.Error(me);
                res.ErrorCode = me.ErrorCode;
                res.ErrorDesc = me.Message;
                if (!is3PreSuccess)
                {
                    res.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.MAINTENANCE_GET_3_PRIVILEGE_FAILED) + "\n" + res.ErrorDesc;
                }

                if (currentWorker.CancellationPending)
                {
                    res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    res.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return res;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                res.ErrorCode = EvleliaMaintenanceErrorCode.COLLECT_DIAGNOSTIC_INFO_ERROR;
                res.ErrorDesc = e.Message;
                if (!is3PreSuccess)
                {
                    res.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.MAINTENANCE_GET_3_PRIVILEGE_FAILED) + "\n" + res.ErrorDesc;
                }

                if (currentWorker.CancellationPending)
                {
                    res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    res.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return res;
            }
            finally
            {
                // Logout failures are only logged at debug level, so they never change the
                // returned result.
                try
                {
                    if (deviceCommunication != null)
                        deviceCommunication.Logout();
                }
                catch (Exception e)
                {
                    Lgr.Debug(e);
                }
            }
        }

        //ssl validation method
        private bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        //Get diagnostic result
        private bool GetDiagXml(string url, string token, string fileName)
        {
            try
            {
                HttpWebRequest myReq = HttpWebRequest.Create(url) as HttpWebRequest;
                myReq.Method = "GET";
                myReq.ContentType = "application/xml";
                myReq.Headers["X-Auth-Token"] = token;

                HttpWebResponse res = myReq.GetResponse() as HttpWebResponse;
                using (StreamReader sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(sr.ReadToEnd());
                    xmlDoc.Save(fileName);

                    return true;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                return false;
            }
        }

        //check CPU in use in 24 Oct 6
        private bool CheckCpu(string cpuInfo)
        {
            // Checks each line of the CPU text for "N% in last 5 seconds" and returns false as
            // soon as one figure is above 85; exactly 85 passes. Text with no such line throws
            // DIAGNOSTIC_DEVICE_GETCPU_FAIL. For example, lines "12% in last 5 seconds" and "90%
            // in last 5 seconds" give false because of the second.
            Regex usingRate = new Regex(@"(?:.*?)(\d+)%\sin\slast\s5\sseconds", RegexOptions.Multiline);
            string[] infos = cpuInfo.Split('\n');
            string cpuUsed;

            if (usingRate.IsMatch(cpuInfo))
            {
                foreach (string str in infos)
                {
                    if (usingRate.IsMatch(str))
                    {
                        cpuUsed = usingRate.Match(str).Groups[1].ToString();
                        if (int.Parse(cpuUsed) > 85)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_GETCPU_FAIL);
            }
            return false;

        }

        //check memory in use in 24 Oct 6
        private bool CheckMemory(string memoryInfo)
        {
            // Accepts two output forms. A "Used Rate: N%" line passes when N is below 85, so 85
            // itself fails. Otherwise the last figure of a "Mem:" line with six numbers before a
            // percentage passes when it is above 15; "Mem: 1 2 3 4 5 6 40.5%" passes with 40.5.
            // Text matching neither form throws DIAGNOSTIC_DEVICE_GETMEMORY_FAIL.
            Regex usingRateV7 = new Regex(@"(?:.*?)Used\sRate:\s(\d+)%", RegexOptions.Multiline);
            Regex usingRateV5 = new Regex(@"Mem:\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+([0-9]+.?[0-9]*)%", RegexOptions.Multiline);
            string memoryAvaRate = "";
            if (usingRateV7.IsMatch(memoryInfo))
            {
                memoryAvaRate = usingRateV7.Match(memoryInfo).Groups[1].ToString();
                if (double.Parse(memoryAvaRate) < 85)
                {
                    return true;
                }
                return false;
            }
            else if (usingRateV5.IsMatch(memoryInfo))
            {
                memoryAvaRate = usingRateV5.Match(memoryInfo).Groups[1].ToString();
                if (double.Parse(memoryAvaRate) > 15)
                {
                    return true;
                }
                return false;
            }
            else
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_DEVICE_GETMEMORY_FAIL);
            }
            return false;
        }

        //get storage info in  24 Oct 7
        private string GetStorageInfo(string storageInfo)
        {
            // Returns the first "N KB total (M KB free)" summary in the dir output, such as
            // "1046512 KB total (520000 KB free)", or an empty string when there is none.
            Regex storageUnable = new Regex(@"(?:.*?)((\d+)\s*KB\s*total\s*\((\d+)\s*KB\s*free\))", RegexOptions.Multiline);
            if (storageUnable.IsMatch(storageInfo))
            {
                return storageUnable.Match(storageInfo).Groups[1].ToString();
            }
            return "";
        }

        /// <summary>
        /// Free-space limit for CheckStorage, compared with the free KB figure. The warning text
        /// divides it by 1024 to show it in MB (30).
        /// </summary>
        private static int StorageConfine = 0x7800;
        /// <summary>
        /// Percentage limit for CheckStorage; free space must also be below this share of the total
        /// for the check to report low storage.
        /// </summary>
        private static int StorageConfinePre = 20;

        //check storage in use in 24 Oct 7
        private string CheckStorage(string storageInfo)
        {
            // Warns only when free KB is under StorageConfine and free*100/total, using integer
            // division, is under StorageConfinePre. For example, 20000 KB free of 1000000 gives 2%
            // and a warning, while 20000 free of 50000 gives 40% and no warning. Because && stops
            // early, the multiplication runs only for free values under 30720 and stays small.
            // Text without a summary returns a failure message, and the caller treats any
            // non-empty return as low storage.
            Regex storageUnable = new Regex(@"(?:.*?)((\d+)\s*KB\s*total\s*\((\d+)\s*KB\s*free\))", RegexOptions.Multiline);
            if (storageUnable.IsMatch(storageInfo))
            {
                string storageTotal = storageUnable.Match(storageInfo).Groups[2].ToString();
                string storageFree = storageUnable.Match(storageInfo).Groups[3].ToString();
                if (int.Parse(storageFree) < StorageConfine && (int.Parse(storageFree) * ONELINELENGTHTWO) / int.Parse(storageTotal) < StorageConfinePre )
                {
                    return "设备剩余存储空间小于" + (StorageConfine / 1024).ToString() + "MB且低于" + StorageConfinePre + @"%";
                }
            }
            else
            {
                return "分析设备剩余存储空间失败";
            }
            return "";
        }

        //20 June 2014 update  delete device diag file
        private void DeleteDeviceDiagFile(NewDeviceCommunication dc, NewDeviceCommunication.DeviceCommunicationEnum ftpLoginFlag, String deviceFileName)
        {
            // Deletes the generated file from the device with "delete /unreserved" and answers the
            // confirmation with "Y". When ftpLoginFlag shows a successful FTP login, "quit" is
            // sent first. If no confirmation appears for a .tar.gz path, the same path ending in
            // .gz is tried instead. Every failure is only logged, so cleanup paths can call this
            // without losing their own error.
            try
            {
                if (ftpLoginFlag == NewDeviceCommunication.DeviceCommunicationEnum.成功)
                {
                    dc.ExecCmd("quit", ONELINELENGTH);
                }

                string backInfo = dc.ExecCmd("delete /unreserved " + deviceFileName, ONELINELENGTH);
                Lgr.Debug(backInfo);
                if (backInfo.Contains("[Y/N]"))
                {
                    dc.ExecCmd("Y", ONELINELENGTH);
                    Lgr.Debug(string.Format("删除已生成诊断文件{0}成功！", deviceFileName));
                }
                else
                {
                    Lgr.Debug(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_delete_device_file_error"));

                    if (deviceFileName.EndsWith(".tar.gz"))
                    {
                        backInfo = dc.ExecCmd("delete /unreserved " + deviceFileName.Replace(".tar.gz", ".gz"), ONELINELENGTH);
                        Lgr.Debug(backInfo);
                        if (backInfo.Contains("[Y/N]"))
                        {
                            dc.ExecCmd("Y", ONELINELENGTH);
                            Lgr.Debug(string.Format("删除已生成诊断文件{0}成功！", deviceFileName.Replace(".tar.gz", ".gz")));
                        }
                        else
                        {
                            Lgr.Debug(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_delete_device_file_error"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                Lgr.Debug(LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_delete_device_file_error"));
            }
        }

        /// <summary>
        /// Diag nosis analysis 
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="isTempDiagFile"></param>
        /// <param name="diagAnalysisSession"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <returns></returns>
        public JobResult DiagAnalysisForOneFile(String sourceFile, Boolean isTempDiagFile, DiagAnalysisSession diagAnalysisSession, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs)
        {
            // Runs DiagTool\<tool>\main.exe on a diagnostic file to write an XML report next to
            // it. It then loads device information, source path, collection time and numbered
            // check items into the session. The XML name replaces a .diag or .txt extension and
            // otherwise is appended. For example, "D:\d\r1.diag" gives
            // "D:\d\r1_<yyyy_MM_dd_HH_mm_ss>.xml" and "D:\d\r1.gz" gives "D:\d\r1.gz_<...>.xml".
            // Errors are returned in res.
            var res = new JobResult() { ErrorCode = 0 };
            try
            {
                // eventArgs.Argument must be a JobBizDiagnosticAnalysis or null. Any other type
                // makes the cast fail, and the job returns DIAGNOSTIC_ANALYSIS_FAILED.
                JobBizDiagnosticAnalysis job = (JobBizDiagnosticAnalysis)eventArgs.Argument;

                //2014/4/9 add in 24
                string xmlFile;
                if (sourceFile.ToLower().EndsWith(".diag") || sourceFile.ToLower().EndsWith(".txt"))
                {
                    xmlFile = sourceFile.Substring(0, sourceFile.LastIndexOf('.')) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".xml";
                }
                else
                {
                    xmlFile = sourceFile + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".xml";
                }
                Lgr.Debug(xmlFile);
                diagAnalysisSession.DestFileName = xmlFile;

                // The bare file name is used only as the detail of the missing-file error.
                string fileName = sourceFile.Substring(sourceFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                if (File.Exists(sourceFile))
                {
                    Process p = new Process();
                    try
                    {
                        // The output folder is the XML file's folder. A bare drive such as "D:"
                        // gets the two characters "\\" appended.
                        String targetDir = xmlFile.Substring(0, xmlFile.LastIndexOf(Path.DirectorySeparatorChar));
                        if (targetDir.EndsWith(":"))
                        {
                            targetDir = targetDir + @"\\";
                        }

                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        p.StartInfo.RedirectStandardInput = true;
                        p.StartInfo.FileName = Path.Combine("DiagTool", diagAnalysisSession.DiagTool, "main.exe");
                        p.StartInfo.CreateNoWindow = true;

                        //24 10/16 Adjusted due to the existence of space in part of files' name
                        p.StartInfo.Arguments = @"""" + sourceFile + @""" auto """ + targetDir + @""" """ + (xmlFile.Substring(xmlFile.LastIndexOf(Path.DirectorySeparatorChar) + 1, xmlFile.LastIndexOf('.') - xmlFile.LastIndexOf(Path.DirectorySeparatorChar) - 1)) + @""" xml";
                        // Arguments are the quoted source file, "auto", the quoted output folder,
                        // the quoted XML name without folder or extension, and "xml". For
                        // "D:\d\r1_<ts>.xml" the name passed is "r1_<ts>", and the File.Exists
                        // check below requires the tool to create exactly xmlFile.
                        Lgr.Info("Analysis:" + p.StartInfo.Arguments);

                        // Both handlers append to the static outPutData and errorData, which are
                        // cleared just before Start. The asynchronous reads can only begin after
                        // Start.
                        p.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
                        p.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);
                        outPutData = string.Empty;
                        errorData = string.Empty;
                        p.Start();
                        p.BeginErrorReadLine();
                        p.BeginOutputReadLine();

                        // Watchdog: it polls every 3 seconds for up to 600 rounds (about 30
                        // minutes) and then kills the tool. Any exception inside it is swallowed.
                        ThreadStart threadDelegate = delegate()
                        {
                            try
                            {
                                for (int i = 0; !p.HasExited && i < 600; i++)
                                {
                                    System.Threading.Thread.Sleep(3000);
                                }
                                p.Kill();
                            }
                            catch
                            {
                            }
                        };

                        Thread newThread = new Thread(threadDelegate);
                        newThread.Start();
                        // Blocks the worker thread until the tool exits or the watchdog kills it.
                        p.WaitForExit();
                        p.Close();
                        // The tool's known rejection texts in stdout, or a missing XML file, mean
                        // failure. Only the error code differs: DIAGNOSTIC_NOT_VALID_DIAG_FILE for
                        // a temporary file, DIAGNOSTIC_NOT_SUPPORT_DEVICE otherwise.
                        if (isTempDiagFile)
                        {
                            if (outPutData.Contains("Unknown Comware version device.") || outPutData.Contains("It's not a valid diagnostic-info file. Check the file please.") || !File.Exists(xmlFile))
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE);
                            }
                        }
                        else
                        {
                            if (outPutData.Contains("Unknown Comware version device.") || outPutData.Contains("It's not a valid diagnostic-info file. Check the file please.") || !File.Exists(xmlFile))
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE);
                            }
                        }
                    }
                    catch (EvleliaException hme)
                    {
                        // The process is closed before rethrowing. Project errors pass through;
                        // anything else becomes DIAGNOSTIC_START_ANALYSIS_PROCESS_FAILED.
                        try
                        {
                            p.Close();
                        }
                        catch (Exception e)
                        {
                            Lgr.Debug(e);
                        }
                        Lgr.Error(hme);
                        throw;
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            p.Close();
                        }
                        catch (Exception e2)
                        {
                            Lgr.Debug(e2);
                        }
                        Lgr.Error(e);
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_START_ANALYSIS_PROCESS_FAILED);
                    }
                    try
                    {
                        //load xml file
                        XmlDocument xmlDoc = new XmlDocument();
                        // Expected layout: a root with device_info, diag_path, diag_time and
                        // repeated item elements. Each item has describ and result, and may have
                        // detail/node with class, content, solution and nested node/content
                        // children. A missing required element makes SelectSingleNode return null,
                        // and the resulting error is wrapped as DIAGNOSTIC_XML_ANALYSIS_ERROR.
                        xmlDoc.Load(xmlFile);

                        //情形不一样，文本框内容个数与实际需要数量不等
                        diagAnalysisSession.DeviceInformation = xmlDoc.SelectSingleNode("root/device_info").InnerText.Trim();
                        diagAnalysisSession.SourceFileName = xmlDoc.SelectSingleNode("root/diag_path").InnerText.Trim();
                        // Forward slashes in the recorded source path become backslashes.
                        if (diagAnalysisSession.SourceFileName.Contains("/"))
                        {
                            diagAnalysisSession.SourceFileName = diagAnalysisSession.SourceFileName.Replace("/", "\\");
                        }

                        diagAnalysisSession.CollectTime = xmlDoc.SelectSingleNode("root/diag_time").InnerText.Trim();
                        XmlNodeList xmlItemList = xmlDoc.SelectNodes("root/item");
                        List<DiagAnalysisResultItem> dataGridItemList = new List<DiagAnalysisResultItem>();
                        // Item numbers start at 1 and follow document order.
                        int itemNum = 1;
                        foreach (XmlNode xn in xmlItemList)
                        {
                            DiagAnalysisResultItem item = new DiagAnalysisResultItem();
                            item.ItemNumber = itemNum;
                            item.CheckItem = xn.SelectSingleNode("describ").InnerText.Trim();
                            item.CheckResult = xn.SelectSingleNode("result").InnerText.Trim();

                            // Items without detail/node keep the default class of
                            // DiagAnalysisResultItem and get no description tree.
                            if (xn.SelectSingleNode("detail/node") != null)
                            {
                                //class default pass, change it if a bad class node is coming
                                if (xn.SelectSingleNode("detail/node/class") != null)
                                {
                                    // Only the first detail/node/class is read. Known values map
                                    // to the matching enum member, and unknown text maps to Pass.
                                    switch (xn.SelectSingleNode("detail/node/class").InnerText.Trim())
                                    {
                                        case "pass":
                                            item.ResultClass = ResultClassEnum.Pass;
                                            break;
                                        case "info":
                                            item.ResultClass = ResultClassEnum.Info;
                                            break;
                                        case "warn":
                                            item.ResultClass = ResultClassEnum.Warn;
                                            break;
                                        case "error":
                                            item.ResultClass = ResultClassEnum.Error;
                                            break;
                                        case "fatal":
                                            item.ResultClass = ResultClassEnum.Fatal;
                                            break;
                                        default:
                                            item.ResultClass = ResultClassEnum.Pass;
                                            break;
                                    }
                                }
                                // A failing result (不通过) whose class is Pass is raised to Info.
                                if (item.CheckResult == "不通过" && item.ResultClass == ResultClassEnum.Pass)
                                {
                                    item.ResultClass = ResultClassEnum.Info;
                                }

                                //item description tree and solution
                                DiagDescripNodeItem descrip = new DiagDescripNodeItem();

                                //2015/2/13 modify detail/node/content, historical commands followed "Execute: " and more contents are possible
                                if (xn.SelectSingleNode("detail/node/content") != null)
                                {
                                    descrip.DescripContent = xn.SelectSingleNode("detail/node/content").InnerText.Trim();
                                }
                                //detail/node/solution, reasons which to be accommodated afterwards.
                                if (xn.SelectSingleNode("detail/node/solution") != null)
                                {
                                    descrip.SolutionContent = xn.SelectSingleNode("detail/node/solution").InnerText.Trim();
                                }

                                // The description tree has two levels below the item. Each
                                // detail/node/node becomes a child built from its content, and
                                // each node inside it becomes a grandchild. Deeper nesting is
                                // ignored, and a child without a content element throws.
                                XmlNodeList xnl = xn.SelectNodes("detail/node/node");
                                foreach (XmlNode xnSub in xnl)
                                {
                                    DiagDescripNodeItem subNode = new DiagDescripNodeItem() { DescripContent = xnSub.SelectSingleNode("content").InnerText.Trim() };
                                    XmlNodeList xnList = xnSub.SelectNodes("node");

                                    foreach (XmlNode xnSubSub in xnList)
                                    {
                                        DiagDescripNodeItem mini = new DiagDescripNodeItem() { DescripContent = xnSubSub.SelectSingleNode("content").InnerText.Trim() };
                                        subNode.Children.Add(mini);
                                    }
                                    descrip.Children.Add(subNode);
                                }
                                item.DescriptionTree = descrip;
                            }
                            dataGridItemList.Add(item);
                            itemNum++;
                        }
                        // The session's list is replaced on each run, not appended to.
                        diagAnalysisSession.DiagAnalysisResultList = new ObservableCollection<DiagAnalysisResultItem>(dataGridItemList);
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_XML_ANALYSIS_ERROR, e);
                    }
                }
                else
                {
                    // A missing source file is reported with only its file name as detail.
                    Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING), fileName));
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_INFOR_FILE_MISSING, fileName);
                }
                return res;
            }
            catch (EvleliaException hme)
            {
                Lgr.Error(hme);
                res.ErrorCode = hme.ErrorCode;
                res.ErrorDesc = hme.Message;
                return res;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED;
                res.ErrorDesc = e.Message;
                return res;
            }
        }

        #region "read outputdatareceived from cmd promot to string"

        /// <summary>
        /// Static buffers shared by both tool-running methods. Each run clears them before starting
        /// the process and reads outPutData after exit to look for the tool's rejection texts.
        /// </summary>
        static string errorData = string.Empty;
        static string outPutData = string.Empty;

        /// <summary>
        /// Appends each non-blank stderr line with no separator and logs the whole accumulated text
        /// every time.
        /// </summary>
        void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Data))
            {
                errorData += e.Data;
                Lgr.Error("errorData:" + errorData);
            }
        }

        /// <summary>
        /// Appends non-blank stdout lines without separators while the buffer is under 102400
        /// characters. The check comes before the append, so one last line can push it past that
        /// size.
        /// </summary>
        void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Data))
            {
                //20141212 Prevent from boosting cpu usage while outputdatareceived too long
                if (outPutData.Length < 102400)
                {
                    outPutData += e.Data;
                    Lgr.Error("outPutData:" + outPutData);
                }
            }
        }
        #endregion "read outputdatareceived from cmd promot to string"

        //Store the diag file to local file
        public JobResult DiagExportForOneFile(JobBizDiagnosticExport jobBizDiagExport, Boolean isTempDiagFile)
        {
            // Runs the same DiagTool main.exe without the "xml" argument to write an HTML report
            // next to the diagnostic file, then checks the tool's output and that "<export
            // name>.html" exists. The export name drops a .diag, .txt or .xml extension and adds
            // "_<timestamp>" and the localised maintenance_diag_report suffix. For example,
            // "D:\d\r1.xml" gives report "D:\d\r1_<yyyy_MM_dd_HH_mm_ss><suffix>.html". Failures
            // are returned in res.
            var res = new JobResult() { ErrorCode = 0 };
            #region log cmd

            string  targetDir= jobBizDiagExport.diagFile.Substring(0, jobBizDiagExport.diagFile.LastIndexOf(Path.DirectorySeparatorChar));
            string fileName= jobBizDiagExport.diagFile.Substring(jobBizDiagExport.diagFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            if (targetDir.EndsWith(":"))
            {
                targetDir = targetDir + @"\\";
            }
            string fileExportName;
            if (jobBizDiagExport.diagFile.ToLower().EndsWith(".diag") || jobBizDiagExport.diagFile.ToLower().EndsWith(".txt")
                || jobBizDiagExport.diagFile.ToLower().EndsWith(".xml"))
            {
                fileExportName=fileName.Substring(0, fileName.LastIndexOf('.')) + @"_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + LocalMessageManager.Instance.GetMessage("maintenance_diag_report");
            }
            else
            {
                fileExportName = fileName + @"_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + LocalMessageManager.Instance.GetMessage("maintenance_diag_report");
            }
            Lgr.Debug("Export to: " + fileExportName);

            string outFileName = fileExportName + ".html";

            try
            {
                if (File.Exists(jobBizDiagExport.diagFile))
                {
                    Process p = new Process();
                    try
                    {
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        p.StartInfo.RedirectStandardInput = true;
                        p.StartInfo.FileName = Path.Combine("DiagTool",jobBizDiagExport.diagTool, "main.exe");
                        p.StartInfo.CreateNoWindow = true;
                        // Arguments are the quoted diagnostic file, "auto", the quoted output
                        // folder and the quoted export name. No "xml" follows, and the check below
                        // looks for the .html file.
                        p.StartInfo.Arguments = @"""" + jobBizDiagExport.diagFile + @""" auto """ + targetDir + @""" """ + (fileExportName) + @"""";
                        Lgr.Debug(p.StartInfo.Arguments);
                        //inform process to read output and error
                        p.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
                        p.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);
                        outPutData = string.Empty;
                        errorData = string.Empty;
                        p.Start();
                        p.BeginErrorReadLine();
                        p.BeginOutputReadLine();

                        // Same 30-minute watchdog as in DiagAnalysisForOneFile.
                        ThreadStart threadDelegate = delegate()
                        {
                            try
                            {
                                for (int i = 0; !p.HasExited && i < 600; i++)
                                {
                                    System.Threading.Thread.Sleep(3000);
                                }
                                p.Kill();
                            }
                            catch
                            {
                            }
                        };

                        Thread newThread = new Thread(threadDelegate);
                        newThread.Start();
                        p.WaitForExit();
                        p.Close();

                        // Same rejection checks and error codes as analysis, but applied to the
                        // .html file in targetDir.
                        if (isTempDiagFile)
                        {
                            if (outPutData.Contains("Unknown Comware version device.") || outPutData.Contains("It's not a valid diagnostic-info file. Check the file please.") || !File.Exists(Path.Combine(targetDir,outFileName)))
                            {
                                //230050023	诊断工具未能识别该诊断文件。
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE);
                            }
                        }
                        else
                        {
                            if (outPutData.Contains("Unknown Comware version device.") || outPutData.Contains("It's not a valid diagnostic-info file. Check the file please.") || !File.Exists(Path.Combine(targetDir, outFileName)))
                            {
                                //230050026	设备诊断文件可能发生了变化，请重新采集后再试。
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_SUPPORT_DEVICE);
                            }
                        }
                    }
                    catch (EvleliaException hme)
                    {
                        try
                        {
                            p.Close();
                        }
                        catch (Exception e)
                        {
                            Lgr.Debug(e);
                        }
                        Lgr.Error(hme);
                        throw;
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            p.Close();
                        }
                        catch (Exception e2)
                        {
                            Lgr.Debug(e2);
                        }
                        Lgr.Error(e);
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_START_ANALYSIS_PROCESS_FAILED);
                    }
                }
                else
                {
                    Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING), fileName));
                    //230050018 设备诊断文件{0}不存在，无法执行诊断导出任务。
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING, fileName);
                }

                return res;
            }
            catch (EvleliaException hme)
            {
                Lgr.Error(hme);
                res.ErrorCode = hme.ErrorCode;
                res.ErrorDesc = hme.Message;
                return res;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                res.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_FAILED;
                res.ErrorDesc = e.Message;
                return res;
            }
            #endregion log cmd
        }


        /// <summary>
        /// Decompresses a single gzip file into targetDir under its own name minus the last
        /// extension, so "abc.diag.gz" becomes "abc.diag", overwriting any existing file. Data is
        /// copied through a 4096-byte buffer.
        /// </summary>
        private void ExtractGZip(string gzipFileName, string targetDir)
        {
            byte[] dataBuffer = new byte[4096];

            using (System.IO.Stream fs = new FileStream(gzipFileName, FileMode.Open, FileAccess.Read))
            {
                using (ICSharpCode.SharpZipLib.GZip.GZipInputStream gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(fs))
                {
                    String fnOut = Path.Combine(targetDir, Path.GetFileNameWithoutExtension(gzipFileName));

                    using (FileStream fsOut = File.Create(fnOut))
                    {
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(gzipStream, fsOut, dataBuffer);
                    }
                }
            }
        }

        //extract *.tgz files
        private void ExtractTGZ(String gzArchiveName, String destFolder)
        {

            // Unpacks a gzip-compressed tar archive into destFolder and creates folders as needed.
            // Entry names are converted to local separators and stripped of leading separators,
            // and empty names are skipped. Each entry's full path must start with the destination
            // folder plus a separator, compared case-insensitively. An entry such as "../x" throws
            // InvalidDataException before anything is written for it, while entries already
            // extracted stay on disk.
            string baseDir = Path.GetFullPath(destFolder);
            // The trailing separator makes the prefix test reject sibling folders whose names
            // merely begin with the same text, such as "C:\out2" against "C:\out".
            string basePrefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(baseDir);

            using (Stream inStream = File.OpenRead(gzArchiveName))
            using (Stream gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(inStream))
            using (ICSharpCode.SharpZipLib.Tar.TarInputStream tarStream = new ICSharpCode.SharpZipLib.Tar.TarInputStream(gzipStream))
            {
                ICSharpCode.SharpZipLib.Tar.TarEntry entry;
                while ((entry = tarStream.GetNextEntry()) != null)
                {
                    string name = entry.Name.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
                    if (name.Length == 0)
                    {
                        continue;
                    }

                    string destPath = Path.GetFullPath(Path.Combine(baseDir, name));
                    if (!destPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("Tar entry lies outside the target folder: " + entry.Name);
                    }

                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(destPath);
                        continue;
                    }

                    string parentDir = Path.GetDirectoryName(destPath);
                    if (!Directory.Exists(parentDir))
                    {
                        Directory.CreateDirectory(parentDir);
                    }

                    using (FileStream outStream = File.Create(destPath))
                    {
                        // CopyEntryContents writes the current entry's data, so it has to run
                        // before GetNextEntry moves to the next entry.
                        tarStream.CopyEntryContents(outStream);
                    }
                }
            }
        }


        //format tool tip for diag analysis alarm content
        public String FormatTooltipContent(String fullContent)
        {
            // Breaks text into lines of ONELINELENGTH (20) characters joined by
            // Environment.NewLine. For example, 45 characters give two full lines plus a
            // 5-character tail, while exactly 40 give two lines and a trailing newline with an
            // empty tail.
            int totalLineNum = fullContent.Length / ONELINELENGTH;
            int remainCharNum = fullContent.Length % ONELINELENGTH;

            String outcome = String.Empty;

            int i;
            for (i = 0; i < totalLineNum; i++)
            {
                outcome += fullContent.Substring(ONELINELENGTH * i, ONELINELENGTH) + System.Environment.NewLine;
            }
            outcome += fullContent.Substring(ONELINELENGTH * i, remainCharNum);

            return (outcome);
        }

        /// <summary>
        /// Decides from a fresh "display version" which FTP wait path DiagCollectForOneDevice
        /// takes. Returns true for major version 3 and 5. Also returns true for major version 7
        /// when the model after "ZALMETIX " starts with CR16, R61 or R62. Otherwise returns false,
        /// including when the pattern does not match at all.
        /// </summary>
        private bool IsDeviceV35(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DEVICEOMMUNICATION_CANNOT_NULL);
                }

                List<string> v5RouteList = new List<string>();
                v5RouteList.Add("CR16");
                v5RouteList.Add("R61");
                v5RouteList.Add("R62");

                //Get device type. If model name started with above value, it is V5 device, otherwise it is V7 device.
                string outInfo = dc.ExecCmd("display version", ONELINELENGTH);
                outInfo = outInfo.Replace("\n", "");
                // Only "\n" is stripped. The pattern needs "reserved", exactly one character, then
                // "ZALMETIX ". Group 1 is the leading digits of the version (7 for "7.1.064"), and
                // group 2 is the model text up to " uptime is".
                Regex deviceTr = new Regex(@"Comware Software, Version ([0-9]+).[0-9]+.*reserved.ZALMETIX (.*) uptime is", RegexOptions.IgnoreCase);
                string v35Flag = "";
                if (deviceTr.IsMatch(outInfo))
                {
                    v35Flag = deviceTr.Match(outInfo).Groups[1].ToString();
                    Lgr.Info("设备版本:" + v35Flag);
                }

                if (v35Flag == "3")
                {
                    return true;
                }

                // Models starting with CR16, R61 or R62 that report version 7 are still answered
                // with true, like version 5 devices.
                bool isHighVerDevice = false;
                foreach (string tr in v5RouteList)
                {
                    string productType = deviceTr.Match(outInfo).Groups[2].ToString();//型号产品
                    if (productType.ToUpper().StartsWith(tr))
                    {
                        isHighVerDevice = true;
                        break;
                    }
                }

                if (isHighVerDevice && v35Flag == "7")
                {
                    Lgr.InfoFormat("设备类型假V7，为V5");
                    return true;
                }

                if (v35Flag == "5")
                {
                    Lgr.InfoFormat("设备类型为V5");
                }
                else
                {
                    Lgr.InfoFormat("设备类型为V7");
                }
                return v35Flag == "5";
            }
            catch (EvleliaDeviceConnException dce)
            {
                // Connection errors are rethrown through the helper with their own code and
                // reason. Project errors are logged and rethrown, and anything else becomes
                // GET_DEVICE_VERSION_FAILED.
                Lgr.Error(dce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(dce.ErrorCode, dce.Reason);
                return false;
            }
            catch (EvleliaException he)
            {
                //230000019	判断设备版本失败。
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_VERSION_FAILED) + he);
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_VERSION_FAILED);
                return false;
            }
        }

        /// <summary>
        /// Get device log list by device DataDirectory
        /// </summary>
        /// <param name="back">output of the dir command on the device</param>
        /// <param name="fileName">Enter the file name</param>
        /// <returns>The ZIP file information</returns>
        private LogFile GetDeviceLogList(string back, string fileName)
        {
            // Finds the first line of the dir listing that contains fileName and reads its size
            // and time from the space-separated tokens. That size is what the downloaded file is
            // compared against. Normally the size is token 2, the time is tokens 3 to 6 and the
            // name is token 7, as in "5 -rw- 1048576 <mon> <dd> <yyyy> <hh:mm:ss> name". A line
            // containing "(*)" has one extra token ahead of the size, which shifts each field by
            // one. A missing line, too few tokens or an unparseable size or time ends in
            // DIAGNOSTIC_COLLECT_GET_FILE_INFO_ERROR.
            try
            {
                List<string> numList = new List<string>();
                LogFile logInfo = null;
                string[] fileList = back.Split('\n');
                for (int i = 0; i < fileList.Length; i++)
                {
                    numList.Clear();
                    if (fileList[i].Contains(fileName))
                    {
                        for (int j = 0; j < fileList[i].Split(' ').Length; j++)
                        {
                            if (fileList[i].Split(' ')[j] != "")
                            {
                                numList.Add(fileList[i].Split(' ')[j]);
                            }
                        }
                        string getSizeStr;
                        long getSize;
                        string timeString;
                        DateTime creatTime;
                        if (fileList[i].Contains("(*)"))
                        {
                            getSizeStr = numList[3];
                            getSize = Convert.ToInt64(getSizeStr);
                            timeString = numList[4] + " " + numList[5] + " " + numList[6] + " " + numList[7];
                            creatTime = DateTime.Parse(timeString);
                            fileName = numList[8];
                        }
                        else
                        {
                            getSizeStr = numList[2];
                            getSize = Convert.ToInt64(getSizeStr);
                            timeString = numList[3] + " " + numList[4] + " " + numList[5] + " " + numList[6];
                            creatTime = DateTime.Parse(timeString);
                            fileName = numList[7];
                        }
                        // The creation time is read with DateTime.Parse in the current culture and
                        // stored in LogFile as "yyyy-MM-dd HH:mm:ss".
                        logInfo = new LogFile(fileName, creatTime.ToString("yyyy-MM-dd HH:mm:ss"), getSize);
                        Lgr.Debug(getSizeStr + " " + timeString + " " + fileName);
                        break;
                    }
                }
                if (logInfo == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_COLLECT_GET_FILE_INFO_ERROR);
                    return null;
                }
                else
                {
                    return logInfo;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_COLLECT_GET_FILE_INFO_ERROR);
                return null;
            }
        }
    }
}
