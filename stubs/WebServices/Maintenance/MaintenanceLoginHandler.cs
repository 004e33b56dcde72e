// Stand-in for the maintenance web service (not the real server): its one operation Login (SOAP 1.1,
// document/literal wrapped, http://tempuri.org/) checks the user name and password against the users
// in data/maintenance.json. The client sends both encrypted the way Evlelia.Common's SecretHelper does
// (AES-256-CBC, key and IV from SHA-256 of fixed texts, Base64); the stand-in decrypts them the same way.
// Anything it cannot decrypt or match is refused (false).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs.WebServices.Maintenance
{
    public class MaintenanceLoginHandler : SoapServiceHandler
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private readonly JArray users;

        public MaintenanceLoginHandler(string file)
        {
            users = (JArray)JObject.Parse(File.ReadAllText(file))["users"] ?? new JArray();
        }

        public override string Path => "/MaintenanceWS/MaintenanceWS.asmx";

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            if (operation.Name.LocalName != "Login")
                throw new SoapFaultException("operation not served by the stand-in: " + operation.Name.LocalName);
            string userName = Decrypt((string)operation.Element(Ns + "userName"));
            string password = Decrypt((string)operation.Element(Ns + "password"));
            bool ok = userName != null && password != null &&
                      users.OfType<JObject>().Any(u => (string)u["userName"] == userName && (string)u["password"] == password);
            return new XElement(Ns + "LoginResponse", new XElement(Ns + "LoginResult", ok));
        }

        private static string Decrypt(string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return null;
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = Derive("Evlelia.Common.SecretHelper.Key", 32);
                    aes.IV = Derive("Evlelia.Common.SecretHelper.IV", 16);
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

        private static byte[] Derive(string text, int length)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] result = new byte[length];
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(text)), result, length);
                return result;
            }
        }
    }
}
