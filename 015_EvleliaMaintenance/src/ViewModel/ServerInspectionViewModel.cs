using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Server inspection tab (job 16); registered by MaintenanceVmLocator, its steps come with that job.</summary>
    public partial class ServerInspectionViewModel : ViewModelBase
    {
    }
}
