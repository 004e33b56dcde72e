/*
 * Rail traffic analysis screen: bound to TrackTrafficViewModel (DataContext from MaintenanceVmLocator,
 * set where the tab shows the view).
 */
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    public partial class TrackTrafficView : UserControl
    {
        public TrackTrafficView()
        {
            InitializeComponent();
        }
    }
}
