/*
 * Runs the WCF RMA client against a WebServiceHost on a free loopback port. The constructor starts
 * the host and points a BasicHttpBinding client at its RmaQuereyService endpoint. The test reads
 * the list for one user, then feeds the line id of the second record into the detail query.
 * Dispose closes the client before the host it talks to.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Evlelia.CommonTools.PartsApplyQuery.model;
using Evlelia.CommonTools.PartsApplyQuery.RmaWebservice;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.PartsApplyQuery
{
    /// <summary>021's WCF RMA client against the web-service stand-in on a loopback port (credentials and records from its data/rma.json).</summary>
    public class PartsApplyQueryTests : IDisposable
    {
        /// <summary>
        /// The host and the client are made anew for every test instance and released in Dispose.
        /// </summary>
        private readonly WebServiceHost host;
        private readonly RmaQuereyServiceClient client;

        public PartsApplyQueryTests()
        {
            // Port 0 makes the listener take a free port, which is read and then freed for the
            // host.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = new WebServiceHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            host.Start();
            client = new RmaQuereyServiceClient(new BasicHttpBinding(), new EndpointAddress(host.BaseUrl + "/RmaQuereyService"));
        }

        /// <summary>
        /// ClientBase implements IDisposable explicitly, so the client is cast before Dispose is
        /// called.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)client).Dispose();
            host.Dispose();
        }

        [Fact]
        public void QueriesRmaListAndOneDetail()
        {
            // The list query takes a JSON text with the user name and returns a JSON array as
            // text, which JArray parses.
            JArray list = JArray.Parse(client.queryRmaListWithTransportInfo("{\"username\":\"rma_engineer\"}"));
            Assert.Equal(new[] { "RMA240001", "RMA240002" }, list.Select(r => (string)r["rma_no"]));
            Assert.Equal("EMS2000000002", (string)list[1]["transport"]["express_id"]);

            // The line_id of the second record chains the two calls. The detail JSON is mapped
            // onto PartsDetailInfo by Json.NET.
            PartsDetailInfo detail = JsonConvert.DeserializeObject<PartsDetailInfo>(client.queryRmaDetailByLineIdWithTransportInfo((string)list[1]["line_id"]));
            Assert.Equal("RMA240002", detail.RmaNo);
            Assert.Equal("Fan tray", detail.MaterialDesc);
            Assert.Equal("已发货", detail.ApplyStatus);
        }
    }
}
