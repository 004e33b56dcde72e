/*
 * Plain view of SelectDeviceViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class SelectDeviceView : System.Windows.Window
    {
        public SelectDeviceView()
        {
            InitializeComponent();
            // ServiceLocator.Current resolves the view model after InitializeComponent, so its
            // registration must exist before this window is constructed.
            DataContext = ServiceLocator.Current.GetInstance<SelectDeviceViewModel>();
        }
    }
}
