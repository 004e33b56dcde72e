// Evlelia.Common's FTP server engine (used by 015/016 through FtpServerCommon and by 009's tool),
// on 127.0.0.1, driven by the framework's FtpWebRequest and by a raw control connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Evlelia.Common.Modules.FtpServerCommon;
using Xunit;

namespace Evlelia.Tests.FtpEngine
{
    /// <summary>
    /// Each instance creates a GUID-named temp root in the field initializer; Dispose deletes it
    /// together with everything the servers wrote there.
    /// </summary>
    public class FtpServerCommonTests : IDisposable
    {
        private readonly string _root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftpcommon-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Passive, binary, no proxy and no keep-alive: every request opens and closes its own
        /// control connection, so each one logs in afresh, which the wrong-password check depends
        /// on.
        /// </summary>
        private static FtpWebRequest Request(int port, string path, string method, string user, string password)
        {
            var request = (FtpWebRequest)WebRequest.Create("ftp://127.0.0.1:" + port + "/" + path);
            request.Method = method;
            request.Credentials = new NetworkCredential(user, password);
            request.UsePassive = true;
            request.UseBinary = true;
            request.KeepAlive = false;
            request.Proxy = null;
            return request;
        }

        /// <summary>
        /// For an FTP error reply, GetResponse throws WebException instead of returning, which is
        /// what the wrong-password assert catches.
        /// </summary>
        private static string ReadAll(WebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Engine_ServesStoresListsAndRefusesWrongPassword()
        {
            File.WriteAllText(Path.Combine(_root, "boot.cfg"), "sysname Lab");
            Directory.CreateDirectory(Path.Combine(_root, "logs"));
            using (var server = new FtpServerEngine("127.0.0.1", 0, _root, "user", "secret"))
            {
                Assert.True(server.Start());
                int port = server.ListenPort;

                Assert.Equal("sysname Lab", ReadAll(Request(port, "boot.cfg", WebRequestMethods.Ftp.DownloadFile, "user", "secret")));

                // 200000 random bytes from a fixed seed, so every run uploads the same content
                // into the existing logs subfolder.
                byte[] upload = new byte[200000];
                new Random(3).NextBytes(upload);
                FtpWebRequest put = Request(port, "logs/diag.tar.gz", WebRequestMethods.Ftp.UploadFile, "user", "secret");
                using (Stream s = put.GetRequestStream())
                {
                    s.Write(upload, 0, upload.Length);
                }
                put.GetResponse().Close();
                Assert.Equal(upload, File.ReadAllBytes(Path.Combine(_root, "logs", "diag.tar.gz")));

                string list = ReadAll(Request(port, "logs/", WebRequestMethods.Ftp.ListDirectoryDetails, "user", "secret"));
                // The detail listing must show Unix-style permissions and the exact byte size
                // ahead of the file name.
                Assert.Matches(@"-rw-r--r-- .* 200000 .* diag\.tar\.gz", list);

                var e = Assert.Throws<WebException>(() => ReadAll(Request(port, "boot.cfg", WebRequestMethods.Ftp.DownloadFile, "user", "wrong")));
                // NotLoggedIn is reply 530; the exception carries the server's response, so its
                // status code can be checked.
                Assert.Equal(FtpStatusCode.NotLoggedIn, ((FtpWebResponse)e.Response).StatusCode);
            }
        }

        [Fact]
        public void FtpServerCommon_DeviceTransferStateAndClosingItsDataConnection()
        {
            // A single shared instance; the finally block stops it even when an assert fails, so
            // later tests do not meet a server that is still running.
            FtpServerCommon server = FtpServerCommon.instance;
            Assert.True(server.StartServer("127.0.0.1", _root));
            try
            {
                // Nonzero only while a server runs on that address; the last line checks it drops
                // back to 0 after StopServer.
                int port = server.GetListenPort("127.0.0.1");
                Assert.NotEqual(0, port);

                // A finished upload from the device leaves state 0 and the file in the root.
                FtpWebRequest put = Request(port, "a.bin", WebRequestMethods.Ftp.UploadFile, server.UserName, server.Password);
                using (Stream s = put.GetRequestStream())
                {
                    s.Write(new byte[] { 1, 2, 3 }, 0, 3);
                }
                put.GetResponse().Close();
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(_root, "a.bin")));
                Assert.Equal(0, server.GetClientTransferState("127.0.0.1"));

                // A running upload reads 1; closing the device's data connection makes it -1.
                using (var control = new TcpClient("127.0.0.1", port))
                {
                    var reader = new StreamReader(control.GetStream(), Encoding.ASCII);
                    var writer = new StreamWriter(control.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    Func<string, string> send = line => { if (line != null) writer.WriteLine(line); return reader.ReadLine(); };
                    // With null, send only reads a line: here the greeting, and later the 426
                    // reply that arrives without any new command.
                    send(null);
                    send("USER " + server.UserName);
                    Assert.StartsWith("230", send("PASS " + server.Password));
                    // The PASV reply ends in (h1,h2,h3,h4,p1,p2), and the data port is p1*256+p2;
                    // for example, 195,80 gives 50000.
                    Match m = Regex.Match(send("PASV"), @"(\d+),(\d+)\)");
                    // The data connection is opened before STOR, as passive mode expects, so the
                    // server can answer 150 at once.
                    using (var data = new TcpClient("127.0.0.1", int.Parse(m.Groups[1].Value) * 256 + int.Parse(m.Groups[2].Value)))
                    {
                        Assert.StartsWith("150", send("STOR big.bin"));
                        data.GetStream().Write(new byte[1000], 0, 1000);
                        // Gives the server time to receive the 1000 bytes, so the state is read
                        // while the upload is still open.
                        Thread.Sleep(200);
                        Assert.Equal(1, server.GetClientTransferState("127.0.0.1"));
                        // Drops the server side of the data connection mid-upload; the server then
                        // reports the aborted transfer with 426 on the control connection.
                        server.CloseDataConection("127.0.0.1");
                        Assert.StartsWith("426", send(null));
                    }
                }
                // -1 marks the aborted upload and is still reported after both client connections
                // have closed.
                Assert.Equal(-1, server.GetClientTransferState("127.0.0.1"));
            }
            finally
            {
                server.StopServer("127.0.0.1");
            }
            Assert.Equal(0, server.GetListenPort("127.0.0.1"));
        }
    }
}
