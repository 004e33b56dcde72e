/*
 * Exported through MEF as an ICloudSync, it loads the XML describing this module's business data
 * items from a resource embedded in its own assembly. A EvleliaException passes through unchanged,
 * and any other failure is reported through EvleliaExceptionThrowHelper with the module's cloud
 * sync error code.
 */
#region

using System.ComponentModel.Composition;
using System.Reflection;
using System.Xml;
using Evlelia.Common;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using Evlelia.TroubleShooting.Scripts.Util;

#endregion

namespace Evlelia.TroubleShooting.Scripts
{
    /// <summary>
    /// The trouble shooting scripts cloud sync.
    /// </summary>
    [Export(typeof(ICloudSync))]
    internal class TroubleShootingScriptsCloudSync : ICloudSync
    {
        #region [实现ICloudSync接口]

        /// <summary>
        /// 获取云端父节点信息
        /// </summary>
        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                // The resource name below must exactly match the embedded file's manifest name in
                // this assembly.
                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                var doc = new XmlDocument();
                using (System.IO.Stream stream = currentAssembly.GetManifestResourceStream("Evlelia.TroubleShooting.Scripts.TroubleShootingScriptsCloudSync.xml"))
                {
                    doc.Load(stream);
                }
                return doc;
            }
            catch (EvleliaException err)
            {
                // Rethrown as is, so the inner error code is kept rather than replaced.
                throw err;
            }
            catch (System.Exception)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingScriptsErrorCode.TROUBLE_SHOOTING_SCRIPTS_CLOUND_SYNC_ERROR);
                // Satisfies the compiler's need for a return value on every path.
                return null;
            }
        }

        #endregion
    }
}
