/*
 * CAS configuration check screen: every control is bound to CASAutomaticConfigurationQueryViewModel
 * (DataContext from MaintenanceVmLocator, set where the tab shows the view).
 */
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    public partial class CASAutomaticConfigurationQueryView : UserControl
    {
        public CASAutomaticConfigurationQueryView()
        {
            InitializeComponent();
        }
    }
}
