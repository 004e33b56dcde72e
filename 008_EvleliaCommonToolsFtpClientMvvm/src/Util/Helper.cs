/*
 * Skin and version helpers of the tool. SetResources merges the skin dictionary into the
 * application's resources (this tool ships only the Metal skin); GetBiaoGanVersion reads the
 * version from Conf\EvleliaVersionConfig.xml beside the program, "" when it is absent.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Evlelia.CommonTools.FtpClientMvvm.Util
{
    internal class Helper
    {
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "EvleliaVersionConfig.xml");

        public static void SetResources()
        {
            var dict = Application.LoadComponent(new Uri("/FtpClientMvvm;component/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }

        public static string GetBiaoGanVersion()
        {
            var version = "";
            try
            {
                if (File.Exists(VerConfigFileAbsolatePath))
                {
                    version = XElement.Load(VerConfigFileAbsolatePath).Element("VersionInfo").Value;
                }
            }
            catch (Exception)
            {
            }
            return version;
        }
    }
}
