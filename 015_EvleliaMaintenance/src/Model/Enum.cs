/*
 * Defines the levels, link states and step results used across checks and collection steps. No
 * member sets an explicit value except UnConnected, so each value comes from declaration order,
 * and the default of each enum is its first member.
 */
namespace Evlelia.Maintenance.Model {
    /// <summary>
    /// 检查项级别
    /// </summary>
    public enum CheckItemLevelEnum {
        /// <summary>
        /// Values run 0 to 3 in declaration order, and ToString prints these Chinese identifiers as
        /// written.
        /// </summary>
        重要,
        一般,
        紧急,
        无
    }

    /// <summary>
    /// 设备链路状态
    /// </summary>
    public enum DeviceLinkStateEnum {
        Linking,
        LinkSuccess,
        LinkFailed,
        NoLink,
        /// <summary>
        /// UnConnected shares the value 3 with NoLink, so the two cannot be told apart at run time.
        /// </summary>
        UnConnected = NoLink
    }

    /// <summary>加载设备的状态</summary>
    public enum DeviceStateEnum {
        /// <summary>
        /// Holds the same four values as DeviceLinkStateEnum (0 to 3) but has no alias, so a cast
        /// between the two keeps its meaning only while both orders match.
        /// </summary>
        Linking,
        LinkSuccess,
        LinkFailed,
        NoLink
    }

    public enum IconType {
        ServerEnvironment, CompnentDeployment, ProcessState, DatabaseState, Lisence, SystemConfig
    }

    /// <summary>
    /// 链路检查过程
    /// </summary>
    public enum LinkCheckStage {
        NotStarted,
        PingPassed, 
        PingBlocked
    }
    
    /// <summary>
    /// 检查结果的类别，从低到高
    /// </summary>
    public enum ResultClassEnum {
        /// <summary>
        /// Ordered so that numeric comparison ranks severity: Pass is 0 and Fatal is 4, so Warn
        /// &gt; Info holds; reordering members breaks such comparisons.
        /// </summary>
        Pass,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// 结果级别
    /// </summary>
    public enum ResultLevelEnum {
        Pass,
        Info,
        Warn,
        Error,
        Fatal,
    }

    /// <summary>
    /// 网络检查状态
    /// </summary>
    public enum SecurityCheckStateEnum {
        Checking,
        CheckSuccess,
        CheckFailed,
        NoCheck
    }

    /// <summary>流量统计结果</summary>
    public enum StepFlowStatisticsEnum {
        Default,
        Run,
        Success,
        Fail,
    }

    /// <summary>流量统计操作下次判断采集结果</summary>
    public enum StepNextCheckResultEnum {
        /// <summary>
        /// Default comes last (3), so default(StepNextCheckResultEnum) is Running, not Default; the
        /// same holds for the other step enums whose Default is last.
        /// </summary>
        Running,
        Success,
        Fail,
        Default,
    }

    /// <summary>
    /// 判断结果
    /// </summary>
    public enum StepResultEnum {
        /// <summary>
        /// An unset StepResultEnum field reads NotDesided (0), not Default (3).
        /// </summary>
        NotDesided,      
        Success,            
        Fail,
        Default
    }

    /// <summary>
    /// 采集接口报文的结果
    /// </summary>
    public enum StepThreeResultEnum {
        Running,
        Success,
        Fail,
        Default
    }

    /// <summary>采集接口报文的状态</summary>
    public enum StepThreeStateEnum {
        NoStart,
        Running,
        Fail,
        Success
    }

    /// <summary>路由跟踪操作结果</summary>
    public enum StepTrackTrafficResultEnum {
        NotDesided,
        Run,
        Success,
        Fail
    }

    /// <summary>
    /// 采集共享内存的实时检查判断结果
    /// </summary>
    public enum StepTwoCheckResultEnum {
        CheckRunning,
        CheckSuccess,
        CheckStopping,
        CheckStopped,
        CheckError,
        Default
    }

    /// <summary>
    /// 采集共享内存的判断结果
    /// </summary>
    public enum StepTwoResultEnum {
        Running,
        Success,
        Fail,
        Default
    }

    /// <summary>
    /// 采集共享内存的状态
    /// </summary>
    public enum StepTwoStateEnum {
        NoStart,
        Running,
        Fail,
        Success
    }

    /// <summary>
    /// 可行性分析检查状态
    /// </summary>
    public enum TechAnnoCheckStateEnum {
        Checking,
        CheckSuccess,
        CheckFailed,
        NoCheck,
        CheckWarning
    }
}
