/*
 * Reboot-collect job bound to one device, with business type 154; CompareTo0 casts the other job
 * to JobBizRebootCollect and treats the two as matching only when their device fields compare
 * equal.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizRebootCollect : JobBizBase
    {
        public Device device = null;

        public JobBizRebootCollect()
        {
            JobBizType = 154;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (device != ((JobBizRebootCollect)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
