namespace Evlelia.TroubleShooting.Util
{
    /// <summary>
    /// 进度条的环节
    /// </summary>
    public enum ProcessStage { 
        /// <summary>
        /// 表示第一环节
        /// </summary>
        Stage1, 
        /// <summary>
        /// 表示第二环节
        /// </summary>
        Stage2,
        /// <summary>
        /// 表示第三环节
        /// </summary>
        Stage3,
        /// <summary>
        /// 表示第四环节
        /// </summary>
        Stage4, 
        /// <summary>
        /// 表示第五环节
        /// </summary>
        Stage5 }
}
