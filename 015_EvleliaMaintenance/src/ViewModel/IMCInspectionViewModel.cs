/*
 * Drives a WPF inspection screen that shows server, component, process, database and license
 * status fetched over HTTP, and lets the user edit the connection settings kept in
 * SystemConfigInfo.xml. The constructor loads those settings into both the bound text-box
 * properties and the current* snapshot fields, and every fetch builds its URL and credentials from
 * the snapshot, never from the editable boxes. Switching tabs runs SelectListBoxChanged, which
 * shows a busy overlay and starts a worker thread; ExecuteSelectListBoxChanged then picks a fetch
 * method by SelectedIndex and removes the overlay when that method returns. Each fetch does its
 * blocking HTTP call and JSON parsing on the worker thread and sends every property or collection
 * change back through the application dispatcher. When a response is empty or a step throws, the
 * fetch flips the info and error visibility pair so the view shows the error panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Modules.DeviceManage;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.JsonEntity;
using Microsoft.Win32;
using log4net;
using Newtonsoft.Json;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// A single instance serves all six tabs, so values from an earlier fetch stay on screen until
    /// the next fetch of the same tab blanks or replaces them.
    /// </summary>
    public class IMCInspectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Every catch block in this class logs only the exception Message through this logger, not
        /// the stack trace or the inner exception.
        /// </summary>
        private ILog Lgr = LogManager.GetLogger(typeof(IMCInspectionViewModel));
        /// <summary>
        /// Both services are static, so building a second instance replaces them for every existing
        /// instance as well; the constructor must have run before any command or fetch touches
        /// them.
        /// </summary>
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        /// <summary>
        /// These four snapshot fields hold the last loaded or saved settings: fetch methods read
        /// only them, ConfirmCommand updates them through SaveSystemConfigXml, and CancelCommand
        /// copies them back over the text-box properties to discard unsaved edits.
        /// </summary>
        private string currentIpAddress = "";//当前的IP地址
        private string currentPort = "";//当前的端口号
        private string currentUserName = "";//当前的用户名
        private string currentPassWord = "";//当前的密码
        /// <summary>
        /// Filled from the Tag of a ManWindowSendMessage and passed to ShowBusy as the window to
        /// cover, so it stays null until some sender broadcasts that message.
        /// </summary>
        public Window win;
        /// <summary>
        /// Filled by casting the Tag of an IMCManWindowSendMessage; a Tag of any other type makes
        /// that message handler throw InvalidCastException.
        /// </summary>
        public IMCInspectionView imcInspectionView;
        /// <summary>
        /// Holds the tips window that TipsCommand opened, or null; the TipsView message handler
        /// resets it so the next click creates a new window.
        /// </summary>
        private TipsView tipsV;

        public IMCInspectionViewModel(INotifyService notifyService,IUserRecordService userRecordService)
        {
            _userRecordService = userRecordService;
            _notifyService = notifyService;
            // Must run before any fetch because the snapshot fields start as empty strings; a
            // missing or malformed file is only logged, which leaves the fields empty or only
            // partly filled.
            LoadSystemConfigXml();//载入系统配置文件
            // The order of this list fixes the index values that ExecuteSelectListBoxChanged
            // switches on.
            GetTabItemList();//获取页签列表项的数据
            // Passing false for keepTargetAlive lets the messenger hold this view model weakly;
            // the window and view references exist only after a sender broadcasts these message
            // types.
            Messenger.Default.Register<ManWindowSendMessage>(this, false, (m) => { win = (Window)m.Tag; });
            Messenger.Default.Register<IMCManWindowSendMessage>(this, false, (m) => { imcInspectionView = (IMCInspectionView)m.Tag; });
            // Every broadcast TipsView is compared by reference, so only the instance this view
            // model opened clears tipsV, and messages about other tips windows change nothing.
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
        }

        #region 公共属性字段

        /// <summary>
        /// Bound to the selected tab; SelectListBoxChanged starts no fetch at 0, and
        /// ExecuteSelectListBoxChanged does nothing for a value outside 1 to 5 except turn off the
        /// busy overlay.
        /// </summary>
        private int _selectedIndex;//选择标签的类型 0系统配置 1服务器环境 2组件部署 3进程状态 4数据库状态 5License授权 

        /// <summary>
        /// 选择标签的类型
        /// </summary>
        public int SelectedIndex { get { return _selectedIndex; } set { Set(() => this.SelectedIndex, ref _selectedIndex, value); } }

        //获取数据是否超时
        public bool IsEnableImageType { get { return _isEnableImageType; } set { Set(() => this.IsEnableImageType, ref _isEnableImageType, value); } }
        /// <summary>
        /// Starts true and is set back to true before each fetch; only an empty database or DBMan
        /// response sets it to false.
        /// </summary>
        private bool _isEnableImageType = true;


        //提示消息
        public string Content { get { return _content; } set { Set(() => this.Content, ref _content, value); } }
        /// <summary>
        /// Text shown in the error panel; nothing in this class assigns it, so every kind of
        /// failure shows this same message.
        /// </summary>
        private string _content = "获取信息失败，请检查网络或系统配置";

        //信息显示隐藏
        public Visibility VisibilityInfoShow { get { return _visibilityInfoShow; } set { Set(() => this.VisibilityInfoShow, ref _visibilityInfoShow, value); } }
        /// <summary>
        /// Starts as Visible, the zero value of the enum; the fetch code always sets it together
        /// with VisibilityErroShow, and the two always get opposite states.
        /// </summary>
        private Visibility _visibilityInfoShow;


        //错误显示隐藏
        public Visibility VisibilityErroShow { get { return _visibilityErroShow; } set { Set(() => this.VisibilityErroShow, ref _visibilityErroShow, value); } }
        /// <summary>
        /// Uses Hidden rather than Collapsed, so the error panel keeps its layout space while it is
        /// not shown.
        /// </summary>
        private Visibility _visibilityErroShow = Visibility.Hidden;

        /// <summary>
        /// 服务器环境页面系统架构
        /// </summary>
        public string SystemArchitecture { get { return _systemArchitecture; } set { Set(() => this.SystemArchitecture, ref _systemArchitecture, value); } }
        private string _systemArchitecture;

        /// <summary>
        /// 服务器环境页面操作系统
        /// </summary>
        public string OperationSystem { get { return _operationSystem; } set { Set(() => this.OperationSystem, ref _operationSystem, value); } }
        private string _operationSystem;


        /// <summary>
        /// 服务器环境页面服务器IP
        /// </summary>
        public string ServerIP { get { return _serverIP; } set { Set(() => this.ServerIP, ref _serverIP, value); } }
        /// <summary>
        /// GetServerEnvironmentInforation fills this from currentIpAddress, not from the response
        /// body.
        /// </summary>
        private string _serverIP;


        /// <summary>
        /// 服务器磁盘总容量
        /// </summary>
        public string DiskCapacity { get { return _diskCapacity; } set { Set(() => this.DiskCapacity, ref _diskCapacity, value); } }
        private string _diskCapacity;
        

        /// <summary>
        /// CPU利用率
        /// </summary>
        public string CPUUtilization { get { return _CPUUtilization; } set { Set(() => this.CPUUtilization, ref _CPUUtilization, value); } }
        /// <summary>
        /// Holds a rounded percentage string derived from the response, for example "37.456%"
        /// becomes "37.46%".
        /// </summary>
        private string _CPUUtilization;

        /// <summary>
        /// 内存利用率
        /// </summary>
        public string MemoryUtilization { get { return _memoryUtilization; } set { Set(() => this.MemoryUtilization, ref _memoryUtilization, value); } }
        /// <summary>
        /// Memory and disk capacity strings are copied from the response without any change.
        /// </summary>
        private string _memoryUtilization;


        /// <summary>
        /// 磁盘分区
        /// </summary>
        public string DiskPatition { get { return _diskPatition; } set { Set(() => this.DiskPatition, ref _diskPatition, value); } }
        private string _diskPatition;

        /// <summary>
        /// 磁盘可用量
        /// </summary>
        public string DiskAvailable { get { return _diskAvailable; } set { Set(() => this.DiskAvailable, ref _diskAvailable, value); } }
        private string _diskAvailable;

        /// <summary>
        /// 磁盘利用率
        /// </summary>
        public string DiskUtilization { get { return _diskUtilization; } set { Set(() => this.DiskUtilization, ref _diskUtilization, value); } }
        private string _diskUtilization;

        /// <summary>
        /// 数据库的名字
        /// </summary>
        public string DataBaseName { get { return _dataBaseName; } set { Set(() => this.DataBaseName, ref _dataBaseName, value); } }
        /// <summary>
        /// GetDatabaseStateData blanks the database properties below on the UI thread before each
        /// request and fills them again only when the response is non-empty.
        /// </summary>
        private string _dataBaseName;

        /// <summary>
        /// 数据库连接数
        /// </summary>
        public string DatabaseLinkCount { get { return _databaseLinkCount; } set { Set(() => this.DatabaseLinkCount, ref _databaseLinkCount, value); } }
        private string _databaseLinkCount;


        /// <summary>
        /// 数据库IP地址
        /// </summary>
        public string DatabaseIpAddress { get { return _databaseIpAddress; } set { Set(() => this.DatabaseIpAddress, ref _databaseIpAddress, value); } }
        private string _databaseIpAddress;

        /// <summary>
        /// 数据库版本
        /// </summary>
        public string DataBaseVersion { get { return _dataBaseVersion; } set { Set(() => this.DataBaseVersion, ref _dataBaseVersion, value); } }
        private string _dataBaseVersion;

        /// <summary>
        /// 数据库到期时间
        /// </summary>
        public string ExpiryDate { get { return _expiryDate; } set { Set(() => this.ExpiryDate, ref _expiryDate, value); } }
        private string _expiryDate;

        /// <summary>
        /// 是否是正式版本
        /// </summary>
        public string IsOfficialVersion { get { return _isOfficialVersion; } set { Set(() => this.IsOfficialVersion, ref _isOfficialVersion, value); } }
        /// <summary>
        /// Holds a display string, 是 or 否, and not a bool; it is derived from an exact comparison
        /// with the text "true".
        /// </summary>
        private string _isOfficialVersion;

        /// <summary>
        /// DbManIsOpen是否开启
        /// </summary>
        public string DBmanIsOpen { get { return _dBmanIsOpen; } set { Set(() => this.DBmanIsOpen, ref _dBmanIsOpen, value); } }
        /// <summary>
        /// Filled by GetDBManData from the isRunning field with the same exact "true" comparison
        /// used for IsOfficialVersion.
        /// </summary>
        private string _dBmanIsOpen;

        /// <summary>
        /// PassWordPolice是否开启
        /// </summary>
        public bool PassWordPoliceIsOpen { get { return _passWordPoliceIsOpen; } set { Set(() => this.PassWordPoliceIsOpen, ref _passWordPoliceIsOpen, value); } }
        private bool _passWordPoliceIsOpen;

        /// <summary>
        /// DbManIsOpen是否正常运行
        /// </summary>
        public bool DBmanIsNormalOperation { get { return _dBmanIsNormalOperation; } set { Set(() => this.DBmanIsNormalOperation, ref _dBmanIsNormalOperation, value); } }
        private bool _dBmanIsNormalOperation;

        //已用空间
        public string DatabaseUsed { get { return _databaseUsed; } set { Set(() => this.DatabaseUsed, ref _databaseUsed, value); } }
        private string _databaseUsed;

        //总数据库大小
        public string TotalDatabaseSize { get { return _totalDatabaseSize; } set { Set(() => this.TotalDatabaseSize, ref _totalDatabaseSize, value); } }
        private string _totalDatabaseSize;

        //数据库最后备份时间
        public string LastBackUpTime { get { return _lastBackUpTime; } set { Set(() => this.LastBackUpTime, ref _lastBackUpTime, value); } }
        private string _lastBackUpTime;

        //数据库服务器
        public string DataBaseServer { get { return _dataBaseServer; } set { Set(() => this.DataBaseServer, ref _dataBaseServer, value); } }
        private string _dataBaseServer;

        //内存数据库
        public string MemoryDataBase { get { return _memoryDataBase; } set { Set(() => this.MemoryDataBase, ref _memoryDataBase, value); } }
        private string _memoryDataBase;

        //数据库使用图视图左右旋转
        public bool View3D { get { return _view3D; } set { Set(() => this.View3D, ref _view3D, value); } }
        /// <summary>
        /// GetDBManData changes this value twice in a row, so every refresh raises two change
        /// notifications while the final value stays as it was.
        /// </summary>
        private bool _view3D;

        //图表是否可见
        public Visibility ColumnVisibility { get { return _columnVisibility; } set { Set(() => this.ColumnVisibility, ref _columnVisibility, value); } }
        /// <summary>
        /// Starts as Visible, the enum's zero value, while the pie and point charts start
        /// Collapsed, so the column chart is the one shown first.
        /// </summary>
        private Visibility _columnVisibility;

        public Visibility PieVisibility { get { return _pieVisibility; } set { Set(() => this.PieVisibility, ref _pieVisibility, value); } }
        private Visibility _pieVisibility = Visibility.Collapsed;

        public Visibility PointVisibility { get { return _pointVisibility; } set { Set(() => this.PointVisibility, ref _pointVisibility, value); } }
        private Visibility _pointVisibility = Visibility.Collapsed;

        //DBManState运行状态
        public string DBManState { get { return _dBManState; } set { Set(() => this.DBManState, ref _dBManState, value); } }
        /// <summary>
        /// Copied unchanged from the runState field of the DBMan response.
        /// </summary>
        private string _dBManState;

        //IMC系统配置界面的IP地址
        public string IpAddress { get { return _ipAddress; } set { Set(() => this.IpAddress, ref _ipAddress, value); } }
        /// <summary>
        /// The four text-box properties below are the editable copies of the settings; fetches do
        /// not read them, so an edit only takes effect after ConfirmCommand saves it.
        /// </summary>
        private string _ipAddress;

        //IMC系统配置界面的端口号
        public string PortNumber { get { return _portNumber; } set { Set(() => this.PortNumber, ref _portNumber, value); } }
        private string _portNumber;

        //IMC系统配置界面的用户名
        public string UserName { get { return _userName; } set { Set(() => this.UserName, ref _userName, value); } }
        private string _userName;

        //IMC系统配置界面的密码
        public string PassWord { get { return _passWord; } set { Set(() => this.PassWord, ref _passWord, value); } }
        private string _passWord;

        //是否是只读形式
        public bool IsTextBoxReadOnly { get { return _isTextBoxReadOnly; } set { Set(() => this.IsTextBoxReadOnly, ref _isTextBoxReadOnly, value); } }
        /// <summary>
        /// Starts as read-only; Update, Confirm and Cancel always change this value and the two
        /// button visibilities together, so only one of the two buttons is visible at any time.
        /// </summary>
        private bool _isTextBoxReadOnly = true;

        //是否是编辑按钮可见
        public Visibility IsEditBtnVisible { get { return _isEditBtnVisible; } set { Set(() => this.IsEditBtnVisible, ref _isEditBtnVisible, value); } }
        private Visibility _isEditBtnVisible;

        //是否是确认按钮可见
        public Visibility IsConfirmBtnVisible { get { return _isConfirmBtnVisible; } set { Set(() => this.IsConfirmBtnVisible, ref _isConfirmBtnVisible, value); } }
        private Visibility _isConfirmBtnVisible = Visibility.Collapsed;

        /// <summary>
        /// Each command is created lazily in its getter on first access and then cached, so every
        /// binding gets the same instance.
        /// </summary>
        private RelayCommand _updateCommand;//编辑链接信息
        private RelayCommand _confirmCommand;//确认接口地址信息
        private RelayCommand _cancelCommand;//取消编辑接口地址信息
        private RelayCommand _tipsCommand;//小技巧按钮命令

        /// <summary>
        /// 编辑链接信息
        /// </summary>
        public RelayCommand UpdateCommand
        {
            get
            {
                return _updateCommand
                 ?? (_updateCommand = new RelayCommand(
                     () =>
                     {
                         // Enters edit mode without touching the snapshot fields, which is what
                         // lets CancelCommand restore the previous values later.
                         IsTextBoxReadOnly = false;
                         IsEditBtnVisible = Visibility.Collapsed;
                         IsConfirmBtnVisible = Visibility.Visible;
                     }));
            }
        }

        /// <summary>
        /// 确认接口地址信息
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand
                  ?? (_confirmCommand = new RelayCommand(
                      () =>
                      {
                          // Convert.ToInt32 throws FormatException for text such as "80a" and
                          // OverflowException for values beyond the Int32 range; both reach the
                          // catch below and show the same notice, while "70000" parses but fails
                          // the range check.
                          try
                          {
                              int number = Convert.ToInt32(PortNumber);
                              if (number >= 0 && number <= 65535)
                              {
                                  // Switches back to read-only before saving; if the write fails,
                                  // SaveSystemConfigXml puts the screen back into edit mode.
                                  IsTextBoxReadOnly = true;
                                  IsEditBtnVisible = Visibility.Visible;
                                  IsConfirmBtnVisible = Visibility.Collapsed;
                                  // Only the port is checked; the IP address, user name and
                                  // password are saved as typed.
                                  SaveSystemConfigXml();
                              }
                              else
                              {
                                  _notifyService.ShowInfo("端口号非法(0~65535)", "通知",null);
                              }
                          }
                          catch (Exception)
                          {
                              _notifyService.ShowInfo("端口号非法(0~65535)", "通知", null);
                          }
                      }));
            }
        }

        /// <summary>
        /// 取消编辑接口地址信息
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand
                   ?? (_cancelCommand = new RelayCommand(
                       () =>
                       {
                           IsTextBoxReadOnly = true;
                           IsEditBtnVisible = Visibility.Visible;
                           IsConfirmBtnVisible = Visibility.Collapsed;
                           // Copies the snapshot back over all four text boxes, which discards
                           // every unsaved edit, including edits left in place by a failed save.
                           IpAddress = currentIpAddress;
                           PortNumber = currentPort;
                           UserName = currentUserName;
                           PassWord = currentPassWord;
                       }));
            }
        }

        /// <summary>
        /// 小技巧按钮命令
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand
                   ?? (_tipsCommand = new RelayCommand(
                       () =>
                       {
                           // Only one tips window is kept at a time; a second click reuses the
                           // open instance instead of creating another window.
                           if (tipsV == null)
                           {
                               tipsV = new TipsView();
                               // The tip content is rebuilt by SetTipsList each time a new window
                               // is created and handed to InitParams together with the assembly
                               // name.
                               TipsViewModel model = new TipsViewModel("IMC智能巡检小技巧");
                               model.InitParams(SetTipsList(), "Evlelia.Maintenance.dll", false);
                               tipsV.DataContext = model;
                               tipsV.Show();
                           }
                           else
                           {
                               // Brings back a minimized window and moves it to the front rather
                               // than opening a second one.
                               tipsV.WindowState = System.Windows.WindowState.Normal;
                               tipsV.Activate();
                           }
                       }));
            }
        }

        #region 数据库状态中拉取的数据

        /// <summary>
        /// Bound to the database space chart; GetDatabaseStateData replaces this collection with a
        /// sorted copy, so views must follow the property change rather than keep a reference to
        /// the old collection.
        /// </summary>
        private ObservableCollection<DatabaseSpaceUse> _databaseSpaceUseList = new ObservableCollection<DatabaseSpaceUse>();//数据空间使用

        public ObservableCollection<DatabaseSpaceUse> DatabaseSpaceUseList { get { return _databaseSpaceUseList; } set { Set(() => this.DatabaseSpaceUseList, ref _databaseSpaceUseList, value); } }

        private ObservableCollection<DatabaseSpaceUse> _logSpaceUseList = new ObservableCollection<DatabaseSpaceUse>();//日志空间使用

        public ObservableCollection<DatabaseSpaceUse> LogSpaceUseList { get { return _logSpaceUseList; } set { Set(() => this.LogSpaceUseList, ref _logSpaceUseList, value); } }

        #endregion


        #region 页签区域TabItem集合的内容设置
        /// <summary>
        /// 页签的列表
        /// </summary>
        private ObservableCollection<IMCModual> _tabItemHeaderDataList = new ObservableCollection<IMCModual>();

        /// <summary>
        /// 页签的列表集合
        /// </summary>
        public ObservableCollection<IMCModual> TabItemHeaderDataList { get { return _tabItemHeaderDataList; } set { Set(() => this.TabItemHeaderDataList, ref _tabItemHeaderDataList, value); } }
        #endregion


        #region 服务器环境

        //服务器环境-组件部署状态列表
        private ObservableCollection<ComponentDeploymentModel> _componentDeploymentDataList = new ObservableCollection<ComponentDeploymentModel>();//服务器环境-组件部署状态列表

        /// <summary>
        /// 服务器环境-组件部署状态列表
        /// </summary>
        public ObservableCollection<ComponentDeploymentModel> ComponentDeploymentDataList
        {
            get { return _componentDeploymentDataList; }
            // The setter raises PropertyChanged, and the fetch methods replace whole collections
            // through setters like this one, so each refresh hands the view a new instance.
            set { Set(() => this.ComponentDeploymentDataList, ref _componentDeploymentDataList, value); }
        }


        //服务器环境-进程状态列表
        private ObservableCollection<ProcessStateModel> _processStateDataList = new ObservableCollection<ProcessStateModel>();//服务器环境-进程状态列表

        /// <summary>
        /// 服务器环境-进程状态列表
        /// </summary>
        public ObservableCollection<ProcessStateModel> ProcessStateDataList
        {
            get { return _processStateDataList; }
            set { Set(() => this.ProcessStateDataList, ref _processStateDataList, value); }
        }

        //服务器环境-Lisence授权-授权数据
        private ObservableCollection<LisenceAuthorisationModel> _lisenceAuthorisationDataList = new ObservableCollection<LisenceAuthorisationModel>();//服务器环境-Lisence授权-授权数据

        /// <summary>
        /// 服务器环境-Lisence授权-授权数据
        /// </summary>
        public ObservableCollection<LisenceAuthorisationModel> LisenceAuthorisationDataList { get { return _lisenceAuthorisationDataList; } set { Set(() => this.LisenceAuthorisationDataList, ref _lisenceAuthorisationDataList, value); } }


        //服务器环境-服务器环境-磁盘分区使用详情
        private ObservableCollection<DiveceDiskPatition> _deviceDiskPatitionList = new ObservableCollection<DiveceDiskPatition>();//服务器环境-服务器环境-磁盘分区使用详情

        /// <summary>
        /// 服务器环境-服务器环境-磁盘分区使用详情
        /// </summary>
        public ObservableCollection<DiveceDiskPatition> DeviceDiskPatitionList
        {
            get { return _deviceDiskPatitionList; }
            set { Set(() => this.DeviceDiskPatitionList, ref _deviceDiskPatitionList, value); }
        }
        #endregion

        #endregion

        #region IMC操作记录
        /// <summary>
        /// 记录用户使用模块情况
        /// </summary>
        private void UserDataRecordThread()
        {
             
            // Runs on its own thread, which GetProcessStateData starts only after a non-empty
            // process response; the module ID is looked up by name on each call, and the literal
            // text "null" is passed as an argument.
            _userRecordService.RecordUserData("module_data",
                              Constants.BiaoGanAccountName,
                              Constants.BiaoGanAccountType,
                              _userRecordService.GetModuleID("iMC巡检"),
                              "null",
                              Constants.CURR_VERSION);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 加载系统配置ＸＭＬ
        /// </summary>
        private void LoadSystemConfigXml()
        {
            // The path is relative, so it resolves against the process working directory;
            // GetElementsByTagName searches the whole document and only the first match of each
            // tag is used.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load("SystemConfigInfo.xml");

                // A missing tag makes Item(0) null and GetAttribute throw NullReferenceException,
                // which the catch only logs; a missing value attribute yields an empty string
                // instead.
                XmlElement ipAddress = (XmlElement)xmlDoc.GetElementsByTagName("IPAddress").Item(0);
                IpAddress = ipAddress.GetAttribute("value");
                // The snapshot is copied from the property just set, so the text box and the
                // snapshot start out equal.
                currentIpAddress = IpAddress;//保存当前的IP地址信息

                XmlElement port = (XmlElement)xmlDoc.GetElementsByTagName("Port").Item(0);
                PortNumber = port.GetAttribute("value");
                currentPort = PortNumber;//当前的端口号

                XmlElement userName = (XmlElement)xmlDoc.GetElementsByTagName("UserName").Item(0);
                UserName = userName.GetAttribute("value");
                currentUserName = UserName;//当前的用户名

                XmlElement passWord = (XmlElement)xmlDoc.GetElementsByTagName("PassWord").Item(0);
                PassWord = passWord.GetAttribute("value");
                currentPassWord = PassWord;//当前的密码
            }
            catch (Exception ex)
            {
                // A load failure is only logged and shows nothing to the user; settings read
                // before the failing tag keep their values.
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 保存系统配置xml
        /// </summary>
        private void SaveSystemConfigXml()
        {
            try
            {
                // Reloads the existing file instead of building a new document, so every other
                // element and attribute in it is preserved and only the four value attributes
                // change.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load("SystemConfigInfo.xml");

                XmlElement ipAddress = (XmlElement)xmlDoc.GetElementsByTagName("IPAddress").Item(0);
                ipAddress.SetAttribute("value", IpAddress);
                // Each snapshot field is updated as soon as its attribute is set, before the file
                // is written at the end.
                currentIpAddress = IpAddress;//保存当前的IP地址信息

                XmlElement port = (XmlElement)xmlDoc.GetElementsByTagName("Port").Item(0);
                port.SetAttribute("value", PortNumber);
                currentPort = PortNumber;//当前的端口号

                XmlElement userName = (XmlElement)xmlDoc.GetElementsByTagName("UserName").Item(0);
                userName.SetAttribute("value", UserName);
                currentUserName = UserName;//当前的用户名

                XmlElement passWord = (XmlElement)xmlDoc.GetElementsByTagName("PassWord").Item(0);
                passWord.SetAttribute("value", PassWord);
                currentPassWord = PassWord;//当前的密码

                // Overwrites the same relative path that LoadSystemConfigXml reads.
                xmlDoc.Save("SystemConfigInfo.xml");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                // ConfirmCommand has already switched to read-only before calling this method, so
                // a failed save puts the text boxes and buttons back into edit mode and tells the
                // user.
                IsTextBoxReadOnly = false;
                IsEditBtnVisible = Visibility.Collapsed;
                IsConfirmBtnVisible = Visibility.Visible;
                _notifyService.ShowInfo("保存系统配置失败", "通知", null);
            }
        }

        /// <summary>
        /// 取得页签列表项的数据
        /// </summary>
        private void GetTabItemList()
        {
            // Index 0 is the configuration tab, which has no fetch; indices 1 to 5 match the cases
            // in ExecuteSelectListBoxChanged.
            TabItemHeaderDataList = new ObservableCollection<IMCModual>()
                                        {
                                            new IMCModual(){HeaderName="系统配置", ModualIcon=IconType.SystemConfig},
                                            new IMCModual(){HeaderName="服务器环境", ModualIcon=IconType.ServerEnvironment},
                                            new IMCModual(){HeaderName="组件部署", ModualIcon=IconType.CompnentDeployment},
                                            new IMCModual(){HeaderName="进程状态", ModualIcon=IconType.ProcessState},
                                            new IMCModual(){HeaderName="数据库状态", ModualIcon=IconType.DatabaseState},
                                            new IMCModual(){HeaderName="License授权",ModualIcon=IconType.Lisence},
                                        };
        }

        #region 通过REST接口请求IMC后台并解析相应的JSON数据
        /// <summary>
        ///  获取服务器环境数据（通过线程实现）
        /// </summary>
        private void GetServerEnvironmentInforation()
        {
            try
            {
                // Dispatcher.Invoke blocks until the UI thread has run the delegate, so the old
                // values are blank before the slow request begins.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
                {
                    OperationSystem = "";
                    CPUUtilization = "";
                    MemoryUtilization = "";
                    DiskCapacity = "";
                    ServerIP = "";
                }));
                // The URL and the credentials come from the snapshot fields, and HttpGet blocks
                // this worker thread until it returns.
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/operatorSystem";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);
                // A null or empty body counts as a failure; the fields blanked above stay blank
                // and the error panel replaces the info panel.
                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                    }));
                }
                else
                {
                    // Deserialization runs on the worker thread; only the property assignments go
                    // through the dispatcher.
                    Evlelia.Maintenance.Model.JsonEntity.OperatorSystem entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.OperatorSystem>(jsonStr);

                    //显示数据
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The last character of cpuCapacity is removed before parsing, so
                        // "37.456%" becomes 37.456, is rounded to 37.46 and is shown as "37.46%";
                        // an empty value makes Substring throw, and Invoke passes that exception
                        // back to this thread and into the catch below.
                        string tempCPUUsage = entity.hostinfos.cpuCapacity;
                        OperationSystem = entity.name;
                        CPUUtilization = Math.Round(Double.Parse(tempCPUUsage.Substring(0, tempCPUUsage.Length - 1)), 2).ToString() + "%";//服务器CPU占用率
                        MemoryUtilization = entity.hostinfos.memCapacity;
                        DiskCapacity = entity.hostinfos.diskCapacity;
                        // Shows the configured address instead of any address from the response.
                        ServerIP = currentIpAddress;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a parse error raised inside the dispatched delegate, is
                // logged and switches the view to the error panel.
                Lgr.Error(string.Format("获取服务器环境数据失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
        }

        /// <summary>
        /// 隐藏信息显示
        /// </summary>
        private void ShowErrorInfo()
        {
            // Goes through the application dispatcher, so the worker thread can call it; unlike
            // the inline empty-response blocks of the database fetches, it leaves
            // IsEnableImageType as it is.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                VisibilityInfoShow = System.Windows.Visibility.Hidden;
                VisibilityErroShow = System.Windows.Visibility.Visible;
            }));
        }

        /// <summary>
        /// 初始化-获取服务器环境数据
        /// </summary>
        private void ininServerEnvironmentInforation()
        {
            try
            {
                // Makes the same request and parsing as GetServerEnvironmentInforation, but
                // assigns the properties directly on the calling thread, clears nothing first and
                // shows no error panel; a failure is only logged.
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/operatorSystem";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);
                if (string.IsNullOrEmpty(jsonStr))
                {
                    return;
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.OperatorSystem entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.OperatorSystem>(jsonStr);

                    string tempCPUUsage = entity.hostinfos.cpuCapacity;
                    OperationSystem = entity.name;
                    CPUUtilization = Math.Round(Double.Parse(tempCPUUsage.Substring(0, tempCPUUsage.Length - 1)), 2).ToString() + "%";//服务器CPU占用率
                    MemoryUtilization = entity.hostinfos.memCapacity;
                    DiskCapacity = entity.hostinfos.diskCapacity;
                    ServerIP = currentIpAddress;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取服务器环境数据失败,错误信息{0}", ex.Message));
            }
        }

        /// <summary>
        /// 获取组件部署数据
        /// </summary>
        private void GetComponentDeploymentData()
        {
            try
            {
                // The old rows are cleared on the UI thread first, so a failed request leaves the
                // grid empty instead of showing stale data.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ComponentDeploymentDataList.Clear();
                }));
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/component?status=-1&location=-1";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);
                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                    }));
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.Component entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.Component>(jsonStr);

                    //显示数据 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Builds a new collection instead of filling the cleared one; a null
                        // componentInfo makes the foreach throw, which reaches the outer catch and
                        // shows the error panel.
                        ComponentDeploymentDataList = new ObservableCollection<ComponentDeploymentModel>();
                        foreach (Model.JsonEntity.ComponentInfo info in entity.componentInfo)
                        {
                            ComponentDeploymentModel m = new ComponentDeploymentModel()
                            {
                                ComponentName = info.name,
                                ComponentEdition = info.version,
                                ComponentDeploymentLocation = info.location,
                                ComponentDeploymentDescr = info.description,
                                ComponentDeployedVersion = info.deployedVersion,
                                ComponentDeploymentState = info.state
                            };
                            // Rows keep the order of componentInfo in the response; nothing here
                            // sorts them.
                            ComponentDeploymentDataList.Add(m);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取组件部署信息失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
        }

        /// <summary>
        /// 获取进程状态数据
        /// </summary>
        private void GetProcessStateData()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Same order of steps as the component fetch: clear on the UI thread, request,
                    // then replace the collection with a new one.
                    ProcessStateDataList.Clear();
                }));
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/process";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);
                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                    }));
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.Process entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.Process>(jsonStr);

                    //显示数据 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each ProcessInfo maps one to one to a ProcessStateModel, and the display
                        // strings of the *Str fields are used instead of their raw codes.
                        ProcessStateDataList = new ObservableCollection<ProcessStateModel>();
                        foreach (Model.JsonEntity.ProcessInfo info in entity.RsProcessInfo)
                        {
                            ProcessStateModel m = new ProcessStateModel()
                            {
                                ProcessName = info.name,
                                ProcessState = info.processStateStr,
                                CPU = info.cpuOccupied,
                                Memory = info.memoryOccupied,
                                ProcessDescr = info.description,
                                ProcessLocation = info.processLocationStr,
                                ProcessLocationAddress = info.location,
                                ProcessStartMode = info.processStartModeStr,
                                ProcessType = info.processTypeStr,
                                StateTime = info.startTime
                            };
                            ProcessStateDataList.Add(m);
                        }
                    }));
                    // Usage is recorded only after a non-empty process response, and only after
                    // Invoke has returned, so the list is already on screen by the time recording
                    // starts.
                    Thread userRecordThread = new Thread(new ThreadStart(UserDataRecordThread));
                    userRecordThread.Start();
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取进程状态信息失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
        }

        /// <summary>
        /// 获取数据库状态数据
        /// </summary>
        private bool GetDatabaseStateData()
        {
            try
            {
                // Clears the space list and the text fields, including the two DBMan fields,
                // because GetDBManData does not blank them itself.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DatabaseSpaceUseList.Clear();//数据库空间使用
                    DataBaseName = "";
                    DataBaseVersion = "";
                    IsOfficialVersion = "";
                    DatabaseLinkCount = "";
                    DatabaseIpAddress = "";
                    DBmanIsOpen = "";
                    DBManState = "";
                }));
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/database";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);

                // Returning false makes case 4 skip the DBMan request; IsEnableImageType is also
                // set to false here.
                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                        IsEnableImageType = false;
                    }));
                    return false;
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.DataBase entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.DataBase>(jsonStr);

                    //显示数据 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataBaseName = entity.DatabaseInfo.name;
                        DataBaseVersion = entity.DatabaseInfo.version;

                        // An exact, case-sensitive string comparison, so "True" or a missing value
                        // shows 否.
                        if (entity.DatabaseInfo.isOfficialVersion == "true")
                        {
                            IsOfficialVersion = "是";
                        }
                        else
                        {
                            IsOfficialVersion = "否";
                        }

                        DatabaseLinkCount = entity.DatabaseInfo.connetionNumber;


                        // A loopback location from the server's side means the database runs on
                        // the configured host, so the configured address is shown instead; a null
                        // or empty location is shown unchanged.
                        if (!string.IsNullOrEmpty(entity.DatabaseInfo.location) && entity.DatabaseInfo.location.Contains("127.0.0.1"))
                        {
                            DatabaseIpAddress = currentIpAddress;
                        }
                        else
                        {
                            DatabaseIpAddress = entity.DatabaseInfo.location;
                        }

                        // The last character of each size is removed before parsing, so "120.50X"
                        // becomes 120.5, whatever that character is; a null size throws, which
                        // ends in the catch and a false result.
                        foreach (Model.JsonEntity.Space space in entity.DatabaseInfo.spaces)
                        {
                            DatabaseSpaceUse temp = new DatabaseSpaceUse()
                            {
                                DbName = space.name,
                                DbTotalSpace = Double.Parse(space.totalSpace.Substring(0, space.totalSpace.Length - 1)),
                                DbUsedSpace = Double.Parse(space.usedSpace.Substring(0, space.usedSpace.Length - 1))
                            };
                            DatabaseSpaceUseList.Add(temp);
                        }
                        // After all rows are added, the list is replaced by a copy sorted by
                        // DbUsePercent, highest first; OrderByDescending is stable, so rows with
                        // equal percentages keep their response order.
                        DatabaseSpaceUseList = new ObservableCollection<DatabaseSpaceUse>(DatabaseSpaceUseList.OrderByDescending(p => p.DbUsePercent));
                    }));
                    // Reached only when the delegate ran without throwing; an exception inside
                    // Invoke jumps to the catch and then to the final return false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取数据库状态信息失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
            return false;
        }

        /// <summary>
        /// 获取DBMan数据
        /// </summary>
        private void GetDBManData()
        {
            try
            {
                // Runs only after GetDatabaseStateData returns true, so the DBMan fields were
                // already blanked by that method.
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/deployMonitor/dbman";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);

                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                        IsEnableImageType = false;
                    }));
                    return;
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.DBMan entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.DBMan>(jsonStr);

                    //显示数据 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The same exact "true" comparison as for the database version flag.
                        if (entity.isRunning == "true")
                        {
                            DBmanIsOpen = "是";
                        }
                        else
                        {
                            DBmanIsOpen = "否";
                        }
                        DBManState = entity.runState;

                        // Setting View3D to the opposite value and then back raises two
                        // PropertyChanged events, so bound charts are notified twice while the
                        // final 2D or 3D choice stays unchanged.
                        if (View3D)
                        {
                            View3D = false;
                            View3D = true;
                        }
                        else
                        {
                            View3D = true;
                            View3D = false;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取DBMan信息失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
        }

        /// <summary>
        /// 获取Lisence授权数据
        /// </summary>
        private void GetLisenceAuthorisationData()
        {
            try
            {
                // Same order of steps as the other list fetches: clear on the UI thread, request,
                // then replace the collection.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    LisenceAuthorisationDataList.Clear();
                }));
                string url = "http://" + currentIpAddress + ":" + currentPort + "/imcrs/plat/licenseInfo/allLicenseMsg";
                string jsonStr = IMCRestInterfaceHepler.HttpGet(url, currentUserName, currentPassWord);
                if (string.IsNullOrEmpty(jsonStr))
                {
                    //隐藏信息显示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        VisibilityInfoShow = System.Windows.Visibility.Hidden;
                        VisibilityErroShow = System.Windows.Visibility.Visible;
                    }));
                }
                else
                {
                    Evlelia.Maintenance.Model.JsonEntity.AllLicenseMsg entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Evlelia.Maintenance.Model.JsonEntity.AllLicenseMsg>(jsonStr);

                    //显示数据 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The expiry and used-count fields can arrive wrapped in markup, so the
                        // two helpers below extract the bare value before it is shown.
                        LisenceAuthorisationDataList = new ObservableCollection<LisenceAuthorisationModel>();
                        foreach (Model.JsonEntity.LicenseInfo info in entity.licenseInfo)
                        {
                            LisenceAuthorisationModel m = new LisenceAuthorisationModel()
                            {
                                ComponentName = info.comDisplayName,
                                ExpiryDate = ExpireDateAbandonDIVStyle(info.expireDate),
                                InnerVersion = info.version,
                                OuterVersion = info.displayVersion,
                                MaxCount = info.maxCount,
                                UsedCount = UsedCountAbandonDIVStyle(info.licUsedCount)
                            };
                            LisenceAuthorisationDataList.Add(m);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("获取Lisence授权信息失败,错误信息{0}", ex.Message));
                ShowErrorInfo();
            }
        }

        /// <summary>
        /// 匹配License已用数量
        /// </summary>
        /// <param name="param">原始文本</param>
        /// <returns>匹配结果</returns>
        private string UsedCountAbandonDIVStyle(string param)
        {
            try
            {
                // Takes the digits or dashes between the first > and the next <, so "<div
                // x>12</div>" gives "12" and "<div>--</div>" gives "--"; plain "12" has no > and
                // comes back unchanged, and a null value throws inside the try and is returned as
                // null.
                if (Regex.IsMatch(param, ">(?<UsedCount>\\d+|-+)<", RegexOptions.Singleline))
                {
                    // The pattern is evaluated a second time here to read the named group, and
                    // only the first match is used.
                    return Regex.Match(param, ">(?<UsedCount>\\d+|-+)<", RegexOptions.Singleline).Groups["UsedCount"].Value;
                }
                else
                {
                    return param;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(string.Format("匹配Licsence已用数量失败,错误信息{0}", ex.Message));
                return param;
            }
        }

        /// <summary>
        /// 匹配失效日期最大数量
        /// </summary>
        /// <param name="param">原始文本</param>
        /// <returns>匹配结果</returns>
        private string ExpireDateAbandonDIVStyle(string param)
        {
            try
            {
                // The plain-date alternative is tried first; for a value shaped like ">YYYY-MM-DD
                // hh:mm:ss<" it matches the date, then fails on the space before "<", so the
                // engine backtracks to the date-time alternative and returns the full text.
                if (Regex.IsMatch(param, ">(?<ExpireDate>(\\d+-\\d+-\\d+)|(\\d+-\\d+-\\d+\\s+\\d+:\\d+:\\d+)|(-+))<", RegexOptions.Singleline))
                {
                    return Regex.Match(param, ">(?<ExpireDate>(\\d+-\\d+-\\d+)|(\\d+-\\d+-\\d+\\s+\\d+:\\d+:\\d+)|(-+))<", RegexOptions.Singleline).Groups["ExpireDate"].Value;
                }
                else
                {
                    // Text without a matching markup pattern, including a bare date with no > or
                    // <, is returned unchanged.
                    return param;
                }
            }
            catch (Exception ex)
            {
                // A null value ends up here through ArgumentNullException, and the method returns
                // it unchanged as null.
                Lgr.Error(string.Format("匹配失效日期最大数量,错误信息{0}", ex.Message));
                return param;
            }
        }

        /// <summary>
        /// 获取服务器环境磁盘空间数据
        /// </summary>
        private void GetDeviceDiskPatitionData()
        {
            ////没有发现获取磁盘空间的接口,以下为静态数据
            DeviceDiskPatitionList = new ObservableCollection<DiveceDiskPatition>()
		        {
                    new DiveceDiskPatition(){Patition="C盘", TotalSpace="99GB",UsedSpace="45GB",FreeSpace="54GB",UsedRate="45.45%"},
                    new DiveceDiskPatition(){Patition="D盘", TotalSpace="150GB",UsedSpace="90GB",FreeSpace="54GB",UsedRate="60%"},
                    new DiveceDiskPatition(){Patition="E盘", TotalSpace="100GB",UsedSpace="30GB",FreeSpace="54GB",UsedRate="30%"}
                };
        }



        /// <summary>
        /// 获取系统配置数据
        /// </summary>
        private void GetSystemConfigData()
        {
            IpAddress = "www.netvendor.example";
            PortNumber = "8080";
        }

        /// <summary>
        /// 获取数据库使用数据
        /// </summary>
        private void GetDatabaseSpaceUseList()
        {
            DatabaseSpaceUseList = new ObservableCollection<DatabaseSpaceUse>();

            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "22222454545452ass1", DbTotalSpace = 349.75, DbUsedSpace = 346.55 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4444df2", DbTotalSpace = 161.63, DbUsedSpace = 152.64 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as44545s1", DbTotalSpace = 3.25, DbUsedSpace = 2.20 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 2.520 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 4.120 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 3.10 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545s1", DbTotalSpace = 64, DbUsedSpace = 17.55 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as45454s1", DbTotalSpace = 3.25, DbUsedSpace = 2.36 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 35.25, DbUsedSpace = 2.560 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 2.770 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545454s1", DbTotalSpace = 11.44, DbUsedSpace = 10.65 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545s1", DbTotalSpace = 8, DbUsedSpace = 7.41 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as45454s1", DbTotalSpace = 5.25, DbUsedSpace = 2.45 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "a45454545ss1", DbTotalSpace = 5.50, DbUsedSpace = 4.01 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "22222454545452ass1", DbTotalSpace = 349.75, DbUsedSpace = 346.55 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4444df2", DbTotalSpace = 161.63, DbUsedSpace = 152.64 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as44545s1", DbTotalSpace = 3.25, DbUsedSpace = 2.20 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 2.520 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 4.120 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 3.10 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545s1", DbTotalSpace = 64, DbUsedSpace = 17.55 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as45454s1", DbTotalSpace = 3.25, DbUsedSpace = 2.36 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 35.25, DbUsedSpace = 2.560 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as454545s1", DbTotalSpace = 5.25, DbUsedSpace = 2.770 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545454s1", DbTotalSpace = 11.44, DbUsedSpace = 10.65 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as4545s1", DbTotalSpace = 8, DbUsedSpace = 7.41 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "as45454s1", DbTotalSpace = 5.25, DbUsedSpace = 2.45 });
            DatabaseSpaceUseList.Add(new DatabaseSpaceUse() { DbName = "a45454545ss1", DbTotalSpace = 5.50, DbUsedSpace = 4.01 });

        }

        #endregion
        #endregion

        #region 界面切换ListBox
        /// <summary>
        /// The command parameter p is not read; the selection comes from SelectedIndex, which the
        /// view binds.
        /// </summary>
        private RelayCommand<Object> _selectListBoxChanged;
        public RelayCommand<Object> SelectListBoxChanged
        {
            get
            {
                return _selectListBoxChanged
                   ?? (_selectListBoxChanged = new RelayCommand<object>(
                       (p) =>
                       {
                           // Index 0, the configuration tab, reads the XML file in the constructor
                           // and needs no request, so it gets no overlay and no thread.
                           if (SelectedIndex != 0)
                           {
                               // The overlay covers win, which is set through the messenger;
                               // ExecuteSelectListBoxChanged removes it from the worker thread
                               // when the fetch finishes.
                               _notifyService.ShowBusy(win, true, "请稍等...");//屏蔽窗体对象
                               // Resets the panel pair and the chart flag before the thread
                               // starts, so a failure on an earlier tab does not stay visible on
                               // the new one.
                               VisibilityInfoShow = System.Windows.Visibility.Visible;
                               VisibilityErroShow = System.Windows.Visibility.Hidden;
                               IsEnableImageType = true;
                               // A plain Thread defaults to IsBackground false, so a fetch that is
                               // still running keeps the process alive until HttpGet returns.
                               Thread newThread = new Thread(new ThreadStart(ExecuteSelectListBoxChanged));
                               newThread.Priority = ThreadPriority.Normal;
                               newThread.Start();
                           }
                       }));
            }
        }

        /// <summary>
        /// 推荐解决方案 - 实现WPF窗体重绘
        /// </summary>
        public void DoEvents()
        {
            // Pushes a nested dispatcher frame that ends only when a callback queued at Background
            // priority runs, so all pending higher-priority work such as rendering and input is
            // processed first.
            DispatcherFrame frame = new DispatcherFrame();
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so this has an effect
            // only when it is called on a thread that runs a dispatcher, such as the UI thread.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate(object f)
            {   //实现回调函数
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// 执行ListBox的切换方法
        /// </summary>
        public void ExecuteSelectListBoxChanged()
        {
            // SelectedIndex is read on the worker thread when the method runs, not when the
            // command fired, so a tab change in between decides which fetch runs.
            switch (SelectedIndex)
            {
                case 1:
                    GetServerEnvironmentInforation();
                    break;
                case 2:
                    GetComponentDeploymentData();
                    break;
                case 3:
                    GetProcessStateData();
                    break;
                case 4:
                    // The DBMan request runs only after a successful database request, so an empty
                    // or failing database response leaves the DBMan fields blank.
                    if (GetDatabaseStateData())
                    {
                        GetDBManData();
                    }
                    break;
                case 5:
                    GetLisenceAuthorisationData();
                    break;
            }
            // Reached after every case because each fetch catches its own exceptions; it is called
            // from the worker thread, and no other code in this class removes the overlay.
            _notifyService.ShowBusy(win, false, "请稍等...");
        }
        #endregion

        #region 小技巧设置
        /// <summary>
        /// 设置小技巧
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            // Maps each tip title to its content; Dictionary.Add throws ArgumentException on a
            // duplicate title, so every tip added later needs a unique title.
            Dictionary<string, string> tipsList = new Dictionary<string, string>();
            string title1 = "小技巧- 数据库状态图表类型和样式";
            string content1 = "";
            // The content mixes numbered lines of text with img tags that point to image resources
            // inside the maintenance assembly, whose name TipsCommand passes to InitParams with
            // this dictionary.
            content1 = "1，点击图表类型下拉框，可选择柱状图、饼状图、散点图；\r\n" +
                       "                            <img src=\"/Evlelia.Maintenance.Resources.TipImages.imcinspection1_1.png\" />\r\n" +
                       "                                2，点击图表样式下拉框，可选择2D图、3D图；\r\n" +
                       "                            <img src=\"/Evlelia.Maintenance.Resources.TipImages.imcinspection1_2.png\" />";
            tipsList.Add(title1, content1);


            // The dictionary currently holds one entry; its insertion order is the order in which
            // the entries were added.
            return tipsList;
        }
        #endregion
    }
}
