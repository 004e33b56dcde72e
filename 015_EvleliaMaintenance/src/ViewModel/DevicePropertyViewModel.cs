/*
 * Backs a dialog for one device's connection settings: name, address, type (COM console, SSH or
 * Telnet), port, admin access and proxies. The type is stored only as the string
 * SelectedConnectionType, and changing it notifies the Is…Connection flags, whose getters also
 * adjust visibility, the proxy and admin flags and the default port. Per-type details live in
 * ComVm, SshVm, TelnetVm and ProxiesVm, which InitParam rebuilds when IsSecuDiag changes. Confirm
 * assembles an AddUpdateItemBatch, validates it and the port, and closes with DialogResult true;
 * Close uses false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Windows.Shell;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.ViewModel
{
    public class DevicePropertyViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DevicePropertyViewModel));
        /// <summary>
        /// These are static fields, so each construction overwrites the services seen by every
        /// instance of this class.
        /// </summary>
        private static INotifyService _notifyService;
        private static IPlatDataService _platDataService;
        private static IValidateService _validateService;

        /// <summary>
        /// Matches strings made only of digits, and also the empty string; ValidatePort rejects
        /// blank input before this check and applies the 1..65535 range after parsing.
        /// </summary>
        private const string numberReg = @"^[0-9]*$";
        private const int maxPort = 65535;
        private const int minPort = 1;

        #region 窗体初始化数据

        public Window Win { get; private set; }
        /// <summary>
        /// IsProxyEnabled and IsProxyDisabled are separate flags: a COM selection clears both,
        /// while SSH and Telnet set IsProxyDisabled to true and leave IsProxyEnabled alone.
        /// </summary>
        private bool _isProxyEnabled;
        private bool _isProxyDisabled;
        private bool _isAdminEnable;
        private Visibility _isCasVisible;
        private bool _isAdminDisabled;

        /// <summary>
        /// Has no backing field. The getter parses SelectedConnectionType into the enum on each
        /// read, and the setter writes the string form back, so setting it goes through
        /// SelectedConnectionType's notifications.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return SelectedConnectionType.MapConnectionTypeStringToEnum(); }
            set { SelectedConnectionType = value.ToStringEx(); }
        }

        private string _title = string.Empty;

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        private string _deviceName = string.Empty;

        public string DeviceName
        {
            get { return _deviceName; }
            set { Set("DeviceName", ref _deviceName, value); }
        }

        private string _deviceAddress = string.Empty;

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

        public Visibility IsCasVisible
        {
            get { return _isCasVisible; }
            set
            {
                _isCasVisible = value;
                RaisePropertyChanged(() => IsCasVisible);
            }
        }

        /// <summary>
        /// Null until InitParam first assigns it. InitParam resets only when the incoming value
        /// differs, so a first call with true or false always resets and a first call with null
        /// does not.
        /// </summary>
        private bool? _isSecuDiag = null;

        public bool? IsSecuDiag
        {
            get { return _isSecuDiag; }
            set { Set("IsSecuDiag", ref _isSecuDiag, value); }
        }

        public bool IsAdminDisabled
        {
            get { return _isAdminDisabled; }
            set { Set("IsAdminDisabled", ref _isAdminDisabled, value); }
        }

        private string _devicePort = string.Empty;

        /// <summary>
        /// Kept as text. The SSH and Telnet getters overwrite it with "22" or "23" when they are
        /// read while that type is selected, and OnConfirmCommand checks it with ValidatePort.
        /// </summary>
        public string DevicePort
        {
            get { return _devicePort; }
            set { Set(() => DevicePort, ref _devicePort, value); }
        }

        /// <summary>
        /// 可用的串口号集合
        /// </summary>
        private ObservableCollection<string> _availableComPorts;

        public ObservableCollection<string> AvailableComPorts
        {
            get { return _availableComPorts; }
            internal set
            {
                Set(() => AvailableComPorts, ref _availableComPorts, value);
            }
        }

        /// <summary>
        /// 选择的串口
        /// </summary>
        public string SelectedComPort
        {
            get
            {
                return ComVm.Port;
            }
            set
            {
                ComVm.Port = value;
                RaisePropertyChanged(() => SelectedComPort);
            }
        }

        private ConsoleConnectionViewModel _comVm;

        public ConsoleConnectionViewModel ComVm
        {
            get { return _comVm; }
            internal set
            {
                Set(() => ComVm, ref _comVm, value);
            }
        }

        private SshConnectionViewModel _sshVm;

        public SshConnectionViewModel SshVm
        {
            get { return _sshVm; }
            internal set
            {
                Set(() => SshVm, ref _sshVm, value);
            }
        }

        private TelnetConnectionViewModel _telnetVm;

        public TelnetConnectionViewModel TelnetVm
        {
            get { return _telnetVm; }
            internal set
            {
                Set(() => TelnetVm, ref _telnetVm, value);
            }
        }

        private ProxiesViewModel _proxiesVm;

        public ProxiesViewModel ProxiesVm
        {
            get { return _proxiesVm; }
            internal set
            {
                Set(() => ProxiesVm, ref _proxiesVm, value);
            }
        }

        public List<string> DeviceTypes
        {
            get { return Mapper.DeviceTypesString; }
        }

        /// <summary>
        /// Starts with the full list; InitParam swaps in the list without COM when IsSecuDiag is
        /// false.
        /// </summary>
        private List<string> _connectionTypes = Mapper.ConnectionTypesString;

        public List<string> ConnectionTypes
        {
            get { return _connectionTypes; }
            set { Set(() => ConnectionTypes, ref _connectionTypes, value); }
        }

        /// <summary>
        /// Telnet by default, which matches the port 23 the constructor sets.
        /// </summary>
        private string _selectedConnectionType = "Telnet";

        public string SelectedConnectionType
        {
            get { return _selectedConnectionType; }
            // An unchanged value returns early. Otherwise the four derived flags are notified too,
            // so bound views re-read them and their getters apply the per-type defaults.
            set
            {
                if (_selectedConnectionType == value) { return; }
                _selectedConnectionType = value;
                RaisePropertyChanged(() => SelectedConnectionType);
                RaisePropertyChanged(() => IsConsoleConnection);
                RaisePropertyChanged(() => IsSshConnection);
                RaisePropertyChanged(() => IsTelnetConnection);
                RaisePropertyChanged(() => IsConnectionNotCom);
            }
        }

        /// <summary>
        /// This getter has side effects. When COM is selected it hides the CAS element and clears
        /// both proxy flags, then returns true; any other type leaves state alone and returns
        /// false. SelectionChangedCommand and OnConfirmCommand also read it, so their reads make
        /// the same changes.
        /// </summary>
        public bool IsConsoleConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.CONNECTION_COM)
                {
                    IsCasVisible = Visibility.Hidden;
                    IsProxyEnabled = false;
                    IsProxyDisabled = false;
                    return true;
                }
                return false;
            }
        }

        public bool IsConnectionNotCom
        {
            get { return ConnectionType != ConnectionType.CONNECTION_COM; }
        }

        /// <summary>
        /// When SSH is selected, a read shows the CAS element, sets IsAdminDisabled and
        /// IsProxyDisabled, and resets DevicePort to "22". A port typed earlier is replaced each
        /// time this is read again.
        /// </summary>
        public bool IsSshConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.CONNECTION_SSH)
                {
                    IsCasVisible = Visibility.Visible;
                    IsAdminDisabled = true;
                    IsProxyDisabled = true;
                    DevicePort = "22";
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same as the SSH case, except it hides the CAS element and resets DevicePort to "23".
        /// </summary>
        public bool IsTelnetConnection
        {
            get
            {
                if (ConnectionType == ConnectionType.CONNECTION_TELNET)
                {
                    IsCasVisible = Visibility.Hidden;
                    IsAdminDisabled = true;
                    IsProxyDisabled = true;
                    DevicePort = "23";
                    return true;
                }
                return false;
            }
        }

        private RelayCommand _selectionChangedCommand;
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ??
                       (_selectionChangedCommand = new RelayCommand(() =>
                       {
                           // Reading IsConsoleConnection already clears the proxy flags for COM;
                           // this branch also turns admin access off.
                           if (IsConsoleConnection)
                           {
                               IsProxyEnabled = false;
                               IsAdminEnable = false;
                           }
                       }));
            }
        }

        #endregion
        #region 按钮

        private RelayCommand _confirmCommand;
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(OnConfirmCommand));
            }
        }

        private RelayCommand _minimizeCommand;

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ??
                       (_minimizeCommand = new RelayCommand(() =>
                           {
                               // Win stays null until InitParam assigns it, so the command does
                               // nothing before then.
                               if (Win != null)
                               {
                                   SystemCommands.MinimizeWindow(Win);
                               }
                           }));
            }
        }

        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                    {
                        // false marks the dialog as cancelled, as opposed to the true passed after
                        // a successful confirm.
                        CloseView(false);
                    }));
            }
        }
        #endregion

        /// <summary>
        /// Sets up a Telnet-ready default: new child view models, the COM port list from Helper,
        /// port 23 and empty SSH and Telnet credentials. Win is still null here, so ProxiesVm gets
        /// null; InitParam's reset path rebuilds it with the assigned window.
        /// </summary>
        public DevicePropertyViewModel(INotifyService notifyService, IPlatDataService platDataService, IValidateService validateService)
        {
            _notifyService = notifyService;
            _platDataService = platDataService;
            _validateService = validateService;
            ComVm = new ConsoleConnectionViewModel(null);
            SshVm = new SshConnectionViewModel(null);
            TelnetVm = new TelnetConnectionViewModel(null);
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
        /// 初始化数据
        /// </summary>
        /// <param name="window">调用此VM的窗体</param>
        /// <param name="isSecuDiag">是不是安全诊断 配置设备（如果是安全巡检则不能可配connection COM类型）</param>
        /// <param name="title">title</param>
        /// <param name="isCheckFlow">是否是检查流设备</param>
        public void InitParam(Window window, bool? isSecuDiag, string title = "", bool isCheckFlow = false)
        {
            // Win and Title are set on every call, even when the reset below is skipped.
            Win = window;
            Title = title;
            // For a check-flow device the fields keep their values. Otherwise they are cleared
            // only when the mode differs from the stored one. Example: the first call with false
            // resets (null to false), a second call with false keeps what was entered, and a call
            // with true resets again.
            if (!isCheckFlow)
            {
                if (IsSecuDiag != isSecuDiag)
                {
                    IsSecuDiag = isSecuDiag;
                    DeviceName = string.Empty;
                    DeviceAddress = string.Empty;
                    IsAdminEnable = false;
                    IsProxyEnabled = false;
                    // Moves the type back to Telnet. Going through SelectedConnectionType raises
                    // notifications for all the Is…Connection flags.
                    SelectedConnectionType = ConnectionType.CONNECTION_TELNET.ToStringEx();
                    //初始化composein
                    ComVm = new ConsoleConnectionViewModel(null);
                    SshVm = new SshConnectionViewModel(null);
                    TelnetVm = new TelnetConnectionViewModel(null);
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
            // Runs on every call, check-flow calls included. false offers the list without COM;
            // true and null both offer the full list.
            if (IsSecuDiag == false)
            {
                ConnectionTypes = Mapper.ConnectionTypesStringWithoutCOM;
            }
            else
            {
                ConnectionTypes = Mapper.ConnectionTypesString;
            }
        }

        /// <summary>
        /// 点击“确定”按钮
        /// </summary>
        private void OnConfirmCommand()
        {
            try
            {
                // Any exception from building the batch, from ValidateBatch or from the port check
                // is caught below, logged and shown, and the window stays open.
                var ab = CreateBatchFromConfig();
                _validateService.ValidateBatch(ab);
                switch (ConnectionType)
                {
                    case ConnectionType.CONNECTION_SSH:
                    case ConnectionType.CONNECTION_TELNET:
                        // For SSH and Telnet the address is trimmed in place and the trimmed port
                        // text is checked; COM skips both steps.
                        DeviceAddress = DeviceAddress.Trim();
                        ValidatePort(DevicePort.Trim());
                        break;
                }
                // When IsSecuDiag is false, a COM selection gets an info message and the window
                // stays open, even though the batch already passed validation.
                if (IsSecuDiag == false && IsConsoleConnection)
                {
                    _notifyService.ShowInfo(
                        LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_connection"));
                    return;
                }
                // Reached only after every check passes; true signals success to the code that
                // showed the dialog.
                CloseView(true);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 通过这个设备属性界面生成批量对象
        /// </summary>
        /// <returns></returns>
        private AddUpdateItemBatch CreateBatchFromConfig()
        {
            // At most one of these three is filled, the one matching ConnectionType; the others go
            // into the batch as null.
            DeviceCOMCfg comCfg = null;
            DeviceSSHCfg sshCfg = null;
            DeviceTelnetCfg telnetCfg = null;
            switch (ConnectionType)
            {
                case ConnectionType.CONNECTION_COM:
                    comCfg = ComVm.ResultCom;
                    break;
                case ConnectionType.CONNECTION_SSH:
                    sshCfg = SshVm.ResultSsh;
                    break;
                case ConnectionType.CONNECTION_TELNET:
                    telnetCfg = TelnetVm.ResultTelnet;
                    break;
            }
            //代理服务器列表
            var proxyListCfg = IsProxyEnabled ? ProxiesVm.ResultProxies : null;
            // Global COM settings are added whenever ComVm reports them changed, even when SSH or
            // Telnet is selected. Proxies are added only when IsProxyEnabled.
            var globalConfig = ComVm.IsComGlobalChanged ? ComVm.ResultGlobalCom : null;

            var ab = new AddUpdateItemBatch(addUpdateMode: string.Empty, device: ResultDevice, deviceCOM: comCfg,
                                            deviceSSH: sshCfg,
                                            deviceTelnet: telnetCfg, proxyCfg: proxyListCfg, globalComCfg: globalConfig);
            return ab;
        }

        /// <summary>
        /// 根据用户填写的信息 生成DeviceCommuniactionConfig对象
        /// </summary>
        /// <returns></returns>
        private DeviceCommuniactionConfig CreateDeviceCommunicationConfig()
        {
            var dcc = new DeviceCommuniactionConfig()
            {
                Ip = DeviceAddress.Trim(),
            };
            // A COM selection throws with the message that console connections are not supported
            // yet. For SSH and Telnet, the credentials and port come from the child view model's
            // own Port, not from DevicePort.
            switch (ConnectionType)
            {
                case ConnectionType.CONNECTION_COM:
                    throw new Exception("暂时不支持Console连接");
                case ConnectionType.CONNECTION_SSH:
                    dcc.Mode = "ssh";
                    dcc.Username = SshVm.UserName;
                    dcc.Password = SshVm.Password;
                    dcc.Port = SshVm.Port.ToString();
                    break;
                case ConnectionType.CONNECTION_TELNET:
                    dcc.Mode = "telnet";
                    dcc.Username = TelnetVm.UserName;
                    dcc.Password = TelnetVm.Password;
                    dcc.Port = TelnetVm.Port.ToString();
                    break;
            }
            return dcc;
        }

        /// <summary>
        /// 返回的设备对象
        /// </summary>
        public Device ResultDevice
        {
            get
            {
                // Builds a new Device on every read from the current fields, with the address
                // trimmed and LoginMode from ConnectionType.ToShort(). An instance already read
                // does not follow later edits.
                var dev = new Device()
                {
                    DeviceName = DeviceName,
                    IP = DeviceAddress.Trim(),
                    ProxyEnabled = IsProxyEnabled,
                    AdminAccessEnabled = IsAdminEnable,
                    LoginMode = ConnectionType.ToShort(),
                };

                return dev;
            }
        }

        /// <summary>
        /// 验证连接情况
        /// </summary>
        private void ValidateConnection()
        {
            // Checks the trimmed address, then the child config for the selected type, then the
            // proxies only when they are enabled. Any type that is not COM or SSH falls through to
            // the Telnet check.
            _validateService.ValidateIpAddress(DeviceAddress.Trim());
            switch (ConnectionType)
            {
                case ConnectionType.CONNECTION_COM:
                    _validateService.ValidateCom(ComVm.ResultCom);
                    break;
                case ConnectionType.CONNECTION_SSH:
                    _validateService.ValidateSsh(SshVm.ResultSsh);
                    break;
                case ConnectionType.CONNECTION_TELNET:
                default:
                    _validateService.ValidateTelnet(TelnetVm.ResultTelnet);
                    break;
            }
            if (IsProxyEnabled)
            {
                _validateService.ValidateProxies(ProxiesVm.ResultProxies);
            }
        }

        /// <summary>
        /// 设置每台设备对象设备名信息（配置文件 escape cli 诊断）
        /// </summary>
        /// <param name="re">
        /// 检查出来的设备名
        /// </param>
        private void SetDeviceName(string re)
        {
            // Assigns through the property, so the view is notified of the new name.
            DeviceName = re;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="re">是否请求成功</param>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            // Win is null before InitParam. Setting DialogResult on a window shown with ShowDialog
            // closes it.
            if (Win != null)
            {
                Win.DialogResult = re;
            }
        }

        private void ValidatePort(string devicePortPara)
        {
            // Three checks run in order, each reported through EvleliaExceptionThrowHelper.Throw
            // with its own code: blank input, then non-digits, then a value outside 1..65535.
            if (string.IsNullOrWhiteSpace(devicePortPara))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALIDATE_PORTNULL_ERROR);
            }

            // The input comes trimmed from OnConfirmCommand, so a sign or an inner space, as in
            // "-1" or "8 0", fails here.
            if (!System.Text.RegularExpressions.Regex.IsMatch(devicePortPara, numberReg))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALIDATE_PORTNOTNUM_ERROR);
            }

            int devicePort;
            // Example: "70000" passes the digit check and parses, but exceeds 65535. "99999999999"
            // passes the digit check, but it overflows int, so TryParse fails and it gets the same
            // range code. "0" is below 1.
            if (!int.TryParse(devicePortPara, out devicePort) || devicePort < minPort || maxPort < devicePort)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALATE_PORTEXCEEDAREA_ERROR);
            }

        }

    }
}
