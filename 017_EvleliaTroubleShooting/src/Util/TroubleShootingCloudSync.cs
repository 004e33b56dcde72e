/*
 * Publishes through MEF, as an ICloudSync export, a description of the business data this module
 * can sync. The description is read from an XML document embedded in the assembly. Load errors
 * that are not already EvleliaExceptions become a numbered EvleliaException.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using System;
using System.Reflection;
using System.Xml;
using System.ComponentModel.Composition;
using Evlelia.TroubleShooting.Model;

namespace Evlelia.TroubleShooting.Util
{
    [Export(typeof(ICloudSync))]
    class TroubleShootingCloudSync : ICloudSync
    {
        /// <summary>
        /// 获得可同步的业务数据信息，并以XML格式返回
        /// </summary>
        /// <returns>可同步的业务数据信息，XML格式</returns>
        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                XmlDocument xmlDoc = new XmlDocument();
                // The XML is found by its manifest resource name, so this string must match the
                // embedded file's full name exactly.
                using (System.IO.Stream stream = asm.GetManifestResourceStream("Evlelia.TroubleShooting.TroubleShootingCloudSync.xml"))
                {
                    xmlDoc.Load(stream);
                }
                return xmlDoc;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.TROUBLE_SHOOTING_CLOUND_SYNC_ERROR);
                return null;
            }
        }
    }
}
