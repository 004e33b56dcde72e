/*
 * Gives XAML bindings one place to fetch view models. The static constructor points the Common
 * Service Locator at MVVM Light's SimpleIoc and registers three view models. Each property then
 * asks the locator for its type, and SimpleIoc returns the same default instance every time, so
 * all bindings share one view model per type. Every instance handed out is recorded in Vms so that
 * Cleanup can reach it.
 */
using Evlelia.CommonTools.LinkBudgetTool.ViewModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;

namespace  Evlelia.CommonTools.LinkBudgetTool.Resources.Dictionary
{
    /// <summary>
    ///     This class contains static references to all the view models in the
    ///     application and provides an entry point for the bindings.
    /// </summary>
    public class LinkBudgetVmLocator
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LinkBudgetVmLocator));

        /// <summary>
        /// Static, so it is shared by every locator instance created from XAML.
        /// </summary>
        private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();

        /// <summary>
        ///     Registers the view models with the service locator.
        /// </summary>
        static LinkBudgetVmLocator()
        {
            // Runs once, on first use of this class, so the registrations exist before any
            // property below is read.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<LinkBudgetToolViewModel>();
            SimpleIoc.Default.Register<Evlelia.CommonTools.LinkBudgetTool.ViewModel.ShowSplitterInfoViewModel>();
            SimpleIoc.Default.Register<Evlelia.CommonTools.LinkBudgetTool.ViewModel.ShowOtherInfoViewModel>();


        }

        /// <summary>
        ///     Gets the LinkBudgetToolViewModel instance.
        /// </summary>
        public LinkBudgetToolViewModel LinkBudgetToolViewVM
        {
            get
            {
                try
                {
                    var res = ServiceLocator.Current.GetInstance<LinkBudgetToolViewModel>();

                    // Each request returns the same instance, so this check keeps Vms free of
                    // duplicates.
                    if (!Vms.Contains(res))
                    {
                        Vms.Add(res);
                    }

                    return res;
                }
                catch (Exception ex)
                {
                    // Errors are logged and null is returned, so a failing binding shows nothing
                    // instead of throwing.
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

		public ShowSplitterInfoViewModel ShowSplitterInfoVM
		{
			get
			{
				try
				{
					var res = ServiceLocator.Current.GetInstance<ShowSplitterInfoViewModel>();

					if (!Vms.Contains(res))
					{
						Vms.Add(res);
					}

					return res;
				}
				catch (Exception ex)
				{
					Lgr.Error(ex);
					return null;
				}
			}
		}

		public ShowOtherInfoViewModel ShowOtherInfoVM
		{
			get
			{
				try
				{
					var res = ServiceLocator.Current.GetInstance<ShowOtherInfoViewModel>();

					if (!Vms.Contains(res))
					{
						Vms.Add(res);
					}

					return res;
				}
				catch (Exception ex)
				{
					Lgr.Error(ex);
					return null;
				}
			}
		}

        /// <summary>
        ///     Cleans up all the resources.
        /// </summary>
        public static void Cleanup()
        {
            // Only view models already fetched through the properties are cleaned. Vms is not
            // cleared, so a second call cleans the same instances again.
            Vms.ForEach(item => item.Cleanup());
        }
    }
}
