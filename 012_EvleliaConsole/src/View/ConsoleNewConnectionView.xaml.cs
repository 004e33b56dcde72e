/*
 * Window of the console's NewConnection dialog; the bindings are in the XAML.
 */
using System.Windows;

namespace Evlelia.Console.View
{
    public partial class ConsoleNewConnectionView : Window
    {
        public ConsoleNewConnectionView()
        {
            InitializeComponent();
        }
    }
}
