/*
 * Calls the certification server's HTTP API and returns the raw response bodies as strings. Each
 * public getter builds its URL from a template and GetServerIpPort, then calls HttpGet. On any
 * exception it logs the error and returns an empty string, so callers must treat "" as failure.
 * GetServerIpPort finds the server address once and caches it in a static field for the life of
 * the process. A test config file in the working directory takes priority. Otherwise the embedded
 * config is read, the public address is pinged and then the internal one, with the public address
 * as the fallback.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using System.Reflection;
using log4net;
namespace Evlelia.DocumentSearch.Util
{
    public class WebApiHelper
    {

        static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(WebApiHelper));

        /// <summary>
        /// These are relative paths, so File.Exists and Load look in the current working directory,
        /// not the assembly folder.
        /// </summary>
        static string endPointIPConfig = "CertSysWebApiEndPointConfig.xml";
        static string testEndPointConfig = "TestCertSysEndPoint.xml";
        static string TESTADDRESSNODE = "Program/ServerEndPoint";
        static string INTERALIPNODE = "RegisterServer/InteralIP";
        static string PUBLICIPNODE = "RegisterServer/PublicIP";
        static string PORTNODE = "RegisterServer/Port";


        /// <summary>
        /// {0} takes the cached server address. The later placeholders take query values inserted
        /// as given, without URL encoding, except the name that GetCertByName encodes.
        /// </summary>
        static string PRODUCTAPI = "http://{0}/CertificateWebAPI/api/GetAllProducts";
        static string CERTIFICATELIBAPI = "http://{0}/CertificateWebAPI/api/GetAllCertificateByDept?team={1}&line={2}&series={3}";
        static string PERSIONCERTAPI = "http://{0}/CertificateWebAPI/api/GetCertInfoByLoginid?loginId={1}";

        static string CERTNAMEAPI = "http://{0}/CertificateWebAPI/api/GetCertInfoByNameLikely?name={1}";
        static string COURSEAPI = "http://{0}/CertificateWebAPI/api/certificate/getAllCourse";



        public static string GetAllCourse()
        {
            try
            {
                // Failures in finding the address (a missing config node, bad XML) end in the
                // catch below, the same as HTTP errors.
                string url = string.Format(COURSEAPI, GetServerIpPort());
                string result = string.Empty;
                result = HttpGet(url);

                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";
            }
        }

        public static string GetAllProductsOrigional()
        {
            try
            {
                string url = string.Format(PRODUCTAPI, GetServerIpPort());
                string result = string.Empty;
                result = HttpGet(url);

                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";
            }
        }

        public static string GetCertLib(string group, string line, string series)
        {
            try
            {

                // Example: group "A", line "B" and series "C" give
                // ...GetAllCertificateByDept?team=A&line=B&series=C; the group argument fills
                // team.
                string url = string.Format(CERTIFICATELIBAPI, GetServerIpPort(), group, line, series);

                Lgr.Debug("GetCertLib开始执行" + url);

                string result = string.Empty;
                result = HttpGet(url);

                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";
            }
        }

        public static string GetPersionalCert(string domainAccount)
        {
            try
            {
                string url = string.Format(PERSIONCERTAPI, GetServerIpPort(), domainAccount);

                string result = string.Empty;
                result = HttpGet(url);

                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";
            }
        }


        public static string GetCertByName(string certName)
        {
            try
            {
                string url = string.Format(CERTNAMEAPI, GetServerIpPort(), Uri.EscapeDataString(certName ?? string.Empty));
                string result = string.Empty;
                result = HttpGet(url);

                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";
            }
        }



        public static string GetServerIpPort()
        {
            XmlDocument endpointDom = new XmlDocument();

            Assembly thisExe = Assembly.GetExecutingAssembly();
            // Returns the cached value once it is set. If finding the address threw, the cache
            // stays empty, so the next call tries again.
            if (endIpPort != string.Empty)
            {
                return endIpPort;
            }
            // When the test file exists, its address is used with no connectivity test.
            if (File.Exists(testEndPointConfig))
            {

                endpointDom.Load(testEndPointConfig);
                endIpPort = endpointDom.SelectSingleNode(TESTADDRESSNODE).InnerText;

            }
            else
            {
                endpointDom.Load(thisExe.GetManifestResourceStream(
                    "Evlelia.DocumentSearch.Resources.Config.RegisterEndPointConfig.xml"));

                // Each address gets 8 ping attempts one second apart. An unreachable address
                // therefore costs about 8 seconds (seven sleeps plus eight 120 ms timeouts), and
                // both addresses together about 16 seconds before the fallback.
                int iWaitSeconds = 1;
                int iTestTimes = 8;
                if (TestNetConnected(endpointDom.
                    SelectSingleNode(PUBLICIPNODE).InnerText, iWaitSeconds, iTestTimes))
                {
                    endIpPort = endpointDom.SelectSingleNode(PUBLICIPNODE).InnerText;
                    Lgr.Info("CloudSync ServerIP: " + endIpPort);
                }
                else
                {
                    if (TestNetConnected(endpointDom.
                       SelectSingleNode(INTERALIPNODE).InnerText, iWaitSeconds, iTestTimes))

                    {
                        endIpPort = endpointDom.SelectSingleNode(INTERALIPNODE).InnerText;
                        Lgr.Info("CloudSync ServerIP: " + endIpPort);
                    }
                    else
                    {
                        // When neither address answers, the public address is still used, so the
                        // calls that follow fail at HTTP time rather than here.
                        endIpPort = endpointDom.SelectSingleNode(PUBLICIPNODE).InnerText;
                        Lgr.Info("ping不通内外网IP");
                    }
                }
            }
            return endIpPort;

        }
        /// <summary>
        /// Throws on a connection failure or a non-success status, because GetResponse raises
        /// WebException; the callers catch it. The body is decoded as UTF-8 whatever the response
        /// header says.
        /// </summary>
        public static string HttpGet(string url)
        {

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Accept = "text/html,application/xhtml+xml,*/*";
            request.ContentType = "application/json";
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return stream.ReadToEnd();
            }
        }

        /// <summary>
        /// Accepts only dotted decimal text. The first four parts must be non-empty and every part
        /// must parse as an integer from 0 to 255. A part such as 256, a value with ":port"
        /// appended, or a host name is rejected.
        /// </summary>
        static bool CheckIPAddr(string strIP)
        {
            if (string.IsNullOrEmpty(strIP))
            {
                return false;
            }

            int ipNumber = 0;
            string[] ipNumberArr = strIP.Split('.');
            if (ipNumberArr.Length < 4 ||
                string.IsNullOrEmpty(ipNumberArr[0]) ||
                string.IsNullOrEmpty(ipNumberArr[1]) ||
                string.IsNullOrEmpty(ipNumberArr[2]) ||
                string.IsNullOrEmpty(ipNumberArr[3]))
            {
                return false;
            }

            for (int ipNumberIndex = 0; ipNumberIndex < ipNumberArr.Length; ipNumberIndex++)
            {
                if (!int.TryParse(ipNumberArr[ipNumberIndex], out ipNumber) || ipNumber < 0 || ipNumber > 255)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Sends one ICMP echo with a 32-byte payload, fragmentation disallowed and a 120 ms
        /// timeout. Invalid addresses and ping exceptions both give false, so no exception leaves
        /// this method.
        /// </summary>
        static bool TestNetConnectivity(string strIP)
        {
            try
            {
                if (!CheckIPAddr(strIP))
                {
                    return false;
                }

                System.Net.NetworkInformation.Ping clsPing
                                    = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingOptions objPingOptions
                                        = new System.Net.NetworkInformation.PingOptions();
                objPingOptions.DontFragment = true;

                string strData = "create32bytesdatastotesttransmit";
                byte[] byteBuffer = Encoding.ASCII.GetBytes(strData);
                int intTimeout = 120;
                System.Net.NetworkInformation.PingReply objPingReply
                        = clsPing.Send(strIP, intTimeout, byteBuffer, objPingOptions);

                if (objPingReply.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Makes iTestTimes attempts in all: iTestTimes − 1 in the loop, each followed by a sleep
        /// on failure, then one last attempt with no sleep. With 8 this is 8 pings and 7 sleeps.
        /// </summary>
        private static bool TestNetConnected(string strIP, int waitSeconds, int iTestTimes)
        {
            for (int iIndex = 0; iIndex < iTestTimes - 1; iIndex++)
            {
                if (TestNetConnectivity(strIP))
                {
                    return true;
                }
                System.Threading.Thread.Sleep(waitSeconds * 1000);
            }

            return TestNetConnectivity(strIP);
        }
        /// <summary>
        /// Cached host part of every URL; empty means it has not been found yet.
        /// </summary>
        static string endIpPort = string.Empty;
    }

}
