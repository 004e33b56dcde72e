/*
 * Exported to MEF as ICloudSync, it builds the module version document used for syncing. An
 * embedded XML template supplies the Program/Modules skeleton. Every IToolFrame exported by an
 * executable in this assembly's folder then adds one Module node from its own update info.
 * Failures surface through EvleliaExceptionThrowHelper: a EvleliaException keeps its error code, and
 * anything else maps to ADD_COMMON_TOOL_TO_ClOULDSYNC_FAILED.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using Evlelia.CommonTools.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO.Compression;
using System.Reflection;
using System.Xml;

namespace Evlelia.CommonTools.Util
{
    [Export(typeof(ICloudSync))]
    internal class CommonToolsCloudSync : ICloudSync
    {
        [ImportMany(typeof(IToolFrame))]
        public IEnumerable<IToolFrame> ImportedTools { get; private set; }

        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();
                using (var stream = asm.GetManifestResourceStream("Evlelia.CommonTools.CommonToolsCloudSync.xml"))
                {
                    doc.Load(stream);
                }

                var codeBase = asm.CodeBase;
                codeBase = System.IO.Path.GetDirectoryName(new Uri(codeBase).LocalPath) + "/";
                codeBase = codeBase.Replace("/", @"\");
                var catalogs = new AggregateCatalog();
                catalogs.Catalogs.Add(new DirectoryCatalog(codeBase, "*.exe"));
                var container = new CompositionContainer(catalogs);
                container.ComposeParts(this);

                foreach (var tool in ImportedTools)
                {
                    var toolDoc = tool.GetUpdateInfo();
                    // ImportNode makes a deep copy owned by doc, which is needed because a node
                    // from another XmlDocument cannot be appended directly; only the first Module
                    // node of each tool's document is taken.
                    var node = doc.ImportNode(toolDoc.SelectSingleNode("Program/Modules/Module"), true);
                    doc.SelectSingleNode("Program/Modules").AppendChild(node);
                }
                container.Dispose();
                catalogs.Dispose();

                return doc;
            }
            catch (EvleliaException ex)
            {
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
            }
            catch (Exception)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonToolsErrorCode.ADD_COMMON_TOOL_TO_ClOULDSYNC_FAILED);
            }
            return null;
        }
    }
}
