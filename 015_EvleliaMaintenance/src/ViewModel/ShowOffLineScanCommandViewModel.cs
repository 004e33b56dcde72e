using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Window listing the commands of the offline bulletin scan (job 1); registered by MaintenanceVmLocator.</summary>
    public partial class ShowOffLineScanCommandViewModel : ViewModelBase
    {
    }
}
