/*
 * A device's Telnet or SSH login as the device jobs use it: the passwords stored as SecretHelper
 * text are given here in plain text.
 */
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Utils.Secret
{
    public class ConnectionTelnet
    {
        public ConnectionTelnet(DeviceTelnetCfg cfg)
        {
            UserName = cfg.UserName;
            Port = cfg.Port;
            Password = SecretHelper.DecryptPasswordStr(cfg.Password);
            AdminPassword = SecretHelper.DecryptPasswordStr(cfg.AdminPassword);
        }

        public string UserName { get; private set; }
        public long Port { get; private set; }
        public string Password { get; private set; }
        public string AdminPassword { get; private set; }
    }

    public class ConnectionSsh
    {
        public ConnectionSsh(DeviceSSHCfg cfg)
        {
            UserName = cfg.UserName;
            Port = cfg.Port;
            Password = SecretHelper.DecryptPasswordStr(cfg.Password);
            AdminPassword = SecretHelper.DecryptPasswordStr(cfg.AdminPassword);
        }

        public string UserName { get; private set; }
        public long Port { get; private set; }
        public string Password { get; private set; }
        public string AdminPassword { get; private set; }
    }
}
