/*
 * Registers the deployment module's services and view models with SimpleIoc (the container behind
 * ServiceLocator.Current) when the module is loaded, and releases them when it is unloaded.
 */
using Evlelia.PilotDeployment.Service;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.PilotDeployment.Resources.Dictionary
{
    /// <summary>
    /// Makes SimpleIoc.Default the container behind ServiceLocator and registers three services by
    /// interface and eleven view models by concrete type. Each registration is made only when the
    /// type is not yet registered, so loading the module again skips what is already there. CleanUp
    /// removes the eleven view models but leaves the services, so a later load reuses them.
    /// </summary>
    public static class PilotDeploymentVmLocator
    {
        public static void RegestPilotDeploymentVmLocator()
        {
            // The locator is pointed at SimpleIoc.Default before anything is registered, and again
            // on every call.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            if (!SimpleIoc.Default.IsRegistered<IPilotDeploymentBusinessService>())
            {
                SimpleIoc.Default.Register<IPilotDeploymentBusinessService, PilotDeploymentBusinessService>();
            }
            if (!SimpleIoc.Default.IsRegistered<IPilotDeploymentDbService>())
            {
                SimpleIoc.Default.Register<IPilotDeploymentDbService, PilotDeploymentDbService>();
            }
            if (!SimpleIoc.Default.IsRegistered<IFileSysManagementService>())
            {
                SimpleIoc.Default.Register<IFileSysManagementService, FileSysManagementService>();
            }
            // View models are registered as their own type through Register<T>, which makes the
            // same presence check as the service registrations above.
            Register<PilotDeploymentMainPageViewModel>();
            Register<CfgBackupUploadViewModel>();
            Register<CompareCfgFileViewModel>();
            Register<UploadConfigViewModel>();
            Register<SetCfgSavePathViewModel>();
            Register<DeviceVersionUploadViewModel>();
            Register<UploadVersionViewModel>();
            Register<DeviceRebootViewModel>();
            Register<FileSystemManagementViewModel>();
            Register<SelectDeviceViewModel>();
            Register<NewTempDeviceViewModel>();
        }

        /// <summary>
        /// Registers T only when it is absent, so two calls to RegestPilotDeploymentVmLocator leave
        /// one registration per view model.
        /// </summary>
        private static void Register<T>() where T : class
        {
            if (!SimpleIoc.Default.IsRegistered<T>())
            {
                SimpleIoc.Default.Register<T>();
            }
        }

        /// <summary>
        /// Only the view models are unregistered; the services remain and are skipped by the
        /// IsRegistered checks on the next load.
        /// </summary>
        public static void CleanUp()
        {
            SimpleIoc.Default.Unregister<PilotDeploymentMainPageViewModel>();
            SimpleIoc.Default.Unregister<CfgBackupUploadViewModel>();
            SimpleIoc.Default.Unregister<CompareCfgFileViewModel>();
            SimpleIoc.Default.Unregister<UploadConfigViewModel>();
            SimpleIoc.Default.Unregister<SetCfgSavePathViewModel>();
            SimpleIoc.Default.Unregister<DeviceVersionUploadViewModel>();
            SimpleIoc.Default.Unregister<UploadVersionViewModel>();
            SimpleIoc.Default.Unregister<DeviceRebootViewModel>();
            SimpleIoc.Default.Unregister<FileSystemManagementViewModel>();
            SimpleIoc.Default.Unregister<SelectDeviceViewModel>();
            SimpleIoc.Default.Unregister<NewTempDeviceViewModel>();
        }
    }
}
