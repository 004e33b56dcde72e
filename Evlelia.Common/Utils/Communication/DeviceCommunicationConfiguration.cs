/*
 * Settings NewDeviceCommunication logs in with: how the device is reached (telnet, ssh or a COM
 * port), its account, the serial line settings, the FTP server on this PC the device uses for
 * FTP_Get/FTP_Put, and the proxy hops logged into first (level 1 first).
 */
namespace Evlelia.Common.Utils.Communication
{
    public class DeviceCommunicationConfiguration
    {
        /// <summary>"telnet", "ssh", or "com" (also the COM port name itself, e.g. "com1").</summary>
        public string Mode { get; set; }
        /// <summary>TCP port, or the COM port name for a serial line.</summary>
        public string Port { get; set; }
        public string Ip { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FtpIp { get; set; }
        public string FtpPort { get; set; }
        public string BaudRate { get; set; }
        public string Parity { get; set; }
        public string DataBits { get; set; }
        public string StopBits { get; set; }

        public void SetLoginDeviceConfig(string port, string mode)
        {
            SetLoginDeviceConfig(port, mode, null, null, null, null, null);
        }

        public void SetLoginDeviceConfig(string port, string mode, string ip, string userName, string password)
        {
            SetLoginDeviceConfig(port, mode, ip, userName, password, null, null);
        }

        public void SetLoginDeviceConfig(string port, string mode, string ip, string userName, string password, string ftpIp, string ftpPort)
        {
            Port = port;
            Mode = mode;
            Ip = ip;
            UserName = userName;
            Password = password;
            FtpIp = ftpIp;
            FtpPort = ftpPort;
        }

        public void SetComConfig(string baudRate, string parity, string dataBits, string stopBits)
        {
            BaudRate = baudRate;
            Parity = parity;
            DataBits = dataBits;
            StopBits = stopBits;
        }

        internal bool IsSerial
        {
            get { return Mode != null && Mode.Trim().StartsWith("com", System.StringComparison.OrdinalIgnoreCase); }
        }
    }

    /// <summary>One proxy hop: "telnet"/"ssh", address, account, and whether it is a device or a Linux host.</summary>
    public class ProxyConfiguration
    {
        public int Level { get; set; }
        public string Mode { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>"Device" or "Linux" (ProxyType).</summary>
        public string Type { get; set; }
    }

    public class DeviceCommunicationProxyConfiguration
    {
        /// <summary>The hops in the order they are passed.</summary>
        public ProxyConfiguration[] ProxyArr { get; set; }

        public void SetProxyNumber(int count)
        {
            ProxyArr = new ProxyConfiguration[count];
        }

        /// <summary>Fills hop number level (1 = first hop).</summary>
        public void SetProxyConfig(int level, string mode, string ip, string port, string userName, string password, string type)
        {
            ProxyArr[level - 1] = new ProxyConfiguration
            {
                Level = level, Mode = mode, Ip = ip, Port = port, UserName = userName, Password = password, Type = type
            };
        }
    }
}
