/*
 * Plain view of NewTempDeviceViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class NewTempDeviceView : System.Windows.Window
    {
        public NewTempDeviceView()
        {
            InitializeComponent();
            // The locator supplies NewTempDeviceViewModel as this window's binding source;
            // resolving fails if it is not registered before the window is built.
            DataContext = ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
        }
    }
}
