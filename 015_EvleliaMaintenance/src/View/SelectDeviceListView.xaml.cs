using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>Select several devices from the area tree (SelectDeviceListViewModel, set up by its InitParam).</summary>
    public partial class SelectDeviceListView : Window
    {
        public SelectDeviceListView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<SelectDeviceListViewModel>();
        }
    }
}
