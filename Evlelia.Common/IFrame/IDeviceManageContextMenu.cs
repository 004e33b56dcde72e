/*
 * A module's entry in the device tree's context menu ([Export(typeof(IDeviceManageContextMenu))]):
 * its text, icon, shortcut, order, group, kind, which devices it applies to, and the action run
 * on the selected devices.
 */
using System.Collections.Generic;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.IFrame
{
    /// <summary>Runs a context-menu entry on the selected devices.</summary>
    public delegate void DeviceContextMenuAction(List<Device> devs);

    public enum DeviceContextMenuType
    {
        MenuItem,
        DeviceGeneral,
        DeviceManageContextMenu,
        BatchManage,
        Multi,
        Edit,
        Task,
        Diagnose,
        Diagnostic,
        LogDownload,
        SecCheck,
        TechAnno,
        ChipLossAnalysis,
        CASAutomaticInspection,
        CASConfigureCheck,
        SwitchInfoQuickCollection
    }

    public interface IDeviceManageContextMenu
    {
        string GetBusinessContentMenuName();
        string GetBusinessContentMenuIconUrl();
        string GetBusinessContentMenuShortcutKey();
        int GetBusinessContextMenuOrder();
        DeviceContextMenuAction GetBusinessContentMenuEventHandle();
        DeviceContextMenuType GetBusinessContextMenuType();
        bool GetBusinessIsApplyToMultipleDevices();
        bool GetBusinessIsTriggerByDoubleClick();
        string GetBusinessGroupName();
        bool GetBusinessApplyToIsGeneral();
        bool GetBusinessApplyToIsVCFC();
        bool GetBusinessApplyToIsNewNet();
        bool GetBusinessApplyToIsCAS();
    }
}
