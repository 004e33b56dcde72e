/*
 * Contract of the suite's dialogs: message, question, three-way question, count-down question,
 * popup windows and the busy overlay. Tools import it through MEF, modules resolve it through the
 * service locator; NotifyService (Evlelia.Common.ServicesExport) implements it.
 */
using System.Windows;
using Evlelia.Common.Model;

namespace Evlelia.Common.ServicesExport.Interface
{
    public interface INotifyService
    {
        void ShowInfo(string content, string title = "通知", Window owner = null);
        void ShowError(string content, string title = "错误", Window owner = null);
        void ShowSuccess(string content, Window owner = null, string title = "成功");
        bool ShowConfirm(string content, string title = "请确认", Window owner = null);
        /// <summary>Question that answers "yes" by itself when nobody clicks within timeout milliseconds.</summary>
        bool ShowConfirmWithCountDown(string content, string title, Window owner, int timeout);
        ResultViewResult ShowThreeState(string content, Window owner = null, string title = "", string yes = "", string no = "", string cancel = "");
        /// <summary>Shows the caller's window modally.</summary>
        void ShowPopup(Window win);
        /// <summary>Shows the caller's window modally and returns its DialogResult (false when none).</summary>
        bool ShowPopupEx(Window win);
        bool ShowPopupExEx(Window win, Window owner = null);
        /// <summary>Lays (isBusy) or removes (!isBusy) a busy overlay with the message over the window's content.</summary>
        void ShowBusy(Window win, bool isBusy, string message);
        /// <summary>Fits the window's busy overlay to its new size.</summary>
        void ChangeAdornerSize(Window win);
    }
}
