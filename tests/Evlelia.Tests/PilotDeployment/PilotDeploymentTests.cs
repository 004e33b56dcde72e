// 016 PilotDeployment against the stand-in device on 127.0.0.1 and Common's FtpServerCommon:
// the backup and save jobs of PilotDeploymentBusinessService; the restore and upgrade device steps
// (RecoveryFile, DeviceUpdateOpearate, the free-space reading of the upgrade init); the file-system
// jobs of FileSysManagementService (list to XML, download, upload).
// Not runnable under Mono (WPF-bound): BackupRecovery and DeviceUpdate (the restore and upgrade
// jobs as a whole) call INotifyService.ShowInfo, whose signature holds a WPF Window; the reboot
// (RebootDevice's body calls Application.Current); the free-space refusal (UploadVersionViewModel);
// the configuration compare (CompareCfgFileViewModel holds WPF FlowDocument/Paragraph fields); the
// tab titles of the file-system page (SessionItem holds a WPF UserControl) and every view.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services;
using Evlelia.Common.Utils;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils.Secret;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.PilotDeployment.Service;
using Evlelia.PilotDeployment.Resources.Dictionary;
using Evlelia.PilotDeployment.Service.Interface;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using NetworkDevice;
using Xunit;

namespace Evlelia.Tests.PilotDeployment
{
    /// <summary>
    /// Each test gets its own instance. The constructor gives it an empty data folder for the
    /// device store and sets the working folder to the test assembly's folder, and Dispose puts
    /// both back.
    /// </summary>
    public class PilotDeploymentTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format makes the data folder unique for each test instance.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-pd-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The current data folder and working folder are captured before the constructor changes
        /// them, so Dispose can restore them.
        /// </summary>
        private readonly string _savedFolder = PlatDatabase.DataFolder;
        private readonly string _savedCwd = Directory.GetCurrentDirectory();

