// Stand-in for the "EvleliaWS" register/mail web service (not the real server), the operations 010's share job
// calls (SOAP 1.1, document/literal wrapped, namespace http://tempuri.org/): chunked attachment upload, MD5
// check, delete, and the mail with attachment, which is written as an .eml file to <data>/evleliaws/outbox.
// Attachments are kept under <data>/evleliaws/attachments. Licence/activation operations are not served (fault).
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace Stubs.WebServices.CloudChart
{
    /// <summary>
    /// Dispatches SOAP operations by the body element's local name; every file name goes through
    /// Resolve, which faults on an empty name or any path outside the attachment folder. Upload
    /// chunks are Base64-decoded and appended under one static lock. Write answers the full stored
    /// path, which later Append, VerifyAttachment (lowercase-hex MD5 compared case-insensitively),
    /// delete and mail calls pass back. Deleting also removes a subfolder left empty but keeps the
    /// attachment folder itself, and SmtpClient's pickup-directory mode writes the mail as an .eml
    /// file.
    /// </summary>
    public class EvleliaMailHandler : SoapServiceHandler
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private static readonly object FileLock = new object();
        private readonly string attachmentDir;
        private readonly string outboxDir;

        public EvleliaMailHandler(string dataDir)
        {
            attachmentDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataDir, "evleliaws", "attachments"));
            outboxDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataDir, "evleliaws", "outbox"));
        }

        public override string Path => "/EvleliaWS/EvleliaWS.asmx";

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            string op = operation.Name.LocalName;
            Func<string, string> arg = name => (string)operation.Element(Ns + name);
            switch (op)
            {
                case "TestWSIsRunNormal":
                    return Response(op, true);
                case "WriteStreamForAttachment":
                case "AppendStreamForAttachment":
                {
                    // Every chunk of one upload comes under the same name: a new name starts the file, later chunks append.
                    bool isWrite = op == "WriteStreamForAttachment";
                    string file = isWrite ? Resolve(arg("fileNameWithGuid")) : Resolve(arg("serverFileFullName"));
                    byte[] buffer = Convert.FromBase64String(arg("buffer") ?? "");
                    lock (FileLock)
                    {
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                        using (var fs = new FileStream(file, FileMode.Append, FileAccess.Write)) fs.Write(buffer, 0, buffer.Length);
                    }
                    return isWrite
                        ? new XElement(Ns + (op + "Response"), new XElement(Ns + "serverFileFullName", file), new XElement(Ns + (op + "Result"), true))
                        : Response(op, true);
                }
                case "VerifyAttachment":
                {
                    string file = Resolve(arg("serverFileFullName"));
                    return Response(op, File.Exists(file) && string.Equals(Md5(file), arg("md5"), StringComparison.OrdinalIgnoreCase));
                }
                case "DeleteAttachmentFromWsServer":
                {
                    string file = Resolve(arg("serverFileFullName"));
                    if (!File.Exists(file)) return Response(op, false);
                    File.Delete(file);
                    string dir = System.IO.Path.GetDirectoryName(file);
                    if (dir != attachmentDir && !Directory.EnumerateFileSystemEntries(dir).Any()) Directory.Delete(dir);
                    return Response(op, true);
                }
                case "SendEmailsWithAttachment":
                {
                    string file = Resolve(arg("serverFileFullName"));
                    if (!File.Exists(file)) return Response(op, false);
                    Directory.CreateDirectory(outboxDir);
                    using (var mail = new MailMessage(arg("senderEmailAddress"), arg("receiveEmailAddress"), arg("emailTitle"), arg("emailBody") ?? ""))
                    using (var smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = outboxDir })
                    {
                        mail.Attachments.Add(new Attachment(file));
                        smtp.Send(mail);
                    }
                    return Response(op, true);
                }
                default:
                    throw new SoapFaultException("operation not served by the stand-in: " + op);
            }
        }

        private static XElement Response(string op, bool result)
        {
            return new XElement(Ns + (op + "Response"), new XElement(Ns + (op + "Result"), result));
        }

        /// <summary>The stored file for a client name ("guid\name.zip") or for a name this service returned; never outside the attachment folder.</summary>
        private string Resolve(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new SoapFaultException("no file name", "soap:Client");
            string full = name.StartsWith(attachmentDir, StringComparison.Ordinal) ? name
                : System.IO.Path.Combine(new[] { attachmentDir }.Concat(name.Split('\\', '/').Where(p => p.Length > 0)).ToArray());
            full = System.IO.Path.GetFullPath(full);
            if (!full.StartsWith(attachmentDir + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal))
                throw new SoapFaultException("file name outside the attachment folder", "soap:Client");
            return full;
        }

        private static string Md5(string file)
        {
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(file))
                return string.Concat(md5.ComputeHash(fs).Select(b => b.ToString("x2")));
        }
    }
}
