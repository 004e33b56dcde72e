/*
 * Plain view of CompareCfgFileViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class CompareCfgFileView : System.Windows.Window
    {
        public CompareCfgFileView()
        {
            InitializeComponent();
            // This window takes its view model from the service locator, which must already have
            // CompareCfgFileViewModel registered when the window is constructed.
            DataContext = ServiceLocator.Current.GetInstance<CompareCfgFileViewModel>();
        }
    }
}
