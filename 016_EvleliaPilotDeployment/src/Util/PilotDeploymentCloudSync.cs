/*
 * Exported through MEF as ICloudSync; returns the cloud-sync data description as an XmlDocument
 * loaded from a manifest resource embedded in this assembly. The resource name must match the
 * embedded file's namespace-qualified name.
 */
using System;
using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
namespace Evlelia.PilotDeployment.Util
{
    [Export(typeof(ICloudSync))]
    internal class PilotDeploymentCloudSync : ICloudSync
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(PilotDeploymentCloudSync));

        public System.Xml.XmlDocument GetBusinessDataItemInfo() // 这个方法，是从自己的程序集中读出xml文档，将其返回
        {
            try
            {
                var execAssem = System.Reflection.Assembly.GetExecutingAssembly();
                var doc = new System.Xml.XmlDocument();
                // GetManifestResourceStream returns null when no resource has this name, and Load
                // then fails into the general catch.
                using (var fileStream =  execAssem.GetManifestResourceStream("Evlelia.PilotDeployment.PilotDeploymentCloudSync.xml"))
                {
                    doc.Load(fileStream);
                }
                return doc;

            }
            catch (EvleliaException ex)
            {
                // A EvleliaException is only logged through its localized message, and the method
                // falls through to return null.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                // Any other exception is logged, then passed to EvleliaExceptionThrowHelper with a
                // fixed error code.
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(220000030);
            }
            return null;
        }
    }
}
