/*
 * Checks user-entered device data and returns quietly when a value is valid. When a value is bad,
 * it hands a specific EvleliaCommonErrorCode, and usually the offending text, to
 * EvleliaExceptionThrowHelper.Throw. ValidateBatch is the entry point for a whole device record:
 * it checks the device name and IP, then, if asked, the connection config chosen by ConnectionType
 * and the proxy chain. The per-part validators are public and can also be called alone. Text
 * checks test for null before an anchored regex, since Regex.IsMatch does not take null, and all
 * ports share one range check. The class keeps no state, so calls may come in any order.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services.Inerfaces;

namespace Evlelia.Common.Services
{
    /// <summary>
    /// Exported to MEF for importing tools; CommonServices also registers the same type in
    /// SimpleIoc, so both routes give a stateless instance that behaves the same.
    /// </summary>
    [Export(typeof(IValidateService))]
    public class ValidateService : IValidateService
    {
        public void ValidateName(string name)
        {
            // Requires 4 to 16 characters, each a CJK ideograph in U+4E00–U+9FA5 or an ASCII
            // letter, with no trimming: "Abcd" passes, while "Ab1d", "abc" and " Abcd" fail.
            if (name == null || !Regex.IsMatch(name, @"^[\u4e00-\u9fa5A-Za-z]{4,16}$"))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateNameInvalid);
            }
        }

        public void ValidateEmailAddress(string emailAddress)
        {
            // Only the trimmed copy is matched, but the untrimmed text goes into the error. The
            // domain needs at least one dot, so "a@b" fails and "a.b+c@d-e.com" passes.
            if (emailAddress == null || !Regex.IsMatch(emailAddress.Trim(), @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$"))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateEmailAddressInvalid, emailAddress ?? string.Empty);
            }
        }

        public void ValidateIpAddress(string ipAddress)
        {
            IPAddress parsed;
            if (ipAddress == null || !Regex.IsMatch(ipAddress, @"^\d{1,3}(\.\d{1,3}){3}$") || !IPAddress.TryParse(ipAddress, out parsed))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateIpAddressInvalid, ipAddress ?? string.Empty);
            }
        }
    
        public void ValidateBatch(AddUpdateItemBatch batch)
        {
            // Uses an empty mode and skips config checks, so only the device name and IP are
            // examined.
            ValidateBatch(batch, string.Empty, false);
        }

        public void ValidateBatch(AddUpdateItemBatch batch, string addUpdateMode, bool validateConfigs)
        {
            if (batch == null || batch.Device == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, "device");
            }
            Device device = batch.Device;
            // Length is measured after trimming: 64 visible characters with surrounding spaces
            // still pass, and a blank name fails.
            if (string.IsNullOrWhiteSpace(device.DeviceName) || device.DeviceName.Trim().Length > 64)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateDeviceNameInvalid);
            }
            ConnectionType type = device.ConnectionType;
            // A COM device may leave IP null or empty, but any IP it does give must be valid.
            // Telnet, SSH and every other type must always carry a valid IP.
            if (type != ConnectionType.Com || !string.IsNullOrEmpty(device.IP))
            {
                ValidateIpAddress(device.IP);
            }
            // Returning here leaves the per-connection config and proxies unchecked.
            if (!validateConfigs)
            {
                return;
            }
            // ConnectionType decides which of the three configs on the batch is required; the
            // other two are not looked at.
            switch (type)
            {
                case ConnectionType.Telnet:
                    ValidateTelnet(batch.DeviceTelnet);
                    break;
                case ConnectionType.SSH:
                    ValidateSsh(batch.DeviceSSH);
                    break;
                case ConnectionType.Com:
                    ValidateCom(batch.DeviceCOM);
                    break;
                default:
                    EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, "LoginMode " + device.LoginMode);
                    break;
            }
            // Proxies are checked only when enabled and present. An enabled device whose ProxyCfg
            // is null passes, whereas ValidateProxies itself would report a count of "0".
            if (device.ProxyEnabled && batch.ProxyCfg != null)
            {
                ValidateProxies(batch.ProxyCfg);
            }
        }

        public void ValidateSsh(DeviceSSHCfg ssh)
        {
            if (ssh == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, "SSH");
            }
            // SSH and Telnet are judged only on their port, 1–65535.
            ValidatePort(ssh.Port);
        }

        public void ValidateTelnet(DeviceTelnetCfg telnet)
        {
            if (telnet == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, "Telnet");
            }
            ValidatePort(telnet.Port);
        }

        public void ValidateCom(DeviceCOMCfg com)
        {
            // Case-insensitive "COM" followed by 1–999 with no leading zero: "COM1", "com12" and
            // "COM256" pass, while "COM0", "COM01" and "COM1000" fail.
            if (com == null || com.Port == null || !Regex.IsMatch(com.Port, @"^COM[1-9]\d{0,2}$", RegexOptions.IgnoreCase))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateComPortInvalid, com == null ? string.Empty : com.Port ?? string.Empty);
            }
        }

        public void ValidateProxies(IEnumerable<DeviceProxyCfg> proxies)
        {
            // The proxies are copied into a list once, so the input is enumerated a single time
            // and can be counted repeatedly. Null and empty input both report "0".
            List<DeviceProxyCfg> list = proxies == null ? new List<DeviceProxyCfg>() : proxies.ToList();
            if (list.Count == 0)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateProxiesInvalid, "0");
            }
            foreach (DeviceProxyCfg proxy in list)
            {
                // Each proxy must be non-null, have a level of at least 1, and be the only
                // non-null entry with that level. Levels 1, 2, 2 are reported as "2", while 1 and
                // 3 pass because gaps are allowed.
                if (proxy == null || proxy.ProxyLevel < 1 || list.Count(p => p != null && p.ProxyLevel == proxy.ProxyLevel) > 1)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateProxiesInvalid, proxy == null ? "null" : proxy.ProxyLevel.ToString());
                }
                ValidateIpAddress(proxy.IP);
                ValidatePort(proxy.Port);
            }
        }

        /// <summary>
        /// Accepts a long so callers can pass any integer port. The bounds are inclusive, so 0 and
        /// 65536 fail and 1 and 65535 pass.
        /// </summary>
        private static void ValidatePort(long port)
        {
            if (port < 1 || port > 65535)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidatePortInvalid, port.ToString());
            }
        }
    }
}
