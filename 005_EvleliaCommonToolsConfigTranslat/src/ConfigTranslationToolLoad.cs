/*
 * Exposes the translation tool to a host through MEF. The class is exported under the IToolFrame
 * contract, so the host discovers it and asks it for a display name, a tool classification, the
 * executable to launch and update metadata. Every call builds its value anew, and no state is kept
 * between calls.
 */
using System.Reflection;
using System.Xml;
using System.ComponentModel.Composition;
using System;
using System.IO;
using System.Windows.Controls;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.ConfigTranslationTool
{
    [Export(typeof(IToolFrame))]
    public class ConfigTranslationToolLoad : IToolFrame
    {
        public Image GetIconUri()
        {
            return new Image();
        }

        public string GetToolName()
        {
            return "配置迁移工具";
        }

        public string GetExeDir()
        {
            // The path is resolved against the process's current directory, not this assembly's
            // folder, so the result depends on where the host was started.
            return Path.Combine(Environment.CurrentDirectory, "ConfigTranslationTool.exe");
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.ConfigTranslate;
        }

        public XmlDocument GetUpdateInfo()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            XmlDocument updateInf = new XmlDocument();
            // The name must match the embedded XML's full manifest resource name, including its
            // namespace prefix.
            using (Stream stream = asm.GetManifestResourceStream("Evlelia.CommonTools.ConfigTranslationTool.ConfigTranslationToolCloudSync.xml"))
            {
                updateInf.Load(stream);
            }
            return updateInf;
        }
    }
}
