// Stand-in for the cloud-sync / update web service (not the real server): SOAP 1.1, document/literal wrapped,
// http://tempuri.org/, the operations of 001's CloudSyncWebServiceSoap. It serves what lies in <data>/cloudsync/:
// modules.xml, the versions it holds (Program/Modules/Module id, ver, with File/Path and UserData/Path for the
// updater), and each module's update zip <id>_<ver>.zip (the zip Evlelia.Update.exe unpacks: the new files plus
// <id>.xml listing them as File/Path).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.WebServices.CloudSync
{
    public class CloudSyncHandler : SoapServiceHandler
    {
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private readonly string dir;

        public CloudSyncHandler(string dataDir)
        {
            dir = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataDir, "cloudsync"));
        }

        public override string Path => "/CloudSyncWebService/CloudSyncWebService.asmx";

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            string op = operation.Name.LocalName;
            Func<string, string> arg = name => (string)operation.Element(Ns + name);
            switch (op)
            {
                case "GetUpdateModulesXmlDocument":
                case "GetUpdateModulesXmlDocumentNew":
                {
                    // The server's entries of the modules the client lists.
                    var asked = XDocument.Parse(arg("modulesXml") ?? "<Program />").Descendants("Module").Select(m => (string)m.Attribute("id")).ToList();
                    var held = Held().Where(m => asked.Contains((string)m.Attribute("id")));
                    return Response(op, new XElement("Program", new XElement("Modules", held)).ToString(SaveOptions.DisableFormatting));
                }
                case "DownloadNewVersionFile":
                    return Response(op, Convert.ToBase64String(Package(arg("moduleId"), null)));
                case "DownloadNewVersionFileNew":
                    return Response(op, Convert.ToBase64String(Package(arg("moduleId"), arg("version"))));
                case "DownloadNewVersionFileIncr":
                {
                    byte[] package = Package(arg("moduleId"), arg("version"));
                    long offset = Math.Min(Math.Max(0, (long)operation.Element(Ns + "offset")), package.Length);
                    int length = (int)Math.Min(Math.Max(0, (int)operation.Element(Ns + "length")), package.Length - offset);
                    byte[] piece = new byte[length];
                    Array.Copy(package, offset, piece, 0, length);
                    return Response(op, Convert.ToBase64String(piece));
                }
                default:
                    throw new SoapFaultException("operation not served by the stand-in: " + op);
            }
        }

        private XElement[] Held()
        {
            string list = System.IO.Path.Combine(dir, "modules.xml");
            return File.Exists(list) ? XDocument.Load(list).Root.Elements("Modules").Elements("Module").ToArray() : new XElement[0];
        }

        /// <summary>The zip of the module in the given version (null: the version held).</summary>
        private byte[] Package(string moduleId, string version)
        {
            XElement module = Held().FirstOrDefault(m => (string)m.Attribute("id") == moduleId && (version == null || (string)m.Attribute("ver") == version));
            if (module == null) throw new SoapFaultException("no such module version: " + moduleId + " " + version, "soap:Client");
            string file = System.IO.Path.Combine(dir, moduleId + "_" + (string)module.Attribute("ver") + ".zip");
            if (System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file)) != dir || !File.Exists(file))
                throw new SoapFaultException("no package for " + moduleId);
            return File.ReadAllBytes(file);
        }

        private static XElement Response(string op, string result)
        {
            return new XElement(Ns + (op + "Response"), new XElement(Ns + (op + "Result"), result));
        }
    }
}
