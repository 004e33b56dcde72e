/*
 * A managed network device: one row of the local database (PlatDatabase) with its connection
 * settings, or a temporary device a job makes from a dialog (id -20, not stored). The row fields
 * (DeviceID, NodeID, IP, LoginMode, ProxyEnabled, AdminAccessEnabled) are what the dialogs fill
 * for IPlatDataService; the jobs read the same values as DeviceId, DeviceAddress, IsProxyEnable,
 * IsAdminAccessEnable, ConnectionType and the Connection*() settings. Passwords stay SecretHelper
 * text here; ConnectionTelnet/ConnectionSsh/DeviceProxy give them in plain text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils.Secret;

namespace Evlelia.Common.Model.DbMap
{
    public partial class Device : INotifyPropertyChanged
    {
        public enum DeviceLinkStateEnum
        {
            LinkCheckFailed = 1
        }

        private string _deviceName;
        private int _deviceLinkState;
        private string _deviceLinkStateDescription;
        private string _deviceTechAnnoType;
        private string _deviceTechAnnoVersion;
        private bool _isTechAnnoCheck;

        internal DeviceTelnetCfg TelnetCfg;
        internal DeviceSSHCfg SshCfg;
        internal DeviceCOMCfg ComCfg;
        internal List<DeviceProxy> Proxies;

        public event PropertyChangedEventHandler PropertyChanged;

        public Device()
        {
            ModifyTime = DateTime.Now;
            DeviceType = DeviceType.Other;
        }

        public Device(long deviceId, long nodeId, string deviceName, string ip, short loginMode, bool proxyEnabled,
            bool adminAccessEnabled, DateTime modifyTime, DeviceType deviceType, bool isVCFCDevice, bool isCASDevice)
        {
            DeviceID = deviceId;
            NodeID = nodeId;
            _deviceName = deviceName;
            IP = ip;
            LoginMode = loginMode;
            ProxyEnabled = proxyEnabled;
            AdminAccessEnabled = adminAccessEnabled;
            ModifyTime = modifyTime;
            DeviceType = deviceType;
            IsVCFCDevice = isVCFCDevice;
            IsCASDevice = isCASDevice;
        }

        /// <summary>deviceType as its stored number (see DeviceType).</summary>
        public Device(long deviceId, long nodeId, string deviceName, string ip, short loginMode, bool proxyEnabled,
            bool adminAccessEnabled, DateTime modifyTime, short deviceType, bool isVCFCDevice, bool isCASDevice)
            : this(deviceId, nodeId, deviceName, ip, loginMode, proxyEnabled, adminAccessEnabled, modifyTime, (DeviceType)deviceType, isVCFCDevice, isCASDevice)
        {
        }

        // Stored fields, as the dialogs fill them.
        public long DeviceID { get; set; }
        public long NodeID { get; set; }
        public string IP { get; set; }
        /// <summary>Mapper.ToShort(ConnectionType).</summary>
        public short LoginMode { get; set; }
        public bool ProxyEnabled { get; set; }
        public bool AdminAccessEnabled { get; set; }
        public DateTime ModifyTime { get; set; }
        public DeviceType DeviceType { get; set; }
        public bool IsVCFCDevice { get; set; }
        public bool IsCASDevice { get; set; }
        /// <summary>Made by a job from a dialog, not kept in the tree.</summary>
        public bool IsTempDevice { get; set; }

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; OnChanged("DeviceName"); OnChanged("CompositeName"); }
        }

        // The same values as the jobs read them.
        public int DeviceId { get { return (int)DeviceID; } }
        public long NodeId { get { return NodeID; } }
        public string DeviceAddress { get { return IP; } }
        public bool IsProxyEnable { get { return ProxyEnabled; } }
        public bool IsAdminAccessEnable { get { return AdminAccessEnabled; } }
        public ConnectionType ConnectionType { get { return Mapper.MapConnectionTypeShortToEnum(LoginMode); } }

        /// <summary>Name(address), or Name(serial port) for a serial device without address.</summary>
        public string CompositeName
        {
            get
            {
                string where = IP;
                if (string.IsNullOrWhiteSpace(where) && ComCfg != null)
                {
                    where = ComCfg.Port;
                }
                return string.Format("{0}({1})", DeviceName, where);
            }
        }

        /// <summary>The area-tree node holding the device (null for a temporary device).</summary>
        public Node ParentNode { get; internal set; }

        public int DeviceLinkState
        {
            get { return _deviceLinkState; }
            set { _deviceLinkState = value; OnChanged("DeviceLinkState"); }
        }

        public string DeviceLinkStateDescription
        {
            get { return _deviceLinkStateDescription; }
            set { _deviceLinkStateDescription = value; OnChanged("DeviceLinkStateDescription"); }
        }

        public string DeviceTechAnnoType
        {
            get { return _deviceTechAnnoType; }
            set { _deviceTechAnnoType = value; OnChanged("DeviceTechAnnoType"); }
        }

        public string DeviceTechAnnoVersion
        {
            get { return _deviceTechAnnoVersion; }
            set { _deviceTechAnnoVersion = value; OnChanged("DeviceTechAnnoVersion"); }
        }

        public bool IsTechAnnoCheck
        {
            get { return _isTechAnnoCheck; }
            set { _isTechAnnoCheck = value; OnChanged("IsTechAnnoCheck"); }
        }

        /// <summary>State of the technical-announcement check (0: not checked).</summary>
        public int DeviceTechAnnoCheckState { get; internal set; }

        /// <summary>The serial line (the device's port with the shared line settings); null when it has no serial settings.</summary>
        public ConnectionCom ConnectionCom()
        {
            return ComCfg == null ? null : new ConnectionCom(ComCfg.Port, PlatDatabase.ReadGlobalCom());
        }

        public ConnectionTelnet ConnectionTelnet()
        {
            return TelnetCfg == null ? null : new ConnectionTelnet(TelnetCfg);
        }

        public ConnectionSsh ConnectionSsh()
        {
            return SshCfg == null ? null : new ConnectionSsh(SshCfg);
        }

        /// <summary>The proxy hops by level; null when it has none.</summary>
        public List<DeviceProxy> DeviceProxies()
        {
            return Proxies == null || Proxies.Count == 0 ? null : Proxies.OrderBy(p => p.ProxyLevel).ToList();
        }

        /// <summary>The device's folder for reports and downloaded files (created when missing).</summary>
        public string DataDirectory()
        {
            string parent = ParentNode != null ? ParentNode.DataDirectory() : PlatDatabase.DataRoot;
            string dir = Path.Combine(parent, PlatDatabase.SafeFileName(CompositeName));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The area (work site) the device is kept under; null for a temporary device.</summary>
        public Node ParentAreaNode()
        {
            Node node = ParentNode;
            while (node != null && node.NodeType != NodeType.Area)
            {
                node = node.ParentNode;
            }
            return node;
        }

        /// <summary>Whether the device lies in the current work site (a temporary device always does).</summary>
        public bool IsChildOfCurArea()
        {
            Node area = ParentAreaNode();
            return area == null || area == new ShareDataService().CurAreaNode;
        }

        /// <summary>The device type as shown in the lists.</summary>
        public string Desc()
        {
            return Mapper.ToStringEx(DeviceType);
        }

        private void OnChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
