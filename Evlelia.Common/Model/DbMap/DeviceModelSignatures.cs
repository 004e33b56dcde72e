/*
 * Minimal declarations of two device-model types (work package WP3, issue 4) so that the WP2
 * contracts naming them compile: the area-tree node (messages, IShareDataService) and the device
 * (DeviceContextMenuAction). Their members belong to the device model and are added there.
 */
namespace Evlelia.Common.Model.DbMap
{
    /// <summary>A node of the work-site/area tree.</summary>
    public partial class Node
    {
    }

    /// <summary>A managed network device.</summary>
    public partial class Device
    {
    }
}
