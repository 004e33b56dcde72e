/*
 * Registers the certificate query tool with the toolbox (011) through a MEF export of IToolFrame:
 * display name, executable path, tool kind and the update description read from an embedded XML
 * resource.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.CertificateQuery
{
    [Export(typeof(IToolFrame))]
    public class CertificateQueryLoad : IToolFrame
    {
        public string GetToolName()
        {
            return "上岗证查询工具";
        }

        public string GetExeDir()
        {
            return Path.Combine(Environment.CurrentDirectory, "CertificateQuery.exe");
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.CertificateQuery;
        }

        public XmlDocument GetUpdateInfo()
        {
            var document = new XmlDocument();
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.CommonTools.CertificateQuery.CertificateQueryCloudSync.xml"))
            {
                document.Load(stream);
            }
            return document;
        }
    }
}
