/*
 * Registers the client's view models with the MVVM Light container and hands them out through
 * instance properties that XAML can bind to. The static constructor points the service locator at
 * SimpleIoc.Default and registers every type before any property runs. Most getters record the
 * instance they return in a shared static list. On exit, the static Cleanup walks that list and
 * calls Cleanup on each view model that was fetched.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;

namespace Evlelia.ViewModel
{
	public class ViewModelLocator
	{
		private static readonly ILog Lgr = LogManager.GetLogger(typeof(ViewModelLocator));
		/// <summary>
		/// Shared by all locator instances, it holds each tracked view model at most once, in the
		/// order each was first fetched, and only view models in it are reached by Cleanup.
		/// </summary>
		private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();

		/// <summary>
		/// Runs once before the class is first used, so ServiceLocator.Current is set and every
		/// type is registered before any getter asks for an instance.
		/// </summary>
		static ViewModelLocator()
		{
			ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
			SimpleIoc.Default.Register<MainViewModel>();
			SimpleIoc.Default.Register<HomeViewModel>();
			SimpleIoc.Default.Register<PrevSkinViewModel>();
			SimpleIoc.Default.Register<SendEmailViewModel>();
            SimpleIoc.Default.Register<EvleliaRegistersViewModel>();
            SimpleIoc.Default.Register<EvleliaLoginViewModel>();
            SimpleIoc.Default.Register<AboutViewModel>();
            SimpleIoc.Default.Register<AudioControlViewModel>();
		}

        public MainViewModel MainVM
        {
            get
            {
                try
                {
                    // SimpleIoc hands back the same cached instance on each call, so later calls
                    // find it already listed and skip the add.
                    var vm = ServiceLocator.Current.GetInstance<MainViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    // A failure to build the view model is logged and null is returned, so the
                    // bound view gets no data context instead of an exception.
                    Lgr.Error(ex);
                    return null;
                }
                
            }
        }

        public HomeViewModel HomeVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<HomeViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }

            }
        }

        public SendEmailViewModel SendEmailVM
        {
            get
            {
                // Unlike the tracked getters, this one neither records its instance nor catches
                // errors, so Cleanup does not reach it and failures reach the caller.
                return ServiceLocator.Current.GetInstance<SendEmailViewModel>();
            }
        }

        public AudioControlViewModel AudioControlVM
        {
            get
            {
                // Also returned without being recorded or guarded.
                return ServiceLocator.Current.GetInstance<AudioControlViewModel>();
            }
        }

        public EvleliaRegistersViewModel EvleliaRegistersVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<EvleliaRegistersViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        public EvleliaLoginViewModel EvleliaLoginVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<EvleliaLoginViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        public PrevSkinViewModel PrevSkinVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<PrevSkinViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        public AboutViewModel AboutVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<AboutViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

		/// <summary>
		/// Only view models fetched through a tracking getter are cleaned up; the list is never
		/// cleared, so a second call cleans the same instances again.
		/// </summary>
		public static void Cleanup()
		{
			Lgr.Debug("clean up");
			Vms.ForEach(item => item.Cleanup());
		}
	}
}
