// Stand-in program for the SDN controller (VCFC) REST interface (not the real controller): HTTPS on 127.0.0.1 only.
// Usage: mono VcfcController.exe [--port 8443] [--data <folder holding vcfc-controller.json>]
using System;
using System.IO;
using System.Threading;

namespace Stubs.VcfcController
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8443;
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataDir = args[i + 1];
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = new VcfcControllerHost(port, dataDir))
            {
                host.Start();
                Console.WriteLine("VCFC controller stand-in listening on " + host.BaseUrl + "/sdn/v2.0/");
                stop.WaitOne();
            }
            return 0;
        }
    }
}
