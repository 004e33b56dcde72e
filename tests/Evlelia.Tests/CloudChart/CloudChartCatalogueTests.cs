/*
 * Builds the diagram catalogue tree from DataBase's categories and checks its names, chart types
 * and child loading, and that expansion spreads upward. It then checks DataBase's hit test, which
 * maps a point on a shown diagram to the note beneath it. The tests share no fields, and each
 * builds its own view models.
 */
using System.Linq;
using Evlelia.CloudChart.Model;
using Evlelia.CloudChart.Model.CloudChartTree;
using Xunit;

namespace Evlelia.Tests.CloudChart
{
    /// <summary>010's catalogue and note hit test, fed by the CloudInfos stand-in's data (copied to CloudInfos/ beside the tests).</summary>
    public class CloudChartCatalogueTests
    {
        [Fact]
        public void CatalogueTreeHoldsTheCategoriesSubcategoriesAndDiagrams()
        {
            var roots = DataBase.ConvertCloudChartType().Select(t => new CloudChartTypeViewModel(t)).ToList();
            Assert.Equal(new[] { "交换技术", "路由技术" }, roots.Select(r => r.Name));
            Assert.Equal(Evlelia.Common.Model.CloudChartType.Switch, roots[0].ChartType);
            Assert.Equal(Evlelia.Common.Model.CloudChartType.Route, roots[1].ChartType);

            // Children are filled by ExpandChildren, so this call must come before they are read.
            roots[0].ExpandChildren();
            var subs = roots[0].Children.Cast<CloudChartSubTypeViewModel>().ToList();
            Assert.Equal(new[] { "VLAN", "STP" }, subs.Select(s => s.Name));
            Assert.Equal(new[] { "VLAN基础", "VLAN Trunk" }, subs[0].Children.Cast<CloudChartDetailViewModel>().Select(c => c.Name));
            Assert.Equal(new[] { "STP基础" }, subs[1].Children.Cast<CloudChartDetailViewModel>().Select(c => c.Name));
            // The count covers every category, so one more diagram sits outside the three listed
            // under the first category.
            Assert.Equal(4, DataBase.GetAllChartCount());
        }

        [Fact]
        public void ExpandingASubcategoryExpandsItsOwnCategoryAndDiagramsShowNoExpander()
        {
            var root = new CloudChartTypeViewModel(DataBase.ConvertCloudChartType()[0]);
            root.IsExpanded = false; // the first assignment loads the subcategories, root stays collapsed
            var sub = root.Children.Cast<CloudChartSubTypeViewModel>().First();

            sub.IsExpanded = true;

            // Expanding a subcategory also sets its category's IsExpanded to true.
            Assert.True(root.IsExpanded);
            var leaf = sub.Children.Cast<CloudChartDetailViewModel>().First();
            // Each diagram keeps its subcategory as its parent. It has no dummy child and no
            // children, so the tree shows no expander for it.
            Assert.Same(sub, leaf._parent);
            Assert.False(leaf.HasDummyChild);
            Assert.Empty(leaf.Children);
        }

        [Fact]
        public void HitTestReturnsTheNoteUnderThePointAndNoneOutside()
        {
            // Takes the diagram with Chart_Id 101 from the list ConvertCloudChart returns.
            CloudChartDetail chart = DataBase.ConvertCloudChart(1, 11).Single(c => c.Chart_Id == 101);
            // Shown at half size: note 2 (left 600, top 900, 400 x 200) covers x 300..500, y 450..550.
            CloudDetailInfo hit = DataBase.GetCloudDetailInfo(400, 500, chart, 768.5, 1024.5);
            Assert.Equal(2, hit.Note_Id);
            Assert.Contains("port access vlan 10", hit.Note_DescHtml);
            // The point (700, 50) lies under no note at this display size, so the hit test gives
            // null.
            Assert.Null(DataBase.GetCloudDetailInfo(700, 50, chart, 768.5, 1024.5));
        }
    }
}
