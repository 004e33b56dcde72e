/*
 * Loads the troubleshooting scripts assembly from the test output folder and builds a MEF
 * container over it. It checks that the exported ICloudSync describes a module whose id and Name
 * match that assembly. It then reads the struct.xml resource embedded in the same assembly and
 * checks that it parses and has a Root element.
 */
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Xml;
using Evlelia.Common.IFrame;
using Xunit;

namespace Evlelia.Tests.TroubleShootingScripts
{
    public class TroubleShootingScriptsTests
    {
        [Fact]
        public void ScriptPack_ExportsCloudSyncModuleAndCarriesCatalogueFor017()
        {
            // Loaded by file path, as 017's InitScripts does.
            string path = Path.Combine(Path.GetDirectoryName(typeof(TroubleShootingScriptsTests).Assembly.Location),
                                       "Evlelia.TroubleShooting.Scripts.dll");
            Assembly scripts = Assembly.LoadFile(path);

            using (var container = new CompositionContainer(new AssemblyCatalog(scripts)))
            {
                XmlDocument doc = container.GetExportedValue<ICloudSync>().GetBusinessDataItemInfo();
                XmlNode module = doc.SelectSingleNode("/Program/Modules/Module");
                Assert.Equal("Evlelia.TroubleShooting.Scripts", module.Attributes["id"].Value);
                Assert.Equal("Evlelia.TroubleShooting.Scripts.dll", module.SelectSingleNode("Name").InnerText);
            }

            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor throws on null, so a missing resource fails the test at this line.
            using (var reader = new StreamReader(scripts.GetManifestResourceStream("Evlelia.TroubleShooting.Scripts.struct.xml")))
            {
                var catalogue = new XmlDocument();
                catalogue.LoadXml(reader.ReadToEnd());
                Assert.NotNull(catalogue.SelectSingleNode("Root"));
            }
        }
    }
}
