/*
 * Hosts a WinForms WebBrowser in a WPF window that either shows a given page or drives a
 * login-and-search against the learning system. LoginLMS clears the result buffer, stores the
 * keyword and may log out first. It then logs in from worker threads that marshal each navigation
 * to the UI thread. The search itself and the capture of results happen inside
 * WebBrowserWatch_DocumentCompleted, keyed on the path of each page that finishes loading.
 * GetLMSData exposes the buffer: empty while pending, "Login error" on a rejected account,
 * otherwise the result page's HTML.
 */
using System;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.Threading;

using Evlelia.DocumentSearch.Util;
using Evlelia.CommonTools.CertificateQuery.Util;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// WebContentBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class WebContentBrowser : Window
    {
        /// <summary>
        /// Set by LoginLMS and later embedded in the search request sent when the portal page
        /// completes.
        /// </summary>
        string strKeyword = string.Empty;
        /// <summary>
        /// Result buffer read by GetLMSData; reset to "" at the start of each LoginLMS call that
        /// finds credentials.
        /// </summary>
        private string strLMSData = string.Empty;

        //记录密码是否修改
        private string strProUserName = string.Empty;
        /// <summary>
        /// Both start empty, so the first LoginLMS call with credentials always triggers a logout
        /// before logging in.
        /// </summary>
        private string strProPassword = string.Empty;
        /// <summary>
        /// When false, WebBrowserWatch_DocumentCompleted does nothing, so loaded pages no longer
        /// drive the search flow.
        /// </summary>
        public bool IsSearch = true;
        public WebContentBrowser(string strTagName, string strUrl, string strTitle)
        {
            InitializeComponent();
			//js报错都屏蔽了
            WebBrowserWatch.ScriptErrorsSuppressed = true;
            IsSearch = true;
            // A blank URL leaves the window untitled and without navigation or size tracking; a
            // null strUrl throws here.
            if (!string.IsNullOrEmpty(strUrl.Trim()))
            {
                tbTagItem.Text = strTagName.Trim();
                tbTitle.Text = strTitle.Trim();
                this.Title = tbTitle.Text;
                // Keeps the maximise/restore buttons in step with the window state however it
                // changes, not only through these buttons.
                this.SizeChanged += new SizeChangedEventHandler(SizeChange);
                WindowsAPI.RefreshIESettings("");
                WebBrowserWatch.Navigate(strUrl.Trim());
            }
        }

        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only one of maxMize and normalMize is visible at a time; this pair of handlers and
        /// SizeChange keep them swapped.
        /// </summary>
        private void NormalWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            this.maxMize.Visibility = Visibility.Visible;
            this.normalMize.Visibility = Visibility.Collapsed;
        }

        private void MaxWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
            this.maxMize.Visibility = Visibility.Collapsed;
            this.normalMize.Visibility = Visibility.Visible;
        }

        private void SizeChange(object sender, SizeChangedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.maxMize.Visibility = Visibility.Collapsed;
                this.normalMize.Visibility = Visibility.Visible;
            }
            else
            {
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Logs under the DocumentSearchMainPage type, so entries from this window appear under
        /// that logger name.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DocumentSearchMainPage));
        public void WebBrowserWatch_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                if (!IsSearch)
                {
                    return;
                }
               
               
                // The completed page's path selects the step; paths other than the three handled
                // here are ignored.
                if (e.Url.LocalPath == "/lds/portal_toMid.do")
                {
                    string header = "Content-Type:application/x-www-form-urlencoded";
                    // Backslashes and quotes in the keyword are escaped for the JSON string
                    // literal before the whole JSON is URL-encoded, e.g. a"b becomes a\"b; the
                    // request asks for up to 500 courses by publish time, newest first.
                    byte[] postData = Encoding.UTF8.GetBytes("offeringType=1&orderBy.name=co.publish_time&orderBy.type=DESC&pageBean.pageNumber=1&pageBean.pageSize=500&paramId=001011&searchJson=" + HttpUtility.UrlEncode("[{\"type\":\"LIKE\",\"paramName\":\"courseName\",\"colName\":\"course_name\",\"tableAlias\":\"ci\",\"values\":[\"" + strKeyword.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"]}]"));
                    Lgr.Debug(postData);
                    Uri resource = new Uri("http://learning.example/lds/course/courseNavigation_search.do");
                    this.WebBrowserWatch.Navigate(resource, null, postData, header);
                }
                else if (e.Url.LocalPath == "/lds/course/courseNavigation_search.do")
                {
                    // The whole body HTML is stored as the result, which GetLMSData then returns.
                    strLMSData = this.WebBrowserWatch.Document.Body.InnerHtml;
                    Lgr.Debug("得到示例学堂学习资源搜索结果:" + strLMSData.Length);
                }
                else if (e.Url.LocalPath == "/lds/sys_login.do")
                {
                    String strHtml = this.WebBrowserWatch.Document.Body.InnerHtml;
                    // The pattern has no regex metacharacters, so it matches only that exact error
                    // block text in the login page body.
                    System.Text.RegularExpressions.Regex notkey = new System.Text.RegularExpressions.Regex("<DIV class=login_tishi>账号不存在,您没有权限访问本系统！</DIV>");
                    if (notkey.IsMatch(strHtml))
                    {
                        Lgr.Debug("登录LMS失败！账号不存在,您没有权限访问本系统！");
                        // A fixed marker instead of HTML, so callers of GetLMSData can tell a
                        // rejected account from a result.
                        strLMSData = "Login error";
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a page without a document body, are logged and swallowed,
                // leaving strLMSData unchanged.
                Lgr.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 新窗口打开课程时，在当前窗口中打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebBrowserWatch_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                System.Windows.Forms.WebBrowser browser = (System.Windows.Forms.WebBrowser)sender;
                string strHtml = browser.Document.ActiveElement.OuterHtml;
                // Greedy capture between viewCourse(' and the last following quote; for
                // viewCourse('123') the id is 123, and with no match the id is empty.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("viewCourse\\('(.*)'");
                System.Text.RegularExpressions.Match match = regex.Match(strHtml);
                string courseId = match.Groups[1].ToString();
                string statusText = browser.StatusText;
                // Replaces everything from the first "?" in the status-bar URL, e.g. view.do?a=1
                // becomes view.do?ids=123; a URL without "?" is left unchanged.
                regex = new System.Text.RegularExpressions.Regex("\\?.*");
                string strUrl = regex.Replace(statusText, "?ids=" + courseId);
                WebBrowserWatch.Navigate(strUrl);
                // Cancelling suppresses the separate window; if anything above throws, Cancel
                // stays false and the new window opens normally.
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the hosted WinForms browser as the window closes.
            this.WebBrowserWatch.Dispose();
        }

        /// <summary>
        /// 登录LMS系统
        /// </summary>
        /// <param name="strSearchText"></param>
        public void LoginLMS(string strSearchText)
        {
            try
            {
                string userName = Evlelia.Common.Utils.Constants.BiaoGanAccountName;
                string password = Evlelia.Common.Utils.Secret.SecretHelper.DecryptPasswordStr(Evlelia.Common.Utils.Constants.BiaoGanAccountPwd);
                // Missing credentials end the call before the buffer is cleared or the keyword is
                // stored, so GetLMSData keeps returning the previous result.
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                {
                    return;
                }
                strLMSData = "";
                strKeyword = strSearchText.Trim();
                // Logs out only when the credentials differ from the last ones used, then records
                // the new pair.
                if (strProPassword != password || strProUserName != userName)
                {
                    strProUserName = userName;
                    strProPassword = password;
                    Thread loginOutThread = new Thread(() => LoginOutLMS());
                    loginOutThread.Start();
                }
                Thread loginThread = new Thread(() =>
                {
                    try
                    {
                        // Gives the logout navigation a 500 ms head start; the order of logout and
                        // login rests on this delay, not on the logout completing.
                        Thread.Sleep(500);
                        // Values are URL-encoded for the form body.
                        userName = HttpUtility.UrlEncode(userName, Encoding.UTF8);
                        password = HttpUtility.UrlEncode(password, Encoding.UTF8);
                        string strPostData = "user.loginId=" + userName + "&username=" + userName + "&user.password=" + password + "&pwd=" + password + "&csrfToken=YOUR_CSRF_TOKEN";
                        string header = "Content-Type:application/x-www-form-urlencoded";
                        byte[] postData = Encoding.UTF8.GetBytes(strPostData);
                        Uri resource = new Uri("http://learning.example/ssoserver/sso_server.jsp");
                        WindowsAPI.RefreshIESettings("");
                        // WebBrowser must be used on its UI thread, so the navigation is
                        // marshalled through the Dispatcher and the worker waits until Navigate
                        // returns.
                        this.Dispatcher.Invoke(new Action(() => this.WebBrowserWatch.Navigate(resource, null, postData, header)));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error("点击查看按钮，登录LMS系统失败:" + ex.ToString());
                    }
                });
                loginThread.Start();
            }
            catch (Exception ex)
            {
                // Covers failures on the calling thread; errors inside the worker are logged by
                // its own catch.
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
                Uri resource = new Uri("http://learning.example/ssoserver/login_out.jsp");
                WindowsAPI.RefreshIESettings("");
                // Called from a worker thread by LoginLMS, so the navigation is marshalled to the
                // window's Dispatcher.
                this.Dispatcher.Invoke(new Action(() => this.WebBrowserWatch.Navigate(resource)));
            }
            catch (Exception ex)
            {
                Lgr.Error("点击查看按钮，登出LMS系统失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns "" while a search is pending, "Login error" after a rejected login, otherwise
        /// the captured result HTML.
        /// </summary>
        public string GetLMSData()
        {
            return strLMSData;
        }
    }
}
