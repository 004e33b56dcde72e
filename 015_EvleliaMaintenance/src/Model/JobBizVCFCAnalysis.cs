/*
 * Job item for analysing a VCFC diagnostics file. Two such jobs match when their diagFile strings
 * are equal; collectTime is not part of the comparison.
 */
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizVCFCAnalysis : JobBizBase
    {
        public JobBizVCFCAnalysis()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizVCFCAnalysis;
        }
        public string diagFile;

        public string collectTime;
        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (this.diagFile != ((JobBizVCFCAnalysis)jobBiz).diagFile)
            {
                return false;
            }

            return true;
        }
    }
}
