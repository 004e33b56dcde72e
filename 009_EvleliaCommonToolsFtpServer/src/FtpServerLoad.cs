/*
 * Describes the FTP server to the host suite through IToolFrame and is exported with MEF so the
 * host can discover it. Every method returns fixed data: the display name, an icon from this
 * assembly, the executable path, a single-instance type and cloud-sync settings read from an
 * embedded XML file.
 */
using System;
using System.ComponentModel.Composition;
using Evlelia.CommonTools.Util;
using System.Windows.Media.Imaging;
using Evlelia.CommonTools.Model;
using System.Windows.Controls;
using System.Xml;
using System.IO;

namespace Evlelia.CommonTools.FtpServer
{
    [Export(typeof(IToolFrame))]
    public class FtpServerLoad : IToolFrame
    {
        #region IToolsFrame Members

        public System.Windows.Controls.Image GetIconUri()
        {
            // The pack URI uses this assembly's simple name, so the icon loads from this
            // assembly's resources.
            return new System.Windows.Controls.Image { Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/Images/StarrySky/FtpServer_Normal.png", typeof(FtpServerLoad).Assembly.GetName().Name))) };
        }

        public string GetToolName()
        {
            return "FTP服务器";
        }

        public string GetExeDir()
        {
            return Path.Combine(Environment.CurrentDirectory, "FtpServer.exe");
        }

        /// <summary>
        /// 获取工具的类型
        /// </summary>
        /// <returns></returns>
        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.FtpServer;
        }

        /// <summary>
        /// 此信息配置云同步服务器上传路径, 及本地下载路径.  <底部工具栏, 工具条, 顶层菜单, 独立菜单> 工具, 无显示位置的工具, 不应该填此信息
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetUpdateInfo()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            var xmldoc = new XmlDocument();
            // GetManifestResourceStream returns null unless an embedded resource has exactly this
            // namespace-qualified name. A new document is loaded on every call.
            using (var stream = assembly.GetManifestResourceStream("Evlelia.CommonTools.FtpServer.FtpServerCloudSync.xml"))
            {
                xmldoc.Load(stream);
            }
            return xmldoc;
        }

        #endregion
    }
}
