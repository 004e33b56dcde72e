/*
 * Job object for a log download from one device, tagged with type code 103.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizWindowLogDownLoad : JobBizBase
    {
        public Device device;

        public JobBizWindowLogDownLoad()
        {
            JobBizType = 103;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast needs jobBiz to be this class. Equal device fields make the two jobs match.
            if(device != ((JobBizWindowLogDownLoad)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
