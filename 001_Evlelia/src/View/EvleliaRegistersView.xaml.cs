/*
 * Code-behind for a window that sets the app's main window as its owner before building its
 * markup.
 */
using System.Windows;

namespace Evlelia.View
{
    /// <summary>
    /// Interaction logic for EvleliaRegistersView.xaml
    /// </summary>
    public partial class EvleliaRegistersView : Window
    {
        public EvleliaRegistersView()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
    }
}
