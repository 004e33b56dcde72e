/*
 * Plain view of DeviceVersionUploadViewModel (version upgrade tab of the main page).
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class DeviceVersionUploadView : System.Windows.Controls.UserControl
    {
        public DeviceVersionUploadView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<DeviceVersionUploadViewModel>();
        }
    }
}
