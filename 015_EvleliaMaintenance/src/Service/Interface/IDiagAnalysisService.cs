/*
 * Declares the steps of the diagnosis workflow: reading a device's version, collecting diagnosis
 * data from one device, and analysing and exporting one file. The long-running steps receive the
 * BackgroundWorker and its DoWorkEventArgs so they can run inside the worker's DoWork handler, and
 * each returns a JobResult.
 */
using System.ComponentModel;
using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.ViewModel;

namespace Evlelia.Maintenance.Service.Interface {
    public interface IDiagAnalysisService {

        JobResult GetDeviceVersion(DataGridItemDeviceDiagCollect diagCollectDevice, BackgroundWorker currentWorker,
            DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        JobResult DiagCollectForOneDevice(DataGridItemDeviceDiagCollect diagCollectDevice, 
            BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        JobResult DiagAnalysisForOneFile(string sourceFile, bool isTempDiagFile,DiagAnalysisSession diagAnalysisSession, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs);

        JobResult DiagExportForOneFile(JobBizDiagnosticExport jobBizDiagExport, bool isTempDiagFile);

        /// <summary>
        /// This GetDeviceVersion overload works on version text alone and returns a plain string
        /// instead of a JobResult.
        /// </summary>
        string GetDeviceVersion(string versionInfo);

        /// <summary>当文本超出10个字符显示为点击查看</summary>
        /// <param name="fullContent">原信息</param>
        string FormatTooltipContent(string fullContent);
    }
}
