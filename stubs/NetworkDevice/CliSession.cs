/*
 * Stand-in network device: one Telnet CLI session (login, user view, system view, super, save,
 * dir/delete, reboot, display commands, paging with "---- More ----", ftp client mode, telnet hop).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace NetworkDevice
{
    public class CliSession
    {
        private const byte IAC = 255, WILL = 251, WONT = 252, DO = 253, DONT = 254, SB = 250, SE = 240;
        private const byte ECHO = 1, SGA = 3;
        private const int PageLines = 24;

        private readonly StandInDevice _dev;
        private readonly Stream _s;
        private bool _systemView;
        private bool _paging = true;
        private int _level = 1;
        private IAsyncResult _inflight;
        private byte[] _inflightBuf;

        public CliSession(StandInDevice dev, Stream stream)
        {
            _dev = dev;
            _s = stream;
        }

        public void Run()
        {
            // The device echoes (the client's local echo is off) and does not send go-aheads.
            _s.Write(new byte[] { IAC, WILL, ECHO, IAC, WILL, SGA }, 0, 6);
            if (!Authenticate())
            {
                return;
            }
            while (true)
            {
                Write("\r\n" + Prompt());
                string line = ReadLine(true);
                if (line == null || !Execute(line.Trim()))
                {
                    return;
                }
            }
        }

        private string Prompt()
        {
            return _systemView ? "[" + _dev.Name + "]" : "<" + _dev.Name + ">";
        }

        private bool Authenticate()
        {
            Write("\r\n******************************************************************************\r\n" +
                  "* Stand-in network device. Login authentication required.                    *\r\n" +
                  "******************************************************************************\r\n");
            for (int attempt = 0; attempt < 3; attempt++)
            {
                Write("\r\nLogin authentication\r\n\r\n\r\nUsername:");
                string user = ReadLine(true);
                if (user == null) return false;
                Write("\r\nPassword:");
                string pass = ReadLine(false);
                if (pass == null) return false;
                if (user.Trim() == _dev.Options.User && pass == _dev.Options.Password)
                {
                    Write("\r\n");
                    return true;
                }
                Write("\r\n% Authentication failed.\r\n");
            }
            return false;
        }

        /// <summary>Runs one command line; false ends the session.</summary>
        private bool Execute(string line)
        {
            if (line.Length == 0)
            {
                return true;
            }
            string filter = null;
            int bar = line.IndexOf(" | ", StringComparison.Ordinal);
            if (bar > 0)
            {
                filter = line.Substring(bar + 3).Trim();
                line = line.Substring(0, bar).Trim();
            }
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string k = w[0].ToLowerInvariant();

            if (Is(k, "display", 3))
            {
                Output(Display(w), filter);
            }
            else if (Is(k, "quit", 1))
            {
                if (!_systemView) return false;
                _systemView = false;
            }
            else if (Is(k, "return", 3) || line == "\u001a")
            {
                _systemView = false;
            }
            else if (Is(k, "system-view", 3))
            {
                Write("\r\nSystem View: return to User View with Ctrl+Z.");
                _systemView = true;
            }
            else if (Is(k, "screen-length", 3) && w.Length > 1 && Is(w[1].ToLowerInvariant(), "disable", 3))
            {
                _paging = false;
            }
            else if (Is(k, "super", 3))
            {
                Write("\r\nPassword:");
                string pass = ReadLine(false);
                if (pass == null) return false;
                if (pass == _dev.Options.SuperPassword)
                {
                    _level = 3;
                    Write("\r\nUser privilege level is 3, and only those commands that can be used at this level can be used.");
                }
                else
                {
                    Write("\r\n% Password is incorrect.");
                }
            }
            else if (Is(k, "save", 3))
            {
                if (!(w.Length > 1 && w[1] == "force") && !Confirm("The current configuration will be written to the device. Are you sure? [Y/N]:"))
                {
                    return true;
                }
                _dev.SaveConfig();
                Write("\r\nSaved the current configuration to mainboard device successfully.");
            }
            else if (Is(k, "dir", 3))
            {
                Output(Dir(), filter);
            }
            else if (Is(k, "delete", 3) && w.Length > 1)
            {
                string path = _dev.FlashPath(w[w.Length - 1]);
                if (!File.Exists(path))
                {
                    Write("\r\nError: File does not exist.");
                }
                else if (Confirm("Delete flash:/" + Path.GetFileName(path) + "? [Y/N]:"))
                {
                    File.Delete(path);
                    Write("\r\nDeleting file flash:/" + Path.GetFileName(path) + "... Done.");
                }
            }
            else if (Is(k, "reboot", 3))
            {
                if (Confirm("This command will reboot the device. Continue? [Y/N]:"))
                {
                    Write("\r\nNow rebooting, please wait...\r\n");
                    _dev.LoadStartupConfig();
                    return false;
                }
            }
            else if (k == "ftp" && w.Length > 1)
            {
                return new FtpClientMode(this, _dev).Run(w[1], w.Length > 2 ? int.Parse(w[2]) : 21);
            }
            else if (k == "telnet" && w.Length > 1)
            {
                return Hop(w[1], w.Length > 2 ? int.Parse(w[2]) : 23);
            }
            else if (_systemView && Is(k, "sysname", 3) && w.Length > 1)
            {
                lock (_dev.Sync) { _dev.Name = w[1]; }
            }
            else if (_systemView && k == "undo" && w.Length > 1)
            {
                string rest = string.Join(" ", w.Skip(1));
                lock (_dev.Sync) { _dev.RunningConfig.RemoveAll(c => c.StartsWith(rest)); }
            }
            else if (_systemView)
            {
                lock (_dev.Sync) { _dev.RunningConfig.Add(line); }
            }
            else
            {
                Write("\r\n" + new string(' ', Prompt().Length) + "^\r\n % Unrecognized command found at '^' position.");
            }
            return true;
        }

        private List<string> Display(string[] w)
        {
            string what = w.Length > 1 ? w[1].ToLowerInvariant() : "";
            if (Is(what, "current-configuration", 3) || (Is(what, "this", 2) && _systemView))
            {
                return _dev.CurrentConfiguration();
            }
            if (Is(what, "saved-configuration", 3))
            {
                string path = _dev.FlashPath("startup.cfg");
                return File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string> { "The config file does not exist." };
            }
            if (Is(what, "version", 3))
            {
                return new List<string>
                {
                    "Stand-in Comware Software, Version 7.1.064, Release 0001",
                    _dev.Name + " uptime is 0 weeks, 0 days, 1 hour, 0 minutes",
                    "Last reboot reason : User reboot"
                };
            }
            if (Is(what, "clock", 2))
            {
                return new List<string> { DateTime.Now.ToString("HH:mm:ss.fff 'UTC' ddd MM/dd/yyyy") };
            }
            if (Is(what, "startup", 3))
            {
                return new List<string> { " Current startup saved-configuration file: flash:/startup.cfg", " Next main startup saved-configuration file: flash:/startup.cfg" };
            }
            if (Is(what, "device", 3))
            {
                return new List<string> { "Slot Type             State    Subslot  Soft Ver             Patch Ver", "1    StandIn          Master   0        Release 0001         None" };
            }
            return new List<string> { new string(' ', Prompt().Length + 8) + "^", " % Unrecognized command found at '^' position." };
        }

        private List<string> Dir()
        {
            var lines = new List<string> { "Directory of flash:" };
            int i = 0;
            foreach (string f in Directory.GetFiles(_dev.Options.FlashDir).OrderBy(x => x))
            {
                var fi = new FileInfo(f);
                lines.Add(string.Format("{0,4} -rw- {1,12} {2:MMM dd yyyy HH:mm:ss}   {3}", i++, fi.Length, fi.LastWriteTime, fi.Name));
            }
            lines.Add("");
            lines.Add("1046512 KB total (1000000 KB free)");
            return lines;
        }

        private bool Hop(string host, int port)
        {
            TcpClient remote;
            try
            {
                Write("\r\nTrying " + host + " ...\r\nPress CTRL+K to abort");
                remote = new TcpClient(host, port);
            }
            catch (Exception)
            {
                Write("\r\nFailed to connect to the remote host!");
                return true;
            }
            Write("\r\nConnected to " + host + " ...\r\n");
            // Bytes are passed through unchanged in both directions until the remote side closes.
            using (remote)
            {
                NetworkStream rs = remote.GetStream();
                var pump = new System.Threading.Thread(() =>
                {
                    var buf = new byte[4096];
                    int n;
                    try
                    {
                        while ((n = rs.Read(buf, 0, buf.Length)) > 0) _s.Write(buf, 0, n);
                    }
                    catch (Exception) { }
                }) { IsBackground = true };
                pump.Start();
                var b = new byte[1];
                while (pump.IsAlive)
                {
                    if (!_s.CanRead) return false;
                    var ar = _s.BeginRead(b, 0, 1, null, null);
                    while (!ar.AsyncWaitHandle.WaitOne(200))
                    {
                        if (!pump.IsAlive) break;
                    }
                    if (!pump.IsAlive)
                    {
                        // The read still waiting belongs to this device's CLI again.
                        _inflight = ar;
                        _inflightBuf = b;
                        break;
                    }
                    if (_s.EndRead(ar) == 0) return false;
                    try { rs.Write(b, 0, 1); } catch (Exception) { break; }
                }
            }
            Write("\r\n");
            return true;
        }

        // ---- terminal helpers -------------------------------------------------------------

        private static bool Is(string word, string keyword, int min)
        {
            return word.Length >= Math.Min(min, keyword.Length) && keyword.StartsWith(word);
        }

        internal bool Confirm(string question)
        {
            Write("\r\n" + question);
            string answer = ReadLine(true);
            return answer != null && answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase);
        }

        internal void Write(string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            _s.Write(b, 0, b.Length);
            _s.Flush();
        }

        /// <summary>Prints lines, filtered by "include/exclude/begin", paged unless screen-length disable.</summary>
        internal void Output(List<string> lines, string filter)
        {
            if (filter != null)
            {
                string[] f = filter.Split(new[] { ' ' }, 2);
                string arg = f.Length > 1 ? f[1] : "";
                if (Is(f[0], "include", 2)) lines = lines.Where(l => l.Contains(arg)).ToList();
                else if (Is(f[0], "exclude", 2)) lines = lines.Where(l => !l.Contains(arg)).ToList();
                else if (Is(f[0], "begin", 2)) lines = lines.SkipWhile(l => !l.Contains(arg)).ToList();
            }
            for (int i = 0; i < lines.Count; i++)
            {
                if (_paging && i > 0 && i % PageLines == 0)
                {
                    Write("\r\n  ---- More ----");
                    int key = ReadByte();
                    Write("\u001b[16D                \u001b[16D");
                    if (key < 0 || key == 'q' || key == 3) return;
                    Write(lines[i]);
                    continue;
                }
                Write("\r\n" + lines[i]);
            }
        }

        internal int ReadByte()
        {
            while (true)
            {
                int b;
                if (_inflight != null)
                {
                    b = _s.EndRead(_inflight) == 1 ? _inflightBuf[0] : -1;
                    _inflight = null;
                }
                else
                {
                    b = _s.ReadByte();
                }
                if (b != IAC)
                {
                    return b;
                }
                int cmd = _s.ReadByte();
                if (cmd == WILL || cmd == WONT || cmd == DO || cmd == DONT)
                {
                    _s.ReadByte();
                }
                else if (cmd == SB)
                {
                    int x;
                    while ((x = _s.ReadByte()) >= 0 && !(x == IAC && _s.ReadByte() == SE)) { }
                }
                else if (cmd == IAC)
                {
                    return IAC;
                }
                else if (cmd < 0)
                {
                    return -1;
                }
            }
        }

        /// <summary>Reads one line (CR, LF or CRLF ends it); echoes it unless it is a password.</summary>
        internal string ReadLine(bool echo)
        {
            var sb = new StringBuilder();
            var bytes = new List<byte>();
            while (true)
            {
                int b = ReadByte();
                if (b < 0)
                {
                    return null;
                }
                if (b == '\n' && bytes.Count == 0 && _lastWasCr)
                {
                    _lastWasCr = false;
                    continue;
                }
                if (b == 0)
                {
                    continue;
                }
                if (b == '\r' || b == '\n')
                {
                    _lastWasCr = b == '\r';
                    return Encoding.UTF8.GetString(bytes.ToArray());
                }
                _lastWasCr = false;
                if (b == 8 || b == 127)
                {
                    if (bytes.Count > 0)
                    {
                        bytes.RemoveAt(bytes.Count - 1);
                        if (echo) Write("\b \b");
                    }
                    continue;
                }
                bytes.Add((byte)b);
                if (echo)
                {
                    _s.WriteByte((byte)b);
                }
            }
        }

        private bool _lastWasCr;
    }
}
