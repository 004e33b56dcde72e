// Stand-in for the network-management platform's REST interface (not the real platform): the GET operations
// that 015's platform inspection sends through IMCRestInterfaceHepler.HttpGet, on 127.0.0.1, behind HTTP Basic
// authentication with the account of data/platform.json. The host reports its own machine (operating system, CPU,
// memory, disk, processes), the components and database spaces of its platform.json, the size of each space's
// files under data/db, and the requests it is serving.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.ImcPlatform
{
    public sealed class ImcPlatformHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataDir;
        private readonly JObject platform;
        private readonly DateTime started = DateTime.Now;
        private int openRequests;

        public ImcPlatformHost(int port, string dataDir)
        {
            Port = port;
            this.dataDir = dataDir;
            platform = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "platform.json"), Encoding.UTF8));
            listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
            listener.Prefixes.Add(BaseUrl + "/imcrs/");
        }

        public int Port { get; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "ImcPlatformHost" }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Dispatch(context));
            }
        }

        private void Dispatch(HttpListenerContext context)
        {
            Interlocked.Increment(ref openRequests);
            try
            {
                var identity = context.User == null ? null : context.User.Identity as HttpListenerBasicIdentity;
                if (identity == null || identity.Name != (string)platform["user"] || identity.Password != (string)platform["password"])
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"imcrs\"");
                    Write(context.Response, 401, "text/plain", "wrong user name or password");
                    return;
                }
                object answer = Answer(context.Request.Url.AbsolutePath.TrimEnd('/'));
                if (answer == null)
                {
                    Write(context.Response, 404, "text/plain", "no operation at " + context.Request.Url.AbsolutePath);
                    return;
                }
                Write(context.Response, 200, "application/json;charset=utf-8", JsonConvert.SerializeObject(answer));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Write(context.Response, 500, "text/plain", ex.Message); } catch (Exception) { }
            }
            finally
            {
                Interlocked.Decrement(ref openRequests);
            }
        }

        private object Answer(string path)
        {
            switch (path)
            {
                case "/imcrs/deployMonitor/operatorSystem": return OperatorSystem();
                case "/imcrs/deployMonitor/component": return new { componentInfo = Components() };
                case "/imcrs/deployMonitor/process": return new { RsProcessInfo = Processes() };
                case "/imcrs/deployMonitor/database": return new { DatabaseInfo = Database() };
                case "/imcrs/deployMonitor/dbman": return DbMan();
                case "/imcrs/plat/licenseInfo/allLicenseMsg": return new { licenseInfo = Licenses() };
                default: return null;
            }
        }

        private object OperatorSystem()
        {
            var self = Process.GetCurrentProcess();
            double busy = self.TotalProcessorTime.TotalMilliseconds
                / Math.Max(1, (DateTime.Now - started).TotalMilliseconds * Environment.ProcessorCount) * 100;
            var disk = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(dataDir)));
            return new
            {
                name = Environment.OSVersion.VersionString,
                hostinfos = new
                {
                    host = Dns.GetHostName(),
                    cpuCapacity = busy.ToString("0.00", CultureInfo.InvariantCulture) + "%",
                    memCapacity = (self.WorkingSet64 / (1024 * 1024)) + "MB",
                    diskCapacity = (disk.TotalSize / (1024L * 1024 * 1024)) + "GB"
                }
            };
        }

        private IEnumerable<object> Components()
        {
            return platform["components"].Select(c => new
            {
                id = (string)c["id"],
                name = (string)c["name"],
                description = (string)c["description"],
                version = (string)c["version"],
                deployedVersion = (string)c["deployedVersion"],
                state = (bool)c["deployed"] ? "已部署" : "未部署",
                location = "127.0.0.1"
            }).ToList();
        }

        /// <summary>The processes running on the stand-in's machine.</summary>
        private IEnumerable<object> Processes()
        {
            var list = new List<object>();
            var named = new List<KeyValuePair<string, Process>>();
            foreach (var p in Process.GetProcesses())
            {
                try
                {
                    named.Add(new KeyValuePair<string, Process>(p.ProcessName, p));
                }
                catch (Exception)
                {
                    // ended while it was listed
                }
            }
            foreach (var entry in named.OrderBy(e => e.Key).Take(50))
            {
                Process p = entry.Value;
                string startTime = "", cpu = "", name = entry.Key;
                long memory = 0;
                try
                {
                    startTime = p.StartTime.ToString("yyyy-MM-dd HH:mm:ss");
                    cpu = p.TotalProcessorTime.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + "s";
                    memory = p.WorkingSet64 / 1024;
                }
                catch (Exception)
                {
                    // another user's process: only its name is readable
                }
                list.Add(new
                {
                    name,
                    description = "PID " + p.Id,
                    errorInfo = "",
                    startTime,
                    cpuOccupied = cpu,
                    memoryOccupied = memory + "KB",
                    location = "127.0.0.1",
                    processStateStr = "运行",
                    processLocationStr = "本机",
                    processTypeStr = p.Id == Process.GetCurrentProcess().Id ? "平台进程" : "系统进程",
                    processStartModeStr = "自动"
                });
            }
            return list;
        }

        private object Database()
        {
            var db = platform["database"];
            string dbDir = Path.Combine(dataDir, "db");
            return new
            {
                name = (string)db["name"],
                version = (string)db["version"],
                connetionNumber = openRequests.ToString(CultureInfo.InvariantCulture),
                location = "127.0.0.1",
                isOfficialVersion = (bool)db["official"] ? "true" : "false",
                spaces = db["spaces"].Select(s =>
                {
                    string name = (string)s["name"];
                    long used = Directory.Exists(dbDir)
                        ? Directory.GetFiles(dbDir, name + ".*").Sum(f => new FileInfo(f).Length) : 0;
                    return new
                    {
                        name,
                        usedSpace = (used / (1024.0 * 1024)).ToString("0.######", CultureInfo.InvariantCulture) + "M",
                        totalSpace = ((double)s["totalMB"]).ToString("0.00", CultureInfo.InvariantCulture) + "M"
                    };
                }).ToList()
            };
        }

        private object DbMan()
        {
            bool running = Directory.Exists(Path.Combine(dataDir, "db"));
            return new { isRunning = running ? "true" : "false", runState = running ? "正常运行" : "已停止" };
        }

        /// <summary>The platform's component licences; the used count is the number of its deployed components.</summary>
        private IEnumerable<object> Licenses()
        {
            return platform["licenses"].Select(l => new
            {
                componentName = (string)l["component"],
                comDisplayName = (string)l["displayName"],
                maxCount = (string)l["maxCount"],
                licUsedCount = platform["components"].Count(c => (string)c["id"] == (string)l["component"] && (bool)c["deployed"]).ToString(CultureInfo.InvariantCulture),
                maxCountStr = (string)l["maxCount"],
                expireDate = (string)l["expireDate"],
                version = (string)l["version"],
                displayVersion = (string)l["displayVersion"]
            }).ToList();
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}
