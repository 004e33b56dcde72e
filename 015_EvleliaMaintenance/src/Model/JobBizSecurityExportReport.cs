/*
 * Carries a security-check result as a job. The constructor sets type code 152, and CompareTo0
 * calls two jobs equal only when their result fields pass the != test.
 */
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 巡检结果作业
    /// </summary>
    public class JobBizSecurityExportReport : JobBizBase
    {
        /// <summary>
        /// 巡检结果
        /// </summary>
        public Evlelia.Maintenance.Model.SecurityCheckResult secCheResultList = new Evlelia.Maintenance.Model.SecurityCheckResult();

        public JobBizSecurityExportReport()
        {
            JobBizType = 152;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // != compares references unless SecurityCheckResult overloads it, so two separately
            // built results with equal content still count as different jobs.
            if (secCheResultList != ((JobBizSecurityExportReport)jobBiz).secCheResultList)
            {
                return false;
            }
            return true;
        }
    }
}
