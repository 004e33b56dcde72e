// Module 015, the script-library jobs as far as they run without WPF. Their view models (bulletin check,
// chip analysis, quick collection) hold WPF types and can't load under Mono, so these tests go through
// what they call: the script libraries embedded in Evlelia.Maintenance.dll (InitScripts, OperateScriptHelper,
// Helper.GetAnnounceID) and the quick collection's service against the stand-in device on 127.0.0.1.
// The maker's encrypted scripts (.checkCpuMemory.py, .preCondition.py, .analysis.py, .preConditionExt.py)
// are not shipped: loading one reports the missing file, and the quick collection stops there.
// InitScripts loads Evlelia.Maintenance.dll from the working folder (run with MONO_IOMAP=all, as test.sh does).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Secret;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Resources.Dictionary;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using NetworkDevice;
using Xunit;
using List = IronPython.Runtime.PythonList;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Each test gets its own instance, so the constructor and Dispose wrap every test. The
    /// instance points PlatDatabase.DataFolder at a new empty folder. That way the device store
    /// written through AddDeviceBatch holds only what the test adds.
    /// </summary>
    public class ScriptLibraryJobsTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format is 32 hex digits with no hyphens, which makes the folder unique
        /// for every test instance.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-lib-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This value and the working folder are read in the field initialisers, before the
        /// constructor body changes them, so Dispose can put the earlier values back.
        /// </summary>
        private readonly string _savedFolder = PlatDatabase.DataFolder;
        private readonly string _savedCwd = Directory.GetCurrentDirectory();

        public ScriptLibraryJobsTests()
        {
            Directory.CreateDirectory(_dir);
            PlatDatabase.DataFolder = _dir;
            // With the working folder at the test assembly's folder, relative file loads resolve
            // beside the built test output.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// SQLiteConnection.ClearAllPools closes pooled connections that could still hold the
        /// database file in the folder open, so it has to run before the delete. An IOException
        /// from the delete is swallowed so that a locked file does not fail a test that otherwise
        /// passed.
        /// </summary>
        public void Dispose()
        {
            Directory.SetCurrentDirectory(_savedCwd);
            PlatDatabase.DataFolder = _savedFolder;
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Builds the embedded resource name from the library name twice. For example,
        /// "ChipAnalysisScriptLibrary" gives
        /// "Evlelia.Maintenance.ChipAnalysisScriptLibrary.ChipAnalysisScriptLibrary.xml". It then
        /// returns the "value" attribute of every grandchild of the root in document order, so
        /// index 0 is the first script listed. A grandchild without the attribute yields null
        /// through the explicit string cast.
        /// </summary>
        private static List<string> ScriptsOf(string library)
        {
            return XDocument.Parse(InitScripts.instance.getFileContent("Evlelia.Maintenance." + library + "." + library + ".xml"))
                .Root.Elements().Elements().Select(s => (string)s.Attribute("value")).ToList();
        }

        [Fact]
        public void Libraries_NameTheirScriptsDescriptions_TheBulletinHasItsId_AndItsEncryptedScriptIsMissing()
        {
            foreach (string library in new[] { "TechnologyAnnounceScriptLibrary", "ChipAnalysisScriptLibrary", "SwitchInfoQuickCollectionLibrary" })
            {
                // Without this check, Assert.All below would pass on an empty list.
                Assert.NotEmpty(ScriptsOf(library));
                // Trim makes a description of only whitespace count as empty.
                Assert.All(ScriptsOf(library), s => Assert.NotEqual("", OperateScriptHelper.GetDescriptContentFromDll(s + ".description.txt").Trim()));
            }
            string bulletin = ScriptsOf("TechnologyAnnounceScriptLibrary")[0];
            string name = OperateScriptHelper.GetDescriptContentFromDll(bulletin + ".description.txt").Trim();
            // Helper is found by its full name in the assembly that holds InitScripts and is
            // called by reflection. Invoke with a null target requires GetAnnounceID to be static.
            var getAnnounceId = typeof(InitScripts).Assembly.GetType("Evlelia.Maintenance.Util.Helper").GetMethod("GetAnnounceID");
            Assert.Equal("001", getAnnounceId.Invoke(null, new object[] { name }));

            // Comparing the ErrorCode as well keeps an EvleliaException thrown for some other
            // reason from passing this check.
            var e = Assert.Throws<EvleliaException>(() => new InitRuntime().loadPythonFile(bulletin + ".checkCpuMemory.py"));
            Assert.Equal(EvleliaMaintenanceErrorCode.FILE_NOT_EXISTS, e.ErrorCode);
        }

        [Fact]
        public void QuickCollection_FindsTheDevicesScript_RunsItsCommandList_AndStopsAtTheMakersPreCondition()
        {
            // The StandInDevice answers as a device named S5130, keeps its flash under the test
            // folder, and is disposed when the using block ends.
            using (var standIn = new StandInDevice(new DeviceOptions { Name = "S5130", FlashDir = Path.Combine(_dir, "flash") }))
            {
                standIn.Start();
                // The device goes into the default area. ChildDevicesReadonly.Single() below holds
                // only because the store in the fresh DataFolder starts with no devices.
                Node area = new NodeService().DefaultAreaNode;
                var stored = new Device { DeviceName = "S5130", IP = "127.0.0.1", LoginMode = Mapper.ToShort(ConnectionType.Telnet), DeviceType = DeviceType.Switch };
                // The telnet port is the one the StandInDevice listens on. The password is stored
                // encrypted through SecretHelper, as the device store keeps it.
                var telnet = new DeviceTelnetCfg { UserName = "admin", Port = standIn.TelnetPort, Password = SecretHelper.EncryptPasswordStr("admin", false) };
                new PlatDataService().AddDeviceBatch(area, new AddUpdateItemBatch(string.Empty, stored, null, null, telnet, null, null));
                var row = new DataGridItemDeviceQuickCollect(area.ChildDevicesReadonly.Single());

                // As the module joins it: Common's services, then the module's locator (no WPF dialogs on this path).
                Evlelia.Common.ServicesExport.CommonServices.Register();
                // The notify service is unregistered before Register is called again, so the new
                // factory, which returns null, does not meet an existing registration.
                SimpleIoc.Default.Unregister<INotifyService>();
                SimpleIoc.Default.Register<INotifyService>(() => null);
                MaintenanceVmLocator.RegisterVmAndServices();
                // The cast to the concrete QuickCollectionService is needed because the test later
                // reflects on that class's non-public methods.
                var service = (QuickCollectionService)ServiceLocator.Current.GetInstance<IQuickCollectionService>();

                // Only the V7Switch script of the quick-collection library is expected for this
                // device. Assert.Equal on the array also fails if more than one script path is
                // returned.
                List<string> scripts = service.GetDeviceVersionAndScripPath(row, false, null);
                Assert.Equal(new[] { "Evlelia.Maintenance.SwitchInfoQuickCollectionLibrary.V7Switch" }, scripts);
                // The chosen script is set on the row so that CollectionSwitchData further down
                // works from it.
                row.ScriptTypePath = scripts[0];

                var dc = service.LoginDevice(row.TargetDevice);
                // Single picks the one non-public instance overload with six parameters and throws
                // if no overload or more than one matches.
                var collect = typeof(QuickCollectionService).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Single(m => m.Name == "GetCollectionCmdInfo" && m.GetParameters().Length == 6);
                // Passes an empty first argument, the command-list resource named after the
                // script, the logged-in connection, an empty dictionary of PythonList values, and
                // a fresh worker with its arguments. The result is the collected text.
                string collected = (string)collect.Invoke(service, new object[] { "", scripts[0] + ".CommandList.txt", dc, new Dictionary<string, List>(), new BackgroundWorker(), new DoWorkEventArgs(null) });
                // Logs the connection out before the asserts, so the StandInDevice session is
                // closed even when an assert fails.
                dc.Logout();
                // These strings are a section header and fragments of the StandInDevice's answers
                // to the command list. They show that the commands were sent and their output was
                // gathered.
                Assert.Contains("======================_view user display clock=============================", collected);
                Assert.Contains("Version 7.1.064", collected);
                Assert.Contains("in last 5 seconds", collected);
                Assert.Contains("GE1/0/1", collected);

                // Logged in, the collection loads the script's preCondition.py, the maker's: nothing is collected.
                Assert.Equal("", service.CollectionSwitchData(row, false, null, new BackgroundWorker(), new DoWorkEventArgs(null)));
                // The row's CollectInfo must end with the status text plus "\r\n", meaning the
                // collection stopped right after starting.
                Assert.EndsWith("正在收集信息\r\n", row.CollectInfo);
            }
        }
    }
}
