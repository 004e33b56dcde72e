/*
 * Exposes the syslog server's error codes as constants whose values come from
 * EvleliaMaintenanceErrorCode, so any code it raises is already a module response code.
 */
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.SyslogServer.Interface
{
    /// <summary>Error codes the syslog server raises, mapped onto the module's response codes.</summary>
    public static class EvleliaExceptionIdentify
    {
        /// <summary>
        /// As consts, these values are compiled into the code that uses them.
        /// </summary>
        public const int GatherCASReceiveLogIsEmpty = EvleliaMaintenanceErrorCode.ADD_RULES_DEVICE_LIST_CAN_NOT_NULL;
        public const int GatherCASReceiveLogError = EvleliaMaintenanceErrorCode.START_RECEIVE_LOG_FAILED;
        public const int EvleliaArgumentNull = EvleliaMaintenanceErrorCode.DEVICE_CAN_NOT_NULL;
        public const int GatherCASCleanReceiveLogError = EvleliaMaintenanceErrorCode.STOP_RECEIVE_LOG_FAILED;
    }
}
