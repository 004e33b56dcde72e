/*
 * Writes a generic credential into the Windows Credential Manager (advapi32 CredWrite), e.g. the
 * account for the document site that the embedded browser opens. Returns 1 when written, 0 when
 * not (also on systems without the Credential Manager).
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Evlelia.Common.Utils.Credential
{
    /// <summary>
    /// Values are passed as the Type field to CredWrite.
    /// </summary>
    public enum CRED_TYPE : uint
    {
        GENERIC = 1,
        DOMAIN_PASSWORD = 2,
        DOMAIN_CERTIFICATE = 3,
        DOMAIN_VISIBLE_PASSWORD = 4,
        GENERIC_CERTIFICATE = 5,
        DOMAIN_EXTENDED = 6,
        /// <summary>Password of a web site signed in with a domain account ("DOMAIN\\user"): a domain password.</summary>
        CRED_TYPE_HTML_REGISTERED_PASSWORD = DOMAIN_PASSWORD
    }

    public enum CRED_PERSIST : uint
    {
        SESSION = 1,
        LOCAL_MACHINE = 2,
        _CRED_PERSIST_ENTERPRISE = 3
    }

    public static class NativeCredMan
    {
        /// <summary>
        /// Sequential Unicode layout, so the fields marshal in this order and the strings as UTF-16
        /// pointers, as CredWriteW expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeCredential
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public uint CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite([In] ref NativeCredential credential, [In] uint flags);

        public static int WriteCred(string key, string userName, string secret, CRED_TYPE type, CRED_PERSIST credPersist)
        {
            // Off Windows NT it returns 0 without calling advapi32.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return 0;
            }
            // The secret is stored as UTF-16 bytes: "ab" becomes a 4-byte blob, and null becomes a
            // 0-byte blob.
            byte[] blob = Encoding.Unicode.GetBytes(secret ?? string.Empty);
            // At least one byte is allocated, so an empty secret still has a pointer to copy to
            // and free.
            IntPtr blobPtr = Marshal.AllocCoTaskMem(Math.Max(blob.Length, 1));
            try
            {
                Marshal.Copy(blob, 0, blobPtr, blob.Length);
                NativeCredential credential = new NativeCredential
                {
                    Type = (uint)type,
                    TargetName = key,
                    UserName = userName,
                    CredentialBlob = blobPtr,
                    CredentialBlobSize = (uint)blob.Length,
                    Persist = (uint)credPersist
                };
                // Flags, comment, timestamp and attributes stay zero or null. A false result
                // becomes 0; the last error is not read.
                return CredWrite(ref credential, 0) ? 1 : 0;
            }
            finally
            {
                // The blob is freed whether the write succeeded, failed or threw.
                Marshal.FreeCoTaskMem(blobPtr);
            }
        }
    }
}
