/*
 * Groups enums for the maintenance model as nested types, so they are written as
 * EnumCollections.Name. Only JobBizTypeEnum sets explicit numbers; the others number their members
 * from 0 in declaration order.
 */
namespace Evlelia.Maintenance.Model
{
    public class EnumCollections
    {
        /// <summary>JobBizType of the quick-collection and VCFC jobs (the other jobs set their number directly).</summary>
        public enum JobBizTypeEnum
        {
            /// <summary>
            /// 160 and 161 pair the start and next steps of quick collection; the VCFC steps run
            /// 170 to 173 in connect, collect, analysis, export order.
            /// </summary>
            JobBizSwitchQuickCollectStart = 160,
            JobBizSwitchQuickCollectNext = 161,
            JobBizVCFCConnect = 170,
            JobBizVCFCCollect = 171,
            JobBizVCFCAnalysis = 172,
            JobBizVCFCExport = 173,
        }

        /// <summary>
        /// 设备连接状态
        /// </summary>
        public enum DeviceLinkStateEnum
        {
            //连接中
            DeviceLinking,
            //连接设备成功
            DeviceLinkSuccess,
            //连接设备失败
            DeviceLinkFailed,
            //未连接设备
            DeviceUnLink
        };

        // 第三步网线检测 状态枚举
        public enum StepThreeStateEnum
        {
            /// <summary>
            /// Implicit values run 0 to 3, so NoStart equals default(StepThreeStateEnum) and an
            /// unset field reads as not started.
            /// </summary>
            NoStart,
            Running,
            Fail,
            Success
        }

        /// <summary>
        /// 设备是否适合升级
        /// </summary>
        public enum DeviceDeviceApplicableStateEnum
        {
            DeviceIsDown,
            DeviceIsChange,
            DeviceIsNormal,
            DeviceBadCpuMemory
        }

        /// <summary>
        /// 技术公告检查状态
        /// </summary>
        public enum TechAnnoCheckStateEnum
        {
            TechAnnoChecking,
            TechAnnoCheckSuccess,
            TechAnnoCheckFailed,
            TechAnnoUnCheck,
            TechAnnoCheckWarning
        }
        public enum InterfaceBriefType
        {
            EnterPort,
            ExitPort
        }
    }
}
