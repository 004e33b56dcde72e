/*
 * Plain view of CfgBackupUploadViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class CfgBackupUploadView : System.Windows.Controls.UserControl
    {
        public CfgBackupUploadView()
        {
            InitializeComponent();
            // Resolved from the service locator after InitializeComponent builds the XAML, so the
            // view model must be registered before this control is created.
            DataContext = ServiceLocator.Current.GetInstance<CfgBackupUploadViewModel>();
        }
    }
}
