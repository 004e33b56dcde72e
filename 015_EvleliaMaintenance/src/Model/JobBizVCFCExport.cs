using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// Job item for exporting a VCFC diagnostics file. Two export jobs match when their diagFile
    /// strings are equal by value.
    /// </summary>
    public class JobBizVCFCExport : JobBizBase
    {
        public JobBizVCFCExport()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizVCFCExport;
        }

        public string diagFile;
        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (this.diagFile != ((JobBizVCFCExport)jobBiz).diagFile)
            {
                return false;
            }

            return true;
        }
    }
}
