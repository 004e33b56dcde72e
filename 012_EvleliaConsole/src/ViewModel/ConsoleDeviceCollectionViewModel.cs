/*
 * Drives the saved-session dialog: a device tree built from the shared global node feeds a
 * selection handler that copies the chosen device's protocol, address and Telnet, SSH or serial
 * settings into bindable properties, and the protocol switch command shows the matching input
 * panels. InitialParms must run first, because it builds the tree, picks serial defaults and
 * creates the Telnet and SSH objects the connect path uses. ConnectMethod is reached from the
 * connect button or Return in the password box. It enforces the session cap and the service's
 * input checks, hands a ConsoleConnectionConfig to ConnectToConsoleEvent subscribers, closes the
 * dialog, records usage on a separate thread and, when SynchronousModify is set, writes the edits
 * back and rebuilds the tree. The serial lists fill lazily and also fill the dictionaries that
 * turn display text back into Parity and StopBits values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Dart.Emulation;
using Dart.Ssh;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Model;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.Console.Model;
using Evlelia.Console.Model.CustomException;
using Evlelia.Console.Model.DevSelectTree;
using Evlelia.Console.Service.Interface;
using Evlelia.Console.Util;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// State lives in bindable properties whose setters go through MvvmLight Set, which raises
    /// PropertyChanged. Each list property holds display strings, and the matching Index property
    /// is a position in that list, so every read of a selection has the form List[Index].
    /// </summary>
    public class ConsoleDeviceCollectionViewModel : ViewModelBase 
    {
        #region private variables
        private readonly IShareDataService _shareDataService;
        private IConsoleBusinessService _consoleBusinessService;
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(ConsoleDeviceCollectionViewModel));
        /// <summary>
        /// These two services are static, so each new instance's constructor replaces the service
        /// seen by every instance, including the usage-record thread that ConnectMethod starts.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private static IPlatDataService _platDataService;
        /// <summary>
        /// The Telnet engine, its model and the last TelnetConnection built. InitialParms creates
        /// the first two and wires the handler, so both are null until that call.
        /// </summary>
        private Telnet telnet;
        private TelnetModel telnetModel;
        private TelnetConnection telnetConnection;
        /// <summary>
        /// The SSH counterparts of the Telnet fields above, also created and wired in InitialParms;
        /// sshConnection is rebuilt on every SSH connect and on every Connected state change.
        /// </summary>
        private Ssh ssh;
        private SshSftpModel sshModel;
        private SSHConnection sshConnection;
        #endregion

        #region constructor
        /// <summary>
        /// Only stores the injected services; the tree, serial defaults and protocol objects are
        /// set up later by InitialParms. The field initializers for MessageService and
        /// consoleMainPageViewModel run before this body, so the service locator must already be
        /// configured when the dialog is created.
        /// </summary>
        public ConsoleDeviceCollectionViewModel(IShareDataService shareDataService, IConsoleBusinessService consoleBusinessService, IUserRecordService userRecordService, IPlatDataService platDataService)
        {
            try
            {
                _userRecordService = userRecordService;
                _shareDataService = shareDataService;
                _platDataService = platDataService;
                _consoleBusinessService = consoleBusinessService;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }
        #endregion

        #region commands
        private RelayCommand _adminEnabledIsSelectedCommand;
        /// <summary>
        /// Gets the AdminEnabledIsSelectedCommand.
        /// </summary>
        public RelayCommand AdminEnabledIsSelectedCommand
        {
            get
            {
                // Keeps the admin password box editable only while the admin-access box is
                // checked. If anything in here throws, the error is logged and the box is
                // unchecked, while AdminPassordIsEnabled keeps whatever it last held.
                return _adminEnabledIsSelectedCommand
                    ?? (_adminEnabledIsSelectedCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            Window parentWindow = Application.Current.Windows[Application.Current.Windows.Count - 1];

                            if (this.AdminEnableIsChecked)
                            {
                                this.AdminPassordIsEnabled = true;
                                
                            }
                            else
                            {
                                this.AdminPassordIsEnabled = false;
                               
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            this.AdminEnableIsChecked = false;
                        }
                    }));
            }
        }

        private RelayCommand _deviceConnect;
        public RelayCommand DeviceConnect
        {
            get
            {
                // Button path into ConnectMethod; the Return key in the password box reaches the
                // same method through PasswordKeyDownCommand. ConnectMethod catches its own
                // errors, so this outer catch only sees what escapes those handlers.
                return _deviceConnect ?? (_deviceConnect = new RelayCommand(
                    () =>
                        {
                            try
                            {
                                ConnectMethod();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex.Message);
                            }
                        }));
            }
        }

        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(
                    () =>
                        {
                            // Hands this view model to the business service, which uses it to find
                            // the window to minimize; there is no local catch, so exceptions reach
                            // the command's caller.
                            _consoleBusinessService.MinimizeWindow(this);
                        }));
            }
        }


        private RelayCommand _protocolTypeSelectChangeCommand;
        public RelayCommand ProtocolTypeSelectChangeCommand
        {
            get
            {
                return _protocolTypeSelectChangeCommand ?? (_protocolTypeSelectChangeCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The selected text is compared with the enum names: TELNET and SSH
                            // exactly, and CON after upper-casing. An entry that matches none
                            // leaves every visibility and the port unchanged. An index outside the
                            // list throws, and the exception is only logged.
                            if (ConnectionTypeList[ConnectionTypeIndex] == ConnectionType.TELNET.ToString())
                            {
                                ConnectionInfoVisibility = System.Windows.Visibility.Visible;
                                AdvancedConfigVisibility = System.Windows.Visibility.Collapsed;

                                AddressTextBlockVisibility = System.Windows.Visibility.Visible;
                                AddressTextBoxVisibility = System.Windows.Visibility.Visible;

                                ComTextBlockVisibility = System.Windows.Visibility.Collapsed;
                                ComComboBoxVisibility = System.Windows.Visibility.Collapsed;

                                PortIsEnabled = true;
                                // Switching to Telnet or SSH overwrites Port with that protocol's
                                // default, so a port typed before the switch is lost. For example,
                                // typing 2323 under Telnet, then switching to SSH and back, leaves
                                // Port at 23.
                                Port = "23";

                            }
                            else if (ConnectionTypeList[ConnectionTypeIndex] == ConnectionType.SSH.ToString())
                            {
                                ConnectionInfoVisibility = System.Windows.Visibility.Visible;
                                AdvancedConfigVisibility = System.Windows.Visibility.Collapsed;

                                AddressTextBlockVisibility = System.Windows.Visibility.Visible;
                                AddressTextBoxVisibility = System.Windows.Visibility.Visible;

                                ComTextBlockVisibility = System.Windows.Visibility.Collapsed;
                                ComComboBoxVisibility = System.Windows.Visibility.Collapsed;

                                PortIsEnabled = true;
                                Port = "22";
                            }
                            else if (ConnectionTypeList[ConnectionTypeIndex] == ConnectionType.CON.ToString().ToUpper())
                            {
                                // Serial mode hides the address and connection fields and shows
                                // the COM picker and the serial settings. Port is disabled but
                                // keeps its last value, and the serial connect path never reads
                                // it.
                                ConnectionInfoVisibility = System.Windows.Visibility.Collapsed;
                                AdvancedConfigVisibility = System.Windows.Visibility.Visible;

                                AddressTextBlockVisibility = System.Windows.Visibility.Collapsed;
                                AddressTextBoxVisibility = System.Windows.Visibility.Collapsed;

                                ComTextBlockVisibility = System.Windows.Visibility.Visible;
                                ComComboBoxVisibility = System.Windows.Visibility.Visible;

                                PortIsEnabled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }


        private RelayCommand<KeyEventArgs> _passwordKeyDownCommand;
        public RelayCommand<KeyEventArgs> PasswordKeyDownCommand
        {
            get
            {
                return _passwordKeyDownCommand ?? (_passwordKeyDownCommand = new RelayCommand<KeyEventArgs>(
                    (e) =>
                    {
                        try
                        {
                            // Only Return triggers a connect; every other key does nothing here.
                            if (e.Key == Key.Return)
                            {
                                ConnectMethod();
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }


        private RelayCommand _cancelDeviceConnect;
        public RelayCommand CloseCommand
        {
            get
            {
                return _cancelDeviceConnect ?? (_cancelDeviceConnect = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Closes the dialog through the business service without connecting or
                            // saving anything; a failure is only logged.
                            _consoleBusinessService.CloseCurWindow(this);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        private RelayCommand _synchronousModifyCommand;
        public RelayCommand SynchronousModifyCommand
        {
            get
            {
                return _synchronousModifyCommand ?? (_synchronousModifyCommand = new RelayCommand(
                    () =>
                        {
                        }));
            }
        }

        private RelayCommand _expandAllCommand;
        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(
                    () =>
                        {
                            try
                            {
                                // After InitializeTreeView the collection holds a single root for
                                // the global node, so this loop runs once and leaves the rest to
                                // that node's ExpandChildren.
                                foreach (DevSelectTreeNode treeNode in DeviceTreeGlobals)
                                {
                                    treeNode.ExpandChildren();
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex.Message);
                            }

                        }));
            }
        }

        private RelayCommand _collapseAllCommand;

        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // Mirrors the expand command, calling CollapseChildren on the single
                            // root.
                            foreach (DevSelectTreeNode treeNode in DeviceTreeGlobals)
                            {
                                treeNode.CollapseChildren();
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<object>>(
                    (p) =>
                    {
                        try
                        {
                            // Only device leaves carry a device. Choosing a folder node yields
                            // null here, which clears SelectedDevice but leaves the form holding
                            // the previous device's values, including Point.
                            DevSelectTreeDev treeDevItem = p.NewValue as DevSelectTreeDev;
                            SelectedDevice = treeDevItem == null ? null : treeDevItem.TargetDevice;

                            if (SelectedDevice != null)
                            {
                                Name = SelectedDevice.DeviceName;
                                ConnectionType curTreeDevConnectionType = SelectedDevice.ConnectionType;
                                // Matches the stored protocol to a list position without regard to
                                // case. If nothing matches, ConnectionTypeIndex keeps its previous
                                // value, so the form can show one protocol while the fields below
                                // come from another.
                                for (int i = 0; i < ConnectionTypeList.Count; i++)
                                {
                                    if (ConnectionTypeList[i].ToUpper() == curTreeDevConnectionType.ToString().ToUpper())
                                    {
                                        ConnectionTypeIndex = i;
                                        break;
                                    }
                                }
                                Address = SelectedDevice.DeviceAddress.Trim();
                                IsProxy = SelectedDevice.IsProxyEnable;
                                // Point takes the parent node's name. ConnectMethod refuses to
                                // connect while Point is null or empty, so it works as the
                                // device-has-been-chosen gate.
                                Point = SelectedDevice.ParentNode.NodeName;
                                AdminEnableIsChecked = SelectedDevice.IsAdminAccessEnable;
                                if (AdminEnableIsChecked)
                                {
                                    AdminPassordIsEnabled = true;
                                }
                                else
                                {
                                    AdminPassordIsEnabled = false;
                                }

                                int curDevId = SelectedDevice.DeviceId;
                                // Login fields are refilled only for the device's stored protocol.
                                // For a serial device, UserName, Password, Port and AdminPassword
                                // keep whatever the previous selection left in them.
                                switch (curTreeDevConnectionType)
                                {
                                    case ConnectionType.TELNET:
                                        ConnectionTelnet telnet = SelectedDevice.ConnectionTelnet();
                                        UserName = telnet.UserName;

                                        Password = telnet.Password;
                                        Port = telnet.Port.ToString();
                                        AdminPassword = telnet.AdminPassword;

                                        break;
                                    case ConnectionType.SSH:
                                        ConnectionSsh ssh = SelectedDevice.ConnectionSsh();

                                        UserName = ssh.UserName;
                                        Password = ssh.Password;
                                        Port = ssh.Port.ToString();
                                        AdminPassword = ssh.AdminPassword;
                                        break;
                                    case ConnectionType.CON:
                                        // For a serial device, the stored COM port, baud rate,
                                        // parity, data bits and stop bits are turned back into
                                        // list positions. A stored port missing from the list
                                        // leaves the picker on its current port.
                                        ConnectionCom comCfg = SelectedDevice.ConnectionCom();
                                        DeviceCOMCfg deviceCom = new DeviceCOMCfg();
                                        for (int i = 0; i < SeriaPortList.Count; i++)
                                        {
                                            if (SeriaPortList[i] == comCfg.Port)
                                            {
                                                SeriaPortIndex = i;
                                                break;
                                            }
                                        }
                                        deviceCom.Port = SeriaPortList[SeriaPortIndex];

                                        // There is no break here, so the last matching entry wins;
                                        // the entries are unique, so that is also the first. A
                                        // stored rate missing from the list, say 250000, leaves
                                        // ComBaudRatesIndex unchanged.
                                        for (int i = 0; i < ComBaudRatesList.Count; i++)
                                        {
                                            if (Convert.ToInt32(ComBaudRatesList[i]) == comCfg.BaudRate)
                                            {
                                                ComBaudRatesIndex = i;
                                            }
                                        }

                                        // Parity goes through DicParity because the list shows
                                        // localized labels. Reading ComParitiesList inside the
                                        // index argument fills DicParity on first use, before the
                                        // dictionary lookup runs.
                                        for (int i = 0; i < ComParitiesList.Count; i++)
                                        {
                                            if (DicParity[ComParitiesList[i]] == comCfg.Parity)
                                            {
                                                ComParitiesIndex = i;
                                                break;
                                            }
                                        }

                                        for (int i = 0; i < ComDataBitList.Count; i++)
                                        {
                                            if (Convert.ToInt32(ComDataBitList[i]) == comCfg.DataBits)
                                            {
                                                ComDataBitIndex = i;
                                            }
                                        }

                                        for (int i = 0; i < ComStopBitsList.Count; i++)
                                        {
                                            if (DicStopBits[Convert.ToDouble(ComStopBitsList[i])] == comCfg.StopBits)
                                            {
                                                ComStopBitsIndex = i;
                                                break;
                                            }
                                        }
                                        break;
                                }    
                                
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// Writes the dialog's current edits back for the selected device, then rebuilds the tree.
        /// Name and address come from the form, while device ID, type, node and proxy flag are
        /// copied from the stored device. Does nothing when no device is selected. Errors are
        /// logged and shown as a fixed localized message, and a EvleliaException adds its own text
        /// to that message.
        /// </summary>
        private void SyncModifyDeviceInfo(ConnectionType connectionType)
        {
            Evlelia.Common.Model.DbMap.Device newDevInfo;
            try
            {
                if (SelectedDevice != null)
                {
                    newDevInfo = new Evlelia.Common.Model.DbMap.Device();
                    newDevInfo.DeviceID = SelectedDevice.DeviceId;
                    // Turns the device type into its string form, then into the short code carried
                    // by Evlelia.Common.Device.
                    newDevInfo.DeviceType = Mapper.MapDeviceTypeStringToShort(Mapper.ToStringEx(SelectedDevice.DeviceType));
                    newDevInfo.NodeID = SelectedDevice.NodeId;
                    newDevInfo.DeviceName = this.Name;      //设备名称
                    newDevInfo.IP = this.Address.Trim();       //IP地址         
                    newDevInfo.ProxyEnabled = SelectedDevice.IsProxyEnable;
                    // The modify time is the local clock at the moment of saving, not the time the
                    // connection opened.
                    newDevInfo.ModifyTime = DateTime.Now;

                    AddUpdateItemBatch importToSqlObject = null;
                    switch (connectionType)
                    {
                        case ConnectionType.TELNET:

                            newDevInfo.LoginMode = Mapper.ToShort(ConnectionType.TELNET);
                            DeviceTelnetCfg newDevTelnetCfgInfo = new DeviceTelnetCfg();
                            newDevTelnetCfgInfo.UserName = this.UserName;
                            // Passwords are encrypted before saving, while ConnectMethod hands the
                            // plain text to the session. Port must parse as an integer, or
                            // Convert.ToInt64 throws FormatException, which lands in the general
                            // catch and shows the save error.
                            newDevTelnetCfgInfo.Password = SecretHelper.EncryptPasswordStr(this.Password);     //密码
                            newDevTelnetCfgInfo.AdminPassword = SecretHelper.EncryptPasswordStr(this.AdminPassword);
                            newDevTelnetCfgInfo.Port = Convert.ToInt64(this.Port);   //Telnet连接端口
                            newDevInfo.AdminAccessEnabled = AdminEnableIsChecked;

                            // AddUpdateItemBatch is positional: Telnet settings go in the fifth
                            // slot, SSH settings in the fourth, and the serial device and global
                            // COM settings in the third and seventh, with null in every other
                            // slot. Swapping two arguments sends the settings to the wrong slot.
                            importToSqlObject = new AddUpdateItemBatch(null, newDevInfo, null, null,
                                                                       newDevTelnetCfgInfo, null, null);
                            break;
                        case ConnectionType.SSH:
                            newDevInfo.LoginMode = Mapper.ToShort(ConnectionType.SSH);
                            DeviceSSHCfg newDevSSHCfgInfo = new DeviceSSHCfg();
                            newDevSSHCfgInfo.UserName = this.UserName;
                            newDevSSHCfgInfo.Password = SecretHelper.EncryptPasswordStr(this.Password);     //密码
                            newDevSSHCfgInfo.AdminPassword = SecretHelper.EncryptPasswordStr(this.AdminPassword);
                            newDevSSHCfgInfo.Port = Convert.ToInt64(this.Port);   //SSH连接端口
                            newDevInfo.AdminAccessEnabled = AdminEnableIsChecked;
                            importToSqlObject = new AddUpdateItemBatch(null, newDevInfo, null, newDevSSHCfgInfo, null, null,
                                                                       null);
                            break;
                        case ConnectionType.CON:
                            newDevInfo.LoginMode = Mapper.ToShort(ConnectionType.CON);

                            DeviceCOMCfg deviceCom = new DeviceCOMCfg();
                            // A serial save splits the settings: the port goes into a per-device
                            // record, and baud, parity, data bits and stop bits go into a
                            // GlobalCOMCfg. Parity is passed on by its enum name, so Parity.None
                            // becomes None before Mapper turns it into a short. Stop bits are kept
                            // as the list text, such as 1.5.
                            deviceCom.Port = SeriaPortList[SeriaPortIndex];
                            GlobalCOMCfg globeCom = new GlobalCOMCfg();
                            globeCom.Baudrate = Convert.ToInt32(ComBaudRatesList[ComBaudRatesIndex]);
                            var curSeriaPortParitySelectItem = DicParity[ComParitiesList[ComParitiesIndex]];
                            globeCom.Parity = Mapper.MapComParityStringToShort(curSeriaPortParitySelectItem.ToString());
                            globeCom.Databits = Convert.ToInt16(ComDataBitList[ComDataBitIndex]);
                            globeCom.Stopbits = ComStopBitsList[ComStopBitsIndex].ToString();
                            // For serial, the admin-access flag is copied from the stored device,
                            // so the checkbox has no effect on a serial save.
                            newDevInfo.AdminAccessEnabled = SelectedDevice.IsAdminAccessEnable;
                            importToSqlObject = new AddUpdateItemBatch(null, newDevInfo, deviceCom, null, null, null, globeCom);
                            break;
                    }
                    // Passes the batch together with the device's parent node and the shared
                    // service's current area node. The tree is then rebuilt from the shared global
                    // node, so renamed or readdressed devices show their new values.
                    _platDataService.UpdateDeviceBatch(SelectedDevice.ParentNode, importToSqlObject, _shareDataService.CurAreaNode);
                    InitializeTreeView();
                }
            }
            catch (EvleliaException ex)
            {
                string errorMessage = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(errorMessage);
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.SYNC_FAILED) + ex.Message, "通知");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.SYNC_FAILED), "通知");
            }
        }
        #endregion
        #region private method

        /// <summary>
        /// Shows the information and error popups used by the connect and save paths.
        /// </summary>
        private ConsoleMessageService MessageService = new ConsoleMessageService();

        /// <summary>
        /// Resolved from the service locator when this object is built. Every refused connect hides
        /// this view model's TableControlVisibility.
        /// </summary>
        private ConsoleMainPageViewModel consoleMainPageViewModel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();

        /// <summary>
        /// Validates the form for the chosen protocol, builds a protocol-specific connection object
        /// inside a ConsoleConnectionConfig, raises ConnectToConsoleEvent and closes the dialog.
        /// Each refusal shows a message, hides the main page's table control and returns before
        /// anything is opened or recorded. A EvleliaException logs its localized text and any other
        /// error logs its message; nothing from these catches is shown to the user.
        /// </summary>
        private void ConnectMethod()
        {
            try
            {
                // Caps open sessions at ten: with SessionList.Count at 9 a connect proceeds, and
                // at 10 or more it is refused.
                if (ConsoleConsts.SessionList.Count >= ConsoleConsts.MaxSessionCount)
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_COUNT_OVERTAKE), "通知");
                    consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                    return;
                }

                if (string.IsNullOrEmpty(Point))
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.PLEASE_SELECT_LEFT_TREE), "通知");
                    consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                    return;
                }

                // Starts from Mapper's conversion, then the loop replaces it with the enum member
                // whose name equals the list text exactly. If no name matches exactly, the
                // mapper's value stands.
                ConnectionType connectionType = Mapper.MapConnectionTypeStringToEnum(ConnectionTypeList[ConnectionTypeIndex]);
                foreach (ConnectionType item in Enum.GetValues(typeof(ConnectionType)))
                {
                    if (item.ToString() == ConnectionTypeList[ConnectionTypeIndex])
                    {
                        connectionType = item;
                    }
                }

                switch (connectionType)
                {
                    case ConnectionType.TELNET:
                        string telnetRet = string.Empty;
                        // The business service decides whether the input is valid and supplies the
                        // message text in telnetRet; the form is left as typed.
                        if (!_consoleBusinessService.CheckTelnetParmsValid(this.Name, this.Address, this.Port, this.UserName, this.Password, this.AdminPassword, out telnetRet))
                        {
                            MessageService.ShowInfo(telnetRet, "通知");
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }

                        // Requires InitialParms to have run. Otherwise telnetModel is null, the
                        // resulting NullReferenceException is caught below and only logged, and no
                        // session opens.
                        telnetModel.Telnet = telnet;

                        telnetConnection = new TelnetConnection();                      
                        telnetConnection.Name = this.Name;
                        telnetConnection.IP = this.Address.Trim();
                        telnetConnection.Port = Convert.ToInt32(this.Port);
                        telnetConnection.UserName = this.UserName;
                        telnetConnection.Password = this.Password;
                        // The admin checkbox and admin password travel as the connection's
                        // IsSupportThreeeLevelPrivilege and ThreeeLevelPrivilegePassword settings.
                        telnetConnection.IsSupportThreeeLevelPrivilege = AdminEnableIsChecked;

                        telnetConnection.ThreeeLevelPrivilegePassword = this.AdminPassword;

                        ConsoleConnectionConfig consoleConnectionConfigForTelnet = new ConsoleConnectionConfig();
                        consoleConnectionConfigForTelnet.ProtocolType = ProtocolType.Telnet;
                        consoleConnectionConfigForTelnet.TelnetConnection = telnetConnection;
                        // Raising the event is the whole hand-off. If nothing has subscribed,
                        // ConnectToConsole drops the config, yet the dialog still closes and usage
                        // is still recorded.
                        ConnectToConsole(consoleConnectionConfigForTelnet);
                        // The dialog closes before the usage thread and the optional save run, so
                        // SyncModifyDeviceInfo works on state left in this instance after its
                        // window is gone.
                        _consoleBusinessService.CloseCurWindow(this);

                        break;
                    case ConnectionType.SSH:
                        string sshRet = string.Empty;
                        // Same validation pattern as Telnet; the SSH connection carries the same
                        // fields, including the privilege settings.
                        if (!_consoleBusinessService.CheckSSHParmsValid(this.Name, this.Address, this.Port, this.UserName, this.Password, this.AdminPassword, out sshRet))
                        {
                            MessageService.ShowInfo(sshRet, "通知");
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }

                        sshConnection = new SSHConnection();
                        sshConnection.Name = this.Name;
                        sshConnection.IP = this.Address.Trim();
                        sshConnection.Port = Convert.ToInt32(this.Port);
                        sshConnection.UserName = this.UserName;
                        sshConnection.Password = this.Password;
                        sshConnection.IsSupportThreeeLevelPrivilege = AdminEnableIsChecked;
                        sshConnection.ThreeeLevelPrivilegePassword = this.AdminPassword;

                        ConsoleConnectionConfig consoleConnectionConfigForSSH = new ConsoleConnectionConfig();
                        consoleConnectionConfigForSSH.ProtocolType = ProtocolType.SSH;
                        consoleConnectionConfigForSSH.SSHConnection = sshConnection;
                        ConnectToConsole(consoleConnectionConfigForSSH);
                        _consoleBusinessService.CloseCurWindow(this);

                        break;
                    case ConnectionType.CON:
                        string conRet = string.Empty;
                        // Serial validation checks only the session name. Port, baud, parity, data
                        // bits and stop bits come straight from the list selections, which always
                        // hold valid entries while the indexes are in range.
                        if (!_consoleBusinessService.CheckConsoleParmsValid(Name, out conRet))
                        {
                            MessageService.ShowInfo(conRet, "通知");
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }

                        ConsoleConnection consoleConnection = new ConsoleConnection();
                        consoleConnection.Name = this.Name;
                        consoleConnection.PortName = SeriaPortList[SeriaPortIndex];

                        consoleConnection.BaudRate = Convert.ToInt32(ComBaudRatesList[ComBaudRatesIndex]);
                        consoleConnection.Parity = DicParity[ComParitiesList[ComParitiesIndex]];
                        consoleConnection.DataBits = Convert.ToInt32(ComDataBitList[ComDataBitIndex]);
                        // Parity and stop bits are read back through the dictionaries built by
                        // their list getters. With the default indexes, this gives StopBits.One
                        // and Parity.None.
                        consoleConnection.StopBits = DicStopBits[Convert.ToDouble(ComStopBitsList[ComStopBitsIndex])];
                        ConsoleConnectionConfig consoleConnectionConfigForConsole = new ConsoleConnectionConfig();
                        consoleConnectionConfigForConsole.ProtocolType = ProtocolType.Console;
                        consoleConnectionConfigForConsole.ConsoleConnection = consoleConnection;
                        ConnectToConsole(consoleConnectionConfigForConsole);

                        _consoleBusinessService.CloseCurWindow(this);
                        break;

                    // An unmatched protocol opens nothing and keeps the dialog open, but execution
                    // still continues to the usage record and the optional save below.
                    default:
                        break;
                }

                // A new Thread is a foreground thread by default, so the usage record can keep the
                // process alive until it finishes.
                Thread vThread; //定义数据记录的线程
                vThread = new Thread(UserDataRecordThread); //指定线程的start方法
                vThread.Start();

                // Saving uses the protocol resolved above, so the record written matches the
                // session just opened.
                if (SynchronousModify)
                {
                    SyncModifyDeviceInfo(connectionType);
                }

            }
            catch (EvleliaException ex)
            {
                string errorMessage = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(errorMessage); 
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        #region 统计终端使用次数
        /// <summary>
        /// Runs off the UI thread and reads the static _userRecordService. It has no exception
        /// handling of its own.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType,
                _userRecordService.GetModuleID("控制台"), "null", Constants.CURR_VERSION);
        }
        #endregion

        /// <summary>
        /// Wired to ssh.StateChanged in InitialParms. It checks sshModel.State rather than the
        /// sender. When that state is Connected, it builds an SSHConnection from the form, raises
        /// SSHConnectionEvent with the shared ssh and sshModel objects and closes the dialog.
        /// Unlike the other handlers, it has no try/catch.
        /// </summary>
        private void SSH_StateChanged(object sender, Dart.Ssh.EventArgs e)
        {
            Dart.Ssh.ConnectionState  sshState = sshModel.State;

            if (sshState == Dart.Ssh.ConnectionState.Connected) {
                sshConnection = new SSHConnection();
                sshConnection.Name = this.Name;
                sshConnection.IP =this.Address.Trim();
                sshConnection.Port = Convert.ToInt32(this.Port);
                sshConnection.UserName = this.UserName;
                sshConnection.Password = this.Password;
                // This call is the SSHConnection method of this class, not the type's constructor;
                // overload resolution picks the method because it is invoked without new.
                SSHConnection(ssh, sshModel, sshConnection);
                _consoleBusinessService.CloseCurWindow(this);
            }
        }

        /// <summary>
        /// Wired to telnet.StateChanged in InitialParms. It acts only once telnetModel reports
        /// connected, then passes the shared model and engine plus the last TelnetConnection built
        /// by ConnectMethod. That connection is null if no Telnet connect has run yet.
        /// </summary>
        private void Telnet_StateChanged(object sender, System.EventArgs e)
        {
            
                try
                {
                    if (telnetModel != null)
                    {
                        if (telnetModel.IsConnected)
                        {
                            this.TelnetConnectEvent(telnetModel, telnet, telnetConnection);
                            _consoleBusinessService.CloseCurWindow(this);
                        }
                    }
                }
                catch (EvleliaException ex)
                {
                    string errorMessage = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                    Lgr.Error(errorMessage);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex.Message);
                }
          

        }

        #endregion

        #region properties

        /// <summary>
        /// Fixed dialog title; the setter is internal, so only this assembly can change it.
        /// </summary>
        private string _title = "已保存的会话";
        /// <summary>
        /// Sets and gets the Title property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            internal set
            {
                Set(() => Title, ref _title, value);
            }
        }

        private string _name;
        /// <summary>
        /// 显示的会话的名称
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                Set(() => Name, ref _name, value);
            }
        }


        /// <summary>
        /// Reads always return Mapper.ConnectionTypesString, so ConnectionTypeIndex and every
        /// ConnectionTypeList[...] lookup in this class index into that list.
        /// </summary>
        private List<string> _connectionTypeList = new List<string>();
        /// <summary>
        /// 连接协议
        /// </summary>
        public List<string> ConnectionTypeList
        {
            get { return Mapper.ConnectionTypesString; }
            set
            {
                Set(() => ConnectionTypeList, ref _connectionTypeList, value);
            }
        }


        private int _connectionTypeIndex;
        /// <summary>
        /// The default of 0 selects the mapper list's first entry until a device or the view
        /// changes it. There is no range check, so an index past the end makes the List[Index]
        /// reads throw.
        /// </summary>
        public int ConnectionTypeIndex
        {
            get { return _connectionTypeIndex; }
            set
            {
                Set(() => ConnectionTypeIndex, ref _connectionTypeIndex, value);
            }
        }

        /// <summary>
        /// The view's tree root items. InitializeTreeView clears and refills this same collection
        /// instead of replacing it, so bindings keep the same instance.
        /// </summary>
        private ObservableCollection<DevSelectTreeNode> _deviceTreeGlobals = new ObservableCollection<DevSelectTreeNode>();

        /// <summary>
        /// Sets and gets the DeviceTreeGlobals property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public ObservableCollection<DevSelectTreeNode> DeviceTreeGlobals
        {
            get
            {
                return _deviceTreeGlobals;
            }

            internal set
            {
                Set(() => DeviceTreeGlobals, ref _deviceTreeGlobals, value);
            }
        }


        /// <summary>
        /// Set only by the tree selection handler. It is null while a folder node or nothing is
        /// selected, and SyncModifyDeviceInfo skips the save in that case.
        /// </summary>
        public Evlelia.Common.Model.DbMap.Device SelectedDevice { get; private set; }

        private string _address;

        public string Address
        {
            get { return _address; }
            set
            {
                Set(() => Address, ref _address, value);
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                Set(() => UserName, ref _userName, value);
            }
        }

        /// <summary>
        /// Starts as an empty string, so validation and encryption get a string even before any
        /// device fills it in.
        /// </summary>
        private string _password = string.Empty;
        public string Password
        {
            get { return _password; }
            set
            {
                Set(() => Password, ref _password, value);
            }
        }

        private string _adminPassword = string.Empty;
        public string AdminPassword
        {
            get { return _adminPassword; }
            set
            {
                Set(() => AdminPassword, ref _adminPassword, value);
            }
        }

        /// <summary>
        /// Controls whether the admin password box is editable. The admin command and the tree
        /// selection handler keep it equal to AdminEnableIsChecked.
        /// </summary>
        private bool _adminPassordIsEnabled;
        public bool AdminPassordIsEnabled
        {
            get { return _adminPassordIsEnabled; }
            set
            {
                Set(() => AdminPassordIsEnabled, ref _adminPassordIsEnabled, value);
            }
        }

        private bool _adminEnableIsChecked;
        public bool AdminEnableIsChecked
        {
            get { return _adminEnableIsChecked; }
            set
            {
                Set(() => AdminEnableIsChecked, ref _adminEnableIsChecked, value);
            }
        }

        /// <summary>
        /// When true, a connect that gets past validation also saves the form back through
        /// SyncModifyDeviceInfo.
        /// </summary>
        private bool _synchronousModify;

        public bool SynchronousModify
        {
            get { return _synchronousModify; }
            set
            {
                Set(() => SynchronousModify, ref _synchronousModify, value);
            }
        }

        private List<string> _seriaPortList = new List<string>();
        public List<string> SeriaPortList
        {
            get
            {
                // Filled on first read with the fixed names COM1 to COM20, not with the ports
                // present on the machine; SeriaPortIndex 0 means COM1.
                if(_seriaPortList.Count == 0)
                {
                    _seriaPortList.Add("COM1");
                    _seriaPortList.Add("COM2");
                    _seriaPortList.Add("COM3");
                    _seriaPortList.Add("COM4");
                    _seriaPortList.Add("COM5");
                    _seriaPortList.Add("COM6");
                    _seriaPortList.Add("COM7");
                    _seriaPortList.Add("COM8");
                    _seriaPortList.Add("COM9");
                    _seriaPortList.Add("COM10");
                    _seriaPortList.Add("COM11");
                    _seriaPortList.Add("COM12");
                    _seriaPortList.Add("COM13");
                    _seriaPortList.Add("COM14");
                    _seriaPortList.Add("COM15");
                    _seriaPortList.Add("COM16");
                    _seriaPortList.Add("COM17");
                    _seriaPortList.Add("COM18");
                    _seriaPortList.Add("COM19");
                    _seriaPortList.Add("COM20");
                }
                
                return _seriaPortList;
            }
            set
            {
                Set(() => SeriaPortList, ref _seriaPortList, value);
            }
        }

        /// <summary>
        /// Set from a stored serial device when it is selected; otherwise the chosen port carries
        /// over between selections.
        /// </summary>
        private int _seriaPortIndex;
        public int SeriaPortIndex
        {
            get { return _seriaPortIndex; }
            set { Set(() => SeriaPortIndex, ref _seriaPortIndex, value); }
        }
        
        private bool _portIsEnabled = true;
        public bool PortIsEnabled
        {
            get
            {
                return _portIsEnabled;
            }
            set
            {
                Set(() => PortIsEnabled, ref _portIsEnabled, value);
            }
        }

        /// <summary>
        /// Held as text for binding. It is converted with Convert.ToInt32 when connecting and
        /// Convert.ToInt64 when saving, so non-numeric text fails at those points.
        /// </summary>
        private string _port;
        public string Port
        {
            get { return _port; }
            set
            {
                Set(() => Port, ref _port, value);
            }
        }

        private Visibility _comTextBlockVisibility = Visibility.Collapsed;
        public Visibility ComTextBlockVisibility
        {
            get { return _comTextBlockVisibility; }
            set { Set(() => ComTextBlockVisibility, ref _comTextBlockVisibility, value); }
        }

        private Visibility _comComboBoxVisibility = Visibility.Collapsed;
        public Visibility ComComboBoxVisibility
        {
            get { return _comComboBoxVisibility; }
            set { Set(() => ComComboBoxVisibility, ref _comComboBoxVisibility, value); }
        }

        private Visibility _addressTextBlockVisibility;
        public Visibility AddressTextBlockVisibility
        {
            get { return _addressTextBlockVisibility; }
            set { Set(() => AddressTextBlockVisibility, ref _addressTextBlockVisibility, value); }
        }

        private Visibility _addressTextBoxVisibility;
        public Visibility AddressTextBoxVisibility
        {
            get { return _addressTextBoxVisibility; }
            set { Set(() => AddressTextBoxVisibility, ref _addressTextBoxVisibility, value); }
        }

        private Visibility _connectionInfoVisibility;
        public Visibility ConnectionInfoVisibility
        {
            get { return _connectionInfoVisibility; }
            set { Set(() => ConnectionInfoVisibility, ref _connectionInfoVisibility, value); }
        }

        private Visibility _advancedConfigVisibility = Visibility.Collapsed;
        public Visibility AdvancedConfigVisibility
        {
            get { return _advancedConfigVisibility; }
            set { Set(() => AdvancedConfigVisibility, ref _advancedConfigVisibility, value); }
        }

        private List<string> _comBaudRatesList = new List<string>();
        public List<string> ComBaudRatesList
        {
            get
            {
                // Filled on first read with fixed rates. InitializeComDefaultValue picks 9600,
                // which sits at index 6.
                if(_comBaudRatesList.Count == 0)
                {
                    _comBaudRatesList.Add("110");
                    _comBaudRatesList.Add("300");
                    _comBaudRatesList.Add("600");
                    _comBaudRatesList.Add("1200");
                    _comBaudRatesList.Add("2400");
                    _comBaudRatesList.Add("4800");
                    _comBaudRatesList.Add("9600");
                    _comBaudRatesList.Add("14400");
                    _comBaudRatesList.Add("19200");
                    _comBaudRatesList.Add("38400");
                    _comBaudRatesList.Add("57600");
                    _comBaudRatesList.Add("115200");
                    _comBaudRatesList.Add("230400");
                    _comBaudRatesList.Add("380400");
                    _comBaudRatesList.Add("460800");
                    _comBaudRatesList.Add("921600");
                }
                 
                return _comBaudRatesList;
            }
            set
            {
                Set(() => ComBaudRatesList, ref _comBaudRatesList, value);
            }
        }

        private int _comBaudRatesIndex;
        public int ComBaudRatesIndex
        {
            get { return _comBaudRatesIndex; }
            set { Set(() => ComBaudRatesIndex, ref _comBaudRatesIndex, value); }
        }

        /// <summary>
        /// Maps label to Parity and is filled only as a side effect of the ComParitiesList getter.
        /// Every lookup in this class reads the list first in its key, which ensures the map is
        /// populated.
        /// </summary>
        private Dictionary<string, Parity> DicParity = new Dictionary<string, Parity>();

        private List<string> _comParitiesList = new List<string>();
        public List<string> ComParitiesList
        {
            get
            {
                if (_comParitiesList.Count == 0)
                {
                    // Enum.GetValues returns members in value order, so the labels follow None,
                    // Odd, Even, Mark, Space, and None ends up at index 0. The Count check stops a
                    // second pass from adding duplicate dictionary keys, which would throw.
                    foreach (Parity item in Enum.GetValues(typeof(Parity)))
                    {
                        switch (item)
                        {
                            case Parity.Even:
                                var parityItemEven = "偶校验";
                                DicParity.Add(parityItemEven, item);
                                _comParitiesList.Add(parityItemEven);
                                break;
                            case Parity.Mark:
                                var parityItemMark = "标记";
                                DicParity.Add(parityItemMark, item);
                                _comParitiesList.Add(parityItemMark);
                                break;
                            case Parity.None:
                                var parityItemNone = "无";
                                DicParity.Add(parityItemNone, item);
                                _comParitiesList.Add(parityItemNone);
                                break;
                            case Parity.Odd:
                                var parityItemOdd = "奇校验";
                                DicParity.Add(parityItemOdd, item);
                                _comParitiesList.Add(parityItemOdd);
                                break;
                            case Parity.Space:
                                var parityItemSpace = "空格";
                                DicParity.Add(parityItemSpace, item);
                                _comParitiesList.Add(parityItemSpace);
                                break;
                        }
                    }
                }       
                
                return _comParitiesList;
            }
            set
            {
                Set(() => ComParitiesList, ref _comParitiesList, value);
            }
        }

        private int _comParitiesIndex;
        public int ComParitiesIndex
        {
            get { return _comParitiesIndex; }
            set { Set(() => ComParitiesIndex, ref _comParitiesIndex, value); }
        }

        private List<string> _comDataBitList = new List<string>();
        public List<string> ComDataBitList
        {
            get
            {
                if(_comDataBitList.Count == 0)
                {
                    // Data bits 5 to 8; the default of 8 sits at index 3.
                    _comDataBitList.Add("5");
                    _comDataBitList.Add("6");
                    _comDataBitList.Add("7");
                    _comDataBitList.Add("8");
                }
                
                return _comDataBitList;
            }
            set
            {
                Set(() => ComDataBitList, ref _comDataBitList, value);
            }
        }

        private int _comDataBitIndex;
        public int ComDataBitIndex
        {
            get { return _comDataBitIndex; }
            set { Set(() => ComDataBitIndex, ref _comDataBitIndex, value); }
        }

        /// <summary>
        /// Maps the parsed stop-bit number to StopBits. It is filled only by the ComStopBitsList
        /// getter and keyed by double, so 1.0, 1.5 and 2.0 are distinct keys.
        /// </summary>
        private Dictionary<double, StopBits> DicStopBits = new Dictionary<double, StopBits>();

        private List<string> _comStopBitsList = new List<string>();
        public List<string> ComStopBitsList
        {
            get
            {
                if(_comStopBitsList.Count == 0)
                {
                    // StopBits.None has no case, so the list holds three entries in enum value
                    // order, One, Two, OnePointFive, formatted as 1, 2 and 1.5 with the current
                    // culture's decimal separator.
                    foreach (StopBits item in Enum.GetValues(typeof(StopBits)))
                    {
                        switch (item)
                        {
                            case StopBits.One:
                                var one = 1.0d;
                                DicStopBits.Add(one, item);
                                _comStopBitsList.Add(one.ToString());
                                break;
                            case StopBits.OnePointFive:
                                var onePointFive = 1.5d;
                                DicStopBits.Add(onePointFive, item);
                                _comStopBitsList.Add(onePointFive.ToString());
                                break;
                            case StopBits.Two:
                                var two = 2.0d;
                                DicStopBits.Add(two, item);
                                _comStopBitsList.Add(two.ToString());
                                break;
                        }
                    }
                }

                return _comStopBitsList;
            }
            set
            {
                Set(() => ComStopBitsList, ref _comStopBitsList, value);
            }
        }

        private int _comStopBitsIndex;
        public int ComStopBitsIndex
        {
            get { return _comStopBitsIndex; }
            set { Set(() => ComStopBitsIndex, ref _comStopBitsIndex, value); }
        }


        /// <summary>
        /// Sets the serial defaults of 9600 baud, 8 data bits, no parity and one stop bit by
        /// searching each list, so the indexes stay right if a list changes order. With the current
        /// lists, that gives indexes 6, 3, 0 and 0. A value missing from its list leaves that index
        /// unchanged.
        /// </summary>
        private void InitializeComDefaultValue()
        {
            for (int i = 0; i < ComBaudRatesList.Count; i++)
            {
                if (Convert.ToInt32(ComBaudRatesList[i]) == 9600)
                {
                    ComBaudRatesIndex = i;
                    break;
                }
            }

            for (int i = 0; i < ComDataBitList.Count; i++)
            {
                if (ComDataBitList[i] == "8")
                {
                    ComDataBitIndex = i;
                    break;
                }
            }

            for (int i = 0; i < ComParitiesList.Count; i++)
            {
                if (DicParity[ComParitiesList[i]] == Parity.None)
                {
                    ComParitiesIndex = i;
                    break;
                }
            }

            for (int i = 0; i < ComStopBitsList.Count; i++)
            {
                if (DicStopBits[Convert.ToDouble(ComStopBitsList[i])] == StopBits.One)
                {
                    ComStopBitsIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the tree with a single root wrapping the shared global node. Clearing first
        /// keeps repeated calls, from InitialParms and after a save, from stacking extra roots.
        /// </summary>
        private void InitializeTreeView()
        {
            try
            {
                DeviceTreeGlobals.Clear();
                Node globalNode = _shareDataService.GlobalNode;
                DeviceTreeGlobals.Add(new DevSelectTreeNode(globalNode));
            }
            catch (EvleliaException ex)
            {
                string errorMessage = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(errorMessage);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }


        /// <summary>
        /// The selected device's parent node name, shown on the form and used by ConnectMethod as
        /// its must-be-set gate.
        /// </summary>
        private string _point;
        public string Point
        {
            get
            {
                return _point;
            }
            set
            {
                Set(() => Point, ref _point, value);
            }

        }

        private bool _isProxy;

        /// <summary>
        /// Filled from the selected device for display; neither the connect path nor the save path
        /// reads it.
        /// </summary>
        public bool IsProxy
        {
            get { return _isProxy; }
            set
            {
                Set(() => IsProxy, ref _isProxy, value);
            }
        }



        #endregion

        #region Event

        /// <summary>
        /// Signature for TelnetConnectEvent, raised by Telnet_StateChanged once the Telnet model
        /// reports connected.
        /// </summary>
        public delegate void TelnetConnectEventHandler(TelnetModel telnetModel, Telnet telnet, TelnetConnection telnetConnection);

       
        public event TelnetConnectEventHandler TelnetConnectEvent;


        /// <summary>
        /// A blocking wait. It polls telnetModel.IsConnected every 100 ms for up to 5 seconds,
        /// about 50 checks, and closes the dialog on the first true. If the time runs out, it
        /// returns with the dialog still open. The calling thread is held for the whole wait.
        /// </summary>
        public void TelnetConnect(TelnetModel telnetModel, Telnet telnet, TelnetConnection telnetConnection)
        {
            DateTime startTime;
            startTime = DateTime.Now;
            while ((DateTime.Now - startTime).TotalSeconds < 5)//检测5秒，如果表示通道没有及时建立，所以直接退出进程即可
            {
                if (telnetModel.IsConnected)
                {
                    _consoleBusinessService.CloseCurWindow(this);
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
        }


        public delegate void ConnectToConsoleEventHandler(ConsoleConnectionConfig consoleConnectionConfig);

       
        public event ConnectToConsoleEventHandler ConnectToConsoleEvent;


        /// <summary>
        /// Raises ConnectToConsoleEvent only when something has subscribed; without a subscriber,
        /// the config is dropped without any message.
        /// </summary>
        public void ConnectToConsole(ConsoleConnectionConfig consoleConnectionConfig)
        {
            if (this.ConnectToConsoleEvent != null)
            {
                this.ConnectToConsoleEvent(consoleConnectionConfig);
            }
        }

        public delegate void SSHConnectionEventHandler(Ssh ssh, SshSftpModel sshModel, SSHConnection connection);

        
        public event SSHConnectionEventHandler SSHConnectionEvent;


        /// <summary>
        /// Raises SSHConnectionEvent only when subscribed. The method shares its name with the
        /// SSHConnection type, so inside this class SSHConnection(...) is this call and new
        /// SSHConnection() is the type.
        /// </summary>
        public void SSHConnection(Ssh ssh, SshSftpModel sshModel, SSHConnection connection)
        {
            if (this.SSHConnectionEvent != null)
            {
                this.SSHConnectionEvent(ssh, sshModel, connection);
            }
        }
        #endregion

        #region public method

        /// <summary>
        /// Must run before any connect. It builds the tree, selects the serial defaults, creates
        /// the Telnet and SSH objects with their StateChanged handlers, and seeds Port for the
        /// selected protocol. Calling it again creates fresh protocol objects with their own
        /// handlers.
        /// </summary>
        public void InitialParms()
        {
            InitializeTreeView();
            InitializeComDefaultValue();

            telnet = new Telnet();
            telnetModel = new TelnetModel();
            telnet.StateChanged += Telnet_StateChanged;

            ssh = new Ssh();
            sshModel = new SshSftpModel();
            ssh.StateChanged += new Dart.Ssh.EventHandler(SSH_StateChanged);

            // Uses the same exact-name test as the protocol command. ConnectionTypeIndex is still
            // 0 here unless set earlier, so the first list entry decides between 23 and 22; a
            // serial first entry leaves Port null.
            if (ConnectionTypeList[ConnectionTypeIndex] == ConnectionType.TELNET.ToString())
            {
                Port = "23";
            }
            else if (ConnectionTypeList[ConnectionTypeIndex] == ConnectionType.SSH.ToString())
            {
                Port = "22";
            }
        }

        
        #endregion
    }
}
