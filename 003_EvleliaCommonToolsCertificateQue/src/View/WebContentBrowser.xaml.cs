/*
 * Hosts a WinForms WebBrowser (WebBrowserWatch) in a WPF window that shows one fixed page, titles
 * the window, and keeps the maximize/restore buttons in step with the window state. The
 * constructor stores the trimmed target URL, and the DocumentCompleted handler navigates back to
 * it once if the first loaded page differs. Links that would open a new window load in this same
 * browser instead. LoginLMS posts URL-encoded credentials from a background thread and marshals
 * the navigation onto the UI thread. LoginOutLMS and GetLMSData are separate public entry points.
 */
using Evlelia.CommonTools.CertificateQuery.Util;
using Newtonsoft.Json.Linq;
using System;
using log4net;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using System.Web;
using System.Text;

namespace Evlelia.CommonTools.CertificateQuery.View
{
    /// <summary>
    /// WebContentBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class WebContentBrowser
    {
        /// <summary>
        /// Trimmed target address, set only when the constructor gets a non-empty strUrl; if it
        /// stays null, new Uri(url) in DocumentCompleted throws and the exception is logged.
        /// </summary>
        private String url;
        private String strKeyword = string.Empty;
        private string strLMSData = string.Empty;
        private String strProUserName = string.Empty;
        private String strProPassword = string.Empty;
        public bool IsSearch = true;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof (WebContentBrowser));

        public WebContentBrowser(String strUrl, String strTitle)
        {
            InitializeComponent();
            // Stops hosted pages' script errors from raising dialogs.
            WebBrowserWatch.ScriptErrorsSuppressed = true;
            IsSearch = true;
            // For a null or empty strUrl the title, SizeChanged handler and url are all left
            // unset; strTitle must be non-null here, since Trim is called on it.
            if (!string.IsNullOrEmpty(strUrl))
            {
                tbTitle.Text = strTitle.Trim();
                Title = tbTitle.Text;
                SizeChanged += SizeChange;
                //刷新浏览器缓存
                WindowsAPI.RefreshIESettings("");
                url = strUrl.Trim();

            }
        }

        #region 绑定窗体最大最小化操作

        /// <summary>
        /// 缩小窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 正常窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NormalWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
            maxMize.Visibility = Visibility.Visible;
            normalMize.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 最大化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaxWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized; 
            maxMize.Visibility =Visibility.Hidden;
            normalMize.Visibility = Visibility.Visible;
            
        }

        /// <summary>
        /// Runs on every size change, so the buttons also follow state changes not made through
        /// MaxWindow or NormalWindow.
        /// </summary>
        private void SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (WindowState==WindowState.Maximized)
            {
                maxMize.Visibility = Visibility.Hidden;
                normalMize.Visibility = Visibility.Visible;
            }else
            {
                maxMize.Visibility = Visibility.Visible;
                normalMize.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        //WebBrowser相关操作

        /// <summary>
        /// 加载完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WebBrowserWatch_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                Lgr.Debug("触发WebBrowserWatch_DocumentCompleted");
                // Unsubscribes before navigating, so the Navigate below cannot re-enter this
                // handler; it acts at most once per subscription.
                WebBrowserWatch.DocumentCompleted -= WebBrowserWatch_DocumentCompleted; ;
                Lgr.Debug(WebBrowserWatch.Url);
                // Uri equality decides the redirect: if the first completed page is not the stored
                // address, for example after a server redirect, the browser is sent back to url
                // once.
                if (WebBrowserWatch.Url != new Uri(url))
                {
                    Lgr.Debug("WebBrowserWatch_DocumentCompleted重定位到url：" + url);
                    WebBrowserWatch.Navigate(url);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// WebBrowser创建新的窗口，则为挂载在窗口上的WebBrowser绑定的内容
        /// </summary>
        private void WebBrowserWatch_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Lgr.Debug("触发事件WebBrowserWatch_NewWindow");
                var webBrowser = (WebBrowser)sender;
                var html = webBrowser.Document.ActiveElement.OuterHtml;//这个是WebBrowser传过来的网页内容
                // Uses the href of the focused element, such as a clicked link, and falls back to
                // the current page address when the element has none.
                var urlNew = webBrowser.Document.ActiveElement.GetAttribute("href");
                if (string.IsNullOrEmpty(urlNew))
                {
                    urlNew = webBrowser.Url.ToString();
                }
                Lgr.Debug("WebBrowserWatch_NewWindow重定位到url：" + urlNew);
                WebBrowserWatch.Navigate(urlNew);
                // Cancelling suppresses the separate browser window, so the content stays in this
                // one.
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WebBrowserWatch.Dispose();
        }

        /// <summary>
        /// 登录LMS系统
        /// </summary>
        public void LoginLMS(string userName, string password)
        {
            try
            {
              
                // strLMSData is reset to empty each time a login starts.
                strLMSData = "";
                // The 500 ms delay runs on a worker thread so the UI thread is not blocked.
                var LoginLMSThread = new Thread(() =>
                {
                    try
                    {
                        Thread.Sleep(500);
                        // UTF-8 URL encoding keeps reserved characters from splitting the form
                        // body, e.g. "a&b" becomes "a%26b".
                        userName = HttpUtility.UrlEncode(userName, Encoding.UTF8);
                        password = HttpUtility.UrlEncode(password, Encoding.UTF8);

                        // Each credential is sent under two field names.
                        string param = "user.loginId=" + userName + "&username=" + userName + "&user.password=" + password + "&pwd=" + password + "&csrfToken=CSRF_TOKEN_PLACEHOLDER";
                        string header = @"Content-Type:application/x-www-form-urlencoded";
                        byte[] bytesRequestData = Encoding.UTF8.GetBytes(param);
                        Uri uriLogin = new Uri("http://lms.example/ssoserver/sso_server.jsp");
                        //刷新浏览器缓存
                        WindowsAPI.RefreshIESettings("");
                        // Navigate must run on the UI thread that owns the control; passing
                        // non-null post data and a header makes it a form POST, and Invoke blocks
                        // the worker until it returns.
                        Dispatcher.Invoke(new Action(() => WebBrowserWatch.Navigate(uriLogin, null, bytesRequestData, header)));
                    }
                    catch (Exception ex)
                    {
                        // Exceptions inside the thread are caught here; the outer catch only
                        // covers creating and starting the thread.
                        Lgr.Error("点击查看按钮，登录LMS系统失败:" + ex.ToString());
                    }
                });

                LoginLMSThread.Start();
            }
            catch (Exception ex)
            {

                Lgr.Error("登录LMS系统失败:" + ex.ToString());
            }
        }


        /// <summary>
        /// 登出LMS系统
        /// </summary>
        public void LoginOutLMS()
        {
            try
            {
                Uri uriLoginOut = new Uri("http://lms.example/ssoserver/login_out.jsp");
                //刷新浏览器缓存
                WindowsAPI.RefreshIESettings("");
                // Logout is a plain navigation with no post data, after the same cache refresh as
                // login.
                WebBrowserWatch.Navigate(uriLoginOut);

            }
            catch (Exception ex)
            {

                Lgr.Error("点击查看按钮，登出LMS系统失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns strLMSData, which is empty from the moment LoginLMS begins.
        /// </summary>
        public string GetLMSData()
        {
            return strLMSData;
        }
    }
}
