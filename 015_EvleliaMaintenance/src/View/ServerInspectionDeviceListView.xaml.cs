/*
 * The server models the server inspection supports (ServerInspectionDeviceListViewModel).
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    public partial class ServerInspectionDeviceListView : Window
    {
        public ServerInspectionDeviceListView()
        {
            InitializeComponent();
            // The view model comes from the service locator and is assigned after
            // InitializeComponent, so the bindings built there resolve against it.
            DataContext = ServiceLocator.Current.GetInstance<ServerInspectionDeviceListViewModel>();
        }
    }
}
