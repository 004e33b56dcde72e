/*
 * Carries an integer error code alongside an update failure's message; the code-only constructor
 * looks its message up in the localized resource table.
 */
using System;
using Evlelia.Update.Model.LocalResource;

namespace Evlelia.Update.Model
{
    /// <summary>
    /// 升级过程中的异常，带有错误码（1300160xx），FileRecovery 依据错误码恢复
    /// </summary>
    public class EvleliaUpdateException : Exception
    {
        /// <summary>
        /// The update view model passes this to recovery and stores it as the module's result.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// With no resource entry for the code, the message is the code's decimal digits.
        /// </summary>
        public EvleliaUpdateException(int errorCode)
            : base(LocalResourceManager.instance.Get(errorCode))
        {
            ErrorCode = errorCode;
        }

        public EvleliaUpdateException(string message, int errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public EvleliaUpdateException(string message, Exception innerException, int errorCode)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
