/*
 * Holds this module's assembly name and identity object, and looks up IDs in XML dictionaries
 * embedded in the assembly. Each lookup reloads its resource on every call and scans the items in
 * document order. It returns the ID of the first match, or an empty string when nothing matches.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Evlelia.Maintenance.Util
{
   /// <summary>
   /// 业务帮助类
   /// </summary>
    class Helper
    {
        /// <summary>
        /// Used to build pack URIs for images inside this assembly, for example the module and
        /// context-menu icons.
        /// </summary>
        public const string AssemblyName = "Evlelia.Maintenance";


        /// <summary>
        /// A unique object that identifies this module by reference. The host receives it from
        /// GetBusinessIdentifyTag and in module activation messages.
        /// </summary>
        public static readonly Object MaintenanceIdentifyTag = new Object();


 
       /// <summary>
       /// 获取告示Id
       /// </summary>
       /// <param name="announceName">告示文件名</param>
       /// <returns>告示ID</returns>
       public static string GetAnnounceID(string announceName)
       {
          string aID = string.Empty;
          Assembly assembly = Assembly.GetExecutingAssembly();

          XmlDocument xDoc = new XmlDocument();
          using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.announce_dic.xml"))
             xDoc.Load(stream);

          XmlNodeList nodes = xDoc.SelectNodes("announceDic/announceDicItem");
          foreach (XmlNode node in nodes)
          {
             // Both names are trimmed, so surrounding whitespace does not stop a match. An item
             // without an announceName attribute throws a NullReferenceException here.
             if (node.Attributes["announceName"].Value.Trim() == announceName.Trim())
             {
                aID = node.Attributes["announceID"].Value;
                break;
             }
          }
          return aID;
       }
 
       /// <summary>
       /// 获取诊断项ID
       /// </summary>
       /// <param name="diagMap">诊断项的Map值</param>
       /// <returns>诊断项ID</returns>
       public static string GetDiagID(string diagMap)
       {
          string dID = string.Empty;
          Assembly assembly = Assembly.GetExecutingAssembly();
          XmlDocument xDoc = new XmlDocument();
          using (System.IO.Stream stream = assembly.GetManifestResourceStream(
             "Evlelia.Maintenance.Resources.Document.diag_dic.xml"))
             xDoc.Load(stream);

          XmlNodeList nodes = xDoc.SelectNodes("diagDic/diagDicItem");
          foreach (XmlNode node in nodes)
          {
             // Unlike GetAnnounceID, this compares exactly, without trimming.
             if (node.Attributes["diagMap"].Value == diagMap)
             {
                dID = node.Attributes["diagID"].Value;
                break;
             }
          }
          return dID;
       }
   
    }
}
