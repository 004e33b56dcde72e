/*
 * Plain holder for one interface's brief details: its type, its name, the inbound and outbound MQC
 * values, per-direction flags for replacing and for executing the replacement, and packet counts
 * stored as strings. No property raises any notification.
 */
namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 配置巡检修改业务对应bas-group绑定policy,该类用于存放执行修复后临时查询的新的端口详情
    /// </summary>
    public class InterfaceBriefPortItem
    {
        public EnumCollections.InterfaceBriefType type
        {
            get;
            set;
        }
        public string name
        {
            get;
            set;
        }
        public string InboundMQC
        {
            get;
            set;
        }
        public string OutboundMQC
        {
            get;
            set;
        }
        /// <summary>
        /// Replace and execute-replace are tracked separately for each direction, and all four
        /// flags default to false.
        /// </summary>
        public bool isReplaceInboundMQC
        {
            get;
            set;
        }
        public bool isReplaceOutboundMQC
        {
            get;
            set;
        }
        public bool isExecuteReplaceInboundMQC
        {
            get;
            set;
        }
        public bool isExecuteReplaceOutboundMQC
        {
            get;
            set;
        }
        public string InboundPackets
        {
            get;
            set;
        }
        public string OutboundPackets
        {
            get;
            set;
        }
    }
}
