using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.CertificateQuery.RegisterServiceReference;
using Newtonsoft.Json.Linq;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.CertificateQuery
{
    /// <summary>
    /// 003's register service contract and messages against the web-service stand-in on a loopback port: the
    /// suggestion mail of SendEmailViewModel and the usage record of MainViewModel.UserDataRecordThread, whose
    /// view models hold WPF types and cannot load under Mono. EvleliaWSSoapClient's config-built channel cannot
    /// be made under Mono (its contract lookup loads every assembly's types, WPF ones included), so the channel
    /// is made from the contract with the binding and address WSHelper would set.
    /// </summary>
    public class RegisterServiceTests : IDisposable
    {
        private readonly WebServiceHost host;
        private readonly string dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private readonly ChannelFactory<EvleliaWSSoap> factory;
        private readonly EvleliaWSSoap client;
        private readonly EvleliaSoapHeader header = new EvleliaSoapHeader { UserName = Constants.WS_USERNAME, Password = Constants.WS_PASSWORD };

        public RegisterServiceTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = new WebServiceHost(port, dataDir);
            host.Start();
            factory = new ChannelFactory<EvleliaWSSoap>(new BasicHttpBinding(), new EndpointAddress(host.BaseUrl + "/EvleliaWS/EvleliaWS.asmx"));
            client = factory.CreateChannel();
        }

        public void Dispose()
        {
            factory.Abort();
            host.Dispose();
        }

        [Fact]
        public void SuggestionMailGoesToEachReceiver()
        {
            string outbox = Path.Combine(dataDir, "evleliaws", "outbox");
            string[] before = Directory.Exists(outbox) ? Directory.GetFiles(outbox) : new string[0];

            var request = new SendEmailToSbWithAttRequest(header, "user@mail.example", new[] { "a@mail.example", "b@mail.example" }, "Suggestion 7f3", "Add a filter.", new string[0]);
            Assert.True(client.SendEmailToSbWithAtt(request).SendEmailToSbWithAttResult);

            string[] mails = Directory.GetFiles(outbox).Except(before).Select(File.ReadAllText).ToArray();
            Assert.Equal(2, mails.Length);
            Assert.All(mails, m => Assert.Contains("Suggestion 7f3", m));
            Assert.Single(mails, m => m.Contains("To: a@mail.example"));
            Assert.Single(mails, m => m.Contains("To: b@mail.example"));
        }

        [Fact]
        public void UsageRecordIsStored()
        {
            string marker = "acct-" + Guid.NewGuid().ToString("N");

            string sql = "insert into tool_data values('0','" + marker + "','2','2026-01-02','12','10:00:00','null','V1 o''k')";
            Assert.Equal(0, client.GetSqlData(new GetSqlDataRequest(header, sql)).GetSqlDataResult);

            JObject row = JObject.Parse(File.ReadAllLines(Path.Combine(dataDir, "evleliaws", "tool_data.json")).Last(l => l.Contains(marker)));
            Assert.Equal("12", (string)row["tool_id"]);
            Assert.Equal("V1 o'k", (string)row["version"]);
        }
    }
}
