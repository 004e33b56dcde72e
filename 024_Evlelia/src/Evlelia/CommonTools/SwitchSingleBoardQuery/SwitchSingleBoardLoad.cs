/*
 * Exported through MEF under the IToolFrame contract, so a container composing that contract finds
 * this launcher and reads its name, tool kind and the executable to start. Update details come
 * from an XML file embedded in this assembly rather than from disk.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    [Export(typeof (IToolFrame))]
    public class SwitchSingleBoardLoad : IToolFrame
    {


        public Image GetIconUri()
        {
            return new Image();
        }

        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.SwitchSingleBoard;
        }

        public string GetExeDir()
        {
            // Resolved against the process's current working directory, not this assembly's
            // folder, so the executable must sit in whatever directory the host process runs from.
            return Path.Combine(Environment.CurrentDirectory, "SwitchSingleBoardQuery.exe");
        }

        public string GetToolName()
        {
            return "路由器单板子卡查询";
        }

        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;
        }

        public XmlDocument GetUpdateInfo()
        {
            Assembly assm = Assembly.GetExecutingAssembly();
            var doc = new XmlDocument();
            // The resource name must equal the embedded file's full manifest name, which is the
            // default namespace followed by the file name.
            using (System.IO.Stream stream = assm.GetManifestResourceStream("Evlelia.CommonTools.SwitchSingleBoardQuery.SwitchSingleBoardQueryCloudSync.xml"))
            {
                doc.Load(stream);
            }
            return doc;
        }
    }
}
