/*
 * Opens the supported-device list with the ShowProductListViewModel from the service locator as
 * its DataContext.
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>The devices the diagnostic analysis supports (ShowProductListViewModel).</summary>
    public partial class ShowProductListView : Window
    {
        public ShowProductListView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            DataContext = ServiceLocator.Current.GetInstance<ShowProductListViewModel>();
        }
    }
}
