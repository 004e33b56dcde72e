/*
 * Plain view of UploadConfigViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class UploadConfigView : System.Windows.Window
    {
        public UploadConfigView()
        {
            InitializeComponent();
            // ServiceLocator.Current resolves this view model, so UploadConfigViewModel must be
            // registered before the window is constructed. The XAML bindings then read from it.
            DataContext = ServiceLocator.Current.GetInstance<UploadConfigViewModel>();
        }
    }
}
