/*
 * The console page: the open terminal sessions (ConsoleConsts.SessionList, at most ten) and the
 * commands that open the connect dialogs, the script editor and the terminal properties. A
 * connect request (ConsoleConnectionConfig from the new-connection or saved-session dialog, or a
 * Device from the device manager's context menu) becomes a SessionItem with its own VT terminal;
 * a background thread then connects it (Telnet: TelnetModel, connect and answer the login
 * prompts; SSH: SshSftpModel over the terminal's Ssh component; serial: SerialPort) and pumps
 * what the device sends to the terminal, while what is typed in the terminal goes to the device.
 * Script commands (tsend) go to the selected session; treconnect/tdisconnect reconnect or close it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Dart.Emulation;
using Dart.Ssh;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Secret;
using Evlelia.Console.Controls;
using Evlelia.Console.Model;
using Evlelia.Console.Model.CustomException;
using Evlelia.Console.Service;
using Evlelia.Console.Util;
using Evlelia.Console.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// The page's single registered view model: its commands open the dialogs, and each connect
    /// request becomes a SessionItem whose own background thread connects the device and feeds its
    /// output to the terminal tab.
    /// </summary>
    public class ConsoleMainPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Every exception caught while connecting, sending, logging or disconnecting is recorded
        /// here by its message only, and the user sees no error dialog for it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ConsoleMainPageViewModel));

        /// <summary>How long the automatic Telnet login waits for the device's prompts.</summary>
        private const int LoginTimeoutMs = 15000;

        /// <summary>
        /// Set once by WireDialogEvents; without it each dialog opening would add another
        /// OpenSession handler, and one connect request would open several tabs.
        /// </summary>
        private bool _dialogEventsWired;
        private Visibility _tableControlVisibility = Visibility.Visible;
        private SessionItem _selectedSession;
        /// <summary>
        /// Non-null while a script window is open; the window's Closed handler sets it back to
        /// null.
        /// </summary>
        private ConsoleScriptView _scriptWindow;

        /// <summary>
        /// The constructor is the only place that subscribes to the device manager's connect
        /// request, and ConsoleVmLocator builds this view model at registration, so requests are
        /// handled even before the console page is shown.
        /// </summary>
        public ConsoleMainPageViewModel()
        {
            ConnectToDeviceContextMenu.SendConnectionInfoEvent += OnDeviceConnectRequest;
        }

        /// <summary>Hidden while a message box is up, so the WinForms terminal does not cover it.</summary>
        public Visibility TableControlVisibility
        {
            get { return _tableControlVisibility; }
            set { Set("TableControlVisibility", ref _tableControlVisibility, value); }
        }

        public ObservableCollection<SessionItem> Sessions
        {
            // Returns the shared static list itself, so the tab strip bound here shows sessions
            // added by any caller of OpenSession.
            get { return ConsoleConsts.SessionList; }
        }

        public SessionItem SelectedSession
        {
            get { return _selectedSession; }
            // Script commands read this at the moment they fire, so tsend and treconnect act on
            // whichever tab is selected then.
            set { Set("SelectedSession", ref _selectedSession, value); }
        }

        #region commands

        private RelayCommand _newConnectionCommand;
        public RelayCommand NewConnectionCommand
        {
            get
            {
                // Created on first access and cached, so the binding always gets the same command
                // instance.
                return _newConnectionCommand ?? (_newConnectionCommand = new RelayCommand(() =>
                {
                    // Runs before the dialog opens so that the dialog's connect event already
                    // reaches OpenSession when the user confirms.
                    WireDialogEvents();
                    var vm = ServiceLocator.Current.GetInstance<ConsoleNewConnectionViewModel>();
                    // The container returns the same registered instance on every opening, so
                    // InitialParms is called each time before it is shown again.
                    vm.InitialParms();
                    ShowDialog(new ConsoleNewConnectionView { DataContext = vm });
                }));
            }
        }

        private RelayCommand _savedSessionCommand;
        public RelayCommand SavedSessionCommand
        {
            get
            {
                return _savedSessionCommand ?? (_savedSessionCommand = new RelayCommand(() =>
                {
                    WireDialogEvents();
                    var vm = ServiceLocator.Current.GetInstance<ConsoleDeviceCollectionViewModel>();
                    vm.InitialParms();
                    ShowDialog(new ConsoleDeviceCollectionView { DataContext = vm });
                }));
            }
        }

        private RelayCommand _scriptCommand;
        public RelayCommand ScriptCommand
        {
            get
            {
                return _scriptCommand ?? (_scriptCommand = new RelayCommand(() =>
                {
                    WireDialogEvents();
                    // One script window: its view model's editor and result controls can sit in one window only.
                    if (_scriptWindow != null)
                    {
                        // A minimized window is restored first and then brought forward, instead
                        // of a second window being built.
                        if (_scriptWindow.WindowState == WindowState.Minimized) _scriptWindow.WindowState = WindowState.Normal;
                        _scriptWindow.Activate();
                        return;
                    }
                    var window = new ConsoleScriptView { DataContext = ServiceLocator.Current.GetInstance<ConsoleScriptInfoViewModel>() };
                    // Shown modeless with the main window as owner, so the terminals stay usable
                    // while a script runs and the terminal host is not hidden.
                    window.Owner = Application.Current == null ? null : Application.Current.MainWindow;
                    // Clearing the field on close lets the next ScriptCommand build a fresh
                    // window; ConsoleScriptView.OnClosed has already released the shared editor
                    // and result controls by then.
                    window.Closed += (s, e) => _scriptWindow = null;
                    window.Show();
                    _scriptWindow = window;
                }));
            }
        }

        private RelayCommand _propertyCommand;
        public RelayCommand PropertyCommand
        {
            get
            {
                return _propertyCommand ?? (_propertyCommand = new RelayCommand(() =>
                {
                    // A new property view model is built for each opening from the tab selected at
                    // that moment, which may be null when no session is open.
                    ShowDialog(new ConsolePropertyView { DataContext = new ConsolePropertyViewModel(SelectedSession) });
                }));
            }
        }

        private RelayCommand<SessionItem> _closeSessionCommand;
        public RelayCommand<SessionItem> CloseSessionCommand
        {
            get
            {
                return _closeSessionCommand ?? (_closeSessionCommand = new RelayCommand<SessionItem>(session =>
                {
                    // The parameter is null when the command is invoked without a tab argument,
                    // for example from the toolbar, so the selected tab is closed instead.
                    session = session ?? SelectedSession;
                    if (session == null) return;
                    Disconnect(session);
                    ConsoleConsts.SessionList.Remove(session);
                    // Selects the last remaining tab, or null when none is left; closing B of tabs
                    // A, B, C selects C.
                    SelectedSession = ConsoleConsts.SessionList.LastOrDefault();
                }));
            }
        }

        private void ShowDialog(Window window)
        {
            window.Owner = Application.Current == null ? null : Application.Current.MainWindow;
            // The WinForms terminal would otherwise be drawn over the modal dialog, so it is
            // hidden for as long as the dialog is up.
            TableControlVisibility = Visibility.Hidden;
            try
            {
                window.ShowDialog();
            }
            finally
            {
                // Restored in finally so the terminals come back even if ShowDialog throws.
                TableControlVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The dialogs' view models resolve this one when they are built, so they are resolved (and
        /// their events joined) only when first needed, never from this constructor.
        /// </summary>
        private void WireDialogEvents()
        {
            if (_dialogEventsWired) return;
            _dialogEventsWired = true;
            // Both connect dialogs deliver their ConsoleConnectionConfig to OpenSession on this
            // instance.
            ServiceLocator.Current.GetInstance<ConsoleNewConnectionViewModel>().ConnectToConsoleEvent += OpenSession;
            ServiceLocator.Current.GetInstance<ConsoleDeviceCollectionViewModel>().ConnectToConsoleEvent += OpenSession;
            var script = ServiceLocator.Current.GetInstance<ConsoleScriptInfoViewModel>();
            // A tsend line with no selected tab is dropped without an error.
            script.SendCmdToTerminalEvent += cmd => { var s = SelectedSession; if (s != null) Send(s, cmd); };
            // treconnect acts only on a selected session that is not connected; Connect starts a
            // new thread that builds a new model for it.
            script.TerReConnectEvent += () => { var s = SelectedSession; if (s != null && !s.IsConnect) Connect(s); };
            // tdisconnect closes the connection of every session, iterating over a copy of the
            // list; the tabs themselves stay open.
            script.TerDisconnectEvent += () => { foreach (var s in ConsoleConsts.SessionList.ToList()) Disconnect(s); };
        }

        #endregion

        #region sessions

        /// <summary>A device chosen in the device manager (raised on a worker thread).</summary>
        private void OnDeviceConnectRequest(Device dev)
        {
            // A null device is ignored.
            if (dev == null) return;
            var config = new ConsoleConnectionConfig();
            // Any connection type other than SSH and ConsoleCable is handled as Telnet.
            switch (dev.ConnectionType)
            {
                case ConnectionType.SSH:
                    ConnectionSsh ssh = dev.ConnectionSsh();
                    config.ProtocolType = ProtocolType.SSH;
                    config.SSHConnection = new SSHConnection
                    {
                        Name = dev.DeviceName, IP = dev.IP, Port = (int)ssh.Port, UserName = ssh.UserName, Password = ssh.Password,
                        IsSupportThreeeLevelPrivilege = dev.IsAdminAccessEnable, ThreeeLevelPrivilegePassword = ssh.AdminPassword
                    };
                    break;
                case ConnectionType.ConsoleCable:
                    var com = dev.ConnectionCom();
                    config.ProtocolType = ProtocolType.Console;
                    config.ConsoleConnection = new ConsoleConnection
                    {
                        Name = dev.DeviceName, PortName = com.Port, BaudRate = com.BaudRate, Parity = com.Parity, DataBits = com.DataBits, StopBits = com.StopBits
                    };
                    break;
                default:
                    ConnectionTelnet telnet = dev.ConnectionTelnet();
                    config.ProtocolType = ProtocolType.Telnet;
                    config.TelnetConnection = new TelnetConnection
                    {
                        Name = dev.DeviceName, IP = dev.IP, Port = (int)telnet.Port, UserName = telnet.UserName, Password = telnet.Password,
                        IsSupportThreeeLevelPrivilege = dev.IsAdminAccessEnable, ThreeeLevelPrivilegePassword = telnet.AdminPassword
                    };
                    break;
            }
            if (Application.Current != null)
            {
                // Invoke blocks the worker thread until OpenSession has run on the UI thread,
                // which builds WPF and WinForms controls and changes the bound collection; with no
                // Application the request is dropped.
                Application.Current.Dispatcher.Invoke(new Action(() => OpenSession(config)));
            }
        }

        /// <summary>Opens a session tab for the request and starts connecting it.</summary>
        public void OpenSession(ConsoleConnectionConfig config)
        {
            // At the limit the user gets a notice and no tab is created.
            if (ConsoleConsts.SessionList.Count >= ConsoleConsts.MaxSessionCount)
            {
                new ConsoleMessageService().ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_COUNT_OVERTAKE), "通知");
                return;
            }
            // A fresh GUID per session keeps two sessions to the same device apart.
            var session = new SessionItem { SessionID = Guid.NewGuid().ToString(), ProType = config.ProtocolType };
            switch (config.ProtocolType)
            {
                case ProtocolType.Telnet:
                    var telnetConnection = config.TelnetConnection;
                    session.Name = telnetConnection.Name; session.IP = telnetConnection.IP; session.Port = telnetConnection.Port; session.UserName = telnetConnection.UserName; session.Password = telnetConnection.Password;
                    session.IsSupportThreeLevelPrivilege = telnetConnection.IsSupportThreeeLevelPrivilege;
                    // A missing admin password is stored as an empty string.
                    session.ThreeLevelPrivilegePassword = telnetConnection.ThreeeLevelPrivilegePassword ?? string.Empty;
                    break;
                case ProtocolType.SSH:
                    var sshConnection = config.SSHConnection;
                    session.Name = sshConnection.Name; session.IP = sshConnection.IP; session.Port = sshConnection.Port; session.UserName = sshConnection.UserName; session.Password = sshConnection.Password;
                    session.IsSupportThreeLevelPrivilege = sshConnection.IsSupportThreeeLevelPrivilege;
                    session.ThreeLevelPrivilegePassword = sshConnection.ThreeeLevelPrivilegePassword ?? string.Empty;
                    break;
                case ProtocolType.Console:
                    var consoleConnection = config.ConsoleConnection;
                    session.Name = consoleConnection.Name; session.Com = consoleConnection.PortName;
                    // The port is only constructed here; Run opens it on the session's thread.
                    session.ComSerialPort = new SerialPort(consoleConnection.PortName, consoleConnection.BaudRate, consoleConnection.Parity, consoleConnection.DataBits, consoleConnection.StopBits);
                    break;
            }
            // Taken from DefaultHeader only after the fields above are filled; the same header
            // also names the connect thread.
            session.Header = session.DefaultHeader;

            var terminal = new UserControlVT();
            // Each session has its own terminal control; its VT is kept on the session so that
            // ShowOnTerminal can write to it from any thread.
            session.VT = terminal.vt;
            // Saved terminal settings are applied when the settings file exists; if loading fails,
            // the error is logged and the session opens with default settings.
            if (File.Exists(ConsoleConsts.ConsoleVTConfigPath))
            {
                try
                {
                    new ConsoleBusinessService().DeserializeSetting(terminal.vt, ConsoleConsts.ConsoleVTConfigPath);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex.Message);
                }
            }
            // Every keystroke typed in this terminal goes to this session's device through Send.
            terminal.vt.UserInput += (sender, e) => Send(session, e.Text);
            // SSH output arrives through the terminal's own Ssh component rather than through a
            // model event, as bytes decoded with the VT's encoding.
            terminal.ssh.DataReceived += (sender, e) => ShowOnTerminal(session, e.Data.ToArray());
            session.ConsoleVT = new ConsoleVT(terminal);
            session.SessionContent = session.ConsoleVT;
            // The tab is added and selected before connecting, so failure messages appear in it.
            ConsoleConsts.SessionList.Add(session);
            SelectedSession = session;
            Connect(session);
        }

        private void Connect(SessionItem session)
        {
            // A background thread, so an open connection does not keep the process alive; every
            // connect and reconnect gets its own thread.
            var thread = new Thread(() => Run(session)) { IsBackground = true, Name = "console-" + session.Header };
            thread.Start();
        }

        /// <summary>Connects and logs in, then pumps the device's output until the connection ends.</summary>
        private void Run(SessionItem session)
        {
            try
            {
                switch (session.ProType)
                {
                    case ProtocolType.Telnet:
                        // A new Telnet object is made on every run, so a reconnect never reuses a
                        // closed one.
                        var telnetModel = new TelnetModel { Telnet = new Telnet() };
                        session.TelnetModel = telnetModel;
                        telnetModel.Connect(session.IP, session.Port);
                        // On failure a message is written to the tab and the thread ends.
                        if (!telnetModel.IsConnected)
                        {
                            Failed(session);
                            return;
                        }
                        session.TelnetSession = telnetModel.Telnet.Session;
                        session.IsConnect = true;
                        // The automatic login runs only when a user name is set; otherwise the
                        // user answers the device's prompts in the terminal.
                        if (!string.IsNullOrEmpty(session.UserName))
                        {
                            var transcript = new StringBuilder();
                            // The admin password is passed only when privileged access is enabled,
                            // else null; what the device sent during login is gathered in the
                            // transcript and written to the tab in one piece.
                            session.LoginStatus = telnetModel.Login(session.UserName, session.Password,
                                session.IsSupportThreeLevelPrivilege ? session.ThreeLevelPrivilegePassword : null, LoginTimeoutMs, transcript);
                            ShowOnTerminal(session, transcript.ToString());
                            session.IsLogin = session.LoginStatus == ConsoleLoginStatus.LoginSuccess;
                            // Derived from the overall login result and the privilege flag rather
                            // than checked on its own.
                            session.IsLoginAdminSuccess = session.IsLogin && session.IsSupportThreeLevelPrivilege;
                        }
                        // The output handler is attached after the transcript has been shown; Read
                        // then blocks this thread until the connection ends, and the closing
                        // message below runs after it.
                        telnetModel.DataReceived += text => ShowOnTerminal(session, text);
                        telnetModel.Read(null);
                        break;

                    case ProtocolType.SSH:
                        var sshModel = new SshSftpModel();
                        // The model drives the terminal's own Ssh component, the one whose
                        // DataReceived OpenSession already hooked.
                        sshModel.Initialize(session.ConsoleVT.Terminal.ssh);
                        sshModel.LoginData.HostNameOrAddress = session.IP;
                        sshModel.LoginData.Port = session.Port;
                        sshModel.LoginData.Username = session.UserName;
                        sshModel.LoginData.Password = session.Password;
                        session.SSHModel = sshModel;
                        sshModel.Connect(null);
                        // StartSession is only read when the connection succeeded; a null stream
                        // means failure.
                        SessionStream stream = sshModel.IsConnected ? sshModel.StartSession : null;
                        if (stream == null)
                        {
                            Failed(session);
                            return;
                        }
                        session.SSHSession = stream;
                        session.IsConnect = true;
                        // For SSH, having a session stream counts as a successful login.
                        session.IsLogin = true;
                        session.LoginStatus = ConsoleLoginStatus.LoginSuccess;
                        if (session.IsSupportThreeLevelPrivilege)
                        {
                            var transcript = new StringBuilder();
                            // The admin password is sent over the open stream; the transcript is
                            // shown and the admin flag is set without a check of Super's result.
                            sshModel.Super(stream, session.ThreeLevelPrivilegePassword, transcript);
                            ShowOnTerminal(session, transcript.ToString());
                            session.IsLoginAdminSuccess = true;
                        }
                        // Blocks until the stream ends.
                        sshModel.Read(stream);
                        break;

                    case ProtocolType.Console:
                        SerialPort port = session.ComSerialPort;
                        // The port raises DataReceived on its own thread; return leaves the thread
                        // right after opening, and the port stays open until Disconnect, so
                        // "Connection closed" is never written for serial sessions.
                        port.DataReceived += (sender, e) => ShowOnTerminal(session, port.ReadExisting());
                        port.Open();
                        session.IsConnect = true;
                        return;
                }
            }
            catch (Exception ex)
            {
                // Any exception while connecting, opening the port included, is logged and the
                // session is marked failed.
                Lgr.Error(ex.Message);
                Failed(session);
                return;
            }
            // Reached only by Telnet and SSH, after Read has returned.
            session.IsConnect = false;
            ShowOnTerminal(session, "\r\nConnection closed.\r\n");
        }

        private void Failed(SessionItem session)
        {
            session.IsConnect = false;
            session.IsLogin = false;
            session.LoginStatus = ConsoleLoginStatus.LoginFailed;
            ShowOnTerminal(session, "\r\nConnect to " + (session.ProType == ProtocolType.Console ? session.Com : session.IP + ":" + session.Port) + " failed.\r\n");
        }

        private static void ShowOnTerminal(SessionItem session, byte[] data)
        {
            // Raw bytes are decoded with the VT's own encoding so the text matches what the
            // terminal shows.
            ShowOnTerminal(session, session.VT.Encoding.GetString(data));
        }

        private static void ShowOnTerminal(SessionItem session, string text)
        {
            // Runs on connect, serial and Ssh threads; every text is kept in the session buffer,
            // and also logged when recording is on.
            session.SessionBufferData.Append(text);
            session.VT.Write(text);
            if (session.IsRecordLog)
            {
                WriteLog(session, text);
            }
        }

        /// <summary>
        /// Appends to the session's log file under ConsoleConsts.VTLogDir while that file is below
        /// the size set in the terminal properties (MB).
        /// </summary>
        private static void WriteLog(SessionItem session, string text)
        {
            try
            {
                // A lock per session keeps writes from the session's threads from mixing in its
                // log file.
                lock (session.LockLog)
                {
                    // The name joins the session name and the time recording started, so each
                    // recording start gets its own file.
                    var file = new FileInfo(Path.Combine(ConsoleConsts.VTLogDir, session.Name + "_" + session.StartRecordLogTimeStr + ".log"));
                    // The limit is read from the XML config on every write, in MB: "5" gives 5 ×
                    // 1024 × 1024 = 5,242,880 bytes; a value that does not parse is caught below
                    // and the text is not written.
                    long max = long.Parse(ConsolePropertyViewModel.GetXmlLogConfigNum(ConsolePropertyViewModel.LogConfigXmlPath)) * 1024 * 1024;
                    // The text is written whenever the file is still under the limit, so the last
                    // write can take it past the limit; after that, text is dropped.
                    if (!file.Exists || file.Length < max)
                    {
                        File.AppendAllText(file.FullName, text);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>Sends typed or scripted text to the session's device.</summary>
        public void Send(SessionItem session, string text)
        {
            try
            {
                // Text is dropped without notice when the session's connection is not ready, and
                // exceptions are only logged, so typing or a script send never throws to its
                // caller.
                switch (session.ProType)
                {
                    case ProtocolType.Telnet:
                        if (session.TelnetModel != null && session.TelnetModel.IsConnected) session.TelnetModel.Send(text);
                        break;
                    case ProtocolType.SSH:
                        if (session.SSHSession != null) session.SSHSession.Write(text);
                        break;
                    case ProtocolType.Console:
                        if (session.ComSerialPort != null && session.ComSerialPort.IsOpen) session.ComSerialPort.Write(text);
                        break;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        private static void Disconnect(SessionItem session)
        {
            try
            {
                // Closes whichever connection objects the session holds; IsConnect is cleared even
                // if closing throws, and the tab is not removed here.
                if (session.TelnetModel != null) session.TelnetModel.Close();
                if (session.SSHModel != null) session.SSHModel.Close();
                if (session.ComSerialPort != null && session.ComSerialPort.IsOpen) session.ComSerialPort.Close();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            session.IsConnect = false;
        }

        #endregion
    }
}
