/*
 * Message codes of the maintenance module's log download / log receive jobs (015), numbered in
 * the 230091xxx block; TimeOut is the device-communication timeout code (013) that callers compare
 * EvleliaDeviceConnException.ErrorCode with.
 */
namespace Evlelia.Common.Model.CustomException
{
    /// <summary>
    /// All members are const, so callers get the values copied in when they compile; changing a
    /// number needs those callers rebuilt, and the number must still match its message text.
    /// </summary>
    public static class ErrorCodeConstants
    {
        /// <summary>DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT of 013.</summary>
        public const int TimeOut = 110010009;

        /// <summary>
        /// The 41 codes run without a gap from 230091001 to 230091041, in the alphabetical order of
        /// their names. A new code should take the next free number at the end rather than a place
        /// in the middle, which would shift every number after it.
        /// </summary>
        public const int ComNotSupportForLogCollect = 230091001;
        public const int ComNotSupportForLogDown = 230091002;
        public const int Getadmun3Privilege = 230091003;
        public const int LoginDevice = 230091004;
        /// <summary>
        /// Codes whose names begin with Maintenance fill 230091005 to 230091039, between
        /// LoginDevice and QuitDevice.
        /// </summary>
        public const int MaintenanceDeviceBusy = 230091005;
        public const int MaintenanceGetWinFail = 230091006;
        public const int MaintenanceIsDeviceV5 = 230091007;
        public const int MaintenanceLogDownCreateTemp = 230091008;
        public const int MaintenanceLogDownFTPFail = 230091009;
        /// <summary>
        /// The log download codes run from 230091008 to 230091018.
        /// </summary>
        public const int MaintenanceLogDownGetLogFileDir = 230091010;
        public const int MaintenanceLogDownLoadDownDirError = 230091011;
        public const int MaintenanceLogDownLoadDownFileNotFoundOrWrong = 230091012;
        public const int MaintenanceLogDownLoadOneFile = 230091013;
        public const int MaintenanceLogDownLoadThreeFile = 230091014;
        public const int MaintenanceLogDownLoadWindowFail = 230091015;
        public const int MaintenanceLogDownNotFindLog = 230091016;
        public const int MaintenanceLogDownNotStartManual = 230091017;
        public const int MaintenanceLogDownStop = 230091018;
        public const int MaintenanceLogQuit = 230091019;
        /// <summary>
        /// The log receive codes run from 230091020 to 230091034.
        /// </summary>
        public const int MaintenanceLogReceiveCheckEnable = 230091020;
        public const int MaintenanceLogReceiveGetConfigLogFile = 230091021;
        public const int MaintenanceLogReceiveGetDestation = 230091022;
        public const int MaintenanceLogReceiveGetDestationPort = 230091023;
        public const int MaintenanceLogReceiveInitFail = 230091024;
        public const int MaintenanceLogReceiveNotFindLocalAddress = 230091025;
        public const int MaintenanceLogReceiveOpenLogInfo = 230091026;
        public const int MaintenanceLogReceiveOverLoghostIp = 230091027;
        public const int MaintenanceLogReceivePortUse = 230091028;
        public const int MaintenanceLogReceiveSetLoghostIpFail = 230091029;
        public const int MaintenanceLogReceiveSourceInterface = 230091030;
        public const int MaintenanceLogReceiveSourceInterfaceFail = 230091031;
        public const int MaintenanceLogReceiveUndoLogInfo = 230091032;
        public const int MaintenanceLogReceiveUndoLogSource = 230091033;
        public const int MaintenanceLogReceiveUndoLoghost = 230091034;
        public const int MaintenanceNeedLogin = 230091035;
        public const int MaintenanceNotSupportForProxyEnable = 230091036;
        /// <summary>
        /// A separate code from MaintenanceNotSupportForProxyEnable, one number higher, so callers
        /// choose between the two explicitly.
        /// </summary>
        public const int MaintenanceNotSupportForProxyEnable2 = 230091037;
        public const int MaintenanceNotSystemView = 230091038;
        public const int MaintenanceParameterAbsent = 230091039;
        public const int QuitDevice = 230091040;
        /// <summary>
        /// The last number in the block; the next new code would be 230091042.
        /// </summary>
        public const int StopReceiveLogFail = 230091041;
    }
}
