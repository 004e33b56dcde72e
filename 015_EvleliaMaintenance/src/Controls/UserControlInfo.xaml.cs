using System.Windows.Controls;

namespace Evlelia.Maintenance.Controls
{
    /// <summary>A read-only text panel to which a job appends its progress lines (ShowInfoTextBox).</summary>
    public partial class UserControlInfo : UserControl
    {
        public UserControlInfo()
        {
            InitializeComponent();
        }
    }
}
