/*
 * Backs a WPF dialog for entering a temporary device: name, address, port, device type, a
 * connection type (COM, SSH or Telnet) and optional proxy and admin settings. Each connection type
 * has its own child view model. InitParam must be called before the dialog is shown; it binds the
 * window and, when the dialog kind changes, resets every input. Changing SelectedConnectionType
 * raises notifications for the Is*Connection properties, and their getters then set the port,
 * visibility and proxy flags. ConfirmCommand builds an AddUpdateItemBatch from the current state,
 * validates it and the port, and closes the window with a true DialogResult only when every check
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Device = Evlelia.Common.Model.DbMap.Device;
namespace Evlelia.Maintenance.ViewModel
{
    public class NewTempDeviceViewModel : ViewModelBase
    {
        /// <summary>
        /// Digits only; the pattern also matches an empty string, so ValidatePort rejects blank
        /// input with its own check before using it.
        /// </summary>
        private const string numberReg = @"^[0-9]*$";    
        /// <summary>
        /// minPort and maxPort are inclusive bounds and cover the TCP port range 1 to 65535.
        /// </summary>
        private const int maxPort = 65535;
        private const int minPort = 1;
        /// <summary>
        /// The child connection view models and ProxiesVm are built with null here and rebuilt by
        /// InitParam whenever the dialog kind changes; Win is still null at this point because only
        /// InitParam assigns it.
        /// </summary>
        public NewTempDeviceViewModel(INotifyService notifyService,IPlatDataService platDataService,IValidateService validateService)
        {
            _notifyService = notifyService;
            _platDataService = platDataService;
            _validateService = validateService;
            ComVm = new ConsoleConnectionViewModel(null);
            SshVm = new SshConnectionViewModel(null);
            TelnetVm = new TelnetConnectionViewModel(null);
            ProxiesVm = new ProxiesViewModel(null, Win);
            AvailableComPorts = new ObservableCollection<string>(Helper.AvailableComPorts);

            // Port 23 matches the default "Telnet" value held in _selectedConnectionType.
            DevicePort = "23";
            SshVm.UserName = ""; SshVm.Password = ""; SshVm.AdminPassword = "";//默认为空
            TelnetVm.UserName = ""; TelnetVm.Password = ""; TelnetVm.AdminPassword = "";//默认为空
        }
        #region public method

        /// <summary>
        /// When isCheckFlow is false and isSecuDiag differs from the stored IsSecuDiag, every input
        /// is reset and the child view models are recreated; otherwise earlier input is kept.
        /// IsSecuDiag starts as null, so a first call with true or false always resets, while a
        /// first call with null does not. Example: calling InitParam(w, true) twice resets only on
        /// the first call.
        /// </summary>
        public void InitParam(Window window, bool? isSecuDiag,string title = "", bool isCheckFlow = false)
        {
            // Assigned before the reset block so that the recreated ProxiesVm receives this
            // window.
            Win = window;
            Title = title;

            if (!isCheckFlow)
            {
                if (IsSecuDiag != isSecuDiag)//如果对话框类型有改变，则更新界面
                {
                    IsSecuDiag = isSecuDiag;
                    DeviceName = string.Empty;
                    DeviceAddress = string.Empty;
                    IsAdminEnable = false;
                    IsProxyEnabled = false;
                    // If the type was not already Telnet, this raises the Is*Connection
                    // notifications, and once the view re-reads IsTelnetConnection the port
                    // returns to "23".
                    SelectedConnectionType = Mapper.ToStringEx(ConnectionType.Telnet);
                    ComVm = new ConsoleConnectionViewModel(null);
                    SshVm = new SshConnectionViewModel(null);
                    TelnetVm = new TelnetConnectionViewModel(null);
                    ProxiesVm = new ProxiesViewModel(null, Win);
                    AvailableComPorts = new ObservableCollection<string>(Helper.AvailableComPorts);
                    SshVm.UserName = ""; SshVm.Password = ""; SshVm.AdminPassword = "";//默认为空
                    TelnetVm.UserName = ""; TelnetVm.Password = ""; TelnetVm.AdminPassword = "";//默认为空
                }
            }
            // Reads the stored IsSecuDiag, not the argument, so with isCheckFlow true the list
            // follows the previous dialog kind. Only an explicit false drops COM; null or true
            // offers every type.
            if (IsSecuDiag == false)//不支持com连接
            {
                ConnectionTypes = Mapper.ConnectionTypesStringWithoutCOM;
            }
            else
            {
                ConnectionTypes = Mapper.ConnectionTypesString; //领域模型初始化
            }
        }
        #endregion

        #region Properties

        public Window Win { get; private set; }

        /// <summary>
        /// Both directions go through Mapper, so SelectedConnectionType is the only stored form of
        /// the connection type.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get
            {
                return Mapper.MapConnectionTypeStringToEnum(SelectedConnectionType);
            }
            set
            {
                SelectedConnectionType = Mapper.ToStringEx(value);
            }
        }

        #region 是否可见属性绑定
        private string _title=string.Empty;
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

        private bool _isProxyEnabled;
        public bool IsProxyEnabled
        {
            get { return _isProxyEnabled; }
            set { Set(() => IsProxyEnabled, ref _isProxyEnabled, value); }
        }

        private bool _isProxyDisabled;
        public bool IsProxyDisabled
        {
            get { return _isProxyDisabled; }
            set { Set(() => IsProxyDisabled, ref _isProxyDisabled, value); }
        }

        private bool _isAdminEnable;
        public bool IsAdminEnable
        {
            get { return _isAdminEnable; }
            set { Set(() => IsAdminEnable, ref _isAdminEnable, value); }
        }

        private Visibility _isCasVisible;
        public Visibility IsCasVisible
        {
            get { return _isCasVisible; }
            set { _isCasVisible = value; RaisePropertyChanged(() => IsCasVisible); }
        }

        /// <summary>
        /// Compared by InitParam against each new value to decide whether the inputs are reset.
        /// </summary>
        private bool? _isSecuDiag = null;
        public bool? IsSecuDiag
        {
            get { return _isSecuDiag; }
            set { Set(() => IsSecuDiag, ref _isSecuDiag, value); }
        }

        private bool _isAdminDisabled;
        public bool IsAdminDisabled
        {
            get { return _isAdminDisabled; }
            set { Set(() => IsAdminDisabled, ref _isAdminDisabled, value); }
        }

        #endregion

        private string _devicePort=string.Empty;
        public string DevicePort
        {
            get { return _devicePort; }
            set { Set(() => DevicePort, ref _devicePort, value); }
        }

        private ObservableCollection<string> _availableComPorts;
        public ObservableCollection<string> AvailableComPorts
        {
            get { return _availableComPorts; }
            internal set { Set(() => AvailableComPorts, ref _availableComPorts, value); }
        }

        /// <summary>
        /// Forwards to ComVm.Port, so the chosen port is held in the COM view model that
        /// CreateBatchFromConfig reads, and it moves with ComVm when that is replaced.
        /// </summary>
        public string SelectedComPort
        {
            get
            {
                return ComVm.Port;
            }
            set { ComVm.Port = value; RaisePropertyChanged(() => SelectedComPort); }
        }
        
        private ConsoleConnectionViewModel _comVm;
        public ConsoleConnectionViewModel ComVm
        {
            get { return _comVm; }
            internal set { Set(() => ComVm, ref _comVm, value); }
        }

        private SshConnectionViewModel _sshVm;
        public SshConnectionViewModel SshVm
        {
            get { return _sshVm; }
            internal set { Set(() => SshVm, ref _sshVm, value); }
        }

        private TelnetConnectionViewModel _telnetVm;
        public TelnetConnectionViewModel TelnetVm
        {
            get { return _telnetVm; }
            internal set { Set(() => TelnetVm, ref _telnetVm, value); }
        }

        private ProxiesViewModel _proxiesVm;
        public ProxiesViewModel ProxiesVm
        {
            get { return _proxiesVm; }
            internal set { Set(() => ProxiesVm, ref _proxiesVm, value); }
        }

        public List<string> DeviceTypes { get { return Mapper.DeviceTypesString; } }
        private string _selectedDeviceType = "未知";
        public string SelectedDeviceType
        {
            get { return _selectedDeviceType; }
            set { Set(() => SelectedDeviceType, ref _selectedDeviceType, value); }
        }

        //全局连接类型
        private List<string> _connectionTypes = Mapper.ConnectionTypesString;
        public List<string> ConnectionTypes
        {
            get { return _connectionTypes; }
            set { Set(() => ConnectionTypes, ref _connectionTypes, value); }
        }

        private string _selectedConnectionType = "Telnet";

        public string SelectedConnectionType
        {
            get { return _selectedConnectionType; }
            // After a change, this raises the four Is*Connection notifications so the view
            // re-reads their getters. Those getters adjust DevicePort, IsCasVisible and the proxy
            // and admin flags, so those side effects happen only when a binding or code reads
            // them.
            set
            {
                if (_selectedConnectionType == value) return;
                _selectedConnectionType = value;
                RaisePropertyChanged(() => SelectedConnectionType);
                RaisePropertyChanged(() => IsConsoleConnection);
                RaisePropertyChanged(() => IsSshConnection);
                RaisePropertyChanged(() => IsTelnetConnection);
                RaisePropertyChanged(() => IsConnectionNotCom);
            }
        }
        /// <summary>
        /// Reading this getter has side effects: for COM it sets IsCasVisible to Hidden and clears
        /// both proxy flags. OnConfirmCommand and SelectionChangedCommand read it, so they apply
        /// those changes too.
        /// </summary>
        public bool IsConsoleConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.COM)
                {
                    IsCasVisible = Visibility.Hidden;
                    IsProxyEnabled = false;  //界面逻辑 变更值会改变代理启用
                    IsProxyDisabled = false;
                    return true;
                }
                else
                    return false;
            }
        }
        public bool IsConnectionNotCom
        {
            get { return !(ConnectionType == ConnectionType.COM); }
        }

        /// <summary>
        /// For SSH the getter makes IsCasVisible Visible, sets the admin and proxy disabled flags
        /// and overwrites DevicePort with "22". Any port typed while SSH is selected is replaced
        /// whenever this getter is read again.
        /// </summary>
        public bool IsSshConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.SSH)
                {
                    IsCasVisible = Visibility.Visible;
                    IsAdminDisabled = true;     //界面逻辑
                    IsProxyDisabled = true;
                    DevicePort = "22";
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Works like IsSshConnection, but it hides IsCasVisible and sets DevicePort to "23".
        /// </summary>
        public bool IsTelnetConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.Telnet)
                {
                    IsCasVisible = Visibility.Hidden;
                    IsAdminDisabled = true;     //界面逻辑
                    IsProxyDisabled = true;
                    DevicePort="23";
                    return true;
                }
                else
                    return false;
            }
        }
        #endregion

        #region Command
        private RelayCommand _selectionChangedCommand;
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                // Created on first access and cached. Reading IsConsoleConnection already clears
                // the proxy flags for COM; this handler also clears IsAdminEnable.
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(() =>
                {
                    if (IsConsoleConnection)
                    {
                        IsProxyEnabled = false;
                        IsAdminEnable = false;
                    }
                }));
            }
        }
        private RelayCommand _confirmCommand;
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(OnConfirmCommand));
            }
        }
        /// <summary>
        /// To minimize the window
        /// </summary>
        private RelayCommand _minimizeCommand;

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    // Win调用SystemCommands.MinimizeWindow 最小化自己
                    if (Win != null)
                        System.Windows.SystemCommands.MinimizeWindow(Win);
                }));
            }
        }
        /// <summary>
        /// To close the window
        /// </summary>
        private RelayCommand _closeCommand;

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

        #endregion

        #region ConfirmCommand subs
        /// <summary>
        /// Order matters: the batch is built and validated first. Next, for Telnet and SSH only,
        /// the address is trimmed in place and the trimmed port is checked. Then a dialog with
        /// IsSecuDiag false rejects COM. Any exception from these steps is logged and its message
        /// shown, and the window stays open; only a full pass reaches CloseView(true). Example: SSH
        /// with DevicePort "0" is stopped at ValidatePort with PortIsNotValid.
        /// </summary>
        private void OnConfirmCommand()
        {
            try
            {
                var batch = CreateBatchFromConfig();
                _validateService.ValidateBatch(batch, string.Empty, true);
                if (ConnectionType == ConnectionType.Telnet || ConnectionType == ConnectionType.SSH)
                {
                    DeviceAddress = DeviceAddress.Trim();
                    ValidatePort(DevicePort.Trim());
                }
                // IsSecuDiag must be exactly false here; null or true allow COM.
                if (IsSecuDiag==false&&IsConsoleConnection)//不支持Console连接
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_connection"),
                        "通知");
                    return;
                }
                CloseView(true);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message, "错误");
            }
        }

        /// <summary>
        /// Only the config for the current ConnectionType is filled, and the other two stay null.
        /// Proxies are passed only when IsProxyEnabled is set, and the global COM config only when
        /// ComVm reports it changed. ResultDevice supplies a freshly built Device.
        /// </summary>
        private AddUpdateItemBatch CreateBatchFromConfig()
        {
            DeviceCOMCfg cfgCom = null; //客户端配置对象
            DeviceSSHCfg cfgSsh = null;
            DeviceTelnetCfg cfgTelnet = null;
            switch (ConnectionType)
            {
                case ConnectionType.COM:
                    cfgCom = ComVm.ResultCom;//客户端配置对象
                    break;
                case ConnectionType.SSH:
                    cfgSsh = SshVm.ResultSsh;
                    break;
                case ConnectionType.Telnet:
                    cfgTelnet = TelnetVm.ResultTelnet;
                    break;
            }
            var proxies = IsProxyEnabled ? ProxiesVm.ResultProxies : null;//空时 全部为空
            var globalCom = ComVm.IsComGlobalChanged ? ComVm.ResultGlobalCom : null;
            var batch = new AddUpdateItemBatch(string.Empty, ResultDevice, cfgCom, cfgSsh, cfgTelnet, proxies, globalCom);
            return batch;
        }

        /// <summary>
        /// Device 连接配置
        /// </summary>
        private DeviceCommuniactionModule.DeviceCommuniactionConfig CreateDeviceCommunicationConfig()
        {
            // Takes the address from this view model, but the credentials and port come from the
            // SSH or Telnet child view model, not from DevicePort. The COM case throws instead of
            // filling the config.
            DeviceCommuniactionModule.DeviceCommuniactionConfig cfg = new DeviceCommuniactionModule.DeviceCommuniactionConfig { Ip = DeviceAddress.Trim() };
            switch (ConnectionType)
            {
                case ConnectionType.COM:
                    throw (new Exception("暂时不支持Console连接"));
                case ConnectionType.SSH:
                    cfg.Mode = "ssh";
                    cfg.Username = SshVm.UserName;
                    cfg.Password = SshVm.Password;
                    cfg.Port = SshVm.Port.ToString();
                    break;
                case ConnectionType.Telnet:
                    cfg.Mode = "telnet";
                    cfg.Username = TelnetVm.UserName;
                    cfg.Password = TelnetVm.Password;
                    cfg.Port = TelnetVm.Port.ToString();
                    break;
            }
            return cfg;
        }
        /// <summary>
        /// Builds a new Device from the current inputs on every read. The address is trimmed, and
        /// LoginMode and DeviceType are converted from the selected strings through Mapper.
        /// </summary>
        public Device ResultDevice
        {
            get
            {
                Device dev = new Device
                {
                    DeviceName = DeviceName,
                    IP = DeviceAddress.Trim(),
                    ProxyEnabled = IsProxyEnabled,
                    AdminAccessEnabled = IsAdminEnable,
                    LoginMode = Mapper.ToShort(ConnectionType),
                    DeviceType = Mapper.MapDeviceTypeStringToShort(SelectedDeviceType),
                };
                return dev;
            }
        }
        /// <summary>
        /// 逐项验证，生产异常，抛出展示给用户
        /// </summary>
        private void ValidateConnection()
        {
            // Checks run in this order: the trimmed IP first, then the config for the selected
            // type, then the proxies only when they are enabled. Any type not matched above is
            // validated as Telnet.
            _validateService.ValidateIpAddress(DeviceAddress.Trim()); //所有配置都需要 IP
            switch (ConnectionType)
            {
                case ConnectionType.COM:
                    _validateService.ValidateCom(ComVm.ResultCom);
                    break;
                case ConnectionType.SSH:
                    _validateService.ValidateSsh(SshVm.ResultSsh);
                    break;
                case ConnectionType.Telnet:
                default:
                    _validateService.ValidateTelnet(TelnetVm.ResultTelnet);
                    break;
            }
            if (IsProxyEnabled)
                _validateService.ValidateProxies(ProxiesVm.ResultProxies);
        }

        private void SetDeviceName(string re)
        {
            DeviceName = re;
        }

        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it and returns the value
        /// to the caller; with no window set, this only logs.
        /// </summary>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            if (Win != null)
                Win.DialogResult = re;
        }
        #endregion ConfirmCommand subs

        /// <summary>
        /// Runs three checks in order, each passing its own errno to
        /// EvleliaExceptionThrowHelper.Throw. Blank or whitespace input gives PortIsEmpty, and any
        /// non-digit gives PortIsNotNumber. A value that overflows int or lies outside 1..65535
        /// gives PortIsNotValid. Example: "8080" passes, "0", "70000" and "99999999999" are not
        /// valid.
        /// </summary>
        private void ValidatePort(string devicePortPara)
        {
            if (string.IsNullOrWhiteSpace(devicePortPara))
                EvleliaExceptionThrowHelper.Throw(EvleliaErrno.PortIsEmpty);
            if (!System.Text.RegularExpressions.Regex.IsMatch(devicePortPara, numberReg))
                EvleliaExceptionThrowHelper.Throw(EvleliaErrno.PortIsNotNumber);
            int port;
            if (!int.TryParse(devicePortPara, out port) || !(port >= minPort && port <= maxPort))
                EvleliaExceptionThrowHelper.Throw(EvleliaErrno.PortIsNotValid);
        }

        #region field

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(NewTempDeviceViewModel));
        /// <summary>
        /// These service fields are static, so each construction replaces the services used by
        /// every NewTempDeviceViewModel instance.
        /// </summary>
        private static INotifyService _notifyService;
        private static IPlatDataService _platDataService;
        private static IValidateService _validateService;
        #endregion
    }
}
