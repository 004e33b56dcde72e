// Stand-in program for the network-management platform's REST interface (not the real platform): listens on
// 127.0.0.1 only. Usage: mono ImcPlatform.exe [--port 8091] [--data <folder holding platform.json>]
using System;
using System.IO;
using System.Threading;

namespace Stubs.ImcPlatform
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8091;
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataDir = args[i + 1];
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = new ImcPlatformHost(port, dataDir))
            {
                host.Start();
                Console.WriteLine("platform REST stand-in listening on " + host.BaseUrl + "/imcrs/");
                stop.WaitOne();
            }
            return 0;
        }
    }
}
