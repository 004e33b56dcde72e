/*
 * Holds everything one terminal session needs: its identity and tab header, connection settings,
 * and the SSH, Telnet or serial transport handles. It also holds the terminal views, log-recording
 * state and login progress flags. The tab text is derived on each read from Header, IsConnect and
 * ProType. IsConnect pushes the connected or disconnected text through HeaderShow so bound views
 * refresh. Each session starts with its own empty buffer, log queue and lock object.
 */
#region

using System.Collections.Concurrent;
using System.IO.Ports;
using System.Text;
using System.Windows.Controls;
using Dart.Emulation;
using Dart.Ssh;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model;
using Evlelia.Console.View;

#endregion

namespace Evlelia.Console.Model
{
    /// <summary>
    /// Only Header, HeaderShow, HeaderShowConnect, DefaultHeader, IsFirstShow, SessionContent,
    /// ComSerialPort and IsConnect raise PropertyChanged. Every other property is a bare field
    /// wrapper, so a binding to it will not refresh when it changes.
    /// </summary>
    public class SessionItem : ObservableObject
    {
        #region fields
        private string _sessionID;
        private string _header;
        private string _headerShow;
        private bool _isConnect;
        private bool _isFirstShow;

        private string _headerShowConnect;
        private string _defaultHeader;
        private int _headerRepeat;
        private int _rows;
        private bool _isHomePage;
        private UserControl _sessionContent;
        /// <summary>
        /// Starts empty rather than null, so string operations on it work before any log recording
        /// has set it.
        /// </summary>
        private string _startRecordLogTimeStr=string.Empty;

        private SessionStream _sshSession;
        private TcpSession _telnetSession;
        private Vt _vt;
        private ConsoleVT _consoleVT;
        private ProtocolType _proType;


        private TelnetModel _telnetModel;
        private SshSftpModel _sshModel;
        private string _name;
        private string _ip;
        private int _port;
        private string _userName;
        private string _password;
        private string _com;

        //log
        private bool _isRecordLog;
        private string _logPath;
        private string _logPrefix;
        private int _logCount;
        private StringBuilder _sessionBufferData = new StringBuilder();

        private SerialPort _comSerialPort;

        //aysn log
        private ConcurrentQueue<LogItem> _logItem = new ConcurrentQueue<LogItem>();
        private object _lockLog = new object();
        private bool _isLogin;
        private ConsoleLoginStatus _loginStatus;

        private bool _isInputThreeLevelPrivilegeUserName;
        private bool _isInputThreeLevelPrivilegePassword;

        private bool _isLoginAdminSuccess;

        private bool _isSupportThreeLevelPrivilege;
        private string _threeLevelPrivilegePassword = string.Empty;
        #endregion

        #region Property
        public string SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }

        public string Header
        {
            get { return _header; }
            set { Set("Header", ref _header, value); }
        }

        /// <summary>
        /// The getter recomputes the value from _isConnect on every read, so it always returns
        /// HeaderShowConnect or "No Connection". The setter's effect is to raise the change
        /// notification that makes bindings read again.
        /// </summary>
        public string HeaderShow
        {
            get
            {
                if (_isConnect)
                {
                    _headerShow = HeaderShowConnect;
                }
                else
                {
                    _headerShow = HeaderShowDisConnect;
                }
                return _headerShow;
            }
            set
            {
                Set("HeaderShow", ref _headerShow, value);
            }
        }

        public bool IsConnect
        {
            get { return _isConnect; }
            set
            {
                // The field is assigned first so that the HeaderShow getter, which reads
                // _isConnect, already sees the new state when the notification below makes
                // bindings re-read it.
                _isConnect = value; RaisePropertyChanged("IsConnect");
                if (_isConnect)
                {
                    // Goes through the setter so MVVM Light's Set raises a HeaderShow change when
                    // the text differs; Set raises nothing when the new value equals the stored
                    // one.
                    this.HeaderShow = this.HeaderShowConnect;
                }
                else
                {
                    this.HeaderShow = this.HeaderShowDisConnect;
                }
            }
        }


        public bool IsFirstShow
        {
            get { return _isFirstShow; }
            set { Set("IsFirstShow", ref _isFirstShow, value); }
        }

        public string HeaderShowConnect
        {
            get
            {
                // Headers longer than 20 characters are cut to their first 18 plus "...", so a
                // 25-character header becomes 21 characters. A header of exactly 20 characters is
                // kept whole, and a null Header passes through as null.
                if (Header!=null && Header.Length > 20)
                {
                    _headerShowConnect = Header.Substring(0, 18) + "...";
                }
                else
                {
                    _headerShowConnect = Header;
                }
                return _headerShowConnect;
            }
            set
            {
                Set("HeaderShowConnect", ref _headerShowConnect, value);
            }
        }

