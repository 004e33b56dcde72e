/*
 * Declares the business operations that the rollout screens run against network devices. A caller
 * first logs in with LoginDevice. That gives back a NewDeviceCommunication session and the
 * isGet3Success out flag, and both are then passed to the version, slot, space, file and upgrade
 * methods. Long operations take the BackgroundWorker and DoWorkEventArgs of a worker's DoWork
 * handler. Many return a JobResult from a DoWork_ method that sits beside a bool-returning method;
 * for recovery and version upload the two have identical parameter lists. Several getters hand out
 * dictionaries and lists keyed by string or long, so implementations keep this state across calls.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Communication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Util;
using System.ComponentModel;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.DataGridItemUpload;
using Evlelia.Common.Model.Job;
using Evlelia.Common.ServicesExport.Interface;

namespace Evlelia.PilotDeployment.Service.Interface
{
    /// <summary>
    /// Callers and implementers both bind to these signatures, so changing a parameter list or
    /// return type must be done in both places at once.
    /// </summary>
    public interface IPilotDeploymentBusinessService
    {
        /// <summary>
        /// 登陆单板
        /// </summary>
        NewDeviceCommunication LoginDevice(Device device,bool isSuppoltProxy, bool isSupportCom, out bool isGet3Success);

        /// <summary>
        /// 获取设备的版本信息
        /// </summary>
        string GetDeviceVersion(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// 获取设备的同步版本信息
        /// </summary>
        string GetDeviceSyncVersionInfo(Device device, NewDeviceCommunication dc, bool isGet3Success);

        /// <summary>
        /// 返回设备是否为V5设备
        /// </summary>
        bool? IsDeviceV5(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// Takes the same device and session pair as the other device queries. The session is of
        /// the kind LoginDevice returns.
        /// </summary>
        string GetCurrentConfigFileName(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// mainOrBackup is a plain string and not an enum, so the caller must pass exactly the
        /// value the implementation compares against. A list comes back, so more than one name can
        /// be returned.
        /// </summary>
        List<string> GetCurrentRunningSoftName(Device device, string mainOrBackup, NewDeviceCommunication dc);

        /// <summary>
        /// 获取设备类型
        /// </summary>
        Model.DataGridItemMain.DeviceStuckType GetDeviceType(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// 获取集中式未卡塞设备的槽位列表
        /// </summary>
        String GetCentralizedUnStuckDeviceSlotList(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// 获取集中式卡塞和分布式未卡塞设备的槽位列表
        /// </summary>
        List<string> GetCentralizedStuckDistributedUnstuckDeviceSlotList(Device device,NewDeviceCommunication dc, bool isGet3Success);

        /// <summary>
        /// 获取分布式 并且卡塞设备的子框号列表
        /// </summary>
        List<string> GetDistributedStuckDeviceChassisSlotList(Device device, NewDeviceCommunication dc, bool isGet3Success);

        /// <summary>
        /// 获取设备槽位的空间
        /// </summary>
        Dictionary<string, ObservableCollection<string>> GetSpaceForChassisOrSlotList(Device device, NewDeviceCommunication dc, bool isGet3Success);

        /// <summary>
        /// 获取主备用单板
        /// </summary>
        Dictionary<string, ObservableCollection<string>> GetReturnSlotOrChassisList(List<string> slotList, string slotOrChassis, NewDeviceCommunication dc, bool isGet3Success);
        
        /// <summary>
        /// 删除当前配置文件
        /// </summary>
        void DeleteCurrentConfigCfg(Device device, NewDeviceCommunication dc);

        /// <summary>
        /// 删除设备当前或备用的启动软件
        /// </summary>
        bool DelCurOrBackupStartSoft(Device device, List<string> delDictionaryList, NewDeviceCommunication dc);

        /// <summary>
        /// 删除文件的通用方法
        /// </summary>
        bool DelCommon(string deviceType, string mode, string delName, NewDeviceCommunication dc);

        /// <summary>
        /// Gives the root element of an XML document, from which the node lists read by
        /// GetValueList can be taken.
        /// </summary>
        XmlElement GetXMlRoot();

        /// <summary>
        /// 文件恢复
        /// </summary>
        /// <param name="mode">主用、从用</param>
        /// <param name="isBackup">是否为备用还原</param>
        bool RecoveryFile(string name, string type, string mode, NewDeviceCommunication dc, bool isBackup);

        /// <summary>
        /// 文件拷贝
        /// </summary>
        bool CopyFile(string name, string type, string mode, string path, NewDeviceCommunication dc);

        /// <summary>
        /// Reduces a list of file names to a single name.
        /// </summary>
        string GetNewConfigFile(List<string> filesList);

        /// <summary>
        /// 备份配置文件和启动软件
        /// </summary>
        bool Backup(Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload);

        /// <summary>
        /// Job form of the backup: it takes a job object in place of a Device, and the grid row
        /// lets progress be shown on the same row that Backup uses.
        /// </summary>
        JobResult DoWork_BackupDeviceCfg(JobBizCfgBackupUpload jobBizCfgBackupUpload, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload);

        /// <summary>
        /// Job form of BackupToOther, built the same way as DoWork_BackupDeviceCfg but with its own
        /// job type.
        /// </summary>
        JobResult DoWork_BackupToOther(JobBizCfgBackupToOtherUpload jobBizCfgBackupToOtherUpload, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload);

        /// <summary>
        /// Same parameters as Backup; only the backup target differs.
        /// </summary>
        bool BackupToOther(Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload);

        /// <summary>
        /// Acts on a grid row alone, with no session or worker, so it needs no live device
        /// connection.
        /// </summary>
        void OpenBackupDocument(DataGridItemDeviceBackupUpload p);

        /// <summary>
        /// Has exactly the same parameter list as BackupRecovery. isBackup matches the flag of the
        /// same name on RecoveryFile, and isReboot and IsStartCfg are extra steps the caller turns
        /// on.
        /// </summary>
        JobResult DoWork_RecoveryDeviceCfg(List<DataGridItemDeviceBackupUpload> deviceList, JobBizCfgRecovery jobBizCfgRecovery,
            BackgroundWorker bw, DoWorkEventArgs e, ObservableCollection<DeviceConfigUploadItem> deviceConfigUploadItemList, bool isSelect, bool isBackup, DataGridItemDeviceBackupUpload deviceBackupUpload,bool isReboot,bool IsStartCfg);

        bool BackupRecovery(List<DataGridItemDeviceBackupUpload> deviceList, JobBizCfgRecovery jobBizCfgRecovery,
            BackgroundWorker bw, DoWorkEventArgs e, ObservableCollection<DeviceConfigUploadItem> deviceConfigUploadItemList, bool isSelect, bool isBackup, DataGridItemDeviceBackupUpload deviceBackupUpload,bool isReboot,bool IsStartCfg);
        /// <summary>
        /// Job form of the reboot. notifyService is passed in and not looked up inside.
        /// </summary>
        JobResult DoWork_DeviceReboot(JobBizDeviceReboot jobBizDeviceReboot, BackgroundWorker bw, DoWorkEventArgs e,INotifyService notifyService,
            DataGridItemDeviceRebootDevice rebootDevice);   
        
        bool RebootDevice(Device device, BackgroundWorker bw, DoWorkEventArgs e,INotifyService notifyService,
             DataGridItemDeviceRebootDevice rebootDevice);

        /// <summary>
        /// Overload without a worker or grid row, for a reboot that runs outside a background job.
        /// </summary>
        bool RebootDevice(Device device, INotifyService notifyService);
        /// <summary>
        /// InitXml and ReadXml both return XmlProperty lists.
        /// </summary>
        List<XmlProperty> InitXml();

        List<XmlProperty> ReadXml();

        Dictionary<string, CurDeviceDetail> GetCurDeviceDetailList();

        /// <summary>
        /// Pairs with SaveJobBizVersionUploadList, which stores one JobBizVersionUpload under a
        /// device name string.
        /// </summary>
        Dictionary<string, JobBizVersionUpload> GetJobBizVersionUploadList();

        void SaveJobBizVersionUploadList(string devicename, JobBizVersionUpload jobBizVersionUpload);

        /// <summary>
        /// 获取Nodelist的值
        /// </summary>
        List<string> GetValueList(XmlNodeList nodeList, string type);

        /// <summary>
        /// 获取道具指定属性值
        /// </summary>
        List<string> GetXmlValue(string operate, string mode, string key);

        /// <summary>
        /// Same parameter list as DeviceUpdate. The trailing flags choose the optional steps around
        /// the upgrade: keeping the current software as backup, deleting current or backup
        /// software, rebooting and boot start.
        /// </summary>
        JobResult DoWork_VersionUpload(DataGridItemDeviceVersionUpload devItem, JobBizVersionUpload jobBizVersionUpload,
               BackgroundWorker bw, DoWorkEventArgs e,
               ObservableCollection<DeviceVersionUploadItem> DevicesToUpload, string UpdateFile, bool IsSetCurSoftAsBackupSoft, bool IsDelCurSoft, bool IsDelBackupSoft, bool IsReboot, bool IsBootStart);

        bool DeviceUpdate(DataGridItemDeviceVersionUpload deviceVersionUpload, JobBizVersionUpload jobBizVersionUpload,
              BackgroundWorker bw, DoWorkEventArgs e,
              ObservableCollection<DeviceVersionUploadItem> DevicesToUpload, string UpdateFile, bool IsSetCurSoftAsBackupSoft, bool IsDelCurSoft, bool IsDelBackupSoft, bool IsReboot, bool IsBootStart);

        /// <summary>
        /// StopUpdate and StopUpdateInit take a grid row plus the job object of the run to stop.
        /// </summary>
        void StopUpdate(DataGridItemDeviceVersionUpload devItem, JobBizVersionUpload jobBizVersionUpload);

        void StopUpdateInit(DataGridItemDeviceVersionUpload devItem, JobBizDeviceUpdateInit jobBizDeviceUpdateInit);

        /// <summary>
        /// Takes the worker and its DoWorkEventArgs, so it can be called from inside a DoWork
        /// handler. The bool lets that handler leave early.
        /// </summary>
        bool CheckJobStoping(BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload dg);

        /// <summary>
        /// Same check as CheckJobStoping, but for version upload rows.
        /// </summary>
        bool CheckJobUploadStoping(BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceVersionUpload dg);

        void StopCfgInit(DataGridItemDeviceBackupUpload devItem, JobBizCfgRecoveryInit jobBizCfgRecoveryInit);

        /// <summary>
        /// Carries the session, the worker and the grid row together, so one upgrade file step can
        /// run inside an upgrade job. operate and type are plain strings of the same kind that
        /// GetXmlValue and CopyFile take.
        /// </summary>
        bool DeviceUpdateOpearate(JobBizVersionUpload jobBizVersionUpload,
            List<string> updateFileList, List<string> spacePath, string operate,
            string type, NewDeviceCommunication deviceCommuniaction,
            string name, Device device, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceVersionUpload dg);

        /// <summary>
        /// These three dictionaries are keyed by long, one for each job grid: reboot, backup and
        /// version upload.
        /// </summary>
        Dictionary<long, DataGridItemDeviceRebootDevice> GetDeviceRebootList();
        Dictionary<long, DataGridItemDeviceBackupUpload> GetDeviceBackupList();
        Dictionary<long, DataGridItemDeviceVersionUpload> GetDeviceUploadList();
        List<string> GetRunDeviceID();
        List<bool> GetUploadItem();
        List<Node> GetNode();

        /// <summary>
        /// Hands out the background workers keyed by string, along with lists of initialising
        /// devices and controlled rows.
        /// </summary>
        List<CurInitDeviceInfo> GetInitBackgroundWorker();
        List<DataGridItemDeviceBackupUpload> ControlDeviceList();
        Dictionary<string, BackgroundWorker> GetBackgroundWorker();

        /// <summary>
        /// Job form of saving the device configuration, built like DoWork_BackupDeviceCfg.
        /// </summary>
        JobResult DoWork_SaveDeviceCfg(JobBizCfgSave jobBizCfgSave, BackgroundWorker bw, DoWorkEventArgs e, DataGridItemDeviceBackupUpload deviceBackupUpload);

    }
}
