/*
 * Skin and version helpers of the tool. This tool ships no skin dictionary (its window uses the
 * default styles), so SetResources has nothing to merge; GetBiaoGanVersion reads the version from
 * Conf\EvleliaVersionConfig.xml beside the program, "" when it is absent.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace Evlelia.CommonTools.FtpServer.Util
{
    internal class Helper
    {
        private static readonly string VerConfigFileAbsolatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "EvleliaVersionConfig.xml");

        public static void SetResources()
        {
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
