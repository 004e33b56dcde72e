/*
 * Exercises the device manager's storage through NodeService, PlatDataService,
 * DeviceEditViewModel.ToBatch and ValidateService against a SQLite database in a per-test
 * temporary folder. The constructor points PlatDatabase.DataFolder at that folder, and Dispose
 * restores the earlier value, clears SQLite's connection pools so the file is released, and
 * deletes the folder. Reload flips between two spellings of the same path so that a new
 * NodeService reads the stored tree again, which lets each check look at what was written rather
 * than at the nodes in memory.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Services;
using Xunit;

namespace Evlelia.Tests.DeviceManage
{
    /// <summary>The device manager's add/edit/delete of areas and devices, read back from the local database.</summary>
    public class DeviceManageStoreTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evlelia-devmanage-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// DataFolder is static and shared, so its value is saved here and put back in Dispose.
        /// </summary>
        private readonly string savedFolder = PlatDatabase.DataFolder;

        public DeviceManageStoreTests()
        {
            Directory.CreateDirectory(dir);
            PlatDatabase.DataFolder = dir;
        }

        public void Dispose()
        {
            PlatDatabase.DataFolder = savedFolder;
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        private Node Reload()
        {
            // Alternates "dir" and "dir/", so each call changes the string while still naming the
            // same folder.
            PlatDatabase.DataFolder = PlatDatabase.DataFolder == dir ? dir + Path.DirectorySeparatorChar : dir;
            return new NodeService().GlobalNode;
        }

        [Fact]
        public void AreasAndDevicesAddedEditedAndDeletedAreStored()
        {
            var nodes = new NodeService();
            var store = new PlatDataService();
            Node area = nodes.AddArea("site-a");
            var edit = new DeviceEditViewModel { DeviceName = "sw1", IP = "127.0.0.7", ConnectionType = ConnectionType.SSH, Port = 22, UserName = "ops", Password = "pw" };
            store.AddDeviceBatch(area, edit.ToBatch());
            Device added = area.ChildDevicesReadonly.Single();
            // Building from the stored device keeps its other fields; only the name changes.
            var again = new DeviceEditViewModel(added) { DeviceName = "sw1b" };
            store.UpdateDeviceBatch(area, again.ToBatch(), area);
            nodes.RenameArea(area, "site-b");

            // The reloaded tree must show the renamed area, the new device name and the SSH
            // credentials.
            Node stored = Reload().ChildNodesReadonly.Single(n => n.NodeName == "site-b");
            Device read = stored.ChildDevicesReadonly.Single();
            Assert.Equal(new object[] { "sw1b", ConnectionType.SSH, "ops", "pw" },
                new object[] { read.DeviceName, read.ConnectionType, read.ConnectionSsh().UserName, read.ConnectionSsh().Password });

            store.DeleteDevice(read);
            Assert.Empty(Reload().ChildNodesReadonly.Single(n => n.NodeName == "site-b").ChildDevicesReadonly);
            // A fresh NodeService supplies the site-b node as it is now stored.
            var nodes2 = new NodeService();
            Node toDelete = nodes2.GlobalNode.ChildNodesReadonly.Single(n => n.NodeName == "site-b");
            // A device is added before the area is deleted, so the count below shows that deleting
            // an area also removes its devices.
            store.AddDeviceBatch(toDelete, edit.ToBatch());
            nodes2.DeleteArea(toDelete);
            Node global = Reload();
            Assert.DoesNotContain(global.ChildNodesReadonly, n => n.NodeName == "site-b");
            using (var conn = new SQLiteConnection("Data Source=" + PlatDatabase.DbPath))
            {
                conn.Open();
                // SQLite returns COUNT(*) as a long, hence the cast and the 0L.
                Assert.Equal(0L, (long)new SQLiteCommand("SELECT COUNT(*) FROM Device", conn).ExecuteScalar());
            }
        }

        /// <summary>
        /// What DeviceManageViewModel's AddArea/RenameArea/SaveDevice call, in its order: names like "Area-2" and
        /// "Core-SW-01" pass the device checks (ValidateBatch) and are stored. The view model's own methods run
        /// through Try, which calls INotifyService.ShowError (a WPF Window in its signature): Mono can't compile it.
        /// </summary>
        [Fact]
        public void OrdinaryAreaAndDeviceNamesPassThePageChecksAndAreStored()
        {
            var nodes = new NodeService();
            Node area = nodes.AddArea("Area-2");
            nodes.RenameArea(area, "Area-3");
            var batch = new DeviceEditViewModel { DeviceName = "Core-SW-01", IP = "127.0.0.7", UserName = "ops", Password = "pw" }.ToBatch();
            // ValidateBatch throws EvleliaException when a check fails, so returning normally
            // means the names passed.
            new ValidateService().ValidateBatch(batch);
            new PlatDataService().AddDeviceBatch(area, batch);

            Node stored = Reload().ChildNodesReadonly.Single(n => n.NodeName == "Area-3");
            Assert.Equal("Core-SW-01", stored.ChildDevicesReadonly.Single().DeviceName);
        }

        /// <summary>A blank area name, new or renamed, is refused with the page's error message and not stored.</summary>
        [Fact]
        public void BlankAreaNamesAreRefused()
        {
            var nodes = new NodeService();
            Node area = nodes.AddArea("机房 B2");
            // The exact message is checked because it is the text the page shows.
            Assert.Equal("局点名称不能为空！", Assert.Throws<EvleliaException>(() => nodes.AddArea("")).Message);
            // A name made only of spaces counts as blank.
            Assert.Throws<EvleliaException>(() => nodes.RenameArea(area, "   "));

            // The refused rename leaves the in-memory name as it was.
            Assert.Equal("机房 B2", area.NodeName);
            Assert.DoesNotContain(Reload().ChildNodesReadonly, n => n.NodeName.Trim() == "");
        }
    }
}
