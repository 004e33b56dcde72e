// MessageFormatQuery (tool 020). Drawing the bit-layout grid is WPF code-behind (MainWindow), so the
// message XML is read here under the resource names MainWindow forms (protocol names without '-', '+',
// '802.' or spaces stay as they are); the loader is checked for its
// IToolFrame export and used through that contract as 011's toolbox does.
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Xml;
using Evlelia.CommonTools.MessageFormatQuery;
using Evlelia.CommonTools.Util;
using Xunit;

namespace Evlelia.Tests.MessageFormatQuery
{
    public class MessageFormatQueryTests
    {
        private const string Prefix = "Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat.";
        private static readonly Assembly Asm = typeof(MessageFormatQueryLoad).Assembly;

        private static XmlDocument Load(string name)
        {
            var doc = new XmlDocument();
            doc.Load(Asm.GetManifestResourceStream(Prefix + name + ".xml"));
            return doc;
        }

        private static string[] Texts(XmlDocument doc, string xpath)
        {
            return doc.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        [Fact]
        public void MessageXmlIsReadIntoItsFieldsAndDescriptions()
        {
            XmlDocument all = Load("AllProtocol");
            foreach (XmlNode protocol in all.SelectNodes("root/protocol"))
                foreach (XmlNode message in protocol.SelectNodes("message"))
                    foreach (string element in Texts(Load(protocol.Attributes["Name"].Value + "." + message.InnerText), "root/row"))
                        Assert.NotNull(Load(protocol.Attributes["Name"].Value + "." + element).SelectSingleNode("root/messageFormat"));

            string tcpMessage = all.SelectSingleNode("root/protocol[@Name='TCP']/message").InnerText;
            XmlDocument header = Load("TCP." + Load("TCP." + tcpMessage).SelectSingleNode("root/row").InnerText);
            Assert.Equal("34", header.SelectSingleNode("root/messageFormat").Attributes["Count"].Value);
            string[] fields = Texts(header, "root/messageFormat/row[@Number>1]/column[@Number>0]");
            Assert.Equal(new[] { "Source Port", "Destination Port", "Sequence Number", "Acknowledgment Number", "Data Offset",
                "Reserved", "Flags", "Window", "Checksum", "Urgent Pointer", "Options" }, fields);
            // the field-description rows are tagged in order, so they follow the fields' first appearance
            Assert.Equal(fields.Distinct(), Texts(header, "root/fieldDescription/row[@Number>0]/column[@Number=0]"));
        }

        [Fact]
        public void LoaderIsExportedAsMessageFormatTool()
        {
            // MEF's AssemblyCatalog needs every type of the exe (WPF ones too), so the export is read off the class here
            var export = typeof(MessageFormatQueryLoad).GetCustomAttribute<ExportAttribute>();
            Assert.Equal(typeof(IToolFrame), export.ContractType);
            IToolFrame tool = new MessageFormatQueryLoad();
            Assert.Equal(BuiltInToolType.MessageFormat, tool.GetBuiltInToolType());
            Assert.Equal("MessageFormatQuery", tool.GetUpdateInfo().SelectSingleNode("Program/Modules/Module").Attributes["id"].Value);
        }
    }
}
