/*
 * Kinds of the rows of the device-manage lists (ISelectable.ItemType/ItemTypeRoot) and the link
 * state a device row starts in.
 */
namespace Evlelia.Common.Modules.DeviceManage.Model.ListViewItem
{
    public enum NodeDeviceType
    {
        Folder,
        // the same folder row under the names 015 and 016 compare with
        文件夹 = Folder,
        Dir = Folder,
        Vf = 3,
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
