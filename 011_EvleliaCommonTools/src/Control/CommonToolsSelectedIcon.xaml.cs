/*
 * Code-behind for the selected-state Image control; its constructor only loads the XAML markup.
 */
namespace Evlelia.CommonTools.Control
{
    /// <summary>
    /// Interaction logic for CommonToolsSelectedIcon.xaml
    /// </summary>
    public partial class CommonToolsSelectedIcon
    {
        public CommonToolsSelectedIcon()
        {
            InitializeComponent();
        }
    }
}
