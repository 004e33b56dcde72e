/*
 * Helpers on the device model: the list-row kind of a device type (the device-manage lists show
 * switches, routers, wireless and security devices each with their own kind; the other types as
 * Other), and the area questions the context-menu handlers ask of a device.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;

namespace Evlelia.Common.Model.Extensions
{
    public static class ModelExtensions
    {
        public static NodeDeviceType ToNodeDeviceType(this DeviceType type)
        {
            switch (type)
            {
                case DeviceType.Switch:
                    return NodeDeviceType.Switch;
                case DeviceType.Route:
                    return NodeDeviceType.Route;
                case DeviceType.Wlan:
                    return NodeDeviceType.Wlan;
                case DeviceType.Security:
                    return NodeDeviceType.Security;
                default:
                    return NodeDeviceType.Other;
            }
        }

        public static bool IsChildOfCurArea(Device device)
        {
            return device.IsChildOfCurArea();
        }

        public static Node ParentAreaNode(Device device)
        {
            return device.ParentAreaNode();
        }
    }
}
