/*
 * Plain data holder for one top-level category: its id and name, plus a ChartType that
 * DataBase.ConvertCloudChartType sets from the name.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model
{
    //左侧菜单的数据实体类
    public class CloudChartType : ObservableObject
    {
        public int Type1_Id { get; set; }
        public string Type1_Name { get; set; }

        public Evlelia.Common.Model.CloudChartType ChartType { get; set; }
    }

}
