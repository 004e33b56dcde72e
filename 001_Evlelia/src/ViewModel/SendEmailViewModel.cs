/*
 * Backs the feedback mail dialog (SendEmailView): sender address, title, text and attachments. On
 * send each attachment is uploaded to the register web service in 128 000-byte chunks
 * (WriteStreamForAttachment for the first, AppendStreamForAttachment for the rest) and checked by MD5
 * (VerifyAttachment); then SendEmailWithAttachments mails the text with the uploaded files. The
 * dialog closes when the service accepts the mail.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Model;
using Evlelia.RegisterServiceReference;
using Evlelia.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Win32;

namespace Evlelia.ViewModel
{
    /// <summary>
    /// Send checks the three text fields, builds a register-service client, then uploads the
    /// attachments one by one in collection order. Each Upload returns a server name, which is
    /// stored on the attachment and later passed, in the same order, to the mail call. Any failure
    /// along the way throws, is logged and shown in an error box, and leaves the dialog open with
    /// its contents. Win, set by InitParam, owns the message boxes and the file picker, and it is
    /// the window that Send and Cancel close.
    /// </summary>
    public class SendEmailViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SendEmailViewModel));
        /// <summary>
        /// Upload chunk size in bytes: a 300 000-byte file goes up as 128 000, 128 000 and 44 000.
        /// </summary>
        private const int ChunkSize = 128000;
        private readonly INotifyService _notifyService;

        public SendEmailViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
        }

        public Window Win { get; private set; }

        public void InitParam(Window win)
        {
            Win = win;
            // Title, body and attachments are reset each time the dialog opens; the sender address
            // is left as it was.
            EmailTitle = string.Empty;
            EmailBody = string.Empty;
            Attachments.Clear();
        }

        private string _emailAddress = string.Empty;
        public string EmailAddress
        {
            get { return _emailAddress; }
            set { Set(() => EmailAddress, ref _emailAddress, value); }
        }

        private string _emailTitle = string.Empty;
        public string EmailTitle
        {
            get { return _emailTitle; }
            set { Set(() => EmailTitle, ref _emailTitle, value); }
        }

        private string _emailBody = string.Empty;
        public string EmailBody
        {
            get { return _emailBody; }
            set { Set(() => EmailBody, ref _emailBody, value); }
        }

        public ObservableCollection<EmailAttachment> Attachments { get; } = new ObservableCollection<EmailAttachment>();

        private RelayCommand _addAttachmentCommand;
        public RelayCommand AddAttachmentCommand
        {
            get
            {
                return _addAttachmentCommand ?? (_addAttachmentCommand = new RelayCommand(() =>
                {
                    var dialog = new OpenFileDialog { Multiselect = true };
                    // Cancelling the picker adds nothing.
                    if (dialog.ShowDialog(Win) != true)
                    {
                        return;
                    }
                    // A file already listed, compared by full path, is skipped, so picking it
                    // again does not add a second row.
                    foreach (string file in dialog.FileNames.Where(f => Attachments.All(a => a.AttachmentFullName != f)))
                    {
                        Attachments.Add(new EmailAttachment
                        {
                            AttachmentName = Path.GetFileName(file),
                            AttachmentFullName = file,
                            AttachmentSize = (int)new FileInfo(file).Length,
                            DeleteButtonVisibility = Visibility.Visible,
                        });
                    }
                }));
            }
        }

        private RelayCommand<EmailAttachment> _deleteAttachmentCommand;
        public RelayCommand<EmailAttachment> DeleteAttachmentCommand
        {
            get { return _deleteAttachmentCommand ?? (_deleteAttachmentCommand = new RelayCommand<EmailAttachment>(a => Attachments.Remove(a))); }
        }

        private RelayCommand _cancelCommand;
        public RelayCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => Win.Close())); }
        }

        private RelayCommand _sendCommand;
        public RelayCommand SendCommand
        {
            get { return _sendCommand ?? (_sendCommand = new RelayCommand(Send)); }
        }

        private void Send()
        {
            // Attachments are optional, but all three text fields must hold non-blank text.
            if (string.IsNullOrWhiteSpace(EmailAddress) || string.IsNullOrWhiteSpace(EmailTitle) || string.IsNullOrWhiteSpace(EmailBody))
            {
                _notifyService.ShowInfo("请填写邮箱、标题和内容！", "通知", Win);
                return;
            }
            EvleliaWSSoapClient client = null;
            try
            {
                // Null means no reachable register server was found, and it is reported like any
                // other failure.
                client = WSHelper.CreateDynamicWebService();
                if (client == null)
                {
                    throw new Exception("请求服务异常,请检查网络是否畅通？");
                }
                var header = new EvleliaSoapHeader { UserName = Constants.WS_USERNAME, Password = Constants.WS_PASSWORD };
                // Uploads run one after another on the calling thread; the first failed file stops
                // the send before any mail call.
                foreach (EmailAttachment attachment in Attachments)
                {
                    attachment.AttachmentServerFullName = Upload(client, header, attachment.AttachmentFullName);
                }
                string[] list = Attachments.Select(a => a.AttachmentServerFullName).ToArray();
                // The address is trimmed, while title and body go as typed. A false reply is
                // turned into an exception so it takes the same error path.
                if (!client.SendEmailWithAttachments(header, EmailAddress.Trim(), EmailTitle, EmailBody, list))
                {
                    throw new Exception("发送邮件失败！");
                }
                _notifyService.ShowSuccess("发送成功，感谢您的反馈！", Win);
                // Closing only here keeps the dialog open after any failure, so the user can
                // retry.
                Win.Close();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message, "错误", Win);
            }
            finally
            {
                if (client != null)
                {
                    // Close can throw on a faulted channel; Abort then releases it without the
                    // closing exchange.
                    try { client.Close(); } catch { client.Abort(); }
                }
            }
        }

        /// <summary>Uploads file as "&lt;guid&gt;\&lt;name&gt;" and returns the server's name of it.</summary>
        private static string Upload(EvleliaWSSoapClient client, EvleliaSoapHeader header, string file)
        {
            // The whole file is read once, so the chunks sent and the MD5 below come from the same
            // bytes.
            byte[] data = File.ReadAllBytes(file);
            string serverName = null;
            // The serverName == null test makes an empty file still get one
            // WriteStreamForAttachment call with an empty chunk. After that call the offset, 128
            // 000, exceeds the length 0, and the loop ends.
            for (int offset = 0; offset < data.Length || serverName == null; offset += ChunkSize)
            {
                byte[] chunk = data.Skip(offset).Take(ChunkSize).ToArray();
                // The first chunk creates the file and receives its server name; every later chunk
                // is appended under that name. The random 32-digit folder keeps two files with the
                // same name apart.
                bool ok = serverName == null
                    ? client.WriteStreamForAttachment(header, Guid.NewGuid().ToString("N") + "\\" + Path.GetFileName(file), chunk, out serverName)
                    : client.AppendStreamForAttachment(header, serverName, chunk);
                if (!ok)
                {
                    throw new Exception("上传附件失败：" + file);
                }
            }
            string md5;
            using (MD5 hash = MD5.Create())
            {
                // Lowercase hexadecimal, 32 characters for the 16-byte hash.
                md5 = string.Concat(hash.ComputeHash(data).Select(b => b.ToString("x2")));
            }
            // A false reply from VerifyAttachment fails the whole send.
            if (!client.VerifyAttachment(header, serverName, md5))
            {
                throw new Exception("附件校验失败：" + file);
            }
            return serverName;
        }
    }
}
