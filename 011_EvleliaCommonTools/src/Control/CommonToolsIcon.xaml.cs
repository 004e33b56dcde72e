/*
 * Code-behind for an Image-based control whose constructor only loads its XAML markup.
 */
namespace Evlelia.CommonTools.Control
{
    /// <summary>
    /// Interaction logic for CommonToolsIcon.xaml
    /// </summary>
    public partial class CommonToolsIcon
    {
        public CommonToolsIcon()
        {
            InitializeComponent();
        }
    }
}
