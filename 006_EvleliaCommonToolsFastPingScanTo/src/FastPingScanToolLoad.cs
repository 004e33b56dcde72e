/*
 * Registers the ping scanner with the toolbox (011) through a MEF export of IToolFrame: the icon,
 * display name (the window title, also the key of the usage record), executable path, tool kind
 * and the update description read from an embedded XML resource.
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

namespace Evlelia.CommonTools.FastPingScanTool
{
    [Export(typeof(IToolFrame))]
    public class FastPingScanToolLoad : IToolFrame
    {
        public Image GetIconUri()
        {
            return new Image { Source = new BitmapImage(new Uri("pack://application:,,,/FastPingScanTool;component/Resources/Images/StarrySky/FastPingScanTool_Normal.png")) };
        }

        public string GetToolName()
        {
            return "Ping扫描";
        }

        public string GetExeDir()
        {
            return Path.Combine(Environment.CurrentDirectory, "FastPingScanTool.exe");
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.FastPingScanTool;
        }

        public XmlDocument GetUpdateInfo()
        {
            var document = new XmlDocument();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.CommonTools.FastPingScanTool.FastPingScanToolCloudSync.xml"))
            {
                document.Load(stream);
            }
            return document;
        }
    }
}
