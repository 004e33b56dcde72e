// Module 015, CAS jobs that run without WPF: the CAS inspection's steps on a CAS host (CASInspectionService against
// the stand-in CAS host, which fetches the program from the suite's FTP server, runs its check and puts the result back).
// The CAS configuration check runs the same steps inside its WPF view model (not testable here).
using System;
using System.IO;
using System.Xml;
using CasHost;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Service;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    public class CasJobsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evl-cas-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void CasInspection_HostRunsTheFetchedProgram_AndTheResultXmlReportsItsFailingHosts()
        {
            // The maker's CAS-getConf.pyc is not here: a placeholder file stands in its place (the host does not run it).
            string program = Path.Combine(_dir, "placeholder-for-CAS-getConf.pyc");
            File.WriteAllText(program, "placeholder");
            var service = new CASInspectionService { ProgramFile = program, FtpRoot = Path.Combine(_dir, "ftp") };
            using (var host = new StandInCasHost(new HostOptions { HomeDir = Path.Combine(_dir, "home") }))
            {
                host.Start();
                var config = new DeviceCommunicationConfiguration();
                config.SetLoginDeviceConfig(host.Port.ToString(), "ssh", "127.0.0.1", "root", "root", null, null);
                var dc = new NewDeviceCommunication(config, null);
                Assert.Equal(NewDeviceCommunication.DeviceCommunicationEnum.LoginOk, dc.Login());
                double last = 0;
                string xml;
                try
                {
                    xml = service.Inspect(dc, "127.0.0.1", "result.xml", (p, line) => last = p, () => false);
                }
                finally
                {
                    dc.Logout();
                    FtpServerCommon.instance.StopServer("127.0.0.1");
                }

                Assert.Equal(100, last);
                var doc = new XmlDocument();
                doc.Load(xml);
                XmlNode cpu = doc.SelectSingleNode("/CASCheck/*[@name='检查主机CPU利用率']");
                Assert.Equal("重要", cpu.Attributes["level"].Value);
                Assert.Single(cpu.ChildNodes);
                Assert.Equal("cvk02", cpu.FirstChild.Attributes["hostName"].Value);
                Assert.Equal("V5.0 E0519", doc.SelectSingleNode("/CASCheck/version/entry/@versionCVK").Value);
                Assert.False(File.Exists(Path.Combine(_dir, "home", "CAS-getConf.pyc")));
            }
        }

        [Fact]
        public void CasInspection_WithoutTheMakersProgram_StopsBeforeTheHostAndNamesTheFile()
        {
            var service = new CASInspectionService { ProgramFile = Path.Combine(_dir, "CAS-getConf.pyc"), FtpRoot = Path.Combine(_dir, "ftp") };
            var e = Assert.Throws<FileNotFoundException>(() => service.Inspect(null, "127.0.0.1", "result.xml", (p, l) => { }, () => false));
            Assert.Contains(service.ProgramFile, e.Message);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }
    }
}
