/*
 * What the deployment module keeps per device between runs: the version text last synchronised
 * from the device and the reboot state (0 not started, 2 finished).
 */
namespace Evlelia.PilotDeployment.Service.Interface
{
    public interface IPilotDeploymentDbService
    {
        /// <summary>Stored reboot state of the device, or null when none is stored.</summary>
        short? GetRebootStatus(long deviceId);

        /// <summary>Stored version text of the device, or null when none is stored.</summary>
        string GetVersionInfo(long deviceId);

        void SetVersionInfo(long deviceId, string versionInfo);
    }
}
