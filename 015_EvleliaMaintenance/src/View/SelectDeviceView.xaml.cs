using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>Select one device from the area tree (SelectDeviceViewModel, set up by its InitParam).</summary>
    public partial class SelectDeviceView : Window
    {
        public SelectDeviceView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<SelectDeviceViewModel>();
        }
    }
}
