/*
 * Holds one selectable search range with an id and a title.
 */
namespace Evlelia.DocumentSearch.Model
{
    public class WebItem_SearchRange
    {
        public int ID { get; set; }

        public string Title { get; set; }

        public bool IsSelected { get; set; }
    }
}
