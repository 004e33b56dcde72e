/*
 * The device manager page (DataContext: DeviceManageViewModel): tree of areas and devices, buttons
 * for the area/device dialogs and, on right click, the module entries for the selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Modules.DeviceManage.ViewModel;

namespace Evlelia.Common.Modules.DeviceManage.View
{
    public partial class DeviceManageView : UserControl
    {
        public DeviceManageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read from DataContext on each use, so the handlers below expect a DeviceManageViewModel
        /// to be set before the user acts.
        /// </summary>
        private DeviceManageViewModel Vm
        {
            get { return (DeviceManageViewModel)DataContext; }
        }

        private void DeviceTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The view model derives SelectedArea and SelectedDevices from this one value, so it
            // must be a Node (area) or a Device.
            Vm.SelectedItem = e.NewValue;
        }

        private void DeviceTree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Rebuilt on each opening because MenuEntries is filtered by the current selection.
            _contextMenu.Items.Clear();
            foreach (IDeviceManageContextMenu entry in Vm.MenuEntries)
            {
                // A loop-local copy, so each click handler captures its own entry.
                IDeviceManageContextMenu chosen = entry;
                var item = new MenuItem { Header = entry.GetBusinessContentMenuName(), InputGestureText = entry.GetBusinessContentMenuShortcutKey() };
                item.Click += (s, a) => Vm.RunEntry(chosen);
                _contextMenu.Items.Add(item);
            }
            if (_contextMenu.Items.Count == 0)
            {
                // Marking the event handled cancels the opening, so an empty menu is not shown.
                e.Handled = true;
            }
        }

        private void DeviceTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Vm.RunDoubleClickEntry();
        }

        private void AddArea_Click(object sender, RoutedEventArgs e)
        {
            string name = NameInputView.Ask(Window.GetWindow(this), "新建局点", string.Empty);
            // A null name means the prompt was cancelled, and nothing is added.
            if (name != null) Vm.AddArea(name);
        }

        private void RenameArea_Click(object sender, RoutedEventArgs e)
        {
            Node area = Vm.SelectedArea;
            // With a device selected, SelectedArea is that device's parent, so its area is the one
            // renamed.
            if (area == null) return;
            string name = NameInputView.Ask(Window.GetWindow(this), "重命名局点", area.NodeName);
            if (name != null) Vm.RenameArea(name);
        }

        private void DeleteArea_Click(object sender, RoutedEventArgs e)
        {
            Vm.DeleteArea();
        }

        private void AddDevice_Click(object sender, RoutedEventArgs e)
        {
            // The empty dialog model has DeviceId 0, which SaveDevice treats as an add under
            // SelectedArea.
            if (Vm.SelectedArea != null) DeviceEditView.Edit(Window.GetWindow(this), Vm, new DeviceEditViewModel());
        }

        private void EditDevice_Click(object sender, RoutedEventArgs e)
        {
            var device = Vm.SelectedItem as Device;
            // Only a selected device can be edited; the model is filled from it, so its non-zero
            // DeviceId makes SaveDevice update it.
            if (device != null) DeviceEditView.Edit(Window.GetWindow(this), Vm, new DeviceEditViewModel(device));
        }

        private void DeleteDevice_Click(object sender, RoutedEventArgs e)
        {
            Vm.DeleteDevice();
        }
    }
}
