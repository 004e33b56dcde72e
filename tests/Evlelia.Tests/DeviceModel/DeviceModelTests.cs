/*
 * Checks the device and area tree stored in the local SQLite database, Mapper's conversions in
 * both directions, and the errors ValidateService raises. Each test sets its own temporary folder
 * as PlatDatabase.DataFolder, and Dispose restores the earlier value and deletes the folder.
 * TelnetWithProxy and Serial build fresh AddUpdateItemBatch objects: a Telnet switch behind one
 * SSH Linux hop, and a router on a COM port. One test stores them and reads them back through a
 * reloaded NodeService. Another passes them to ValidateService, changing its own copy for each
 * refusal it expects.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Collections.Generic;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils.Secret;
using Xunit;

namespace Evlelia.Tests.DeviceModel
{
    // The device/area tree of the local database, as the device dialogs (012/015/016) store and the jobs read it.
    public class DeviceModelTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evlelia-devmodel-" + Guid.NewGuid().ToString("N"));
        private readonly string savedFolder = PlatDatabase.DataFolder;

        public DeviceModelTests()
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

        private static AddUpdateItemBatch TelnetWithProxy()
        {
            // ProxyEnabled and AdminAccessEnabled are both set so the read-back can check
            // IsProxyEnable and IsAdminAccessEnable.
            var device = new Device { DeviceName = "core-sw", IP = "127.0.0.2", LoginMode = Mapper.ToShort(ConnectionType.Telnet), ProxyEnabled = true, AdminAccessEnabled = true, DeviceType = DeviceType.Switch };
            // Passwords go in already encrypted with SecretHelper, and ConnectionTelnet returns
            // them as plain text.
            var telnet = new DeviceTelnetCfg { UserName = "admin", Port = 23, Password = SecretHelper.EncryptPasswordStr("pw1", false), AdminPassword = SecretHelper.EncryptPasswordStr("super", false) };
            var hop = new DeviceProxyCfg { ProxyLevel = 1, ProxyType = Mapper.ToShort(ProxyType.Linux), LoginMode = Mapper.ToShort(ProxyLoginMode.Ssh), IP = "127.0.0.3", Port = 2222, UserName = "jump", Password = SecretHelper.EncryptPasswordStr("hop", false) };
            // Going by the three calls in this file, the arguments after the leading string are
            // the device, COM settings, SSH, Telnet, the proxy list and the global COM settings.
            return new AddUpdateItemBatch(string.Empty, device, null, null, telnet, new List<DeviceProxyCfg> { hop }, null);
        }

        private static AddUpdateItemBatch Serial()
        {
            // The IP is empty, so the composite name shows the COM port instead: "edge-rt(COM3)".
            var device = new Device { DeviceName = "edge-rt", IP = string.Empty, LoginMode = Mapper.ToShort(ConnectionType.Com), DeviceType = DeviceType.Route };
            // Stop bits are stored as the text "1.5" and read back as StopBits.OnePointFive.
            var global = new GlobalCOMCfg { Baudrate = 115200, Databits = 8, Parity = Mapper.ToShort(Parity.Even), Stopbits = "1.5" };
            return new AddUpdateItemBatch(string.Empty, device, new DeviceCOMCfg { Port = "COM3" }, null, null, null, global);
        }

        // A fresh INodeService load of the same database file (a new folder string makes NodeService read it again).
        private Node ReloadArea()
        {
            // Switches between "dir" and "dir/" so the new NodeService loads the file again, then
            // returns its default area.
            PlatDatabase.DataFolder = PlatDatabase.DataFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
            return new NodeService().DefaultAreaNode;
        }

        [Fact]
        public void Devices_AddedUnderArea_AreReadBackAndUpdated()
        {
            INodeService nodes = new NodeService();
            IPlatDataService store = new PlatDataService();
            Node area = nodes.DefaultAreaNode;
            Assert.Equal(NodeType.Area, area.NodeType);
            // The default area hangs directly under the global node.
            Assert.Same(nodes.GlobalNode, area.ParentNode);
            store.AddDeviceBatch(area, TelnetWithProxy());
            store.AddDeviceBatch(area, Serial());
            // AddDeviceBatch also adds the devices to the in-memory area, before any reload.
            Assert.Equal(2, area.ChildDevicesReadonly.Count());

            Node read = ReloadArea();
            Device sw = read.SearchChildDevices("core").Single();
            Assert.Equal(ConnectionType.Telnet, sw.ConnectionType);
            Assert.Equal("core-sw(127.0.0.2)", sw.CompositeName);
            Assert.True(sw.IsProxyEnable && sw.IsAdminAccessEnable);
            Assert.Equal(DeviceType.Switch, sw.DeviceType);
            // Ports come back as long, so 23L is needed: the arrays are compared item by item, and
            // a boxed int 23 is not equal to a boxed long 23.
            Assert.Equal(new object[] { "admin", 23L, "pw1", "super" }, new object[] { sw.ConnectionTelnet().UserName, sw.ConnectionTelnet().Port, sw.ConnectionTelnet().Password, sw.ConnectionTelnet().AdminPassword });
            DeviceProxy hop = sw.DeviceProxies().Single();
            Assert.Equal(new object[] { 1, ProxyType.Linux, ProxyLoginMode.Ssh, "127.0.0.3", 2222L, "jump", "hop" },
                new object[] { hop.ProxyLevel, hop.ProxyType, hop.LoginType, hop.ProxyAddress, hop.ProxyPort, hop.ProxyUsername, hop.ProxyPassword });
            Device rt = read.SearchChildDevices("edge").Single();
            ConnectionCom com = rt.ConnectionCom();
            Assert.Equal(new object[] { "COM3", 115200, Parity.Even, 8, StopBits.OnePointFive }, new object[] { com.Port, com.BaudRate, com.Parity, com.DataBits, com.StopBits });
            // A device without proxies gives null, not an empty list.
            Assert.Null(rt.DeviceProxies());
            Assert.Equal("edge-rt(COM3)", rt.CompositeName);

            // Passwords are stored as SecretHelper text, never as typed.
            using (var conn = new SQLiteConnection("Data Source=" + PlatDatabase.DbPath))
            {
                conn.Open();
                string stored = (string)new SQLiteCommand("SELECT Password FROM DeviceTelnetCfg", conn).ExecuteScalar();
                // The stored text decrypts back to the typed password but differs from it.
                Assert.Equal("pw1", SecretHelper.DecryptPasswordStr(stored));
                Assert.NotEqual("pw1", stored);
                Assert.NotEqual("hop", (string)new SQLiteCommand("SELECT Password FROM DeviceProxyCfg", conn).ExecuteScalar());
            }

            // The console's edit: same device id, now SSH without proxy.
            var edit = new Device { DeviceID = sw.DeviceId, NodeID = sw.NodeId, DeviceName = "core-sw2", IP = "127.0.0.4", LoginMode = Mapper.ToShort(ConnectionType.SSH), ProxyEnabled = false, DeviceType = DeviceType.Switch };
            var ssh = new DeviceSSHCfg { UserName = "ops", Port = 22, Password = SecretHelper.EncryptPasswordStr("s3", false) };
            store.UpdateDeviceBatch(read, new AddUpdateItemBatch(null, edit, null, ssh, null, null, null), read);
            // The update also renames the Device object already in memory from the earlier reload.
            Assert.Equal("core-sw2", sw.DeviceName);

            Node again = ReloadArea();
            Assert.Equal(2, again.ChildDevicesReadonly.Count());
            Device updated = again.ChildDevicesReadonly.Single(d => d.DeviceId == sw.DeviceId);
            Assert.Equal(new object[] { "core-sw2", "127.0.0.4", ConnectionType.SSH, "ops", 22L, "s3" },
                new object[] { updated.DeviceName, updated.DeviceAddress, updated.ConnectionType, updated.ConnectionSsh().UserName, updated.ConnectionSsh().Port, updated.ConnectionSsh().Password });
            // Saving with ProxyEnabled false removes the hop, so proxies read back as null.
            Assert.Null(updated.DeviceProxies());
            // A device's data directory lies inside its area's data directory.
            Assert.StartsWith(again.DataDirectory(), updated.DataDirectory());
        }

        [Fact]
        public void Mapper_ConvertsEachValue_BothWays()
        {
            foreach (ConnectionType t in new[] { ConnectionType.Telnet, ConnectionType.SSH, ConnectionType.Com })
            {
                // Each connection type must survive a round trip through its text and through its
                // short code.
                Assert.Equal(t, Mapper.MapConnectionTypeStringToEnum(t.ToStringEx()));
                Assert.Equal(t, Mapper.MapConnectionTypeShortToEnum(Mapper.ToShort(t)));
            }
            // The console compares its list with these spellings.
            Assert.Equal(new[] { ConnectionType.TELNET.ToString(), ConnectionType.SSH.ToString(), ConnectionType.CON.ToString().ToUpper() }, Mapper.ConnectionTypesString);
            Assert.Equal(ConnectionType.Console_COM.ToString().ToUpper(), Mapper.ConnectionTypesString[2]);
            // Unknown connection text maps to UNKNOWN; unknown parity text, by contrast, throws.
            Assert.Equal(ConnectionType.UNKNOWN, Mapper.MapConnectionTypeStringToEnum("carrier pigeon"));
            foreach (Parity p in Enum.GetValues(typeof(Parity)))
            {
                // Round trip for every parity value: enum to short, to text, back to short.
                Assert.Equal(p, (Parity)Mapper.MapComParityStringToShort(Mapper.MapComParityShortToString(Mapper.ToShort(p))));
            }
            Assert.Equal(EvleliaCommonErrorCode.MapperInvalidComParityString, Assert.Throws<EvleliaException>(() => Mapper.MapComParityStringToShort("奇偶")).ErrorCode);
            foreach (DeviceType d in Enum.GetValues(typeof(DeviceType)))
            {
                Assert.Equal(d, Mapper.MapDeviceTypeStringToShort(Mapper.ToStringEx(d)));
            }
            // Unknown device-type text maps to Other.
            Assert.Equal(DeviceType.Other, Mapper.MapDeviceTypeStringToShort("未知"));
            // There is one display string for each DeviceType value.
            Assert.Equal(Mapper.DeviceTypesString.Count, Enum.GetValues(typeof(DeviceType)).Length);
            Assert.Equal(new[] { "1", "1.5", "2" }, new[] { StopBits.One, StopBits.OnePointFive, StopBits.Two }.Select(s => s.ToStringEx()));
            Assert.Equal(ProxyLoginMode.Ssh, Mapper.ToShort(ProxyLoginMode.Ssh).MapProxyLoginModeShortToEnum());
            Assert.Equal(ProxyType.Linux, Mapper.ToShort(ProxyType.Linux).MapProxyTypeShortToEnum());
        }

        [Fact]
        public void ValidateService_RefusesBadDevices_AsTheDialogsExpect()
        {
            IValidateService v = new ValidateService();
            // A batch given "" and true is also port-checked; at 731 a port of 70000 passes with
            // the batch alone and is refused with these arguments.
            v.ValidateBatch(TelnetWithProxy(), "", true);
            v.ValidateBatch(Serial(), "", true);
            Func<Action, int> code = a => Assert.Throws<EvleliaException>(a).ErrorCode;

            AddUpdateItemBatch noName = TelnetWithProxy();
            // A name made only of spaces is refused.
            noName.Device.DeviceName = "  ";
            Assert.Equal(EvleliaCommonErrorCode.ValidateDeviceNameInvalid, code(() => v.ValidateBatch(noName)));
            AddUpdateItemBatch badIp = TelnetWithProxy();
            // An address with three parts is refused.
            badIp.Device.IP = "127.0.1";
            Assert.Equal(EvleliaCommonErrorCode.ValidateIpAddressInvalid, code(() => v.ValidateBatch(badIp, "", true)));

            AddUpdateItemBatch badPort = TelnetWithProxy();
            badPort.DeviceTelnet.Port = 70000;
            v.ValidateBatch(badPort);
            Assert.Equal(EvleliaCommonErrorCode.ValidatePortInvalid, code(() => v.ValidateBatch(badPort, "", true)));
            Assert.Equal(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, code(() => v.ValidateSsh(null)));
            Assert.Equal(EvleliaCommonErrorCode.ValidateComPortInvalid, code(() => v.ValidateCom(new DeviceCOMCfg { Port = "" })));
            var hop = TelnetWithProxy().ProxyCfg[0];
            // Passing the same hop twice is refused as a whole list.
            Assert.Equal(EvleliaCommonErrorCode.ValidateProxiesInvalid, code(() => v.ValidateProxies(new[] { hop, hop })));
            // The hop is changed after the duplicate check; an address that is not an IP is
            // refused with the IP error code.
            hop.IP = "proxy";
            Assert.Equal(EvleliaCommonErrorCode.ValidateIpAddressInvalid, code(() => v.ValidateProxies(new[] { hop })));
        }
    }
}
