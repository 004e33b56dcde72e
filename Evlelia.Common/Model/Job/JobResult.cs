/*
 * What a job's DoWork hands back as e.Result: ErrorCode (-1 or a message code on failure, 0 on
 * success) and ErrorDesc, the text shown to the user.
 */
namespace Evlelia.Common.Model.Job
{
    public class JobResult
    {
        public int ErrorCode { get; set; }
        public string ErrorDesc { get; set; }
    }
}
