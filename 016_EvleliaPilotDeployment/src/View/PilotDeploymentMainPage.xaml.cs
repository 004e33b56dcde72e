/*
 * Content page of the module: tabs for configuration backup, version upgrade, reboot and file
 * system management, each bound to its view model from the locator.
 */
using System.Windows.Controls;
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class PilotDeploymentMainPage : UserControl
    {
        public PilotDeploymentMainPage()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<PilotDeploymentMainPageViewModel>();
            RebootPanel.DataContext = ServiceLocator.Current.GetInstance<DeviceRebootViewModel>();
            FileSystemPanel.DataContext = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
        }
    }
}
