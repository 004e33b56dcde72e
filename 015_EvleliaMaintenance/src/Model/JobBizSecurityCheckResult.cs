/*
 * Job object for fetching a device's security check result, tagged with type code 150.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 获取安全检查结果
    /// </summary>
    public class JobBizSecurityCheckResult : JobBizBase
    {
        public Device device;

        public JobBizSecurityCheckResult()
        {
            JobBizType = 150;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // jobBiz must be of this class for the cast to succeed. Two jobs match only when their
            // device fields are equal.
            if(device != ((JobBizSecurityCheckResult)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
