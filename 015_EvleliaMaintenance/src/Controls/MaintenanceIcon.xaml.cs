using System.Windows.Controls;

namespace Evlelia.Maintenance.Controls
{
    /// <summary>The module's icon on the home page (the shell shows it through IBusinessLoad).</summary>
    public partial class MaintenanceIcon : Image
    {
        public MaintenanceIcon()
        {
            InitializeComponent();
        }
    }
}
