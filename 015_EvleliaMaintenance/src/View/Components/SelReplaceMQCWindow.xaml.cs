/*
 * Hosts the MQC replacement choice over the LinkCheckViewModel that the service locator returns;
 * the window keeps no state of its own.
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View.Components
{
    /// <summary>Link check: the entry/exit MQC items to replace (lists of LinkCheckViewModel).</summary>
    public partial class SelReplaceMQCWindow : Window
    {
        public SelReplaceMQCWindow()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<LinkCheckViewModel>();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // OK only closes the window: it sets no DialogResult and reads nothing back.
            Close();
        }
    }
}
