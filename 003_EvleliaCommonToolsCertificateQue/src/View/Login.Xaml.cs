/*
 * Runs a login window that fills in the user name from a saved LoginCfg, requires a non-empty name
 * and password, and checks the credentials on a separate thread while a busy indicator is shown.
 * The background method encrypts both values, calls the web service's Login with a SOAP header,
 * closes the client and passes every UI change back to the UI thread through the dispatcher. On
 * success it raises LoginSuccessEvent with a new LoginCfg holding the plain name, password and
 * save flag, then closes the window. The busy indicator is cleared on every outcome.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Evlelia.CommonTools.CertificateQuery.Util;
using Evlelia.CommonTools.CertificateQuery.ViewModel;
using log4net;
using System.Threading;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Secret;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.CommonTools.CertificateQuery.MaintenanceWebService;

namespace Evlelia.CommonTools.CertificateQuery.View
{
    /// <summary>
    /// 登录页面交互逻辑
    /// </summary>
    public partial class Login : Window
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(Login));
        //导入通知服务接口
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }

        /// <summary>
        /// 初始化登录页面
        /// </summary>
        /// <param name="loginCfg">上一次保存的登录配置</param>
        public Login(LoginCfg loginCfg)
        {
            try
            {
                //获取引入的服务(导出程序集)
                AggregateCatalog aggregateCatalog = new AggregateCatalog();
                aggregateCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                CompositionContainer cc = new CompositionContainer(aggregateCatalog);
                cc.ComposeParts(this);
                Helper.SetResources();
                InitializeComponent();
                // A null configuration leaves both fields empty and the checkbox unchanged.
                if (loginCfg != null)
                {
                    // The user name is restored only when the saved flag is set.
                    if (loginCfg.IsSaveUserName)
                    {
                        this.IsSaveUserName.IsChecked = true;
                        this.UserName.Text = loginCfg.UserName;
                    }
                }
            }
            catch (Exception e)
            {
                Lgr.Error("初始化登录页面失败，原因：" + e.ToString());
                throw new Exception("初始化登录页面失败");
            }
        }

        /// <summary>
        /// 登录成功的事件
        /// </summary>
        public event LoginSuccessEventHandler LoginSuccessEvent;

        /// <summary>
        /// 登录成功的事件处理器
        /// </summary>
        /// <param name="loginCfg"></param>
        public delegate void LoginSuccessEventHandler(LoginCfg loginCfg);
        /// <summary>
        /// 点击登录按钮的click事件 执行验证并实现跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void login_Click(object sender, RoutedEventArgs e)
        {
            #region 登录验证

            if (UserName.Text == null || UserName.Text.Equals(""))
            {
                ErrorMsg.Text = "用户名不能为空";
                return;
            }
            if (Password.Password == null || Password.Password.Equals(""))
            {
                ErrorMsg.Text = "密码不能为空";
                return;
            }
            #endregion 登录验证
            // Clears any message from an earlier attempt before the new one starts.
            ErrorMsg.Text = "";
            _notifyService.ShowBusy(this, true, "登录中，请稍候...");
            // IsChecked is nullable for three-state checkboxes; null counts as not saving.
            var isSaveUserName = IsSaveUserName.IsChecked != null && (bool)IsSaveUserName.IsChecked;
            //开启线程执行登录
            Thread th = new Thread(login);
            // ParameterizedThreadStart takes a single object, so the values travel as a string
            // array in the order name, password, flag; the flag becomes "True" or "False" and
            // login parses it back with bool.Parse. Both values are trimmed, so " abc " is sent as
            // "abc".
            th.Start(new string[] { UserName.Text.Trim(), Password.Password.Trim(), isSaveUserName.ToString() });
        }

        public void login(object obj)
        {
            try
            {
                // Any other argument type throws InvalidCastException, which the outer catch
                // reports as a failed login.
                string[] str = (string[])obj;
                string userName = SecretHelper.EncryptPasswordStr(str[0], false);
                string password = SecretHelper.EncryptPasswordStr(str[1], false);

                var client = MainQueryWsFactory.GetInstance();
                var hs = new EvleliaSoapHeader
                {
                    //EvleliaWs账号
                    UserName = "[cipher]WS_USER_PLACEHOLDER",
                    Password = "[cipher]WS_PASSWORD_PLACEHOLDER"
                };
                // Returns a bool that decides success; a service or network error throws instead
                // and reaches the outer catch.
                bool resultMsg;
                try
                {
                    resultMsg = client.Login(hs, userName, password);
                }
                finally
                {
                    // Errors while closing the client are swallowed so they cannot turn an already
                    // received result into a failure.
                    try
                    {
                        //关闭服务
                        if (client != null)
                        { client.Close(); }
                    }
                    catch
                    {
                    }
                }

                if (!resultMsg)
                {
                    // Controls belong to the UI thread, so this thread only changes them through
                    // Dispatcher.Invoke, which waits until the UI thread has run the action.
                    Application.Current.Dispatcher.Invoke(new Action(() => ErrorMsg.Text = "登录失败"));
                }
                else
                {
                    //当面用户信息
                    LoginCfg lcfg = new LoginCfg();
                    lcfg.IsLogin = true;
                    // Stores the trimmed plain values, not the encrypted strings sent to the
                    // service.
                    lcfg.UserName = str[0];
                    lcfg.Password = str[1];
                    lcfg.IsSaveUserName = bool.Parse(str[2]);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The null check covers the case with no subscribers.
                        if (LoginSuccessEvent != null)
                        {
                            //传递出当登录用户信息
                            LoginSuccessEvent(lcfg);
                        }
                        // Runs after the handlers inside the same dispatcher call, so subscribers
                        // receive the configuration before the window closes.
                        Close();
                    }));
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                Application.Current.Dispatcher.Invoke(new Action(() => ErrorMsg.Text = "登录失败"));
            }
            finally
            {
                // Runs after success, a rejected login and an exception alike, so the busy overlay
                // always ends.
                _notifyService.ShowBusy(this, false, "请稍等...");
            }
        }

        /// <summary>
        /// 取消登录 退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miniMize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

    }
}
