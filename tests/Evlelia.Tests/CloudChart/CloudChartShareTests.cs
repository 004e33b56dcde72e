using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using Evlelia.CloudChart.EvleliaForCloudChartWS;
using Evlelia.CloudChart.Util;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.CloudChart
{
    /// <summary>
    /// 010's share job below its WPF view model: the zipped chart goes in 128000-byte chunks through the client
    /// WSHelper builds (pointed at the web-service stand-in on loopback by TestRegister.xml), the service checks its
    /// MD5 and mails it (an .eml in the stand-in's outbox).
    /// </summary>
    public class CloudChartShareTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evl-cloudchart-" + Guid.NewGuid().ToString("N"));
        private readonly string testRegister = AppDomain.CurrentDomain.BaseDirectory + "\\TestRegister.xml";
        private readonly WebServiceHost host;

        public CloudChartShareTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            host = new WebServiceHost(port, dir);
            host.Start();
            File.WriteAllText(testRegister, "<RegisterServer><Address>" + host.BaseUrl + "/EvleliaWS/EvleliaWS.asmx</Address></RegisterServer>");
        }

        public void Dispose()
        {
            File.Delete(testRegister);
            host.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ZippedChartIsUploadedInChunksVerifiedByMd5AndMailed()
        {
            string pdf = Path.Combine(dir, "chart.pdf");
            var bytes = new byte[200000];
            new Random(7).NextBytes(bytes);
            File.WriteAllBytes(pdf, bytes);
            string zip = Path.Combine(dir, "chart.zip");
            ZipHelper.ZipFile(pdf, zip, 9, 4096);
            byte[] zipped = File.ReadAllBytes(zip);
            string md5;
            using (var hash = MD5.Create()) md5 = string.Concat(hash.ComputeHash(zipped).Select(b => b.ToString("x2")));

            EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
            var header = new EvleliaSoapHeader();
            string serverName = null;
            string name = Guid.NewGuid() + "\\chart.zip";
            for (int offset = 0; offset < zipped.Length; offset += 128000)
            {
                Assert.True(client.WriteStreamForAttachment(header, name, zipped.Skip(offset).Take(128000).ToArray(), out serverName));
            }

            Assert.False(client.VerifyAttachment(header, serverName, new string('0', 32)));
            Assert.True(client.VerifyAttachment(header, serverName, md5));
            Assert.True(client.SendEmailsWithAttachment(header, "share@mail.example", "user@mail.example", "VLAN基础云图信息", "body", serverName));
            string eml = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "evleliaws", "outbox"), "*.eml").Single());
            Assert.Contains("user@mail.example", eml);
            Assert.Contains("chart.zip", eml);
            Assert.True(client.DeleteAttachmentFromWsServer(header, serverName));
            Assert.False(client.VerifyAttachment(header, serverName, md5));
        }
    }
}