        public string HeaderShowDisConnect
        {
            // Fixed text for the disconnected state; it has no setter, so it never changes.
            get { return "No Connection"; }
        }

        public string DefaultHeader
        {
            get
            {
                // Console sessions build the default as Name_Com and all other protocols as
                // Name_IP; for Name "R1" and Com "COM3" the result is "R1_COM3". If either part is
                // null, the value last stored through the setter is returned instead, so the
                // setter only matters while a part is missing.
                if (ProType == ProtocolType.Console)
                {
                    if (Name != null && Com != null)
                    {
                        return Name + "_" + Com;
                    }
                }
                else
                {
                    if (Name != null && IP != null)
                    {
                        return Name + "_" + IP;
                    }
                }
                return _defaultHeader;
            }
            set
            {
                Set("DefaultHeader", ref _defaultHeader, value);
            }
        }

        public int HeaderRepeat
        {
            get { return _headerRepeat; }
            set { _headerRepeat = value; }
        }

        public int Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }

        public bool IsHomePage
        {
            get { return _isHomePage; }
            set { _isHomePage = value; }
        }

        public UserControl SessionContent
        {
            get { return _sessionContent; }
            // Raises SessionContent changed so a view bound to it swaps in the new UserControl.
            set {Set("SessionContent", ref _sessionContent, value);  }
        }

        public SessionStream SSHSession
        {
            get { return _sshSession; }
            set { _sshSession = value; }
        }

        public TcpSession TelnetSession
        {
            get { return _telnetSession; }
            set { _telnetSession = value; }
        }
        public Vt VT
        {
            get { return _vt; }
            set { _vt = value; }
        }

        public ConsoleVT ConsoleVT
        {
            get { return _consoleVT; }
            set { _consoleVT = value; }
        }

        public ProtocolType ProType
        {
            get { return _proType; }
            set { _proType = value; }
        }

        public TelnetModel TelnetModel
        {
            get { return _telnetModel; }
            set { _telnetModel = value; }
        }

        public SshSftpModel SSHModel
        {
            get { return _sshModel; }
            set { _sshModel = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Com
        {
            get { return _com; }
            set { _com = value; }
        }

        public bool IsRecordLog
        {
            get { return _isRecordLog; }
            set { _isRecordLog = value; }
        }

        public string StartRecordLogTimeStr
        {
            get { return _startRecordLogTimeStr; }
            set { _startRecordLogTimeStr = value; }
        }


        public string LogPath
        {
            get { return _logPath; }
            set { _logPath = value; }
        }

        public string LogPrefix
        {
            get { return _logPrefix; }
            set { _logPrefix = value; }
        }

        public int LogCount
        {
            get { return _logCount; }
            set { _logCount = value; }
        }

        public StringBuilder SessionBufferData
        {
            // Starts as an empty StringBuilder, so appends work without a prior assignment.
            get { return _sessionBufferData; }
            set { _sessionBufferData = value; }
        }

        public SerialPort ComSerialPort
        {
            get { return _comSerialPort; }
            set
            {
                // Raises ComSerialPort changed through Set, unlike the SSH and Telnet handles,
                // which are plain fields.
                Set("ComSerialPort", ref _comSerialPort, value);
            }
        }



        public ConcurrentQueue<LogItem> QueueLogItem
        {
            // ConcurrentQueue allows enqueue and dequeue from several threads without extra
            // locking. It is created with the session, so it is non-null until replaced through
            // the setter.
            get { return _logItem; }
            set { _logItem = value; }
        }

        public object LockLog
        {
            // Lock object created with the session; all code synchronizing log work for this
            // session must lock this same instance.
            get { return _lockLog; }
            set { _lockLog = value; }
        }

        public bool IsLogin
        {
            get { return _isLogin; }
            set
            {
                _isLogin = value;
            }
        }

        public ConsoleLoginStatus LoginStatus
        {
            get { return _loginStatus; }
            set { _loginStatus = value; }
        }

        public bool IsInputThreeLevelPrivilegeUserName
        {
            get { return _isInputThreeLevelPrivilegeUserName; }
            set { _isInputThreeLevelPrivilegeUserName = value; }
        }

        public bool IsInputThreeLevelPrivilegePassword
        {
            get { return _isInputThreeLevelPrivilegePassword; }
            set { _isInputThreeLevelPrivilegePassword = value; }
        }

        public bool IsLoginAdminSuccess
        {
            get { return _isLoginAdminSuccess; }
            set { _isLoginAdminSuccess = value; }
        }

        public bool IsSupportThreeLevelPrivilege
        {
            get { return _isSupportThreeLevelPrivilege; }
            set { _isSupportThreeLevelPrivilege = value; }
        }

        public string ThreeLevelPrivilegePassword
        {
            // Starts as an empty string rather than null.
            get { return _threeLevelPrivilegePassword; }
            set { _threeLevelPrivilegePassword = value; }
        }
        #endregion
    }
}
