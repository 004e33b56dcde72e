/*
 * Code-behind for a window of six tabs, each a multiline box for pasted information.
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// ImportMRInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportMRInfoView : Window
    {
        public ImportMRInfoView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<ImportMRInfoViewModel>();
        }
    }
}
