/*
 * The proxy chain of a device (level, type, login mode, address, port, user, password); ResultProxies
 * gives it as configuration with encrypted passwords. Part 015 holds the same view model in its own
 * namespace; 017 cannot reference 015's assembly, so it keeps its copy with the members 017 uses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Secret;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.ViewModel.ConnectionViewModel
{
    public class ProxiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once and never replaced, so bindings keep the same collection. Rows are added or
        /// edited in place.
        /// </summary>
        private readonly ObservableCollection<DeviceProxyObsr> _obsrDeviceProxies = new ObservableCollection<DeviceProxyObsr>();

        public ProxiesViewModel(List<DeviceProxy> proxies, Window win)
        {
            Win = win;
            // With no proxies given, one blank level-1 row is added, so the dialog starts with one
            // row to fill in. An empty list instead yields no rows.
            if (proxies == null)
            {
                ObsrDeviceProxies.Add(new DeviceProxyObsr { ProxyLevel = 1, IpAddress = string.Empty, UserName = string.Empty, Password = string.Empty });
                return;
            }
            // Rows are added in ascending ProxyLevel order, so levels 3, 1, 2 become 1, 2, 3.
            // Login and proxy types are stored in their short form.
            foreach (DeviceProxy item in proxies.OrderBy(p => p.ProxyLevel))
            {
                ObsrDeviceProxies.Add(new DeviceProxyObsr
                {
                    UserName = item.ProxyUsername,
                    Password = item.ProxyPassword,
                    IpAddress = item.ProxyAddress,
                    ProxyLevel = item.ProxyLevel,
                    Port = item.ProxyPort,
                    LoginMode = Mapper.ToShort(item.LoginType),
                    ProxyType = Mapper.ToShort(item.ProxyType)
                });
            }
        }

        public Window Win { get; private set; }

        public ObservableCollection<DeviceProxyObsr> ObsrDeviceProxies
        {
            get { return _obsrDeviceProxies; }
        }

        public List<DeviceProxyCfg> ResultProxies
        {
            get
            {
                // No rows give null rather than an empty list, which is what callers receive once
                // every row has been removed.
                if (ObsrDeviceProxies.Count == 0)
                {
                    return null;
                }
                // Each read builds a new list in row order. The address is trimmed, the password
                // is encrypted, and the other fields are passed on as entered.
                return ObsrDeviceProxies.Select(item => new DeviceProxyCfg
                {
                    ProxyLevel = item.ProxyLevel,
                    IP = item.IpAddress.Trim(),
                    ProxyType = item.ProxyType,
                    LoginMode = item.LoginMode,
                    Port = item.Port,
                    UserName = item.UserName,
                    Password = SecretHelper.EncryptPasswordStr(item.Password, false)
                }).ToList();
            }
        }
    }
}
