/*
 * Exported through MEF as ICloudSync, so the host can discover it and read the module's data-sync
 * description, which is an XML document embedded in this assembly.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.CustomException;
using log4net;
using System.Xml;
namespace Evlelia.DocumentSearch.Util
{
    [Export(typeof(ICloudSync))]
    public class DocumentSearchCloudSync : ICloudSync
    {
        static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(DocumentSearchCloudSync));

        public XmlDocument GetBusinessDataItemInfo()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                XmlDocument dataItemsInfoDoc = new XmlDocument();
                using (System.IO.Stream stream = assembly.GetManifestResourceStream( @"Evlelia.DocumentSearch.DocumentSearchCloudSync.xml"))
                {
                    dataItemsInfoDoc.Load(stream);
                }
                return dataItemsInfoDoc;
            }
            catch (EvleliaException ex)
            {
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new Exception("获取一锤定音模块版本信息失败！");
            }
            return null;
        }
    }
}
