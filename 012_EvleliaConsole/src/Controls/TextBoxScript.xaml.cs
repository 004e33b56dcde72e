/*
 * Code-behind for a script pane hosting a SyntaxHighlightBox; the constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace Evlelia.Console.Controls
{
    /// <summary>
    /// TextBoxScript.xaml 的交互逻辑
    /// </summary>
    public partial class TextBoxScript : UserControl
    {
        public TextBoxScript()
        {
            InitializeComponent();
        }
    }
}
