/*
 * Wraps the host's notification service. The main page's table control is hidden while a popup or
 * success message is shown, and made visible again afterwards even if showing fails. The notify
 * service and the main page view model both come from the service locator, so they must be
 * registered before this class is created or used.
 */
using System;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;
using System.Windows;
using Evlelia.DocumentSearch.ViewModel;
using log4net;
namespace Evlelia.DocumentSearch.Util
{
    public class DocumentSearchMessageService
    {
        /// <summary>
        /// Logs under the main page view model's type name, not this class's.
        /// </summary>
        static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(DocumentSearchMainPageViewModel));
        /// <summary>
        /// Resolved once, when the instance is constructed.
        /// </summary>
        INotifyService MessageService = ServiceLocator.Current.GetInstance<INotifyService>();

        public void ShowPopup(Window win)
        {
            var _DocumentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();

            try
            {
                _DocumentSearchMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowPopup(win);
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                // Runs after success or after a logged failure, so this method never leaves the
                // table hidden.
                _DocumentSearchMainPageViewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public void ShowSuccess(string content, Window owner = null, string title = "成功")
        {
            var _DocumentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();

            try
            {
                _DocumentSearchMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowSuccess(content, owner, title);
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                _DocumentSearchMainPageViewModel.TableControlVisibility = Visibility.Visible;
            }
        }
    }
}
