/*
 * DoWork_securityCheck turns the outcome of SecurityCheckResult into a JobResult. It gives
 * ErrorCode 0 on success, the privilege error code when no level-3 privilege was obtained, and -1
 * with a reason for any exception. The two LoginDevice overloads read connection settings either
 * from a stored Device or from the temporary-device dialog's view model. Each fills a
 * DeviceCommunicationConfiguration and an optional proxy configuration, then passes both to the
 * shared Login, which opens the session and asks for level-3 privilege when admin access is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Utils.Secret;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.ViewModel;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// The security check job's entry (DoWork_securityCheck) and its device login: a managed device
    /// from its stored settings, a temporary device from the dialog's settings. The check reads the
    /// device's configuration over the CLI only, so no FTP server is started here.
    /// </summary>
    public partial class SecurityCheckService
    {
        /// <summary>
        /// Every exception is caught here, so callers learn of failure only from the returned
        /// JobResult.
        /// </summary>
        public JobResult DoWork_securityCheck(JobBizSecurityCheckResult jobBizSecurityCheckResult, BackgroundWorker bgw,
            DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList,
            ObservableCollection<SessionItem> SessionList, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, SecurityCheck model)
        {
            JobResult result = new JobResult() { ErrorCode = 0 };
            try
            {
                bool is3Pre;
                SecurityCheckResult(jobBizSecurityCheckResult, bgw, doWorkEventArgs, securityCheckResultList, SessionList, isTempDevice, tempDeviceVm, model, out is3Pre);
                // is3Pre is read only when SecurityCheckResult returns normally; the privilege
                // error then replaces ErrorCode 0 without any exception.
                if (!is3Pre)
                {
                    result.ErrorCode = EvleliaMaintenanceErrorCode.NO_3PRIVILEGE_CANNOT_OPERATE;
                    result.ErrorDesc = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.NO_3PRIVILEGE_CANNOT_OPERATE);
                }
            }
            catch (EvleliaDeviceConnException hde)
            {
                // Connection errors log the localized text of their error code but report their
                // Reason to the job; the handlers are tried in order, most specific first.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hde.ErrorCode));
                result.ErrorCode = -1;
                result.ErrorDesc = hde.Reason;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he.Message);
                result.ErrorCode = -1;
                result.ErrorDesc = he.Message;
            }
            catch (Exception e)
            {
                // Any other exception is logged with its stack, and its Message becomes the job's
                // error text.
                Lgr.Error(e);
                result.ErrorCode = -1;
                result.ErrorDesc = e.Message;
            }
            return result;
        }

        /// <summary>
        /// A null device is reported as a connection failure before anything is read. Com devices
        /// use only the port and the serial settings. SSH and Telnet take user, password, admin
        /// password and port from their stored connection settings, and any other connection type
        /// keeps the empty defaults.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device device, out bool is3PreSuccess)
        {
            is3PreSuccess = true;
            if (device == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
            }
            string port = "", loginType = "", userName = "", password = "", adminPassword = "";
            switch (device.ConnectionType)
            {
                case ConnectionType.Com:
                    port = device.ConnectionCom().Port;
                    loginType = "com";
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
            DeviceCommunicationConfiguration configuration = new DeviceCommunicationConfiguration();
            configuration.SetLoginDeviceConfig(port, loginType, device.DeviceAddress, userName, password, null, null);
            // Serial line settings apply only to Com devices; the parity and stop-bit enums are
            // rendered with ToStringEx.
            if (device.ConnectionType.Equals(ConnectionType.Com))
            {
                configuration.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(), device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
            }
            DeviceCommunicationProxyConfiguration proxyConfiguration = null;
            // With proxies enabled, a proxy configuration object is always passed; ProxyArr is
            // filled only when DeviceProxies returns a list.
            if (device.IsProxyEnable)
            {
                proxyConfiguration = new DeviceCommunicationProxyConfiguration();
                var deviceProxies = device.DeviceProxies();
                if (deviceProxies != null) proxyConfiguration.ProxyArr = deviceProxies.ToProxyConfigurations().ToArray();
            }
            return Login(new NewDeviceCommunication(configuration, proxyConfiguration), device.IsAdminAccessEnable, adminPassword, out is3PreSuccess);
        }

        /// <summary>
        /// The dialog's connection type string is matched case-insensitively. The Com port name is
        /// lower-cased, and SSH and Telnet both take their port from vm.DevicePort.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device tempDevice, NewTempDeviceViewModel vm, out bool is3PreSuccess)
        {
            string port = "", loginType = "", userName = "", password = "", adminPassword = "";
            switch (vm.SelectedConnectionType.ToLower())
            {
                case "com":
                    port = vm.ComVm.Port.ToLower();
                    loginType = "com";
                    break;
                case "ssh":
                    password = vm.SshVm.Password;
                    userName = vm.SshVm.UserName;
                    adminPassword = vm.SshVm.AdminPassword;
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
            // The dialog's address is trimmed before use.
            configuration.SetLoginDeviceConfig(port, loginType, vm.DeviceAddress.Trim(), userName, password, null, null);
            if (loginType == "com")
            {
                configuration.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
            }
            DeviceCommunicationProxyConfiguration proxyConfiguration = null;
            // Proxies are configured only when enabled and at least one is listed. The count is
            // set first, then one entry per proxy level, with its password decrypted and its short
            // login-mode and proxy-type codes mapped to enum names; the login mode is lower-cased.
            if (vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
            {
                proxyConfiguration = new DeviceCommunicationProxyConfiguration();
                proxyConfiguration.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                foreach (var deviceProxyCfg in vm.ProxiesVm.ResultProxies)
                {
                    proxyConfiguration.SetProxyConfig(deviceProxyCfg.ProxyLevel,
                        Mapper.MapProxyLoginModeShortToEnum(deviceProxyCfg.LoginMode).ToString().ToLower(),
                        deviceProxyCfg.IP, deviceProxyCfg.Port.ToString(), deviceProxyCfg.UserName,
                        deviceProxyCfg.Password.DecryptPasswordStr(),
                        Mapper.MapProxyTypeShortToEnum(deviceProxyCfg.ProxyType).ToString());
                }
            }
            return Login(new NewDeviceCommunication(configuration, proxyConfiguration), vm.IsAdminEnable, adminPassword, out is3PreSuccess);
        }

        /// <summary>
        /// Shared by both overloads. A failed login is reported as LOGIN_DEVICE_FAILED. A refused
        /// level-3 privilege is not an error here: it sets is3PreSuccess to false and keeps the
        /// session open.
        /// </summary>
        private NewDeviceCommunication Login(NewDeviceCommunication newDevice, bool adminAccess, string adminPassword, out bool is3PreSuccess)
        {
            // Stays true when admin access is off, since no privilege is requested then.
            is3PreSuccess = true;
            if (newDevice.Login() != NewDeviceCommunication.DeviceCommunicationEnum.Success)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED);
            }
            try
            {
                if (adminAccess && newDevice.GetLevel3Privilege(adminPassword) != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                {
                    is3PreSuccess = false;
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEGE_FAILED));
                }
            }
            catch
            {
                // If the privilege request throws, the session is logged out before the original
                // exception is rethrown; a logout failure is only logged at debug level so it
                // cannot replace the original.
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
            // On success the session stays logged in and is handed to the caller.
            return newDevice;
        }
    }
}
