/*
 * A device as a resource. A device is reached by its IP address or, on a serial connection, by
 * its COM port: two holds on devices (or ports, ResDeviceCom) with the same address or the same
 * port are holds on the same resource ("相同IP地址或相同COM口连接的设备").
 */
using System;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Common.Model.Res
{
    public class ResDevice : ResBase
    {
        internal const int DeviceResourceType = 1;

        public ResDevice(Device device, object token, ResUsageType usageType, string usageDesc)
            : base(device, token, usageType, usageDesc)
        {
            ResourceType = DeviceResourceType;
        }

        protected ResDevice(string comPort, object token, ResUsageType usageType, string usageDesc)
            : base(comPort, token, usageType, usageDesc)
        {
            ResourceType = DeviceResourceType;
        }

        public override bool CompareToSpecialized(ResBase cmpRes)
        {
            string key = Key(this);
            return key != null && string.Equals(key, Key(cmpRes), StringComparison.OrdinalIgnoreCase);
        }

        private static string Key(ResBase res)
        {
            var port = res.ResourceContent as string;
            if (port != null)
            {
                return "COM:" + port.Trim();
            }
            var device = res.ResourceContent as Device;
            if (device == null)
            {
                return null;
            }
            if (device.ConnectionType == ConnectionType.Com && device.ComCfg != null && !string.IsNullOrWhiteSpace(device.ComCfg.Port))
            {
                return "COM:" + device.ComCfg.Port.Trim();
            }
            return string.IsNullOrWhiteSpace(device.DeviceAddress) ? "ID:" + device.DeviceID : "IP:" + device.DeviceAddress.Trim();
        }
    }

    /// <summary>A serial port (e.g. a temporary device's COM port) as a resource.</summary>
    public class ResDeviceCom : ResDevice
    {
        public ResDeviceCom(string comPort, object token, ResUsageType usageType, string usageDesc)
            : base(comPort, token, usageType, usageDesc)
        {
        }
    }
}
