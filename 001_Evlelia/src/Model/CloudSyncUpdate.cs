/*
 * The cloud-sync job behind the sync page (no WPF type, so it runs under Mono). LoadCloudSyncs gathers the
 * ICloudSync descriptors of the shell and of the Evlelia.*.dll modules in the program folder (011's descriptor
 * adds the tool exes); GetLocalModules joins them; GetNewerModules asks the cloud-sync service for its entries
 * of those modules and keeps the ones whose version is newer than the local one. PrepareUpdate downloads each
 * of them in pieces to Download\<id>.zip and writes the update list Evlelia.Update.exe reads (Update.xml:
 * Program/Modules/Module[@id] with NewFilePath, and the server entry's File/Path and UserData/Path);
 * StartUpdater starts the updater on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Evlelia.CloudSyncWebService;
using Evlelia.Common.IFrame;
using log4net;

namespace Evlelia.Model
{
    public class CloudSyncUpdate
    {
        public const string UpdaterName = "Evlelia.Update.exe";

        /// <summary>A piece in base64 stays below basicHttpBinding's 64 KB message size.</summary>
        private const int PieceLength = 32 * 1024;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CloudSyncUpdate));
        private readonly CloudSyncWebServiceSoap _service;
        private readonly string _rootPath;

        public CloudSyncUpdate(CloudSyncWebServiceSoap service, string rootPath)
        {
            _service = service;
            _rootPath = rootPath;
        }

        [ImportMany(typeof(ICloudSync))]
        public IEnumerable<ICloudSync> CloudSyncs { get; set; }

        /// <summary>Composes the ICloudSync exports of this program and of the Evlelia.*.dll files in the program folder.</summary>
        public void LoadCloudSyncs()
        {
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(CloudSyncUpdate).Assembly), new DirectoryCatalog(_rootPath, "Evlelia.*.dll"));
            new CompositionContainer(catalog).ComposeParts(this);
        }

        /// <summary>All descriptors' Module nodes in one Program/Modules document; a descriptor that fails is logged and left out.</summary>
        public XmlDocument GetLocalModules()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Program><Modules /></Program>");
            XmlNode modules = doc.SelectSingleNode("Program/Modules");
            foreach (ICloudSync cloudSync in CloudSyncs)
            {
                try
                {
                    foreach (XmlNode module in cloudSync.GetBusinessDataItemInfo().SelectNodes("Program/Modules/Module"))
                    {
                        modules.AppendChild(doc.ImportNode(module, true));
                    }
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            }
            return doc;
        }

        /// <summary>The service's entries of the local modules that it holds in a newer version.</summary>
        public List<XmlNode> GetNewerModules(XmlDocument localModules)
        {
            var response = _service.GetUpdateModulesXmlDocumentNew(new GetUpdateModulesXmlDocumentNewRequest { modulesXml = localModules.OuterXml });
            var serverDoc = new XmlDocument();
            serverDoc.LoadXml(response.GetUpdateModulesXmlDocumentNewResult);
            var locals = localModules.SelectNodes("Program/Modules/Module").Cast<XmlNode>().ToList();
            var newer = new List<XmlNode>();
            foreach (XmlNode module in serverDoc.SelectNodes("Program/Modules/Module"))
            {
                XmlNode local = locals.FirstOrDefault(l => Attr(l, "id") == Attr(module, "id"));
                if (local != null && ParseVersion(Attr(module, "ver")) > ParseVersion(Attr(local, "ver")))
                {
                    newer.Add(module);
                }
            }
            return newer;
        }

        /// <summary>Downloads the modules and writes the updater's list; returns the list's path.</summary>
        public string PrepareUpdate(IEnumerable<XmlNode> modules)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Program><Modules /></Program>");
            XmlNode list = doc.SelectSingleNode("Program/Modules");
            foreach (XmlNode module in modules)
            {
                XmlElement entry = doc.CreateElement("Module");
                entry.SetAttribute("id", Attr(module, "id"));
                entry.AppendChild(doc.CreateElement("NewFilePath")).InnerText = Download(Attr(module, "id"), Attr(module, "ver"));
                foreach (XmlNode part in module.SelectNodes("File|UserData"))
                {
                    entry.AppendChild(doc.ImportNode(part, true));
                }
                list.AppendChild(entry);
            }
            string updateFile = Path.Combine(_rootPath, "Update.xml");
            doc.Save(updateFile);
            return updateFile;
        }

        public void StartUpdater(string updateFile)
        {
            Process.Start(Path.Combine(_rootPath, UpdaterName), "\"" + updateFile + "\"");
        }

        private string Download(string moduleId, string version)
        {
            string dir = Path.Combine(_rootPath, "Download");
            Directory.CreateDirectory(dir);
            string zip = Path.Combine(dir, moduleId + ".zip");
            using (var file = new FileStream(zip, FileMode.Create, FileAccess.Write))
            {
                byte[] piece;
                do
                {
                    var request = new DownloadNewVersionFileIncrRequest { moduleId = moduleId, version = version, offset = file.Length, length = PieceLength };
                    piece = _service.DownloadNewVersionFileIncr(request).DownloadNewVersionFileIncrResult ?? new byte[0];
                    file.Write(piece, 0, piece.Length);
                }
                while (piece.Length == PieceLength);
            }
            Lgr.Info("downloaded " + moduleId + " " + version + " to " + zip);
            return zip;
        }

        private static string Attr(XmlNode node, string name)
        {
            return node.Attributes[name]?.Value;
        }

        /// <summary>A missing or unreadable version counts as 0.0.</summary>
        private static Version ParseVersion(string ver)
        {
            Version version;
            return Version.TryParse(ver, out version) ? version : new Version(0, 0);
        }
    }
}
