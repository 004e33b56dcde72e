namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 日志接收配置的类
    /// </summary>
    public class LogReceiveConfig
    {
        /// <summary>
        /// 是否配置收集的设备
        /// </summary>
        public bool IsConfigSource { get; set; }

        /// <summary>
        /// 是否使能日志
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是否配置服务器
        /// </summary>
        public bool IsConfigLoghost { get; set; }

        /// <summary>
        /// 是否撤销配置收集设备
        /// </summary>
        public bool UndoConfigSource { get; set; }

        /// <summary>
        /// 是否撤销使能日志
        /// </summary>
        public bool UndoEnable { get; set; }

        /// <summary>
        /// 是否不需要配置服务器
        /// </summary>
        public bool UndoConfigLoghost { get; set; }

        /// <summary>
        /// 是否需要撤销配置服务器
        /// </summary>
        public string WhetherNeedConfigLoghost { get; set; }

        /// <summary>
        /// 是否使能调试机
        /// </summary>
        public bool MyselfEnable { get; set; }

        /// <summary>
        /// 原始接口
        /// </summary>
        public string OriginalDeviceInterface { get; set; }
    }
}
