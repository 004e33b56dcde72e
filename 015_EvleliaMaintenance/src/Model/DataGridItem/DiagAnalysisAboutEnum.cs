/*
 * Declares the state and result enums for diagnosis analysis: analysis verdicts, download choices,
 * window loading, log receiving and job progress. None sets explicit values except the
 * ProcessState aliases, so members number from zero in declaration order.
 */
namespace Evlelia.Maintenance.Model.DataGridItem {

    public enum AnalysisResult {
        NonS5820V2,
        NonVersion,
        ShotTime,
        UnsupportScript,
        ScriptDanger,
        WithoutScript,
        LongTime,
        WithoutRisk
    }

    public enum DownLoadType {
        DownLoadNewestOne,
        DownLoadNewestThree,
        Other
    }
    
    /// <summary>网络诊断工具--加载窗口情况</summary>
    public enum WindowLoadState {
        NotInit, InitRunning, InitFailed, InitStopping, InitStopped, InitFinished, WaitInit
    }

    public enum ReceiveLogState {
        InitStarting, InitRunning, InitStopping, InitStopped, InitFinished
    }

    public enum ProcessState {
        UnBegin,
        Processing,
        Trouble,
        Stopping,
        Stopped,
        Completed,
        Starting,
        /// <summary>Names the jobs use for the state before the first start.</summary>
        Ready = UnBegin,
        /// <summary>
        /// NotStart and WaitConfig, like Ready, equal UnBegin (0), so a switch cannot give them
        /// separate cases and ToString may print any of these names.
        /// </summary>
        NotStart = UnBegin,
        WaitConfig = UnBegin,
    }
}
