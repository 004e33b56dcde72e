using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Switch common-failure analysis tab (job 17); registered by MaintenanceVmLocator, its steps come with that job.</summary>
    public partial class SwitchCommonFailureAnalysisViewModel : ViewModelBase
    {
    }
}
