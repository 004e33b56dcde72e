/*
 * Runs the first step of the link check. It reserves the chosen device, either a stored Device or
 * one typed into a NewTempDeviceViewModel, with the resource service and logs in through
 * NewDeviceCommunication. It then runs the precondition check and, if that passes, adds the device
 * to the list and updates the step display through the dispatcher. Whatever the outcome, the
 * finally block logs the session out and releases the reservation. The two loginDevice overloads
 * turn stored or typed-in connection settings, proxies included, into a communication
 * configuration and return either a logged-in session or null. Helpers read the version and type,
 * the interface brief and the CPU and memory fitness over an open session, and a callback applies
 * edits to the device list.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils.Secret;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Evlelia.DeviceCommuniactionModule;
using log4net;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region 外部调用功能方法

        /// <summary>
        /// 选择并添加设备
        /// </summary>
        /// <param name="ob">选择的设备</param>
        public void ExecuteOneStep(object ob)
        {
            // Declared outside the try so the finally block can log out and release the
            // reservation whichever path ran.
            NewDeviceCommunication communication = null;
            object devId=null;
            List<string> interfaceBriefList = null;
            // Marks a device selection in progress; it is cleared on each early return and again
            // in finally.
            isSelectDevice = true;

            try
            {
                // Dispatcher.Invoke runs the display updates synchronously on the UI thread, so
                // this method can itself run on a worker thread; the step is shown as running
                // before any work starts.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.StepOneResult = StepFlowStatisticsEnum.Run;
                    this.StepOneRunString = "正在连接设备...";
                }));


                // A stored Device comes from the site; any other argument is treated as a
                // NewTempDeviceViewModel.
                if (ob is Device)//站点的设备
                {
                    Device device = ob as Device;
                    if (device != null)
                    {
                        // A fresh object serves as the reservation key, so the finally block can
                        // release exactly this reservation.
                        devId = new object();
                        ResDevice resDevice = new ResDevice(device, devId, ResUsageType.AllOps, string.Format(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_oneStep"),device.CompositeName));
                        string errMesg = "";
                        // TryAddRes reserves the device for all operations. If it fails, errMesg
                        // carries the reason, which becomes the step-one failure text.
                        if (_resService.TryAddRes(resDevice, ref errMesg))
                        {
                            // Sets the flag before login so a stored device is never handled as a
                            // temporary one.
                            device.IsTempDevice = false;
                            // loginDevice returns null on any login failure instead of throwing,
                            // so this null check is the only failure signal.
                            communication = this.loginDevice(device);

                            if (communication == null)
                            {
                                Lgr.Info(string.Format("{0}设备连接失败", device.DeviceName));

                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                    this.StepOneFailString = "设备连接失败";
                                    this.StepPreconditonEnabled = true;
                                }));
                                isSelectDevice = false;
                                // Returning here still runs finally, which releases the
                                // reservation.
                                return;
                            }
                            else
                            {
                                // The device is added only when the precondition check passes; the
                                // check also fills interfaceBriefList, which is stored with the
                                // device. When the check fails, this method sets no step-one
                                // result.
                                if (CheckDevicePreConditon(communication, device, out interfaceBriefList))
                                {
                                    AddToDeviceList(device, interfaceBriefList);
                                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // On success, steps two and three are reset to disabled
                                        // and collapsed, so a newly added device restarts the
                                        // later steps, and the next action is enabled.
                                        this.StepOneResult = StepFlowStatisticsEnum.Success;
                                        this.StepOneSuccessString = "添加设备成功";
                                        this.StepTwoEnabled = false;
                                        this.ShallExpandStepTwo = false;
                                        this.StepThreeEnabled = false;
                                        this.ShallExpandStepThree = false;
                                        this.IsNextEnable = true;
                                        this.IsStopLink = false;
                                        this.IsCheckResult = false;
                                    }));
                                }
                            }
                        }
                        else
                        {

                            Lgr.Info(errMesg);
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                this.StepPreconditonEnabled = true;
                                this.StepOneFailString = errMesg;
                            }));
                        }
                    }
                }
                else//临时设备
                {
                    // If ob is neither a Device nor a NewTempDeviceViewModel, this cast gives
                    // null. The next line then throws NullReferenceException, which the general
                    // catch turns into a step-one failure with devId still null.
                    NewTempDeviceViewModel newTempDevViewModel = ob as NewTempDeviceViewModel;

                    // Builds the temporary Device from the typed-in name and from the result
                    // device's address, login mode and flags, then marks it as temporary.
                    Device device = new Device(-20, -20, newTempDevViewModel.DeviceName, newTempDevViewModel.ResultDevice.IP, newTempDevViewModel.ResultDevice.LoginMode, newTempDevViewModel.ResultDevice.ProxyEnabled, newTempDevViewModel.ResultDevice.AdminAccessEnabled, DateTime.Now, 1, false, false);
                    device.IsTempDevice = true;
                    devId = new object();
                    ResBase resDevice = null;
                    // A serial connection is reserved by its port, so two temporary devices on the
                    // same port conflict; other connection types are reserved by device.
                    if (device.ConnectionType == ConnectionType.Com)
                    {
                        resDevice = new ResDeviceCom(newTempDevViewModel.ComVm.Port, devId, ResUsageType.AllOps, string.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.TROUBLESHOOT_ONESTEP), string.Format("{0}({1})", device.DeviceName, newTempDevViewModel.ComVm.Port)));
                    }
                    else
                    {
                        resDevice = new ResDevice(device, devId, ResUsageType.AllOps, string.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.TROUBLESHOOT_ONESTEP), device.CompositeName));
                    }

                    string errMesg = "";
                    if (_resService.TryAddRes(resDevice, ref errMesg))
                    {
                        // Uses the view-model overload because the typed-in credentials and
                        // proxies live on the view model, not on the Device built above.
                        communication = this.loginDevice(newTempDevViewModel);

                        if (communication == null)
                        {
                            Lgr.Info(string.Format("{0}设备连接失败", device.DeviceName));

                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                this.StepOneFailString = "设备连接失败";
                                this.StepPreconditonEnabled = true;
                            }));

                            isSelectDevice = false;
                            return;
                        }
                        else
                        {
                            if (CheckDevicePreConditon(communication, device, out interfaceBriefList))
                            {
                                AddToDeviceList(device, interfaceBriefList);
                                //添加临时设备登录信息
                                tempDevVM.SelectedConnectionType = newTempDevViewModel.SelectedConnectionType;
                                // After a successful check, new Telnet, SSH and console view
                                // models are created on tempDevVM and filled from the dialog's
                                // credentials, serial settings, address, port and flags.
                                tempDevVM.TelnetVm = new TelnetConnectionViewModel(null);
                                tempDevVM.TelnetVm.UserName = newTempDevViewModel.TelnetVm.UserName;
                                tempDevVM.TelnetVm.Password = newTempDevViewModel.TelnetVm.Password;
                                tempDevVM.TelnetVm.AdminPassword = newTempDevViewModel.TelnetVm.AdminPassword;
                                tempDevVM.SshVm = new SshConnectionViewModel(null);
                                tempDevVM.SshVm.UserName = newTempDevViewModel.SshVm.UserName;
                                tempDevVM.SshVm.Password = newTempDevViewModel.SshVm.Password;
                                tempDevVM.SshVm.AdminPassword = newTempDevViewModel.SshVm.AdminPassword;
                                tempDevVM.ComVm = new ConsoleConnectionViewModel(null);
                                tempDevVM.ComVm.Port = newTempDevViewModel.ComVm.Port;
                                tempDevVM.ComVm.SelectedBaudRate = newTempDevViewModel.ComVm.SelectedBaudRate;
                                tempDevVM.ComVm.SelectedDataBits = newTempDevViewModel.ComVm.SelectedDataBits;
                                tempDevVM.ComVm.SelectedParity = newTempDevViewModel.ComVm.SelectedParity;
                                tempDevVM.ComVm.SelectedStopBits = newTempDevViewModel.ComVm.SelectedStopBits;
                                tempDevVM.DevicePort = newTempDevViewModel.DevicePort;
                                tempDevVM.DeviceAddress = newTempDevViewModel.DeviceAddress;
                                tempDevVM.DeviceName = newTempDevViewModel.DeviceName;
                                tempDevVM.IsProxyEnabled = newTempDevViewModel.IsProxyEnabled;
                                tempDevVM.IsAdminEnable = newTempDevViewModel.IsAdminEnable;

                                // Each dialog proxy becomes a DeviceProxy with the same level,
                                // type, login mode, address, port and credentials, and this list
                                // seeds a new ProxiesViewModel.
                                List<DeviceProxy> deviceProxyList = new List<DeviceProxy>();
                                foreach (var item in newTempDevViewModel.ProxiesVm.ResultProxies)
                                {
                                    var dProxy = new DeviceProxy(-20, item.ProxyLevel, item.ProxyType, item.LoginMode, item.IP, item.Port, item.UserName, item.Password);
                                    deviceProxyList.Add(dProxy);
                                }
                                tempDevVM.ProxiesVm = new ProxiesViewModel(deviceProxyList, null);

                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.StepOneResult = StepFlowStatisticsEnum.Success;
                                    this.StepOneSuccessString = "添加设备成功";
                                    this.StepTwoEnabled = false;
                                    this.ShallExpandStepTwo = false;
                                    this.StepThreeEnabled = false;
                                    this.ShallExpandStepThree = false;
                                    this.IsNextEnable = true;
                                    this.IsStopLink = false;
                                    this.IsCheckResult = false;
                                }));

                            }
                        }
                    }
                    else
                    {
                        Lgr.Info(errMesg);
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.StepOneResult = StepFlowStatisticsEnum.Fail;
                            this.StepOneFailString = errMesg;
                            this.StepPreconditonEnabled = true;
                        }));
                    }
                }
                isSelectDevice = false;
            }
            catch (EvleliaException hmEx)
            {
                // An Evlelia exception shows its own message as the failure text and re-enables
                // the precondition step.
                Lgr.Error(hmEx.Message);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                    this.StepOneFailString = hmEx.Message;
                    this.StepPreconditonEnabled = true;

                }));
            }
            catch (EvleliaDeviceConnException hmDevEx)
            {
                // A device connection error is shown as the localized message for its error code,
                // filled in with the reason.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode), hmDevEx.Reason));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                    this.StepOneFailString = string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode), hmDevEx.Reason);
                    this.StepPreconditonEnabled = true;
                }));
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its message, but the user sees only a generic
                // failure text.
                Lgr.Error(string.Format("运行过程中出现异常现象{0}", ex.Message));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                    this.StepOneFailString = "运行过程中出现异常现象!!!";
                    this.StepPreconditonEnabled = true;

                }));
            }
            finally
            {
                // Logout runs after every path that produced a session, including a failed
                // precondition check. A device connection error during logout is only logged;
                // other exception types are not caught here.
                if (communication != null)
                {
                    try
                    {
                        communication.Logout();
                    }
                    catch (EvleliaDeviceConnException hmDevEx)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode), hmDevEx.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
                // Releases the reservation on every outcome, so the device is held only while this
                // step runs; a null devId means no reservation was attempted.
                this.deleteResouce(devId, string.Empty);
                this.IsPageEnable = true;
                isSelectDevice = false;
            }
        }

        /// <summary>
        /// 释放占用的设备资源
        /// </summary>
        /// <param name="devId">设备资源标识</param>
        /// <param name="devAPId">AP资源标识</param>
        private void deleteResouce(object devId, object devAPId)
        {
            // Releases each identifier only when it is non-null.
            if (devId != null)
            {
                _resService.DeleteRes(devId);
            }
            if (devAPId != null)
            {
                _resService.DeleteRes(devAPId);
            }
        }

        #endregion 外部调用功能方法

        #region 登录方法

        /// <summary>
        /// 根据链接方式，利用通信协议，登录设备。
        /// </summary>
        /// <param name="device">设备</param>
        /// <returns>通信类</returns>
        public NewDeviceCommunication loginDevice(Device device)
        {
            try
            {
                // Every setting starts as an empty string; a ConnectionType outside the switch
                // leaves them all empty, and login is still attempted with those values.
                string loginport = "";
                string username = "";
                string userpassword = "";
                string adminpassword = "";
                string protocoltype = "";
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        // For a serial connection the lowercased port name serves as both login
                        // port and protocol type, and the credentials and admin password stay
                        // empty.
                        loginport = device.ConnectionCom().Port.ToLower();
                        protocoltype = device.ConnectionCom().Port.ToLower();
                        username = "";
                        userpassword = "";
                        break;
                    case ConnectionType.Ssh:
                        // SSH and Telnet read the credentials, admin password and port from the
                        // device's matching connection record.
                        userpassword = device.ConnectionSsh().Password;
                        username = device.ConnectionSsh().UserName;
                        adminpassword = device.ConnectionSsh().AdminPassword;
                        loginport = device.ConnectionSsh().Port.ToString();
                        protocoltype = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        userpassword = device.ConnectionTelnet().Password;
                        username = device.ConnectionTelnet().UserName;
                        adminpassword = device.ConnectionTelnet().AdminPassword;
                        loginport = device.ConnectionTelnet().Port.ToString();
                        protocoltype = "telnet";
                        break;
                }

                DeviceCommunicationConfiguration deviceCommunicationCfg = new DeviceCommunicationConfiguration();

                deviceCommunicationCfg.SetLoginDeviceConfig
                (
                    loginport,
                    protocoltype,
                    device.DeviceAddress,
                    username,
                    userpassword
                );

                // A serial link also gets its baud rate, parity, data bits and stop bits.
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    deviceCommunicationCfg.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(),
                        device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                }

                NewDeviceCommunication devCommunication;
                // Proxies are used only when they are enabled and at least one exists; the proxy
                // count is set before the per-proxy entries.
                if (device.IsProxyEnable && device.DeviceProxies().Count > 0)
                {
                    DeviceCommunicationProxyConfiguration deviceProxy = new DeviceCommunicationProxyConfiguration();

                    deviceProxy.SetProxyNumber(device.DeviceProxies().Count);

                    foreach (var item in device.DeviceProxies())
                    {
                        // The proxy login type is passed lowercased, and the stored proxy password
                        // is passed as stored.
                        deviceProxy.SetProxyConfig
                        (
                            item.ProxyLevel,
                            item.LoginType.ToString().ToLower(),
                            item.ProxyAddress,
                            item.ProxyPort.ToString(),
                            item.ProxyUsername,
                            item.ProxyPassword,
                            item.ProxyType.ToString()
                        );
                    }

                    devCommunication = new NewDeviceCommunication(deviceCommunicationCfg, deviceProxy);
                }
                else
                {
                    devCommunication = new NewDeviceCommunication(deviceCommunicationCfg, null);
                }

                // A login result other than LOGIN_SUCCESS goes to the helper with
                // LOGIN_DEVICE_FAILED; the catches below log whatever exception results, and the
                // method returns null.
                if (devCommunication.Login() != NewDeviceCommunication.DeviceCommunicationEnum.LOGIN_SUCCESS)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED);
                }

                // A failed elevation is only logged and the session is still returned. An
                // exception during elevation logs the session out and is rethrown, so the outer
                // catches log it and the method returns null.
                if (device.IsAdminAccessEnable)
                {
                    try
                    {
                        if (devCommunication.GetLevel3Privilege(adminpassword) != NewDeviceCommunication.DeviceCommunicationEnum.LOGIN_SUCCESS)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        }
                    }
                    catch
                    {
                        try
                        {
                            devCommunication.Logout();
                        }
                        catch (Exception logoutEx)
                        {
                            Lgr.Error(logoutEx.ToString());
                        }
                        throw;
                    }
                }
                return devCommunication;
            }
            catch (EvleliaDeviceConnException hmDevEx)
            {
                // Every exception ends in one of these catches with a log entry and a null result,
                // so callers must check for null.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode), hmDevEx.Reason));
            }
            catch (EvleliaException hmEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmEx.ErrorCode)));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 根据链接方式，利用通信协议，登录设备。
        /// </summary>
        /// <param name="vm">设备界面类</param>
        /// <returns>通信类</returns>
        public NewDeviceCommunication loginDevice(NewTempDeviceViewModel vm)
        {
            try
            {
                string loginport = "";
                string username = "";
                string userpassword = "";
                string adminpassword = "";
                string protocoltype = "";
                // Matches the connection type case-insensitively; SSH and Telnet use the typed-in
                // DevicePort rather than a stored port.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        loginport = vm.ComVm.Port.ToLower();
                        protocoltype = vm.ComVm.Port.ToLower();
                        username = "";
                        userpassword = "";
                        break;
                    case "ssh":
                        userpassword = vm.SshVm.Password;
                        username = vm.SshVm.UserName;
                        adminpassword = vm.SshVm.AdminPassword;
                        loginport = vm.DevicePort;
                        protocoltype = "ssh";
                        break;
                    case "telnet":
                        userpassword = vm.TelnetVm.Password;
                        username = vm.TelnetVm.UserName;
                        adminpassword = vm.TelnetVm.AdminPassword;
                        loginport = vm.DevicePort;
                        protocoltype = "telnet";
                        break;
                }

                DeviceCommunicationConfiguration deviceCommunicationCfg = new DeviceCommunicationConfiguration();

                // The typed-in address is trimmed of surrounding whitespace before use.
                deviceCommunicationCfg.SetLoginDeviceConfig
                (
                    loginport,
                    protocoltype,
                    vm.DeviceAddress.Trim(),
                    username,
                    userpassword
                );

                if (vm.SelectedConnectionType.ToLower().Equals("com"))
                {
                    // Serial settings are passed as the strings selected in the dialog.
                    deviceCommunicationCfg.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity,
                    vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
                }

                NewDeviceCommunication devCommunication;
                if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                {
                    DeviceCommunicationProxyConfiguration deviceProxy = new DeviceCommunicationProxyConfiguration();

                    deviceProxy.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);

                    foreach (var item in vm.ProxiesVm.ResultProxies)
                    {
                        // Proxy login mode and type are stored in short form and mapped to their
                        // enums first, and each proxy password is decrypted with
                        // DecryptPasswordStr before use, which the Device overload does not do.
                        deviceProxy.SetProxyConfig
                        (
                            item.ProxyLevel,
                            item.LoginMode.MapProxyLoginModeShortToEnum().ToString().ToLower(),
                            item.IP,
                            item.Port.ToString(),
                            item.UserName,
                            item.Password.DecryptPasswordStr(),
                            item.ProxyType.MapProxyTypeShortToEnum().ToString()
                        );
                    }

                    devCommunication = new NewDeviceCommunication(deviceCommunicationCfg, deviceProxy);
                }
                else
                {
                    devCommunication = new NewDeviceCommunication(deviceCommunicationCfg, null);
                }

                // Login, elevation and error handling follow the Device overload: a non-success
                // result or any exception yields null.
                if (devCommunication.Login() != NewDeviceCommunication.DeviceCommunicationEnum.LOGIN_SUCCESS)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED);
                }

                if (vm.IsAdminEnable)
                {
                    try
                    {
                        if (devCommunication.GetLevel3Privilege(adminpassword) != NewDeviceCommunication.DeviceCommunicationEnum.LOGIN_SUCCESS)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        }
                    }
                    catch
                    {
                        try
                        {
                            devCommunication.Logout();
                        }
                        catch (Exception logoutEx)
                        {
                            Lgr.Error(logoutEx.ToString());
                        }
                        throw;
                    }
                }
                return devCommunication;
            }
            catch (EvleliaDeviceConnException hmDevEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode), hmDevEx.Reason));
            }
            catch (EvleliaException hmEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmEx.ErrorCode)));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// 选择添加的设备ID
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }
        #endregion
        //接收修改设备信息的回调函数
        private void WinClose(string[] str)
        {
            // Expects the name, address and type label at indices 0, 1 and 2; an array shorter
            // than three throws IndexOutOfRangeException.
            DeviceType deviceType = StrToDeviceType(str[2]);
            string deviceName = str[0];
            string deviceAddress = str[1];
            // Updates every list entry whose DeviceId equals _editDeviceId, not just the first,
            // and keeps the raw label in DeviceTypeStr beside the mapped type.
            foreach (var dev in ListBoxDataList)
            {
                if (dev.DeviceId == _editDeviceId)
                {
                    dev.DeviceType = deviceType;
                    dev.DeviceName = deviceName;
                    dev.DeviceAddress = deviceAddress;
                    dev.DeviceTypeStr = str[2];
                }
            }
        }

        //设备类型的
        public DeviceType StrToDeviceType(string type)
        {
            // Maps four fixed type labels to Route, Switch, Wlan and Security; any other value,
            // null included, falls through to Other.
            DeviceType deviceType = DeviceType.Other;
            switch (type)
            {
                case "路由器":
                    deviceType = DeviceType.Route;
                    break;
                case "交换机":
                    deviceType = DeviceType.Switch;
                    break;
                case "无线":
                    deviceType = DeviceType.Wlan;
                    break;
                case "安全":
                    deviceType = DeviceType.Security;
                    break;
                default:
                    deviceType = DeviceType.Other;
                    break;
            }
            return deviceType;
        }

        #region 记录用户进入该功能时间的代码块

        /// <summary>
        /// 记录用户进入该功能时间的线程函数
        /// </summary>
        private void UserDataRecordThread()
        {
            // Records entry into this module under the module ID looked up by name, with the
            // account and version taken from Constants.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("链路检查"), "null", Constants.CURR_VERSION);
        }

        #endregion 记录用户进入该功能时间的代码块

        #region 获取设备设备类型和操作系统版本
        /// <summary>
        /// 登录设备并且将Device的DeviceTypeAndVersion属性设置为设备操作系统类型和操作系统版本
        /// </summary>
        /// <param name="oDevice"></param>
        private void GetTypeAndVersion(Device oDevice, NewDeviceCommunication deviceCommuniactionPara)
        {
            try
            {   
                // Queries only a live connection; when the connection is down, the error is logged
                // and the device is left unchanged.
                bool state= deviceCommuniactionPara.GetConnectionState();
                if (state)
                {
                    string resultStr = deviceCommuniactionPara.ExecCmd("display version", 20);
                    Lgr.Info(string.Format("display version的回显信息:{0}", resultStr));
                    // Index 0 of the parsed result is taken as the version and index 1 as the
                    // type.
                    var resultList = _analysisEcoService.GetDeviceTypeAndVersion(resultStr);
                    // If either value is missing, the device gets link state 1 and a localized
                    // failure description instead of a type and version. A result with fewer than
                    // two entries throws and lands in the general catch.
                    if (resultList[0]==null|| resultList[1] == null)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD));
                        oDevice.DeviceLinkState = 1;
                        oDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_failedToGetVersionTypeTip");
                    }
                    else
                    {
                        oDevice.DeviceTechAnnoVersion = resultList[0];
                        oDevice.DeviceTechAnnoType = resultList[1];
                        Lgr.Info(string.Format("Version和Type的信息:{0},{1}",resultList[0], resultList[1]));
                    }
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                }
            }
            catch (EvleliaException hmEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmEx.ErrorCode)));
                // Evlelia exceptions are rethrown after logging; connection errors and other
                // exceptions are replaced by GET_DEVICE_TYPE_VERSION_FAILD through the helper.
                throw hmEx;
            }
            catch (EvleliaDeviceConnException hmDeviceEx)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDeviceEx.ErrorCode, hmDeviceEx.Reason)));
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD);
            }
        }
        #endregion

        #region 获取设备的适用情况
        //检查操作系统以及型号的兼容情况
        private bool CheckVersion(string deviceVersion,string deviceType)
        {
            try
            {
                // Only a version string containing version 5.20, with either a lower- or
                // upper-case V, can pass; any other version returns false without looking at the
                // type.
                if (deviceVersion.Contains("version 5.20")|| deviceVersion.Contains("Version 5.20"))
                {

                    string[] S3L5500 = { "S5500-34C-HI", "S5500-58C-HI", "S5500-34F-HI", "S5500-34C-PWR-HI", "S5500-58C-PWR-HI", "S5500-28SC-HI", "S5500-52SC-HI" };
                    string[] S5L5800 = { "CE3000-34C", "CE3000-58C", "CE3000-32F-EI", "S5800-60C-PWR", "S5800-56C", "S5800-56C-PWR", "S5800-32C", "S5800-32C-PWR", "S5800-32F", "S5800-54S", "S5820X-26S", "S5820X-28S", "S5820X-28C", "S5830-52SC", "S5830-106S" };
                    string[] S7500 = { "S7502E", "S7503E-S", "S7503E", "S7506E-S", "S7506E-V", "S7506E", "S7510E", "S7508E-X" };
                    string[] S7600 = { "S7602-S", "S7603-S", "S7603", "S7606-S", "S7606-V", "S7606", "S7610", "WX6103E", "WX6108E", "WX6112E", "WX7306", "WX7310", "S7604-X", "S7608-X", "S7608-XV", "S7612-X" };
                    string[] S10500 = { "S10504", "S10508", "S10508-V", "S10512" };
                    // Upper-cases the type and looks it up in each model list in turn, returning
                    // true on the first match; for example, s7506e becomes S7506E and is found in
                    // the third list.
                    string[][] All = { S3L5500, S5L5800, S7500, S7600, S10500 };
                    if (All[0].Contains(deviceType.ToUpper()))
                    {
                        return true;
                    }
                    else if (All[1].Contains(deviceType.ToUpper()))
                    {
                        return true;
                    }
                    else if (All[2].Contains(deviceType.ToUpper()))
                    {
                        return true;
                    }
                    else if (All[3].Contains(deviceType.ToUpper()))
                    {
                        return true;
                    }
                    else if (All[4].Contains(deviceType.ToUpper()))
                    {
                        return true;
                    }
                  
                }
                return false;
            }
            catch (Exception e)
            {
                // A null version or type throws NullReferenceException inside the try, and that
                // exception is rethrown to the caller.
                throw e;
            }
        }
        //根据设备指标是否影响使用，判断该设备是否可用
        private int CheckDeviceApplicableState(NewDeviceCommunication deviceCommuniactionPara, Device devicePara, string scriptPath)
        {
            Lgr.Info(string.Format("开始检查设备{0}的适用状态...", devicePara.CompositeName));
            // The result codes are 0 for a device that is down, 1 for a changed device, 2 when CPU
            // and memory are both acceptable, and 3 otherwise; 3 is the starting value.
            int toLink = 3;
            try
            {
                // The status check runs first and short-circuits, so a device that is down or
                // changed returns before any script is loaded.
                CommandUtil.DeviceStatusEnum deviceStatus = util.CheckDeviceStatus(deviceCommuniactionPara, devicePara.DeviceTechAnnoType, devicePara.DeviceTechAnnoVersion);
                if (deviceStatus.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISDOWN));
                    toLink = 0;
                    return toLink;
                }
                else if (deviceStatus.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISCHANGE));
                    toLink = 1;
                    return toLink;
                }
                if (devicePara != null)
                {
                    // Creates a new Python runtime and loads the script on every call, then runs
                    // the CPU and memory checks over the same session.
                    pythonRuntime = new InitRuntime();
                    Lgr.Info(string.Format("开始加载脚本{0}",scriptPath));
                    pythonRuntime.loadPythonFile(scriptPath);
                    var cpuflag = _iprPreContionService.ISCPURate(deviceCommuniactionPara, pythonRuntime);
                    var memoryflag = _iprPreContionService.ISMemoryRate(deviceCommuniactionPara, pythonRuntime);                  
                    // Both checks must pass; if either fails, the result stays 3.
                    if (cpuflag && memoryflag)
                    {
                        toLink = 2;
                        Lgr.Info(string.Format("设备状态检测结束：设备Cpu和内存适合，可执行脚本。"));
                    }  
                }
            }
            catch (EvleliaDeviceConnException hmDevEx)
            {
                // Connection errors and unexpected exceptions are reported as
                // CHECK_TECHANNOFORDEVICESTATE_TIP through the helper, while Evlelia exceptions
                // are rethrown unchanged.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hmDevEx.ErrorCode, hmDevEx.Reason)));
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }
            catch (EvleliaException hmEx)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hmEx.ErrorCode));
                throw hmEx;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECK_TECHANNOFORDEVICESTATE_TIP);
            }
            return toLink;
        }
        //获取端口运行状态
        private List<string> GetInterfaceBrief(NewDeviceCommunication deviceCommuniactionPara)
        {
            try
            {
                bool state = true;
                if (state)
                {
                    string command = "display interface brief";
                    // Runs the interface brief command over the given session, logs the raw output
                    // and returns the list parsed by _analysisEcoService; exceptions propagate to
                    // the caller.
                    string resultStr = deviceCommuniactionPara.ExecCmd(command, 20);
                    Lgr.Info(string.Format("display interface brief的回显信息是:{0}", resultStr));
                    var resultList = _analysisEcoService.GetDeviceInterfaceBrief(resultStr);
                    return resultList;
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
