/*
 * Dialog for adding a VCFC device, owned by the application main window so it stays on top of that
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// NewVCFCView.xaml 的交互逻辑
    /// </summary>
    public partial class NewVCFCView : Window
    {
        public NewVCFCView()
        {
            this.InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<NewVCFCViewModel>();
            this.Owner = Application.Current.MainWindow;
        }
    }
}
