/*
 * Backs the dialog that opens a new Telnet, SSH or serial console session and can also save the
 * device under a chosen node of the device tree. InitialParms must run before any connect, because
 * it creates the Telnet and SSH objects, picks the default serial settings and clears the text
 * fields. The combo-box lists fill themselves on first read, and the parity and stop-bit getters
 * also fill the label-to-enum dictionaries that ConnectMethod and the default search rely on. On
 * connect the code checks the session cap and the protocol fields, builds a
 * ConsoleConnectionConfig, raises ConnectToConsoleEvent, closes the window and records usage on a
 * background thread. When the save box is ticked, CreateNewDeviceConnectionCommand first builds,
 * validates and stores an AddUpdateItemBatch under SelectNode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Dart.Ssh;
using GalaSoft.MvvmLight;
using Evlelia.Common;
using Evlelia.Common.Modules.DeviceManage.Model.TreeViewItem;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.Console.Model;
using Evlelia.Console.Model.CustomException;
using Evlelia.Console.Service.Interface;
using Evlelia.Console.Util;
using log4net;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport;
using Dart.Emulation;


namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// One instance holds the dialog state; the tree, the window size and the form fields persist
    /// between opens until InitialParms resets the fields.
    /// </summary>
    public class ConsoleNewConnectionViewModel : ViewModelBase
    {
        //日志对象
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ConsoleNewConnectionViewModel));

        
        /// <summary>
        /// These are created anew by each InitialParms call, which also subscribes the state-change
        /// handlers below to them.
        /// </summary>
        private Telnet telnet;
        private TelnetModel telnetModel;
        private Model.TelnetConnection telnetConnection;
        private Dart.Ssh.Ssh ssh;
        private SshSftpModel sshModel;
        private SSHConnection sshConnection;
        private IConsoleBusinessService _consoleBusinessService;
        /// <summary>
        /// These service references are static, so every construction overwrites them for all
        /// instances of this class.
        /// </summary>
        private static IValidateService _validateService;
        private static IUserRecordService _userRecordService;
        private static IPlatDataService _platDataService;
        private static IShareDataService _shareDataService;
        private static INodeService _nodeService;
        private ConsoleMessageService MessageService = new ConsoleMessageService();//工具信息展示。

        /// <summary>
        /// This is resolved through the service locator when the field initializer runs, before the
        /// constructor body. On failed validation it is used to hide the main page's
        /// TableControlVisibility.
        /// </summary>
        private ConsoleMainPageViewModel consoleMainPageViewModel
            = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();

        /// <summary>
        /// The constructor only stores the injected services; any exception is logged and the
        /// instance is still created.
        /// </summary>
        public ConsoleNewConnectionViewModel(
            IPlatDataService platDataService,
            IValidateService validateService,
            IUserRecordService userRecordService,
            IShareDataService shareDataService,
            INodeService nodeService,
            IConsoleBusinessService consoleBusinessService)
        {
            try
            {
                _userRecordService = userRecordService;
                _consoleBusinessService = consoleBusinessService;
                _validateService = validateService;
                _platDataService = platDataService;
                _shareDataService = shareDataService;
                _nodeService = nodeService;
            }
            catch (System.Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 初始化参数。
        /// </summary>
        public void InitialParms()
        {
            // This runs first so the serial combo indices point at 9600 baud, 8 data bits, no
            // parity and one stop bit. Reading those lists here also fills DicParity and
            // DicStopBits.
            InitializeComDefaultValue();
            // The protocol always resets to the first entry of Mapper.ConnectionTypesString.
            ConnectionTypeIndex = 0;
            telnet = new Telnet();
            telnetModel = new TelnetModel();
            // The handler is attached to the new object only, so no handler is attached twice.
            telnet.StateChanged += new System.EventHandler(TelnetStateChanged);

            ssh = new Dart.Ssh.Ssh();
            sshModel = new SshSftpModel();
            ssh.StateChanged += new Dart.Ssh.EventHandler(SshStateChanged);

            #region 通信协议变化
            // The default port follows the first list entry: 23 for Telnet, 22 for SSH. If that
            // entry is neither, Port keeps whatever value it had before.
            if (ConnectionTypeList[ConnectionTypeIndex] == (ConnectionType.Telnet).ToString())
            {
                Port = "23";
            }
            else if (ConnectionTypeList[ConnectionTypeIndex] == (ConnectionType.SSH).ToString())
            {
                Port = "22";
            }
            #endregion
            // The text fields are cleared on each open. Setting IsChecked here does not run
            // IsSelectedCommand, so the window width is not changed.
            Name = string.Empty;
            Address = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            IsChecked = false;
        }


        #region 命令模式
        private RelayCommand _isSelectedCommand;
        public RelayCommand IsSelectedCommand
        {
            get
            {
                // This runs when the save-device box toggles. It builds the tree once and widens
                // or narrows the dialog to show or hide it.
                return _isSelectedCommand ?? (_isSelectedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The most recently opened application window is taken to be this dialog.
                        Window currentWindow = Application.Current.Windows[Application.Current.Windows.Count - 1];
                        if (IsChecked)
                        {
                            // The tree is built only the first time; later toggles reuse it along
                            // with the user's current selection.
                            if (GlobalTreeNodes.Count <= 0)
                            {
                                // The single root comes from the node service. The current area
                                // node is then preselected and stored in SelectNode, so saving
                                // without clicking the tree files the device there.
                                GlobalTreeNodes.Add(new TreeViewItemGlobal(_nodeService.GlobalNode));
                                Node node = _shareDataService.CurAreaNode;

                                SelectNode = node;
                                long areaNodeID = node.NodeId;
                                GlobalTreeNodes[0].SetNodeSelected(areaNodeID);
                            }
                            // The window grows by 300 pixels and moves left by half of that, so it
                            // stays centred. Example: Left 500 and Width 400 give centre 700;
                            // after this, Left 350 and Width 700 keep the centre at 700.
                            currentWindow.Width = 700;
                            currentWindow.Left = currentWindow.Left - 150;
                        }
                        else
                        {
                            // This undoes the widening: 700 back to 400 and 150 pixels back to the
                            // right.
                            currentWindow.Width = 400;
                            currentWindow.Left = currentWindow.Left + 150;
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // On failure the tree is cleared so the next tick tries again from
                        // scratch, and the box is unticked.
                        MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.LOAD_AREANODE_FAILED), "通知", null);
                        GlobalTreeNodes.Clear();
                        Lgr.Error(ex);
                        IsChecked = false;
                    }
                }));
            }
        }
        private RelayCommand _adminEnabledIsSelectedCommand;
        public RelayCommand AdminEnabledIsSelectedCommand
        {
            get
            {
                // This keeps the admin password box enabled exactly when the admin-enable box is
                // ticked.
                return _adminEnabledIsSelectedCommand ?? (_adminEnabledIsSelectedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        Window currentWindow = Application.Current.Windows[Application.Current.Windows.Count - 1];
                        if (AdminEnableIsChecked)
                        {
                            AdminPassordIsEnabled = true;
                        }
                        else
                        {
                            AdminPassordIsEnabled = false;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex);
                        AdminEnableIsChecked = false;
                    }
                }));
            }
        }

        private RelayCommand<System.Windows.RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        public RelayCommand<System.Windows.RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // NewValue arrives as object. Items that are not TreeViewItemBase are ignored.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<object>>((p) =>
                {
                    Evlelia.Common.Modules.DeviceManage.Model.TreeViewItem.TreeViewItemBase selectedItem = p.NewValue as Evlelia.Common.Modules.DeviceManage.Model.TreeViewItem.TreeViewItemBase;
                    if (selectedItem != null)
                    {
                        // The chosen node is expanded, and its Node becomes the parent that
                        // AddDeviceBatch receives.
                        selectedItem.IsExpanded = true;
                        SelectNode = selectedItem.Node;
                    }
                }
                ));
            }
        }

        private RelayCommand _expandAllCommand;
        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // This walks every root. It does nothing while the tree has not yet been
                        // built.
                        foreach (TreeViewItemGlobal tvig in GlobalTreeNodes)
                        {
                            tvig.ExpandChildren();
                        }
                    }
                    catch (System.Exception ex)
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
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(() =>
                {
                    try
                    {
                        foreach (TreeViewItemGlobal tvig in GlobalTreeNodes)
                        {
                            tvig.CollapseChildren();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _createNewDeviceConnectionCommand;
        public RelayCommand CreateNewDeviceConnectionCommand
        {
            get
            {
                return _createNewDeviceConnectionCommand ?? (_createNewDeviceConnectionCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Saving comes before connecting. If building, validating or storing the
                        // batch throws, the catch below runs and ConnectMethod is never reached,
                        // so nothing connects.
                        if (IsChecked)
                        {
                            string type = ConnectionTypeList[ConnectionTypeIndex];
                            // The displayed protocol name is turned back into the ConnectionType
                            // enum that decides which per-protocol config the batch carries.
                            AddUpdateItemBatch batch = CreateBatchFromConfig(Mapper.MapConnectionTypeStringToEnum(type));
                            _validateService.ValidateBatch(batch, "", true);
                            Node node = _shareDataService.CurAreaNode;

                            // The device goes under SelectNode, which is either the tree selection
                            // or the preselected current area node.
                            _platDataService.AddDeviceBatch(SelectNode, batch);
                        }
                        // This runs whether or not the device was saved.
                        ConnectMethod();

                    }
                    catch (EvleliaException ex)
                    {
                        // EvleliaException messages are shown to the user; any other exception is
                        // only logged.
                        MessageService.ShowError(ex.Message, "通知", null);//提示信息
                        Lgr.Error(ex.Message);

                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_EXCEPTION_PLEASE_RETRY), "通知", null);//提示信息

                    }
                }));
            }
        }

        private RelayCommand _protocolTypeSelectChangeCommand;
        public RelayCommand ProtocolTypeSelectChangeCommand
        {
            get
            {
                return _protocolTypeSelectChangeCommand ?? (_protocolTypeSelectChangeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Telnet and SSH show the address fields, hide the serial fields and
                        // enable the port. The default 23 or 22 overwrites any port the user
                        // typed.
                        if (ConnectionTypeList[ConnectionTypeIndex] == (ConnectionType.Telnet).ToString())
                        {
                            NotConsoleVisibility = Visibility.Visible;
                            ConsoleVisibility = Visibility.Collapsed;
                            PortIsEnabled = true;
                            Port = "23";
                        }
                        else if (ConnectionTypeList[ConnectionTypeIndex] == (ConnectionType.SSH).ToString())
                        {
                            NotConsoleVisibility = Visibility.Visible;
                            ConsoleVisibility = Visibility.Collapsed;
                            PortIsEnabled = true;
                            Port = "22";
                        }
                        else if (ConnectionTypeList[ConnectionTypeIndex] == (ConnectionType.Console_COM).ToString().ToUpper())
                        {
                            NotConsoleVisibility = Visibility.Collapsed;
                            ConsoleVisibility = Visibility.Visible;
                            PortIsEnabled = false;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }

        }

        private RelayCommand _cancelNewDeviceConnectionCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _cancelNewDeviceConnectionCommand ?? (_cancelNewDeviceConnectionCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Closing is delegated to the business service, which receives this view
                        // model.
                        _consoleBusinessService.CloseCurWindow(this);
                    }
                    catch (System.Exception ex)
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
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        _consoleBusinessService.MinimizeWindow(this);
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        // 代理状态改变时执行下面的方法
        private RelayCommand _proxySelectedChangedCommand;
        public RelayCommand ProxySelectedChangedCommand
        {
            get
            {
                return _proxySelectedChangedCommand ?? (_proxySelectedChangedCommand = new RelayCommand(()=>
                    {
                        try
                        {
                            // ProxyTrue works as a radio index: 0 shows the proxy grid, 1 hides
                            // it, and any other value leaves it as it is.
                            if (ProxyTrue == 0)
                            {
                                ProxyDataGrid = Visibility.Visible;
                            }
                            else if (ProxyTrue == 1)
                            {
                                ProxyDataGrid = Visibility.Collapsed;
                            }

                        }
                        catch (System.Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }
            ));
            }
        }

        // 增加代理
        private RelayCommand _addProxyCommand;
        public RelayCommand AddProxyCommand
        {
            get
            {
                return _addProxyCommand ?? (_addProxyCommand = new RelayCommand(() =>
                    {

                    }));
            }
        }

        private RelayCommand<System.Windows.Input.KeyEventArgs> _passwordKeyDownCommand;
        public RelayCommand<System.Windows.Input.KeyEventArgs> PasswordKeyDownCommand
        {
            get
            {
                return _passwordKeyDownCommand ?? (_passwordKeyDownCommand = new RelayCommand<System.Windows.Input.KeyEventArgs>((e) =>
                    {
                        try
                        {
                            // Enter in the password box connects at once. It calls ConnectMethod
                            // directly, so the save-device step in
                            // CreateNewDeviceConnectionCommand is not run even when IsChecked is
                            // set.
                            if (e.Key == System.Windows.Input.Key.Return)
                            {
                                ConnectMethod();
                            }

                        }
                        catch (System.Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        private RelayCommand _advancedSetCommand;
        public RelayCommand AdvancedSetCommand
        {
            get
            {
                return _advancedSetCommand ?? (_advancedSetCommand = new RelayCommand(() =>
                    {
                        // Visibility.Visible is the enum's default value, so the advanced panel
                        // starts out visible and the first press collapses it.
                        if (AdvancedSetVisibility == Visibility.Visible)
                        {
                            AdvancedSetVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            AdvancedSetVisibility = Visibility.Visible;
                        }
                    }));
            }
        }

        #endregion

        /// <summary>
        /// 连接按钮
        /// </summary>
        private void ConnectMethod()
        {
            try
            {
                // Ten open sessions is the cap. At ten or more the dialog shows a notice, stays
                // open and opens nothing.
                if (ConsoleConsts.SessionList.Count >= ConsoleConsts.MaxSessionCount)
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_COUNT_OVERTAKE), "通知", null);//提示信息
                    consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                    return;
                }

                // The protocol chosen in the combo box decides the branch. Each branch validates
                // first and returns early with the message on failure, leaving the dialog open.
                ConnectionType connectionType = Mapper.MapConnectionTypeStringToEnum(ConnectionTypeList[ConnectionTypeIndex]);

                switch (connectionType)
                {
                    case ConnectionType.Telnet:
                        string telnetErrorMessage = string.Empty;
                        // The business service checks the fields and reports the reason through
                        // the out string.
                        if (!_consoleBusinessService.CheckTelnetParmsValid
                            (Name, Address, Port, UserName, Password, AdminPassword, out telnetErrorMessage))
                        {
                            MessageService.ShowInfo(telnetErrorMessage, "通知", null);//提示信息
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }


                        telnetModel.Telnet = telnet;
                        telnetConnection = new Model.TelnetConnection();
                        telnetConnection.Name = Name;
                        // Only the address is trimmed. Port is parsed with Convert.ToInt32, so
                        // text that passed validation but is not an integer ends in the generic
                        // catch below.
                        telnetConnection.IP = Address.Trim();
                        telnetConnection.Port = Convert.ToInt32(Port);
                        telnetConnection.UserName = UserName;
                        telnetConnection.Password = Password;
                        // The privilege flag and password come from the admin-enable box and
                        // field, whether or not the box is ticked.
                        telnetConnection.IsSupportThreeeLevelPrivilege = AdminEnableIsChecked;
                        telnetConnection.ThreeeLevelPrivilegePassword = AdminPassword;
                        ConsoleConnectionConfig telnetModelConfig = new ConsoleConnectionConfig()
                        {
                            ProtocolType = ProtocolType.Telnet,
                            TelnetConnection = telnetConnection
                        };
                        // Subscribers handle the config synchronously, and the window closes only
                        // after they return. If one throws, the window stays open and the generic
                        // error is shown.
                        ConnectToConsole(telnetModelConfig);
                        _consoleBusinessService.CloseCurWindow(this);
                        break;

                    case ConnectionType.SSH:
                        string sSHErrorMessage = string.Empty;
                        if (!_consoleBusinessService.CheckSSHParmsValid
                            (Name, Address, Port, UserName, Password, AdminPassword, out sSHErrorMessage))
                        {
                            MessageService.ShowInfo(sSHErrorMessage, "通知", null);//提示信息
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }

                        // The SSH config is built from the same fields as Telnet. It is a new
                        // object on each connect, so earlier sessions keep their own.
                        sshConnection = new SSHConnection();
                        sshConnection.Name = Name;
                        sshConnection.IP = Address.Trim();
                        sshConnection.Port = Convert.ToInt32(Port);
                        sshConnection.UserName = UserName;
                        sshConnection.Password = Password;
                        sshConnection.IsSupportThreeeLevelPrivilege = AdminEnableIsChecked;
                        sshConnection.ThreeeLevelPrivilegePassword = AdminPassword;
                        ConsoleConnectionConfig sSHModelConfig = new ConsoleConnectionConfig()
                        {
                            ProtocolType = ProtocolType.SSH,
                            SSHConnection = sshConnection
                        };
                        ConnectToConsole(sSHModelConfig);
                        _consoleBusinessService.CloseCurWindow(this);
                        break;
                    case ConnectionType.Console_COM:
                        string consoleComErrorMessage = string.Empty;
                        // Only the name is validated for serial; the port settings come straight
                        // from the combo selections.
                        if (!_consoleBusinessService.CheckConsoleParmsValid
                            (Name, out consoleComErrorMessage))
                        {
                            MessageService.ShowInfo(consoleComErrorMessage, "通知", null);//提示信息
                            consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                            return;
                        }

                        ConsoleConnection consoleConnection = new ConsoleConnection();
                        consoleConnection.Name = Name;
                        consoleConnection.PortName = SeriaPortList[SeriaPortIndex];
                        consoleConnection.BaudRate = Convert.ToInt32(ComBaudRatesList[ComBaudRatesIndex]);
                        consoleConnection.Parity = DicParity[ComParitiesList[ComParitiesIndex]];
                        consoleConnection.DataBits = Convert.ToInt32(ComDataBitList[ComDataBitIndex]);
                        consoleConnection.StopBits = DicStopBits[Convert.ToDouble(ComStopBitsList[ComStopBitsIndex])];
                        ConsoleConnectionConfig consoleModelConfig = new ConsoleConnectionConfig()
                        {
                            ProtocolType = ProtocolType.Console,
                            ConsoleConnection = consoleConnection
                        };
                        ConnectToConsole(consoleModelConfig);
                        _consoleBusinessService.CloseCurWindow(this);
                        break;
                    default:
                        // An unmatched protocol shows a prompt and breaks out, so the dialog stays
                        // open, but the usage record below still starts.
                        MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_please_select_protocal"), "通知", null);//提示信息
                        break;
                }

                // Usage is recorded on a separate thread so the UI does not wait for it. The early
                // returns above skip this step.
                Thread dataRecord = new Thread(UserDataRecordThread);
                dataRecord.Start();

            }
            catch (EvleliaException ex)
            {

                // The error code is turned into localized text for the log, while the user sees
                // one fixed failure message.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_EXCEPTION_PLEASE_RETRY), "通知", null);//提示信息
            }
            catch (System.Exception ex)
            {
                Lgr.Error(ex.Message);
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_EXCEPTION_PLEASE_RETRY), "通知", null);//提示信息

            }
        }

        private void UserDataRecordThread()
        {
            // This writes a "module_data" record for the account constants, with the module ID
            // looked up by its display name.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName,
                                                                     Constants.BiaoGanAccountType, _userRecordService.GetModuleID("控制台"), "null", Constants.CURR_VERSION);
        }

        #region 连接函数，把连接好的对象传回主界面
        /// <summary>
        /// This is attached to telnet.StateChanged in InitialParms. It reads telnetModel's
        /// connection state and passes nothing further on.
        /// </summary>
        private void TelnetStateChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (telnetModel != null)
                {
                    bool isConnected = telnetModel.IsConnected;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));

            }
            catch (System.Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// This is attached to ssh.StateChanged in InitialParms. Once sshModel reports Connected,
        /// it rebuilds sshConnection from the current form fields without the privilege settings.
        /// </summary>
        private void SshStateChanged(object sender, Dart.Ssh.EventArgs e)
        {
            try
            {
                // The state is read from sshModel, not from the sender.
                Dart.Ssh.ConnectionState currentState = sshModel.State;

                if (currentState == Dart.Ssh.ConnectionState.Connected)
                {
                    sshConnection = new SSHConnection();
                    sshConnection.Name = Name;
                    sshConnection.IP = Address.Trim();
                    sshConnection.Port = Convert.ToInt32(Port);
                    sshConnection.UserName = UserName;
                    sshConnection.Password = Password;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (System.Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Com的默认值
        /// </summary>
        private void InitializeComDefaultValue()
        {
            try
            {
                // Each loop finds the index of the default value and stops. If a value is missing,
                // its index keeps its previous value. Example: "9600" is the seventh baud entry,
                // so ComBaudRatesIndex becomes 6.
                for (int i = 0; i < ComBaudRatesList.Count; i++)
                {
                    if (Convert.ToInt32(ComBaudRatesList[i]) == 9600)
                    {
                        ComBaudRatesIndex = i;
                        break;
                    }
                }

                // "8" is the last of "5".."8", which gives index 3.
                for (int i = 0; i < ComDataBitList.Count; i++)
                {
                    if (Convert.ToInt32(ComDataBitList[i]) == 8)
                    {
                        ComDataBitIndex = i;
                        break;
                    }
                }

                // Reading ComParitiesList fills DicParity first, so the lookup here always finds
                // its key. Enum.GetValues lists Parity by value, so "无" (None) comes first and the
                // index becomes 0.
                for (int i = 0; i < ComParitiesList.Count; i++)
                {
                    if (DicParity[ComParitiesList[i]] == Parity.None)
                    {
                        ComParitiesIndex = i;
                        break;
                    }
                }

                // StopBits values sorted are None, One, Two and OnePointFive, and None is not
                // listed. So the list is "1", "2", "1.5" and One lands at index 0.
                for (int i = 0; i < ComStopBitsList.Count; i++)
                {
                    if (DicStopBits[Convert.ToDouble(ComStopBitsList[i])] == StopBits.One)
                    {
                        ComStopBitsIndex = i;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is only logged, so the indices keep whatever values they already
                // had.
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// Com口列表
        /// </summary>
        private List<string> _seriaPortList = new List<string>();
        /// <summary>
        /// The fixed names COM1 to COM20 are filled in on first read; the code does not query the
        /// machine's ports. A list set to an empty value is refilled on the next read.
        /// </summary>
        public List<string> SeriaPortList
        {
            get
            {
                if (_seriaPortList.Count == 0)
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
            set { Set("SeriaPortList", ref _seriaPortList, value); }
        }

        /// <summary>
        /// Com口Index
        /// </summary>
        private int _seriaPortIndex;
        /// <summary>
        /// This indexes SeriaPortList and is used both for the live connection and for the saved
        /// DeviceCOMCfg.
        /// </summary>
        public int SeriaPortIndex
        {
            get { return _seriaPortIndex; }
            set { Set("SeriaPortIndex", ref _seriaPortIndex, value); }
        }

        /// <summary>
        /// 新建连接标题
        /// </summary>
        private string _title = "新建连接";
        public string Title
        {
            get { return _title; }
            // The setter is internal, so only this assembly can change the dialog title.
            internal set
            {
                Set(() => this.Title, ref _title, value);
            }
        }

        /// <summary>
        /// 连接名称
        /// </summary>
        private string _name;
        public string Name
        {
            get { return _name; }
            set { Set("Name", ref _name, value); }
        }

        /// <summary>
        /// 通信协议
        /// </summary>
        private List<string> _connectionTypeList = new List<string>();
        /// <summary>
        /// The getter always returns Mapper.ConnectionTypesString. The setter raises a change
        /// notice, but the getter never reads the value it stores.
        /// </summary>
        public List<string> ConnectionTypeList
        {
            get { return Mapper.ConnectionTypesString; }
            set { Set("ConnectionTypeList", ref _connectionTypeList, value); }
        }

        /// <summary>
        /// 通信协议Index
        /// </summary>
        private int _connectionTypeIndex;
        /// <summary>
        /// This indexes Mapper.ConnectionTypesString. Every command reads ConnectionTypeList at
        /// this index, so the value must stay within that list.
        /// </summary>
        public int ConnectionTypeIndex
        {
            get { return _connectionTypeIndex; }
            set { Set("ConnectionTypeIndex", ref _connectionTypeIndex, value); }
        }

        /// <summary>
        /// 连接地址
        /// </summary>
        private string _address;
        public string Address
        {
            get { return _address; }
            set { Set("Address", ref _address, value); }
        }

        /// <summary>
        /// 端口
        /// </summary>
        private string _port;
        /// <summary>
        /// Port is kept as text. It is set to 23 or 22 by protocol changes, parsed with
        /// Convert.ToInt32 to connect and with long.Parse to save.
        /// </summary>
        public string Port
        {
            get { return _port; }
            set { Set("Port", ref _port, value); }
        }

        private int _proxyTrue = 1;
        /// <summary>
        /// 1 matches the collapsed default of ProxyDataGrid, so the two start out consistent.
        /// </summary>
        public int ProxyTrue
        {
            get { return _proxyTrue; }
            set { Set("ProxyTrue", ref _proxyTrue, value); }
        }

        /// <summary>
        /// 是否有进入特权模式的权限
        /// </summary>
        private bool _deviceGetAdminPermissions;
        public bool DeviceGetAdminPermissions
        {
            get { return _deviceGetAdminPermissions; }
            set { Set("DeviceGetAdminPermissions", ref _deviceGetAdminPermissions, value); }
        }

        /// <summary>
        /// 设备名称和地址
        /// </summary>
        private Visibility _notConsoleVisibility;
        /// <summary>
        /// Visibility defaults to Visible, so the address fields show until serial mode is chosen.
        /// </summary>
        public Visibility NotConsoleVisibility
        {
            get { return _notConsoleVisibility; }
            set { Set("NotConsoleVisibility", ref _notConsoleVisibility, value); }
        }

        /// <summary>
        /// 串口的设置
        /// </summary>
        private Visibility _consoleVisibility = Visibility.Collapsed;
        /// <summary>
        /// This starts collapsed to match the address fields starting visible.
        /// </summary>
        public Visibility ConsoleVisibility
        {
            get { return _consoleVisibility; }
            set { Set("ConsoleVisibility", ref _consoleVisibility, value); }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { Set("UserName", ref _userName, value); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        private string _password = string.Empty;
        /// <summary>
        /// This starts empty rather than null, so the encryption in CreateBatchFromConfig gets a
        /// string even if the field was never bound.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { Set("Password", ref _password, value); }
        }

        /// <summary>
        /// 特权密码
        /// </summary>
        private string _adminPassword = "";
        /// <summary>
        /// This is sent with every connection and encrypted when saving, even when the admin-enable
        /// box is not ticked.
        /// </summary>
        public string AdminPassword
        {
            get { return _adminPassword; }
            set { Set("AdminPassword", ref _adminPassword, value); }
        }

        /// <summary>
        /// 高级设置的显示
        /// </summary>
        private Visibility _advancedSetVisibility;
        public Visibility AdvancedSetVisibility
        {
            get { return _advancedSetVisibility; }
            set { Set("AdvancedSetVisibility", ref _advancedSetVisibility, value); }
        }

        /// <summary>
        /// 波特率
        /// </summary>
        private List<string> _comBaudRatesList = new List<string>();
        /// <summary>
        /// Baud entries are parsed to Int32 for the live serial connection and to Int64 for the
        /// saved GlobalCOMCfg.
        /// </summary>
        public List<string> ComBaudRatesList
        {
            get
            {
                if (_comBaudRatesList.Count == 0)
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
            set { Set("ComBaudRatesList", ref _comBaudRatesList, value); }
        }

        /// <summary>
        /// 波特率Index
        /// </summary>
        private int _comBaudRatesIndex;
        public int ComBaudRatesIndex
        {
            get { return _comBaudRatesIndex; }
            set { Set("ComBaudRatesIndex", ref _comBaudRatesIndex, value); }
        }

        /// <summary>
        /// 奇偶校验
        /// </summary>
        private Dictionary<string, Parity> DicParity = new Dictionary<string, Parity>();
        private List<string> _comParitiesList = new List<string>();
        public List<string> ComParitiesList
        {
            get
            {
                if (_comParitiesList.Count == 0)
                {
                    // Each enum value adds its label to both the list and DicParity at once, which
                    // keeps them in step. The same labels are matched in
                    // MapComParityStringToShort.
                    foreach (Parity parity in Enum.GetValues(typeof(Parity)))
                    {
                       switch (parity)
                        {
                            case Parity.Even:
                                string even = "偶校验";
                                DicParity.Add(even, parity);
                                _comParitiesList.Add(even);
                                break;
                            case Parity.Mark:
                                string mark ="标记";
                                DicParity.Add(mark, parity);
                                _comParitiesList.Add(mark);
                                break;
                            case Parity.None:
                                string none = "无";
                                 DicParity.Add(none, parity);
                                _comParitiesList.Add(none);
                                break;
                            case Parity.Odd:
                                string odd = "奇校验";
                                DicParity.Add(odd, parity);
                                _comParitiesList.Add(odd);
                                break;
                            case Parity.Space:
                                string space = "空格";
                                DicParity.Add(space, parity);
                                _comParitiesList.Add(space);
                                break;
                        }
                    }
                }
                return _comParitiesList;
            }
            set { Set("ComParitiesList", ref _comParitiesList, value); }
        }

        /// <summary>
        /// 奇偶校验Index
        /// </summary>
        private int _comParitiesIndex;
        /// <summary>
        /// This indexes ComParitiesList; InitializeComDefaultValue points it at "无".
        /// </summary>
        public int ComParitiesIndex
        {
            get { return _comParitiesIndex; }
            set { Set("ComParitiesIndex", ref _comParitiesIndex, value); }
        }

        /// <summary>
        /// 数据位
        /// </summary>
        private List<string> _comDataBitList = new List<string>();
        /// <summary>
        /// These are the only data-bit choices, parsed to Int32 for the connection and to Int16 for
        /// the saved config.
        /// </summary>
        public List<string> ComDataBitList
        {
            get
            {
                if (_comDataBitList.Count == 0)
                {
                    _comDataBitList.Add("5");
                    _comDataBitList.Add("6");
                    _comDataBitList.Add("7");
                    _comDataBitList.Add("8");
                }
                return _comDataBitList;
            }
            set { Set("ComDataBitList", ref _comDataBitList, value); }
        }

        /// <summary>
        /// 数据位
        /// </summary>
        private int _comDataBitIndex;
        public int ComDataBitIndex
        {
            get { return _comDataBitIndex; }
            set { Set("ComDataBitIndex", ref _comDataBitIndex, value); }
        }

        /// <summary>
        /// 停止位
        /// </summary>
        private Dictionary<double, StopBits> DicStopBits = new Dictionary<double, StopBits>();
        private List<string> _comStopBitsList = new List<string>();
        public List<string> ComStopBitsList
        {
            get
            {
                if (_comStopBitsList.Count == 0)
                {
                    // StopBits.None has no case, so it is neither listed nor mapped.
                    foreach (StopBits stopBits in Enum.GetValues(typeof(StopBits)))
                    {
                        switch (stopBits)
                        {
                            case StopBits.One:
                                double one = 1.0;
                                DicStopBits.Add(one, stopBits);
                                // double.ToString gives "1", "1.5" and "2"; under a culture with a
                                // comma decimal separator the middle one reads "1,5".
                                _comStopBitsList.Add(one.ToString());
                                break;
                            case StopBits.OnePointFive:
                                double onePointFive = 1.5;
                                DicStopBits.Add(onePointFive, stopBits);
                                _comStopBitsList.Add(onePointFive.ToString());
                                break;
                            case StopBits.Two:
                                double two = 2.0;
                                DicStopBits.Add(two, stopBits);
                                _comStopBitsList.Add(two.ToString());
                                break;
                        }
                    }
                }
                return _comStopBitsList;
            }
            set { Set("ComStopBitsList", ref _comStopBitsList, value); }
        }

        /// <summary>
        /// 停止位Index
        /// </summary>
        private int _comStopBitsIndex;
        public int ComStopBitsIndex
        {
            get { return _comStopBitsIndex; }
            set { Set("ComStopBitsIndex", ref _comStopBitsIndex, value); }
        }



        private bool _isChecked;
        /// <summary>
        /// When true, the connect command also saves the device. Only IsSelectedCommand resizes the
        /// window and builds the tree when it changes.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set("IsChecked", ref _isChecked, value); }
        }

        
        /// <summary>
        /// 代理的DataGrid的显示
        /// </summary>
        private Visibility _proxyDataGrid = Visibility.Collapsed;
        public Visibility ProxyDataGrid
        {
            get { return _proxyDataGrid; }
            set { Set("ProxyDataGrid", ref _proxyDataGrid, value); }
        }

        /// <summary>
        /// 端口是否可编辑
        /// </summary>
        private bool _portIsEnabled = true;
        /// <summary>
        /// This is false only in serial mode, where the port number is not used.
        /// </summary>
        public bool PortIsEnabled
        {
            get { return _portIsEnabled; }
            set { Set("PortIsEnabled", ref _portIsEnabled, value); }
        }

        private bool _adminPassordIsEnabled;
        /// <summary>
        /// This is switched by AdminEnabledIsSelectedCommand to follow AdminEnableIsChecked.
        /// </summary>
        public bool AdminPassordIsEnabled
        {
            get { return _adminPassordIsEnabled; }
            set { Set("AdminPassordIsEnabled", ref _adminPassordIsEnabled, value); }
        }

        #region treeview的模型和事件

        private ObservableCollection<TreeViewItemGlobal> _globalTreeNodes = new ObservableCollection<TreeViewItemGlobal>();
        /// <summary>
        /// This holds at most the one root that IsSelectedCommand adds, and is cleared when that
        /// command fails.
        /// </summary>
        public ObservableCollection<TreeViewItemGlobal> GlobalTreeNodes
        {
            get { return _globalTreeNodes; }
            set { Set("GlobalTreeNodes", ref _globalTreeNodes, value); }
        }

        private Node _selectNode;
        /// <summary>
        /// This is set by the tree selection or by the first tick of the save box, and is the
        /// parent node given to AddDeviceBatch.
        /// </summary>
        public Node SelectNode
        {
            get { return _selectNode; }
            set
            {
                Set("SelectNode", ref _selectNode, value);
            }
        }


        private bool _adminEnableIsChecked;
        /// <summary>
        /// This is copied into each connection's privilege flag and into Device.AdminAccessEnabled.
        /// </summary>
        public bool AdminEnableIsChecked
        {
            get { return _adminEnableIsChecked; }
            set { Set("AdminEnableIsChecked", ref _adminEnableIsChecked, value); }
        }

        #endregion

        #region Event
        public delegate void ConnectToConsoleEventHandler(ConsoleConnectionConfig consoleConnectionConfig);
        public event ConnectToConsoleEventHandler ConnectToConsoleEvent;
        /// <summary>
        /// The event is raised only when something has subscribed. With no subscriber the config is
        /// dropped, yet ConnectMethod still closes the window.
        /// </summary>
        public void ConnectToConsole(ConsoleConnectionConfig consoleConnectionConfig)
        {
            if (ConnectToConsoleEvent != null)
            {
                ConnectToConsoleEvent(consoleConnectionConfig);
            }
        }
        #endregion
        #region config转batch

        /// <summary>
        /// Only the config for the given protocol is created; the other two stay null. The serial
        /// settings are always packed into GlobalCOMCfg, even for Telnet or SSH. Port is parsed
        /// here with long.Parse, before ValidateBatch sees the batch, so non-numeric port text
        /// surfaces as a plain exception in the caller.
        /// </summary>
        private AddUpdateItemBatch CreateBatchFromConfig(ConnectionType type)
        {
            DeviceCOMCfg deviceComConfig = null;
            DeviceSSHCfg deviceSSHConfig = null;
            DeviceTelnetCfg deviceTelnetConfig = null;

            switch (type)
            {
                case ConnectionType.Console_COM:
                    deviceComConfig = new DeviceCOMCfg
                    {
                        Port = SeriaPortList[SeriaPortIndex]
                    };
                    break;
                case ConnectionType.SSH:
                    // Both passwords are stored through SecretHelper.EncryptPasswordStr and never
                    // as the typed text.
                    deviceSSHConfig = new DeviceSSHCfg
                       {
                           UserName = UserName,
                           Port = long.Parse(Port),
                           Password = SecretHelper.EncryptPasswordStr(Password, false),
                           AdminPassword = SecretHelper.EncryptPasswordStr(AdminPassword, false)
                       };
                    break;
                case ConnectionType.Telnet:
                    deviceTelnetConfig = new DeviceTelnetCfg
                         {
                             UserName = UserName,
                             Port = long.Parse(Port),
                             Password = SecretHelper.EncryptPasswordStr(Password, false),
                             AdminPassword = SecretHelper.EncryptPasswordStr(AdminPassword, false)
                         };
                    break;
            }

            // Stop bits are saved as the displayed text, while parity is saved as a short through
            // MapComParityStringToShort.
            GlobalCOMCfg globalComConfig = new GlobalCOMCfg()
            {
                Baudrate = Convert.ToInt64(ComBaudRatesList[ComBaudRatesIndex]),//Int64
                Databits = Convert.ToInt16(ComDataBitList[ComDataBitIndex]),//Int16
                Parity = MapComParityStringToShort(ComParitiesList[ComParitiesIndex]),
                Stopbits = ComStopBitsList[ComStopBitsIndex]
            };

            // The name and IP are trimmed. NodeID is taken from the current area node, and the
            // device type is always the mapped value of "未知".
            Device device = new Device()
            {
                DeviceName = Name.Trim(),
                IP = Address.Trim(),
                ProxyEnabled = false,
                AdminAccessEnabled = AdminEnableIsChecked,
                NodeID = _shareDataService.CurAreaNode.NodeId,
                LoginMode = Mapper.ToShort(type),
                DeviceType = Mapper.MapDeviceTypeStringToShort("未知")
            };

            // The batch carries an empty first argument and no proxy list, together with whichever
            // protocol config is non-null.
            return new AddUpdateItemBatch(string.Empty,
                device,
                deviceComConfig,
                deviceSSHConfig,
                deviceTelnetConfig,
                null,
                globalComConfig);

        }

        public short MapComParityStringToShort(string parityStr)
        {
            // This is the reverse of the labels added in ComParitiesList. Each label becomes
            // Mapper's short for the matching Parity.
            switch (parityStr)
            {
                case "偶校验":
                    return Mapper.ToShort(Parity.Even);
                case "标记":
                    return Mapper.ToShort(Parity.Mark);
                case "无":
                    return Mapper.ToShort(Parity.None);
                case "奇校验":
                    return Mapper.ToShort(Parity.Odd);
                case "空格":
                    return Mapper.ToShort(Parity.Space);
            }
            // Any unmatched label goes to the throw helper with MapperInvalidComParityString and
            // the label. The final return gives that path a value.
            EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.MapperInvalidComParityString, parityStr);
            return Mapper.ToShort(Parity.None);
        }
        #endregion
    }
}
