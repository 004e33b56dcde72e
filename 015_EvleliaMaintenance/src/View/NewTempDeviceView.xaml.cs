/*
 * Dialog for adding a temporary device. When the chosen type is one of the listed virtual kinds,
 * the connection is forced to SSH and locked, and the admin box is cleared and disabled; other
 * types unlock those controls. Window_Loaded repeats the lock for the initial selection.
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// NewTempDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class NewTempDeviceView : Window
    {
        public NewTempDeviceView()
        {
            this.InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
            this.Owner = Application.Current.MainWindow;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is typed as object, so == compares references here; a match needs the
            // items to be the same string instances as these literals.
            if (TypeCombox.SelectedItem == "CAS" || TypeCombox.SelectedItem == "VCFC"
                || TypeCombox.SelectedItem == "虚拟交换机S1020V"
                || TypeCombox.SelectedItem == "NFV")
            {
                // SelectionChanged can fire while InitializeComponent is still running, before
                // ConnectionCombox is assigned, and this check skips that early call.
                if (this.ConnectionCombox != null)
                {
                    this.ConnectionCombox.SelectedItem = "SSH";
                    this.ConnectionCombox.IsEnabled = false;
                    this.AdminCheckBox.IsChecked = false;
                    this.AdminCheckBox.IsEnabled = false;
                }
            }
            else
            {
                if (this.ConnectionCombox != null)
                {
                    this.ConnectionCombox.IsEnabled = true;
                    this.AdminCheckBox.IsEnabled = true;
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (TypeCombox.SelectedItem == "CAS" || TypeCombox.SelectedItem == "VCFC"
                || TypeCombox.SelectedItem == "虚拟交换机S1020V"
                || TypeCombox.SelectedItem == "NFV")
            {
                if (this.ConnectionCombox != null)
                {
                    // Only the connection box is locked here; the admin check box is left as the
                    // XAML sets it.
                    this.ConnectionCombox.SelectedItem = "SSH";
                    this.ConnectionCombox.IsEnabled = false;
                }
            }
            else
            {
                if (this.ConnectionCombox != null)
                {
                    this.ConnectionCombox.IsEnabled = true;
                }
            }
        }
    }
}
