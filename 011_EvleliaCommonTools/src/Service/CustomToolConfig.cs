/*
 * Keeps the user's custom tools in Conf\CommonToolsConfig.xml, in the layout CommonToolsInit reads:
 * one element per tool under configuration, holding add elements with the keys picPath and
 * toolName. Used by CommonToolsMainPageViewModel to add, edit and remove custom tools.
 */
using System.Linq;
using System.Xml;

namespace Evlelia.CommonTools.Service
{
    public class CustomToolConfig
    {
        private readonly string _path;

        public CustomToolConfig(string path = @"Conf\CommonToolsConfig.xml")
        {
            _path = path;
        }

        /// <summary>Adds a tool element; false when a tool of that name is already kept.</summary>
        public bool Add(string toolName, string picPath)
        {
            XmlDocument doc = Load();
            if (Find(doc, toolName) != null)
            {
                return false;
            }
            int n = 1;
            while (doc.DocumentElement.SelectSingleNode("CustomTool" + n) != null)
            {
                n++;
            }
            XmlElement tool = doc.CreateElement("CustomTool" + n);
            tool.AppendChild(Entry(doc, "picPath", picPath));
            tool.AppendChild(Entry(doc, "toolName", toolName));
            doc.DocumentElement.AppendChild(tool);
            doc.Save(_path);
            return true;
        }

        /// <summary>Gives the tool named toolName a new name and path.</summary>
        public bool Edit(string toolName, string newToolName, string newPicPath)
        {
            XmlDocument doc = Load();
            XmlNode tool = Find(doc, toolName);
            if (tool == null || (newToolName != toolName && Find(doc, newToolName) != null))
            {
                return false;
            }
            ((XmlElement)tool.SelectSingleNode("add[@key='toolName']")).SetAttribute("value", newToolName);
            ((XmlElement)tool.SelectSingleNode("add[@key='picPath']")).SetAttribute("value", newPicPath);
            doc.Save(_path);
            return true;
        }

        public bool Remove(string toolName)
        {
            XmlDocument doc = Load();
            XmlNode tool = Find(doc, toolName);
            if (tool == null)
            {
                return false;
            }
            doc.DocumentElement.RemoveChild(tool);
            doc.Save(_path);
            return true;
        }

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_path);
            return doc;
        }

        private static XmlNode Find(XmlDocument doc, string toolName)
        {
            return doc.DocumentElement.ChildNodes.Cast<XmlNode>().FirstOrDefault(xn => xn.Name != "appSettings"
                && xn.SelectSingleNode("add[@key='toolName']/@value")?.Value == toolName);
        }

        private static XmlElement Entry(XmlDocument doc, string key, string value)
        {
            XmlElement add = doc.CreateElement("add");
            add.SetAttribute("key", key);
            add.SetAttribute("value", value);
            return add;
        }
    }
}
