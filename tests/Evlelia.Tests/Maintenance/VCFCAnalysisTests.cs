// Module 015, VCFC diagnostic analysis: the report export (VCFCAnalysisService.DiagExportForOneFile) fills the shipped
// template.html with the results of a diagnostic XML file. Collecting needs the controller's HTTPS REST interface,
// for which there is no stand-in (see the README).
using System;
using System.IO;
using System.Linq;
using System.Text;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    public class VCFCAnalysisTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evl-vcfc-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void Export_WritesTheReportFromTheTemplate_WithEachDevicesItems()
        {
            string diag = Path.Combine(_dir, "vcfc.xml");
            File.WriteAllText(diag,
                "<parent><root><ip>127.0.0.1</ip><item><describ>Controller cluster</describ><detail>" +
                "<node><describ>Members</describ><class>pass</class><content>3 members up</content></node>" +
                "<node><describ>Leader</describ><class>warn</class><content>leader changed 2 times</content></node>" +
                "</detail></item></root></parent>");

            var result = new VCFCAnalysisService().DiagExportForOneFile(new JobBizVCFCExport { diagFile = diag });

            Assert.Equal(0, result.ErrorCode);
            string report = Directory.GetFiles(_dir, "*.html").Single();
            string html = File.ReadAllText(report, Encoding.GetEncoding("GB2312"));
            Assert.Contains("ip: 127.0.0.1", html);
            Assert.Contains("leader changed 2 times", html);
            Assert.Contains(diag, html);
            Assert.DoesNotContain("{%%", html);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
