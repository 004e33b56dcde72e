// 009 FtpServer: the server job through 009's own FtpServer (the class MainWindow.StartButton_Click
// builds and starts), on 127.0.0.1 with one user, fetched with the framework's FtpWebRequest.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;
using Server = Evlelia.CommonTools.FtpServer.FtpServer;

namespace Evlelia.Tests.FtpServerTool
{
    /// <summary>
    /// Each test starts its own FtpServer on a fresh port, serving one text file; Dispose stops the
    /// server and removes the whole folder.
    /// </summary>
    public class FtpServerToolTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ftpserver009-" + Guid.NewGuid().ToString("N"));
        private readonly string _root;
        private readonly int _port;
        private readonly Server _server;

        public FtpServerToolTests()
        {
            _root = Path.Combine(_dir, "root");
            Directory.CreateDirectory(_root);
            File.WriteAllText(Path.Combine(_root, "a.txt"), "hello 009");
            // A free port is found by binding port 0 and releasing it, because FtpServer is given
            // a fixed port number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The last argument is a file path inside the test folder, so whatever the server
            // writes there is deleted with that folder.
            _server = new Server("127.0.0.1", _port, _root, "user", "secret", Path.Combine(_dir, "handleInfo.txt"));
            // Asserted in the constructor, so a server that fails to start fails every test in
            // this class.
            Assert.True(_server.StartServer());
        }

        public void Dispose()
        {
            _server.StopServer();
            Directory.Delete(_dir, true);
        }

        private FtpWebRequest Request(string password)
        {
            var request = (FtpWebRequest)WebRequest.Create("ftp://127.0.0.1:" + _port + "/a.txt");
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential("user", password);
            request.UsePassive = true;
            request.Proxy = null;
            return request;
        }

        [Fact]
        public void ServesAFileToTheConfiguredUser()
        {
            using (var response = Request("secret").GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Equal("hello 009", reader.ReadToEnd());
            }
        }

        [Fact]
        public void RefusesAWrongPassword()
        {
            // A refused login surfaces as WebException from GetResponse; Close runs only if a
            // response came back.
            Assert.Throws<WebException>(() => Request("wrong").GetResponse().Close());
        }
    }
}
