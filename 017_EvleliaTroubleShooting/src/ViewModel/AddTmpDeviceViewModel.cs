/*
 * Backs the dialog that creates a temporary device for troubleshooting (stage one, "创建临时设备"):
 * name, address, connection type and port, the per-protocol credentials (TelnetVm/SshVm/ComVm),
 * three-level privilege and proxies. Confirm validates the name, address and port and closes the
 * dialog with true; TroubleShootingViewModel.ExecuteOneStep then builds a Device with id -20 from
 * ResultDevice and logs in through loginDevice with these settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.TroubleShooting.ViewModel.ConnectionViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;

namespace Evlelia.TroubleShooting.ViewModel
{
    public class AddTmpDeviceViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(AddTmpDeviceViewModel));
        /// <summary>
        /// Confirm accepts a port from MinPort to MaxPort inclusive, so "8080" passes while "0" and
        /// "70000" fail.
        /// </summary>
        private const int MaxPort = 65535;
        private const int MinPort = 1;

        private readonly INotifyService _notifyService;
        private readonly IPlatDataService _platDataService;
        private readonly IValidateService _validateService;

        /// <summary>
        /// The connection view models are built with null, so each takes its defaults: COM1 with
        /// the global COM line settings, Ssh port 22, Telnet port 23 and admin credentials. The Ssh
        /// and Telnet user names and passwords are then cleared, so the dialog opens with empty
        /// credential fields. ProxiesVm starts with one blank level-1 proxy row.
        /// </summary>
        public AddTmpDeviceViewModel(INotifyService notifyService, IPlatDataService platDataService, IValidateService validateService)
        {
            _notifyService = notifyService;
            _platDataService = platDataService;
            _validateService = validateService;
            ComVm = new ConsoleConnectionViewModel(null);
            SshVm = new SshConnectionViewModel(null);
            TelnetVm = new TelnetConnectionViewModel(null);
            ProxiesVm = new ProxiesViewModel(null, null);
            SshVm.UserName = ""; SshVm.Password = ""; SshVm.AdminPassword = "";
            TelnetVm.UserName = ""; TelnetVm.Password = ""; TelnetVm.AdminPassword = "";
        }

        /// <summary>
        /// Win must be set here before MinimizeCommand, ConfirmCommand or CloseCommand can act on
        /// the window. While Win is null, minimizing and closing do nothing, and a successful
        /// Confirm leaves the dialog open.
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
            Win = window;
            Title = title;
        }

        public Window Win { get; private set; }

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        private string _deviceName = string.Empty;
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }

        private string _deviceAddress = string.Empty;
        public string DeviceAddress
        {
            get { return _deviceAddress; }
            set { Set(() => DeviceAddress, ref _deviceAddress, value); }
        }

        /// <summary>
        /// Starts at 23 to match the default Telnet selection. SelectedConnectionType rewrites it
        /// when the protocol changes.
        /// </summary>
        private string _devicePort = "23";
        public string DevicePort
        {
            get { return _devicePort; }
            set { Set(() => DevicePort, ref _devicePort, value); }
        }

        private bool _isProxyEnabled;
        public bool IsProxyEnabled
        {
            get { return _isProxyEnabled; }
            set { Set(() => IsProxyEnabled, ref _isProxyEnabled, value); }
        }

        private bool _isAdminEnable;
        public bool IsAdminEnable
        {
            get { return _isAdminEnable; }
            set { Set(() => IsAdminEnable, ref _isAdminEnable, value); }
        }

        public List<string> ConnectionTypes { get { return Mapper.ConnectionTypesString; } }

        private string _selectedConnectionType = "Telnet";
        /// <summary>Telnet, SSH or Com (loginDevice compares it case-insensitively).</summary>
        public string SelectedConnectionType
        {
            get { return _selectedConnectionType; }
            set
            {
                // Choosing the same type again returns here, so a port the user typed is not
                // reset. Switching to Com leaves DevicePort as it was.
                if (_selectedConnectionType == value) return;
                _selectedConnectionType = value;
                RaisePropertyChanged(() => SelectedConnectionType);
                // IsConnectionNotCom is derived from the selection, so its change must be raised
                // here as well, or bindings to it would keep the old value.
                RaisePropertyChanged(() => IsConnectionNotCom);
                // The well-known port of the chosen protocol.
                if (ConnectionType == ConnectionType.SSH) DevicePort = "22";
                else if (ConnectionType == ConnectionType.Telnet) DevicePort = "23";
            }
        }

        public ConnectionType ConnectionType
        {
            // Recomputed from the selected string on each read, so it always follows
            // SelectedConnectionType.
            get { return Mapper.MapConnectionTypeStringToEnum(SelectedConnectionType); }
        }

        public bool IsConnectionNotCom
        {
            get { return ConnectionType != ConnectionType.Com; }
        }

        private ConsoleConnectionViewModel _comVm;
        public ConsoleConnectionViewModel ComVm
        {
            get { return _comVm; }
            set { Set(() => ComVm, ref _comVm, value); }
        }

        private SshConnectionViewModel _sshVm;
        public SshConnectionViewModel SshVm
        {
            get { return _sshVm; }
            set { Set(() => SshVm, ref _sshVm, value); }
        }

        private TelnetConnectionViewModel _telnetVm;
        public TelnetConnectionViewModel TelnetVm
        {
            get { return _telnetVm; }
            set { Set(() => TelnetVm, ref _telnetVm, value); }
        }

        private ProxiesViewModel _proxiesVm;
        public ProxiesViewModel ProxiesVm
        {
            get { return _proxiesVm; }
            set { Set(() => ProxiesVm, ref _proxiesVm, value); }
        }

        /// <summary>The device as entered (name, address, login mode, proxy and privilege flags).</summary>
        public Device ResultDevice
        {
            // Builds a new Device on each read, and only the address is trimmed. Port, credentials
            // and proxies are not carried in it; they stay in DevicePort, the per-protocol view
            // models and ProxiesVm.
            get
            {
                return new Device
                {
                    DeviceName = DeviceName,
                    IP = DeviceAddress.Trim(),
                    ProxyEnabled = IsProxyEnabled,
                    AdminAccessEnabled = IsAdminEnable,
                    LoginMode = ConnectionType.ToShort(),
                };
            }
        }

        private RelayCommand _confirmCommand;
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Checks run in the order name, address, port, proxies. An exception from
                        // any of them jumps to the catch below, so the dialog stays open and shows
                        // an error message.
                        _validateService.ValidateName(DeviceName);
                        // Com devices skip the address and port checks.
                        if (ConnectionType != ConnectionType.Com)
                        {
                            // The trimmed address is written back, so the field shows exactly what
                            // was validated.
                            DeviceAddress = DeviceAddress.Trim();
                            _validateService.ValidateIpAddress(DeviceAddress);
                            int port;
                            // Short-circuit order matters here: a failed parse rejects the port
                            // before the range is tested. For example, " 8080 " trims and passes,
                            // "abc" fails to parse, and "0" is below MinPort.
                            if (!int.TryParse(DevicePort.Trim(), out port) || port < MinPort || port > MaxPort)
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidatePortInvalid, DevicePort);
                            }
                        }
                        if (IsProxyEnabled)
                        {
                            // Proxy entries are checked only when proxies are enabled.
                            // ResultProxies builds a fresh list with encrypted passwords on each
                            // read.
                            _validateService.ValidateProxies(ProxiesVm.ResultProxies);
                        }
                        // Reached only when no check threw; it closes the dialog with true.
                        CloseView(true);
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and shown under the title 错误. Nothing is reset, so
                        // the user can correct the field and confirm again.
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                    }
                }));
            }
        }

        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    // Does nothing until InitParam has supplied the window.
                    if (Win != null) SystemCommands.MinimizeWindow(Win);
                }));
            }
        }

        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                // Cancelling closes the dialog with false through CloseView.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() => CloseView(false)));
            }
        }

        private void CloseView(bool result)
        {
            // Setting DialogResult closes a window opened with ShowDialog. WPF throws
            // InvalidOperationException if the window was shown with Show instead.
            if (Win != null) Win.DialogResult = result;
        }
    }
}
