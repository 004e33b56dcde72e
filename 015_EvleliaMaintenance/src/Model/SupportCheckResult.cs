namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 是否支持收集设备的显示文本检查类
    /// </summary>
    public class SupportCheckResult
    {
        /// <summary>
        /// 该对象对应的工具名称
        /// </summary>
        public string DiagTool { get; set; }

        /// <summary>
        /// 符合条件则为true,否则为false
        /// </summary>
        public bool IsSupport { get; set; }
    }
}
