// 008 FtpClientMvvm: the FTP jobs through FtpClient, the class DataService and MainViewModel call
// (DataService itself can't load under Mono: IDataService.LoginFtpServerInfo takes WPF ListBoxItems).
// FtpClient runs on the stand-in for lib\FtpClient.dll (stubs/FtpClientNative, FluentFTP) against
// the test FTP server on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Tests.DeviceCommuniaction;
using Xunit;
using Client = Evlelia.CommonTools.FtpClientMvvm.FtpClient;

namespace Evlelia.Tests.FtpClient
{
    /// <summary>
    /// Each test gets its own GUID-named temp folder and a TinyFtpServer that serves its server
    /// subfolder with user/secret. Dispose shuts the server down before deleting the folder.
    /// </summary>
    public class FtpClientTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ftpclient-" + Guid.NewGuid().ToString("N"));
        private readonly string _root;
        private readonly TinyFtpServer _server;

        public FtpClientTests()
        {
            _root = Path.Combine(_dir, "server");
            Directory.CreateDirectory(_root);
            _server = new TinyFtpServer(_root, "user", "secret");
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void LogsInUploadsListsAndDownloadsAFileIntact()
        {
            var client = new Client();
            // Connect returns 1 on success. Login returns a session number, where 0 means refused,
            // so any value of 1 or more is a usable session that every later call takes as its
            // first argument.
            Assert.Equal(1, client.FtpClientConnect("127.0.0.1:" + _server.Port));
            int count = client.FtpClientLogin("user", "secret");
            Assert.True(count >= 1);

            // 70000 bytes in a repeating pattern. Comparing every byte after upload and download
            // shows that the 'I' (binary) type altered nothing.
            byte[] data = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
            string local = Path.Combine(_dir, "a.bin");
            File.WriteAllBytes(local, data);
            Assert.Equal(1, client.FtpClientPut(count, local, "/a.bin", 'I'));
            // Read straight from the server's folder, so the upload is proven on disk before
            // anything is fetched back over FTP.
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(_root, "a.bin")));

            // DataService parses this file: Unix lines, size in column 4, name from column 8.
            string listing = Path.Combine(_dir, "list.txt");
            Assert.Equal(1, client.FtpClientList(count, listing, "/"));
            string line = File.ReadAllLines(listing).Single(l => l.EndsWith(" a.bin"));
            Assert.Equal("70000", line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[4]);

            string back = Path.Combine(_dir, "back.bin");
            Assert.Equal(1, client.FtpClientGet(count, back, "/a.bin", 'I'));
            Assert.Equal(data, File.ReadAllBytes(back));
            Assert.Equal(1, client.FtpClientQuit(count));
        }

        [Fact]
        public void WrongPasswordGivesNoSession()
        {
            var client = new Client();
            Assert.Equal(1, client.FtpClientConnect("127.0.0.1:" + _server.Port));
            // Bad credentials give session 0 even though the connect itself succeeded.
            Assert.Equal(0, client.FtpClientLogin("user", "wrong"));
        }

        [Fact]
        public void ListingAFolderTheServerRefusesFails()
        {
            // DataService.GetRemoteFileList shows its listing-failed message only on 0.
            using (var server = new FtpServerEngine("127.0.0.1", 0, _root, "user", "secret"))
            {
                // This test uses FtpServerEngine in place of TinyFtpServer; port 0 lets it pick a
                // free port, which ListenPort reports after Start.
                Assert.True(server.Start());
                var client = new Client();
                Assert.Equal(1, client.FtpClientConnect("127.0.0.1:" + server.ListenPort));
                int count = client.FtpClientLogin("user", "secret");
                Assert.True(count >= 1);
                // A missing folder gives 0, and the next line shows the same session still lists a
                // valid folder afterwards.
                Assert.Equal(0, client.FtpClientList(count, Path.Combine(_dir, "list.txt"), "/missing"));
                Assert.Equal(1, client.FtpClientList(count, Path.Combine(_dir, "list.txt"), "/"));
                client.FtpClientQuit(count);
            }
        }
    }
}
