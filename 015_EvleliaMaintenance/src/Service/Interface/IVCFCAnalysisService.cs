using Evlelia.Common.Model.Job;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using System.ComponentModel;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface IVCFCAnalysisService
    {
        /// <summary>
        /// 连接、登录设备
        /// </summary>
        /// <param name="diagCollectDevice"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <param name="vcfcDev"></param>
        /// <returns></returns>
        JobResult DiagConnectForVCFC(DataGridItemVCFCDiagCollect diagCollectDevice, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, VCFCDevice vcfcDev);

        /// <summary>
        /// 诊断结果收集主方法
        /// </summary>
        /// <param name="diagCollectDevice"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <param name="vcfcDev"></param>
        /// <returns></returns>
        JobResult DiagCollectForVCFC(DataGridItemVCFCDiagCollect diagCollectDevice, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, VCFCDevice vcfcDev); 

        /// <summary>
        /// 解析单个文件详情
        /// </summary>
        /// <param name="diagAnalysisSession"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <returns></returns>
        JobResult DiagAnalysisForOneFile(DiagAnalysisSession diagAnalysisSession, BackgroundWorker currentWorker, System.ComponentModel.DoWorkEventArgs eventArgs);

        /// <summary>
        /// 导出单个文件解析结果
        /// </summary>
        /// <param name="jobBizDiagExport"></param>
        /// <returns></returns>
        JobResult DiagExportForOneFile(JobBizVCFCExport jobBizDiagExport);
    }
}
