/*
 * Code-behind for an Image-derived icon control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Evlelia.Console.Controls
{
    /// <summary>
    /// ConsoleIcon.xaml 的交互逻辑
    /// </summary>
    public partial class ConsoleIcon : Image
    {
        public ConsoleIcon()
        {
            InitializeComponent();
        }
    }
}
