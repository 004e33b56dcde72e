using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.ViewModel;
using System.ComponentModel;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface IRebootCheckService
    {
        /// <summary>
        /// 获取设备的版本信息
        /// </summary>
        /// <param name="rebootCollectDevice"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <returns></returns>
        JobResult GetDeviceVersion(DataGridItemDeviceRebootCollect rebootCollectDevice, BackgroundWorker currentWorker, System.ComponentModel.DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        /// <summary>
        /// 主方法
        /// </summary>
        /// <param name="rebootCollectDevice"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <returns></returns>
        JobResult RebootCollectForOneDevice(DataGridItemDeviceRebootCollect rebootCollectDevice, BackgroundWorker currentWorker, System.ComponentModel.DoWorkEventArgs eventArgs, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        /// <summary>
        /// 导出结果
        /// </summary>
        /// <param name="jobBizRebootExport"></param>
        /// <param name="isTempDevice"></param>
        /// <returns></returns>
        JobResult RebootExport(JobBizRebootExport jobBizRebootExport, bool isTempDevice);

        /// <summary>
        /// 获取设备的版本信息
        /// </summary>
        /// <param name="versionInfo"></param>
        /// <returns></returns>
        string GetDeviceVersion(string versionInfo);
    }
}
