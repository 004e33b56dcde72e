/*
 * Window of the console's Property dialog; the bindings are in the XAML.
 */
using System.Windows;

namespace Evlelia.Console.View
{
    public partial class ConsolePropertyView : Window
    {
        public ConsolePropertyView()
        {
            InitializeComponent();
        }
    }
}
