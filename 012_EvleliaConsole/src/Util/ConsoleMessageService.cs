/*
 * Wraps the shared INotifyService dialogs so that the main console page's table control is hidden
 * while each dialog call runs. Each method resolves ConsoleMainPageViewModel from the service
 * locator, sets TableControlVisibility to Hidden, forwards its arguments unchanged to the matching
 * INotifyService method, and in a finally block sets it back to Visible. Exceptions from the
 * dialog call are logged by message and swallowed; the methods that return a value then report
 * false or ResultViewResult.NO. The locator must be configured before an instance is constructed,
 * because the notify service is resolved in a field initializer.
 */
using System;
using Evlelia.Console.ViewModel;
using System.Windows;
using Evlelia.Console.Resources;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.Model;
using Evlelia.Common.ServicesExport.Interface;

namespace Evlelia.Console.Util
{
    public class ConsoleMessageService
    {
        /// <summary>
        /// Resolved once for each instance at construction, so a resolution failure surfaces when
        /// the object is created and not in the Show methods.
        /// </summary>
        private INotifyService MessageService = (INotifyService)ServiceLocator.Current.GetInstance(typeof(INotifyService));

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ConsoleScriptInfoViewModel));

        /// <summary>
        ///  显示提示文字
        /// </summary>
        /// <param name="content"></param>
        /// <param name="title"></param>
        /// <param name="owner"></param>
        public void ShowInfo(string content,string title = "通知",Window owner = null)
        {
            // Resolved outside the try, so a failure here reaches the caller before any visibility
            // change is made.
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowInfo(content,title,owner);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                // Runs whether the dialog call returned or threw, so the table control does not
                // stay hidden after the call.
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        ///   显示错误提示
        /// </summary>
        /// <param name="content"></param>
        /// <param name="title"></param>
        /// <param name="owner"></param>
        public void ShowError(string content,string title = "通知",Window owner = null)
        {
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
                MessageService.ShowError(content,title,owner);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        ///  窗口提示
        /// </summary>
        /// <param name="content"></param>
        /// <param name="title"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public bool ShowConfirm(string content,string title = "请确认",Window owner = null)
        {
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
               // The finally block still runs after this value is computed, so Visible is restored
               // before the caller receives the answer.
               return MessageService.ShowConfirm(content, title, owner);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
                // A failed confirmation counts as not confirmed.
                return false;
            }
            finally
            {
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        ///  窗口提示
        /// </summary>
        /// <param name="win"></param>
        public void ShowPopup(Window win)
        {
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
                // Takes a window built by the caller instead of text; the same hide-and-restore
                // wrapping applies.
                MessageService.ShowPopup(win);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        ///   显示成功
        /// </summary>
        /// <param name="content"></param>
        /// <param name="owner"></param>
        /// <param name="title"></param>
        public void ShowSuccess(string content,Window owner = null,string title = "成功")
        {
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
                // ShowSuccess takes owner before title, unlike ShowInfo and ShowError, and
                // forwards them in that same order.
                MessageService.ShowSuccess(content,owner,title);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
            }
            finally
            {
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }
        public ResultViewResult ShowThreeState(string content,Window owner = null,string title = "",string yes = "",string no = "",string cancel = "")
        {
            ConsoleMainPageViewModel conmodel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
            try
            {
                conmodel.TableControlVisibility = Visibility.Hidden;
               return MessageService.ShowThreeState(content,owner,title,yes,no,cancel);  
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
               // On failure the three-way answer falls back to NO.
               return ResultViewResult.NO;
            }
            finally
            {
                conmodel.TableControlVisibility = Visibility.Visible;
            }
        }
    }
}
