/*
 * Two course shapes: LMSItem as shown in results, with lowercase property names, and
 * LMSItemFromJson, which holds a lesson's name and link.
 */
namespace Evlelia.DocumentSearch.Model
{
    public class LMSItem
    {
        public string tag { get; set; }

        public string title { get; set; }

        public string url { get; set; }

        public string type { get; set; }
    }

    public class LMSItemFromJson
    {
        public string LessonName { get; set; }

        public string LessonLink { get; set; }
    }
}
