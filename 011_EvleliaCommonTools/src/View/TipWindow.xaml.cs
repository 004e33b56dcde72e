/*
 * Shows a small window with a message and a name passed to its constructor, plus handlers to
 * minimize or close it. Its owner is the application's main window, so WPF keeps the tip above
 * that window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CommonTools.View
{
    /// <summary>
    /// TipWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TipWindow : Window
    {
        public TipWindow( string str ,string name)
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            tbl.Text = str;
            tblname.Text = name;

        }

        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
