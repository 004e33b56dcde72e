using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface IQuickCollectionService
    {
        /// <summary>
        /// 获取设备的版本信息
        /// </summary>
        /// <param name="quickCollectDevice"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <returns></returns>
        List<string> GetDeviceVersionAndScripPath(DataGridItemDeviceQuickCollect quickCollectDevice, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        /// <summary>
        /// 快速采集主方法
        /// </summary>
        /// <param name="quickCollectDevice"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <param name="currentWorker"></param>
        /// <param name="eventArgs"></param>
        /// <returns></returns>
        string CollectionSwitchData(DataGridItemDeviceQuickCollect quickCollectDevice, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, BackgroundWorker currentWorker, System.ComponentModel.DoWorkEventArgs eventArgs);

        /// <summary>
        /// 获取设备的版本信息
        /// </summary>
        /// <param name="versionInfo"></param>
        /// <returns></returns>
        string GetDeviceVersion(string versionInfo);
    }
}
