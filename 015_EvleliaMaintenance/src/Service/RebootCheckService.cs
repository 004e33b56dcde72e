/*
 * Checks a device over a command-line session for abnormal-reboot risk and writes the outcome onto
 * a grid item, then exports a session's results as a Word report. GetDeviceVersion logs in, reads
 * "display version", stores the model on the item and logs out. RebootCollectForOneDevice needs
 * that model prefix and runs a staged check: CPU and memory screening through a Python script,
 * installed-image inspection, process run times, a release lookup, upload and run of a Tcl script
 * through the local FTP server, then an uptime comparison. Stages can stop early with an
 * AnalysisResult and Suggestion, and errors end up in the returned JobResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Aspose.Words;
using Aspose.Words.Tables;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Utils.Secret;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Color = System.Drawing.Color;
using Evlelia.Common.Modules.FtpServerCommon;
using System.ComponentModel.Composition;
using Microsoft.Scripting;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// Holds no per-device state. The grid item passed in carries the model from GetDeviceVersion
    /// to RebootCollectForOneDevice, and the results end up on the item's AnalysisResult,
    /// Suggestion and time fields.
    /// </summary>
    public class RebootCheckService : IRebootCheckService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(RebootCheckService));

        /// <summary>
        /// Resolved once per instance from the service locator. It is used only for the
        /// confirmation dialog shown when the device's release is in riskVer.
        /// </summary>
        private INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

        /// <summary>
        /// 9828重启检查涉及风险的版本
        /// </summary>
        private string[] UnVer = new string[] { "R2208P01H05", "R2208P01H05", "R2210H02", "R2308P01H03", "R2308P01H04", "R2311P03H02", "R2311P04H02", "R2311P06H01", "R2311P06H02", "R2311P06H03" };

        /// <summary>
        /// 9828重启检查涉及不受影响的版本
        /// </summary>
        private string[] okVer = new string[] { "2311P05", "2311P06" };

        /// <summary>
        /// 9828重启检查涉及二级支持的8个版本
        /// </summary>
        private string[] riskVer = new string[] { "2307", "2308P01", "2310", "2311", "2311P01", "2311P02", "2311P03", "2311P04" };

        #region 登录设备
        /// <summary>
        /// 登录设备
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        private NewDeviceCommunication LoginDevice(Device device, out bool is3PreSuccess)
        {
            // The flag starts true and is cleared only when level-3 privilege is requested and not
            // granted. The connection is still returned in that case, and callers use the flag to
            // prefix their error text.
            is3PreSuccess = true;
            try
            {
                // A null device is reported as a connection failure before any field is read.
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }
                // The defaults stay empty for COM logins, which therefore send empty credentials.
                // An unrecognised connection type also leaves port empty.
                string port, loginType, userName, password, adminPassword;
                port = "";
                userName = "";
                password = "";
                adminPassword = "";
                loginType = "";
                DeviceCommunicationConfiguration configuration = new DeviceCommunicationConfiguration();
                // Credentials and port come from the saved device's typed connection record. The
                // admin password is only read for SSH and Telnet, because only those cases can
                // later request level-3 privilege with it.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        port = device.ConnectionCom().Port;
                        loginType = "com";
                        userName = "";
                        password = "";
                        break;
                    case ConnectionType.Ssh:
                        password = device.ConnectionSsh().Password;
                        userName = device.ConnectionSsh().UserName;
                        adminPassword = device.ConnectionSsh().AdminPassword;
                        loginType = "ssh";
                        port = device.ConnectionSsh().Port.ToString();
                        break;
                    case ConnectionType.Telnet:
                        password = device.ConnectionTelnet().Password;
                        userName = device.ConnectionTelnet().UserName;
                        adminPassword = device.ConnectionTelnet().AdminPassword;
                        loginType = "telnet";
                        port = device.ConnectionTelnet().Port.ToString();
                        break;
                }
                // The shared FTP server instance serves the FtpServerTemp folder under the
                // application start path. RebootCollectForOneDevice later expects check248.tcl in
                // that same folder before it uploads the file to the device.
                var ftpserver = FtpServerCommon.instance;
                var tempDir = new DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");
                if (!tempDir.Exists)
                {
                    tempDir.Create();
                }
                CommonUtils commonUtils = new CommonUtils();
                // Serial logins carry no FTP host or port (both null) and add baud rate, parity,
                // data bits and stop bits instead.
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    configuration.SetLoginDeviceConfig(port, loginType, device.DeviceAddress, userName, password, null, null);
                    configuration.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(), device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                }
                else
                {
                    // For SSH and Telnet, GetlocalIp(port, address) selects the local address. The
                    // FTP server is started on it, its listen port is read, and both are put into
                    // the login config so the session can use this server. An empty or non-numeric
                    // port makes int.Parse throw, and the general catch below turns that into
                    // ERROR_CODE_CONNECTION_DEVICE_FAIL.
                    bool flag = ftpserver.StartServer(commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress), tempDir.ToString());
                    Lgr.Info("启动ftp server " + flag.ToString());
                    string ftpPort = ftpserver.GetListenPort(commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress)).ToString();
                    Lgr.Info("启动ftp server port: " + ftpPort);
                    configuration.SetLoginDeviceConfig(port, loginType, device.DeviceAddress, userName, password, commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress), ftpPort);
                }


                #region 设置代理配置
                DeviceCommunicationProxyConfiguration proxyConfiguration =
                    new DeviceCommunicationProxyConfiguration();
                // Proxies are read only when proxy use is enabled. If DeviceProxies() returns
                // null, the empty proxy configuration is still passed on.
                if (device.IsProxyEnable)
                {
                    var deviceProxies = device.DeviceProxies();
                    if (deviceProxies != null) proxyConfiguration.ProxyArr = deviceProxies.ToProxyConfigurations().ToArray();
                }
                // The proxy configuration is handed to the connection only when the device has
                // proxies enabled; otherwise null is passed.
                NewDeviceCommunication newDevice = !device.IsProxyEnable ? new NewDeviceCommunication(configuration, null) : new NewDeviceCommunication(configuration, proxyConfiguration);
                #endregion

                NewDeviceCommunication.DeviceCommunicationEnum ret;
                // Only a Failed result counts as a login failure here. Any other enum value lets
                // the method go on to the privilege step.
                ret = newDevice.Login();
                if (ret == NewDeviceCommunication.DeviceCommunicationEnum.Failed)
                {
                    //连接通信模块错误
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }
                // Level-3 privilege is requested with the admin password taken from the SSH or
                // Telnet settings above.
                if (device.IsAdminAccessEnable == true)
                {
                    //如果是3级权限设备
                    var preDevice = NewDeviceCommunication.DeviceCommunicationEnum.Failed;
                    try
                    {
                        preDevice = newDevice.GetLevel3Privilege(adminPassword);
                    }
                    catch
                    {
                        // If the privilege request throws, the session is logged out first so it
                        // is not left open, and then the original exception is rethrown. A failure
                        // during logout is only logged at debug level.
                        try
                        {
                            newDevice.Logout();
                        }
                        catch (Exception le)
                        {
                            Lgr.Debug(le);
                        }
                        throw;
                    }
                    // A non-Success answer is not fatal. The flag is cleared, an error is logged,
                    // and the logged-in connection is still returned.
                    if (preDevice != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        is3PreSuccess = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                    }
                }
                return newDevice;
            }
            catch (EvleliaDeviceConnException dc)
            {
                // Connection exceptions and other Evlelia exceptions are logged and rethrown
                // unchanged, so their error codes reach the caller.
                Lgr.Error(dc);
                throw;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw;
            }
            catch (Exception e)
            {
                // Anything else, such as a FormatException from int.Parse, is wrapped as
                // ERROR_CODE_CONNECTION_DEVICE_FAIL with the original exception attached.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL, e);
                return null;
            }
        }

        /// <summary>
        /// 登录设备
        /// </summary>
        /// <returns></returns>
        private NewDeviceCommunication LoginDevice(Device tempDevice, NewTempDeviceViewModel vm, out bool is3PreSuccess)
        {
            // This overload is used for temporary devices. It takes its settings from the dialog's
            // view model instead of a saved Device, and the tempDevice argument is not read.
            is3PreSuccess = true;
            try
            {
                string port, loginType, userName, password, adminPassword;
                port = "";
                userName = "";
                password = "";
                adminPassword = "";
                loginType = "";
                // The connection type string is lower-cased, so "SSH" and "ssh" take the same
                // branch. For COM the port name is lower-cased as well.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        port = vm.ComVm.Port.ToLower();
                        loginType = "com";
                        userName = "";
                        password = "";
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        userName = vm.SshVm.UserName;
                        adminPassword = vm.SshVm.AdminPassword;
                        // SSH and Telnet both take their port from vm.DevicePort rather than from
                        // their own sub-view-models.
                        port = vm.DevicePort;
                        loginType = "ssh";
                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        userName = vm.TelnetVm.UserName;
                        adminPassword = vm.TelnetVm.AdminPassword;
                        port = vm.DevicePort;
                        loginType = "telnet";
                        break;
                }
                DeviceCommunicationConfiguration configuration = new DeviceCommunicationConfiguration();
                var ftpserver = FtpServerCommon.instance;
                var tempDir = new DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");
                if (!tempDir.Exists)
                {
                    tempDir.Create();
                }
                CommonUtils commonUtils = new CommonUtils();
                // The device address is trimmed each time it is used, so stray spaces typed in the
                // dialog do not reach the connection.
                if (vm.SelectedConnectionType.ToLower().Equals("com"))
                {
                    configuration.SetLoginDeviceConfig(port, loginType, vm.DeviceAddress.Trim(), userName, password, null, null);
                    configuration.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
                }
                else
                {
                    var sereverFlag = ftpserver.StartServer(commonUtils.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), tempDir.ToString());
                    Lgr.Info("启动ftp server " + sereverFlag.ToString());
                    var ftpPort = ftpserver.GetListenPort(commonUtils.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim())).ToString();
                    Lgr.Info("启动ftp server port: " + ftpPort);
                    configuration.SetLoginDeviceConfig(port, loginType, vm.DeviceAddress.Trim(), userName, password, commonUtils.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), ftpPort);
                }
                #region 设置代理配置
                // Proxies are used only when enabled and at least one is listed. SetProxyNumber is
                // called before the per-proxy SetProxyConfig calls. Each password is decrypted
                // here, and the login mode and proxy type short codes are mapped to enum names.
                if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                {
                    var proxyConfiguration = new Common.Utils.Communication.DeviceCommunicationProxyConfiguration();
                    proxyConfiguration.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                    foreach (var deviceProxyCfg in vm.ProxiesVm.ResultProxies)
                    {
                        proxyConfiguration.SetProxyConfig(deviceProxyCfg.ProxyLevel,
                           Mapper.MapProxyLoginModeShortToEnum(deviceProxyCfg.LoginMode).ToString().ToLower(),
                           deviceProxyCfg.IP, deviceProxyCfg.Port.ToString(), deviceProxyCfg.UserName,
                            deviceProxyCfg.Password.DecryptPasswordStr(),
                            Mapper.MapProxyTypeShortToEnum(deviceProxyCfg.ProxyType).ToString());
                    }
                    
                    #endregion
                    NewDeviceCommunication newDevice =
                        new NewDeviceCommunication(configuration, proxyConfiguration);
                    // Unlike the saved-device overload, any result other than Success counts as a
                    // failure and is reported as LOGIN_DEVICE_FAILED.
                    if (newDevice.Login() != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED);
                    }
                    // This privilege handling matches the saved-device overload: logout and
                    // rethrow on an exception, and clear is3PreSuccess on refusal.
                    if (vm.IsAdminEnable)
                    {
                        var preDevice = NewDeviceCommunication.DeviceCommunicationEnum.Failed;
                        try
                        {
                            preDevice = newDevice.GetLevel3Privilege(adminPassword);
                        }
                        catch
                        {
                            try
                            {
                                newDevice.Logout();
                            }
                            catch (Exception le)
                            {
                                Lgr.Debug(le);
                            }
                            throw;
                        }
                        if (preDevice != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                        }
                    }
                    return newDevice;
                }
                else
                {
                    // Without usable proxies the connection is opened directly, and the login and
                    // privilege handling is repeated unchanged.
                    NewDeviceCommunication newDevice = new NewDeviceCommunication(configuration, null);
                    if (newDevice.Login() != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED);
                    }
                    if (vm.IsAdminEnable)
                    {
                        var preDevice = NewDeviceCommunication.DeviceCommunicationEnum.Failed;
                        try
                        {
                            preDevice = newDevice.GetLevel3Privilege(adminPassword);
                        }
                        catch
                        {
                            try
                            {
                                newDevice.Logout();
                            }
                            catch (Exception le)
                            {
                                Lgr.Debug(le);
                            }
                            throw;
                        }
                        if (preDevice != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                        }
                    }
                    return newDevice;
                }
            }
            catch (EvleliaDeviceConnException dc)
            {
                Lgr.Error(dc);
                throw;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw;
            }
            catch (Exception e)
            {
                // Unexpected errors become TEMP_DEVICE_PARAM_LOAD_FAILED. For example, a
                // non-numeric DevicePort reaching int.Parse ends up here.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TEMP_DEVICE_PARAM_LOAD_FAILED);
                return null;
            }
        }

        #endregion
        #region 获取设备版本
        /// <summary>
        /// 获取设备版本
        /// </summary>
        /// <param name="rebootCollectDevice"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <returns></returns>
        public JobResult GetDeviceVersion(DataGridItemDeviceRebootCollect rebootCollectDevice, BackgroundWorker currentWorker,
            DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            // ErrorCode 0 means success. The useful output is the DeviceModel written onto
            // rebootCollectDevice, not the JobResult.
            var ret = new JobResult { ErrorCode = 0 };

            NewDeviceCommunication dc = null;
            bool is3PreSuccess = true;
            try
            {
                // Temporary devices log in through the view-model overload and saved devices
                // through the Device overload.
                if (isTempDevice)
                {
                    dc = LoginDevice(rebootCollectDevice.TargetDevice, tempDeviceVm, out is3PreSuccess);
                }
                else
                {
                    dc = LoginDevice(rebootCollectDevice.TargetDevice, out is3PreSuccess);
                }
                if (dc != null)
                {
                    // One "display version" output (20 is passed as the command's wait argument)
                    // is enough, so the session is logged out right away and everything below is
                    // parsed offline.
                    string back = dc.ExecCmd("display version", 20);
                    Lgr.Debug("device model: " + back);
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Debug(le);
                    }
                    // Both patterns must match. With no uptime line the result is
                    // REBOOT_DEVICE_VERSION_ERROR; with an uptime line but no version banner it is
                    // REBOOT_DEVICE_UNSUPPORT_PLAT_ERROR.
                    Regex versionregex = new  Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                    Regex regex = new  Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                    if (regex.IsMatch(back))
                    {
                        if (versionregex.IsMatch(back))
                        {
                            // The model is the text in front of "uptime is" on the uptime line,
                            // taken from group 1 of the lazy match.
                            rebootCollectDevice.DeviceModel = regex.Match(back).Groups[1].ToString();
                            // The vendor prefix is added when missing (checked
                            // case-insensitively). RebootCollectForOneDevice later compares the
                            // lower-cased model against a name that begins with this prefix.
                            if (!rebootCollectDevice.DeviceModel.ToUpper().StartsWith("ZALMETIX "))
                            {
                                rebootCollectDevice.DeviceModel = "ZALMETIX " + rebootCollectDevice.DeviceModel;
                            }
                            //处理信标版本
                            var tstr = GetDeviceVersion(back);
                            // The fourth character of the parsed version string is appended. For
                            // example, "CMW7.1.070-Release 2311P06" gives "7", so the model ends
                            // with " CMW V7".
                            rebootCollectDevice.DeviceModel = rebootCollectDevice.DeviceModel + " CMW V" + tstr.Substring(3, 1);
                        }
                        else
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_DEVICE_UNSUPPORT_PLAT_ERROR);
                        }
                    }
                    else
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_DEVICE_VERSION_ERROR);
                    }
                }
                else
                {
                    //脚本获取版本失败
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_CONNECT_DEVICE_ERROR);
                }
            }
            catch (EvleliaDeviceConnException je)
            {
                //登出
                try
                {
                    // Logout is best effort in every catch. A logout failure is logged at debug
                    // level and does not replace the original error.
                    if (dc != null)
                    {
                        dc.Logout();
                    }
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(je);
                // Connection exceptions get the generic reboot connection code, and their own code
                // and reason are used only to build the localized description.
                ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_CONNECT_DEVICE_ERROR;
                ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(je.ErrorCode, je.Reason);
            }
            catch (EvleliaException he)
            {
                try
                {
                    if (dc != null)
                    {
                        dc.Logout();
                    }
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(he);
                // Other Evlelia exceptions keep their own code, which is also used to look up the
                // message.
                ret.ErrorCode = he.ErrorCode;
                ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(he.ErrorCode);
            }
            catch (Exception e)
            {
                try
                {
                    if (dc != null)
                    {
                        dc.Logout();
                    }
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(e);
                ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_CONNECT_DEVICE_ERROR;
                ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REBOOT_CONNECT_DEVICE_ERROR);
            }
            return ret;
        }

        /// <summary>
        /// Turns raw "display version" text into a compact version string. It is used both for the
        /// model suffix above and for the release lookup in RebootCollectForOneDevice.
        /// </summary>
        public string GetDeviceVersion(string versionInfo)
        {
            string ret;
            try
            {
                ret = "";
                Regex regex = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                if (regex.Match(versionInfo).Success)
                {
                    Regex siwanregex = new Regex(@"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright",
                     RegexOptions.Multiline);
                    versionInfo = versionInfo.Replace("\n", "");
                    versionInfo = versionInfo.Replace("\r", "");
                    if (siwanregex.IsMatch(versionInfo))
                    {
                        // The result is "CMW", the version number, a dash, and the release text.
                        // For example, 7.1.070 and "Release 2311P06" give "CMW7.1.070-Release
                        // 2311P06".
                        ret += "CMW" + siwanregex.Match(versionInfo).Groups[1] + "-" + siwanregex.Match(versionInfo).Groups[3];
                    }
                }
                else
                {
                    // Output without the version banner falls back to the trimmed text after
                    // "Product Version".
                    Regex ldRegex = new Regex(@".*Product\s+Version\s+(.*)",
                     RegexOptions.Multiline);
                    var ldMatch = ldRegex.Match(versionInfo);
                    if (ldMatch.Success)
                    {
                        var groups = ldMatch.Groups;
                        ret = groups[1].ToString().Trim();
                    }
                }
                // An empty result means neither format was recognised. That is reported as
                // ERROR_CODE_GET_DEVICE_VERSION_FAIL, and the catch below reports the same code
                // again.
                if (ret == "")
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                return null;
            }
            return ret;
        }
        #endregion
        #region 执行重启检查脚本
        /// <summary>
        /// Runs the staged risk check for one device and returns 0 when a verdict has been written
        /// to the item. Stages that settle the case set AnalysisResult and Suggestion, log out and
        /// return early. Cancellation is checked between stages and reported as REBOOT_JOB_CANCELED
        /// with eventArgs.Cancel set.
        /// </summary>
        public JobResult RebootCollectForOneDevice(DataGridItemDeviceRebootCollect rebootCollectDevice, BackgroundWorker currentWorker,
            DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            var ret = new JobResult { ErrorCode = 0 };
            NewDeviceCommunication dc = null;
            bool is3PreSuccess = true;
            //连接设置，通过前续操作来判断，连接失败则不继续。若连接成功，z则不能再重复登录和登出
            try
            {
                // DeviceModel must already be filled, as GetDeviceVersion does. Models without the
                // required prefix are marked NonS5820V2 without logging in at all.
                if (!rebootCollectDevice.DeviceModel.ToLower().StartsWith("zalmetix s5820v2"))
                {
                    rebootCollectDevice.AnalysisResult = AnalysisResult.NonS5820V2;
                    rebootCollectDevice.Suggestion = "非S5820V2设备，不支持运行此检测脚本";
                    return ret;
                }
                if (isTempDevice)
                {
                    dc = LoginDevice(rebootCollectDevice.TargetDevice, tempDeviceVm, out is3PreSuccess);
                }
                else
                {
                    dc = LoginDevice(rebootCollectDevice.TargetDevice, out is3PreSuccess);
                }
                //初始化方法
                InitRuntime _pyRuntime = new InitRuntime();//获取脚本
                // The Python analysis script's path comes from a localized message key. The engine
                // returned by GetDPython is dynamic, so its function names are resolved only at
                // run time.
                _pyRuntime.loadPythonFileNoEncrypted(LocalMessageManager.Instance.GetMessage("maintenance_check_cputPath"));
                dynamic _pyEng = _pyRuntime.GetDPython();
                Lgr.Info("获取脚本成功！");

                #region 获取CPU使用率，内存使用率
                var cpuInfo = dc.ExecCmd("display cpu-usage", 20);
                Lgr.Info("CPUInfo:" + cpuInfo);
                string cpuEcho = _pyEng.analysisCpuEcho(cpuInfo);
                var memoryInfo = dc.ExecCmd("display memory", 20);
                Lgr.Info("MemoryInfo:" + memoryInfo);
                string memoryEcho = _pyEng.analysisMemoryEcho(memoryInfo);
                // Both Python checks must return exactly "1". Any other answer stops the job with
                // CHECK_DEVICE_CPUORMEMORY_FAIL before the heavier steps.
                if (cpuEcho != "1" || memoryEcho != "1")
                {
                    Lgr.Info("CPU或内存不满足要求！");
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CPUORMEMORY_FAIL);
                }
                #endregion

                #region 获取版本号，启动版本，进程运行时间
                // Cancelling means logging out, marking the result REBOOT_JOB_CANCELED and setting
                // eventArgs.Cancel so the BackgroundWorker reports the cancellation.
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                //startup信息获取
                var startupInfo = dc.ExecCmd("display install active", 20);
                // Multi-slot output is cut at each "slot N:" line. Output without "slot" is
                // treated as one block.
                Lgr.Info("收集信息2" + startupInfo);
                List<string> slotlist = new List<string>();
                if (startupInfo.Contains("slot"))
                {
                    // With "first", each cut is made before a matching line, so every chunk after
                    // the first begins with its own "slot N:" header.
                    slotlist = SplitList(startupInfo, @"(slot\s+[0-9]+):", "first");
                }
                else
                {
                    slotlist.Add(startupInfo);
                }
                var finalLogList = string.Empty;
                bool nextStep = false;
                Regex slotregex = new Regex("(slot\\s+[0-9]+:)", RegexOptions.IgnoreCase);
                // Group 1 is the image name after "-system-", with an optional "patch-" kept. For
                // example, "x-system-R2311P06.bin" gives "R2311P06" and
                // "x-system-patch-R2311P06H02.bin" gives "patch-R2311P06H02".
                Regex runfileregex = new Regex(@".*-system-((patch-)?[a-zA-Z]\S+)\.bin");
                foreach (var item in slotlist)
                {
                    var tempList = string.Empty;
                    var tstring = item;
                    var versionArr = tstring.Split('\n');
                    var tempfile = string.Empty;
                    var tempfileList = new List<string>();
                    // isUnable marks a slot running a base image in the affected range.
                    // isSetnextStep is cleared when that slot also has a patch from UnVer.
                    bool isUnable = false;
                    bool isSetnextStep = true;
                    foreach (string architem in versionArr)
                    {
                        if (runfileregex.IsMatch(architem))
                        {
                            tempfile = runfileregex.Match(architem).Groups[1].ToString();
                            if (tempfile.StartsWith("patch"))
                            {
                                // Substring(6) removes "patch-", and the rest is upper-cased and
                                // looked up in UnVer. For example, "patch-R2311P06H02" is found
                                // there.
                                tempfile = tempfile.Substring(6);
                                if (Array.IndexOf(UnVer, tempfile.ToUpper()) >= 0)
                                {
                                    if (isSetnextStep)
                                    {
                                        isSetnextStep = false;
                                    }
                                }
                            }
                            else if (int.Parse(tempfile.Substring(1, 2)) <= 23 && !isUnable)
                            {
                                // Reached for base images whose two digits after the first letter
                                // are 23 or less. "R2311P06" gives 23 and sets the flag, while
                                // "R2412" gives 24 and does not.
                                isUnable = true;
                            }
                            // Each image name is listed once per slot and joined with " + ", for
                            // example "R2311P06 + R2311P06H02".
                            if (!tempfileList.Contains(tempfile))
                            {
                                if (tempList == string.Empty)
                                {
                                    tempList = tempfile;
                                }
                                else
                                {
                                    tempList = tempList + " + " + tempfile;
                                }
                                tempfileList.Add(tempfile);
                            }
                        }
                    }
                    if (slotregex.IsMatch(item))
                    {
                        if (!string.IsNullOrWhiteSpace(tempList))
                        {
                            // A non-empty slot list is prefixed with its header, giving for
                            // example "slot 1: R2311P06 + R2311P06H02".
                            tempList = slotregex.Match(item).Groups[1].ToString() + " " + tempList;
                        }
                    }
                    // Only one slot needs an affected base image without a listed patch for the
                    // later checks to run.
                    if (isUnable)
                    {
                        if (isSetnextStep)
                        {
                            nextStep = true;
                        }
                    }
                    // Slots are joined with two spaces, and the whole string is trimmed before it
                    // is stored as DeviceVersion.
                    finalLogList = finalLogList + tempList + "  ";
                }
                if (!string.IsNullOrWhiteSpace(finalLogList))
                {
                    rebootCollectDevice.DeviceVersion = finalLogList.Trim();
                }
                else
                {
                    // If no run image was found in any slot, the job stops with
                    // REBOOT_INSTALL_VERSION_FAIL.
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_INSTALL_VERSION_FAIL);
                }
                // No affected slot means the issue does not apply. The item is marked NonVersion
                // and the session is closed.
                if (!nextStep)
                {
                    rebootCollectDevice.AnalysisResult = AnalysisResult.NonVersion;
                    rebootCollectDevice.Suggestion = "当前版本不涉及此问题";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Debug(le);
                    }
                    return ret;
                }
                #endregion

                #region 获取进程运行时间
                // Checked again before the "display process" stage.
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                var processInfo = dc.ExecCmd("display process", 20);
                Lgr.Info("信息收集3" + processInfo);
                // Empty output, or output containing "^", is treated as a failed command.
                if (string.IsNullOrWhiteSpace(processInfo) || processInfo.Contains("^"))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GET_PROCESS_TIME_FAIL);
                }
                var processArr = processInfo.Split('\n');
                // Captures either an "hh:mm:ss" field or a number of at least three digits ending
                // in "h", and only when no bracket follows on the line.
                Regex processRegex = new Regex(@".*\s+(\d{2}:\d{2}:\d{2}|[1-9]\d{2,}h)\s+[^\[\]]*$");
                int maxDay = 0;
                string maxTime = string.Empty;
                foreach (string processitem in processArr)
                {
                    if (processRegex.IsMatch(processitem))
                    {
                        maxTime = processRegex.Match(processitem).Groups[1].ToString();
                        // For "05:10:00" the first two digits, 5, are used. For "1500h" the number
                        // 1500 is used. The largest value over all lines is kept in maxDay.
                        if (maxTime.Contains(":"))
                        {
                            if (int.Parse(maxTime.Substring(0, 2)) > maxDay)
                            {
                                maxDay = int.Parse(maxTime.Substring(0, 2));
                            }
                        }
                        else
                        {
                            if (int.Parse(maxTime.Substring(0, maxTime.Length - 1)) > maxDay)
                            {
                                maxDay = int.Parse(maxTime.Substring(0, maxTime.Length - 1));
                            }
                        }
                    }
                }
                // Values up to 1193, or from 5329 up to (but not including) 5926, end the check as
                // ShotTime. For example, 1000 or 5500 stop here, while 1500 goes on to the release
                // check.
                if (maxDay <= 1193 || (maxDay >= 5329 && maxDay < 5926))
                {
                    rebootCollectDevice.AnalysisResult = AnalysisResult.ShotTime;
                    rebootCollectDevice.ProcessTime = "进程运行最大时长小于50天";
                    rebootCollectDevice.Suggestion = "当前设备运行时间较短，暂无重启风险";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Debug(le);
                    }
                    return ret;
                }
                #endregion

                #region 获取版本号
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                // 3 is the default for releases in neither list; 1 is for okVer and 2 is for
                // riskVer.
                int falseNumber = 3;
                var versionInfo = dc.ExecCmd("display version", 20);
                Lgr.Info("信息收集4" + versionInfo);
                string version = GetDeviceVersion(versionInfo);
                // The last alphanumeric token of the version string is the release. A string
                // ending in " 2311P06" gives "2311P06", which is found in okVer.
                Regex versionregex = new Regex(@".+\s+([A-Za-z0-9]+)$");
                if (versionregex.IsMatch(version))
                {
                    version = versionregex.Match(version).Groups[1].ToString();
                    // The lookups are case-insensitive because the token is upper-cased, and the
                    // list entries are already upper case.
                    if (Array.IndexOf(okVer, version.ToUpper()) >= 0)
                    {
                        falseNumber = 1;
                    }
                    else if (Array.IndexOf(riskVer, version.ToUpper()) >= 0)
                    {
                        falseNumber = 2;
                    }
                }
                // Releases in neither list cannot report exact process times, so the item is
                // marked UnsupportScript and the job stops.
                if (falseNumber == 3)
                {
                    rebootCollectDevice.AnalysisResult = AnalysisResult.UnsupportScript;
                    rebootCollectDevice.ProcessTime = "进程运行最大时长超过50天";
                    rebootCollectDevice.Suggestion = "当前版本不支持获取进程运行的准确时长，建议联系二线工程师";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Debug(le);
                    }
                    return ret;
                }
                if (falseNumber == 2)
                {
                    // The confirmation must run on the UI thread. Invoke blocks this worker until
                    // the user answers, and declining marks the item ScriptDanger.
                    Application.Current.Dispatcher.Invoke(
                        () =>
                        {
                            if (!_notifyService.ShowConfirm($"设备 {rebootCollectDevice.ItemName} 当前版本继续执行脚本存在异常重启风险，是否继续？", "请确认"))
                            {
                                rebootCollectDevice.AnalysisResult = AnalysisResult.ScriptDanger;
                            }
                            return;
                        });
                }
                // This reads the result the dialog may have just set, and stops before anything is
                // uploaded to the device.
                if (rebootCollectDevice.AnalysisResult == AnalysisResult.ScriptDanger)
                {
                    rebootCollectDevice.ProcessTime = "进程运行最大时长超过50天";
                    rebootCollectDevice.Suggestion = "当前版本运行此检测脚本存在风险，建议联系二线工程师";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Debug(le);
                    }
                    return ret;
                }
                #endregion

                #region 上传查看是否为V3版本
                // Checked again before the script upload stage.
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                // The same name is used for the local file in FtpServerTemp, the remote file, the
                // directory search and the later source and delete commands.
                var fileName = "check248.tcl";
                LogFile logFile = new LogFile();
                var back = "dir ";
                var phase1 = dc.ExecCmd(back, 20);
                Lgr.Debug(fileName);
                Lgr.Debug("信息收集5" + phase1);

                // If the script is already listed on the device, the whole upload block is
                // skipped.
                logFile = GetDeviceLogList(phase1, fileName);
                if (logFile == null)
                {
                    //没有获取指定文件，上传，再获取验证
                    if (!File.Exists(Constants.APP_START_PATH + "\\FtpServerTemp\\check248.tcl"))
                    {
                        // Without the local script there is nothing to upload, so the job stops
                        // with CHECK_SCRIPT_FILE_MISSING.
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_SCRIPT_FILE_MISSING);
                    }
                    string remoteFile__bin = fileName;
                    string remoteFile__cfa0 = fileName;
                    // This issues a second "display version". The answer chooses how the transfer
                    // is waited on below.
                    bool isDeviceV35 = this.IsDeviceV35(rebootCollectDevice.TargetDevice, dc);
                    // When FTP login does not succeed, nothing is uploaded and the method goes on
                    // to the run stage.
                    var ftpState = dc.FTP_Login();
                    Lgr.Debug("Login FTP: " + ftpState);
                    if (ftpState == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        Lgr.Info(LocalMessageManager.Instance.GetMessage("异常重启检查登录Ftp成功！"));
                        // ftpResult starts as Success. When the server-side wait below does not
                        // mark a failure, the success branch after it still runs and checks the
                        // size again.
                        NewDeviceCommunication.DeviceCommunicationEnum ftpResult = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                        var flag = false;
                        try
                        {
                            //文件上传到设备
                            if (currentWorker.CancellationPending == true)
                            {
                                //中断选择，1，中断该脚本的处理工作，返回正确。
                                ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                                ret.ErrorDesc = "JobCancelled";
                                //此处提前没有进行FTP登出
                                eventArgs.Cancel = true;
                                try
                                {
                                    // The device's FTP session is still open at this point, so
                                    // "quit" is sent before the normal logout.
                                    dc.ExecCmd("quit", 20);
                                    dc.Logout();
                                }
                                catch (Exception le)
                                {
                                    Lgr.Error(le);
                                }
                                return ret;
                            }
                            ftpResult = dc.FTP_Get(remoteFile__bin, remoteFile__cfa0);
                            Lgr.Debug("Download from ftp: " + ftpResult);
                        }
                        catch (EvleliaDeviceConnException e)
                        {
                            Lgr.Error(e);
                            // Only this specific connection error code sets flag, which switches
                            // to waiting on the local server's transfer state. Any other
                            // connection error marks the transfer Failed.
                            if (e.ErrorCode == 110010009)
                            {
                                flag = true;
                            }
                            else
                            {
                                ftpResult = NewDeviceCommunication.DeviceCommunicationEnum.Failed;
                            }
                        }
                        // This branch runs when the device is not V3/V5 (per IsDeviceV35) and the
                        // transfer raised that specific error. The local FTP server is polled for
                        // this device's address while the state is 1; a state of -1 means the
                        // transfer failed.
                        if (!isDeviceV35 && flag != false)
                        {
                            Lgr.Debug("version: V7; overtime true");
                            int uploadState = FtpServerCommon.instance.GetClientTransferState(rebootCollectDevice.TargetDevice.DeviceAddress);
                            Lgr.Debug("uploadState: " + uploadState);
                            //上传等待超时后等待
                            while (uploadState == 1)
                            {
                                if (currentWorker.CancellationPending == true)
                                {
                                    //中断选择，1，中断该脚本的处理工作，返回正确。
                                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                                    ret.ErrorDesc = "JobCancelled";
                                    //此处提前没有进行FTP登出
                                    eventArgs.Cancel = true;
                                    try
                                    {
                                        dc.ExecCmd("quit", 20);
                                        dc.Logout();
                                    }
                                    catch (Exception le)
                                    {
                                        Lgr.Error(le);
                                    }
                                    return ret;
                                }
                                uploadState = FtpServerCommon.instance.GetClientTransferState(rebootCollectDevice.TargetDevice.DeviceAddress);
                            }
                            if (uploadState == -1)
                            {
                                //文件上传失败
                                ftpResult = NewDeviceCommunication.DeviceCommunicationEnum.Failed;
                                Lgr.Debug("uploadState: -1; ftpPutState: " + ftpResult);
                            }
                            else
                            {
                                try
                                {
                                    // The device's FTP session is closed first so that "dir" runs
                                    // at the normal prompt and lists the uploaded file.
                                    dc.FTP_Logout();
                                    var back1 = dc.ExecCmd(back, 20);
                                    Lgr.Debug(fileName);
                                    Lgr.Debug(back1);
                                    logFile = GetDeviceLogList(back1, fileName);
                                }
                                catch (EvleliaException)
                                {
                                    throw;
                                }
                                catch (Exception e)
                                {
                                    Lgr.Error(e);
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR));
                                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR);
                                }
                                Lgr.Debug("downloadstate: " + uploadState);
                                // A one-second pause before the local file size is read and
                                // compared with the size listed on the device.
                                Thread.Sleep(1000);
                                FileInfo fileInfo1 = new FileInfo(Constants.APP_START_PATH + "\\FtpServerTemp\\" + fileName);
                                if (fileInfo1.Length == logFile.Size)
                                {
                                    //文件上传完毕
                                    ftpResult = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                                }
                            }
                        }
                        else
                        {
                            Lgr.Debug("version: V3V5V7");
                            // V3/V5 devices, and transfers that did not raise the specific error
                            // code, are polled through FTP_GetFileState until the state leaves
                            // Doing.
                            while (ftpResult == NewDeviceCommunication.DeviceCommunicationEnum.Doing)
                            {
                                if (currentWorker.CancellationPending == true)
                                {
                                    //中断选择，1，中断该脚本的处理工作，返回正确。
                                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                                    ret.ErrorDesc = "JobCancelled";
                                    //此处提前没有进行FTP登出
                                    eventArgs.Cancel = true;
                                    try
                                    {
                                        dc.ExecCmd("quit", 20);
                                        dc.Logout();
                                    }
                                    catch (Exception le)
                                    {
                                        Lgr.Error(le);
                                    }
                                    return ret;
                                }
                                ftpResult = dc.FTP_GetFileState();
                                Lgr.Debug("v357 ftpGetEnum: " + ftpResult);
                            }
                        }
                        Lgr.Debug("ftpGetEnum: " + ftpResult);
                        // Success here still has to be confirmed. The size in the directory
                        // listing must equal the local file's length, or
                        // REBOOT_GENERATE_SCRIPT_ERROR is raised.
                        if (ftpResult == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            try
                            {
                                dc.FTP_Logout();
                                var back1 = dc.ExecCmd(back, 20);
                                Lgr.Debug(fileName);
                                Lgr.Debug(back1);
                                logFile = GetDeviceLogList(back1, fileName);
                            }
                            catch (EvleliaException)
                            {
                                throw;
                            }
                            catch (Exception e)
                            {
                                Lgr.Error(e);
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR);
                            }
                            FileInfo fileInfo1 = new FileInfo(Constants.APP_START_PATH + "\\FtpServerTemp\\" + fileName);
                            if (fileInfo1.Length == logFile.Size)
                            {
                                //文件上传完毕
                                ftpResult = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                            }
                            else
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR));
                                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR);
                            }
                        }
                        else
                        {
                            // A failed transfer closes the device's FTP session on a best-effort
                            // basis and ends the job with REBOOT_GENERATE_SCRIPT_ERROR.
                            try
                            {
                                dc.FTP_Logout();
                            }
                            catch (Exception le)
                            {
                                Lgr.Error(le);
                            }
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR));
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GENERATE_SCRIPT_ERROR);
                        }

                    }

                }
                #endregion

                #region 执行脚本并获取重启时间
                // Checked again before the script is run on the device.
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                // The script is sourced after tclsh, system-view and probe are entered in that
                // order, and its output is kept for parsing below.
                dc.ExecCmd("tclsh", 20);
                dc.ExecCmd("system-view", 20);
                dc.ExecCmd("probe", 20);
                var scriptInfo = dc.ExecCmd("source check248.tcl", 20);
                Lgr.Info("信息收集6" + scriptInfo);
                Thread.Sleep(500);
                //删除记录在设备检查脚本文件
                try
                {
                    // A control character is sent, and then the script file is deleted. The
                    // "[Y/N]" prompt is answered with Y. Errors here are only logged, so the check
                    // result is still used.
                    var scriptResult = dc.ExecCmd("\u001A", 20);
                    Lgr.Info(scriptResult);
                    scriptResult = dc.ExecCmd($"delete /unreserved {fileName}", 20);
                    Lgr.Info(scriptResult);
                    if (scriptResult.Contains("[Y/N]"))
                    {
                        scriptResult = dc.ExecCmd("Y", 20);
                        Lgr.Info(scriptResult);
                    }
                    else
                    {
                        Lgr.Debug(LocalMessageManager.Instance.GetMessage("maintenance_reboot_delete_device_file_error"));
                    }


                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    Lgr.Debug(LocalMessageManager.Instance.GetMessage("maintenance_reboot_delete_device_file_error"));
                }

                // An empty script output, or one containing "^", ends the job with
                // REBOOT_GET_PROCESS_EXACT_TIME_FAIL.
                if (string.IsNullOrWhiteSpace(scriptInfo) || scriptInfo.Contains("^"))
                {
                    { EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GET_PROCESS_EXACT_TIME_FAIL); }
                }
                var timeArr = scriptInfo.Split('\n');
                // Reads "days/hh:mm:ss" fields as hours. For example, "210/05:12:33" gives
                // 210*24+5 = 5045, and the largest value over all lines is kept.
                Regex runregex = new Regex(@".*\s+(\d+)/(\d{2}):\d{2}:\d{2}\s*");
                int maxScriptTime = 0;
                var tempdaytime = string.Empty;
                var tempday = string.Empty;
                var tempTime = 0;
                foreach (string terger in timeArr)
                {
                    if (runregex.IsMatch(terger))
                    {
                        tempdaytime = runregex.Match(terger).Groups[1].ToString();
                        tempday = runregex.Match(terger).Groups[2].ToString();
                        tempTime = int.Parse(tempdaytime) * 24 + int.Parse(tempday);
                        if (tempTime > maxScriptTime)
                        {
                            maxScriptTime = tempTime;
                        }
                    }
                }
                // The exact script figure replaces the estimate from "display process", so maxDay
                // now holds hours.
                maxDay = maxScriptTime;
                if (currentWorker.CancellationPending == true)
                {
                    //中断选择，1，中断该脚本的处理工作，返回正确。
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    try
                    {
                        dc.Logout();
                    }
                    catch (Exception le)
                    {
                        Lgr.Error(le);
                    }
                    eventArgs.Cancel = true;
                    return ret;
                }
                // Parses the uptime from the "display version" output read earlier. For example,
                // "30 weeks, 2 days, 5 hours, 10 minutes" gives ((30*7)+2)*24+5 = 5093 hours.
                Regex timeregex = new Regex(@".*?\s+uptime\s+is\s+(\d+)\s+weeks?\s*,\s*(\d+)\s*days?\s*,\s*(\d+)\s*hours?\s*,\s*\d+\s*minutes?.*",
                    RegexOptions.Multiline);
                int timeweek = 0;
                int timeday = 0;
                int timehour = 0;
                int deviceTime = 0;
                if (timeregex.IsMatch(versionInfo))
                {
                    timeweek = int.Parse(timeregex.Match(versionInfo).Groups[1].ToString());
                    timeday = int.Parse(timeregex.Match(versionInfo).Groups[2].ToString());
                    timehour = int.Parse(timeregex.Match(versionInfo).Groups[3].ToString());
                    deviceTime = ((timeweek * 7) + timeday) * 24 + timehour;
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GET_SYSTEM_TIME_FAIL);
                }
                // A zero uptime is rejected. This also keeps the ratio below from dividing by
                // zero.
                if (deviceTime == 0)
                {
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GET_SYSTEM_TIME_FAIL);
                    }
                }
                try
                {
                    //登出
                    if (dc != null)
                    {
                        dc.Logout();
                    }
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                // Integer division gives whole days. For example, 5045 hours is shown as 210 days.
                rebootCollectDevice.ProcessTime = $"进程运行最大时长为{(maxDay / 24).ToString()}天";
                rebootCollectDevice.DeviceTime = (deviceTime).ToString() + "小时";
                // && binds tighter than ||. At 4800 or more the item is always LongTime. From 3600
                // to 4799 it is LongTime only when the share of uptime exceeds 0.1: 4000 with
                // 30000 uptime hours gives 0.133 (LongTime), while 4000 with 50000 gives 0.08
                // (WithoutRisk).
                if ((maxDay) >= 4800 || (maxDay) >= 3600 && (maxDay) < 4800 && ((float)maxDay / deviceTime) > 0.1)
                {
                    rebootCollectDevice.AnalysisResult = AnalysisResult.LongTime;
                    rebootCollectDevice.Suggestion = "设备存在异常重启风险，建议提前规划将设备升级至最新版本";
                    return ret;
                }
                rebootCollectDevice.AnalysisResult = AnalysisResult.WithoutRisk;
                rebootCollectDevice.Suggestion = "目前设备无异常重启风险";
                return ret;
                #endregion

            }
            catch (EvleliaDeviceConnException je)
            {
                //登出
                try
                {
                    if (dc != null)
                    {
                        dc.Logout();
                    }
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(je);
                ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_CONNECT_DEVICE_ERROR;
                ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(je.ErrorCode, je.Reason);
                // Cancellation takes priority over the error, so a job stopped mid-command reports
                // REBOOT_JOB_CANCELED rather than the connection failure.
                if (currentWorker.CancellationPending == true)
                {
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return ret;
            }
            catch (EvleliaException he)
            {
                try
                {
                    // dc is null when login itself failed. The resulting exception is caught by
                    // this try and only logged.
                    dc.Logout();
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(he);
                ret.ErrorCode = he.ErrorCode;
                ret.ErrorDesc = he.Message;
                // When level-3 privilege was refused, the privilege failure message is put in
                // front of the error text, because it is a likely cause.
                if (!is3PreSuccess)
                {
                    ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.MAINTENANCE_GET_3_PRIVILEGE_FAILED) + "\n" + ret.ErrorDesc;
                }
                if (currentWorker.CancellationPending == true)
                {
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return ret;
            }
            catch (Exception e)
            {
                try
                {
                    dc.Logout();
                }
                catch (Exception le)
                {
                    Lgr.Debug(le);
                }
                Lgr.Error(e);
                // Unexpected errors get COLLECT_DIAGNOSTIC_INFO_ERROR and keep the exception
                // message as their description.
                ret.ErrorCode = EvleliaMaintenanceErrorCode.COLLECT_DIAGNOSTIC_INFO_ERROR;
                ret.ErrorDesc = e.Message;
                if (!is3PreSuccess)
                {
                    ret.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.MAINTENANCE_GET_3_PRIVILEGE_FAILED) + "\n" + ret.ErrorDesc;
                }
                if (currentWorker.CancellationPending == true)
                {
                    ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_JOB_CANCELED;
                    ret.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }
                return ret;

            }
        }
        #endregion

        #region 导出
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="jobBizRebootExport"></param>
        /// <returns></returns>
        public JobResult RebootExport(JobBizRebootExport jobBizRebootExport, bool isTempDevice)
        {
            // The target folder is worked out before the try, so a failure while building it
            // reaches the caller as an exception rather than a JobResult.
            JobResult ret = new JobResult { ErrorCode = 0 };
            string dirstring;
            if (isTempDevice)
            {
                // Temporary devices write under tempData in the current directory, and saved
                // devices write under their own data directory. Both use an AbnormalRebootCheck
                // subfolder.
                dirstring = Path.Combine(Environment.CurrentDirectory, "tempData", jobBizRebootExport.rebootSession.TargetDevice.DeviceName, "AbnormalRebootCheck");
            }
            else
            {
                dirstring = System.IO.Path.Combine(jobBizRebootExport.rebootSession.TargetDevice.DataDirectory(), "AbnormalRebootCheck");
            }
            try
            {
                // The table rows come from the session, not from the grid item used during
                // collection.
                List<CheckResultList> csList = CreateCheckItem(jobBizRebootExport.rebootSession);
                DirectoryInfo dirInfo = new DirectoryInfo(dirstring);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                // The first colour is used for cell borders, and the other two alternate as the
                // background of odd and even rows.
                var backgroundColor1 = Color.FromArgb(120, 192, 212);
                var backgroundColor2 = Color.FromArgb(210, 234, 241); //奇数行
                var backgroundColor3 = Color.FromArgb(165, 213, 226); //偶数行

                // Report generation is serialised per service instance, so concurrent exports do
                // not build documents at the same time.
                lock (this)
                {
                    if (string.IsNullOrWhiteSpace(dirstring))
                    {
                        Lgr.Error(dirstring + "为空");
                        return ret;
                    }

                    string fileName = string.Empty;
                    // The file name joins device name, address and a timestamp whose format string
                    // comes from the localized messages, so repeated exports do not overwrite each
                    // other.
                    fileName = $"{jobBizRebootExport.rebootSession.TargetDevice.DeviceName}({jobBizRebootExport.rebootSession.TargetDevice.DeviceAddress})异常重启检查报告_{DateTime.Now.ToString(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceCheckAnalysisTime"))}.docx";
                    string reportFileName = System.IO.Path.Combine(dirstring, fileName);
                    Lgr.Info("报告名称：" + reportFileName);
                    // The Aspose.Words licence is loaded from a relative file name before the
                    // document is created.
                    Aspose.Words.License lic = new Aspose.Words.License();
                    lic.SetLicense("Aspose.Words.lic");
                    Lgr.Info("创建报告");
                    Document doc = new Document();
                    DocumentBuilder builder = new DocumentBuilder(doc);

                    builder.Font.Size = 14;//页眉大大小
                    builder.ParagraphFormat.LineSpacing = 15;//行距
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                    builder.Writeln($"设备{jobBizRebootExport.rebootSession.TargetDevice.DeviceName + "(" + jobBizRebootExport.rebootSession.TargetDevice.DeviceAddress + ")"}异常重启检查报告");
                    builder.ParagraphFormat.ClearFormatting();
                    int i = 1;
                    Lgr.Info("创建表格");
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The header row is two 325-point cells merged horizontally (First, then
                    // Previous), showing the device name and address across the full width.
                    builder.StartTable();
                    builder.InsertCell();
                    builder.Bold = true;
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = backgroundColor1;
                    builder.CellFormat.Shading.BackgroundPatternColor = backgroundColor2;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.CellFormat.HorizontalMerge = CellMerge.First;
                    builder.Font.Size = 12;
                    builder.Write(
                        $"设备{jobBizRebootExport.rebootSession.TargetDevice.DeviceName + "(" + jobBizRebootExport.rebootSession.TargetDevice.DeviceAddress + ")"}");
                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = backgroundColor1;
                    builder.CellFormat.Shading.BackgroundPatternColor = backgroundColor2;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.CellFormat.HorizontalMerge = CellMerge.Previous;

                    builder.EndRow();
                    foreach (CheckResultList crl in csList)
                    {
                        Color color;
                        // The counter starts at 1, so the first data row takes the odd-row colour
                        // and rows alternate from there.
                        if ((i % 2) == 1)
                        {
                            color = backgroundColor2;
                        }
                        else
                        {
                            color = backgroundColor3;
                        }
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                        builder.CellFormat.Borders.Color = backgroundColor1;                        
                        builder.CellFormat.Shading.BackgroundPatternColor = color;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(crl.CheckItem);
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                        builder.CellFormat.Borders.Color = backgroundColor1;
                        builder.CellFormat.Shading.BackgroundPatternColor = color;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(crl.CheckResult);
                        builder.EndRow();
                        Lgr.Info("创建表格行：" + i);
                        ++i;
                    }
                    Lgr.Info("创建表格结束");
                    builder.EndTable();
                    builder.Font.Size = 12;
                    builder.Bold = false;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                    // An export timestamp is written right-aligned under the table, and the file
                    // is then saved as .docx.
                    builder.Writeln($"{LocalMessageManager.Instance.GetMessage("maintenance_check_exportReportTime")}{DateTime.Now.ToString()}");
                    Lgr.Info("保存报告");
                    doc.Save(reportFileName, SaveFormat.Docx);
                    Lgr.Info("导出报告OK");
                    return ret;
                }
            }
            catch (EvleliaException he)
            {
                // Errors are returned in the JobResult: Evlelia codes as they are, anything else
                // as REBOOT_EXPORT_FAILED.
                Lgr.Error(he);
                ret.ErrorCode = he.ErrorCode;
                ret.ErrorDesc = he.Message;
                return ret;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                ret.ErrorCode = EvleliaMaintenanceErrorCode.REBOOT_EXPORT_FAILED;
                ret.ErrorDesc = e.Message;
                return ret;
            }
        }
        /// <summary>
        /// 创建检查项
        /// </summary>
        /// <param name="rebootCheckSession"></param>
        /// <returns></returns>
        private List<CheckResultList> CreateCheckItem(RebootCheckSession rebootCheckSession)
        {
            // Builds the eight report rows in a fixed order from the session's fields. Null values
            // are passed on unchanged and appear as empty cells.
            List<CheckResultList> back = new List<CheckResultList>();
            CheckResultList tempCsl = new CheckResultList();
            tempCsl.CheckItem = "设备名称";
            tempCsl.CheckResult = rebootCheckSession.DeviceName;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "设备IP";
            tempCsl.CheckResult = rebootCheckSession.DeviceIp;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "设备型号";
            tempCsl.CheckResult = rebootCheckSession.DeviceModel;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "设备版本";
            tempCsl.CheckResult = rebootCheckSession.DeviceVersion;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "进程运行最大时长";
            tempCsl.CheckResult = rebootCheckSession.ProcessTime;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "设备运行时长";
            tempCsl.CheckResult = rebootCheckSession.DeviceTime;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "问题描述";
            tempCsl.CheckResult = rebootCheckSession.IssueDes;
            back.Add(tempCsl);
            tempCsl = new CheckResultList();
            tempCsl.CheckItem = "处理建议/结论";
            tempCsl.CheckResult = rebootCheckSession.Suggestion;
            back.Add(tempCsl);
            return back;
        }
        #endregion
        /// <summary>
        /// 判断设备是否为V3或假V7
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        private bool IsDeviceV35(Device device, NewDeviceCommunication dc)
        {
            // Returns true for V3 devices and for devices that report version 7 but whose model
            // starts with CR16, R61 or R62. Otherwise it returns true only for version 5.
            try
            {
                // A null session is reported as DEVICEOMMUNICATION_CANNOT_NULL rather than failing
                // later with a NullReferenceException.
                if (dc == null)
                {
                    //参数传递无设备通道连接空指针异常
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DEVICEOMMUNICATION_CANNOT_NULL);
                }
                List<string> v7FlagList = new List<string>();
                v7FlagList.Add("CR16");
                v7FlagList.Add("R61");
                v7FlagList.Add("R62");
                string back = dc.ExecCmd("display version", 20);
                // Line breaks are removed so one pattern can span from the version banner to the
                // model before "uptime is". Group 1 is the major version and group 2 is the model.
                back = back.Replace("\n", "");
                var regex = new Regex(@"Comware Software, Version ([0-9]+).[0-9]+.*reserved.ZALMETIX (.*) uptime is", RegexOptions.IgnoreCase);
                string version = "";
                if (regex.IsMatch(back))
                {
                    version = regex.Match(back).Groups[1].ToString();
                    Lgr.Info("设备版本:" + version);
                }
                // If the pattern does not match, version stays empty. The method then logs a V7
                // device type and returns false.
                if (version == "3")
                {
                    return true;
                }
                bool isV7 = false;
                foreach (string v7Flag in v7FlagList)
                    if (regex.Match(back).Groups[2].ToString().ToUpper().StartsWith(v7Flag))
                    {
                        isV7 = true;
                        break;
                    }
                // A version 7 banner on one of the listed models counts as V5 for the upload
                // handling.
                if (isV7 == true && version == "7")
                {
                    Lgr.InfoFormat("设备类型假V7，为V5");
                    return true;
                }
                if (version == "5")
                {
                    Lgr.InfoFormat("设备类型为V5");
                }
                else
                {
                    Lgr.InfoFormat("设备类型为V7");
                }
                return version == "5";
            }
            catch (EvleliaDeviceConnException je)
            {
                // Connection errors are raised again with their code and reason. Other failures
                // become GET_DEVICE_VERSION_FAILED.
                Lgr.Error(je.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(je.ErrorCode, je.Reason);
                return false;
            }
            catch (EvleliaException he)
            {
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
        /// Finds the first "dir" output line containing fileName and reads its size, time and name.
        /// Returns null when no line matches.
        /// </summary>
        private LogFile GetDeviceLogList(String back, string fileName)
        {
            try
            {
                List<string> list = new List<string>();
                LogFile logFile = null;
                string[] sArray = back.Split('\n');
                for (int i = 0; i < sArray.Length; i++)
                {
                    list.Clear();
                    if (sArray[i].Contains(fileName))
                    {
                        // The line is split on single spaces with empty tokens dropped, so runs of
                        // spaces between columns do not shift the indexes.
                        for (int j = 0; j < sArray[i].Split(' ').Length; j++)
                            if (sArray[i].Split(' ')[j] != "")
                            {
                                list.Add(sArray[i].Split(' ')[j]);
                            }
                        string size;
                        long sizel;
                        string logtime;
                        DateTime time;
                        // Lines marked "(*)" have one extra token, so size, the four date/time
                        // tokens and the name sit one index further right than on plain lines.
                        if (sArray[i].Contains("(*)"))
                        {
                            size = list[3];
                            sizel = Convert.ToInt64(size);
                            logtime = list[4] + ' ' + list[5] + ' ' + list[6] + ' ' + list[7];
                            time = Convert.ToDateTime(logtime);
                            fileName = list[8];
                        }
                        else
                        {
                            size = list[2];
                            sizel = Convert.ToInt64(size);
                            logtime = list[3] + ' ' + list[4] + ' ' + list[5] + ' ' + list[6];
                            time = Convert.ToDateTime(logtime);
                            fileName = list[7];
                        }
                        // The returned name is the token in the name column, not the search
                        // string, and the time is reformatted as "yyyy-MM-dd HH:mm:ss".
                        logFile = new LogFile(fileName, time.ToString("yyyy-MM-dd HH:mm:ss"), sizel);
                        Lgr.Debug(size + ' ' + logtime + ' ' + fileName);
                        break;
                    }
                }
                if (logFile == null)
                {
                    return null;
                }
                return logFile;
            }
            catch (Exception e)
            {
                // Any parse failure, such as a non-numeric size or a missing column, is reported
                // as REBOOT_GET_FILE_INFO_ERROR.
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.REBOOT_GET_FILE_INFO_ERROR);
                return null;
            }

        }

        /// <summary>
        /// Cuts text into chunks at lines matching splitContent. "first" cuts before each matching
        /// line and "last" cuts after it, and any other position returns an empty list.
        /// </summary>
        private List<string> SplitList(string textContent, string splitContent, string position)
        {
            List<string> resultList = new List<string>();
            string tempString = "";
            string[] lines = null;
            var curNumber = 0;
            int resultNumber = 0;
            var splitNumber = 0;
            int flag = 0;
            if (position.ToLower() == "first")
            {
                flag = 1;
            }
            else if (position.ToLower() == "last")
            {
                flag = 0;
            }
            else
            {
                //log输出，pos唯一
                return resultList;
            }
            // Offsets are counted on the trimmed text, and each line adds its length plus one for
            // the removed '\n'.
            textContent = textContent.Trim();
            tempString = textContent;
            lines = textContent.Split(new char[] { '\n' });
            Regex regex = new Regex(@splitContent, RegexOptions.IgnoreCase);
            foreach (string lineContent in lines)
            {
                splitNumber += lineContent.Count() + 1;
                if (regex.IsMatch(lineContent))
                {
                    if (flag == 0)
                    {
                        resultNumber = splitNumber;
                    }
                    else
                    {
                        // For example, "a\nslot 1:\nx\nslot 2:\ny" with "first" gives "a\n", then
                        // "slot 1:\nx\n", then "slot 2:\ny".
                        resultNumber = splitNumber - lineContent.Count() - 1;
                    }
                    // A match at the current offset, such as one on the very first line, produces
                    // no empty chunk.
                    if (resultNumber > curNumber)
                    {
                        // Only the end of the text lacks a trailing '\n'. There the running count
                        // is one past the length, so one is subtracted; for the example above that
                        // is 22 against a length of 21.
                        if (resultNumber > tempString.Count())
                        {
                            resultList.Add(tempString.Substring(curNumber, resultNumber - 1 - curNumber));
                        }
                        else
                        {
                            resultList.Add(tempString.Substring(curNumber, resultNumber - curNumber));
                        }
                        curNumber = resultNumber;
                    }
                }
            }
            // Whatever follows the last cut becomes the final chunk.
            resultNumber = splitNumber;
            if (resultNumber > curNumber)
            {
                if (resultNumber > tempString.Count())
                {
                    resultList.Add(tempString.Substring(curNumber, resultNumber - 1 - curNumber));
                }
                else
                {
                    resultList.Add(tempString.Substring(curNumber, resultNumber - curNumber));
                }
            }
            return resultList;
        }
    }
}
