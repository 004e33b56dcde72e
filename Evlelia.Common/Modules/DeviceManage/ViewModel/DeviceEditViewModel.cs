/*
 * The device dialog of the device manager: name, address and one way in (Telnet, SSH or a serial
 * port) with its login. ToBatch gives what IValidateService/IPlatDataService take; passwords are
 * stored as SecretHelper text.
 */
using System.Collections.Generic;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;

namespace Evlelia.Common.Modules.DeviceManage.ViewModel
{
    public class DeviceEditViewModel
    {
        public DeviceEditViewModel()
        {
            // The offered ways in, in dialog order; a new device starts as Telnet on port 23.
            ConnectionTypes = new List<ConnectionType> { ConnectionType.Telnet, ConnectionType.SSH, ConnectionType.Com };
            ComPorts = Helper.AvailableComPorts;
            ConnectionType = ConnectionType.Telnet;
            Port = 23;
        }

        /// <summary>The dialog filled from a stored device (for editing it).</summary>
        public DeviceEditViewModel(Device device) : this()
        {
            // The stored id is sent back by ToBatch; 0, the default left by the other constructor,
            // is what SaveDevice reads as a new device.
            DeviceId = device.DeviceID;
            DeviceName = device.DeviceName;
            IP = device.IP;
            ConnectionType = device.ConnectionType;
            IsVCFCDevice = device.IsVCFCDevice;
            IsCASDevice = device.IsCASDevice;
            if (device.TelnetCfg != null)
            {
                Port = device.TelnetCfg.Port;
                UserName = device.TelnetCfg.UserName;
                _storedPassword = device.TelnetCfg.Password;
            }
            // When more than one config is present, the later one wins: SSH over Telnet for port,
            // user name and password.
            if (device.SshCfg != null)
            {
                Port = device.SshCfg.Port;
                UserName = device.SshCfg.UserName;
                _storedPassword = device.SshCfg.Password;
            }
            // A serial device has no port number here, so Port keeps 23 unless a Telnet or SSH
            // config set it.
            if (device.ComCfg != null)
            {
                ComPort = device.ComCfg.Port;
            }
        }

        /// <summary>
        /// Kept in the stored SecretHelper form; ToBatch reuses it as it is when no new password is
        /// typed.
        /// </summary>
        private readonly string _storedPassword;

        public List<ConnectionType> ConnectionTypes { get; private set; }
        public string[] ComPorts { get; private set; }

        public long DeviceId { get; private set; }
        public string DeviceName { get; set; }
        public string IP { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public long Port { get; set; }
        public string ComPort { get; set; }
        public string UserName { get; set; }
        /// <summary>Plain text from the dialog; left empty when editing, the stored password stays.</summary>
        public string Password { get; set; }
        public bool IsVCFCDevice { get; set; }
        public bool IsCASDevice { get; set; }

        public AddUpdateItemBatch ToBatch()
        {
            var device = new Device
            {
                DeviceID = DeviceId,
                DeviceName = (DeviceName ?? string.Empty).Trim(),
                IP = (IP ?? string.Empty).Trim(),
                LoginMode = ConnectionType.ToShort(),
                IsVCFCDevice = IsVCFCDevice,
                IsCASDevice = IsCASDevice
            };
            // For example, editing with an empty password field keeps the stored text, typing abc
            // stores SecretHelper.EncryptPasswordStr("abc"), and a new device with nothing typed
            // gets an empty string.
            string password = string.IsNullOrEmpty(Password) ? (_storedPassword ?? string.Empty) : SecretHelper.EncryptPasswordStr(Password);
            DeviceTelnetCfg telnet = null;
            DeviceSSHCfg ssh = null;
            DeviceCOMCfg com = null;
            // Only the config of the chosen way in is built; the other two go out as null.
            if (ConnectionType == ConnectionType.Com)
            {
                com = new DeviceCOMCfg { Port = ComPort };
            }
            else if (ConnectionType == ConnectionType.SSH)
            {
                ssh = new DeviceSSHCfg { Port = Port, UserName = UserName, Password = password, AdminPassword = string.Empty };
            }
            else
            {
                // Any connection type other than Com and SSH is stored as Telnet.
                telnet = new DeviceTelnetCfg { Port = Port, UserName = UserName, Password = password, AdminPassword = string.Empty };
            }
            // The device always goes out with an empty proxy list.
            return new AddUpdateItemBatch(string.Empty, device, com, ssh, telnet, new List<DeviceProxyCfg>(), null);
        }
    }
}
