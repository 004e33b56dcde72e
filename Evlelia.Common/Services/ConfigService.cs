/*
 * IConfigService over the shell's settings file Conf\EvleliaConfigEx.xml beside the program (the
 * file whose SkinInfo/AccountType/AccountName the tools read as well). Missing file or elements
 * give the defaults: skin Metal, music on, the skin's own music, no user audio file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils;

namespace Evlelia.Common.Services
{
    /// <summary>
    /// Each read or write loads the whole XML file again, so no values are kept in memory between
    /// calls and edits made to the file by other programs are picked up on the next call.
    /// </summary>
    public class ConfigService : IConfigService
    {
        /// <summary>
        /// Static, so one lock is shared by every instance and a write cannot interleave with a
        /// read in the same process.
        /// </summary>
        private static readonly object FileLock = new object();

        public static readonly string ConfigFilePath = Path.Combine(Constants.APP_START_PATH, "Conf", "EvleliaConfigEx.xml");

        public SkinType GetSkinType()
        {
            SkinType skin;
            // Enum.TryParse also accepts numeric text, e.g. "99" parses to a value outside
            // SkinType; IsDefined rejects it, so that case falls back to Metal just as a missing
            // file or element does.
            return Enum.TryParse(ReadValue("SkinInfo"), out skin) && Enum.IsDefined(typeof(SkinType), skin) ? skin : SkinType.Metal;
        }

        public bool GetIsAudioEnabled()
        {
            bool enabled;
            // A missing or unparsable value counts as on.
            return bool.TryParse(ReadValue("IsAudioEnabled"), out enabled) ? enabled : true;
        }

        public void SetSkinType(SkinType skin)
        {
            WriteValue("SkinInfo", skin.ToString());
        }

        public void SetIsAudioDefault(bool isDefault)
        {
            // Stored in lower case ("true" or "false"); bool.TryParse reads either case back.
            WriteValue("IsAudioDefault", isDefault.ToString().ToLowerInvariant());
        }

        public string GetUserAudioPath()
        {
            return ReadValue("UserAudioPath") ?? string.Empty;
        }

        private static void WriteValue(string element, string value)
        {
            lock (FileLock)
            {
                // An existing file keeps all its other elements, because only the named element is
                // set.
                XElement root = File.Exists(ConfigFilePath) ? XElement.Load(ConfigFilePath) : new XElement("Config");
                root.SetElementValue(element, value);
                // The Conf folder may not exist yet on the first save.
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
                root.Save(ConfigFilePath);
            }
        }

        private static string ReadValue(string element)
        {
            lock (FileLock)
            {
                if (!File.Exists(ConfigFilePath))
                {
                    return null;
                }
                XElement e = XElement.Load(ConfigFilePath).Element(element);
                // Whitespace is trimmed, so "  Metal " reads as "Metal"; an empty element gives
                // "".
                return e == null ? null : e.Value.Trim();
            }
        }
    }

    public static class SkinTypeExtensions
    {
        /// <summary>The skin's background music: Music\&lt;skin&gt;.mp3 relative to the program.</summary>
        public static Uri ToBackgroundMusic(this SkinType skin)
        {
            // The file name is the enum name, e.g. SkinType.Metal gives the relative URI
            // Music\Metal.mp3.
            return new Uri(Path.Combine("Music", skin + ".mp3"), UriKind.Relative);
        }
    }
}
