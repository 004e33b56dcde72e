/*
 * States of the rows of the deployment lists (backup/restore, version upgrade, reboot) and the
 * kind of device found by GetDeviceType (centralized or distributed, with or without stacking).
 */
namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    public enum DeviceBackupState
    {
        Default,
        NotExecute,
        InitStarting,
        InitRunning,
        InitStopping,
        InitStopped,
        InitFinished,
        Starting,
        Running,
        Finished,
        Reboot,
        Error,
    }

    public enum DeviceRunningState
    {
        None,
        NotStart,
        InitStarting,
        InitRunning,
        InitStoping,
        InitStoped,
        InitFinished,
        Starting,
        Running,
        Stoping,
        Stoped,
        Finished,
        Reboot,
        Error,
    }

    public enum RebootState
    {
        NotStarted,
        Starting,
        Running,
        Finished,
        Error,
    }

    public enum DeviceStuckType
    {
        /// <summary>A single device, not stacked (GetDeviceType's answer for it).</summary>
        CentralizedUnStuck,
        /// <summary>Same value as CentralizedUnStuck: the callers use all three names for it.</summary>
        CentralizedUnstuck = CentralizedUnStuck,
        unStuck = CentralizedUnStuck,
        CentralizedStuck,
        DistributedUnstuck,
        Distributedstuck,
    }
}
