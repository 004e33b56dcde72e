// Module 015, VCFC diagnostic analysis: the report export (VCFCAnalysisService.DiagExportForOneFile) fills the shipped
// template.html with the results of a diagnostic XML file; the connect and collect (DiagConnectForVCFC,
// DiagCollectForVCFC) talk HTTPS to the controller's REST stand-in (stubs/VcfcController). The analysis
// (DiagAnalysisForOneFile) fills a DiagAnalysisSession, which holds WPF types, so it runs only on Windows.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service;
using Stubs.VcfcController;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// _dir is created while the field is initialised, so each test instance has its own existing
    /// folder. Dispose removes it with everything written into it.
    /// </summary>
    public class VCFCAnalysisTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evl-vcfc-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void Export_WritesTheReportFromTheTemplate_WithEachDevicesItems()
        {
            string diag = Path.Combine(_dir, "vcfc.xml");
            // The diagnostic file holds one root with an ip and one item whose two nodes carry the
            // pass and warn classes. The report must show the ip, the node contents and the file's
            // own path.
            File.WriteAllText(diag,
                "<parent><root><ip>127.0.0.1</ip><item><describ>Controller cluster</describ><detail>" +
                "<node><describ>Members</describ><class>pass</class><content>3 members up</content></node>" +
                "<node><describ>Leader</describ><class>warn</class><content>leader changed 2 times</content></node>" +
                "</detail></item></root></parent>");

            var result = new VCFCAnalysisService().DiagExportForOneFile(new JobBizVCFCExport { diagFile = diag });

            Assert.Equal(0, result.ErrorCode);
            // The report is written into the folder of the diagnostic file. Single also checks
            // that exactly one HTML file was produced.
            string report = Directory.GetFiles(_dir, "*.html").Single();
            // The report is read as GB2312 so that its text can be compared with the expected
            // strings.
            string html = File.ReadAllText(report, Encoding.GetEncoding("GB2312"));
            Assert.Contains("ip: 127.0.0.1", html);
            Assert.Contains("leader changed 2 times", html);
            Assert.Contains(diag, html);
            // No template placeholder opened by "{%%" may remain unfilled.
            Assert.DoesNotContain("{%%", html);
        }

        [Fact]
        public void Collect_FetchesTheControllersDiagnosis_WhichTheReportShows_AndAWrongPasswordFailsTheConnect()
        {
            // Binding to port 0 lets the system pick a free loopback port. The listener is stopped
            // right away so the controller host can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The working folder is saved and restored in finally, because the collect step writes
            // its file under the current directory, here set to _dir.
            string cwd = Environment.CurrentDirectory;
            // The controller host answers on the probed port and serves the answers kept in the
            // data folder beside the test assembly.
            using (var host = new VcfcControllerHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
            {
                host.Start();
                Environment.CurrentDirectory = _dir;
                try
                {
                    var service = new VCFCAnalysisService();
                    var dev = new VCFCDevice { DeviceName = "VCFC", IpAddress = "127.0.0.1", HttpPort = port.ToString(), UserName = "sdn", Password = "skyline" };
                    var row = new DataGridItemVCFCDiagCollect(dev);

                    // A successful connect also fills the row's DeviceModel from the controller's
                    // answer.
                    Assert.Equal(0, service.DiagConnectForVCFC(row, new BackgroundWorker(), new DoWorkEventArgs(null), dev).ErrorCode);
                    Assert.Equal("E3703P01", row.DeviceModel);
                    Assert.Equal(0, service.DiagCollectForVCFC(row, new BackgroundWorker(), new DoWorkEventArgs(null), dev).ErrorCode);
                    // Because the working folder is _dir, the collected file lands under
                    // _dir/tempData/VCFC/DiagnosticAnalysis.
                    Assert.StartsWith(Path.Combine(_dir, "tempData", "VCFC", "DiagnosticAnalysis"), row.DiagFileName);

                    // The analysis' session holds WPF types; the export reads the same file the same way.
                    Assert.Equal(0, service.DiagExportForOneFile(new JobBizVCFCExport { diagFile = row.DiagFileName }).ErrorCode);
                    // The export writes its HTML beside the collected file, so that folder is
                    // searched, and exactly one report is expected.
                    string html = File.ReadAllText(Directory.GetFiles(Path.GetDirectoryName(row.DiagFileName), "*.html").Single(), Encoding.GetEncoding("GB2312"));
                    // The ip comes from the controller's stored diagnosis, not from the address
                    // the test connected to.
                    Assert.Contains("ip: 127.0.0.3", html);
                    Assert.Contains("本节点 E3702，主节点 E3703P01", html);
                    Assert.Contains("OpenFlow 连接断开", html);

                    dev.Password = "wrong";
                    // A new row is used so that the state of the successful row is not touched.
                    // The wrong password must come back as error code 230050021, not as 0.
                    Assert.Equal(230050021, service.DiagConnectForVCFC(new DataGridItemVCFCDiagCollect(dev), new BackgroundWorker(), new DoWorkEventArgs(null), dev).ErrorCode);
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                }
            }
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
