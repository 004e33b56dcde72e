using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml;
using Evlelia.CloudChart.Util;
using Evlelia.CloudSyncWebService;
using Evlelia.Common.IFrame;
using Evlelia.Model;
using Evlelia.Update.Model;
using Evlelia.Update.Service;
using Evlelia.Util;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.CloudSync
{
    /// <summary>
    /// 001's cloud-sync job below its WPF page (CloudSyncViewModel only hands on to CloudSyncUpdate): the ICloudSync
    /// descriptors are joined, the cloud-sync stand-in on loopback is asked for newer versions,
    /// the newer module is downloaded in pieces and the update list is written, then read by the updater's own code.
    /// </summary>
    public class CloudSyncTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "evl-cloudsync-" + Guid.NewGuid().ToString("N"));
        private readonly string root;
        private readonly WebServiceHost host;
        private readonly CloudSyncWebServiceSoapClient client;
        private readonly byte[] package = new byte[100000];

        public CloudSyncTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            root = Path.Combine(dir, "install");
            Directory.CreateDirectory(root);
            Directory.CreateDirectory(Path.Combine(dir, "cloudsync"));
            File.WriteAllText(Path.Combine(dir, "cloudsync", "modules.xml"), "<Program><Modules>" +
                "<Module id=\"CloudChart\" ver=\"1.0.0.1\"><File><Path>Evlelia.CloudChart.dll</Path></File><UserData><Path>Conf\\CloudChart.xml</Path></UserData></Module>" +
                "<Module id=\"Evlelia\" ver=\"1.0.0.0\" /><Module id=\"NotInstalled\" ver=\"9.0\" /></Modules></Program>");
            new Random(3).NextBytes(package);
            File.WriteAllBytes(Path.Combine(dir, "cloudsync", "CloudChart_1.0.0.1.zip"), package);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
            host = new WebServiceHost(port, dir);
            host.Start();
            client = new CloudSyncWebServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(host.BaseUrl + "/CloudSyncWebService/CloudSyncWebService.asmx"));
        }

        public void Dispose()
        {
            client.Abort();
            host.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NewerModuleIsListedDownloadedAndWrittenToTheUpdatersList()
        {
            // LoadCloudSyncs composes these with MEF from the program folder; Mono's MEF cannot read the WPF module
            // assemblies there, so the shell's and a module's real descriptors are handed in.
            var sync = new CloudSyncUpdate(client, root) { CloudSyncs = new ICloudSync[] { new EvleliaCloudSync(), new CloudChartCloudSync() } };
            XmlDocument local = sync.GetLocalModules();
            var localIds = local.SelectNodes("Program/Modules/Module/@id").Cast<XmlNode>().Select(a => a.Value).ToList();
            Assert.Contains("Evlelia", localIds);
            Assert.Contains("CloudChart", localIds);

            List<XmlNode> newer = sync.GetNewerModules(local);
            Assert.Equal(new[] { "CloudChart" }, newer.Select(m => m.Attributes["id"].Value));

            string updateFile = sync.PrepareUpdate(newer);
            var list = new XmlDocument();
            list.Load(updateFile);
            XmlNode module = list.SelectSingleNode("Program/Modules/Module[@id='CloudChart']");
            Assert.Equal("Evlelia.CloudChart.dll", module.SelectSingleNode("File/Path").InnerText);
            Assert.Equal("Conf\\CloudChart.xml", module.SelectSingleNode("UserData/Path").InnerText);
            string zip = module.SelectSingleNode("NewFilePath").InnerText;
            Assert.Equal(package, File.ReadAllBytes(zip));

            // The updater's own reader: after a successful update it drops the module and its download.
            Assert.True(new AutoUpdateService().ChangeUpdateXmlFile(updateFile, new List<UpdateResult> { new UpdateResult { ModuleID = "CloudChart", IsSuccessful = 130016000 } }));
            Assert.False(File.Exists(zip));
            list.Load(updateFile);
            Assert.Equal(0, list.SelectNodes("Program/Modules/Module").Count);
        }
    }
}
