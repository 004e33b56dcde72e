namespace Evlelia.CommonTools.Model
{
    /// <summary>
    /// 保存各种工具的使用状态
    /// </summary>
    public class ToolsStatusInfo
    {
        /// <summary>
        /// 各种外域的ip判断是否是首次启动
        /// </summary>
        public static bool IsPartsFirstBoot;
        /// <summary>
        /// 运维工具的外域  通过ip判断是否是首次启动
        /// </summary>
        public static bool IsMaintanceFirstBoot;


    }
}
