/*
 * Stand-in network device: the Telnet and SSH listeners and the state all sessions share (name, running
 * configuration, flash folder, startup configuration and boot images, log buffer sent on to the
 * configured log hosts and kept for the log file in flash). Each connection gets its own CliSession.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetworkDevice
{
    public class StandInDevice : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly SshListener _ssh;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public DeviceOptions Options { get; private set; }
        public string Name;
        /// <summary>Configuration lines added in system view, in order (sysname is kept in Name).</summary>
        public readonly List<string> RunningConfig = new List<string>();
        public readonly object Sync = new object();
        public int TelnetPort { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }
        public int SshPort { get { return _ssh.Port; } }
        /// <summary>Startup configuration files (paths inside flash, null when none): used at the last boot, next main, next backup.</summary>
        public string CurrentStartup, NextMainStartup, NextBackupStartup;
        /// <summary>Boot images (paths inside flash): running now, main and backup for the next boot.</summary>
        public List<string> CurrentImages, MainImages, BackupImages = new List<string>();
        /// <summary>Flash folder of the log file (logfile.log), as "display logfile summary" prints it.</summary>
        public const string LogFileDirectory = "flash:/logfile";
        /// <summary>Log messages since the last boot, as "display logbuffer" prints them.</summary>
        public readonly List<string> LogBuffer = new List<string>();
        /// <summary>Log messages not yet written to the log file ("logfile save" writes them).</summary>
        public readonly List<string> LogFileBuffer = new List<string>();
        public readonly DateTime Started = DateTime.Now;
        /// <summary>Time the sessions spent running commands, in ticks (the "display cpu-usage" reading).</summary>
        public long BusyTicks;

        public StandInDevice(DeviceOptions options)
        {
            Options = options;
            Name = options.Name;
            Directory.CreateDirectory(options.FlashDir);
            if (File.Exists(FlashPath("startup.cfg")))
            {
                NextMainStartup = "startup.cfg";
            }
            // The images in the flash root are the ones the device booted from.
            MainImages = Directory.GetFiles(options.FlashDir).Select(Path.GetFileName)
                .Where(f => f.EndsWith(".bin", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".ipe", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
            LoadStartupConfig();
            _listener = new TcpListener(IPAddress.Loopback, options.TelnetPort);
            _ssh = new SshListener(this, options.SshPort);
        }

        public void Start()
        {
            _listener.Start();
            _ssh.Start();
            var t = new Thread(AcceptLoop) { IsBackground = true, Name = "telnet-accept" };
            t.Start();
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
                Track(client);
                var t = new Thread(() =>
                {
                    try
                    {
                        new CliSession(this, client.GetStream()) { Peer = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString() }.Run();
                    }
                    catch (Exception)
                    {
                        // connection dropped
                    }
                    finally
                    {
                        client.Close();
                        Untrack(client);
                    }
                }) { IsBackground = true, Name = "telnet-session" };
                t.Start();
            }
        }

        /// <summary>Local path of a flash file: "name", "flash:/dir/name" or "slot1#flash:/name" (one slot, one flash).</summary>
        public string FlashPath(string name)
        {
            name = name.Substring(name.LastIndexOf('#') + 1);
            if (name.StartsWith("flash:", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(6);
            }
            string root = Path.GetFullPath(Options.FlashDir).TrimEnd(Path.DirectorySeparatorChar);
            string full = Path.GetFullPath(Path.Combine(root, name.Replace('\\', '/').TrimStart('/')));
            // Nothing outside the flash folder can be reached.
            return full == root || full.StartsWith(root + Path.DirectorySeparatorChar) ? full : Path.Combine(root, Path.GetFileName(name));
        }

        /// <summary>The device's name of a flash path ("flash:/dir/name").</summary>
        public string FlashName(string path)
        {
            string root = Path.GetFullPath(Options.FlashDir).TrimEnd(Path.DirectorySeparatorChar);
            string rel = path.Length > root.Length ? path.Substring(root.Length + 1) : "";
            return "flash:/" + rel.Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>Path inside flash as kept in the startup/boot settings.</summary>
        public string FlashRelative(string name)
        {
            return FlashName(FlashPath(name)).Substring(7);
        }

        /// <summary>The running configuration as "display current-configuration" prints it.</summary>
        public List<string> CurrentConfiguration()
        {
            var lines = new List<string> { "#", " version 7.1.064, Release 0001", "#", " sysname " + Name, "#" };
            lock (Sync)
            {
                foreach (string line in RunningConfig)
                {
                    lines.Add(line.StartsWith("interface ") ? line : " " + line);
                    lines.Add("#");
                }
            }
            lines.Add("return");
            return lines;
        }

        /// <summary>Writes the running configuration to the next main startup file (startup.cfg when none is set).</summary>
        public void SaveConfig()
        {
            lock (Sync)
            {
                if (NextMainStartup == null) NextMainStartup = "startup.cfg";
            }
            File.WriteAllLines(FlashPath(NextMainStartup), CurrentConfiguration());
            Log("CFGMAN", 5, "CFGMAN_CFGCHANGED", "Configuration saved to flash:/" + NextMainStartup + ".");
        }

        /// <summary>Boots: takes name and settings from the next main startup file (else the backup one), runs the main images, clears the log buffer.</summary>
        public void LoadStartupConfig()
        {
            lock (Sync)
            {
                RunningConfig.Clear();
                LogBuffer.Clear();
                CurrentImages = MainImages.ToList();
                CurrentStartup = new[] { NextMainStartup, NextBackupStartup }.FirstOrDefault(f => f != null && File.Exists(FlashPath(f)));
                if (CurrentStartup == null)
                {
                    return;
                }
                string path = FlashPath(CurrentStartup);
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line == "#" || line == "return" || line.Length == 0 || line.StartsWith("version "))
                    {
                        continue;
                    }
                    if (line.StartsWith("sysname "))
                    {
                        Name = line.Substring(8).Trim();
                    }
                    else
                    {
                        RunningConfig.Add(line);
                    }
                }
            }
        }

        /// <summary>Unless "undo info-center enable" is set: adds a message to the log buffer and the log file buffer and sends it as syslog to each "info-center loghost".</summary>
        public void Log(string module, int level, string mnemonic, string text)
        {
            DateTime now = DateTime.Now;
            List<string> hosts;
            lock (Sync)
            {
                if (RunningConfig.Contains("undo info-center enable")) return;
                string entry = string.Format(CultureInfo.InvariantCulture, "%{0:MMM dd HH:mm:ss:fff yyyy} {1} {2}/{3}/{4}: {5}", now, Name, module, level, mnemonic, text);
                LogBuffer.Add(entry);
                LogFileBuffer.Add(entry);
                hosts = RunningConfig.Where(l => l.StartsWith("info-center loghost ") && !l.StartsWith("info-center loghost source")).ToList();
            }
            byte[] msg = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "<{0}>{1:MMM dd HH:mm:ss yyyy} {2} %%10{3}/{4}/{5}: {6}", 23 * 8 + level, now, Name, module, level, mnemonic, text));
            foreach (string host in hosts)
            {
                // info-center loghost <ip> [port <p>] ...
                string[] w = host.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int p = Array.IndexOf(w, "port");
                try
                {
                    using (var udp = new UdpClient())
                    {
                        udp.Send(msg, msg.Length, w[2], p > 0 && p + 1 < w.Length ? int.Parse(w[p + 1]) : 514);
                    }
                }
                catch (Exception)
                {
                    // an unreachable log host loses the message, as on a device
                }
            }
        }

        /// <summary>"logfile save": appends the log file buffer to logfile.log in the log file directory; returns its name.</summary>
        public string SaveLogFile()
        {
            string file = FlashPath(LogFileDirectory + "/logfile.log");
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.AppendAllText(file, string.Concat(LogFileBuffer.Select(l => l + "\r\n")));
                LogFileBuffer.Clear();
            }
            return FlashName(file);
        }

        /// <summary>Connections open now, closed when the device stops.</summary>
        internal void Track(TcpClient client)
        {
            lock (_clients) { _clients.Add(client); }
        }

        internal void Untrack(TcpClient client)
        {
            lock (_clients) { _clients.Remove(client); }
        }

        public void Dispose()
        {
            _listener.Stop();
            _ssh.Stop();
            lock (_clients)
            {
                foreach (TcpClient c in _clients)
                {
                    c.Close();
                }
            }
        }
    }
}
