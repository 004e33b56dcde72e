/*
 * Common part of the product tree's nodes: name, level, parent and the expanded/selected state the
 * tree views bind to.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.CertificateQuery.Model.ProductTree
{
    public abstract class TreeViewItemModel : ObservableObject
    {
        /// <summary>
        /// Plain field with no change notification, so a new parent is not announced to bindings;
        /// null until SetParent is called.
        /// </summary>
        private TreeViewItemModel _parent;
        private bool _isExpanded;
        private bool _isSelected;

        /// <summary>
        /// Name and level are set only here; their private setters keep them fixed afterwards.
        /// </summary>
        protected TreeViewItemModel(string name, ProductTreeType productTreeType)
        {
            Name = name;
            ProductTreeType = productTreeType;
        }

        public string Name { get; private set; }

        public ProductTreeType ProductTreeType { get; private set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Set raises PropertyChanged only when the value changes, so a bound tree item and
            // this model can update each other without looping.
            set { Set(() => IsExpanded, ref _isExpanded, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        public TreeViewItemModel GetParent()
        {
            return _parent;
        }

        public void SetParent(TreeViewItemModel parent)
        {
            _parent = parent;
        }
    }
}
