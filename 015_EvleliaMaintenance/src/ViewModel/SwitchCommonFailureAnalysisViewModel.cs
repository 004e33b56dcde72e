using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Switch common-failure analysis tab; registered by MaintenanceVmLocator.</summary>
    public partial class SwitchCommonFailureAnalysisViewModel : ViewModelBase
    {
    }
}
