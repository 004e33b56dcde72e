/*
 * The suite's job queue. AddJob queues a job; jobs start in the order they were added, at most
 * MaxRunningJobs at a time, each by JobBw.RunWorkerAsync(JobBizInfo) on the thread that added it or
 * that ended the job before it (so a worker started from the UI thread reports back to it).
 * A started job is Running; when its worker ends, the module's own RunWorkerCompleted handler runs
 * first (it finds the job with GetJob and sets its final state), then the job leaves the queue,
 * is marked Completed (Cancelled when it was stopped) unless the module set a final state, and the
 * next waiting job starts.
 * StopJob finds the job by its business info (JobBizBase.CompareTo):
 * 0 = it had not started and is taken out of the queue (Cancelled), 1 = its running worker is asked
 * to cancel, 2 = no such job queued or running (already finished).
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Evlelia.Common.Model.Job
{
    public class JobCenter
    {
        public const int MaxRunningJobs = 4;

        private static readonly JobCenter _instance = new JobCenter();

        private readonly object _lock = new object();
        private readonly List<JobItem> _waiting = new List<JobItem>();
        private readonly List<JobItem> _running = new List<JobItem>();

        public static JobCenter Instance
        {
            get { return _instance; }
        }

        public void AddJob(JobItem job)
        {
            lock (_lock)
            {
                job.JobState = JobItem.JobStateEnum.Waiting;
                _waiting.Add(job);
            }
            StartWaitingJobs();
        }

        /// <summary>The queued or running job that the worker runs; null when there is none.</summary>
        public JobItem GetJob(BackgroundWorker bw)
        {
            lock (_lock)
            {
                return _running.Concat(_waiting).FirstOrDefault(j => j.JobBw == bw);
            }
        }

        public int StopJob(JobBizBase jobBiz)
        {
            JobItem job;
            lock (_lock)
            {
                job = _waiting.FirstOrDefault(j => j.JobBizInfo != null && j.JobBizInfo.CompareTo(jobBiz));
                if (job != null)
                {
                    _waiting.Remove(job);
                    job.JobState = JobItem.JobStateEnum.Cancelled;
                    return 0;
                }
                job = _running.FirstOrDefault(j => j.JobBizInfo != null && j.JobBizInfo.CompareTo(jobBiz));
            }
            if (job == null)
            {
                return 2;
            }
            if (job.JobBw != null && job.JobBw.WorkerSupportsCancellation)
            {
                job.JobBw.CancelAsync();
            }
            return 1;
        }

        private void StartWaitingJobs()
        {
            while (true)
            {
                JobItem job;
                lock (_lock)
                {
                    if (_running.Count >= MaxRunningJobs || _waiting.Count == 0)
                    {
                        return;
                    }
                    job = _waiting[0];
                    _waiting.RemoveAt(0);
                    _running.Add(job);
                    job.JobState = JobItem.JobStateEnum.Running;
                }
                BackgroundWorker bw = job.JobBw;
                if (bw == null)
                {
                    Finish(job, false);
                    continue;
                }
                RunWorkerCompletedEventHandler completed = null;
                completed = (s, e) =>
                {
                    bw.RunWorkerCompleted -= completed;
                    OnJobCompleted(job, e.Cancelled);
                };
                bw.RunWorkerCompleted += completed;
                bw.RunWorkerAsync(job.JobBizInfo);
            }
        }

        private void OnJobCompleted(JobItem job, bool cancelled)
        {
            Finish(job, cancelled);
            StartWaitingJobs();
        }

        private void Finish(JobItem job, bool cancelled)
        {
            lock (_lock)
            {
                _running.Remove(job);
                if (job.JobState == JobItem.JobStateEnum.Running || job.JobState == JobItem.JobStateEnum.Waiting)
                {
                    job.JobState = cancelled ? JobItem.JobStateEnum.Cancelled : JobItem.JobStateEnum.Completed;
                }
            }
        }
    }
}
