/*
 * Registers the trouble-shooting services and view models with MVVM Light's SimpleIoc, and exposes
 * each view model as a property for XAML binding. RegisterVmAndServices must run before any getter
 * is read, because it points ServiceLocator at SimpleIoc.Default. Each getter resolves the default
 * instance, records it once in the shared static list, and on any failure logs the error and
 * returns null. Cleanup later calls Cleanup on every view model handed out through these getters.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Evlelia.TroubleShooting.Service;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.TroubleShooting.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using log4net;

namespace Evlelia.TroubleShooting.Resources.Dictionary
{
    public class TroubleShootingVmLocator
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TroubleShootingVmLocator));

        /// <summary>
        /// Static, so every locator instance shares one record of the view models it has handed
        /// out.
        /// </summary>
        private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();
                
        public static void RegisterVmAndServices()
        {
            // Everything that resolves through ServiceLocator.Current, such as ScriptNodeProvider,
            // depends on this line.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            #region Register service
            // Services are mapped from interface to implementation, so callers resolve them by
            // interface only.
            SimpleIoc.Default.Register<IGatherScriptNodeService, GatherScriptNodeService>();
            SimpleIoc.Default.Register<IAnalysisEchoService, AnalysisEchoService>();
            SimpleIoc.Default.Register<ICallPythonService, CallPythonService>();
            SimpleIoc.Default.Register<IPreContionService, PreContionService>();
            SimpleIoc.Default.Register<ICmdExtendService, CmdExtendService>();
            SimpleIoc.Default.Register<IScriptManagerService, ScriptManagerService>();
            #endregion

            #region Register view model
            // View models are registered by concrete type and are created on their first
            // GetInstance call.
            SimpleIoc.Default.Register<TroubleShootingMainPageViewModel>();
            SimpleIoc.Default.Register<ScriptManageViewModel>();
            SimpleIoc.Default.Register<TroubleShootingViewModel>();
            SimpleIoc.Default.Register<SelectDeviceViewModel>();
            SimpleIoc.Default.Register<SelectScriptViewModel>();
            SimpleIoc.Default.Register<CheckCustomScriptViewModel>();
            SimpleIoc.Default.Register<CheckFrozenScriptViewModel>();
            SimpleIoc.Default.Register<AddScriptNodeViewModel>();
            SimpleIoc.Default.Register<AddTmpDeviceViewModel>();
            #endregion
        }

        /// <summary>
        /// SimpleIoc returns the same default instance on each call, so repeated binding reads add
        /// it to Vms only once.
        /// </summary>
        public TroubleShootingMainPageViewModel TroubleShootingMainPageVm
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<TroubleShootingMainPageViewModel>();
                    if (!Vms.Contains(result))
                    {
                        Vms.Add(result);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    // The exception is swallowed, so the binding receives null and the view gets
                    // no DataContext instead of crashing.
                    Lgr.Error(e);
                    return null;
                }

            }
        }
        /// <summary>
        /// Uses the same resolve, record-once and log-on-failure pattern as the getter above.
        /// </summary>
        public ScriptManageViewModel ScriptManageVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<ScriptManageViewModel>();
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
        /// <summary>
        /// Uses the same pattern, so a resolution failure shows up only in the log and as a null
        /// binding.
        /// </summary>
        public TroubleShootingViewModel TroubleShootingVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<TroubleShootingViewModel>();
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
        /// <summary>
        /// Uses the same pattern.
        /// </summary>
        public SelectDeviceViewModel SelectDeviceVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<SelectDeviceViewModel>();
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
/// <summary>
/// Uses the same pattern, and the selection view model is added to Vms on its first read.
/// </summary>
public SelectScriptViewModel SelectScriptVM
{
    get
    {
        try
        {
            var result = ServiceLocator.Current.GetInstance<SelectScriptViewModel>();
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
        /// <summary>
        /// Uses the same pattern.
        /// </summary>
        public CheckCustomScriptViewModel CheckCustomScriptVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<CheckCustomScriptViewModel>();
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
        /// <summary>
        /// Uses the same pattern.
        /// </summary>
        public CheckFrozenScriptViewModel CheckFrozenScriptVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<CheckFrozenScriptViewModel>();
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

        /// <summary>
        /// Uses the same pattern.
        /// </summary>
        public AddScriptNodeViewModel AddScriptNodeVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<AddScriptNodeViewModel>();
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
        /// <summary>
        /// Uses the same pattern.
        /// </summary>
        public AddTmpDeviceViewModel AddTmpDeviceVM
        {
            get
            {
                try
                {
                    var result = ServiceLocator.Current.GetInstance<AddTmpDeviceViewModel>();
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

        /// <summary>
        /// Only view models that were read through a getter are cleaned up, and Vms is not cleared,
        /// so a second call cleans them again.
        /// </summary>
        public static void Cleanup()
        {
            Vms.ForEach(item => item.Cleanup());
        }
    }
}
