/*
 * Decrypts a script file laid out as a length header, then IV bytes, then a Rijndael ciphertext,
 * and returns the plain text decoded as UTF-8. GetEncryptedTclScript hands the raw stream to
 * EncryptTclScriptStream. That method rewinds the stream, reads the header, decrypts the rest into
 * a memory stream and closes the input, so the caller's stream can't be used afterwards.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using log4net;
using System.Reflection;

namespace Evlelia.TroubleShooting.Model
{
    class EncryptTclScript
    {
        /// <summary>
        /// log4net日志记录
        /// </summary>
        private static ILog iLogger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 对加密的tcl脚本文件流解密
        /// </summary>
        /// <param name="inStream"></param>
        /// <returns></returns>
        public static Stream EncryptTclScriptStream(Stream inStream)
        {
            // With a 256-bit block size, the IV read from the header must be 32 bytes or
            // CreateDecryptor rejects it.
            RijndaelManaged myrij = new RijndaelManaged();
            myrij.KeySize = 256;
            myrij.BlockSize = 256;
            myrij.Mode = CipherMode.CBC;
            byte[] bLen = new byte[4];
            inStream.Seek(0, SeekOrigin.Begin);
            // Only three header bytes are read and the fourth stays zero, so on little-endian
            // machines the length is a 24-bit value. For example, bytes 20 00 00 give 32, and the
            // ciphertext then starts at offset 36.
            inStream.Read(bLen, 0, 3);
            int contentLength = BitConverter.ToInt32(bLen, 0);

            int offset = contentLength + 4;
            int fileSize = Convert.ToInt32(inStream.Length);
            byte[] key = new byte[contentLength];
            inStream.Seek(4, SeekOrigin.Begin);
            inStream.Read(key, 0, contentLength);

            byte[] outKey = new byte[] {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
            };
            // The bytes read from the header go in as the IV, and outKey goes in as the key.
            ICryptoTransform icp = myrij.CreateDecryptor(outKey, key);
            Stream outDecy = new MemoryStream();
            int data = 0;
            int curCount = 0;
            int iBlockSize = myrij.BlockSize / 8;
            byte[] buffer = new byte[iBlockSize];
            inStream.Seek(offset, SeekOrigin.Begin);
            CryptoStream csdecyEncy = new CryptoStream(outDecy, icp, CryptoStreamMode.Write);
            // Each pass moves at most one 32-byte block. The final read returns 0, writes nothing
            // and ends the loop.
            do
            {
                data = inStream.Read(buffer, 0, iBlockSize);
                curCount += data;
                csdecyEncy.Write(buffer, 0, data);
            }
            while (data != 0);
            // Flushing the final block strips the padding; without it the last block would stay
            // inside the transform.
            csdecyEncy.FlushFinalBlock();
            inStream.Close();
            outDecy.Seek(0, SeekOrigin.Begin);
            return outDecy;
        }

        /// <summary>
        /// 解密tcl脚本文件
        /// </summary>
        /// <param name="fileStream">未解密的文件流</param>
        /// <returns>返回脚本内容字符串</returns>
        public static string GetEncryptedTclScript(Stream fileStream)
        {
            fileStream = EncryptTclScriptStream(fileStream);

            // Closing the reader also closes the decrypted memory stream.
            StreamReader sr = new StreamReader(fileStream, System.Text.Encoding.UTF8);
            string sTemp = sr.ReadToEnd();
            sr.Close();
            return sTemp;
        }

    }



}
