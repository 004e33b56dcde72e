/*
 * What a device dialog hands to IValidateService and IPlatDataService: the device, the settings
 * of its protocol (one of COM/SSH/Telnet), its proxy hops and, when changed, the shared serial
 * line settings. Passwords are SecretHelper text.
 */
using System.Collections.Generic;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Model
{
    public class AddUpdateItemBatch
    {
        public AddUpdateItemBatch(string addUpdateMode, Device device, DeviceCOMCfg deviceCOM, DeviceSSHCfg deviceSSH,
            DeviceTelnetCfg deviceTelnet, List<DeviceProxyCfg> proxyCfg, GlobalCOMCfg globalComCfg)
        {
            AddUpdateMode = addUpdateMode;
            Device = device;
            DeviceCOM = deviceCOM;
            DeviceSSH = deviceSSH;
            DeviceTelnet = deviceTelnet;
            ProxyCfg = proxyCfg;
            GlobalComCfg = globalComCfg;
        }

        /// <summary>Every dialog passes empty or null.</summary>
        public string AddUpdateMode { get; private set; }
        public Device Device { get; private set; }
        public DeviceCOMCfg DeviceCOM { get; private set; }
        public DeviceSSHCfg DeviceSSH { get; private set; }
        public DeviceTelnetCfg DeviceTelnet { get; private set; }
        /// <summary>Null when the device has no proxy.</summary>
        public List<DeviceProxyCfg> ProxyCfg { get; private set; }
        /// <summary>Null when the shared serial settings are unchanged.</summary>
        public GlobalCOMCfg GlobalComCfg { get; private set; }
    }
}
