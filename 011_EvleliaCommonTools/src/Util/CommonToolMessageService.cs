/*
 * Shows popups and success notices through the shared notification service, hiding the tools
 * page's table during each call and restoring it in a finally block.
 */
using Evlelia.CommonTools.ViewModel;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows;

namespace Evlelia.CommonTools.Util
{
    public class CommonToolMessageService
    {
        /// <summary>
        /// Resolved from the service locator when an instance is constructed, so the locator must
        /// be configured before this class is created.
        /// </summary>
        private INotifyService MessageService = ServiceLocator.Current.GetInstance<INotifyService>();

        /// <summary>
        /// Log entries are recorded under the view model's type name.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommonToolsMainPageViewModel));

        public void ShowPopup(Window win)
        {
            var vm = ServiceLocator.Current.GetInstance<CommonToolsMainPageViewModel>();
            try
            {
                vm.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowPopup(win);
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally {
                // Runs whether the service call returns or throws, so the table is shown again
                // even after a logged failure.
                vm.TableControlVisibility = Visibility.Visible;
            }
        }

        public void ShowSuccess(string content, Window owner = null, string title = "成功")
        {
            var vm = ServiceLocator.Current.GetInstance<CommonToolsMainPageViewModel>();
            try
            {
                vm.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowSuccess(content, owner ,title);
            }
            catch (Exception e)
            {
                // Only the message is logged and the exception is swallowed, so callers cannot
                // tell that the notice failed.
                Lgr.Error(e.Message);
            }
            finally {
                vm.TableControlVisibility = Visibility.Visible;
            }
        }
    }
}
