namespace Evlelia.Maintenance.Service.Interface
{
    public interface ITrackTrafficAnalysisService
    {

        /// <summary>
        /// 初始化字段
        /// </summary>
        void Initialize();

        /// <summary>
        /// 清空各种缓存
        /// </summary>
        void ClearDataSpace();

        /// <summary>
        /// 设置捕包路径
        /// </summary>
        /// <param name="DatePath"></param>
        void SetGatherFilePath(string DatePath);

        /// <summary>
        /// 流量分析
        /// </summary>
        void Analysis();

        /// <summary>
        /// 生成图表
        /// </summary>
        void MakeChart();

        /// <summary>
        /// 获取流量分析状态
        /// </summary>
        /// <returns></returns>
        bool GetAnalysisState();

        /// <summary>
        /// 获取图表生成情况
        /// </summary>
        bool GetMakeChartState();

    }
}
