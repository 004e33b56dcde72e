// Module 017 (troubleshooting). Script management reads the custom script tree from disk, validating
// each custom script (folder, UTF-8 BOM, markers) and leaving an invalid one out; the wizard's gather
// stage reads the custom script's gather.txt and runs its commands on the stand-in device
// (stubs/NetworkDevice, 127.0.0.1); its analysis stage runs the custom script's plain analysis.py on
// the gathered text and turns the result into tables. The wizard's view model (TroubleShootingViewModel:
// timestamped result file, threads, stage switching) holds WPF types and can't load under Mono, so these
// tests go through the services and helpers it calls.
// Paths carry backslashes as the module builds them (run with MONO_IOMAP=all, as test.sh does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils.Communication;
using Evlelia.TroubleShooting.InitPythonRuntime;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using Evlelia.TroubleShooting.Service;
using Evlelia.TroubleShooting.Util;
using NetworkDevice;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Evlelia.Tests.TroubleShooting
{
    /// <summary>
    /// Each test gets its own temporary root with a Scripts\Custom folder under it, and Dispose
    /// deletes the whole root.
    /// </summary>
    public class TroubleShootingTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-ts-" + Guid.NewGuid().ToString("N"));
        private readonly string _custom;
        /// <summary>
        /// One precondition service is shared by the script manager and by the gather-file reading
        /// in a test.
        /// </summary>
        private readonly PreContionService _preCondition = new PreContionService();

        public TroubleShootingTests()
        {
            // InitScripts loads the script pack (007) from the working directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Group folders go directly under this folder and scripts under their group:
            // Custom\group\name.
            _custom = _dir + "\\Scripts\\Custom";
            Directory.CreateDirectory(_custom);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The BOM is written by default because validation refuses a gather file without it (code
        /// 200020035 below).
        /// </summary>
        private static void Write(string path, string text, bool bom = true)
        {
            // UTF8Encoding(true) makes WriteAllText start the file with the UTF-8 preamble.
            File.WriteAllText(path, text, new UTF8Encoding(bom));
        }

        /// <summary>A custom script folder as script management creates it (no analysis.py: not bound).</summary>
        private string CustomScript(string group, string name, string gather)
        {
            // The script folder sits at Custom\group\name, which is where the tree reader looks
            // for it.
            string dir = _custom + "\\" + group + "\\" + name;
            Directory.CreateDirectory(dir);
            Write(dir + "\\gather.txt", gather);
            // The precondition block is empty but carries both markers.
            Write(dir + "\\preCondition.txt", "[pre_begin]\r\n[pre_end]\r\n");
            // isLegal returns '1' for any arguments.
            Write(dir + "\\preCondition.py", "def isLegal(*args):\r\n    return '1'\r\n");
            // Each of the four functions is defined exactly once. The test at 553 shows that a
            // missing one is refused.
            Write(dir + "\\checkCpuMemory.py",
                "def returnCpuRate(*args):\r\n    return 'display cpu-usage'\r\n" +
                "def returnMemoryRate(*args):\r\n    return 'display memory'\r\n" +
                "def analysisCpuEcho(*args):\r\n    return '1'\r\n" +
                "def analysisMemoryEcho(*args):\r\n    return '1'\r\n");
            // The folder is returned so callers can overwrite single files and break the script.
            return dir;
        }

        [Fact]
        public void ScriptTree_ReadsCustomGroupsAndScripts_AndLeavesInvalidScriptsOut()
        {
            CustomScript("net", "versionCheck", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n");
            // This script is valid until its gather.txt is rewritten without a BOM on the next
            // line, so only versionCheck may appear in the tree.
            string noBom = CustomScript("net", "noBom", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n");
            Write(noBom + "\\gather.txt", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n", false);

            // The node service uses the script manager to check each custom script while building
            // the tree.
            var service = new GatherScriptNodeService(new ScriptManagerService(_preCondition));
            // The second argument names an embedded resource, not a file.
            GatherScriptNodeRoot root = service.initScript(_custom, "Evlelia.TroubleShooting.Scripts.struct.xml");

            // Here the root has exactly one child, the custom root, holding the one group.
            var customRoot = (GatherScriptNodeCustomRoot)root.ChildNodesReadonly.Single();
            var group = (GatherScriptNodeCustom)customRoot.ChildNodesReadonly.Single();
            Assert.Equal("net", group.NodeName);
            var script = (GatherScriptCustom)group.ChildScriptsReadonly.Single();
            Assert.Equal("versionCheck", script.ScriptName);
            // The script is not bound because CustomScript writes no analysis.py.
            Assert.False(script.IsBoundToAnalyzeScript);
            // The script links back to the same group object that lists it.
            Assert.Same(group, script.ParentNode);
        }

        [Fact]
        public void Validation_RefusesMissingBom_UnclosedBlock_AndStrayFiles()
        {
            var manager = new ScriptManagerService(_preCondition);
            string dir = CustomScript("g", "s", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n");
            // A freshly written script passes, so no exception is thrown.
            manager.checkGatherScriptsGroup_notAnalysis(dir);

            Write(dir + "\\gather.txt", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n", false);
            Assert.Equal(200020035, Assert.Throws<EvleliaException>(() => manager.checkGatherScriptsGroup_notAnalysis(dir)).ErrorCode);

            // The BOM is back but [exec_end] is missing, so the marker check is what fails.
            Write(dir + "\\gather.txt", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n");
            Assert.Equal(200020008, Assert.Throws<EvleliaException>(() => manager.checkGatherScriptsGroup_notAnalysis(dir)).ErrorCode);

            // gather.txt is still unclosed here, yet the stray file's code 200020002 is the one
            // raised. The folder's contents are therefore checked before the markers inside
            // gather.txt.
            Write(dir + "\\notes.txt", "x");
            Assert.Equal(200020002, Assert.Throws<EvleliaException>(() => manager.checkGatherScriptsGroup_notAnalysis(dir)).ErrorCode);
        }

        [Fact]
        public void Validation_RefusesCheckScriptMissingAFunction_WhenAnotherIsDefinedTwice()
        {
            string dir = CustomScript("g", "s", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n");
            // The file still has four definitions, but returnCpuRate appears twice and
            // analysisMemoryEcho is missing, so counting definitions alone would pass it.
            Write(dir + "\\checkCpuMemory.py",
                "def returnCpuRate(*args):\r\n    return 'display cpu-usage'\r\n" +
                "def returnCpuRate(*args):\r\n    return 'display cpu-usage'\r\n" +
                "def returnMemoryRate(*args):\r\n    return 'display memory'\r\n" +
                "def analysisCpuEcho(*args):\r\n    return '1'\r\n");
            var e = Assert.Throws<EvleliaException>(() => new ScriptManagerService(_preCondition).checkGatherScriptsGroup_notAnalysis(dir));
            Assert.Equal(200020017, e.ErrorCode);
        }

        [Fact]
        public void Gather_RunsCustomScriptCommandsOnTheDevice()
        {
            // The gather block sets a total of 60, runs one command in user view and one in system
            // view, then pauses with -time -1 and a tip.
            string dir = CustomScript("g", "s",
                "[exec_begin]\r\nCONFIG -total 60\r\nCOMMAND -view user {display version}\r\n" +
                "COMMAND -view system {display current-configuration}\r\nPAUSE_COMMAND -time -1 -tips check the link\r\n[exec_end]\r\n");
            // The device name gives the <Lab> prompt and the "sysname Lab" line. Its flash folder
            // lies under the test root, so Dispose removes it.
            using (var device = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") }))
            {
                device.Start();
                var cfg = new DeviceCommunicationConfiguration();
                // The login config uses the device's telnet port on loopback with admin/admin, and
                // the last two arguments are left null.
                cfg.SetLoginDeviceConfig(device.TelnetPort.ToString(), "telnet", "127.0.0.1", "admin", "admin", null, null);
                var dc = new NewDeviceCommunication(cfg, null);
                dc.Login();

                var util = new CommandUtil();
                // ReadGather returns keyed blocks, and the first block's Value holds its command
                // lines. Each line is parsed into an item; for example, "CONFIG -total 60" becomes
                // op "config" with arg 60.
                var items = _preCondition.ReadGather(dir + "\\gather.txt").First().Value.Select(util.parseCommandItem).ToList();
                Assert.Equal(new[] { "config", "command", "command", "pause_command" }, items.Select(i => i.op));
                Assert.Equal(60, items[0].arg);
                Assert.Equal(-1, items[3].arg);
                Assert.Equal("check the link", items[3].tips);

                // The user-view command's echo carries the version banner.
                Assert.Contains("Version", util.executeCommand(items[1], dc));
                // The system-view command returns the configuration with the device name.
                string config = util.executeCommand(items[2], dc);
                Assert.Contains("sysname Lab", config);
                // The command ran in system view and the session is back in user view.
                Assert.EndsWith("<Lab>", dc.ExecCmd(""));
                // The session logs out before the using block disposes the device.
                dc.Logout();
            }
        }

        [Fact]
        public void Analysis_RunsCustomAnalysisPyOnTheGatheredText_AndYieldsTables()
        {
            string dir = CustomScript("g", "s", "[exec_begin]\r\nCOMMAND -view user {display version}\r\n[exec_end]\r\n");
            // The script imports .NET's File to read the gathered text. callPython looks a
            // function up by name in globals, which is how the test calls analysisGatherResult.
            Write(dir + "\\analysis.py",
                "from System.IO import File\r\n" +
                "def analysisGatherResult(path):\r\n" +
                "    text = File.ReadAllText(path)\r\n" +
                "    state = 'OK' if 'Version' in text else 'NG'\r\n" +
                "    return '<tables><table name=\"version\" type=\"0\"><tableHead><th value=\"item\"/><th value=\"state\"/></tableHead>' + \\\r\n" +
                "           '<tableDate><tr><td value=\"software\"/><td value=\"' + state + '\"/></tr></tableDate></table></tables>'\r\n" +
                "def callPython(name, *args):\r\n" +
                "    return globals()[name](*args)\r\n");
            string gathered = Path.Combine(_dir, "20240101-1200.txt");
            // The gathered text contains "Version", so the script yields state OK.
            File.WriteAllText(gathered, "H3C Comware Software, Version 7.1.064\r\n<Lab>");

            var runtime = new InitRuntime();
            // The script is loaded from its path on disk.
            runtime.loadPythonFile(dir + "\\analysis.py");
            // GetDPython hands back a dynamic object, so callPython is resolved at run time.
            dynamic d = runtime.GetDPython();
            string xml = d.callPython("analysisGatherResult", gathered);

            // The XML yields one table with its name, head cells and data rows.
            var table = new CommandUtil().parseAnalysisResult(xml).Single();
            Assert.Equal("version", table.tableName);
            Assert.Equal(new[] { "item", "state" }, table.tableHead.Select(c => c.content));
            Assert.Equal(new[] { "software", "OK" }, table.tableData.Single().Select(c => c.content));
            // Every row has as many cells as the head. Dropping the "software" cell below leaves
            // one cell against two head cells, and the table fails.
            Assert.True(table.isSuccess);
            // A row that misses a column of the head: the table's analysis failed (stage five fails).
            Assert.False(new CommandUtil().parseAnalysisResult(xml.Replace("<td value=\"software\"/>", "")).Single().isSuccess);
        }

        [Fact]
        public void MultiDataGrid_ReadsTheIdOfATableMarkedAsAListByItsType()
        {
            // The XML path of MultiDataGridHelper builds WPF grids, so its two non-WPF steps are run here:
            // the table element becomes a list of rows plus its attributes, whose id names the tab.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
            // The Form element carries the id and type attributes and two Row children.
            var xml = XElement.Parse("<Tables><Form id=\"cpu\" type=\"list\"><Row><a>item</a></Row><Row><a>1</a></Row></Form></Tables>");
            // The private static reader is called with a null first argument. It returns a
            // dictionary keyed by child element names, so "Form" is a key.
            var expando = (IDictionary<string, object>)typeof(MultiDataGridHelper).GetMethod("GetExpandoFromXml", Private).Invoke(null, new object[] { null, xml });
            // The first two slots receive the id and type. Reflection copies by-ref results back
            // into this array, so args[0] is read after the call.
            var args = new object[] { string.Empty, 0, expando["Form"] };
            typeof(MultiDataGridHelper).GetMethod("GetFormIdAndType", Private).Invoke(null, args);
            Assert.Equal("cpu", args[0]);
        }

        [Fact]
        public void Report_OnlyTheTitleIsLargeAndBold_TheHeadingsAndNormalStyleKeepTheirFonts()
        {
            var util = new CommandUtil();
            // A single table with one head cell and one matching row is enough for the report.
            var tables = util.parseAnalysisResult("<tables><table name=\"version\" type=\"0\"><tableHead><th value=\"item\"/></tableHead><tableDate><tr><td value=\"software\"/></tr></tableDate></table></tables>");
            string file = Path.Combine(_dir, "analysis.docx");
            // exportWords returns true once the file is written.
            Assert.True(util.exportWords(tables, file));

            using (var doc = WordprocessingDocument.Open(file, false))
            {
                var paragraphs = doc.MainDocumentPart.Document.Body.Elements<W.Paragraph>().ToList();
                // The first paragraph is the title with a single run. Word font sizes are in
                // half-points, so "80" means 40 pt.
                W.RunProperties title = paragraphs[0].Elements<W.Run>().Single().RunProperties;
                Assert.Equal("80", title.FontSize?.Val.Value);
                Assert.True(title.Bold?.Val.Value);
                // The Heading1 paragraph's last run has no run properties of its own, so it keeps
                // the style's font.
                W.Run heading = paragraphs.Single(p => p.ParagraphProperties?.ParagraphStyleId?.Val.Value == "Heading1").Elements<W.Run>().Last();
                Assert.Empty(heading.RunProperties.ChildElements);
                // The Normal style sets no bold, so body text stays regular.
                W.Style normal = doc.MainDocumentPart.StyleDefinitionsPart.Styles.Elements<W.Style>().Single(s => s.StyleId == "Normal");
                Assert.Null(normal.StyleRunProperties.Bold);
            }
        }

        [Fact]
        public void BuiltInScript_IsNotLoadable_WithoutItsResource()
        {
            // The dotted name is a resource name, not a path. With no such resource, loading fails
            // with 200010107.
            var e = Assert.Throws<EvleliaException>(() => new InitRuntime().loadPythonFile("Evlelia.TroubleShooting.Scripts.net.cpu.analysis.py"));
            Assert.Equal(200010107, e.ErrorCode);
        }
    }
}
