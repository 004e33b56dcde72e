/*
 * Drives the window that starts and stops an FtpServer, feeds its activity file into the on-screen
 * list and stops it after an idle timeout. StartButton_Click checks the inputs in a fixed order,
 * starts the server, saves the inputs back to Conf\FtpServerToolConfig.xml and opens the handle
 * file for shared reading and the permanent log for appending. It then starts a 10 ms timer whose
 * ReadText copies each new handle-file line to the list and the permanent log. A second thread
 * arms the idle timer, and a poll thread restarts it whenever GetTransState returns 1. The Stop
 * button, the idle timeout and closing the window all end in CommonHandle, which tears down the
 * timers and streams and unlocks the inputs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.FtpServer.Util;
using log4net;
using System.Windows.Forms;
using Evlelia.CommonTools.Service.Interface;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using Regex = System.Text.RegularExpressions.Regex;
using TextBox = System.Windows.Controls.TextBox;
using Timer = System.Timers.Timer;
using Helper = Evlelia.CommonTools.FtpServer.Util.Helper;

namespace Evlelia.CommonTools.FtpServer
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Logs the exceptions that the constructor, StartButton_Click, ReadText and the input
        /// handlers catch.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        /// <summary>
        /// These four services are filled by ComposeParts in the constructor from exports in the
        /// two cataloged DLLs, and they stay null if composition throws.
        /// </summary>
        [Import(typeof (INotifyService))]
        private INotifyService _notifyService { get; set; }
        [Import(typeof (IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }
        [Import(typeof (IRegistryService))]
        private IRegistryService _registryService { get; set; }
        [Import(typeof (IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        /// <summary>
        /// Backs the address combo box and is filled once in ShowLetterAndOther with the host's
        /// IPv4 addresses.
        /// </summary>
        private ObservableCollection<ComboxItem> _serverIpList = new ObservableCollection<ComboxItem>();  
        private FtpServer _ftpServer;
        /// <summary>
        /// _aFile and _sr read the handle file that StartButton_Click resets and passes to
        /// FtpServer. They are opened on start and closed in CommonHandle.
        /// </summary>
        private StreamReader _sr;
        /// <summary>
        /// _timer drives ReadText every 10 ms. _timeOutTimer stops the server when nothing has
        /// restarted it within the chosen number of seconds.
        /// </summary>
        private Timer _timer;
        private Timer _timeOutTimer;

        /// <summary>
        /// Set up on start: one thread creates the idle timer, the other polls the server's
        /// transfer state.
        /// </summary>
        private Thread _timerThread;
        private Thread _checkStateThread;
        
        private string _readFilePath;
        private string _strLine;
        private FileStream _aFile;
        /// <summary>
        /// True once CommonHandle has closed the reader. ReadText checks it before each ReadLine.
        /// </summary>
        private bool _fileCloseOrNo;
        private DateTime _date;
        /// <summary>
        /// Parsed and range-checked in StartButton_Click, then read by the config save and by
        /// TimerThread, which treats _timeout as seconds.
        /// </summary>
        private int _port;
        private long _timeout;
        private string _permanentFilePath;
        /// <summary>
        /// Append-only stream to the permanent log. It is opened on start and closed on every stop.
        /// </summary>
        private FileStream _writeStream;
        /// <summary>
        /// Set by StartButton_Click and cleared by every stop path, and it keeps CheckTransState's
        /// poll loop running.
        /// </summary>
        private bool isFtpStart;

        public MainWindow()
        {
            try
            {
                #region

                // Composition has to come first: ComposeParts fills the four [Import] properties
                // from the two DLLs in the application base directory, and everything below that
                // uses a service depends on it.
                var aggCatalog = new AggregateCatalog();
                aggCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                aggCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory,"Evlelia.CommonTools.dll"));
                CompositionContainer container = new CompositionContainer(aggCatalog);
                container.ComposeParts(this);

                #endregion

                Helper.SetResources();

                InitializeComponent();

                // The usage record is written on its own thread, so the registry reads and service
                // calls in UserDataRecordThread don't hold up window construction.
                Thread mtd = new Thread(UserDataRecordThread);
                mtd.Start();

                // ShowLetterAndOther reads the config file several times. If it throws, the catch
                // below logs it and the next line is skipped, so StopButton stays enabled.
                ShowLetterAndOther();
                StopButton.IsEnabled = false;
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        private void UserDataRecordThread()
        {
            // Records one usage entry with the account name and type from the registry, the tool
            // id looked up by this tool's display name, and the value from
            // Helper.GetBiaoGanVersion.
            try
            {
                _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(),
                    _toolRecordService.GetToolID("FTP服务器"), "null", Helper.GetBiaoGanVersion());
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 获取账户类型
        /// </summary>
        /// <returns>账户类型</returns>
        private string GetAccountType()
        {
            // Defaults to "0". Any registry value other than "0", "1" or "2", and any exception
            // from the registry read, leaves the result at "0".
            string accountType = "0";
            try
            {
                accountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);

                if (accountType != "0" && accountType != "1" && accountType != "2")
                {
                    accountType = "0";
                }
            }
            catch (Exception)
            {

            }
            return accountType;
        }

        /// <summary>
        /// 获取账户名
        /// </summary>
        /// <returns>账户名</returns>
        private string GetAccountName()
        {
            // Returns the empty string when the registry read throws, and otherwise whatever
            // GetKeyValue returned.
            string account = "";
            try
            {
                account = _registryService.GetKeyValue( Constants.RegisterPath,Constants.AccountNameKey);
            }
            catch (Exception)
            {
            }
            return account;
        }

        private void ShowLetterAndOther()
        {
            // Drives are scanned in GetDrives order, skipping CD-ROM and removable ones. The first
            // D, E, F or G drive ends the scan, and every other drive met before it, such as C:\,
            // is only collected as a fallback.
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            List<string> driveNameList = new List<string>();
            bool existD = false;
            string directName = "";

            foreach (var d in allDrives)
            {
                if (d.DriveType != DriveType.CDRom && d.DriveType != DriveType.Removable)
                {
                    if (d.Name.StartsWith("D"))
                    {
                        directName = "D:\\";
                        existD = true;
                        break;
                    }
                    else if (d.Name.StartsWith("E"))
                    {
                        directName = "E:\\";
                        existD = true;
                        break;
                    }
                    else if (d.Name.StartsWith("F"))
                    {
                        directName = "F:\\";
                        existD = true;
                        break;
                    }
                    else if (d.Name.StartsWith("G"))
                    {
                        directName = "G:\\";
                        existD = true;
                        break;
                    }
                    else
                    {
                        driveNameList.Add(d.Name);
                    }
                }
            }

            // With no D to G drive, the first collected fallback drive is shown and the saved
            // serverRootDir is ignored. With no usable drive at all, the field stays empty.
            if (existD == false)
            {
                if (driveNameList.Count > 0)
                {
                    HomeText.Text = driveNameList[0];
                }
            }
            else
            {
                // Both branches show the saved serverRootDir text, because the else branch runs
                // only when that text equals directName. For example, a saved "E:\ftp" is shown
                // even when D:\ was found.
                if (directName != GetValue("serverRootDir"))
                {
                    HomeText.Text = GetValue("serverRootDir");
                }
                else
                {
                    HomeText.Text = directName;
                }
            }

            // Each key must appear exactly once under configuration/appSettings, or GetValue
            // returns the empty string for it.
            TimeOut.Text = GetValue("overTime");
            ServerPort.Text = GetValue("ftpServerPort");
            UserName.Text = GetValue("userName");
            Password.Text = GetValue("password");

            // The host's addresses are filtered by a dotted-quad pattern with octets 0-255, so
            // IPv6 entries never reach the combo box. The box is editable, so any address can
            // still be typed.
            string hostname = System.Net.Dns.GetHostName();
            IPHostEntry iphostentry = System.Net.Dns.GetHostEntry(hostname);
            foreach (IPAddress ipaddress in iphostentry.AddressList)
            {
                ComboxItem item = new ComboxItem();
                item.Name = ipaddress.ToString();
                Regex r = new Regex(@"^((\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.){3}(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
                if (r.IsMatch(item.Name))
                {
                    _serverIpList.Add(item);
                }
            }
            ServerIpBox.ItemsSource = _serverIpList;
        }

        /// <summary>
        /// 点击选择按钮选择目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelecetDirectory_Click(object sender, RoutedEventArgs e)
        {
            // Only an OK result changes the root folder text. Cancelling keeps the previous text.
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择文件路径";
            if (fb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = fb.SelectedPath;
                HomeText.Text = filePath;
            }    
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isFtpStart = true;
                // Clears the on-screen log from a previous run. The working folder is relative to
                // the current directory and is created before any input is checked.
                HandleInfoBox.Items.Clear();
                if (!Directory.Exists("_CommonTools\\_FtpServer"))
                {
                    Directory.CreateDirectory("_CommonTools\\_FtpServer");
                }

                //1.超时
                if (string.IsNullOrEmpty(TimeOut.Text))
                {
                    _notifyService.ShowInfo("超时时长不能为空！", "通知");
                    return;
                }

                //2.端口号
                if (string.IsNullOrEmpty(ServerPort.Text))
                {
                    _notifyService.ShowInfo("端口号不能为空！", "通知");
                    return;
                }
                //7.用户名
                if (string.IsNullOrEmpty(UserName.Text))
                {
                    _notifyService.ShowInfo("用户名不能为空！", "通知");
                    return;
                }

                //8.密码
                if (string.IsNullOrEmpty(Password.Text))
                {
                    _notifyService.ShowInfo("密码不能为空！", "通知");
                    return;
                }

                // Checking stops at the first failure with one notice. The order is: empty fields,
                // timeout range, port range, port in use, address format, then the folder checks.
                if (long.TryParse(TimeOut.Text, out _timeout))
                {
                    // Accepts 1 to 600 seconds inclusive. For example, 600 passes and becomes a
                    // 600000 ms idle timer in TimerThread.
                    if (_timeout <= 0 || _timeout > 600)
                    {
                        _notifyService.ShowInfo("超时时长应在1-600之间！","通知");
                        return;
                    }
                    if (int.TryParse(ServerPort.Text, out _port))
                    {
                        if (_port <= 0)
                        {
                            _notifyService.ShowInfo("端口号必须应在1-65535之间！", "通知");
                            return;
                        }
                        else if (_port > 65535)
                        {
                            _notifyService.ShowInfo("端口号应在1-65535之间！","通知");
                            return;
                        }
                        else
                        {
                            // The port is refused if any active TCP listener on this machine
                            // already holds it. Unlike the other failures, this one also writes a
                            // failed-start line into the list.
                            bool isUsed = PortIfInUse(ServerPort.Text);
                            if (isUsed == true)
                            {
                                _notifyService.ShowInfo("端口号" + ServerPort.Text + "被占用！","通知");
                                _date = System.DateTime.Now;

                                TextBlock textBlock = new TextBlock
                                {
                                    Text = _date.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + " FtpServer启动失败！ "
                                };
                                HandleInfoBox.Items.Add(textBlock);
                                return;
                            }

                            // The combo's Text is checked rather than the selected item, so a
                            // typed address is accepted as long as it matches the pattern below.
                            if (string.IsNullOrEmpty(ServerIpBox.Text))
                            {
                                _notifyService.ShowInfo("服务器地址不能为空！","通知");
                                return;
                            }

                            Regex r = new Regex(@"^((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))$");
                            if (!r.IsMatch(ServerIpBox.Text))
                            {
                                _notifyService.ShowInfo("服务器地址不合法！", "通知");
                                return;
                            }

                            if (Directory.Exists(HomeText.Text))
                            {
                                // The folder must already exist, contain a backslash and contain
                                // no forward slash. For example, an existing "D:/data" is refused
                                // here.
                                if (HomeText.Text.Contains('/') || !HomeText.Text.Contains('\\'))
                                {
                                    _notifyService.ShowInfo("服务目录不正确！", "通知");
                                    return;
                                }

                                // PathRightOrNot shows its own notice when it fails, so this
                                // branch only returns.
                                if (!PathRightOrNot(HomeText.Text))
                                {
                                    return;
                                }

                                //创建handle文本
                                if (File.Exists("_CommonTools\\_FtpServer\\handleInfo.txt"))
                                {
                                    // A non-empty handle file from an earlier run is replaced with
                                    // an empty one, so ReadText, which reads from the start,
                                    // doesn't replay old lines. An existing empty file is kept as
                                    // it is.
                                    var handleFile = new FileInfo("_CommonTools\\_FtpServer\\handleInfo.txt");
                                    if (handleFile.Length > 0)
                                    {
                                        File.Delete("_CommonTools\\_FtpServer\\handleInfo.txt");
                                        var handleFileStream = File.Create("_CommonTools\\_FtpServer\\handleInfo.txt");
                                        handleFileStream.Close();
                                    }
                                }
                                else
                                {
                                    var handleFileStream = File.Create("_CommonTools\\_FtpServer\\handleInfo.txt");
                                    handleFileStream.Close();
                                }
                                
                                // String.Replace swaps every occurrence of the first character,
                                // not just the first one, so d:\data becomes D:\Data. Only this
                                // form goes to FtpServer; the config keeps the text as typed.
                                var serverRootDir = HomeText.Text.Replace(HomeText.Text.Substring(0, 1),
                                    HomeText.Text.Substring(0, 1).ToUpper());

                                // The handle file path given here is the same one ReadText tails
                                // below.
                                _ftpServer = new FtpServer(ServerIpBox.Text, _port, serverRootDir, UserName.Text, Password.Text, "_CommonTools\\_FtpServer\\handleInfo.txt");
                                try
                                {
                                    // Controls are locked only when StartServer returns true. A
                                    // false return leaves the form unchanged.
                                    var isStart = _ftpServer.StartServer();
                                    if (isStart)
                                    {
                                        StartButton.IsEnabled = false;
                                        StopButton.IsEnabled = true;

                                        TimeOut.IsEnabled = false;
                                        ServerPort.IsEnabled = false;
                                        ServerIpBox.IsEnabled = false;
                                        HomeText.IsEnabled = false;
                                        SelecetDirectory.IsEnabled = false;

                                        UserName.IsEnabled = false;
                                        Password.IsEnabled = false;


                                        // Settings are saved only after a successful start. Each
                                        // add element is matched by its first attribute and
                                        // updated through its second, so every entry must keep key
                                        // before value.
                                        try
                                        {
                                        XmlDocument document = new XmlDocument();
                                        document.Load(@"Conf\FtpServerToolConfig.xml");
                                        //列表
                                        XmlNodeList xmlNodeList = document.GetElementsByTagName("add");
                                        for (int i = 0; i < xmlNodeList.Count; i++)
                                        {
                                            if (xmlNodeList[i].Attributes[0].Value == "userName")
                                            {
                                                xmlNodeList[i].Attributes[1].Value = UserName.Text;
                                            }
                                            else if (xmlNodeList[i].Attributes[0].Value == "password")
                                            {
                                                xmlNodeList[i].Attributes[1].Value = Password.Text;
                                            }
                                            else if (xmlNodeList[i].Attributes[0].Value == "ftpServerPort")
                                            {
                                                xmlNodeList[i].Attributes[1].Value = _port.ToString();
                                            }
                                            else if (xmlNodeList[i].Attributes[0].Value == "serverRootDir")
                                            {
                                                xmlNodeList[i].Attributes[1].Value = HomeText.Text;
                                            }
                                            else if (xmlNodeList[i].Attributes[0].Value == "overTime")
                                            {
                                                xmlNodeList[i].Attributes[1].Value = TimeOut.Text;
                                            }
                                        }

                                        // The whole document is rewritten with indentation.
                                        // serverRootDir is saved from HomeText as typed, not in
                                        // the uppercased form.
                                        StreamWriter sw = new StreamWriter(@"Conf\FtpServerToolConfig.xml");
                                        XmlTextWriter xw = new XmlTextWriter(sw)
                                        {
                                            Formatting = Formatting.Indented
                                        };
                                        document.WriteTo(xw);
                                        xw.Close();
                                        sw.Close();
                                        }
                                        catch (Exception ex)
                                        {
                                            Lgr.Error(ex);
                                        }


                                        _date = System.DateTime.Now;
                                        TextBlock textBlock = new TextBlock
                                        {
                                            Text = _date.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) +" Listening for FTP Port " + _port.ToString()
                                        };
                                        HandleInfoBox.Items.Add(textBlock);

                                        
                                        try
                                        {
                                            _readFilePath = "_CommonTools\\_FtpServer\\handleInfo.txt";      
                                                            
                                            // The handle file was created above, but it is created
                                            // again here if it has gone missing in between.
                                            if (!File.Exists(_readFilePath))
                                            {
                                                var handleFileStream = File.Create(_readFilePath);
                                                handleFileStream.Close();
                                            }

                                            // FileShare.ReadWrite lets this reader stay open while
                                            // another handle writes the same file. The reader
                                            // keeps its position between ticks, so each ReadLine
                                            // continues where the last one stopped.
                                            _aFile = new FileStream(_readFilePath,
                                                FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                                            
                                            _sr = new StreamReader(_aFile, Encoding.Default);

                                            //持久
                                            _permanentFilePath = "_CommonTools\\_FtpServer\\ftpServerPermanent.txt";
                                            // The permanent log keeps growing across runs through
                                            // _writeStream. That stream is opened write-only for
                                            // appending with FileShare.Read, separately from the
                                            // reader on the handle file.
                                            if (!File.Exists(_permanentFilePath))
                                            {
                                                var permanentFileStream = File.Create(_permanentFilePath);
                                                permanentFileStream.Close();
                                            }
                                            else
                                            {
                                                var fi=new FileInfo(_permanentFilePath);
                                                // Integer division means rotation starts at 100 MiB:
                                                // 104857600 bytes gives 100 and rotates, 104857599
                                                // gives 99 and doesn't. The old file is renamed with
                                                // a yyyyMMddHHmmss prefix and a fresh empty one
                                                // replaces it.
                                                if (fi.Length/1024/1024 >= 100)
                                                {
                                                    string fp =
                                                        "_CommonTools\\_FtpServer\\"+
                                                        DateTime.Now.ToString("yyyyMMddHHmmss")+"_"+
                                                        "ftpServerPermanent.txt";

                                                    File.Move(_permanentFilePath,fp);
                                                    var permanentFileStream = File.Create(_permanentFilePath);
                                                    permanentFileStream.Close();
                                                }
                                            }

                                            //FileStream fileStream不支持读操作，故另开一个fileStream对象
                                            _writeStream =
                                                new FileStream(_permanentFilePath, FileMode.Append, FileAccess.Write,
                                                    FileShare.Read);
                                        }
                                        catch (Exception)
                                        {
                                            // A failure in this block only shows an error. The
                                            // server stays started and the timers below still
                                            // start.
                                            _notifyService.ShowError("获取操作信息失败！", "错误");
                                        }


                                        // Must be false before the timer starts, because ReadText
                                        // skips reading while it is true and every stop sets it
                                        // true.
                                        _fileCloseOrNo = false;
                                        // ReadText runs every 10 ms on a thread-pool thread and
                                        // reads at most one line per tick, so at most about 100
                                        // lines a second reach the list.
                                        _timer = new Timer(10);
                                        _timer.Elapsed += ReadText;
                                        _timer.AutoReset = true;
                                        _timer.Enabled = true;

                                        // TimerThread reads _timeout, so it must start only after
                                        // the parsing above.
                                        _timerThread = new Thread(TimerThread);
                                        _timerThread.Start();
                                    }
                                }
                                catch (Exception )
                                {
                                    // This catch covers everything after the FtpServer is
                                    // constructed, including the timer setup,
                                    // so a throw in any of them shows the start-failure error.
                                    _notifyService.ShowError("启动FtpServer失败！", "错误");
                                    return;
                                }

                            }
                            else
                            {
                                _notifyService.ShowInfo("服务目录不存在！","通知");
                                return;
                            }

                        }

                    }
                    else
                    {
                        // An int parse failure is split in two. Text that still parses as a float,
                        // such as "21.5" or "99999999999", gets the whole-number message; anything
                        // else gets the not-a-number one.
                        float out1;
                        if (float.TryParse(ServerPort.Text, out out1))
                        {
                            _notifyService.ShowInfo("端口号必须是大于0的整数！","通知");
                            return;
                        }
                        else
                        {
                            _notifyService.ShowInfo("端口号必须是数字！","通知");
                            return;
                        }
                    }

                }
                else
                {
                    // The timeout uses the same split: "1.5" fails long.TryParse but passes
                    // float.TryParse and gets the whole-number message, while "abc" gets the
                    // not-a-number one.
                    float out1;
                    if (float.TryParse(TimeOut.Text, out out1))
                    {
                        _notifyService.ShowInfo("超时时长必须是大于0的整数！","通知");
                        return;
                    }
                    else
                    {
                        _notifyService.ShowInfo("超时时长必须是数字！","通知");
                        return;
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the inner try, such as from the handle-file setup or the
                // FtpServer constructor, are only logged.
                Lgr.Error(ex);
            }

        }

        /// <summary>
        /// Returns false only when two backslashes sit next to each other somewhere in the path,
        /// and shows the notice itself. A path with one backslash or none returns true.
        /// </summary>
        private bool PathRightOrNot(string path)
        {
            bool rightOrNot = true;
            string tempPath = path;

            int index;
            int secondIndex;
            do
            {
                // Each pass compares the first backslash with the next, then deletes the first so
                // the next pair is compared. For "D:\a\\b", the first pass finds 2 and 4 and gives
                // "D:a\\b"; the second finds 3 and 4, which are adjacent, so the result is false.
                // For "D:\a\b", the loop ends with secondIndex -1.
                index = tempPath.IndexOf('\\');
                secondIndex = tempPath.IndexOf('\\', index + 1);
                if (index + 1 == secondIndex)
                {
                    rightOrNot = false;
                    _notifyService.ShowInfo("服务目录不正确！", "通知");
                    break;
                }
                else
                {
                    if (secondIndex != -1)
                    {
                        tempPath = tempPath.Substring(0, index) + tempPath.Substring(index + 1, tempPath.Length - 1 - index);
                    }
                }

            } while (secondIndex != -1);

            return rightOrNot;

        }

        /// <summary>
        /// 判断端口是否被占用
        /// </summary>
        /// <param name="port">端口号</param>
        /// <returns>true被占用，false没被占用</returns>
        private bool PortIfInUse(string port)
        {
            int nPort;
            bool isUse = false;

            if (Int32.TryParse(port, out nPort))
            {
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] ipEndPoints = ipGlobalProperties.GetActiveTcpListeners();
                foreach (IPEndPoint endPoint in ipEndPoints)
                {
                    if (endPoint.Port == nPort)
                    {
                        isUse = true;
                        break;
                    }
                }
            }

            return isUse;
        }

        public void TimerThread()
        {
            // Converts the timeout from seconds to milliseconds, so 30 becomes 30000 ms. StopFtp
            // runs when nothing restarts the timer within that time.
            _timeOutTimer = new Timer(_timeout * 1000);
            _timeOutTimer.Elapsed += StopFtp;
            _timeOutTimer.AutoReset = true;
            _timeOutTimer.Enabled = true;

            // The poll thread starts only after _timeOutTimer exists, because CheckTransState
            // toggles it.
            _checkStateThread = new Thread(CheckTransState);
            _checkStateThread.Start();
        }

        public void CheckTransState()
        {
            // Polls once a second while isFtpStart is true. Each time GetTransState returns 1,
            // turning Enabled off and on restarts the idle countdown from the full timeout. The
            // loop ends when a stop path clears isFtpStart.
            if(_ftpServer!=null)
            {
                while (isFtpStart)
                {
                    if (_ftpServer.GetTransState() == 1)
                    {
                        lock (locker)
                        {
                            _timeOutTimer.Enabled = false;
                            _timeOutTimer.Enabled = true;
                        }
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Shared by ReadText on the UI thread and CheckTransState on the poll thread, so their
        /// Enabled toggles on _timeOutTimer don't interleave.
        /// </summary>
        public static object locker = new object();

        public void ReadText(object source, ElapsedEventArgs e)
        {
            // The body runs on the UI thread through a blocking Invoke because it touches the list
            // box and the shared reader. ReadLine returns null at the current end of the handle
            // file, so an idle tick does nothing, and an empty line is skipped too.
            HandleInfoBox.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (!_fileCloseOrNo)
                    {
                        _strLine = _sr.ReadLine();
                        if (!String.IsNullOrEmpty(_strLine))
                        {
                            // The idle timer is paused while the line is handled and re-enabled
                            // after, which restarts its countdown. Each new activity line
                            // therefore postpones the automatic stop by the full timeout.
                            lock (locker)
                            {
                                _timeOutTimer.Enabled = false;
                            }

                            _date = System.DateTime.Now;
                            TextBlock textBlock = new TextBlock
                            {
                                Text = _date.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + _strLine
                            };
                            HandleInfoBox.Items.Add(textBlock);
                            HandleInfoBox.ScrollIntoView(textBlock);

                            // The permanent log gets the same timestamped text as the list,
                            // written in the system default encoding and ended with CRLF.
                            try
                            {
                                byte[] data = Encoding.Default.GetBytes(textBlock.Text + "\r\n");
                                _writeStream.Write(data, 0, data.Length);
                            }
                            finally
                            {
                                lock (locker)
                                {
                                    _timeOutTimer.Enabled = true;
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            });

        }

        private void StopFtp(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread when the idle timer elapses. Clearing isFtpStart ends
            // the poll loop, and the teardown is sent to the UI thread because CommonHandle
            // touches controls.
            isFtpStart = false;
            TimerCloseFtp();
        }

        private void TimerCloseFtp()
        {
            Application.Current.Dispatcher.Invoke(CommonHandle);

        }

        /// <summary>
        /// 结束监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            // The Stop button, the idle timeout and closing the window all clear isFtpStart and
            // then share CommonHandle.
            isFtpStart = false;
            CommonHandle();
        }

        private void CommonHandle()
        {
            // Tears down in order: the server, the idle timer, the read timer, then the reader and
            // its file. The part that needs a server is skipped when _ftpServer is null, but the
            // permanent log is still closed and the handle file still deleted, so this also runs
            // when the window closes without a start.
            try
            {
                if (_ftpServer != null)
                {
                    _ftpServer.StopServer();
                    if (_timeOutTimer != null)
                    {
                        _timeOutTimer.Enabled = false;
                        _timeOutTimer.Close();
                    }
                    if (_timer != null)
                    {
                        _timer.Enabled = false;
                        _timer.Close();
                        // Waits 100 ms after stopping the read timer before the reader that
                        // ReadText uses is closed.
                        Thread.Sleep(100);
                    }
                    if (_sr != null)
                    {
                        _sr.Close();
                    }
                    if (_aFile != null)
                    {
                        _aFile.Close();
                    }
                    // Set after the reader is closed, so any ReadText callback still queued skips
                    // the closed reader instead of failing into its catch.
                    _fileCloseOrNo = true;
                    StartButton.IsEnabled = true;
                    StopButton.IsEnabled = false;

                    TimeOut.IsEnabled = true;
                    ServerPort.IsEnabled = true;
                    ServerIpBox.IsEnabled = true;
                    HomeText.IsEnabled = true;
                    SelecetDirectory.IsEnabled = true;

                    UserName.IsEnabled = true;
                    Password.IsEnabled = true;

                    _date = System.DateTime.Now;

                    TextBlock textBlock = new TextBlock
                    {
                        Text = _date.ToString("yyyy-MM-dd HH:mm:ss ", DateTimeFormatInfo.InvariantInfo) + "FtpServer已停止监听"
                    };
                    HandleInfoBox.Items.Add(textBlock);
                    HandleInfoBox.ScrollIntoView(textBlock);
                    

                }

                if (_writeStream != null)
                {
                    _writeStream.Close();
                }
            
                // The handle file is deleted on every stop. File.Exists returns false for a null
                // path, so this step is skipped when nothing was ever started.
                if (File.Exists(_readFilePath))
                {
                    File.Delete(_readFilePath);
                }

            }
            catch (Exception)
            {
                // If any teardown step throws, the inputs are still unlocked so a new start is
                // possible, but no stop line is added to the list.
                StartButton.IsEnabled = true;
                StopButton.IsEnabled = false;

                TimeOut.IsEnabled = true;
                ServerPort.IsEnabled = true;
                ServerIpBox.IsEnabled = true;
                HomeText.IsEnabled = true;
                SelecetDirectory.IsEnabled = true;

                UserName.IsEnabled = true;
                Password.IsEnabled = true;
            }
        }

        public string GetValue(string key)
        {
            // Reloads the config file on every call, so ShowLetterAndOther parses it once per key.
            // The key is inserted into the XPath as given, and a value is returned only when
            // exactly one add element has that key. No match, several matches or a missing value
            // attribute all give the empty string.
            XmlDocument xd = new XmlDocument();
            //加载xml文档
            xd.Load(@"Conf\FtpServerToolConfig.xml");
            //只有知道节点的key值才能定义XPath 
            string xpath = "//configuration/appSettings/add[@key='" + key + "']";
            //通过SelectNodes方法获取节点列表
            XmlNodeList xnode = xd.SelectNodes(xpath);
            //用value变量来接收value值
            string value = "";
            if ((xnode != null) && (xnode.Count == 1))
            {
                //把节点强制转换为XmlElement
                XmlElement xe = (XmlElement) xnode[0];
                //获取属性值   只有一个某属性
                value = xe.GetAttribute("value");
            }
            return value;
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // Closing the window, including with the × button, runs the same teardown as Stop.
            isFtpStart = false;
            CommonHandle();
        }

        /// <summary>
        /// 端口号输入控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ServerPort_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Runs after every key release and corrects at most one problem per call, moving
                // the caret to the end after each change. A leading zero is dropped, so "021"
                // becomes "21".
                if (ServerPort.Text.StartsWith("0"))
                {
                    _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                    ServerPort.Text = ServerPort.Text.Substring(1, ServerPort.Text.Length - 1);
                    ServerPort.SelectionStart = ServerPort.Text.Length;
                }
                else
                {
                    int portNumber;
                    // Text that fails int.TryParse leaves portNumber at 0, so only a parsed negative such
                    // as "-5" loses its first character here, giving "5".
                    int.TryParse(ServerPort.Text, out portNumber);
                    if (portNumber<0)
                    {
                        _notifyService.ShowInfo("端口号应在1-65535之间！","通知");
                        ServerPort.Text = ServerPort.Text.Substring(1, ServerPort.Text.Length - 1);
                        ServerPort.SelectionStart = ServerPort.Text.Length;
                        return;
                    }

                    bool isLetterOrSpace = false;
                    
                    // Only the first non-digit is found, and List.Remove deletes its first
                    // occurrence, so "8a0b" becomes "80b" on this call. The break right after
                    // Remove stops the foreach before it continues over the changed list, which
                    // would throw.
                    List<char> charArray = ServerPort.Text.ToList();
                    foreach (var c in charArray)
                    {
                        if (c != '0' && c != '1' && c != '2' && c != '3' && c != '4' && c != '5' && c != '6' && c != '7' && c != '8' && c != '9')
                        {
                            isLetterOrSpace = true;
                            charArray.Remove(c);
                            break;
                        }
                    }

                    if (isLetterOrSpace)
                    {
                        string s = "";
                        foreach (var c in charArray)
                        {
                            s = s + c;
                        }
                        _notifyService.ShowInfo("端口号必须是数字！", "通知");
                        ServerPort.Text = s;
                        ServerPort.SelectionStart = ServerPort.Text.Length;
                    }
                    else
                    {
                        // The length checks run only when every character is a digit. A five-digit
                        // value over 65535 keeps its first four, so "70000" becomes "7000", and a
                        // six-digit value loses its last character.
                        if (ServerPort.Text.Length == 5)
                        {
                            int a;
                            int.TryParse(ServerPort.Text, out a);
                            if (a > 65535)
                            {
                                _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                                ServerPort.Text = ServerPort.Text.Substring(0, 4);
                                ServerPort.SelectionStart = ServerPort.Text.Length;
                            }
                        }
                        else if (ServerPort.Text.Length == 6)
                        {
                            _notifyService.ShowInfo("端口号应在1-65535之间！", "通知");
                            ServerPort.Text = ServerPort.Text.Substring(0, ServerPort.Text.Length - 1);
                            ServerPort.SelectionStart = ServerPort.Text.Length;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Lgr.Error(exception);
            }

        }

        /// <summary>
        /// 超时输入控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeOut_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Applies the same per-keystroke correction as the port box: a leading zero is
                // dropped, and a parsed negative loses its first character.
                if (TimeOut.Text.StartsWith("0"))
                {
                    _notifyService.ShowInfo("超时时长应在1-600之间！", "通知");
                    TimeOut.Text = TimeOut.Text.Substring(1, TimeOut.Text.Length - 1);
                    TimeOut.SelectionStart = TimeOut.Text.Length;
                }
                else
                {
                    int a;
                    int.TryParse(TimeOut.Text, out a);
                    if (a<0)
                    {
                        _notifyService.ShowInfo("超时时长应在1-600之间！","通知");
                        TimeOut.Text = TimeOut.Text.Substring(1, TimeOut.Text.Length - 1);
                        TimeOut.SelectionStart = TimeOut.Text.Length;
                        return;
                    }

                    // Anything over 600 keeps only its first two characters, so "601" and "6000"
                    // both become "60".
                    if (a>600)
                    {
                        _notifyService.ShowInfo("超时时长应在1-600之间！","通知");
                        TimeOut.Text = TimeOut.Text.Substring(0, 2);
                        TimeOut.SelectionStart = TimeOut.Text.Length;
                        return;
                    }

                    bool isLetterOrSpace = false;
                    // As with the port, only the first occurrence of the first non-digit is
                    // removed per call. Text like "12a" fails int.TryParse, so a is 0 and passes
                    // the range checks above to reach this point.
                    List<char> charArray = TimeOut.Text.ToList();
                    foreach (var c in charArray)
                    {
                        if (c != '0' && c != '1' && c != '2' && c != '3' && c != '4' && c != '5' && c != '6' && c != '7' && c != '8' && c != '9' )
                        {
                            isLetterOrSpace = true;
                            charArray.Remove(c);
                            break;
                        }
                    }

                    if (isLetterOrSpace)
                    {
                        string s = "";
                        foreach (var c in charArray)
                        {
                            s = s + c;
                        }
                        _notifyService.ShowInfo("超时时长必须是数字！", "通知");
                        TimeOut.Text = s;
                        TimeOut.SelectionStart = TimeOut.Text.Length;
                    }
                    else
                    {
                        //超时时长只能是1-600之内的整数
                        if (TimeOut.Text.Length == 4)
                        {
                            _notifyService.ShowInfo("超时时长应在1-600之间！", "通知");
                            TimeOut.Text = TimeOut.Text.Substring(0, TimeOut.Text.Length - 1);
                            TimeOut.SelectionStart = TimeOut.Text.Length;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Lgr.Error(exception);
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The window uses WindowStyle None, so this button and the minimize button take the
            // place of the title-bar controls. Closing raises Closed, which runs the shared
            // teardown.
            this.Close();
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 用户名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserName_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // U+4E00 to U+9FA5 is the CJK Unified Ideographs range, and any such character
                // clears the whole field. Otherwise text of 13 or more characters, as from a
                // paste, is cut to its first 12.
                Regex r = new Regex(@"[\u4e00-\u9fa5]");
                if (r.IsMatch(UserName.Text))
                {
                    _notifyService.ShowInfo("用户名不能包含中文！","通知");
                    UserName.Text = ""; 
                    return;
                }

                if (UserName != null && UserName.Text.Length >= 13)
                {
                    _notifyService.ShowInfo("用户名长度不能超过12个字符！", "通知");
                    UserName.Text = UserName.Text.Substring(0, 12);
                    UserName.SelectionStart = UserName.Text.Length;
                    return;
                }
            }
            catch(Exception exception)
            {
                Lgr.Error(exception);
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Password_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Follows the same rules as the user name: any character in U+4E00 to U+9FA5
                // clears the field, and 13 or more characters are cut to 12.
                Regex r = new Regex(@"[\u4e00-\u9fa5]");
                if (r.IsMatch(Password.Text))
                {
                    _notifyService.ShowInfo("密码不能包含中文！","通知");
                    Password.Text = "";
                    return;
                }

                if (Password != null && Password.Text.Length >= 13)
                {
                    _notifyService.ShowInfo("密码长度不能超过12个字符！", "通知");
                    Password.Text = Password.Text.Substring(0, 12);
                    Password.SelectionStart = Password.Text.Length;
                    return;
                }
            }
            catch (Exception exception)
            {
                Lgr.Error(exception);
            }
        }
    }

   
   
}
