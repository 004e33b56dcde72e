/*
 * Describes one entry of a web link list: ID, name, URL and its DocumentWebType (built-in, user
 * added, or the "add web site" entry; the enum is in WebServicesProxy.cs).
 */
namespace Evlelia.DocumentSearch.Model
{
    public class DocumentWeb
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string URL { get; set; }


        public DocumentWebType DocumentWebType { get; set; }
    }
}
