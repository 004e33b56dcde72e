namespace Evlelia.Maintenance.View.Components
{
    /// <summary>Message codes of the link check (the module's reserved range 230061001~230069999).</summary>
    public static class AppsMessageCode
    {
        /// <summary>链路检查正在执行（设备{0}）</summary>
        public const int LinkCheckingExecuteStep = 230061001;
        /// <summary>链路检查占用设备{0}</summary>
        public const int LinkCheckingResAdd = 230061002;
        /// <summary>二次释放资源失败</summary>
        public const int DeleteResource_Second_Failure = 230061003;
    }
}
