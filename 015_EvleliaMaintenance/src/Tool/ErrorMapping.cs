using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Tool
{
    /// <summary>Error codes of the management (security check) jobs, mapped onto the module's response codes.</summary>
    public static class ErrorMapping
    {
        public enum MaintenanceManagementErrorCode
        {
            FileNotExists = EvleliaMaintenanceErrorCode.SECURITY_FILE_NOT_EXIST,
            SecurityCheckFileFormatNotMatch = EvleliaMaintenanceErrorCode.CHECK_FILE_FORMAT_ERROR,
            SecurityFileSplitFailed = EvleliaMaintenanceErrorCode.CHECK_LOAD_FILE_ERROR,
            ShowVersionNotFound = EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL,
        }
    }
}
