/*
 * Connects to a network device over a serial, SSH or Telnet link and runs scripted collection
 * commands against it. The LoginDevice overloads build a connection configuration from a
 * temporary-device view model or from a stored device record, add chained proxies when enabled,
 * log in, and then try to raise privilege with the admin password. Version detection runs "display
 * version", takes the model and a major version from the output, and looks up script resource
 * paths for that pair in an embedded XML library. Collection can run a Python precondition step,
 * then reads a command-list resource, expands placeholders and view prefixes, runs each command
 * and joins the labelled output. Both collection entry points log in under a lock on the service
 * instance and log out in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Evlelia.Common;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Utils.Secret;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.ViewModel;
using IronPython.Runtime;
using List = IronPython.Runtime.PythonList;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Service
{
    public partial class QuickCollectionService : IQuickCollectionService
    {
        /// <summary>
        /// Static so that the static TryLogout and the instance methods write to the same logger.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(QuickCollectionService));

        /// <summary>
        /// RazorPreCommandStr compares the view token it extracts against these strings exactly,
        /// and a match picks the CLI view a command runs in. The token must use a single space, as
        /// in "_view sys", to hit a case; an empty or unknown token runs the command in whatever
        /// view the session is already in.
        /// </summary>
        private const string userView = "_view user";
        private const string sysView = "_view sys";
        private const string hideView = "_view hide";
        private const string diagView = "_view Diag";
        private const string probeView = "_view probe";

        /// <summary>
        /// Resolved from the service locator when the service is constructed, so a locator must be
        /// configured before this class is created.
        /// </summary>
        private INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

        /// <summary>
        /// Embedded resource name that GetTechAnnoPathFromScriptLib passes to InitScripts to get
        /// the XML text of the script library.
        /// </summary>
        private string scriptsLibPath = "Evlelia.Maintenance.SwitchInfoQuickCollectionLibrary.SwitchInfoQuickCollectionLibrary.xml";

        /// <summary>
        /// 设备登陆
        /// </summary>
        /// <returns></returns>
        public NewDeviceCommunication LoginDevice(NewTempDeviceViewModel vm)
        {
            string userName;
            string password;
            string adminPassword;
            string connType = null;
            // Declared outside the try so that every catch can hand a half-opened session to
            // TryLogout.
            NewDeviceCommunication deviceCommuniaction = null;

            try
            {
                string portPara = "";
                userName = "";
                password = "";
                adminPassword = "";
                DeviceCommunicationConfiguration deviceConfig = new DeviceCommunicationConfiguration();

                // The connection type is compared case-insensitively. A value other than com, ssh
                // or telnet falls to default and leaves deviceCommuniaction null, so the Login
                // call below raises a NullReferenceException, which the last catch turns into a
                // null return.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        // Only the lower-cased port name and the type go into the serial login
                        // configuration. This branch sets no address, user name or password, so
                        // adminPassword stays empty.
                        portPara = vm.ComVm.Port.ToLower();
                        connType = "com";
                        deviceConfig.SetLoginDeviceConfig(portPara, connType);
                        // Serial line settings are passed as they come from the view model's
                        // selections.
                        deviceConfig.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity,
                            vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
                        deviceCommuniaction = new NewDeviceCommunication(deviceConfig);
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        userName = vm.SshVm.UserName;
                        adminPassword = vm.SshVm.AdminPassword;
                        connType = vm.SelectedConnectionType;
                        // SSH keeps the original casing of SelectedConnectionType as connType,
                        // unlike the literal "com" used above, and the port text is trimmed before
                        // use.
                        portPara = vm.DevicePort.Trim();
                        deviceConfig.SetLoginDeviceConfig(portPara, connType, vm.DeviceAddress, userName, password);
                        // Proxies are used only when they are enabled and at least one is listed.
                        // Otherwise a direct connection is built, even if proxy mode is switched
                        // on.
                        if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                        {
                            var proxyConfig = new DeviceCommunicationProxyConfiguration();
                            // The proxy count is set before the levels are filled. Each entry's
                            // login-mode short code is mapped to its enum name and lower-cased,
                            // its stored password is decrypted, and its proxy-type code is mapped
                            // to the enum name in its original casing.
                            proxyConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                            foreach (var prxy in vm.ProxiesVm.ResultProxies)
                            {
                                proxyConfig.SetProxyConfig(
                                    prxy.ProxyLevel,
                                    Mapper.MapProxyLoginModeShortToEnum(prxy.LoginMode).ToString().ToLower(),
                                    prxy.IP, prxy.Port.ToString(), prxy.UserName,
                                    SecretHelper.DecryptPasswordStr(prxy.Password),
                                    Mapper.MapProxyTypeShortToEnum(prxy.ProxyType).ToString()
                                    );
                            }
                            deviceCommuniaction = new NewDeviceCommunication(deviceConfig, proxyConfig);
                        }
                        else
                        {
                            deviceCommuniaction = new NewDeviceCommunication(deviceConfig);
                        }

                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        userName = vm.TelnetVm.UserName;
                        adminPassword = vm.TelnetVm.AdminPassword;
                        connType = vm.SelectedConnectionType;
                        portPara = vm.DevicePort.Trim();
                        // Telnet uses the same configuration steps as SSH, and its credentials
                        // come from TelnetVm.
                        deviceConfig.SetLoginDeviceConfig(portPara, connType, vm.DeviceAddress, userName, password);
                        // Proxy handling is identical to the SSH branch.
                        if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                        {
                            var proxyConfig = new DeviceCommunicationProxyConfiguration();
                            proxyConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                            foreach (var prxy in vm.ProxiesVm.ResultProxies)
                            {
                                proxyConfig.SetProxyConfig(
                                    prxy.ProxyLevel,
                                    Mapper.MapProxyLoginModeShortToEnum(prxy.LoginMode).ToString().ToLower(),
                                    prxy.IP, prxy.Port.ToString(), prxy.UserName,
                                    SecretHelper.DecryptPasswordStr(prxy.Password),
                                    Mapper.MapProxyTypeShortToEnum(prxy.ProxyType).ToString()
                                    );
                            }
                            deviceCommuniaction = new NewDeviceCommunication(deviceConfig, proxyConfig);
                        }
                        else
                        {
                            deviceCommuniaction = new NewDeviceCommunication(deviceConfig);
                        }

                        break;
                    default:
                        break;
                }

                // Only New_Success counts as a login. Any other result is logged and the method
                // returns null, so callers treat null as "not connected".
                var deviceComEnum = deviceCommuniaction.Login();

                if (deviceComEnum != NewDeviceCommunication.DeviceCommunicationEnum.New_Success)
                {
                    // "设备连接失败！";
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    return null;
                }

                // Escalation is tried only when admin mode is on. Whether or not level 3 privilege
                // is granted, the logged-in session is returned, so the caller gets a working
                // connection at the lower privilege when escalation fails; only the error log
                // differs.
                if (vm.IsAdminEnable)
                {
                    if (deviceCommuniaction.GetLevel3Privilege(adminPassword) != NewDeviceCommunication.DeviceCommunicationEnum.New_Success)
                    {
                        //  "获取三级用户权限失败！";
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        return deviceCommuniaction;
                    }
                    return deviceCommuniaction;
                }
                else
                {
                    //  "未开启超级模式！";
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHOOSE_ADMINPERMISSION_TIP));
                    return deviceCommuniaction;
                }
            }
            catch (EvleliaDeviceConnException ee)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ee.ErrorCode, ee.Reason)));
                TryLogout(deviceCommuniaction);
                return null;
            }
            catch (EvleliaException evleliaException)
            {
                Lgr.Error(evleliaException);
                TryLogout(deviceCommuniaction);
                return null;
            }
            catch (Exception ee)
            {
                Lgr.Error(ee.ToString());
                TryLogout(deviceCommuniaction);
                return null;
            }
        }

        /// <summary>
        /// This overload logs in from a stored Device and records the outcome on it.
        /// DeviceLinkState is 0 while connecting, 2 on failure and 1 once logged in, and
        /// DeviceLinkStateDescription holds the localized explanation. It returns the session, or
        /// null on failure.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device device)
        {
            NewDeviceCommunication deviceCommuniaction = null;
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
                }
                // Marks the device as connecting before any connection work starts.
                device.DeviceLinkState = 0;
                string connConfigPortStr = "";
                string deviceUserName = "";
                string devicePassword = "";
                string deviceAdminPasswordStr = "";
                string deviceStrengType = "";

                // Port and credentials come from whichever connection record matches the type. The
                // COM port name is lower-cased and the numeric SSH and Telnet ports become text. A
                // type not listed here leaves every string empty.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        connConfigPortStr = device.ConnectionCom().Port.ToLower();
                        deviceStrengType = "com";
                        deviceUserName = "";
                        devicePassword = "";
                        break;
                    case ConnectionType.Ssh:
                        connConfigPortStr = device.ConnectionSsh().Port.ToString();
                        devicePassword = device.ConnectionSsh().Password;
                        deviceUserName = device.ConnectionSsh().UserName;
                        deviceAdminPasswordStr = device.ConnectionSsh().AdminPassword;
                        deviceStrengType = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        connConfigPortStr = device.ConnectionTelnet().Port.ToString();
                        devicePassword = device.ConnectionTelnet().Password;
                        deviceUserName = device.ConnectionTelnet().UserName;
                        deviceAdminPasswordStr = device.ConnectionTelnet().AdminPassword;
                        deviceStrengType = "telnet";
                        break;
                }

                var dcc = new DeviceCommunicationConfiguration();
                dcc.SetLoginDeviceConfig(connConfigPortStr, deviceStrengType, device.DeviceAddress, deviceUserName, devicePassword);
                // Serial settings are turned into strings: baud rate and data bits through
                // ToString, parity and stop bits through the ToStringEx extension.
                if (device.ConnectionType == ConnectionType.Com)
                {
                    dcc.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(),
                        device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                }
                // The proxy configuration object is created on every path but passed in only when
                // proxies are enabled. If DeviceProxies returns null, the object is still passed,
                // and this code does not assign its ProxyArr.
                var proxyConfig = new DeviceCommunicationProxyConfiguration();
                if (device.IsProxyEnable)
                {
                    var proxyCfg = device.DeviceProxies();
                    if (proxyCfg != null)
                    {
                        proxyConfig.ProxyArr = proxyCfg.ToProxyConfigurations().ToArray();
                    }
                    deviceCommuniaction = new NewDeviceCommunication(dcc, proxyConfig);
                }
                else
                {
                    deviceCommuniaction = new NewDeviceCommunication(dcc);
                }

                // The raw login result is logged at debug level before it is checked.
                var deviceComEnum = deviceCommuniaction.Login();
                Lgr.DebugFormat(@"vm.LoginDevice{0}", deviceComEnum);
                if (deviceComEnum != NewDeviceCommunication.DeviceCommunicationEnum.New_Success)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));// "设备连接失败！"
                    // State 2 plus the localized failure text tells the device list that this
                    // device could not be reached.
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);//   "设备连接失败！";
                    return null;
                }

                // Only New_Level3PrivilegeFail selects the insufficient-privilege description;
                // every other escalation result gets the with-Super description. In both cases the
                // state becomes 1 and the session is returned.
                if (device.IsAdminAccessEnable)
                {
                    var deviceComEnum3 = deviceCommuniaction.GetLevel3Privilege(deviceAdminPasswordStr);
                    if (deviceComEnum3 == NewDeviceCommunication.DeviceCommunicationEnum.New_Level3PrivilegeFail)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));//  "获取三级用户权限失败！"
                        device.DeviceLinkState = 1;
                        device.DeviceLinkStateDescription =
                            LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperFailTip");
                                //   "(有Super密码，但用户权限不足)"
                        return deviceCommuniaction;
                    }
                    device.DeviceLinkState = 1;
                    device.DeviceLinkStateDescription =
                        LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperTip");//   "(有Super密码)"
                    return deviceCommuniaction;
                }
                else
                {
                    // With no admin access configured, escalation is skipped. The device is still
                    // marked linked (state 1) and its description says no Super password was set.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.NOTSET_3_PRIVILEDGE_FAILED));//   "没有设置Super密码！"
                    device.DeviceLinkState = 1;
                    device.DeviceLinkStateDescription =
                        LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithoutSuperTip");
                            //   "(没有Super密码)"
                    return deviceCommuniaction;
                }
            }
            catch (EvleliaDeviceConnException ee)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(ee.ErrorCode, ee.Reason)));
                TryLogout(deviceCommuniaction);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);//   "设备连接失败！";
                return null;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));//   "设备连接失败！"
                TryLogout(deviceCommuniaction);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);//   "设备连接失败！";
                return null;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                TryLogout(deviceCommuniaction);
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);//   "设备连接失败！";
                return null;
            }
        }

        /// <summary>
        /// Best-effort logout. A null session is skipped, and any exception from Logout is logged
        /// at debug level and swallowed, so cleanup cannot replace the error the caller is already
        /// handling.
        /// </summary>
        private static void TryLogout(NewDeviceCommunication dc)
        {
            try
            {
                if (dc != null)
                {
                    dc.Logout();
                }
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        ///  收集交换机的信息
        /// </summary>
        /// <param name="quickCollectDevice"></param>
        /// <returns></returns>
        public string CollectionSwitchData(DataGridItemDeviceQuickCollect quickCollectDevice, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, BackgroundWorker currentWorker,
            DoWorkEventArgs eventArgs)
        {           
            // Runs one collection job for a grid row. It returns the collected text, "quickStop"
            // when the worker was cancelled, or "" when something fails; the session is always
            // logged out in the finally block.
            NewDeviceCommunication deviceCommunication = null;
            /* 收集开始*/
            try
            {
                // The row is marked as processing before the device is touched.
                quickCollectDevice.CollectState = ProcessState.Processing;
                quickCollectDevice.CollectStateDes = "正在收集中";
                /* 收集前的前置的python文件和txt文件的具体的使用 */
                string preConditionPyFile = quickCollectDevice.ScriptTypePath + ".preCondition.py";
                // All three resource names come from ScriptTypePath. For example, "A.B" gives
                // "A.B.preCondition.py", "A.B.preCondition.txt" and "A.B.CommandList.txt".
                string preConditonCarry = quickCollectDevice.ScriptTypePath + ".preCondition.txt";
                string preCommandList = quickCollectDevice.ScriptTypePath + ".CommandList.txt";
                /*  进行执行之前的条件判断 */
                quickCollectDevice.CollectInfo += "正在连接设备" + "\r\n";
                Lgr.Info(string.Format("开始登陆设备"));   //登录设备
                // Locking on the service instance serializes this login with the one in
                // GetDeviceVersionAndScripPath. Checking cancellation inside the lock means a job
                // cancelled while it waited never opens a session.
                lock (this)
                {
                    if (currentWorker.CancellationPending)
                    {
                        eventArgs.Cancel = true;
                        // Setting eventArgs.Cancel lets the BackgroundWorker report cancellation,
                        // and the "quickStop" sentinel tells the caller no text was collected. The
                        // finally block still runs, but no session exists yet.
                        return "quickStop";
                    }

                    if (isTempDevice)
                    {
                        deviceCommunication = LoginDevice(tempDeviceVm);
                    }
                    else
                    {
                        deviceCommunication = LoginDevice(quickCollectDevice.TargetDevice);
                    }
                }

                if (deviceCommunication != null)
                {
                    // A fresh Python runtime is created for each job. The dictionary is passed to
                    // HandlePreConditon and then to GetCollectionCmdInfo, which looks up @@...@@
                    // and ##...## placeholder keys in it.
                    InitRuntime pythonRuntime = new InitRuntime();
                    Dictionary<string, List> preConditionDic = new Dictionary<string, List>();
                    string preConditionInfo = "";
                    quickCollectDevice.CollectInfo += "正在收集信息" + "\r\n";
                    // The precondition step runs only when the .preCondition.txt resource is
                    // registered. The .py resource is then loaded without its own existence check.
                    // When the step is skipped, preConditionInfo stays empty and the CmdList1
                    // section is used.
                    if (InitScripts.instance.resourceNameList.Contains(preConditonCarry))
                    {
                        Lgr.Info(string.Format("开始加载{0}脚本文件", preConditionPyFile));
                        pythonRuntime.loadPythonFile(preConditionPyFile);
                        Lgr.Info(string.Format("成功加载{0}脚本文件", preConditionPyFile));
                        /* 处理前置条件之前先登陆交换机 */
                        preConditionInfo = HandlePreConditon(pythonRuntime, preConditonCarry, deviceCommunication,
                            preConditionDic, currentWorker, eventArgs);
                        // The precondition result plays two roles. "quickStop" ends the job; any
                        // other value names the [name_begin]...[name_end] section of the command
                        // list that runs next.
                        if (preConditionInfo == "quickStop")
                        {
                            return preConditionInfo;
                        }
                        Lgr.Info(string.Format("前置条件返回列表：{0}", preConditionInfo));
                    }                  
                    // The collected text is returned straight away; the finally block logs the
                    // session out after the return value is computed.
                    return GetCollectionCmdInfo(preConditionInfo, preCommandList, deviceCommunication,
                        preConditionDic, currentWorker, eventArgs);
                }
                // Reached only when login returned null. The row is marked as trouble, and the
                // exception is caught just below, so the method returns "".
                quickCollectDevice.CollectState = ProcessState.Trouble;
                quickCollectDevice.CollectStateDes = "连接设备失败";
                quickCollectDevice.CollectInfo += "连接设备失败" + "\r\n";
                throw new Exception("快速收集设备连接失败");
            }
            catch (EvleliaDeviceConnException ee)
            {
                Lgr.Error(ee);
            }
            catch (EvleliaException evleliaException)
            {
                Lgr.Error(evleliaException);
            }
            catch (Exception ee)
            {
                Lgr.Error(ee);
            }
            finally
            {
                // The session is always logged out, and a failing Logout is logged at debug level
                // only.
                try
                {
                    if (deviceCommunication != null)
                    {
                        deviceCommunication.Logout();
                    }
                }
                catch (Exception ee)
                {
                    Lgr.Debug(ee);
                }
            }
            return "";
        }

        /// <summary>
        /// 获得设备版本号和收集脚本的路径
        /// </summary>
        /// <param name="quickCollectDevice"> </param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <returns></returns>
        public List<string> GetDeviceVersionAndScripPath(DataGridItemDeviceQuickCollect quickCollectDevice, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            // Logs in, runs "display version", takes the model and major version from the output
            // and returns the matching script paths from the XML library. Any failure is logged,
            // DeviceLinkStateDecription is usually set, and the method returns null.
            NewDeviceCommunication deviceComm = null;
            try
            {
                Lgr.Info(string.Format( "开始添加设备资源"));
                // Shares the instance lock with CollectionSwitchData, so only one of these logins
                // runs at a time.
                lock (this) //加锁 
                {
                    if (isTempDevice)
                    {
                        if (tempDeviceVm == null)
                        {
                            // When no view model is supplied for a temporary device, one is
                            // resolved from the service locator.
                            tempDeviceVm = ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
                        }
                        deviceComm = LoginDevice(tempDeviceVm);
                    }
                    else
                    {
                        Lgr.DebugFormat(@"vm==else:{0}","设备管理");
                        deviceComm = LoginDevice(quickCollectDevice.TargetDevice);
                    }
                }
                //登录设备
                if (deviceComm != null)
                {
                    // The full "display version" output is used by both regex checks below and by
                    // GetDeviceVersion.
                    string result = deviceComm.ExecCmd("display version");

                    Lgr.Debug("device model: " + result);

                    // The first pattern only confirms that a "Comware Software, Version" line is
                    // present. The second works per line (Multiline, dot stops at a line break)
                    // and captures the text before "uptime is ... day(s), ... hour(s), ...
                    // minute(s)" as the model. For example, "ZALMETIX X1 uptime is 0 weeks, 2
                    // days, 3 hours, 4 minutes" gives "ZALMETIX X1".
                    Regex zalmetixComwareVersionPattern = new Regex(".*(Comware\\s+Software\\s*,\\s*Version\\s.+)",
                        RegexOptions.IgnoreCase);
                    Regex zalmeTixDeviceModeAndVersionPattern =
                        new Regex("(.*)\\s+uptime\\s+is\\s+.*days?,.*hours?,.*minutes?.*",
                            RegexOptions.Multiline);

                    if (zalmeTixDeviceModeAndVersionPattern.IsMatch(result))
                    {
                        if (zalmetixComwareVersionPattern.IsMatch(result))
                        {
                            quickCollectDevice.DeviceType =
                                zalmeTixDeviceModeAndVersionPattern.Match(result).Groups[1].ToString();
                            // The prefix is stripped in two ways. The local devicetype has every
                            // case-sensitive "ZALMETIX " removed wherever it appears, and that
                            // value is matched against the XML. The row's DeviceType is stripped
                            // only when it starts with the prefix, using a case-insensitive test
                            // followed by a case-sensitive Replace.
                            string devicetype = zalmeTixDeviceModeAndVersionPattern.Match(result).Groups[1].ToString().Replace("ZALMETIX ", "");
                            if (quickCollectDevice.DeviceType.ToUpper().StartsWith(@"ZALMETIX "))
                            {
                                quickCollectDevice.DeviceType = quickCollectDevice.DeviceType.Replace("ZALMETIX ", "");
                            }
                           var strDeviceVersion = GetDeviceVersion(result);
                            Lgr.Info(string.Format("获得版本信息{0}",strDeviceVersion));
                            // GetDeviceVersion's Comware form starts with "CMW", so Substring(3,1)
                            // takes the first digit after it. For example, "CMW7.1.045-Release
                            // 7557" gives "7", so "V7" is looked up. For a Product Version result,
                            // index 3 is whatever character sits there, and a result shorter than
                            // four characters throws ArgumentOutOfRangeException, which is caught
                            // below.
                            var returnInfo = GetTechAnnoPathFromScriptLib("V"+ strDeviceVersion .Substring(3,1), devicetype);
                            return returnInfo;
                        }
                        else
                        {
                            // The model line matched but no Comware version line did, so the row
                            // is told that the version could not be read.
                            quickCollectDevice.DeviceLinkStateDecription = @"获得设备版本失败";
                            throw new Exception(@"快速收集获得设备版本失败");
                        }
                    }
                    else
                    {
                        quickCollectDevice.DeviceLinkStateDecription = @"获得设备型号失败";
                        throw new Exception(@"快速收集获得设备型号失败");
                    }
                }
                else
                {
                    quickCollectDevice.DeviceLinkStateDecription = @"连接设备失败";
                    throw new Exception(@"快速收集连接设备失败");
                }
            }
            catch (EvleliaDeviceConnException evleliaDeviceConnException)
            {
                quickCollectDevice.DeviceLinkStateDecription = @"连接设备失败";
                Lgr.Error(evleliaDeviceConnException);
            }
            catch (EvleliaException evleliaException)
            {
                quickCollectDevice.DeviceLinkStateDecription = @"连接设备失败";
                Lgr.Error(evleliaException);
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
            finally
            {
                try
                {
                    if (deviceComm != null)
                    {
                        deviceComm.Logout();
                    }
                }
                catch (Exception ex)
                {
                    Lgr.Debug(ex);
                }
            }
            // Every failure path ends here with null. A successful lookup returns the list
            // earlier, even when it is empty.
            return null;
        }

        /// <summary>
        /// 获取脚本的路径
        /// </summary>
        /// <param name="deviceVersionPara"></param>
        /// <param name="devicTypePara"></param>
        /// <returns></returns>
        private List<string> GetTechAnnoPathFromScriptLib(string deviceVersionPara, string devicTypePara)
        {
            // Reads the XML library. Each child of the root whose "verion" attribute equals the
            // version exactly (case-sensitive), and whose "type" attribute lists the model
            // (case-insensitive), adds the "value" attribute of each of its children to the
            // result. It returns the list it built, which may be empty or partial if parsing
            // fails.
            var techAnnoPathList = new List<string>();
            // This check sits outside the try, so a blank version or model propagates to the
            // caller's catch instead of giving an empty list.
            if (string.IsNullOrWhiteSpace(devicTypePara) || string.IsNullOrWhiteSpace(deviceVersionPara))
            {
                //快速收集获得设备型号失败
                throw new Exception("快速收集获得版本或型号失败");
            }

            try
            {
                var xmlPath = InitScripts.instance.getFileContent(scriptsLibPath);

                var xmlDoc = new XmlDocument();
                // With XmlResolver set to null, LoadXml does not fetch external DTDs or entities
                // referenced by the library text.
                xmlDoc.XmlResolver = null;
                // getFileContent returns the resource text itself, so LoadXml parses that string.
                xmlDoc.LoadXml(xmlPath);
                var root = xmlDoc.DocumentElement;
                if (root == null)
                {
                    throw new Exception("快速收集获得解析XML文件失败");
                }
                if (root.HasChildNodes)
                {
                    var anotherNodeList = root.ChildNodes;
                    foreach (var childNode in anotherNodeList)
                    {
                        // Each root child is cast to XmlElement, and each of its children is too.
                        // A comment or text node in either place throws InvalidCastException,
                        // which the generic catch logs, and the paths found so far are returned.
                        var versionValue = ((XmlElement)childNode).GetAttribute("verion");
                        var typeValue = ((XmlElement)childNode).GetAttribute("type");
                        var deviceTypeValuesList = new List<string>();
                        if (deviceVersionPara.Equals(versionValue))
                        {
                            // A comma-separated type list goes through GetDeviceTypeValuesList; a
                            // single type is used as written. Entries are compared as split, so a
                            // space after a comma stays in the entry unless that entry also
                            // contains a CRLF.
                            if (typeValue.Contains(@","))
                            {
                                deviceTypeValuesList = GetDeviceTypeValuesList(typeValue);
                            }
                            else
                            {
                                deviceTypeValuesList.Add(typeValue);
                            }
                            foreach (var deviceType in deviceTypeValuesList)
                            {
                                // A model that appears twice in a matching element, or in several
                                // matching elements, adds those paths again. Duplicates are not
                                // removed.
                                if (devicTypePara.ToLower().Equals(deviceType.ToLower()))
                                {
                                    var techAnnoElementList = childNode as XmlElement;
                                    if (techAnnoElementList.HasChildNodes)
                                    {
                                        var techAnnoList = techAnnoElementList.ChildNodes;
                                        foreach (var techAnno in techAnnoList)
                                        {
                                            var techAnnoValue = ((XmlElement)techAnno).GetAttribute("value");
                                            techAnnoPathList.Add(techAnnoValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
             catch (EvleliaException evleliaException)
            {
                // Library errors are logged and not rethrown, so the caller receives the list as
                // it stands instead of null.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            return techAnnoPathList;
        }

        /// <summary>
        ///  字符串转换成动态列表
        /// </summary>
        /// <param name="deviceTypeValuesPara"></param>
        /// <returns></returns>
        private List<string> GetDeviceTypeValuesList(string deviceTypeValuesPara)
        {
            var deviceTypeValuesList = new List<string>(100);

            // The split keeps empty entries, so "A,,B" gives three items, one of them "". The loop
            // below changes only the entries that contain a CRLF, removing it and trimming, so
            // "A,\r\n    B" becomes "A" and "B".
            deviceTypeValuesList = deviceTypeValuesPara.Split(new[] { ',' }).ToList();
            for (int i = 0; i < deviceTypeValuesList.Count; i++)
            {
                var deviceTypeStr = deviceTypeValuesList[i];
                if (deviceTypeStr.Contains("\r\n"))
                {
                    deviceTypeValuesList[i] = deviceTypeStr.Replace("\r\n", "").Trim();
                }
            }
            return deviceTypeValuesList;
        }

        /// <summary>
        ///  获取设备的版本
        /// </summary>
        /// <param name="versionInfo"></param>
        /// <returns></returns>
        public string GetDeviceVersion(string versionInfo)
        {
            // Reads a version string from "display version" output in one of two forms. The
            // Comware form gives "CMW" + version + "-" + release token; otherwise the text after
            // "Product Version" is used. An empty result, or any exception, is logged, and the
            // throw helper is called with ERROR_CODE_GET_DEVICE_VERSION_FAIL.
            try
            {
                string version = "";
                Regex patternComwareVersion = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)",RegexOptions.IgnoreCase);
                Match matchComwareVersion;
            
                    var matchver = patternComwareVersion.Match(versionInfo).Success;
                    if (matchver)
                    {
                        Regex getComwareVersion =
                            new Regex(
                                @"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright",
                                RegexOptions.Multiline);
                        versionInfo = versionInfo.Replace("\n", "");
                        versionInfo = versionInfo.Replace("\r", "");
                        if (getComwareVersion.IsMatch(versionInfo))
                        {
                            version += "CMW" + getComwareVersion.Match(versionInfo).Groups[1] + "-" +
                                       getComwareVersion.Match(versionInfo).Groups[3];
                        }

                    }
                    else //fix 非计数地方软件版本存放的格式处理
                    {
                      
                                // Fallback for output without a Comware line. The first line
                                // containing "Product Version" supplies the rest of that line, and
                                // Trim removes the leftover CR. For example, "  Product Version
                                // 1.2.3\r\n" gives "1.2.3".
                                matchComwareVersion =
                                    new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline).Match(versionInfo);
                                if (matchComwareVersion.Success)
                                {
                                    GroupCollection groupCollection = matchComwareVersion.Groups;
                                    version = groupCollection[1].ToString().Trim();

                                }
                          
                    }
                    // Also catches the case where the Comware line exists but the detailed pattern
                    // did not match, since version is then still empty.
                    if (version == "")
                    {
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                    }

                    return version;

              
            }
            catch (Exception exception)
            {
                // The catch also receives the exception raised for an empty version. Either way it
                // logs the details and calls the throw helper with the same version-failure code.
                Lgr.Error(exception.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL);
                return null;
            }
        }

        #region 解析收集命令
        /// <summary>
        /// 获得命令行执行信息：从TXT脚本里获得要执行的命令
        /// </summary>
        /// <param name="exeCmdList">要执行的命令列表,为CmdList1</param>
        /// <param name="cmdListTxt"></param>
        /// <param name="dc"></param>
        private string GetCollectionCmdInfo(string exeCmdList, string cmdListTXT, NewDeviceCommunication dc, Dictionary<string, List> dicPara,
    BackgroundWorker currentWorker , DoWorkEventArgs eventArgs)
        {
            // Reads the command-list resource and picks the section between [name_begin] and
            // [name_end], using CmdList1 when the name is blank. Each line's text inside braces is
            // one command: "sleep interval N" pauses, @@key@@ and ##key## expand over the values
            // in dicPara, and anything else runs once. Each run adds a ===-framed header plus its
            // output with LF turned into CRLF. Cancellation is checked before device work and
            // sleeps, and then "quickStop" is returned.
            try
            {
                string strSendCmd = string.Empty;
                string strMatchCmd = string.Empty;
                string cmdArr;
                Lgr.Info(string.Format("开始分析{0}文件", cmdListTXT));
                strSendCmd = InitScripts.instance.getFileContent(cmdListTXT);
                //匹配CmdlistX里面的之间的脚本
                if (string.IsNullOrWhiteSpace(exeCmdList))
                {
                    // Singleline lets (.*) span lines, and the greedy match runs from the first
                    // begin marker to the last end marker. exeCmdList goes into the pattern
                    // unescaped, so regex metacharacters in a section name act as regex syntax.
                    // When the markers are missing, the group is "" and the method returns "".
                    strMatchCmd = Regex.Match(strSendCmd, @"\[CmdList1_begin\]" + "(.*)" + @"\[CmdList1_end\]",
                        RegexOptions.Singleline).Groups[1].Value;
                }
                else
                {
                    strMatchCmd = Regex.Match(strSendCmd,
                        @"\[" + exeCmdList + @"_begin\]" + "(.*)" + @"\[" + exeCmdList + @"_end\]",
                        RegexOptions.Singleline).Groups[1].Value;
                }

                // ".+" yields one match per line because the dot does not match LF. A trailing CR
                // stays in each match but is trimmed away later.
                var matchCmdCollection = Regex.Matches(strMatchCmd, @".+");

                cmdArr = string.Empty;

                foreach (Match val in matchCmdCollection)
                {
                    if (val.Value.Trim() == "")
                    {
                        continue;
                    }
                    // The greedy brace pattern takes text from the first "{" to the last "}", so
                    // "{a} {b}" gives "a} {b". Lines without braces give "" and are skipped.
                    var cmd = Regex.Match(val.Value, @"\{(?<cmd>.*)\}").Groups["cmd"].Value.Trim();
                    if (cmd == "")
                    {
                        continue;
                    }
                    else
                    {
                        if (Regex.IsMatch(cmd, @"sleep\s+interval\s+(\d+)"))
                        {
                            if (currentWorker.CancellationPending)
                            {
                                eventArgs.Cancel = true;
                                return "quickStop";
                            }
                            var intervalTime = Regex.Match(cmd, @"sleep\s+interval\s+(\d+)").Groups[1].Value.Trim();
                            // The number is in seconds, so "sleep interval 5" pauses for 5000 ms.
                            // int.Parse throws for digit strings outside the Int32 range, and that
                            // error ends the whole collection through the catch below.
                            var intervalMs = int.Parse(intervalTime) * 1000;
                            System.Threading.Thread.Sleep(intervalMs);
                        }
                        else if (Regex.IsMatch(cmd, @"@@.*@@"))
                        {
                            // The key is the whole span from the first "@@" to the last "@@",
                            // markers included, and must equal a dictionary key exactly. For
                            // example, "display port @@p@@" with dicPara["@@p@@"] = ["A","B"] runs
                            // "display port A" and then "display port B", each with its own
                            // header.
                            var senStr = Regex.Match(cmd, @"@@.*@@").Value.Trim();
                            if (dicPara.ContainsKey(senStr))
                            {
                                var list = dicPara[senStr];
                                for (var i = 0; i < list.Count; i++)
                                {
                                    if (currentWorker.CancellationPending)
                                    {
                                        eventArgs.Cancel = true;
                                        return "quickStop";
                                    }
                                        cmdArr = cmdArr + @"======================" +
                                                 cmd.Replace(senStr, list[i].ToString().Trim()) +
                                                 @"=============================" + "\r\n";
                                        cmdArr = cmdArr +
                                                 RazorPreCommandStr(dc, cmd.Replace(senStr, list[i].ToString().Trim()),
                                                     true).Replace("\n", "\r\n") +
                                                 "\r\n\r\n\r\n";                    
                                }
                            }
                            else
                            {
                                // A placeholder with no dictionary entry ends the whole run. The
                                // catch below rethrows, and CollectionSwitchData then discards the
                                // text collected so far.
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                        else if (Regex.IsMatch(cmd, @"##.*##"))
                        {
                            var senStr = Regex.Match(cmd, @"##.*##").Value.Trim();
                            if (dicPara.ContainsKey(senStr))
                            {
                                var list = dicPara[senStr];
                                for (var i = 0; i < list.Count; i++)
                                {
                                    if (currentWorker.CancellationPending)
                                    {
                                        eventArgs.Cancel = true;
                                        return "quickStop";
                                    }
                                        cmdArr = cmdArr + @"======================" +
                                                 cmd.Replace(senStr, list[i].ToString().Trim()) +
                                                 @"=============================" + "\r\n";
                                        cmdArr = cmdArr +
                                                 RazorPreCommandStr(dc, cmd.Replace(senStr, list[i].ToString().Trim()),
                                                     true).Replace("\n", "\r\n") +
                                                 "\r\n\r\n\r\n";
                                    }
                              }
                            else
                            {
                                throw new Exception("解析CmdList.txt文件出错");
                            }
                        }
                        else
                        {
                            // For a plain command, the header is added before the cancellation
                            // check, unlike the placeholder loops. The command's view prefix is
                            // handled inside RazorPreCommandStr.
                            cmdArr = cmdArr + @"======================" + cmd + @"=============================" + "\r\n";
                            if (currentWorker.CancellationPending)
                            {
                                eventArgs.Cancel = true;
                                return "quickStop";
                            }
                            cmdArr = cmdArr + RazorPreCommandStr(dc, cmd, true).Replace("\n", "\r\n") + "\r\n\r\n\r\n";
                        }
                    }
                }

                return cmdArr;
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
                throw;
            }
        }

        /// <summary>
        /// 交换机版本升级获得交换机命令行信息
        /// </summary>
        /// <param name="exeCmdList"></param>
        /// <param name="cmdListTxt"></param>
        /// <param name="dc"></param>
        /// <param name="dicPara"></param>
        private string GetCollectionCmdInfo(string exeCmdList, string cmdListTXT, NewDeviceCommunication dc, Dictionary<string, List> dicPara)
        {
            // Same section selection, placeholder expansion and output format as the overload
            // above, but with no worker. Sleeps and command loops therefore always run to
            // completion or failure and cannot be cancelled.
            try
            {
                string strSendCmd = string.Empty;
                string strMatchCmd = string.Empty;
                string cmdArr;
                Lgr.Info(string.Format("开始分析{0}文件", cmdListTXT));
                strSendCmd = InitScripts.instance.getFileContent(cmdListTXT);
                //匹配CmdlistX里面的之间的脚本
                if (string.IsNullOrWhiteSpace(exeCmdList))
                {
                    strMatchCmd = Regex.Match(strSendCmd, @"\[CmdList1_begin\]" + "(.*)" + @"\[CmdList1_end\]",
                        RegexOptions.Singleline).Groups[1].Value;
                }
                else
                {
                    strMatchCmd = Regex.Match(strSendCmd,
                        @"\[" + exeCmdList + @"_begin\]" + "(.*)" + @"\[" + exeCmdList + @"_end\]",
                        RegexOptions.Singleline).Groups[1].Value;
                }

                var matchCmdCollection = Regex.Matches(strMatchCmd, @".+");

                cmdArr = string.Empty;

                foreach (Match val in matchCmdCollection)
                {
                    if (val.Value.Trim() == "")
                    {
                        continue;
                    }
                    var cmd = Regex.Match(val.Value, @"\{(?<cmd>.*)\}").Groups["cmd"].Value.Trim();
                    if (cmd == "")
                    {
                        continue;
                    }
                    else
                    {
                        if (Regex.IsMatch(cmd, @"sleep\s+interval\s+(\d+)"))
                        {
                            var intervalTime = Regex.Match(cmd, @"sleep\s+interval\s+(\d+)").Groups[1].Value.Trim();
                            var intervalMs = int.Parse(intervalTime) * 1000;
                            System.Threading.Thread.Sleep(intervalMs);
                        }
                        else if (Regex.IsMatch(cmd, @"@@.*@@"))
                        {
                            var senStr = Regex.Match(cmd, @"@@.*@@").Value.Trim();
                            if (dicPara.ContainsKey(senStr))
                            {
                                var list = dicPara[senStr];
                                for (var i = 0; i < list.Count; i++)
                                {
                                    cmdArr = cmdArr + @"======================" +
                                             cmd.Replace(senStr, list[i].ToString().Trim()) +
                                             @"=============================" + "\r\n";
                                    cmdArr = cmdArr +
                                             RazorPreCommandStr(dc, cmd.Replace(senStr, list[i].ToString().Trim()),
                                                 true).Replace("\n", "\r\n") +
                                             "\r\n\r\n\r\n";
                                }
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                        else if (Regex.IsMatch(cmd, @"##.*##"))
                        {
                            var senStr = Regex.Match(cmd, @"##.*##").Value.Trim();
                            if (dicPara.ContainsKey(senStr))
                            {
                                var list = dicPara[senStr];
                                for (var i = 0; i < list.Count; i++)
                                {
                                    cmdArr = cmdArr + @"======================" +
                                             cmd.Replace(senStr, list[i].ToString().Trim()) +
                                             @"=============================" + "\r\n";
                                    cmdArr = cmdArr +
                                             RazorPreCommandStr(dc, cmd.Replace(senStr, list[i].ToString().Trim()),
                                                 true).Replace("\n", "\r\n") +
                                             "\r\n\r\n\r\n";
                                }
                            }
                            else
                            {
                                throw new Exception("解析CmdList.txt文件出错");
                            }
                        }
                        else
                        {
                            cmdArr = cmdArr + @"======================" + cmd + @"=============================" + "\r\n";
                            cmdArr = cmdArr + RazorPreCommandStr(dc, cmd, true).Replace("\n", "\r\n") + "\r\n\r\n\r\n";
                        }
                    }
                }

                return cmdArr;
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
                throw;
            }
        }

        #endregion

        #region  解析命令格式
        /// <summary>
        /// 处理preconditon txt里的每一行的命令格式要求
        /// 不需要带上井号分割
        /// </summary>
        /// <param name="deviceCommuniaction">  </param>
        /// <param name="preCommandStr">命令</param>
        /// <param name="isExtention"></param>
        /// <returns></returns>
        private string RazorPreCommandStr(NewDeviceCommunication deviceCommuniaction, string preCommandStrPara, bool isExtention = false)
        {
            // Separates an optional view prefix and an optional "@valueScope=[min,max]" range from
            // the command, switches to the requested CLI view, runs the command through
            // GetEchoInfoForCommandStr, and sends "return" after any view other than user or
            // default. Every call shown passes true for isExtention.
            string resultStr = string.Empty;
            try
            {
                if (deviceCommuniaction == null)
                {
                    // A missing session is raised as ArgumentNullException, which the catch below
                    // logs and rethrows.
                    throw new ArgumentNullException();
                }
                string cmdView = string.Empty;
                string dynamicCommandStr = string.Empty;
                var strList = new List<string>();
                //preConditionTxt
                if (isExtention)
                {
                    // Extension form: "_view sys display clock" gives viewType "_view sys" and cmd
                    // "display clock". "_view" is found anywhere in the string. If the regex still
                    // does not match, both strings stay empty and an empty command is sent in the
                    // current view.
                    if (preCommandStrPara.Contains(@"_view"))
                    {
                        //  _view user  & display error-down packet statistics in the last hour
                        var materches = Regex.Match(preCommandStrPara, @"(?<viewType>_view\s+\w+)\s+(?<cmd>.*)");
                        dynamicCommandStr = materches.Groups["cmd"].Value.Trim();
                        cmdView = materches.Groups["viewType"].Value.Trim();
                    }
                    else
                    {
                        dynamicCommandStr = preCommandStrPara;
                    }
                }
                else //commandList.txt
                {
                    // CommandList form: "_view sys | {display clock}" becomes "_view sys :
                    // {display clock}". The left part is the view and the braces are stripped from
                    // the right. A command that itself contains ":" splits into more than two
                    // parts, which leaves dynamicCommandStr empty.
                    if (preCommandStrPara.Contains(@"| {"))
                    {

                        preCommandStrPara = preCommandStrPara.Replace(@"| {", @": {");
                        strList = preCommandStrPara.Split(':').ToList();
                        if (strList.Count == 2)
                        {
                            cmdView = strList[0].Trim();
                            dynamicCommandStr = strList[1].Replace(@"{", "").Replace(@"}", "").Trim();
                        }
                    }
                    else
                    {
                        dynamicCommandStr = preCommandStrPara;
                    }
                }
                // "@valueScope = [1, 3] display slot @value" gives min 1, max 3 and the command
                // "display slot @value". The "s*" in the pattern matches only literal "s"
                // characters. With no range prefix, min and max both stay 0.
                var pattern = new Regex(@"^@valueScope\s*\=\s*s*\[(\d+),\s*(\d+)\](.+)$", RegexOptions.IgnoreCase);
                var match = pattern.Match(dynamicCommandStr);
                var minNum = 0;
                var maxNum = 0;
                var dynamicCmd = string.Empty;
                if (match.Success)
                {
                    var materches = match.Groups;
                    minNum = Convert.ToInt32(materches[1].Value.Trim());
                    maxNum = Convert.ToInt32(materches[2].Value.Trim());
                    dynamicCmd = materches[3].Value.Trim();
                }
                else
                {
                    dynamicCmd = dynamicCommandStr;
                }
                //支持多种视图模式: 
                switch (cmdView)
                {
                    case userView:

                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);

                        break;
                    case sysView:

                        // System view is entered before the command and left with "return". If the
                        // command throws, "return" is not sent and the exception propagates with
                        // the session still in system view.
                        deviceCommuniaction.ExecCmd("system-view");
                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return");
                        break;
                    case hideView:

                        deviceCommuniaction.ExecCmd("system-view");
                        // Hidden, diagnostic and probe views are reached from system view with one
                        // extra command each, and a single "return" afterwards.
                        deviceCommuniaction.ExecCmd("_hidecmd");
                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return");

                        break;
                    case diagView:

                        deviceCommuniaction.ExecCmd("system-view");
                        deviceCommuniaction.ExecCmd("en_diag");
                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return");

                        break;
                    case probeView:

                        deviceCommuniaction.ExecCmd("system-view");
                        deviceCommuniaction.ExecCmd("probe");
                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return");

                        break;
                    default:
                        // An empty or unrecognized view token runs the command in the current view
                        // without any "return".
                        resultStr = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCmd, minNum, maxNum);
                        break;
                }
                return resultStr;
            }
            catch (Exception evleliaAppException)
            {
                Lgr.Error(evleliaAppException.ToString());
                throw;
            }
        }

        /// <summary>
        ///  设备动态命令的获取回显信息
        /// </summary>
        /// <param name="dynamicCommandPara"></param>
        /// <param name="minNumPara"> </param>
        /// <param name="maxNumPara"> </param>
        /// <returns></returns>
        private string GetEchoInfoForCommandStr(NewDeviceCommunication deviceCommuniaction, string dynamicCommandPara, int minNumPara,
            int maxNumPara)
        {
            // Runs one command, or one command per number in a range, and returns the device
            // output.
            string echoInfo = string.Empty;
            StringBuilder sb = new StringBuilder();
            string echoInfoTemp = string.Empty;
            string dynamicCmdBackup = string.Empty;

            // Commands without "@value" run exactly once, and their output is returned as is.
            if (!dynamicCommandPara.Contains(@"@value"))
            {
                Lgr.Info(string.Format("开始执行命令：{0}", dynamicCommandPara));
                echoInfo = deviceCommuniaction.ExecCmd(dynamicCommandPara);
                Lgr.Info(string.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, echoInfo));
            }
            else
            {
                // Every "@value" is removed, and the loop number is appended to the end of the
                // command, wherever the token stood. For example, "display slot @value" with range
                // [1,3] runs "display slot 1", "display slot 2" and "display slot 3".
                dynamicCmdBackup = dynamicCommandPara.Replace(@"@value", "");
                // If min exceeds max, the loop does not run and "" is returned. Without a range
                // prefix, min and max are 0, so the command runs once with "0" appended.
                for (var i = minNumPara; i <= maxNumPara; i++)
                {
                    dynamicCommandPara = (dynamicCmdBackup + i.ToString()).Trim();
                    Lgr.Info(string.Format("开始执行命令：{0}", dynamicCommandPara));
                    echoInfoTemp = deviceCommuniaction.ExecCmd(dynamicCommandPara);
                    Lgr.Info(string.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, echoInfoTemp));
                    sb.AppendLine(echoInfoTemp);
                }
                // Each output is appended followed by a line break, in loop order.
                echoInfo = sb.ToString();
                // The final log names only the last command run, together with the combined
                // output.
                Lgr.Info(string.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, echoInfo));
            }
            return echoInfo;
        }
        #endregion
    }
}
