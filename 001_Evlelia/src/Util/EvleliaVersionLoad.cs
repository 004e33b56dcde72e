/*
 * Finds the version by loading Conf\EvleliaConfig.xml from this assembly's folder and returning the
 * text of the Root/Version element.
 */
namespace Evlelia.Util
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    public class EvleliaVersionLoad
    {
        public static string GetEvleliaVersion()
        {
            string innerText;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            XmlDocument document = new XmlDocument();
            string codeBase = executingAssembly.CodeBase;
            codeBase = Path.GetDirectoryName(new Uri(codeBase).LocalPath) + "/";
            codeBase = codeBase.Replace("/", @"\");
            string path = Path.Combine(codeBase, @"Conf\EvleliaConfig.xml");
            document.Load(path);
            innerText = document.SelectSingleNode("Root/Version").InnerText;
            return innerText;
        }
    }
}
