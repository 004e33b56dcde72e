using System.Collections.Generic;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Services.Inerfaces
{
    /// <summary>Checks of user input; each throws an EvleliaException with the reason when the input is invalid.</summary>
    public interface IValidateService
    {
        /// <summary>4 to 16 Chinese or English letters.</summary>
        void ValidateName(string name);
        void ValidateEmailAddress(string emailAddress);
        /// <summary>Dotted IPv4 address.</summary>
        void ValidateIpAddress(string ipAddress);

        /// <summary>The device of a batch: a name, and an address (optional for a serial device).</summary>
        void ValidateBatch(AddUpdateItemBatch batch);
        /// <summary>As ValidateBatch(batch); with validateConfigs also the settings of the device's protocol and its proxies.</summary>
        void ValidateBatch(AddUpdateItemBatch batch, string addUpdateMode, bool validateConfigs);
        void ValidateSsh(DeviceSSHCfg ssh);
        void ValidateTelnet(DeviceTelnetCfg telnet);
        void ValidateCom(DeviceCOMCfg com);
        /// <summary>Each hop: a level from 1 on (no level twice), an address and a port.</summary>
        void ValidateProxies(IEnumerable<DeviceProxyCfg> proxies);
    }
}
