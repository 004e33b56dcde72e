/*
 * The console's Tcl commands. RegCommands adds to a script interpreter the commands its scripts
 * use to reach the console: puts/tputs (print to the result pane), tsend (send a command line to
 * the current terminal session), treconnect, tdisconnect, tpause and result. Each command sends
 * one UDP datagram "tcl^^^<type>^^^console^^^<content>" to the script runner's listener on
 * 127.0.0.1:<udpPort> and waits for its acknowledgment before the script goes on.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace Evlelia.Console.Util
{
    public static class CommonUtils
    {
        private const string TclDll = "tcl86t";
        private const int TCL_OK = 0;
        private const int TCL_ERROR = 1;
        private const int AckTimeoutMs = 30000;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int TclObjCmdProc(IntPtr clientData, IntPtr interp, int objc, IntPtr objv);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr Tcl_CreateObjCommand(IntPtr interp, byte[] cmdName, TclObjCmdProc proc, IntPtr clientData, IntPtr deleteProc);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr Tcl_GetString(IntPtr obj);

        [DllImport(TclDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern void Tcl_AppendResult(IntPtr interp, byte[] text, IntPtr end);

        /// <summary>Native callbacks must stay alive as long as any interpreter may call them.</summary>
        private static readonly List<TclObjCmdProc> KeepAlive = new List<TclObjCmdProc>();

        private static readonly string[] Commands = { "puts", "tputs", "tsend", "treconnect", "tdisconnect", "tpause", "result" };

        public static void RegCommands(IntPtr interp, int udpPort)
        {
            foreach (string name in Commands)
            {
                string type = name;
                TclObjCmdProc proc = (clientData, ip, objc, objv) => Run(ip, type, udpPort, objc, objv);
                lock (KeepAlive)
                {
                    KeepAlive.Add(proc);
                }
                Tcl_CreateObjCommand(interp, Encoding.ASCII.GetBytes(name + "\0"), proc, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private static int Run(IntPtr interp, string type, int udpPort, int objc, IntPtr objv)
        {
            try
            {
                // The last argument is the text (puts -nonewline / channel arguments are dropped).
                string text = objc > 1 ? ReadObj(Marshal.ReadIntPtr(objv, (objc - 1) * IntPtr.Size)) : string.Empty;
                bool newline = !(objc > 2 && ReadObj(Marshal.ReadIntPtr(objv, IntPtr.Size)) == "-nonewline");
                if (type == "puts" || type == "tputs")
                {
                    text = newline ? text + "\r\n" : text;
                }
                if (text.Length == 0)
                {
                    text = " ";
                }
                Send(udpPort, "tcl^^^" + type + "^^^console^^^" + text);
                return TCL_OK;
            }
            catch (Exception ex)
            {
                Tcl_AppendResult(interp, Encoding.UTF8.GetBytes(type + ": " + ex.Message + "\0"), IntPtr.Zero);
                return TCL_ERROR;
            }
        }

        private static void Send(int udpPort, string message)
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                socket.ReceiveTimeout = AckTimeoutMs;
                byte[] bytes = Encoding.ASCII.GetBytes(message);
                socket.SendTo(bytes, new IPEndPoint(IPAddress.Loopback, udpPort));
                // Waits for the runner's "^^H3CSTART^^".
                byte[] ack = new byte[64];
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                socket.ReceiveFrom(ack, ref from);
            }
        }

        private static string ReadObj(IntPtr obj)
        {
            IntPtr p = Tcl_GetString(obj);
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
