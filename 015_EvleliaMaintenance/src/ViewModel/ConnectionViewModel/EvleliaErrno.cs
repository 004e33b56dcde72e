using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.ViewModel.ConnectionViewModel
{
    /// <summary>Port validation errors of the connection dialogs, mapped onto the module's response codes.</summary>
    public static class EvleliaErrno
    {
        public const int PortIsEmpty = EvleliaMaintenanceErrorCode.VALIDATE_PORTNULL_ERROR;
        public const int PortIsNotNumber = EvleliaMaintenanceErrorCode.VALIDATE_PORTNOTNUM_ERROR;
        public const int PortIsNotValid = EvleliaMaintenanceErrorCode.VALATE_PORTEXCEEDAREA_ERROR;
    }
}
