/*
 * Builds a client for the registration web service and chooses its address in a fixed order. An
 * address in a test XML file beside the executable wins. Otherwise an embedded endpoint config is
 * read, and its public IP and then its internal IP are pinged until one answers. The chosen IP and
 * port go into an http URL with a relative path taken from app settings. The client then gets a
 * basic HTTP binding with large quotas and ten-minute timeouts, and null is returned when neither
 * server answers.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Xml;
using Evlelia.CommonTools.CertificateQuery.RegisterServiceReference;
using log4net;

namespace Evlelia.CommonTools.CertificateQuery.Util
{
  public class WSHelper
  {
    private static readonly ILog Lgr = LogManager.GetLogger(typeof (WSHelper));
    /// <summary>
    /// XPath of the address node in the test file.
    /// </summary>
    private static string AddressNodeTest = "RegisterServer/Address";

    private static string testEndPointConfig = "TestRegister.xml";


    /// <summary>创建动态调用接口对象</summary>
    /// <returns></returns>
    public static EvleliaWSSoapClient CreateDynamicWebService()
    {
      EvleliaWSSoapClient wsObj = new EvleliaWSSoapClient();
      XmlDocument xmlDoc = new XmlDocument();
      string configFile = AppDomain.CurrentDomain.BaseDirectory + "\\" + testEndPointConfig;
      string strUri;
      EndpointAddress endPointAdd;
      string strPort;
      // The test file's address is used exactly as written, with no reachability check and no port
      // or path added.
      if (File.Exists(configFile))
      {
        xmlDoc.Load(configFile);
        endPointAdd = new EndpointAddress(xmlDoc.SelectSingleNode(AddressNodeTest).InnerText);
      }
      else
      {
        Assembly _assembly = Assembly.GetExecutingAssembly();
        xmlDoc.Load(_assembly.GetManifestResourceStream("Evlelia.CommonTools.CertificateQuery.Resources.Config.RegisterEndPointConfig.xml"));
        strPort = xmlDoc.SelectSingleNode(PortNode).InnerText.Trim();
        const int waitSecond = 1;
        const int testTimesC = 8;
        // In the worst case each server costs eight pings of up to 288 ms plus seven one-second
        // waits, about 9.3 seconds. An unreachable public IP therefore delays the internal attempt
        // by that much.
        if (TestNetConnected(xmlDoc.SelectSingleNode(PublicNode).InnerText, waitSecond, testTimesC))
        {
          strUri = xmlDoc.SelectSingleNode(PublicNode).InnerText;
        }
        else if (TestNetConnected(xmlDoc.SelectSingleNode(InnerNode).InnerText, waitSecond, testTimesC))
        {
          strUri = xmlDoc.SelectSingleNode(InnerNode).InnerText;
        }
        else
        {
          // This is the only null return. Callers must handle it when neither server answers.
          return null;
        }
        // The format puts the IP as host and the port after a colon, then adds the app-setting
        // path after the slash.
        string strAddress = string.Format(endPointAddressExtend, strUri, strPort);

        endPointAdd = new EndpointAddress(strAddress);
      }
      // Address and binding are set after construction, so they replace whatever endpoint the
      // client was constructed with.
      wsObj.Endpoint.Address = endPointAdd;
      BasicHttpBinding basicBinding = new BasicHttpBinding();

      // In buffered mode MaxBufferSize must equal MaxReceivedMessageSize, which is why both are
      // 65536000 bytes (62.5 MB).
      basicBinding.MaxReceivedMessageSize = 65536000;
      basicBinding.MaxBufferPoolSize = 52428800;
      basicBinding.MaxBufferSize = 65536000;
      basicBinding.OpenTimeout = new TimeSpan(0, 10, 0);
      basicBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
      basicBinding.SendTimeout = new TimeSpan(0, 10, 0);

      basicBinding.AllowCookies = false;
      basicBinding.BypassProxyOnLocal = false;
      basicBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
      basicBinding.MessageEncoding = WSMessageEncoding.Text;
      basicBinding.TextEncoding = Encoding.UTF8;
      basicBinding.TransferMode = TransferMode.Buffered;
      basicBinding.UseDefaultWebProxy = true;
      basicBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;

      basicBinding.ReaderQuotas.MaxStringContentLength = 81920000;
      basicBinding.ReaderQuotas.MaxArrayLength = 16384000;
      basicBinding.ReaderQuotas.MaxBytesPerRead = 819200;
      basicBinding.ReaderQuotas.MaxNameTableCharCount = 1638400;
      basicBinding.ReaderQuotas.MaxDepth = 32;

      wsObj.Endpoint.Binding = basicBinding;
      return wsObj;
    }

    private static readonly string PortNode = "RegisterServer/Port";
    private static readonly string InnerNode = "RegisterServer/InteralIP";
    private static readonly string PublicNode = "RegisterServer/PublicIP";
    /// <summary>
    /// Read once by the static initializer. If the app setting is missing, Concat treats null as
    /// empty and the address ends at the slash.
    /// </summary>
    private static string endPointAddressExtend = string.Concat("http://{0}:{1}/", ConfigurationManager.AppSettings["WSRelativePath_Beta1"]);


    /// <summary>测试网络连接</summary>
    /// <param name="strIP">url</param>
    /// <param name="waitSeconds">每次连接失败后的等待时间（单位秒）</param>
    /// <param name="iTestTimes">尝试测试的次数</param>
    /// <returns>成功连接则返回true，否则返回false</returns>
    private static bool TestNetConnected(string strIP, int waitSeconds, int iTestTimes)
    {
      // The loop makes iTestTimes - 1 attempts, each followed by a sleep after a failure, and then
      // one final attempt without a sleep. With 8 that gives 8 pings and 7 waits. A count of 1 or
      // less still pings once.
      for (int i = 0; i < iTestTimes - 1; i++)
      {
        if (TestNetConnectivity(strIP))
        {
          return true;
        }
        System.Threading.Thread.Sleep(waitSeconds * 1000);
      }
      return TestNetConnectivity(strIP);
    }

    /// <summary>测试当前用户网络连接是否连通</summary>
    /// <param name="strIP">测试IP地址</param>
    /// <returns></returns>
    private static Boolean TestNetConnectivity(string strIP)
    {
      try
      {
        // Only dotted-quad literals pass this check, so a host name in the config counts as
        // unreachable and is never pinged.
        if (!CheckIPAddr(strIP))
        {
          return false;
        }
        using (Ping pingSender = new Ping())
        {

        PingOptions options = new PingOptions();

        // Use the default Ttl value which is 128,
        // but change the fragmentation behavior.
        options.DontFragment = true;

        // Create a buffer of 32 bytes of data to be transmitted.
        string data = "create32bytesdatastotesttransmit";
        byte[] buffer = Encoding.ASCII.GetBytes(data);
        // The timeout is in milliseconds.
        int timeout = 288;
        PingReply reply = pingSender.Send(strIP, timeout, buffer, options);
        // Any reply status other than Success returns false. Exceptions are logged and also return
        // false.
        return reply.Status == IPStatus.Success;
        }
      }
      catch (Exception ex)
      {
        Lgr.Error(ex);
        return false;
      }
    }

    private static bool CheckIPAddr(string strIP)
    {
      if (string.IsNullOrEmpty(strIP))
      {
        return false;
      }
      int iTemp = 0;
      string[] ipRange = strIP.Split(new[] {'.'});
      // Fewer than four parts, or an empty part among the first four, fails the check.
      if (ipRange.Length < 4 || string.IsNullOrEmpty(ipRange[0]) || string.IsNullOrEmpty(ipRange[1]) ||
          string.IsNullOrEmpty(ipRange[2]) || string.IsNullOrEmpty(ipRange[3]))
      {
        return false;
      }

      for (int i = 0; i < ipRange.Length; i++)
      {
        // Each part must parse as an integer from 0 to 255. For example, a part of 300 fails the
        // range test and a part like x fails parsing.
        if (!int.TryParse(ipRange[i], out iTemp) || iTemp < 0 || iTemp > 255)
        {
          return false;
        }
      }
      return true;
    }
  }
}
