using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Window listing the commands of the offline bulletin scan; registered by MaintenanceVmLocator.</summary>
    public partial class ShowOffLineScanCommandViewModel : ViewModelBase
    {
    }
}
