/*
 * The one FTP server engine of the suite (WPF-free): listens on one local address and port, lets
 * one user in, and serves one root folder. Devices fetch from and put to it (FtpServerCommon, used
 * by 015/016), and 009's FtpServer tool wraps it. Commands: USER PASS SYST FEAT OPTS NOOP TYPE MODE
 * STRU PWD CWD CDUP PASV EPSV PORT EPRT LIST NLST RETR STOR SIZE DELE MKD RMD QUIT.
 * Transfer state per client address: 1 while a transfer runs, 0 when done (or none), -1 when the
 * last one failed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using log4net;

namespace Evlelia.Common.Modules.FtpServerCommon
{
    /// <summary>
    /// Start must run before clients can connect; after Stop, Start can run again with a new
    /// listener and, when Port is 0, a new port.
    /// </summary>
    public class FtpServerEngine : IDisposable
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(FtpServerEngine));

        private readonly string _handleLogPath;
        /// <summary>
        /// Open control connections, added by AcceptLoop and removed by each session as it ends;
        /// every access locks the list itself.
        /// </summary>
        private readonly List<FtpSession> _sessions = new List<FtpSession>();
        /// <summary>
        /// Keyed by normalized client address, so all sessions from one address share one state;
        /// entries stay after a session ends, so the last result can still be read.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _clientStates = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Orders the writes to the activity file across session threads and against Stop disposing
        /// it.
        /// </summary>
        private readonly object _logLock = new object();
        private TcpListener _listener;
        private StreamWriter _handleLog;

        public string Ip { get; private set; }
        /// <summary>Port asked for; 0 lets the system pick one (read it from ListenPort).</summary>
        public int Port { get; private set; }
        /// <summary>Folder served as "/"; a change applies to sessions that log in afterwards.</summary>
        public string RootDir { get; set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        /// <summary>
        /// Stop clears the listener before anything else, so this reads false as soon as stopping
        /// begins.
        /// </summary>
        public bool IsRunning { get { return _listener != null; } }
        public int ListenPort { get; private set; }

        /// <param name="handleLogPath">Optional activity file: one line per command and reply.</param>
        public FtpServerEngine(string ip, int port, string rootDir, string userName, string password, string handleLogPath = null)
        {
            Ip = ip;
            Port = port;
            RootDir = rootDir;
            UserName = userName;
            Password = password;
            _handleLogPath = handleLogPath;
        }

        /// <summary>Starts listening; false when the address or port can't be bound.</summary>
        public bool Start()
        {
            if (IsRunning)
            {
                return true;
            }
            try
            {
                var listener = new TcpListener(IPAddress.Parse(Ip), Port);
                listener.Start();
                // With Port 0 this is where the port the system picked becomes known.
                ListenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                if (_handleLogPath != null)
                {
                    // Opened for appending and shared for reading, writing and deleting, so the
                    // file can be read or removed while the server runs; AutoFlush writes each
                    // line out at once.
                    var fs = new FileStream(_handleLogPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                    _handleLog = new StreamWriter(fs, Encoding.Default) { AutoFlush = true };
                }
                // Set only after everything above succeeded; a throw anywhere above returns false
                // with IsRunning still false.
                _listener = listener;
                // The listener goes in as the thread's argument, so the loop keeps the instance it
                // was started for even after Stop clears _listener or a later Start sets a new
                // one.
                new Thread(AcceptLoop) { IsBackground = true, Name = "FtpServer " + Ip + ":" + ListenPort }.Start(listener);
                Log(null, "Listening on " + Ip + ":" + ListenPort);
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error("FTP server start failed on " + Ip + ":" + Port, ex);
                return false;
            }
        }

        /// <summary>Stops listening and closes every session.</summary>
        public void Stop()
        {
            // Taking and clearing the field first makes a second Stop return at once.
            TcpListener listener = _listener;
            _listener = null;
            if (listener == null)
            {
                return;
            }
            // Stopping the listener makes the blocked AcceptTcpClient in AcceptLoop throw, which
            // ends the loop.
            listener.Stop();
            FtpSession[] sessions;
            lock (_sessions)
            {
                // The list is cleared here and the sessions are closed outside the lock; closing a
                // control connection ends that session's read loop, whose Remove then finds
                // nothing left to remove.
                sessions = _sessions.ToArray();
                _sessions.Clear();
            }
            foreach (FtpSession s in sessions)
            {
                s.Close();
            }
            lock (_logLock)
            {
                if (_handleLog != null)
                {
                    _handleLog.Dispose();
                    _handleLog = null;
                }
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>1 while any client transfers a file, else 0.</summary>
        public int GetTransState()
        {
            // Counts file transfers only, since Transfer sets 1 only for RETR and STOR, not for
            // listings.
            return _clientStates.Values.Any(v => v == 1) ? 1 : 0;
        }

        /// <summary>State of the last transfer of the client at that address: 1 running, 0 done or none, -1 failed.</summary>
        public int GetClientTransferState(string clientIp)
        {
            int state;
            // Normalized the same way sessions store their address, so an IPv4-mapped IPv6 form
            // and its plain IPv4 form read the same entry; an unknown address reads 0.
            return _clientStates.TryGetValue(Normalize(clientIp), out state) ? state : 0;
        }

        /// <summary>Cuts the data connections of the clients at that address; a running transfer fails (-1).</summary>
        public void CloseDataConnection(string clientIp)
        {
            // Only data connections are cut; control connections stay up, so the client gets 426
            // for the running transfer and can go on with new commands.
            string ip = Normalize(clientIp);
            FtpSession[] sessions;
            lock (_sessions)
            {
                sessions = _sessions.Where(s => s.ClientIp == ip).ToArray();
            }
            foreach (FtpSession s in sessions)
            {
                s.CloseData();
            }
        }

        /// <summary>
        /// An address that parses after trimming is printed in its standard form, with an
        /// IPv4-mapped IPv6 address turned into plain IPv4; null or unparsable text comes back
        /// unchanged.
        /// </summary>
        internal static string Normalize(string ip)
        {
            IPAddress address;
            if (ip != null && IPAddress.TryParse(ip.Trim(), out address))
            {
                return (address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address).ToString();
            }
            return ip;
        }

        internal void SetState(string clientIp, int state)
        {
            // Overwrites, so only the latest transfer of an address counts.
            _clientStates[clientIp] = state;
        }

        internal void Log(string clientIp, string text)
        {
            lock (_logLock)
            {
                if (_handleLog != null)
                {
                    try
                    {
                        // Session lines carry the client address in parentheses; engine lines,
                        // with clientIp null, are written bare.
                        _handleLog.WriteLine(clientIp == null ? text : "(" + clientIp + ") " + text);
                    }
                    catch (IOException ex)
                    {
                        // An I/O failure is only logged as a warning, so it does not end the
                        // session that wrote.
                        Lgr.Warn(ex);
                    }
                }
            }
        }

        internal void Remove(FtpSession session)
        {
            lock (_sessions)
            {
                _sessions.Remove(session);
            }
        }

        private void AcceptLoop(object state)
        {
            var listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    // Any exception here, such as the one Stop causes, ends the loop; it has no
                    // other way out.
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                // Each connection gets its own background thread, so one slow client does not hold
                // up the others and no session keeps the process alive.
                var session = new FtpSession(this, client);
                // Added before its thread starts, so a Stop at this moment still closes it.
                lock (_sessions)
                {
                    _sessions.Add(session);
                }
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One control connection of FtpServerEngine.</summary>
    internal class FtpSession
    {
        /// <summary>
        /// How long a passive transfer waits for the client to connect: 30 seconds.
        /// </summary>
        private const int DataTimeoutMs = 30000;

        private readonly FtpServerEngine _server;
        private readonly TcpClient _control;
        private readonly StreamReader _reader;
        private readonly StreamWriter _writer;
        private readonly object _dataLock = new object();
        private string _user;
        private bool _loggedIn;
        /// <summary>
        /// Copied from RootDir at PASS, so a later RootDir change does not move a logged-in
        /// session.
        /// </summary>
        private string _root;
        /// <summary>
        /// Virtual path, always starting with "/" and never climbing above it (see Combine).
        /// </summary>
        private string _cwd = "/";
        /// <summary>
        /// Set by PASV/EPSV; PASV and PORT each clear the other's field, so at most one of _passive
        /// and _active is set.
        /// </summary>
        private TcpListener _passive;
        private IPEndPoint _active;
        /// <summary>
        /// The socket of a running transfer; _passive, _active and _data are read and written under
        /// _dataLock, since CloseData also runs on engine threads.
        /// </summary>
        private Socket _data;

        public string ClientIp { get; private set; }

        public FtpSession(FtpServerEngine server, TcpClient control)
        {
            _server = server;
            _control = control;
            // Normalized like the keys of the engine's state table, so GetClientTransferState and
            // CloseDataConnection find this session.
            ClientIp = FtpServerEngine.Normalize(((IPEndPoint)control.Client.RemoteEndPoint).Address.ToString());
            NetworkStream stream = control.GetStream();
            // UTF-8 without a byte order mark in both directions, matching the UTF8 feature FEAT
            // announces.
            _reader = new StreamReader(stream, new UTF8Encoding(false));
            // FTP replies end with CRLF; AutoFlush sends each reply at once.
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\r\n" };
        }

        public void Run()
        {
            try
            {
                Reply("220 FTP server ready.");
                string line;
                while ((line = _reader.ReadLine()) != null)
                {
                    // The verb is what precedes the first space, upper-cased, and the rest,
                    // trimmed, is the argument: "retr  a b.txt " gives RETR and "a b.txt".
                    int space = line.IndexOf(' ');
                    string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                    string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                    // The password is masked in the activity file.
                    _server.Log(ClientIp, cmd == "PASS" ? "PASS ****" : line);
                    if (!Handle(cmd, arg))
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // connection lost or closed by Stop
            }
            finally
            {
                // Runs however the loop ends (QUIT, client gone or Stop), so the sockets are
                // closed and the session leaves the engine's list.
                Close();
                _server.Remove(this);
            }
        }

        public void Close()
        {
            // The data side goes first so a running transfer ends as failed before the control
            // connection drops.
            CloseData();
            _control.Close();
        }

        /// <summary>
        /// Runs on this session's thread and on engine threads (CloseDataConnection, Stop); once
        /// both fields are cleared a further call does nothing.
        /// </summary>
        public void CloseData()
        {
            lock (_dataLock)
            {
                if (_data != null)
                {
                    _data.Close();
                    _data = null;
                }
                if (_passive != null)
                {
                    _passive.Stop();
                    _passive = null;
                }
            }
        }

        private void Reply(string text)
        {
            _writer.WriteLine(text);
            _server.Log(ClientIp, text);
        }

        /// <summary>Handles one command; false ends the session.</summary>
        private bool Handle(string cmd, string arg)
        {
            switch (cmd)
            {
                case "USER":
                    // A new USER drops any earlier login, so PASS must follow again.
                    _user = arg;
                    _loggedIn = false;
                    Reply("331 Password required for " + arg + ".");
                    return true;
                case "PASS":
                    // Needs a USER first and both values to match the engine's; each PASS, even a
                    // failed one, resets the root and the current folder.
                    _loggedIn = _user != null && _user == _server.UserName && arg == _server.Password;
                    _root = _server.RootDir;
                    _cwd = "/";
                    Reply(_loggedIn ? "230 User logged in." : "530 Login incorrect.");
                    return true;
                case "QUIT":
                    Reply("221 Goodbye.");
                    // False ends the read loop in Run, whose finally closes the session.
                    return false;
                case "SYST":
                    Reply("215 UNIX Type: L8");
                    return true;
                case "FEAT":
                    // A multi-line reply: the embedded CRLFs plus WriteLine's final CRLF form the
                    // 211- … 211 End block.
                    Reply("211-Features:\r\n SIZE\r\n EPSV\r\n UTF8\r\n211 End");
                    return true;
                case "OPTS":
                // Accepted and ignored.
                case "NOOP":
                case "MODE":
                case "STRU":
                    Reply("200 OK.");
                    return true;
            }
            // Everything below needs a login; the commands above also work before it.
            if (!_loggedIn)
            {
                Reply("530 Please log in with USER and PASS.");
                return true;
            }
            string path;
            switch (cmd)
            {
                case "TYPE":
                    // Acknowledged only: files move as raw bytes whatever the type.
                    Reply("200 Type set to " + arg + ".");
                    break;
                case "PWD":
                case "XPWD":
                    Reply("257 \"" + _cwd + "\" is current directory.");
                    break;
                case "CWD":
                case "XCWD":
                case "CDUP":
                    // CDUP is CWD .. ; a target above "/" gives null, which is answered with 550.
                    string target = Combine(_cwd, cmd == "CDUP" ? ".." : arg);
                    if (target != null && Directory.Exists(Local(target)))
                    {
                        _cwd = target;
                        Reply("250 Directory changed to " + _cwd + ".");
                    }
                    else
                    {
                        Reply("550 No such directory.");
                    }
                    break;
                case "PASV":
                case "EPSV":
                    Passive(cmd == "EPSV");
                    break;
                case "PORT":
                case "EPRT":
                    Active(cmd, arg);
                    break;
                case "LIST":
                case "NLST":
                    // Option words starting with "-" (such as -la) are dropped; what remains names
                    // the folder, and empty means the current one.
                    string dirArg = string.Join(" ", arg.Split(' ').Where(a => !a.StartsWith("-")));
                    path = Local(Combine(_cwd, dirArg));
                    if (path == null || !Directory.Exists(path))
                    {
                        Reply("550 No such directory.");
                        break;
                    }
                    // Listings leave the client's transfer state alone (isFile false).
                    Transfer(false, data =>
                    {
                        var text = new StringBuilder();
                        foreach (string d in Directory.GetDirectories(path))
                        {
                            // Folders come first, then files; LIST writes an ls -l style line per
                            // entry, NLST just the names.
                            text.Append(cmd == "NLST" ? Path.GetFileName(d) : Entry("d", 0, Directory.GetLastWriteTime(d), Path.GetFileName(d))).Append("\r\n");
                        }
                        foreach (string f in Directory.GetFiles(path))
                        {
                            var info = new FileInfo(f);
                            text.Append(cmd == "NLST" ? info.Name : Entry("-", info.Length, info.LastWriteTime, info.Name)).Append("\r\n");
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
                        data.Write(bytes, 0, bytes.Length);
                    });
                    break;
                case "RETR":
                    path = Local(Combine(_cwd, arg));
                    if (path == null || !File.Exists(path))
                    {
                        Reply("550 File not found.");
                        break;
                    }
                    Transfer(true, data =>
                    {
                        using (FileStream f = File.OpenRead(path))
                        {
                            f.CopyTo(data);
                        }
                    });
                    break;
                case "STOR":
                    path = Local(Combine(_cwd, arg));
                    // A name is required because Combine of an empty argument gives the current
                    // folder; the parent folder must already exist.
                    if (path == null || arg.Length == 0 || !Directory.Exists(Path.GetDirectoryName(path)))
                    {
                        Reply("553 Requested file name not allowed.");
                        break;
                    }
                    Transfer(true, data =>
                    {
                        // File.Create overwrites an existing file of that name.
                        using (FileStream f = File.Create(path))
                        {
                            data.CopyTo(f);
                        }
                    });
                    break;
                case "SIZE":
                    path = Local(Combine(_cwd, arg));
                    if (path != null && File.Exists(path))
                    {
                        Reply("213 " + new FileInfo(path).Length);
                    }
                    else
                    {
                        Reply("550 File not found.");
                    }
                    break;
                case "DELE":
                    path = Local(Combine(_cwd, arg));
                    if (path != null && File.Exists(path))
                    {
                        File.Delete(path);
                        Reply("250 File deleted.");
                    }
                    else
                    {
                        Reply("550 File not found.");
                    }
                    break;
                case "MKD":
                case "XMKD":
                    string dir = Combine(_cwd, arg);
                    // "/" and existing folders are refused; CreateDirectory also creates missing
                    // folders above the new one.
                    if (dir != null && dir != "/" && !Directory.Exists(Local(dir)))
                    {
                        Directory.CreateDirectory(Local(dir));
                        Reply("257 \"" + dir + "\" created.");
                    }
                    else
                    {
                        Reply("550 Can't create directory.");
                    }
                    break;
                case "RMD":
                case "XRMD":
                    string removed = Combine(_cwd, arg);
                    if (removed != null && removed != "/" && Directory.Exists(Local(removed)))
                    {
                        // Deletes the folder with everything in it; "/" itself is refused above.
                        Directory.Delete(Local(removed), true);
                        Reply("250 Directory removed.");
                    }
                    else
                    {
                        Reply("550 No such directory.");
                    }
                    break;
                default:
                    // Reached only after login; before it, unknown verbs get the 530 answer.
                    Reply("502 Command not implemented.");
                    break;
            }
            return true;
        }

        private static string Entry(string kind, long size, DateTime time, string name)
        {
            // The size is right-aligned in 12 columns and the time carries no year and uses
            // invariant month names.
            return string.Format(CultureInfo.InvariantCulture, "{0} 1 owner group {1,12} {2} {3}",
                kind == "d" ? "drwxr-xr-x" : "-rw-r--r--", size,
                time.ToString("MMM dd HH:mm", CultureInfo.InvariantCulture), name);
        }

        /// <summary>The virtual path of arg seen from cwd ("/a/b"); null when it climbs above "/".</summary>
        private static string Combine(string cwd, string arg)
        {
            // Backslashes count as slashes, and an argument starting with "/" starts from the
            // root; for example cwd /a/b with ../c/./d gives /a/c/d, and .. at "/" gives null.
            arg = (arg ?? "").Replace('\\', '/');
            var parts = new List<string>();
            if (!arg.StartsWith("/"))
            {
                parts.AddRange(cwd.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            }
            foreach (string p in arg.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (p == "..")
                {
                    if (parts.Count == 0)
                    {
                        return null;
                    }
                    parts.RemoveAt(parts.Count - 1);
                }
                else if (p != ".")
                {
                    parts.Add(p);
                }
            }
            // No trailing slash; an empty list gives "/".
            return "/" + string.Join("/", parts);
        }

        private string Local(string virtualPath)
        {
            if (virtualPath == null)
            {
                return null;
            }
            string[] parts = virtualPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // For example /a/c/d becomes the session root joined with a, c and d, and "/" maps to
            // the root itself.
            return parts.Length == 0 ? _root : Path.Combine(_root, Path.Combine(parts));
        }

        private void Passive(bool extended)
        {
            // Any earlier data setup is dropped; the new listener uses the address the client
            // reached the control connection on and a port the system picks.
            CloseData();
            IPAddress local = ((IPEndPoint)_control.Client.LocalEndPoint).Address;
            if (local.IsIPv4MappedToIPv6)
            {
                local = local.MapToIPv4();
            }
            var listener = new TcpListener(local, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            lock (_dataLock)
            {
                _passive = listener;
                _active = null;
            }
            if (extended)
            {
                // EPSV gives only the port; the client reuses the control connection's address.
                Reply("229 Entering Extended Passive Mode (|||" + port + "|)");
            }
            else
            {
                // The port is sent as two bytes: 50000 becomes 195,80 because 195 * 256 + 80 =
                // 50000, after the dotted address written with commas.
                Reply("227 Entering Passive Mode (" + local.ToString().Replace('.', ',') + "," + (port / 256) + "," + (port % 256) + ")");
            }
        }

        private void Active(string cmd, string arg)
        {
            try
            {
                IPEndPoint ep;
                if (cmd == "PORT")
                {
                    string[] n = arg.Split(',');
                    // Four address fields, then the port's high and low byte: trailing fields
                    // 195,80 give port 195 * 256 + 80 = 50000.
                    ep = new IPEndPoint(IPAddress.Parse(string.Join(".", n, 0, 4)), int.Parse(n[4]) * 256 + int.Parse(n[5]));
                }
                else
                {
                    // The first character is the delimiter, so |2|address|port| splits into an
                    // empty field, the family, the address and the port; n[1] is not read, the
                    // parsed address decides the family.
                    string[] n = arg.Split(arg[0]);
                    ep = new IPEndPoint(IPAddress.Parse(n[2]), int.Parse(n[3]));
                }
                // Reached only after parsing succeeded.
                CloseData();
                lock (_dataLock)
                {
                    _active = ep;
                }
                Reply("200 " + cmd + " command successful.");
            }
            catch (Exception)
            {
                // A parse failure (too few fields, bad numbers, empty argument) leaves the
                // previous data setup in place.
                Reply("501 Syntax error in parameters.");
            }
        }

        /// <summary>Opens the data connection, moves the data, answers 226 or 426; file transfers set the client's state.</summary>
        private void Transfer(bool isFile, Action<Stream> move)
        {
            TcpListener passive;
            IPEndPoint active;
            lock (_dataLock)
            {
                passive = _passive;
                active = _active;
            }
            if (passive == null && active == null)
            {
                // No state is set, so GetClientTransferState keeps showing the previous result.
                Reply("425 Use PORT or PASV first.");
                return;
            }
            // Sent before connecting: in passive mode the client connects after seeing it, in
            // active mode the server connects to the given endpoint.
            Reply("150 Opening data connection.");
            if (isFile)
            {
                _server.SetState(ClientIp, 1);
            }
            bool ok = false;
            try
            {
                Socket data;
                if (passive != null)
                {
                    // Waits up to DataTimeoutMs for the client; past that the transfer fails with
                    // 426.
                    IAsyncResult accept = passive.BeginAcceptSocket(null, null);
                    if (!accept.AsyncWaitHandle.WaitOne(DataTimeoutMs))
                    {
                        throw new IOException("data connection timeout");
                    }
                    data = passive.EndAcceptSocket(accept);
                }
                else
                {
                    data = new Socket(active.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    data.Connect(active);
                }
                lock (_dataLock)
                {
                    // When CloseData or a new PASV or PORT replaced the setup while this was
                    // connecting, the new connection is dropped and the transfer fails.
                    if (passive != _passive || active != _active)
                    {
                        data.Close();
                        throw new IOException("data connection closed");
                    }
                    _data = data;
                }
                // The stream does not own the socket, so disposing it leaves closing the socket to
                // CloseData.
                using (var stream = new NetworkStream(data, false))
                {
                    move(stream);
                }
                lock (_dataLock)
                {
                    // CloseDataConnection sets _data to null, so a transfer it cut counts as
                    // failed even when move returned normally.
                    ok = _data == data;
                }
            }
            catch (Exception ex)
            {
                _server.Log(ClientIp, "transfer failed: " + ex.Message);
            }
            finally
            {
                // Each setup serves one transfer: the listener is stopped and the endpoint
                // cleared, so the next transfer needs a new PASV or PORT.
                CloseData();
                lock (_dataLock)
                {
                    _active = null;
                }
            }
            if (isFile)
            {
                // Set before the final reply, so a client that reads 226 or 426 and then asks
                // finds 0 or -1.
                _server.SetState(ClientIp, ok ? 0 : -1);
            }
            Reply(ok ? "226 Transfer complete." : "426 Connection closed; transfer aborted.");
        }
    }
}
