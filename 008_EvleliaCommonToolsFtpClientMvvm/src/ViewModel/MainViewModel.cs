/*
 * Runs the main window of the FTP client. It lists local and server folders, checks what the user
 * types, logs in, and moves single files and whole folders in either direction. Each transfer
 * request becomes a row in UpOrDownInfoList and either starts at once or waits in
 * _waitWorkDictionary. Every transfer runs on its own thread, serialized by lock(this), and ends
 * by calling HandleNextWork, which starts the next queued item or marks the client idle. Transfer
 * threads share the path fields _localPath, _serverPath and _tempPath and the flags
 * _stopConnectFlag and _isDeleteRunningFile, which the disconnect and cancel commands set from the
 * UI thread. Failed FTP calls are retried up to three times with AutoReConnectFtpServer in
 * between, and a background loop samples transferred bytes every second to show percent and speed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.CommonTools.FtpClientMvvm.Model;
using Evlelia.CommonTools.FtpClientMvvm.Util;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;

using log4net;

namespace Evlelia.CommonTools.FtpClientMvvm.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModelBase.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        #region 成员变量

        /// <summary>
        /// Supplied through the constructor and used for every listing, path-combo update, remote
        /// directory read and login, so it must be set before any refresh runs.
        /// </summary>
        private readonly IDataService _dataService;
        /// <summary>
        /// Local pane listing. InitLocalFileList, UpdateDownLoadDirectory and DownLoad replace the
        /// whole collection rather than editing it.
        /// </summary>
        private ObservableCollection<FileInformation> _fileInfoList = new ObservableCollection<FileInformation>();
        /// <summary>
        /// Row picked in the local pane. Updata reads its FileName, FileType and FileSize, so it
        /// must point at the item to upload when an upload starts.
        /// </summary>
        private FileInformation _selectedFileInformation = new FileInformation();
        /// <summary>
        /// Server pane listing. GetRemoteFileList results replace the whole collection.
        /// </summary>
        private ObservableCollection<FileInformation> _remoteFileList = new ObservableCollection<FileInformation>();
        /// <summary>
        /// Row picked in the server pane. An empty FileSize marks it as a folder to enter, a
        /// numeric one as a file to download.
        /// </summary>
        private FileInformation _remoteFile = new FileInformation();
        /// <summary>
        /// Rows of the transfer queue view. Updata and DownData add to it, and the UI helpers
        /// change Status or remove rows on the dispatcher thread.
        /// </summary>
        private ObservableCollection<FileUpOrLoadInfo> _upOrDownInfoList = new ObservableCollection<FileUpOrLoadInfo>();
        /// <summary>
        /// Queue row picked by the user. DeleteRunningFileCommand cancels or unqueues the transfer
        /// behind it.
        /// </summary>
        private FileUpOrLoadInfo _upOrDownInfo = new FileUpOrLoadInfo();

        /// <summary>
        /// Local path dropdown entries: the fixed drives from InitComboxList plus folders added as
        /// the user browses.
        /// </summary>
        private ObservableCollection<ComboxItem> _comboxList = new ObservableCollection<ComboxItem>();
        private ComboxItem _cboxItem = new ComboxItem();
        /// <summary>
        /// Hosts loaded from the config file or added at login. Each name is also a key in
        /// _loginDictionary.
        /// </summary>
        private ObservableCollection<ComboxItem> _comboxHostIpList = new ObservableCollection<ComboxItem>();
        /// <summary>
        /// Host chosen in the dropdown. SelectIpChangedCommand and IpAddressChangedCommand copy its
        /// saved credentials into the text fields.
        /// </summary>
        private ComboxItem _cboxItemIp = new ComboxItem();

        /// <summary>
        /// 搜索栏,面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        private bool _startButtonFlag = true;

        /// <summary>
        /// 断开连接按钮,面包屑是否启用标志
        /// 默认是不启用
        /// </summary>
        private bool _stopButtonFlag;

        /// <summary>
        /// 本地面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        private bool _localEnable = true;

        /// <summary>
        /// 服务器面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        private bool _serverEnable = true;

        /// <summary>
        /// 服务器ip是否启用标志
        /// </summary>
        private bool _ipEnable = true;

        /// <summary>
        /// 用户名是否启用标志
        /// </summary>
        private bool _userNameEnable = true;

        /// <summary>
        /// 密码是否启用标志
        /// </summary>
        private bool _passwordEnable = true;

        /// <summary>
        /// 端口是否启用标志
        /// </summary>
        private bool _portEnable = true;

        /// <summary>
        /// Host name or IP as typed. It is the key into _loginDictionary and the config file, and
        /// ConnectFtpServer resolves it.
        /// </summary>
        private string _newIpItem = string.Empty;

        /// <summary>
        /// 目录面包屑
        /// </summary>
        private string _newItem = string.Empty;

        /// <summary>
        /// Login name bound to the view. UserNameChangedCommand keeps it to 12 characters.
        /// </summary>
        private string _userName = "";

        /// <summary>
        /// Login password bound to the view. It is written encrypted with SecretHelper to the config
        /// file after a successful login.
        /// </summary>
        private string _password;

        /// <summary>
        /// Port kept as text because it is bound to a text box. It starts at the usual FTP control
        /// port and is appended to the address as "ip:port".
        /// </summary>
        private string _port = "21";

        /// <summary>
        /// 连接时的日志
        /// </summary>
        private ObservableCollection<ListBoxItem> _infoList = new ObservableCollection<ListBoxItem>();

        /// <summary>
        /// 远程面包屑
        /// </summary>
        private ObservableCollection<ComboxItem> _serverBoxList = new ObservableCollection<ComboxItem>();

        /// <summary>
        /// Selected remote path entry. Its Name feeds GetRemoteFileList when the server dropdown
        /// changes.
        /// </summary>
        private ComboxItem _serverBox = new ComboxItem();
        /// <summary>
        /// Remote path text box. RefreshServerList validates it before listing.
        /// </summary>
        private string _boxText = string.Empty;
        /// <summary>
        /// Last host text seen by the IP commands. SelectIpDropDownOpenedCommand writes it back
        /// into NewIpItem after clearing the selection.
        /// </summary>
        private string beforeValue = string.Empty;

        /// <summary>
        /// Current local folder, with or without a trailing backslash (for example a drive root
        /// such as "C:\"). GetLocalAndServerPath builds _localPath from it.
        /// </summary>
        private string _localTempPath;
        /// <summary>
        /// Current remote folder in backslash form, starting at the root "\". GetLocalAndServerPath
        /// takes the part from the first backslash onward, so the value must always contain one.
        /// </summary>
        private string _tempPath = "\\";
        /// <summary>
        /// Remote target of the current transfer in forward-slash form, rewritten by
        /// GetLocalAndServerPath before each task. The transfer threads read it directly.
        /// </summary>
        private string _serverPath;
        /// <summary>
        /// Local source or target of the current transfer with forward slashes, set together with
        /// _serverPath.
        /// </summary>
        private string _localPath;

        /// <summary>
        /// 当前上传的线程队列
        /// </summary>
        private SafeDictionary<Thread, CollectInfo> _cacheTask = new SafeDictionary<Thread, CollectInfo>();

        /// <summary>
        /// 当前上传的线程队列
        /// </summary>
        private SafeDictionary<Thread, CollectInfo> _directoryTask = new SafeDictionary<Thread, CollectInfo>();

        /// <summary>
        /// 1对n关系，用于放用户在连接每个服务器后所做的文件上传或下载，客户端到服务器的关系
        /// </summary>
        private ConcurrentDictionary<FtpClient, HandleInfo> _clientDictionary = new ConcurrentDictionary<FtpClient, HandleInfo>();

        /// <summary>
        /// 等待执行队列
        /// </summary>
        private ConcurrentQueue<UpOrDownWork> _waitWorkDictionary = new ConcurrentQueue<UpOrDownWork>();

        /// <summary>
        ///上传文件夹时是否显示操作信息
        /// </summary>
        private bool _ifShowInfo = true;

        /// <summary>
        /// Outcome of a folder upload. It is reset to true by DealUpload and cleared by
        /// UploadDirectory on any failure, stop or cancel.
        /// </summary>
        private bool _isUpSuccess = true;
        /// <summary>
        /// Set on the first failure inside a folder upload. UploadDirectory checks it before each
        /// entry so the whole recursive walk unwinds.
        /// </summary>
        private bool _errorUpload;
        /// <summary>
        /// True after the user agrees to overwrite an existing server folder. UploadDirectory then
        /// skips creating the top folder, and clears the flag before it descends.
        /// </summary>
        private bool _isUpOverWrite;
        /// <summary>
        /// Set when creating a server folder returned 0 but a folder of that name is already listed
        /// in the parent, so the failure counts as success.
        /// </summary>
        private bool _ifHaveSameDir;
        /// <summary>
        /// Set after a reconnect inside the folder-creation loop, so later failed attempts skip
        /// re-listing the parent folder.
        /// </summary>
        private bool _tryAgain;

        /// <summary>
        /// 当前执行上传或下载的线程
        /// </summary>
        private Thread _currentThread;

        /// <summary>
        /// 当前服务器目录下的文件列表
        /// </summary>
        private ObservableCollection<FileInformation> _tempServiceFileList = new ObservableCollection<FileInformation>();

        /// <summary>
        ///下载文件夹时是否显示操作信息
        /// </summary>
        private bool _ifShowDownInfo = true;

        /// <summary>
        /// Outcome of a folder download. DealDownload resets it, and DownLoadDirectory clears it on
        /// failure, stop, cancel or a path outside the target folder.
        /// </summary>
        private bool _downloadSuccessFlag = true;
        /// <summary>
        /// Stops the recursive folder download at the next entry once any failure or cancel has
        /// occurred.
        /// </summary>
        private bool _errorDownload;

        /// <summary>
        /// Local listing taken right after a single-file download. DealUnCompleteDownLoad compares
        /// sizes against it to decide how a cancelled download ended.
        /// </summary>
        private ObservableCollection<FileInformation> _tempInformations = new ObservableCollection<FileInformation>();

        /// <summary>
        /// Remote root shown after login. ConnectFtpServer sets it to a single backslash.
        /// </summary>
        private string _rootDirectory = "";

        /// <summary>
        /// Session value returned by login and passed to every FtpClient call. Zero is treated
        /// everywhere as not connected; quit and reconnect set it to 0, and a successful login sets
        /// it to the value returned.
        /// </summary>
        private int _count;
        /// <summary>
        /// Client of the current connection, created anew by LoginFtpServer. It is set to null on
        /// disconnect, on failed login and when the link check finds the link down.
        /// </summary>
        private FtpClient _client;
        /// <summary>
        /// Saved credentials by host. GetHostIpList fills it from the config file and
        /// AddHostIpToDictionary adds to it; Dictionary.Add throws on a host that is already
        /// present.
        /// </summary>
        private Dictionary<string, LoginParam> _loginDictionary = new Dictionary<string, LoginParam>();

        /// <summary>
        /// 重连ftp服务器所需要的参数
        /// </summary>
        private List<string> _reConnectParamList = new List<string>();

        /// <summary>
        /// 当前是否可以取消正在执行的任务标志
        /// </summary>
        private bool _canStop = true;

        /// <summary>
        /// Path of the scratch file from CreateFtpServerFilePath. It is passed to every remote
        /// listing, and its length is checked in DealUnCompleteUpLoad.
        /// </summary>
        private string _outputFile;
        /// <summary>
        /// One-second link check started after login and closed on disconnect or lost link.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Raised by StopConnectCommand while a transfer is running and cleared by the next login.
        /// Every transfer loop checks it between steps and gives up.
        /// </summary>
        private bool _stopConnectFlag;
        /// <summary>
        /// Held around each put, get and mkdir call and around the quit in StopConnectCommand, so a
        /// quit never runs in the middle of a transfer call. It is also handed to the data service
        /// through InitStopLock.
        /// </summary>
        private static readonly object _stopLock = new object();
        /// <summary>
        /// Held while a reconnect quits the old session, and by the stop and cancel commands, so a
        /// disconnect and a reconnect never overlap.
        /// </summary>
        private static readonly object _reConnectLock = new object();
        /// <summary>
        /// Held while the wait queue is dequeued by HandleNextWork or replaced by
        /// DeleteRunningFileCommand.
        /// </summary>
        private static readonly object _waitWorkLock = new object();

        /// <summary>
        /// 快捷上传的记录数
        /// </summary>
        private int _num;
        /// <summary>
        /// Shared log4net logger. Almost every failure in this class is written here instead of
        /// being shown to the user.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        /// <summary>
        /// Cancel request for the running transfer, set by DeleteRunningFileCommand. DealUpload and
        /// DealDownload clear it at the start of each task, so a cancel affects only the task that
        /// is running.
        /// </summary>
        private bool _isDeleteRunningFile;
        /// <summary>
        /// Filled by container.ComposeParts in the constructor. It is null if composition failed,
        /// and every message box in this class goes through it.
        /// </summary>
        [ImportAttribute(typeof(Evlelia.Common.ServicesExport.Interface.INotifyService))]
        private Evlelia.Common.ServicesExport.Interface.INotifyService _notifyService { get; set; }
        /// <summary>
        /// Imported by composition. Used once, on the startup thread, to record use of the tool.
        /// </summary>
        [ImportAttribute(typeof(Evlelia.Common.ServicesExport.Interface.IUserRecordService))]
        private Evlelia.Common.ServicesExport.Interface.IUserRecordService _userRecordService { get; set; }
        /// <summary>
        /// Imported by composition. GetAccountName and GetAccountType read the account fields from
        /// the registry through it.
        /// </summary>
        [ImportAttribute(typeof(Evlelia.Common.ServicesExport.Interface.IRegistryService))]
        private Evlelia.Common.ServicesExport.Interface.IRegistryService _registryService { get; set; }
        /// <summary>
        /// Imported by composition. Supplies the tool id passed with the usage record.
        /// </summary>
        [ImportAttribute(typeof(Evlelia.CommonTools.Service.Interface.IToolRecordService))]
        private Evlelia.CommonTools.Service.Interface.IToolRecordService _toolRecordService { get; set; }

        #endregion

        #region 构造器

        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel(IDataService dataService)
        {
            // Startup order matters: parts are composed before any import is used, hosts and
            // drives are loaded before the first local listing (which needs CboxItem), and the
            // scratch file exists before the refresh loop starts. An exception is only logged, so
            // every later step is skipped.
            try
            {
                //通用服务初始化----------开始
                var catalog = new AggregateCatalog();
                // Only these two assemblies in the application folder are searched for the
                // exported services.
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
                var container = new CompositionContainer(catalog);
                // Fills the four Import properties. Without this call _notifyService and the
                // others stay null.
                container.ComposeParts(this);
                //通用服务初始化----------结束

                _dataService = dataService;
                GetHostIpList();
                InitComboxList();
                // A null item makes InitLocalFileList list CboxItem, which InitComboxList has just
                // set to the first drive.
                InitLocalFileList(null);
                _outputFile = _dataService.CreateFtpServerFilePath();//创建一个临时文件,用来存放服务器上下载下来的数据   <父父级目录，文件名>
                // The refresh loop never ends and only does work while connected.
                OpenThreadToFreshTransQueue();
                // Runs on its own thread so the usage record never blocks window start-up.
                Thread task = new Thread(UserDataRecordThread);
                task.Start();
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        /// <summary>
        /// Sends one usage record with the account name, the account type and the tool id looked up
        /// by its display name.
        /// </summary>
        private void UserDataRecordThread()
        {
            try
            {
                _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("FTP客户端"), "null", Util.Helper.GetBiaoGanVersion());
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Returns the registry value only when it is "0", "1" or "2"; anything else, or a failed
        /// read, yields "0".
        /// </summary>
        private string GetAccountType()
        {
            string type = "0";
            try
            {
                type = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (type != "0" && type != "1" && type != "2")
                {
                    type = "0";
                }
            }
            catch (Exception)
            {
                return type;
            }
            return type;
        }
        /// <summary>
        /// Returns the stored display name, or an empty string if the registry read throws.
        /// </summary>
        private string GetAccountName()
        {
            string displayName = "";
            try
            {
                displayName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
            }
            catch (Exception)
            {
                return displayName;
            }
            return displayName;
        }
        #endregion

        #region 方法
        /// <summary>
        /// Reads saved servers from the config file. Every four "add" elements make one entry in
        /// the order host, user name, password, port, each with its value in the second attribute.
        /// The password is stored encrypted; one that does not decrypt was written in clear before
        /// and is used as it is.
        /// Example: 9 add elements give 9 / 4 = 2 entries and the ninth is ignored. A repeated host
        /// makes Dictionary.Add throw, which is logged, and the entries after it are not loaded.
        /// </summary>
        private void GetHostIpList()
        {
            try
            {
                //从配置文件中取出ftp服务器IP,登录名,密码、端口号等信息
                XmlDocument doc = new XmlDocument();
                doc.Load(@"Conf\FtpClientToolConfig.xml");
                XmlNodeList nodes = doc.GetElementsByTagName("add");
                // Integer division, so an incomplete trailing group of fewer than four elements is
                // dropped.
                int num = nodes.Count / 4;
                for (int i = 0; i < num; i++)
                {
                    ComboxItem comb = new ComboxItem();
                    // Attributes[0] is the key name and Attributes[1] the value, the same layout
                    // ConnectFtpServer writes.
                    comb.Name = nodes[4 * i].Attributes[1].Value;
                    ComboxHostIpList.Add(comb);
                    LoginParam loginParam = new LoginParam();
                    loginParam.UserName = nodes[4 * i + 1].Attributes[1].Value;
                    string storedPassword = nodes[4 * i + 2].Attributes[1].Value;
                    try
                    {
                        loginParam.Password = SecretHelper.DecryptPasswordStr(storedPassword);
                    }
                    catch (Exception)
                    {
                        loginParam.Password = storedPassword;
                    }
                    loginParam.Port = nodes[4 * i + 3].Attributes[1].Value;
                    _loginDictionary.Add(comb.Name, loginParam);
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        #region 属性


        /// <summary>
        /// Local listing bound to the view. MVVM Light Set raises PropertyChanged only when a
        /// different instance is assigned.
        /// </summary>
        public ObservableCollection<FileInformation> FileInfoList
        {
            get
            {
                return _fileInfoList;
            }
            set
            {
                Set(() => FileInfoList, ref _fileInfoList, value);
            }
        }
        /// <summary>
        /// May become null when the view clears its selection, which DoubleHandleCommand checks.
        /// </summary>
        public FileInformation SelectedFileInformation
        {
            get
            {
                return _selectedFileInformation;
            }
            set
            {
                Set(() => SelectedFileInformation, ref _selectedFileInformation, value);
            }
        }

        /// <summary>
        /// Replaced by each successful remote listing, and cleared when a path is rejected.
        /// </summary>
        public ObservableCollection<FileInformation> RemoteFileList
        {
            get
            {
                return _remoteFileList;
            }
            set
            {
                Set(() => RemoteFileList, ref _remoteFileList, value);
            }
        }
        /// <summary>
        /// Selected server entry. DownData and EnterFolderCommand read it without checking for null
        /// first.
        /// </summary>
        public FileInformation RemoteFile
        {
            get
            {
                return _remoteFile;
            }
            set
            {
                Set(() => RemoteFile, ref _remoteFile, value);
            }
        }

        /// <summary>
        /// Transfer queue rows. The refresh loop also walks this collection every second on the
        /// dispatcher thread.
        /// </summary>
        public ObservableCollection<FileUpOrLoadInfo> UpOrDownInfoList
        {
            get
            {
                return _upOrDownInfoList;
            }
            set
            {
                Set(() => UpOrDownInfoList, ref _upOrDownInfoList, value);
            }
        }

        /// <summary>
        /// Bound to the selected queue row. DeleteRunningFileCommand requires it to be non-null
        /// with a FileName.
        /// </summary>
        public FileUpOrLoadInfo UpOrDownInfo
        {
            get
            {
                return _upOrDownInfo;
            }
            set
            {
                Set(() => UpOrDownInfo, ref _upOrDownInfo, value);
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// 加载列表
        /// </summary>
        /// <param name="item"></param>
        private void InitLocalFileList(ComboxItem item)
        {
            // The list is emptied first, so a failure below leaves an empty pane rather than stale
            // entries.
            FileInfoList.Clear();
            try
            {
                // With an item, that folder is listed and added to the dropdown if GetComboxList
                // did not already add it. Without one, CboxItem is listed and becomes the current
                // local folder.
                if (item != null)
                {
                    FileInfoList = _dataService.GetFileInfoList(item, item);
                    if (!_dataService.WetherHasAdd(item, ComboxList))
                    {
                        ComboxList.Add(item);
                    }
                }
                else
                {
                    FileInfoList = _dataService.GetFileInfoList(null, CboxItem);
                    _localTempPath = CboxItem.Name;
                }
            }
            catch (Exception)
            {
                // Any listing failure, such as a folder without read access, ends in one generic
                // error box.
                _notifyService.ShowError("获取文件列表失败。", "错误");
            }
        }

        /// <summary>
        /// 开始创建一个新的线程去刷新上传队列
        /// </summary>
        private void OpenThreadToFreshTransQueue()
        {
            // Starts FreshTransQueueThread, which loops forever sampling transfer progress.
            Thread thread = new Thread(FreshTransQueueThread);
            thread.Start();
        }

        /// <summary>
        /// 警告框
        /// </summary>
        /// <returns></returns>
        public bool WarningBox()
        {
            // Returns true only when the user confirms closing while tasks are running.
            if (_notifyService.ShowConfirm("当前有任务正在执行，是否仍然要关闭？", "请确认"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies saved port, user and password into the bound fields when the host is known. An
        /// unknown host, a null item or an empty dictionary leaves the fields unchanged.
        /// </summary>
        private void InitOtherLoginParam(ComboxItem item)
        {
            //保证字典和item不为空
            if (_loginDictionary == null || _loginDictionary.Count == 0)
            {
                return;
            }
            if (item == null || item.Name == null)
            {
                return;
            }
            if (_loginDictionary.ContainsKey(item.Name))
            {
                Port = _loginDictionary[item.Name].Port;
                UserName = _loginDictionary[item.Name].UserName;
                Password = _loginDictionary[item.Name].Password;
            }
        }
        #endregion

        private void InitComboxList()
        {
            // Lists every drive except CD-ROM and removable ones, numbered from 1, then selects
            // the first. With no such drive, ComboxList[0] throws and the error is only logged.
            try
            {
                //加载根目录
                DriveInfo[] driveInfo = System.IO.DriveInfo.GetDrives();
                int num = 0;
                foreach (DriveInfo item in driveInfo)
                {
                    if (item.DriveType != DriveType.CDRom && item.DriveType != DriveType.Removable)
                    {
                        num = num + 1;
                        var comb = new ComboxItem() { Name = item.Name, Value = num };
                        ComboxList.Add(comb);
                    }
                }
                // The first qualifying drive becomes both the selection and the path text.
                CboxItem = ComboxList[0];//获取第一个值来初始化
                NewItem = CboxItem.Name;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        /// <summary>
        /// 本地文件路径列表
        /// </summary>
        public ObservableCollection<ComboxItem> ComboxList
        {
            get
            {
                return _comboxList;
            }
            set
            {
                Set(() => ComboxList, ref _comboxList, value);
            }
        }

        /// <summary>
        /// 本地文件路径
        /// </summary>
        public ComboxItem CboxItem
        {
            get
            {
                return _cboxItem;
            }
            set
            {
                Set(() => CboxItem, ref _cboxItem, value);
            }
        }

        /// <summary>
        /// 服务器ip列表
        /// </summary>
        public ObservableCollection<ComboxItem> ComboxHostIpList
        {
            get
            {
                return _comboxHostIpList;
            }
            set
            {
                Set(() => ComboxHostIpList, ref _comboxHostIpList, value);
            }
        }

        /// <summary>
        /// 服务器ip
        /// </summary>
        public ComboxItem CboxItemIp
        {
            get
            {
                return _cboxItemIp;
            }
            set
            {
                Set(() => CboxItemIp, ref _cboxItemIp, value);
            }
        }

        /// <summary>
        /// 搜索栏,面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        public bool StartButtonFlag
        {
            get
            {
                return _startButtonFlag;
            }
            set
            {
                Set(() => StartButtonFlag, ref _startButtonFlag, value);
            }
        }

        /// <summary>
        /// 断开连接按钮,面包屑是否启用标志
        /// 默认是不启用
        /// </summary>
        public bool StopButtonFlag
        {
            get
            {
                return _stopButtonFlag;
            }
            set
            {
                Set(() => StopButtonFlag, ref _stopButtonFlag, value);
            }
        }

        /// <summary>
        /// 本地面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        public bool LocalEnable
        {
            get
            {
                return _localEnable;
            }
            set
            {
                Set(() => LocalEnable, ref _localEnable, value);
            }
        }

        /// <summary>
        /// 服务器面包屑是否启用标志
        /// 默认是启用
        /// </summary>
        public bool ServerEnable
        {
            get
            {
                return _serverEnable;
            }
            set
            {
                Set(() => ServerEnable, ref _serverEnable, value);
            }
        }

        /// <summary>
        /// 服务器ip是否启用标志
        /// </summary>
        public bool IpEnable
        {
            get
            {
                return _ipEnable;
            }
            set
            {
                Set(() => IpEnable, ref _ipEnable, value);
            }
        }

        /// <summary>
        /// 用户名是否启用标志
        /// </summary>
        public bool UserNameEnable
        {
            get
            {
                return _userNameEnable;
            }
            set
            {
                Set(() => UserNameEnable, ref _userNameEnable, value);
            }
        }

        /// <summary>
        /// 密码是否启用标志
        /// </summary>
        public bool PasswordEnable
        {
            get
            {
                return _passwordEnable;
            }
            set
            {
                Set(() => PasswordEnable, ref _passwordEnable, value);
            }
        }

        /// <summary>
        /// 端口是否启用标志
        /// </summary>
        public bool PortEnable
        {
            get
            {
                return _portEnable;
            }
            set
            {
                Set(() => PortEnable, ref _portEnable, value);
            }
        }

        /// <summary>
        /// 目录ip面包屑
        /// </summary>
        public string NewIpItem
        {
            get
            {
                return _newIpItem;
            }
            set
            {
                if (_newIpItem == value)
                {
                    return;
                }
                _newIpItem = value;
                RaisePropertyChanged("NewIpItem");
            }
        }

        /// <summary>
        /// 目录路径面包屑
        /// </summary>
        public string NewItem
        {
            get
            {
                return _newItem;
            }
            set
            {
                if (_newItem == value)
                {
                    return;
                }
                _newItem = value;
                RaisePropertyChanged("NewItem");
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                Set(() => UserName, ref _userName, value);
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                Set(() => Password, ref _password, value);
            }
        }
        public string Port
        {
            get
            {
                return _port;
            }
            set
            {
                Set(() => Port, ref _port, value);
            }
        }

        //绑定InfoList
        public ObservableCollection<ListBoxItem> InfoList
        {
            get
            {
                return _infoList;
            }
            set
            {
                Set(() => InfoList, ref _infoList, value);
            }
        }
        //服务器的路径
        public ObservableCollection<ComboxItem> ServerBoxList
        {
            get
            {
                return _serverBoxList;
            }
            set
            {
                Set(() => ServerBoxList, ref _serverBoxList, value);
            }
        }
        public ComboxItem ServerBox
        {
            get
            {
                return _serverBox;
            }
            set
            {
                Set(() => ServerBox, ref _serverBox, value);
            }
        }
        public string BoxText
        {
            get
            {
                return _boxText;
            }
            set
            {
                Set(() => BoxText, ref _boxText, value);
            }

        }
        /// <summary>
        /// Cached so the view always binds the same command instance.
        /// </summary>
        private RelayCommand _doubleHandleCommand;
        /// <summary>
        /// 对文件列表上的文件双击事件的命令
        /// </summary>
        public RelayCommand DoubleHandleCommand
        {
            get
            {
                // An empty FileSize marks a folder: the command enters it locally. Any other
                // selection is parsed as a size and uploaded.
                return _doubleHandleCommand ?? (_doubleHandleCommand = new RelayCommand(() =>
                {
                    if (SelectedFileInformation != null && string.IsNullOrEmpty(SelectedFileInformation.FileSize))
                    {
                        try
                        {
                            string path = "";
                            // ReSharper disable once PossibleNullReferenceException
                            if (_localTempPath.EndsWith("\\"))
                            {
                                path = _localTempPath + SelectedFileInformation.FileName;
                            }
                            else
                            {
                                path = _localTempPath + "\\" + SelectedFileInformation.FileName;
                            }
                            // The folder is checked before the dropdown is changed, so a vanished
                            // folder leaves the current view intact.
                            if (!Directory.Exists(path))
                            {
                                _notifyService.ShowInfo("文件目录不存在！", "通知");
                                return;
                            }

                            ComboxItem com = new ComboxItem();
                            var tempPathStr = _localTempPath;
                            com.Name = tempPathStr.Replace("/", "\\");
                            // Mode 0 asks the data service for the local variant of the path-combo
                            // update; GetComboxItem then returns the entry it chose.
                            ComboxList = _dataService.GetComboxList(SelectedFileInformation, com, ComboxList, 0);
                            CboxItem = _dataService.GetComboxItem();
                            NewItem = CboxItem.Name;
                            RefreshList();
                        }
                        catch (Exception e)
                        {
                            // The data service reports missing permission only through its message
                            // text, so the exception text is searched for that phrase.
                            if (e.ToString().Contains("获取文件失败,您可能没有权限访问该目录。"))
                            {
                                _notifyService.ShowInfo("获取文件失败,您可能没有权限访问该目录。", "通知");
                            }
                            else
                            {
                                _notifyService.ShowInfo("文件目录不存在！", "通知");
                            }
                        }
                    }
                    else
                    {
                        // long.Parse throws on text that is not a number; the failure is only
                        // logged and nothing is uploaded.
                        long i = -1;
                        try
                        {
                            i = long.Parse(SelectedFileInformation.FileSize);
                            if (i >= 0)
                            {
                                Updata();
                            }
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// Lazily created like the other commands.
        /// </summary>
        private RelayCommand _enterFolderCommand;

        /// <summary>
        /// 对服务器文件列表上的文件双击事件的命令
        /// </summary>
        public RelayCommand EnterFolderCommand
        {
            get
            {
                // Needs a connection. A folder (empty FileSize) is entered only while the client
                // is idle, because a transfer thread reads _tempPath and _serverPath. A file is
                // downloaded.
                return _enterFolderCommand ?? (_enterFolderCommand = new RelayCommand(() =>
                {
                    if (_client == null)
                    {
                        _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
                        return;
                    }
                    if (RemoteFile != null && string.IsNullOrEmpty(RemoteFile.FileSize))
                    {
                        if (_clientDictionary.ContainsKey(_client))
                        {
                            if (_clientDictionary[_client].IsBusy)
                            {
                                _notifyService.ShowInfo("上传或下载过程中不能浏览服务器上其他目录！", "通知");
                                return;
                            }
                        }
                        try
                        {
                            // _tempPath is the folder being left. Mode 1 asks the data service for
                            // the server variant of the path-combo update.
                            if (!string.IsNullOrEmpty(_tempPath))
                            {
                                ComboxItem com = new ComboxItem();
                                com.Name = _tempPath;
                                ServerBoxList = _dataService.GetComboxList(RemoteFile, com, ServerBoxList, 1);
                                ServerBox = _dataService.GetComboxItem();
                                // BoxText must hold the new path before RefreshServerList, which
                                // validates and lists exactly that text.
                                BoxText = ServerBox.Name;
                                RefreshServerList();
                            }
                        }
                        catch (Exception)
                        {
                            _notifyService.ShowError("文件目录不存在或出现了异常！", "错误");
                        }
                    }
                    else
                    {
                        long i = -1;
                        try
                        {
                            // Only a size that parses to zero or more starts a download; anything
                            // else is logged.
                            i = long.Parse(RemoteFile.FileSize);
                            if (i >= 0)
                            {
                                DownData();
                            }
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e);
                        }
                    }
                }));
            }
        }

        private RelayCommand<EventArgs> _dropDownClosedCommand;
        /// <summary>
        /// 选择本地路径的下拉框菜单关闭时的命令
        /// </summary>
        public RelayCommand<EventArgs> DropDownClosedCommand
        {
            get
            {
                // Lists the chosen local folder after checking it still exists, then makes it the
                // current local folder.
                return _dropDownClosedCommand ?? (_dropDownClosedCommand = new RelayCommand<EventArgs>(p =>
                {
                    if (CboxItem != null)
                    {
                        if (!Directory.Exists(CboxItem.Name))
                        {
                            _notifyService.ShowInfo("文件目录不存在！", "通知");
                            return;
                        }
                        InitLocalFileList(CboxItem);
                        _localTempPath = CboxItem.Name;
                    }
                }));
            }
        }

        private RelayCommand _selectIpChangedCommand;

        /// <summary>
        /// 对IP选择下拉菜单改变时的命令
        /// </summary>
        public RelayCommand SelectIpChangedCommand
        {
            get
            {
                // Fills the credentials from the chosen saved host and remembers the current host
                // text.
                return _selectIpChangedCommand ?? (_selectIpChangedCommand = new RelayCommand(() =>
                {
                    if (CboxItemIp != null)
                    {
                        InitOtherLoginParam(CboxItemIp);
                    }
                    beforeValue = NewIpItem;
                }));
            }
        }

        private RelayCommand _selectIpDropDownOpenedCommand;

        /// <summary>
        /// 对IP选择下拉菜单打开时的命令
        /// </summary>
        public RelayCommand SelectIpDropDownOpenedCommand
        {
            get
            {
                // Clears the selection and puts back the host text saved in beforeValue.
                return _selectIpDropDownOpenedCommand ?? (_selectIpDropDownOpenedCommand = new RelayCommand(() =>
                {
                    CboxItemIp = null;
                    NewIpItem = beforeValue;
                }));
            }
        }

        private RelayCommand _ipAddressChangedCommand;
        /// <summary>
        /// 对文本编辑框IP改变时的命令
        /// </summary>
        public RelayCommand IpAddressChangedCommand
        {
            get
            {
                // Saved credentials stay only while the typed text equals the selected host's
                // name; any other text, including empty, clears user name and password.
                return _ipAddressChangedCommand ?? (_ipAddressChangedCommand = new RelayCommand(() =>
                {
                    beforeValue = NewIpItem;
                    if (string.IsNullOrEmpty(NewIpItem))
                    {
                        UserName = string.Empty;
                        Password = string.Empty;
                    }
                    else
                    {
                        if (CboxItemIp != null && NewIpItem == CboxItemIp.Name)
                        {
                            if (CboxItemIp != null)
                            {
                                InitOtherLoginParam(CboxItemIp);
                            }
                        }
                        else
                        {
                            UserName = string.Empty;
                            Password = string.Empty;
                        }
                    }
                }));
            }
        }

        private RelayCommand _userNameChangedCommand;

        /// <summary>
        /// 对用户名改变时的命令
        /// </summary>
        public RelayCommand UserNameChangedCommand
        {
            get
            {
                // Clears the name if it contains a character in the CJK range written in the
                // pattern; otherwise cuts it to 12 characters. Example: a 13-character name keeps
                // its first 12.
                return _userNameChangedCommand ?? (_userNameChangedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The range in brackets covers the common CJK ideographs. Regex.IsMatch
                        // throws on a null name, which lands in the catch.
                        Regex chinesePattern = new Regex("[一-龥]");
                        if (chinesePattern.IsMatch(UserName))
                        {
                            _notifyService.ShowInfo("用户名不能包含中文！", "通知");
                            UserName = "";
                            return;
                        }
                        if (UserName != null && UserName.Length >= 13)
                        {
                            _notifyService.ShowInfo("用户名长度不能超过12个字符！", "通知");
                            UserName = UserName.Substring(0, 12);
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                    }
                }));
            }
        }

        private RelayCommand _passwordChangedCommand;
        /// <summary>
        /// 对密码改变时的命令
        /// </summary>
        public RelayCommand PasswordChangedCommand
        {
            get
            {
                // Clears passwords with CJK characters. At 12 or more characters it shows a
                // warning but does not cut the text, and the shared
                // LoginParam.Instance.IsOverLength flag decides whether the warning is shown.
                return _passwordChangedCommand ?? (_passwordChangedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        Regex chinesePattern = new Regex("[一-龥]");
                        if (chinesePattern.IsMatch(Password))
                        {
                            _notifyService.ShowInfo("密码不能包含中文！", "通知");
                            Password = "";
                            return;
                        }
                        if (Password != null)
                        {
                            // IsOverLength is read and reset here but set elsewhere; it is cleared
                            // again once the length drops below 12.
                            if (!LoginParam.Instance.IsOverLength && Password.Length >= 12)
                            {
                                _notifyService.ShowInfo("密码长度不能超过12个字符！", "通知");
                            }
                            else if (Password.Length < 12)
                            {
                                LoginParam.Instance.IsOverLength = false;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                    }
                }));
            }
        }

        private RelayCommand _portChangedCommand;
        /// <summary>
        /// 对端口号改变时的命令
        /// </summary>
        public RelayCommand PortChangedCommand
        {
            get
            {
                // Edits the port text on each change. A leading zero is dropped, the first
                // non-digit is removed, five-digit values above 65535 are cut to four digits, and
                // a sixth digit is removed.
                return _portChangedCommand ?? (_portChangedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Example: "021" becomes "21". Only one zero goes per change, so "0021"
                        // needs two passes.
                        if (Port.StartsWith("0"))
                        {
                            _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                            Port = Port.Substring(1, Port.Length - 1);
                        }
                        else
                        {
                            int num;
                            // TryParse leaves num at 0 for text that is not a number, so only text
                            // such as "-5" counts as negative.
                            int.TryParse(Port, out num);
                            if (num < 0)
                            {
                                _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                                Port = Port.Substring(1, Port.Length - 1);
                                return;
                            }
                            bool flag = false;
                            // Only the first non-digit is removed per change. Example: "8a0b"
                            // becomes "80b", and the next change event removes the "b".
                            var portList = Port.ToList();
                            foreach (var t in portList)
                            {
                                if (t != '0' && t != '1' && t != '2' && t != '3' && t != '4' && t != '5' && t != '6' && t != '7' && t != '8' &&
                                    t != '9')
                                {
                                    flag = true;
                                    portList.Remove(t);
                                    break;
                                }
                            }
                            if (flag)
                            {
                                string portText = "";
                                foreach (char t in portList)
                                {
                                    portText = portText + t;
                                }
                                _notifyService.ShowInfo("端口号必须是大于0的整数！", "通知");
                                Port = portText;
                            }
                            else
                            {
                                if (Port.Length == 5)
                                {
                                    int.TryParse(Port, out num);
                                    // Example: "70000" parses above 65535 and becomes "7000".
                                    if (num > 65535)
                                    {
                                        _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                                        Port = Port.Substring(0, 4);
                                    }
                                }
                                else if (Port.Length == 6)
                                {
                                    _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                                    Port = Port.Substring(0, Port.Length - 1);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                    }
                }));
            }
        }

        /// <summary>
        /// 刷新本地列表
        /// </summary>
        private void RefreshList()
        {
            // Validates the typed local path, then lists it. It rejects empty text, doubled
            // backslashes, a first segment without ":", text with no backslash, and folders that
            // do not exist, and it trims a trailing backslash except at a drive root.
            try
            {
                if (!string.IsNullOrEmpty(NewItem))
                {
                    bool flag = true;
                    string tempStr = NewItem;
                    int firstIndex, secondIndex;
                    // Drops backslashes one at a time and reports two adjacent ones. Example: for
                    // "C:\a\\b" the first backslash is removed, giving "C:a\\b", whose next two
                    // backslashes are adjacent, so the path is rejected.
                    do
                    {
                        firstIndex = tempStr.IndexOf('\\');
                        secondIndex = tempStr.IndexOf('\\', firstIndex + 1);
                        if (firstIndex + 1 == secondIndex)
                        {
                            FileInfoList.Clear();
                            flag = false;
                            _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                            break;
                        }
                        if (secondIndex != -1)
                        {
                            tempStr = tempStr.Substring(0, firstIndex) + tempStr.Substring(firstIndex + 1, tempStr.Length - 1 - firstIndex);
                        }
                    } while (secondIndex != -1);

                    if (flag)
                    {
                        // The segment before the first backslash must contain ":", so "docs\a" is
                        // rejected while "C:\a" passes.
                        if (NewItem.IndexOf('\\') > 0 && !NewItem.Substring(0, NewItem.IndexOf('\\')).Contains(":"))
                        {
                            FileInfoList.Clear();
                            _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                            return;
                        }
                        if (!NewItem.Contains("\\"))
                        {
                            FileInfoList.Clear();
                            _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                            return;
                        }
                        string tempStrOne = NewItem;
                        // Example: "C:\work\" becomes "C:\work", while "C:\" keeps its backslash
                        // because its length is 3.
                        if (tempStrOne.Length > 3 && tempStrOne.EndsWith("\\"))
                        {
                            NewItem = tempStrOne.Substring(0, tempStrOne.LastIndexOf('\\'));
                        }
                        if (!Directory.Exists(NewItem))
                        {
                            FileInfoList.Clear();
                            _notifyService.ShowInfo("文件目录不存在！", "通知");
                            return;
                        }
                        ComboxItem com = new ComboxItem();
                        com.Name = NewItem;
                        // InitLocalFileList lists the folder and adds it to the dropdown if it is
                        // new.
                        InitLocalFileList(com);
                        _localTempPath = com.Name;
                    }
                }
                else
                {
                    FileInfoList.Clear();
                    _notifyService.ShowInfo("目录不能为空！", "通知");
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                FileInfoList.Clear();
                _notifyService.ShowError("进入目录失败！", "错误");
            }
        }
        private RelayCommand<KeyEventArgs> _keyDownCommand;

        /// <summary>
        /// 快捷键查询本地文件
        /// </summary>
        public RelayCommand<KeyEventArgs> KeyDownCommand
        {
            get
            {
                // Enter in the local path box runs the same validation and listing as the refresh
                // button.
                return _keyDownCommand ?? (_keyDownCommand = new RelayCommand<KeyEventArgs>((e) =>
                {
                    if (e.Key == Key.Return)
                    {
                        RefreshList();
                    }
                }));
            }
        }
        private RelayCommand _serverDirectoryChangedCommand;

        /// <summary>
        /// 远程服务器ComboBox改变后的命令
        /// </summary>
        public RelayCommand ServerDirectoryChangedCommand
        {
            get
            {
                // Lists the chosen remote path and makes it the current server folder. On failure
                // the login inputs and the start button are re-enabled and the list is emptied.
                return _serverDirectoryChangedCommand ?? (_serverDirectoryChangedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (_client == null)
                        {
                            _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
                            return;
                        }
                        if (ServerBox != null)
                        {
                            if (ServerBox.Name != null)
                            {
                                // GetRemoteFileList may reconnect, which replaces _count before
                                // the listing is retried.
                                RemoteFileList = GetRemoteFileList(ServerBox);//获得当前服务器路径下所有的文件列表
                                _tempPath = ServerBox.Name;
                            }
                        }

                    }
                    catch (Exception)
                    {
                        StartButtonFlag = true;
                        StopButtonFlag = false;
                        IpEnable = true;
                        UserNameEnable = true;
                        PasswordEnable = true;
                        PortEnable = true;
                        RemoteFileList.Clear();
                        _notifyService.ShowError("文件目录不存在或出现了异常！", "错误");
                    }
                }));
            }
        }

        /// <summary>
        /// 获得远程服务的文件列表
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        private ObservableCollection<FileInformation> GetRemoteFileList(ComboxItem box)
        {
            // Tries the listing up to three times. After each exception it reconnects; if
            // reconnecting fails, the error text is rethrown at once. Three failed attempts in a
            // row end in a generic exception.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    var result = _dataService.GetRemoteFileList(_outputFile, box, _count, _client);
                    return result;
                }
                catch (Exception e)
                {
                    Lgr.Info(e);
                    if (!AutoReConnectFtpServer())
                    {
                        throw new Exception(e.ToString());
                    }
                    continue;
                }
            }
            throw new Exception("获取远程目录列表失败。");
        }

        /// <summary>
        /// 刷新服务器文件列表
        /// </summary>
        private void RefreshServerList()
        {
            // _count is zero before login or after a quit, so no listing is tried without a
            // session.
            if (_count == 0)
            {
                _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
                return;
            }

            if (!string.IsNullOrEmpty(BoxText))
            {
                try
                {
                    // Rules on the typed server path: only one kind of separator, at least one
                    // backslash, any text before the first backslash must contain ":", and a drive
                    // form such as "C:\x" is refused. Example: "\pub\a" passes, "/pub" and
                    // "C:\pub" are rejected.
                    if (BoxText.Contains("/") && BoxText.Contains("\\"))
                    {
                        RemoteFileList.Clear();
                        _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                        return;
                    }
                    if (!BoxText.Contains("/") && !BoxText.Contains("\\"))
                    {
                        RemoteFileList.Clear();
                        _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                        return;
                    }
                    if (BoxText.IndexOf('\\') > 0 && !BoxText.Substring(0, BoxText.IndexOf('\\')).Contains(":"))
                    {
                        RemoteFileList.Clear();
                        _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                        return;
                    }
                    if (!BoxText.Contains("\\"))
                    {
                        RemoteFileList.Clear();
                        _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                        return;
                    }
                    if (BoxText.Length >= 3 && BoxText.Substring(1, 1) == ":" && BoxText.IndexOf('\\') == 2)
                    {
                        RemoteFileList.Clear();
                        _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                        return;
                    }

                    // Same doubled-backslash scan as RefreshList, so "\pub\\a" is rejected.
                    bool flag = true;
                    string tempStr = BoxText;
                    int firstIndex, secondIndex;
                    do
                    {
                        firstIndex = tempStr.IndexOf('\\');
                        secondIndex = tempStr.IndexOf('\\', firstIndex + 1);
                        if (firstIndex + 1 == secondIndex)
                        {
                            RemoteFileList.Clear();
                            flag = false;
                            _notifyService.ShowInfo("输入的路径格式不正确！", "通知");
                            break;
                        }
                        if (secondIndex != -1)
                        {
                            // ReSharper disable once PossibleNullReferenceException
                            tempStr = tempStr.Substring(0, firstIndex) + tempStr.Substring(firstIndex + 1, tempStr.Length - 1 - firstIndex);
                        }
                    } while (secondIndex != -1);
                    if (flag)
                    {
                        ComboxItem comb = new ComboxItem();
                        comb.Name = BoxText;
                        // The listing runs before the dropdown is updated, so a failing path
                        // leaves ServerBoxList unchanged.
                        var value = GetRemoteFileList(comb);
                        RemoteFileList = value;
                        // RemoteFile is passed as the selection even though the path comes from
                        // the text box. GetComboxItem returns the entry the data service chose.
                        ServerBoxList = _dataService.GetComboxList(RemoteFile, comb, ServerBoxList, 1);
                        ServerBox = _dataService.GetComboxItem();
                        // Becomes the server folder that later uploads and path building use.
                        _tempPath = BoxText;
                    }
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    RemoteFileList.Clear();
                    _notifyService.ShowInfo("文件目录不存在或出现了异常！", "通知");
                }
            }
            else
            {
                RemoteFileList.Clear();
                _notifyService.ShowInfo("目录不能为空！", "通知");
            }
        }

        private RelayCommand<KeyEventArgs> _serverKeyDownCommand;
        /// <summary>
        /// 快捷键查询远程服务器文件列表
        /// </summary>
        public RelayCommand<KeyEventArgs> ServerKeyDownCommand
        {
            get
            {
                // Enter in the server path box runs the same checks and listing as the refresh
                // button.
                return _serverKeyDownCommand ?? (_serverKeyDownCommand = new RelayCommand<KeyEventArgs>((e) =>
                {
                    if (e.Key == Key.Return)
                    {
                        RefreshServerList();
                    }
                }));
            }
        }

        private RelayCommand _uploadCommand;

        /// <summary>
        /// 上传操作双击文件列表后开始上传
        /// </summary>
        public RelayCommand UploadCommand
        {
            get
            {
                // Uses SelectedFileInformation as it stands; no null check is made before Updata.
                return _uploadCommand ?? (_uploadCommand = new RelayCommand(() =>
                {
                    Updata();
                }));
            }
        }

        /// <summary>
        /// 上传操作点击上传按钮后开始上传
        /// </summary>
        private RelayCommand<object> _uploadCommandButton;

        public RelayCommand<object> UploadCommandButton
        {
            get
            {
                return _uploadCommandButton ?? (_uploadCommandButton = new RelayCommand<object>((o) =>
                {
                    // The view passes its selected item; null means nothing is selected.
                    if (o == null)
                    {
                        _notifyService.ShowInfo("请选择需要上传的文件！", "通知");
                        return;
                    }
                    Updata();
                }));
            }
        }

        /// <summary>
        /// 准备文件上传
        /// </summary>
        private void Updata()
        {
            // Builds a queue row for the selected local file or folder. If the client is already
            // busy, the work goes into _waitWorkDictionary and HandleNextWork runs it later.
            // Otherwise the client is marked busy and DealUpload starts at once. Before login
            // there is no _clientDictionary entry, so the lookup throws and the error is only
            // logged.
            try
            {
                if (_client != null)
                {
                    // Busy state is read before the row is added, so this request queues only if
                    // something was already running.
                    bool flag = _clientDictionary[_client].IsBusy;
                    FileUpOrLoadInfo info = new FileUpOrLoadInfo();
                    // Sets _localPath and _serverPath from the current local and server folders.
                    GetLocalAndServerPath(SelectedFileInformation, info, _localTempPath);
                    if (SelectedFileInformation.FileType == "文件夹")
                    {
                        if (!Directory.Exists(_localPath))
                        {
                            _notifyService.ShowInfo("本地文件夹不存在！", "通知");
                            return;
                        }
                        // Display paths use backslashes. Example: with _tempPath "\pub" the part
                        // before the first backslash is empty, so To becomes "\pub\name".
                        info.From = _localPath.Replace("/", "\\");
                        info.To = _tempPath.Substring(0, _tempPath.IndexOf('\\')) + _serverPath.Replace("/", "\\");
                        info.Status = "等待处理";
                        info.Type = "上传";
                        UpOrDownInfoList.Add(info);
                        if (flag)
                        {
                            SelectedFileInformation.UpOrDownload = HandleType.Upload;
                            UpOrDownWork work = new UpOrDownWork();
                            work.FileInformation = SelectedFileInformation;
                            work.FileUpOrLoadInfo = info;
                            work.LocalFilePath = _localTempPath;
                            // The queued work keeps the local folder it came from, because the
                            // user may browse away before it runs.
                            _waitWorkDictionary.Enqueue(work);
                            if (!_clientDictionary[_client].IsBusy)
                            {
                                UpOrDownWork poorWork;
                                _waitWorkDictionary.TryDequeue(out poorWork);
                                if (poorWork != null)
                                {
                                    _clientDictionary[_client].IsBusy = true;
                                    DealUpload(work.FileInformation, work.FileUpOrLoadInfo, work.LocalFilePath);
                                }
                            }
                        }
                        else
                        {
                            _clientDictionary[_client].IsBusy = true;
                            DealUpload(SelectedFileInformation, info, _localTempPath);
                        }
                        return;
                    }
                    // Files take the same route as folders but also carry FileSize for progress
                    // display.
                    FileInfo localInfo = new FileInfo(_localPath);
                    if (!localInfo.Exists)
                    {
                        _notifyService.ShowInfo("本地文件不存在！", "通知");
                        return;
                    }
                    info.From = _localPath.Replace("/", "\\");
                    info.To = _tempPath.Substring(0, _tempPath.IndexOf('\\')) + _serverPath.Replace("/", "\\");
                    info.Status = "等待处理";
                    info.Type = "上传";
                    // Copies the size from the local listing; the refresh loop parses it as the
                    // total for the percent figure.
                    info.FileSize = SelectedFileInformation.FileSize;
                    UpOrDownInfoList.Add(info);
                    if (flag)
                    {
                        SelectedFileInformation.UpOrDownload = HandleType.Upload;
                        UpOrDownWork work = new UpOrDownWork();
                        work.FileInformation = SelectedFileInformation;
                        work.FileUpOrLoadInfo = info;
                        work.LocalFilePath = _localTempPath;
                        _waitWorkDictionary.Enqueue(work);
                        if (!_clientDictionary[_client].IsBusy)
                        {
                            UpOrDownWork poorWork;
                            _waitWorkDictionary.TryDequeue(out poorWork);
                            if (poorWork != null)
                            {
                                _clientDictionary[_client].IsBusy = true;
                                DealUpload(work.FileInformation, work.FileUpOrLoadInfo, work.LocalFilePath);
                            }
                        }
                    }
                    else
                    {
                        _clientDictionary[_client].IsBusy = true;
                        DealUpload(SelectedFileInformation, info, _localTempPath);
                    }
                    return;
                }
                _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        /// <summary>
        /// Starts one upload task. It fails fast without a session or while stopping, resets the
        /// per-task flags, and recomputes paths from the stored local folder and the current server
        /// folder. A folder goes through CanUpLoad(1) and UpLoadDirectoryThread; a file gets its
        /// size and goes to FileCondition. Every early exit calls HandleNextWork so the queue keeps
        /// moving.
        /// </summary>
        private void DealUpload(FileInformation selectedFileInformation, FileUpOrLoadInfo info, string path)
        {
            try
            {
                if (_count == 0)
                {
                    UpDateUi(info, 3);
                    HandleNextWork();
                    return;
                }
                if (_stopConnectFlag)
                {
                    UpDateUi(info, 3);
                    HandleNextWork();
                    return;
                }
                // These flags steer UploadDirectory, so they must be reset before its thread
                // starts. A cancel raised for the previous task is cleared here.
                _ifShowInfo = true;
                _isUpSuccess = true;
                _isDeleteRunningFile = false;
                _errorUpload = false;
                _isUpOverWrite = false;
                _ifHaveSameDir = false;
                _tryAgain = false;
                GetLocalAndServerPath(selectedFileInformation, info, path);
                if (selectedFileInformation.FileType == "文件夹")
                {
                    // Asks about overwriting on the UI thread and refuses when local and server
                    // paths are the same file.
                    var value = CanUpLoad(1);
                    if (value)
                    {
                        LocalEnable = false;
                        ServerEnable = false;
                        Thread uploadThread = new Thread(UpLoadDirectoryThread);
                        CollectInfo ci = new CollectInfo();
                        ci.UpOrLoadInfo = info;
                        ci.LocalPath = _localPath;
                        ci.ServerPath = _serverPath;
                        // Keyed by the new thread so UpLoadDirectoryThread can find its row
                        // through Thread.CurrentThread.
                        _directoryTask.Add(uploadThread, ci);
                        uploadThread.Start();
                    }
                    else
                    {
                        LocalEnable = true;
                        ServerEnable = true;
                        // A refused upload removes its row and moves on, leaving no failed entry
                        // behind.
                        Application.Current.Dispatcher.Invoke(new Action(() => UpOrDownInfoList.Remove(info)));
                        HandleNextWork();
                    }
                }
                else
                {
                    if (File.Exists(_localPath))
                    {
                        FileInfo fileInfo = new FileInfo(_localPath);
                        // Size in KB rounded up. Example: 1025 bytes gives 2, 2048 gives 2, 0
                        // gives 0.
                        long sizeTemp = fileInfo.Length % 1024 == 0 ? fileInfo.Length / 1024 : fileInfo.Length / 1024 + 1;
                        // The row is bound to the view, so its size is set on the dispatcher
                        // thread.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            info.FileSize = sizeTemp.ToString();
                        }));
                    }
                    // The file path goes through FileCondition, which starts the UpLoad thread.
                    FileCondition(info, _localPath, _serverPath);
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                UpDateUi(info, 3);
                HandleNextWork();
            }
        }

        /// <summary>
        /// Link between tasks: each finished or failed transfer calls this. It dequeues the next
        /// work and dispatches it by UpOrDownload. With an empty queue it marks the client idle and
        /// re-enables both panes.
        /// </summary>
        private void HandleNextWork()
        {
            try
            {
                if (_waitWorkDictionary.Count > 0)
                {
                    UpOrDownWork work;
                    lock (_waitWorkLock)
                    {
                        _waitWorkDictionary.TryDequeue(out work);
                    }
                    if (work != null)
                    {
                        if (work.FileInformation.UpOrDownload == HandleType.Upload)
                        {
                            DealUpload(work.FileInformation, work.FileUpOrLoadInfo, work.LocalFilePath);
                        }
                        else
                        {
                            DealDownload(work.FileInformation, work.FileUpOrLoadInfo, work.LocalFilePath);
                        }
                    }
                }
                else
                {
                    // While stopping, IsBusy is left as it is; the panes are re-enabled in any
                    // case.
                    if (!_stopConnectFlag)
                    {
                        _clientDictionary[_client].IsBusy = false;
                    }
                    LocalEnable = true;
                    ServerEnable = true;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }
        private bool LocalAndServerWhetherEqual()
        {
            string host = Dns.GetHostName();   //获取本机名　
            IPHostEntry ipEntry = Dns.GetHostEntry(host);
            IPAddress[] addressList = ipEntry.AddressList; //获取本机IP列表　　
            bool flag = false;
            foreach (IPAddress t in addressList)
            {
                if (NewIpItem == t.ToString())
                {
                    flag = true;
                    break;
                }
            }
            if (NewIpItem == "127.0.0.1")
            {
                flag = true;
            }
            if (flag)
            {
                var ip = _dataService.GetValue("serverRootDir");
                var newIp = "";
                // A three-character root such as "D:\" loses its last character so that joining
                // with the leading "/" of _serverPath gives no doubled separator.
                if (ip.Length == 3)
                {
                    newIp = ip.Substring(0, 2);
                }
                else
                {
                    newIp = ip;
                }
                newIp = newIp + _serverPath;
                // _localPath already uses forward slashes, so the joined value is converted the
                // same way before comparing.
                if (_localPath == newIp.Replace("\\", "/"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// flag 1 is a folder upload and 2 a file upload. The current server folder is listed and
        /// searched for the same name, ignoring case. If found, the user is asked on the UI thread,
        /// and a confirmed folder overwrite sets _isUpOverWrite. Last, an upload of a file onto
        /// itself is refused. Errors are rethrown with their text.
        /// </summary>
        private bool CanUpLoad(int flag)
        {
            try
            {
                bool isUpLoad = true;
                bool flagOne = false;        //判断是否在服务器当前目录中已经有同名文件夹
                ComboxItem comb = new ComboxItem();
                comb.Name = _tempPath;
                var tempServiceFileList = GetRemoteFileList(comb);
                foreach (FileInformation t in tempServiceFileList)
                {
                    // Last segment of _serverPath. Example: "/pub/a.txt" gives "a.txt".
                    string serverStr = _serverPath.Substring(_serverPath.LastIndexOf('/') + 1, _serverPath.Length - 1 - _serverPath.LastIndexOf('/'));
                    if (t.FileName.ToLower() == serverStr.ToLower())
                    {
                        flagOne = true;
                        break;
                    }
                }
                if (flagOne && flag == 1)
                {
                    // Dispatcher.Invoke blocks until the dialog closes, so isUpLoad is final
                    // before the next line runs.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_notifyService.ShowConfirm("已经存在该文件夹，是否覆盖?", "是否覆盖"))
                        {
                            isUpLoad = false;
                        }
                        else
                        {
                            _isUpOverWrite = true;
                        }
                    }));
                }
                else if (flagOne && flag == 2)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_notifyService.ShowConfirm("已经存在该文件，是否覆盖?", "是否覆盖"))
                        {
                            isUpLoad = false;
                        }
                    }));
                }
                if (isUpLoad)
                {
                    var isSame = LocalAndServerWhetherEqual();
                    if (isSame)
                    {
                        _notifyService.ShowInfo("您要上传的文件与服务器上的文件是同一个文件，覆盖操作无效！", "通知");
                        isUpLoad = false;
                    }
                }
                return isUpLoad;
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Runs one folder upload under lock(this), so only one transfer thread works at a time. It
        /// records itself as _currentThread for cancellation, walks the tree, and sets the row
        /// status: 4 after a cancel, 2 on success, 3 on failure. The finally block always hands
        /// over to the next queued work.
        /// </summary>
        private void UpLoadDirectoryThread()
        {
            lock (this)
            {
                FileUpOrLoadInfo info = null;
                try
                {

                    _currentThread = Thread.CurrentThread;
                    info = _directoryTask[_currentThread].UpOrLoadInfo;
                    UpdateUpDirectory(info, 1);
                    // Reads the paths DealUpload stored in _directoryTask for this thread.
                    UploadDirectory(_directoryTask[_currentThread].LocalPath, _directoryTask[_currentThread].ServerPath);
                    if (_isDeleteRunningFile)
                    {
                        UpdateUpDirectory(info, 4);
                    }
                    else
                    {
                        if (_isUpSuccess)
                        {
                            UpdateUpDirectory(info, 2);
                        }
                        else
                        {
                            UpdateUpDirectory(info, 3);
                        }
                    }

                    LocalEnable = true;
                    ServerEnable = true;
                    // Only the success path removes the thread's entry; the catch leaves it in
                    // _directoryTask.
                    _directoryTask.Remove(_currentThread);
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    LocalEnable = true;
                    ServerEnable = true;
                    UpDateUi(info, 3);
                }
                finally
                {
                    HandleNextWork();
                }
            }
        }
        /// <summary>
        /// Status codes: 1 uploading, 2 done (server list refreshed), 3 failed (refreshed unless
        /// stopping), 4 failed without refresh. After a cancel _ifShowInfo is false, so the row is
        /// removed and the server list refreshed whatever the code. Runs synchronously on the
        /// dispatcher thread.
        /// </summary>
        private void UpdateUpDirectory(FileUpOrLoadInfo info, int flag)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // Lets DeleteRunningFileCommand accept another cancel.
                    _canStop = true;
                    ComboxItem comb = new ComboxItem();
                    comb.Name = _tempPath;
                    if (_ifShowInfo)
                    {
                        if (flag == 1)
                        {
                            info.Status = "正在上传";
                        }
                        else if (flag == 2)
                        {
                            info.Status = "上传成功";
                            // A remote listing on the dispatcher thread; the window waits until it
                            // returns.
                            RemoteFileList = GetRemoteFileList(comb);
                        }
                        else if (flag == 3)
                        {
                            info.Status = "上传失败";
                            if (!_stopConnectFlag)
                            {
                                RemoteFileList = GetRemoteFileList(comb);
                            }
                        }
                        else if (flag == 4)
                        {
                            info.Status = "上传失败";
                        }
                    }
                    else
                    {
                        UpOrDownInfoList.Remove(info);
                        RemoteFileList = GetRemoteFileList(comb);
                    }
                }
                catch (Exception e)
                {
                    // If refreshing fails the row is added again so the user still sees the task.
                    UpOrDownInfoList.Add(info);
                    Lgr.Error(e);
                }
            }));
        }
        /// <summary>
        /// Builds forward-slash paths for a transfer. Example: _tempPath "\pub\docs" gives
        /// "/pub/docs/a.txt", root "\" gives "/a.txt", and local folder "C:\work" gives
        /// "C:/work/a.txt". If _tempPath contains no backslash, Substring(-1) throws.
        /// </summary>
        private void GetLocalAndServerPath(FileInformation fileInfo, FileUpOrLoadInfo info, string tempPath)
        {
            string tempStrServer = _tempPath.Substring(_tempPath.IndexOf('\\'), _tempPath.Length - _tempPath.IndexOf('\\'));
            info.FileName = fileInfo.FileName;
            info.HostIp = NewIpItem;
            string tempStr = tempPath;
            // The trailing-backslash test looks at the same tempPath argument that is joined.
            if (tempStr.EndsWith("\\"))
            {
                _localPath = tempStr.Replace("\\", "/") + fileInfo.FileName;
            }
            else
            {
                _localPath = tempStr.Replace("\\", "/") + "/" + fileInfo.FileName;
            }
            tempStrServer = tempStrServer.Replace("\\", "/");
            if (tempStrServer == "/")
            {
                _serverPath = tempStrServer + fileInfo.FileName;
            }
            else
            {
                _serverPath = tempStrServer + "/" + fileInfo.FileName;
            }
        }
        /// <summary>
        /// Checks the file again, stores its size in KB and the two paths in a CollectInfo, asks
        /// CanUpLoad(2), and starts UpLoad on a thread keyed in _cacheTask. Exceptions are rethrown
        /// so DealUpload marks the row failed and moves on.
        /// </summary>
        private void FileCondition(FileUpOrLoadInfo info, string localPath, string serverPath)
        {
            try
            {
                FileInfo tempFileInfo = new FileInfo(localPath);
                if (!tempFileInfo.Exists)
                {
                    // A file that vanished since queuing is skipped and the next work starts.
                    _notifyService.ShowInfo("文件不存在！", "通知");
                    HandleNextWork();
                    return;
                }

                FileInfo localInfo = new FileInfo(localPath);
                long size = localInfo.Length % 1024 == 0 ? localInfo.Length / 1024 : localInfo.Length / 1024 + 1;
                info.FileSize = size.ToString();
                CollectInfo ci = new CollectInfo();
                ci.UpOrLoadInfo = info;
                ci.LocalPath = localPath;
                ci.ServerPath = serverPath;

                bool value = CanUpLoad(2);
                if (value)
                {
                    LocalEnable = false;
                    ServerEnable = false;
                    // _cacheTask is shared with download threads; each thread finds its own entry
                    // by Thread.CurrentThread.
                    Thread uploadThread = new Thread(UpLoad);
                    _cacheTask.Add(uploadThread, ci);
                    uploadThread.Start();
                }
                else
                {
                    LocalEnable = true;
                    ServerEnable = true;
                    Application.Current.Dispatcher.Invoke(new Action(() => UpOrDownInfoList.Remove(info)));//移除之前添加的文件显示列表
                    HandleNextWork();
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// 上传文件夹
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="serverPath"></param>
        private void UploadDirectory(string localPath, string serverPath)
        {
            // Recursive folder upload. First the server folder is created, with up to three tries.
            // A 0 result counts as failure unless the parent already lists a folder of that name,
            // and after such a failure it reconnects and tries again. Then each local entry is
            // handled: subfolders recurse and files are put with up to three tries each. Stop and
            // cancel flags are checked between every step, and _errorUpload unwinds all levels.
            try
            {
                ComboxItem tempComb = new ComboxItem();
                tempComb.Name = localPath;
                int value = -1;

                // Skipped for the top folder when the user confirmed an overwrite: the branch
                // below breaks at once.
                for (int i = 0; i < 3; i++)
                {
                    if (!_isUpOverWrite)
                    {
                        if (_isDeleteRunningFile)
                        {
                            DealUnCompleteDirectoryUpLoad();
                            return;
                        }
                        if (_stopConnectFlag)
                        {
                            _isUpSuccess = false;
                            _errorUpload = true;
                            return;
                        }
                        bool flag = false;
                        try
                        {
                            // Monitor.Enter with a ref flag releases the lock only if it was
                            // taken. StopConnectCommand takes the same lock to quit, so the call
                            // below finishes first.
                            Monitor.Enter(_stopLock, ref flag);
                            if (_count != 0)
                            {
                                // With no session _count is 0, the call is skipped and value stays
                                // -1, which counts as success below.
                                value = _client.FtpClientMkdir(_count, serverPath);
                            }
                        }
                        finally
                        {
                            if (flag)
                                Monitor.Exit(_stopLock);
                        }
                        // 0 is treated as failure.
                        if (value == 0)
                        {
                            if (!_tryAgain)
                            {
                                ComboxItem comb = new ComboxItem();
                                // Parent path. Example: "/pub/new" gives "/pub", which is listed
                                // to look for "new".
                                string str = serverPath.Substring(0, serverPath.LastIndexOf('/'));
                                comb.Name = str;
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteDirectoryUpLoad();
                                    return;
                                }
                                if (_stopConnectFlag)
                                {
                                    _isUpSuccess = false;
                                    _errorUpload = true;
                                    return;
                                }
                                var tempServiceFileList = GetRemoteFileList(comb);
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteDirectoryUpLoad();
                                    return;
                                }
                                if (_stopConnectFlag)
                                {
                                    _isUpSuccess = false;
                                    _errorUpload = true;
                                    return;
                                }
                                string tempStr = serverPath.Substring(serverPath.LastIndexOf('/') + 1, serverPath.Length - 1 - serverPath.LastIndexOf('/'));
                                foreach (FileInformation t in tempServiceFileList)
                                {
                                    // Exact, case-sensitive match, unlike CanUpLoad which ignores
                                    // case.
                                    if (t.FileName == tempStr)
                                    {
                                        _ifHaveSameDir = true;
                                        break;
                                    }
                                }
                            }
                            if (!_ifHaveSameDir)
                            {
                                if (_stopConnectFlag)
                                {
                                    _isUpSuccess = false;
                                    _errorUpload = true;
                                    return;
                                }
                                // Reconnects before the next mkdir attempt; if that fails the walk
                                // ends as failed or cancelled.
                                if (!AutoReConnectFtpServer())
                                {
                                    if (_isDeleteRunningFile)
                                    {
                                        DealUnCompleteDirectoryUpLoad();
                                    }
                                    else
                                    {

                                        _isUpSuccess = false;
                                        _errorUpload = true;
                                        return;
                                    }
                                    return;
                                }
                                // Later attempts skip re-listing the parent, so _ifHaveSameDir
                                // keeps its current value.
                                _tryAgain = true;
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteDirectoryUpLoad();
                                    return;
                                }
                                if (_stopConnectFlag)
                                {
                                    _isUpSuccess = false;
                                    _errorUpload = true;
                                    return;
                                }
                            }
                            else
                            {
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteDirectoryUpLoad();
                                    return;
                                }
                                break;
                            }
                        }
                        else
                        {
                            if (_isDeleteRunningFile)
                            {
                                DealUnCompleteDirectoryUpLoad();
                                return;
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (_isDeleteRunningFile)
                        {
                            DealUnCompleteDirectoryUpLoad();
                            return;
                        }
                        break;
                    }
                }
                if (_stopConnectFlag)
                {
                    _isUpSuccess = false;
                    _errorUpload = true;
                    return;
                }
                // Three failed attempts with no existing folder of that name end the whole upload
                // as failed.
                if (!_ifHaveSameDir && value == 0)
                {
                    _isUpSuccess = false;
                    _errorUpload = true;
                    _tryAgain = false;
                    return;
                }
                // Reset so subfolders run their own existence check.
                if (_ifHaveSameDir)
                {
                    _ifHaveSameDir = false;
                }
                // Overwrite applies only to the top folder; every subfolder is created normally.
                _isUpOverWrite = false;
                // Lists the local folder with the same data service call as the local pane.
                var tempFileInfoList = _dataService.GetFileInfoList(tempComb, CboxItem);
                foreach (FileInformation t in tempFileInfoList)
                {
                    if (_errorUpload)
                    {
                        return;
                    }
                    if (_isDeleteRunningFile)
                    {
                        DealUnCompleteDirectoryUpLoad();
                        return;
                    }
                    if (_stopConnectFlag)
                    {
                        _isUpSuccess = false;
                        _errorUpload = true;
                        return;
                    }
                    // Entries named "..." are skipped.
                    if (t.FileName != "...")
                    {
                        string tempPathServer = serverPath + "/" + t.FileName;
                        string tempPathLocal = localPath + "/" + t.FileName;
                        if (t.FileType == "文件夹")
                        {
                            UploadDirectory(tempPathLocal, tempPathServer);
                        }
                        else
                        {
                            int error = -1;
                            for (int i = 0; i < 3; i++)
                            {
                                bool flag = false;
                                try
                                {
                                    Monitor.Enter(_stopLock, ref flag);
                                    if (!_stopConnectFlag)
                                    {
                                        // Text files go as 'A' and others as 'I', the FTP ASCII
                                        // and image transfer types.
                                        if (!_dataService.GetTextFileType(tempPathLocal))
                                        {
                                            error = _client.FtpClientPut(_count, tempPathLocal, tempPathServer, 'I');
                                        }
                                        else
                                        {
                                            error = _client.FtpClientPut(_count, tempPathLocal, tempPathServer, 'A');
                                        }
                                    }
                                }
                                finally
                                {
                                    if (flag)
                                        Monitor.Exit(_stopLock);
                                }
                                if (_stopConnectFlag)
                                {
                                    _isUpSuccess = false;
                                    _errorUpload = true;
                                    return;
                                }
                                // 0 is treated as a failed put. After a successful reconnect the
                                // loop puts the same file again.
                                if (error == 0)
                                {
                                    if (!AutoReConnectFtpServer())
                                    {
                                        _isUpSuccess = false;
                                        _errorUpload = true;
                                        if (_isDeleteRunningFile)
                                        {
                                            DealUnCompleteDirectoryUpLoad();
                                        }
                                        else
                                        {
                                            if (_stopConnectFlag)
                                            {
                                                _isUpSuccess = false;
                                                _errorUpload = true;
                                                return;
                                            }
                                        }
                                        return;
                                    }
                                    if (_isDeleteRunningFile)
                                    {
                                        DealUnCompleteDirectoryUpLoad();
                                        return;
                                    }
                                    if (_stopConnectFlag)
                                    {
                                        _isUpSuccess = false;
                                        _errorUpload = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    if (_isDeleteRunningFile)
                                    {
                                        DealUnCompleteDirectoryUpLoad();
                                        return;
                                    }
                                    if (_stopConnectFlag)
                                    {
                                        _isUpSuccess = false;
                                        _errorUpload = true;
                                        return;
                                    }
                                    break;
                                }
                            }
                            // Three failed puts end the whole folder upload.
                            if (error == 0)
                            {
                                _isUpSuccess = false;
                                _errorUpload = true;
                                return;
                            }
                            if (_stopConnectFlag)
                            {
                                _isUpSuccess = false;
                                _errorUpload = true;
                                return;
                            }
                            if (_isDeleteRunningFile)
                            {
                                DealUnCompleteDirectoryUpLoad();
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After a cancel, _ifShowInfo is cleared so UpdateUpDirectory removes the row. The
                // exception goes up to UpLoadDirectoryThread.
                _errorUpload = true;
                if (_isDeleteRunningFile)
                {
                    _ifShowInfo = false;
                }
                Lgr.Error(e);
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// 断开后自动重新连接并登录ftp服务器
        /// </summary>
        /// <returns></returns>
        private bool AutoReConnectFtpServer()
        {
            // Under _reConnectLock the old session is quit and _count set to 0 unless a disconnect
            // is under way. Then up to three connect-and-login rounds use _reConnectParamList in
            // the order ip, user, password, port. A login result of 1 or more becomes the new
            // _count. Returns false when stopping or when every round fails; exceptions are
            // rethrown with their text.
            try
            {
                bool flag = false;
                try
                {
                    Monitor.Enter(_reConnectLock, ref flag);
                    if (!_stopConnectFlag)
                    {
                        _client.FtpClientQuit(_count);
                        // While _count is 0, other code that tests _count treats the client as
                        // disconnected.
                        _count = 0;
                    }
                    else
                    {
                        return false;
                    }
                }
                finally
                {
                    if (flag)
                        Monitor.Exit(_reConnectLock);
                }
                //这种情况下只能说明是网络连接不通，需要重新登录
                for (int i = 0; i < 3; i++)
                {
                    // Index 0 is the IP and index 3 the port, joined as "ip:port" as in
                    // ConnectFtpServer.
                    int connFlag = _client.FtpClientConnect(_reConnectParamList[0] + ":" + _reConnectParamList[3]);
                    if (connFlag >= 1)
                    {
                        if (_stopConnectFlag)
                        {
                            return false;
                        }
                        // An empty stored password is replaced in the list itself, so later
                        // reconnects also send "anonymous".
                        if (string.IsNullOrEmpty(_reConnectParamList[2]))
                        {
                            _reConnectParamList[2] = "anonymous";
                        }
                        var loginFlag = _client.FtpClientLogin(_reConnectParamList[1], _reConnectParamList[2]);
                        if (_stopConnectFlag)
                        {
                            return false;
                        }
                        if (loginFlag >= 1)
                        {
                            // Other threads pick up the new session through this field the next
                            // time they call the client.
                            _count = loginFlag;
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Info(e);
                throw new Exception(e.ToString());
            }

            return false;
        }
        /// <summary>
        /// The first call marks the folder upload failed and hides its row; later calls do nothing
        /// because _ifShowInfo is then false.
        /// </summary>
        private void DealUnCompleteDirectoryUpLoad()
        {
            try
            {
                if (_ifShowInfo)
                {
                    _isUpSuccess = false;
                    _errorUpload = true;
                    _ifShowInfo = false;
                }
            }
            catch (Exception)
            {
                throw new Exception("停止上传文件夹失败！");
            }
        }

        /// <summary>
        /// Uploads one file under lock(this), using the CollectInfo keyed by this thread. A nonzero
        /// result ends the retries, 0 triggers a reconnect and another try, up to three. Afterwards
        /// the server folder is listed again, both to refresh the pane and so DealUnCompleteUpLoad
        /// can judge a cancelled upload. Only a result of exactly 1 counts as success.
        /// </summary>
        private void UpLoad()
        {
            FileUpOrLoadInfo info = null;
            try
            {
                lock (this)
                {
                    if (_cacheTask.Count > 0)
                    {
                        _currentThread = Thread.CurrentThread;
                        string localPath = _cacheTask[_currentThread].LocalPath;
                        string serverPath = _cacheTask[_currentThread].ServerPath;
                        // -10 stays if no put happens, and anything other than 1 is reported as
                        // failed.
                        int temp = -10;
                        info = _cacheTask[_currentThread].UpOrLoadInfo;
                        UpDateUi(info, 1);
                        for (int i = 0; i < 3; i++)
                        {
                            // A stop before or right after the put marks the row failed and hands
                            // over to the next work.
                            if (_stopConnectFlag)
                            {
                                DealUnCompleteUpLoad(info);
                                HandleNextWork();
                                return;
                            }
                            if (!_dataService.GetTextFileType(localPath))
                            {
                                temp = _client.FtpClientPut(_count, localPath, serverPath, 'I');
                            }
                            else
                            {
                                temp = _client.FtpClientPut(_count, localPath, serverPath, 'A');
                            }
                            if (_stopConnectFlag)
                            {
                                DealUnCompleteUpLoad(info);
                                HandleNextWork();
                                return;
                            }
                            // Any nonzero value ends the retries; only 0 leads to a reconnect.
                            if (temp != 0)
                            {
                                break;
                            }
                            else
                            {
                                if (!AutoReConnectFtpServer())
                                {
                                    DealUnCompleteUpLoad(info);
                                    break;
                                }
                                // A cancel lands here after the put returns 0;
                                // DealUnCompleteUpLoad then decides the row from the last server
                                // listing.
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteUpLoad(info);
                                    break;
                                }
                            }
                        }
                        ComboxItem comb = new ComboxItem();
                        comb.Name = _tempPath;
                        try
                        {
                            if (_stopConnectFlag)
                            {
                                DealUnCompleteUpLoad(info);
                                HandleNextWork();
                                return;
                            }
                            // This listing feeds both RemoteFileList and the size comparison for
                            // cancelled uploads.
                            _tempServiceFileList = GetRemoteFileList(comb);
                        }
                        catch (Exception e)
                        {
                            LocalEnable = true;
                            ServerEnable = true;
                            throw new Exception(e.ToString());
                        }
                        // A cancelled upload is judged by comparing sizes instead of trusting the
                        // put result.
                        if (_isDeleteRunningFile)
                        {
                            DealUnCompleteUpLoad(info);
                        }
                        else
                        {
                            if (_stopConnectFlag)
                            {
                                DealUnCompleteUpLoad(info);
                                HandleNextWork();
                                return;
                            }
                            // 1 is the only success value.
                            if (temp == 1)
                            {
                                if (!_isDeleteRunningFile)
                                {
                                    UpDateUi(info, 2);
                                }
                                else
                                {
                                    DealUnCompleteUpLoad(info);
                                }
                            }
                            else
                            {
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteUpLoad(info);
                                }
                                else
                                {
                                    UpDateUi(info, 3);
                                }
                            }
                        }

                        // Assigned from the worker thread; the row status updates above went
                        // through the dispatcher.
                        RemoteFileList = _tempServiceFileList;
                        LocalEnable = true;
                        ServerEnable = true;
                        // The thread removes its own entry so _cacheTask.Count reflects pending
                        // threads.
                        _cacheTask.Remove(_currentThread);
                        HandleNextWork();
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                if (info != null)
                {
                    UpDateUi(info, 3);
                }
                HandleNextWork();
            }
        }

        /// <summary>
        /// A stop marks the row failed. Otherwise, if the scratch file has content, the first
        /// server file with the same name (ignoring case) decides: a smaller size than the row's
        /// removes the row (code 4), anything else marks it done. With no match the status is left
        /// unchanged.
        /// </summary>
        private void DealUnCompleteUpLoad(FileUpOrLoadInfo info)
        {
            if (_stopConnectFlag)
            {
                UpDateUi(info, 3);
            }
            else
            {
                FileInfo fileInfo = new FileInfo(_outputFile);
                if (fileInfo.Length != 0)
                {
                    foreach (FileInformation fileInfos in _tempServiceFileList)
                    {
                        if (fileInfos.FileType != "文件夹" && fileInfos.FileName.ToLower() == info.FileName.ToLower())
                        {
                            // Both sizes are parsed as int, so a size that is not an integer
                            // throws out to the caller.
                            if (int.Parse(fileInfos.FileSize) < int.Parse(info.FileSize))
                            {
                                UpDateUi(info, 4);
                                break;
                            }
                            UpDateUi(info, 2);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Codes: 1 uploading, 2 done, 3 failed, 4 remove the row. Dispatcher.Invoke makes the
        /// worker wait until the view has the new state, and _canStop is reopened for the next
        /// cancel.
        /// </summary>
        private void UpDateUi(FileUpOrLoadInfo info, int flag)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _canStop = true;
                if (flag == 4)
                {
                    UpOrDownInfoList.Remove(info);
                }
                else
                {
                    if (flag == 1)
                    {
                        info.Status = "正在上传";
                    }
                    else if (flag == 2)
                    {
                        info.Status = "上传成功";
                    }
                    else if (flag == 3)
                    {
                        info.Status = "上传失败";
                    }
                }
            }));
        }

        /// <summary>
        /// Same codes as UpDateUi, with download texts.
        /// </summary>
        private void UpDateDownLoadUi(FileUpOrLoadInfo info, int flag)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _canStop = true;
                if (flag == 4)
                {
                    UpOrDownInfoList.Remove(info);
                }
                else
                {
                    if (flag == 1)
                    {
                        info.Status = "正在下载";
                    }
                    else if (flag == 2)
                    {
                        info.Status = "下载成功";
                    }
                    else if (flag == 3)
                    {
                        info.Status = "下载失败";
                    }
                }
            }));
        }

        /// <summary>
        /// Lazily created on first binding.
        /// </summary>
        private RelayCommand _downLoadCommand;

        /// <summary>
        /// 下载操作双击文件列表后开始下载
        /// </summary>
        public RelayCommand DownLoadCommand
        {
            get
            {
                // Downloads RemoteFile as selected; DownData does not check it for null before
                // use.
                return _downLoadCommand ?? (_downLoadCommand = new RelayCommand(() =>
                {
                    DownData();
                }));
            }
        }
        private RelayCommand<object> _downLoadButtonCommand;

        /// <summary>
        /// 下载操作点击下载按钮后开始下载
        /// </summary>
        public RelayCommand<object> DownLoadButtonCommand
        {
            get
            {
                return _downLoadButtonCommand ?? (_downLoadButtonCommand = new RelayCommand<object>(o =>
                {
                    // The view passes its selected server item; null means nothing was chosen.
                    if (o == null)
                    {
                        _notifyService.ShowInfo("请选择需下载的项！", "通知");
                        return;
                    }
                    DownData();
                }));
            }
        }

        /// <summary>
        /// 准备文件下载
        /// </summary>
        private void DownData()
        {
            // Download counterpart of Updata. Both panes are disabled first and IfCanDown asks
            // about overwriting. A busy client queues the work, an idle one starts DealDownload
            // directly. A refused download re-enables the panes and adds no row.
            try
            {
                if (_client != null)
                {
                    // Read before the row is added, so only an already running task makes this
                    // request wait.
                    bool flag = _clientDictionary[_client].IsBusy;
                    FileUpOrLoadInfo info = new FileUpOrLoadInfo();
                    GetLocalAndServerPath(RemoteFile, info, _localTempPath);
                    LocalEnable = false;
                    ServerEnable = false;
                    if (RemoteFile.FileType == "文件夹")
                    {
                        var value = IfCanDown(_localPath, 1);
                        if (value)
                        {
                            var tempServerPath = _serverPath;
                            // ReSharper disable once PossibleNullReferenceException
                            info.From = _tempPath.Substring(0, _tempPath.IndexOf(':') + 1) + tempServerPath.Replace("/", "\\");
                            tempServerPath = _localPath;
                            info.To = tempServerPath.Replace("/", "\\");
                            info.Status = "等待下载";
                            info.Type = "下载";
                            UpOrDownInfoList.Add(info);
                            if (flag)
                            {
                                RemoteFile.UpOrDownload = HandleType.Download;
                                UpOrDownWork work = new UpOrDownWork();
                                work.FileInformation = RemoteFile;
                                work.FileUpOrLoadInfo = info;
                                work.LocalFilePath = _localTempPath;
                                _waitWorkDictionary.Enqueue(work);
                                if (!_clientDictionary[_client].IsBusy)
                                {
                                    UpOrDownWork poorWork;
                                    _waitWorkDictionary.TryDequeue(out poorWork);
                                    if (poorWork != null)
                                    {
                                        _clientDictionary[_client].IsBusy = true;
                                        DealDownload(poorWork.FileInformation, poorWork.FileUpOrLoadInfo, poorWork.LocalFilePath);
                                    }
                                }
                            }
                            else
                            {
                                _clientDictionary[_client].IsBusy = true;
                                DealDownload(RemoteFile, info, _localTempPath);
                            }
                        }
                        else
                        {
                            LocalEnable = true;
                            ServerEnable = true;
                        }
                        return;
                    }
                    var canDownload = IfCanDown(_localPath, 2);
                    if (canDownload)
                    {
                        // RemoteFile is used before this check, both in GetLocalAndServerPath and
                        // for FileType.
                        if (RemoteFile == null) { return; }
                        var rawPath = _serverPath;
                        info.From = rawPath.Replace("/", "\\");
                        rawPath = _localPath;
                        info.To = rawPath.Replace("/", "\\");
                        info.Status = "等待下载";
                        info.Type = "下载";
                        // The server listing's size becomes the total the progress loop parses.
                        info.FileSize = RemoteFile.FileSize;
                        UpOrDownInfoList.Add(info);
                        if (flag)
                        {
                            RemoteFile.UpOrDownload = HandleType.Download;
                            UpOrDownWork work = new UpOrDownWork();
                            work.FileInformation = RemoteFile;
                            work.FileUpOrLoadInfo = info;
                            work.LocalFilePath = _localTempPath;
                            _waitWorkDictionary.Enqueue(work);
                            if (!_clientDictionary[_client].IsBusy)
                            {
                                UpOrDownWork poorWork;
                                _waitWorkDictionary.TryDequeue(out poorWork);
                                if (poorWork != null)
                                {
                                    _clientDictionary[_client].IsBusy = true;
                                    DealDownload(poorWork.FileInformation, poorWork.FileUpOrLoadInfo, poorWork.LocalFilePath);
                                }
                            }
                        }
                        else
                        {
                            _clientDictionary[_client].IsBusy = true;
                            DealDownload(RemoteFile, info, _localTempPath);
                        }
                    }
                    else
                    {
                        LocalEnable = true;
                        ServerEnable = true;
                    }
                }
                else
                {
                    _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }
        /// <summary>
        /// Starts one download. It fails fast without a session or while stopping. It recomputes
        /// paths and refuses a local target outside the chosen local folder. It resets per-task
        /// flags and starts DownLoadDirectoryThread or DownLoad, keyed in _cacheTask by that
        /// thread.
        /// </summary>
        private void DealDownload(FileInformation fileInfo, FileUpOrLoadInfo info, string path)
        {
            try
            {
                if (_count == 0)
                {
                    UpDateDownLoadUi(info, 3);
                    HandleNextWork();
                    return;
                }
                if (_stopConnectFlag)
                {
                    UpDateDownLoadUi(info, 3);
                    HandleNextWork();
                    return;
                }
                GetLocalAndServerPath(fileInfo, info, path);
                // Example: folder "C:\dl" and name "..\x" give "C:/dl/../x", whose full path
                // "C:\x" is not inside "C:\dl\", so the task fails without touching the disk.
                if (!IsInsideFolder(path, _localPath))
                {
                    Lgr.Error(string.Format("下载路径超出本地目录：{0}", fileInfo.FileName));
                    UpDateDownLoadUi(info, 3);
                    HandleNextWork();
                    return;
                }
                _ifShowDownInfo = true;
                _downloadSuccessFlag = true;
                // A cancel raised for a previous task is cleared so it cannot stop this one.
                _isDeleteRunningFile = false;
                _errorDownload = false;
                CollectInfo ci = new CollectInfo();
                ci.UpOrLoadInfo = info;
                ci.LocalPath = _localPath;
                ci.ServerPath = _serverPath;
                if (fileInfo.FileType == "文件夹")
                {
                    Thread downloadThread = new Thread(DownLoadDirectoryThread);
                    _cacheTask.Add(downloadThread, ci);
                    downloadThread.Start();
                }
                else
                {
                    // Last segment after "/"; a name without "/" is used whole. Its size is taken
                    // from the server pane listing.
                    string tempStr = info.FileName.Substring(info.FileName.LastIndexOf('/') + 1, info.FileName.Length - 1 - info.FileName.LastIndexOf('/'));
                    foreach (FileInformation fileInformation in RemoteFileList)
                    {
                        if (fileInformation.FileName == tempStr)
                        {
                            info.FileSize = fileInformation.FileSize;
                            break;
                        }
                    }
                    Thread downloadThread = new Thread(DownLoad);
                    _cacheTask.Add(downloadThread, ci);
                    downloadThread.Start();
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                HandleNextWork();
            }
        }
        /// <summary>
        /// flag 1 checks for an existing local folder and 2 for an existing file, and asks on the
        /// UI thread whether to overwrite. A download onto the same file as the server copy is then
        /// refused.
        /// </summary>
        private bool IfCanDown(string localPath, int flag)
        {
            bool isDown = true;
            if (flag == 1)
            {
                bool flagOne = Directory.Exists(localPath);
                if (flagOne)
                {
                    // Dispatcher.Invoke waits for the answer, so isDown is set before it is read.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_notifyService.ShowConfirm("已经存在该文件夹，是否覆盖?", "是否覆盖"))
                        {
                            isDown = false;
                        }
                    }));
                }
            }
            else if (flag == 2)
            {
                bool flagOne = File.Exists(localPath);
                if (flagOne)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_notifyService.ShowConfirm("已经存在该文件，是否覆盖?", "是否覆盖"))
                        {
                            isDown = false;
                        }
                    }));
                }
            }
            if (isDown)
            {
                var value = LocalAndServerWhetherEqual();
                if (value)
                {
                    _notifyService.ShowInfo("您要下载的文件与本地的文件是同一个文件，覆盖操作无效！", "通知");
                    isDown = false;
                }
            }
            return isDown;
        }

        /// <summary>
        /// Folder download under lock(this). Unlike the upload thread, it reads its paths from its
        /// own CollectInfo. Success gives status 2; failure gives 4 after a cancel and 3 otherwise.
        /// Both paths call HandleNextWork.
        /// </summary>
        private void DownLoadDirectoryThread()
        {
            lock (this)
            {
                FileUpOrLoadInfo info = new FileUpOrLoadInfo();
                try
                {
                    _currentThread = Thread.CurrentThread;
                    FileUpOrLoadInfo temp = _cacheTask[_currentThread].UpOrLoadInfo;
                    info = temp;
                    UpdateDownLoadDirectory(temp, 1);
                    // Paths come from the copy stored at start, so later changes to _localPath do
                    // not affect this task.
                    DownLoadDirectory(_cacheTask[_currentThread].LocalPath, _cacheTask[_currentThread].ServerPath);
                    if (_downloadSuccessFlag)
                    {
                        UpdateDownLoadDirectory(info, 2);
                    }
                    else
                    {
                        if (_isDeleteRunningFile)
                        {
                            UpdateDownLoadDirectory(info, 4);
                        }
                        else
                        {
                            UpdateDownLoadDirectory(info, 3);
                        }

                    }
                    HandleNextWork();
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    LocalEnable = true;
                    ServerEnable = true;
                    UpdateDownLoadDirectory(info, 3);
                    HandleNextWork();
                }
            }
        }
        /// <summary>
        /// Same status codes as UpdateUpDirectory, but refreshes the local pane from
        /// _localTempPath. After a cancel the row is removed. Errors while listing are logged and
        /// the row is added back.
        /// </summary>
        private void UpdateDownLoadDirectory(FileUpOrLoadInfo info, int flag)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    _canStop = true;
                    if (_ifShowDownInfo)
                    {
                        if (flag == 1)
                        {
                            info.Status = "正在下载";
                        }
                        else if (flag == 2)
                        {
                            info.Status = "下载成功";
                            try
                            {
                                ComboxItem comb = new ComboxItem();
                                comb.Name = _localTempPath;
                                FileInfoList = _dataService.GetFileInfoList(null, comb);
                            }
                            catch (Exception e)
                            {
                                // The permission case is recognized by its message text and
                                // rethrown with a shorter text; either way the outer catch logs
                                // it.
                                if (e.ToString().Contains("获取文件失败,您可能没有权限访问该目录"))
                                {
                                    throw new Exception("获取文件失败,您可能没有权限访问该目录！");
                                }
                                else
                                {
                                    throw new Exception(e.ToString());
                                }
                            }
                        }
                        else if (flag == 3)
                        {
                            ComboxItem comb = new ComboxItem();
                            comb.Name = _localTempPath;
                            info.Status = "下载失败";
                            FileInfoList = _dataService.GetFileInfoList(null, comb);
                        }
                    }
                    else
                    {
                        UpOrDownInfoList.Remove(info);
                        ComboxItem comb = new ComboxItem();
                        comb.Name = _localTempPath;
                        FileInfoList = _dataService.GetFileInfoList(null, comb);
                    }
                }
                catch (Exception e)
                {
                    UpOrDownInfoList.Add(info);
                    Lgr.Error(e);
                }
            }));
        }

        /// <summary>
        /// 下载文件夹
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="serverPath"> </param>
        private void DownLoadDirectory(string localPath, string serverPath)
        {
            // Recursive folder download. The server folder is listed, the local folder created if
            // missing, then each entry handled: subfolders recurse and files are fetched with up
            // to three tries and a reconnect after each 0 result. _errorDownload set at any depth
            // stops every level at its next check.
            try
            {
                if (_errorDownload) { return; }
                if (_stopConnectFlag)
                {
                    _downloadSuccessFlag = false;
                    _errorDownload = true;
                    return;
                }
                ComboxItem tempComb = new ComboxItem();
                tempComb.Name = serverPath;
                var fileList = GetRemoteFileList(tempComb);
                if (_stopConnectFlag)
                {
                    _downloadSuccessFlag = false;
                    _errorDownload = true;
                    return;
                }
                // CreateDirectory also creates missing parents.
                if (!Directory.Exists(localPath))
                {
                    Directory.CreateDirectory(localPath);
                }
                foreach (FileInformation fileInfo in fileList)
                {
                    if (_errorDownload) { return; }
                    if (_stopConnectFlag)
                    {
                        _downloadSuccessFlag = false;
                        _errorDownload = true;
                        return;
                    }
                    if (_isDeleteRunningFile)
                    {
                        _downloadSuccessFlag = false;
                        DealUnCompleteDownLoadDirectory();
                        return;
                    }
                    if (fileInfo.FileName != "...")
                    {
                        string tempPathLocal = localPath + "/" + fileInfo.FileName;
                        string tempPathServer = serverPath + "/" + fileInfo.FileName;
                        // Checks each child against its own parent, so a listed name that climbs
                        // out of the folder is skipped and the folder counts as only partly
                        // downloaded.
                        if (!IsInsideFolder(localPath, tempPathLocal))
                        {
                            Lgr.Error(string.Format("下载路径超出本地目录：{0}", fileInfo.FileName));
                            _downloadSuccessFlag = false;
                            continue;
                        }
                        if (fileInfo.FileType == "文件夹")
                        {
                            DownLoadDirectory(tempPathLocal, tempPathServer);
                        }
                        else
                        {
                            int error = -1;
                            for (int i = 0; i < 3; i++)
                            {
                                bool flag = false;
                                try
                                {
                                    Monitor.Enter(_stopLock, ref flag);
                                    if (!_stopConnectFlag)
                                    {
                                        // Text-or-binary is decided from the server file name
                                        // here; the single-file download decides from the local
                                        // path.
                                        if (!_dataService.GetTextFileType(tempPathServer))
                                        {
                                            error = _client.FtpClientGet(_count, tempPathLocal, tempPathServer, 'I');
                                        }
                                        else
                                        {
                                            error = _client.FtpClientGet(_count, tempPathLocal, tempPathServer, 'A');
                                        }
                                    }
                                }
                                finally
                                {
                                    if (flag)
                                        Monitor.Exit(_stopLock);
                                }
                                if (_stopConnectFlag)
                                {
                                    _downloadSuccessFlag = false;
                                    _errorDownload = true;
                                    return;
                                }
                                if (error == 0)
                                {
                                    if (!AutoReConnectFtpServer())
                                    {
                                        if (_stopConnectFlag)
                                        {
                                            _downloadSuccessFlag = false;
                                            _errorDownload = true;
                                            return;
                                        }
                                        _downloadSuccessFlag = false;
                                        _errorDownload = true;
                                        if (_isDeleteRunningFile)
                                        {
                                            DealUnCompleteDownLoadDirectory();
                                        }
                                        return;
                                    }
                                    if (_isDeleteRunningFile)
                                    {
                                        DealUnCompleteDownLoadDirectory();
                                        return;
                                    }
                                    // After a successful reconnect the same file is fetched again,
                                    // up to the three tries.
                                    continue;
                                }
                                if (_isDeleteRunningFile)
                                {
                                    DealUnCompleteDownLoadDirectory();
                                    return;
                                }
                                break;
                            }
                            // Three 0 results end the whole folder download as failed.
                            if (error == 0)
                            {
                                _downloadSuccessFlag = false;
                                _errorDownload = true;
                                return;
                            }
                            if (_stopConnectFlag)
                            {
                                _downloadSuccessFlag = false;
                                _errorDownload = true;
                                return;
                            }
                            if (_isDeleteRunningFile)
                            {
                                DealUnCompleteDownLoadDirectory();
                                return;
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                _errorDownload = true;
                if (_isDeleteRunningFile)
                {
                    _ifShowDownInfo = false;
                }
                // Permission failures keep a specific message so the row update can recognize
                // them; every other error becomes a generic folder-download failure.
                if (e.ToString().Contains("获取文件失败,您可能没有权限访问该目录。"))
                {
                    throw new Exception("获取文件失败,您可能没有权限访问该目录！");
                }
                else
                {
                    throw new Exception("下载文件夹失败！");
                }
            }
        }
        /// <summary>
        /// Normalizes both paths and checks the candidate starts with the folder plus one
        /// separator, ignoring case. The added separator stops "C:\dl" from matching "C:\dl2\x".
        /// GetFullPath throws on invalid path text, which the callers' catch blocks receive.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The first call after a cancel marks the download failed and hides its row; later calls
        /// change nothing.
        /// </summary>
        private void DealUnCompleteDownLoadDirectory()
        {
            if (_ifShowDownInfo)
            {
                _errorDownload = true;
                _ifShowDownInfo = false;
            }
        }

        /// <summary>
        /// Downloads one file under lock(this), using the CollectInfo of this thread. A nonzero
        /// result ends the retries, 0 triggers a stop check and a reconnect. The local folder is
        /// then listed into _tempInformations, the row status set, and the thread's _cacheTask
        /// entry removed. Only a result of exactly 1 is success.
        /// </summary>
        public void DownLoad()
        {
            lock (this)
            {
                if (_cacheTask.Count > 0)
                {
                    FileUpOrLoadInfo info = null;
                    try
                    {
                        _currentThread = Thread.CurrentThread;
                        string localPath = _cacheTask[_currentThread].LocalPath;
                        string serverPath = _cacheTask[_currentThread].ServerPath;
                        int temp = -10;
                        info = _cacheTask[_currentThread].UpOrLoadInfo;
                        UpDateDownLoadUi(info, 1);
                        for (int i = 0; i < 3; i++)
                        {
                            if (!_dataService.GetTextFileType(localPath))
                            {
                                temp = _client.FtpClientGet(_count, localPath, serverPath, 'I');
                            }
                            else
                            {
                                temp = _client.FtpClientGet(_count, localPath, serverPath, 'A');
                            }
                            // Unlike UpLoad, the stop flag is only checked after a failed get.
                            if (temp != 0)
                            {
                                break;
                            }
                            if (_stopConnectFlag)
                            {
                                UpDateDownLoadUi(info, 3);
                                // HandleNextWork runs before the local list refresh, so the next
                                // task may already have started.
                                HandleNextWork();

                                //如果已经发生了异常重新刷新Ui列表
                                ComboxItem comb = new ComboxItem();
                                comb.Name = _localTempPath;
                                FileInfoList = _dataService.GetFileInfoList(null, comb);

                                return;
                            }
                            if (!AutoReConnectFtpServer())
                            {
                                //如果下载失败，本地创建的空文件需要删除
                                if (File.Exists(localPath))
                                {
                                    // Only an empty file is deleted; a partly written file stays
                                    // on disk.
                                    FileInfo tempInfo = new FileInfo(localPath);
                                    if (tempInfo.Length == 0)
                                    {
                                        File.Delete(localPath);
                                    }
                                }

                                UpDateDownLoadUi(info, 3);
                                break;
                            }
                            if (_isDeleteRunningFile)
                            {
                                DealUnCompleteDownLoad(info);
                                break;
                            }
                            if (_stopConnectFlag)
                            {
                                UpDateDownLoadUi(info, 3);
                                HandleNextWork();

                                //如果已经发生了异常重新刷新Ui列表
                                ComboxItem comb = new ComboxItem();
                                comb.Name = _localTempPath;
                                FileInfoList = _dataService.GetFileInfoList(null, comb);

                                return;
                            }
                        }
                        ComboxItem localTempComb = new ComboxItem();
                        localTempComb.Name = _localTempPath;
                        // Listed after the transfer so DealUnCompleteDownLoad compares against the
                        // final local sizes.
                        _tempInformations = _dataService.GetFileInfoList(null, localTempComb);
                        if (_stopConnectFlag)
                        {
                            UpDateDownLoadUi(info, 3);
                            HandleNextWork();
                            FileInfoList = _tempInformations;
                            return;
                        }
                        if (temp == 1)
                        {
                            if (!_isDeleteRunningFile)
                            {
                                UpDateDownLoadUi(info, 2);
                            }
                            else
                            {
                                DealUnCompleteDownLoad(info);
                            }
                        }
                        else
                        {
                            if (_isDeleteRunningFile)
                            {
                                DealUnCompleteDownLoad(info);
                            }
                            else
                            {
                                UpDateDownLoadUi(info, 3);
                            }
                        }
                        FileInfoList = _tempInformations;
                        // Removed only if present, as a stop path may already have returned
                        // without removal.
                        if (_cacheTask.ContainsKey(_currentThread))
                        {
                            _cacheTask.Remove(_currentThread);
                        }
                        HandleNextWork();
                    }
                    catch (Exception e)
                    {
                        LocalEnable = true;
                        ServerEnable = true;
                        Lgr.Error(e);
                        if (info != null)
                        {
                            UpDateDownLoadUi(info, 3);
                        }
                        HandleNextWork();
                    }
                }
            }
        }

        /// <summary>
        /// A stop marks the row failed. Otherwise the first local file with the same name (ignoring
        /// case) decides: smaller than the row's size removes the row, equal marks it done, larger
        /// leaves the status unchanged. Sizes are parsed as int and any error is rethrown.
        /// </summary>
        private void DealUnCompleteDownLoad(FileUpOrLoadInfo info)
        {
            try
            {
                if (_stopConnectFlag)
                {
                    UpDateDownLoadUi(info, 3);
                    return;
                }
                foreach (FileInformation t in _tempInformations)
                {
                    if (t.FileType != "文件夹" && t.FileName.ToLower() == info.FileName.ToLower())
                    {
                        if (int.Parse(t.FileSize) < int.Parse(info.FileSize))
                        {
                            UpDateDownLoadUi(info, 4);
                            break;
                        }
                        if (int.Parse(t.FileSize) == int.Parse(info.FileSize))
                        {
                            UpDateDownLoadUi(info, 2);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Lazily created on first binding.
        /// </summary>
        private RelayCommand _singleClickCommand;

        /// <summary>
        /// 点击登录按钮后开始登录
        /// </summary>
        public RelayCommand SingleClickCommand
        {
            get
            {
                // Both buttons are disabled and the stop flag cleared before validation. Invalid
                // input throws from CheckLoginValid, and the catch re-enables the start button. A
                // valid host is added to the dictionary and dropdown if new, then LoginFtpServer
                // connects on a worker thread.
                return _singleClickCommand ?? (_singleClickCommand = new RelayCommand(() =>
                {
                    try
                    {
                        StartButtonFlag = false;
                        StopButtonFlag = false;
                        _stopConnectFlag = false;
                        bool flag = CheckLoginValid();
                        if (flag)
                        {
                            //如果上一次的ftp连接不是正常断开的，会造成线程同步的问题所以这里有用UpOrDownInfoList
                            _dataService.InitStopConnectFlag(false);
                            UpOrDownInfoList.Clear();
                            if (_loginDictionary.ContainsKey(NewIpItem))
                            {
                                LoginFtpServer();
                            }
                            else
                            {
                                // The dictionary entry is added before connecting, so
                                // CheckIfChanged in ConnectFtpServer finds it and sees no change
                                // for a new host.
                                AddHostIpToDictionary();
                                ComboxHostIpList.Add(new ComboxItem { Name = NewIpItem });
                                LoginFtpServer();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        StartButtonFlag = true;
                        StopButtonFlag = false;
                        _client = null;
                    }
                }));
            }
        }

        private RelayCommand _refreshLocalCommand;
        /// <summary>
        /// 点击本地刷新按钮后开始刷新
        /// </summary>
        public RelayCommand RefreshLocalCommand
        {
            get
            {
                // Same validated refresh as pressing Enter in the local path box.
                return _refreshLocalCommand ?? (_refreshLocalCommand = new RelayCommand(RefreshList));
            }
        }

        private RelayCommand _refreshServerCommand;
        /// <summary>
        /// 点击服务器刷新按钮后开始刷新
        /// </summary>
        public RelayCommand RefreshServerCommand
        {
            get
            {
                // Refreshing the server pane is refused while a transfer runs, because the listing
                // would move the shared current server folder.
                return _refreshServerCommand ?? (_refreshServerCommand = new RelayCommand(() =>
                {
                    if (_client != null && _clientDictionary.ContainsKey(_client))
                    {
                        if (_clientDictionary[_client].IsBusy)
                        {
                            _notifyService.ShowInfo("在上传或下载过程中不能刷新服务器列表。", "通知");
                            return;
                        }
                        RefreshServerList();
                    }
                    else
                    {
                        if (_client == null)
                        {
                            _notifyService.ShowInfo("没有连接服务器，请先连接服务器！", "通知");
                        }
                    }
                }));
            }
        }

        private RelayCommand _stopConnectCommand;
        /// <summary>
        /// 点击断开连接后开始断开连接
        /// </summary>
        public RelayCommand StopConnectCommand
        {
            get
            {
                // Under _reConnectLock, so no reconnect can quit or log in meanwhile. If a row is
                // in progress, the stop flag is raised, shared with the data service, and the
                // client stopped. The quit then runs under _stopLock so no put, get or mkdir is in
                // progress, and _count becomes 0. Afterwards a log line is written, the client
                // dropped, the inputs re-enabled and the link timer closed.
                return _stopConnectCommand ?? (_stopConnectCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (_client != null)
                        {
                            int retFlag = -2;
                            bool flag = false;
                            try
                            {
                                Monitor.Enter(_reConnectLock, ref flag);
                                foreach (var fileUpOrLoadInfo in UpOrDownInfoList)
                                {
                                    if (fileUpOrLoadInfo.Status == "正在上传" || fileUpOrLoadInfo.Status == "正在下载")
                                    {
                                        _stopConnectFlag = true;
                                        // The data service receives the same lock object that
                                        // guards the transfer calls here.
                                        _dataService.InitStopLock(_stopLock);
                                        if (_count != 0)
                                        {
                                            _client.FtpClientStop(_count);
                                        }
                                        _dataService.InitStopConnectFlag(_stopConnectFlag);
                                        // Gives the running transfer thread time to see the raised
                                        // flag before the quit.
                                        Thread.Sleep(200);
                                        break;
                                    }
                                }
                                bool flagOne = false;
                                try
                                {
                                    Monitor.Enter(_stopLock, ref flagOne);
                                    StartButtonFlag = false;
                                    StopButtonFlag = false;
                                    if (_count != 0)
                                    {
                                        // Quit runs only when a session exists; otherwise retFlag
                                        // stays -2 and the log reports a failed disconnect.
                                        retFlag = _client.FtpClientQuit(_count);
                                        _count = 0;
                                    }
                                }
                                finally
                                {
                                    if (flagOne)
                                        Monitor.Exit(_stopLock);
                                }
                            }
                            finally
                            {
                                if (flag)
                                    Monitor.Exit(_reConnectLock);
                            }
                            // 1 is the only result treated as a clean disconnect.
                            if (retFlag == 1)
                            {
                                ListBoxItem lbi = new ListBoxItem();
                                // Timestamp in a fixed invariant format, followed by the host and
                                // the outcome.
                                TextBlock logBlock = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + NewIpItem + "断开连接成功。" };
                                lbi.Content = logBlock.Text;
                                InfoList.Add(lbi);
                            }
                            else
                            {
                                ListBoxItem lbi = new ListBoxItem();
                                TextBlock logBlock = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + NewIpItem + "断开连接失败。" };
                                lbi.Content = logBlock.Text;
                                InfoList.Add(lbi);
                            }
                            System.Threading.Thread.Sleep(200);
                            _client = null;
                            IpEnable = true;
                            UserNameEnable = true;
                            PasswordEnable = true;
                            PortEnable = true;
                            StopButtonFlag = false;
                            StartButtonFlag = true;
                            // The timer is closed on the dispatcher thread, matching FtpCheckLink,
                            // which also closes it there.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (_timer != null)
                                {
                                    _timer.Enabled = false;
                                    _timer.Close();
                                    Thread.Sleep(100);
                                }
                            }));
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error("断开连接异常。" + e);
                        IpEnable = true;
                        UserNameEnable = true;
                        PasswordEnable = true;
                        PortEnable = true;
                        StopButtonFlag = false;
                        StartButtonFlag = true;
                    }
                }));
            }
        }
        private void LoginFtpServer()
        {
            // A new client is created for each login. ConnectFtpServer runs on its own thread so
            // name lookup and connect attempts do not freeze the window.
            _client = new FtpClient();
            Thread thread = new Thread(ConnectFtpServer);
            thread.Start();
        }

        /// <summary>
        /// Timer callback on a thread-pool thread once a second. A check result of 0 counts as a
        /// lost link: the client is stopped, then on the dispatcher thread the event is logged, the
        /// client dropped, the inputs and start button restored, and the timer closed.
        /// </summary>
        private void FtpCheckLink(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (_client.FtpClientCkeckLink(_count) == 0)
            {
                try
                {
                    _client.FtpClientStop(_count);//一定得先调用Ftp_Stop方法
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ListBoxItem lbi = new ListBoxItem();
                        TextBlock logBlock = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + NewIpItem + @"Ftp服务器断开连接。" };
                        lbi.Content = logBlock.Text;
                        InfoList.Add(lbi);
                        Thread.Sleep(200);
                        _client = null;
                        IpEnable = true;
                        UserNameEnable = true;
                        PasswordEnable = true;
                        PortEnable = true;
                        StopButtonFlag = false;
                        StartButtonFlag = true;
                        if (_timer != null)
                        {
                            _timer.Enabled = false;
                            _timer.Close();
                            Thread.Sleep(100);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Lgr.Error("断开连接异常。" + ex);
                    IpEnable = true;
                    UserNameEnable = true;
                    PasswordEnable = true;
                    PortEnable = true;
                    StopButtonFlag = false;
                    StartButtonFlag = true;
                }
            }
        }

        /// <summary>
        /// Resolves the host, then tries each IPv4 address: connect, then login through the data
        /// service. The first success stores credentials and reconnect data, resets the server view
        /// to the root, saves or updates the config entry, lists the root, registers the client as
        /// idle and starts the link timer. A failure on the last address shows an error and resets
        /// the buttons.
        /// </summary>
        private void ConnectFtpServer()
        {
            try
            {
                // Text whose last characters are digits or dots skips name lookup and is used as
                // an address; a name such as ftp2 is passed through unresolved too.
                Regex regex = new Regex("[0-9\\.]+$");
                bool flag = false;
                if (!regex.IsMatch(NewIpItem))
                {
                    flag = true;
                }
                List<string> ipAddressList = new List<string>();
                try
                {
                    if (flag)
                    {
                        printConnMsgAsync(string.Format("正在解析主机名：{0}", NewIpItem.Trim()));

                        var hostIpEntry = Dns.GetHostEntry(NewIpItem.Trim());
                        foreach (var each in hostIpEntry.AddressList)
                        {
                            // AddressFamily InterNetworkV6 contains "V6", so only IPv4 addresses
                            // are kept.
                            if (!each.AddressFamily.ToString().Contains("V6"))
                            {
                                ipAddressList.Add(each.ToString());
                            }
                        }
                        printConnMsgAsync(string.Format("解析完成，发现该主机共有{0}个IP地址。", ipAddressList.Count()));
                    }
                    else
                    {
                        ipAddressList.Add(NewIpItem);
                    }
                }
                catch (Exception ex)
                {
                    Lgr.Error(string.Format("解析主机名失败：{0}！", NewIpItem));
                    Lgr.Error(ex);
                    throw new Exception(string.Format("解析主机名失败：{0}！", NewIpItem));
                }
                foreach (var ipAddress in ipAddressList)
                {
                    printConnMsgAsync(string.Format("正在尝试连接IP：{0}。", ipAddress));
                    // A result of 1 or more counts as connected; below that the next address is
                    // tried.
                    int value = _client.FtpClientConnect(ipAddress + ":" + Port);
                    int value1 = -1;
                    if (value >= 1)
                    {
                        List<string> paramList = new List<string>();
                        paramList.Add(ipAddress);
                        paramList.Add(UserName);
                        paramList.Add(Password);
                        // The data service logs in with ip, user and password and writes its
                        // messages to InfoList; its result becomes the session value.
                        value1 = _dataService.LoginFtpServerInfo(_client, InfoList, paramList);
                        _count = value1;
                        if (value1 >= 1)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ServerBoxList.Clear();
                            }));
                            // Compares the typed credentials with the stored entry.
                            // SingleClickCommand guarantees the entry exists, and a change
                            // replaces it.
                            var credentialsChanged = CheckIfChanged();
                            if (credentialsChanged)
                            {
                                _loginDictionary.Remove(NewIpItem);
                                AddHostIpToDictionary();
                            }
                            IpEnable = false;
                            UserNameEnable = false;
                            PasswordEnable = false;
                            PortEnable = false;
                            // The order ip, user, password, port must match the indexes
                            // AutoReConnectFtpServer reads.
                            if (_reConnectParamList.Count > 0)
                            {
                                _reConnectParamList.Clear();
                                _reConnectParamList.Add(ipAddress);
                                _reConnectParamList.Add(UserName);
                                _reConnectParamList.Add(Password);
                                _reConnectParamList.Add(Port);
                            }
                            else
                            {
                                _reConnectParamList.Add(ipAddress);
                                _reConnectParamList.Add(UserName);
                                _reConnectParamList.Add(Password);
                                _reConnectParamList.Add(Port);
                            }
                            _rootDirectory = @"\";
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ServerBoxList.Clear();
                                ComboxItem comb = new ComboxItem();
                                comb.Name = _rootDirectory;
                                ServerBoxList.Add(comb);
                                ServerBox = comb;
                                BoxText = _rootDirectory;
                            }));
                            // A host missing from the file gets a new element named by
                            // ToolNodeName with four add children in the order GetHostIpList reads
                            // them.
                            bool hostSaved = HasAdded();
                            if (!hostSaved)
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(@"Conf\FtpClientToolConfig.xml");
                                XmlNode root = doc.DocumentElement;
                                if (root != null)
                                {
                                    var compute = doc.CreateElement(ToolNodeName(root));
                                    var hostIpNode = doc.CreateElement("add");
                                    hostIpNode.SetAttribute("key", "hostIp");
                                    hostIpNode.SetAttribute("value", NewIpItem);
                                    var userNameNode = doc.CreateElement("add");
                                    userNameNode.SetAttribute("key", "userName");
                                    userNameNode.SetAttribute("value", UserName);
                                    var passwordNode = doc.CreateElement("add");
                                    passwordNode.SetAttribute("key", "password");
                                    passwordNode.SetAttribute("value", SecretHelper.EncryptPasswordStr(Password));
                                    var portNode = doc.CreateElement("add");
                                    portNode.SetAttribute("key", "port");
                                    portNode.SetAttribute("value", Port);
                                    compute.AppendChild(hostIpNode);
                                    compute.AppendChild(userNameNode);
                                    compute.AppendChild(passwordNode);
                                    compute.AppendChild(portNode);
                                    root.AppendChild(compute);
                                    doc.Save(@"Conf\FtpClientToolConfig.xml");
                                }
                            }
                            else
                            {
                                // For a known host whose credentials changed, the three add
                                // elements right after its hostIp element are rewritten. This
                                // depends on the four always being adjacent.
                                if (credentialsChanged)//HasAdded为true说明配置文件中已经有了该IP
                                {
                                    XmlDocument temp = new XmlDocument();
                                    temp.Load(@"Conf\FtpClientToolConfig.xml");
                                    XmlNodeList tempNodes = temp.GetElementsByTagName("add");
                                    for (int i = 0; i < tempNodes.Count; i++)
                                    {
                                        if (tempNodes[i].Attributes[0].Value == "hostIp" && tempNodes[i].Attributes[1].Value == NewIpItem)
                                        {
                                            if (tempNodes[i + 1].Attributes[0].Value == "userName")
                                            {
                                                tempNodes[i + 1].Attributes[1].Value = UserName;
                                            }
                                            if (tempNodes[i + 2].Attributes[0].Value == "password")
                                            {
                                                tempNodes[i + 2].Attributes[1].Value = SecretHelper.EncryptPasswordStr(Password);
                                            }
                                            if (tempNodes[i + 3].Attributes[0].Value == "port")
                                            {
                                                tempNodes[i + 3].Attributes[1].Value = Port;
                                            }
                                            break;
                                        }
                                    }
                                    // Rewrites the file with indentation; the writer and stream
                                    // are closed in order to flush both.
                                    StreamWriter sw = new StreamWriter(@"Conf\FtpClientToolConfig.xml");
                                    XmlTextWriter xw = new XmlTextWriter(sw);
                                    xw.Formatting = Formatting.Indented;
                                    temp.WriteTo(xw);
                                    xw.Close();
                                    sw.Close();
                                }
                            }
                            // Lists the root set just above in BoxText, from this worker thread.
                            RefreshServerList();
                            HandleInfo handleInfo = new HandleInfo();
                            handleInfo.IsBusy = false;
                            // Only the newest client is tracked, as idle, so Updata and DownData
                            // start its first task directly.
                            _clientDictionary.Clear();
                            _clientDictionary.TryAdd(_client, handleInfo);
                            Thread.Sleep(200);
                            StartButtonFlag = false;
                            StopButtonFlag = true;
                            // Runs FtpCheckLink every second until a disconnect or lost link
                            // closes it.
                            _timer = new System.Timers.Timer(1000);
                            _timer.Elapsed += FtpCheckLink;
                            _timer.AutoReset = true;
                            _timer.Enabled = true;
                            break;
                        }
                        else
                        {
                            Lgr.Error(string.Format("登录失败！IP：{0}。用户名或密码不正确！", ipAddress));
                            printConnMsgAsync(string.Format("登录失败！IP：{0}。用户名或密码不正确！", ipAddress));
                            // IndexOf finds the position of this address; at the last one the
                            // login gives up.
                            if (ipAddressList.IndexOf(ipAddress) == ipAddressList.Count - 1)
                            {
                                _notifyService.ShowError("连接服务器失败！无可用IP地址。", "错误");
                                printConnMsgAsync("连接服务器失败！无可用IP地址。");
                                StartButtonFlag = true;
                                StopButtonFlag = false;
                                _client = null;
                                return;
                            }
                            else
                            {
                                printConnMsgAsync("正在尝试连接该主机对应的下一个IP地址...");
                            }
                        }
                    }
                    else
                    {
                        Lgr.Error(string.Format("连接失败！IP：{0}。请确认当前IP地址所对应的端口号是否打开！", ipAddress));
                        printConnMsgAsync(string.Format("连接失败！IP：{0}。请确认当前IP地址所对应的端口号是否打开！", ipAddress));
                        if (ipAddressList.IndexOf(ipAddress) == ipAddressList.Count - 1)
                        {
                            _notifyService.ShowError("连接服务器失败！无可用IP地址。", "错误");
                            printConnMsgAsync("连接服务器失败！无可用IP地址。");
                            StartButtonFlag = true;
                            StopButtonFlag = false;
                            _client = null;
                            return;
                        }
                        else
                        {
                            printConnMsgAsync("正在尝试连接该主机对应的下一个IP地址...");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string error = "连接服务器失败:" + e.Message;
                Lgr.Error(e);
                _notifyService.ShowError(error, "错误");
                StartButtonFlag = true;
                StopButtonFlag = false;
                _client = null;
            }
        }
        /// <summary>
        /// True if any add element has key hostIp and a value equal to the current host text.
        /// </summary>
        private bool HasAdded()
        {
            XmlDocument docOne = new XmlDocument();
            docOne.Load(@"Conf\FtpClientToolConfig.xml");
            XmlNodeList nodes = docOne.GetElementsByTagName("add");
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes[0].Value == "hostIp" && nodes[i].Attributes[1].Value == NewIpItem)
                {
                    return true;
                }
            }
            return false;
        }
        private string ToolNodeName(XmlNode root)
        {
            // Starts one past the last number used in this run and steps past each child already
            // named with the current number, in document order. Example: with _num 0 and children
            // hostIp1 then hostIp2, the result is "hostIp3".
            _num++;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == ("hostIp" + _num))
                {
                    _num++;
                }
            }
            return "hostIp" + _num;
        }
        /// <summary>
        /// 添加已连接过的IP、用户名、密码和端口到字典中
        /// </summary>
        private void AddHostIpToDictionary()
        {
            // Stores the typed credentials under the host text. Dictionary.Add throws if the host
            // is already there, so callers check or remove the entry first.
            LoginParam loginTemp = new LoginParam();
            loginTemp.Port = Port;
            loginTemp.UserName = UserName;
            loginTemp.Password = Password;
            _loginDictionary.Add(NewIpItem, loginTemp);
        }
        /// <summary>
        /// 判断登录参数是否有变化
        /// </summary>
        /// <returns></returns>
        private bool CheckIfChanged()
        {
            // Throws KeyNotFoundException when the host has no entry. True if any of user name,
            // password or port differs.
            bool flag = UserName != _loginDictionary[NewIpItem].UserName ||
                        Password != _loginDictionary[NewIpItem].Password ||
                        Port != _loginDictionary[NewIpItem].Port;
            return flag;
        }

        private bool CheckLoginValid()
        {
            // Each part accepts 250-255, 200-249, 100-199 or 0-99 without a leading zero, exactly
            // four times.
            Regex ipPattern = new Regex(@"^((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))$");
            Regex ipCharsPattern = new Regex(@"^[0-9\.]+$");
            string[] array = new string[]
            {
                   "`",
                    "~",
                    "!",
                    "@",
                    "#",
                    "$",
                    "%",
                    "^",
                    "&",
                    "*",
                    "(",
                    ")",
                    "=",
                    "+",
                    "_",
                    "[",
                    "]",
                    "{",
                    "}",
                    "\\",
                    "|",
                    ";",
                    ":",
                    ".",
                    "'",
                    "\"",
                    ",",
                    "<",
                    ">",
                    "/",
                    "?"
            };
            if (string.IsNullOrEmpty(NewIpItem))
            {
                _notifyService.ShowInfo("主机名或IP地址不能为空！", "通知");
                throw new Exception("主机名或IP地址不能为空！");
            }
            bool ipFlag = false;
            if (ipCharsPattern.IsMatch(NewIpItem))
            {
                if (!ipPattern.IsMatch(NewIpItem))
                {
                    _notifyService.ShowInfo("主机名或IP地址不合法！", "通知");
                    throw new Exception("主机名或IP地址不合法！");
                }
                ipFlag = true;
            }
            if (NewIpItem.Trim().Contains(" "))//ip中的空格可以去掉，用户名和密码中的空格不能去掉
            {
                _notifyService.ShowInfo("主机名或IP地址不合法！", "通知");
                throw new Exception("主机名或IP地址不合法！");
            }
            foreach (var s in array)
            {
                if (NewIpItem.Contains(s))
                {
                    // A dot passes only in text already accepted as an IP, so dotted host names
                    // are refused here.
                    if (s != "." || !ipFlag)
                    {
                        _notifyService.ShowInfo("主机名或IP地址不合法！", "通知");
                        throw new Exception("主机名或IP地址不合法！");
                    }
                }
            }
            if (string.IsNullOrEmpty(Port))
            {
                _notifyService.ShowInfo("端口号不能为空！", "通知");
                throw new Exception("端口号不能为空！");
            }
            return true;
        }
        private RelayCommand _deleteRunningFileCommand;

        /// <summary>
        /// Lazily created on first binding.
        /// </summary>
        public RelayCommand DeleteRunningFileCommand
        {
            get
            {
                // Nothing happens until some transfer thread has set _currentThread. A running row
                // is cancelled once at a time, guarded by _canStop, which the UI update helpers
                // reopen. The cancel raises _isDeleteRunningFile and stops the client under
                // _reConnectLock. A waiting row is dropped from the queue and the view.
                return _deleteRunningFileCommand ?? (_deleteRunningFileCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (UpOrDownInfo == null)
                        {
                            _notifyService.ShowInfo("请选择要删除的操作！", "通知");
                            return;
                        }
                        if (UpOrDownInfo.FileName == null)
                        {
                            _notifyService.ShowInfo("请选择要删除的操作！", "通知");
                            return;
                        }
                        if (_currentThread != null)
                        {
                            if (UpOrDownInfo.Status == "正在上传" || UpOrDownInfo.Status == "正在下载")
                            {
                                if (!_canStop)
                                {
                                    _notifyService.ShowInfo("正在取消操作，请稍候重试！", "通知");
                                    return;
                                }
                                _canStop = false;
                                _isDeleteRunningFile = true;
                                bool flagOne = false;
                                try
                                {
                                    Monitor.Enter(_reConnectLock, ref flagOne);
                                    if (_count != 0)
                                    {
                                        // Interrupts the running transfer call; the thread then
                                        // sees _isDeleteRunningFile and finishes through its
                                        // cancel path.
                                        _client.FtpClientStop(_count);
                                    }
                                }
                                finally
                                {
                                    if (flagOne)
                                        Monitor.Exit(_reConnectLock);
                                }
                            }
                            else if (UpOrDownInfo.Status == "等待处理" || UpOrDownInfo.Status == "等待下载")
                            {
                                lock (_waitWorkLock)
                                {
                                    foreach (var t in _waitWorkDictionary)
                                    {
                                        if (t.FileUpOrLoadInfo == UpOrDownInfo)
                                        {
                                            var target = t;
                                            // ConcurrentQueue cannot remove from the middle, so a
                                            // filtered copy replaces the field and the foreach ends at
                                            // once with break.
                                            _waitWorkDictionary = new ConcurrentQueue<UpOrDownWork>(_waitWorkDictionary.Where(w => w != target));
                                            UpOrDownInfoList.Remove(UpOrDownInfo);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                    }
                }));
            }
        }
        /// <summary>
        /// Adds a timestamped line to the connection log. Dispatcher.Invoke makes the caller wait
        /// until the line is added.
        /// </summary>
        public void printConnMsgAsync(string msg)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ListBoxItem lbi = new ListBoxItem();
                TextBlock logBlock = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + msg };
                lbi.Content = logBlock.Text;
                InfoList.Add(lbi);
            }));
        }
        //刷新文件传送队列的线程
        public void FreshTransQueueThread()
        {
            // ReSharper disable once RedundantAssignment
            bool firstOrSecond = true;
            // Progress state across ticks: two size samples one second apart, the total size, a
            // snapshot of the tracked row with its index, and the first percent recorded for it.
            // All are reset when the tracked row changes.
            long firstValue = -1;
            long secondValue = -1;
            long totalValue = -1;
            bool isTransItemChanged = false;
            FileUpOrLoadInfo lastTransItem = null;
            int lastTransItemNo = -1;
            double lastPercent = -1;
            //文件传送速度是每秒刷新的
            while (true)
            {
                try
                {
                    // Works only while connected, that is start disabled and stop enabled.
                    if (!StartButtonFlag && StopButtonFlag)
                    {
                        // Runs on the dispatcher thread because the rows are bound to the view.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            try
                            {
                                if (UpOrDownInfoList.Count != 0)
                                {

                                    foreach (var fileInfoFromQueue in UpOrDownInfoList)
                                    {
                                        // Rows neither running nor finished are skipped.
                                        if (fileInfoFromQueue.Status != "正在上传" && fileInfoFromQueue.Status != "正在下载" && fileInfoFromQueue.Status != "下载成功" && fileInfoFromQueue.Status != "上传成功")
                                        {
                                        }
                                        else
                                        {
                                            if (fileInfoFromQueue.Status == "正在上传" || fileInfoFromQueue.Status == "正在下载")
                                            {
                                                // The first running row seen after a reset is
                                                // remembered by index and by a copy of its
                                                // identifying fields.
                                                if (lastTransItemNo == -1)
                                                {
                                                    lastTransItemNo = UpOrDownInfoList.IndexOf(fileInfoFromQueue);
                                                }
                                                if (lastTransItem == null)
                                                {
                                                    lastTransItem = new FileUpOrLoadInfo();
                                                    lastTransItem.FileName = fileInfoFromQueue.FileName;
                                                    lastTransItem.HostIp = fileInfoFromQueue.HostIp;
                                                    lastTransItem.From = fileInfoFromQueue.From;
                                                    lastTransItem.To = fileInfoFromQueue.To;
                                                    lastTransItem.Status = fileInfoFromQueue.Status;
                                                    lastTransItem.Type = fileInfoFromQueue.Type;
                                                    lastTransItem.FileSize = fileInfoFromQueue.FileSize;
                                                }
                                                if (lastTransItem != null && lastTransItemNo != -1)
                                                {
                                                    // A different index or any changed field means
                                                    // another transfer is running, so the statistics
                                                    // restart on the next pass.
                                                    if (lastTransItemNo != UpOrDownInfoList.IndexOf(fileInfoFromQueue))
                                                    {
                                                        isTransItemChanged = true;
                                                    }
                                                    if (lastTransItem.FileName != fileInfoFromQueue.FileName || lastTransItem.HostIp != fileInfoFromQueue.HostIp || lastTransItem.From != fileInfoFromQueue.From || lastTransItem.To != fileInfoFromQueue.To || lastTransItem.Type != fileInfoFromQueue.Type || lastTransItem.FileSize != fileInfoFromQueue.FileSize)
                                                    {
                                                        isTransItemChanged = true;
                                                    }
                                                }
                                                if (isTransItemChanged)
                                                {
                                                    //此时重新开始统计
                                                    firstOrSecond = true;
                                                    firstValue = -1;
                                                    secondValue = -1;
                                                    totalValue = -1;
                                                    lastTransItem = null;
                                                    lastTransItemNo = -1;
                                                    isTransItemChanged = false;
                                                    lastPercent = -1;
                                                }
                                                else
                                                {
                                                    long value = -1;
                                                    // Bytes transferred so far in this session, in KB.
                                                    value = _client.FtpGetTransSize(_count) / 1024;
                                                    // Ticks alternate: one stores firstValue, the next
                                                    // stores secondValue and computes a speed. The
                                                    // switch happens after the dispatcher call.
                                                    if (firstOrSecond)
                                                    {
                                                        firstValue = value;
                                                    }
                                                    else
                                                    {
                                                        if (fileInfoFromQueue.FileSize != "")
                                                        {
                                                            totalValue = long.Parse(fileInfoFromQueue.FileSize);
                                                        }
                                                        secondValue = value;
                                                        // Both samples must exist and, when the total is
                                                        // known, neither may exceed it.
                                                        if (firstValue != -1 && secondValue != -1 && (totalValue == -1 || (firstValue <= totalValue && secondValue <= totalValue)))
                                                        {
                                                            string speed = "";
                                                            if (secondValue <= firstValue)
                                                            {
                                                                if (fileInfoFromQueue.FileSize != "")
                                                                {
                                                                    // A known size with no growth since the last sample
                                                                    // leaves the row's text unchanged.
                                                                    continue;
                                                                }
                                                                // With an unknown size the speed comes from the
                                                                // total so far. The zero case below shows a random
                                                                // small value instead.
                                                                var tempSpeed = Math.Round(secondValue * 8 / 1.1 / 1024, 2);
                                                                if (tempSpeed == 0)
                                                                {
                                                                    Random ran = new Random();
                                                                    var ranValue = ran.Next(9);
                                                                    // Next(9) gives 0 to 8 with 0 raised to 1, so the
                                                                    // text shows 0.01 to 0.08.
                                                                    speed = ((ranValue == 0 ? 1 : ranValue) * 0.01).ToString();
                                                                }
                                                                else
                                                                {
                                                                    speed = tempSpeed.ToString();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Example: 11264 KB more than the first sample gives
                                                                // 11264 * 8 / 1.1 / 1024 = 80, shown as "80".
                                                                speed = Math.Round((secondValue - firstValue) * 8 / 1.1 / 1024, 2).ToString();
                                                            }
                                                            string percent = "";
                                                            if (fileInfoFromQueue.FileSize == "")
                                                            {
                                                                percent = "未知";
                                                            }
                                                            else
                                                            {
                                                                // Example: 512 KB of 1024 gives 0.5, which rounds to
                                                                // 0.5 and becomes 50.
                                                                var tempPercentOne = (double)value / totalValue;
                                                                var tempPercent = Math.Round(tempPercentOne, 2) * 100;
                                                                if (lastPercent == -1)
                                                                {
                                                                    lastPercent = tempPercent;
                                                                }
                                                                // A percent below the first one recorded for this
                                                                // row is not shown, so the figure never appears to
                                                                // go backwards.
                                                                if (tempPercent < lastPercent)
                                                                {
                                                                    continue;
                                                                }
                                                                percent = tempPercent.ToString();
                                                            }

                                                            if (percent == "未知")
                                                            {
                                                                // Shown as "percent|speedMbps"; the finished-row
                                                                // branch later splits on "|".
                                                                fileInfoFromQueue.TransRate = string.Format("{0}|{1}Mbps", "未知", speed);
                                                            }
                                                            else
                                                            {
                                                                // ReSharper disable once PossibleNullReferenceException
                                                                if (int.Parse(percent) <= 100)
                                                                {
                                                                    fileInfoFromQueue.TransRate = string.Format("{0}%|{1}Mbps", percent, speed);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                            else if (fileInfoFromQueue.Status == "下载成功" || fileInfoFromQueue.Status == "上传成功")
                                            {
                                                // A finished row keeps its last speed and has its
                                                // percent forced to "100%".
                                                if (fileInfoFromQueue.TransRate != "" && fileInfoFromQueue.TransRate.Contains("|"))
                                                {
                                                    var speed = Regex.Split(fileInfoFromQueue.TransRate, @"\|")[1];
                                                    if (Regex.Split(fileInfoFromQueue.TransRate, @"\|")[0] != "100%")
                                                    {
                                                        // ReSharper disable once PossibleNullReferenceException
                                                        fileInfoFromQueue.TransRate = string.Format("{0}|{1}", "100%", speed);
                                                    }
                                                }
                                                else
                                                {
                                                    Random ran = new Random();
                                                    // A finished row with no rate yet gets 100% and a
                                                    // random speed of 0.01 to 0.04.
                                                    var getValue = ran.Next(5);
                                                    getValue = getValue == 0 ? 1 : getValue;
                                                    // ReSharper disable once PossibleNullReferenceException
                                                    fileInfoFromQueue.TransRate = string.Format("{0}|{1}Mbps", "100%", getValue * 0.01);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Lgr.Error(e);
                            }
                        }));
                        // The switch starts only once a first sample exists, so a reset row begins
                        // with a fresh first sample.
                        if (firstValue != -1)
                        {
                            if (firstOrSecond)
                            {
                                firstOrSecond = false;
                            }
                            else
                            {
                                firstOrSecond = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                }
                // The one-second pause makes each sample difference a per-second amount, which the
                // speed formula relies on.
                Thread.Sleep(1000);
            }
        }
        #endregion
    }
}
