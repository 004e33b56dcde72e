/*
 * Job object for the newest-or-oldest file download from one device, tagged with type code 104.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 最新最旧的文件下载
    /// </summary>
    public class JobBizDownLoadNewestOne : JobBizBase
    {
        public Device device;

        public JobBizDownLoadNewestOne()
        {
            JobBizType = 104;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast requires jobBiz to be this class. Two jobs match only when their device
            // fields are equal by ==.
            if(device != ((JobBizDownLoadNewestOne)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
