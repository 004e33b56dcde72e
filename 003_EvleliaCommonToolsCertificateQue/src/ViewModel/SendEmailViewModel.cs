/*
 * Backs the suggestion dialog (SendEmailView): the user's mail address, a title and the text are
 * sent through the register web service's SendEmailToSbWithAtt to the receivers named in the app
 * setting SuggestionEmailReceivers; the dialog closes when the service accepts the mail.
 */
using System;
using System.Configuration;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.CertificateQuery.RegisterServiceReference;
using Evlelia.CommonTools.CertificateQuery.Util;
using Evlelia.CommonTools.CertificateQuery.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;

namespace Evlelia.CommonTools.CertificateQuery.ViewModel
{
    public class SendEmailViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SendEmailViewModel));
        private readonly INotifyService _notifyService;
        private SendEmailView _view;
        private string _emailAddress = string.Empty;
        private string _emailTitle = string.Empty;
        private string _emailBody = string.Empty;
        private RelayCommand _sendCommand;
        private RelayCommand _cancelCommand;

        public SendEmailViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
        }

        public void InitParam(SendEmailView view)
        {
            _view = view;
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { Set(() => EmailAddress, ref _emailAddress, value); }
        }

        public string EmailTitle
        {
            get { return _emailTitle; }
            set { Set(() => EmailTitle, ref _emailTitle, value); }
        }

        public string EmailBody
        {
            get { return _emailBody; }
            set { Set(() => EmailBody, ref _emailBody, value); }
        }

        public RelayCommand SendCommand
        {
            get { return _sendCommand ?? (_sendCommand = new RelayCommand(Send)); }
        }

        public RelayCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => _view.Close())); }
        }

        private void Send()
        {
            if (string.IsNullOrWhiteSpace(EmailTitle) || string.IsNullOrWhiteSpace(EmailBody))
            {
                _notifyService.ShowInfo("请填写标题和内容！", "通知", _view);
                return;
            }
            EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
            try
            {
                if (client == null)
                {
                    throw new Exception("请求服务异常,请检查网络是否畅通？");
                }
                EvleliaSoapHeader header = new EvleliaSoapHeader();
                header.UserName = Evlelia.Common.Utils.Constants.WS_USERNAME;
                header.Password = Evlelia.Common.Utils.Constants.WS_PASSWORD;
                string[] receivers = (ConfigurationManager.AppSettings["SuggestionEmailReceivers"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (client.SendEmailToSbWithAtt(header, EmailAddress, receivers, EmailTitle, EmailBody, new string[0]))
                {
                    _notifyService.ShowInfo("发送成功，感谢您的建议！", "通知", _view);
                    _view.Close();
                }
                else
                {
                    _notifyService.ShowError("发送邮件失败！", "错误", _view);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError("发送邮件失败！", "错误", _view);
            }
            finally
            {
                if (client != null)
                {
                    try { client.Close(); } catch { client.Abort(); }
                }
            }
        }
    }
}
