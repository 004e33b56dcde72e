/*
 * Code-behind for a window whose owner is the app's main window, assigned before its markup loads.
 */
using System.Windows;

namespace Evlelia.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        public AboutView()
        {
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
    }
}
