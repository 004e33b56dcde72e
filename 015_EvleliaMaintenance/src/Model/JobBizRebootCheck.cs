/*
 * Reboot-check job bound to one device, with business type 155; CompareTo0 casts the other job to
 * JobBizRebootCheck and treats the two as matching only when their device fields compare equal.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizRebootCheck : JobBizBase
    {
        public Device device = null;

        public JobBizRebootCheck()
        {
            JobBizType = 155;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (device != ((JobBizRebootCheck)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
