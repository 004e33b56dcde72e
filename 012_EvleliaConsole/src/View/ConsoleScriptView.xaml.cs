/*
 * Window of the console's Script dialog; the bindings are in the XAML.
 */
using System.Windows;

namespace Evlelia.Console.View
{
    public partial class ConsoleScriptView : Window
    {
        public ConsoleScriptView()
        {
            InitializeComponent();
        }
    }
}
