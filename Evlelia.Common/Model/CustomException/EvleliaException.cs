/*
 * The suite's own exception: an error code from the message table plus the message text that
 * EvleliaExceptionThrowHelper looked up for it. Callers catch it and read ErrorCode (to look the
 * text up again or to branch on it) or Message.
 */
using System;

namespace Evlelia.Common.Model.CustomException
{
    public class EvleliaException : Exception
    {
        public int ErrorCode { get; private set; }

        public EvleliaException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public EvleliaException(int errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }

    /// <summary>
    /// Error of the maintenance module (015): the module name goes in front of the text of the
    /// code; the replacements (015's LogReplace items) fill the text's {0}, {1} ... in order.
    /// </summary>
    public class MaintenanceEvleliaException : EvleliaException
    {
        public MaintenanceEvleliaException(string moduleName, int errorCode, params object[] replaces)
            : base(errorCode, moduleName + ": " + LocalResource.LocalMessageManager.Instance.GetMessage(errorCode, replaces))
        {
        }
    }
}
