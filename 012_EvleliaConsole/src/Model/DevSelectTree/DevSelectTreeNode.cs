/*
 * The saved-session dialog's device tree: an area node whose children (sub-nodes, then devices)
 * are loaded from the Common Node when first expanded. 015 has a fuller twin of these tree types
 * (Evlelia.Maintenance.Model.DevSelectTree); 015 is a separate module assembly that 012 cannot
 * reference, so only what 012 uses is here.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;

namespace Evlelia.Console.Model.DevSelectTree
{
    public class DevSelectTreeNode : ObservableObject
    {
        private readonly ObservableCollection<ObservableObject> _children = new ObservableCollection<ObservableObject>();
        private bool _loaded;
        private bool _isExpanded;

        public DevSelectTreeNode(Node node)
        {
            TargetNode = node;
        }

        public Node TargetNode { get; private set; }

        public string ItemName { get { return TargetNode.NodeName; } }

        public ObservableCollection<ObservableObject> Children
        {
            get
            {
                if (!_loaded)
                {
                    _loaded = true;
                    foreach (var node in TargetNode.ChildNodesReadonly)
                    {
                        _children.Add(new DevSelectTreeNode(node));
                    }
                    foreach (var dev in TargetNode.ChildDevicesReadonly)
                    {
                        _children.Add(new DevSelectTreeDev(dev));
                    }
                }
                return _children;
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set("IsExpanded", ref _isExpanded, value); }
        }

        /// <summary>展开所有节点</summary>
        public void ExpandChildren()
        {
            IsExpanded = true;
            foreach (var node in Children.OfType<DevSelectTreeNode>())
            {
                node.ExpandChildren();
            }
        }

        /// <summary>收缩所有节点</summary>
        public void CollapseChildren()
        {
            IsExpanded = false;
            foreach (var node in Children.OfType<DevSelectTreeNode>())
            {
                node.CollapseChildren();
            }
        }
    }

    /// <summary>A device leaf of the tree.</summary>
    public class DevSelectTreeDev : ObservableObject
    {
        public DevSelectTreeDev(Device device)
        {
            TargetDevice = device;
        }

        public Device TargetDevice { get; private set; }

        public string ItemName { get { return TargetDevice.DeviceName; } }
    }
}
