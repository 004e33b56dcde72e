/*
 * Registers the power-consumption calculator with the toolbox (011) through a MEF export of
 * IToolFrame: display name, executable path, tool kind and the update description read from an
 * embedded XML resource.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool
{
    [Export(typeof(IToolFrame))]
    public class PowerConsumptionCalculateToolLoad : IToolFrame
    {
        public string GetToolName()
        {
            // The same name MainWindow records usage under (tool_dic.xml maps it to its ID).
            return "功耗配电计算";
        }

        public string GetExeDir()
        {
            return Path.Combine(Environment.CurrentDirectory, "PowerConsumptionCalculateTool.exe");
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.PowerConsum;
        }

        public XmlDocument GetUpdateInfo()
        {
            var document = new XmlDocument();
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.CommonTools.PowerConsumptionCalculateTool.PowerConsumptionCalculateToolCloudSync.xml"))
            {
                document.Load(stream);
            }
            return document;
        }
    }
}
