/*
 * These tests call the RMA query SOAP client against a local web-service host that serves the JSON
 * under the output's data folder. The constructor finds a free loopback port, starts the host
 * there and points the client at the RmaQuery path, and Dispose closes the client and then the
 * host. The tests cover login, counts, user and warehouse lookups, transport records and paged
 * lists with their totals.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using RmaWebservice;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.Rma
{
    /// <summary>023's SOAP client against the web-service stand-in on a loopback port (credentials from its data/rma.json).</summary>
    public class RmaWebserviceTests : IDisposable
    {
        private readonly WebServiceHost host;
        private readonly RmaQuereyServiceService client;

        public RmaWebserviceTests()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped again so the host can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = new WebServiceHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            host.Start();
            client = new RmaQuereyServiceService { Url = host.BaseUrl + "/spms_outter/services/RmaQuery" };
        }

        public void Dispose()
        {
            // The client is disposed before the host it talks to.
            client.Dispose();
            host.Dispose();
        }

        [Fact]
        public void LoginAndQueryCountRoundTrip()
        {
            JObject login = JObject.Parse(client.login("{'username':'rma_engineer','password':'Rma#2024'}"));
            Assert.Equal("true", (string)login["status"]);
            Assert.Equal("agent", (string)login["type"]);

            // The status filter narrows the user's two records to one.
            Assert.Equal(2, client.queryCount("{'username':'rma_engineer'}"));
            Assert.Equal(1, client.queryCount("{'username':'rma_engineer','status':'9'}"));
        }

        [Fact]
        public void ReadsUserWarehouseAndTransport()
        {
            Assert.Equal("RMA Engineer", client.getUserName("rma_engineer"));
            Assert.Equal("WH-Shanghai", client.getWarehouseByUserName("rma_customer"));

            // Assert.Single returns the only element, which is then read as an object.
            JObject transport = (JObject)Assert.Single(JArray.Parse(client.getTransportInfo("{'line_id':'1002'}")));
            Assert.Equal("RMA240002", (string)transport["rma_no"]);
            Assert.Equal("EMS2000000002", (string)transport["express_id"]);
        }

        [Fact]
        public void PagesInventoryAndAgreementsWithTheirCounts()
        {
            Assert.Equal(3, client.getInventorypreCount("{'warehouse':'WH-Beijing'}"));
            // Three items with a page size of 2 put only the third item on page 2, so the page
            // holds one row.
            JArray page = JArray.Parse(client.getInventorypre("{'warehouse':'WH-Beijing','pageNo':2,'pageSize':2}"));
            Assert.Equal("Interface card 24GE", (string)Assert.Single(page)["material_desc"]);

            Assert.Equal(2, client.getLocalAgreementCount("{'username':'rma_engineer'}"));
            JArray agreements = JArray.Parse(client.getLocalAgreement("{'username':'rma_engineer','pageNo':1,'pageSize':10}"));
            // Both agreements fit on page 1 with a page size of 10, in the order given.
            Assert.Equal(new[] { "LA-2024-001", "LA-2024-002" }, agreements.Select(a => (string)a["agreement_no"]));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            JObject login = JObject.Parse(client.login("{'username':'rma_engineer','password':'wrong'}"));
            Assert.Equal("false", (string)login["status"]);
            // A refused login still returns a parsable object with a non-empty message.
            Assert.False(string.IsNullOrEmpty((string)login["message"]));
        }
    }
}
