// Part of the SDN controller (VCFC) stand-in: the controller's HTTPS certificate, made at start (a self-signed X.509 v3
// certificate for 127.0.0.1, RSA 2048, SHA-256). The module accepts any server certificate. Mono has no
// CertificateRequest, so the certificate is DER-encoded here and joined to its key with CopyWithPrivateKey; the PFX
// round trip gives SslStream a key it can use on either runtime.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Stubs.VcfcController
{
    public static class SelfSignedCertificate
    {
        private static readonly byte[] Sha256WithRsa = Der(0x30, new byte[] { 6, 9, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 1, 1, 0x0B, 5, 0 });
        private static readonly byte[] RsaEncryption = Der(0x30, new byte[] { 6, 9, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 1, 1, 1, 5, 0 });
        private static readonly byte[] CommonName = { 6, 3, 0x55, 4, 3 };

        public static X509Certificate2 Create(string host)
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                RSAParameters key = rsa.ExportParameters(false);
                byte[] name = Der(0x30, Der(0x31, Der(0x30, CommonName, Der(0x0C, Encoding.UTF8.GetBytes(host)))));
                byte[] publicKey = Der(0x30, RsaEncryption, Der(0x03, new byte[] { 0 }, Der(0x30, Integer(key.Modulus), Integer(key.Exponent))));
                byte[] validity = Der(0x30, Time(DateTime.UtcNow.AddDays(-1)), Time(DateTime.UtcNow.AddYears(1)));
                byte[] tbs = Der(0x30, Der(0xA0, Integer(new byte[] { 2 })), Integer(Guid.NewGuid().ToByteArray()),
                    Sha256WithRsa, name, validity, name, publicKey);
                byte[] signature = rsa.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (var bare = new X509Certificate2(Der(0x30, tbs, Sha256WithRsa, Der(0x03, new byte[] { 0 }, signature))))
                using (var withKey = bare.CopyWithPrivateKey(rsa))
                {
                    return new X509Certificate2(withKey.Export(X509ContentType.Pfx, host), host);
                }
            }
        }

        private static byte[] Time(DateTime utc)
        {
            return Der(0x17, Encoding.ASCII.GetBytes(utc.ToString("yyMMddHHmmss") + "Z"));
        }

        /// <summary>An unsigned big-endian number as a DER INTEGER.</summary>
        private static byte[] Integer(byte[] value)
        {
            byte[] v = value.SkipWhile(b => b == 0).ToArray();
            return Der(0x02, v.Length == 0 || v[0] >= 0x80 ? new byte[] { 0 }.Concat(v).ToArray() : v);
        }

        private static byte[] Der(byte tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            var output = new MemoryStream();
            output.WriteByte(tag);
            if (body.Length < 0x80)
            {
                output.WriteByte((byte)body.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(body.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                output.WriteByte((byte)(0x80 | length.Length));
                output.Write(length, 0, length.Length);
            }
            output.Write(body, 0, body.Length);
            return output.ToArray();
        }
    }
}
