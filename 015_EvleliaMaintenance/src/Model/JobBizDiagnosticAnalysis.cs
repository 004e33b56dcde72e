/*
 * Describes a diagnostic analysis job by the file it analyses, with the job type fixed at 142. Two
 * such jobs compare equal when their diagFile strings match.
 */
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model {
    /// <summary>
    /// 诊断分析业务类
    /// </summary>
    public class JobBizDiagnosticAnalysis : JobBizBase {

        public string diagFile;
        
        public JobBizDiagnosticAnalysis() {
            JobBizType = 142;
        }


        /// <summary>
        /// The unchecked cast throws InvalidCastException if it is given another JobBizBase type.
        /// </summary>
        protected override bool CompareTo0(JobBizBase jobBiz) {
            if (diagFile != ((JobBizDiagnosticAnalysis)jobBiz).diagFile) {
                return false;
            }
            return true;
        }
    }
}
