/*
 * Error-code classes the parts pass to EvleliaExceptionThrowHelper.Throw and
 * LocalMessageManager.GetMessage. Callers use the members both bare (Throw(int)) and cast
 * ((int)X), so each is a class of int constants. A code's text is in Messages.xml.
 */
namespace Evlelia.Common.Model.CustomException
{
    /// <summary>Validation and mapping errors of the common framework.</summary>
    public static class EvleliaCommonErrorCode
    {
        public const int ValidateAttachmentExistedInvalid = 100010001;
        public const int ValidateAttachmentSizeInvalid = 100010002;
        public const int MapperInvalidComParityString = 100010003;
        public const int ValidateSvcBatchInvalid = 100010004;
        public const int ValidateNameInvalid = 100010005;
        public const int ValidateEmailAddressInvalid = 100010006;
        public const int ValidateIpAddressInvalid = 100010007;
        public const int ValidateDeviceNameInvalid = 100010008;
        public const int ValidatePortInvalid = 100010009;
        public const int ValidateComPortInvalid = 100010010;
        public const int ValidateProxiesInvalid = 100010011;
        public const int ValidateAreaNameInvalid = 100010012;
    }

    /// <summary>Errors of the main application (001).</summary>
    public static class EvleliaErrorCode
    {
        /// <summary>Same number as CloudChartErrorCode.CloudSync of 010 (10 * 10000000).</summary>
        public const int CloudSync = 100000000;
    }

    /// <summary>Codes of the trouble-shooting and security-check services (017, 015); the name gives the number.</summary>
    public static class ErrorCode
    {
        public const int ERROR_CODE_200010010 = 200010010;
        public const int ERROR_CODE_200010011 = 200010011;
        public const int ERROR_CODE_200010016 = 200010016;
        public const int ERROR_CODE_200010017 = 200010017;
        public const int ERROR_CODE_200010018 = 200010018;
        public const int ERROR_CODE_200010020 = 200010020;
        public const int ERROR_CODE_200010021 = 200010021;
        public const int ERROR_CODE_200010022 = 200010022;
        public const int ERROR_CODE_200010023 = 200010023;
        public const int ERROR_CODE_200010026 = 200010026;
        public const int ERROR_CODE_200010027 = 200010027;
        public const int ERROR_CODE_200010028 = 200010028;
        public const int ERROR_CODE_200010052 = 200010052;
        public const int ERROR_CODE_200010053 = 200010053;
        public const int ERROR_CODE_200010054 = 200010054;
        public const int ERROR_CODE_200010056 = 200010056;
        public const int ERROR_CODE_200010057 = 200010057;
        public const int ERROR_CODE_200010058 = 200010058;
        public const int ERROR_CODE_200010063 = 200010063;
        public const int ERROR_CODE_200010068 = 200010068;
        public const int ERROR_CODE_200010069 = 200010069;
        public const int ERROR_CODE_200010109 = 200010109;
        public const int ERROR_CODE_200010114 = 200010114;
        public const int SecurityCheckCPUOrMemoryExceedsInformation = 230090001;
    }

    /// <summary>Codes of the pilot-deployment service (016); the name gives the number.</summary>
    public static class EvleliaError
    {
        public static class LocalException
        {
            public const int LocalException220010008 = 220010008;
        }

        public static class PilotDeploymentException
        {
            public const int PilotDeploymentException220000007 = 220000007;
            public const int PilotDeploymentException220000008 = 220000008;
            public const int PilotDeploymentException220000009 = 220000009;
            public const int PilotDeploymentException220000010 = 220000010;
            public const int PilotDeploymentException220000011 = 220000011;
            public const int PilotDeploymentException220000012 = 220000012;
            public const int PilotDeploymentException220000038 = 220000038;
            public const int PilotDeploymentException220000039 = 220000039;
        }
    }

    /// <summary>
    /// Device-operation errors of the pilot-deployment service (016). Each takes the number of the
    /// EvleliaPilotDeploymentErrorCode (016) / EvleliaError code thrown at the same step.
    /// </summary>
    public static class ExceptionErrorCodeEnum
    {
        public const int DISPLAY_VERSION_FAIL = 220000001;      // ERROR_CODE_GET_VERSION_FAIL
        public const int DISPLAY_STARTUP_FAIL = 220000003;      // ERROR_CODE_GET_CUR_CFG_FAIL
        public const int DIR_FAIL = 220000004;                  // ERROR_CODE_GET_EVERY_SPACE_SIZE_FAIL
        public const int COMMON_GET_SPACE_BY_SLOT_FAIL = 220000005; // ERROR_CODE_GET_EVERY_SPACE_SIZE_BY_ID_FAIL
        public const int COM_NOT_SUPPORT_PROXY = 220000033;     // PROXY_CANNOT_OPERATE
        public const int COM_NOT_SUPPORT_CONNECTTYPE = 220000034; // COM_CANNOT_OPERATE
        public const int EXEC_COMMAND_FAIL = 220000035;         // ERROR_CODE_SEND_COMMAND_FAIL
        public const int COMMON_GET_3_PRIVILEGE = 220000037;    // GET_3_PRIVILEGE_FAILED
        public const int USER_NO_3_PRIVILEGE = 220000038;       // GET_3_PRIVILEGE_FAILED_NOT_CONTINUE
        public const int COMMAND_NOT_FOUND = 220000039;         // EXECUTE_COMMAND_FAILED
        public const int DEVICE_NOT_LOGIN = 220010008;          // ERROR_CODE_CONNECTION_DEVICE_FAIL
    }
}
