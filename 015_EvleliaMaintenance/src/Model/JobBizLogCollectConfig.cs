/*
 * Job object for configuring log collection on one device, tagged with type code 102.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 出口日志收集配置
    /// </summary>
    public class JobBizLogCollectConfig : JobBizBase
    {
        public Device device;

        public JobBizLogCollectConfig()
        {
            JobBizType = 102;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // Two such jobs match only when their device fields are equal by ==. jobBiz must be of
            // this class.
            if(device != ((JobBizLogCollectConfig)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
