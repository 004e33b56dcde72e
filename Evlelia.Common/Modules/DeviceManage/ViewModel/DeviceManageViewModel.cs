/*
 * The device manager page (ModulePageType.Device): the areas of the local device tree with their
 * devices, adding/renaming/deleting areas and adding/editing/deleting devices, and the context menu
 * the modules export (IDeviceManageContextMenu). Selecting a device selects it alone, selecting an
 * area selects all its devices; the menu holds the entries that apply to that selection
 * (DeviceContextMenuFilter) and choosing one hands the selected devices to its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Modules.DeviceManage.Model;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight;
using log4net;

namespace Evlelia.Common.Modules.DeviceManage.ViewModel
{
    public class DeviceManageViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DeviceManageViewModel));

        private readonly INodeService _nodeService;
        private readonly IPlatDataService _platDataService;
        private readonly IValidateService _validateService;
        private readonly INotifyService _notifyService;
        private readonly IEnumerable<IDeviceManageContextMenu> _menuEntries;
        private object _selectedItem;

        public DeviceManageViewModel(INodeService nodeService, IPlatDataService platDataService, IValidateService validateService,
            INotifyService notifyService, IEnumerable<IDeviceManageContextMenu> menuEntries)
        {
            _nodeService = nodeService;
            _platDataService = platDataService;
            _validateService = validateService;
            _notifyService = notifyService;
            _menuEntries = menuEntries ?? Enumerable.Empty<IDeviceManageContextMenu>();
        }

        /// <summary>The root of the tree; the view shows its areas (ChildNodesReadonly).</summary>
        public Node GlobalNode
        {
            get { return _nodeService.GlobalNode; }
        }

        /// <summary>The selected area (Node) or device (Device).</summary>
        public object SelectedItem
        {
            get { return _selectedItem; }
            set { Set(() => SelectedItem, ref _selectedItem, value); }
        }

        public Node SelectedArea
        {
            get
            {
                var node = SelectedItem as Node;
                if (node != null) return node;
                var device = SelectedItem as Device;
                return device == null ? null : device.ParentNode;
            }
        }

        public List<Device> SelectedDevices
        {
            get
            {
                var device = SelectedItem as Device;
                if (device != null) return new List<Device> { device };
                var node = SelectedItem as Node;
                return node == null ? new List<Device>() : node.ChildDevicesReadonly.ToList();
            }
        }

        /// <summary>The module entries for the current selection, in menu order.</summary>
        public List<IDeviceManageContextMenu> MenuEntries
        {
            get { return DeviceContextMenuFilter.Filter(_menuEntries, SelectedDevices); }
        }

        public void RunEntry(IDeviceManageContextMenu entry)
        {
            Try(() => DeviceContextMenuFilter.Run(entry, SelectedDevices));
        }

        /// <summary>Double click on a device: the first entry for it that is triggered that way.</summary>
        public void RunDoubleClickEntry()
        {
            if (!(SelectedItem is Device)) return;
            IDeviceManageContextMenu entry = MenuEntries.FirstOrDefault(e => e.GetBusinessIsTriggerByDoubleClick());
            if (entry != null)
            {
                RunEntry(entry);
            }
        }

        public void AddArea(string name)
        {
            Try(() =>
            {
                SelectedItem = _nodeService.AddArea(name.Trim());
            });
        }

        public void RenameArea(string name)
        {
            Node area = SelectedArea;
            if (area == null) return;
            Try(() =>
            {
                _nodeService.RenameArea(area, name.Trim());
            });
        }

        public void DeleteArea()
        {
            Node area = SelectedArea;
            if (area == null || !_notifyService.ShowConfirm("确定删除局点“" + area.NodeName + "”及其下所有设备吗？")) return;
            Try(() =>
            {
                _nodeService.DeleteArea(area);
                SelectedItem = null;
            });
        }

        /// <summary>Stores the dialog's device under the selected area (new) or over itself (edited); false when refused.</summary>
        public bool SaveDevice(DeviceEditViewModel edit)
        {
            Node area = SelectedArea;
            if (area == null) return false;
            return Try(() =>
            {
                var batch = edit.ToBatch();
                _validateService.ValidateBatch(batch);
                if (edit.DeviceId == 0)
                {
                    _platDataService.AddDeviceBatch(area, batch);
                }
                else
                {
                    _platDataService.UpdateDeviceBatch(area, batch, area);
                }
            });
        }

        public void DeleteDevice()
        {
            var device = SelectedItem as Device;
            if (device == null || !_notifyService.ShowConfirm("确定删除设备“" + device.DeviceName + "”吗？")) return;
            Try(() =>
            {
                _platDataService.DeleteDevice(device);
                SelectedItem = null;
            });
        }

        private bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message);
            }
            return false;
        }
    }
}
