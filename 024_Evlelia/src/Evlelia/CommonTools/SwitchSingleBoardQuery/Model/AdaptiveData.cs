/*
 * A serializable record of four strings giving one compatibility row: series, board, sub-card and
 * supported software version.
 */
namespace Evlelia.CommonTools.SwitchSingleBoardQuery.Model
{
    [System.Serializable]
    public class AdaptiveData
    {
        /// <summary>
        /// 交换机系列
        /// </summary>
        public string SwitchSeries { get; set; }

        public string SingleBoard { get; set; }

        public string ChildBoard { get; set; }

        public string SupportSoftVersion { get; set; }
    }
}
