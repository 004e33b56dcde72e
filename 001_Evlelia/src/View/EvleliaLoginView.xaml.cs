/*
 * Code-behind for a sign-in window with a name box and password box, owned by the app's main
 * window.
 */
using System.Windows;

namespace Evlelia.View
{
    /// <summary>
    /// Interaction logic for EvleliaLoginView.xaml
    /// </summary>
    public partial class EvleliaLoginView : Window
    {
        public EvleliaLoginView()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
    }
}
