/*
 * Decrypts a script stream laid out as a length header, key bytes from offset 4 and ciphertext
 * after them, and returns the plaintext as a rewound MemoryStream or as UTF-8 text.
 * GetEncryptedTclScript builds on DecryptTclScriptStream, so both close the caller's stream once
 * decryption has finished.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using log4net;

namespace Evlelia.Model
{
    internal class DecryptTclScript
    {
        /// <summary>
        ///     Initialize the algorithm from key and initialization vectors.
        /// </summary>
        public static Stream DecryptTclScriptStream(Stream inStream)
        {
            var decStream = new MemoryStream();

            // A 256-bit block means 32-byte chunks in the copy loop below.
            var decAlg = new RijndaelManaged();

            decAlg.KeySize = 256;
            decAlg.BlockSize = 256;
            decAlg.Mode = CipherMode.CBC;

            var encryptKeyLenBuffer = new byte[4];

            inStream.Seek(0, SeekOrigin.Begin);
            inStream.Read(encryptKeyLenBuffer, 0, 3);
            var encryptKeyLen = BitConverter.ToInt32(encryptKeyLenBuffer, 0);
            // Ciphertext starts after the 4-byte header and the key; a key length of 32 puts it at
            // offset 36.
            var encryptBeginOffset = encryptKeyLen + 4;
            //read key
            var key = new byte[encryptKeyLen];
            inStream.Seek(4, SeekOrigin.Begin);
            inStream.Read(key, 0, encryptKeyLen);


            byte[] IV = {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };
            ICryptoTransform desdecrypt = decAlg.CreateDecryptor(IV, key);

            var iRead = 0;
            var iSize = decAlg.BlockSize/8;
            var content = new byte[iSize];
            inStream.Seek(encryptBeginOffset, SeekOrigin.Begin);
            var cs = new CryptoStream(decStream, desdecrypt, CryptoStreamMode.Write);
            //解密密文并写入内存流
            do
            {
                // Copies until Read returns 0; the last write, with a count of 0, adds nothing.
                iRead = inStream.Read(content, 0, iSize);
                cs.Write(content, 0, iRead);
            } while (iRead != 0);
            // Needed to process the final block and its padding; without it the tail of the
            // plaintext would never reach decStream.
            cs.FlushFinalBlock();

            //正确读取后才关闭并销毁原文件流
            inStream.Close();

            // Rewound so that readers start from the first plaintext byte.
            decStream.Seek(0, SeekOrigin.Begin);

            return decStream;
        }

        public static string GetEncryptedTclScript(Stream fileStream)
        {
            fileStream = DecryptTclScriptStream(fileStream);

            // Closing this reader below also closes the decrypted MemoryStream.
            var sr = new StreamReader(fileStream, Encoding.UTF8);

            var encryptedTclScript = sr.ReadToEnd();

            //关闭流
            sr.Close();
            return encryptedTclScript;
        }

        #region logger

        private static readonly ILog iLogger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
