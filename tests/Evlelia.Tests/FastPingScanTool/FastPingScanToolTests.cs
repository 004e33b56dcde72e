/*
 * Checks two FastPingScanTool helpers on the local machine: FastPingHelper's host-name lookup and
 * own-address query, and the CSV export used for scan results. The address test compares against
 * the machine's real interface list rather than fixed values.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Evlelia.CommonTools.FastPingScanTool.Util;
using Xunit;
using CsvExport = Evlelia.CommonTools.FastPingScanTool.Util.CSVHelper.CSVHelper;

namespace Evlelia.Tests.FastPingScanTool
{
    public class FastPingScanToolTests
    {
        [Fact]
        public void FastPingHelper_ResolvesLoopbackNameAndOwnAddress()
        {
            string name = FastPingHelper.GetRemoteHostName("127.0.0.1");
            Assert.False(string.IsNullOrEmpty(name));
            Assert.NotEqual("127.0.0.1", name);

            string own = FastPingHelper.GetLocalIP();
            var ownAddresses = NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address.ToString());
            Assert.Contains(own, ownAddresses);
            Assert.False(IPAddress.IsLoopback(IPAddress.Parse(own)));
            Assert.Equal(4, own.Split('.').Length);
        }

        [Fact]
        public void CsvHelper_WritesHeaderAndRowsQuotingCommas()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The header of MainWindow.xaml's DataGridTable columns.
                CsvExport.ExportCsv(file, new[] { "IP地址", "主机名", "网卡地址", "返回信息" }, new[]
                {
                    new[] { "127.0.0.1", "localhost", "", "在线" },
                    new[] { "127.0.0.2", "a,\"b\"", "", "超时" }
                });
                string[] lines = File.ReadAllLines(file);
                // Empty cells stay empty between commas, and a cell containing a comma or a quote
                // is wrapped in quotes with each inner quote doubled, so a,"b" becomes "a,""b""".
                Assert.Equal(new[] { "IP地址,主机名,网卡地址,返回信息", "127.0.0.1,localhost,,在线", "127.0.0.2,\"a,\"\"b\"\"\",,超时" }, lines);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
