/*
 * The one registration point of Evlelia.Common's services: points the service locator at
 * SimpleIoc.Default and registers each service there (once), then announces it with a
 * ServiceRegisteredMessage(ServiceType.CommonService). The shell calls it at start and each
 * module's Init may call it too (repeated calls only announce again).
 */
using Evlelia.Common.IFrame.Section.Docking;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.ServicesExport.Interface.NetworkConfiguration;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Common.ServicesExport
{
    public static class CommonServices
    {
        /// <summary>
        /// A private lock, taken only by Register, so that concurrent callers cannot both find a
        /// service missing and register it twice.
        /// </summary>
        private static readonly object RegisterLock = new object();

        public static void Register()
        {
            lock (RegisterLock)
            {
                // Set again on every call, always to the same SimpleIoc.Default container.
                ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
                SimpleIoc ioc = SimpleIoc.Default;
                // Each guard keeps whatever is already registered for the interface, including an
                // implementation another module registered before this ran.
                if (!ioc.IsRegistered<INotifyService>()) ioc.Register<INotifyService, NotifyService>();
                if (!ioc.IsRegistered<IUserRecordService>()) ioc.Register<IUserRecordService, UserRecordService>();
                if (!ioc.IsRegistered<IRegistryService>()) ioc.Register<IRegistryService, RegistryService>();
                if (!ioc.IsRegistered<IShareDataService>()) ioc.Register<IShareDataService, ShareDataService>();
                if (!ioc.IsRegistered<IConfigService>()) ioc.Register<IConfigService, ConfigService>();
                if (!ioc.IsRegistered<IValidateService>()) ioc.Register<IValidateService, ValidateService>();
                if (!ioc.IsRegistered<INodeService>()) ioc.Register<INodeService, NodeService>();
                if (!ioc.IsRegistered<IPlatDataService>()) ioc.Register<IPlatDataService, PlatDataService>();
                if (!ioc.IsRegistered<IDockingStateService>()) ioc.Register<IDockingStateService, DockingStateService>();
                if (!ioc.IsRegistered<IAreaLayoutService>()) ioc.Register<IAreaLayoutService, AreaLayoutService>();
                if (!ioc.IsRegistered<IResService>()) ioc.Register<IResService, ResService>();
                // Runs on every call, not just the first, and inside the lock after
                // ShareDataService has been registered.
                ShareDataService.TrackArea();
            }
            // Sent after leaving the lock, so recipients handle it without blocking other threads
            // that are calling Register.
            Messenger.Default.Send(new ServiceRegisteredMessage(ServiceType.CommonService));
        }
    }
}
