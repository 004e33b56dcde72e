using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>The commands the security check runs on a device (ShowSecurityCommandViewModel, set up by its InitParams).</summary>
    public partial class ShowSecurityCommandView : Window
    {
        public ShowSecurityCommandView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<ShowSecurityCommandViewModel>();
        }
    }
}
