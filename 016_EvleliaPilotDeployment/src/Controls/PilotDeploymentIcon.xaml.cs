/*
 * The module's icon in the host's module bar (not selected); PilotDeploymentSelectedIcon is the
 * selected one.
 */
using System.Windows.Controls;

namespace Evlelia.PilotDeployment.Controls
{
    public partial class PilotDeploymentIcon : Image
    {
        public PilotDeploymentIcon()
        {
            InitializeComponent();
        }
    }
}
