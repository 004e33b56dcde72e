// Evlelia.Common's NewDeviceCommunication (the device session of 015/016/017) over Telnet and SSH
// against the stand-in device (stubs/NetworkDevice), started here on 127.0.0.1; FTP through the
// device's ftp client to FtpServerCommon.
using System;
using System.IO;
using System.Linq;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.Utils.Communication;
using NetworkDevice;
using Xunit;
using R = Evlelia.Common.Utils.Communication.NewDeviceCommunication.DeviceCommunicationEnum;

namespace Evlelia.Tests.DeviceCommunication
{
    /// <summary>
    /// Each test gets a new instance with its own device "Lab" and temporary folder, and Dispose
    /// removes both.
    /// </summary>
    public class NewDeviceCommunicationTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-ndc-" + Guid.NewGuid().ToString("N"));
        private readonly StandInDevice _device;

        public NewDeviceCommunicationTests()
        {
            _device = Start("Lab", "flash");
        }

        /// <summary>
        /// Shared by the constructor and the proxy test; giving each device its own flash folder
        /// keeps the two devices from seeing each other's files.
        /// </summary>
        private StandInDevice Start(string name, string flash)
        {
            var d = new StandInDevice(new DeviceOptions { Name = name, FlashDir = Path.Combine(_dir, flash) });
            d.Start();
            return d;
        }

        public void Dispose()
        {
            _device.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// ftpIp and ftpPort stay null for tests that do not use FTP, and proxies stays null for a
        /// direct login.
        /// </summary>
        private NewDeviceCommunication Session(string password, string ftpIp = null, string ftpPort = null, DeviceCommunicationProxyConfiguration proxies = null, bool ssh = false)
        {
            var cfg = new DeviceCommunicationConfiguration();
            cfg.SetLoginDeviceConfig((ssh ? _device.SshPort : _device.TelnetPort).ToString(), ssh ? "ssh" : "telnet", "127.0.0.1", "admin", password, ftpIp, ftpPort);
            return new NewDeviceCommunication(cfg, proxies);
        }

        [Fact]
        public void Telnet_LoginRunsCommandsPagesAndRaisesPrivilege()
        {
            var dc = Session("admin");
            Assert.Equal(R.成功, dc.Login());
            Assert.Contains("Version 7.1.064", dc.ExecCmd("display version"));
            dc.ExecCmd("system-view");
            // Forty ACLs, 3000 to 3039, lengthen the configuration. The checks for 3039 and for
            // the absence of "More" show that every page is collected and no paging prompt is left
            // in the text.
            for (int i = 0; i < 40; i++) dc.ExecCmd("acl number " + (3000 + i));
            dc.ExecCmd("return");
            string config = dc.ExecCmd("display current-configuration", 20);
            Assert.Contains("acl number 3039", config);
            Assert.DoesNotContain("More", config);
            Assert.EndsWith("<Lab>", config);
            // A wrong super password gives Enable3Failed, and the same session can then succeed
            // with the right one.
            Assert.Equal(R.Enable3Failed, dc.GetLevel3Privilege("nope"));
            Assert.Equal(R.Success, dc.GetLevel3Privilege("super"));
            dc.Logout();
            Assert.False(dc.GetConnectionState());
        }

        [Fact]
        public void Telnet_WrongPassword_LoginFails()
        {
            var dc = Session("wrong");
            Assert.Equal(R.失败, dc.Login());
            Assert.False(dc.GetConnectionState());
        }

        [Fact]
        public void Ssh_LoginRunsCommand_WrongPasswordFails()
        {
            var dc = Session("admin", ssh: true);
            Assert.Equal(R.成功, dc.Login());
            Assert.Contains("Version 7.1.064", dc.ExecCmd("display version"));
            dc.Logout();
            Assert.Equal(R.失败, Session("wrong", ssh: true).Login());
        }

        [Fact]
        public void Proxy_LogsInThroughHopToDevice()
        {
            // A second device on its own ports serves as the hop the session logs into first.
            StandInDevice hop = Start("Hop", "hopflash");
            try
            {
                var proxies = new DeviceCommunicationProxyConfiguration();
                proxies.SetProxyNumber(1);
                proxies.SetProxyConfig(1, "telnet", "127.0.0.1", hop.TelnetPort.ToString(), "admin", "admin", "Device");
                var dc = Session("admin", proxies: proxies);
                Assert.Equal(R.Success, dc.Login());
                // The output ends with the target's "<Lab>" prompt, not "<Hop>", so the command
                // ran on the device behind the hop.
                Assert.EndsWith("<Lab>", dc.ExecCmd("display version"));
                dc.Logout();
            }
            finally
            {
                hop.Dispose();
            }
        }

        [Fact]
        public void Ftp_DevicePutsToAndGetsFromFtpServerCommon()
        {
            string root = Directory.CreateDirectory(Path.Combine(_dir, "ftproot")).FullName;
            // FtpServerCommon.instance is a single shared server, so StopServer runs in finally
            // and another test can start it again.
            var ftp = FtpServerCommon.instance;
            Assert.True(ftp.StartServer("127.0.0.1", root));
            try
            {
                byte[] diag = new byte[300000];
                new Random(7).NextBytes(diag);
                File.WriteAllBytes(Path.Combine(_dir, "flash", "diag.tar.gz"), diag);
                // The image is the diagnostic bytes reversed, so the two files differ and a mix-up
                // between the directions would fail the comparisons.
                byte[] image = Enumerable.Reverse(diag).ToArray();
                File.WriteAllBytes(Path.Combine(root, "image.bin"), image);

                // The device is handed the address CommonUtils.GetlocalIp returns for the device's
                // endpoint, together with the port the FTP server listens on for that address.
                string localIp = new CommonUtils().GetlocalIp(_device.TelnetPort, "127.0.0.1");
                var dc = Session("admin", localIp, ftp.GetListenPort(localIp).ToString());
                Assert.Equal(R.Success, dc.Login());
                Assert.Equal(R.成功, dc.FTP_Login());

                R put = dc.FTP_Put("diag.tar.gz", "dev_diag.tar.gz");
                while (put == R.执行中) put = dc.FTP_GetFileState();
                Assert.Equal(R.成功, put);
                Assert.Equal(diag, File.ReadAllBytes(Path.Combine(root, "dev_diag.tar.gz")));

                // FTP_Get reports Success directly, with no polling.
                Assert.Equal(R.Success, dc.FTP_Get("image.bin", "image.bin"));
                Assert.Equal(image, File.ReadAllBytes(Path.Combine(_dir, "flash", "image.bin")));
                // A second fetch finds the file on the device: the overwrite question, answered "y".
                Assert.Equal(R.FTP_Cover, dc.FTP_Get("image.bin", "image.bin"));
                Assert.Equal(R.Success, dc.FTP_IsCover("y"));

                Assert.Equal(R.Success, dc.FTP_Logout());
                // After FTP_Logout the session is back at the device's CLI, so a plain command
                // ends at the "<Lab>" prompt again.
                Assert.EndsWith("<Lab>", dc.ExecCmd("dir"));
                dc.Logout();
            }
            finally
            {
                ftp.StopServer("127.0.0.1");
            }
        }
    }
}
