/*
 * Plain data holder for one diagram as parsed by DataBase.ConvertCloudChart: its id, the ids of
 * its category and subcategory, its name, description and image file.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model
{
    //三级菜单的数据实体类
    public class CloudChartDetail : ObservableObject
    {
        public int Chart_Id { get; set; }
        public int Type1_Id { get; set; }
        public int Type2_Id { get; set; }
        public string Chart_Name { get; set; }
        public string Chart_Desc { get; set; }
        public string Chart_File { get; set; }
    }
}
