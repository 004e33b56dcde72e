/*
 * Job item for the next step of a switch quick collection. The constructor stamps its job type,
 * and CompareTo0 treats two such jobs as equal only when they carry the same quickCollectItem.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model.DataGridItem;

namespace Evlelia.Maintenance.Model
{
    public class JobBizQuickCollectNext : JobBizBase
    {
        public JobBizQuickCollectNext()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizSwitchQuickCollectNext;
        }

        public DataGridItemDeviceQuickCollect quickCollectItem;

        /// <summary>
        /// The direct cast means the argument must be a JobBizQuickCollectNext; any other job type
        /// throws InvalidCastException.
        /// </summary>
        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (quickCollectItem != ((JobBizQuickCollectNext)jobBiz).quickCollectItem)
            {
                return false;
            }

            return true;
        }
    }
}
