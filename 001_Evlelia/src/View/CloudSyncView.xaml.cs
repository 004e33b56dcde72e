/*
 * The cloud-sync page the shell shows for ModulePageType.CloudSync (view model CloudSyncViewModel).
 */
using System.Windows.Controls;

namespace Evlelia.View
{
    public partial class CloudSyncView : UserControl
    {
        public CloudSyncView()
        {
            InitializeComponent();
        }
    }
}
