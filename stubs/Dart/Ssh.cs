/*
 * Stand-in for Dart.Ssh (Dart PowerTCP SSH/Telnet, commercial, not served): the Ssh component
 * over SSH.NET 2023.0.0. Connect opens the TCP connection to the server (State Opened);
 * Authenticate runs the SSH handshake and password login (State Authenticated). StartShell opens
 * an interactive shell as a SessionStream. Marshal hands data, errors and user states to the
 * thread of SynchronizingObject (when set) and raises DataReceived, Error or UserState there.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Text;
using Renci.SshNet;

namespace Dart.Ssh
{
    public delegate void EventHandler(object sender, EventArgs e);

    public class EventArgs : System.EventArgs
    {
    }

    public enum ConnectionState
    {
        Closed,
        Opened,
        Connected,
        Authenticated
    }

    public enum ProxyType
    {
        None,
        Http,
        Socks4,
        Socks5
    }

    /// <summary>Login settings of an SSH session.</summary>
    [Serializable]
    public class SshLoginData
    {
        public string HostNameOrAddress { get; set; }
        public int Port { get; set; } = 22;
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>HTTP proxy settings (held, not used by the console).</summary>
    [Serializable]
    public class HttpProxyData
    {
        public string HostNameOrAddress { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>Bytes read from a session.</summary>
    public class Data
    {
        private readonly byte[] _buffer;

        public Data(byte[] buffer, int offset, int count)
        {
            _buffer = new byte[count];
            Array.Copy(buffer, offset, _buffer, 0, count);
        }

        public int Count { get { return _buffer.Length; } }

        public byte[] ToArray() { return (byte[])_buffer.Clone(); }

        public override string ToString() { return Encoding.UTF8.GetString(_buffer); }
    }

    public class RemoteEndPoint
    {
        public string HostNameOrAddress { get; set; }
        public int Port { get; set; }
    }

    public class Connection
    {
        public RemoteEndPoint RemoteEndPoint { get; } = new RemoteEndPoint();
    }

    public class DataEventArgs : System.EventArgs
    {
        public DataEventArgs(Data data, SessionStream session, object state)
        {
            Data = data;
            Session = session;
            State = state;
        }

        public Data Data { get; private set; }
        public SessionStream Session { get; private set; }
        public object State { get; private set; }
    }

    public class ErrorEventArgs : System.EventArgs
    {
        public ErrorEventArgs(Exception ex) { Exception = ex; }
        public Exception Exception { get; private set; }
    }

    public class UserStateEventArgs : System.EventArgs
    {
        public UserStateEventArgs(string message, object state)
        {
            Message = message;
            State = state;
        }

        public string Message { get; private set; }
        public object State { get; private set; }
    }

    /// <summary>An interactive shell of an SSH session.</summary>
    public class SessionStream
    {
        private readonly ShellStream _shell;

        internal SessionStream(ShellStream shell) { _shell = shell; }

        /// <summary>Blocks until output arrives; Count is 0 once the shell has ended.</summary>
        public Data Read(byte[] buffer)
        {
            try
            {
                int n = _shell.Read(buffer, 0, buffer.Length);
                while (n == 0 && _shell.CanRead)
                {
                    if (!_shell.DataAvailable)
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                    n = _shell.Read(buffer, 0, buffer.Length);
                }
                return new Data(buffer, 0, n);
            }
            catch (ObjectDisposedException)
            {
                return new Data(buffer, 0, 0);
            }
        }

        public void Write(string text)
        {
            _shell.Write(text);
            _shell.Flush();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _shell.Write(buffer, offset, count);
            _shell.Flush();
        }

        public void Close() { _shell.Dispose(); }
    }

    public class Ssh : Component
    {
        private SshClient _client;
        private ConnectionState _state = ConnectionState.Closed;

        public Ssh() { }

        public Ssh(IContainer container) { container.Add(this); }

        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public Connection Connection { get; } = new Connection();

        public ConnectionState State { get { return _state; } }

        public event EventHandler StateChanged;
        public event System.EventHandler<DataEventArgs> DataReceived;
        public event System.EventHandler<ErrorEventArgs> Error;
        public event System.EventHandler<UserStateEventArgs> UserState;

        private void SetState(ConnectionState state)
        {
            if (_state == state) return;
            _state = state;
            Raise(() => { if (StateChanged != null) StateChanged(this, new EventArgs()); });
        }

        /// <summary>Opens the TCP connection to Connection.RemoteEndPoint (throws when refused).</summary>
        public void Connect()
        {
            // The probe socket closes as soon as it connects, so no connection is held between
            // Connect and Authenticate, which opens a new one through SSH.NET. Dart's Connect, by
            // contrast, keeps the connection it opens for the login that follows.
            using (var probe = new TcpClient())
            {
                probe.Connect(Connection.RemoteEndPoint.HostNameOrAddress, Connection.RemoteEndPoint.Port);
            }
            SetState(ConnectionState.Opened);
        }

        /// <summary>SSH handshake and password login.</summary>
        public void Authenticate(string username, string password)
        {
            var client = new SshClient(Connection.RemoteEndPoint.HostNameOrAddress, Connection.RemoteEndPoint.Port, username, password);
            try
            {
                client.Connect();
            }
            catch
            {
                client.Dispose();
                SetState(ConnectionState.Closed);
                throw;
            }
            _client = client;
            SetState(ConnectionState.Authenticated);
        }

        /// <summary>Runs one command; its output (stdout, then stderr).</summary>
        public Data Execute(string command)
        {
            using (var cmd = _client.RunCommand(command))
            {
                byte[] bytes = Encoding.UTF8.GetBytes((cmd.Result ?? "") + (cmd.Error ?? ""));
                return new Data(bytes, 0, bytes.Length);
            }
        }

        public SessionStream StartShell(string terminal, int columns, int rows, int width, int height, object modes)
        {
            // The modes argument is ignored here. The shell is requested with SSH.NET's default
            // terminal modes and a 4096-byte buffer, whereas Dart's StartShell sends the given
            // modes with its terminal request.
            return new SessionStream(_client.CreateShellStream(terminal, (uint)columns, (uint)rows, (uint)width, (uint)height, 4096));
        }

        /// <summary>Raises DataReceived on the SynchronizingObject's thread.</summary>
        public void Marshal(Data data, SessionStream session, string message, object state)
        {
            Raise(() => { if (DataReceived != null) DataReceived(this, new DataEventArgs(data, session, state)); });
        }

        public void Marshal(Exception ex)
        {
            Raise(() => { if (Error != null) Error(this, new ErrorEventArgs(ex)); });
        }

        public void Marshal(string message, object state)
        {
            Raise(() => { if (UserState != null) UserState(this, new UserStateEventArgs(message, state)); });
        }

        public void Close()
        {
            if (_client != null)
            {
                try { _client.Disconnect(); } catch (Exception) { }
                _client.Dispose();
                _client = null;
            }
            SetState(ConnectionState.Closed);
        }

        private void Raise(Action action)
        {
            var sync = SynchronizingObject;
            if (sync != null && sync.InvokeRequired)
            {
                sync.BeginInvoke(action, null);
            }
            else
            {
                action();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
