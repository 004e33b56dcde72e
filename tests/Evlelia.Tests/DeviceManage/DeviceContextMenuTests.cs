/*
 * Checks DeviceContextMenuFilter, which picks the context-menu entries that apply to a device
 * selection in their menu order, and its Run, which hands the selection to an entry's handler.
 * Entry is an IDeviceManageContextMenu whose applies-to flags and order are set per test and whose
 * handler records the list it receives. Five static devices cover two general devices, a CAS, a
 * NewNet and a VCFC device. The last test loads the built TroubleShooting assembly, composes its
 * exported entries through MEF and puts them through the same filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Modules.DeviceManage.Model;
using Xunit;

namespace Evlelia.Tests.DeviceManage
{
    public class DeviceContextMenuTests
    {
        /// <summary>An entry with the given applies-to answers that records the devices its handler got.</summary>
        private class Entry : IDeviceManageContextMenu
        {
            /// <summary>
            /// Only Name, Order and the five applies-to flags vary; every other getter returns a
            /// constant.
            /// </summary>
            public string Name; public int Order; public bool Multi, General, Vcfc, NewNet, Cas;
            public List<Device> Got;
            public string GetBusinessContentMenuName() { return Name; }
            public string GetBusinessContentMenuIconUrl() { return string.Empty; }
            public string GetBusinessContentMenuShortcutKey() { return string.Empty; }
            public int GetBusinessContextMenuOrder() { return Order; }
            /// <summary>
            /// The handler stores the list it is given in Got, so a test can compare it with the
            /// selection.
            /// </summary>
            public DeviceContextMenuAction GetBusinessContentMenuEventHandle() { return devs => Got = devs; }
            public DeviceContextMenuType GetBusinessContextMenuType() { return DeviceContextMenuType.MenuItem; }
            public bool GetBusinessIsApplyToMultipleDevices() { return Multi; }
            public bool GetBusinessIsTriggerByDoubleClick() { return false; }
            public string GetBusinessGroupName() { return string.Empty; }
            public bool GetBusinessApplyToIsGeneral() { return General; }
            public bool GetBusinessApplyToIsVCFC() { return Vcfc; }
            public bool GetBusinessApplyToIsNewNet() { return NewNet; }
            public bool GetBusinessApplyToIsCAS() { return Cas; }
        }

        /// <summary>
        /// The general devices set none of IsCASDevice, IsVCFCDevice or DeviceType.NewNet; each of
        /// the other three sets exactly one of them to mark its kind.
        /// </summary>
        private static readonly Device General1 = new Device { DeviceName = "g1", IP = "127.0.0.1" };
        private static readonly Device General2 = new Device { DeviceName = "g2", IP = "127.0.0.2" };
        private static readonly Device Cas = new Device { DeviceName = "cas", IP = "127.0.0.3", IsCASDevice = true };
        private static readonly Device NewNet = new Device { DeviceName = "nn", IP = "127.0.0.4", DeviceType = DeviceType.NewNet };
        private static readonly Device Vcfc = new Device { DeviceName = "vcfc", IP = "127.0.0.5", IsVCFCDevice = true };

        /// <summary>
        /// Joins the names of the kept entries with commas, so keeping no entries gives "".
        /// </summary>
        private static string Names(IEnumerable<IDeviceManageContextMenu> entries, params Device[] selected)
        {
            return string.Join(",", DeviceContextMenuFilter.Filter(entries, selected).Select(e => e.GetBusinessContentMenuName()));
        }

        [Fact]
        public void FilterKeepsTheEntriesForTheDeviceKindAndSelectionCountInMenuOrder()
        {
            var entries = new List<IDeviceManageContextMenu>
            {
                new Entry { Name = "techAnno", Order = 9, Multi = true, General = true, NewNet = true, Cas = true },
                new Entry { Name = "single", Order = 2, General = true },
                new Entry { Name = "casOnly", Order = 5, Multi = true, Cas = true },
                new Entry { Name = "general", Order = 1, Multi = true, General = true },
                new Entry { Name = "vcfc", Order = 3, Vcfc = true },
            };
            // One general device keeps general (order 1), single (2) and techAnno (9), sorted by
            // order. casOnly and vcfc are dropped because they lack General.
            Assert.Equal("general,single,techAnno", Names(entries, General1));
            // With two devices, single drops out because Multi is false.
            Assert.Equal("general,techAnno", Names(entries, General1, General2));
            Assert.Equal("casOnly,techAnno", Names(entries, Cas));
            // A mixed general and CAS selection keeps only the entry with General, Cas and Multi
            // all set.
            Assert.Equal("techAnno", Names(entries, General1, Cas));
            Assert.Equal("techAnno", Names(entries, NewNet));
            // vcfc is kept although Multi is false, because only one device is selected.
            Assert.Equal("vcfc", Names(entries, Vcfc));
            // An empty selection keeps nothing.
            Assert.Equal("", Names(entries));
        }

        [Fact]
        public void ChoosingAnEntryHandsItTheSelectedDevices()
        {
            var entry = new Entry { Name = "general", Multi = true, General = true };
            DeviceContextMenuFilter.Run(entry, new List<Device> { General1, General2 });
            // Run passes the same device instances, in the order they were selected.
            Assert.Equal(new[] { General1, General2 }, entry.Got);
        }

        /// <summary>
        /// The entries part 017 exports, collected through MEF from its built assembly the way the shell's
        /// container does (its WPF view types do not load under Mono, so the loadable types are catalogued).
        /// </summary>
        [Fact]
        public void TroubleShootingEntryFromTheBuiltModuleAppliesToOneGeneralDeviceOnly()
        {
            string dir = Path.GetDirectoryName(typeof(DeviceContextMenuTests).Assembly.Location);
            string dll = Path.Combine(dir, "Evlelia.TroubleShooting.dll");
            // The assembly is looked for next to the test assembly first, then at the module's
            // Release build output relative to it.
            if (!File.Exists(dll))
            {
                dll = Path.GetFullPath(Path.Combine(dir, "../../../../../017_EvleliaTroubleShooting/bin/Release/net48/Evlelia.TroubleShooting.dll"));
            }
            Assert.True(File.Exists(dll), dll + " is built by the solution build");
            Type[] types;
            try
            {
                types = Assembly.LoadFrom(dll).GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types cannot load, the loadable ones (the non-null entries) are kept
                // and used.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            // CommonServices.Register runs before the container creates any entry.
            Evlelia.Common.ServicesExport.CommonServices.Register();
            // Only types with an Export whose ContractType is IDeviceManageContextMenu go into the
            // TypeCatalog, so the container sees nothing else from the assembly.
            var exported = types.Where(t => t.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>()
                .Any(a => a.ContractType == typeof(IDeviceManageContextMenu)));
            using (var container = new CompositionContainer(new TypeCatalog(exported)))
            {
                var entries = container.GetExportedValues<IDeviceManageContextMenu>().ToList();
                Assert.Equal(new[] { "故障排查" }, entries.Select(e => e.GetBusinessContentMenuName()));
                // The module's single entry applies to one general device, and to neither two
                // devices nor a CAS device.
                Assert.Equal("故障排查", Names(entries, General1));
                Assert.Equal("", Names(entries, General1, General2));
                Assert.Equal("", Names(entries, Cas));
            }
        }
    }
}
