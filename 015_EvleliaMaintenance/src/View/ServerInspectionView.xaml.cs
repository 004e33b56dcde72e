/*
 * Server inspection tab: bound to ServerInspectionViewModel (DataContext from MaintenanceVmLocator,
 * set where the tab shows the view).
 */
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    public partial class ServerInspectionView : UserControl
    {
        public ServerInspectionView()
        {
            InitializeComponent();
        }
    }
}
