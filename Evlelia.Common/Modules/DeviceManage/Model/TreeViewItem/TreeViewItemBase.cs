/*
 * Items of the area tree shown by the device dialogs (a TreeView binds Children, NodeName,
 * IsExpanded and IsSelected): one item per node, the global root on top.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Modules.DeviceManage.Model.TreeViewItem
{
    public class TreeViewItemBase : INotifyPropertyChanged
    {
        private bool _isExpanded;
        private bool _isSelected;

        public TreeViewItemBase(Node node)
        {
            Node = node;
            Children = new ObservableCollection<TreeViewItemBase>();
            foreach (Node child in node.ChildNodesReadonly)
            {
                Children.Add(new TreeViewItemBase(child));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Node Node { get; private set; }
        public string NodeName { get { return Node.NodeName; } }
        public ObservableCollection<TreeViewItemBase> Children { get; private set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; OnChanged("IsExpanded"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnChanged("IsSelected"); }
        }

        /// <summary>Selects the item of nodeId (expanding the items above it); false when it is not below this item.</summary>
        internal bool SelectNode(long nodeId)
        {
            if (Node.NodeId == nodeId)
            {
                IsSelected = true;
                return true;
            }
            foreach (TreeViewItemBase child in Children)
            {
                if (child.SelectNode(nodeId))
                {
                    IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        internal void SetExpandedAll(bool expanded)
        {
            IsExpanded = expanded;
            foreach (TreeViewItemBase child in Children)
            {
                child.SetExpandedAll(expanded);
            }
        }

        private void OnChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>The root item: the global node with the areas below it.</summary>
    public class TreeViewItemGlobal : TreeViewItemBase
    {
        public TreeViewItemGlobal(Node globalNode)
            : base(globalNode)
        {
            IsExpanded = true;
        }

        public void SetNodeSelected(long nodeId)
        {
            SelectNode(nodeId);
        }

        public void ExpandChildren()
        {
            SetExpandedAll(true);
        }

        public void CollapseChildren()
        {
            SetExpandedAll(false);
        }
    }
}
