// Module 015: the IronPython host (InitRuntime) the maintenance jobs run their analysis scripts in.
// Pending (.cs.pending) until 015 builds in the repo; then add the 015 ProjectReference to the test project.
using System;
using System.IO;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Exercises the script host with plain scripts written to a per-test temporary folder, which
    /// Dispose deletes.
    /// </summary>
    public class InitRuntimeTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evl-py-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void PlainScript_FunctionsAreCalledThroughTheScope_AsThePreConditionServiceDoes()
        {
            string script = Path.Combine(_dir, "cpu.py");
            // callPython looks a function up in the module's globals, so a function can be reached
            // by its name string as well as directly.
            File.WriteAllText(script,
                "def analysisCpuEcho(echo):\n" +
                "    return '1' if int(echo.split('%')[0]) < 80 else '0'\n" +
                "def callPython(name, arg):\n" +
                "    return globals()[name](arg)\n");
            var runtime = new InitRuntime();
            runtime.loadPythonFileNoEncrypted(script);
            // The dynamic object exposes the script's top-level functions. Traced: "35% in last 5
            // seconds" split on % gives 35, which is under 80, so '1'; through callPython, 95
            // gives '0'.
            dynamic d = runtime.GetDPython();

            Assert.Equal("1", (string)d.analysisCpuEcho("35% in last 5 seconds"));
            Assert.Equal("0", (string)d.callPython("analysisCpuEcho", "95% in last 5 seconds"));
        }

        [Fact]
        public void MissingScript_ReportsLoadFailure()
        {
            // A path with no file fails with EvleliaException carrying LOAD_PYTHONFILE_FAILED
            // rather than a file-system exception.
            var e = Assert.Throws<EvleliaException>(() => new InitRuntime().loadPythonFileNoEncrypted(Path.Combine(_dir, "none.py")));
            Assert.Equal(EvleliaMaintenanceErrorCode.LOAD_PYTHONFILE_FAILED, e.ErrorCode);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
