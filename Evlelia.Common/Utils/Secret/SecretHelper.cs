/*
 * Encrypts the passwords the suite stores (device, proxy and account passwords) and decrypts them
 * for use: AES-256-CBC with a fixed application key and IV, UTF-8 text, Base64 output. The same
 * password always gives the same text. Null or empty stays as it is.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Evlelia.Common.Utils.Secret
{
    public static class SecretHelper
    {
        private static readonly byte[] Key = Derive("Evlelia.Common.SecretHelper.Key", 32);
        private static readonly byte[] IV = Derive("Evlelia.Common.SecretHelper.IV", 16);

        public static string EncryptPasswordStr(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            using (Aes aes = Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(str);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>Every caller passes false for the flag; it does not change the result.</summary>
        public static string EncryptPasswordStr(string str, bool flag)
        {
            return EncryptPasswordStr(str);
        }

        public static string DecryptPasswordStr(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            using (Aes aes = Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(str);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes Create()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Key;
            aes.IV = IV;
            return aes;
        }

        private static byte[] Derive(string text, int length)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                byte[] result = new byte[length];
                Array.Copy(hash, result, length);
                return result;
            }
        }
    }
}
