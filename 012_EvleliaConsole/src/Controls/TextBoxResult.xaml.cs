/*
 * Code-behind for a result pane wrapping a TextBox with Copy and Clear menu items; it only loads
 * the XAML.
 */
using System.Windows.Controls;

namespace Evlelia.Console.Controls
{
    /// <summary>
    /// TextBoxResult.xaml 的交互逻辑
    /// </summary>
    public partial class TextBoxResult : UserControl
    {
        public TextBoxResult()
        {
            InitializeComponent();
        }
    }
}
