/*
 * Code-behind for the window's own title buttons. Each button handler sets WindowState directly.
 * The maximize and restore handlers then swap which of those two buttons is visible, so only the
 * applicable one shows. Every resize is passed on to the view model's notify service so its
 * adorner follows the window's size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Evlelia.CommonTools.Compare.ViewModels;
using log4net;
using System.Reflection;

namespace Evlelia.CommonTools.Compare
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private static readonly ILog Lgr = LogManager.GetLogger
        (MethodBase.GetCurrentMethod().DeclaringType);

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Maximized;
            UpdateOptionButtonVisibility();
        }

        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Normal;
            UpdateOptionButtonVisibility();
        }

        /// <summary>
        /// Relies on DataContext already being a MainViewModel. The window itself is passed along
        /// so the adorner can be sized to match it.
        /// </summary>
        private void Main_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (this.DataContext as MainViewModel)._notifyService.ChangeAdornerSize(this);
        }

        /// <summary>
        /// Hidden, rather than Collapsed, keeps each button's slot in the horizontal panel, so the
        /// other buttons don't shift. When the window is Minimized, neither branch runs and both
        /// visibilities stay as they were.
        /// </summary>
        private void UpdateOptionButtonVisibility()
        {
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.maxMize.Visibility = Visibility.Hidden;
                this.normalMize.Visibility = Visibility.Visible;
            }
            else if (this.WindowState == System.Windows.WindowState.Normal)
            {
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Hidden;
            }
        }
    }
}
