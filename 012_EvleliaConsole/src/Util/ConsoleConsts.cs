/*
 * Holds process-wide console settings as static members: session and text limits, the loopback
 * endpoint for the VT socket, data file paths under the application base directory, the default VT
 * terminal setup, and per-skin colors and scrollbar bitmaps. All field initializers run first, in
 * textual order, and then the static constructor completes VTDefault. It sets repeat, wrap and
 * encoding, picks the installed font named by VTDefaultFontFamilyName or falls back to the font
 * family of a fresh Vt, and creates the log and buffer directories. A failure in that constructor
 * is only logged, so its later steps are skipped while the type still initializes. SessionList,
 * Port, skinModel and CurScriptRunInfo are writable shared state seen by every caller.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Text;
using Dart.Emulation;
using Dart.Ssh;
using Evlelia.Common.Model;
using Evlelia.Console.Model;
using Evlelia.Console.Resources.VTScrollbar;
using Evlelia.Console.ViewModel;

#endregion

namespace Evlelia.Console.Util
{
    /// <summary>
    ///     此类用于客户端控制台对象的静态属性调用
    /// </summary>
    public class ConsoleConsts
    {
        /// <summary>
        ///     最大会话数
        /// </summary>
        public const int MaxSessionCount = 10;

        /// <summary>
        /// Set to 10 and declared const, so any assembly that reads it embeds the literal 10 at
        /// compile time.
        /// </summary>
        public const int CharIntervalTimeMilSecond = 10;

        /// <summary>
        ///     仿真终端一页显示最大数
        /// </summary>
        public const int MaxStringLength = 64;

        /// <summary>
        /// Initialized before the static constructor body runs, so the constructor's catch block
        /// can already log through it.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof (ConsoleConsts));

        #region VT Socket

        /// <summary>
        /// Parsed once at type initialization; together with Port it forms the local endpoint for
        /// the VT socket.
        /// </summary>
        public static readonly IPAddress IpAddress = IPAddress.Parse("127.0.0.1");

        /// <summary>
        /// Neither const nor readonly and starts at 0, so code can assign the port at run time, and
        /// every reader sees the last value stored.
        /// </summary>
        public static int Port = 0;

        /// <summary>
        /// Buffer size of 4096 for the VT socket; being static readonly rather than const, it is
        /// read at run time and not copied into callers.
        /// </summary>
        public static readonly int SocketBuffer = 4096;

        #endregion

        /// <summary>
        ///     终端VT的默认配置
        /// </summary>
        public static readonly Vt VTDefault = new Vt();

        /// <summary>
        ///     缓冲区的字符数
        /// </summary>
        public static readonly int BufferCharCount = 1024*4096;

        /// <summary>
        ///     脚本执行状态信息
        /// </summary>
        public static ScriptRunInfo CurScriptRunInfo = new ScriptRunInfo();

        /// <summary>
        ///     控制台VT配置文件
        /// </summary>
        public static readonly String ConsoleVTConfigPath = AppDomain.CurrentDomain.BaseDirectory + "consolevt.dat";

        /// <summary>
        /// Like the other paths here, it is built once by appending a file name to
        /// AppDomain.CurrentDomain.BaseDirectory, so it is tied to the application folder and not
        /// to the working directory.
        /// </summary>
        public static readonly String ConsoleSkinStyleConfigPath = AppDomain.CurrentDomain.BaseDirectory + "consoleskin.dat";

        /// <summary>
        ///     VT配置文件
        /// </summary>
        public static readonly String VTConfigPath = AppDomain.CurrentDomain.BaseDirectory + "vt.dat";

        /// <summary>
        ///     VT日志目录
        /// </summary>
        public static readonly String VTLogDir = AppDomain.CurrentDomain.BaseDirectory + @"Console\VT\Log";

        /// <summary>
        ///     VT缓存目录
        /// </summary>
        public static readonly String VTBufferDir = AppDomain.CurrentDomain.BaseDirectory + @"Console\VT\Temp";

        /// <summary>
        ///     VT显示编码
        /// </summary>
        public static readonly Encoding VTEncoding = Encoding.Default;

        /// <summary>
        ///     默认字体类型
        /// </summary>
        public static string VTDefaultFontFamilyName = "Courier New";

        /// <summary>
        ///     默认字体
        /// </summary>
        public static FontFamily VTDefaultFontFamily = null;

        /// <summary>
        /// Together with VTDefaultFontFamily, these give the 11-point regular font that the static
        /// constructor assigns to VTDefault.
        /// </summary>
        public static readonly float VTDefaultFontSize = 11;
        public static readonly FontStyle VTDefaultFontStyle = FontStyle.Regular;
        //console skin
        public static SkinModel skinModel = new SkinModel();
        //星空皮肤
        #region 星空

        public static readonly Color StarrySkinBackClor = ColorTranslator.FromHtml("#86D7EE");
        /// <summary>
        /// Each skin group holds back and fore text colors, seven scrollbar part bitmaps, a channel
        /// color and right-click menu item colors; here the channel color equals the back color.
        /// </summary>
        public static readonly Color StarrySkinForeClor = System.Drawing.Color.Black;
        /// <summary>
        /// Each bitmap is read from Resource once, during type initialization, and then held in its
        /// field, so all readers share the same Bitmap object.
        /// </summary>
        public static readonly Bitmap star_arrowup = Resource.star_arrowup;
        public static readonly Bitmap star_top = Resource.star_top;
        public static readonly Bitmap star_topspan = Resource.star_topspan;
        public static readonly Bitmap star_middle = Resource.star_middle;
        public static readonly Bitmap star_bottomspan = Resource.star_bottomspan;
        public static readonly Bitmap star_bottom = Resource.star_bottom;
        public static readonly Bitmap star_arrowdown = Resource.star_arrowdown;
        public static readonly Color star_channelcolor = ColorTranslator.FromHtml("#86D7EE");
        public static readonly Color StarrySkin_ConsoleRightButtonMenuItemBackColor = System.Drawing.Color.FromArgb(112, 207, 235);
        public static readonly Color StarrySkin_ConsoleRightButtonMenuItemForeColor = System.Drawing.Color.DarkBlue;

        #endregion

        /// <summary>
        ///     金属皮肤
        /// </summary>
        #region 金属

        public static readonly Color MetalBackClor = System.Drawing.Color.FromArgb(214, 211, 214);
        public static readonly Color MetalForeClor = System.Drawing.Color.Black;
        public static readonly Bitmap metal_arrowup = Resource.metal_arrowup;
        public static readonly Bitmap metal_top = Resource.metal_top;
        public static readonly Bitmap metal_topspan = Resource.metal_topspan;
        public static readonly Bitmap metal_middle = Resource.metal_middle;
        public static readonly Bitmap metal_bottomspan = Resource.metal_bottomspan;
        public static readonly Bitmap metal_bottom = Resource.metal_bottom;
        public static readonly Bitmap metal_arrowdown = Resource.metal_arrowdown;
        public static readonly Color metal_channelcolor = System.Drawing.Color.Gray;
        public static readonly Color Metal_ConsoleRightButtonMenuItemBackColor = Color.FromArgb(49, 48, 49);
        public static readonly Color Metal_ConsoleRightButtonMenuItemForeColor = Color.White;

        #endregion

        /// <summary>
        ///     紫色皮肤
        /// </summary>
        #region 紫色

        public static readonly Color Purple_ConsoleRightButtonMenuItemBackColor = Color.FromArgb(196, 104, 191);
        /// <summary>
        /// The purple group declares its members in a different order, but it holds the same set of
        /// color and bitmap fields as the other skins.
        /// </summary>
        public static readonly Color Purple_ConsoleRightButtonMenuItemForeColor = Color.White;
        public static readonly Color purple_channelcolor = Color.FromArgb(196, 104, 191);
        public static readonly Bitmap purple_middle = Resource.purple_middle;
        public static readonly Bitmap purple_arrowup = Resource.purple_arrowup;
        public static readonly Bitmap purple_arrowdown = Resource.purple_arrowdown;
        public static readonly Bitmap purple_top = Resource.purple_top;
        public static readonly Bitmap purple_topspan = Resource.purple_topspan;
        public static readonly Bitmap purple_bottomspan = Resource.purple_bottomspan;
        public static readonly Bitmap purple_bottom = Resource.purple_bottom;
        public static readonly Color PurpleBackClor = System.Drawing.Color.FromArgb(214, 231, 189);
        public static readonly Color PurpleForeClor = System.Drawing.Color.FromArgb(125, 23, 119);

        #endregion

        /// <summary>
        ///     蓝色皮肤
        /// </summary>
        #region 蓝色

        public static readonly Color LanXiangBackClor = System.Drawing.Color.FromArgb(233, 250, 255);
        /// <summary>
        /// Shares its back color 233,250,255 with the Fresh skin, so only the fore, channel and
        /// menu colors and the bitmaps tell the two apart.
        /// </summary>
        public static readonly Color LanXiangForeClor = System.Drawing.Color.FromArgb(0, 120, 240);
        public static readonly Bitmap lanxiang_arrowup = Resource.lanxiang_arrowup;
        public static readonly Bitmap lanxiang_top = Resource.lanxiang_top;
        public static readonly Bitmap lanxiang_topspan = Resource.lanxiang_topspan;
        public static readonly Bitmap lanxiang_middle = Resource.lanxiang_middle;
        public static readonly Bitmap lanxiang_bottomspan = Resource.lanxiang_bottomspan;
        public static readonly Bitmap lanxiang_bottom = Resource.lanxiang_bottom;
        public static readonly Bitmap lanxiang_arrowdown = Resource.lanxiang_arrowdown;
        public static readonly Color lanxiang_channelcolor = ColorTranslator.FromHtml("#E5F3FE");
        public static readonly Color LanXiang_ConsoleRightButtonMenuItemBackColor = Color.FromArgb(81, 176, 251);
        public static readonly Color LanXiang_ConsoleRightButtonMenuItemForeColor = Color.White;

        #endregion

        //Fresh皮肤

        #region Fresh皮肤

        public static readonly Color FreshBackClor = System.Drawing.Color.FromArgb(233, 250, 255);
        public static readonly Color FreshForeClor = ColorTranslator.FromHtml("#5D931D");
        public static readonly Bitmap fresh_arrowup = Resource.fresh_arrowup;
        public static readonly Bitmap fresh_top = Resource.fresh_top;
        public static readonly Bitmap fresh_topspan = Resource.fresh_topspan;
        public static readonly Bitmap fresh_middle = Resource.fresh_middle;
        public static readonly Bitmap fresh_bottomspan = Resource.fresh_bottomspan;
        public static readonly Bitmap fresh_bottom = Resource.fresh_bottom;
        public static readonly Bitmap fresh_arrowdown = Resource.fresh_arrowdown;
        public static readonly Color fresh_channelcolor = Color.FromArgb(222, 239, 222);
        public static readonly Color Fresh_ConsoleRightButtonMenuItemBackColor = Color.FromArgb(115, 195, 115);
        public static readonly Color Fresh_ConsoleRightButtonMenuItemForeColor = Color.White;

        #endregion

        //数码蓝
        #region Digital

        public static readonly Color DigitalBackClor = System.Drawing.Color.FromArgb(190, 218, 245);
        /// <summary>
        /// Digital's menu fore color, 0,105,189, is the same as this main fore color.
        /// </summary>
        public static readonly Color DigitalForeClor = System.Drawing.Color.FromArgb(0, 105, 189);
        public static readonly Bitmap digital_arrowup = Resource.digital_arrowup;
        public static readonly Bitmap digital_top = Resource.digital_top;
        public static readonly Bitmap digital_topspan = Resource.digital_topspan;
        public static readonly Bitmap digital_middle = Resource.digital_middle;
        public static readonly Bitmap digital_bottomspan = Resource.digital_bottomspan;
        public static readonly Bitmap digital_bottom = Resource.digital_bottom;
        public static readonly Bitmap digital_arrowdown = Resource.digital_arrowdown;
        public static readonly Color digital_channelcolor = Color.FromArgb(99, 169, 222);
        public static readonly Color Digital_ConsoleRightButtonMenuItemBackColor = Color.FromArgb(222, 235, 247);
        public static readonly Color Digital_ConsoleRightButtonMenuItemForeColor = Color.FromArgb(0, 105, 189);

        #endregion

        /// <summary>
        /// Backing store for SessionList, created empty at type initialization.
        /// </summary>
        private static ObservableCollection<SessionItem> _sessionList = new ObservableCollection<SessionItem>();

        /// <summary>
        ///     管理会话容器(SessionID)
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<SessionItem> SessionList
        {
            get { return _sessionList; }
            // Replacing the collection raises no notification, so anything holding or bound to the
            // previous instance keeps using that old one.
            set { _sessionList = value; }
        }


        static ConsoleConsts()
        {
            try
            {
                // VTDefault and VTEncoding are already set here, because static field initializers
                // complete before the static constructor body starts.
                VTDefault.AutoRepeat = true;
                VTDefault.AutoWrap = true;
                VTDefault.Encoding = VTEncoding;

                // Stays null unless an installed family's Name matches VTDefaultFontFamilyName
                // exactly; the loop stops at the first match.
                FontFamily fontFamily = null;
                var fonts = new InstalledFontCollection();

                foreach (FontFamily ff in fonts.Families)
                {
                    if (ff.Name == VTDefaultFontFamilyName)
                    {
                        fontFamily = ff;
                        break;
                    }
                }

                // When the named font is not installed, the font family of a newly created Vt is
                // used instead.
                VTDefaultFontFamily = fontFamily ?? new Vt().Font.FontFamily;

                // This Font constructor measures the size in points, so VTDefault gets an 11-point
                // regular face.
                VTDefault.Font = new System.Drawing.Font(VTDefaultFontFamily, VTDefaultFontSize, VTDefaultFontStyle);

                // CreateDirectory also creates missing parent folders such as Console\VT, so the
                // Exists check only skips a call that would change nothing.
                if (!Directory.Exists(VTLogDir))
                {
                    Directory.CreateDirectory(VTLogDir);
                }

                if (!Directory.Exists(VTBufferDir))
                {
                    Directory.CreateDirectory(VTBufferDir);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and nothing is rethrown, so a failure partway leaves
                // the remaining settings unapplied and the directories possibly not created.
                Lgr.Error(ex.Message);
            }
        }
    }
}
