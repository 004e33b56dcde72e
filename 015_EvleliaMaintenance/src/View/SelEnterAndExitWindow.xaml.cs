/*
 * Shows the entry/exit protocol choice over the LinkCheckViewModel from the service locator, which
 * keeps whatever the bindings set.
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>Link check: choose the entry/exit port protocols (lists of LinkCheckViewModel).</summary>
    public partial class SelEnterAndExitWindow : Window
    {
        public SelEnterAndExitWindow()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<LinkCheckViewModel>();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // OK just closes; no DialogResult is set here.
            Close();
        }
    }
}
