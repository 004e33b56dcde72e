/*
 * Raises an EvleliaException for a message code: the exception carries the code and the text
 * LocalMessageManager gives for it, with the call's arguments filled into the text's {0}, {1} ...
 */
using System;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Common.Model.CustomException
{
    public static class EvleliaExceptionThrowHelper
    {
        public static void Throw(int errorCode)
        {
            throw new EvleliaException(errorCode, LocalMessageManager.Instance.GetMessage(errorCode));
        }

        /// <summary>The argument (a reason, a command, a name) fills {0} of the code's text.</summary>
        public static void Throw(int errorCode, string arg)
        {
            throw new EvleliaException(errorCode, LocalMessageManager.Instance.GetMessage(errorCode, arg));
        }

        /// <summary>Format arguments of the code's text ({0}, {1} ...).</summary>
        public static void Throw(int errorCode, params object[] args)
        {
            throw new EvleliaException(errorCode, LocalMessageManager.Instance.GetMessage(errorCode, args));
        }

        /// <summary>Wraps the exception that caused the error.</summary>
        public static void Throw(int errorCode, Exception innerException)
        {
            throw new EvleliaException(errorCode, LocalMessageManager.Instance.GetMessage(errorCode), innerException);
        }
    }
}
