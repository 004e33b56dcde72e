/*
 * Logs into a network device and reads its state over the resulting session. LoginDevice builds
 * connection settings from the Device record, starts the shared FTP server for network links,
 * creates a NewDeviceCommunication under a lock, logs in, and tries to raise the session to
 * level-3 privilege, reporting the outcome through isGet3Success. The query methods take that
 * session and flag, send CLI commands such as display version, display startup and dir, and pull
 * the model, version, major version, config file and free storage out of the echoed text with
 * regular expressions. GetSpaceForChassisOrSlotList chooses a storage layout by device type and
 * passes slot or chassis names to GetReturnSlotOrChassisList. Every method turns failures into
 * Evlelia error codes through EvleliaExceptionThrowHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Communication;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Util;
using System.Timers;
using log4net;
using Evlelia.Common.Utils;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.ServicesExport;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.PilotDeployment.Service
{
    partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {

        #region 字段

        /// Store jobs for batch version upgrade
        private Dictionary<string, JobBizVersionUpload> jobBizVersionUploadList = new Dictionary<string, JobBizVersionUpload>();

        /// Store general data from operations for used by other operations.
        private List<XmlProperty> xmlList = new List<XmlProperty>();

        /// Store device detail
        private Dictionary<string, CurDeviceDetail> CurDeviceDetailList = new Dictionary<string, CurDeviceDetail>();

        private List<DataGridItemDeviceBackupUpload> controlInitList = new List<DataGridItemDeviceBackupUpload>(); // mainUI desired list items

        private Dictionary<string, BackgroundWorker> backgroundWorker = new Dictionary<string, BackgroundWorker>();

        private List<CurInitDeviceInfo> initWorkerJob = new List<CurInitDeviceInfo>();

        private bool isChecking = false;  
        /// <summary>
        /// Static, so it is shared by every instance of the service rather than held per object.
        /// </summary>
        private static INotifyService _notifyService;

        #endregion


        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="notifyService"></param>
        [ImportingConstructor]
        public PilotDeploymentBusinessService(INotifyService notifyService)
        {
            // Each construction overwrites the static field, so all instances use the notify
            // service passed to the most recent constructor.
            PilotDeploymentBusinessService._notifyService = notifyService;
        }

	        /// <summary>
        /// 初始设备登录（包括设备管理-设备登录）
        /// </summary>
        /// <param name="device"></param>
        /// <param name="isSuppoltProxy"></param>
        /// <param name="isSupportCom"></param>
        /// <param name="isGet3Success"></param>
        /// <returns></returns>
        public NewDeviceCommunication LoginDevice(Device device, bool isSuppoltProxy, bool isSupportCom, out bool isGet3Success)
        {
            // Stays null until one of the locked constructions below assigns it, and is returned
            // to the caller only after the login test passes.
            NewDeviceCommunication dc = null;
            // Starts true and is cleared when admin access is switched off or the privilege raise
            // fails, so callers can tell a rejected command from missing privilege.
            isGet3Success = true;

            try
            {
                #region 未登录设备参数加载

                DeviceCommunicationConfiguration deviceCommConfig; // 设备配置类
                DeviceCommunicationProxyConfiguration proxyCommConfig; // 代理配置类

                // 根据类型设置参数
                if (device == null)
                {
                    //设备未登录，但是想使用某些功能时
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }
                // Defaults for values a connection type may not set: a serial link leaves userName
                // and password empty, and only SSH and Telnet fill protocol.
                string port = "";
                string userName = "";
                string password = "";
                string protocol = "";
                string adminPassword = "";
                // Marks a serial (tty) session, which later decides whether the privilege raise
                // gets the admin password or an empty string.
                bool isTtyType = false;

                // Rejects a proxied device before any setup when the caller cannot use proxies, so
                // no FTP server is started or session built for it.
                if (device.IsProxyEnable && !isSuppoltProxy)
                {
                    //不支持代理功能
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COM_NOT_SUPPORT_PROXY);
                }

                // A serial device needs a caller that supports serial ports; this check runs
                // before the settings are copied.
                if (device.ConnectionType == ConnectionType.Com && !isSupportCom)
                {
                    //不支持com口
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COM_NOT_SUPPORT_CONNECTTYPE);
                }

                deviceCommConfig = new DeviceCommunicationConfiguration();

                // Copies per-protocol settings. A type outside these three cases leaves port
                // empty, so a later int.Parse(port) raises FormatException, which the last catch
                // turns into DEVICE_NOT_LOGIN.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        // The serial port name is lower-cased and passed as the port argument of
                        // SetLoginDeviceConfig.
                        port = device.ConnectionCom().Port.ToLower();
                        adminPassword = device.ConnectionCom().Port.ToLower();
                        // Serial line settings go to SetComConfig as strings. Stop bits use the
                        // ToStringEx extension, not ToString.
                        deviceCommConfig.SetComConfig(device.ConnectionCom().BaudRate.ToString(),
                            device.ConnectionCom().Parity.ToString(), device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                        isTtyType = true;
                        break;
                    case ConnectionType.Ssh:
                        password = device.ConnectionSsh().Password;
                        userName = device.ConnectionSsh().UserName;
                        adminPassword = device.ConnectionSsh().AdminPassword;
                        // The protocol word goes into SetLoginDeviceConfig as its second argument,
                        // next to the port.
                        protocol = "ssh";
                        port = device.ConnectionSsh().Port.ToString();
                        break;
                    case ConnectionType.Telnet:
                        password = device.ConnectionTelnet().Password;
                        userName = device.ConnectionTelnet().UserName;
                        adminPassword = device.ConnectionTelnet().AdminPassword;
                        protocol = "telnet";
                        port = device.ConnectionTelnet().Port.ToString();
                        break;
                }

                FtpServerCommon ftpServerCommon;
                // FtpServerCommon is a single shared instance, so every login in the process uses
                // the same server object.
                ftpServerCommon = FtpServerCommon.instance;
                //设置文件传输根目录
                DirectoryInfo tempDirectoryInfo = new DirectoryInfo(Constants.APP_START_PATH + "\\" + "FtpServerTemp");
                if (tempDirectoryInfo.Exists == false)
                {
                    tempDirectoryInfo.Create();
                }

                CommonUtils commonUtils = new CommonUtils();
                

                // Serial sessions get null for the local address and listen port because no FTP
                // server is started for them.
                if (device.ConnectionType == ConnectionType.Com)
                {
                    deviceCommConfig.SetLoginDeviceConfig(port, protocol, device.DeviceAddress, userName, password, null, null);
                }
                else
                {
                    // GetlocalIp is called three times with the same device port and address; the
                    // server start, the port lookup and the session config must all see the same
                    // local address, or the device would be told to reach a server that is not
                    // listening there.
                    ftpServerCommon.StartServer(commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress), tempDirectoryInfo.ToString());
                    // The port the FTP server actually listens on is read back and passed to the
                    // session, so the device is given the real port.
                    string listenPort = ftpServerCommon.GetListenPort(commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress)).ToString();
                    Lgr.Info("启动ftp server port: " + listenPort);
                    deviceCommConfig.SetLoginDeviceConfig(port.ToLower(), protocol, device.DeviceAddress, userName, password,
                        commonUtils.GetlocalIp(int.Parse(port), device.DeviceAddress), listenPort);
                }


                // Created even when no proxy is used; it is passed to the session only on the
                // proxy branch.
                proxyCommConfig = new DeviceCommunicationProxyConfiguration();

                // Proxy settings are copied once, when the session is built. Later changes to the
                // device's proxies do not affect a session that is already open.
                if (device.IsProxyEnable)
                {
                    if (isSuppoltProxy) //如果支持设置代理，（只有当支持设置代理的那一刻进行设置，但登录了设备，不再响应代理变化）
                    {
                        List<DeviceProxy> tempDeviceProxies = device.DeviceProxies();
                        if (tempDeviceProxies != null)
                        {
                            // A null proxy list leaves ProxyArr unset on the configuration that is
                            // passed in.
                            proxyCommConfig.ProxyArr = tempDeviceProxies.ToProxyConfigurations().ToArray();
                        }
                        // Sessions are built under _loginDevLock, so only one thread at a time
                        // constructs a NewDeviceCommunication in this class.
                        lock (_loginDevLock)
                        {
                             dc = new NewDeviceCommunication(deviceCommConfig, proxyCommConfig);
                        }
                    }
                    else
                    {
                        lock (_loginDevLock)
                        {
                            dc = new NewDeviceCommunication(deviceCommConfig, null);
                        }
                    }
                }
                else
                {
                    lock (_loginDevLock)
                    {
                        dc = new NewDeviceCommunication(deviceCommConfig, null);
                    }
                }

                #endregion

                #region 设备登录并验证

                //登录设备并测试是否登录成功-
                NewDeviceCommunication.DeviceCommunicationEnum loginState = dc.Login();

                Lgr.InfoFormat("设备登录状态：" + loginState);

                // Only TestTimeOut counts as a failed login here. Any other state goes on to the
                // privilege step.
                if (loginState == NewDeviceCommunication.DeviceCommunicationEnum.TestTimeOut)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                //如果没有启动验证3级权限
                if (device.IsAdminAccessEnable == false)
                {
                    isGet3Success = false;
                    return dc;
                }

                // Network sessions send the admin password to reach level 3. Serial sessions send
                // an empty string.
                if (isTtyType == false)
                {
                    NewDeviceCommunication.DeviceCommunicationEnum pri3State
                            = dc.GetLevel3Privilege(adminPassword);

                    // A failed privilege raise is not fatal. It is logged and recorded in
                    // isGet3Success, and the session is still returned so the caller can keep
                    // working at a lower level.
                    if (pri3State == NewDeviceCommunication.DeviceCommunicationEnum.Enable3Failed)
                    {
                        isGet3Success = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ExceptionErrorCodeEnum.COMMON_GET_3_PRIVILEGE));
                    }
                }
                else
                {
                    NewDeviceCommunication.DeviceCommunicationEnum pri3State
                            = dc.GetLevel3Privilege("");

                    if (pri3State == NewDeviceCommunication.DeviceCommunicationEnum.Enable3Failed)
                    {
                        isGet3Success = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ExceptionErrorCodeEnum.COMMON_GET_3_PRIVILEGE));
                    }
                }


                #endregion

                return dc;
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode,devEx.Reason);
                // The return after the helper call keeps every path returning a value, because the
                // compiler does not treat the call as ending the method.
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                return null;
            }
        }
        /// <summary>
        /// 获取设备型号
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public string GetDeviceVersion(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }


                #region 使用回显

                // Reads the model line, not the software version, from the display version echo.
                string displayVersion = dc.ExecCmd("display version", 20);

                // Takes the text after "reserved" plus one more character, up to "uptime". The \s*
                // can cross the line break, and the greedy (.*) keeps any space before "uptime",
                // so "reserved.\r\n<model> uptime is" gives "<model> " with a trailing space.
                Regex dvRegex = new Regex("reserved.\\s*(.*)\\s*uptime");

                // Stays empty when the echo has no such span, so the caller gets an empty string
                // rather than an error.
                string deviceVersion = "";

                if (dvRegex.IsMatch(displayVersion))
                {
                    deviceVersion = dvRegex.Match(displayVersion).Groups[1].ToString();
                }

                Lgr.InfoFormat("设备型号：{0}", deviceVersion);

                return deviceVersion;

                #endregion
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                // Evlelia errors raised inside the try are logged with the model-lookup message and
                // thrown again unchanged.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getdevicetypefail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.EXEC_COMMAND_FAIL);
                return null;
            }
        }
        /// <summary>
        /// 获取设备同步软件版本信息
        /// </summary>
        /// <param name="device"></param>
        /// <param name="dc"></param>
        /// <param name="isGet3Success"></param>
        /// <returns></returns>
        public string GetDeviceSyncVersionInfo(Device device, NewDeviceCommunication dc, bool isGet3Success)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                #region 使用回显

                string displayVersion = dc.ExecCmd("display version", 20);

                // This echo means the device rejected the command. When the privilege raise had
                // failed, the likely cause is missing privilege, so USER_NO_3_PRIVILEGE is
                // reported instead of COMMAND_NOT_FOUND.
                if (displayVersion.Contains("command found at '^' position"))
                {
                    if (!isGet3Success)
                    {
                        Lgr.Error(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                        EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                    }
                    Lgr.Error(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND);

                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND, "display version");
                }

                // The same model pattern as GetDeviceVersion, run before line breaks are removed,
                // with a comma added as separator. With no match the result starts directly with
                // the version part.
                Regex dvRegex = new Regex("reserved.\\s*(.*)\\s*uptime");
                string deviceVersion = "";
                if (dvRegex.IsMatch(displayVersion))
                {
                    deviceVersion = dvRegex.Match(displayVersion).Groups[1].ToString() + ",";
                }

                Regex cmwVersionRegex = new Regex(
                    "Comware Software,\\s*Version (3.*|5.20.*|(7.[0-9\\.]+))\\s*,\\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture) ([^\\s,]+).*)|([A-Z][0-9]+.*))Copyright");

                displayVersion = displayVersion.Replace("\n", "");

                if (cmwVersionRegex.IsMatch(displayVersion))
                {
                    deviceVersion = deviceVersion +
                                    "CMW" +
                                    cmwVersionRegex.Match(displayVersion).Groups[1] + "-" +
                                    cmwVersionRegex.Match(displayVersion).Groups[3];
                }
                else
                {
                    // Unlike the model part, a missing version banner is a hard failure.
                    Lgr.Error(ExceptionErrorCodeEnum.EXEC_COMMAND_FAIL);
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.EXEC_COMMAND_FAIL);
                }

                Lgr.InfoFormat("设备同步版本信息：{0}", deviceVersion);

                #endregion

                return deviceVersion;
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getdevicetypefail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.EXEC_COMMAND_FAIL);
                return null;
            }
        }
        /// <summary>
        /// 是否是V5设备
        /// </summary>
        /// <param name="device"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public bool? IsDeviceV5(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                //假V7机型前缀
                List<string> pretendV5List = new List<string>();
                pretendV5List.Add("CR16");
                pretendV5List.Add("R61");
                pretendV5List.Add("R62");

                #region 使用回显

                string displayVersion = dc.ExecCmd("display version", 20);

                // Both line break characters are removed so one pattern can span the version line
                // and the model line.
                displayVersion = displayVersion.Replace("\r", "");
                displayVersion = displayVersion.Replace("\n", "");

                // Group 1 holds the major version digits and group 2 the model text before "uptime
                // is". IgnoreCase makes every literal in the pattern match in any case.
                Regex dvRegex = new Regex(@"Comware Software, Version ([0-9]+).[0-9]+.*reserved.ZALMETIX (.*) uptime is",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);

                string deviceVersion = "";
                if (dvRegex.IsMatch(displayVersion))
                {
                    deviceVersion = dvRegex.Match(displayVersion).Groups[1].ToString();
                    Lgr.Info("设备版本:" + deviceVersion);
                }

                // Results: 7 with a listed prefix gives true, other 7 gives false, 5 gives true, 3
                // gives null, and no match or any other number also gives null. Callers must
                // therefore treat null as neither V5 nor V7.
                if (deviceVersion == "7")
                {
                    foreach (var item in pretendV5List)
                    {
                        // Group 2 is upper-cased before the prefix test, so a model such as
                        // "r6100" matches the "R61" entry.
                        var modelPrefix = dvRegex.Match(displayVersion).Groups[2].ToString();
                        if (modelPrefix.ToUpper().StartsWith(item))
                        {
                            Lgr.InfoFormat("设备类型假V7，为V5");
                            return true;
                        }
                    }
                    Lgr.InfoFormat("设备类型为V7");
                    return false;
                }
                else if (deviceVersion == "5")
                {
                    Lgr.InfoFormat("设备类型为V5");
                    return true;
                }
                else if (deviceVersion == "3")
                {
                    Lgr.InfoFormat("设备类型为V3");  
                    return null;
                }

                return null;

                #endregion
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return false;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getdeviceversionfail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DISPLAY_VERSION_FAIL);
                return false;
            }
        }
        /// <summary>
        /// 获取当前配置文件
        /// </summary>
        /// <param name="device"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public string GetCurrentConfigFileName(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                // Reads the startup settings to find the configuration file currently in use.
                string displayStartup = dc.ExecCmd("display startup", 20);

                string configUpgradeCurConfigFileName = "";

                // Some devices print a "Next main" line after the current file and others go
                // straight to "Next startup". The pattern is chosen to end at whichever line
                // follows the current file.
                Regex cfgRegex = new Regex("Next main");

                if (cfgRegex.IsMatch(displayStartup))
                {
                    // The capture takes everything after "file:" up to a name ending in cfg that
                    // contains a colon, so a storage prefix such as "flash:" is kept, along with
                    // any spaces after "file:".
                    cfgRegex = new Regex("Current.*file:(.*:.*cfg)\\s*Next main");
                }
                else
                {
                    cfgRegex = new Regex("Current.*file:(.*:.*cfg)\\s*Next startup");
                }

                if (cfgRegex.IsMatch(displayStartup))
                {
                    // Without a match the name stays empty; no error is raised.
                    configUpgradeCurConfigFileName = cfgRegex.Match(displayStartup).Groups[1].ToString();
                }

                Lgr.Info("当前配置文件名为：" + configUpgradeCurConfigFileName);


                return configUpgradeCurConfigFileName;
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getcurcfgfail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DISPLAY_STARTUP_FAIL);
                return null;
            }
        }
        /// <summary>
        /// 获取存储介质和对应空间
        /// </summary>
        /// <param name="device"></param>
        /// <param name="dc"></param>
        /// <param name="isGet3Success"></param>
        /// <returns></returns>
        public Dictionary<string, ObservableCollection<string>> GetSpaceForChassisOrSlotList(
            Device device, NewDeviceCommunication dc, bool isGet3Success)
        {

            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                Dictionary<string, ObservableCollection<string>> spaceForChassisOrSlot =
                    new Dictionary<string, ObservableCollection<string>>();

                // The device type decides the layout: one storage set for the whole device,
                // storage per slot, or storage per chassis. Any other type returns null at the end
                // of the try block.
                DeviceStuckType deviceType = GetDeviceType(device, dc);

                string centralizedUnStuckDeviceSlot = "";

                if (deviceType == DeviceStuckType.CentralizedUnstuck)
                {
                    
                    // Both lists are filled in step: paths from "dir ?" first, then one "path/
                    // (remaining N M)" entry for each path whose free space can be read.
                    ObservableCollection<string> tempPathList = new ObservableCollection<string>();
                    ObservableCollection<string> tempSpaceList = new ObservableCollection<string>();

                    string displayStorage = dc.ExecCmd("dir ?", 20);
                    if (displayStorage.Contains("command found at '^' position"))
                    {
                        if (!isGet3Success)
                        {
                            Lgr.Error(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                            EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                        }
                        Lgr.Error(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND);

                        EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND, "dir ?");
                    }

                    Lgr.Info("dir ?回显：" + displayStorage);

                    // Only the flash: line and the first line naming a cf storage medium are taken
                    // from the media list. Other media are not queried on this layout.
                    Regex storageRegex = new Regex("(flash:)\\s+Device name");
                    if (storageRegex.IsMatch(displayStorage))
                    {
                        tempPathList.Add(storageRegex.Match(displayStorage).Groups[1].ToString());
                    }
                    storageRegex = new Regex("(cf.*:)\\s+Device name");
                    if (storageRegex.IsMatch(displayStorage))
                    {
                        tempPathList.Add(storageRegex.Match(displayStorage).Groups[1].ToString());
                    }
                    foreach (string item in tempPathList)
                    {
                        string tempCmd = "dir " + item;

                        string displayStorageCmd = dc.ExecCmd(tempCmd, 20);

                        // Newlines are removed so "Directory of ..." and the "total (... KB free"
                        // summary can be matched by one pattern.
                        displayStorageCmd = displayStorageCmd.Replace("\n", "");

                        // Only flash: and cf paths of the form letters plus one digit match, so
                        // other names add no entry even though they were queried.
                        Regex spaceRegex = new Regex("Directory of (flash:|cf[a-zA-Z]+[0-9]:).*total \\(([0-9]+)\\s*KB free");

                        Lgr.Info(tempCmd + "回显：" + displayStorageCmd);

                        string path = "";
                        double space = 0;
                        if (spaceRegex.IsMatch(displayStorageCmd))
                        {
                            path = spaceRegex.Match(displayStorageCmd).Groups[1].ToString();
                            // Free space arrives in KB and is shown in MB with two decimals: 2048
                            // KB gives 2, and 1000 KB gives 0.9765625, rounded to 0.98.
                            space = int.Parse(spaceRegex.Match(displayStorageCmd).Groups[2].ToString());
                            space = space/1024;
                            space = Math.Round(space, 2);
                            // This variable holds each formatted space entry for a moment and is
                            // then overwritten below with the device's slot name.
                            centralizedUnStuckDeviceSlot = path + "/ (剩余" + space + "M)";
                            tempSpaceList.Add(centralizedUnStuckDeviceSlot);
                        }
                    }
                    // The slot name becomes the only dictionary key. When it is blank, the space
                    // entries are dropped and an empty dictionary is returned.
                    centralizedUnStuckDeviceSlot = GetCentralizedUnStuckDeviceSlotList(device, dc);
                    if (!string.IsNullOrWhiteSpace(centralizedUnStuckDeviceSlot))
                    {
                        spaceForChassisOrSlot.Add(centralizedUnStuckDeviceSlot, tempSpaceList);
                        Lgr.InfoFormat("集中不堆叠，当前存储介质为：{0}", centralizedUnStuckDeviceSlot);
                        foreach (var item in tempSpaceList)
                        {
                            Lgr.InfoFormat("存储空间为：{0}", item);
                        }
                    }
                    return spaceForChassisOrSlot;
                }

                // Both layouts key storage by slot, so their slot names go through the same helper
                // with "slot" as the marker word.
                if (deviceType == DeviceStuckType.CentralizedStuck || deviceType == DeviceStuckType.DistributedUnstuck)
                {
                    List<string> tempList = GetCentralizedStuckDistributedUnstuckDeviceSlotList(device, dc,  isGet3Success);
                    spaceForChassisOrSlot = GetReturnSlotOrChassisList(tempList, "slot", dc, isGet3Success);

                    return spaceForChassisOrSlot;
                }

                // Stacked distributed devices key storage by chassis, and "chassis" is the marker
                // word used to keep their paths out of the default group.
                if (deviceType == DeviceStuckType.Distributedstuck)
                {
                    List<string> tempList = GetDistributedStuckDeviceChassisSlotList(device, dc, isGet3Success);
                    spaceForChassisOrSlot = GetReturnSlotOrChassisList(tempList, "chassis", dc, isGet3Success);

                    return spaceForChassisOrSlot;
                }


                return null;
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getslotspacefail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DIR_FAIL);
                return null;
            }

        }

        /// <summary>
        /// Groups storage paths under the slot or chassis they belong to and formats each path's
        /// free space. Paths that mention no slot or chassis are given to the first name that owns
        /// no storage. The names in slotList are compared with spaces removed and in lower case. A
        /// repeated name makes Dictionary.Add throw, which ends in COMMON_GET_SPACE_BY_SLOT_FAIL.
        /// </summary>
        public Dictionary<string, ObservableCollection<string>> GetReturnSlotOrChassisList(List<string> slotList, string slotOrChassis,
            NewDeviceCommunication dc, bool isGet3Success)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.DEVICE_NOT_LOGIN);
                }

                Dictionary<string, ObservableCollection<string>> spaceForChassisOrSlot =
                    new Dictionary<string, ObservableCollection<string>>();


                ObservableCollection<string> tempPathList = new ObservableCollection<string>(); //集中堆叠全目录列表
                ObservableCollection<string> tempSpaceList = new ObservableCollection<string>();
                // Starts as a copy of slotList. Names are removed as storage is found for them,
                // and what remains decides who gets the default storage.
                List<string> slotSurplusList = new List<string>(); //除去含有存储空间的默认框编号列表

                foreach (string item in slotList)
                {
                    slotSurplusList.Add(item);
                }


                string displayStorage = dc.ExecCmd("dir ?", 20);
                Lgr.Info("dir ?回显：" + displayStorage);
                if (displayStorage.Contains("command found at '^' position"))
                {
                    if (!isGet3Success)
                    {
                        Lgr.Error(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                        EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.USER_NO_3_PRIVILEGE);
                    }
                    Lgr.Error(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND);

                    EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND, "dir ?");
                }

                // The media list is split into lines so each line is matched on its own. Every
                // trimmed line of the form "<name>: ... Device name" adds "<name>:" as a storage
                // path.
                Regex storageRegex = new Regex(@"\n");
                string[] storageArray = storageRegex.Split(displayStorage);

                foreach (string item in storageArray)
                {
                    storageRegex = new Regex("(.*:)\\s+Device name");
                    if (storageRegex.IsMatch(item.Trim()))
                    {
                        tempPathList.Add(storageRegex.Match(item.Trim()).Groups[1].ToString());
                    }
                }

                string tempSlot = "";

                foreach (string slot in slotList)
                {
                    Lgr.Info("-------------------" + slot);
                    tempSpaceList = new ObservableCollection<string>();
                    // Spaces are removed and the name is lower-cased so "Slot 1" is compared as
                    // "slot1".
                    tempSlot = slot.Replace(" ", "").ToLower();
                    foreach (string path in tempPathList)
                    {
                        Lgr.Info("-------------------" + path);
                        // A path belongs to the slot only when "#" comes right after the name. For
                        // slot "slot1", "slot1#flash:" matches but "slot10#flash:" does not,
                        // because the next character there is "0".
                        if ((path.ToLower().Contains(tempSlot)) &&
                            path.ToLower().Substring(path.ToLower().IndexOf(tempSlot) + tempSlot.Trim().Length, 1) == "#")
                            //存储路径包含该板（去除空格）//保证有存储的情况的框的下一位是#
                        {
                            // Removing an entry that is already gone does nothing, so a slot with
                            // several storage paths is handled correctly.
                            slotSurplusList.Remove(slot);

                            string tempCmd = "dir " + path;
                            string displayStorageCmd = dc.ExecCmd(tempCmd, 20);
                            Lgr.Info(tempCmd + "回显：" + displayStorageCmd);
                            // Only the free-space figure is read here. The KB value is converted
                            // to MB with two decimals, as in the single-storage case.
                            storageRegex = new Regex("total\\s*\\(([0-9]+)\\s*KB free");
                            if (storageRegex.IsMatch(displayStorageCmd))
                            {
                                double space = double.Parse(storageRegex.Match(displayStorageCmd).Groups[1].ToString());
                                space = space / 1024;
                                space = Math.Round(space, 2);
                                string centralizedStuckSpace = path + "/ (剩余" + space + "M)";
                                tempSpaceList.Add(centralizedStuckSpace);
                            }
                        }
                    }

                    // Slots with no readable storage add no key. Keys are the names with spaces
                    // removed.
                    if (tempSpaceList.Count != 0)
                    {
                        spaceForChassisOrSlot.Add(slot.Replace(" ", "").Trim(), tempSpaceList);
                        Lgr.InfoFormat("堆叠非存储空间：{0}", slot.Replace(" ", "").Trim());
                        foreach (var item in tempSpaceList)
                        {
                            Lgr.InfoFormat("含有存储：{0}", item);
                        }
                    }
                }


                // Paths whose names contain neither the marker word "slot" nor "chassis" make up
                // the default storage group. For example "flash:" joins this group, while
                // "slot2#flash:" is left out.
                ObservableCollection<string> defaultPathList = new ObservableCollection<string>();
                foreach (string path in tempPathList)
                {
                    if (!path.ToLower().Contains(slotOrChassis.ToLower()))
                    {
                        string tempCmd = "dir " + path;
                        string displayStorageCmd = dc.ExecCmd(tempCmd, 20);
                        storageRegex = new Regex("total\\s*\\(([0-9]+)\\s*KB free");
                        if (storageRegex.IsMatch(displayStorageCmd))
                        {
                            double space = double.Parse(storageRegex.Match(displayStorageCmd).Groups[1].ToString());
                            space = space / 1024;
                            space = Math.Round(space, 2);
                            string defaultCentralizedStuckSpace = path + "/ (剩余" + space + "M)";
                            defaultPathList.Add(defaultCentralizedStuckSpace);
                            foreach (var item in defaultPathList)
                            {
                                    Lgr.InfoFormat("含有存储：{0}", item);
                            }
                        }
                    }
                }

                // The default group is keyed by the first name that gained no storage, using the
                // name as given, spaces included. When every name has storage, the default group
                // is not returned. An empty default group can still be added under that name.
                if (slotSurplusList.Count != 0)
                {
                    spaceForChassisOrSlot.Add(slotSurplusList.First(), defaultPathList);
                    Lgr.InfoFormat("堆叠默认存储空间：{0}",slotSurplusList.First());
                }
                return spaceForChassisOrSlot;
            }
            catch (EvleliaDeviceConnException devEx)
            {
                Lgr.Error(devEx.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(devEx.ErrorCode, devEx.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getspacebyslotfail"));
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COMMON_GET_SPACE_BY_SLOT_FAIL);
                return null;
            }
        }

        #endregion
    }
}
