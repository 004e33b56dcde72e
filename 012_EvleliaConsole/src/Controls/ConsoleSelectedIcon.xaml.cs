/*
 * Code-behind for a second Image-derived icon control, shaped like the plain icon, whose
 * constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Console.Controls
{
    /// <summary>
    /// ConsoleSelectedIcon.xaml 的交互逻辑
    /// </summary>
    public partial class ConsoleSelectedIcon : Image
    {
        public ConsoleSelectedIcon()
        {
            InitializeComponent();
        }
    }
}
