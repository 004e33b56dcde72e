namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 带线程同步条件的停止信号
    /// </summary>
    public class FlagAndLock
    {
        /// <summary>
        /// 线程同步对象
        /// </summary>
        public object Object { get; set; }
        /// <summary>
        /// 停止标记
        /// </summary>
        public bool StopFlag { get; set; }
    }
}
