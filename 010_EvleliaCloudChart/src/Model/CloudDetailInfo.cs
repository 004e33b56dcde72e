/*
 * Plain data holder for one clickable note region of a diagram: its id, its rectangle in the
 * unscaled space that GetCloudDetailInfo scales from, and its note HTML.
 */
namespace Evlelia.CloudChart.Model
{
    //端口图标坐标的数据实体类
    public class CloudDetailInfo
    {
        public int Note_Id { get; set; }
        public int Note_Left { get; set; }
        public int Note_Top { get; set; }
        public int Note_Width { get; set; }
        public int Note_Height { get; set; }
        public string Note_DescHtml { get; set; }
    }

}
