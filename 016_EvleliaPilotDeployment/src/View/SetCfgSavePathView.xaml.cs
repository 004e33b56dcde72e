/*
 * Plain view of SetCfgSavePathViewModel.
 */
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.View
{
    public partial class SetCfgSavePathView : System.Windows.Window
    {
        public SetCfgSavePathView()
        {
            InitializeComponent();
            // The view model gets no window here. Its Confirm and Close commands set
            // Win.DialogResult, so InitParam must run before they fire.
            DataContext = ServiceLocator.Current.GetInstance<SetCfgSavePathViewModel>();
        }
    }
}
