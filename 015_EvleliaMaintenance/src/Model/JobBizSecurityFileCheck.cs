/*
 * Job object for a security check on a named file, tagged with type code 151.
 */
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Model
{
    public class JobBizSecurityFileCheck : JobBizBase
    {
        public JobBizSecurityFileCheck()
        {
            JobBizType = 151;
        }

        public string fileName;

        protected override bool CompareTo0(JobBizBase jobBiz)
        {
            // string's != compares text, so jobs with equal file names match, and two null names
            // match too. jobBiz must be this class.
            if(fileName != ((JobBizSecurityFileCheck)jobBiz).fileName)
            {
                return false;
            }

            return true;
        }
    }
}
