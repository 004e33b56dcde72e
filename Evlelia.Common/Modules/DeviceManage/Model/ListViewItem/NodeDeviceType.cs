/*
 * Kinds of the rows of the device-manage lists (ISelectable.ItemType/ItemTypeRoot) and the link
 * state a device row starts in.
 */
namespace Evlelia.Common.Modules.DeviceManage.Model.ListViewItem
{
    public enum NodeDeviceType
    {
        Folder,
        文件夹,
        Dir,
        Vf,
        Custom,
        Switch,
        Route,
        Wlan,
        Security,
        Other
    }

    public enum NodeDeviceTypeRoot
    {
        NodeRoot,
        NodeDevTreeRoot,
        MyRoot,
        SharedRoot,
        Device
    }

    public enum LinkState
    {
        LinkUnconnect = 0
    }
}
