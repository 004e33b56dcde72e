/*
 * Runs log work on network devices over a command-line session. It collects syslog by pointing a
 * device's info-center at this host, and it downloads log files by having the device push them
 * over FTP to a server that runs locally. Each public DoWork_ method is a background-job body: it
 * logs in through LoginDevice, calls a private worker, turns exceptions into a JobResult with
 * ErrorCode -1, and logs out on cancel or in finally. Per-device state sits in dictionaries keyed
 * by Device. It records what was changed, so a later stop call can undo it or halt a running
 * transfer.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.SyslogServer;
using Evlelia.Maintenance.Util;
using log4net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// The per-device dictionaries must be filled in order. DoWork_ReceiveLog creates the
    /// LogReceiveConfig that StopReceiveWork reads. InitDictionary must run before
    /// DoWork_StopReceiveLog. The download DoWork_ methods create the FlagAndLock entry that
    /// StopDownLoadJob locks. _recveives, _downloads and _stopLock are static, so every instance
    /// shares them.
    /// </summary>
    public class LogModuleService : ILogModuleService
    {
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(LogModuleService));

        /// <summary>
        /// Counter behind GetTempFileName. It only grows for the life of the instance and is read
        /// and written only under lock(this). Two downloads running in parallel therefore never get
        /// the same number from it.
        /// </summary>
        private int _countNum;

        /// <summary>
        /// Remote log directory from the most recent LogCollectInit, read back through
        /// GetLogFileDir and cleared at the start of DoWork_LogCollectInit. It is a single field,
        /// so it holds only the value from whichever call wrote it last, whatever device that was.
        /// </summary>
        private string _logFileDir;

        /// <summary>
        /// Set to a fresh object whenever a download DoWork_ method creates a device's stop entry.
        /// Each FlagAndLock keeps the object it was given, so the lock actually used for a device
        /// is the one stored in _stopDownloadDictionary, not whatever this field currently holds.
        /// </summary>
        private static object _stopLock;

        /// <summary>
        /// Syslog receiver singleton. Receive pushes the set of selected devices into its rules,
        /// and StopReceiveWork deletes one device's rules from it.
        /// </summary>
        private SyslogServer.SyslogServer _server = SyslogServer.SyslogServer.Instance;

        /// <summary>
        /// Source of localized text, looked up by key or error code, for the grid-row step messages
        /// and for log lines.
        /// </summary>
        private LocalMessageManager _messageManager = LocalMessageManager.Instance;

        /// <summary>
        /// Static, so NewDeviceCommunication objects are constructed one at a time across every
        /// instance and thread. Only the constructor runs under it; Login itself runs outside the
        /// lock.
        /// </summary>
        private static readonly object _loginDevLock = new object();

        //因为我们在关闭收集日志界面时 传入业务层设置了一个变量
        //所以需要这些变量做全局变量，用于启动线程。
        private static Dictionary<Int64, DataGridItemDeviceLogRecveive> _recveives = new Dictionary<Int64, DataGridItemDeviceLogRecveive>();
        /// <summary>
        /// Static, and replaced as a whole by InitDownloadDevs. GetDownloads hands back the same
        /// reference, so all callers share and change one dictionary.
        /// </summary>
        private static Dictionary<Int64, DataGridItemDeviceLogDownload> _downloads = new Dictionary<Int64, DataGridItemDeviceLogDownload>();

        //设备id 和 日志文件名列表 的 对应字典
        private ConcurrentDictionary<Int64, string> _filePathDictionary = new ConcurrentDictionary<Int64, string>();

        //设备和对应停止接收日志需要的参数
        private ConcurrentDictionary<Device, StopReceiveParameter> _paramList = new ConcurrentDictionary<Device, StopReceiveParameter>();

        /// <summary>
        /// Pairs each download grid row with its window-download job. InitJobDictionary adds
        /// entries with TryAdd, so a row that is already present keeps its first job.
        /// </summary>
        private ConcurrentDictionary<DataGridItemDeviceLogDownload, JobBizWindowDownLoad> _jobBizDowloadFileDictionary = new ConcurrentDictionary<DataGridItemDeviceLogDownload, JobBizWindowDownLoad>();

        //这是批量下载最新的一个日志文件和最新的三个日志文件的时候所存在的变量
        private ConcurrentDictionary<Device, StopDownLoadParameter> _downLoadStopParam = new ConcurrentDictionary<Device, StopDownLoadParameter>();

        //这是记录每个设备起的ftp服务器上对应的文件名列表
        private Dictionary<Device, PopWindowParameter> _devAndTempFileName = new Dictionary<Device, PopWindowParameter>();

        //这是设备和修改配置参数的字典
        private ConcurrentDictionary<Device, LogReceiveConfig> _logReceiveConfigs = new ConcurrentDictionary<Device, LogReceiveConfig>();

        //这个是停下载的时候的停止参数
        private ConcurrentDictionary<Device, FlagAndLock> _stopDownloadDictionary = new ConcurrentDictionary<Device, FlagAndLock>();

        //这个是日志接收已选择的设备集合
        private ConcurrentDictionary<Device, String> _selecetedDevices = new ConcurrentDictionary<Device, String>();

        /// <summary>
        /// Opens a command-line session to the device and returns it logged in. receiveFlag or
        /// downloadFlag rejects serial links and proxied SSH/Telnet links, each with its own error
        /// code. With neither flag set, a serial link is accepted. The local FTP server is started,
        /// and its address and port are put into the session config, only when needStartFtpFlag is
        /// false. isSuper3Success reports a failed admin-privilege step, and the session is still
        /// returned in that case.
        /// </summary>
        private NewDeviceCommunication LoginDevice(Device device, out bool isSuper3Success, bool receiveFlag = false, bool downloadFlag = false, bool needStartFtpFlag = false)
        {
            // Starts as true, so a device without admin access, or one whose privilege request
            // succeeds, reports success to the caller.
            isSuper3Success = true;
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                    return null;
                }

                //设备登录使用的用户名密码端口
                string userName;
                string userPsw;
                string admunPsw;
                string portNum;
                string connectType;//telnet还是ssh，或是com

                // These empty defaults reach SetLoginDeviceConfig unchanged for a proxied
                // SSH/Telnet device when neither flag is set. The same happens for any connection
                // type the switch does not name.
                userName = "";
                userPsw = "";
                admunPsw = "";
                portNum = "";
                connectType = "";

                //判断是哪种连接方式
                switch (device.ConnectionType)
                {
                    // A serial device cannot do log collection or log download. Only a plain login
                    // takes the COM port here, with connectType "com".
                    case ConnectionType.Com://可能抛出
                        if (receiveFlag)
                        {
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.ComNotSupportForLogCollect);
                        }
                        else if (downloadFlag)
                        {
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.ComNotSupportForLogDown);
                        }
                        else
                        {
                            portNum = device.ConnectionCom().Port;
                            connectType = "com";
                        }

                        break;
                    case ConnectionType.Ssh:

                        // A proxied SSH link is refused for receiving and for downloading, each
                        // with its own code. With neither flag set it falls through with empty
                        // credentials and an empty port.
                        if (device.IsProxyEnable)
                        {
                            if (receiveFlag)
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSupportForProxyEnable);
                            }
                            else if (downloadFlag)
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSupportForProxyEnable2);
                            }
                        }
                        else
                        {
                            userPsw = device.ConnectionSsh().Password;
                            userName = device.ConnectionSsh().UserName;
                            admunPsw = device.ConnectionSsh().AdminPassword;
                            connectType = "ssh";
                            portNum = device.ConnectionSsh().Port.ToString();
                        }

                        break;
                    // Same rules as the SSH case, but the credentials and port come from the
                    // Telnet connection settings.
                    case ConnectionType.Telnet:
                        if (device.IsProxyEnable)
                        {
                            if (receiveFlag)
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSupportForProxyEnable);
                            }
                            else if (downloadFlag)
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSupportForProxyEnable2);
                            }
                        }
                        else
                        {
                            userPsw = device.ConnectionTelnet().Password;
                            userName = device.ConnectionTelnet().UserName;
                            admunPsw = device.ConnectionTelnet().AdminPassword;
                            connectType = "telnet";
                            portNum = device.ConnectionTelnet().Port.ToString();
                        }

                        break;
                    default:
                        break;
                }

                //初始化
                string ftpServerPort;
                string localAddress;
                ftpServerPort = "";
                localAddress = "";

                // The FTP server runs on this host so that the device can push files to it. Its
                // address is the local interface that GetlocalIp picks for reaching the device
                // through the login port. The server's listen port goes into the session config
                // for the later FTP_Put calls.
                if (!needStartFtpFlag)
                {
                    FtpServerCommon ftp = FtpServerCommon.instance;
                    string currentFtpServerPath = GetFtpServerPath();
                    if (currentFtpServerPath != null)
                    {
                        CommonUtils utils = new CommonUtils();
                        // A serial link has no network path to this host, so both FTP fields
                        // become null rather than empty strings.
                        if ((device.ConnectionType).Equals(ConnectionType.Com))
                        {
                            ftpServerPort = null;
                            localAddress = null;
                        }
                        else
                        {
                            // portNum is the SSH/Telnet port string set in the switch. If it is
                            // still empty, int.Parse throws FormatException, and the last catch
                            // below turns that into the LoginDevice error.
                            localAddress = utils.GetlocalIp(int.Parse(portNum), device.DeviceAddress);
                            //启动ftp服务器
                            bool result = ftp.StartServer(localAddress, GetFtpServerPath());
                            if (result)
                            {
                                int listenPort = ftp.GetListenPort(localAddress);
                                ftpServerPort = listenPort.ToString();
                                Lgr.Debug("ftp server listen port: " + ftpServerPort);
                            }
                            else
                            {
                                // If the server does not start, login stops here with the
                                // not-started error, before any connection to the device is
                                // opened.
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownNotStartManual);
                            }
                        }
                    }
                }

                //登录设备获取登录会话
                DeviceCommunicationConfiguration dcConfig = new DeviceCommunicationConfiguration();
                dcConfig.SetLoginDeviceConfig(portNum, connectType, device.DeviceAddress, userName, userPsw, localAddress, ftpServerPort);

                NewDeviceCommunication targetDevice = null;
                // Only construction holds the static lock. Login below runs outside it, so several
                // devices can log in at the same time.
                lock (_loginDevLock)
                {
                    targetDevice = new NewDeviceCommunication(dcConfig, null);
                }

                NewDeviceCommunication.DeviceCommunicationEnum loginState = targetDevice.Login();
                // Only MycommandEror counts as a login failure here. Every other state goes on to
                // the privilege step.
                if (loginState == NewDeviceCommunication.DeviceCommunicationEnum.MycommandEror)
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.LoginDevice);
                }

                // For admin-access devices, the level-3 privilege is requested with the admin
                // password. If the request throws, the session is logged out first and the
                // original exception is rethrown; a failed logout is only logged. A
                // CommonDeviceCommandError result only clears isSuper3Success and logs an error.
                if (device.IsAdminAccessEnable)
                {
                    NewDeviceCommunication.DeviceCommunicationEnum result;
                    try
                    {
                        result = targetDevice.GetLevel3Privilege(admunPsw);
                    }
                    catch
                    {
                        try
                        {
                            targetDevice.Logout();
                        }
                        catch (Exception le)
                        {
                            Lgr.Debug(le);
                        }
                        throw;
                    }
                    if (result == NewDeviceCommunication.DeviceCommunicationEnum.CommonDeviceCommandError)
                    {
                        isSuper3Success = false;
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ErrorCodeConstants.Getadmun3Privilege));
                    }
                }

                return targetDevice;
            }
            catch (EvleliaDeviceConnException hdce)//可能抛出
            {
                // A connection error is raised again under its own error code. If its Reason
                // contains the marker checked below, the localized login-failed text replaces it
                // as the message argument. Otherwise the device's Reason is passed through as is.
                Lgr.Error(hdce);
                string str = "";
                bool error = hdce.Reason.Contains("{??");
                if (error)
                {
                    str = this._messageManager.GetMessage("maintenance_loginDevFailed");
                    EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { str });
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
                }
                return null;
            }
            catch (EvleliaException he)
            {
                //抛出我知道的异常
                Lgr.Error(LocalMessageManager.Instance.GetMessage(he.ErrorCode));
                // Known Evlelia errors keep their error code. They are rethrown after their
                // localized message is logged.
                throw he;
            }
            catch (Exception e)
            {
                //我不知道的异常
                Lgr.Error(e.ToString());
                // Anything else, such as a port that does not parse, is reported as the generic
                // LoginDevice error.
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.LoginDevice);
                return null;
            }
        }

        /// <summary>
        /// Returns the local FTP root, creating it on first use. The path always ends in a
        /// backslash, so callers append a temporary name directly, as in GetFtpServerPath() +
        /// "temp3.log". Every transfer lands here before it is moved into a device's download
        /// folder.
        /// </summary>
        private string GetFtpServerPath()
        {
            string dir = Constants.APP_START_PATH + LogDownLoadConst.FtpServerPath + @"\";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        /// <summary>
        /// 获取设备当前日志文件存放路径
        /// </summary>
        /// <param name="back">log-file sumary命令的回显</param>
        /// <returns></returns>
        public string GetRemoteDeviceLogFilePath(string back)
        {
            // Scans every line of the log-file summary. A later line containing the marker
            // overwrites an earlier match.
            string[] backContents = back.Split('\n');
            string result = "";
            for (int i = 0; i < backContents.Length; i++)
            {
                if (backContents[i].Contains("Log file directory"))
                {
                    result = backContents[i].Trim();
                    // Keeps the text after the first colon and the space that follows it. For the
                    // line "Log file directory : flash:/logfile", the first colon is the
                    // separator, so the result is "flash:/logfile". When nothing follows ": ", the
                    // whole trimmed line is kept.
                    if (result.Length > result.IndexOf(":") + 2)
                    {
                        result = result.Substring(result.IndexOf(":") + 2, result.Length - (result.IndexOf(":") + 2));
                    }
                }
            }
            // An empty result means no line had the marker. It is reported as the
            // log-file-directory error instead of returning "".
            if (result == "")
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir);
            }
            return result;
        }

        /// <summary>
        /// 查看文件列表返回后过滤返回一个日志文件列表
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public ObservableCollection<LogFile> GetDeviceLogList(string back)
        {
            ObservableCollection<LogFile> result = new ObservableCollection<LogFile>();
            IList<string> strList = new List<string>();
            // Normalizes CRLF first, so that splitting on '\n' leaves no trailing '\r' on the
            // file-name token.
            back = back.Replace("\r\n", "\n");
            string[] backContents = back.Split('\n');
            for (int i = 0; i < backContents.Length; i++)
            {
                strList.Clear();
                // Only lines mentioning ".log" are treated as file rows. Each is split on single
                // spaces and empty tokens are dropped, so runs of spaces collapse and fields can
                // be read by position.
                if (backContents[i].Contains(".log"))
                {
                    for (int j = 0; j < backContents[i].Split(' ').Length; j++)
                    {
                        if (backContents[i].Split(' ')[j] != "")
                        {
                            strList.Add(backContents[i].Split(' ')[j]);
                        }
                    }
                    string size;
                    long intSize;
                    string dateAndTime;
                    DateTime date;
                    string name;
                    // A "(*)" marker adds one token in front of the size and shifts every field by
                    // one. Without it, the size is token 2, the timestamp is the four tokens 3 to
                    // 6, and the name is token 7; with it, they are 3, 4 to 7 and 8. A shorter row
                    // throws ArgumentOutOfRangeException, and a non-numeric size throws
                    // FormatException.
                    if (backContents[i].Contains("(*)"))
                    {
                        size = strList[3];
                        intSize = long.Parse(size);
                        dateAndTime = strList[4] + " " + strList[5] + " " + strList[6] + " " + strList[7];
                        date = DateTime.Parse(dateAndTime);
                        name = strList[8].Trim();
                    }
                    else
                    {
                        size = strList[2];
                        intSize = long.Parse(size);
                        dateAndTime = strList[3] + " " + strList[4] + " " + strList[5] + " " + strList[6];
                        date = DateTime.Parse(dateAndTime);
                        name = strList[7].Trim();
                    }
                    // The time is stored as text in the "yyyy-MM-dd HH:mm:ss" format.
                    // GetLogFileList parses it back with DateTime.Parse to compare file ages.
                    LogFile theLogFile = new LogFile(name, date.ToString("yyyy-MM-dd HH:mm:ss"), intSize);
                    result.Add(theLogFile);
                }
            }
            // A listing with no .log rows is raised as the not-found error, never returned as an
            // empty collection.
            if (result.Count == 0)
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownNotFindLog);
            }
            return result;
        }

        /// <summary>
        /// 获取保存到本地的目标地址
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public string GetDestFileAddress(Device device)
        {
            if (device == null)
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                return null;
            }
            // Downloads land in the device's data directory, under the configured download
            // subfolder. Callers create the folder when it is missing and append "\\" plus the
            // file name.
            string dest = "";
            dest = device.DataDirectory() + "\\" + LogDownLoadConst.Instance.DownLoadToLocalPath;
            return dest;
        }

        /// <summary>
        /// 根据key获取value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            // Loads Conf\EvleliaMaintenance.xml on every call, relative to the current working
            // directory. It then looks up an appSettings add element by its key attribute.
            XmlDocument doc = new XmlDocument();

            string xmlPath = "Conf\\EvleliaMaintenance.xml";

            doc.Load(xmlPath);
            // 根据 XPath 查询节点
            string xpathExpression = "//configuration/appSettings/add[@key='" + key + "']";

            // 获取查询到的节点
            XmlNodeList nodes = doc.SelectNodes(xpathExpression);
            string value = "";

            // A value is read only when exactly one element matches. No match, a duplicate key, or
            // a missing value attribute all leave value empty.
            if (nodes != null && nodes.Count == 1)
            {
                // 只遍历第一个匹配的节点
                XmlElement element = (XmlElement)nodes[0];
                value  = element.GetAttribute("value");
            }

            // Any empty result is reported with the destination-port error code, whatever key was
            // asked for. Receive uses this method for the "port" key.
            if (value == "")
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveGetDestationPort);
            }
            return value;
        }

        /// <summary>
        /// 获取日志接收设备生成的日志路径
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public string GetLogReceivePath(Device device)
        {
            // Builds the device's data directory plus the receive-log subfolder. Anything thrown
            // inside the try, including from the null-device check, is logged and replaced by the
            // receive-destination error. The final return "" is reached only when neither branch
            // returned.
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
                else
                {
                    string log_path = device.DataDirectory();
                    log_path = log_path + "\\" + LogReceiveConst.Instance.LogPath;
                    return log_path;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveGetDestation);
            }
            return "";
        }

        /// <summary>
        /// Downloads the newest log file of one device over a session that is already logged in.
        /// The device FTP-puts the file to the local server under a temporary name. The method then
        /// waits for completion in a way chosen by IsDeviceV5 and by whether FTP_Put timed out.
        /// Finally it moves the temporary file into the download folder under its real name and
        /// checks its size against the device listing. Success sets LoadFlag; a cancel sets
        /// e.Cancel and logs out.
        /// </summary>
        private void DownLoadNewestOne(
                  JobBizDownLoadFile jobBizDownLoadFile,
                  NewDeviceCommunication dc,
                  BackgroundWorker bgw,
                  DoWorkEventArgs e,
                  DataGridItemDeviceLogDownload devItem)
        {
            try
            {
                //参数检查
                if (jobBizDownLoadFile != null)
                {
                    Device device = jobBizDownLoadFile.device;

                    //获取对应设备所有LogFile
                    List<LogFile> newestFiles = GetLogFileList(dc, device, 1, bgw, e);
                    // When several files share the newest timestamp, GetLogFileList returns all of
                    // them, and only the first is used. A null list, as returned on cancellation,
                    // leaves theLogFile null.
                    LogFile theLogFile = newestFiles == null ? null : newestFiles[0];
                    //cancel
                    if (bgw.CancellationPending)
                    {
                        // This cancel check recurs between every slow step. It sets e.Cancel so
                        // the worker reports itself cancelled, and it logs out only while the
                        // connection is still up. The DoWork_ finally block later skips its own
                        // Logout because GetConnectionState is then false.
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }

                    if (theLogFile != null)
                    {
                        //判断设备是否为v5不具备断点续传-------------
                        bool isDeviceV5 = IsDeviceV5(device, dc);
                        //判断设备是否为v5不具备断点续传-------------结束

                        //传输文件
                        string workTimeStamp = "";
                        //获取日志文件名
                        string fileName = theLogFile.Name;
                        //获取存储路径并创建存储目录----------------------
                        string dest = "";
                        dest = GetDestFileAddress(jobBizDownLoadFile.device);
                        if (!Directory.Exists(dest))
                        {
                            Directory.CreateDirectory(dest);
                        }
                        //获取存储路径并创建存储目录----------------------结束
                        if (bgw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }
                        //获取ftp认证
                        NewDeviceCommunication.DeviceCommunicationEnum ftpLogin = dc.FTP_Login();
                        // Checked again after FTP_Login, because the login round trip gives the
                        // user time to cancel. Any FTP_Login result other than Success ends in the
                        // FTP-failure error branch.
                        if (bgw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }

                        //成功下载日志文件
                        if (ftpLogin == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            Lgr.Info(_messageManager.GetMessage("maintenance_logDown_loginFtpSucceed"));
                            //生成时间戳-----------
                            workTimeStamp = GetTempFileName();
                            //生成时间戳-----------结束，可能抛出异常
                            //下载日志文件到ftp服务器
                            devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadingOne");
                            // StepInfo accumulates one line per step as a history for the grid
                            // row. DownLoadInfo holds only the latest message.
                            devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";

                            // The remote directory comes from the first GetLogFileList call for
                            // this device. If the device has no entry, the transfer is skipped and
                            // the method returns without setting LoadFlag or raising an error.
                            if (_filePathDictionary.ContainsKey(jobBizDownLoadFile.device.DeviceId))
                            {
                                string filePath = _filePathDictionary[jobBizDownLoadFile.device.DeviceId];
                                // Strips everything up to and including the first '/', leaving a
                                // path relative to the storage root. "flash:/logfile" becomes
                                // "logfile", giving the remote name "logfile/x.log". "flash:/"
                                // becomes "", giving just "x.log". A path with no '/' keeps its
                                // full text, because IndexOf returns -1 and the substring starts
                                // at 0.
                                filePath = filePath.Substring(filePath.IndexOf('/') + 1, filePath.Length - 1 - filePath.IndexOf('/'));

                                if (filePath.Length == 0)
                                {
                                    filePath = fileName;
                                }
                                else
                                {
                                    filePath = filePath + "/" + fileName;
                                }

                                NewDeviceCommunication.DeviceCommunicationEnum resPut = NewDeviceCommunication.DeviceCommunicationEnum.Success;

                                //loop Tftp
                                bool isOverTime = false;

                                // The device's stop lock is held across the stop check and the
                                // whole FTP_Put. StopDownLoadJob takes the same lock. So it either
                                // runs before the put starts, and this check sees StopFlag, or it
                                // waits until FTP_Put has returned. The lock entry must already
                                // exist, which the DoWork_ wrapper ensures.
                                lock (_stopDownloadDictionary[device].Object)
                                {
                                    //stop label
                                    if (_stopDownloadDictionary[device].StopFlag || bgw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        return;
                                    }
                                    try
                                    {
                                        resPut = dc.FTP_Put(filePath, workTimeStamp);
                                    }
                                    catch (EvleliaDeviceConnException hdce)
                                    {
                                        // When a cancel lies behind the connection error, whatever
                                        // part of the file reached the FTP folder is still moved
                                        // into the download folder under the real name. Any older
                                        // copy there is replaced first.
                                        if (bgw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                            {
                                                string resPath2 = dest + "\\" + fileName;
                                                if (File.Exists(resPath2))
                                                {
                                                    File.Delete(resPath2);
                                                }
                                                File.Move(GetFtpServerPath() + workTimeStamp, resPath2);
                                            }
                                            return;
                                        }
                                        // Only a timeout is remembered. It switches completion
                                        // detection to the local server's view of the transfer.
                                        if (hdce.ErrorCode == ErrorCodeConstants.TimeOut)
                                        {
                                            isOverTime = true;
                                        }
                                    }
                                }

                                // For a non-V5 device after a timeout, the local server's state
                                // for the device address is polled, without pausing, for as long
                                // as it reads 1. A state of -1 marks failure. Any other value
                                // waits one second and accepts the transfer only if the temporary
                                // file's size equals the size listed on the device, for example
                                // 20480 bytes on both sides.
                                if (!isDeviceV5 && isOverTime != false)
                                {
                                    int state = FtpServerCommon.instance.GetClientTransferState(jobBizDownLoadFile.device.DeviceAddress);
                                    while (state == 1)
                                    {
                                        if (bgw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            break;
                                        }
                                        state = FtpServerCommon.instance.GetClientTransferState(jobBizDownLoadFile.device.DeviceAddress);
                                    }
                                    if (state == -1)
                                    {
                                        resPut = NewDeviceCommunication.DeviceCommunicationEnum.MycommandEror;
                                    }
                                    else
                                    {
                                        Thread.Sleep(1000);
                                        FileInfo temfile = new FileInfo(GetFtpServerPath() + workTimeStamp);
                                        if (temfile.Length == theLogFile.Size)
                                        {
                                            resPut = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                                        }
                                    }
                                }
                                else if (isDeviceV5)
                                {
                                    while (resPut == NewDeviceCommunication.DeviceCommunicationEnum.EndTransMissCommand)
                                    {
                                        resPut = dc.FTP_GetFileState();
                                        if (bgw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                            {
                                                string resPath = dest + "\\" + fileName;

                                                if (File.Exists(resPath))
                                                {
                                                    File.Delete(resPath);
                                                }
                                                File.Move(GetFtpServerPath() + workTimeStamp, resPath);
                                            }
                                            return;
                                        }
                                    }
                                }

                                //将传输完毕后得到的文件重命名为需要的文件名
                                string resPath0 = dest + "\\" + fileName;

                                // The move happens whatever resPut is. A failed or short transfer
                                // therefore still leaves its partial file under the real name, and
                                // the size check below decides success.
                                if (File.Exists(resPath0))
                                {
                                    File.Delete(resPath0);
                                }
                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                {
                                    File.Move(GetFtpServerPath() + workTimeStamp, resPath0);
                                }
                                //下载日志文件到ftp服务器------------结束

                                //maybe cancel
                                if (bgw.CancellationPending)
                                {
                                    e.Cancel = true;
                                    if (dc.GetConnectionState())
                                    {
                                        dc.Logout();
                                    }
                                    return;
                                }
                                // Success alone is not trusted: the moved file must exist and
                                // match the listed size exactly. If the file is missing, neither
                                // LoadFlag nor an error results.
                                if (resPut == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                                {
                                    //maybe cancel
                                    if (bgw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        return;
                                    }

                                    //check if succeed if succeed 
                                    if (File.Exists(resPath0))
                                    {
                                        FileInfo file = new FileInfo(resPath0);
                                        if (file.Length == theLogFile.Size)
                                        {
                                            string temStr2 = _messageManager.GetMessage("maintenance_logDown_oneSucceed");

                                            Lgr.Info(temStr2);

                                            jobBizDownLoadFile.LoadFlag = true;
                                        }
                                        else
                                        {
                                            string temStr2 = _messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownLoadOneFile);
                                            Lgr.Error(temStr2);
                                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadOneFile);
                                        }
                                    }
                                }
                                else
                                {
                                    //maybe cancel
                                    if (bgw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        return;
                                    }

                                    //报错
                                    string temStr2 = _messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownLoadOneFile);
                                    Lgr.Error(temStr2);
                                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadOneFile);
                                }
                            }
                        }
                        else
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownFTPFail));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownFTPFail);
                        }
                    }
                    else
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownNotFindLog));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownNotFindLog);
                    }
                }
                else
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceParameterAbsent));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
            }
            catch (EvleliaDeviceConnException hdce)//可能抛出
            {
                // Error handling shared by the workers. Connection errors keep their code, with
                // Reason as the argument; Evlelia errors pass through; anything else becomes the
                // one-file download error.
                Lgr.Error(hdce);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2);
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadOneFile);
            }
        }

        //判断设备是否是v5处于具有双系统的V7
        public bool IsDeviceV5(Device device, NewDeviceCommunication dc)
        {
            // Decides from "display version" whether the device is treated as V5. The reply has
            // its newlines removed and is matched against a pattern that captures the major
            // version after "Software, Version" and the model text just before "uptime is". A
            // model starting with CR16, R61 or R62 together with major version 7 counts as V5.
            // Otherwise only major version 5 does. If the pattern fails, both captures are empty
            // and the result is false.
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNeedLogin);
                }
                //通过匹配dis version 的回显
                //提取Comware Software, Version后面第一位的数值
                //提取 reserved.H3C 到 uptime is 之间的 字符串
                //currentList  是 4000 对应的CR16  9500对应R62 10500系列对应R600X 11500xxx R60‘1xx 
                List<string> currentList = new List<string>();
                // Prefixes are compared with StartsWith against the model text after it has been
                // upper-cased. A model text "r62xx" becomes "R62XX" and matches R62.
                currentList.Add("CR16");
                currentList.Add("R61");
                currentList.Add("R62");

                //1.执行 'display version'
                string res = dc.ExecCmd("display version", 20);

                // '.' in the pattern does not match '\n', so removing newlines lets ".*" span what
                // were separate lines of the reply.
                res = res.Replace("\n", "");

                Regex re = new Regex(@"Comware Software, Version ([0-9]+).[0-9]+.*reserved.H3C (.*) uptime is", (RegexOptions.IgnoreCase));

                string version = "";
                if (re.IsMatch(res))
                {
                    //获取Version后面第一位的数值
                    version = re.Match(res).Groups[1].ToString();
                    Lgr.Info("设备版本:" + version);
                }

                //2.匹配        
                bool isExist = false;
                foreach (var item in currentList)
                {
                    // The match is run again on each pass. For a reply that does not match,
                    // Groups[2] is empty and no prefix can match it.
                    string deviceInfo = re.Match(res).Groups[2].ToString();
                    //如果存在相等的项则匹配成功
                    if (deviceInfo.ToUpper().StartsWith(item))
                    {
                        isExist = true;
                        break;
                    }


                }
                if (isExist && version == "7")
                {
                    Lgr.InfoFormat("设备类型假V7，为V5");
                    return true;
                }

                if (version == "5")
                {
                    Lgr.InfoFormat("设备类型为V5");
                }
                else
                {
                    Lgr.InfoFormat("设备类型为V7");
                }

                // Versions are compared as text. Only "5" gives true here; "7", "" or any other
                // value gives false.
                return version == "5";
            }
            catch (EvleliaDeviceConnException hdce)//可能抛出
            {
                Lgr.Error(hdce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });


                return false;
            }
            catch (EvleliaException he)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ErrorCodeConstants.MaintenanceIsDeviceV5) + he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceIsDeviceV5);
                return false;
            }
        }

        //线程安全的生成临时文件名的方法

        private string GetTempFileName()
        {
            string workTimeStamp;
            // lock(this) serializes name generation with the instance's other lock(this) users.
            // With _countNum at 4 and temp5.log still present, the loop skips to temp6.log. An IO
            // error while checking is reported as the create-temp error.
            lock (this)
            {
                try
                {
                    workTimeStamp = "";
                    do
                    {
                        _countNum++;
                        workTimeStamp = "temp" + _countNum + ".log";
                    } while (File.Exists(GetFtpServerPath() + workTimeStamp));
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownCreateTemp);
                    return null;
                }
            }
            return workTimeStamp;
        }

        /// <summary>
        /// Downloads up to three of the newest log files with the same put, wait, move and
        /// size-check steps as DownLoadNewestOne. Each file gets its own temporary name and its own
        /// result. successNum counts verified files, while downLoadFlag turns false on any failed
        /// put or size mismatch; LoadFlag is set only when none failed. isOverTime is declared once
        /// for all files, so after one timeout the later files also take the local-server wait
        /// path.
        /// </summary>
        private void DownLoadNewestThree(
           JobBizDownLoadFile jobBizDownLoadFile,
           NewDeviceCommunication dc,
           BackgroundWorker bgw,
           DoWorkEventArgs e,
           DataGridItemDeviceLogDownload devItem)
        {
            try
            {
                if (jobBizDownLoadFile != null)
                {
                    string fileName = string.Empty;
                    string destFile = string.Empty;

                    //获取日志文件列表
                    List<LogFile> lfList = GetLogFileList(dc, jobBizDownLoadFile.device, 3, bgw, e);

                    //success or fail
                    bool downLoadFlag = true;
                    int successNum = 0;
                    //maybe stop
                    if (bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }
                    // A null list gets here only when GetLogFileList returned null without a
                    // pending cancel. That case is reported as the not-found error.
                    if (lfList != null)
                    {
                        //下载最新的3个LOG文件------------------------begin
                        //判断设备是否为v5不具备断点续传-------------
                        bool isDeviceV5 = IsDeviceV5(jobBizDownLoadFile.device, dc);
                        //判断设备是否为v5不具备断点续传-------------结束

                        bool isOverTime = false;
                        NewDeviceCommunication.DeviceCommunicationEnum ftpLogin = dc.FTP_Login();
                        if (ftpLogin == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            //tftp传送文件
                            devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloadingThree");
                            devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                            foreach (var name in lfList)
                            {
                                //maybe stop
                                if (bgw.CancellationPending)
                                {
                                    e.Cancel = true;
                                    if (dc.GetConnectionState())
                                    {
                                        dc.Logout();
                                    }
                                    return;
                                }
                                fileName = name.Name;
                                // Resolved for each file, although it depends only on the device.
                                // The folder is created if it is missing.
                                destFile = GetDestFileAddress(jobBizDownLoadFile.device);
                                if (!Directory.Exists(destFile))
                                {
                                    Directory.CreateDirectory(destFile);
                                }
                                NewDeviceCommunication.DeviceCommunicationEnum resPut = NewDeviceCommunication.DeviceCommunicationEnum.Success;

                                // A fresh temporary name per file keeps the three transfers from
                                // landing on the same local file.
                                string workTimeStamp = GetTempFileName();

                                if (_filePathDictionary.ContainsKey(jobBizDownLoadFile.device.DeviceId))
                                {
                                    string filePath = _filePathDictionary[jobBizDownLoadFile.device.DeviceId];
                                    filePath = filePath.Substring(filePath.IndexOf('/') + 1, filePath.Length - 1 - filePath.IndexOf('/'));

                                    if (filePath.Length == 0)
                                    {
                                        filePath = fileName;
                                    }
                                    else
                                    {
                                        filePath = filePath + "/" + fileName;
                                    }
                                    string dest2 = destFile + "\\" + fileName;

                                    lock (_stopDownloadDictionary[jobBizDownLoadFile.device].Object)
                                    {
                                        //stop label
                                        if (_stopDownloadDictionary[jobBizDownLoadFile.device].StopFlag || bgw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            return;
                                        }

                                        try
                                        {
                                            resPut = dc.FTP_Put(filePath, workTimeStamp);
                                        }
                                        catch (EvleliaDeviceConnException hdce)
                                        {
                                            if (bgw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                                {
                                                    if (File.Exists(dest2))
                                                    {
                                                        File.Delete(dest2);
                                                    }
                                                    File.Move(GetFtpServerPath() + workTimeStamp, dest2);
                                                }
                                                return;
                                            }
                                            // Any connection error marks this file failed before
                                            // the timeout check. A timeout can still turn it into
                                            // Success below if the full size arrives.
                                            resPut = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                                            if (hdce.ErrorCode == ErrorCodeConstants.TimeOut)
                                            {
                                                isOverTime = true;
                                            }
                                        }
                                    }

                                    if (!isDeviceV5 && isOverTime != false)
                                    {
                                        int state = FtpServerCommon.instance.GetClientTransferState(jobBizDownLoadFile.device.DeviceAddress);
                                        while (state == 1)
                                        {
                                            // A cancel during the wait moves the partial file
                                            // under its real name and returns straight away,
                                            // skipping the remaining files.
                                            if (bgw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                                {
                                                    if (File.Exists(dest2))
                                                    {
                                                        File.Delete(dest2);
                                                    }
                                                    File.Move(GetFtpServerPath() + workTimeStamp, dest2);
                                                }
                                                return;
                                            }
                                            state = FtpServerCommon.instance.GetClientTransferState(jobBizDownLoadFile.device.DeviceAddress);
                                        }
                                        if (state == -1)
                                        {
                                            resPut = NewDeviceCommunication.DeviceCommunicationEnum.MycommandEror;
                                        }
                                        else
                                        {
                                            Thread.Sleep(1000);
                                            FileInfo temfile = new FileInfo(GetFtpServerPath() + workTimeStamp);
                                            if (temfile.Length == name.Size)
                                            {
                                                resPut = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                                            }
                                        }
                                    }
                                    else if (isDeviceV5)
                                    {
                                        while (resPut == NewDeviceCommunication.DeviceCommunicationEnum.EndTransMissCommand)
                                        {
                                            resPut = dc.FTP_GetFileState();
                                            if (bgw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                                {
                                                    if (File.Exists(dest2))
                                                    {
                                                        File.Delete(dest2);
                                                    }
                                                    File.Move(GetFtpServerPath() + workTimeStamp, dest2);
                                                }
                                                return;
                                            }
                                        }

                                    }

                                    // As in the one-file path, the temporary file replaces the
                                    // destination whether it is complete or partial. The size
                                    // check below decides whether the file counts.
                                    if (File.Exists(dest2))
                                    {
                                        File.Delete(dest2);
                                    }
                                    if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                    {
                                        File.Move(GetFtpServerPath() + workTimeStamp, dest2);
                                    }

                                    //maybe stop
                                    if (bgw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        return;
                                    }
                                    if (resPut == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                                    {
                                        // A Success whose moved file is missing neither counts nor
                                        // fails. Only a size mismatch or a non-Success result
                                        // clears downLoadFlag.
                                        if (File.Exists(dest2))
                                        {
                                            FileInfo file = new FileInfo(dest2);
                                            if (file.Length == name.Size)
                                            {
                                                string temStr = _messageManager.GetMessage("maintenance_logDown_download") + name.Name + _messageManager.GetMessage("maintenance_logDown_succeed");

                                                Lgr.Info(temStr);
                                                successNum++;
                                            }
                                            else
                                            {
                                                string temStr = _messageManager.GetMessage("maintenance_logDown_download") + name.Name + _messageManager.GetMessage("maintenance_logDown_failed");
                                                Lgr.Error(temStr);

                                                downLoadFlag = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        string temStr = _messageManager.GetMessage("maintenance_logDown_download") + name.Name + _messageManager.GetMessage("maintenance_logDown_failed");
                                        Lgr.Error(temStr);

                                        downLoadFlag = false;
                                    }
                                }
                            }
                            // Every file must pass. Two verified files and one size mismatch give
                            // successNum 2 but downLoadFlag false, so the three-file error is
                            // raised. If the device has no remote-path entry, every file is
                            // skipped and LoadFlag is still set.
                            if (downLoadFlag == true)
                            {
                                Lgr.Info(_messageManager.GetMessage("maintenance_logDown_threeSucceed"));

                                jobBizDownLoadFile.LoadFlag = true;
                            }
                            else
                            {
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownLoadThreeFile));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadThreeFile);
                            }
                        }
                        else
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownFTPFail));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownFTPFail);
                        }
                    }
                    else
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownNotFindLog));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownNotFindLog);
                    }
                }
                else
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceParameterAbsent));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadThreeFile);
            }
        }

        //返回的是filePath  设备的日志文件路径
        // 比较 返回最新生成的3个
        public List<LogFile> GetLogFileList(NewDeviceCommunication dc, Device device, int number, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            // Reads the device's log directory with "display logfile summary", lists it with
            // "dir", and returns the newest file (number 1) or the newest three (any other
            // number). The directory is cached in _filePathDictionary on the first call for each
            // device, and later calls keep that first value. On cancel it returns null after
            // setting e.Cancel and logging out. A null dc or a failed summary command is raised as
            // an error.
            if (dc == null)
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNeedLogin);
            }
            else
            {
                string comd = string.Empty;
                string back = string.Empty;

                List<LogFile> files = new List<LogFile>();

                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                    return null;
                }
                //获取日志文件的文件路径
                comd = "display logfile summary";
                back = dc.ExecCmd(comd, 20);
                // Only the generic failure markers are checked on the summary output. A reply
                // without a directory line is caught by GetRemoteDeviceLogFilePath.
                if (GetCommandBackState(back))
                {
                    //如果成功...
                    string strPath = "";
                    //过滤返回值
                    strPath = GetRemoteDeviceLogFilePath(back);
                    if (!_filePathDictionary.ContainsKey(device.DeviceId))
                    {
                        _filePathDictionary.TryAdd(device.DeviceId, strPath);
                    }
                    //获取成功 列出文件列表
                    comd = "dir " + strPath + "/";
                    // The directory gets a trailing slash, so "flash:/logfile" lists as "dir
                    // flash:/logfile/".
                    back = dc.ExecCmd(comd, 20);
                    //1.获取系统文件是否存在
                    if (GetDirCmdBackState(back, strPath))
                    {
                        // GetDeviceLogList raises its own error when there are no .log rows, so
                        // the list is never empty from here on.
                        ObservableCollection<LogFile> list = GetDeviceLogList(back);

                        DateTime largestDate;
                        //2.list转list<logfile>
                        List<LogFile> listLogFiles = list.ToList();

                        // For a single file, the latest CreateTime is found first. Then every
                        // entry with exactly that time is added, so a tie returns more than one
                        // file.
                        if (number == 1)
                        {
                            if (list.Count > 0)
                            {
                                //获取最新的文件列表 并且加入字段
                                largestDate = DateTime.Parse(listLogFiles[0].CreateTime);
                                for (int j = 1; j < listLogFiles.Count; j++)
                                {
                                    if (bgw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }

                                        return null;
                                    }
                                    DateTime tempDateTime = DateTime.Parse(listLogFiles[j].CreateTime);

                                    //只保留时间最新的那个文件
                                    if (tempDateTime > largestDate)
                                    {
                                        largestDate = tempDateTime;
                                    }
                                }
                                for (int j = 0; j < listLogFiles.Count; j++)
                                {
                                    if (DateTime.Parse(listLogFiles[j].CreateTime) == largestDate)
                                    {
                                        files.Add(listLogFiles[j]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With three or fewer files, all are returned as they are. With more,
                            // each of three passes finds the latest remaining time, adds the entry
                            // it matches, and removes that entry so the next pass searches the
                            // rest. Times 10:00, 12:00, 11:00 and 09:00 return 12:00, then 11:00,
                            // then 10:00.
                            if (list.Count > 3)
                            {
                                //获取最新的3个文件列表 并且加入字段
                                for (int n = 0; n < 3; n++)
                                {
                                    largestDate = DateTime.Parse(listLogFiles[0].CreateTime);
                                    for (int j = 1; j < listLogFiles.Count; j++)
                                    {
                                        if (bgw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            return null;
                                        }
                                        DateTime tempDateTime = DateTime.Parse(listLogFiles[j].CreateTime);

                                        //只保留时间最新的那个文件
                                        if (tempDateTime > largestDate)
                                        {
                                            largestDate = tempDateTime;
                                        }
                                    }
                                    for (int j = 0; j < listLogFiles.Count; j++)
                                    {
                                        if (DateTime.Parse(listLogFiles[j].CreateTime) == largestDate)
                                        {
                                            files.Add(listLogFiles[j]);
                                            listLogFiles.Remove(listLogFiles[j]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                files = listLogFiles;
                            }
                        }

                        // Selecting no file is raised as the not-found error, not returned as an
                        // empty list.
                        if (files.Count == 0)
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownNotFindLog));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownNotFindLog);
                        }
                        return files;
                    }
                }
                else
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir);
                }
            }
            return null;
        }

        /// <summary>
        /// Downloads, one at a time, the files the user ticked in the list that LogCollectInit
        /// stored for this device. It uses the put, wait and move steps used elsewhere. num counts
        /// files whose temporary copy matched the listed size, and shouldNum counts ticked files.
        /// LoadFlag is set only when the two are equal, so ticking nothing also sets it. The device
        /// must already be a key of GetCommonDictionary.
        /// </summary>
        private void WindowLogDownLoad(
             JobBizWindowDownLoad jobBizWindowDownLoad,
             Window win,
             NewDeviceCommunication dc,
             DoWorkEventArgs e,
             BackgroundWorker bw,
             DataGridItemDeviceLogDownload devItem
            )
        {
            try
            {
                if (jobBizWindowDownLoad == null)
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceParameterAbsent));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
                else if (win == null)
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceGetWinFail));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceGetWinFail);
                }
                else
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }

                    //判断设备是否为v5不具备断点续传-------------

                    //计算是否为V5设备
                    bool isDeviceV5 = IsDeviceV5(jobBizWindowDownLoad.device, dc);

                    //判断设备是否为v5不具备断点续传-------------


                    bool isOverTime = false;

                    //维持一个字符串，用来保持目标路径
                    string destFilePath = "";

                    //一个接口管理我的设备名
                    string destFileName = "";

                    // This is the shared dictionary stored by SetCommonDictionary.
                    // LogFile.IsSelected holds the choice the user made in the window.
                    Dictionary<Device, PopWindowParameter> dic = GetCommonDictionary();

                    //认证
                    NewDeviceCommunication.DeviceCommunicationEnum logRes = dc.FTP_Login();


                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }
                    //成功下载日志文件
                    if (logRes == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        Lgr.Info(_messageManager.GetMessage("maintenance_logDown_loginFtpSucceed"));
                        //完成一个成功的下载 1.生成下载位置 2.修改本段文件路径 3.确认是否成功 4.覆盖

                        //成功的数量
                        int num = 0;
                        //需要的日志的数量
                        int shouldNum = 0;
                        devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_downloading");
                        devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                        for (int i = 0; i < dic[jobBizWindowDownLoad.device].LogFileList.Count; i++)
                        {
                            //stop label
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                if (dc.GetConnectionState())
                                {
                                    dc.Logout();
                                }
                                return;
                            }

                            LogFile logFile = dic[jobBizWindowDownLoad.device].LogFileList[i];
                            //在选择过后 判断控件是否选中
                            if (logFile.IsSelected)
                            {
                                //如果这个当选被选中的 下载目标路径就在里面
                                shouldNum++;

                                destFileName = logFile.Name;
                                destFilePath = GetDestFileAddress(jobBizWindowDownLoad.device);
                                if (!Directory.Exists(destFilePath))
                                {
                                    Directory.CreateDirectory(destFilePath);
                                }
                                // destFilePath now names the final file: the device's download
                                // folder, "\\", and the ticked file's name.
                                destFilePath = destFilePath + "\\" + logFile.Name;
                                //生成临时名


                                string workTimeStamp = GetTempFileName();

                                if (_filePathDictionary.ContainsKey(jobBizWindowDownLoad.device.DeviceId))
                                {
                                    string filePath1 = _filePathDictionary[jobBizWindowDownLoad.device.DeviceId];
                                    filePath1 = filePath1.Substring(filePath1.IndexOf('/') + 1, filePath1.Length - 1 - filePath1.IndexOf('/'));

                                    if (filePath1.Length == 0)
                                    {
                                        filePath1 = destFileName;
                                    }
                                    else
                                    {
                                        filePath1 = filePath1 + "/" + destFileName;
                                    }
                                    NewDeviceCommunication.DeviceCommunicationEnum res = NewDeviceCommunication.DeviceCommunicationEnum.Success;

                                    lock (_stopDownloadDictionary[jobBizWindowDownLoad.device].Object)
                                    {
                                        //stop label
                                        if (_stopDownloadDictionary[jobBizWindowDownLoad.device].StopFlag || bw.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                            return;
                                        }

                                        try
                                        {
                                            res = dc.FTP_Put(filePath1, workTimeStamp);
                                        }
                                        catch (EvleliaDeviceConnException hdce)
                                        {
                                            if (bw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                                {
                                                    if (File.Exists(destFilePath))
                                                    {
                                                        File.Delete(destFilePath);
                                                    }
                                                    File.Move(GetFtpServerPath() + workTimeStamp, destFilePath);
                                                }
                                                return;
                                            }

                                            if (hdce.ErrorCode == ErrorCodeConstants.TimeOut)
                                            {
                                                isOverTime = true;
                                            }

                                        }
                                    }

                                    // Any case other than "non-V5 with a timeout" goes to the
                                    // FTP_GetFileState loop. That loop runs only while res is
                                    // EndTransMissCommand, so a non-V5 device without a timeout
                                    // keeps FTP_Put's own result.
                                    if (!isDeviceV5 && isOverTime != false)
                                    {
                                        Lgr.Debug("version: V7; overtime true");
                                        int state = FtpServerCommon.instance.GetClientTransferState(jobBizWindowDownLoad.device.DeviceAddress);
                                        while (state == 1)
                                        {
                                            if (bw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                // A cancel only leaves the wait loop. The state
                                                // check still runs, and the cancel check after it
                                                // moves the partial file and returns.
                                                break;
                                            }
                                            state = FtpServerCommon.instance.GetClientTransferState(jobBizWindowDownLoad.device.DeviceAddress);
                                        }
                                        Lgr.Debug("uploadState: " + state);
                                        if (state == -1)
                                        {
                                            res = NewDeviceCommunication.DeviceCommunicationEnum.MycommandEror;
                                        }
                                        else
                                        {
                                            Thread.Sleep(1000);
                                            FileInfo temfile = new FileInfo(GetFtpServerPath() + workTimeStamp);
                                            if (temfile.Length == logFile.Size)
                                            {
                                                res = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Lgr.Debug("version: V3V5V7");
                                        while (res == NewDeviceCommunication.DeviceCommunicationEnum.EndTransMissCommand)
                                        {
                                            res = dc.FTP_GetFileState();
                                            if (bw.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                if (dc.GetConnectionState())
                                                {
                                                    dc.Logout();
                                                }
                                                if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                                {
                                                    if (File.Exists(destFilePath))
                                                    {
                                                        File.Delete(destFilePath);
                                                    }
                                                    File.Move(GetFtpServerPath() + workTimeStamp, destFilePath);
                                                }
                                                return;
                                            }
                                        }
                                    }
                                    Lgr.Debug("ftpPutEnum: " + res);

                                    // This check comes before the size check, so an interrupted
                                    // transfer is moved into place but never counted.
                                    if (bw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                        {
                                            if (File.Exists(destFilePath))
                                            {
                                                File.Delete(destFilePath);
                                            }
                                            File.Move(GetFtpServerPath() + workTimeStamp, destFilePath);
                                        }
                                        return;
                                    }

                                    // Here the size is checked on the temporary file before the
                                    // move, where the newest-file paths check the moved file.
                                    if (res == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                                    {
                                        //验证下载的长度是否相等
                                        if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                        {
                                            FileInfo temfile = new FileInfo(GetFtpServerPath() + workTimeStamp);
                                            if (temfile.Length == logFile.Size)
                                            {
                                                //因为单个设备保留最低的就是三个日志，所以说此处无需关系，docancel之后索引的变化情况
                                                num++;
                                            }
                                        }
                                    }
                                    // A missing temporary file after the wait ends the whole job
                                    // with the window-download error. The remaining ticked files
                                    // are not tried.
                                    if (File.Exists(destFilePath))
                                    {
                                        File.Delete(destFilePath);
                                    }
                                    if (File.Exists(GetFtpServerPath() + workTimeStamp))
                                    {
                                        File.Move(GetFtpServerPath() + workTimeStamp, destFilePath);
                                    }
                                    else
                                    {
                                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadWindowFail);
                                        return;
                                    }


                                    //maybe stop
                                    if (bw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        if (dc.GetConnectionState())
                                        {
                                            dc.Logout();
                                        }
                                        return;
                                    }
                                }
                            }

                        }
                        // Equal counts mean every ticked file was verified. Three ticked and two
                        // verified fail the job, unless a cancel is pending, in which case the
                        // method returns as cancelled instead.
                        if (num == shouldNum)
                        {
                            string temStr1 = _messageManager.GetMessage("maintenance_logDown_downSucceed");

                            Lgr.Info(temStr1);

                            jobBizWindowDownLoad.LoadFlag = true;
                        }
                        else
                        {
                            string temStr1 = _messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownLoadWindowFail);
                            Lgr.Error(temStr1);
                            //maybe stop
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                if (dc.GetConnectionState())
                                {
                                    dc.Logout();
                                }
                                return;
                            }

                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadWindowFail);
                        }
                    }
                    else
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownFTPFail));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownFTPFail);
                    }
                }
            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadWindowFail);
            }
        }

        /// <summary>
        /// Undoes on the device what Receive changed, guided by the flags stored for it in
        /// _logReceiveConfigs: the loghost entry, the info-center switch and the loghost source
        /// interface. It enters system view, restores each flagged item, quits and logs out, and
        /// then drops the device from the selected set and from the syslog server's rules. A device
        /// missing from _logReceiveConfigs throws KeyNotFoundException, which is reported as the
        /// stop-receive error.
        /// </summary>
        public void StopReceiveWork(Device device, NewDeviceCommunication dc, DataGridItemDeviceLogRecveive devItem)
        {
            try
            {
                if (device == null)
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceParameterAbsent));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
                else
                {
                    //执行命令
                    string comd = string.Empty;
                    string back = string.Empty;
                    comd = "system-view";
                    back = dc.ExecCmd(comd, 20);
                    // Entry to system view is confirmed by its exact banner text. Any other reply
                    // fails with the not-system-view error.
                    if (back.Contains("System View: return to User View with Ctrl+Z."))
                    {
                        Lgr.Info(_messageManager.GetMessage("maintenance_logReceive_enterSystemViewSucceed"));

                        //获取主机的对应网段
                        string localAddress = GetLocalSuitIpAddress(device);
                        // The host address must be the one Receive set as loghost, so it is
                        // computed again in the same way, through GetLocalSuitIpAddress.
                        if (localAddress == "")
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveNotFindLocalAddress));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveNotFindLocalAddress);
                        }
                        // WhetherNeedConfigLoghost holds what ConfigSourceInterface found before
                        // any change: "-1" for no loghost for this host, "" for one without a
                        // port, or a port number. With "-1" the entry is removed. With a port such
                        // as "1514" the entry is set back to that port. With "" it is removed and
                        // then added again without a port below.
                        if (_logReceiveConfigs[device].IsConfigLoghost)
                        {
                            comd = "undo info-center loghost " + localAddress;
                            if (_logReceiveConfigs[device].WhetherNeedConfigLoghost != "" && _logReceiveConfigs[device].WhetherNeedConfigLoghost != "-1")
                            {
                                comd = "info-center loghost " + localAddress + " port " + _logReceiveConfigs[device].WhetherNeedConfigLoghost;
                            }
                            back = dc.ExecCmd(comd, 20);
                            if (GetCommandBackState(back))
                            {
                                if (_logReceiveConfigs[device].WhetherNeedConfigLoghost == "")
                                {
                                    comd = "info-center loghost " + localAddress;
                                    back = dc.ExecCmd(comd, 20);
                                    if (GetCommandBackState(back))
                                    {
                                        string tempStr = _messageManager.GetMessage("maintenance_logReceive_undoLoghostSucceed");
                                        devItem.ReceiveStateInfo = tempStr;
                                        devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                                        Lgr.Info(devItem.ReceiveStateInfo);
                                        _logReceiveConfigs[device].UndoConfigLoghost = true;
                                    }
                                    else
                                    {
                                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveUndoLoghost));
                                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveUndoLoghost);
                                    }
                                }
                                else
                                {
                                    string tempStr = _messageManager.GetMessage("maintenance_logReceive_undoLoghostSucceed");
                                    devItem.ReceiveStateInfo = tempStr;
                                    devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                                    Lgr.Info(devItem.ReceiveStateInfo);
                                    _logReceiveConfigs[device].UndoConfigLoghost = true;
                                }
                            }
                            else
                            {
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveUndoLoghost));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveUndoLoghost);
                            }
                        }

                        // The info center is switched off again only if it was off before
                        // (MyselfEnable) and Receive turned it on (IsEnable).
                        if (_logReceiveConfigs[device].MyselfEnable && _logReceiveConfigs[device].IsEnable)
                        {
                            comd = "undo info-center enable";
                            back = dc.ExecCmd(comd, 20);
                            if (GetCommandBackState(back))
                            {
                                string tempStr = _messageManager.GetMessage("maintenance_logReceive_undoInfoCenterEnableSucceed");
                                Lgr.Info(tempStr);
                                devItem.ReceiveStateInfo = tempStr;
                                devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                                _logReceiveConfigs[device].UndoEnable = true;
                            }
                            else
                            {
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveUndoLogInfo));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveUndoLogInfo);
                            }
                        }
                        // Puts back the source interface that ConfigSourceInterface recorded
                        // before it changed it.
                        if (_logReceiveConfigs[device].IsConfigSource)
                        {
                            comd = "info-center loghost source " + _logReceiveConfigs[device].OriginalDeviceInterface;
                            back = dc.ExecCmd(comd, 20);
                            if (GetCommandBackState(back))
                            {
                                string tempStr = _messageManager.GetMessage("maintenance_logReceive_undoSourceSucceed");
                                Lgr.Info(tempStr);
                                devItem.ReceiveStateInfo = tempStr;
                                devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                                _logReceiveConfigs[device].UndoConfigSource = true;
                            }
                            else
                            {
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveUndoLogSource));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveUndoLogSource);
                            }
                        }
                        comd = "quit";
                        back = dc.ExecCmd(comd, 20);
                        // The device is removed from the selected set and from the syslog rules
                        // only after a clean quit. Otherwise the quit error is raised and the
                        // device stays selected.
                        if (GetCommandBackState(back))
                        {
                            dc.Logout();

                            if (_selecetedDevices.ContainsKey(device))
                            {
                                string removedValue;
                                _selecetedDevices.TryRemove(device, out removedValue);
                                _server.DeleteReceiveRules(device);
                            }
                        }
                        else
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogQuit));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogQuit);
                        }
                    }
                    else
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceNotSystemView));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSystemView);
                    }
                }
            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce);

                // Each handler logs out before rethrowing, so the session does not stay open after
                // the failure. If that Logout throws, its exception replaces the original one.
                if (dc.GetConnectionState())
                {
                    dc.Logout();
                }

                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);

                if (dc.GetConnectionState())
                {
                    dc.Logout();
                }
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2);

                if (dc.GetConnectionState())
                {
                    dc.Logout();
                }

                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.StopReceiveLogFail);
            }
        }


        /// <summary>
        /// GetLocalSuitIpAddress
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public string GetLocalSuitIpAddress(Device device)
        {
            // Returns the local address that GetlocalIp picks for reaching the device through its
            // SSH or Telnet port. Other connection types, and ports that do not parse, give "".
            // Evlelia errors are raised again by code only; other exceptions become the
            // local-address error carrying their message.
            try
            {
                //根据获取到的设备ip和端口 返回相应的本地的ip地址
                CommonUtils utils = new CommonUtils();
                string localAddress = "";

                if (device.ConnectionType == ConnectionType.Ssh)
                {
                    int port;
                    // The port is turned into text and parsed back, so TryParse fails only if that
                    // text is not a valid int.
                    if (int.TryParse(device.ConnectionSsh().Port.ToString(), out port))
                    {
                        localAddress = utils.GetlocalIp(port, device.DeviceAddress);
                    }
                }
                else if (device.ConnectionType == ConnectionType.Telnet)
                {
                    int port;
                    if (int.TryParse(device.ConnectionTelnet().Port.ToString(), out port))
                    {
                        localAddress = utils.GetlocalIp(port, device.DeviceAddress);
                    }
                }
                return localAddress;
            }
            catch (EvleliaException he)
            {
                EvleliaExceptionThrowHelper.Throw(he.ErrorCode);
            }
            catch (Exception e)
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveNotFindLocalAddress, new object[] { e.Message });
            }

            return "";
        }

        /// <summary>
        /// 获取设备的接收日志是否成功状态
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public ProcessState GetReceiveState(Device device)
        {
            // Finds the grid row whose TargetDevice is this exact Device object, comparing
            // references rather than values. A device with no row, or an equal but separate
            // object, reads as UnBegin.
            foreach (var theItem in _recveives.Values)
            {
                if (ReferenceEquals(theItem.TargetDevice, device))
                {
                    return theItem.ReceiveState;
                }
            }

            return ProcessState.UnBegin;
        }

        /// <summary>
        /// Reads the device's log directory and file listing. It stores the parsed files as the
        /// LogFileList of the device's entry in the common dictionary, which WindowLogDownLoad
        /// reads later. The entry must already exist; otherwise indexing throws, and the generic
        /// catch reports the log-file-directory error.
        /// </summary>
        private void LogCollectInit(JobBizDownLoadFile jobBizDownLoadFile,
            NewDeviceCommunication dc,
            BackgroundWorker bw,
            DoWorkEventArgs e
        )
        {
            //获取全部的LOG文件的方法 参数为 设备对象
            try
            {
                if (jobBizDownLoadFile == null)
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceParameterAbsent));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceParameterAbsent);
                }
                else
                {
                    //代码定义
                    string comd = string.Empty;
                    string back = string.Empty;
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }

                    // This is the shared instance itself, so the assignment below changes it
                    // directly. SetCommonDictionary then stores the same reference again.
                    Dictionary<Device, PopWindowParameter> dictionary = GetCommonDictionary();

                    //获取日志文件存放路经 保存在字典里面
                    comd = "display logfile summary";
                    back = dc.ExecCmd(comd, 20);

                    if (GetCommandBackState(back))
                    {
                        //如果成功...
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }

                        string strPath = "";
                        //过滤返回值
                        strPath = GetRemoteDeviceLogFilePath(back);
                        if (!_filePathDictionary.ContainsKey(jobBizDownLoadFile.device.DeviceId))
                        {
                            // TryAdd after the check keeps the first directory seen for the
                            // device. A later different path is not recorded.
                            _filePathDictionary.TryAdd(jobBizDownLoadFile.device.DeviceId, strPath);
                        }
                        //获取成功 列出文件列表
                        comd = "dir " + strPath + "/";

                        // Saved before the dir command runs, so GetLogFileDir returns the path
                        // even if the listing then fails.
                        _logFileDir = strPath;

                        back = dc.ExecCmd(comd, 20);
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }
                        //1.获取系统文件是否存在
                        if (GetDirCmdBackState(back, strPath))
                        {
                            dictionary[jobBizDownLoadFile.device].LogFileList = GetDeviceLogList(back);
                            SetCommonDictionary(dictionary);
                        }
                    }
                    else
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir);
                    }
                }
            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownGetLogFileDir);
            }
        }

        /// <summary>
        /// 为传入的日志接收任务的设备添加停止参数
        /// </summary>
        /// <param name="jobBizReceiveLog"></param>
        public void InitDictionary(JobBizReceiveLog jobBizReceiveLog)
        {
            // TryAdd keeps the first parameter for a device. A second receive job for the same
            // Device does not replace it, so DoWork_StopReceiveLog would stop the first job.
            lock (this)
            {
                var param = new StopReceiveParameter();
                param.JobBizReceiveLog = jobBizReceiveLog;
                _paramList.TryAdd(jobBizReceiveLog.device, param);
            }
        }

        public void InitJobDictionary(DataGridItemDeviceLogDownload devItem, JobBizWindowDownLoad jobBizWindowDownLoad)
        {
            // A row that is already present keeps its first job, because TryAdd ignores
            // duplicates.
            lock (this)
            {
                _jobBizDowloadFileDictionary.TryAdd(devItem, jobBizWindowDownLoad);
            }
        }

        public ConcurrentDictionary<DataGridItemDeviceLogDownload, JobBizWindowDownLoad> GetJobDictionary()
        {
            // Returns the live dictionary held in the field, so callers see and change the same
            // entries.
            return _jobBizDowloadFileDictionary;
        }



        public void InitDownLoadStopParam(JobBizDownLoadFile jobBizDownLoadFile)
        {

            lock (this)
            {
                // A later job for the same device replaces the earlier stop parameter, unlike
                // InitDictionary, which keeps the first.
                var param = new StopDownLoadParameter();
                param.JobBizDownLoadFile = jobBizDownLoadFile;

                if (_downLoadStopParam.ContainsKey(jobBizDownLoadFile.device))
                {
                    _downLoadStopParam[jobBizDownLoadFile.device] = param;
                }
                else
                {
                    _downLoadStopParam.TryAdd(jobBizDownLoadFile.device, param);
                }
            }
        }

        /// <summary>
        /// Cuts text into chunks at lines matching splitContent. "first" starts each chunk at a
        /// matching line, "last" ends each chunk after one, and any other position returns an empty
        /// list. With "first" and pattern "interface", the text "a\ninterface X\nip
        /// address\ninterface Y\nb" gives "a\n", "interface X\nip address\n" and "interface Y\nb".
        /// Text before the first match forms its own chunk.
        /// </summary>
        public List<string> GetSplitList(string textContent, string splitContent, string position)
        {
            List<string> backList = new List<string>();

            string trimtextContent = "";
            string[] lines = default(string[]);

            int tempIndex = 0;
            int index = 0;
            int k = 0;
            int iposition = 0;

            if (position.ToLower() == "first")
            {
                // iposition 1 stands for "first" and 0 for "last". The comparison ignores case, so
                // "First" works too.
                iposition = 1;
            }
            else if (position.ToLower() == "last")
            {
                iposition = 0;
            }
            else
            {
                return backList;
            }

            trimtextContent = textContent.Trim();
            lines = textContent.Trim().Split('\n');
            Regex regex = new Regex(splitContent);

            foreach (var str in lines)
            {
                // k is the running offset just past each line's '\n'. After lines of 1 and 11
                // characters, k is 14, and the start of the second line is 14 - 11 - 1 = 2.
                k = k + str.Count() + 1;
                if (regex.IsMatch(str))
                {
                    if (iposition == 0)
                    {
                        index = k;
                    }
                    else
                    {
                        index = k - str.Count() - 1;
                    }
                    // Zero-length chunks are skipped. With "first", a match on the very first line
                    // gives index 0, which adds nothing.
                    if (index > tempIndex)
                    {
                        // The last line has no '\n' in the text, so k ends one past the text's
                        // length, and the -1 trims that overshoot. In the 38-character example, k
                        // ends at 39 and the final chunk runs from offset 25 to 38.
                        if (index > trimtextContent.Count())
                        {
                            backList.Add(trimtextContent.Substring(tempIndex, index - 1 - tempIndex));
                        }
                        else
                        {
                            backList.Add(trimtextContent.Substring(tempIndex, index - tempIndex));
                        }
                        tempIndex = index;
                    }
                }
            }

            //add the rest
            index = k;
            if (index > tempIndex)
            {
                if (index > trimtextContent.Count())
                {
                    backList.Add(trimtextContent.Substring(tempIndex, index - 1 - tempIndex));
                }
                else
                {
                    backList.Add(trimtextContent.Substring(tempIndex, index - tempIndex));
                }
            }
            return backList;
        }

        //这是修改成 窗口调用线程的方法
        public void StopDownLoadJob(DataGridItemDeviceLogDownload devItem, JobBizWindowDownLoad jobBizWindowDownLoad)
        {
            // Stops a window download. It sets the device's StopFlag under its stop lock, asks
            // JobCenter to stop the job, and closes the local FTP data connection for the device
            // address. res stays -10 when the device has no stop entry. A result of 1 marks the
            // row as Stopping, 0 returns without changes, and any other value is only logged.
            int res = -10;

            if (_stopDownloadDictionary.ContainsKey(jobBizWindowDownLoad.device))
            {
                // The worker holds this same lock for the whole FTP_Put, so taking it here waits
                // until a running put returns. The worker then sees StopFlag before it starts its
                // next put.
                lock (_stopDownloadDictionary[jobBizWindowDownLoad.device].Object)
                {
                    if (_stopDownloadDictionary.ContainsKey(jobBizWindowDownLoad.device))
                    {
                        _stopDownloadDictionary[jobBizWindowDownLoad.device].StopFlag = true;
                    }

                    //这里是用来配合BizInvoke方法里的 CheckStoped 用的
                    res = JobCenter.Instance.StopJob(jobBizWindowDownLoad);

                    //shutDown the FTP connection
                    FtpServerCommon.instance.CloseDataConection(devItem.TargetDevice.DeviceAddress);
                }
            }
            if (res == 0)
            {
                return;
            }
            if (res == 1)
            {
                devItem.DownloadState = ProcessState.Stopping;
                devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_stoppingDownload");
                devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
            }
            else
            {
                Lgr.Info(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownStop));
            }
        }

        public ConcurrentDictionary<Device, StopDownLoadParameter> GetDownLoadStopParamDictionary()
        {
            return _downLoadStopParam;
        }

        /// <summary>
        /// Stores the dictionary by reference under lock(this). GetCommonDictionary reads it
        /// without the lock and returns that same object.
        /// </summary>
        public void SetCommonDictionary(Dictionary<Device, PopWindowParameter> devAndTempFileName)
        {

            lock (this)
            {
                _devAndTempFileName = devAndTempFileName;
            }
        }

        public Dictionary<Device, PopWindowParameter> GetCommonDictionary()
        {
            return _devAndTempFileName;
        }

        public ConcurrentDictionary<Device, LogReceiveConfig> GetLogReceiveConfigs()
        {
            return _logReceiveConfigs;
        }

        //为了让方法可以进行到接收日志阶段
        public JobResult DoWork_StopReceiveLog(JobBizStopReceiveLog jobBizStopReceiveLog,
            BackgroundWorker bw,
            DoWorkEventArgs e,
            DataGridItemDeviceLogRecveive devItem
        )
        {
            //结果类型定义
            JobResult result = new JobResult();
            // Job body that stops log receiving for a device. It asks JobCenter to stop the
            // receive job that InitDictionary stored. A result of 0 leaves the device untouched;
            // any other value logs in again with receiveFlag set and runs StopReceiveWork, which
            // logs out itself. Errors come back as ErrorCode -1 with the message in ErrorDesc. A
            // device without an InitDictionary entry fails here with KeyNotFoundException.
            result.ErrorCode = 0;

            //逻辑代码定义
            try
            {
                int res = JobCenter.Instance.StopJob(_paramList[jobBizStopReceiveLog.device].JobBizReceiveLog);
                if (res == 0)
                {
                    Lgr.Info("还未开始");
                }
                else
                {
                    //登录设备

                    devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_connectingdevice");
                    devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";

                    bool isSuper3Success = true;

                    // needStartFtpFlag keeps its default of false, so this login also starts the
                    // local FTP server.
                    NewDeviceCommunication targetDevice = LoginDevice(jobBizStopReceiveLog.device, out isSuper3Success, true);

                    if (!isSuper3Success)
                    {
                        // A fixed prompt text is shown instead of a localized message. The stop
                        // continues with the lower privilege.
                        devItem.ReceiveStateInfo = "提示：获取管理员权限失败！";
                        devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                    }

                    //关闭日志接收功能 
                    if (targetDevice != null)
                    {
                        StopReceiveWork(jobBizStopReceiveLog.device, targetDevice, devItem);
                    }
                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                string temStr = hdce.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = e2.Message;
                Lgr.Error(e2.ToString());
                return result;
            }
        }

        public ConcurrentDictionary<Device, StopReceiveParameter> GetStopReceiveParameters()
        {
            return _paramList;
        }

        /// <summary>
        /// Stricter variant of the public overload. Besides the same markers, it also fails on
        /// file-not-found and wrong-device text. errorCode is always set to 0.
        /// </summary>
        private bool GetCommandBackState(string back, out int errorCode)
        {
            errorCode = 0;
            string[] backContents = back.Split('\n');
            foreach (var str in backContents)
            {
                if (str.Trim() == "^")
                {
                    return false;
                }
                else if (str.Trim() == "System is in batch backup or data smooth or configuration recover, there will be no response to your command")
                {
                    return false;
                }
                else if (str.Trim() == "System is busy or this command can't be executed because of no such privilege!")
                {
                    return false;
                }
                else if (str.Contains("The file or directory doesn't exist"))
                {
                    return false;
                }
                else if (str.Contains("File can't be found"))
                {
                    return false;
                }
                else if (str.Contains("Wrong device"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when any reply line is just "^" or one of the two system-busy messages,
        /// and true otherwise, so an empty reply counts as success. The raw reply is logged at Info
        /// level on every call.
        /// </summary>
        public bool GetCommandBackState(string back)
        {
            Lgr.Info(back);
            string[] backContents = back.Split('\n');
            foreach (var str in backContents)
            {
                if (str.Trim() == "^")
                {
                    return false;
                }
                if (str.Trim() == "System is in batch backup or data smooth or configuration recover, there will be no response to your command")
                {
                    return false;
                }
                else if (str.Trim() == "System is busy or this command can't be executed because of no such privilege!")
                {
                    return false;
                }
            }
            return true;
        }

        //提供给下载表格窗体的 检测函数
        private bool GetDirCmdBackState(string back, string path)
        {
            // After the generic check passes, a dir reply that names a missing file or a wrong
            // device raises the not-found-or-wrong error, with the path as its argument. A failed
            // generic check raises the dir error instead.
            if (GetCommandBackState(back))
            {
                string[] backContents = back.Split('\n');
                foreach (var str in backContents)
                {
                    if (str.Contains("The file or directory doesn't exist") || str.Contains("File can't be found") || str.Contains("Wrong device"))
                    {
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadDownFileNotFoundOrWrong, new object[] { path });
                        return false;
                    }
                }
            }
            else
            {
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogDownLoadDownDirError);
                return false;
            }
            return true;
        }

        //为了让方法可以进行到下载日志阶段
        public JobResult DoWork_LogCollectInit(
            JobBizDownLoadFile jobBizDownLoadFile
            , BackgroundWorker bw
            , DoWorkEventArgs e
            , DataGridItemDeviceLogDownload devItem
        )
        {
            //结果类型定义
            JobResult result = new JobResult();
            // Job body that loads a device's file list for the download window. It clears
            // _logFileDir, marks the row InitRunning, logs in with needStartFtpFlag true so that
            // no local FTP server is started, and runs LogCollectInit. Errors come back as
            // ErrorCode -1, and the finally logs out. A cancel returns null instead of a
            // JobResult.
            result.ErrorCode = 0;

            //逻辑代码定义Device ConnectionType
            NewDeviceCommunication tarDevice = null;
            try
            {
                _logFileDir = "";
                //重置图标loading
                devItem.WindowLoadState = WindowLoadState.InitRunning;
                //更新状态
                devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_logCollectIniting");
                devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";

                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return null;
                }

                bool isSuper3Success = true;
                tarDevice = LoginDevice(jobBizDownLoadFile.device, out isSuper3Success, false, true, true);

                if (!isSuper3Success)
                {
                    devItem.DownLoadInfo = "提示：获取管理员权限失败！";
                    devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                }

                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    if (tarDevice.GetConnectionState())
                    {
                        tarDevice.Logout();
                    }
                    return null;
                }

                if (tarDevice != null)
                {
                    //日志文件列表
                    LogCollectInit(jobBizDownLoadFile, tarDevice, bw, e);
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.LoginDevice);
                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                string temStr = hdce.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = e2.Message;
                Lgr.Error(e2.ToString());
                return result;
            }
            finally
            {
                if (tarDevice != null)
                {
                    if (tarDevice.GetConnectionState())
                    {
                        tarDevice.Logout();
                    }
                }
            }
        }

        //日志批量下载
        public JobResult DoWork_WindowLogDownLoad(
            JobBizWindowDownLoad jobBizWindowDownLoad
           , Window win
           , DoWorkEventArgs e
           , BackgroundWorker bw
           , DataGridItemDeviceLogDownload devItem
       )
        {
            // Creates the device's stop entry on first use, or clears StopFlag so that an earlier
            // stop does not block this run. Entries are never removed from the dictionary, so
            // StopDownLoadJob can always find one after a download has started.
            if (!_stopDownloadDictionary.ContainsKey(jobBizWindowDownLoad.device))
            {
                FlagAndLock theFlag = new FlagAndLock();
                _stopLock = new object();
                theFlag.Object = _stopLock;
                theFlag.StopFlag = false;
                _stopDownloadDictionary.TryAdd(jobBizWindowDownLoad.device, theFlag);
            }
            else
            {
                _stopDownloadDictionary[jobBizWindowDownLoad.device].StopFlag = false;
            }
            //结果类型定义
            JobResult result = new JobResult();
            result.ErrorCode = 0;

            //逻辑代码定义
            NewDeviceCommunication dc = null;
            try
            {
                bool isSuper3Success = true;
                // downloadFlag true refuses serial and proxied links. needStartFtpFlag false
                // starts the local FTP server that the device pushes files to.
                dc = LoginDevice(jobBizWindowDownLoad.device, out isSuper3Success, false, true, false);

                if (!isSuper3Success)
                {
                    devItem.DownLoadInfo = "提示：获取管理员权限失败！";
                    devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                }

                if (dc != null)
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return result;
                    }
                    WindowLogDownLoad(jobBizWindowDownLoad, win, dc, e, bw, devItem);


                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                // Here the message is rebuilt from the error code and Reason through the message
                // manager, where the other job bodies use the exception's Message.
                string temStr = _messageManager.GetMessage(hdce.ErrorCode, hdce.Reason);
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                // ErrorDesc gets the full exception text, including the stack trace, not just
                // Message.
                result.ErrorDesc = e2.ToString();
                Lgr.Error(e2.ToString());
                return result;
            }
            finally
            {
                // Runs on every exit, including cancel paths that already logged out.
                // GetConnectionState prevents a second Logout.
                if (dc != null)
                {
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                }
            }
        }

        /// <summary>
        /// Job body for the newest-three download. It prepares the stop entry, logs in with
        /// downloadFlag set and the local FTP server started, and hands the session to
        /// DownLoadNewestThree. Errors come back as ErrorCode -1, and the finally logs out.
        /// </summary>
        public JobResult DoWork_DownLoadNewestThree(
            JobBizDownLoadFile jobBizDownLoadFile
            , BackgroundWorker bgw
            , DoWorkEventArgs e
            , DataGridItemDeviceLogDownload devItem
        )
        {
            // Same stop-entry setup as the window download. It must happen before login, so that a
            // stop request issued during login finds an entry to lock.
            if (!_stopDownloadDictionary.ContainsKey(jobBizDownLoadFile.device))
            {
                FlagAndLock theFlag = new FlagAndLock();
                _stopLock = new object();
                theFlag.Object = _stopLock;
                theFlag.StopFlag = false;
                _stopDownloadDictionary.TryAdd(jobBizDownLoadFile.device, theFlag);
            }
            else
            {
                _stopDownloadDictionary[jobBizDownLoadFile.device].StopFlag = false;
            }
            //结果类型定义
            JobResult result = new JobResult();
            result.ErrorCode = 0;

            //逻辑代码定义
            NewDeviceCommunication dc = null;
            try
            {
                bool isSuper3Success = true;
                dc = LoginDevice(jobBizDownLoadFile.device, out isSuper3Success, false, true, false);

                if (!isSuper3Success)
                {
                    devItem.DownLoadInfo = "提示：获取管理员权限失败！";
                    devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                }

                if (dc != null)
                {
                    if (bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return result;
                    }
                    DownLoadNewestThree(jobBizDownLoadFile, dc, bgw, e, devItem);
                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                string temStr = _messageManager.GetMessage(hdce.ErrorCode, hdce.Reason);
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = e2.Message;
                Lgr.Error(e2.ToString());
                return result;
            }
            finally
            {
                if (dc != null)
                {
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                }
            }
        }

        /// <summary>
        /// Same as the window overload, but stops a newest-file job. The lock it takes is the
        /// device's entry created by DoWork_DownLoadNewestOne or DoWork_DownLoadNewestThree.
        /// </summary>
        public void StopDownLoadJob(DataGridItemDeviceLogDownload devItem, JobBizDownLoadFile jobBizDownLoadFile)
        {
            int res = -10;

            if (_stopDownloadDictionary.ContainsKey(jobBizDownLoadFile.device))
            {
                lock (_stopDownloadDictionary[jobBizDownLoadFile.device].Object)
                {
                    if (_stopDownloadDictionary.ContainsKey(jobBizDownLoadFile.device))
                    {
                        _stopDownloadDictionary[jobBizDownLoadFile.device].StopFlag = true;
                    }

                    //这里是用来配合BizInvoke方法里的 CheckStoped 用的
                    res = JobCenter.Instance.StopJob(jobBizDownLoadFile);

                    //shutDown the FTP connection
                    FtpServerCommon.instance.CloseDataConection(devItem.TargetDevice.DeviceAddress);
                }

            }
            if (res == 0)
            {
                return;
            }
            if (res == 1)
            {
                devItem.DownloadState = ProcessState.Stopping;
                devItem.DownLoadInfo = _messageManager.GetMessage("maintenance_logDown_stoppingDownload");
                devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
            }
            else
            {
                Lgr.Info(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogDownStop));
            }
        }

        /// <summary>
        /// Job body for the newest-file download. It prepares the stop entry, logs in with
        /// downloadFlag set and the local FTP server started, and runs DownLoadNewestOne. Errors
        /// come back as ErrorCode -1, and the finally logs out.
        /// </summary>
        public JobResult DoWork_DownLoadNewestOne(
            JobBizDownLoadFile jobBizDownLoadFile
            , BackgroundWorker bgw
            , DoWorkEventArgs e
            , DataGridItemDeviceLogDownload devItem
        )
        {
            if (!_stopDownloadDictionary.ContainsKey(jobBizDownLoadFile.device))
            {
                FlagAndLock theFlag = new FlagAndLock();
                _stopLock = new object();
                theFlag.Object = _stopLock;
                theFlag.StopFlag = false;
                _stopDownloadDictionary.TryAdd(jobBizDownLoadFile.device, theFlag);
            }
            else
            {
                _stopDownloadDictionary[jobBizDownLoadFile.device].StopFlag = false;
            }
            //结果类型定义
            JobResult result = new JobResult();
            result.ErrorCode = 0;

            //逻辑代码定义
            NewDeviceCommunication dc = null;
            try
            {
                bool isSuper3Success = true;
                dc = LoginDevice(jobBizDownLoadFile.device, out isSuper3Success, false, true, false);

                if (!isSuper3Success)
                {
                    devItem.DownLoadInfo = "提示：获取管理员权限失败！";
                    devItem.StepInfo = devItem.StepInfo + devItem.DownLoadInfo + "\n";
                }

                // Unlike the other download bodies, this cancel check runs before the null check,
                // and it returns null instead of the JobResult.
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }

                    return null;
                }

                if (dc != null)
                {
                    DownLoadNewestOne(jobBizDownLoadFile, dc, bgw, e, devItem);
                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                string temStr = hdce.Message;
                result.ErrorDesc = temStr;
                // The exception object itself is logged, so its stack trace goes into the log.
                Lgr.Error(hdce);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(he);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = e2.Message;
                Lgr.Error(e2);
                return result;
            }
            finally
            {
                if (dc != null)
                {
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                }
            }
        }

        public string GetLogFileDir()
        {
            return _logFileDir;
        }

        public void InitReceiveDevs(Dictionary<Int64, DataGridItemDeviceLogRecveive> recveives)
        {
            lock (this)
            {
                // Replaces the static dictionary for every instance. GetReceiveState searches
                // whichever dictionary was set last.
                _recveives = recveives;
            }
        }

        public Dictionary<Int64, DataGridItemDeviceLogRecveive> GetRecveives()
        {
            return _recveives;
        }

        public void InitDownloadDevs(Dictionary<Int64, DataGridItemDeviceLogDownload> downloads)
        {
            // Unlike InitReceiveDevs, this swaps the reference without taking lock(this).
            _downloads = downloads;
        }

        public Dictionary<Int64, DataGridItemDeviceLogDownload> GetDownloads()
        {
            return _downloads;
        }

        /// <summary>
        /// Makes the device send syslog from the interface that holds its management address. It
        /// reads the running configuration and records the existing loghost setting for this host.
        /// If a loghost source is set to a different interface than the one carrying the device
        /// address, it switches the source and records the original for StopReceiveWork. hasEnter
        /// tracks whether system view was entered, so that ExceptionLogoutDevice quits it before
        /// logging out.
        /// </summary>
        private void ConfigSourceInterface(
            NewDeviceCommunication dc
            , JobBizReceiveLog jobBizReceiveLog
            , DataGridItemDeviceLogRecveive devItem
            , BackgroundWorker bw
            , DoWorkEventArgs e
        )
        {
            bool hasEnter = false;
            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                    return;
                }
                devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_checkIfNeedConfigSource");
                devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";

                string comd = "display current-configuration";
                string back = dc.ExecCmd(comd, 20);

                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                    return;
                }
                if (GetCommandBackState(back))
                {
                    // Stored before anything is changed. Receive uses it to skip an existing
                    // loghost on the same port, and StopReceiveWork uses it to restore the prior
                    // state.
                    string value = GetWhetherneedConfigLoghost(devItem.TargetDevice, back);
                    _logReceiveConfigs[devItem.TargetDevice].WhetherNeedConfigLoghost = value;

                    // Splits the configuration into interface blocks, each running from an
                    // "interface NAME" line to the next one, and keeps the blocks that contain "ip
                    // address". The name pattern accepts forms such as GigabitEthernet1/0/1 and
                    // Vlan-interface10.
                    List<string> stringLists = GetSplitList(back, @"interface [a-zA-Z\-]+[0-9]+(\/[0-9]+)*([:\.][0-9]+)*", "first");
                    List<string> filterLists = new List<string>();
                    foreach (var str in stringLists)
                    {
                        if (str.Contains("ip address"))
                        {
                            filterLists.Add(str);
                        }
                    }
                    

                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                        return;
                    }
                    // Any chunk that contains a source line contributes its first line. When
                    // several do, the last one wins.
                    List<string> splitLists = GetSplitList(back, @"info-center loghost source ([a-zA-Z\-]+[0-9]+(\/[0-9]+)*([:\.][0-9]+)*)", "first");
                    string loghostStr = "";
                    foreach (var str in splitLists)
                    {
                        //这个是截取第一行
                        if (str.Contains("info-center loghost source"))
                        {
                            loghostStr = str.Split('\n')[0];
                        }
                    }
                    if (!string.IsNullOrEmpty(loghostStr))
                    {
                        string contrastStr = "";
                        foreach (var str in filterLists)
                        {
                            //这个是截取接口名
                            if (Regex.IsMatch(str, "ip address " + Regex.Escape(jobBizReceiveLog.device.DeviceAddress) + @"(\s|$)", RegexOptions.Multiline))
                            {
                                // The device address is escaped and must be followed by whitespace
                                // or a line end, so an address ending in .1 does not match a block
                                // holding one that ends in .10. The interface name comes from the
                                // block's first line, and the last matching block wins.
                                Regex regex1 = new Regex(@"interface ([a-zA-Z\-]+[0-9]+(\/[0-9]+)*([:\.][0-9]+)*)");
                                Match m1 = regex1.Match(str);
                                if (m1.Success)
                                {
                                    Group g1 = m1.Groups[1];
                                    contrastStr = g1.ToString();
                                }
                            }
                        }

                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }

                        Regex regex = new Regex(@"info-center loghost source ([a-zA-Z\-]+[0-9]+(\/[0-9]+)*([:\.][0-9]+)*)");
                        Match m = regex.Match(loghostStr);
                        string deviceStr = "";
                        if (m.Success)
                        {
                            Group g = m.Groups[1];
                            deviceStr = g.ToString();
                        }

                        //age 1.截取

                        //age 2. 比较

                        if (deviceStr != "" && contrastStr != "" && deviceStr.ToLower() != contrastStr.ToLower())
                        {
                            // Reached only when both interface names are known and differ ignoring
                            // case. A source that already matches, or an interface that cannot be
                            // found, needs no change.
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                if (dc.GetConnectionState())
                                {
                                    dc.Logout();
                                }
                                return;
                            }
                            devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_configingSource");
                            devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";

                            //age 3.设置全局设备回退接口的描述

                            _logReceiveConfigs[devItem.TargetDevice].OriginalDeviceInterface = deviceStr;

                            //age 4. 进入系统视图
                            comd = "system-view";
                            // Configuration commands need system view. hasEnter is set as soon as
                            // the banner is seen, so that every error path below leaves the view.
                            back = dc.ExecCmd(comd, 20);

                            if (back.Contains("System View: return to User View with Ctrl+Z."))
                            {
                                hasEnter = true;
                                comd = "info-center loghost source " + contrastStr;
                                back = dc.ExecCmd(comd, 20);

                                if (GetCommandBackState(back))
                                {
                                    // Set right after the command succeeds, before quitting, so
                                    // that StopReceiveWork can restore the source even if a later
                                    // step fails.
                                    _logReceiveConfigs[devItem.TargetDevice].IsConfigSource = true;

                                    if (bw.CancellationPending)
                                    {
                                        // On cancel, the view is left first, and logout happens
                                        // only if the quit succeeded. A failed quit raises the
                                        // quit error instead.
                                        e.Cancel = true;

                                        //不在请况下 退出一层试图
                                        comd = "quit";
                                        back = dc.ExecCmd(comd, 20);
                                        if (!GetCommandBackState(back))
                                        {
                                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogQuit);
                                        }
                                        else
                                        {
                                            if (dc.GetConnectionState())
                                            {
                                                dc.Logout();
                                            }
                                        }
                                        return;
                                        
                                        
                                    }
                                    
                                    //不在请况下 退出一层试图
                                    comd = "quit";
                                    back = dc.ExecCmd(comd, 20);
                                    if (!GetCommandBackState(back))
                                    {
                                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogQuit);
                                    }

                                }
                                else
                                {
                                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveSourceInterface);
                                }
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSystemView);
                            }
                        }
                        else
                        {
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                if (dc.GetConnectionState())
                                {
                                    dc.Logout();
                                }
                                return;
                            }
                            devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_checkOverNotNeed");
                            devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";


                        }
                    }
                    else
                    {
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                            return;
                        }
                        devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_checkOverNotNeed");
                        devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                    }
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveGetConfigLogFile);
                }
            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce.ToString());
                // ExceptionLogoutDevice tries to leave system view and log out. Its own failures
                // are only logged, so the original error is the one that propagates.
                ExceptionLogoutDevice(dc, hasEnter);

                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }
            catch (EvleliaException he)
            {
                Lgr.Error(he);
                ExceptionLogoutDevice(dc, hasEnter);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.ToString());
                ExceptionLogoutDevice(dc, hasEnter);
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveSourceInterfaceFail);
            }
        }

        //异常时用来还原日志，断开连接的
        private void ExceptionLogoutDevice(NewDeviceCommunication dc, bool flag)
        {
            // If the quit fails, the quit error is caught and logged just below, and the session
            // is not logged out.
            try
            {
                if (dc.GetConnectionState())
                {
                    if (flag)
                    {
                        string comd = "quit";
                        string back = dc.ExecCmd(comd, 20);
                        if (!GetCommandBackState(back))
                        {
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogQuit);
                        }
                        else
                        {
                            dc.Logout();
                        }
                    }
                    else
                    {
                        dc.Logout();
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        //为了让方法可以进行到接收日志阶段
        public JobResult DoWork_ReceiveLog(
            JobBizReceiveLog jobBizReceiveLog
            , BackgroundWorker bw
            , DoWorkEventArgs e
            , DataGridItemDeviceLogRecveive devItem
        )
        {
            //结果类型定义
            JobResult result = new JobResult();
            // Job body that starts log receiving. It replaces the device's LogReceiveConfig with a
            // fresh one, so flags from an earlier run cannot reach StopReceiveWork. It then logs
            // in with receiveFlag set and runs ConfigSourceInterface followed by Receive. Failures
            // come back as ErrorCode -1 with the message, and the finally logs out if the session
            // is still connected.
            result.ErrorCode = 0;

            //逻辑代码定义
            NewDeviceCommunication dc = null;

            bool isSucceed = false;
            try
            {
                //判断是否被取消
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return result;
                }

                //如果后续参数不存在 则创建
                LogReceiveConfig theConfig = new LogReceiveConfig();
                if (_logReceiveConfigs.ContainsKey(jobBizReceiveLog.device))
                {
                    // Replaced even when an entry already exists, so each run starts with every
                    // flag cleared.
                    _logReceiveConfigs[jobBizReceiveLog.device] = theConfig;
                }
                else
                {
                    _logReceiveConfigs.TryAdd(jobBizReceiveLog.device, theConfig);
                }

                devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_connectingdevice");
                devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";

                bool isSuper3Success = true;
                // needStartFtpFlag is false, so this login also starts the local FTP server.
                dc = LoginDevice(jobBizReceiveLog.device, out isSuper3Success, true, false, false);

                if (!isSuper3Success)
                {
                    devItem.ReceiveStateInfo = "提示：获取管理员权限失败！";
                    devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                }

                isSucceed = true;
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    if (dc.GetConnectionState())
                    {
                        dc.Logout();
                    }
                    return result;
                }
                if (dc != null)
                {
                    ConfigSourceInterface(dc, jobBizReceiveLog, devItem, bw, e);
                    // A cancel raised during ConfigSourceInterface is honoured before any receive
                    // configuration starts.
                    if (bw.CancellationPending)
                    {
                        if (dc.GetConnectionState())
                        {
                            e.Cancel = true;
                            if (dc.GetConnectionState())
                            {
                                dc.Logout();
                            }
                        }
                        return result;
                    }
                    Receive(jobBizReceiveLog.device, dc, bw, e, devItem);
                }
                return result;
            }
            catch (EvleliaDeviceConnException hdce)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = hdce.Message;
                Lgr.Error(hdce.Message);
                return result;
            }
            catch (EvleliaException he)
            {
                result.ErrorCode = -1;
                string temStr = he.Message;
                result.ErrorDesc = temStr;
                Lgr.Error(temStr);
                return result;
            }
            catch (Exception e2)
            {
                result.ErrorCode = -1;
                result.ErrorDesc = e2.Message;
                Lgr.Error(e2.ToString());
                return result;
            }
            finally
            {
                if (dc != null)
                {
                    if (dc.GetConnectionState())
                    {
                        if (dc.GetConnectionState())
                        {
                            dc.Logout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查myself配置是否开启 并填入相应的Myself字段
        /// </summary>
        private void CheckIfEnable(NewDeviceCommunication dc, Device device)
        {
            // MyselfEnable is true when "display info-center" reports the information center as
            // disabled. Receive then enables it, and StopReceiveWork switches it off again. Any
            // failure is raised as the check-enable error.
            try
            {
                string comd = "display info-center";
                string back = dc.ExecCmd(comd, 20);
                // Matched against the lower-cased reply, so the pattern is written in lower case.
                // ".*" does not cross line breaks, so "disabled" must appear on the same line.
                Regex re = new Regex("information center:.*disabled");
                if (re.IsMatch(back.ToLower()))
                {
                    _logReceiveConfigs[device].MyselfEnable = true;
                }
                else
                {
                    _logReceiveConfigs[device].MyselfEnable = false;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveCheckEnable);
            }
        }
        //维持设备在收集日志状态
        private void Receive(Device device, NewDeviceCommunication dc, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceLogRecveive devItem)
        {

            // Configures the device to send syslog to this host and registers the device with the
            // syslog server. It records whether the info center was off, then enters system view
            // with a 2-second timeout. Next it enables the info center if needed and adds a
            // loghost for this host on the configured port, unless one already exists on that
            // port. Last it adds the device to _selecetedDevices and pushes the set into the
            // server's rules. Each change sets a flag for StopReceiveWork.
            if (bw == null)
            {
                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveInitFail));

                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveInitFail);
                return;
            }

            bool hasEnter = false;

            try
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                //初始化字段----------------------

                string back = string.Empty;
                string comd = string.Empty;

                //初始化字段----------------------结束

                CheckIfEnable(dc, devItem.TargetDevice);

                comd = "system-view";

                string res = string.Empty;
                try
                {
                    // The short 2-second wait means a slow reply to system-view is raised as the
                    // device-busy error. Other connection errors are rethrown unchanged.
                    res = dc.ExecCmd(comd, 2);
                }
                catch (EvleliaDeviceConnException hdce)
                {
                    if (hdce.ErrorCode == ErrorCodeConstants.TimeOut)
                    {
                        Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceDeviceBusy));
                        EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceDeviceBusy);
                    }
                    throw;
                }
                // The banner is compared lower-cased here, while StopReceiveWork compares it
                // exactly.
                if (res.ToLower().Contains("system view: return to user view with ctrl+z."))
                {
                    hasEnter = true;
                    Lgr.Info(_messageManager.GetMessage("maintenance_logReceive_enterSystemViewSucceed"));
                    //开启日志信息功能------开始
                    if (_logReceiveConfigs[devItem.TargetDevice].MyselfEnable)
                    {
                        comd = "info-center enable";
                        back = dc.ExecCmd(comd, 20);

                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            if (back.ToLower().Contains("information center is enabled."))
                            {
                                _logReceiveConfigs[device].IsEnable = true;
                                string temStr = _messageManager.GetMessage("maintenance_logReceive_infocenterSucceed");
                                devItem.ReceiveStateInfo = temStr;
                                devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";

                                Lgr.Info(temStr);
                                if (bw.CancellationPending)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else
                            {
                                Lgr.Info(back);
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveOpenLogInfo));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveOpenLogInfo);
                            }

                        }
                    }
                    //开启日志信息功能------结束

                    //开启日志功能------开始
                    Lgr.Debug("have set loghost: " + _logReceiveConfigs[device].WhetherNeedConfigLoghost);
                    // Skipped when the device already has a loghost for this host on the
                    // configured port. With port "514" configured, a stored value of "514" skips
                    // this step. "-1", "" or another port go on to set the loghost, which
                    // StopReceiveWork later removes or restores.
                    if (_logReceiveConfigs[device].WhetherNeedConfigLoghost != GetValue("port"))
                    {
                        //获取本机的ip地址-------------------
                        string loghostIp = GetLocalSuitIpAddress(device);

                        if (loghostIp == "")
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveNotFindLocalAddress));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveNotFindLocalAddress);
                        }

                        //获取本机的ip地址-------------------结束

                        //执行命令
                        //命令格式 'info-center loghost 203.0.113.10 port 514' 获取目标端口 判断usp是否在使用中 根据结果选择弹窗是否继续
                        string portNum = GetValue("port");
                        // If something already listens on the port locally, WhetherContinue checks
                        // whether that listener is this process. Configuration goes ahead only in
                        // that case.
                        bool isUseing = PortIfInUse(portNum);
                        if (isUseing)
                        {
                            if (!WhetherContinue(GetValue("port")))
                            {
                                Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceivePortUse));
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceivePortUse);
                            }
                        }
                        comd = "info-center loghost " + loghostIp + " port " + portNum;
                        back = dc.ExecCmd(comd, 20);
                        Lgr.Info(back);
                        // A reply containing "the maximum number" is raised as its own error,
                        // before the generic check runs.
                        if (back.ToLower().Contains("the maximum number"))
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveOverLoghostIp));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveOverLoghostIp);
                        }
                        if (GetCommandBackState(back))
                        {
                            _logReceiveConfigs[device].IsConfigLoghost = true;

                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }

                            string temStr = _messageManager.GetMessage("maintenance_logReceive_configloghostSucceed");
                            devItem.ReceiveStateInfo = temStr;
                            devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        else
                        {
                            Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceLogReceiveSetLoghostIpFail));
                            EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveSetLoghostIpFail);
                        }
                    }
                    //开启日志功能------结束
                    if (_paramList != null)
                    {
                        // Every device that reaches this point is added, even when the loghost
                        // step was skipped. TryAdd leaves an existing selection as it is.
                        _selecetedDevices.TryAdd(device, "");
                    }

                    //开启日志接收------开启UDP监听服务器之前 需要先从当前收集的日志设备集合里面
                    if (_selecetedDevices != null && _selecetedDevices.Count > 0)
                    {
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                        devItem.ReceiveStateInfo = _messageManager.GetMessage("maintenance_logReceive_receiving");
                        devItem.StepInfo = devItem.StepInfo + devItem.ReceiveStateInfo + "\n";
                        // The whole selected set is passed each time, so the server receives all
                        // devices currently collecting, not just this one.
                        _server.AddReceiveRules(_selecetedDevices);
                    }
                    //开启日志接收------结束
                }
                else
                {
                    Lgr.Error(_messageManager.GetMessage(ErrorCodeConstants.MaintenanceNotSystemView));
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceNotSystemView);
                }

            }
            catch (EvleliaDeviceConnException hdce)
            {
                Lgr.Error(hdce);
                EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
            }

            catch (EvleliaException he)
            {
                Lgr.Error(he);
                throw he;
            }
            catch (Exception e2)
            {
                Lgr.Error(e2);
                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogReceiveSourceInterfaceFail);
            }
            finally
            {
                try
                {
                    // Leaves system view before logging out. A failed quit raises the quit error
                    // from inside finally, which replaces any exception already propagating.
                    if (dc.GetConnectionState())
                    {
                        if (hasEnter)
                        {
                            string comd = "quit";
                            string back = dc.ExecCmd(comd, 20);
                            if (GetCommandBackState(back))
                            {
                                dc.Logout();
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.MaintenanceLogQuit);
                            }
                        }
                        else
                        {
                            dc.Logout();
                        }
                    }
                }

                catch (EvleliaDeviceConnException hdce)
                {
                    Lgr.Error(hdce);
                    EvleliaExceptionThrowHelper.Throw(hdce.ErrorCode, new object[] { hdce.Reason });
                }

                catch (EvleliaException he)
                {
                    Lgr.Error(he);
                    throw he;
                }
                catch (Exception e2)
                {
                    Lgr.Error(e2);
                    EvleliaExceptionThrowHelper.Throw(ErrorCodeConstants.QuitDevice);
                }
            }

        }

        /// <summary>
        /// 是否继续配置Loghost的方法
        /// </summary>
        /// <param name="portNum"></param>
        /// <returns></returns>
        private bool WhetherContinue(string portNum)
        {
            // Decides from netstat output whether the port may be shared. A TCP row whose local
            // endpoint ends in ":port" forbids it. A UDP row on the port allows it only when its
            // PID is this process. Scanning stops at the first row that settles the answer.
            bool canContinue = true;
            Process myProcess = Process.GetCurrentProcess();

            //获取自己的进程号
            int myProcessId = myProcess.Id;

            //执行cmd查询行的命令
            Process p = new Process();

            //set Info
            p.StartInfo.FileName = "cmd.exe";
            // Redirected input lets the commands be typed into cmd. The "exit" line makes cmd end
            // after netstat, so the output stream closes.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            //start
            p.Start();

            //command
            p.StandardInput.WriteLine("netstat -ano");
            p.StandardInput.WriteLine("exit");

            Regex reg = new Regex("\\s+", RegexOptions.Compiled);
            string line = null;
            while ((line = p.StandardOutput.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.StartsWith("TCP", StringComparison.OrdinalIgnoreCase))
                {
                    // Turning whitespace into commas makes the columns addressable. A UDP row
                    // splits into protocol, local endpoint, remote endpoint and PID, so arr[1] is
                    // the local endpoint and arr[3] the PID. The leading colon in the suffix test
                    // keeps port 514 from matching an endpoint ending in ":1514".
                    line = reg.Replace(line, ",");
                    string[] arr = line.Split(',');
                    if (!arr[1].EndsWith((":" + portNum)))
                    {
                        continue;
                    }

                    //此端口被占用
                    canContinue = false;
                    break;
                }
                else if (line.StartsWith("UDP", StringComparison.OrdinalIgnoreCase))
                {
                    line = reg.Replace(line, ",");
                    string[] arr = line.Split(',');
                    if (arr[1].EndsWith((":" + portNum)))
                    {
                        int id = int.Parse(arr[3]);

                        if (id == myProcessId)
                        {
                            break;
                        }

                        canContinue = false;

                        break;
                    }
                }
            }
            // Reads the rest of the output before WaitForExit, so cmd cannot block on a full pipe.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Dispose();
            return canContinue;
        }

        /// <summary>
        /// True if any active UDP listener, or failing that any TCP listener, uses the port on any
        /// local address. A port that does not parse gives false.
        /// </summary>
        private bool PortIfInUse(string port)
        {
            int UDPPort = 0;
            bool UDPFlag = false;

            if (int.TryParse(port, out UDPPort))
            {
                //UDP 监听
                foreach (IPEndPoint conn in IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners())
                {
                    if (conn.Port == UDPPort)
                    {
                        UDPFlag = true;
                        break;
                    }
                }
                //Tcp 监听
                if (!UDPFlag)
                {
                    foreach (IPEndPoint conn in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners())
                    {
                        if (conn.Port == UDPPort)
                        {
                            UDPFlag = true;
                            break;
                        }
                    }
                }
            }
            return UDPFlag;
        }

        //根据返回值设置过滤是否进行了配置
        private string GetWhetherneedConfigLoghost(Device device, string back)
        {
            //初始化 localhost后面port
            string classType = "-1";
            // Returns what the configuration already says about a loghost for this host: "-1" when
            // there is none, "" when one exists without a port, or the port text. Chunks start at
            // each "info-center loghost <IPv4>" line, and the first chunk whose address equals
            // GetLocalSuitIpAddress decides. Errors are logged and return the value found so far.
            try
            {
                // The pattern accepts only dotted-quad IPv4 addresses with each part from 0 to
                // 255. Lines such as "info-center loghost source ..." therefore do not start a
                // chunk.
                List<String> stringlist = GetSplitList(back, @"info-center loghost ((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))", "first");
                //符合正则的字符串集
                List<string> suitingStringList = new List<string>();

                //获取本机对应的ip地址
                string localIpString = GetLocalSuitIpAddress(device);
                foreach (string str in stringlist)
                {
                    //定义正则
                    var regex = new Regex(@"info-center loghost ((?:(?:25[0-5]|2[0-4]\d|(?:(?:1\d{2})|(?:[1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|(?:(?:1\d{2})|(?:[1-9]?\d))))");
                    var regexPort = new Regex(@"info-center loghost ((?:(?:25[0-5]|2[0-4]\d|(?:(?:1\d{2})|(?:[1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|(?:(?:1\d{2})|(?:[1-9]?\d)))) port (\d+)");
                    Match M = regex.Match(str);
                    // The port pattern is tried on the same chunk. Only the chunk's first line
                    // names a loghost address, so a port found here belongs to that address; "...
                    // port 1514" gives "1514".
                    Match M2 = regexPort.Match(str);
                    if (M.Success)
                    {
                        Group G = M.Groups[1];
                        //如果与本机地址匹配
                        if (localIpString == G.ToString())
                        {
                            if (M2.Success)
                            {
                                Group G2 = M2.Groups[2];
                                classType = G2.ToString();
                            }
                            else
                            {
                                classType = "";
                            }
                            break;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                return classType;
            }
            return classType;
        }
    }
}
