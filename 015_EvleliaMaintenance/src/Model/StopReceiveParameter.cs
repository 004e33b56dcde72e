using System.ComponentModel;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// StopReceive线程的参数类
    /// </summary>
    public class StopReceiveParameter
    {
        /// <summary>
        /// 存储Receive线程业务对象
        /// </summary>
        public JobBizReceiveLog JobBizReceiveLog { get; set; }

        /// <summary>
        /// 存储Receive线程BackgroundWorker对象
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// 存储Receive线程DoWorkEventArgs对象
        /// </summary>
        public DoWorkEventArgs DoWorkEventArgs { get; set; }
    }
}
