/*
 * Job object for exporting a technical announcement report, tagged with type code 108. It is keyed
 * by the checked TechAnnounce rather than by a device.
 */
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 导出技术公告报告
    /// </summary>
    public class JobBizTechAnnoExportReport : JobBizBase
    {
        public TechAnnounce checkedtechAnnounce;

        public JobBizTechAnnoExportReport()
        {
            JobBizType = 108;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // Jobs match when both checkedtechAnnounce fields are equal by ==. The cast requires
            // jobBiz to be this class.
            if(checkedtechAnnounce != ((JobBizTechAnnoExportReport)jobBiz).checkedtechAnnounce)
            {
                return false;
            }

            return true;
        }
    }
}
