using H3C.Cloud.DataUtils.Entity.Common;
using H3C.Cloud.DataUtils.Entity.Docl;


namespace Evlelia.CloudChart.Model.CloudChartTree
{
    public enum ClondChartTreeType:int
    {
        RootNode = 0,
        SubNode = 1,
        Chart = 2
    }
}
