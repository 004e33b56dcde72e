/*
 * Dialog window for adding a CAS device; its constructor makes the main window its owner, so the
 * dialog stays above it and minimizes with it.
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// NewCasDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class NewCasDeviceView : Window
    {
        public NewCasDeviceView()
        {
            this.InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<NewCasDeviceViewModel>();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
