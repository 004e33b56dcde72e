/*
 * Registers the console's view models and its business service in the shared SimpleIoc
 * container (ConsoleInit.Init calls it once when the shell loads the module). The Common services
 * the view models take (IPlatDataService, IValidateService, ...) are registered by the shell.
 */
using Evlelia.Console.Service;
using Evlelia.Console.Service.Interface;
using Evlelia.Console.ViewModel;
using GalaSoft.MvvmLight.Ioc;

namespace Evlelia.Console.Util
{
    public class ConsoleVmLocator
    {
        public static void RegestConsoleVmLocator()
        {
            if (!SimpleIoc.Default.IsRegistered<IConsoleBusinessService>())
            {
                SimpleIoc.Default.Register<IConsoleBusinessService, ConsoleBusinessService>();
            }
            if (!SimpleIoc.Default.IsRegistered<ConsoleMainPageViewModel>())
            {
                SimpleIoc.Default.Register<ConsoleNewConnectionViewModel>();
                SimpleIoc.Default.Register<ConsoleDeviceCollectionViewModel>();
                SimpleIoc.Default.Register<ConsoleScriptInfoViewModel>();
                SimpleIoc.Default.Register<ConsoleVTViewModel>();
                // Created now: its constructor listens for the device manager's connect requests,
                // which can come before the console page is first shown.
                SimpleIoc.Default.Register<ConsoleMainPageViewModel>(true);
            }
        }
    }
}
