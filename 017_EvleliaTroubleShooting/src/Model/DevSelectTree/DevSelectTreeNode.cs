/*
 * An area node of the device-selection tree. Its children (sub-areas, then devices) are loaded the
 * first time it is expanded or its Children are read; SetSelectedDevice expands the path to a device
 * and selects it; UpdateVisibility shows a node when something below it matches the search text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.TroubleShooting.Model.DevSelectTree
{
    /// <summary>
    /// Children are built lazily: until the node is expanded or Children is read, _children holds
    /// only the shared DummyChild, so the node reports one child without touching TargetNode's
    /// lists. Both entry points swap that placeholder for the real items exactly once.
    /// </summary>
    public class DevSelectTreeNode : DevSelectTreeBase
    {
        /// <summary>
        /// A single instance is shared by every node, and HasChildrenNotLoaded recognises the
        /// unloaded state by reference to it, so it is never a real child.
        /// </summary>
        private static readonly DevSelectTreeBase DummyChild = new DevSelectTreeBase();

        public DevSelectTreeNode(Node node)
        {
            _children.Add(DummyChild);
            ItemType = DevSelectTreeType.Node;
            ItemName = node.NodeName;
            TargetNode = node;
        }

        public Node TargetNode { get; private set; }

        /// <summary>
        /// After loading this stays false, even for an area with no sub-areas or devices (count 0),
        /// so LoadChildren never runs twice for one node.
        /// </summary>
        private bool HasChildrenNotLoaded
        {
            get { return _children.Count == 1 && _children[0] == DummyChild; }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Setting the same value again neither notifies nor reloads.
                if (_isExpanded == value) return;
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
                // Loading follows the notification, and collapsing never unloads, so items built
                // once keep their selection and visibility.
                if (_isExpanded && HasChildrenNotLoaded)
                {
                    _children.RemoveAt(0);
                    LoadChildren();
                }
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }

        private readonly ObservableCollection<DevSelectTreeBase> _children = new ObservableCollection<DevSelectTreeBase>();
        public ObservableCollection<DevSelectTreeBase> Children
        {
            get
            {
                // NodeChildren and DevChildren both read Children, so they load this level without
                // expanding the node. Search and selection walks therefore build the subtree as
                // they go.
                if (HasChildrenNotLoaded)
                {
                    _children.Clear();
                    LoadChildren();
                }
                return _children;
            }
        }

        private IEnumerable<DevSelectTreeNode> NodeChildren
        {
            // The ItemType tag set in each item's constructor decides the cast, not a runtime type
            // test.
            get { return Children.Where(item => item.ItemType == DevSelectTreeType.Node).Cast<DevSelectTreeNode>(); }
        }

        private IEnumerable<DevSelectTreeDev> DevChildren
        {
            get { return Children.Where(item => item.ItemType == DevSelectTreeType.Device).Cast<DevSelectTreeDev>(); }
        }

        private void LoadChildren()
        {
            foreach (var node in TargetNode.ChildNodesReadonly)
            {
                _children.Add(new DevSelectTreeNode(node));
            }
            foreach (var dev in TargetNode.ChildDevicesReadonly)
            {
                _children.Add(new DevSelectTreeDev(dev));
            }
        }

        public void ExpandChildren()
        {
            IsExpanded = true;
            foreach (var node in NodeChildren.ToList())
            {
                node.ExpandChildren();
            }
        }

        public void CollapseChildren()
        {
            IsExpanded = false;
            foreach (var node in NodeChildren.ToList())
            {
                node.CollapseChildren();
            }
        }

        /// <summary>
        /// The walk is depth-first: this node's devices are checked before its sub-areas, and the
        /// first match stops it. Example, called on A for A &gt; B &gt; device d: B finds d,
        /// expands itself and selects d; A then sets B expanded and returns true. A expands itself
        /// only when d is its direct device. Devices are compared with ==.
        /// </summary>
        public bool SetSelectedDevice(Device device)
        {
            foreach (var dev in DevChildren)
            {
                if (dev.TargetDevice == device)
                {
                    IsExpanded = true;
                    dev.IsSelected = true;
                    return true;
                }
            }
            foreach (var node in NodeChildren)
            {
                if (node.SetSelectedDevice(device))
                {
                    node.IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets a search on this subtree and leaves expansion as it is.
        /// </summary>
        public void SetRecurVisibility()
        {
            ShallVisible = true;
            foreach (var dev in DevChildren)
            {
                dev.ShallVisible = true;
            }
            foreach (var node in NodeChildren)
            {
                node.SetRecurVisibility();
            }
        }

        public bool UpdateVisibility(string text)
        {
            // The seed is the OR over this node's devices, then sub-areas are ORed in. Using |
            // rather than || runs every child, so each sets its own ShallVisible. The area's own
            // name is never tested. Example: empty text matches every device, so every area with a
            // device anywhere below it is shown, expanded and loaded.
            ShallVisible = NodeChildren.Aggregate(DevChildren.Aggregate(false, (current, dev) => current | dev.UpdateVisibility(text)),
                (current, node) => current | node.UpdateVisibility(text));
            if (ShallVisible)
            {
                IsExpanded = true;
            }
            return ShallVisible;
        }
    }
}
