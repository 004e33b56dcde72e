/*
 * Skin and version helpers of the tool, read from the suite's Conf folder beside the program:
 * SetResources merges the skin dictionary (this tool ships only the Metal skin), LoadConfigFile
 * gives the skin name from Conf\EvleliaConfigEx.xml ("Metal" when the file is absent),
 * GetBiaoGanVersion the version from Conf\EvleliaVersionConfig.xml ("" when absent).
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Evlelia.CommonTools.FastPingScanTool.Util
{
    internal class Helper
    {
        private static readonly string ConfDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf");
        private static readonly string ConfigFileAbsolatePath = Path.Combine(ConfDir, "EvleliaConfigEx.xml");
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(ConfDir, "EvleliaVersionConfig.xml");

        public static void SetResources()
        {
            var dict = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }

        public static string LoadConfigFile()
        {
            string ret = "Metal";
            if (File.Exists(ConfigFileAbsolatePath))
            {
                ret = XElement.Load(ConfigFileAbsolatePath).Element("SkinInfo").Value;
            }
            return ret;
        }

        public static string GetBiaoGanVersion()
        {
            string ret = "";
            try
            {
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    ret = XElement.Load(VerConfigFileAbsolatePath).Element("VersionInfo").Value;
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
