/*
 * Looks up the suite's message texts by code (int) or key (string). The texts are in
 * Messages.xml, an embedded resource of this assembly: one <M K="code or key">text</M> per entry;
 * a text may hold {0}, {1} ... which the call's arguments fill.
 *
 * Unknown code or key: the code/key itself comes back as the text (never null). Callers put the
 * result straight into string.Format, ShowError/ShowInfo, log lines and result descriptions, and
 * some pass a message that is already text (GetMessage(ex.Message)), which thus comes back as is.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Evlelia.Common.Model.LocalResource
{
    public class LocalMessageManager
    {
        private const string ResourceName = "Evlelia.Common.Model.LocalResource.Messages.xml";

        private static readonly LocalMessageManager _instance = new LocalMessageManager();

        private readonly Dictionary<string, string> _messages = new Dictionary<string, string>(StringComparer.Ordinal);

        public static LocalMessageManager Instance
        {
            get { return _instance; }
        }

        private LocalMessageManager()
        {
            using (var stream = typeof(LocalMessageManager).Assembly.GetManifestResourceStream(ResourceName))
            {
                var doc = new XmlDocument();
                doc.Load(stream);
                foreach (XmlElement m in doc.DocumentElement.GetElementsByTagName("M"))
                {
                    _messages[m.GetAttribute("K")] = m.InnerText;
                }
            }
        }

        public string GetMessage(int code)
        {
            return GetMessage(code.ToString(CultureInfo.InvariantCulture));
        }

        public string GetMessage(string key)
        {
            string text;
            if (key != null && _messages.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }

        /// <summary>The text of the code with arg in its {0}.</summary>
        public string GetMessage(int code, string arg)
        {
            return GetMessage(code, new object[] { arg });
        }

        /// <summary>The text of the key with arg in its {0}.</summary>
        public string GetMessage(string key, string arg)
        {
            return Format(GetMessage(key), new object[] { arg });
        }

        internal string GetMessage(int code, object[] args)
        {
            return Format(GetMessage(code), args);
        }

        private static string Format(string text, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return text;
            }
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }
}
