using System.Windows;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>Read-only preview of a quick-collection script's files, one tab per file (CheckFrozenScriptViewModel.InitParams).</summary>
    public partial class CheckFrozenScriptView : Window
    {
        public CheckFrozenScriptView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<CheckFrozenScriptViewModel>();
        }
    }
}
