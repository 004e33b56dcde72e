/*
 * Loads the application's skin at startup: the skin name is read from an XML file under the Conf
 * folder beside the executable, mapped to a theme resource dictionary, and merged into the
 * application resources. The folder is worked out once from the executing assembly's CodeBase URI,
 * and the config paths are built from it. SetResources chains LoadConfigFile and
 * SkinTypeEnumToDict, and any unknown or unloadable skin ends up as the Metal theme. The file also
 * reads a version string from a second XML file and checks text for digits only.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils
{
    internal class Helper
    {
        public const string AssemblyName = "PowerConsumptionCalculateTool";

        public static readonly Assembly CurAssembly = Assembly.GetExecutingAssembly();
        public static readonly string BasePath = Path.GetDirectoryName(new Uri(CurAssembly.CodeBase).LocalPath).Replace("\\", "/") + "/";
        /// <summary>
        /// Backslashes turn "C:/App/" into "C:\App\", and GetDirectoryName drops the trailing
        /// separator to give "C:\App".
        /// </summary>
        public static readonly string DiskDir = Path.GetDirectoryName(BasePath.Replace("/", "\\"));
        /// <summary>
        /// The folder and file names used here are const, so they are already set when these static
        /// readonly paths are built, even though they are declared later.
        /// </summary>
        private static readonly string ConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath, ConfigFileName);
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(DiskDir, ConfigFileRelativePath, VerConfigFileName);
        private const string ConfigFileName = "EvleliaConfigEx.xml";
        private const string ConfigFileRelativePath = "Conf";
        private const string VerConfigFileName = "EvleliaVersionConfig.xml";

        /// <summary>
        ///  外部调用设置程序资源字典对象
        /// </summary>
        public static void SetResources()
        {
            //读取配置（默认为“金属”样式）
            var skinType = LoadConfigFile();
            // Each call merges one more dictionary, so calling this twice leaves two theme
            // dictionaries in the application resources.
            var resourceDict = SkinTypeEnumToDict(skinType);
            //资源字典添加此资源
            Application.Current.Resources.MergedDictionaries.Add(resourceDict);
        }
        /// <summary>
        /// 设置程序皮肤，读取配置文件中配置，没有返回默认值
        /// </summary>
        /// <returns></returns>
        public static string LoadConfigFile()
        {
            // Used when the config file does not exist.
            string instanceType = "Metal";
            if (File.Exists(ConfigFileAbsolatePath))
            {
                var doc = XElement.Load(ConfigFileAbsolatePath);
                // The text of the SkinInfo element is passed as is, and SkinTypeEnumToDict matches
                // it case-sensitively.
                instanceType = doc.Element("SkinInfo").Value;
            }
            return instanceType;
        }

        /// <summary>
        /// Get BiaoGanVersion
        /// </summary>
        public static string GetBiaoGanVersion()
        {
            var version = "";
            // Any failure while loading or reading the file is swallowed, so the caller gets an
            // empty string whether the file is absent or unreadable.
            try
            {
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    var doc = XElement.Load(VerConfigFileAbsolatePath);
                    version = doc.Element("VersionInfo").Value;
                }
            }
            catch (Exception)
            {
            }
            return version;
        }

        /// <summary>
        /// 正则验证是否全为数字
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool ValidationIsPureNumbers(string text)
        {
            var isMatched = false;
            // The * quantifier accepts zero digits, so "" returns true, "123" returns true, and
            // "12a" or "-1" return false; only ASCII 0 to 9 count as digits.
            var validate = new Regex("^[0-9]*$");
            if (validate.IsMatch(text))
            {
                isMatched = true;
            }
            else
            {
                isMatched = false;
            }
            return isMatched;
        }

        /// <summary>
        /// 返回系统皮肤配置资源字典
        /// </summary>
        /// <param name="type">皮肤</param>
        public static ResourceDictionary SkinTypeEnumToDict(string type)
        {
            ResourceDictionary dict;
            try
            {
                // The case labels are exact, case-sensitive skin names; for example "StarrySkin"
                // selects the StarrySkySkinDictionary file.
                switch (type)
                {
                    case "StarrySkin":
                        dict = Application.LoadComponent(new Uri("/Themes/StarrySkySkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Metal":
                        dict = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Digital":
                        dict = Application.LoadComponent(new Uri("/Themes/DigitalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "LanXiang":
                        dict = Application.LoadComponent(new Uri("/Themes/LanXiangSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Watch":
                        dict = Application.LoadComponent(new Uri("/Themes/WatchSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Purple":
                        dict = Application.LoadComponent(new Uri("/Themes/PurpleSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    // Any name not listed, such as "metal" in lower case, gets the Metal theme.
                    default:
                        dict = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                }
            }
            catch (Exception)
            {
                // If loading the chosen theme throws, Metal is loaded instead; a failure here is
                // not caught and goes to the caller.
                dict = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            }
            return dict;
        }

    }
}
