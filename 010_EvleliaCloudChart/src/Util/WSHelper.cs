/*
 * Builds a SOAP client for the registration web service, with its address and binding set in code.
 * When a test file sits beside the executable, that file supplies the address directly. Otherwise
 * embedded settings give a port plus a public and an internal IP, and the first IP that answers
 * repeated pings is chosen. TestNetConnected retries TestNetConnectivity, which only pings strings
 * that CheckIPAddr accepts as dotted IPv4.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using Evlelia.CloudChart.EvleliaForCloudChartWS;
using log4net;


namespace Evlelia.CloudChart.Util
{
    public class WSHelper
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(WSHelper));
        private static string AddressNodeTest = "RegisterServer/Address";
        private static string testEndPointConfig = "TestRegister.xml";
        private static string PortNode = "RegisterServer/Port";
        private static string InnerNode = "RegisterServer/InteralIP";
        private static string PublicNode = "RegisterServer/PublicIP";
        private static string endPointAddressExtend = "http://{0}:{1}/" + ConfigurationManager.AppSettings["WSRelativePath_Beta1"];//EvleliaWS/EvleliaWS.asmx

        public static EvleliaWSSoapClient CreateDynamicWebService()
        {
            // Built from code rather than from a client endpoint in the host's config (none is shipped);
            // address and binding are replaced below either way.
            EvleliaWSSoapClient evleliaWSClient = new EvleliaWSSoapClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1/"));
            XmlDocument doc = new XmlDocument();
            Assembly assembly = Assembly.GetExecutingAssembly();
            string testWSRegisterPath = AppDomain.CurrentDomain.BaseDirectory + "\\" + testEndPointConfig;
            EndpointAddress address;

            // The test file's address text is used unchanged, and no ping probe runs.
            if (File.Exists(testWSRegisterPath))
            {
                doc.Load(testWSRegisterPath);
                address = new EndpointAddress(doc.SelectSingleNode(AddressNodeTest).InnerText);
            }
            else
            {
                doc.Load(assembly.GetManifestResourceStream("Evlelia.CloudChart.Resources.Config.RegisterEndPointConfig.xml"));

                string port = doc.SelectSingleNode(PortNode).InnerText.Trim();//根据内外网解析ip适配地址

                int waitSeconds = 1;
                int iTestTimes = 8;
                string hostIP;

                // The public IP is tried first, and it is still used if neither IP answers. Each
                // probe can block the caller for about 9 seconds: 8 pings of up to 288 ms plus 7
                // one-second sleeps. A fully offline start therefore waits about 18 seconds.
                if (TestNetConnected(doc.SelectSingleNode(PublicNode).InnerText, waitSeconds, iTestTimes))
                {
                    hostIP = doc.SelectSingleNode(PublicNode).InnerText;
                }
                else if (TestNetConnected(doc.SelectSingleNode(InnerNode).InnerText, waitSeconds, iTestTimes))
                {
                    hostIP = doc.SelectSingleNode(InnerNode).InnerText;
                }
                else
                {
                    hostIP = doc.SelectSingleNode(PublicNode).InnerText;
                    Lgr.Info("ping不同内外网IP");
                }

                string innerOrPublicWSURL = string.Format(endPointAddressExtend, hostIP, port);

                address = new EndpointAddress(innerOrPublicWSURL);
            }
            // Address and binding are replaced before the first call opens the channel. The
            // binding built below overrides any binding from configuration.
            evleliaWSClient.Endpoint.Address = address;

            //Create binding
            BasicHttpBinding myBinding = new BasicHttpBinding();
            myBinding.MaxReceivedMessageSize = 65536 * 100L;
            myBinding.MaxBufferPoolSize = 65536 * 100L * 8;
            // In buffered mode this must equal MaxReceivedMessageSize. Both are 6,553,600 bytes,
            // with a buffer pool of 52,428,800.
            myBinding.MaxBufferSize = 65536 * 100;
            myBinding.OpenTimeout = new TimeSpan(0, 10, 0);
            myBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
            myBinding.SendTimeout = new TimeSpan(0, 10, 0);

            myBinding.AllowCookies = false;
            myBinding.BypassProxyOnLocal = false;
            myBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            myBinding.MessageEncoding = WSMessageEncoding.Text;
            myBinding.TextEncoding = Encoding.UTF8;
            myBinding.TransferMode = TransferMode.Buffered;
            myBinding.UseDefaultWebProxy = true;

            myBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;

            myBinding.ReaderQuotas.MaxStringContentLength = 819200;
            // Byte arrays, such as attachment chunks sent as base64, are capped at 1,638,400
            // elements, and strings at 819,200 characters.
            myBinding.ReaderQuotas.MaxArrayLength = 819200*2;
            myBinding.ReaderQuotas.MaxBytesPerRead = 819200;
            myBinding.ReaderQuotas.MaxNameTableCharCount = 819200*2;
            myBinding.ReaderQuotas.MaxDepth = 32;
            evleliaWSClient.Endpoint.Binding = myBinding;
            return evleliaWSClient;
        }


        private static bool TestNetConnected(string strIP, int waitSeconds, int iTestTimes)
        {
            // Tries iTestTimes - 1 times with a sleep after each miss, then once more without
            // sleeping. With 8, that means 8 pings and 7 seconds of waiting.
            for (int i = 0; i < iTestTimes - 1; i++)
            {
                if (TestNetConnectivity(strIP))
                {
                    return true;
                }
                Thread.Sleep(waitSeconds * 1000);
            }

            return TestNetConnectivity(strIP);
        }


        private static bool TestNetConnectivity(string strIP)
        {
            try
            {
                // Host names and malformed text fail here without any ping being sent.
                if (!CheckIPAddr(strIP))
                {
                    return false;
                }

                using (Ping p = new Ping())
                {
                    PingOptions op = new PingOptions();
                    ///Use the default Ttl value which is 128,
                    ///but change the fragmentation behavior.
                    op.DontFragment = true;
                    ///Create a buffer of 32 bytes of data to be transmitted.
                    string data = "create32bytesdatastotesttransmit";
                    byte[] buffer = Encoding.ASCII.GetBytes(data);
                    int timeout = 288;
                    // Each attempt waits at most 288 ms. A thrown exception is logged below and
                    // reported as unreachable.
                    PingReply reply = p.Send(strIP, timeout, buffer, op);
                    return (reply.Status == IPStatus.Success);
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
                return false;
            }
        }

        private static bool CheckIPAddr(string strIP)
        {
            if (string.IsNullOrEmpty(strIP)) return false;
            int intValue = 0;
            string[] strArr = strIP.Split('.');
            if (strArr.Length < 4 || string.IsNullOrEmpty(strArr[0]) || string.IsNullOrEmpty(strArr[1])
                || string.IsNullOrEmpty(strArr[2]) || string.IsNullOrEmpty(strArr[3]))
            {
                return false;
            }

            for (int i = 0; i < strArr.Length; i++)
            {
                if (!int.TryParse(strArr[i], out intValue) || intValue < 0 || intValue > 255)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
