/*
 * Plain view of FileSystemManagementDetailViewModel (DataContext set by the caller).
 */

namespace Evlelia.PilotDeployment.View
{
    public partial class FileSystemManagementDetailView : System.Windows.Controls.UserControl
    {
        public FileSystemManagementDetailView()
        {
            InitializeComponent();
        }
    }
}
