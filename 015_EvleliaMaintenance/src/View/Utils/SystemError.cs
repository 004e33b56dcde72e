using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.View.Utils
{
    /// <summary>Result codes of the device channel steps, mapped onto the module's response codes.</summary>
    public static class SystemError
    {
        public const int SUCCESS = EvleliaMaintenanceErrorCode.SUCCESS;
        public const int DEVICE_CHANNEL_NOT_EXIST = EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL;
        public const int GET_DEVTYPE_RECOGNIZE_ERROR = EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_TYPE_FAIL;
        public const int GET_DEVVERSION_RECOGNIZE_ERROR = EvleliaMaintenanceErrorCode.ERROR_CODE_GET_DEVICE_VERSION_FAIL;
    }
}
