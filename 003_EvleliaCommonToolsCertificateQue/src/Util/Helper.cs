/*
 * Skin and version helpers of the tool: SetResources merges the skin dictionary into the
 * application's resources (this tool ships only the Metal skin), GetBiaoGanVersion gives the suite
 * version from Conf\EvleliaVersionConfig.xml beside the program ("" when absent).
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Evlelia.CommonTools.CertificateQuery.Util
{
    internal class Helper
    {
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "EvleliaVersionConfig.xml");

        public static void SetResources()
        {
            var dict = Application.LoadComponent(new Uri("/CertificateQuery;component/Themes/MetalSkinDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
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
