/*
 * Error raised by DeviceCommuniaction (and the device jobs of 015/016/017): an error code from
 * DeviceCommuniactionException and the reason cut out of the Tcl reply.
 */
using System;

namespace Evlelia.DeviceCommuniactionModule
{
    /// <summary>
    /// Error codes of the device communication module. Callers test the numbers: 110010009 is a
    /// timeout, 110010003 a failed device command.
    /// </summary>
    public enum DeviceCommuniactionException
    {
        GENERIC_EXCEPTION = 110010001,
        LOAD_DEVIICECOMUNIACTION_MODULE_FAILD = 110010002,
        DEVIICECOMUNIACTION_MODULE_EXEC_FAILD = 110010003,
        NO_HANDLE = 110010004,
        DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT = 110010009
    }

    /// <summary>
    /// 设备通信异常.
    /// </summary>
    public class EvleliaDeviceConnException : Exception
    {
        public int ErrorCode { get; private set; }

        public string Reason { get; private set; }

        public EvleliaDeviceConnException(int errorCode, string reason)
            : base(string.Format("{0}: {1}", errorCode, reason))
        {
            ErrorCode = errorCode;
            Reason = reason;
        }
    }
}
