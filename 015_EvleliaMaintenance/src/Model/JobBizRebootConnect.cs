/*
 * Reboot-connect job bound to one device, with business type 153; CompareTo0 casts the other job
 * to JobBizRebootConnect and treats the two as matching only when their device fields compare
 * equal.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizRebootConnect : JobBizBase
    {
        public Device device = null;

        public JobBizRebootConnect()
        {
            JobBizType = 153;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (device != ((JobBizRebootConnect)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
