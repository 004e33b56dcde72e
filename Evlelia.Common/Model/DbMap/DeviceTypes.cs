/*
 * Enums and settings records of the device model: what a device is, what a tree node is, the
 * proxy kinds, and the per-protocol settings the device dialogs hand to IPlatDataService
 * (passwords in them are SecretHelper text, as the dialogs encrypt them).
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Evlelia.Common.Model.DbMap
{
    public enum DeviceType : short
    {
        Other = 0,
        Switch = 1,
        Route = 2,
        Wlan = 3,
        Security = 4,
        NewNet = 5,
        Mips64 = 6,
        MSC = 7,
        NGN = 8,
        VSOFTSW = 9,
        NFV = 10,
        RMAC = 11
    }

    /// <summary>Kind of a node of the area tree.</summary>
    public enum NodeType : short
    {
        /// <summary>The one root that holds all areas.</summary>
        Global = 0,
        /// <summary>A work site (局点).</summary>
        Area = 1
    }

    /// <summary>Values of Device.DeviceTechAnnoCheckState.</summary>
    public enum DeviceTechAnnoCheckStateEnum
    {
        NotCheck = 0,
        Checking = 1
    }

    /// <summary>Protocol a proxy hop is logged into with.</summary>
    public enum ProxyLoginMode : short
    {
        Telnet = 0,
        Ssh = 1
    }

    /// <summary>What a proxy hop is: a network device or a server (Linux) shell.</summary>
    public enum ProxyType : short
    {
        Device = 0,
        Linux = 1
    }

    public class DeviceTelnetCfg
    {
        public string UserName { get; set; }
        public long Port { get; set; }
        public string Password { get; set; }
        public string AdminPassword { get; set; }
    }

    public class DeviceSSHCfg
    {
        public string UserName { get; set; }
        public long Port { get; set; }
        public string Password { get; set; }
        public string AdminPassword { get; set; }
    }

    public class DeviceCOMCfg
    {
        /// <summary>Serial port name, e.g. COM1.</summary>
        public string Port { get; set; }
    }

    /// <summary>The serial line settings shared by all devices (one row of the database).</summary>
    public class GlobalCOMCfg
    {
        public long Baudrate { get; set; }
        public short Databits { get; set; }
        /// <summary>Mapper.ToShort(Parity).</summary>
        public short Parity { get; set; }
        /// <summary>Text of Mapper.ComStopBits: 1, 1.5 or 2.</summary>
        public string Stopbits { get; set; }
    }

    /// <summary>One proxy row being edited in the proxies dialog (password as typed).</summary>
    public class DeviceProxyObsr : INotifyPropertyChanged
    {
        private int _proxyLevel;
        private string _userName;
        private string _password;
        private string _ipAddress;
        private long _port;
        private short _loginMode;
        private short _proxyType;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ProxyLevel { get { return _proxyLevel; } set { _proxyLevel = value; OnChanged("ProxyLevel"); } }
        public string UserName { get { return _userName; } set { _userName = value; OnChanged("UserName"); } }
        public string Password { get { return _password; } set { _password = value; OnChanged("Password"); } }
        public string IpAddress { get { return _ipAddress; } set { _ipAddress = value; OnChanged("IpAddress"); } }
        public long Port { get { return _port; } set { _port = value; OnChanged("Port"); } }
        public short LoginMode { get { return _loginMode; } set { _loginMode = value; OnChanged("LoginMode"); } }
        public short ProxyType { get { return _proxyType; } set { _proxyType = value; OnChanged("ProxyType"); } }

        private void OnChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>Orders proxies by level (the first hop first).</summary>
    public class DeviceProxyCompaer : IComparer<DeviceProxy>
    {
        public int Compare(DeviceProxy x, DeviceProxy y)
        {
            return x.ProxyLevel.CompareTo(y.ProxyLevel);
        }
    }
}
