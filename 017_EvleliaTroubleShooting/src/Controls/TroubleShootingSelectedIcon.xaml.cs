using System.Windows.Controls;

namespace Evlelia.TroubleShooting.Controls
{
    /// <summary>The module's icon in the shell's menu (TroubleShootingLoad hands it out through IBusinessLoad).</summary>
    public partial class TroubleShootingSelectedIcon : Image
    {
        public TroubleShootingSelectedIcon()
        {
            InitializeComponent();
        }
    }
}
