/*
 * Values shared by all parts: registry names of the account/registration data, the signed-in
 * account (set by the login and registration views of 001), registration flags, the
 * application folder and version, and message keys / tab names of the maintenance module.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Evlelia.Common.Utils
{
    public class Constants
    {
        /// <summary>Registry key (under HKEY_CURRENT_USER) holding the values named by the *Key constants.</summary>
        public static readonly string RegisterPath = @"Software\Evlelia";
        public static readonly string AccountTypeKey = "AccountType";
        public static readonly string AccountNameKey = "AccountName";
        public static readonly string AccountPwdKey = "AccountPwd";
        public static readonly string IsRegisterKey = "IsRegister";
        public static readonly string SerialNumberKey = "SerialNumber";
        public static readonly string RegisterTimeKey = "RegisterTime";

        /// <summary>Signed-in account: type ("0" anonymous, "1"/"2" by login), name, and password encrypted with SecretHelper.</summary>
        public static string BiaoGanAccountType { get; set; }
        public static string BiaoGanAccountName { get; set; }
        public static string BiaoGanAccountPwd { get; set; }

        /// <summary>Registration state; false until a check of the login/registration code sets it.</summary>
        public static bool IS_REGEDIT { get; set; }
        public static bool IS_ZALMETIX_REGEDIT { get; set; }
        public static bool IS_CHANNEL_REGEDIT { get; set; }

        /// <summary>SOAP-header account of the suite's web services; not part of the code, so empty.</summary>
        public static string WS_USERNAME = string.Empty;
        public static string WS_PASSWORD = string.Empty;

        /// <summary>Folder of the running program, without a trailing separator (callers append "\\name").</summary>
        public static readonly string APP_START_PATH = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>Version of the running program, sent with the usage records.</summary>
        public static readonly string CURR_VERSION = (Assembly.GetEntryAssembly() ?? typeof(Constants).Assembly).GetName().Version.ToString();

        /// <summary>Activation code stored at registration (RegisterPath\SerialNumberKey); empty when there is none.</summary>
        public static string ComputerActivationCode
        {
            get
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegisterPath))
                    {
                        object value = key == null ? null : key.GetValue(SerialNumberKey);
                        return value == null ? string.Empty : value.ToString();
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>Tab names of the maintenance module that the context menus look for.</summary>
        public static readonly string SwitchDeviceAnalysis = "交换机设备分析";
        public static readonly string SwitchDeviceRoutineInspectionTabItemName = "交换机日常巡检";

        /// <summary>Message keys (Messages.xml) of the routine inspection.</summary>
        public static class MessageRoutineInspection
        {
            public const string MaintenanceRoutineInspectionSelectTplFileLater = "maintenance_routineInspection_selectTplFileLater";
            public const string MaintenanceRoutineInspectionOperationCleanEarlierResult = "maintenance_routineInspection_operationCleanEarlierResult";
        }
    }
}
