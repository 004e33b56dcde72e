/*
 * Stand-in CAS host: its SSH server (Microsoft.DevTunnels.Ssh, as stubs/NetworkDevice) and the
 * shell each session gets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Algorithms;

namespace CasHost
{
    public class StandInCasHost : IDisposable
    {
        private static readonly Lazy<IKeyPair> HostKey = new Lazy<IKeyPair>(() => SshAlgorithms.PublicKey.RsaWithSha256.GenerateKeyPair(2048));

        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        public readonly HostOptions Options;

        public StandInCasHost(HostOptions options)
        {
            Options = options;
            Directory.CreateDirectory(options.HomeDir);
            _listener = new TcpListener(IPAddress.Loopback, options.Port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "cas-ssh-accept" }.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients) { _clients.Add(client); }
                Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            var config = new SshSessionConfiguration(false, false, false);
            config.KeyExchangeAlgorithms.Add(SshAlgorithms.KeyExchange.DHGroup14Sha256);
            config.PublicKeyAlgorithms.Add(SshAlgorithms.PublicKey.RsaWithSha256);
            config.EncryptionAlgorithms.Add(SshAlgorithms.Encryption.Aes256Ctr);
            config.HmacAlgorithms.Add(SshAlgorithms.Hmac.HmacSha256);
            var session = new SshServerSession(config, new TraceSource("cas-ssh"));
            session.Credentials = new SshServerCredentials(HostKey.Value);
            session.Authenticating += (s, e) =>
            {
                if (e.Username == Options.User && e.Password == Options.Password)
                {
                    e.AuthenticationTask = Task.FromResult(new ClaimsPrincipal());
                }
            };
            session.ChannelOpening += (s, e) =>
            {
                SshChannel channel = e.Channel;
                channel.Request += (c, r) =>
                {
                    r.IsAuthorized = r.RequestType == "pty-req" || r.RequestType == "shell";
                    if (r.RequestType == "shell")
                    {
                        new Thread(() => RunShell(client, channel)) { IsBackground = true, Name = "cas-shell" }.Start();
                    }
                };
            };
            try
            {
                await session.ConnectAsync(client.GetStream());
            }
            catch (Exception)
            {
                Drop(client);
            }
        }

        private void RunShell(TcpClient client, SshChannel channel)
        {
            try
            {
                new Shell(this, new SshStream(channel)).Run();
            }
            catch (Exception)
            {
                // connection dropped
            }
            finally
            {
                Drop(client);
            }
        }

        private void Drop(TcpClient client)
        {
            client.Close();
            lock (_clients) { _clients.Remove(client); }
        }

        /// <summary>A file of the home folder ("name", "./name" or "/root/name"); nothing outside it.</summary>
        public string HomePath(string name)
        {
            // Only the last part of the path is kept, so "dir/a.txt" and "/tmp/a.txt" both name
            // a.txt in the home folder, whereas a real Linux shell resolves each path against the
            // whole file system.
            return Path.Combine(Options.HomeDir, Path.GetFileName(name.Replace('\\', '/')));
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient c in _clients)
                {
                    c.Close();
                }
            }
        }
    }

    /// <summary>One login shell: reads command lines (echoed) and answers them.</summary>
    internal class Shell
    {
        /// <summary>The name the suite hands the CAS check program over under.</summary>
        internal const string CheckProgram = "CAS-getConf.pyc";
        internal const string ResultFile = "CAS-config-result.txt";

        private readonly StandInCasHost _host;
        private readonly Stream _s;
        private bool _lastWasCr;

        public Shell(StandInCasHost host, Stream stream)
        {
            _host = host;
            _s = stream;
        }

        private string Prompt { get { return _host.Options.User + "@" + _host.Options.Name + ":~# "; } }

        public void Run()
        {
            Write("Last login: " + DateTime.Now.ToString("ddd MMM d HH:mm:ss yyyy") + "\r\n");
            while (true)
            {
                Write(Prompt);
                string line = ReadLine(true);
                if (line == null)
                {
                    return;
                }
                if (line.IndexOf('\x03') >= 0)
                {
                    Write("^C\r\n");
                    continue;
                }
                Write("\r\n");
                string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                switch (w[0])
                {
                    case "exit":
                    case "logout":
                        return;
                    case "ftp":
                        if (w.Length < 2) { Write("ftp: no host given\r\n"); break; }
                        if (!new FtpClient(this, _host).Run(w[1], w.Length > 2 ? int.Parse(w[2]) : 21)) return;
                        break;
                    case "chmod":
                        // In this stub chmod only reports a missing file and leaves the file's
                        // mode as it was, unlike the Linux chmod, which changes its permission
                        // bits.
                        if (w.Length < 3 || !File.Exists(_host.HomePath(w[2])))
                            Write("chmod: cannot access '" + (w.Length > 2 ? w[2] : "") + "': No such file or directory\r\n");
                        break;
                    case "rm":
                        if (w.Length < 2 || !File.Exists(_host.HomePath(w[1])))
                            Write("rm: cannot remove '" + (w.Length > 1 ? w[1] : "") + "': No such file or directory\r\n");
                        else
                            File.Delete(_host.HomePath(w[1]));
                        break;
                    case "python":
                        Python(w.Length > 1 ? w[1] : "");
                        break;
                    default:
                        // Ordinary shell commands such as ls or cd also get this answer here,
                        // since no other commands are known.
                        Write("-bash: " + w[0] + ": command not found\r\n");
                        break;
                }
            }
        }

        /// <summary>Only the CAS check program is known; it must have been fetched to the home folder.</summary>
        private void Python(string program)
        {
            if (!File.Exists(_host.HomePath(program)))
            {
                Write("python: can't open file '" + program + "': [Errno 2] No such file or directory\r\n");
                return;
            }
            // Nothing is ever run here: any existing file other than the check program gets a
            // bad-magic error, and the check program is answered by writing the report from the
            // platform state file, where a real python would load and execute the compiled code.
            if (Path.GetFileName(program) != CheckProgram)
            {
                Write("RuntimeError: Bad magic number in .pyc file\r\n");
                return;
            }
            try
            {
                new PlatformCheck(_host.Options.StateFile).WriteReport(_host.HomePath(ResultFile));
                Write("ZALMETIX CAS-getConf Successful\r\n");
            }
            catch (Exception e)
            {
                Write(e.Message + "\r\nZALMETIX CAS-getConf failed\r\n");
            }
        }

        internal void Write(string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            _s.Write(b, 0, b.Length);
            _s.Flush();
        }

        /// <summary>Reads one line (CR, LF or CRLF ends it); echoes it unless it is a password.</summary>
        internal string ReadLine(bool echo)
        {
            var bytes = new List<byte>();
            while (true)
            {
                int b = _s.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                if (b == '\n' && bytes.Count == 0 && _lastWasCr)
                {
                    _lastWasCr = false;
                    continue;
                }
                if (b == '\r' || b == '\n')
                {
                    _lastWasCr = b == '\r';
                    return Encoding.UTF8.GetString(bytes.ToArray());
                }
                _lastWasCr = false;
                if (b == 0)
                {
                    continue;
                }
                bytes.Add((byte)b);
                if (echo && b >= 32)
                {
                    _s.WriteByte((byte)b);
                }
            }
        }
    }
}
