/*
 * Finds the configuration folder from this assembly's own location and reads skin, account and
 * version values from two XML files in it, returning defaults when a file is absent. The skin name
 * from LoadConfigFile goes through SkinTypeEnumToDict to choose a theme XAML. SetResources appends
 * that dictionary to the application's merged resources, and ReSetResources later replaces that
 * last entry with the stored theme. Both methods need Application.Current to exist. The path fields
 * are static readonly, so they are computed once, on first use of the class.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery.Util
{
    internal class Helper
    {
        public const string AssemblyName = "SwitchSingleBoardQuery";
        public static readonly Assembly CurAssembly = Assembly.GetExecutingAssembly();

        public static readonly string BasePath = Path.GetDirectoryName(new Uri(CurAssembly.CodeBase).LocalPath).Replace("\\", "/") + "/";

        /// <summary>
        /// The slashes become backslashes, and GetDirectoryName on "C:\Tools\" returns "C:\Tools",
        /// because the trailing separator marks everything before it as the directory.
        /// </summary>
        public static readonly string DiskDir = System.IO.Path.GetDirectoryName(BasePath.Replace("/", @"\"));
        private const string ConfigFileName = "EvleliaConfigEx.xml";

        private const string ConfigFileRelativePath = @"Conf";

        /// <summary>
        /// Resolves to DiskDir\Conf\EvleliaConfigEx.xml; GetAccountType and GetAccountName also read
        /// this file.
        /// </summary>
        private static readonly string ConfigFileAbsolatePath = Path.Combine(DiskDir, "Conf", "EvleliaConfigEx.xml");

        private const string VerConfigFileName = "EvleliaVersionConfig.xml";

        private static readonly string VerConfigFileAbsolatePath = Path.Combine(DiskDir, "Conf", "EvleliaVersionConfig.xml"); 
        /// <summary>
        /// The theme dictionary is appended last, which is the position ReSetResources assumes when
        /// it removes an entry.
        /// </summary>
        public static void SetResources()
        {
            ResourceDictionary rs = SkinTypeEnumToDict(LoadConfigFile());
            Application.Current.Resources.MergedDictionaries.Add(rs);
        }

        public static void ReSetResources()
        {
            ResourceDictionary rs = SkinTypeEnumToDict(LoadConfigFile());

            Collection<ResourceDictionary> dicList = Application.Current.Resources.MergedDictionaries;
            // Removes whichever merged dictionary is last, without checking that it is a theme.
            // With an empty collection the index is -1, and RemoveAt throws.
            Application.Current.Resources.MergedDictionaries.RemoveAt(dicList.Count - 1);

            Application.Current.Resources.MergedDictionaries.Add(rs);
        }

        /// <summary>
        /// 读取HammerConfig配置文件
        /// </summary>
        public static string LoadConfigFile()
        {
            // Used when the configuration file does not exist, and it is also the name the default
            // branch of SkinTypeEnumToDict loads.
            string skinInfo = "Metal";
            if (File.Exists(ConfigFileAbsolatePath))
            {
                XElement root = XElement.Load(ConfigFileAbsolatePath);
                // The root must have a SkinInfo child. This method has no catch, so a load or
                // lookup failure reaches the caller.
                skinInfo = root.Element("SkinInfo").Value;
            }
            return skinInfo;
        }

        /// <summary>
        /// 获取用户身份
        /// </summary>
        /// <returns></returns>
        public static string GetAccountType()
        {
            // Returned unchanged when the file is missing or when any step below throws, because
            // the catch discards the exception.
            string strAccountType = "0";
            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    XElement root = XElement.Load(ConfigFileAbsolatePath);
                    // Enum.Parse accepts a member name or a numeric string. The member's integer
                    // value is then written out as text, so a name whose member value is 2 yields
                    // "2".
                    strAccountType = ((int)((Common.Model.AccountType)Enum.Parse(typeof(Common.Model.AccountType), root.Element("AccountType").Value))).ToString();                    
                }

            }
            catch (Exception exp)
            {
            }
            return strAccountType;
        }

        /// <summary>
        /// 获取用户账户
        /// </summary>
        /// <returns></returns>
        public static string GetAccountName()
        {
            // An empty string signals a missing file, a missing element or a failed read; callers
            // cannot tell these cases apart.
            var strAccountName = "";
            try
            {
                if (File.Exists(ConfigFileAbsolatePath))
                {
                    XElement root = XElement.Load(ConfigFileAbsolatePath);
                    strAccountName = root.Element("AccountName").Value;
                }

            }
            catch (Exception exp)
            {
            }
            return strAccountName;
        }

        /// <summary>
        /// 获取表港版本信息
        /// </summary>
        /// <returns></returns>
        public static string GetBiaoGanVersion()
        {
            var versionInfo = "";
            try
            {
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    // Reads the separate version file, not the account file.
                    XElement root = XElement.Load(VerConfigFileAbsolatePath);

                    versionInfo = root.Element("VersionInfo").Value;                   
                }

            }
            catch (Exception exp)
            {
            }
            return versionInfo;
        }

        public static ResourceDictionary SkinTypeEnumToDict(string type)
        {
            ResourceDictionary rs;
            try
            {
                // The match is case-sensitive. A null or unknown name falls to the default branch
                // and loads Metal.
                switch (type)
                {
                    case "StarrySkin":
                        rs = Application.LoadComponent(new Uri(@"/Themes/StarrySkySkinDictionary.xaml",
                            UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Metal":
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Digital":
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/DigitalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "LanXiang":
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/LanXiangSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    case "Watch":
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/WatchSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;

                    case "Purple":
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/PurpleSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                    default:
                        rs =
                            Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml",
                                UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                        break;
                }
            }
            catch (Exception ex)
            {
                //加载皮肤失败之后需要加载默认的皮肤
                rs =
                    Application.LoadComponent(new Uri(@"/Themes/MetalSkinDictionary.xaml",
                        UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            }

            // The "as" cast makes this null when the loaded resource is not a ResourceDictionary.
            return rs;
        }
    }
}
