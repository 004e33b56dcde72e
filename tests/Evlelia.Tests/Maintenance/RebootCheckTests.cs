// Module 015, abnormal reboot check: the step that reads a managed device's model and version
// (RebootCheckService.GetDeviceVersion) against the stand-in device on 127.0.0.1.
// Not runnable under Mono: RebootCollectForOneDevice (its body calls Application.Current) and the view model's
// commands (NewTempDeviceViewModel holds a WPF Window).
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Secret;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.Service;
using GalaSoft.MvvmLight.Ioc;
using NetworkDevice;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Points the platform database at a per-test folder, stores a device through the platform data
    /// service, and reads it back through the reboot check's services.
    /// </summary>
    public class RebootCheckTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-reboot-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved here so Dispose can restore the shared static DataFolder for later tests.
        /// </summary>
        private readonly string _savedFolder = PlatDatabase.DataFolder;

        public RebootCheckTests()
        {
            Directory.CreateDirectory(_dir);
            // DataFolder is set before any service is created, so the database they open lives in
            // the temporary folder.
            PlatDatabase.DataFolder = _dir;
        }

        public void Dispose()
        {
            PlatDatabase.DataFolder = _savedFolder;
            // Pooled SQLite connections can keep the database file open; clearing them lets the
            // folder be deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void NextStep_ReadsTheModelAndComwareVersion_AndAnUnreachableDeviceIsReported()
        {
            // The flash folder lies under _dir, so Dispose removes it as well.
            using (var device = new StandInDevice(new DeviceOptions { Name = "S5820V2", FlashDir = Directory.CreateDirectory(Path.Combine(_dir, "flash")).FullName }))
            {
                device.Start();
                Node area = new NodeService().DefaultAreaNode;
                var dev = new Device { DeviceName = "Lab", IP = "127.0.0.1", LoginMode = Mapper.ToShort(ConnectionType.Telnet), DeviceType = DeviceType.Switch };
                // Both passwords are encrypted with SecretHelper before they are stored with the
                // device's telnet settings.
                var telnet = new DeviceTelnetCfg { UserName = "admin", Port = device.TelnetPort, Password = SecretHelper.EncryptPasswordStr("admin", false), AdminPassword = SecretHelper.EncryptPasswordStr("super", false) };
                // Adds the device under the default area. The grid items below are built from the
                // area's only child device.
                new PlatDataService().AddDeviceBatch(area, new AddUpdateItemBatch(string.Empty, dev, null, null, telnet, null, null));
                var item = new DataGridItemDeviceRebootCollect(area.ChildDevicesReadonly.Single());
                // As the host does: Common's services; the notification service (WPF dialogs) is not needed here.
                Evlelia.Common.ServicesExport.CommonServices.Register();
                // Drops any existing INotifyService registration before adding a factory that
                // returns null, since SimpleIoc rejects a second registration for the same type.
                SimpleIoc.Default.Unregister<INotifyService>();
                SimpleIoc.Default.Register<INotifyService>(() => null);
                var service = new RebootCheckService();

                // ErrorCode 0 means the version was read, and the call fills DeviceModel on the
                // item passed in.
                Assert.Equal(0, service.GetDeviceVersion(item, new BackgroundWorker(), new DoWorkEventArgs(null), false, null).ErrorCode);
                Assert.Equal("ZALMETIX S5820V2 CMW V7", item.DeviceModel);

                // Stops the device inside the using block, so the same stored settings now point
                // at a closed port.
                device.Dispose();
                // A fresh item, so DeviceModel starts empty and nothing is left over from the
                // first call.
                var down = new DataGridItemDeviceRebootCollect(area.ChildDevicesReadonly.Single());
                Assert.NotEqual(0, service.GetDeviceVersion(down, new BackgroundWorker(), new DoWorkEventArgs(null), false, null).ErrorCode);
                // On failure no model is filled in.
                Assert.True(string.IsNullOrEmpty(down.DeviceModel));
            }
        }

        [Fact]
        public void SelectDevices_CheckingTheAreaOfOneDevice_SelectsIt_BeforeAndAfterTheAreaIsExpanded()
        {
            // The devices the reboot check runs on are the checked devices of the select-devices tree.
            Node area = new NodeService().DefaultAreaNode;
            var dev = new Device { DeviceName = "Lab", IP = "127.0.0.1", LoginMode = Mapper.ToShort(ConnectionType.Telnet), DeviceType = DeviceType.Switch };
            var telnet = new DeviceTelnetCfg { UserName = "admin", Port = 23, Password = SecretHelper.EncryptPasswordStr("admin", false) };
            new PlatDataService().AddDeviceBatch(area, new AddUpdateItemBatch(string.Empty, dev, null, null, telnet, null, null));

            // The tree node is built from the area without expanding it, and checking it must
            // still reach the device child.
            var notExpanded = new DevSelectTreeNode(area);
            notExpanded.IsChecked = true;
            Assert.Equal("Lab", notExpanded.GetCheckedDevChildren().Single().TargetDevice.DeviceName);

            // The same check, with expansion set before checking, covers the expanded path to the
            // children.
            var expanded = new DevSelectTreeNode(area) { IsExpanded = true };
            expanded.IsChecked = true;
            Assert.Equal("Lab", expanded.GetCheckedDevChildren().Single().TargetDevice.DeviceName);
        }
    }
}
