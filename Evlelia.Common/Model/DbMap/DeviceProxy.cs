/*
 * One proxy hop of a device (the hops are logged into in ProxyLevel order before the device).
 * Made from the stored proxy settings, with the password as SecretHelper text; ProxyPassword
 * gives it in plain text.
 */
using Evlelia.Common.Utils.Secret;

namespace Evlelia.Common.Model.DbMap
{
    public class DeviceProxy
    {
        private readonly string _password;

        public DeviceProxy(long deviceId, int proxyLevel, short proxyType, short loginMode, string ip, long port, string userName, string password)
        {
            DeviceId = deviceId;
            ProxyLevel = proxyLevel;
            ProxyType = Mapper.MapProxyTypeShortToEnum(proxyType);
            LoginType = Mapper.MapProxyLoginModeShortToEnum(loginMode);
            ProxyAddress = ip;
            ProxyPort = port;
            ProxyUsername = userName;
            _password = password;
        }

        /// <summary>The device the hop belongs to (-20 for a temporary device).</summary>
        public long DeviceId { get; private set; }
        public int ProxyLevel { get; private set; }
        public ProxyType ProxyType { get; private set; }
        public ProxyLoginMode LoginType { get; private set; }
        public string ProxyAddress { get; private set; }
        public long ProxyPort { get; private set; }
        public string ProxyUsername { get; private set; }

        public string ProxyPassword
        {
            get { return SecretHelper.DecryptPasswordStr(_password); }
        }
    }
}
