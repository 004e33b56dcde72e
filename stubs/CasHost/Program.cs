/*
 * Stand-in for a CAS virtualization management host (CVM), which can't be had here. It listens for
 * SSH on 127.0.0.1, logs the user in to a Linux-like shell ("root@<name>:~# ") and answers the
 * commands 015's CAS configuration check and CAS inspection send: "ftp <ip> <port>" (a client that
 * really gets/puts files from/to the suite's FTP server into its home folder), chmod, rm, and
 * "python <program>": the CAS check program the suite hands over is not run (it is the maker's
 * compiled program and not here); when it has been fetched, the host writes CAS-config-result.txt
 * itself, a <CASCheck> report of its own platform state (data/platform.xml) against its check list.
 *
 * Start: mono CasHost.exe [--port 2222] [--name cvm] [--user root] [--password root]
 *        [--home DIR] [--state platform.xml]          (prints "SSH <port>" once listening)
 */
using System;
using System.IO;

namespace CasHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new HostOptions();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": options.Port = int.Parse(args[i + 1]); break;
                    case "--name": options.Name = args[i + 1]; break;
                    case "--user": options.User = args[i + 1]; break;
                    case "--password": options.Password = args[i + 1]; break;
                    case "--home": options.HomeDir = args[i + 1]; break;
                    case "--state": options.StateFile = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            using (var host = new StandInCasHost(options))
            {
                host.Start();
                Console.WriteLine("SSH " + host.Port);
                Console.In.ReadToEnd();
            }
            return 0;
        }
    }

    public class HostOptions
    {
        public int Port;
        public string Name = "cvm";
        public string User = "root";
        public string Password = "root";
        public string HomeDir = Path.Combine(Path.GetTempPath(), "evl-cashost");
        public string StateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CasHost", "platform.xml");
    }
}
