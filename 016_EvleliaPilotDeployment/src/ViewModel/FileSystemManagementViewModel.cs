/*
 * Drives a file management screen that holds at most one device session tab. Choosing a saved
 * device, or confirming the temporary-device dialog, first closes every open tab. It then stores
 * the device in shared fields and starts a worker thread that asks the file system service for the
 * device's file list. On the UI thread, that result becomes a new detail view placed in the tab
 * list. A busy indicator is shown before each load and is always hidden in the load's finally
 * block. Events from the detail view model lock the connect, refresh and close controls during
 * uploads and downloads, and they trigger reloads.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.DeviceCommuniaction.SerialPortCommu;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.FileSysTree;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.View;
using Evlelia.PilotDeployment.ViewModel.ConnectionViewModel;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// Loads, refreshes and closes all go through shared instance fields (tempDevice, isTempDevice,
    /// tempDeviceVm) that background threads read. These fields must be assigned before a load
    /// thread starts, and some are reset whenever a tab is removed.
    /// </summary>
    public class FileSystemManagementViewModel:ViewModelBase
    {
        /// <summary>
        /// 用户自定义登录设备设备信息
        /// </summary>
        NewTempDeviceViewModel tempDeviceVm = new NewTempDeviceViewModel(null,null,null);
        /// <summary>
        /// Holds the last temporary-device dialog; each run of CreateNewConnectCommand replaces it
        /// with a new window.
        /// </summary>
        NewTempDeviceView tempDeviceWin;
        /// <summary>
        /// The device that LoadDetailViewData fetches. GetFileSys or CreateNewConnectCommand set it
        /// before the load thread starts, and RemoveSession resets it to null.
        /// </summary>
        Device tempDevice;
        /// <summary>
        /// Tells the service and the new session whether tempDevice came from the temporary-device
        /// dialog. GetFileSys clears it and the create command sets it, each before starting the
        /// thread that reads it.
        /// </summary>
        public bool isTempDevice = false;

        /// <summary>
        /// The open tips window, or null when none is open. TipsCommand reuses it and the messenger
        /// handler in the constructor clears it.
        /// </summary>
        private TipsView tipsV;


        #region 命令

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(FileSystemManagementViewModel));
        /// <summary>
        /// The services live in static fields, so every instance uses the ones passed to the most
        /// recently constructed instance.
        /// </summary>
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IFileSysManagementService _fileSysManagementService;

        #endregion

        public FileSystemManagementViewModel(INotifyService notifyService, IUserRecordService userRecordService, IFileSysManagementService fileSysManagementService)
        {
            _notifyService = notifyService;
            _userRecordService = userRecordService;
            _fileSysManagementService = fileSysManagementService;
            // When a TipsView message carries the window held in tipsV, the field is cleared. The
            // next TipsCommand then builds a new window instead of activating the old one.
            Messenger.Default.Register<TipsView>(this, (TipsView view) =>
            {
                if (view == tipsV)
                {
                    tipsV = null;
                }
            });
        }

        #region 属性

        private string _newTempDeviceCompositeName = string.Empty;

        /// <summary>
        /// 新建的临时设备的组合名
        /// </summary>
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                // The early return avoids a PropertyChanged notification when the name does not
                // change.
                if (value == _newTempDeviceCompositeName)
                {
                    return;
                }
                _newTempDeviceCompositeName = value;
                RaisePropertyChanged(() => NewTempDeviceCompositeName);
            }
        }
        
        private Device _selectedDevice;

        /// <summary>
        /// 当前选择的设备
        /// </summary>
        public Device SelectedDevice
        {
            get { return _selectedDevice; }
            private set
            {
                if (_selectedDevice == value)
                {
                    return;
                }
                _selectedDevice = value;
                RaisePropertyChanged(() => SelectedDevice);
            }
        }

        /// <summary>
        /// “选择设备”按钮是否可用
        /// </summary>
        private bool _isSelectConnEnabled = true;

        /// <summary>
        /// 布署背景图片布局
        /// </summary>
        private Visibility _backLogoVisibility;

        /// <summary>
        /// 文件管理未连接设备时显示的背景页面
        /// </summary>
        public Visibility BackLogoVisibility
        {
            get { return _backLogoVisibility; }
            // Set raises PropertyChanged only when the value changes. The field starts at the enum
            // default, Visible, so the logo shows until a load leaves a session in the list.
            set { Set("BackLogoVisibility", ref _backLogoVisibility, value); }
        }

        /// <summary>
        /// Bound to the tab control. AddSessionItem clears it before each add, so it holds at most
        /// one item, and its changes are made on the UI thread through the dispatcher.
        /// </summary>
        private ObservableCollection<SessionItem> _sessionList = new ObservableCollection<SessionItem>();

        /// <summary>
        /// 当前会话
        /// </summary>
        public ObservableCollection<SessionItem> SessionList
        {
            get { return _sessionList; }
            set { Set("SessionList", ref _sessionList, value); }
        }

        private SessionItem _selectedSessiontem;

        /// <summary>
        /// 选择的会话
        /// </summary>
        public SessionItem SelectedSessionItem
        {
            get { return _selectedSessiontem; }
            // The transfer event handlers dereference this item, so it must be set whenever a
            // detail view can raise upload or download events.
            set { Set("SelectedSessionItem", ref _selectedSessiontem, value); }
        }


        private Visibility _tableControlVisibility;

        /// <summary>
        /// 右侧内容的TabControl布局
        /// </summary>
        public Visibility TableControlVisibility
        {
            // Starts at the enum default, Visible, and is set to Visible again after every load.
            get { return _tableControlVisibility; }
            set { Set("TableControlVisibility", ref _tableControlVisibility, value); }
        }

        /// <summary>
        /// “选择设备”按钮是否可用
        /// </summary>
        public bool IsSelectConnEnabled
        {
            // Starts true; only the upload and download start handlers turn it off, and the
            // matching completion handlers turn it back on.
            get { return _isSelectConnEnabled; }
            set { Set("IsSelectConnEnabled", ref _isSelectConnEnabled, value); }
        }

        private bool _isCreateConnEnabled = true;

        /// <summary>
        /// “临时设备”按钮是否可用
        /// </summary>
        public bool IsCreateConnEnabled
        {
            get { return _isCreateConnEnabled; }
            set { Set("IsCreateConnEnabled", ref _isCreateConnEnabled, value); }
        }
        /// <summary>
        /// 刷新按钮是否可用
        /// </summary>
        private bool _isRefreshConnEnabled;

        /// <summary>
        /// The backing field starts false, so refresh stays unavailable until LoadDetailViewData's
        /// finally block enables it; RemoveSession disables it again.
        /// </summary>
        public bool IsRefreshConnEnabled
        {
            get { return _isRefreshConnEnabled; }
            set { Set("IsRefreshConnEnabled", ref _isRefreshConnEnabled, value); }
        }

        #endregion
        #region Command
        private RelayCommand _tipsCommand;
        public RelayCommand TipsCommand
        {
            get
            {
                // Only one tips window exists at a time. When tipsV is null, a new window and view
                // model are built with the tips from SetTipsList and shown without blocking.
                return _tipsCommand
                    ?? (_tipsCommand = new RelayCommand(
                                          () =>
                                          {
                                              if (tipsV == null)
                                              {
                                                  tipsV = new TipsView();
                                                  TipsViewModel vm = new TipsViewModel("文件管理小技巧");
                                                  vm.InitParams(SetTipsList(),"Evlelia.PilotDeployment.dll",false);
                                                  tipsV.DataContext = vm;
                                                  tipsV.Show();

                                              }
                                              else
                                              {
                                                  // Setting WindowState first brings back a minimised
                                                  // window, then Activate brings it to the front.
                                                  tipsV.WindowState = WindowState.Normal;
                                                  tipsV.Activate();
                                              }
                                          }));
            }
        }
        /// <summary>
        /// 选择连接设备
        /// </summary>
        private RelayCommand _selectConnectCommand;

        /// <summary>
        /// 选择连接设备
        /// </summary>
        public RelayCommand SelectConnectCommand
        {
            get
            {
                // Shows the saved-device picker as a modal popup. The prompt text depends on
                // whether a device is already selected, and the current device is passed in.
                // Nothing changes unless the popup is confirmed.
                return _selectConnectCommand
                    ?? (_selectConnectCommand = new RelayCommand(
                                          () =>
                                          {
                                              try
                                              {
                                                  SelectDeviceView selectDeviceWin = new SelectDeviceView();
                                                  var vm = selectDeviceWin.DataContext as SelectDeviceViewModel;
                                                  vm.InitParam(selectDeviceWin, SelectedDevice == null ? "请选择" : "请重新选择", this.SelectedDevice);

                                                  if (_notifyService.ShowPopupEx(selectDeviceWin))
                                                  {

                                                      // Closing all sessions must come before GetFileSys,
                                                      // because closing resets SelectedDevice and
                                                      // tempDevice to null. In the reverse order the new
                                                      // device would be wiped before its load thread reads
                                                      // it.
                                                      SwitchDataContext();
                                                      //根据设备获取文件系统
                                                      GetFileSys(vm.SelectedDevice);


                                                  }

                                              }
                                              catch (EvleliaException ex)
                                              {
                                                  // A EvleliaException is logged through its localized
                                                  // error code while the user sees a generic
                                                  // connection failure. Any other exception shows its
                                                  // own message.
                                                  Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                  _notifyService.ShowError("连接设备失败！", "错误");
                                              }
                                              catch (Exception ex)
                                              {
                                                  Lgr.Error(ex.Message);
                                                  _notifyService.ShowError(ex.Message, "错误");
                                              }
                                          }));
            }
        }

        /// <summary>
        /// 创建新连接
        /// </summary>
        private RelayCommand _createNewConnectCommand;

        /// <summary>
        /// 创建新连接
        /// </summary>
        public RelayCommand CreateNewConnectCommand
        {
            get
            {
                return _createNewConnectCommand
                    ?? (_createNewConnectCommand = new RelayCommand(
                                          () =>
                                          {
                                              try
                                              {
                                                  // A new dialog and view model are created on every
                                                  // run, with a localized memo passed into InitParam.
                                                  tempDeviceWin = new NewTempDeviceView();
                                                  var vm = tempDeviceWin.DataContext as NewTempDeviceViewModel;
                                                  var memo = LocalMessageManager.Instance.GetMessage("pilotdeployment_filesysmangement_createTempDeviceTip");
                                                  vm.InitParam(tempDeviceWin, null, memo, false);

                                                  // Settings are copied and a load started only when
                                                  // the dialog is confirmed; cancelling leaves the
                                                  // open session untouched.
                                                  if (_notifyService.ShowPopupEx(tempDeviceWin))
                                                  {
                                                      //关闭其他会话
                                                      SwitchDataContext();


                                                      // Values are copied field by field into the shared
                                                      // tempDeviceVm, with freshly built Telnet, SSH and
                                                      // console view models. The load thread and the new
                                                      // session read this one object rather than the
                                                      // dialog's view model.
                                                      tempDeviceVm.SelectedConnectionType = vm.SelectedConnectionType;
                                                      tempDeviceVm.TelnetVm = new TelnetConnectionViewModel(null);
                                                      tempDeviceVm.TelnetVm.UserName = vm.TelnetVm.UserName;
                                                      tempDeviceVm.TelnetVm.Password = vm.TelnetVm.Password;
                                                      tempDeviceVm.TelnetVm.AdminPassword = vm.TelnetVm.AdminPassword;

                                                      tempDeviceVm.SshVm = new SshConnectionViewModel(null);
                                                      tempDeviceVm.SshVm.UserName = vm.SshVm.UserName;
                                                      tempDeviceVm.SshVm.Password = vm.SshVm.Password;
                                                      tempDeviceVm.SshVm.AdminPassword = vm.SshVm.AdminPassword;


                                                      tempDeviceVm.ComVm = new ConsoleConnectionViewModel(null);
                                                      tempDeviceVm.ComVm.Port = vm.ComVm.Port;
                                                      tempDeviceVm.ComVm.SelectedBaudRate = vm.ComVm.SelectedBaudRate;
                                                      tempDeviceVm.ComVm.SelectedDataBits = vm.ComVm.SelectedDataBits;
                                                      tempDeviceVm.ComVm.SelectedParity = vm.ComVm.SelectedParity;
                                                      tempDeviceVm.ComVm.SelectedStopBits = vm.ComVm.SelectedStopBits;

                                                      tempDeviceVm.DevicePort = vm.DevicePort;
                                                      // Console connections get an empty address; every
                                                      // other type takes the address entered in the
                                                      // dialog.
                                                      if (tempDeviceVm.ConnectionType == ConnectionType.Console)
                                                      {
                                                          tempDeviceVm.DeviceAddress = "";
                                                      }
                                                      else
                                                      {
                                                          tempDeviceVm.DeviceAddress = vm.DeviceAddress;
                                                      }
                                                      tempDeviceVm.DeviceName = vm.DeviceName;
                                                      tempDeviceVm.IsProxyEnabled = vm.IsProxyEnabled;
                                                      tempDeviceVm.IsAdminEnable = vm.IsAdminEnable;
                                                      List<DeviceProxy> listProxy = new List<DeviceProxy>();
                                                      DeviceProxy tempDeviceProxy;
                                                      // Each proxy configuration from the dialog becomes a
                                                      // DeviceProxy with its level, type, login mode,
                                                      // endpoint and credentials. An empty list gives an
                                                      // empty proxy list.
                                                      foreach (DeviceProxyCfg obj in vm.ProxiesVm.ResultProxies)
                                                      {
                                                          tempDeviceProxy = new DeviceProxy(-20, obj.ProxyLevel, obj.ProxyType, obj.LoginMode, obj.IP, obj.Port, obj.UserName, obj.Password);
                                                          listProxy.Add(tempDeviceProxy);
                                                      }
                                                      tempDeviceVm.ProxiesVm = new ProxiesViewModel(listProxy, null);
                                                      // The busy indicator shown here is hidden only in
                                                      // the finally block of LoadDetailViewData.
                                                      _notifyService.ShowBusy(Application.Current.MainWindow, true, "请稍等...");
                                                      // The device is built from the copied values; login
                                                      // mode and the proxy and admin flags come from
                                                      // tempDeviceVm.ResultDevice.
                                                      tempDevice = new Device(-20, -20, tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress, tempDeviceVm.ResultDevice.LoginMode,
                                                                              tempDeviceVm.ResultDevice.ProxyEnabled, tempDeviceVm.ResultDevice.AdminAccessEnabled,
                                                                         DateTime.Now, (short)EnumDbOperateStatus.Added, false, false);
                                                      tempDevice.IsTempDevice = true;
                                                      // Both fields are set before the threads start,
                                                      // because LoadDetailViewData reads tempDevice and
                                                      // isTempDevice on the worker thread.
                                                      isTempDevice = true;
                                                      //加载右侧设备文件
                                                      Thread refreshInfoThread = new Thread(LoadDetailViewData);
                                                      refreshInfoThread.Start();
                                                      Thread logThread = new Thread(UserDataRecordThread);
                                                      logThread.Start();

                                                  }
                                              }
                                              catch (EvleliaException ex)
                                              {
                                                  Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                  _notifyService.ShowError("连接设备失败！", "错误");
                                              }
                                              catch (Exception ex)
                                              {
                                                  Lgr.Error(ex.Message);
                                                  _notifyService.ShowError(ex.Message, "错误");
                                              }
                                          }));
            }
        }

        /// <summary>
        /// 刷新连接
        /// </summary>
        private RelayCommand _refreshConnectionCommand;

        /// <summary>
        /// 刷新连接
        /// </summary>
        public RelayCommand RefreshConnectionCommand
        {
            get
            {
                // Reloads the file list of tempDevice on a worker thread with no saved condition.
                // The command is enabled only after a load has finished, so tempDevice still
                // refers to the last loaded device unless a close has reset it. Errors here are
                // only logged, with no dialog.
                return _refreshConnectionCommand
                    ?? (_refreshConnectionCommand = new RelayCommand(
                                            () =>
                                            {
                                                try
                                                {                                                    //加载右侧设备文件
                                                    _notifyService.ShowBusy(Application.Current.MainWindow, true, "请稍等...");
                                                    Thread refreshInfoThread = new Thread(LoadDetailViewData);
                                                    refreshInfoThread.Start();
                                                }
                                                catch (EvleliaException ex)
                                                {
                                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                }
                                                catch (Exception ex)
                                                {
                                                    Lgr.Error(ex.Message);
                                                }
                                            }));
            }
        }


        private RelayCommand<SessionItem> _closeCurSessionCommand;

        /// <summary>
        /// 关闭当前会话选项卡
        /// </summary>
        public RelayCommand<SessionItem> CloseCurSessionCommand
        {
            get
            {
                // Delegates to TabItemCloseCommand, so every way of closing a tab ends in
                // RemoveSession.
                return _closeCurSessionCommand
                       ?? (_closeCurSessionCommand = new RelayCommand<SessionItem>(
                                                         (SessionItem item) =>
                                                         {
                                                             TabItemCloseCommand.Execute(item);//关闭选项卡
                                                         }));
            }
        }

        private RelayCommand _closeAllSessionCommand;

        /// <summary>
        /// 关闭所有会话
        /// </summary>
        public RelayCommand CloseAllSessionCommand
        {
            get
            {
                return _closeAllSessionCommand
                       ?? (_closeAllSessionCommand = new RelayCommand(
                                                         () =>
                                                         {
                                                             try
                                                             {
                                                                 if (SessionList.Count > 0)
                                                                 {
                                                                     // ToList takes a snapshot because each close removes
                                                                     // the item from SessionList. Enumerating the live
                                                                     // collection while it changes would throw.
                                                                     foreach (SessionItem item in SessionList.ToList())
                                                                     {
                                                                         CloseTableItem(item);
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
        /// 关闭单个会话选项卡
        /// </summary>
        /// <param name="item"></param>
        private void CloseTableItem(SessionItem item)
        {
            // Shared by the close-all and close-others loops, so both use the same removal path as
            // a single tab close.
            TabItemCloseCommand.Execute(item);//关闭选项卡
        }

        private RelayCommand<SessionItem> _closeOtherSessionCommand;

        /// <summary>
        /// 保留当前，关闭其他会话
        /// </summary>
        public RelayCommand<SessionItem> CloseOtherSessionCommand
        {
            get
            {
                return _closeOtherSessionCommand
                       ?? (_closeOtherSessionCommand = new RelayCommand<SessionItem>(
                                                         (SessionItem session) =>
                                                         {
                                                             try
                                                             {
                                                                 if (SessionList.Count > 0)
                                                                 {
                                                                     // Iterates a snapshot for the same reason as
                                                                     // CloseAllSessionCommand. Every item whose SessionID
                                                                     // differs from the given session's is closed, so the
                                                                     // given session must not be null while the list is
                                                                     // non-empty.
                                                                     foreach (SessionItem item in SessionList.ToList())
                                                                     {
                                                                         if (session.SessionID != item.SessionID)
                                                                         {
                                                                             CloseTableItem(item);
                                                                         }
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

        private RelayCommand<SessionItem> _tabItemCloseCommand;
        private readonly object LockCloseTableItem = new object();
        public RelayCommand<SessionItem> TabItemCloseCommand
        {
            get
            {
                // The lock only guards the lazy creation, so callers on different threads get one
                // command instance; it does not serialize executions.
                lock (LockCloseTableItem)
                {
                    return _tabItemCloseCommand
                           ?? (_tabItemCloseCommand = new RelayCommand<SessionItem>(
                                                                 (SessionItem item) =>
                                                                 {
                                                                     try
                                                                     {
                                                                         // A null item is ignored without touching any state.
                                                                         if (item == null)
                                                                         {
                                                                             return;
                                                                         }
                                                                         RemoveSession(item);

                                                                     }
                                                                     catch (EvleliaException ex)
                                                                     {
                                                                         Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                                     }
                                                                     catch (Exception ex)
                                                                     {
                                                                         Lgr.Error(ex.Message);
                                                                     }

                                                                 }));
                }
            }
        }

        /// <summary>
        /// Makes its changes through Dispatcher.Invoke, so the bound collection and properties
        /// change on the UI thread while the caller waits. Besides removing the tab, it resets the
        /// selected device, the shared tempDevice and the refresh button, so closing any tab clears
        /// the state the next refresh would use.
        /// </summary>
        private void RemoveSession(SessionItem item)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (SessionList.Count > 1)
                    {
                        BackLogoVisibility = Visibility.Visible;
                    }
                    SessionList.Remove(item);
                    SelectedDevice = null;
                    tempDevice = null;
                    BackLogoVisibility = Visibility.Visible;

                    IsRefreshConnEnabled = false;
                });

            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }

        }
        #endregion


        /// <summary>
        /// 获取文件系统XML
        /// </summary>
        public void GetFileSys(Device device)
        {
            try
            {

                // Saved devices are not temporary, so the flag is cleared before the load thread
                // reads it.
                isTempDevice = false;
                _notifyService.ShowBusy(Application.Current.MainWindow, true, "请稍等...");
                // SelectedDevice and tempDevice are set together before the thread starts, and the
                // thread reads tempDevice. Callers that want old tabs closed must close them
                // first, as SelectConnectCommand does, because closing resets both to null.
                SelectedDevice = tempDevice = device;
                Thread refreshInfoThread = new Thread(LoadDetailViewData);
                refreshInfoThread.Start();
                Thread logThread = new Thread(UserDataRecordThread);
                logThread.Start();

            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));

                _notifyService.ShowError("连接设备失败！", "错误");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                _notifyService.ShowError(ex.Message, "错误");
            }
        }

        /// <summary>
        /// Entry point for every load thread. The parameter is whatever was passed to Thread.Start:
        /// null for first loads and refreshes, or the sender of a reload event.
        /// </summary>
        private void LoadDetailViewData(object node)
        {
            try
            {
                // The as cast yields null unless the parameter is this nested dictionary.
                // lastCondition is therefore non-null only when a reload event's sender is such a
                // dictionary, and it is handed to InitParam.
                Dictionary<string, Dictionary<FileTransfer, Model.FileSysTree.Node>> lastCondition = node as Dictionary<string, Dictionary<FileTransfer, Model.FileSysTree.Node>>;

                // The service call runs on the worker thread and uses tempDevice, isTempDevice and
                // tempDeviceVm as they stand at that moment.
                var result = _fileSysManagementService.FileSysGetFilesList(tempDevice, isTempDevice,tempDeviceVm);
                if (result.IsSuccess)
                {
                    FileSysTranslateInfo info = new FileSysTranslateInfo();
                    info.DeviceInfo = tempDevice;
                    var item = new SessionItem();

                    // The view, its view model and the session item are built on the UI thread,
                    // since they end up in the bound SessionList.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var fileManagementDetailView = new FileSystemManagementDetailView();
                        var fileManagementDetailVm = new FileSystemManagementDetailViewModel(_notifyService, _fileSysManagementService);
                        fileManagementDetailView.DataContext = fileManagementDetailVm;

                        // The service returns only a file name. The full XML path is built from
                        // the detail view model's base folder before InitParam loads it with the
                        // optional earlier condition.
                        fileManagementDetailVm.XmlName = result.XmlName;
                        fileManagementDetailVm.TaskInfo = info;
                        fileManagementDetailVm.TempDeviceVM = tempDeviceVm;
                        fileManagementDetailVm.IsTempDevice = isTempDevice;
                        string xmlPath = Path.Combine(fileManagementDetailVm.baseFileListxmlPath, result.XmlName);
                        fileManagementDetailVm.InitParam(xmlPath, lastCondition);
                        // These subscriptions connect the detail view to this screen. Transfer
                        // start and completion lock and unlock the controls, and a reload request
                        // starts a new load thread.
                        fileManagementDetailVm.downloadStartEvent += vm_downloadStartEvent;
                        fileManagementDetailVm.downloadCompleteEvent += vm_downloadCompleteEvent;
                        fileManagementDetailVm.uploadStartEvent += vm_uploadStartEvent;
                        fileManagementDetailVm.uploadCompleteEvent += vm_uploadCompleteEvent;
                        fileManagementDetailVm.reloadFileListEvent += vm_reloadFileListEvent;

                        item.SessionContent = fileManagementDetailView;
                        item.FileManagementDetailControl = fileManagementDetailView;
                        item.Name = result.DeviceName;
                        item.IP = result.DeviceIp;
                        item.IsHomePage = false;
                        item.IsConnect = true;
                        item.TempDeviceVM = tempDeviceVm;
                        item.TaskInfo = info;
                        item.IsTempDevice = isTempDevice;
                        // The service computes the header from the current list before the new
                        // item is added.
                        item.Header = _fileSysManagementService.SetSessionHeader(SessionList, item);
                        AddSessionItem(item);
                    });
                }
                else if(!string.IsNullOrWhiteSpace(result.FailReason))
                {
                    // When the load is not successful, the service's own reason is shown if it has
                    // one; otherwise a generic failure message appears.
                    _notifyService.ShowError(result.FailReason, "错误");
                }
                else
                {
                    _notifyService.ShowError("获取设备文件系统信息失败！", "错误");
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                _notifyService.ShowError(ex.Message, "错误");
            }
            finally
            {
                // Runs after success, failure or exception, so the busy indicator shown by the
                // caller is always removed. The logo is hidden only when a session exists; a
                // failed first load leaves the list empty and the logo visible. Refresh is enabled
                // in every case.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TableControlVisibility = Visibility.Visible;
                    if (SessionList.Count > 0)
                    {
                        BackLogoVisibility = Visibility.Hidden;
                    }
                    else
                    {
                        BackLogoVisibility = Visibility.Visible;
                    }
                    IsRefreshConnEnabled = true;
                    _notifyService.ShowBusy(Application.Current.MainWindow, false, "请稍等...");
                });
            }

        }

        /// <summary>
        /// Records one use of the file management module through the user record service. It passes
        /// the account constants, the module ID looked up by name and the literal text "null", and
        /// runs on its own thread after each connect.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data",
                                                    Constants.BiaoGanAccountName,
                                                    Constants.BiaoGanAccountType,
                                                    _userRecordService.GetModuleID("文件管理"),
                                                    "null",
                                                    Constants.CURR_VERSION);
        }

        /// <summary>
        /// Raised by a detail view model. It shows the busy indicator on the UI thread, then loads
        /// again in the background, passing the sender as the condition. The load builds a new
        /// session, which replaces the current tab in AddSessionItem.
        /// </summary>
        private void vm_reloadFileListEvent(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                _notifyService.ShowBusy(Application.Current.MainWindow, true, "请稍等...");
            });

            Thread refreshInfoThread = new Thread(LoadDetailViewData);
            refreshInfoThread.Start(sender);
           
        }

        /// <summary>
        /// Re-enables everything the matching start handler disabled. A start without a completion
        /// leaves the connect, refresh and close controls locked, and both handlers expect
        /// SelectedSessionItem to be set.
        /// </summary>
        void vm_uploadCompleteEvent(object sender, EventArgs e)
        {
            IsCreateConnEnabled = true;
            IsSelectConnEnabled = true;
            IsRefreshConnEnabled = true;
            SelectedSessionItem.IsCloseEnabled = true;
        }

        /// <summary>
        /// While an upload runs, none of the actions that replace or remove the session, or reset
        /// tempDevice, can start.
        /// </summary>
        void vm_uploadStartEvent(object sender, EventArgs e)
        {
            IsCreateConnEnabled = false;
            IsSelectConnEnabled = false;
            IsRefreshConnEnabled = false;
            SelectedSessionItem.IsCloseEnabled = false;
        }

        /// <summary>
        /// Same unlocking as vm_uploadCompleteEvent, for downloads.
        /// </summary>
        void vm_downloadCompleteEvent(object sender, EventArgs e)
        {
            IsCreateConnEnabled = true;
            IsSelectConnEnabled = true;
            IsRefreshConnEnabled = true;
            SelectedSessionItem.IsCloseEnabled = true;
        }

        /// <summary>
        /// Same locking as vm_uploadStartEvent, for downloads.
        /// </summary>
        void vm_downloadStartEvent(object sender, EventArgs e)
        {
            IsCreateConnEnabled = false;
            IsSelectConnEnabled = false;
            IsRefreshConnEnabled = false;
            SelectedSessionItem.IsCloseEnabled = false;
        }

        /// <summary>
        /// Reloads the selected tab in place. The file list is fetched on the calling thread with
        /// the session's own device, temp flag and temp view model, and the existing detail view
        /// model is re-initialised with the new XML name and no saved condition. Unlike
        /// LoadDetailViewData, no new tab or view is created and the busy indicator is not used.
        /// </summary>
        public void ReLoadDetailViewData(object sender, EventArgs e)
        {
            try
            {
                var result = _fileSysManagementService.FileSysGetFilesList(SelectedSessionItem.TaskInfo.DeviceInfo, SelectedSessionItem.IsTempDevice,SelectedSessionItem.TempDeviceVM);
                Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The selected tab's control must carry a
                        // FileSystemManagementDetailViewModel as its DataContext; otherwise the as
                        // cast yields null.
                        FileSystemManagementDetailViewModel vm = SelectedSessionItem.FileManagementDetailControl.DataContext as FileSystemManagementDetailViewModel;
                        vm.XmlName = result.XmlName;
                        vm.TaskInfo = SelectedSessionItem.TaskInfo;
                        // The view model receives the screen-wide tempDeviceVm and isTempDevice
                        // here, not the session's stored values used for the fetch above.
                        vm.TempDeviceVM = tempDeviceVm;
                        vm.IsTempDevice = isTempDevice;
                        vm.reloadFileListEvent += ReLoadDetailViewData;
                        string xmlPath = Path.Combine(vm.baseFileListxmlPath, result.XmlName);
                        vm.InitParam(xmlPath, null);
                    });
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        private bool CheckItemIsExist(string ipAddress)
        {
            // Returns true at the first session whose IP equals the given address, and false for
            // an empty list or no match.
            bool result = false;
            try
            {
                foreach (SessionItem item in SessionList)
                {
                    //根据IP地址判断是否存在，原先根据DeviceID判断，在通过设备搜索时deviceid为0，导致无法添加多台设备
                    if (item.IP == ipAddress)
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        private void AddSessionItem(SessionItem item)
        {
            try
            {
                // Clearing before adding keeps exactly one session. With one tab open, the list
                // goes to zero and back to one, and the new item at index Count - 1 = 0 becomes
                // selected.
                SessionList.Clear();
                SessionList.Add(item);
                SelectedSessionItem = SessionList[SessionList.Count - 1];
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        /// <summary>
        /// 表项滚动事件
        /// </summary>
        public event ListBoxScrollToEndEventHandler ListBoxScrollToEndEvent;
        public delegate void ListBoxScrollToEndEventHandler();
        public void ListBoxScrollToEnd()
        {
            // Raises ListBoxScrollToEndEvent only when a handler is attached; with none, the call
            // does nothing.
            if (ListBoxScrollToEndEvent != null)
            {
                ListBoxScrollToEndEvent();
            }
        }

        /// <summary>
        /// 关闭之前的会话
        /// </summary>
        /// <returns></returns>
        public void SwitchDataContext()
        {
            // Goes through the command so each tab is removed via RemoveSession, which also resets
            // SelectedDevice, tempDevice and the refresh button. Callers must set the new device
            // afterwards.
            CloseAllSessionCommand.Execute(null);//关闭所有会话
        }

        private Dictionary<string, string> SetTipsList()
        {
            // Builds the tips shown by TipsCommand. Keys are titles, and values are text with an
            // embedded image tag that points at an assembly resource. Dictionary.Add throws on a
            // duplicate title, so each tip needs its own title.
            Dictionary<string, string> tips = new Dictionary<string, string>();
            string iTitle = "小技巧-文件上传";
            string iContent = @"1，点击“选择设备”按钮，连接设备；
                                2，在左侧选择需要上传到的目录；点击”上传“按钮，弹出选择文件对话框，选择需要上传的文件，点击”打开“上传文件。
                                <img src=""/Evlelia.PilotDeployment.Resources.TipImages.filesysmanage1_1.png"" />";
            tips.Add(iTitle, iContent);
            return tips;
        }
    }
}
