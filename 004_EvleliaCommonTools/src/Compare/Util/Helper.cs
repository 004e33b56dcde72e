/*
 * Finds this assembly's folder on disk once, when the type is first used, and builds from it the
 * paths of two XML settings files in a Conf subfolder. SetResources reads the skin name from the
 * settings file and merges the matching theme dictionary into the application's resources.
 * ReSetResources swaps the last merged dictionary for the stored theme. The account and version
 * getters reload their file on every call and fall back to a default when the file or element is
 * missing or unreadable.
 */
namespace Evlelia.CommonTools.Compare.Util
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Xml.Linq;
    using Evlelia.Common.Model;

    internal class Helper
    {
        public const string AssemblyName = "CompareFileTool";
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above BasePath and
        /// DiskDir, which are built from it.
        /// </summary>
        public static readonly Assembly CurAssembly = Assembly.GetExecutingAssembly();
        public static readonly string BasePath = Path.GetDirectoryName(new Uri(CurAssembly.CodeBase).LocalPath).Replace("\\", "/") + "/";
        /// <summary>
        /// Swapping the slashes gives C:\Tools\; GetDirectoryName on a path that ends in a
        /// separator returns it without that separator, C:\Tools.
        /// </summary>
        public static readonly string DiskDir = Path.GetDirectoryName(BasePath.Replace("/", "\\"));

        private const string ConfigFileName = @"EvleliaConfigEx.xml";
        private const string ConfigFileRelativePath = @"Conf";
        private const string VerConfigFileName = @"EvleliaVersionConfig.xml";

        /// <summary>
        /// For the example above, this yields C:\Tools\Conf\EvleliaConfigEx.xml.
        /// </summary>
        private static readonly string ConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath,
            ConfigFileName);
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath,
            VerConfigFileName);

        public static void SetResources()
        {
            // This adds to the dictionaries already merged; in WPF a later merged dictionary wins
            // on duplicate keys, so calling it twice stacks two themes with the newer one in
            // front.
            var dict = SkinTypeEnumToDict(LoadConfigFile());
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }
        public static void ReSetResources()
        {
            ResourceDictionary dict = SkinTypeEnumToDict(LoadConfigFile());
            Collection<ResourceDictionary> list = Application.Current.Resources.MergedDictionaries;
            // Removes the last merged dictionary whatever it is, so the call relies on
            // SetResources having added that one. With no merged dictionaries, RemoveAt(-1)
            // throws.
            Application.Current.Resources.MergedDictionaries.RemoveAt(list.Count - 1);
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }
        public static string LoadConfigFile()
        {
            // Metal is used when the file is absent. This reader has no try, so a malformed file
            // or a missing SkinInfo element makes the call throw.
            string ret = "Metal";
            if (File.Exists(ConfigFileAbsolatePath))
            {
                var doc = XElement.Load(ConfigFileAbsolatePath);
                ret = doc.Element("SkinInfo").Value;
            }
            return ret;
        }
        public static string GetAccountType()
        {
            // Defaults to "0". The element text is parsed as an AccountType name or number and
            // returned as its integer value in text form, and any failure leaves "0".
            string ret = "0";
            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    var doc = XElement.Load(ConfigFileAbsolatePath);
                    ret = ((int)Enum.Parse(typeof(AccountType), doc.Element("AccountType").Value)).ToString();
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        public static string GetAccountName()
        {
            string ret = "";
            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    var doc = XElement.Load(ConfigFileAbsolatePath);
                    // If AccountName is missing, Element returns null and .Value throws; the empty
                    // catch then leaves the empty default.
                    ret = doc.Element("AccountName").Value;
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        public static string GetBiaoGanVersion()
        {
            string ret = "";
            try
            {
                // Reads the separate version file rather than the settings file, with the same
                // fallback to an empty string.
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    var doc = XElement.Load(VerConfigFileAbsolatePath);
                    ret = doc.Element("VersionInfo").Value;
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        public static ResourceDictionary SkinTypeEnumToDict(string type)
        {
            ResourceDictionary res;
            try
            {
                // Null or unknown names, including a SkinInfo value that is not listed here, fall
                // through to the Metal theme.
                switch (type)
                {
                    case "StarrySkin":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/StarrySkySkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Metal":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Digital":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/DigitalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "LanXiang":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/LanXiangSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Watch":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/WatchSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Purple":
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/PurpleSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    default:
                        res =
                            Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                }
            }
            catch (Exception)
            {
                // If loading the chosen theme throws, Metal is loaded instead; an exception from
                // this fallback is not caught.
                res = Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            }
            return res;
        }
    }
}
