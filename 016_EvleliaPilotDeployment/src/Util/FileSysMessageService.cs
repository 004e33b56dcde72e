/*
 * Wraps each INotifyService dialog so the file-system view model's table control is hidden while
 * the dialog is open. Each method fetches the view model from the service locator, hides the
 * table, delegates to the service, and restores visibility in finally. The table therefore comes
 * back even when the dialog throws. Exceptions are logged and swallowed, and methods that return a
 * value fall back to a negative answer.
 */
using Evlelia.Common.Model;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows;

namespace Evlelia.PilotDeployment.Util
{
    public class FileSysMessageService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(FileSystemManagementViewModel));

        /// <summary>
        /// Resolved once, when the instance is constructed. A service locator with no
        /// INotifyService registration makes construction fail rather than the first dialog call.
        /// </summary>
        INotifyService MessageService = ServiceLocator.Current.GetInstance<INotifyService>();

        
        public void ShowInfo(string content, string title = "通知", Window owner = null)
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                // Hidden rather than Collapsed, so the table keeps its layout space while it is
                // not drawn and the surrounding layout does not shift.
                viewModel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowInfo(content, title, owner);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                // This runs in finally, so visibility is restored after a normal return, after a
                // logged exception, or after a return inside try.
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public void ShowError(string content, string title = "通知", Window owner = null)
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                viewModel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowError(content, title, owner);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public bool ShowConfirm(string content, string title = "请确认", Window owner = null)
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                viewModel.TableControlVisibility = Visibility.Hidden;
                // The dialog's answer is computed before finally runs, so the caller gets it back
                // with the table already shown again.
                return MessageService.ShowConfirm(content, title, owner);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                // A failed confirmation counts as not confirmed, so callers that proceed only on
                // true skip their action.
                return false;
            }
            finally
            {
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public void ShowPopup(Window win)
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                viewModel.TableControlVisibility = Visibility.Hidden;
                // The caller's own window is shown, and the table stays hidden for as long as the
                // service call takes.
                MessageService.ShowPopup(win);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public void ShowSuccess(string content, Window owner = null, string title = "成功")
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                viewModel.TableControlVisibility = Visibility.Hidden;
                // The owner argument comes before the title here, unlike ShowInfo and ShowError,
                // so positional calls must follow this order.
                MessageService.ShowSuccess(content, owner, title);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }

        public ResultViewResult ShowThreeState(string content, Window owner = null, string title = "", string yes = "", string no = "", string cancel = "")
        {
            var viewModel = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
            try
            {
                viewModel.TableControlVisibility = Visibility.Hidden;
                return MessageService.ShowThreeState(content, owner, title, yes, no, cancel);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                // A failure maps to ResultViewResult.Cancle, the same value the caller receives
                // when the user cancels.
                return ResultViewResult.Cancle;
            }
            finally
            {
                viewModel.TableControlVisibility = Visibility.Visible;
            }
        }
    }
}
