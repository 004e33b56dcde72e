// Copy of 015's Evlelia.Maintenance.ViewModel.ConnectionViewModel.ProxiesViewModel (016 cannot reference 015).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common;
using Evlelia.Common.Modules.DeviceManage.Model;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Secret;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Mapper = Evlelia.Common.Model.Mapper;

namespace Evlelia.PilotDeployment.ViewModel.ConnectionViewModel
{
    public class ProxiesViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ProxiesViewModel));
        /// <summary>
        /// True when built without a proxy list. IsInputChanged then treats any row as a change.
        /// </summary>
        private readonly bool _isNew;

        /// <summary>
        /// The caller's list, sorted in place by the constructor. IsInputChanged compares it row by
        /// row against ObsrDeviceProxies.
        /// </summary>
        private readonly List<DeviceProxy> _originalProxies;

        /// <summary>
        /// Static, so each new instance's constructor replaces the service that all instances use
        /// for their error messages.
        /// </summary>
        private static INotifyService _notifyService;

        private ObservableCollection<DeviceProxyObsr> _obsrDeviceProxies = new ObservableCollection<DeviceProxyObsr>();
        private RelayCommand<DeviceProxyObsr> _addProxyCommand;
        private RelayCommand<DeviceProxyObsr> _deviceProxyCommand;
        public ProxiesViewModel()
        {
            _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
        }

        /// <summary>
        /// Chains the parameterless constructor first, so _notifyService is set before any command
        /// can show an error.
        /// </summary>
        public ProxiesViewModel(List<DeviceProxy> proxies, Window win)
            : this()
        {
            Win = win;
            // A new set starts with one empty level-1 row, because DeleteProxyCommand refuses to
            // remove the last remaining row.
            if (proxies == null)
            {
                _isNew = true;

                ObsrDeviceProxies.Clear();
                ObsrDeviceProxies.Add(new DeviceProxyObsr
                                          {
                                              ProxyLevel = 1
                                          });
                return;
            }
            _isNew = false;

            // Sorting with DeviceProxyCompaer fixes the row order that IsInputChanged pairs by
            // index. Because List.Sort works in place, it reorders the caller's list too.
            proxies.Sort(new DeviceProxyCompaer());
            _originalProxies = proxies;

            // Login type and proxy type are held as short codes in the rows. IsInputChanged maps
            // them back to enums to compare.
            foreach (DeviceProxy item in proxies)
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
        /// <summary>
        /// For an existing set, a different row count counts as a change. Otherwise row i is
        /// compared field by field with original i, so a reorder alone also reports a change.
        /// </summary>
        public bool IsInputChanged
        {
            get
            {
                if (_isNew)
                {
                    return ObsrDeviceProxies.Count != 0;
                }
                if (_originalProxies.Count != ObsrDeviceProxies.Count)
                {
                    return true;
                }

                for (int index = 0; index < _originalProxies.Count; index++)
                {
                    DeviceProxy oita = _originalProxies[index];

                    DeviceProxyObsr nita = ObsrDeviceProxies[index];

                    if (oita.ProxyUsername != nita.UserName ||
                        oita.ProxyPassword != nita.Password ||
                        oita.ProxyAddress != nita.IpAddress ||
                        oita.ProxyPort != nita.Port ||
                        oita.ProxyLevel != nita.ProxyLevel ||
                        oita.LoginType != Mapper.MapProxyLoginModeShortToEnum(nita.LoginMode) ||
                        oita.ProxyType != Mapper.MapProxyTypeShortToEnum(nita.ProxyType))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public List<DeviceProxyCfg> ResultProxies
        {
            get
            {
                // No rows yields null rather than an empty list.
                if (ObsrDeviceProxies.Count == 0)
                {
                    return null;
                }

                // The IP is trimmed, and each password is encrypted through
                // SecretHelper.EncryptPasswordStr with false. Level, type, login mode, port and
                // user name pass through unchanged.
                return ObsrDeviceProxies.Select(item => new DeviceProxyCfg
                                                            {
                                                                ProxyLevel = item.ProxyLevel,
                                                                IP = item.IpAddress.Trim(),
                                                                ProxyType = item.ProxyType,
                                                                LoginMode = item.LoginMode,
                                                                Port = item.Port,
                                                                UserName = item.UserName,
                                                                Password =
                                                                    SecretHelper.EncryptPasswordStr(item.Password,false)
                                                            }).ToList();
            }
        }

        public List<string> ProxyTypes
        {
            get
            {
                return Mapper.ProxyTypesString;
            }
        }

        public List<string> ProxyLoginTypes
        {
            get { return Mapper.ProxyLoginTypesString; }
        }

        public ObservableCollection<DeviceProxyObsr> ObsrDeviceProxies
        {
            get { return _obsrDeviceProxies; }
            internal set { Set(() => ObsrDeviceProxies, ref _obsrDeviceProxies, value); }
        }

        /// <summary>
        /// Adds a row after p, relying on the row at index n-1 holding level n. Example: with
        /// levels 1,2,3 and p at level 1, levels 2 and 3 become 3 and 4. A new level-2 row is then
        /// inserted at index 1, giving 1,2,3,4.
        /// </summary>
        public RelayCommand<DeviceProxyObsr> AddProxyCommand
        {
            get
            {
                return _addProxyCommand ?? (_addProxyCommand = new RelayCommand<DeviceProxyObsr>(p =>
                    {

                        // Five rows is the limit; a sixth is refused with an error message.
                        if (ObsrDeviceProxies.Count >= 5)
                        {
                            _notifyService.ShowError("最多只能有5级代理", "错误", null);

                            return;
                        }
                        // When p is the last row, appending with level p+1 needs no renumbering.
                        if (ObsrDeviceProxies.IndexOf(p) == ObsrDeviceProxies.Count - 1)
                        {
                            ObsrDeviceProxies.Add(new DeviceProxyObsr
                                                       {
                                                           ProxyLevel = Convert.ToInt16(p.ProxyLevel + 1),
                                                       });
                            return;
                        }
                        // Renumbering runs before the insert, so the new row, which already holds
                        // p+1, is not bumped as well.
                        foreach (var deviceProxyObsr in ObsrDeviceProxies.Where(item => item.ProxyLevel > p.ProxyLevel))
                        {
                            deviceProxyObsr.ProxyLevel += 1;
                        }
                        ObsrDeviceProxies.Insert(
                            p.ProxyLevel, new DeviceProxyObsr
                            {
                                ProxyLevel = Convert.ToInt16(p.ProxyLevel + 1),
                            });
                    }));
            }
        }

        /// <summary>
        /// Removes p and closes the gap in levels. Example: with levels 1,2,3 and p at level 2, the
        /// level-3 row becomes 2 and p is removed, leaving 1,2.
        /// </summary>
        public RelayCommand<DeviceProxyObsr> DeleteProxyCommand
        {
            get
            {
                return _deviceProxyCommand ?? (_deviceProxyCommand = new RelayCommand<DeviceProxyObsr>(p =>
                    {
                        // The only remaining row is never removed; an error message is shown
                        // instead.
                        if (ObsrDeviceProxies.Count == 1)
                        {
                            _notifyService.ShowError("最后一个代理不可以删除，如果不想启动代理，请取消勾选使用代理", "错误", null);

                            return;
                        }

                        foreach (var deviceProxyObsr in ObsrDeviceProxies.Where(item => item.ProxyLevel > p.ProxyLevel))
                        {
                            deviceProxyObsr.ProxyLevel -= 1;
                        }

                        ObsrDeviceProxies.Remove(p);
                    }));
            }
        }
    }
}
