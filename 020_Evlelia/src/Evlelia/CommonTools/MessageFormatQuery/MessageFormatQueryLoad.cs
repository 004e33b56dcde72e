/*
 * Exposes the message format query tool to a host through MEF. The exported class answers the
 * IToolFrame queries with an icon, a display name, an executable path, the tool's kind and an XML
 * update descriptor read from an embedded resource. Each method is stateless, so the host may call
 * them in any order.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel.Composition;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;
using System.Xml;
using Evlelia.CommonTools.MessageFormatQuery.Util;

namespace Evlelia.CommonTools.MessageFormatQuery
{
    /// <summary>
    /// Exporting under IToolFrame lets a MEF container discover this class through the interface
    /// alone.
    /// </summary>
    [Export(typeof(IToolFrame))]
    public class MessageFormatQueryLoad : IToolFrame
    {
        public Image GetIconUri()
        {
            return new Image { Source = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/Images/StarrySky/MessageFormatQuery.png", Helper.AssemblyName))) };
        }

        public string GetToolName()
        {
            return "报文格式查询";
        }

        public string GetExeDir()
        {
            // The path is resolved against the process working directory, not the assembly folder
            // that Helper.BasePath uses, so the result depends on where the host was started.
            return Path.Combine(Environment.CurrentDirectory, "MessageFormatQuery.exe");
        }
        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.MessageFormat;
        }

        public XmlDocument GetUpdateInfo()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            var doc = new XmlDocument();
            // This is the namespace-qualified manifest resource name, and it must match the
            // embedded XML exactly.
            using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.MessageFormatQueryCloudSync.xml"))
            {
                doc.Load(stream);
            }
            return doc;
        }
    }
}
