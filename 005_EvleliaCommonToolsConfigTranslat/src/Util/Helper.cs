/*
 * Skin and version helpers of the tool, read from the suite's Conf folder beside the program:
 * SetResources merges the tool's skin dictionary into the application's resources,
 * GetBiaoGanVersion gives the version from Conf\EvleliaVersionConfig.xml ("" when absent).
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Evlelia.CommonTools.ConfigTranslationTool.Util
{
    internal class Helper
    {
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "EvleliaVersionConfig.xml");

        public static void SetResources()
        {
            var dict = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(dict);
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
