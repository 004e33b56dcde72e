/*
 * Tree view models for the three-level category, subcategory and diagram tree. Each node's
 * children are fetched only when the node is first expanded. A node that may have children starts
 * with one shared placeholder child, so the view shows an expander. The first assignment to
 * IsExpanded swaps that placeholder for real children through the LoadChildren override.
 * CloudChartTypeViewModel loads subcategory nodes through DataBase, each of those loads diagram
 * nodes, and diagram nodes load nothing. Expanding a node also expands its _parent chain, and
 * ClondChartTreeType marks each node's level for the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model.CloudChartTree
{
    /// <summary>
    /// A base view model for any treeview, which is independent and encapsulates its data.
    /// </summary>
    public class TreeViewItemViewModel : ObservableObject
    {
        #region Data

        private readonly ObservableCollection<TreeViewItemViewModel> _children;
        /// <summary>
        /// Public field that the IsExpanded setter reads to push expansion upward; null marks a
        /// root.
        /// </summary>
        public TreeViewItemViewModel _parent;

        private bool _isExpanded;
        private bool _isSelected;
        private ClondChartTreeType _ClondChartTreeType;

        #endregion // Data

        #region Constructors

        /// <summary>
        /// When isLoadChildren is true, Children starts holding only the shared DummyChild, which
        /// keeps HasDummyChild true until the first IsExpanded assignment replaces it.
        /// </summary>
        protected TreeViewItemViewModel(TreeViewItemViewModel parent,bool isLoadChildren)
        {
            _parent = parent;

            _children = new ObservableCollection<TreeViewItemViewModel>();

            if (isLoadChildren)
            {
                _children.Add(DummyChild);
            }
        }

        /// <summary>
        /// Used to build DummyChild. An instance made this way never assigns _children, so its
        /// Children is null, and its HasDummyChild, its IsExpanded setter and ExpandChildren must
        /// not be called.
        /// </summary>
        public TreeViewItemViewModel()
        {
        }

        #endregion // Constructors

        #region Presentation Members

        #region Children

        /// <summary>
        /// Returns the logical child items of this object.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        #endregion // Children

        #region HasDummyChild

        /// <summary>
        /// Returns true if this object's Children have not yet been populated.
        /// </summary>
        public bool HasDummyChild
        {
            // Compares by reference with the one static DummyChild, so a node counts as unloaded
            // only while that exact placeholder is its sole child.
            get { return Children.Count == 1 && Children[0] == DummyChild; }
        }

        #endregion // HasDummyChild

        #region IsExpanded

        /// <summary>
        /// Gets/sets whether the TreeViewItem 
        /// associated with this object is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            // The upward propagation and the lazy-load check below run on every assignment, even
            // when the value is unchanged, so the first assignment of either true or false
            // triggers loading.
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                    
                }

                // Expand all the way up to the root.

                if (_isExpanded && _parent != null)
                {
                    // Each call climbs one _parent, and the recursion ends at a root whose _parent
                    // is null.
                    _parent.IsExpanded = true;
                }

                // Lazy load the child items, if necessary.

                if (HasDummyChild)
                {
                    // The placeholder is removed before LoadChildren runs, so the loaded nodes are
                    // the only children; if LoadChildren adds nothing, the node ends with an empty
                    // Children.
                    Children.Remove(DummyChild);
                    LoadChildren();
                }
            }
        }

        #endregion // IsExpanded

        #region IsSelected

        /// <summary>
        /// Gets/sets whether the TreeViewItem 
        /// associated with this object is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Each subclass constructor sets this to RootNode, SubNode or Chart; a change notice is
        /// raised only when the value differs.
        /// </summary>
        public ClondChartTreeType ClondChartTreeType
        {
            get { return _ClondChartTreeType; }
            set
            {
                if (value != _ClondChartTreeType)
                {
                    _ClondChartTreeType = value;
                    RaisePropertyChanged("ClondChartTreeType");
                }
            }
        }

        #endregion // IsSelected

        #region LoadChildren

        /// <summary>
        /// Invoked when the child items need to be loaded on demand.
        /// Subclasses can override this to populate the Children collection.
        /// </summary>
        protected virtual void LoadChildren()
        {
        }

        #endregion // LoadChildren

        #region ExpandChildren

        /// <summary>
        /// IsExpanded is set before the loop, which loads this node's children first, so the
        /// recursion reaches the whole subtree; on a root this fetches every subcategory and
        /// diagram list through DataBase.
        /// </summary>
        public void ExpandChildren()
        {
            IsExpanded = true;
            foreach (TreeViewItemViewModel child in Children)
            {
                child.ExpandChildren();
            }
        }

        #endregion

        #region CollapseChildren

        /// <summary>
        /// Assigning false still runs the lazy-load check in the setter, so children that are not
        /// yet loaded are fetched before the recursion walks them.
        /// </summary>
        public void CollapseChildren()
        {
            IsExpanded = false;
            foreach (TreeViewItemViewModel child in Children)
            {
                child.CollapseChildren();
            }
        }

        #endregion

        #endregion // Presentation Members

        #region Static Members

        // This is used to create the DummyChild instance.
        private static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();

        #endregion // Static Members
    }

    public class CloudChartDetailViewModel : TreeViewItemViewModel
    {
        private string _name;
        public CloudChartDetail _cloudChartDetail { get; set; }
        public CloudChartSubType _cloudChartSubType { get; set; }
        public CloudChartType _cloudChartType { get; set; }
        /// <summary>
        /// Leaf node for one diagram. Its parent is the CloudChartSubTypeViewModel whose
        /// LoadChildren created this one, assigned there after construction. It starts with no
        /// placeholder and LoadChildren is not overridden, so it shows no expander.
        /// </summary>
        public CloudChartDetailViewModel(CloudChartDetail cloudChartDetail, CloudChartSubType cloudChartSubType, CloudChartType cloudChartType)
            : base(null,false)
        {
            _cloudChartDetail = cloudChartDetail;
            _cloudChartSubType = cloudChartSubType;
            _cloudChartType = cloudChartType;
            this.Name = _cloudChartDetail.Chart_Name;
            this.ClondChartTreeType = ClondChartTreeType.Chart;
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(() => this.Name, ref _name, value);
            }
        }
    }

    public class CloudChartSubTypeViewModel : TreeViewItemViewModel
    {
        public CloudChartSubType _cloudChartSubType;
        public CloudChartType _cloudChartType;
        /// <summary>
        /// Middle node; like the leaf, its parent is the node that loaded it, assigned there
        /// after construction.
        /// </summary>
        public CloudChartSubTypeViewModel(CloudChartSubType cloudChartSubType, CloudChartType cloudChartType)
            : base(null,true)
        {
            _cloudChartSubType = cloudChartSubType;
            _cloudChartType = cloudChartType;
            this.Name = _cloudChartSubType.Type2_Name;
            this.ClondChartTreeType = ClondChartTreeType.SubNode;
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(() => this.Name, ref _name, value);
            }
        }

        /// <summary>
        /// Fetches the diagrams for this category and subcategory pair; a failed fetch yields an
        /// empty list and leaves the node with no children.
        /// </summary>
        protected override void LoadChildren()
        {
            List<CloudChartDetail>  cloudChartDetailList = DataBase.ConvertCloudChart(_cloudChartType.Type1_Id, _cloudChartSubType.Type2_Id);
            foreach (CloudChartDetail cloudChartDetail in cloudChartDetailList)
            {
                this.Children.Add(new CloudChartDetailViewModel(cloudChartDetail, _cloudChartSubType,_cloudChartType) { _parent = this });
            }
        }
    }

    public class CloudChartTypeViewModel : TreeViewItemViewModel
    {
        public CloudChartType _cloudChartType;
        /// <summary>
        /// Root node: the base gets a null parent, so upward expansion stops here.
        /// </summary>
        public CloudChartTypeViewModel(CloudChartType cloudChartType)
            : base(null, true)
        {
            _cloudChartType = cloudChartType;
            this.Name = _cloudChartType.Type1_Name;
            this.ChartType = _cloudChartType.ChartType;
            this.ClondChartTreeType = ClondChartTreeType.RootNode;
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(() => this.Name, ref _name, value);
            }
        }

        /// <summary>
        /// Starts at MenuNone and is overwritten in the constructor with the value DataBase derived
        /// from the category name.
        /// </summary>
        private Evlelia.Common.Model.CloudChartType _chartType = Evlelia.Common.Model.CloudChartType.MenuNone;
        public Evlelia.Common.Model.CloudChartType ChartType
        {
            get { return _chartType; }
            set
            {
                Set(() => ChartType, ref _chartType, value);
            }
        }

        /// <summary>
        /// Each call to ConvertCloudChartSubType asks the service again; the subcategory nodes made
        /// here start unloaded, each with its own placeholder.
        /// </summary>
        protected override void LoadChildren()
        {
            List<CloudChartSubType> cloudChartSubTypeList = DataBase.ConvertCloudChartSubType(_cloudChartType.Type1_Id);
            foreach (CloudChartSubType cloudChartSubType in cloudChartSubTypeList)
            {
                this.Children.Add(new CloudChartSubTypeViewModel(cloudChartSubType, _cloudChartType) { _parent = this });
            }
        }
    }

}
