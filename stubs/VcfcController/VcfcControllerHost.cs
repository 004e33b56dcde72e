// Stand-in for the SDN controller (VCFC) REST interface (not the real controller): the three calls that 015's
// VCFCAnalysisService makes, over HTTPS on 127.0.0.1 with a certificate made at start. POST /sdn/v2.0/auth checks the
// account of data/vcfc-controller.json and hands out a token; GET /sdn/v2.0/systems (the cluster members, each with
// version and role) and GET /sdn/v2.0/diagnosis/xml (the controller's diagnosis, one <root> per member) need that
// token in X-Auth-Token. The diagnosis checks each member's state, its version against the leader's and the
// OpenFlow connection of each device it manages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.VcfcController
{
    public sealed class VcfcControllerHost : IDisposable
    {
        private readonly TcpListener listener;
        private readonly JObject controller;
        private readonly X509Certificate2 certificate = SelfSignedCertificate.Create("127.0.0.1");
        private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();

        public VcfcControllerHost(int port, string dataDir)
        {
            Port = port;
            controller = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "vcfc-controller.json"), Encoding.UTF8));
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get; }

        public string BaseUrl => "https://127.0.0.1:" + Port;

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "VcfcControllerHost" }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(client));
            }
        }

        /// <summary>One request per connection: read it, answer it, close.</summary>
        private void Handle(TcpClient client)
        {
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream()))
                {
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                    string[] head = ReadHead(ssl);
                    string[] requestLine = head[0].Split(' ');
                    // A header name sent twice, in any letter case, makes ToDictionary throw, so
                    // the request is only logged and gets no answer, whereas HTTP lets a client
                    // repeat a header field.
                    var headers = head.Skip(1).Where(l => l.Contains(':'))
                        .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
                    string body = string.Empty;
                    // Only a Content-Length body is read, so a request sent with
                    // Transfer-Encoding: chunked reaches Answer with an empty body, unlike an
                    // HTTP/1.1 server, which must decode chunked bodies; a chunked login then
                    // fails in JObject.Parse, and the connection closes with no response.
                    if (headers.TryGetValue("Content-Length", out string length) && int.Parse(length) > 0)
                    {
                        if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        {
                            byte[] proceed = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                            ssl.Write(proceed, 0, proceed.Length);
                        }
                        body = Encoding.UTF8.GetString(ReadExactly(ssl, int.Parse(length)));
                    }
                    headers.TryGetValue("X-Auth-Token", out string token);
                    Answer(ssl, requestLine[0], requestLine[1].Split('?')[0], token, body);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        private void Answer(Stream output, string method, string path, string token, string body)
        {
            if (method == "POST" && path == "/sdn/v2.0/auth")
            {
                var login = JObject.Parse(body)["login"];
                if (login == null || (string)login["user"] != (string)controller["user"] || (string)login["password"] != (string)controller["password"])
                {
                    Write(output, 401, "application/json;charset=UTF-8", JsonConvert.SerializeObject(new { message = "invalid user name or password" }));
                    return;
                }
                string issued = Guid.NewGuid().ToString("N");
                tokens[issued] = (string)login["user"];
                Write(output, 200, "application/json;charset=UTF-8", JsonConvert.SerializeObject(new
                {
                    record = new { token = issued, username = (string)login["user"], domainName = (string)login["domain"] }
                }));
                return;
            }
            if (method != "GET" || (path != "/sdn/v2.0/systems" && path != "/sdn/v2.0/diagnosis/xml"))
            {
                Write(output, 404, "text/plain", "no operation " + method + " " + path);
                return;
            }
            if (token == null || !tokens.ContainsKey(token))
            {
                Write(output, 401, "application/json;charset=UTF-8", JsonConvert.SerializeObject(new { message = "missing or unknown X-Auth-Token" }));
                return;
            }
            if (path == "/sdn/v2.0/systems")
            {
                Write(output, 200, "application/json;charset=UTF-8", JsonConvert.SerializeObject(new
                {
                    systems = controller["cluster"].Select(m => new
                    {
                        ip = (string)m["ip"],
                        name = (string)m["name"],
                        version = (string)m["version"],
                        role = (string)m["role"],
                        status = (string)m["status"]
                    }).ToList()
                }));
                return;
            }
            Write(output, 200, "application/xml;charset=UTF-8", Diagnosis().ToString());
        }

        /// <summary>The controller's diagnosis: per cluster member its state, its version and its devices' connections.</summary>
        private XDocument Diagnosis()
        {
            var leader = controller["cluster"].FirstOrDefault(m => (string)m["role"] == "leader");
            var parent = new XElement("parent");
            foreach (var member in controller["cluster"])
            {
                string ip = (string)member["ip"], name = (string)member["name"], status = (string)member["status"];
                var state = Node("运行状态", status == "active" ? "pass" : "error",
                    string.Format("{0} ({1}) 角色 {2}，状态 {3}", name, ip, member["role"], status),
                    status == "active" ? "" : "检查控制器 " + ip + " 的运行和集群链路");

                XElement version;
                if (leader == null)
                    version = Node("软件版本", "error", "集群中没有主节点", "检查集群的选主状态");
                else if ((string)member["version"] == (string)leader["version"])
                    version = Node("软件版本", "pass", "版本 " + member["version"] + "，与主节点一致", "");
                else
                    version = Node("软件版本", "warn", "本节点 " + member["version"] + "，主节点 " + leader["version"], "将本节点升级到主节点的版本");

                var devices = controller["devices"].Where(d => (string)d["controller"] == ip)
                    .Select(d => (bool)d["connected"]
                        ? Node(d["name"] + " (" + d["ip"] + ")", "pass", "OpenFlow 连接已建立", "")
                        : Node(d["name"] + " (" + d["ip"] + ")", "error", "OpenFlow 连接断开", "检查设备到控制器 " + ip + " 的 OpenFlow 连接"))
                    .ToList();
                if (devices.Count == 0)
                    devices.Add(Node("管理的设备", "info", "本节点没有管理设备", ""));

                parent.Add(new XElement("root",
                    new XElement("ip", ip),
                    Item("节点状态", state),
                    Item("版本一致性", version),
                    Item("OpenFlow设备连接", devices.ToArray())));
            }
            return new XDocument(parent);
        }

        private static XElement Item(string describ, params XElement[] nodes)
        {
            return new XElement("item", new XElement("describ", describ), new XElement("detail", nodes));
        }

        private static XElement Node(string describ, string level, string content, string solution)
        {
            return new XElement("node", new XElement("describ", describ), new XElement("class", level),
                new XElement("content", content), new XElement("solution", solution));
        }

        private static string[] ReadHead(Stream input)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = input.ReadByte();
                if (b < 0) throw new IOException("connection closed in the request head");
                head.Add((byte)b);
            }
            return Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = input.Read(buffer, read, count - read);
                if (n == 0) throw new IOException("connection closed in the request body");
            }
            return buffer;
        }

        private static void Write(Stream output, int status, string contentType, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            string reason = status == 200 ? "OK" : status == 401 ? "Unauthorized" : "Not Found";
            byte[] head = Encoding.ASCII.GetBytes(string.Format(
                "HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n", status, reason, contentType, bytes.Length));
            output.Write(head, 0, head.Length);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }

        public void Dispose()
        {
            listener.Stop();
            certificate.Dispose();
        }
    }
}
