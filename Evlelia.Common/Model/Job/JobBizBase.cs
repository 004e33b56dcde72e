/*
 * What a job works on (the "business info" a JobItem carries and its BackgroundWorker gets as
 * e.Argument). Two infos stand for the same job when they are of the same class and kind
 * (JobBizType) and the subclass's CompareTo0 says so (e.g. same device); JobCenter.StopJob finds
 * a queued or running job that way from a freshly made info.
 */
namespace Evlelia.Common.Model.Job
{
    public abstract class JobBizBase
    {
        public int JobBizType { get; set; }

        /// <summary>Called only with an info of this very class.</summary>
        protected abstract bool CompareTo0(JobBizBase jobBiz);

        public bool CompareTo(JobBizBase jobBiz)
        {
            if (jobBiz == null || jobBiz.GetType() != GetType() || jobBiz.JobBizType != JobBizType)
            {
                return false;
            }
            return ReferenceEquals(this, jobBiz) || CompareTo0(jobBiz);
        }
    }
}
