/*
 * Job item that starts a switch quick collection. The constructor sets its job type, and two such
 * jobs match only when their quickCollect values are equal under !=.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model.DataGridItem;

namespace Evlelia.Maintenance.Model
{
    public class JobBizQuickCollectStart : JobBizBase
    {
        public JobBizQuickCollectStart()
        {
            base.JobBizType = (int)EnumCollections.JobBizTypeEnum.JobBizSwitchQuickCollectStart;
        }
        public DataGridItemDeviceQuickCollect quickCollect;

        /// <summary>
        /// Casts the argument directly, so passing a different job type throws.
        /// </summary>
        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (quickCollect != ((JobBizQuickCollectStart)jobBiz).quickCollect)
            {
                return false;
            }
            return true;
        }
    }
}
