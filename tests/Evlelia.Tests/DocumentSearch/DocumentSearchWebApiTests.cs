/*
 * Runs WebApiHelper's certificate queries over HTTP against a local WebServiceHost that answers
 * from files in the build output's data folder. The StandIn fixture is built once for all tests in
 * the class. It finds a free loopback port, starts the host there, writes TestCertSysEndPoint.xml
 * naming that port into a temp folder, and makes that folder the working directory. Each test
 * parses the returned JSON text with JArray and checks particular records.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Evlelia.DocumentSearch.Util;
using Newtonsoft.Json.Linq;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.DocumentSearch
{
    /// <summary>
    /// 014's certificate Web API client against the web-service stand-in on a loopback port, chosen by a
    /// TestCertSysEndPoint.xml in the working directory (data from the stand-in's data/certificate.json).
    /// WebApiHelper keeps the first address it finds for the process, so one stand-in serves the whole class.
    /// </summary>
    public class DocumentSearchWebApiTests : IClassFixture<DocumentSearchWebApiTests.StandIn>
    {
        public sealed class StandIn : IDisposable
        {
            private readonly string oldDir = Environment.CurrentDirectory;
            private readonly string dir = Path.Combine(Path.GetTempPath(), "DocumentSearchWebApi" + Guid.NewGuid().ToString("N"));
            private readonly WebServiceHost host;

            public StandIn()
            {
                // Binding port 0 lets the OS pick a free port; the listener is stopped at once so
                // WebServiceHost can bind the same number.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                host = new WebServiceHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
                host.Start();
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "TestCertSysEndPoint.xml"),
                    "<Program><ServerEndPoint>127.0.0.1:" + port + "</ServerEndPoint></Program>");
                // Changed only after the endpoint file exists, so the first WebApiHelper call in
                // any test reads this port.
                Environment.CurrentDirectory = dir;
            }

            public void Dispose()
            {
                // Restored before the folder is deleted, so the process is not left in a directory
                // that no longer exists.
                Environment.CurrentDirectory = oldDir;
                host.Dispose();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReadsProductListAndCertificatesFromTheStandIn()
        {
            JArray products = JArray.Parse(WebApiHelper.GetAllProductsOrigional());
            Assert.Contains(products, p => (string)p["name_series"] == "AR28系列");

            // The third argument is the series name also checked in the product list above;
            // Assert.Single fails if the data yields zero matches or several.
            JArray bySeries = JArray.Parse(WebApiHelper.GetCertLib("路由器产品", "中低端路由器", "AR28系列"));
            Assert.Equal("AR28上岗证", (string)Assert.Single(bySeries)["CertificateName"]);
        }

        [Fact]
        public void FindsCertificatesByNameAndListsAllCourses()
        {
            JArray byName = JArray.Parse(WebApiHelper.GetCertByName("A2000"));
            Assert.Equal("A20002018041100001", (string)Assert.Single(byName)["CertNo"]);

            JArray courses = JArray.Parse(WebApiHelper.GetAllCourse());
            // An exact count, so any course added to or removed from the data file changes this
            // result.
            Assert.Equal(3, courses.Count);
            Assert.Contains(courses, c => (string)c["LessonName"] == "SecCenter A2000产品功能介绍");
        }
    }
}
