/*
 * Loads key/text pairs from an embedded XML resource once, when the static instance is first
 * created, and answers every lookup from that dictionary. Error codes are looked up through their
 * decimal text, so both overloads share one table.
 */
using System.Collections.Generic;
using System.Xml;

namespace Evlelia.Update.Model.LocalResource
{
    /// <summary>
    /// 升级程序的本地化文字，取自内嵌资源 Evlelia.Update.Resources.UpdateResource.xml（键为名称或错误码）
    /// </summary>
    public class LocalResourceManager
    {
        public static readonly LocalResourceManager instance = new LocalResourceManager();

        private readonly Dictionary<string, string> resources = new Dictionary<string, string>();

        private LocalResourceManager()
        {
            using (var stream = typeof(LocalResourceManager).Assembly.GetManifestResourceStream("Evlelia.Update.Resources.UpdateResource.xml"))
            {
                var doc = new XmlDocument();
                doc.Load(stream);
                foreach (XmlNode node in doc.SelectNodes("Resources/Resource"))
                {
                    // A later Resource element with the same key overwrites an earlier one instead
                    // of failing.
                    resources[node.Attributes["key"].Value] = node.InnerText;
                }
            }
        }

        public string Get(string key)
        {
            string value;
            // An unknown key comes back unchanged, so an error code without an entry is shown as
            // its digits rather than throwing.
            return resources.TryGetValue(key, out value) ? value : key;
        }

        public string Get(int errorCode)
        {
            return Get(errorCode.ToString());
        }
    }
}
