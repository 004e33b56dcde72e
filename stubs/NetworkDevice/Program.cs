/*
 * Stand-in for a network device (switch/router), which can't be had here. It listens for Telnet and
 * SSH on 127.0.0.1, asks for user name and password, shows a "<Name>" prompt ("[Name]" in system view)
 * and answers the CLI commands the device modules send from its own state: a running
 * configuration it holds, a folder that stands for its flash (startup.cfg and other files),
 * startup configuration and boot image settings that a reboot takes up, a log buffer sent on as
 * syslog to the configured "info-center loghost"s and written to flash:/logfile/logfile.log by
 * "logfile save", a super password for privilege level 3, and an
 * FTP client that really gets/puts flash files from/to an FTP server address it is given. Not a real device: the command set is the one the modules use.
 *
 * Start: mono NetworkDevice.exe [--port 2323] [--ssh-port 2222] [--name Device] [--user admin] [--password admin]
 *        [--super super] [--flash DIR]          (prints "TELNET <port>" and "SSH <port>" once listening)
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new DeviceOptions();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--port": options.TelnetPort = int.Parse(v); break;
                    case "--ssh-port": options.SshPort = int.Parse(v); break;
                    case "--name": options.Name = v; break;
                    case "--user": options.User = v; break;
                    case "--password": options.Password = v; break;
                    case "--super": options.SuperPassword = v; break;
                    case "--flash": options.FlashDir = v; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            using (var device = new StandInDevice(options))
            {
                device.Start();
                Console.WriteLine("TELNET " + device.TelnetPort);
                Console.WriteLine("SSH " + device.SshPort);
                Console.Out.Flush();
                // Runs until stdin closes or the process is stopped.
                while (Console.In.ReadLine() != null) { }
            }
            return 0;
        }
    }

    /// <summary>Settings of the stand-in device.</summary>
    public class DeviceOptions
    {
        public int TelnetPort = 0;
        public int SshPort = 0;
        public string Name = "Device";
        public string User = "admin";
        public string Password = "admin";
        public string SuperPassword = "super";
        public string FlashDir = Path.Combine(Path.GetTempPath(), "NetworkDeviceFlash");
    }
}
