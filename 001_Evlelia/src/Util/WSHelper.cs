/*
 * Builds the client of the register web service (EvleliaWS). The address comes from TestRegister.xml
 * beside the program (RegisterServer/Address, used as written) when that file exists; otherwise
 * from the embedded RegisterEndPointConfig.xml: its public IP, else its internal IP, whichever answers
 * a ping first, with its port and the app setting WSRelativePath_Beta1. Null when neither answers.
 * (Same rules as the register-service helpers of the certificate and cloud chart modules.)
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using Evlelia.RegisterServiceReference;
using log4net;

namespace Evlelia.Util
{
    public class WSHelper
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(WSHelper));

        public static EvleliaWSSoapClient CreateDynamicWebService()
        {
            XmlDocument xmlDoc = new XmlDocument();
            string testFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestRegister.xml");
            string address;
            if (File.Exists(testFile))
            {
                xmlDoc.Load(testFile);
                address = xmlDoc.SelectSingleNode("RegisterServer/Address").InnerText;
            }
            else
            {
                xmlDoc.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.Resources.Config.RegisterEndPointConfig.xml"));
                string port = xmlDoc.SelectSingleNode("RegisterServer/Port").InnerText.Trim();
                string ip = xmlDoc.SelectSingleNode("RegisterServer/PublicIP").InnerText.Trim();
                if (!TestNetConnected(ip, 1, 8))
                {
                    ip = xmlDoc.SelectSingleNode("RegisterServer/InteralIP").InnerText.Trim();
                    if (!TestNetConnected(ip, 1, 8))
                    {
                        return null;
                    }
                }
                address = string.Format("http://{0}:{1}/", ip, port) + ConfigurationManager.AppSettings["WSRelativePath_Beta1"];
            }

            BasicHttpBinding binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 65536000,
                MaxBufferPoolSize = 52428800,
                MaxBufferSize = 65536000,
                OpenTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(10),
                SendTimeout = TimeSpan.FromMinutes(10),
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                TransferMode = TransferMode.Buffered,
                UseDefaultWebProxy = true,
            };
            binding.ReaderQuotas.MaxStringContentLength = 81920000;
            binding.ReaderQuotas.MaxArrayLength = 16384000;
            return new EvleliaWSSoapClient(binding, new EndpointAddress(address));
        }

        /// <summary>Pings strIP up to iTestTimes times, waiting waitSeconds after each failure.</summary>
        private static bool TestNetConnected(string strIP, int waitSeconds, int iTestTimes)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(strIP, out ip) || strIP.Split('.').Length != 4)
            {
                return false;
            }
            for (int i = 0; i < iTestTimes; i++)
            {
                try
                {
                    using (Ping ping = new Ping())
                    {
                        if (ping.Send(ip, 288).Status == IPStatus.Success)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
                if (i < iTestTimes - 1)
                {
                    Thread.Sleep(waitSeconds * 1000);
                }
            }
            return false;
        }
    }
}
