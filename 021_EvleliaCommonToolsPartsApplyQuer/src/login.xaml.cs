/*
 * Shows the login window and passes the entered credentials on to whoever subscribes to
 * LoginSuccessEvent. The constructor fills the notify-service import through MEF, loads resources
 * and builds the XAML. A click checks for empty fields, shows a busy indicator and starts a worker
 * thread that runs Login. Login builds a LoginCfg and goes back to the UI thread through the
 * dispatcher to raise the event and close the window. ParseLoginResult turns a JSON reply into a
 * LoginResult.
 */
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.PartsApplyQuery.model;
using Evlelia.CommonTools.PartsApplyQuery.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Windows;

namespace Evlelia.CommonTools.PartsApplyQuery
{
    /// <summary>
    /// login.xaml 的交互逻辑
    /// </summary>
    public partial class login : Window
    {
        /// <summary>
        /// ComposeParts in the constructor fills this. The import is required, so composition
        /// throws if it finds no single matching export, and the constructor then throws its
        /// generic exception. Without composition, the click handler and Login would fail on a null
        /// service.
        /// </summary>
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(login));

        public login(LoginCfg loginCfg)
        {
            try
            {
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                var container = new CompositionContainer(catalog);
                container.ComposeParts(this);

                // Resources are loaded before InitializeComponent, so the XAML can resolve them
                // while it is being built.
                Helper.SetResources();
                InitializeComponent();

                // The user name is filled in only when the saved config asks for it. Otherwise the
                // box keeps its XAML default.
                if (loginCfg.IsSaveUserName)
                {
                    this.IsSaveUserName.IsChecked = true;
                    this.UserName.Text = loginCfg.UserName;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error("初始化登录页面失败，原因：" + ex.ToString());
                // Callers see only this generic message. The real cause is in the log entry
                // written just above.
                throw new Exception("初始化登录页面失败");
            }
        }

        public delegate void LoginSuccessEventHandler(LoginCfg loginCfg);

        /// <summary>
        /// This is raised on the UI thread, just before the window closes, with the LoginCfg built
        /// from the submitted form.
        /// </summary>
        public event LoginSuccessEventHandler LoginSuccessEvent;

        private void login_Click(object sender, RoutedEventArgs e)
        {
            // The check uses the untrimmed text. A name made only of spaces passes here and is
            // sent on as an empty string after Trim.
            if (this.UserName.Text == null || this.UserName.Text.Equals(""))
            {
                this.ErrorMsg.Text = "用户名不能为空";
                return;
            }
            else
            {
                if (this.Password.Password == null || this.Password.Password.Equals(""))
                {
                    this.ErrorMsg.Text = "密码不能为空";
                    return;
                }
                else
                {
                    this.ErrorMsg.Text = "";
                }
            }

            _notifyService.ShowBusy(this, true, "登录中，请稍候...");

            // Login reads this array by position: [0] the trimmed user name, [1] the trimmed
            // password, [2] the save flag as text. IsChecked being null counts as false. For
            // example, a ticked box gives "True", and bool.Parse later turns it back into true.
            string[] formValue = { UserName.Text.Trim(), Password.Password.Trim(), (IsSaveUserName.IsChecked == true).ToString() };
            // The login work runs off the UI thread so the window stays responsive. That is why
            // every control update in Login goes through the dispatcher.
            Thread login = new Thread(new ParameterizedThreadStart(Login));
            login.Start(formValue);
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void miniMize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 登录系统
        /// </summary>
        /// <param name="obj"></param>
        public void Login(object obj)
        {
            // This runs on the worker thread. The finally block hides the busy indicator whatever
            // the outcome, including after an exception.
            try
            {
                string[] formValue = (string[])obj;
                // Only the user name goes into the logged string. The password is written as
                // asterisks.
                string jsonString = "{'username':'" + formValue[0] + "','password':'******'}";
                Lgr.Info("###" + jsonString);

                LoginResult result = new LoginResult();
                result.IsSuccess = true;

                if (result.IsSuccess)
                {
                    LoginCfg loginCfg = new LoginCfg();
                    loginCfg.IsLogin = true;
                    loginCfg.UserName = formValue[0];
                    loginCfg.Password = formValue[1];
                    loginCfg.IsSaveUserName = bool.Parse(formValue[2]);

                    // Invoke blocks the worker until this lambda has run on the UI thread. The
                    // event fires before Close, so subscribers receive the config while the window
                    // still exists.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (LoginSuccessEvent != null)
                        {
                            LoginSuccessEvent(loginCfg);
                        }
                        this.Close();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ErrorMsg.Text = result.ErrorMessage;
                    }));
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                // The error text is set on the UI thread, because this catch runs on the worker
                // thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.ErrorMsg.Text = "登录失败";
                }));
            }
            finally
            {
                //关闭对话框
                _notifyService.ShowBusy(this, false, "请稍等...");
            }
        }

        /// <summary>
        /// 解析登录接口返回值
        /// </summary>
        /// <param name="resultStr"></param>
        /// <returns></returns>
        public LoginResult ParseLoginResult(string resultStr)
        {
            LoginResult result = new LoginResult();
            try
            {
                // The reply must be a JSON object. The cast fails for anything else, and a missing
                // key makes the indexer return null. Both cases end in the catch, which logs the
                // cause and throws a generic exception.
                JObject jo = (JObject)JsonConvert.DeserializeObject(resultStr);
                string status = jo["status"].ToString();
                // Only the exact text "true" counts as success. For example,
                // {"status":"true","type":"A"} gives IsSuccess true and CustomerType "A", while
                // any other status takes the "message" value as the error text.
                if (status.Equals("true"))
                {
                    result.IsSuccess = true;
                    result.CustomerType = jo["type"].ToString();
                }
                else
                {
                    result.IsSuccess = false;
                    result.ErrorMessage = jo["message"].ToString();
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error("解析登录接口返回值出错，原因：" + ex.ToString());
                throw new Exception("解析登录接口返回值出错");
            }
        }

    }
}
