/*
 * Supplies the data behind the two file panes. It lists local folders from disk and remote folders
 * from a listing file written by the native FTP call, turns each entry into a FileInformation, and
 * keeps the path drop-down history. For the remote side, a caller logs in with LoginFtpServerInfo
 * to get a session number and obtains a listing file path from CreateFtpServerFilePath. It then
 * calls GetRemoteFileList, which parses that file through the _reader, _dirList and _fileList
 * fields. GetComboxList updates the history on the UI dispatcher and records the item to select,
 * which GetComboxItem then returns. A static stop flag and lock, set from outside, let a caller
 * abort or serialise remote listing.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using Evlelia.CommonTools.FtpClientMvvm.ViewModel;
using GalaSoft.MvvmLight.Command;
using log4net;
using System.Xml;
using System.Threading;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public class DataService : IDataService
    {
        /// <summary>
        /// The path item the drop-down should move to. Only GetComboxList sets it and GetComboxItem
        /// reads it back, so it is null until GetComboxList has run once.
        /// </summary>
        private ComboxItem _comboxItem = null;

        /// <summary>
        /// Raw listing lines classed as folders by GetDirAndFileList; rebuilt on every remote
        /// listing and consumed by GetDirList.
        /// </summary>
        private List<string> _dirList = null;

        /// <summary>
        /// Raw listing lines classed as files, meaning every kept line not recognised as a folder;
        /// consumed by GetFileList.
        /// </summary>
        private List<string> _fileList = null;

        //文本文件
        private string[] _textFiles = { ".html", ".htm", ".txt", ".ps" };
        #region 客户端本地文件栏
        #region 获取本地文件列表信息
        /// <summary>
        /// 获取本地文件列表信息
        /// </summary>
        /// <param name="item">当前目录项</param>
        /// <param name="cboxItem">下拉列表项</param>
        /// <returns>本地文件信息集合</returns>
        public ObservableCollection<FileInformation> GetFileInfoList(ComboxItem item, ComboxItem cboxItem)
        {
            //判断验证
            if (cboxItem == null)
            {
                // cboxItem is required even when item is given, because this check runs before
                // item may replace it.
                throw new Exception("目录不能为Null！");
            }
            string[] dirArray;
            string[] fileArray = null;

            ObservableCollection<FileInformation> fileInfoList = new ObservableCollection<FileInformation>();
            try
            {
                if (item == null)
                {
                    fileArray = Directory.GetDirectories(cboxItem.Name);//获取文件路径下的子目录  
                }
                else
                {
                    // A non-null item takes precedence: the directory listing, the root test and
                    // the returned entries all use its path instead of cboxItem's.
                    cboxItem = item;
                    fileArray = Directory.GetDirectories(cboxItem.Name);
                }
                //如果不是在根目录下
                if (cboxItem.Name.Length - cboxItem.Name.IndexOf('\\') - 1 > 0)
                {
                    // Below a drive root a "..." entry is listed first, and its FileType stays
                    // null, which GetComboxList treats as a folder so that opening it moves up.
                    // Root test: for "C:\" it is 3 - 2 - 1 = 0, so no entry is added; for
                    // "C:\Windows" it is 7.
                    FileInformation fileInformation = new FileInformation();
                    fileInformation.FileName = "...";
                    fileInfoList.Add(fileInformation);
                }
                // Subfolders come next; those with the System attribute are skipped.
                foreach (string dir in fileArray)//循环遍历每一项
                {
                    FileAttributes fa = File.GetAttributes(dir);
                    if ((fa & FileAttributes.System) != FileAttributes.System)
                    {
                        FileInformation fileInformation = GetFileType(null, dir);
                        fileInfoList.Add(fileInformation);
                    }
                }
                // Files come last, skipping those with the Hidden attribute and the five named
                // system files, whose patterns must match the whole name with the same case.
                dirArray = Directory.GetFiles(cboxItem.Name);
                foreach (string file in dirArray)
                {
                    FileAttributes fa = File.GetAttributes(file);
                    if ((fa & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        #region 进行一系列文件的过滤
                        // The name after the last backslash: "C:\Temp\a.txt" gives "a.txt".
                        string text = file.Substring(file.LastIndexOf('\\') + 1, file.Length - 1 - file.LastIndexOf('\\'));
                        Regex autoexecPattern = new Regex(@"^autoexec.bat$");
                        Regex configSysPattern = new Regex(@"^config.sys$");
                        Regex ioSysPattern = new Regex(@"^IO.SYS$");
                        Regex msdosSysPattern = new Regex(@"^MSDOS.SYS$");
                        Regex pagefilePattern = new Regex(@"^pagefile.sys$");
                        #endregion
                        if (!autoexecPattern.IsMatch(text) && !configSysPattern.IsMatch(text) && !ioSysPattern.IsMatch(text) && !msdosSysPattern.IsMatch(text) && !pagefilePattern.IsMatch(text))
                        {
                            FileInformation fileInformation = GetFileType(file, null);
                            fileInfoList.Add(fileInformation);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a folder that cannot be read, is replaced by one generic
                // exception, so the original cause is not passed on.
                throw new Exception("获取文件失败！");//捕获异常
            }
            return fileInfoList;
        } 
        #endregion
        #region 获取组合框列表信息
        /// <summary>
        /// 获取组合框目录信息
        /// </summary>
        /// <param name="combox"></param>
        /// <returns></returns>
        public ObservableCollection<ComboxItem> GetComboxList(FileInformation selectedFileInformation,ComboxItem inCombox,ObservableCollection<ComboxItem> comboxList, int serverFlag)
        {
            if (inCombox == null)
            {
                throw new Exception("目录不能为Null！");
            }
            if (comboxList == null)
            {
                throw new Exception("目录列表不能为Null！");
            }
            try
            {
                #region 目录列表的文件夹处理
                // With a selected entry, only folders change the path, and a selected file leaves
                // the list and _comboxItem as they were. Entries with a null FileType are the
                // "..." items built by the listing methods.
                if (selectedFileInformation != null)
                {
                    //如果是文件夹
                    if (selectedFileInformation.FileType == "文件夹" || selectedFileInformation.FileType == null)
                    {
                        //双击“...”之后的处理
                        if (selectedFileInformation.FileName == "...")
                        {
                            // Moving up from a root does nothing.
                            if (inCombox.Name.Length - inCombox.Name.IndexOf('\\') - 1 > 0)
                            {
                                ComboxItem combox = new ComboxItem();
                                if (serverFlag == 0)
                                {
                                    // Local path: drop the last segment but keep the backslash
                                    // after a drive letter. "C:\A\B" (last '\' at 4) gives "C:\A";
                                    // "C:\A" (last '\' at 2) gives "C:\".
                                    combox.Name = inCombox.Name.LastIndexOf('\\')>2 ? inCombox.Name.Substring(0, inCombox.Name.LastIndexOf('\\')) : inCombox.Name.Substring(0, inCombox.Name.LastIndexOf('\\') + 1);
                                }
                                else
                                {
                                    // Server path: the same cut, but only a leading backslash is
                                    // kept. "\pub\x" gives "\pub"; "\pub" (last '\' at 0) gives
                                    // "\".
                                    combox.Name = inCombox.Name.LastIndexOf('\\') > 0 ? inCombox.Name.Substring(0, inCombox.Name.LastIndexOf('\\')) : inCombox.Name.Substring(0, inCombox.Name.LastIndexOf('\\') + 1);
                                }
                                if (!WetherHasAdd(combox, comboxList))
                                {
                                    // Invoke blocks until the add has run on the UI thread, so the
                                    // next line already sees the new item as the last element. In
                                    // this method the bound collection is changed only through the
                                    // dispatcher.
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        comboxList.Add(combox);
                                    }));
                                    inCombox = comboxList[comboxList.Count - 1];
                                    _comboxItem = inCombox;
                                }
                                else
                                {
                                    _comboxItem = combox;//通过路径项来匹配combox列表项，让combox列表项定位过去
                                }

                            }
                        }
                        else
                        {
                            ComboxItem item = new ComboxItem();//获取子目录的路径，将子目录显示出来
                            if (inCombox.Name.Length - inCombox.Name.IndexOf('\\') - 1 > 0)//如果不是在根目录下
                            {
                                if (!string.IsNullOrEmpty(selectedFileInformation.FileName))
                                {
                                    // Below a root, the child name is joined with a backslash:
                                    // "C:\A" plus "B" gives "C:\A\B". A root already ends in one,
                                    // so the root branch just appends: "C:\" plus "B" gives
                                    // "C:\B".
                                    item.Name = inCombox.Name + "\\" + selectedFileInformation.FileName;
                                }
                                else
                                {
                                    // An entry with an empty name keeps the current path.
                                    item.Name = inCombox.Name;
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(selectedFileInformation.FileName))
                                {
                                    item.Name = inCombox.Name + selectedFileInformation.FileName;
                                }
                                else
                                {
                                    item.Name = inCombox.Name;
                                }
                            }
                            if (!WetherHasAdd(item, comboxList))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    comboxList.Add(item);
                                }));
                                inCombox = comboxList[comboxList.Count - 1];
                                _comboxItem = inCombox;
                            }
                            else
                            {
                                _comboxItem = item;//通过路径项来匹配combox列表项，让combox列表项定位过去
                            }
                        }
                    }
                }
                else//因为改变了combox的路径，要将其显示出来
                {
                    // With no selection, the path was changed in the drop-down itself; it is added
                    // if new and always becomes the item to select.
                    if (!WetherHasAdd(inCombox, comboxList))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            comboxList.Add(inCombox);
                        }));
                    }
                    _comboxItem = inCombox;//通过路径项来匹配combox列表项，让combox列表项定位过去
                }
            #endregion

                #region 进行combox集合内的容量只保存20个
                // Each call adds at most one item, so dropping the oldest one keeps the history at
                // 20 entries.
                if (comboxList.Count > 20)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        comboxList.Remove(comboxList[0]);
                    }));
                } 
                #endregion

                return comboxList;
            }
            catch (Exception ex)
            {
                // Rethrown with the full text of the original exception, stack trace included, as
                // the message.
                throw new Exception(ex.ToString());
            }
        } 
        #endregion
        #region 判断下拉列表中是否已存在当前目录
        public bool WetherHasAdd(ComboxItem cbxItem, ObservableCollection<ComboxItem> comboxList)
        {
            // A linear scan using ordinal, case-sensitive equality on Name, so "C:\Temp" and
            // "c:\temp" count as different entries.
            foreach (ComboxItem comboxItem in comboxList)
            {
                if (comboxItem.Name == cbxItem.Name)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region 判断是否是文本文件
        /// <summary>
        /// 判断是否是文本文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool GetTextFileType(string fileName)
        {
            // The name is lower-cased before the suffix test, so "README.TXT" matches ".txt".
            // ".htm" and ".html" are both listed because "a.html" does not end with ".htm".
            foreach (string textFile in _textFiles)
            {
                if (fileName.ToLower().EndsWith(textFile))
                {
                    return true;
                }
            }
            return false;
        } 
        #endregion
        #endregion

        #region 为停止客户端的所有操作预定义变量
        /// <summary>
        /// 是否停止所有操作
        /// </summary>
        private static bool _stopConnectFlag = false;

        /// <summary>
        /// 设置是否停止客户端的所有操作
        /// </summary>
        /// <param name="flag"></param>
        public void InitStopConnectFlag(bool flag)
        {
            // The flag is static, so setting it through any instance affects every DataService.
            // GetRemoteFileList checks it before and after its delay and returns null while it is
            // set.
            _stopConnectFlag = flag;
        }

        /// <summary>
        /// 线程锁
        /// </summary>
        private static object _stopLock = new object();

        /// <summary>
        /// 设置停止所有操作锁
        /// </summary>
        /// <param name="stopLock"></param>
        public void InitStopLock(object stopLock)
        {
            // Replaces the shared static lock, so the native listing call in GetRemoteFileList is
            // serialised with any other code that locks the same object; set it before listings
            // start.
            _stopLock = stopLock;
        }  
        #endregion

        #region 服务端文件栏

        #region 获取服务器下拉列表项
        /// <summary>
        /// 获取下拉列表项
        /// </summary>
        /// <returns></returns>
        public ComboxItem GetComboxItem()
        {
            // Returns the item chosen by the latest GetComboxList call; nothing else sets the
            // field.
            return _comboxItem;
        } 
        #endregion
        #region 获取FtpServer上的列表信息

        /// <summary>
        /// 获取FtpServer上的列表信息
        /// </summary>
        /// <param name="client"></param>
        /// <param name="infoList"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public Int32 LoginFtpServerInfo(FtpClient client, ObservableCollection<ListBoxItem> infoList, List<string> paramList)
        {
            if (client == null)
            {
                throw new Exception("FtpClient不能为Null！");
            }
            if (infoList == null)
            {
                throw new Exception("消息集合不能为Null！");
            }
            if (paramList == null)
            {
                throw new Exception("登录FtpServer参数不能为Null！");
            }
            // paramList must hold at least three entries: [0] is the host text used only in the
            // message, [1] the user name and [2] the password.
            Int32 loginNum = 0;
            try
            {
                // An empty user name becomes "anonymous", and then an empty password does too; the
                // defaults are written back into the caller's list. When a user name is given, an
                // empty password is left as it is.
                if (string.IsNullOrEmpty(paramList[1]))
                {
                    paramList[1] = "anonymous";
                    if (string.IsNullOrEmpty(paramList[2]))
                    {
                        paramList[2] = "anonymous";
                    }
                }
                // Only FtpClientLogin is called here, not FtpClientConnect. A result of 1 or more
                // counts as success and is returned as the session number that listing calls pass
                // as count; anything lower is logged as a failure and 0 is returned.
                Int32 flg = client.FtpClientLogin(paramList[1], paramList[2]);
                if (flg >= 1)
                {
                    // The ListBoxItem is created inside the dispatcher call because WPF elements
                    // belong to the thread that creates them. The entry is the invariant-culture
                    // timestamp, then the host text, then the result message.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ListBoxItem item = new ListBoxItem();
                        TextBlock oneline = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", System.Globalization.DateTimeFormatInfo.InvariantInfo) + paramList[0] + "连接FTPServer成功！" };
                        item = new ListBoxItem { Content = oneline.Text };
                        infoList.Add(item);//连接信息保存到容器中
                    }));
                    loginNum = flg;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ListBoxItem item = new ListBoxItem();
                        TextBlock oneline = new TextBlock { Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", System.Globalization.DateTimeFormatInfo.InvariantInfo) + paramList[0] + "连接FTPServer失败！" };
                        item = new ListBoxItem { Content = oneline.Text };
                        infoList.Add(item);//连接信息保存到容器中
                    }));
                }
                return loginNum;
            }
            catch (Exception ex)
            {
                // Wraps any failure, including a paramList with fewer than three entries, with the
                // original text as the message.
                throw new Exception(ex.ToString());
            }
        } 
        #endregion

        #region 创建远程列表文件存放路径
        /// <summary>
        /// 创建远程列表文件存放路径
        /// </summary>
        /// <returns></returns>
        public string CreateFtpServerFilePath()
        {
            string serverFileListDirectory = GetValue("serverFileListDirectory");
            // GetValue also returns "" when the key is repeated or has no value attribute, so
            // those cases end here too.
            if (serverFileListDirectory == "")
            {
                throw new Exception("所给key值在配置文件中不存在！");
            }
            // The folder part of the configured path, up to the last backslash; the path must
            // contain one, or Substring gets a negative length and throws.
            string flag = serverFileListDirectory.Substring(0, serverFileListDirectory.LastIndexOf('\\'));//文件夹路径
            if (!Directory.Exists(flag))
            {
                Directory.CreateDirectory(flag);
            }
            if (!File.Exists(serverFileListDirectory))
            {
                // An empty file is created and its handle closed at once, so no handle stays open
                // on it.
                FileStream fs = File.Create(serverFileListDirectory);
                fs.Close();
            }
            return serverFileListDirectory;
        }

        /// <summary>
        /// 通过key值获得配置文件中的value值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // The configuration file is loaded again on every call, from a path relative to the
            // current working directory.
            xmlDoc.Load(@"Conf\FtpServerDirFileStoreFileConfig.xml");
            string xPath = "//configuration/appSettings/add[@key='" + key + "']";
            XmlNodeList nodes = xmlDoc.SelectNodes(xPath);
            string value = "";
            // Exactly one matching add element is required; zero or several matches give "", as
            // does a missing value attribute.
            if (nodes != null && nodes.Count == 1)
            {
                XmlElement element = (XmlElement)nodes[0];
                value = element.GetAttribute("value");
            }
            return value;
        } 
        #endregion

        #region 获取远程FtpServer上的文件列表
        /// <summary>
        /// Result of the current remote listing, shared with GetDirList and GetFileList and
        /// replaced on each call, so one instance handles one listing at a time.
        /// </summary>
        private ObservableCollection<FileInformation> _fileInfoList;

        /// <summary>
        /// 获取远程FtpServer上的文件列表
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="item">combox的路径对象</param>
        /// <param name="loginNum">登录号</param>
        /// <param name="ftpClient">ftpClient</param>
        /// <returns></returns>
        public ObservableCollection<FileInformation> GetRemoteFileList(string filePath, ComboxItem item, Int32 loginNum, FtpClient ftpClient)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new Exception("文件路径不能为空或者为Null。");
            }
            if (item == null)
            {
                throw new Exception("目录不能为Null。");
            }
            // Negative session numbers are rejected here and 0 is refused below, so only values of
            // 1 or more produce a listing.
            if (loginNum < 0)
            {
                throw new Exception("登录号不正确。");
            }
            // A stop request yields null rather than an empty collection, so callers must handle
            // null.
            if (_stopConnectFlag)
            {
                return null;
            }
            //初始化集合
            _fileInfoList = new ObservableCollection<FileInformation>();
            try
            {
                if (loginNum >= 1)
                {
                    // Waits half a second and then checks the stop flag again, so a stop requested
                    // during the wait still prevents the native call.
                    Thread.Sleep(500);
                    // For example, "\pub\docs" becomes "/pub/docs".
                    string ftppath = item.Name.Replace("\\", "/");//将windows的地址转换为ftp地址(因为后序的命令需要ftp格式地址)
                    if (_stopConnectFlag)
                    {
                        return null;
                    }
                    Int32 flg;
                    // The native listing runs under the shared stop lock and writes to the local
                    // file at filePath, which is read below.
                    lock (_stopLock)
                    {
                        flg = ftpClient.FtpClientList(loginNum, filePath, ftppath);
                    }
                    // Only a result of 0 is treated as a failed listing; any other value goes on
                    // to read the file.
                    if (flg == 0)//返回值为0:列表文件写入成功
                    {
                        throw new Exception("获取FtpServer上的文件列表失败。");
                    }
                }
                else if (loginNum == 0)
                {
                    throw new Exception("获取FtpServer上的文件列表失败。");
                }
                //打开文件列表进行查看
                _stream = new FileStream(filePath, FileMode.Open,
                       FileAccess.Read, FileShare.ReadWrite);//文件流
                // FileShare.ReadWrite lets the file open even while another handle has it open for
                // writing. Text is decoded with Encoding.Default, the system ANSI code page, so
                // non-ASCII names must arrive in that encoding.
                _reader = new StreamReader(_stream, System.Text.Encoding.Default);//读取器

                //获取所有的文件和文件夹列表集合
                GetDirAndFileList();

                //如果不是在根目录下
                if (item.Name.Length - item.Name.IndexOf('\\') - 1 > 0)
                {
                    // Same non-root test as for local paths: "\" alone is the root (1 - 0 - 1 = 0)
                    // and "\pub" is not. The resulting order is "...", then folders, then files.
                    FileInformation fileInformation = new FileInformation();
                    fileInformation.FileName = "...";
                    _fileInfoList.Add(fileInformation);
                }

                //获取目录列表
                GetDirList();

                //获取文件列表
                GetFileList();
            }
            catch (Exception ex)
            {
                // The cause goes to the log4net logger; callers only see the generic message.
                Lgr.Error(ex);
                throw new Exception("获取FTP服务器文件列表失败！");
            }
            finally//关闭文件流
            {
                // Runs on every exit path, including the null returns inside the try; the fields
                // keep the closed objects until the next call assigns new ones.
                if (_reader != null)
                {
                    _reader.Close();
                }

                if (_stream != null)
                {
                    _stream.Close();
                }
            }
            return _fileInfoList;
        }

        #region 文件流
        /// <summary>
        /// The listing file stream and its reader; GetDirAndFileList reads from _reader, and both
        /// are opened and closed within one GetRemoteFileList call.
        /// </summary>
        private FileStream _stream = null;

        private StreamReader _reader = null;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DataService)); 
        #endregion
        #region 获取所有的文件夹列表集合和文件列表集合
        /// <summary>
        /// 获取所有的文件夹列表集合和文件列表集合
        /// </summary>
        private void GetDirAndFileList()
        {
            // Sorts each raw line by its form: Unix-style lines starting with "d" or "-", and
            // DOS-style lines containing "<DIR>"; blank lines, Unix "total" summary lines and
            // symbolic link lines are skipped, and any other non-null line goes to the file list.
            _dirList = new List<string>();
            _fileList = new List<string>();
            while (true)
            {
                string x = _reader.ReadLine();
                if (x != null)
                {
                    if (x.Trim() == "" || x.StartsWith("total") || x.StartsWith("l"))
                    {
                        continue;
                    }
                    if (x.StartsWith("d"))//如果是文件夹
                    {
                        _dirList.Add(x);
                    }
                    else if (x.StartsWith("-"))//如果是文件
                    {
                        _fileList.Add(x);
                    }
                    else if (x.Contains("<DIR>"))//如果是远程服务器返回格式中文件夹
                    {
                        _dirList.Add(x);
                    }
                    else//如果是远程服务器返回格式中文件
                    {
                        _fileList.Add(x);
                    }
                }
                else if (_reader.ReadLine() == null)
                {
                    // At end of file ReadLine returns null, and the extra ReadLine in the test
                    // also returns null there, so the loop ends.
                    break;
                }
            }
        } 
        #endregion
        #region 获取文件夹列表
        private void GetDirList()
        {
            foreach (string s in _dirList)
            {
                FileInformation fileInformation = new FileInformation();
                List<string> dirs = new List<string>();
                // Splitting on single spaces and dropping empty parts turns column padding into
                // single separators; runs of spaces inside a name are collapsed to one.
                foreach (string column in s.Split(' '))
                {
                    if (column != "")
                    {
                        dirs.Add(column);
                    }
                }
                if (s.Contains("<DIR>"))//如果是远程服务器返回格式中文件夹
                {
                    // DOS form "01-15-20 10:30AM <DIR> My Folder": the name runs from token 3,
                    // giving "My Folder".
                    for (int i = 3; (i < dirs.Count - 1); i++)
                    {
                        fileInformation.FileName += dirs[i] + " ";//获取目录名称
                    }
                }
                else
                {
                    // Unix form "drwxr-xr-x 2 user group 4096 Jan 15 10:30 docs": the first eight
                    // tokens are metadata, so the name starts at token 8.
                    for (int i = 8; (i < dirs.Count - 1); i++)
                    {
                        fileInformation.FileName += dirs[i] + " ";//获取目录名称
                    }
                }
                // The last token is appended without a trailing space.
                fileInformation.FileName += dirs[dirs.Count - 1];
                // The test is by substring, so any name containing, for example, "Recovery" is
                // hidden too, and only the recycle bin test ignores case. Names starting with "."
                // hide "." and ".." as well as dot folders.
                if (!fileInformation.FileName.ToUpper().Contains("$RECYCLE.BIN") && !fileInformation.FileName.Contains("Documents and Settings") && !fileInformation.FileName.Contains("Recovery") && !fileInformation.FileName.Contains("System Volume Information") && !(fileInformation.FileName.StartsWith(".")))
                {
                    fileInformation.FileType = "文件夹";//获取文件类型
                    _fileInfoList.Add(fileInformation);//将文件信息添加到集合中
                }
            }
        } 
        #endregion
        #region 获取文件列表
        private void GetFileList()
        {
            foreach (string s in _fileList)
            {
                FileInformation fileInformation = new FileInformation();
                List<string> files = new List<string>();
                foreach (string column in s.Split(' '))
                {
                    if (column != "")
                    {
                        files.Add(column);
                    }
                }
                // Lines not starting with "-" are read as DOS form "01-15-20 10:30AM 12345
                // report.txt", with the size at token 2 and the name from token 3.
                if (!s.StartsWith("-"))//如果是远程服务器返回格式中文件
                {
                    for (int i = 3; (i < files.Count - 1); i++)
                    {
                        fileInformation.FileName += files[i] + " ";//获取文件名称
                    }
                }
                else
                {
                    // Unix form: the name starts at token 8 and the size is token 4.
                    for (int i = 8; (i < files.Count - 1); i++)
                    {
                        fileInformation.FileName += files[i] + " ";//获取文件名称
                    }
                }
                fileInformation.FileName += files[files.Count - 1];
                // Skips names containing "autoexec.bat", "desktop.ini" or "$", and names ending in
                // ".SYS" in any case.
                if (!fileInformation.FileName.Contains("autoexec.bat") && !fileInformation.FileName.ToUpper().EndsWith(".SYS") && !fileInformation.FileName.Contains("desktop.ini") && !fileInformation.FileName.Contains("$"))
                {
                    fileInformation.FileType = JudgeType(fileInformation.FileName);//获取文件类型
                    long tempSizes;
                    if (!s.StartsWith("-"))
                    {
                        // Bytes to kilobytes, rounded up: 12345 is 12 with a remainder, so 13;
                        // 2048 is exactly 2; 0 gives 0. A size token that is not a number throws
                        // and, through the caller's catch, fails the whole listing.
                        tempSizes = long.Parse(files[2]) % 1024 == 0 ? long.Parse(files[2]) / 1024 : long.Parse(files[2]) / 1024 + 1;//获取文件大小
                    }
                    else
                    {
                        tempSizes = long.Parse(files[4]) % 1024 == 0 ? long.Parse(files[4]) / 1024 : long.Parse(files[4]) / 1024 + 1;//获取文件大小
                    }
                    fileInformation.FileSize = tempSizes.ToString();
                    _fileInfoList.Add(fileInformation);//将文件信息添加到集合中
                }
            }
        } 

        /// <summary>
        /// 判断文件类型
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private string JudgeType(string file)
        {
            #region 根据文件扩展名判断文件类型
            // Matching is case-sensitive, so "A.TXT" falls to the generic branch.
            string fileType = "";
            if (file.EndsWith(".exe"))
            {
                fileType = "执行文件";
            }
            else if (file.EndsWith(".txt"))
            {
                fileType = "文本文件";
            }
            else if (file.EndsWith(".zip"))
            {
                fileType = "压缩文件";
            }
            else if (file.EndsWith(".log"))
            {
                fileType = "日志文件";
            }
            else if (file.EndsWith(".xls"))
            {
                fileType = "Excel文件";
            }
            else if (file.EndsWith(".cfg"))
            {
                fileType = "配置文件";
            }
            else
            {
                // A generic label from the text after the last dot: "photo.jpg" gives ".jpg文件". A
                // name without a dot makes LastIndexOf return -1, so the whole name is used:
                // "Makefile" gives ".Makefile文件".
                fileType = "." + file.Substring(file.LastIndexOf('.') + 1, file.Length - file.LastIndexOf('.') - 1) + "文件";
            }
            return fileType;
            #endregion
        } 
        #endregion
        #endregion
        #endregion

        #region 获取本地文件类型
        /// <summary>
        /// 获取本地文件类型
        /// </summary>
        private FileInformation GetFileType(string file, string dir)
        {
            // Exactly one of file and dir is expected: a non-null file gives a file entry, and
            // otherwise dir is used and must be non-null.
            FileInformation fileInformation = new FileInformation();
            if (file != null)//如果path不为空
            {
                fileInformation.FileName = file.Substring(file.LastIndexOf('\\') + 1, file.Length - file.LastIndexOf('\\') - 1);

                //获取文件大小
                FileInfo fi=new FileInfo(file);
                // The same round-up to kilobytes as the remote list: 1 byte gives 1, 1024 gives 1
                // and 1025 gives 2.
                long tempSizes = fi.Length % 1024 == 0 ? fi.Length / 1024 : fi.Length / 1024 + 1;
                fileInformation.FileSize = tempSizes.ToString();
                // JudgeType receives just the name here, not the full path.
                fileInformation.FileType = JudgeType(fileInformation.FileName);
            }
            else
            {
                fileInformation.FileName = dir.Substring(dir.LastIndexOf('\\') + 1, dir.Length - dir.LastIndexOf('\\') - 1);
                fileInformation.FileType = "文件夹";
            }
            return fileInformation;
        }
        #endregion
    }
}
