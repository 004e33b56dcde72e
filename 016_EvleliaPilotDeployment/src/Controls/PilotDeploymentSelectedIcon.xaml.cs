/*
 * Code-behind for an Image subclass whose look is set in its XAML; the constructor only loads that
 * markup.
 */
using System.Windows.Controls;

namespace Evlelia.PilotDeployment.Controls
{
    /// <summary>
    /// PilotDeploymentSelectedIcon.xaml 的交互逻辑
    /// </summary>
    public partial class PilotDeploymentSelectedIcon : Image
    {
        public PilotDeploymentSelectedIcon()
        {
            InitializeComponent();
        }
    }
}
