/*
 * Binding to the native Tcl 8.6 library (tcl86t.dll on Windows; on Mono the dll.config beside
 * this assembly maps it to libtcl8.6.so). One TclInterpreter owns one Tcl interpreter, which must
 * be used from the thread that created it. Strings cross as UTF-8, Tcl's internal encoding.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Evlelia.DeviceCommuniactionModule
{
    /// <summary>
    /// The Tcl C API functions the interpreter wrapper and the console (012) call.
    /// </summary>
    public static class TclAPI
    {
        private const string TclDll = "tcl86t";
        public const int TCL_OK = 0;
        public const int TCL_GLOBAL_ONLY = 1;

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Tcl_FindExecutable(IntPtr argv0);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Tcl_CreateInterp();

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tcl_Init(IntPtr interp);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Tcl_EvalEx(IntPtr interp, byte[] script, int numBytes, int flags);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Tcl_GetStringResult(IntPtr interp);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Tcl_GetVar2(IntPtr interp, byte[] name1, IntPtr name2, int flags);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Tcl_DeleteInterp(IntPtr interp);
    }

    /// <summary>
    /// One Tcl interpreter: runs scripts and files and hands back their results.
    /// </summary>
    public class TclInterpreter
    {
        private static readonly object InitLock = new object();
        private static bool _libraryReady;

        /// <summary>Native interpreter pointer (012 registers its commands on it).</summary>
        public IntPtr _interp;

        public TclInterpreter()
        {
            lock (InitLock)
            {
                if (!_libraryReady)
                {
                    // Sets up Tcl's encodings and library path once per process.
                    TclAPI.Tcl_FindExecutable(IntPtr.Zero);
                    _libraryReady = true;
                }
            }
            _interp = TclAPI.Tcl_CreateInterp();
            if (_interp == IntPtr.Zero)
            {
                throw new InvalidOperationException("Tcl_CreateInterp failed");
            }
            if (TclAPI.Tcl_Init(_interp) != TclAPI.TCL_OK)
            {
                throw new InvalidOperationException("Tcl_Init failed: " + TCL_GetExecResult());
            }
        }

        /// <summary>Evaluates a script; returns the Tcl completion code (0 = TCL_OK).</summary>
        public int TCL_ExecString(string script)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(script ?? "");
            return TclAPI.Tcl_EvalEx(_interp, bytes, bytes.Length, 0);
        }

        /// <summary>
        /// Sources a script file. A relative name is looked up beside this assembly first, where
        /// the script libraries are shipped, then in the current directory.
        /// </summary>
        public int TCL_ExecFile(string fileName)
        {
            string path = fileName;
            if (!Path.IsPathRooted(fileName))
            {
                string besideAssembly = Path.Combine(Path.GetDirectoryName(typeof(TclInterpreter).Assembly.Location), fileName);
                if (File.Exists(besideAssembly))
                {
                    path = besideAssembly;
                }
            }
            return TCL_ExecString("source -encoding utf-8 {" + path.Replace('\\', '/') + "}");
        }

        /// <summary>The result of the last evaluation.</summary>
        public string TCL_GetExecResult()
        {
            return FromUtf8(TclAPI.Tcl_GetStringResult(_interp));
        }

        /// <summary>The errorInfo stack trace of the last failed evaluation.</summary>
        public string TCL_GetErrorInfo()
        {
            byte[] name = Encoding.ASCII.GetBytes("errorInfo\0");
            return FromUtf8(TclAPI.Tcl_GetVar2(_interp, name, IntPtr.Zero, TclAPI.TCL_GLOBAL_ONLY));
        }

        /// <summary>Deletes the interpreter; the instance is unusable afterwards.</summary>
        public void TclDeleteInterp()
        {
            if (_interp != IntPtr.Zero)
            {
                TclAPI.Tcl_DeleteInterp(_interp);
                _interp = IntPtr.Zero;
            }
        }

        private static string FromUtf8(IntPtr p)
        {
            if (p == IntPtr.Zero)
            {
                return "";
            }
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
            {
                len++;
            }
            byte[] bytes = new byte[len];
            Marshal.Copy(p, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
