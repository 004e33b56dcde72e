using Evlelia.Maintenance.Model;
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance
{
    /// <summary>The module's values; the suite's shared ones (APP_START_PATH, CURR_VERSION, account and registration flags) come from Common's Constants.</summary>
    public class Constants : Evlelia.Common.Utils.Constants
    {
        private static ObservableCollection<SessionItem> _sessionList = new ObservableCollection<SessionItem>();
        public static ObservableCollection<SessionItem> SessionList
        {
            get { return Constants._sessionList; }
            set { Constants._sessionList = value; }
        }

        /// <summary>
        /// SSH中vCFC信息记录文件
        /// </summary>
        public static string vCFCInfoRecord = @"Conf\VCFCDevicesInfo.xml";

        /// <summary>Tab and context-menu names of the module's jobs (TabItemList.TabItemName, TabItem headers).</summary>
        public static readonly string TechAnnounce = "技术公告检查";
        public static readonly string SecCheck = "设备安全检查";
        public static readonly string DiagAnalysis = "设备诊断分析";
        public static readonly string VCFCAnalysis = "VCFC诊断分析";
        public static readonly string VCFCTechAnno = "VCFC技术公告检查";
        public static readonly string CASAutoInspection = "CAS自动巡检";
        public static readonly string CASConfigureCheck = "CAS配置检查";
        public static readonly string ChipLossAnalysis = "芯片丢包分析";
        public static readonly string LinkCheck = "链路检查";
        public static readonly string LogReceive = "日志接收";
        public static readonly string LogDownload = "日志下载";
        /// <summary>Compared with "轨道交通" by MaintenanceMainPage and its view model.</summary>
        public static readonly string TrackTrafic = "轨道交通";
        public static readonly string IMCInspection = "IMC巡检";
        public static readonly string PolicyMerge = "策略合并";
        /// <summary>Compared with "H3C服务器巡检" by MaintenanceMainPage and its view model.</summary>
        public static readonly string ServerInspection = "H3C服务器巡检";
    }
}
