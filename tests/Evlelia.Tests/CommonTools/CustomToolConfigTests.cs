/*
 * Checks that CustomToolConfig writes added, edited and removed tools into a copy of the shipped
 * Conf\CommonToolsConfig.xml in the layout the reader expects. After each batch of calls the test
 * reloads the file with XmlDocument and reads the add elements back through XPath.
 */
using System.IO;
using System.Xml;
using Evlelia.CommonTools.Service;
using Xunit;

namespace Evlelia.Tests.CommonTools
{
    // Custom tools: the page keeps the user's tools in Conf\CommonToolsConfig.xml, which
    // CommonToolsInit reads back as configuration/<tool>/add[@key='picPath'|'toolName'].
    // CommonToolsInit itself, ToolService and CommonToolsLoad (launch, CanCloseApplication) cannot
    // load under Mono: the Tool model holds PresentationCore/PresentationFramework types.
    public class CustomToolConfigTests
    {
        /// <summary>
        /// Returns the value attribute of the add element with the given key under the named tool
        /// node. If the node is missing, the cast yields null and GetAttribute throws, so each
        /// lookup also fails the test when the node does not exist.
        /// </summary>
        private static string Value(XmlDocument doc, string node, string key)
        {
            return ((XmlElement)doc.SelectSingleNode("//configuration/" + node + "/add[@key='" + key + "']")).GetAttribute("value");
        }

        [Fact]
        public void AddedToolIsSavedAsInitReadsIt_EditedAndRemoved()
        {
            string path = Path.GetTempFileName();
            // The test works on a temporary copy so the shipped file is never changed. Overwrite
            // is required because GetTempFileName has already created an empty file at that path.
            File.Copy(Path.Combine("Conf", "CommonToolsConfig.xml"), path, true);
            try
            {
                var config = new CustomToolConfig(path);
                Assert.True(config.Add("putty", @"C:\tools\putty.exe"));
                Assert.True(config.Add("winscp", @"C:\tools\winscp.exe"));
                // Adding a name that already exists returns false. The later checks find putty in
                // CustomTool1 and winscp in CustomTool2, in the order they were added.
                Assert.False(config.Add("putty", @"D:\putty.exe"));

                var doc = new XmlDocument();
                doc.Load(path);
                Assert.Equal("putty", Value(doc, "CustomTool1", "toolName"));
                Assert.Equal(@"C:\tools\putty.exe", Value(doc, "CustomTool1", "picPath"));
                Assert.Equal("winscp", Value(doc, "CustomTool2", "toolName"));

                Assert.True(config.Edit("putty", "kitty", @"C:\tools\kitty.exe"));
                Assert.True(config.Remove("winscp"));
                Assert.False(config.Remove("winscp"));
                doc.Load(path);
                Assert.Equal("kitty", Value(doc, "CustomTool1", "toolName"));
                Assert.Equal(@"C:\tools\kitty.exe", Value(doc, "CustomTool1", "picPath"));
                // Removing winscp drops its whole CustomTool2 node, not only its add entries.
                Assert.Null(doc.SelectSingleNode("//configuration/CustomTool2"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
