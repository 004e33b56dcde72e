/*
 * Registers the subnet tool with the host through a MEF export of IToolFrame, so a host that
 * composes IToolFrame parts finds it without a direct reference. Every method returns fixed data:
 * the icon, display name, executable path, tool kind and an update description read from an
 * embedded XML resource.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.IpAddressDivided
{
    [Export(typeof(IToolFrame))]
    public class IpAddressDividedLoad : IToolFrame
    {
        public Image GetIconUri()
        {
            // The interpolation only inserts the constant assembly name, which gives a pack URI to
            // a resource inside the IpAddressDivided assembly.
            return new Image {Source = new BitmapImage(new Uri($"pack://application:,,,/{"IpAddressDivided"};component/Resources/Images/StarrySky/IpAddressDivided_Normal.png"))};
        }

        public string GetToolName()
        {
            return "IP地址划分";
        }

        public string GetExeDir()
        {
            // This resolves against the process's current directory, not against the folder this
            // assembly was loaded from.
            return Path.Combine(Environment.CurrentDirectory, "IpAddressDivided.exe");
        }

        /// <summary>
        ///     获取当前工具的类型
        /// </summary>
        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.IpAddressDivided;
        }

        public XmlDocument GetUpdateInfo()
        {
            // The manifest name must match the embedded file exactly, namespace included;
            // GetManifestResourceStream returns null when no resource has that name.
            var thisExe = Assembly.GetExecutingAssembly();
            var document = new XmlDocument();

            //配置文件的完整资源名
            using (System.IO.Stream stream = thisExe.GetManifestResourceStream("Evlelia.CommonTools.IpAddressDivided.IpAddressDividedCloudSync.xml"))
            {
                document.Load(stream);
            }

            return document;
        }
    }
}
