/*
 * Plain holder for one result: caption, description, link, tab name and a flag named IsKMS. It has
 * no logic.
 */
namespace Evlelia.DocumentSearch.Model
{
    public class ZhiliaoItem
    {
        public string Tag { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public string LinkUrl { get; set; }

        public bool IsKMS { get; set; } 

        public string TabItemName { get; set; }
    }
}
