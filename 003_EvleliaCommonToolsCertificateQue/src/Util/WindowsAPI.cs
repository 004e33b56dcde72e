/*
 * Switches the WinINet proxy setting used by the current process between direct access and a named
 * proxy server. It builds a proxy info structure in unmanaged memory and passes its pointer and
 * size to InternetSetOption.
 */
using System;
using System.Runtime.InteropServices;

namespace Evlelia.CommonTools.CertificateQuery.Util
{
  public class WindowsAPI
  {
    /// <summary>
    /// Field order and types match the native layout, because StructureToPtr copies the struct byte
    /// for byte into unmanaged memory.
    /// </summary>
    public struct Struct_INTERNET_PROXY_INFO
    {
      public int dwAccessType;
      public IntPtr proxy;
      public IntPtr proxyBypass;
    };

    [DllImport("wininet.dll", SetLastError = true)]
    private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

    /// <summary>
    /// A null or empty strProxy selects direct access. Any other value becomes the proxy server,
    /// with the bypass list fixed to the literal local.
    /// </summary>
    public static void RefreshIESettings(string strProxy)
    {
      Struct_INTERNET_PROXY_INFO struct_IPI;
      if (string.IsNullOrEmpty(strProxy))
      {
        //INTERNET_OPEN_TYPE_DIRECT = 1;  
        struct_IPI.dwAccessType = 1;
      }
      else
      {
        //INTERNET_OPEN_TYPE_PROXY = 3;  
        struct_IPI.dwAccessType = 3;
      }
      // For a null string StringToHGlobalAnsi returns IntPtr.Zero, so direct mode sends no proxy
      // name.
      struct_IPI.proxy = Marshal.StringToHGlobalAnsi(strProxy);
      struct_IPI.proxyBypass = Marshal.StringToHGlobalAnsi("local");
      IntPtr intptrStruct = Marshal.AllocCoTaskMem(Marshal.SizeOf(struct_IPI));
      Marshal.StructureToPtr(struct_IPI, intptrStruct, true);
      // Internet Option Set Proxy;
      InternetSetOption(IntPtr.Zero, 38, intptrStruct, Marshal.SizeOf(struct_IPI));
      Marshal.FreeCoTaskMem(intptrStruct);
      Marshal.FreeHGlobal(struct_IPI.proxy);
      Marshal.FreeHGlobal(struct_IPI.proxyBypass);
    }
  }
}
