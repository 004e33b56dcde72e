/*
 * Shared constants and paths for the module, all built on the application's base directory.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Evlelia.DocumentSearch.Util
{
    public class Constants
    {
        public const int MaxSessionCount = 10;

        public const int CharIntervalTimeMilSecond = 1;

        public static readonly string VTDefaultConfigPath = AppDomain.CurrentDomain.BaseDirectory + "vtdefault.dat";
        public static readonly string VTConfigPath = AppDomain.CurrentDomain.BaseDirectory + "vt.dat";

        public static readonly string VTLogDir = AppDomain.CurrentDomain.BaseDirectory + @"Console\VT\Log";
        public static readonly string VTBufferDir = AppDomain.CurrentDomain.BaseDirectory + @"Console\VT\Temp";

        /// <summary>
        /// These are System.Drawing colors, suited to WinForms controls rather than WPF brushes.
        /// </summary>
        public static readonly Color VTBackColor = Color.FromArgb(0, 60, 100);
        public static readonly Color VTForeColor = Color.Turquoise;

        /// <summary>
        /// Mutable process-wide value that starts as "0".
        /// </summary>
        public static string selectedBizID = "0";

        /// <summary>
        /// Runs before the first use of a static field, creating the log and temp folders if they
        /// are missing. Reading only a const such as MaxSessionCount does not trigger it.
        /// </summary>
        static Constants()
        {
            if (!Directory.Exists(VTLogDir))
                Directory.CreateDirectory(VTLogDir);

            if (!Directory.Exists(VTBufferDir))
                Directory.CreateDirectory(VTBufferDir);
        }
    }
}
