/*
 * Turns the device model's values into what is stored and shown and back: connection types,
 * serial parity and stop bits, device types and proxy kinds (stored as shorts), and the choice
 * lists of the device dialogs. ConnectionTypesString holds the names ConnectionType.ToString()
 * gives (the dialogs compare them with it), the serial one upper-cased.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Common.Model
{
    public static class Mapper
    {
        private static readonly Dictionary<DeviceType, string> DeviceTypeNames = new Dictionary<DeviceType, string>
        {
            { DeviceType.Switch, "交换机" },
            { DeviceType.Route, "路由器" },
            { DeviceType.Wlan, "无线" },
            { DeviceType.Security, "安全" },
            { DeviceType.NewNet, "新网络" },
            { DeviceType.Mips64, "Mips64" },
            { DeviceType.MSC, "MSC" },
            { DeviceType.NGN, "NGN" },
            { DeviceType.VSOFTSW, "VSOFTSW" },
            { DeviceType.NFV, "NFV" },
            { DeviceType.RMAC, "RMAC" },
            { DeviceType.Other, "未知" }
        };

        private static readonly Dictionary<StopBits, string> StopBitsNames = new Dictionary<StopBits, string>
        {
            { StopBits.One, "1" },
            { StopBits.OnePointFive, "1.5" },
            { StopBits.Two, "2" }
        };

        public static List<string> ConnectionTypesString
        {
            get { return new List<string> { ConnectionType.Telnet.ToStringEx(), ConnectionType.SSH.ToStringEx(), ConnectionType.Com.ToStringEx() }; }
        }

        public static List<string> ConnectionTypesStringWithoutCOM
        {
            get { return new List<string> { ConnectionType.Telnet.ToStringEx(), ConnectionType.SSH.ToStringEx() }; }
        }

        public static List<string> DeviceTypesString
        {
            get { return DeviceTypeNames.Values.ToList(); }
        }

        public static List<int> ComBaudRates
        {
            get { return new List<int> { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 }; }
        }

        public static List<int> ComDataBits
        {
            get { return new List<int> { 5, 6, 7, 8 }; }
        }

        public static List<string> ComStopBits
        {
            get { return StopBitsNames.Values.ToList(); }
        }

        public static List<string> ComParities
        {
            get { return Enum.GetNames(typeof(Parity)).ToList(); }
        }

        public static List<string> ProxyTypesString
        {
            get { return Enum.GetNames(typeof(ProxyType)).ToList(); }
        }

        public static List<string> ProxyLoginTypesString
        {
            get { return Enum.GetNames(typeof(ProxyLoginMode)).ToList(); }
        }

        public static short ToShort(this ConnectionType type)
        {
            return (short)type;
        }

        public static short ToShort(Parity parity)
        {
            return (short)parity;
        }

        public static short ToShort(ProxyLoginMode mode)
        {
            return (short)mode;
        }

        public static short ToShort(ProxyType type)
        {
            return (short)type;
        }

        /// <summary>The name of the connection type as the dialogs list it (the serial one upper-cased).</summary>
        public static string ToStringEx(this ConnectionType type)
        {
            string name = type.ToString();
            return type == ConnectionType.Com ? name.ToUpper() : name;
        }

        public static string ToStringEx(this DeviceType type)
        {
            string name;
            return DeviceTypeNames.TryGetValue(type, out name) ? name : type.ToString();
        }

        /// <summary>The parity name (None, Odd, Even, Mark, Space) as the serial settings take it.</summary>
        public static string ToStringEx(this Parity parity)
        {
            return parity.ToString();
        }

        /// <summary>1, 1.5 or 2.</summary>
        public static string ToStringEx(this StopBits stopBits)
        {
            string name;
            return StopBitsNames.TryGetValue(stopBits, out name) ? name : stopBits.ToString();
        }

        /// <summary>Any spelling of a connection type (case ignored); UNKNOWN for other text.</summary>
        public static ConnectionType MapConnectionTypeStringToEnum(this string text)
        {
            ConnectionType type;
            if (text != null && Enum.TryParse(text.Trim(), true, out type) && Enum.IsDefined(typeof(ConnectionType), type))
            {
                return type;
            }
            return ConnectionType.UNKNOWN;
        }

        public static ConnectionType MapConnectionTypeShortToEnum(short loginMode)
        {
            return Enum.IsDefined(typeof(ConnectionType), loginMode) ? (ConnectionType)loginMode : ConnectionType.UNKNOWN;
        }

        /// <summary>A shown device type name (or an enum name) to the device type; Other for unknown text.</summary>
        public static DeviceType MapDeviceTypeStringToShort(string text)
        {
            foreach (KeyValuePair<DeviceType, string> pair in DeviceTypeNames)
            {
                if (pair.Value == text)
                {
                    return pair.Key;
                }
            }
            DeviceType type;
            return text != null && Enum.TryParse(text, true, out type) ? type : DeviceType.Other;
        }

        /// <summary>A parity name (case ignored) to its stored short; other text is refused.</summary>
        public static short MapComParityStringToShort(string text)
        {
            Parity parity;
            if (text == null || !Enum.TryParse(text.Trim(), true, out parity) || !Enum.IsDefined(typeof(Parity), parity))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.MapperInvalidComParityString, text ?? string.Empty);
                return 0;
            }
            return (short)parity;
        }

        public static string MapComParityShortToString(short parity)
        {
            return ((Parity)parity).ToString();
        }

        public static ProxyLoginMode MapProxyLoginModeShortToEnum(this short loginMode)
        {
            return (ProxyLoginMode)loginMode;
        }

        public static ProxyType MapProxyTypeShortToEnum(this short proxyType)
        {
            return (ProxyType)proxyType;
        }

        internal static StopBits MapComStopBitsStringToEnum(string text)
        {
            foreach (KeyValuePair<StopBits, string> pair in StopBitsNames)
            {
                if (pair.Value == text)
                {
                    return pair.Key;
                }
            }
            return StopBits.One;
        }
    }
}
