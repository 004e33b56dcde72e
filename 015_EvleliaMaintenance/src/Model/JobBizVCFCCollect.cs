using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// Job item for collecting from a VCFC device. The constructor sets its job type, and two
    /// collect jobs match only when their vDevice values are equal under !=.
    /// </summary>
    public class JobBizVCFCCollect : JobBizBase    
    {
        public JobBizVCFCCollect()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizVCFCCollect;
        }

        public VCFCDevice vDevice;

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (this.vDevice != ((JobBizVCFCCollect)jobBiz).vDevice)
            {
                return false;
            }

            return true;
        }
    }
}
