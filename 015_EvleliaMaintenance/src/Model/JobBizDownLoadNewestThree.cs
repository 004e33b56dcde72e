/*
 * Job object for downloading the three newest files from one device, tagged with type code 105.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 三个最新文件的下载
    /// </summary>
    public class JobBizDownLoadNewestThree : JobBizBase
    {
        public Device device;

        public JobBizDownLoadNewestThree()
        {
            JobBizType = 105;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // jobBiz must be this class or the cast throws. Only the device field decides whether
            // two jobs match.
            if(device != ((JobBizDownLoadNewestThree)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
