/*
 * One queued job: its business info, the BackgroundWorker that runs it (DoWork gets JobBizInfo as
 * e.Argument) and its state. The modules name the same state in several ways; the names of one
 * state share one value.
 */
using System.ComponentModel;

namespace Evlelia.Common.Model.Job
{
    public class JobItem
    {
        public enum JobStateEnum
        {
            /// <summary>Queued, not started yet.</summary>
            Waiting = 0,
            waiting = Waiting,
            Pending = Waiting,
            Ready = Waiting,
            JobIsReady = Waiting,
            JobRewait = Waiting,
            等待执行 = Waiting,

            /// <summary>Its worker is running.</summary>
            Running = 1,
            Exceuting = Running,
            Exec = Running,

            /// <summary>Its worker has ended.</summary>
            Completed = 2,
            Done = Completed,
            finish = Completed,
            Success = Completed,
            JobFinish = Completed,
            已执行 = Completed,

            /// <summary>Stopped before or while running.</summary>
            Cancelled = 3,
            Cancel = Cancelled,
        }

        public JobStateEnum JobState { get; set; }
        public JobBizBase JobBizInfo { get; set; }
        public BackgroundWorker JobBw { get; set; }
    }
}
