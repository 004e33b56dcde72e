/*
 * Code-behind of the update window; it only builds the XAML-defined layout.
 */
using System.Windows;

namespace Evlelia.Update
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
