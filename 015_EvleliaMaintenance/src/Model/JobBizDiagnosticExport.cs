using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 诊断报告生成工作类
    /// </summary>
    public class JobBizDiagnosticExport : JobBizBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public JobBizDiagnosticExport()
        {
            JobBizType = 143;
        }

        /// <summary>
        /// 日志文件名
        /// </summary>
        public string diagFile;

        /// <summary>
        /// 日志文件对应的工具
        /// </summary>
        public string diagTool;

        /// <summary>
        /// 比较方法
        /// </summary>
        /// <param name="jobBiz">对比工作</param>
        /// <returns>是否相同</returns>
        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            if (diagFile != ((JobBizDiagnosticExport)jobBiz).diagFile)
            {
                return false;
            }

            return true;
        }
    }
}
