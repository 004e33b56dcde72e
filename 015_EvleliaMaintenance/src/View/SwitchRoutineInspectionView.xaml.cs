/*
 * A UserControl that takes SwitchRoutineInspectionViewModel from the service locator as its own
 * DataContext as soon as it is constructed.
 */
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    /// <summary>Switch routine inspection panel (SwitchRoutineInspectionViewModel).</summary>
    public partial class SwitchRoutineInspectionView : UserControl
    {
        public SwitchRoutineInspectionView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent; a host that sets DataContext later would replace
            // it.
            DataContext = ServiceLocator.Current.GetInstance<SwitchRoutineInspectionViewModel>();
        }
    }
}
