/*
 * Job object for a technical announcement check on one device, tagged with type code 109.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 技术公告检查
    /// </summary>
    public class JobBizTechAnnoCheck : JobBizBase
    {
        public Device device;

        public JobBizTechAnnoCheck()
        {
            JobBizType = 109;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast needs jobBiz to be this class. Jobs match only when both device fields are
            // equal by ==.
            if(device != ((JobBizTechAnnoCheck)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
