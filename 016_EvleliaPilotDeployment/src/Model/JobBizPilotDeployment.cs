/*
 * The deployment module's jobs for the Common job queue (JobCenter): each names the device it
 * works on and carries what the job's BackgroundWorker reads or hands back to the view model.
 * Two jobs of the same kind are the same job when they are for the same device (CompareTo0).
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.PilotDeployment.Model
{
    public abstract class JobBizPilotDeploymentBase : JobBizBase
    {
        public Device device { get; set; }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            var other = (JobBizPilotDeploymentBase)jobBiz;
            if (device == null || other.device == null)
            {
                return device == other.device;
            }
            return device.DeviceId == other.device.DeviceId;
        }
    }

    /// <summary>配置备份到本机</summary>
    public class JobBizCfgBackupUpload : JobBizPilotDeploymentBase
    {
        public JobBizCfgBackupUpload() { JobBizType = 160; }
    }

    /// <summary>配置备份到其他位置</summary>
    public class JobBizCfgBackupToOtherUpload : JobBizPilotDeploymentBase
    {
        public JobBizCfgBackupToOtherUpload() { JobBizType = 161; }
    }

    /// <summary>设备上保存配置</summary>
    public class JobBizCfgSave : JobBizPilotDeploymentBase
    {
        public JobBizCfgSave() { JobBizType = 162; }
    }

    /// <summary>配置恢复</summary>
    public class JobBizCfgRecovery : JobBizPilotDeploymentBase
    {
        public JobBizCfgRecovery() { JobBizType = 163; }
    }

    /// <summary>配置恢复初始化: reads slots, current configuration file and free space.</summary>
    public class JobBizCfgRecoveryInit : JobBizPilotDeploymentBase
    {
        public JobBizCfgRecoveryInit() { JobBizType = 164; }

        public string deviceName { get; set; }
        public string deviceType { get; set; }
        public string deviceCurConfigFile { get; set; }
        public string updateFile { get; set; }
        public string updateFilePath { get; set; }
        public int size { get; set; }
        public List<ObservableCollection<string>> path { get; set; }
        public Dictionary<string, ObservableCollection<string>> deviceSpaceList { get; set; }
        public bool isFinish { get; set; }
    }

    /// <summary>设备重启</summary>
    public class JobBizDeviceReboot : JobBizPilotDeploymentBase
    {
        public JobBizDeviceReboot() { JobBizType = 165; }
    }

    /// <summary>版本升级初始化: reads slots, running image and free space.</summary>
    public class JobBizDeviceUpdateInit : JobBizPilotDeploymentBase
    {
        public JobBizDeviceUpdateInit() { JobBizType = 166; }

        public string deviceName { get; set; }
        public string deviceType { get; set; }
        public int size { get; set; }
        public List<string> slotIDLIst { get; set; }
        public List<string> deviceCuRunFile { get; set; }
        public Dictionary<string, ObservableCollection<string>> path { get; set; }
        public bool isFinish { get; set; }
    }

    /// <summary>版本升级</summary>
    public class JobBizVersionUpload : JobBizPilotDeploymentBase
    {
        public JobBizVersionUpload() { JobBizType = 167; }

        /// <summary>First answer of the device to the main upgrade command.</summary>
        public string commandMainReturn { get; set; } = string.Empty;
    }
}
