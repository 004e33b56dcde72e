/*
 * Finds the install folder from where this assembly was loaded, reads skin, account and version
 * settings from XML files in its Conf subfolder, and merges the chosen theme dictionary into the
 * running WPF application's resources. SetResources must run before ReSetResources, which replaces
 * the last merged dictionary. The account and version getters swallow errors and return defaults,
 * while skin loading falls back to Metal for unknown names or theme load failures.
 */
using System.Reflection;
using System;
using Evlelia.Common.Model;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Evlelia.CommonTools.MessageFormatQuery.Util
{
    /// <summary>
    /// 辅助类，目前主要用于设置主题
    /// </summary>
    internal class Helper
    {
        /// <summary>
        /// Used as the assembly segment of pack URIs, such as the tool icon in
        /// MessageFormatQueryLoad.
        /// </summary>
        public const string AssemblyName = "MessageFormatQuery";
        public static readonly Assembly CurAssembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// CodeBase is a file URI, and LocalPath turns it into a disk path. Backslashes then become
        /// forward slashes and a trailing slash is added, so an assembly in D:\Tools gives
        /// D:/Tools/.
        /// </summary>
        public static readonly string BasePath = Path.GetDirectoryName(new Uri(CurAssembly.CodeBase).LocalPath).Replace("\\", "/") + "/";
        /// <summary>
        /// Converts back to backslashes. GetDirectoryName on D:\Tools\ drops only the trailing
        /// separator and gives D:\Tools, the folder the Conf paths are built from.
        /// </summary>
        public static readonly string DiskDir = Path.GetDirectoryName(BasePath.Replace("/", "\\"));

        private const string ConfigFileName = "EvleliaConfigEx.xml";
        private const string ConfigFileRelativePath = "Conf";
        /// <summary>
        /// Static initialisers run in textual order, so DiskDir is already set when this path is
        /// combined.
        /// </summary>
        private static readonly string ConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath, ConfigFileName);
        private const string VerConfigFileName = "EvleliaVersionConfig.xml";
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath, VerConfigFileName);

        /// <summary>
        /// 设置皮肤
        /// </summary>
        public static void SetResources()
        {
            string skinTypeString = LoadConfigFile();
            ResourceDictionary skinDict = SkinTypeEnumToDict(skinTypeString);
            Application.Current.Resources.MergedDictionaries.Add(skinDict);
        }

        /// <summary>
        /// 主题修改后重新设置皮肤
        /// </summary>
        public static void ReSetResources()
        {
            ResourceDictionary skinDict = SkinTypeEnumToDict(LoadConfigFile());
            var list = Application.Current.Resources.MergedDictionaries;
            // Removes the last merged dictionary on the assumption that it is the skin added by
            // SetResources. With an empty list the index is -1 and RemoveAt throws.
            Application.Current.Resources.MergedDictionaries.RemoveAt(list.Count - 1);
            Application.Current.Resources.MergedDictionaries.Add(skinDict);
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <returns>返回皮肤字符串</returns>
        public static string LoadConfigFile()
        {
            // Metal is the default skin when the config file is absent. A file without a SkinInfo
            // element makes Element return null, so reading Value throws here with nothing to
            // catch it.
            string skinTypeString = "Metal";
            if (File.Exists(ConfigFileAbsolatePath))
            {
                XElement element = XElement.Load(ConfigFileAbsolatePath);
                skinTypeString = element.Element("SkinInfo").Value;
            }

            return skinTypeString;
        }

        /// <summary>
        /// 获取服务器账户类型
        /// </summary>
        /// <returns></returns>
        public static string GetAccountType()
        {
            string type = "0";

            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    XElement element = XElement.Load(ConfigFileAbsolatePath);
                    // Enum.Parse accepts the stored member name or a numeric string, and the cast
                    // yields the underlying number, so a member whose value is 2 comes back as
                    // "2". Any failure, including an unknown name, leaves "0".
                    type = ((int)((AccountType)Enum.Parse(typeof(AccountType), element.Element("AccountType").Value))).ToString();
                }
            }
            catch (Exception)
            { }

            return type;
        }

        /// <summary>
        /// 获取从服务器下载的账户名
        /// </summary>
        /// <returns></returns>
        public static string GetAccountName()
        {
            // An empty result means the file, the element or the read was unavailable, and callers
            // cannot tell those cases apart.
            string name = "";

            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    XElement element = XElement.Load(ConfigFileAbsolatePath);
                    name = element.Element("AccountName").Value;
                }
            }
            catch (Exception)
            { }
            return name;
        }

        /// <summary>
        /// 获取标杆版本号
        /// </summary>
        /// <returns></returns>
        public static string GetBiaoGanVersion()
        {
            string name = "";

            try
            {
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    XElement element = XElement.Load(VerConfigFileAbsolatePath);
                    // Read from the separate version config file, not EvleliaConfigEx.xml, and any
                    // error leaves the empty string.
                    name = element.Element("VersionInfo").Value;
                }
            }
            catch (Exception)
            { }
            return name;
        }

        /// <summary>
        /// 皮肤类型
        /// </summary>
        /// <param name="type">类型字符串</param>
        /// <returns></returns>
        public static ResourceDictionary SkinTypeEnumToDict(string type)
        {
            ResourceDictionary dict;
            try
            {
                // The match is case-sensitive, so a name outside these six, such as "metal", falls
                // to the default and loads Metal.
                switch (type)
                {
                    case "StarrySkin":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/StarrySkySkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    case "Metal":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    case "Digital":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/DigitalSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    case "LanXiang":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/LanXiangSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    case "Watch":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/WatchSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    case "Purple":
                        dict = Application.LoadComponent(
                            new Uri("/Themes/PurpleSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                    default:
                        dict = Application.LoadComponent(
                            new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
                        break;
                }
            }
            catch (Exception)
            {
                // If a theme file fails to load, Metal is tried once more, and a failure here is
                // not caught and reaches the caller.
                dict = Application.LoadComponent(
                            new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute))
                                  as ResourceDictionary;
            }

            return dict;
        }
    }
}
