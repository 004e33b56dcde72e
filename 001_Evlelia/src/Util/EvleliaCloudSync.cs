/*
 * Reads the embedded XML resource Evlelia.EvleliaCloudSync.xml from the executing assembly and
 * returns it through the MEF-exported ICloudSync contract. Any failure while loading is logged,
 * then reported as the CloudSync error code through the throw helper.
 */
using System;
using Evlelia.Common.IFrame;
using System.ComponentModel.Composition;
using System.Xml;
using System.Reflection;
using Evlelia.Model;
using Evlelia.Common.Model.CustomException;
using log4net;

namespace Evlelia.Util
{
    [Export(typeof(ICloudSync))]
    public class EvleliaCloudSync : ICloudSync
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(EvleliaCloudSync));

        #region ICloudSync Members

        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                XmlDocument xmlDocument = new XmlDocument();
                // A missing resource name yields a null stream, so loading fails and falls into
                // the catch below.
                using (var resourceStream = currentAssembly.GetManifestResourceStream("Evlelia.EvleliaCloudSync.xml"))
                {
                    xmlDocument.Load(resourceStream);
                }
                return xmlDocument;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(EvleliaErrorCode.CloudSync);
                return null;
            }
        }

        #endregion
    }
}
