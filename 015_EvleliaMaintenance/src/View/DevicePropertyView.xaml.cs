/*
 * Device properties window owned by the main window, so it stays above it and minimizes with it.
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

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
            DataContext = ServiceLocator.Current.GetInstance<DevicePropertyViewModel>();
            Owner = Application.Current.MainWindow;
        }

    }
}
