/*
 * Job object for a download from one device, tagged with type code 121. It has the same fields as
 * JobBizDownLoadFile, except that LoadFlag starts true.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model.DataGridItem;

namespace Evlelia.Maintenance.Model
{
    public class JobBizWindowDownLoad : JobBizBase
    {
        public Device device;
        //文件类型
        public DownLoadType DownLoadType;
        //是否下载成功
        public bool LoadFlag = true;

        public JobBizWindowDownLoad()
        {
            JobBizType = 121;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // Matching looks only at device, so DownLoadType and LoadFlag never affect it. jobBiz
            // must be this class.
            if(device != ((JobBizWindowDownLoad)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
