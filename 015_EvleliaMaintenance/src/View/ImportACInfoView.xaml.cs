/*
 * Code-behind for a window whose only content is one multiline box for pasted text.
 */
using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// ImportACInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportACInfoView : Window
    {
        public ImportACInfoView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<ImportACInfoViewModel>();
        }
    }
}
