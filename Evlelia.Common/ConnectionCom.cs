/*
 * Connection settings as the device jobs use them: a device's serial line (its port with the
 * shared line settings) and one proxy hop as stored (password as SecretHelper text).
 */
using System.IO.Ports;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Services;

namespace Evlelia.Common
{
    public class ConnectionCom
    {
        public ConnectionCom(string port, GlobalCOMCfg global)
        {
            Port = port;
            BaudRate = (int)global.Baudrate;
            Parity = (Parity)global.Parity;
            DataBits = global.Databits;
            StopBits = Mapper.MapComStopBitsStringToEnum(global.Stopbits);
        }

        public string Port { get; private set; }
        public int BaudRate { get; private set; }
        public Parity Parity { get; private set; }
        public int DataBits { get; private set; }
        public StopBits StopBits { get; private set; }
    }

    public class DeviceProxyCfg
    {
        /// <summary>1 for the first hop, then 2, 3 ...</summary>
        public int ProxyLevel { get; set; }
        /// <summary>Mapper.ToShort(ProxyType).</summary>
        public short ProxyType { get; set; }
        /// <summary>Mapper.ToShort(ProxyLoginMode).</summary>
        public short LoginMode { get; set; }
        public string IP { get; set; }
        public long Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>The serial line settings shared by all devices, as stored.</summary>
    public static class ConnectionGlobalCom
    {
        public static GlobalCOMCfg GlobalCom
        {
            get { return PlatDatabase.ReadGlobalCom(); }
        }
    }
}
