// Module 015, platform inspection: IMCInspectionViewModel's pages fill themselves on the WPF dispatcher, so the job
// is tested through what they call, IMCRestInterfaceHepler.HttpGet, against the platform's REST stand-in
// (stubs/ImcPlatform), its answers read into the view model's JsonEntity models.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Evlelia.Maintenance.Model.JsonEntity;
using Evlelia.Maintenance.Util;
using Newtonsoft.Json;
using Stubs.ImcPlatform;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    public class PlatformInspectionTests
    {
        [Fact]
        public void ComponentsAndDatabaseSpacesAreRead_AndAWrongPasswordGetsNothing()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var host = new ImcPlatformHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
            {
                host.Start();
                string url = "http://127.0.0.1:" + port + "/imcrs/deployMonitor/";

                var components = JsonConvert.DeserializeObject<Component>(
                    IMCRestInterfaceHepler.HttpGet(url + "component?status=-1&location=-1", "admin", "admin"));
                Assert.Equal(new[] { "已部署", "已部署", "未部署" }, components.componentInfo.Select(c => c.state).ToArray());

                var database = JsonConvert.DeserializeObject<DataBase>(IMCRestInterfaceHepler.HttpGet(url + "database", "admin", "admin"));
                var config = database.DatabaseInfo.spaces.Single(s => s.name == "config_db");
                // The view model parses the figures without their unit letter.
                Assert.True(double.Parse(config.usedSpace.Substring(0, config.usedSpace.Length - 1)) > 0);
                Assert.Equal(2048, double.Parse(config.totalSpace.Substring(0, config.totalSpace.Length - 1)));

                Assert.Equal("", IMCRestInterfaceHepler.HttpGet(url + "database", "admin", "wrong"));
            }
        }
    }
}