        public PilotDeploymentTests()
        {
            Directory.CreateDirectory(_dir);
            PlatDatabase.DataFolder = _dir;
            // OperateCommand.xml is read from the working folder; it is copied beside the assembly.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// SQLiteConnection.ClearAllPools releases pooled connections to the store before the
        /// folder is deleted. Unlike the other tests' cleanup, a failed delete here does throw.
        /// </summary>
        public void Dispose()
        {
            Directory.SetCurrentDirectory(_savedCwd);
            PlatDatabase.DataFolder = _savedFolder;
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private static Device AddTelnetDevice(int port)
        {
            Node area = new NodeService().DefaultAreaNode;
            var device = new Device { DeviceName = "Lab", IP = "127.0.0.1", LoginMode = Mapper.ToShort(ConnectionType.Telnet), DeviceType = DeviceType.Switch };
            var telnet = new DeviceTelnetCfg { UserName = "admin", Port = port, Password = SecretHelper.EncryptPasswordStr("admin", false), AdminPassword = SecretHelper.EncryptPasswordStr("super", false) };
            new PlatDataService().AddDeviceBatch(area, new AddUpdateItemBatch(string.Empty, device, null, null, telnet, null, null));
            return area.ChildDevicesReadonly.Single();
        }

        /// <summary>
        /// Must be called after the constructor has set the working folder, since InitXml reads
        /// OperateCommand.xml from there. InitXml runs before the service is handed out, so every
        /// job below finds its commands loaded.
        /// </summary>
        private static IPilotDeploymentBusinessService Service()
        {
            // As the host and the module's Init do: Common's services, then the module's locator.
            // The notification service (WPF dialogs) is not needed by these jobs.
            Evlelia.Common.ServicesExport.CommonServices.Register();
            // The notify service is unregistered first so that Register, with a factory returning
            // null, does not meet an existing registration.
            SimpleIoc.Default.Unregister<INotifyService>();
            SimpleIoc.Default.Register<INotifyService>(() => null);
            PilotDeploymentVmLocator.RegestPilotDeploymentVmLocator();
            // The service is resolved through the ServiceLocator, as the module resolves it,
            // rather than constructed directly.
            var service = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();
            service.InitXml();
            return service;
        }

        [Fact]
        public void BackupJob_FetchesTheConfigurationIntoTheBackupFolder()
        {
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") }))
            {
                standIn.Start();
                // The backup takes both the running and the saved configuration.
                standIn.SaveConfig();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                // The backup page creates the device's cfgSave folder and names the target folder.
                Directory.CreateDirectory(device.DataDirectory() + "\\cfgSave");
                // BackupDir is the target folder the backup job writes into.
                var row = new DataGridItemDeviceBackupUpload(device) { BackupDir = Path.Combine(_dir, "backup") };

                // The job carries the device. A plain worker is passed, the event arguments are
                // null, and the row names the target folder.
                var result = Service().DoWork_BackupDeviceCfg(new JobBizCfgBackupUpload { device = device }, new BackgroundWorker(), null, row);

                // ErrorDesc is the failure message, so a failed job shows its own reason.
                Assert.True(result.ErrorCode == 0, result.ErrorDesc);
                foreach (string kind in new[] { "current", "saved" })
                {
                    // The file name is built from the device name, its IP in brackets, and the
                    // kind, and ends in a stamp. Single requires exactly one file of each kind.
                    string file = Directory.GetFiles(row.BackupDir, "Lab(127.0.0.1)_" + kind + "_*.cfg").Single();
                    Assert.Contains("sysname Lab", File.ReadAllText(file));
                }
            }
        }

        [Fact]
        public void SaveJob_RunsTheDeviceSaveDialogue()
        {
            string flash = Path.Combine(_dir, "flash");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                // BackgroundWorker.ReportProgress throws unless WorkerReportsProgress is true, so
                // this worker permits progress reports from the job.
                var bw = new BackgroundWorker { WorkerReportsProgress = true };

                var result = Service().DoWork_SaveDeviceCfg(new JobBizCfgSave { device = device }, bw, null, new DataGridItemDeviceBackupUpload(device));

                Assert.True(result.ErrorCode == 0, result.ErrorDesc);
                // After the save dialogue, the StandInDevice holds startup.cfg in its flash with
                // the configured sysname.
                Assert.Contains("sysname Lab", File.ReadAllText(Path.Combine(flash, "startup.cfg")));
            }
        }

        [Fact]
        public void BackupPage_ShowsTheNewestStampAsNewestConfig_WhenTheDeviceNameHasUnderscoreDigits()
        {
            // The two names differ only in their stamp, and 20240102000000 is the later one, so
            // the second file is expected. The device name core_2 has a digit run after an
            // underscore that is not the stamp.
            var files = new List<string> { "core_2(10.0.0.1)_saved_20240101000000.cfg", "core_2(10.0.0.1)_saved_20240102000000.cfg" };

            Assert.Equal(files[1], Service().GetNewConfigFile(files));
        }

        // The restore and upgrade jobs (BackupRecovery, DeviceUpdate) call INotifyService.ShowInfo,
        // whose signature holds a WPF Window: Mono can't compile them. Their device steps run here.
        [Fact]
        public void RestoreStep_SetsTheGivenFileAsNextMainAndBackupStartupFile()
        {
            string flash = Path.Combine(_dir, "flash");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                // The configuration to restore is placed straight into the device's flash, so the
                // restore step only has to point the startup files at it.
                File.WriteAllText(Path.Combine(flash, "restore.cfg"), "#\r\n sysname Restored\r\n#\r\nreturn\r\n");
                var service = Service();
                bool isGet3;
                // Logs in over telnet. The out flag isGet3 is passed on by the free-space test to
                // GetSpaceForChassisOrSlotList.
                var dc = service.LoginDevice(device, false, false, out isGet3);

                // The step reports success with true, and the StandInDevice records which file it
                // was told to use at the next start.
                Assert.True(service.RecoveryFile("restore.cfg", "recovery", "CentralizedUnstuck", dc, true));
                dc.Logout();
                Assert.Equal("restore.cfg", standIn.NextMainStartup);
                Assert.Equal("restore.cfg", standIn.NextBackupStartup);
            }
        }

