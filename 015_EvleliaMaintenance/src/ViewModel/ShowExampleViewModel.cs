using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>Sample configuration file window of the switch common-failure analysis; registered by MaintenanceVmLocator.</summary>
    public partial class ShowExampleViewModel : ViewModelBase
    {
    }
}
