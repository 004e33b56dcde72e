/*
 * Shows the device dialog modally: Edit puts the dialog model and the device manager into a new
 * window, and OK copies the typed password into the model and closes the window only when the
 * manager accepts the save.
 */
using System.Windows;
using Evlelia.Common.Modules.DeviceManage.ViewModel;

namespace Evlelia.Common.Modules.DeviceManage.View
{
    /// <summary>Adds or edits a device (DataContext: DeviceEditViewModel); OK stores it through the device manager.</summary>
    public partial class DeviceEditView : Window
    {
        private DeviceManageViewModel _manager;

        public DeviceEditView()
        {
            InitializeComponent();
        }

        public static void Edit(Window owner, DeviceManageViewModel manager, DeviceEditViewModel edit)
        {
            var view = new DeviceEditView { Owner = owner, DataContext = edit, _manager = manager };
            view.ShowDialog();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var edit = (DeviceEditViewModel)DataContext;
            edit.Password = _passwordBox.Password;
            // On false the window stays open with what was entered, so the user can correct it and
            // press OK again.
            if (_manager.SaveDevice(edit))
            {
                DialogResult = true;
            }
        }
    }
}
