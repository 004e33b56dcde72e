/*
 * Reboot-export job with business type 156 that carries a device and a RebootCheckSession;
 * CompareTo0 compares only the device, so two exports for one device with different sessions still
 * match.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizRebootExport : JobBizBase
    {
        public Device device = null;
        public RebootCheckSession rebootSession = null;

        public JobBizRebootExport()
        {
            JobBizType = 156;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (device != ((JobBizRebootExport)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
