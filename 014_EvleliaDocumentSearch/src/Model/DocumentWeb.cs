/*
 * Describes one entry of a web link list. DocumentWebType marks it as either a website with ID,
 * name and URL, or a separator.
 */
namespace Evlelia.DocumentSearch.Model
{
    public enum DocumentWebType
    {
        /// <summary>
        /// 分隔符
        /// </summary>
        Separater,
        /// <summary>
        /// 网址
        /// </summary>
        Website,
       
    } 
    
    public class DocumentWeb
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string URL { get; set; }


        public DocumentWebType DocumentWebType { get; set; }
    }
}
