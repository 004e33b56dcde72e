/*
 * Job object for receiving logs from one device, tagged with type code 101.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 接收Log
    /// </summary>
    public class JobBizReceiveLog : JobBizBase
    {
        public Device device;

        public JobBizReceiveLog()
        {
            JobBizType = 101;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast throws unless jobBiz is this class. Matching rests only on equal device
            // fields.
            if(device != ((JobBizReceiveLog)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
