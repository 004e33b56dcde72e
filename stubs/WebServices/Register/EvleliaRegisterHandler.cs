// Stand-in for the register operations of the "EvleliaWS" web service (not the real server), as the main
// shell (001) calls them (SOAP 1.1, document/literal wrapped, http://tempuri.org/). It serves the same
// path as the mail/attachment stand-in (CloudChart/EvleliaMailHandler) and hands every other operation
// to it. Registration and activation always refuse: SendEmail (mails the activation code) answers
// false, AddUserRegisterInfo and AddActivateInfo answer a SOAP fault. AgentEngineerLogin checks the
// engineer id and password (sent SecretHelper-encrypted: AES-256-CBC, key and IV from SHA-256 of fixed
// texts, Base64) against the engineers in data/register.json. SendEmailWithAttachments (the feedback
// mail) and SendEmailToSbWithAtt (003's suggestion mail, one .eml per receiver) write an .eml with the
// uploaded attachments to <data>/evleliaws/outbox. GetSqlData (usage records) goes to UsageTables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Stubs.WebServices.CloudChart;

namespace Stubs.WebServices.Register
{
    public class EvleliaRegisterHandler : EvleliaMailHandler
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private readonly JArray engineers;
        private readonly string attachmentDir;
        private readonly string outboxDir;
        private readonly UsageTables usage;

        public EvleliaRegisterHandler(string dataDir) : base(dataDir)
        {
            string file = System.IO.Path.Combine(dataDir, "register.json");
            engineers = File.Exists(file) ? (JArray)JObject.Parse(File.ReadAllText(file))["engineers"] ?? new JArray() : new JArray();
            attachmentDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataDir, "evleliaws", "attachments"));
            outboxDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataDir, "evleliaws", "outbox"));
            usage = new UsageTables(dataDir);
        }

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            string op = operation.Name.LocalName;
            switch (op)
            {
                case "SendEmail":
                    return Response(op, false);
                case "AddUserRegisterInfo":
                case "AddActivateInfo":
                    throw new SoapFaultException("registration and activation are not served by the stand-in");
                case "AgentEngineerLogin":
                {
                    string id = Decrypt((string)operation.Element(Ns + "EngineerID"));
                    string pwd = Decrypt((string)operation.Element(Ns + "EngineerPassWord"));
                    bool ok = id != null && pwd != null &&
                              engineers.OfType<JObject>().Any(e => (string)e["engineerId"] == id && (string)e["password"] == pwd);
                    return Response(op, ok);
                }
                case "SendEmailWithAttachments":
                    return Response(op, Send(operation, new[] { "feedback@mail.example" }));
                case "SendEmailToSbWithAtt":
                    return Response(op, Send(operation, Strings(operation, "receiverList").ToArray()));
                case "GetSqlData":
                    return new XElement(Ns + "GetSqlDataResponse", new XElement(Ns + "GetSqlDataResult", usage.Execute((string)operation.Element(Ns + "sqlCmd"))));
                default:
                    return base.Invoke(soapAction, operation, header);
            }
        }

        /// <summary>Writes one .eml per receiver with the listed attachments; false when an attachment is not one this service stored.</summary>
        private bool Send(XElement operation, string[] receivers)
        {
            string[] files = Strings(operation, "list").Select(System.IO.Path.GetFullPath).ToArray();
            if (receivers.Length == 0 || files.Any(f => !f.StartsWith(attachmentDir + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(f)))
                return false;
            Directory.CreateDirectory(outboxDir);
            foreach (string receiver in receivers)
            {
                using (var mail = new MailMessage((string)operation.Element(Ns + "senderEmailAddress"), receiver,
                           (string)operation.Element(Ns + "emailTitle"), (string)operation.Element(Ns + "emailBody") ?? ""))
                using (var smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = outboxDir })
                {
                    foreach (string f in files) mail.Attachments.Add(new Attachment(f));
                    smtp.Send(mail);
                }
            }
            return true;
        }

        private static IEnumerable<string> Strings(XElement operation, string name)
        {
            return (operation.Element(Ns + name)?.Elements() ?? Enumerable.Empty<XElement>()).Select(e => e.Value);
        }

        private static XElement Response(string op, bool result)
        {
            return new XElement(Ns + (op + "Response"), new XElement(Ns + (op + "Result"), result));
        }

        private static string Decrypt(string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return null;
            try
            {
                using (Aes aes = Aes.Create())
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes("Evlelia.Common.SecretHelper.Key"));
                    aes.IV = sha.ComputeHash(Encoding.UTF8.GetBytes("Evlelia.Common.SecretHelper.IV")).Take(16).ToArray();
                    byte[] data = Convert.FromBase64String(cipher);
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
