/*
 * Small shared helpers.
 */
using System;
using System.IO.Ports;
using Evlelia.Common.Model;

namespace Evlelia.Common.Utils
{
    public static class Helper
    {
        /// <summary>Folder of the running program: the start folder of the file dialogs.</summary>
        public static string CurDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The skin used when the configuration cannot be read (IConfigService's default).</summary>
        public static SkinType DefaultSkinType
        {
            get { return SkinType.Metal; }
        }

        /// <summary>The serial ports of this computer (COM1, COM3 ...), sorted: the choices of the device dialogs.</summary>
        public static string[] AvailableComPorts
        {
            get
            {
                string[] ports = SerialPort.GetPortNames();
                Array.Sort(ports, StringComparer.OrdinalIgnoreCase);
                return ports;
            }
        }
    }
}
