/*
 * Exported through MEF as IToolRecordService, it maps a tool's display name to its ID by reading
 * an XML dictionary embedded in this assembly. The resource is loaded and parsed afresh on every
 * call, and nothing is cached between lookups.
 */
using System.Reflection;
using System.Xml;
using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using log4net;
using Evlelia.Common.Model.CustomException;
using Evlelia.CommonTools.Service.Interface;

namespace Evlelia.CommonTools.Service
{
    [Export(typeof(IToolRecordService))]
    public class ToolRecordService : IToolRecordService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ToolRecordService));

        public string GetToolID(string toolName)
        {
            {
                string id = string.Empty;
                Assembly ME = Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();
                using (System.IO.Stream stream = ME.GetManifestResourceStream("Evlelia.CommonTools.Conf.tool_dic.xml"))
                {
                    doc.Load(stream);
                }
                XmlNodeList xnl = doc.SelectNodes("toolDic/toolDicItem");
                foreach (XmlNode xn in xnl)
                {
                    // Exact, case-sensitive match on the toolName attribute; the first match wins,
                    // and with no match the method returns an empty string.
                    if (xn.Attributes["toolName"].Value == toolName)
                    {
                        id = xn.Attributes["toolID"].Value;
                        break;
                    }
                }
                return id;
            }
        }
    }
}
