/*
 * The product tree's four node kinds: the root holds product groups, a group holds product lines,
 * a line holds product series.
 */
using System.Collections.ObjectModel;

namespace Evlelia.CommonTools.CertificateQuery.Model.ProductTree
{
    public class ProductAllModel : TreeViewItemModel
    {
        /// <summary>
        /// The level is fixed by each class, so callers pass only the name; the root is always
        /// RootNode.
        /// </summary>
        public ProductAllModel(string name) : base(name, ProductTreeType.RootNode)
        {
        }

        /// <summary>
        /// Children are get-only and start empty; adding a node here does not set its parent, which
        /// SetParent does separately.
        /// </summary>
        public ObservableCollection<ProductGroupModel> Children { get; } = new ObservableCollection<ProductGroupModel>();
    }

    public class ProductGroupModel : TreeViewItemModel
    {
        public ProductGroupModel(string name) : base(name, ProductTreeType.SubNode)
        {
        }

        public ObservableCollection<ProductLineModel> Children { get; } = new ObservableCollection<ProductLineModel>();
    }

    public class ProductLineModel : TreeViewItemModel
    {
        /// <summary>
        /// Lines sit at the third level, ThirNode.
        /// </summary>
        public ProductLineModel(string name) : base(name, ProductTreeType.ThirNode)
        {
        }

        public ObservableCollection<ProductSeriesModel> Children { get; } = new ObservableCollection<ProductSeriesModel>();
    }

    /// <summary>
    /// Series are the leaves: TerminalNode and no Children collection.
    /// </summary>
    public class ProductSeriesModel : TreeViewItemModel
    {
        public ProductSeriesModel(string name) : base(name, ProductTreeType.TerminalNode)
        {
        }
    }
}
