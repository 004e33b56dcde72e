/*
 * Stand-in network device: the Telnet listener and the state all sessions share (name, running
 * configuration, flash folder). Each connection gets its own CliSession.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NetworkDevice
{
    public class StandInDevice : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public DeviceOptions Options { get; private set; }
        public string Name;
        /// <summary>Configuration lines added in system view, in order (sysname is kept in Name).</summary>
        public readonly List<string> RunningConfig = new List<string>();
        public readonly object Sync = new object();
        public int TelnetPort { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public StandInDevice(DeviceOptions options)
        {
            Options = options;
            Name = options.Name;
            Directory.CreateDirectory(options.FlashDir);
            LoadStartupConfig();
            _listener = new TcpListener(IPAddress.Loopback, options.TelnetPort);
        }

        public void Start()
        {
            _listener.Start();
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
                lock (_clients) { _clients.Add(client); }
                var t = new Thread(() =>
                {
                    try
                    {
                        new CliSession(this, client.GetStream()).Run();
                    }
                    catch (Exception)
                    {
                        // connection dropped
                    }
                    finally
                    {
                        client.Close();
                        lock (_clients) { _clients.Remove(client); }
                    }
                }) { IsBackground = true, Name = "telnet-session" };
                t.Start();
            }
        }

        public string FlashPath(string name)
        {
            if (name.StartsWith("flash:/", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(7);
            }
            return Path.Combine(Options.FlashDir, Path.GetFileName(name));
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

        public void SaveConfig()
        {
            File.WriteAllLines(FlashPath("startup.cfg"), CurrentConfiguration());
        }

        /// <summary>Takes name and settings from flash:/startup.cfg, as a reboot does.</summary>
        public void LoadStartupConfig()
        {
            string path = FlashPath("startup.cfg");
            lock (Sync)
            {
                RunningConfig.Clear();
                if (!File.Exists(path))
                {
                    return;
                }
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
}
