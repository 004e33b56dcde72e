/*
 * A node of a tree list over an ITreeModel: Tag is the model's item (null for the root); the
 * children are asked from the model when the node is first expanded.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Evlelia.Common.Utils.ListTree
{
    public class TreeNode : INotifyPropertyChanged
    {
        private readonly ITreeModel _model;
        private ObservableCollection<TreeNode> _children;
        private bool _isExpanded;

        public event PropertyChangedEventHandler PropertyChanged;

        public TreeNode(ITreeModel model, object tag)
        {
            _model = model;
            Tag = tag;
        }

        public object Tag { get; private set; }

        public bool IsExpandable
        {
            get { return _model.HasChildren(Tag); }
        }

        public ObservableCollection<TreeNode> Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new ObservableCollection<TreeNode>();
                    var items = _model.GetChildren(Tag);
                    if (items != null)
                    {
                        foreach (object item in items)
                        {
                            _children.Add(new TreeNode(_model, item));
                        }
                    }
                }
                return _children;
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value) return;
                _isExpanded = value;
                PropertyChangedEventHandler h = PropertyChanged;
                if (h != null) h(this, new PropertyChangedEventArgs("IsExpanded"));
            }
        }

        /// <summary>Expands this node and every node below it.</summary>
        public void ExpandChildren()
        {
            if (!IsExpandable) return;
            IsExpanded = true;
            foreach (TreeNode child in Children)
            {
                child.ExpandChildren();
            }
        }

        /// <summary>Collapses every node below this one (the root stays open).</summary>
        public void CollopseChildren()
        {
            foreach (TreeNode child in Children)
            {
                child.CollopseChildren();
                child.IsExpanded = false;
            }
        }
    }
}
