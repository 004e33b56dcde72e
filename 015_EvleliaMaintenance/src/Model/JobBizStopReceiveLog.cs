/*
 * Job object for stopping log reception from one device, tagged with type code 106.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 接收Log的业务对象 - Stop
    /// </summary>
    public class JobBizStopReceiveLog : JobBizBase
    {
        public Device device;

        public JobBizStopReceiveLog()
        {
            JobBizType = 106;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // Only the device field is compared, after casting jobBiz to this class, which throws
            // for any other job class.
            if(device != ((JobBizStopReceiveLog)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
