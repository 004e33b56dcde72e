using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Evlelia.Common.Utils.Secret;
using Evlelia.CommonTools.CertificateQuery.MaintenanceWebService;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.CommonTools.CertificateQuery.Util;
using Newtonsoft.Json;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.CertificateQuery
{
    /// <summary>
    /// 003 against the web-service stand-in on a loopback port (data/certificate.json, data/maintenance.json).
    /// MainViewModel (keyword search, tree filters) holds WPF types and cannot load under Mono; its search
    /// is not tested here.
    /// </summary>
    public class CertificateQueryTests : IDisposable
    {
        private readonly WebServiceHost host;
        private readonly string oldDir = Directory.GetCurrentDirectory();
        private readonly string workDir = Path.Combine(Path.GetTempPath(), "certquery-" + Guid.NewGuid().ToString("N"));

        public CertificateQueryTests()
        {
            // Binding to port 0 lets the system pick a free loopback port. The probe is stopped at
            // once so the host's listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The data folder is found from the test assembly's base directory, not from the
            // working directory, which changes below.
            host = new WebServiceHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            host.Start();
            // WebApiHelper takes the server from TestCertSysEndPoint.xml in the working directory.
            Directory.CreateDirectory(workDir);
            File.WriteAllText(Path.Combine(workDir, "TestCertSysEndPoint.xml"),
                "<Program><ServerEndPoint>127.0.0.1:" + port + "</ServerEndPoint></Program>");
            // The working directory is process-wide, so this comes only after the endpoint file is
            // written, and Dispose has to set it back.
            Directory.SetCurrentDirectory(workDir);
        }

        public void Dispose()
        {
            // Moving out of workDir before deleting it keeps the delete from hitting the directory
            // in use, and leaves the original directory for whatever runs next.
            Directory.SetCurrentDirectory(oldDir);
            Directory.Delete(workDir, true);
            host.Dispose();
        }

        [Fact]
        public void WebApiReadsProductsCertificatesAndPersonalLists()
        {
            var products = JsonConvert.DeserializeObject<List<ConvertProduct>>(WebApiHelper.GetAllProductsOrigional());
            // These counts come from the products in data/certificate.json as served by the host:
            // four in all, two of them in this product line.
            Assert.Equal(4, products.Count);
            Assert.Equal(2, products.Count(p => p.name_line == "中低端路由器"));

            // Empty filters return the whole certificate library. Filtering by category and line
            // keeps two certificates, and the assertion also checks their order.
            var all = JsonConvert.DeserializeObject<List<CertificateInfo>>(WebApiHelper.GetCertLib("", "", ""));
            Assert.Equal(4, all.Count);
            var line = JsonConvert.DeserializeObject<List<CertificateInfo>>(WebApiHelper.GetCertLib("路由器产品", "中低端路由器", ""));
            Assert.Equal(new[] { "AR28上岗证", "AR46上岗证" }, line.Select(c => c.CertificateName));

            // The personal record for cert_user holds one certificate being learned and one
            // obtained, whose single lesson carries the score as a string.
            var person = JsonConvert.DeserializeObject<PersonalInfo>(WebApiHelper.GetPersionalCert("cert_user"));
            Assert.Equal("张三", person.AccountName);
            Assert.Equal("学习中", person.LearningCert.Single().CertificateStatus);
            Assert.Equal("100", person.ObtainedCert.Single().LessonList.Single().LessonScore);
        }

        [Fact]
        public void ExcelExportIsReadBack()
        {
            var table = new DataTable("上岗证库");
            table.Columns.Add("名称");
            table.Columns.Add("上岗证编号");
            table.Rows.Add("AR28上岗证", "AR28020180409");
            table.Rows.Add("A2000上岗证", "A20002018041100001");
            // The file goes under workDir, so Dispose deletes it with the folder.
            string file = Path.Combine(workDir, "export.xlsx");

            ExcelFile.Write(file, new List<DataTable> { table });
            DataTable back = ExcelFile.Read(file, "上岗证库");

            Assert.Equal(new[] { "名称", "上岗证编号" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, back.Rows.Count);
            // The cell comes back as the same string that was written, not reformatted as a
            // number.
            Assert.Equal("A20002018041100001", back.Rows[1]["上岗证编号"]);
        }

        [Fact]
        public void LoginChecksTheCredentials()
        {
            // The SOAP header carries the service account. Both login arguments are passed through
            // EncryptPasswordStr with false before being sent.
            var header = new EvleliaSoapHeader { UserName = "ws", Password = "ws" };
            using (var client = new EvleliaWSSoapClient(new BasicHttpBinding(), new EndpointAddress(host.BaseUrl + "/MaintenanceWS/MaintenanceWS.asmx")))
            {
                string user = SecretHelper.EncryptPasswordStr("cert_user", false);
                Assert.True(client.Login(header, user, SecretHelper.EncryptPasswordStr("Cert#2024", false)));
                // A wrong password gives a false answer rather than a SOAP fault.
                Assert.False(client.Login(header, user, SecretHelper.EncryptPasswordStr("wrong", false)));
            }
        }
    }
}
