/*
 * One lesson of a certificate: number, name, link to the learning site and the user's status,
 * score and completion time.
 */
namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class LessonInfo
    {
        public string LessonNum { get; set; }

        public string LessonName { get; set; }

        public string LessonLink { get; set; }

        public string Status { get; set; }

        public string LessonScore { get; set; }

        public string CompletedTime { get; set; }
    }
}
