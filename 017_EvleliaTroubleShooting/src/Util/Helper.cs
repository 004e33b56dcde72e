/*
 * Finds a script's identifier by parsing an XML dictionary embedded in this assembly and matching
 * each item's lev3Name attribute against the given display name; it also exposes a shared tag
 * object and the assembly name.
 */
using System;
using System.Windows;

namespace Evlelia.TroubleShooting.Util
{
    class Helper
    {
        public static readonly Object TroubleShootingIdentifyTag = new Object();

        public const string AssemblyName = "Evlelia.TroubleShooting"; 

        public static string GetScriptID(string scriptName)
        {
            string scriptId = string.Empty;

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            System.Xml.XmlDocument scriptDic = new System.Xml.XmlDocument();

            // The resource is loaded and parsed again on every call, with no caching.
            using (System.IO.Stream scriptDicStream = assembly.GetManifestResourceStream("Evlelia.TroubleShooting.Resources.Document.script_dic.xml"))
            {
                scriptDic.Load(scriptDicStream);
            }

            System.Xml.XmlNodeList scriptItems = scriptDic.SelectNodes("scriptDic/scriptDicItem");

            foreach (System.Xml.XmlNode xn in scriptItems)
            {
                // The first matching item wins, and an item lacking either attribute throws. If
                // nothing matches, the empty string is returned.
                if (xn.Attributes["lev3Name"].Value == scriptName)
                {
                    scriptId = xn.Attributes["scriptID"].Value;

                    break;
                }
            }

            return scriptId;
        }
    }
}
