/*
 * Code-behind for a WPF window whose constructor only builds its XAML content and attaches the
 * window to the application's main window.
 */
using Evlelia.Common;
using Evlelia.Maintenance.Model;
using System.Windows.Threading;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Win32;
using System.Windows;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// LogCollectConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class LogCollectConfigView : Window
    {
        public LogCollectConfigView()
        {
            this.InitializeComponent();
            // An owned window stays above its owner and is minimized and closed along with it.
            this.Owner = System.Windows.Application.Current.MainWindow;
        }
    }
}
