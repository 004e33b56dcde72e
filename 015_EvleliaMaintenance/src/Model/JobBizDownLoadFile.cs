/*
 * Job object for downloading a file from one device, tagged with type code 111.
 */
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 文件下载
    /// </summary>
    public class JobBizDownLoadFile : JobBizBase
    {
        public Device device;
        //文件类型
        public DownLoadType DownLoadType;
        //是否下载成功
        public bool LoadFlag = false;

        public JobBizDownLoadFile()
        {
            JobBizType = 111;
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast requires jobBiz to be this class. Only device decides a match, so
            // DownLoadType and LoadFlag are ignored.
            if(device != ((JobBizDownLoadFile)jobBiz).device)
            {
                return false;
            }

            return true;
        }
    }
}
