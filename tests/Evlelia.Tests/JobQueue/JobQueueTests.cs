/*
 * Tests the shared JobCenter queue and ResService's device holds. Run builds jobs whose
 * BackgroundWorker records its device and then blocks on Gate until the test releases it. Each
 * job's completion handler marks it Completed and signals Ended. Because the jobs block, a test
 * can add more than JobCenter.MaxRunningJobs and see which ones run and which wait, then open Gate
 * and wait on Ended. JobCenter.Instance is process-wide, so the queue tests spin until a finished
 * job is no longer found there before they end.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Xunit;

namespace Evlelia.Tests.JobQueue
{
    public class JobQueueTests
    {
        /// <summary>A job on one device, compared like 015's JobBiz* classes (same device = same job).</summary>
        private class JobBizOnDevice : JobBizBase
        {
            public Device device;
            public JobBizOnDevice() { JobBizType = 900; }
            /// <summary>
            /// Equality is reference identity of the Device, so StopJob finds a job only when given
            /// the same Device instance the job was added with.
            /// </summary>
            protected override bool CompareTo0(JobBizBase jobBiz) { return device == ((JobBizOnDevice)jobBiz).device; }
        }

        private class Run
        {
            public readonly List<Device> Started = new List<Device>();
            /// <summary>
            /// Stays unset until the test calls Set; every worker blocks on it, which keeps the
            /// first jobs running and the rest queued.
            /// </summary>
            public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(false);
            /// <summary>
            /// Signalled once per completed worker, cancelled ones included, so its count must
            /// equal the number of jobs whose worker actually runs.
            /// </summary>
            public readonly CountdownEvent Ended;
            public Run(int jobs) { Ended = new CountdownEvent(jobs); }

            /// <summary>Adds a job the way 015's LogDownloadViewModel does; its handler marks it Completed.</summary>
            public JobItem Add(Device device)
            {
                var bw = new BackgroundWorker { WorkerSupportsCancellation = true };
                bw.DoWork += (s, e) =>
                {
                    var biz = (JobBizOnDevice)e.Argument;
                    // Locked because workers add from pool threads at the same time, and the test
                    // reads the list under the same lock.
                    lock (Started) Started.Add(biz.device);
                    // Waits in 10 ms slices so a cancellation request is seen within one slice
                    // instead of only when Gate opens.
                    while (!Gate.Wait(10))
                    {
                        if (((BackgroundWorker)s).CancellationPending) { e.Cancel = true; return; }
                    }
                    // ErrorDesc carries the device name so the completion handler can confirm the
                    // result came from this job's own device.
                    e.Result = new JobResult { ErrorCode = 0, ErrorDesc = biz.device.DeviceName };
                };
                bw.RunWorkerCompleted += (s, e) =>
                {
                    // Finds the job by its worker, so the job must still be registered in
                    // JobCenter when this handler runs.
                    JobItem job = JobCenter.Instance.GetJob((BackgroundWorker)s);
                    // Cancelled runs skip the cast of e.Result, which would throw after
                    // cancellation, and their state is left as it is.
                    if (!e.Cancelled && ((JobResult)e.Result).ErrorDesc == ((JobBizOnDevice)job.JobBizInfo).device.DeviceName)
                    {
                        job.JobState = JobItem.JobStateEnum.Completed;
                    }
                    Ended.Signal();
                };
                // Added as Pending; the tests expect JobCenter to move it to Exceuting or Waiting.
                var item = new JobItem { JobState = JobItem.JobStateEnum.Pending, JobBizInfo = new JobBizOnDevice { device = device }, JobBw = bw };
                JobCenter.Instance.AddJob(item);
                return item;
            }
        }

        private static List<Device> Devices(int n)
        {
            return Enumerable.Range(1, n).Select(i => new Device { DeviceName = "dev" + i, IP = "127.0.0." + i }).ToList();
        }

        [Fact]
        public void JobsStartInQueueOrderAndEndInTheStatesTheirHandlersSet()
        {
            // Two more than the running limit, so exactly two jobs must end up waiting.
            int n = JobCenter.MaxRunningJobs + 2;
            var devices = Devices(n);
            var run = new Run(n);
            var jobs = devices.Select(run.Add).ToList();

            // Waits up to 5 s for the running slots to fill; the sleep then leaves time for an
            // extra job to start, which the asserts would catch.
            SpinWait.SpinUntil(() => { lock (run.Started) return run.Started.Count == JobCenter.MaxRunningJobs; }, 5000);
            Thread.Sleep(100);
            // The first jobs added are the ones running; the later ones wait their turn.
            Assert.Equal(devices.Take(JobCenter.MaxRunningJobs).OrderBy(d => d.IP), run.Started.OrderBy(d => d.IP));
            Assert.All(jobs.Take(JobCenter.MaxRunningJobs), j => Assert.Equal(JobItem.JobStateEnum.Exceuting, j.JobState));
            Assert.All(jobs.Skip(JobCenter.MaxRunningJobs), j => Assert.Equal(JobItem.JobStateEnum.Waiting, j.JobState));

            run.Gate.Set();
            Assert.True(run.Ended.Wait(5000));
            // Waits for the last job to leave JobCenter, so the next test does not find it there.
            SpinWait.SpinUntil(() => JobCenter.Instance.GetJob(jobs[n - 1].JobBw) == null, 2000);
            Assert.Equal(n, run.Started.Count);
            Assert.All(jobs, j => Assert.Equal(JobItem.JobStateEnum.Completed, j.JobState));
        }

        [Fact]
        public void StopJobTakesAWaitingJobOutAndCancelsARunningOne()
        {
            int n = JobCenter.MaxRunningJobs + 1;
            var devices = Devices(n);
            // One job more than the limit, but Ended counts one fewer because the queued job is
            // removed before its worker ever runs.
            var run = new Run(n - 1);
            var jobs = devices.Select(run.Add).ToList();
            SpinWait.SpinUntil(() => { lock (run.Started) return run.Started.Count == JobCenter.MaxRunningJobs; }, 5000);

            // For a waiting job, StopJob returns 0 and marks it Cancel; for a running one it
            // returns 1; once the job has left the center it returns 2.
            Assert.Equal(0, JobCenter.Instance.StopJob(new JobBizOnDevice { device = devices[n - 1] }));
            Assert.Equal(JobItem.JobStateEnum.Cancel, jobs[n - 1].JobState);
            Assert.Equal(1, JobCenter.Instance.StopJob(new JobBizOnDevice { device = devices[0] }));

            // Cancelled, unlike Cancel, is reached only after the running worker has seen the
            // cancellation request.
            Assert.True(SpinWait.SpinUntil(() => jobs[0].JobState == JobItem.JobStateEnum.Cancelled, 5000));
            run.Gate.Set();
            Assert.True(run.Ended.Wait(5000));
            Assert.DoesNotContain(devices[n - 1], run.Started);
            SpinWait.SpinUntil(() => JobCenter.Instance.GetJob(jobs[0].JobBw) == null, 2000);
            Assert.Equal(2, JobCenter.Instance.StopJob(new JobBizOnDevice { device = devices[0] }));
        }

        [Fact]
        public void ADeviceHeldByOneOwnerIsRefusedToAnotherUntilReleased()
        {
            IResService first = new ResService();
            IResService second = new ResService();
            var device = new Device { DeviceName = "a", IP = "127.0.0.9" };
            // Same IP but a different name and object: the refusal below shows that holds are
            // matched by address.
            var sameAddress = new Device { DeviceName = "b", IP = "127.0.0.9" };
            object ownerA = new object(), ownerB = new object();
            string msg = "";

            Assert.True(first.TryAddRes(new ResDevice(device, ownerA, ResUsageType.Exclusion, "busy with upload"), ref msg));
            // Refused even from a second ResService and for Read use only; msg returns the
            // description of the existing hold.
            Assert.False(second.TryAddRes(new ResDevice(sameAddress, ownerB, ResUsageType.Read, "listing files"), out msg));
            Assert.Equal("busy with upload", msg);
            // The batch is refused as a whole because its second item conflicts with ownerA's
            // hold.
            Assert.False(second.TryAddRess(new List<ResBase> { new ResDeviceCom("COM3", ownerB, ResUsageType.ComResUsage, "x"), new ResDevice(device, ownerB, ResUsageType.Read, "y") }, out msg));

            // Releasing ownerA's hold is what lets the same request succeed below.
            first.DeleteRes(ownerA);
            Assert.True(second.TryAddRes(new ResDevice(sameAddress, ownerB, ResUsageType.Read, "listing files"), out msg));
            // The refused TryAddRess took none of its holds: COM3 is free.
            Assert.True(first.TryAddRes(new ResDeviceCom("COM3", ownerA, ResUsageType.ComResUsage, "z"), out msg));
            second.DeleteRes(ownerB);
            first.DeleteRes(ownerA);
        }
    }
}
