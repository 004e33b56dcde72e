using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// Job item for connecting to a VCFC device. Two connect jobs match only when their vDevice
    /// values are equal under !=, and the direct cast expects the same job type.
    /// </summary>
    public class JobBizVCFCConnect : JobBizBase
    {

        public JobBizVCFCConnect()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizVCFCConnect;
        }

        public VCFCDevice vDevice;

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (this.vDevice != ((JobBizVCFCConnect)jobBiz).vDevice)
            {
                return false;
            }

            return true;
        }
    }
}
