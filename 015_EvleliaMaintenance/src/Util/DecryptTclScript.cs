/*
 * Encrypts and decrypts files and streams with Rijndael in CBC mode, using a 256-bit key and a
 * 256-bit block size. EncryptFile writes the layout that the other methods read back: a 4-byte IV
 * length, then the IV, then the ciphertext. DecryptTclScriptStream and DecryptFile rebuild the
 * decryptor from that header. EncryptFile and DecryptFile rewrite the file in place through a
 * sibling temporary file. DecryptTclScriptStream returns the plaintext in memory, and
 * GetEncryptedTclScript reads it as a UTF-8 string. Every method must use the same key, block size
 * and mode, or decryption fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using log4net;


namespace Evlelia.Maintenance.Util
{
    class DecryptTclScript
    {
        static ILog iLogger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The one symmetric key used by every method here; its 32 bytes match the 256-bit KeySize
        /// set on each algorithm instance.
        /// </summary>
        private static Byte[] Keys = new byte[]{
                                                       0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                       0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                                                       0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                                                       0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00};
        /// <summary>
        /// 解密流内容
        /// </summary>
        /// <param name="inStream"></param>
        /// <returns></returns>
        public static Stream DecryptTclScriptStream(Stream inStream)
        {
            // With a 256-bit block size this is Rijndael rather than standard AES, so the IV is 32
            // bytes and only code using the same block size can read the output.
            RijndaelManaged aesAlg = new RijndaelManaged();
            aesAlg.KeySize = 256;
            aesAlg.BlockSize = 256;
            aesAlg.Mode = CipherMode.CBC;

            // The first four bytes hold the IV length from EncryptFile. For its 256-bit block that
            // is 32, so startC = 32 + 4 = 36 and the ciphertext starts at byte 36.
            Byte[] lenK = new Byte[4];
            inStream.Seek(0, SeekOrigin.Begin);
            inStream.Read(lenK, 0, 3);
            int lenIV = BitConverter.ToInt32(lenK, 0);
            int startC = lenIV + 4;

            int contentLen = Convert.ToInt32(inStream.Length);

            Byte[] IV = new Byte[lenIV];

            // Skips the 4-byte length field so the IV bytes are read from right after it.
            inStream.Seek(4, SeekOrigin.Begin);
            inStream.Read(IV, 0, lenIV);

            Byte[] myKey = Keys;
            ICryptoTransform decryptor = aesAlg.CreateDecryptor(myKey, IV);

            // Plaintext builds up in memory and is handed back to the caller, who then owns this
            // stream.
            Stream outStream = new MemoryStream();

            //定义缓存
            int bytesRead = 0;
            int totalBytesCopied = 0;
            // 256 / 8 = 32 bytes per read. The chunk size only changes how data is fed to the
            // CryptoStream, not the decrypted result.
            int blockSizeW = aesAlg.BlockSize / 8;
            Byte[] bufferW = new Byte[blockSizeW];

            //定位到cl开始加密的偏移量处
            inStream.Seek(startC, SeekOrigin.Begin);

            //解密echar
            CryptoStream csDecrypt = new CryptoStream(outStream, decryptor, CryptoStreamMode.Write);
            // The last Read returns 0; writing zero bytes does nothing, and the loop then ends.
            do
            {
                bytesRead = inStream.Read(bufferW, 0, blockSizeW);
                totalBytesCopied += bytesRead;
                csDecrypt.Write(bufferW, 0, bytesRead);
            } while (bytesRead != 0);

            // Decrypts the last block and removes its padding. A wrong key or damaged data
            // typically surfaces here as a CryptographicException. csDecrypt is left open because
            // closing it would also close outStream.
            csDecrypt.FlushFinalBlock();
            // The caller's input stream is closed here and cannot be reused after this call.
            inStream.Close();
            // Rewinds so the caller reads the plaintext from its first byte.
            outStream.Seek(0, SeekOrigin.Begin);
            return outStream;
        }


        /// <summary>
        /// 加密文件内容
        /// </summary>
        /// <param name="inFile"></param>
        public static void EncryptFile(string inFile)
        {
            RijndaelManaged aesAlg = new RijndaelManaged();
            aesAlg.KeySize = 256;
            aesAlg.BlockSize = 256;
            aesAlg.Mode = CipherMode.CBC;

            // Only the key is set. The IV is left to the algorithm, which generates a random one
            // when it is first read.
            aesAlg.Key = Keys;

            // The encryptor uses the key above and the generated IV. The same IV is written into
            // the header below so that decryption can rebuild it.
            ICryptoTransform encryptor = aesAlg.CreateEncryptor();
            int lenIV = aesAlg.IV.Length;
            // The IV length (32 here) as four bytes in the machine's byte order, matching the
            // BitConverter.ToInt32 read on decryption.
            Byte[] bufferK = BitConverter.GetBytes(lenIV);

            //创建输出文件对象
            string tmpFile = inFile + ".enc";
            // Resets attributes such as read-only on the original, so File.Replace can overwrite
            // it at the end.
            File.SetAttributes(inFile, FileAttributes.Normal);
            // Ciphertext goes first to inFile + ".enc", so the original stays untouched until
            // encryption has finished.
            using (FileStream outStream = new FileStream(tmpFile, FileMode.Create))
            {
                //将长度写入开头4字节
                outStream.Write(bufferK, 0, 4);

                // The IV follows the length field directly, which gives the header read back by
                // the decrypt methods.
                outStream.Write(aesAlg.IV, 0, lenIV);

                //加密echar
                using (CryptoStream csEncrypt = new CryptoStream(outStream, encryptor, CryptoStreamMode.Write))
                {
                    int bytesRead = 0;
                    int totalBytesCopied = 0;
                    // 256 / 8.0 rounds to 32 bytes per read.
                    int blockSizeW = (int)(Math.Round(aesAlg.BlockSize / 8.0));//一次读取block大小
                    Byte[] bufferW = new Byte[blockSizeW];
                    long read = 0;
                    //定义输入文件
                    using (FileStream inStream = new FileStream(inFile, FileMode.Open))
                    {
                        do
                        {
                            bytesRead = inStream.Read(bufferW, 0, blockSizeW);
                            totalBytesCopied += bytesRead;
                            csEncrypt.Write(bufferW, 0, bytesRead);
                            read += blockSizeW;
                        } while (bytesRead != 0);

                        // Pads and writes the last block. It must run before the streams are
                        // disposed, or the file would lack its final block.
                        csEncrypt.FlushFinalBlock();
                        inStream.Close();
                    }
                    csEncrypt.Close();
                }
                outStream.Close();
            }

            // Moves the encrypted temporary file over the original. A null backup name means no
            // backup copy is kept.
            File.Replace(tmpFile, inFile, null);
        }


        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="inFile"></param>
        public static void DecryptFile(string inFile)
        {
            RijndaelManaged aesAlg = new RijndaelManaged();
            aesAlg.KeySize = 256;
            aesAlg.BlockSize = 256;
            aesAlg.Mode = CipherMode.CBC;

            Byte[] lenK = new Byte[4];

            // Plaintext is written to inFile + ".dec" and only copied over the original after
            // decryption has finished.
            string tmpFile = inFile + ".dec";
            using (FileStream inStream = new FileStream(inFile, FileMode.Open))
            {
                inStream.Seek(0, SeekOrigin.Begin);
                // Reads the header in the same way as DecryptTclScriptStream: IV length, then the
                // IV, with ciphertext starting at lenIV + 4.
                inStream.Read(lenK, 0, 3);
                int lenIV = BitConverter.ToInt32(lenK, 0);
                int startC = lenIV + 4;

                int contentLen = Convert.ToInt32(inStream.Length);

                Byte[] IV = new Byte[lenIV];

                inStream.Seek(4, SeekOrigin.Begin);
                inStream.Read(IV, 0, lenIV);

                Byte[] myKey = Keys;
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(myKey, IV);
                using (FileStream outStream = new FileStream(tmpFile, FileMode.Create))
                {
                    //定义缓存

                    int bytesRead = 0;
                    int totalBytesCopied = 0;
                    int blockSizeW = (int)(Math.Round(aesAlg.BlockSize / 8.0));
                    Byte[] bufferW = new Byte[blockSizeW];

                    //定位到cl开始加密的偏移量处
                    inStream.Seek(startC, SeekOrigin.Begin);

                    //解密echar
                    using (CryptoStream csDecrypt = new CryptoStream(outStream, decryptor, CryptoStreamMode.Write))
                    {
                        do
                        {
                            bytesRead = inStream.Read(bufferW, 0, blockSizeW);
                            totalBytesCopied += bytesRead;
                            csDecrypt.Write(bufferW, 0, bytesRead);

                        } while (bytesRead != 0);

                        // Removes the padding from the last block. Bad key or data fails here,
                        // before the original file is touched.
                        csDecrypt.FlushFinalBlock();
                        csDecrypt.Close();
                    }
                    outStream.Close();
                }
                inStream.Close();
            }

            // The original is deleted before the temporary file is copied over it, so between
            // these two calls the data exists only in the .dec file.
            File.Delete(inFile);
            File.Copy(tmpFile, inFile);
            File.Delete(tmpFile);
        }

        /// <summary>
        /// 获取tcl流内容
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        public static string GetEncryptedTclScript(Stream fileStream)
        {
            // The caller's stream is consumed and closed during decryption, and fileStream now
            // refers to the in-memory plaintext.
            fileStream = DecryptTclScriptStream(fileStream);  //需要解密
            StreamReader outStreamReader = new StreamReader(fileStream, System.Text.Encoding.UTF8);
            var script = outStreamReader.ReadToEnd();
            // Closing the reader also closes the in-memory plaintext stream.
            outStreamReader.Close();
            return script;
        }
    }
}
