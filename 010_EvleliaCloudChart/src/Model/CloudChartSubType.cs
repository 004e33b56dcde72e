/*
 * Plain data holder for one subcategory's id and name, as parsed by
 * DataBase.ConvertCloudChartSubType.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model
{
    //菜单的数据实体类
    public class CloudChartSubType : ObservableObject
    {
        public int Type2_Id { get; set; }
        public string Type2_Name { get; set; }
    }
}
