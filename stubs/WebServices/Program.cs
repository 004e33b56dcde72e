// Stand-in program for the suite's outside web services (not the real servers): listens on 127.0.0.1 only.
// Usage: mono WebServices.exe [--port 8090] [--data <folder holding rma.json, ...>]
using System;
using System.IO;
using System.Threading;

namespace Stubs.WebServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8090;
            string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataDir = args[i + 1];
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = new WebServiceHost(port, dataDir))
            {
                host.Start();
                Console.WriteLine("web service stand-in listening on " + host.BaseUrl);
                foreach (var path in host.Paths) Console.WriteLine("  " + host.BaseUrl + path);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
