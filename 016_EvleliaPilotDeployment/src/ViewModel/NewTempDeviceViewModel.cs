/*
 * Collects a temporary device from the operator and returns it through the window's DialogResult.
 * InitParam must run before each showing: it stores the window and, when isSecuDiag differs from
 * the stored value, rebuilds the COM, SSH, Telnet and proxies models and clears the form. Changing
 * the connection type raises notifications for the Is…Connection getters. Reading those getters
 * sets the port, CAS visibility and the admin and proxy flags. On confirm, the selected
 * connection's settings are packed into an AddUpdateItemBatch and checked through the injected
 * validation service, and the dialog closes with true only if every check passes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.ViewModel.ConnectionViewModel;
using log4net;
using System.Windows;
using Evlelia.Common.Services.Inerfaces;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class NewTempDeviceViewModel : ViewModelBase
    {
        /// <summary>
        /// Matches digit-only strings, including the empty string; ValidatePort rejects blank input
        /// separately before this pattern is applied.
        /// </summary>
        private const string numberReg = "^[0-9]*$";
        /// <summary>
        /// Inclusive port bounds checked in ValidatePort: 1 and 65535 pass, 0 and 65536 fail.
        /// </summary>
        private const int maxPort = 65535;
        private const int minPort = 1;
        /// <summary>
        /// Static, so each construction overwrites the service for every instance of this class;
        /// the same holds for the two static fields below.
        /// </summary>
        private static INotifyService _notifyService;
        private static IPlatDataService _platDataService;
        private static IValidateService _validateService;

        private bool _isProxyEnabled;
        private bool _isProxyDisabled;
        private bool _isAdminEnable;
        /// <summary>
        /// Set only by the connection getters: visible for SSH, hidden for Console and Telnet.
        /// </summary>
        private Visibility _isCasVisible;
        private bool _isAdminDisabled;
        private ObservableCollection<string> _availableComPorts;
        private ConsoleConnectionViewModel _comVm;
        private SshConnectionViewModel _sshVm;
        private TelnetConnectionViewModel _telnetVm;
        private ProxiesViewModel _proxiesVm;
        private RelayCommand _selectionChangedCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _minimizeCommand;
        private RelayCommand _closeCommand;
        private string _title = string.Empty;
        private string _deviceName = string.Empty;
        private string _deviceAddress = string.Empty;
        /// <summary>
        /// Starts as null, so the first InitParam call with true or false always differs from it
        /// and resets the form.
        /// </summary>
        private bool? _isSecuDiag = null;
        private string _devicePort = string.Empty;
        /// <summary>
        /// Full list including COM; InitParam swaps in the list without COM when IsSecuDiag is
        /// false.
        /// </summary>
        private List<string> _connectionTypes = Mapper.ConnectionTypesString;
        private string _selectedConnectionType = "Telnet";
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(NewTempDeviceViewModel));

        /// <summary>
        /// Runs once per instance, whereas InitParam may run before every showing. DevicePort
        /// starts at 23, matching the default Telnet type.
        /// </summary>
        public NewTempDeviceViewModel(INotifyService notifyService, IPlatDataService platDataService ,IValidateService validateService)
        {
            _notifyService = notifyService;
            _platDataService = platDataService;
            _validateService = validateService;
            ComVm = new ConsoleConnectionViewModel();
            SshVm = new SshConnectionViewModel();
            TelnetVm = new TelnetConnectionViewModel();
            // Win has not been set yet, so this proxies model gets a null window until InitParam
            // rebuilds it on a mode change.
            ProxiesVm = new ProxiesViewModel(null, Win);
            AvailableComPorts = new ObservableCollection<string>(Helper.AvailableComPorts);
            DevicePort = "23";
            SshVm.UserName = "";
            SshVm.Password = "";
            SshVm.AdminPassword = "";
            TelnetVm.UserName = "";
            TelnetVm.Password = "";
            TelnetVm.AdminPassword = "";
        }


        /// <summary>
        /// With isCheckFlow true, both the form and IsSecuDiag are left untouched, so the
        /// connection list follows the mode from the earlier call. Otherwise the form is cleared
        /// only when isSecuDiag differs from the stored value, and repeated calls with the same
        /// value keep what the operator typed. Example: a call with true followed by one with false
        /// resets twice, and the second call also drops COM from ConnectionTypes.
        /// </summary>
        public void InitParam(Window window, bool? isSecuDiag, string title = "", bool isCheckFlow = false)
        {
            Win = window;
            Title = title;
            if (!isCheckFlow)
            {
                if (IsSecuDiag != isSecuDiag)
                {
                    IsSecuDiag = isSecuDiag;
                    DeviceName = string.Empty;
                    DeviceAddress = string.Empty;
                    IsAdminEnable = false;
                    IsProxyEnabled = false;
                    // Goes through the SelectedConnectionType setter, so the type-dependent
                    // notifications fire; reading IsTelnetConnection afterwards sets the port to
                    // 23.
                    SelectedConnectionType = ConnectionType.Telnet.ToStringEx();
                    // Replacing the connection models discards any connection data entered under
                    // the previous mode.
                    ComVm = new ConsoleConnectionViewModel();
                    SshVm = new SshConnectionViewModel();
                    TelnetVm = new TelnetConnectionViewModel();
                    ProxiesVm = new ProxiesViewModel(null, Win);
                    AvailableComPorts = new ObservableCollection<string>(Helper.AvailableComPorts);
                    SshVm.UserName = "";
                    SshVm.Password = "";
                    SshVm.AdminPassword = "";
                    TelnetVm.UserName = "";
                    TelnetVm.Password = "";
                    TelnetVm.AdminPassword = "";
                }
            }

            // Null and true both keep the full list; only false removes COM.
            if (IsSecuDiag == false)
            {
                ConnectionTypes = Mapper.ConnectionTypesStringWithoutCOM;
            }
            else
            {
                ConnectionTypes = Mapper.ConnectionTypesString;
            }
        }


        public Window Win { get; private set; }

        /// <summary>
        /// Derived from the selected string on every read. The setter writes through
        /// SelectedConnectionType so that its notifications still fire.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return Mapper.MapConnectionTypeStringToEnum(SelectedConnectionType); }
            set { SelectedConnectionType = value.ToStringEx(); }
        }

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        public string DeviceName
        {
            get { return _deviceName; }
            set { Set("DeviceName", ref _deviceName, value); }
        }

        public string DeviceAddress
        {
            get { return _deviceAddress; }
            set { Set("DeviceAddress", ref _deviceAddress, value); }
        }

        public bool IsProxyEnabled
        {
            get { return _isProxyEnabled; }
            set { Set("IsProxyEnabled", ref _isProxyEnabled, value); }
        }

        public bool IsProxyDisabled
        {
            get { return _isProxyDisabled; }
            set { Set("IsProxyDisabled", ref _isProxyDisabled, value); }
        }

        public bool IsAdminEnable
        {
            get { return _isAdminEnable; }
            set { Set("IsAdminEnable", ref _isAdminEnable, value); }
        }
        /// <summary>
        /// Raises a change notification even when the value is unchanged, because it does not go
        /// through Set.
        /// </summary>
        public System.Windows.Visibility IsCasVisible
        {
            get { return _isCasVisible; }
            set
            {
                _isCasVisible = value;
                RaisePropertyChanged(() => IsCasVisible);

            }
        }

        public Nullable<bool> IsSecuDiag
        {
            get { return _isSecuDiag; }
            set
            {
                Set("IsSecuDiag", ref _isSecuDiag, value);
            }
        }


        public bool IsAdminDisabled
        {
            get { return _isAdminDisabled; }
            set { Set("IsAdminDisabled", ref _isAdminDisabled, value); }
        }

        /// <summary>
        /// Bound text that is checked only on confirm. The batch and the communication config take
        /// their ports from the connection models, not from this value.
        /// </summary>
        public string DevicePort
        {
            get { return _devicePort; }
            set { Set(() => DevicePort, ref _devicePort, value); }
        }


        public ObservableCollection<string> AvailableComPorts
        {
            get { return _availableComPorts; }
            internal set { Set(() => AvailableComPorts, ref _availableComPorts, value); }
        }

        /// <summary>
        /// Has no field of its own: it reads and writes ComVm.Port, so it follows whichever ComVm
        /// is current.
        /// </summary>
        public string SelectedComPort
        {
            get { return ComVm.Port; }
            set
            {
                ComVm.Port = value;
                RaisePropertyChanged(() => SelectedComPort);
            }
        }

        public ConsoleConnectionViewModel ComVm
        {
            get { return _comVm; }
            internal set { Set(() => ComVm, ref _comVm, value); }
        }

        public SshConnectionViewModel SshVm
        {
            get { return _sshVm; }
            internal set { Set(() => SshVm, ref _sshVm, value); }
        }

        public TelnetConnectionViewModel TelnetVm
        {
            get { return _telnetVm; }
            internal set { Set(() => TelnetVm, ref _telnetVm, value); }
        }

        public ProxiesViewModel ProxiesVm
        {
            get { return _proxiesVm; }
            internal set { Set(() => ProxiesVm, ref _proxiesVm, value); }
        }

        public List<string> DeviceTypes
        {
            get { return Mapper.DeviceTypesString; }
        }

        public List<string> ConnectionTypes
        {
            get { return _connectionTypes; }
            set { Set(() => ConnectionTypes, ref _connectionTypes, value); }
        }

        /// <summary>
        /// Ignores a repeated value. Otherwise it notifies the type-dependent getters, so anything
        /// bound to them re-reads them and their side effects run.
        /// </summary>
        public string SelectedConnectionType
        {
            get { return _selectedConnectionType; }
            set
            {
                if (_selectedConnectionType == value)
                {
                    return;
                }
                _selectedConnectionType = value;
                RaisePropertyChanged(() => SelectedConnectionType);
                RaisePropertyChanged(() => IsConsoleConnection);
                RaisePropertyChanged(() => IsSshConnection);
                RaisePropertyChanged(() => IsTelnetConnection);
                RaisePropertyChanged(() => IsConnectionNotCom);
            }
        }

        /// <summary>
        /// Reading this getter while Console is selected hides CAS and clears both proxy flags. It
        /// is read by SelectionChangedCommand and on confirm, as well as by anything bound to it.
        /// </summary>
        public bool IsConsoleConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.Console)
                {
                    IsCasVisible = System.Windows.Visibility.Hidden;
                    IsProxyEnabled = false;
                    IsProxyDisabled = false;
                    return true;
                }

                return false;
            }
        }

        public bool IsConnectionNotCom
        {
            get { return ConnectionType != ConnectionType.Console; }
        }

        /// <summary>
        /// Each read with SSH selected sets the port to 22 and sets both disabled flags. A port
        /// typed by hand is therefore replaced the next time this getter is read.
        /// </summary>
        public bool IsSshConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.Ssh)
                {
                    IsCasVisible = System.Windows.Visibility.Visible;
                    IsAdminDisabled = true;
                    IsProxyDisabled = true;
                    DevicePort = "22";
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same pattern as the SSH getter, but with port 23 and CAS hidden.
        /// </summary>
        public bool IsTelnetConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.Telnet)
                {
                    IsCasVisible = System.Windows.Visibility.Hidden;
                    IsAdminDisabled = true;
                    IsProxyDisabled = true;
                    DevicePort = "23";
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// When Console is selected, this also clears admin access; the getter call has already
        /// cleared the proxy flags.
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand
                       ?? (_selectionChangedCommand = new RelayCommand(() =>
                       {
                           if (IsConsoleConnection)
                           {
                               IsProxyEnabled = false;
                               IsAdminEnable = false;
                           }
                       }));
            }
        }

        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(OnConfirmCommand));
            }
        }

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand
                       ?? (_minimizeCommand = new RelayCommand(() =>
                       {
                           if (Win != null)
                           {
                               SystemCommands.MinimizeWindow(Win);
                           }
                       }));
            }
        }

        /// <summary>
        /// Closes with false, without any validation.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                                                                          {
                                                                              CloseView(false);
                                                                          }));
            }
        }

        /// <summary>
        /// The order of checks matters. The batch is validated first; SSH and Telnet then get their
        /// address trimmed and their port checked; the COM rule runs last. A console entry with
        /// IsSecuDiag false is therefore refused only after it passes batch validation. Any
        /// exception is logged and shown as an error, and the dialog stays open; only a full pass
        /// reaches CloseView(true).
        /// </summary>
        private void OnConfirmCommand()
        {
            try
            {
                // 验证输入的设备名称，连接方式的格式
                var batch = CreateBatchFromConfig();
                _validateService.ValidateBatch(batch, "", true);

                if (ConnectionType == ConnectionType.Ssh || ConnectionType == ConnectionType.Telnet)
                {
                    // Writes the trimmed address back through the property, so the bound field
                    // shows the value that ResultDevice will use.
                    DeviceAddress = DeviceAddress.Trim();
                    ValidatePort(DevicePort.Trim());
                }               
                    // check if connection match the Security flow(Can't use com connection)
                    if (IsSecuDiag == false && IsConsoleConnection)
                    {
                        // Returns without closing, so the operator can choose another connection
                        // type.
                        _notifyService.ShowInfo(
                            LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_connection"),
                            "通知",
                            null);
                        return;
                    }
                CloseView(true);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message, "错误", null);
            }
        }

        /// <summary>
        /// Only the selected type's config is filled; the other two stay null. Proxies are added
        /// only when enabled, and the global COM settings only when ComVm reports them changed.
        /// Example: SSH with proxies off and global COM unchanged yields the arguments ("", device,
        /// null, ssh, null, null, null).
        /// </summary>
        private AddUpdateItemBatch CreateBatchFromConfig()
        {
            DeviceCOMCfg com = null;
            DeviceSSHCfg ssh = null;
            DeviceTelnetCfg telnet = null;
            switch (ConnectionType)
            {
                case ConnectionType.Console:
                    com = ComVm.ResultCom;
                    break;
                case ConnectionType.Ssh:
                    ssh = SshVm.ResultSsh;
                    break;
                case ConnectionType.Telnet:
                    telnet = TelnetVm.ResultTelnet;
                    break;
            }
            List<DeviceProxyCfg> proxies = IsProxyEnabled ? ProxiesVm.ResultProxies : null;
            GlobalCOMCfg globalCOMCfg = ComVm.IsComGlobalChanged ? ComVm.ResultGlobalCom : null;
            var batch = new AddUpdateItemBatch(string.Empty, ResultDevice, com, ssh, telnet,
                                                     proxies, globalCOMCfg);
            return batch;
        }

        /// <summary>
        /// Console throws before any mode is set. SSH and Telnet take the user name, password and
        /// port from their own connection models, not from DevicePort.
        /// </summary>
        private DeviceCommuniactionConfig CreateDeviceCommunicationConfig()
        {
            var config = new DeviceCommuniactionConfig { Ip = DeviceAddress.Trim() };
            switch (ConnectionType)
            {
                case ConnectionType.Console:
                    throw new Exception("暂时不支持Console连接");
                case ConnectionType.Ssh:
                    config.Mode = "ssh";
                    config.Username = SshVm.UserName;
                    config.Password = SshVm.Password;
                    config.Port = SshVm.Port.ToString();
                    break;
                case ConnectionType.Telnet:
                    config.Mode = "telnet";
                    config.Username = TelnetVm.UserName;
                    config.Password = TelnetVm.Password;
                    config.Port = TelnetVm.Port.ToString();
                    break;
            }
            return config;
        }


        /// <summary>
        /// Builds a new Device from the current fields on every read, with the address trimmed. The
        /// connection type is stored as the short returned by Mapper.ToShort.
        /// </summary>
        public Evlelia.Common.Model.DbMap.Device ResultDevice
        {
            get
            {
                var dev = new Evlelia.Common.Model.DbMap.Device
                {
                    DeviceName = DeviceName,
                    IP = DeviceAddress.Trim(),
                    ProxyEnabled = IsProxyEnabled,
                    AdminAccessEnabled = IsAdminEnable,
                    LoginMode = Mapper.ToShort(ConnectionType)
                };
                return dev;
            }
        }

        /// <summary>
        /// Checks the trimmed address first, then the selected connection's config. Any type other
        /// than Console or SSH is validated as Telnet, and proxies are validated only when enabled.
        /// </summary>
        private void ValidateConnection()
        {
            _validateService.ValidateIpAddress(DeviceAddress.Trim());
            switch (ConnectionType)
            {
                case ConnectionType.Console:
                    _validateService.ValidateCom(ComVm.ResultCom);
                    break;
                case ConnectionType.Ssh:
                    _validateService.ValidateSsh(SshVm.ResultSsh);
                    break;
                case ConnectionType.Telnet:
                default:
                    _validateService.ValidateTelnet(TelnetVm.ResultTelnet);
                    break;
            }
            if (IsProxyEnabled)
            {
                _validateService.ValidateProxies(ProxiesVm.ResultProxies);
            }
        }

        private void SetDeviceName(string re)
        {
            DeviceName = re;
        }

        /// <summary>
        /// On a window shown with ShowDialog, setting DialogResult closes it and becomes the return
        /// value of ShowDialog. With no window, only the log line runs.
        /// </summary>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            if (Win != null)
            {
                Win.DialogResult = re;
            }
        }

        /// <summary>
        /// Each failed check calls EvleliaExceptionThrowHelper.Throw with its own code, in the order
        /// blank, non-digit, out of range. Examples: " " fails the first check, "8a" the second,
        /// "0" and "70000" the third, and "8080" passes. A digit string too long for int makes
        /// Convert.ToInt32 throw OverflowException, which OnConfirmCommand catches and shows like
        /// the others.
        /// </summary>
        private void ValidatePort(string devicePortPara)
        {
            if (string.IsNullOrWhiteSpace(devicePortPara))
            {
                EvleliaExceptionThrowHelper.Throw(220050014);
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(devicePortPara, numberReg))
            {
                EvleliaExceptionThrowHelper.Throw(220050015);
            }

            int devicePortTemp = Convert.ToInt32(devicePortPara);
            if (devicePortTemp < minPort || devicePortTemp > maxPort)
            {
                EvleliaExceptionThrowHelper.Throw(220050016);
            }
        }
    }
}
