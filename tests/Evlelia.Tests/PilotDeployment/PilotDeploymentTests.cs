// 016 PilotDeployment: the configuration backup and save jobs of PilotDeploymentBusinessService
// (the save one with the OperateCommand.xml dialogue table) against the stand-in device on
// 127.0.0.1.
// Pending until 016 builds in the repo (Evlelia.Common still lacks TipsView/TipsViewModel,
// ModelExtensions, UiTools, Helper.AvailableComPorts): rename to .cs and add the ProjectReference
// to 016 then.
// Not testable here (WPF-bound): the configuration compare (CompareCfgFileViewModel builds WPF
// Paragraph/Table rows from the diff hunks), the reboot (RebootDevice's body calls
// Application.Current, so Mono cannot compile it; the upgrade ends with that reboot), the tab
// titles of the file-system page (SessionItem holds a WPF UserControl) and every view.
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils.Secret;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Resources.Dictionary;
using Evlelia.PilotDeployment.Service.Interface;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using NetworkDevice;
using Xunit;

namespace Evlelia.Tests.PilotDeployment
{
    public class PilotDeploymentTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-pd-" + Guid.NewGuid().ToString("N"));
        private readonly string _savedFolder = PlatDatabase.DataFolder;
        private readonly string _savedCwd = Directory.GetCurrentDirectory();

        public PilotDeploymentTests()
        {
            Directory.CreateDirectory(_dir);
            PlatDatabase.DataFolder = _dir;
            // OperateCommand.xml is read from the working folder; it is copied beside the assembly.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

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

        private static IPilotDeploymentBusinessService Service()
        {
            // As the host and the module's Init do: Common's services, then the module's locator.
            // The notification service (WPF dialogs) is not needed by these jobs.
            Evlelia.Common.ServicesExport.CommonServices.Register();
            SimpleIoc.Default.Unregister<INotifyService>();
            SimpleIoc.Default.Register<INotifyService>(() => null);
            PilotDeploymentVmLocator.RegestPilotDeploymentVmLocator();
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
                var row = new DataGridItemDeviceBackupUpload(device) { BackupDir = Path.Combine(_dir, "backup") };

                var result = Service().DoWork_BackupDeviceCfg(new JobBizCfgBackupUpload { device = device }, new BackgroundWorker(), null, row);

                Assert.True(result.ErrorCode == 0, result.ErrorDesc);
                foreach (string kind in new[] { "current", "saved" })
                {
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
                var bw = new BackgroundWorker { WorkerReportsProgress = true };

                var result = Service().DoWork_SaveDeviceCfg(new JobBizCfgSave { device = device }, bw, null, new DataGridItemDeviceBackupUpload(device));

                Assert.True(result.ErrorCode == 0, result.ErrorDesc);
                Assert.Contains("sysname Lab", File.ReadAllText(Path.Combine(flash, "startup.cfg")));
            }
        }
    }
}
