namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// StopDownLoad线程的参数类
    /// </summary>
    public class StopDownLoadParameter
    {
        /// <summary>
        /// 存储DownLoad线程业务对象
        /// </summary>
        public JobBizDownLoadFile JobBizDownLoadFile { get; set; }
    }
}
