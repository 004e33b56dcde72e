/*
 * Device properties window owned by the main window, so it stays above it and minimizes with it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DevicePropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class DevicePropertyView : Window
    {
        public DevicePropertyView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

    }
}
