/*
 * Returns the business data layout used for cloud sync by loading an XML document embedded in this
 * assembly. MEF offers this class to importers as the ICloudSync implementation.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Xml;
using Evlelia.CloudChart.EvleliaForCloudChartWS;
using log4net;
using Evlelia.Common.IFrame;

namespace Evlelia.CloudChart.Util
{
    [Export(typeof(ICloudSync))]
    public class CloudChartCloudSync : ICloudSync
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CloudChartCloudSync));
        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.CloudChart.CloudChartCloudSync.xml"))
                {
                    doc.Load(stream);
                }
                return doc;
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing the resource is logged, then rethrown
                // unchanged, so callers still see the original exception.
                CloudChartCloudSync.Lgr.Error(ex);
                throw;
            }
        }

    }
}
