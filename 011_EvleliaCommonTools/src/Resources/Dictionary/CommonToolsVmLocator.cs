/*
 * Registers the toolbox's service and view model with MVVM Light's SimpleIoc and gives the page's
 * XAML one place to fetch its view model. RegisterServices runs from CommonToolsInit.Init before
 * IToolService is resolved; CleanUp runs from CommonToolsLoad.UnInit.
 */
using Evlelia.CommonTools.Service;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.CommonTools.ViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;

namespace Evlelia.CommonTools.Resources.Dictionary
{
    public class CommonToolsVmLocator
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommonToolsVmLocator));

        /// <summary>
        /// Vms is static and shared by every locator instance; it keeps each view model the
        /// property has handed out, once each, so that CleanUp can reach them all.
        /// </summary>
        private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();

        public static void RegisterServices()
        {
            // Each registration is guarded by IsRegistered, so a second RegisterServices call
            // registers nothing again and leaves the first registrations in place.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            if (!SimpleIoc.Default.IsRegistered<IToolService>())
            {
                SimpleIoc.Default.Register<IToolService, ToolService>();
            }
            if (!SimpleIoc.Default.IsRegistered<CommonToolsMainPageViewModel>())
            {
                SimpleIoc.Default.Register<CommonToolsMainPageViewModel>();
            }
        }

        public CommonToolsMainPageViewModel CommonToolsMainPageVm
        {
            get
            {
                try
                {
                    // SimpleIoc hands back the same instance for a registered type by default, so
                    // the Contains check keeps one entry per view model; any resolve error is
                    // logged, and the binding gets null.
                    var result = ServiceLocator.Current.GetInstance<CommonToolsMainPageViewModel>();
                    if (!Vms.Contains(result))
                    {
                        Vms.Add(result);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                    return null;
                }
            }
        }

        public static void CleanUp()
        {
            // Only view models fetched through CommonToolsMainPageVm are in Vms, so one that was
            // never fetched is not cleaned up.
            Vms.ForEach(item => item.Cleanup());
        }
    }
}
