// DeviceCommuniaction (library 013) through its Tcl libraries against the stand-in device
// (stubs/NetworkDevice), started here on 127.0.0.1 with a temporary flash folder.
using System;
using System.IO;
using System.Threading;
using Evlelia.DeviceCommuniactionModule;
using NetworkDevice;
using Xunit;
using DC = Evlelia.DeviceCommuniactionModule.DeviceCommuniaction;

namespace Evlelia.Tests.DeviceCommuniaction
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own device, flash folder
    /// and temporary directory, and Dispose removes them afterwards.
    /// </summary>
    public class DeviceCommuniactionTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so instances running in parallel
        /// never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-dc-" + Guid.NewGuid().ToString("N"));
        private readonly StandInDevice _device;

        public DeviceCommuniactionTests()
        {
            // The flash folder sits under _dir, so the recursive delete in Dispose also removes
            // files the FTP test writes into it.
            _device = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") });
            _device.Start();
        }

        /// <summary>
        /// Points the session at the device's Telnet or SSH port on loopback. Every port goes in as
        /// text, and ftpPort keeps its default of 0 except in the FTP test, which passes the FTP
        /// server's port.
        /// </summary>
        private DC Connect(string password, int ftpPort = 0, bool ssh = false)
        {
            var cfg = new DeviceCommuniactionConfig
            {
                Mode = ssh ? "ssh" : "telnet", Ip = "127.0.0.1", Port = (ssh ? _device.SshPort : _device.TelnetPort).ToString(), Username = "admin", Password = password,
                FtpIp = "127.0.0.1", FtpPort = ftpPort.ToString(), FtpUser = "ftpuser", FtpPassword = "ftppass"
            };
            var dc = new DC();
            dc.Initialize(cfg, null);
            return dc;
        }

        [Fact]
        public void Login_OverTelnet_ExecCmdReturnsOutput()
        {
            var dc = Connect("admin");
            Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, dc.Login());
            string output = dc.ExecCmd("display version");
            Assert.Contains("Version 7.1.064", output);
            // The text ends with the "<Lab>" prompt, so ExecCmd's result runs up to and includes
            // the prompt that follows the command.
            Assert.EndsWith("<Lab>", output);
            dc.Logout();
            Assert.False(dc.GetConnectionState());
        }

        [Fact]
        public void GetDeviceName_KeepsNameWithDash()
        {
            // The name is changed under _device.Sync before any session connects, so the login and
            // the first prompt already carry the dashed name.
            lock (_device.Sync) { _device.Name = "M13-telnet"; }
            var dc = Connect("admin");
            dc.Login();
            Assert.Equal("M13-telnet", dc.GetDeviceName());
            // In system-view the prompt changes from "<name>" to "[name]"; GetDeviceName is
            // checked before and after so the dashed name must be read the same from both prompt
            // shapes.
            Assert.EndsWith("[M13-telnet]", dc.ExecCmd("system-view"));
            Assert.Equal("M13-telnet", dc.GetDeviceName());
            dc.Logout();
        }

        [Fact]
        public void Login_OverSsh_ExecCmdReturnsOutput()
        {
            var dc = Connect("admin", ssh: true);
            Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, dc.Login());
            Assert.Contains("Version 7.1.064", dc.ExecCmd("display version"));
            dc.Logout();
        }

        [Fact]
        public void Login_WrongPassword_ThrowsExecFailedWithReason()
        {
            var dc = Connect("wrong");
            // A refused login comes back as an exception carrying an error code and a reason, not
            // as an enum result.
            var e = Assert.Throws<EvleliaDeviceConnException>(() => dc.Login());
            Assert.Equal((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, e.ErrorCode);
            Assert.Equal("Login to 127.0.0.1 failed: wrong user name or password", e.Reason);
        }

        [Fact]
        public void FtpPut_SendsDeviceFileToFtpServer_AndStateReportsEnd()
        {
            string root = Directory.CreateDirectory(Path.Combine(_dir, "ftproot")).FullName;
            // 300000 bytes from a fixed seed give the same content on every run, large enough that
            // the transfer may still be running when FTP_Put returns.
            byte[] content = new byte[300000];
            new Random(5).NextBytes(content);
            File.WriteAllBytes(Path.Combine(_dir, "flash", "diag.tar.gz"), content);
            using (var ftp = new TinyFtpServer(root, "ftpuser", "ftppass"))
            {
                var dc = Connect("admin", ftp.Port);
                dc.Login();
                Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, dc.FTP_Login());
                var state = dc.FTP_Put("diag.tar.gz", "dev1_diag.tar.gz");
                // Nothing sleeps between polls, so the limit of 50 counts calls to
                // FTP_GetFileState, not elapsed time.
                for (int i = 0; i < 50 && state == DC.DeviceCommuniactionEnum.DATA_TRANSFERING; i++)
                {
                    state = dc.FTP_GetFileState();
                }
                Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, state);
                // Asking again after completion must still report EXECUTION_SUCCEED.
                Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, dc.FTP_GetFileState());
                Assert.Equal(DC.DeviceCommuniactionEnum.EXECUTION_SUCCEED, dc.FTP_Logout());
                dc.Logout();
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(root, "dev1_diag.tar.gz")));
            }
        }

        public void Dispose()
        {
            _device.Dispose();
            // An IOException from the recursive delete is swallowed, so files still held open do
            // not fail the test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }
    }
}
