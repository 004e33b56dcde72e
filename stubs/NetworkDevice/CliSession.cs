/*
 * Stand-in network device: one Telnet CLI session (login, user view, system view, super, save,
 * logfile save, dir/copy/delete, startup saved-configuration, boot-loader, reboot, display commands,
 * paging with "---- More ----", ftp client mode, telnet hop).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetworkDevice
{
    public class CliSession
    {
        private const byte IAC = 255, WILL = 251, WONT = 252, DO = 253, DONT = 254, SB = 250, SE = 240;
        private const byte ECHO = 1, SGA = 3;
        private const int PageLines = 24;
        private const long FlashTotalKb = 1046512, MemoryTotalKb = 1048576, MemoryBaseKb = 262144;

        private readonly StandInDevice _dev;
        private readonly Stream _s;
        // Over SSH the login is done by the SSH server and there is no Telnet negotiation.
        private readonly bool _loggedIn;
        private bool _systemView;
        private bool _paging = true;
        private int _level = 1;
        private IAsyncResult _inflight;
        private byte[] _inflightBuf;
        /// <summary>Address the session comes from (for the log).</summary>
        public string Peer = "";

        public CliSession(StandInDevice dev, Stream stream, bool loggedIn = false)
        {
            _dev = dev;
            _s = stream;
            _loggedIn = loggedIn;
        }

        public void Run()
        {
            // The device echoes (the client's local echo is off) and does not send go-aheads.
            if (!_loggedIn) _s.Write(new byte[] { IAC, WILL, ECHO, IAC, WILL, SGA }, 0, 6);
            if (!_loggedIn && !Authenticate())
            {
                return;
            }
            _dev.Log("SHELL", 5, "SHELL_LOGIN", _dev.Options.User + " logged in from " + Peer + ".");
            while (true)
            {
                Write("\r\n" + Prompt());
                string line = ReadLine(true);
                Stopwatch busy = Stopwatch.StartNew();
                bool goOn = line != null && Execute(line.Trim());
                Interlocked.Add(ref _dev.BusyTicks, busy.Elapsed.Ticks);
                if (!goOn)
                {
                    _dev.Log("SHELL", 5, "SHELL_LOGOUT", _dev.Options.User + " logged out from " + Peer + ".");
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
            else if (Is(k, "logfile", 4) && w.Length > 1 && Is(w[1].ToLowerInvariant(), "save", 1))
            {
                Write("\r\nThe contents in the log file buffer have been saved to the file " + _dev.SaveLogFile() + ".");
            }
            else if (Is(k, "dir", 3))
            {
                Output(w.Contains("?") ? DirHelp() : Dir(w.Skip(1).FirstOrDefault(a => !a.StartsWith("/"))), filter);
            }
            else if (Is(k, "delete", 3) && w.Length > 1)
            {
                string path = _dev.FlashPath(w[w.Length - 1]);
                if (!File.Exists(path))
                {
                    Write("\r\nError: File does not exist.");
                }
                else if (Confirm("Delete " + _dev.FlashName(path) + "? [Y/N]:"))
                {
                    File.Delete(path);
                    Write("\r\nDeleting file " + _dev.FlashName(path) + "... Done.");
                }
            }
            else if (Is(k, "copy", 2) && w.Length > 2)
            {
                Copy(w[1], w[2]);
            }
            else if (Is(k, "startup", 3) && w.Length > 2 && Is(w[1].ToLowerInvariant(), "saved-configuration", 3))
            {
                SetStartup(w[2], w.Length > 3 ? w[3].ToLowerInvariant() : "main");
            }
            else if (Is(k, "boot-loader", 3) && w.Length > 3 && Is(w[1].ToLowerInvariant(), "file", 1))
            {
                SetBootLoader(w);
            }
            else if (Is(k, "reboot", 3))
            {
                if (Confirm("This command will reboot the device. Continue? [Y/N]:"))
                {
                    Write("\r\nNow rebooting, please wait...\r\n");
                    // A reboot here only reloads the startup configuration and ends this session;
                    // a real device restarts and drops every session.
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
                LogCommand(line);
            }
            else if (_systemView && k == "undo" && w.Length > 1)
            {
                string rest = string.Join(" ", w.Skip(1));
                lock (_dev.Sync)
                {
                    _dev.RunningConfig.RemoveAll(c => c.StartsWith(rest));
                    // Log output is on by default: turning it off is a configuration line of its own.
                    if (rest == "info-center enable") _dev.RunningConfig.Add(line);
                }
                LogCommand(line);
            }
            else if (_systemView)
            {
                lock (_dev.Sync)
                {
                    if (line == "info-center enable") _dev.RunningConfig.Remove("undo info-center enable");
                    else if (!_dev.RunningConfig.Contains(line)) _dev.RunningConfig.Add(line);
                }
                LogCommand(line);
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
                string path = _dev.NextMainStartup == null ? null : _dev.FlashPath(_dev.NextMainStartup);
                return path != null && File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string> { "The config file does not exist." };
            }
            if (Is(what, "version", 3))
            {
                // Uptime and the last reboot reason are fixed text in this stub, while a real
                // device reports the time since it actually booted.
                return new List<string>
                {
                    "Stand-in Comware Software, Version 7.1.064, Release 0001",
                    "Copyright (c) 2004-2026 Stand-in. All rights reserved.",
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
                Func<string, string> name = f => f == null ? "NULL" : "flash:/" + f;
                return new List<string>
                {
                    " Current startup saved-configuration file: " + name(_dev.CurrentStartup),
                    " Next main startup saved-configuration file: " + name(_dev.NextMainStartup),
                    " Next backup startup saved-configuration file: " + name(_dev.NextBackupStartup)
                };
            }
            if (Is(what, "device", 3))
            {
                // The stub always reports one slot with fixed type and version columns, whatever
                // the device holds.
                return new List<string> { "Slot 1 info:", "Slot Type             State    Subslot  Soft Ver             Patch Ver", "1    StandIn          Master   0        Release 0001         None" };
            }
            if (Is(what, "boot-loader", 3))
            {
                var lines = new List<string> { "Software images on slot 1:" };
                foreach (var set in new[] { Tuple.Create("Current", _dev.CurrentImages), Tuple.Create("Main startup", _dev.MainImages), Tuple.Create("Backup startup", _dev.BackupImages) })
                {
                    lines.Add(set.Item1 + " software images:");
                    lines.AddRange(set.Item2.Count == 0 ? new[] { "  None" } : set.Item2.Select(f => "  flash:/" + f));
                }
                return lines;
            }
            if (Is(what, "memory", 3))
            {
                // The system's fixed share plus what the device holds in logs and configuration
                // (the test host's own memory is not the device's).
                long used;
                lock (_dev.Sync)
                {
                    used = MemoryBaseKb + (_dev.LogBuffer.Sum(l => l.Length) + _dev.RunningConfig.Sum(l => l.Length)) / 1024;
                }
                long free = MemoryTotalKb - used;
                return new List<string>
                {
                    "Memory statistics are measured in KB:",
                    "Slot 1:",
                    "             Total      Used      Free    Shared   Buffers    Cached   FreeRatio",
                    string.Format(CultureInfo.InvariantCulture, "Mem:    {0,10}{1,10}{2,10}         0         0         0{3,11:0.0}%", MemoryTotalKb, used, free, free * 100.0 / MemoryTotalKb),
                    string.Format(CultureInfo.InvariantCulture, "-/+ Buffers/Cache:{0,10}{1,10}", used, free),
                    "Swap:            0         0         0"
                };
            }
            if (Is(what, "cpu-usage", 3))
            {
                // The share of time since the device started that its sessions spent running commands
                // (the test host's own load is not the device's).
                double wall = (DateTime.Now - _dev.Started).Ticks * Environment.ProcessorCount;
                // One figure, busy time over wall time across all processors since start, fills
                // all three lines below, whereas a real device averages each window separately.
                int pct = (int)Math.Max(0, Math.Min(100, Interlocked.Read(ref _dev.BusyTicks) * 100 / Math.Max(1, wall)));
                return new List<string>
                {
                    "Slot 1 CPU 0 CPU usage:",
                    string.Format("      {0,3}% in last 5 seconds", pct),
                    string.Format("      {0,3}% in last 1 minute", pct),
                    string.Format("      {0,3}% in last 5 minutes", pct)
                };
            }
            if (Is(what, "logbuffer", 4))
            {
                lock (_dev.Sync)
                {
                    bool on = !_dev.RunningConfig.Contains("undo info-center enable");
                    // The maximum and actual buffer sizes and the dropped and overwritten counts
                    // are fixed values here, while the message count and lines come from the
                    // buffer.
                    var lines = new List<string>
                    {
                        "Log buffer: " + (on ? "Enabled" : "Disabled"),
                        "Max buffer size: 1024",
                        "Actual buffer size: 512",
                        "Dropped messages: 0",
                        "Overwritten messages: 0",
                        "Current messages: " + _dev.LogBuffer.Count
                    };
                    lines.AddRange(_dev.LogBuffer);
                    return lines;
                }
            }
            if (Is(what, "logfile", 4) && w.Length > 2 && Is(w[2].ToLowerInvariant(), "summary", 1))
            {
                bool on;
                lock (_dev.Sync) { on = !_dev.RunningConfig.Contains("undo info-center enable"); }
                return new List<string> { " Log file is " + (on ? "enabled." : "disabled."), " Log file directory : " + StandInDevice.LogFileDirectory };
            }
            if (Is(what, "interface", 3) && w.Length > 2 && Is(w[2].ToLowerInvariant(), "brief", 1))
            {
                return InterfaceBrief();
            }
            if (Is(what, "diagnostic-information", 3))
            {
                return Diagnostic();
            }
            return new List<string> { new string(' ', Prompt().Length + 8) + "^", " % Unrecognized command found at '^' position." };
        }

        private static List<string> DirHelp()
        {
            return new List<string>
            {
                "  /all              List all files",
                "  /all-filesystems  List files on all file systems",
                "  STRING            [drive:][path][file name]",
                "  flash:            Device name",
                "  <cr>"
            };
        }

        /// <summary>Lists a flash folder (the root when none is named), or one file.</summary>
        private List<string> Dir(string arg)
        {
            string path = _dev.FlashPath(arg ?? "");
            string folder = File.Exists(path) ? Path.GetDirectoryName(path) : path;
            if (!Directory.Exists(folder))
            {
                return new List<string> { "The file or directory doesn't exist." };
            }
            var lines = new List<string> { "Directory of " + _dev.FlashName(folder).TrimEnd('/') };
            int i = 0;
            foreach (string f in Directory.GetFileSystemEntries(folder).OrderBy(x => x, StringComparer.Ordinal))
            {
                if (f.EndsWith(".part") || (File.Exists(path) && f != path)) continue;
                bool isDir = Directory.Exists(f);
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0,4} {1} {2,12} {3:MMM dd yyyy HH:mm:ss}   {4}",
                    i++, isDir ? "drw-" : "-rw-", isDir ? "-" : new FileInfo(f).Length.ToString(), File.GetLastWriteTime(f), Path.GetFileName(f)));
            }
            long usedKb = new DirectoryInfo(_dev.Options.FlashDir).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) / 1024;
            lines.Add("");
            lines.Add(string.Format("{0} KB total ({1} KB free)", FlashTotalKb, Math.Max(0, FlashTotalKb - usedKb)));
            return lines;
        }

        private void Copy(string from, string to)
        {
            string src = _dev.FlashPath(from), dst = _dev.FlashPath(to);
            if (Directory.Exists(dst))
            {
                dst = Path.Combine(dst, Path.GetFileName(src));
            }
            if (!File.Exists(src))
            {
                Write("\r\nError: The source file does not exist.");
            }
            else if (src == dst)
            {
                Write("\r\nThe destination file can't be the same as the source file.");
            }
            else if (Confirm("Copy " + _dev.FlashName(src) + " to " + _dev.FlashName(dst) + "? [Y/N]:")
                     && (!File.Exists(dst) || Confirm("The file " + _dev.FlashName(dst) + " exists, overwrite? [Y/N]:")))
            {
                File.Copy(src, dst, true);
                Write("\r\nCopying file " + _dev.FlashName(src) + " to " + _dev.FlashName(dst) + "... Done.");
            }
        }

        private void SetStartup(string file, string kind)
        {
            string path = _dev.FlashPath(file);
            if (kind != "main" && kind != "backup")
            {
                Write("\r\n" + new string(' ', Prompt().Length + 31 + file.Length) + "^\r\n % Unrecognized command found at '^' position.");
            }
            else if (!File.Exists(path) || !path.EndsWith(".cfg", StringComparison.OrdinalIgnoreCase))
            {
                Write("\r\nError: The file does not exist or is not a .cfg file.");
            }
            else
            {
                lock (_dev.Sync)
                {
                    if (kind == "main") _dev.NextMainStartup = _dev.FlashRelative(file);
                    else _dev.NextBackupStartup = _dev.FlashRelative(file);
                }
                Write("\r\nPlease wait...... Done.");
                _dev.Log("CFGMAN", 5, "CFGMAN_CFGCHANGED", "Next " + kind + " startup configuration file set to " + _dev.FlashName(path) + ".");
            }
        }

        /// <summary>boot-loader file &lt;file&gt; [slot N] main|backup</summary>
        private void SetBootLoader(string[] w)
        {
            string kind = w[w.Length - 1].ToLowerInvariant();
            int slot = Array.FindIndex(w, x => x.Equals("slot", StringComparison.OrdinalIgnoreCase));
            string path = _dev.FlashPath(w[2]);
            if (kind != "main" && kind != "backup")
            {
                Write("\r\n % Incomplete command found at '^' position.");
            }
            else if (slot > 0 && (slot + 1 >= w.Length || w[slot + 1] != "1"))
            {
                Write("\r\nError: The specified slot does not exist.");
            }
            else if (!File.Exists(path) || !(path.EndsWith(".bin", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".ipe", StringComparison.OrdinalIgnoreCase)))
            {
                Write("\r\nError: File " + _dev.FlashName(path) + " does not exist or is not an image file.");
            }
            else if (Confirm("This command will set the " + kind + " startup software images. Continue? [Y/N]:"))
            {
                lock (_dev.Sync)
                {
                    var images = new List<string> { _dev.FlashRelative(w[2]) };
                    if (kind == "main") _dev.MainImages = images;
                    else _dev.BackupImages = images;
                }
                Write("\r\nThe images that have passed all examinations will be used as the " + kind + " startup software images at the next reboot on slot 1." +
                      "\r\nSetting the " + kind + " startup software images succeeded.");
                _dev.Log("BOOTLOADER", 5, "BOOTLOADER_SET", "The " + kind + " startup software image was set to " + _dev.FlashName(path) + ".");
            }
        }

        private List<string> InterfaceBrief()
        {
            var lines = new List<string>
            {
                "Brief information on interfaces in route mode:",
                "Link: ADM - administratively down; Stby - standby",
                "Protocol: (s) - spoofing",
                "Interface            Link Protocol Primary IP      Description",
                "InLoop0              UP   UP(s)    --",
                "NULL0                UP   UP(s)    --"
            };
            lock (_dev.Sync)
            {
                // VLAN interfaces are the ones created in the running configuration.
                foreach (string c in _dev.RunningConfig.Where(c => c.StartsWith("interface Vlan-interface")))
                {
                    lines.Add(string.Format("{0,-20} UP   UP       --", "Vlan" + c.Substring(24).Trim()));
                }
            }
            lines.Add("");
            lines.Add("Brief information on interfaces in bridge mode:");
            lines.Add("Link: ADM - administratively down; Stby - standby");
            lines.Add("Speed: (a) - auto");
            lines.Add("Duplex: (a)/A - auto; H - half; F - full");
            lines.Add("Type: A - access; T - trunk; H - hybrid");
            lines.Add("Interface            Link Speed   Duplex Type PVID Description");
            // Exactly four ports are always listed as up at 1G in this stub, whatever the
            // configuration says; only the VLAN interfaces above follow the running configuration.
            for (int port = 1; port <= 4; port++)
            {
                lines.Add(string.Format("GE1/0/{0,-14} UP   1G(a)   F(a)   A    1", port));
            }
            return lines;
        }

        /// <summary>The outputs of the main display commands, one after another.</summary>
        private List<string> DiagnosticOutput()
        {
            var lines = new List<string>();
            foreach (string cmd in new[] { "version", "device", "startup", "boot-loader", "memory", "cpu-usage", "current-configuration", "logbuffer" })
            {
                lines.Add("=================================================");
                lines.Add("  ===============display " + cmd + "===============");
                lines.Add("=================================================");
                lines.AddRange(Display(new[] { "display", cmd }));
            }
            return lines;
        }

        /// <summary>display diagnostic-information: saved to a .tar.gz in flash (Y) or shown (N).</summary>
        private List<string> Diagnostic()
        {
            Write("\r\nSave or display diagnostic information (Y=save, N=display)? [Y/N]:");
            string answer = ReadLine(true);
            if (answer == null || !answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase))
            {
                return DiagnosticOutput();
            }
            string name = "flash:/diag_" + _dev.Name + "_" + DateTime.Now.ToString("yyyyMMdd-HHmmss", CultureInfo.InvariantCulture) + ".tar.gz";
            Write("\r\nPlease input the file name(*.tar.gz)[" + name + "]:");
            string input = ReadLine(true);
            if (input == null) return new List<string>();
            string path = _dev.FlashPath(input.Trim().Length == 0 ? name : input.Trim());
            if (!path.EndsWith(".tar.gz", StringComparison.OrdinalIgnoreCase) || !Directory.Exists(Path.GetDirectoryName(path)))
            {
                return new List<string> { "Error: Invalid file name." };
            }
            Write("\r\nDiagnostic information is outputting to " + _dev.FlashName(path) + ".\r\nPlease wait...");
            WriteTarGz(path, Path.GetFileName(path).Replace(".tar.gz", ".txt"), Encoding.UTF8.GetBytes(string.Join("\r\n", DiagnosticOutput()) + "\r\n"));
            return new List<string> { "Save successfully." };
        }

        /// <summary>Writes a gzip'd tar archive holding one file.</summary>
        private static void WriteTarGz(string path, string entry, byte[] data)
        {
            var header = new byte[512];
            Action<int, string> put = (at, text) => Encoding.ASCII.GetBytes(text, 0, text.Length, header, at);
            put(0, entry.Length > 99 ? entry.Substring(0, 99) : entry);
            put(100, "0000644\0");
            put(108, "0000000\0");
            put(116, "0000000\0");
            put(124, Convert.ToString(data.Length, 8).PadLeft(11, '0') + "\0");
            put(136, Convert.ToString((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, 8).PadLeft(11, '0') + "\0");
            put(148, "        ");
            header[156] = (byte)'0';
            put(257, "ustar\0");
            put(263, "00");
            put(148, Convert.ToString(header.Sum(b => b), 8).PadLeft(6, '0') + "\0 ");
            using (var gz = new GZipStream(File.Create(path), CompressionMode.Compress))
            {
                gz.Write(header, 0, 512);
                gz.Write(data, 0, data.Length);
                gz.Write(new byte[(512 - data.Length % 512) % 512 + 1024], 0, (512 - data.Length % 512) % 512 + 1024);
            }
        }

        /// <summary>Configuration commands are logged, as the device does for commands entered in system view.</summary>
        private void LogCommand(string line)
        {
            _dev.Log("SHELL", 6, "SHELL_CMD", "-Line=vty0-IPAddr=" + Peer + "-User=" + _dev.Options.User + "; Command is " + line);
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
