/*
 * Registers the RMA (spare-part application) query tool with the toolbox (011) through a MEF export
 * of IToolFrame: display name, executable path, tool kind and the update description read from an
 * embedded XML resource.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.PartsApplyQuery
{
    [Export(typeof(IToolFrame))]
    public class PartsApplyQueryLoad : IToolFrame
    {
        public string GetToolName()
        {
            return "配件申请查询";
        }

        public string GetExeDir()
        {
            return Path.Combine(Environment.CurrentDirectory, "PartsApplyQuery.exe");
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.PartsApplyQuery;
        }

        public XmlDocument GetUpdateInfo()
        {
            var document = new XmlDocument();
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.CommonTools.PartsApplyQuery.PartsApplyQueryCloudSync.xml"))
            {
                document.Load(stream);
            }
            return document;
        }
    }
}
