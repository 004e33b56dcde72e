/*
 * Backs a login dialog whose view binds the user name, password and three enable flags.
 * RegisterCommand validates the input, disables the inputs, shows a busy overlay and starts a
 * thread that runs ChannelLogin or ZALMETIXLogin, chosen by the account type that InitParam
 * stored. Each login routine checks the credentials through a SOAP client and, on success, records
 * an activation entry on the server, writes the session's account fields into Constants and closes
 * the window with DialogResult true. All UI work from the login thread goes through
 * Application.Current.Dispatcher.Invoke, and every exit path ends in a finally block that hides
 * the overlay and re-enables the inputs. InitParam must run before the commands are used, because
 * it supplies Win and the account type.
 */
using System;
using Evlelia.Common.Utils;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using System.Windows;
using Evlelia.Common.Utils.Secret;
using System.Threading;
using Evlelia.RegisterServiceReference;
using Evlelia.Util;
using Microsoft.Windows.Shell;

namespace Evlelia.ViewModel
{
    /// <summary>
    /// 星级渠道自动登录视图模型
    /// </summary>
    public class EvleliaLoginViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(EvleliaLoginViewModel));
        /// <summary>
        /// Resolved once, when the type is first initialized, so the service locator must already
        /// be configured by then. The instance is shared by every view model of this type.
        /// </summary>
        static INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>(); //依赖注入通知服务接口

        #region 相关属性

        /// <summary>
        /// 1-代表星级渠道登录   2-代表H3C工程师登录
        /// </summary>
        static int UserType = 0;
        private string _title = string.Empty;
        /// <summary>
        /// 界面标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            // Only code in this assembly can set the title, and InitParam does so. MVVM Light's
            // Set raises PropertyChanged only when the value actually changes.
            internal set
            {
                Set(() => Title, ref _title, value);
            }
        }
        private string _kindlyTips = string.Empty;
        /// <summary>
        /// 登录提示语
        /// </summary>
        public string KindlyTips
        {
            get { return _kindlyTips; }
            internal set
            {
                Set(() => KindlyTips, ref _kindlyTips, value);
            }
        }
        private string _userName = string.Empty;
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                Set(() => UserName, ref _userName, value);
            }
        }
        private string _password = string.Empty;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                Set(() => Password, ref _password, value);
            }
        }

        /// <summary>
        /// ConfirmEnable, UserNameEnabled and PwdEnabled always change together. They are false
        /// while a login is running and true again on every exit path, so the user cannot edit the
        /// inputs or click again mid-request.
        /// </summary>
        private bool _confirmEnable = true;
        /// <summary>
        /// 确认按钮是否可用
        /// </summary>
        public bool ConfirmEnable
        {
            get { return _confirmEnable; }
            set
            {
                Set(() => ConfirmEnable, ref _confirmEnable, value);
            }
        }

        private bool _userNameEnabled = true;
        /// <summary>
        /// 用户名是否可用
        /// </summary>
        public bool UserNameEnabled
        {
            get { return _userNameEnabled; }
            set
            {
                Set(() => UserNameEnabled, ref _userNameEnabled, value);
            }
        }

        private bool _pwdEnabled = true;
        /// <summary>
        /// 密码是否可用
        /// </summary>
        public bool PwdEnabled
        {
            get { return _pwdEnabled; }
            set
            {
                Set(() => PwdEnabled, ref _pwdEnabled, value);
            }
        }

        /// <summary>
        /// 创建服务窗口口
        /// </summary>
        public Window Win { get; private set; }
        #endregion

        #region 相关命令

        #region 注册与登录
        private RelayCommand _registerCommand;
        /// <summary>
        /// 注册与登录命令
        /// </summary>
        public RelayCommand RegisterCommand
        {
            get
            {
                
                // The command is built on the first get and cached, so every binding receives the
                // same instance.
                return _registerCommand
                ?? (_registerCommand = new RelayCommand(
                                      () =>
                                      {
                                          try
                                          {
                                              // The inputs are disabled synchronously on the UI
                                              // thread before any work starts. Because only the
                                              // login thread's finally block re-enables them, a
                                              // second click cannot start a second login thread.
                                              UserNameEnabled = false;
                                              PwdEnabled = false;
                                              ConfirmEnable = false;
                                              //校验前台参数合法性
                                              string msg = string.Empty;
                                              // No thread is started on this path, so the flags
                                              // must be restored here. Otherwise the dialog would
                                              // stay locked.
                                              if (CheckRegisterParmsValid(out msg) == false)
                                              {
                                                  _notifyService.ShowError(msg, "错误",null);
                                                  ConfirmEnable = true;
                                                  UserNameEnabled = true;
                                                  PwdEnabled = true;
                                                  return;
                                              }

                                              // The overlay is hidden by the login thread's
                                              // finally block, or by the catch below if starting
                                              // the thread fails.
                                              _notifyService.ShowBusy(Win,true, "登录中，请稍候...");
                                              // ParameterizedThreadStart takes a single object, so
                                              // the trimmed values travel as an array: index 0 is
                                              // the account and index 1 is the password. The login
                                              // routines cast the array back.
                                              string[] para = new string[]{UserName.Trim(),Password.Trim()};
                                              //星级渠道登录
                                              if (UserType == 1)
                                              {
                                                  Thread thread = new Thread(new ParameterizedThreadStart(ChannelLogin));
                                                  thread.Start(para);   
                                              }
                                              //H3C登录
                                              else if (UserType == 2)
                                              {
                                                  Thread thread = new Thread(new ParameterizedThreadStart(ZALMETIXLogin));
                                                  thread.Start(para);   
                                              }
                                              else
                                              {
                                                  // Any other type, including the initial 0 when
                                                  // InitParam was never called, only logs the problem
                                                  // and restores the inputs.
                                                  Lgr.Error("账户类型错误！");
                                                  ConfirmEnable = true;
                                                  UserNameEnabled = true;
                                                  PwdEnabled = true;
                                              }
                                          }
                                          catch (Exception ex)
                                          {
                                              // This catch only sees exceptions raised on the UI
                                              // thread before the login thread starts. Failures
                                              // inside ChannelLogin or ZALMETIXLogin are handled
                                              // by those methods.
                                              Lgr.Error(ex);
                                              _notifyService.ShowBusy(Win, false, "请稍等...");
                                              _notifyService.ShowError(ex.Message, "错误", null);
                                              ConfirmEnable = true;
                                              UserNameEnabled = true;
                                              PwdEnabled = true;
                                          }
                                      }));
            }
        }
        #endregion

        #region 登录窗体关闭
        private RelayCommand _closeCommand;
        /// <summary>
        /// 登录窗体关闭.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {

                return _closeCommand
                ?? (_closeCommand = new RelayCommand(
                                      () =>
                                      {
                                          // Win is null until InitParam runs, and until then the
                                          // command does nothing. CloseWindow(false) reports a
                                          // cancelled login to the code that opened the dialog.
                                          if (Win != null)
                                          {
                                              CloseWindow(false);
                                          }
                                      }));
            }
        }
        #endregion

        #region 窗口最小化
        private RelayCommand _minimizeCommand;
        /// <summary>
        /// 窗口最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand
                ?? (_minimizeCommand = new RelayCommand(
                                      () =>
                                      {
                                          if (Win != null)
                                          {
                                              // Uses SystemCommands from Microsoft.Windows.Shell
                                              // to minimize the window.
                                              SystemCommands.MinimizeWindow(Win);
                                          }
                                      }));
            }
        }
        #endregion

        #region 密码键盘输入大小写提示
        public RelayCommand _capsLockMonitorForLoginCommand;
        public RelayCommand CapsLockMonitorForLoginCommand
        {
            get
            {
                return _capsLockMonitorForLoginCommand
                ?? (_capsLockMonitorForLoginCommand = new RelayCommand(
                                      () =>
                                      {
                                          // The Caps Lock hint is refreshed only while the
                                          // password box has focus, so key presses elsewhere do
                                          // not show it.
                                          if (IsPwdLoginFocused)
                                          {
                                              IsPwdLoginToggled = Console.CapsLock;
                                          }
                                      }));
            }
        }

        public RelayCommand _pwdLoginGotKeyboardFocusCommand;
        public RelayCommand PwdLoginGotKeyboardFocusCommand
        {
            get
            {
                return _pwdLoginGotKeyboardFocusCommand
                ?? (_pwdLoginGotKeyboardFocusCommand = new RelayCommand(
                                      () =>
                                      {
                                          // The current Caps Lock state is read as soon as focus
                                          // arrives, so the hint is correct before the first key
                                          // press.
                                          IsPwdLoginFocused = true;
                                          IsPwdLoginToggled = Console.CapsLock;
                                      }));
            }
        }
        public RelayCommand _pwdLoginLostKeyboardFocusCommand;
        public RelayCommand PwdLoginLostKeyboardFocusCommand
        {
            get
            {
                return _pwdLoginLostKeyboardFocusCommand
                ?? (_pwdLoginLostKeyboardFocusCommand = new RelayCommand(
                                      () =>
                                      {
                                          // Leaving the password box always hides the hint,
                                          // whatever the Caps Lock state.
                                          IsPwdLoginFocused = false;
                                          IsPwdLoginToggled = false;
                                      }));
            }
        }

        public bool _isPwdLoginToggled= false;
        /// <summary>
        /// 登录大写字母切换
        /// </summary>
        public bool IsPwdLoginToggled
        {
            get { return _isPwdLoginToggled; }
            set
            {
                Set(() => IsPwdLoginToggled, ref _isPwdLoginToggled, value);
            }
        }

        public bool _isPwdLoginFocused= false;
        /// <summary>
        /// 登录密码键盘焦点
        /// </summary>
        public bool IsPwdLoginFocused
        {
            get { return _isPwdLoginFocused; }
            set
            {
                Set(() => IsPwdLoginFocused, ref _isPwdLoginFocused, value);
            }
        }
        #endregion

        #endregion

        #region 方法

        #region 注册登录的参数从界面设置到属性时，对参数进行合法性检查
        /// <summary>
        /// 注册登录的参数从界面设置到属性时，对参数进行合法性检查
        /// </summary>
        /// <returns></returns>
        public bool CheckRegisterParmsValid(out string msg)
        {
            // msg stays empty when the check passes, and also when an exception occurs. For
            // example, a null UserName makes Trim throw, and the method then returns false with an
            // empty msg.
            msg = string.Empty;
            try
            {
                // Both values are trimmed first, so whitespace-only input such as "   " becomes ""
                // and is rejected as empty.
                string userName = this.UserName.Trim();
                string pwd = this.Password.Trim();
                if (string.IsNullOrEmpty(userName))
                {
                    msg = "用户名不允许为空！";
                    return false;
                }
                if (string.IsNullOrEmpty(pwd))
                {
                    msg = "密码不允许为空！";
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                return false;
            }
        }
        #endregion

        #region 星级渠道工程师登录
        /// <summary>
        /// 星级渠道工程师登录
        /// </summary>
        /// <param name="obj"></param>
        private void ChannelLogin(object obj)
        {
            EvleliaWSSoapClient client = null;
            try
            {
                // obj is the two-element array built by RegisterCommand: [0] is the account and
                // [1] is the password.
                string[] para = (string[])obj;
                //登录必须用动态地址，不然生产服务器升级了，只能人工到每个客户PC端修改WS引用的地址配置
                client = WSHelper.CreateDynamicWebService();
                // Throwing here sends the message to the outer catch, which shows it to the user.
                // The finally block still restores the UI.
                if (client == null)
                {
                    throw new Exception("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！");
                }
                // The SOAP header carries the service credentials from Constants. These are
                // separate from the engineer's own account and password.
                EvleliaSoapHeader head = new EvleliaSoapHeader();
                head.UserName = Constants.WS_USERNAME;
                head.Password = Constants.WS_PASSWORD;
                // Both values are encrypted with SecretHelper before they are sent. Later,
                // Constants stores the account in plain form but the password in this encrypted
                // form.
                string user = SecretHelper.EncryptPasswordStr(para[0], false);
                string pwd = SecretHelper.EncryptPasswordStr(para[1], false);
                bool result = false;
                try
                {
                    result = client.AgentEngineerLogin(head,user, pwd);
                }
                catch (Exception ex)
                {
                    // A transport failure shows the network and proxy message and returns. The
                    // return still passes through the finally block, which hides the overlay and
                    // re-enables the inputs.
                    Lgr.Error(ex);
                    Lgr.Error("e.Message: " + ex.Message);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowError("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！", "错误",null);
                    }));
                    return;
                }
                // A false result means the service rejected the credentials. No session fields are
                // written in that case.
                if (result == false)
                {
                    Lgr.Error("登录result" + result.ToString());
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowError("用户名或密码错误，登录失败！", "错误", null);
                    }));
                }
                else
                {
                    try
                    {
                        // Records the activation with account type "1", using the current local
                        // time for both timestamps.
                        ActivateInfo info = new ActivateInfo();
                        info.AccountName = para[0];
                        info.AccountType = "1";
                        info.CreateTime = DateTime.Now;
                        info.LastUsedTime = DateTime.Now;
                        client.AddActivateInfo(head, info);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        // The failure is re-raised with a user-facing message, which the outer
                        // catch displays. Because of that, the session fields below are never set
                        // when recording fails.
                        throw new Exception("将账号信息添加到服务器异常！");
                    }
                    // These flags are the mirror image of those set by ZALMETIXLogin, so only one
                    // of the channel and ZALMETIX flags is true after a login. They are written on
                    // the login thread before anything is dispatched.
                    Constants.IS_CHANNEL_REGEDIT = true;
                    Constants.IS_ZALMETIX_REGEDIT = false;
                    Constants.IS_REGEDIT = true;
                    Constants.BiaoGanAccountType = "1";
                    Constants.BiaoGanAccountName = para[0];
                    Constants.BiaoGanAccountPwd = pwd;
                    // Invoke is synchronous: the success notice appears first, then DialogResult
                    // true closes the dialog. The finally block runs only after both have
                    // finished.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowSuccess("登录成功！", null, "成功");
                        CloseWindow(true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowError(ex.Message, "错误", null);
                }));
            }
            finally
            {
                if (client != null)
                {
                    try { client.Close(); } catch { client.Abort(); }
                }
                // Runs on every path, including the early return and a re-thrown exception, so the
                // dialog never stays locked behind the busy overlay.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowBusy(Win, false, "请稍等...");
                    ConfirmEnable = true;
                    UserNameEnabled = true;
                    PwdEnabled = true;
                }));
            }
        } 
        #endregion

        #region H3C工程师域账号登录
        /// <summary>
        /// H3C工程师域账号登录
        /// </summary>
        /// <param name="obj"></param>
        private void ZALMETIXLogin(object obj)
        {
            try
            {
                // Works in two stages with two different clients. The maintenance service checks
                // the account, then the dynamically addressed service records the activation.
                string[] para = (string[])obj;
                bool result = false;
                string user = SecretHelper.EncryptPasswordStr(para[0], false);
                string pwd = SecretHelper.EncryptPasswordStr(para[1], false);

                MaintenanceWebService.EvleliaWSSoapClient client = null;

                //先登录H3C域账户与密码
                client = Model.MainQueryWsFactory.GetInstance();
                // Unlike ChannelLogin, a missing client is reported directly here, followed by a
                // return. The finally block still restores the UI.
                if (client == null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowError("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！", "错误", null);
                    }));
                    return;
                }
                // The maintenance service uses its own header type, filled from literal strings
                // rather than from Constants.
                MaintenanceWebService.EvleliaSoapHeader head = new MaintenanceWebService.EvleliaSoapHeader();
                head.UserName = "[cipher]WS_USERNAME_PLACEHOLDER";
                head.Password = "[cipher]WS_PASSWORD_PLACEHOLDER";
                try
                {
                    // Close is reached only when Login returns. Any error from Close is swallowed,
                    // so it cannot turn a completed check into a failure.
                    result = client.Login(head,user, pwd);
                    try
                    {
                        if (client != null)
                        {
                            client.Close();
                        }
                    }
                    catch
                    { }
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    Lgr.Error("e.Message: " + ex.Message);
                    client.Abort();
                    // The exception text is matched in this order, and the first match wins. A
                    // message containing both "407" (the HTTP status for proxy authentication
                    // required) and "login" gets the proxy message. "LOGIN failed" matches
                    // case-insensitively and gets the wrong-credentials message. Text containing
                    // "SendTimeout" gets the timeout message, and anything else gets the generic
                    // failure.
                    if (ex.Message.Contains("407"))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _notifyService.ShowError("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！", "错误", null);
                        }));
                    }
                    else if (ex.Message.Contains("登录验证失败") || ex.Message.ToLower().Contains("login"))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _notifyService.ShowError("用户名或密码错误，登录失败！", "错误", null);
                        }));
                    }
                    else if (ex.Message.ToLower().Contains("sendtimeout"))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _notifyService.ShowError("网络异常，连接服务器超时！", "错误", null);
                        }));
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _notifyService.ShowError("登录失败！", "错误", null);
                        }));
                    }
                    return;
                }

                // A false result means the domain credentials were rejected, so nothing is
                // recorded on the server.
                if (result == false)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowError("用户名或密码错误，登录失败！", "错误", null);
                    }));
                }
                else
                {
                    EvleliaWSSoapClient soapClient = null;
                    try
                    {
                        soapClient = WSHelper.CreateDynamicWebService();
                        // The second service is created independently of the first, so it can be
                        // unavailable even after a successful check.
                        if (soapClient == null)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                _notifyService.ShowError("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！", "错误", null);
                            }));
                            return;
                        }
                        EvleliaSoapHeader head1 = new EvleliaSoapHeader();
                        head1.UserName = Constants.WS_USERNAME;
                        head1.Password = Constants.WS_PASSWORD;
                        ActivateInfo info = new ActivateInfo();
                        info.AccountName = para[0];
                        // Account type "2" marks this login kind in the server's activation record
                        // and in Constants.BiaoGanAccountType.
                        info.AccountType = "2";
                        info.CreateTime = DateTime.Now;
                        info.LastUsedTime = DateTime.Now;
                        soapClient.AddActivateInfo(head1, info);
                        try
                        {
                            if (soapClient != null)
                            {
                                soapClient.Close();
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        if (soapClient != null)
                        {
                            soapClient.Abort();
                        }
                        // If recording fails, the error is shown and the method returns before any
                        // session field is written. The account is then treated as not logged in,
                        // even though the credentials were valid.
                        Lgr.Error(ex.Message);
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            _notifyService.ShowError("将账号信息添加到服务器异常！", "错误", null);
                        }));
                        return;
                    }
                    // Sets the ZALMETIX flag and clears the channel flag. The stored password is
                    // the encrypted value produced above.
                    Constants.IS_REGEDIT = true;
                    Constants.IS_CHANNEL_REGEDIT = false;
                    Constants.IS_ZALMETIX_REGEDIT = true;
                    Constants.BiaoGanAccountType = "2";
                    Constants.BiaoGanAccountName = para[0];
                    Constants.BiaoGanAccountPwd = pwd;
                    // The success notice is shown before DialogResult true closes the dialog. Both
                    // calls run on the UI thread, as window access requires.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _notifyService.ShowSuccess("登录成功！", null, "成功");
                        CloseWindow(true);
                    }));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowError("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！", "错误", null);
                }));
            }
            finally
            {
                // Restores the UI on every exit path of this method, including the early returns
                // inside the try.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowBusy(Win, false, "请稍等...");
                    ConfirmEnable = true;
                    UserNameEnabled = true;
                    PwdEnabled = true;
                }));
            }
        } 
        #endregion

        #region 关闭登录窗体
        /// <summary>
        /// 关闭登录窗体
        /// </summary>
        /// <param name="value"></param>
        private void CloseWindow(bool value)
        {
            // Setting DialogResult closes a window opened with ShowDialog and passes the result to
            // its caller. It must run on the UI thread, which is why the login threads reach it
            // through the dispatcher.
            Win.DialogResult = value;
        } 
        #endregion

        #region 初始化参数
        //初始化参数
        public void InitParam(Window win, int userType)
        {
            // UserType is static, so the most recent InitParam call decides the login type for
            // every instance of this view model.
            this.Win = win;
            UserType = userType;
            // Account types other than 1 or 2 leave Title and KindlyTips at their previous values.
            if (UserType == 1)
            {
                this.Title = "星级渠道工程师登录";
                this.KindlyTips = "请输入星级渠道工程师账号和密码";
            }

            if (UserType == 2)
            {
                this.Title = "H3C工程师登录";
                this.KindlyTips = "请输入H3C工程师域账号和密码";
            }
            //登录界面清空原密码
            UserName = string.Empty;
            Password = string.Empty;
        } 
        #endregion
        #endregion
    }
}
