/*
 * Settings DeviceCommuniaction reads when it builds the ZALMETIX_CONN_Login and FTP_Login calls:
 * the connection to the device, and the proxy hops in front of it.
 */
namespace Evlelia.DeviceCommuniactionModule
{
    /// <summary>
    /// 设备通信配置信息: mode is "ssh", "telnet" or "com"; the serial values are used for "com".
    /// </summary>
    public class DeviceCommuniactionConfig
    {
        public string Mode { get; set; }
        public string BaudRate { get; set; }
        public string Parity { get; set; }
        public string DataBits { get; set; }
        public string StopBits { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>FTP server (on this PC) the device logs in to for FTP_Get/FTP_Put.</summary>
        public string FtpIp { get; set; }
        public string FtpPort { get; set; }
        public string FtpUser { get; set; }
        public string FtpPassword { get; set; }
    }

    /// <summary>
    /// One proxy hop: how and where to log in before going on to the next hop or the device.
    /// </summary>
    public class ProxyConfig
    {
        public string proxyMode;
        public string proxyIp;
        public string proxyPort;
        public string proxyUser;
        public string proxyPass;
        public string proxytype;
    }

    /// <summary>
    /// 设备通信的代理配置信息: the hops in the order they are passed.
    /// </summary>
    public class DeviceCommuniactionProxyConfig
    {
        public ProxyConfig[] ProxyArr { get; set; }
    }
}
