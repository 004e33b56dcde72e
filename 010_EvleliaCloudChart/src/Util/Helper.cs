/*
 * Holds module-wide constants and looks up chart IDs by name. GetChartID loads the embedded
 * chart_dic.xml resource on every call and scans the chartDic/chartDicItem elements in document
 * order. It returns the chartID of the first element whose lev3Name equals chartName, or an empty
 * string when none matches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Xml;

namespace Evlelia.CloudChart.Util
{
    internal class Helper
    {
        public const string AssemblyName = "Evlelia.CloudChart";
        public static readonly object CloudChartIdentifyTag = new object();
        public static string GetChartID(string chartName)
        {
            string chartId = string.Empty;
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            XmlDocument document = new XmlDocument();
            document.Load(assembly.GetManifestResourceStream("Evlelia.CloudChart.Resources.Config.chart_dic.xml"));
            XmlNodeList nList = document.SelectNodes("chartDic/chartDicItem");
            foreach (XmlNode item in nList)
            {
                // Each scanned item needs a lev3Name attribute, and a matching item needs a
                // chartID attribute; otherwise the indexer yields null and reading Value throws.
                if (item.Attributes["lev3Name"].Value == chartName)
                {
                    chartId = item.Attributes["chartID"].Value;
                    break;
                }
            }
            return chartId;
        }
    }
}
