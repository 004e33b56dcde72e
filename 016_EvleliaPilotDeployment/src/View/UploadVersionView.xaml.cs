/*
 * Plain view of UploadVersionViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class UploadVersionView : System.Windows.Window
    {
        public UploadVersionView()
        {
            InitializeComponent();
            // ServiceLocator.Current resolves this view model, so UploadVersionViewModel must be
            // registered before the window is constructed. The XAML bindings then read from it.
            DataContext = ServiceLocator.Current.GetInstance<UploadVersionViewModel>();
        }
    }
}
