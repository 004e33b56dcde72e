/*
 * Drives a WPF dialog with two sides. Registering sends the entered name, phone and email to a
 * SOAP web service and asks it to email this machine's code. Activating checks a typed code
 * against that machine code, then records the activation remotely and in the registry. The
 * register and activate commands validate input on the UI thread, disable their controls, show a
 * busy indicator, and then run the network work on a new thread whose catch or finally re-enables
 * the controls. Text fields hold placeholder strings that focus commands clear and restore, and
 * validation treats those placeholders as empty. InitParam must run first to supply the window and
 * seed the placeholders; the locator-resolved static services are fetched when the type is first
 * used, so the service locator must already be configured then.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Windows.Shell;
using System;
using System.ComponentModel;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

using Evlelia.Common.Services;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.RegisterServiceReference;
using Evlelia.Util;
using log4net;
using System.Windows.Threading;

namespace Evlelia.ViewModel
{
    /// <summary>
    /// 注册激活中心视图模型
    /// </summary>
    public class EvleliaRegistersViewModel : ViewModelBase
    {
        #region 属性和字段

        /// <summary>
        /// 日志记录
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(EvleliaRegistersViewModel));

        /// <summary>
        /// 通知服务
        /// </summary>
        private static INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

        /// <summary>
        /// 注册表服务
        /// </summary>
        private static IRegistryService _registryService = ServiceLocator.Current.GetInstance<IRegistryService>();

        /// <summary>
        /// 验证服务
        /// </summary>
        private static IValidateService _validateService = new ValidateService();

        /// <summary>
        /// 当前的窗口
        /// </summary>
        public System.Windows.Window Win { get; private set; }

        /// <summary>
        /// 窗口的标题
        /// </summary>
        private string _title = string.Empty;
        /// <summary>
        /// Title is writable only inside the assembly. InitParam assigns it, falling back to its
        /// default parameter when the caller passes nothing.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            internal set
            {
                Set(() => Title, ref _title, value);
            }
        }

        /// <summary>
        /// 选择项
        /// </summary>
        private string _selectItem;
        /// <summary>
        /// 切换选项
        /// </summary>
        public void GetSelectItem(string itemIndex)
        {
            // Sets the string index of the selected view. The registration paths call it with "1"
            // on the instance the service locator resolves, not necessarily on this object.
            SelectItem = itemIndex;
        }
        public string SelectItem
        {
            get
            {
                return _selectItem;
            }
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the new value differs from the
                // stored one, so assigning the same index twice notifies bindings once.
                Set("SelectItem", ref _selectItem, value);
            }
        }

        /// <summary>
        /// 用户名称
        /// </summary>
        private string _userName;
        /// <summary>
        /// Holds either real input or the placeholder text. The focus commands and
        /// CheckRegisterParmsValid compare against that placeholder, so changing it means changing
        /// every one of those literals together.
        /// </summary>
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                Set("UserName", ref _userName, value);
            }
        }

        /// <summary>
        /// 用户名称是否可用
        /// </summary>
        private bool _userNameIsEnabled = true;
        /// <summary>
        /// This flag moves in lockstep with RegisterEnabled, RegisterCancelEnabled,
        /// PhoneNumberIsEnabled and EmailAddressIsEnabled. RegisterCommand clears all five before
        /// starting the send thread, and each catch or finally in the register flow sets all five
        /// back to true.
        /// </summary>
        public bool UserNameIsEnabled
        {
            get
            {
                return _userNameIsEnabled;
            }
            set
            {
                Set("UserNameIsEnabled", ref _userNameIsEnabled, value);
            }
        }


        /// <summary>
        /// 联系方式(电话号码)
        /// </summary>
        private string _phoneNumber;
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                Set("PhoneNumber", ref _phoneNumber, value);
            }
        }

        /// <summary>
        /// 电话号码是否可用
        /// </summary>
        private bool _phoneNumberIsEnabled = true;
        public bool PhoneNumberIsEnabled
        {
            get
            {
                return _phoneNumberIsEnabled;
            }
            set
            {
                Set("PhoneNumberIsEnabled", ref _phoneNumberIsEnabled, value);
            }
        }


        /// <summary>
        /// 邮件地址
        /// </summary>
        private string _emailAddress;
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                Set("EmailAddress", ref _emailAddress, value);
            }
        }

        /// <summary>
        /// 邮件地址是否可用
        /// </summary>
        private bool _emailAddressIsEnabled = true;
        public bool EmailAddressIsEnabled
        {
            get
            {
                return _emailAddressIsEnabled;
            }
            set
            {
                Set("EmailAddressIsEnabled", ref _emailAddressIsEnabled, value);
            }
        }

        /// <summary>
        /// 激活码内容
        /// </summary>
        private string _activateCode = string.Empty;
        /// <summary>
        /// After InitParam this holds the placeholder rather than an empty string, which is why the
        /// activation check tests for both.
        /// </summary>
        public string ActivateCode
        {
            get
            {
                return _activateCode;
            }
            set
            {
                Set(() => ActivateCode, ref _activateCode, value);
            }
        }

        /// <summary>
        /// 激活按钮是否有效
        /// </summary>
        private bool _activateButtonIsEnabled = true;
        /// <summary>
        /// ActivateButtonIsEnabled, ActivateCancelButtonIsEnabled and ActivateCodeIsEnabled form
        /// the activation-side group. ActivateCommand clears them together, and ActivateTool
        /// restores them on both success and failure.
        /// </summary>
        public bool ActivateButtonIsEnabled
        {
            get
            {
                return _activateButtonIsEnabled;
            }
            set
            {
                Set(() => ActivateButtonIsEnabled, ref _activateButtonIsEnabled, value);
            }
        }

        /// <summary>
        /// 激活取消按钮是否有效
        /// </summary>
        private bool _activateCancelButtonIsEnabled = true;
        public bool ActivateCancelButtonIsEnabled
        {
            get
            {
                return _activateCancelButtonIsEnabled;
            }
            set
            {
                Set(() => ActivateCancelButtonIsEnabled, ref _activateCancelButtonIsEnabled, value);
            }
        }

        /// <summary>
        /// 激活码文本框是否有效
        /// </summary>
        private bool _activateCodeIsEnabled = true;
        public bool ActivateCodeIsEnabled
        {
            get
            {
                return _activateCodeIsEnabled;
            }
            set
            {
                Set(() => ActivateCodeIsEnabled, ref _activateCodeIsEnabled, value);
            }
        }

        /// <summary>
        /// 激活通知标题
        /// </summary>
        private string _activateNotifyTitle = string.Empty;
        /// <summary>
        /// The notify title and content properties are fixed text for the view. Only the
        /// constructor assigns them in this class.
        /// </summary>
        public string ActivateNotifyTitle
        {
            get
            {
                return _activateNotifyTitle;
            }
            internal set
            {
                Set(() => ActivateNotifyTitle, ref _activateNotifyTitle, value);
            }
        }

        /// <summary>
        /// 激活通知内容
        /// </summary>
        private string _activateNotifyContent = string.Empty;
        public string ActivateNotifyContent
        {
            get
            {
                return _activateNotifyContent;
            }
            internal set
            {
                Set(() => ActivateNotifyContent, ref _activateNotifyContent, value);
            }
        }

        /// <summary>
        /// 注册通知标题
        /// </summary>
        private string _registerNotifyTitle = string.Empty;
        public string RegisterNotifyTitle
        {
            get
            {
                return _registerNotifyTitle;
            }
            internal set
            {
                Set(() => RegisterNotifyTitle, ref _registerNotifyTitle, value);
            }
        }

        /// <summary>
        /// 注册按钮是否有效
        /// </summary>
        private bool _registerEnabled = true;
        public bool RegisterEnabled
        {
            get
            {
                return _registerEnabled;
            }
            set
            {
                Set(() => RegisterEnabled, ref _registerEnabled, value);
            }
        }

        /// <summary>
        /// 注册取消按钮是否有效
        /// </summary>
        private bool registerCancelEnabled = true;
        public bool RegisterCancelEnabled
        {
            get
            {
                return registerCancelEnabled;
            }
            set
            {
                Set(() => RegisterCancelEnabled, ref registerCancelEnabled, value);
            }
        }

        /// <summary>
        /// 注册通知内容
        /// </summary>
        private string _registerNotifyContent = string.Empty;
        public string RegisterNotifyContent
        {
            get
            {
                return _registerNotifyContent;
            }
            internal set
            {
                Set(() => RegisterNotifyContent, ref _registerNotifyContent, value);
            }
        }

        /// <summary>
        /// 激活码内容(每台电脑上注册后的唯一编码，用于区分用户的唯一标识)
        /// </summary>
        private string _activateCodeContent;
        /// <summary>
        /// Read-only property with no backing cache in practice, because every get re-reads the
        /// source. ActivateTool and SendEmail read it several times, and each read repeats the
        /// lookup.
        /// </summary>
        public string ActivateCodeContent
        {
            get
            {
                try
                {
                    //先从注册表取激活码,如果注册表激活码为空，则生成新的激活码
                    _activateCodeContent = Constants.ComputerActivationCode;
                    // A null or empty value from Constants triggers the registry service fallback;
                    // any non-empty value wins without touching the registry.
                    if (string.IsNullOrEmpty(_activateCodeContent))
                    {
                        _activateCodeContent = _registryService.GetEvleliaRegisterCode();
                    }
                }
                catch (Exception e3)
                {
                    Lgr.Error(e3.Message);
                    // The original exception is logged and replaced by a plain Exception carrying
                    // only its message. A caller's catch therefore sees a general Exception, not
                    // the original type.
                    throw new Exception(e3.Message);
                }
                return _activateCodeContent;
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 关闭窗口命令
        /// </summary>
        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                // The command is created lazily on first get and cached in the field, so bindings
                // reuse one instance.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Closing routes through the cancel command, so the window's close button
                        // gets the same IsSendingMail confirmation and SMTP cleanup as the cancel
                        // button. Errors from that path are only logged here.
                        RegisterCancelCommand.Execute(null);
                    }
                    catch (Exception e1)
                    {
                        Lgr.Error(e1.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// 最小化窗口命令
        /// </summary>
        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // MinimizeWindow comes from the Microsoft.Windows.Shell helpers. It is
                        // skipped when InitParam has not supplied a window yet.
                        SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }

        /// <summary>
        /// 用户名获取焦点命令
        /// </summary>
        private RelayCommand _gotFocusUserName;
        public RelayCommand GotFocusUserName
        {
            get
            {
                return _gotFocusUserName ?? (_gotFocusUserName = new RelayCommand(() =>
                {
                    // GotFocus and LostFocus form a placeholder pair. Focus clears the field only
                    // if its trimmed text equals the placeholder, and losing focus restores the
                    // placeholder only if the field is null or empty. For example, typing three
                    // spaces leaves "   " in place after focus is lost; CheckRegisterParmsValid
                    // then trims it to empty and reports the name as missing.
                    if (UserName.Trim() == "用户名")
                    {
                        UserName = string.Empty;
                    }
                }));
            }
        }

        /// <summary>
        /// 用户名失去焦命令
        /// </summary>
        private RelayCommand _lostFocusUserName;
        public RelayCommand LostFocusUserName
        {
            get
            {
                return _lostFocusUserName ?? (_lostFocusUserName = new RelayCommand(() =>
                {
                    // IsNullOrEmpty does not treat whitespace as empty, so a whitespace-only value
                    // is kept rather than replaced by the placeholder.
                    if (string.IsNullOrEmpty(UserName))
                    {
                        UserName = "用户名";
                    }
                }));
            }
        }

        /// <summary>
        /// 联系方式(电话号码)获取焦点命令
        /// </summary>
        private RelayCommand _gotFocusPhoneNumber;
        public RelayCommand GotFocusPhoneNumber
        {
            get
            {
                return _gotFocusPhoneNumber ?? (_gotFocusPhoneNumber = new RelayCommand(() =>
                {
                    // Same placeholder handling as the user name, using the phone placeholder that
                    // CheckRegisterParmsValid also rejects.
                    if (PhoneNumber.Trim() == "联系方式")
                    {
                        PhoneNumber = string.Empty;
                    }
                }));
            }
        }

        /// <summary>
        /// 联系方式(电话号码)失去焦点命令
        /// </summary>
        private RelayCommand _lostFocusPhoneNumber;
        public RelayCommand LostFocusPhoneNumber
        {
            get
            {
                return _lostFocusPhoneNumber ?? (_lostFocusPhoneNumber = new RelayCommand(() =>
                {
                    if (string.IsNullOrEmpty(PhoneNumber))
                    {
                        PhoneNumber = "联系方式";
                    }
                }));
            }
        }

        /// <summary>
        /// 邮件地址获取焦点命令
        /// </summary>
        private RelayCommand _gotFocusEmailAddress;
        public RelayCommand GotFocusEmailAddress
        {
            get
            {
                return _gotFocusEmailAddress ?? (_gotFocusEmailAddress = new RelayCommand(() =>
                {
                    // Same placeholder handling for the email field; the literal must match the
                    // one checked during validation.
                    if (EmailAddress.Trim() == "邮箱地址")
                    {
                        EmailAddress = string.Empty;
                    }
                }));
            }
        }

        /// <summary>
        /// 邮件地址失去焦点命令
        /// </summary>
        private RelayCommand _lostFocusEmailAddress;
        public RelayCommand LostFocusEmailAddress
        {
            get
            {
                return _lostFocusEmailAddress ?? (_lostFocusEmailAddress = new RelayCommand(() =>
                {
                    if (string.IsNullOrEmpty(EmailAddress))
                    {
                        EmailAddress = "邮箱地址";
                    }
                }));
            }
        }

        /// <summary>
        /// 激活码获取焦点命令
        /// </summary>
        private RelayCommand _gotFocusActiveCode;
        public RelayCommand GotFocusActiveCode
        {
            get
            {
                return _gotFocusActiveCode ?? (_gotFocusActiveCode = new RelayCommand(() =>
                {
                    // Same placeholder handling for the activation code; CheckActivateParmsValid
                    // treats this placeholder as an empty code.
                    if (ActivateCode.Trim() == "激活码")
                    {
                        ActivateCode = string.Empty;
                    }
                }));
            }
        }

        /// <summary>
        /// 激活码失去焦点命令
        /// </summary>
        private RelayCommand _lostFocusActiveCode;
        public RelayCommand LostFocusActiveCode
        {
            get
            {
                return _lostFocusActiveCode ?? (_lostFocusActiveCode = new RelayCommand(() =>
                {
                    if (string.IsNullOrEmpty(ActivateCode))
                    {
                        ActivateCode = "激活码";
                    }
                }));
            }
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        private RelayCommand _registerCommand;
        public RelayCommand RegisterCommand
        {
            get
            {
                return _registerCommand ?? (_registerCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // IsSendingMail is static, so this check is shared by every instance. When
                        // it is true, the command shows an info notice and starts nothing.
                        if (IsSendingMail)
                        {
                            _notifyService.ShowInfo("邮件发送中，请稍后再试！", "通知", null);
                            return;
                        }
                        //参数部分仍需验证，以防程序漏洞
                        string msg = string.Empty;
                        // Validation runs on the UI thread before anything is disabled, so an
                        // invalid form returns with all controls still usable.
                        bool isValid = CheckRegisterParmsValid(out msg);
                        if (!isValid)
                        {
                            _notifyService.ShowError(msg, "错误", null);
                            return;
                        }
                        // The busy indicator is shown before the controls are disabled.
                        // SendEmail's finally hides it again whatever the outcome.
                        _notifyService.ShowBusy(this.Win, true, "注册中，请稍候...");
                        //添加用户信息到后台数据库
                        RegisterEnabled = false;
                        RegisterCancelEnabled = false;
                        UserNameIsEnabled = false;
                        PhoneNumberIsEnabled = false;
                        EmailAddressIsEnabled = false;
                        // The network call and its retries run on a new thread so the dialog stays
                        // responsive. A new Thread is a foreground thread by default, so the
                        // process does not exit until SendEmail returns.
                        Thread sendThread = new Thread(SendEmail);
                        sendThread.Start();
                    }
                    catch (Exception e)
                    {
                        // Only failures while starting the send land here. It restores the same
                        // five enable flags and hides the busy indicator, mirroring SendEmail's
                        // finally.
                        Lgr.Error(e.Message);
                        RegisterEnabled = true;
                        RegisterCancelEnabled = true;
                        UserNameIsEnabled = true;
                        PhoneNumberIsEnabled = true;
                        EmailAddressIsEnabled = true;
                        IsSendingMail = false;
                        _notifyService.ShowBusy(this.Win, false, "请稍等...");
                    }
                }));
            }
        }

        /// <summary>
        /// 取消注册命令
        /// </summary>
        private RelayCommand _registerCancelCommand;
        public RelayCommand RegisterCancelCommand
        {
            get
            {
                return _registerCancelCommand ?? (_registerCancelCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (IsSendingMail)
                        {
                            // The window closes only if the user confirms. Declining leaves both
                            // the window and any pending send untouched.
                            if (_notifyService.ShowConfirm("邮件发送中，是否取消发送！", "请确认", null))
                            {
                                if (smtpClient != null)
                                {
                                    // The pending asynchronous send is cancelled first. The
                                    // handler is then detached so a later completion no longer
                                    // reaches SendCompletedCallback, and the client is disposed
                                    // before the window closes.
                                    smtpClient.SendAsyncCancel();
                                    smtpClient.SendCompleted -= SendCompletedCallback;
                                    smtpClient.Dispose();
                                }
                                CloseWindow();
                            }
                        }
                        else
                        {
                            // With no send flagged, cancelling simply closes the dialog with a
                            // false result.
                            CloseWindow();
                        }
                    }
                    catch (Exception e1)
                    {
                        // If confirming or cleanup throws, the register controls are re-enabled
                        // and IsSendingMail is cleared so a later register attempt is not blocked.
                        Lgr.Error(e1.Message);
                        IsSendingMail = false;
                        RegisterEnabled = true;
                        RegisterCancelEnabled = true;
                        UserNameIsEnabled = true;
                        PhoneNumberIsEnabled = true;
                        EmailAddressIsEnabled = true;
                    }
                }));
            }
        }

        /// <summary>
        /// 激活命令
        /// </summary>
        private RelayCommand _activateCommand;
        public RelayCommand ActivateCommand
        {
            get
            {
                return _activateCommand ?? (_activateCommand = new RelayCommand(() =>
                {
                    try
                    {
                        //参数部分仍需验证，以防程序漏洞
                        string msg = string.Empty;
                        // This only checks that a non-placeholder code was typed. Matching against
                        // the machine code happens next, still on the UI thread.
                        bool isValid = CheckActivateParmsValid(out msg);
                        if (!isValid)
                        {
                            _notifyService.ShowError(msg, "错误", null);
                            return;
                        }

                        string activeCode = ActivateCodeContent;
                        // The comparison is an exact, case-sensitive string match against the
                        // trimmed input. For example, a machine code "AB12" rejects "ab12" but
                        // accepts " AB12 ". Reading ActivateCodeContent can throw, which lands in
                        // the catch below.
                        if (activeCode != ActivateCode.Trim())
                        {
                            _notifyService.ShowError("激活码输入有误，请重新进行激活！", "错误", null);
                            return;
                        }

                        // The busy indicator and disabled controls stay in place until
                        // ActivateTool finishes on its own thread and restores them.
                        _notifyService.ShowBusy(this.Win, true, "激活中，请稍候...");
                        ActivateButtonIsEnabled = false;
                        ActivateCancelButtonIsEnabled = false;
                        ActivateCodeIsEnabled = false;

                        Thread activateThread = new Thread(ActivateTool);
                        activateThread.Start();
                    }
                    catch (Exception e1)
                    {
                        // Covers failures before the activation thread starts, such as the
                        // machine-code lookup throwing. The message is shown, controls are
                        // re-enabled, and the busy indicator is hidden.
                        Lgr.Error(e1.Message);
                        _notifyService.ShowError("激活出现异常：" + e1.Message, "错误", null);
                        ActivateButtonIsEnabled = true;
                        ActivateCancelButtonIsEnabled = true;
                        ActivateCodeIsEnabled = true;
                        _notifyService.ShowBusy(this.Win, false, "请稍等...");
                    }
                }));
            }
        }

        /// <summary>
        /// 激活取消命令
        /// </summary>
        private RelayCommand _activateCancelCommand;
        public RelayCommand ActivateCancelCommand
        {
            get
            {
                return _activateCancelCommand ?? (_activateCancelCommand = new RelayCommand(() =>
                {
                    // Unlike register cancel, this closes immediately with no confirmation.
                    CloseWindow();
                }));
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// SmtpClient whose pending asynchronous send the register-cancel path aborts; that path
        /// checks it for null first.
        /// </summary>
        global::System.Net.Mail.SmtpClient smtpClient;
        /// <summary>
        /// Static, so the flag is shared by every instance of this view model. InitParam and each
        /// register exit path reset it to false.
        /// </summary>
        private static bool IsSendingMail = false;
        /// <summary>
        /// 发送邮件
        /// </summary>
        private void SendEmail()
        {
            try
            {
                //发送Email邮件
                RegisterServiceReference.EvleliaWSSoapClient evleliaWSSoap = WSHelper.CreateDynamicWebService();
                // A null client is turned into an exception whose text the outer catch shows to
                // the user.
                if (evleliaWSSoap == null)
                {
                    throw new Exception("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！");
                }
                // The SOAP header carries service credentials taken from Constants. ActivateTool
                // and AddRegisterDataToDB build the same header.
                EvleliaSoapHeader headerValue = new EvleliaSoapHeader();
                headerValue.UserName = Constants.WS_USERNAME;
                headerValue.Password = Constants.WS_PASSWORD;
                UserInfo userInfo = new UserInfo();
                userInfo.UserName = UserName.Trim();
                userInfo.PhoneNumber = PhoneNumber.Trim();
                userInfo.EmailAddress = EmailAddress.Trim();
                userInfo.RegisterCode = ActivateCodeContent;
                userInfo.CreateTime = DateTime.Now;
                bool isSuccess = false;
                // Up to 8 attempts are made, with a 500 ms sleep after each failed one, including
                // the last. If every attempt fails, that is 8 calls and 4 seconds of sleeping
                // before giving up.
                for (int i = 0, sleepCount = 8; i < sleepCount; i++)
                {
                    try
                    {
                        // An exception and a false return both count as a failed attempt.
                        // isSuccess only becomes true from a successful call, and the loop breaks
                        // at once.
                        isSuccess = evleliaWSSoap.SendEmail(headerValue, EmailAddress.Trim(), ActivateCodeContent, userInfo);
                    }
                    catch (Exception e1)
                    {
                        Lgr.Error(e1.Message);
                    }
                    if (!isSuccess)
                    {
                        Thread.Sleep(500);
                    }
                    else
                    {
                        isSuccess = true;
                        break;
                    }
                }
                if (!isSuccess)
                {
                    // The busy indicator is hidden here and again in finally. The thrown message
                    // then goes to the user through the catch.
                    _notifyService.ShowBusy(this.Win, false, "请稍等...");
                    throw new Exception("注册失败,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！");
                }
                //切换到激活界面
                EvleliaRegistersViewModel switchToActNotifyContent = ServiceLocator.Current.GetInstance<EvleliaRegistersViewModel>();
                // The locator-resolved view model is told to select index "1", and a success
                // notice is shown before the fields are reset.
                switchToActNotifyContent.GetSelectItem("1");
                _notifyService.ShowSuccess("注册成功！请您查收邮件！", null, "成功");

                //当提交注册后，用户名、联系方式、邮箱地址控件清空为初始值
                UserName = "用户名";
                PhoneNumber = "联系方式";
                EmailAddress = "邮箱地址";
            }
            catch (Exception e2)
            {
                // The user sees the exception message as-is, so the service-unavailable and
                // retry-exhausted texts above are what appear in the error box.
                Lgr.Error(e2.Message);
                _notifyService.ShowError(e2.Message, "错误", null);
            }
            finally
            {
                // Runs on success and failure alike, clearing the shared flag, re-enabling all
                // five register controls and hiding the busy indicator.
                IsSendingMail = false;
                RegisterEnabled = true;
                RegisterCancelEnabled = true;
                UserNameIsEnabled = true;
                PhoneNumberIsEnabled = true;
                EmailAddressIsEnabled = true;
                _notifyService.ShowBusy(this.Win, false, "请稍等...");
            }
        }

        /// <summary>
        /// 激活方法实现
        /// </summary>
        private void ActivateTool()
        {
            try
            {
                // Runs on the thread started by ActivateCommand. The steps are ordered: remote
                // record first, then registry, then in-memory flags. A failure stops everything
                // after it.
                RegisterServiceReference.EvleliaWSSoapClient evleliaWSSoap = WSHelper.CreateDynamicWebService();
                if (evleliaWSSoap == null)
                {
                    throw new Exception("请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！");
                }
                try
                {
                    // If the remote call fails, the registry is never touched, so the machine
                    // stays unactivated locally.
                    EvleliaSoapHeader headerValue = new EvleliaSoapHeader();
                    headerValue.UserName = Constants.WS_USERNAME;
                    headerValue.Password = Constants.WS_PASSWORD;
                    ActivateInfo activateInfo = new ActivateInfo();
                    activateInfo.RegisterCode = ActivateCodeContent;
                    activateInfo.CreateTime = DateTime.Now;
                    activateInfo.LastUsedTime = DateTime.Now;
                    //添加激活信息到数据库
                    evleliaWSSoap.AddActivateInfo(headerValue, activateInfo);
                }
                catch (Exception e1)
                {
                    Lgr.Error(e1.Message);
                    // The service error is logged and replaced by a fixed message. The outer catch
                    // prefixes it with a failure text for the user.
                    throw new Exception("将注册信息添加到数据库异常！");
                }
                try
                {
                    //修改注册表
                    _registryService.SetKeyValue(Constants.RegisterPath, Constants.IsRegisterKey, "true");
                    // The three keys are written one by one with no rollback. If the second or
                    // third write fails, earlier keys stay written while the in-memory flags below
                    // remain unset.
                    _registryService.SetKeyValue(Constants.RegisterPath, Constants.SerialNumberKey, ActivateCodeContent);
                    _registryService.SetKeyValue(Constants.RegisterPath, Constants.RegisterTimeKey, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                catch (Exception e2)
                {
                    Lgr.Error(e2.Message);
                    throw new Exception("修改注册表异常！");
                }
                // The in-memory flags are set only after both the remote and registry steps
                // succeed, so the running process sees the activation without re-reading the
                // registry.
                Constants.IS_REGEDIT = true;
                //注册表账号信息注入
                Constants.BiaoGanAccountType = "0";
                Constants.BiaoGanAccountName = ActivateCodeContent; //匿名登陆情况下将激活码作为用户名,用于最初始的评估上传数据
                _notifyService.ShowSuccess("激活成功！", null, "成功");
                ActivateCode = "激活码";
                ActivateButtonIsEnabled = true;
                ActivateCancelButtonIsEnabled = true;
                ActivateCodeIsEnabled = true;
                // Controls are restored and the busy indicator hidden before the window is closed
                // through the dispatcher.
                _notifyService.ShowBusy(this.Win, false, "请稍等...");
                //激活成功，关闭窗口(此处要同步到UI线程)
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // DialogResult belongs to a WPF window, which can only be touched from the
                    // thread that owns it. Dispatcher.Invoke runs this on the UI thread and blocks
                    // until it finishes.
                    if (this.Win != null)
                    {
                        // A true result closes the dialog and lets the code that showed it learn
                        // that activation succeeded, in contrast to CloseWindow's false.
                        this.Win.DialogResult = true;
                    }
                }));
            }
            catch (Exception e3)
            {
                // Catches the null-service case and both rethrown step failures. It shows the
                // error and re-enables the three activation controls so the user can retry.
                Lgr.Error(e3.Message);
                _notifyService.ShowError("激活失败！" + e3.Message, "错误", null);
                ActivateButtonIsEnabled = true;
                ActivateCancelButtonIsEnabled = true;
                ActivateCodeIsEnabled = true;
                _notifyService.ShowBusy(this.Win, false, "请稍等...");
            }
        }

        /// <summary>
        /// 邮件发送结果回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Cancellation is checked before Error, so a send that was both cancelled and
                // faulted is reported as cancelled.
                if (e.Cancelled)
                {
                    throw new Exception("取消发送");
                }
                // The SMTP error text is logged and also embedded in the message the user sees.
                if (e.Error != null)
                {
                    Lgr.Error(e.Error.Message);
                    throw new Exception("发送邮件异常：" + e.Error.Message);
                }
                _notifyService.ShowSuccess("邮件发送成功！数据同步过程中...", null, "成功");

                // The controls are re-enabled here while the busy indicator stays visible.
                // AddRegisterDataToDB's finally hides it once the database step ends.
                IsSendingMail = false;
                RegisterEnabled = true;
                RegisterCancelEnabled = true;
                UserNameIsEnabled = true;
                PhoneNumberIsEnabled = true;
                EmailAddressIsEnabled = true;

                // Storing the registration runs on yet another new thread, so this callback
                // returns right away.
                Thread addData = new Thread(AddRegisterDataToDB);
                addData.Start();
            }
            catch (Exception e2)
            {
                Lgr.Error(e2.Message);
                _notifyService.ShowError(e2.Message, "错误", null);
                IsSendingMail = false;
                RegisterEnabled = true;
                RegisterCancelEnabled = true;
                UserNameIsEnabled = true;
                PhoneNumberIsEnabled = true;
                EmailAddressIsEnabled = true;
                _notifyService.ShowBusy(this.Win, false, "请稍等...");
            }
        }

        /// <summary>
        /// 提交注册信息到应用服务器数据库
        /// </summary>
        private void AddRegisterDataToDB()
        {
            try
            {
                // Reads the current field values, so it relies on them still holding what the user
                // entered when the send began.
                RegisterServiceReference.EvleliaWSSoapClient evleliaWSSoap = WSHelper.CreateDynamicWebService();
                if (evleliaWSSoap == null)
                {
                    // This message is only logged by the outer catch below; the user gets no error
                    // notice on this path.
                    throw new Exception("请求WebService异常！");
                }
                try
                {
                    EvleliaSoapHeader headerValue = new EvleliaSoapHeader();
                    headerValue.UserName = Constants.WS_USERNAME;
                    headerValue.Password = Constants.WS_PASSWORD;
                    UserInfo userInfo = new UserInfo();
                    userInfo.UserName = UserName.Trim();
                    userInfo.PhoneNumber = PhoneNumber.Trim();
                    userInfo.EmailAddress = EmailAddress.Trim();
                    userInfo.RegisterCode = ActivateCodeContent;
                    userInfo.CreateTime = DateTime.Now;
                    //添加注册信息到数据库
                    evleliaWSSoap.AddUserRegisterInfo(headerValue, userInfo);
                    //切换到激活界面
                    EvleliaRegistersViewModel switchToActNotifyContent = ServiceLocator.Current.GetInstance<EvleliaRegistersViewModel>();
                    switchToActNotifyContent.GetSelectItem("1");
                    // On success the locator-resolved view is switched to index "1", a notice is
                    // shown, and the three fields return to their placeholders.
                    _notifyService.ShowSuccess("注册成功！", null, "成功");

                    //当提交注册后，用户名、联系方式、邮箱地址控件清空为初始值
                    UserName = "用户名";
                    PhoneNumber = "联系方式";
                    EmailAddress = "邮箱地址";
                }
                catch (Exception e1)
                {
                    Lgr.Error(e1.Message);
                    // The service error is logged and replaced with a fixed message, which the
                    // outer catch also only logs.
                    throw new Exception("用户信息写入后台数据库异常！");
                }
            }
            catch (Exception e1)
            {
                // Failures end here silently for the user; the finally still re-enables the
                // controls and hides the busy indicator.
                Lgr.Error(e1.Message);
            }
            finally
            {
                // Same reset as SendEmail's finally, so the dialog is usable again whether or not
                // the database write succeeded.
                IsSendingMail = false;
                RegisterEnabled = true;
                RegisterCancelEnabled = true;
                UserNameIsEnabled = true;
                PhoneNumberIsEnabled = true;
                EmailAddressIsEnabled = true;
                _notifyService.ShowBusy(this.Win, false, "请稍等...");
            }
        }

        /// <summary>
        /// 关闭注册激活窗口
        /// </summary>
        public void CloseWindow()
        {
            // Setting DialogResult on a window shown as a dialog closes it and returns false to
            // the caller. A null Win makes this a no-op.
            if (Win != null)
            {
                Win.DialogResult = false;
            }
        }

        /// <summary>
        /// 验证注册参数
        /// </summary>
        public bool CheckRegisterParmsValid(out string msg)
        {
            // msg starts empty, so the outer catch returns false with an empty message;
            // RegisterCommand then shows an error box with no text.
            msg = string.Empty;
            try
            {
                //验证用户名、联系方式、Email地址是否为空
                string userName = UserName.Trim();
                // Trim on a null field throws here, which the outer catch turns into false.
                // InitParam seeds all three fields so they are non-null in normal use.
                string telNumber = PhoneNumber.Trim();
                string emailAddress = EmailAddress.Trim();

                // The checks run in a fixed order: name, phone, then email emptiness, followed by
                // the name format, phone characters and email format. Only the first failure's
                // message is reported.
                if (string.IsNullOrEmpty(userName) || userName.Trim() == "用户名")
                {
                    msg = "用户名不允许为空！";
                    return false;
                }
                if (string.IsNullOrEmpty(telNumber) || telNumber.Trim() == "联系方式")
                {
                    msg = "联系方式不允许为空！";
                    return false;
                }
                if (string.IsNullOrEmpty(emailAddress) || emailAddress.Trim() == "邮箱地址")
                {
                    msg = "Email地址不允许为空！";
                    return false;
                }
                //检验用户名是否为长度4-16的中文|英文字符
                try
                {
                    // ValidateName signals an invalid name by throwing; its message becomes msg
                    // unchanged.
                    _validateService.ValidateName(userName);
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    return false;
                }
                //检验电话号码是否只由数字和"-"组成
                //需求：允许输入手机号/座机号/ 400 /0800 ,允许输入 “-” ，不允许输入其他任何特殊符号
                if (Regex.IsMatch(telNumber, @"[^-\d]"))
                {
                    // The pattern matches any character that is neither a digit nor '-', so a
                    // match means invalid. "010-12345678" and "400800" pass, while "+86 138" fails
                    // on '+' and the space. In .NET, \d also accepts other Unicode decimal digits
                    // such as full-width ones.
                    msg = "电话号码必须为数字和\"-\"!";
                    return false;
                }
                //检验Email格式是否为正确的邮箱
                try
                {
                    // ValidateEmailAddress also reports failure by throwing; its message is passed
                    // through as the reason.
                    _validateService.ValidateEmailAddress(emailAddress);
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    return false;
                }
                return true;
            }
            catch (Exception e1)
            {
                // Unexpected errors, such as a null field, are logged and yield false without a
                // message.
                Lgr.Error(e1.Message);
                return false;
            }
        }

        /// <summary>
        /// 验证激活参数
        /// </summary>
        public bool CheckActivateParmsValid(out string msg)
        {
            msg = string.Empty;
            try
            {
                // Trim throws if ActivateCode is null, and the catch then returns false with an
                // empty msg.
                string activateCode = ActivateCode.Trim();
                //验证激活码是否为空
                if (string.IsNullOrEmpty(activateCode) || activateCode == "激活码")
                {
                    // Only emptiness and the placeholder are rejected here; whether the code is
                    // correct is decided in ActivateCommand.
                    msg = "激活码不允许为空！";
                    return false;
                }
                return true;
            }
            catch (Exception e1)
            {
                Lgr.Error(e1.Message);
                return false;
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="win"></param>
        /// <param name="title"></param>
        public void InitParam(Window win, string title = "注册|激活")
        {
            // Must be called before the dialog is used: Win is null until this point, so minimize,
            // close and DialogResult do nothing.
            Win = win;
            Title = title;
            // Resetting the static flag here clears any leftover state from an earlier dialog that
            // shared it.
            IsSendingMail = false;
            RegisterEnabled = true;
            RegisterCancelEnabled = true;
            UserNameIsEnabled = true;
            PhoneNumberIsEnabled = true;
            EmailAddressIsEnabled = true;
            ActivateButtonIsEnabled = true;
            ActivateCancelButtonIsEnabled = true;
            ActivateCodeIsEnabled = true;
            // Seeding the placeholders keeps every text property non-null, which the Trim calls in
            // the focus commands and validators depend on.
            UserName = "用户名";
            PhoneNumber = "联系方式";
            EmailAddress = "邮箱地址";
            ActivateCode = "激活码";
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public EvleliaRegistersViewModel()
        {
            // Only the fixed notice texts are set here. Window, title, flags and placeholders are
            // left to InitParam.
            ActivateNotifyTitle = "注意：";
            ActivateNotifyContent = "请登录注册时使用的邮箱，并输入邮箱收到的注册码，点击\"激活\"按钮完成激活！";
            RegisterNotifyTitle = "注册/激活步骤：";
            RegisterNotifyContent = string.Format("1.先进行用户注册，之后系统会将注册成功后的注册码发送到用户邮箱；\n2.用户登录注册使用的邮箱，并输入系统发送的注册码；\n3.点击“激活”按钮，完成激活。\n\n不能联网的用户，请发邮件至support@vendor.example邮箱获取离线注册激活方式。");
        }

        #endregion
    }

}
