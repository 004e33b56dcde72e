/*
 * The device tree's context menu without WPF: which of the modules' IDeviceManageContextMenu
 * entries apply to the selected devices, and running the chosen one. A device is of one kind:
 * VCFC (IsVCFCDevice), else CAS (IsCASDevice), else new network (DeviceType.NewNet), else general;
 * an entry applies to it when its GetBusinessApplyTo* member of that kind says so. With more than
 * one device selected only entries that apply to several devices (GetBusinessIsApplyToMultipleDevices)
 * and to every selected device are kept. Entries come ordered by GetBusinessContextMenuOrder.
 */
using System.Collections.Generic;
using System.Linq;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Modules.DeviceManage.Model
{
    public static class DeviceContextMenuFilter
    {
        public static List<IDeviceManageContextMenu> Filter(IEnumerable<IDeviceManageContextMenu> entries, IList<Device> selected)
        {
            if (entries == null || selected == null || selected.Count == 0)
            {
                return new List<IDeviceManageContextMenu>();
            }
            return entries
                .Where(e => (selected.Count == 1 || e.GetBusinessIsApplyToMultipleDevices()) && selected.All(d => AppliesTo(e, d)))
                .OrderBy(e => e.GetBusinessContextMenuOrder())
                .ToList();
        }

        public static bool AppliesTo(IDeviceManageContextMenu entry, Device device)
        {
            if (device.IsVCFCDevice)
            {
                return entry.GetBusinessApplyToIsVCFC();
            }
            if (device.IsCASDevice)
            {
                return entry.GetBusinessApplyToIsCAS();
            }
            if (device.DeviceType == DeviceType.NewNet)
            {
                return entry.GetBusinessApplyToIsNewNet();
            }
            return entry.GetBusinessApplyToIsGeneral();
        }

        /// <summary>Calls the entry's handler with the selected devices.</summary>
        public static void Run(IDeviceManageContextMenu entry, IList<Device> selected)
        {
            DeviceContextMenuAction action = entry.GetBusinessContentMenuEventHandle();
            if (action != null)
            {
                action(selected.ToList());
            }
        }
    }
}
