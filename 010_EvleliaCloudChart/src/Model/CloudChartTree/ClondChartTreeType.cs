

/*
 * Integer codes for tree entries: root node, sub node, or chart.
 */
namespace Evlelia.CloudChart.Model.CloudChartTree
{
    public enum ClondChartTreeType:int
    {
        RootNode = 0,
        SubNode = 1,
        Chart = 2
    }
}
