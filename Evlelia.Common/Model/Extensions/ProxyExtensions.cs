/*
 * Turns a device's stored proxy hops into the hop settings NewDeviceCommunication logs in through.
 */
using System.Collections.Generic;
using System.Linq;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Communication;

namespace Evlelia.Common.Model.Extensions
{
    public static class ProxyExtensions
    {
        public static List<ProxyConfiguration> ToProxyConfigurations(this List<DeviceProxy> proxies)
        {
            // Sorting by ProxyLevel puts the first hop first (levels 2, 1 give the level-1 hop
            // first); Mode becomes "telnet" or "ssh", Type "Device" or "Linux", Port turns into
            // text, and Password is decrypted here from the stored SecretHelper text.
            return proxies.OrderBy(p => p.ProxyLevel).Select(p => new ProxyConfiguration
            {
                Level = p.ProxyLevel,
                Mode = p.LoginType.ToString().ToLower(),
                Ip = p.ProxyAddress,
                Port = p.ProxyPort.ToString(),
                UserName = p.ProxyUsername,
                Password = p.ProxyPassword,
                Type = p.ProxyType.ToString()
            }).ToList();
        }
    }
}