        [Fact]
        public void UpgradeStep_SetsTheImageAsMainBootImage()
        {
            string flash = Path.Combine(_dir, "flash");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                // A 1 KB image is enough, because only the boot setting is checked, not the
                // contents.
                File.WriteAllBytes(Path.Combine(flash, "lab-R0002.bin"), new byte[1024]);
                var service = Service();
                bool isGet3;
                var dc = service.LoginDevice(device, false, false, out isGet3);
                var job = new JobBizVersionUpload { device = device };

                // As DeviceUpdate calls it: the slot rows' names and their chosen flash.
                bool ok = service.DeviceUpdateOpearate(job, new List<string> { "slot1" }, new List<string> { "flash:/" }, "update", "CentralizedUnstuck",
                    dc, "lab-R0002.bin", device, new BackgroundWorker(), null, new DataGridItemDeviceVersionUpload(device));
                dc.Logout();

                Assert.True(ok);
                Assert.Equal(new[] { "lab-R0002.bin" }, standIn.MainImages);
                // commandMainReturn keeps the device's answer to the boot command, which includes
                // the "Continue?" confirmation prompt.
                Assert.Contains("Continue?", job.commandMainReturn);
            }
        }

        [Fact]
        public void StackedUpgradeStep_FailsWhenAnEarlierSlotIsNotConfirmed()
        {
            string flash = Path.Combine(_dir, "flash");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                File.WriteAllBytes(Path.Combine(flash, "lab-R0002.bin"), new byte[1024]);
                var service = Service();
                bool isGet3;
                var dc = service.LoginDevice(device, false, false, out isGet3);

                // The stand-in has slot 1 only: slot 2 answers with an error, slot 1 succeeds.
                bool ok = service.DeviceUpdateOpearate(new JobBizVersionUpload { device = device }, new List<string> { "slot3" }, new List<string> { "slot2#flash:/", "slot1#flash:/" },
                    "update", "DistributedStuck", dc, "lab-R0002.bin", device, new BackgroundWorker(), null, new DataGridItemDeviceVersionUpload(device));
                dc.Logout();

                Assert.False(ok);
            }
        }

        [Fact]
        public void VersionUploadRow_IsADeviceRow()
        {
            // A row built with the parameterless constructor already counts as a device row.
            Assert.Equal(NodeDeviceTypeRoot.Device, new DataGridItemDeviceVersionUpload().ItemTypeRoot);
        }

        [Fact]
        public void UpgradeInit_ReadsTheFlashFreeSpaceThatTheImageSizeIsCheckedAgainst()
        {
            string flash = Path.Combine(_dir, "flash");
            // The flash folder gets a 10 MiB file before the StandInDevice starts, so the device
            // reports 10240 KB as used.
            Directory.CreateDirectory(flash);
            File.WriteAllBytes(Path.Combine(flash, "old.bin"), new byte[10 * 1024 * 1024]);
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                var service = Service();
                bool isGet3;
                var dc = service.LoginDevice(device, false, false, out isGet3);

                // The result maps slots or chassis to their flash lines. Values.Single().Single()
                // requires exactly one entry holding exactly one line.
                var space = service.GetSpaceForChassisOrSlotList(device, dc, isGet3);
                dc.Logout();

                // 1046512 KB total, 10240 KB used: (1046512 - 10240) / 1024 MB free, as UploadVersionViewModel reads it.
                Assert.Equal("flash:/ (剩余" + Math.Round(1036272 / 1024D, 2) + "M)", space.Values.Single().Single());
            }
        }

        [Fact]
        public void FileSystemJobs_ListTheFlashToXml_DownloadAndUploadFilesIntact()
        {
            string flash = Path.Combine(_dir, "flash");
            Directory.CreateDirectory(Path.Combine(flash, "logs"));
            File.WriteAllText(Path.Combine(flash, "logs", "a.log"), "line 1\r\nline 2\r\n");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                // Service() is called only for its registrations and its InitXml.
                // FileSysManagementService is then built directly.
                Service();
                var service = new FileSysManagementService();

                // A successful listing writes an XML file, named by XmlName, under
                // TempData\FileSysListed in the assembly folder.
                var list = service.FileSysGetFilesList(device, false, null);

                Assert.True(list.IsSuccess, list.FailReason);
                var xml = System.Xml.Linq.XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "TempData\\FileSysListed\\" + list.XmlName);
                // Exactly one directory element named logs must exist, and its first file element
                // is a.log.
                var file = xml.Descendants("directory").Single(d => (string)d.Attribute("name") == "logs").Element("file");
                Assert.Equal("a.log", (string)file.Attribute("name"));
                Assert.Equal("16", (string)file.Attribute("size"));

                string dest = Path.Combine(_dir, "a.log");
                // FileName is the device path in flash:/ form. DestFileName is the local file the
                // download must produce.
                var got = service.DownloadTranslateFile(new FileSysTranslateInfo { DeviceInfo = device, FileName = "flash:/logs/a.log", DestFileName = dest }, false, null);

                Assert.True(got.IsSuccess, got.ErrorDec);
                // The downloaded file must match the original byte for byte in text, CRLF line
                // ends included.
                Assert.Equal(File.ReadAllText(Path.Combine(flash, "logs", "a.log")), File.ReadAllText(dest));

                // Upload: the file dialogue gives a Windows path; the device fetches it into the flash.
                File.WriteAllText(Path.Combine(_dir, "b.txt"), "upload me");
                var put = service.UploadTranslateFile(new FileSysTranslateInfo { DeviceInfo = device, FileName = _dir + "\\b.txt", DestFileName = "flash:/logs/b.txt" }, false, null);

                // An upload counts as done only with IsSuccess set and an empty ErrorDec.
                Assert.True(put.IsSuccess && string.IsNullOrEmpty(put.ErrorDec), put.ErrorDec);
                Assert.Equal("upload me", File.ReadAllText(Path.Combine(flash, "logs", "b.txt")));
            }
        }

        [Fact]
        public void FileSystemDownload_ThatFails_DoesNotWriteTheUserFile()
        {
            // A file of that bare name left in the FTP folder by an earlier transfer.
            string staged = Path.Combine(Constants.APP_START_PATH, "FtpServerTemp", "gone.log");
            // The staged file lies in FtpServerTemp under APP_START_PATH, outside the test folder.
            Directory.CreateDirectory(Path.GetDirectoryName(staged));
            File.WriteAllText(staged, "stale");
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") }))
            {
                standIn.Start();
                Device device = AddTelnetDevice(standIn.TelnetPort);
                Service();
                string dest = Path.Combine(_dir, "gone.log");

                // The device has no flash:/gone.log, so the transfer fails. The stale staged file
                // of the same bare name must not then be copied to the user's path.
                var got = new FileSysManagementService().DownloadTranslateFile(new FileSysTranslateInfo { DeviceInfo = device, FileName = "flash:/gone.log", DestFileName = dest }, false, null);

                Assert.False(got.IsSuccess);
                Assert.False(File.Exists(dest));
            }
        }

        [Fact]
        public void FileSystemTransfers_LeaveAnotherTransfersStagedFileOfTheSameNameAlone()
        {
            // Files of these bare names staged in the FTP folder by a transfer for another device.
            string ftpDir = Path.Combine(Constants.APP_START_PATH, "FtpServerTemp");
            Directory.CreateDirectory(ftpDir);
            File.WriteAllText(Path.Combine(ftpDir, "a.log"), "other device");
            File.WriteAllText(Path.Combine(ftpDir, "b.txt"), "other device");
            string flash = Path.Combine(_dir, "flash");
            Directory.CreateDirectory(flash);
            File.WriteAllText(Path.Combine(flash, "a.log"), "line 1\r\n");
            // The finally block removes the two staged files, because FtpServerTemp lies outside
            // _dir and Dispose does not reach it.
            try
            {
                using (var standIn = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = flash }))
                {
                    standIn.Start();
                    Device device = AddTelnetDevice(standIn.TelnetPort);
                    Service();
                    var service = new FileSysManagementService();
                    string dest = Path.Combine(_dir, "a.log");

                    // The download and the upload use the same bare names as the staged files,
                    // a.log and b.txt.
                    var got = service.DownloadTranslateFile(new FileSysTranslateInfo { DeviceInfo = device, FileName = "flash:/a.log", DestFileName = dest }, false, null);
                    File.WriteAllText(Path.Combine(_dir, "b.txt"), "upload me");
                    var put = service.UploadTranslateFile(new FileSysTranslateInfo { DeviceInfo = device, FileName = _dir + "\\b.txt", DestFileName = "flash:/b.txt" }, false, null);

                    Assert.True(got.IsSuccess, got.ErrorDec);
                    Assert.Equal("line 1\r\n", File.ReadAllText(dest));
                    Assert.True(put.IsSuccess && string.IsNullOrEmpty(put.ErrorDec), put.ErrorDec);
                    Assert.Equal("upload me", File.ReadAllText(Path.Combine(flash, "b.txt")));
                    // Both staged files still hold their own text after both transfers, so neither
                    // transfer read or overwrote them.
                    Assert.Equal("other device", File.ReadAllText(Path.Combine(ftpDir, "a.log")));
                    Assert.Equal("other device", File.ReadAllText(Path.Combine(ftpDir, "b.txt")));
                }
            }
            finally
            {
                File.Delete(Path.Combine(ftpDir, "a.log"));
                File.Delete(Path.Combine(ftpDir, "b.txt"));
            }
        }
    }
}
