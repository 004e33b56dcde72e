using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface ISecurityCheckService
    {
        /// <summary>
        /// 从设备获取当前登录设备后的情况
        /// </summary>
        /// <param name="device"></param>
        /// <param name="is3PreSuccess"></param>
        /// <returns></returns>
        NewDeviceCommunication LoginDevice(Common.Model.DbMap.Device device, out bool is3PreSuccess);

        /// <summary>
        /// 登录设备使用三层协议
        /// </summary>
        /// <param name="tempDevice"></param>
        /// <param name="vm"></param>
        /// <param name="is3PreSuccess"></param>
        /// <returns></returns>
        NewDeviceCommunication LoginDevice(Device tempDevice, NewTempDeviceViewModel vm, out bool is3PreSuccess);

        /// <summary>
        /// 获取设备类型及版本数组
        /// </summary>
        /// <param name="echoInfo"></param>
        /// <returns></returns>
        string[] GetDeviceTypeAndVersion(string echoInfo);

        /// <summary>
        /// 安全性检查
        /// </summary>
        /// <param name="jobBizSecurityCheckResult"></param>
        /// <param name="bgw"></param>
        /// <param name="doWorkEventArgs"></param>
        /// <param name="securityCheckResultList"></param>
        /// <param name="SessionList"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        JobResult DoWork_securityCheck(JobBizSecurityCheckResult jobBizSecurityCheckResult, BackgroundWorker bgw,
            DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList,
            ObservableCollection<SessionItem> SessionList, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, SecurityCheck model);

        /// <summary>
        /// 安全性文件检查
        /// </summary>
        /// <param name="jobBizSecurityFileCheck"></param>
        /// <param name="bgw"></param>
        /// <param name="doWorkEventArgs"></param>
        /// <param name="securityCheckResultList"></param>
        /// <param name="SessionList"></param>
        /// <returns></returns>
        JobResult DoWork_securityFileCheck(JobBizSecurityFileCheck jobBizSecurityFileCheck, BackgroundWorker bgw,
            DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList,
            ObservableCollection<SessionItem> SessionList);

        /// <summary>
        /// 获取安全性检查结果
        /// </summary>
        /// <param name="jobBizSecurityCheckResult"></param>
        /// <param name="bw"></param>
        /// <param name="doWorkEventArgs"></param>
        /// <param name="securityCheckResultList"></param>
        /// <param name="SessionList"></param>
        /// <param name="isTempDevice"></param>
        /// <param name="tempDeviceVm"></param>
        /// <param name="model"></param>
        /// <param name="is3Pre"></param>
        void SecurityCheckResult(JobBizSecurityCheckResult jobBizSecurityCheckResult, BackgroundWorker bw,
            DoWorkEventArgs doWorkEventArgs, List<SecurityCheckResult> securityCheckResultList,
            ObservableCollection<SessionItem> SessionList, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm, SecurityCheck model, out bool is3Pre);

        /// <summary>
        /// 获取设备类型
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        string GetDeviceType(NewDeviceCommunication dc);

        /// <summary>
        /// 获取设备版本
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        string GetDeviceVersion(NewDeviceCommunication dc);

        /// <summary>
        /// 获取指令集
        /// </summary>
        /// <returns></returns>
        List<string> GetCommandList();

        JobResult DoWork_securityExport(JobBizSecurityExportReport jobBizSecurityExportReport, bool isTempFile);
    }
}
