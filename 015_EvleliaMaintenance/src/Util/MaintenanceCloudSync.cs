/*
 * The host finds this class through MEF as ICloudSync and reads from it this module's sync
 * description of business data tables, loaded from an embedded XML resource. Failures go to
 * EvleliaExceptionThrowHelper. An EvleliaException keeps its own error code, and any other
 * exception is mapped to a maintenance-specific code.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Xml;

using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Util
{
   /// <summary>
   /// 获取业务数据表同步属性
   /// </summary>
   [Export(typeof(ICloudSync))]
   class MaintenanceCloudSync : ICloudSync
   {
      public XmlDocument GetBusinessDataItemInfo()
      {
         try
         {
            var assembly = Assembly.GetExecutingAssembly();
            XmlDocument xDoc = new XmlDocument();
            // If the resource name does not match, the stream is null, Load throws, and the second
            // catch maps that to the maintenance error code.
            using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.Maintenance.MaintenanceCloudSync.xml"))
            {
                xDoc.Load(stream);
            }
            return xDoc;
         }
         catch(EvleliaException hEx)
         {
            EvleliaExceptionThrowHelper.Throw(hEx.ErrorCode);
         }
         catch (Exception)
         {
            //获取业务数据表同步属性异常，请升级硬件平台！
            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ADD_MAINTENANCE_TO_CLOULDSYNC_FAILED);
         }
         // Returned only if the throw helper returns instead of throwing.
         return null;
      }
   }
}
