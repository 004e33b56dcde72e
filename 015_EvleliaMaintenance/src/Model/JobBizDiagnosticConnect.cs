/*
 * Describes a diagnostic-connection job tied to one device. The constructor sets the inherited
 * type code, and CompareTo0 treats two jobs as equal by their device field alone.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 执行诊断
    /// </summary>
    public class JobBizDiagnosticConnect : JobBizBase
    {
        public Device device;

        public JobBizDiagnosticConnect()
        {
            JobBizType = 140; //作业描述，140
        }

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // The cast requires jobBiz to be this same type; any other JobBizBase subclass throws
            // InvalidCastException here.
            if (device != ((JobBizDiagnosticConnect)jobBiz).device)
            {
                return false;
            }
            return true;
        }
    }
}
