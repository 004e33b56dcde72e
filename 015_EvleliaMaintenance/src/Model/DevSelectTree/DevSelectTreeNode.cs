/*
 * A lazily loaded tree node that wraps a Node and exposes its child nodes and devices for a
 * check-box tree. Until it is expanded, or until Children is read, the child list holds one shared
 * placeholder. The first of those two events swaps the placeholder for real DevSelectTreeNode and
 * DevSelectTreeDev items built from TargetNode. Check state flows downward: new children copy the
 * parent's IsChecked, and changing IsChecked pushes the value into children already loaded. The
 * recursive helpers (expand, collapse, check, search, filter) all walk the tree through Children,
 * so calling them loads every level they reach.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model.DevSelectTree
{
    public class DevSelectTreeNode : DevSelectTreeBase
    {
        #region construct
        //dummy node              
        private static readonly DevSelectTreeBase DummyChild = new DevSelectTreeBase();
        public DevSelectTreeNode(Node node)
            : this()
        {
            ItemType = DevSelectTreeType.Node;
            ItemName = node.NodeName;
            TargetNode = node;
        }
        public DevSelectTreeNode(Node node, Boolean isCheckedPara)
            : this(node)
        {
            IsChecked = isCheckedPara;
        }
        /// <summary>
        /// Every public constructor chains here, so each new node starts in the unloaded state with
        /// exactly one child, the placeholder.
        /// </summary>
        private DevSelectTreeNode()
        {
            _children.Add(DummyChild);
        }

        #endregion

        #region property        

        public Node TargetNode { get; private set; }

        //容器中没有或者加载了dummy
        private Boolean HasChildrenNotLoaded
        {
            // True only while the placeholder is the sole child; this is the trigger condition
            // both for expanding and for reading Children.
            get { return _children.Count == 1 && _children[0] == DummyChild; }
        }

        /// <summary>
        /// False both for an unloaded node and for a loaded node with no children, so check changes
        /// propagate only to real, already built children.
        /// </summary>
        private Boolean HasChildren
        {
            get
            {
                if (_children.Count == 1 && _children[0] == DummyChild)
                {
                    return false;
                }
                if (_children.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        private Boolean _isExpanded;
        /// <summary>
        /// Collapsing never unloads: children stay built once loaded. Because the setter returns
        /// early on an equal value, setting true twice loads at most once.
        /// </summary>
        public Boolean IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }

                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);

                // RemoveAt(0) drops the placeholder before loading, so the real children are not
                // mixed with it.
                if (_isExpanded && HasChildrenNotLoaded)
                {
                    _children.RemoveAt(0);
                    LoadChildren();
                }
            }
        }

        private Boolean _isChecked;
        public Boolean IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
                // The new value is passed down whichever way it changed. Unloaded children are
                // left alone; they copy this node's IsChecked when they are later built.
                if (HasChildren)
                {
                    if (_isChecked)
                    {
                        SetChildrenChecked(_isChecked);
                    }
                    else
                    {
                        SetChildrenChecked(_isChecked);
                    }
                }
            }
        }

        //选中属性无需设为虚的属性。
        private Boolean _isSelected;
        public Boolean IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }

        //Node
        private readonly ObservableCollection<DevSelectTreeBase> _children = new ObservableCollection<DevSelectTreeBase>();
        /// <summary>
        /// Any read, including one from a UI binding, loads the children on first access. Callers
        /// therefore never see the placeholder through this property.
        /// </summary>
        public ObservableCollection<DevSelectTreeBase> Children
        {
            get
            {
                if (HasChildrenNotLoaded)
                {
                    _children.Clear();
                    LoadChildren();
                }
                return _children;
            }
        }

        /// <summary>
        /// Both filters read Children, so enumerating them also forces loading; they cast by
        /// ItemType and rely on it matching the concrete class.
        /// </summary>
        private IEnumerable<DevSelectTreeNode> NodeChildren
        {
            get { return Children.Where(item => item.ItemType == DevSelectTreeType.Node).Cast<DevSelectTreeNode>(); }
        }
        private IEnumerable<DevSelectTreeDev> DevChildren
        {
            get { return Children.Where(item => item.ItemType == DevSelectTreeType.Device).Cast<DevSelectTreeDev>(); }
        }

        #endregion

        #region function

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadChildren()
        {
            // Child nodes are added before devices, and every new child starts with this node's
            // current IsChecked value. For example, loading a checked node with two sub-nodes and
            // one device yields three checked items.
            foreach (var node in TargetNode.ChildNodesReadonly)
            {
                _children.Add(new DevSelectTreeNode(node, IsChecked));
            }
            foreach (var dev in TargetNode.ChildDevicesReadonly)
            {
                _children.Add(new DevSelectTreeDev(dev) { IsChecked = IsChecked });
            }
        }

        /// <summary>
        /// 设置下级节点的Check状态
        /// </summary>
        private void SetChildrenChecked(Boolean isCheckedPara)
        {
            // Children are found by display name, not by reference. Sub-nodes match on NodeName
            // and devices on CompositeName, and the first child with an equal ItemName is the one
            // updated.
            foreach (var node in TargetNode.ChildNodesReadonly)
            {
                var thisTemp = node;

                var tempNode = _children.FirstOrDefault(child => child.ItemName == thisTemp.NodeName);
                if (tempNode != null)
                {
                    ((DevSelectTreeNode)tempNode).IsChecked = isCheckedPara;
                }
            }
            foreach (var device in TargetNode.ChildDevicesReadonly)
            {
                var thisTemp = device;

                var tempDev = _children.FirstOrDefault(child => child.ItemName == thisTemp.CompositeName);
                if (tempDev != null)
                {
                    ((DevSelectTreeDev)tempDev).IsChecked = isCheckedPara;
                }
            }
        }

        /// <summary>
        /// 展开所有节点
        /// </summary>
        public void ExpandChildren()
        {
            // Expanding first loads this level, and the recursion then loads and expands each
            // sub-node, so the whole subtree gets built.
            IsExpanded = true;
            foreach (var node in Children.Where(child => child.ItemType == DevSelectTreeType.Node))
            {
                ((DevSelectTreeNode)node).ExpandChildren();
            }
            IsExpanded = true;
        }

        /// <summary>
        /// 收缩所有节点
        /// </summary>
        public void CollapseChildren()
        {
            IsExpanded = false;
            // Reading Children here loads any level not yet built, so collapsing also builds the
            // whole subtree before marking every node collapsed.
            foreach (var node in Children.Where(child => child.ItemType == DevSelectTreeType.Node))
            {
                ((DevSelectTreeNode)node).CollapseChildren();
            }
            IsExpanded = false;
        }

        /// <summary>
        /// 设定所有子节点选中
        /// </summary>
        public void SetChildrenChecked()
        {
            // Setting IsChecked cascades only into children that are already loaded. The loop that
            // follows loads every level and checks each device explicitly.
            IsChecked = true;
            foreach (var child in Children)
            {
                if (child.ItemType == DevSelectTreeType.Node)
                {
                    ((DevSelectTreeNode)child).SetChildrenChecked();
                }
                else
                {
                    ((DevSelectTreeDev)child).IsChecked = true;
                }
            }
            IsChecked = true;
        }

        /// <summary>
        /// 设置所有子节点不选中
        /// </summary>
        public void SetChildrenUnChecked()
        {
            // Mirrors SetChildrenChecked(): it clears this node, then walks and loads every level,
            // clearing each sub-node and device.
            IsChecked = false;
            foreach (var child in Children)
            {
                if (child.ItemType == DevSelectTreeType.Node)
                {
                    ((DevSelectTreeNode)child).SetChildrenUnChecked();
                }
                else
                {
                    ((DevSelectTreeDev)child).IsChecked = false;
                }
            }
            IsChecked = false;
        }

        /// <summary>
        /// 获取选中的子设备
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DevSelectTreeDev> GetCheckedDevChildren()
        {
            // The recursive collection includes checked nodes and devices at every depth but not
            // this node itself; only the devices are kept here.
            var result = new ObservableCollection<DevSelectTreeDev>();
            ObservableCollection<DevSelectTreeBase> temp = CheckedItemsIgnoreRelation();
            foreach (DevSelectTreeBase item in temp)
            {
                if (item.ItemType == DevSelectTreeType.Device)
                {
                    var dev = (DevSelectTreeDev)item;
                    if (dev.IsChecked)
                    {
                        result.Add(dev);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 无关系获取选中的项目
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<DevSelectTreeBase> CheckedItemsIgnoreRelation()
        {
            return GetCheckedItemsIgnoreRelation(Children);
        }
        /// <summary>
        /// Depth-first: a checked node is added before its own descendants. An unchecked node is
        /// still searched, so checked devices under unchecked parents are still found.
        /// </summary>
        private ObservableCollection<DevSelectTreeBase> GetCheckedItemsIgnoreRelation(ObservableCollection<DevSelectTreeBase> list)
        {
            var result = new ObservableCollection<DevSelectTreeBase>();
            foreach (var item in list)
            {
                if (item.ItemType == DevSelectTreeType.Node)
                {
                    //本级
                    if (((DevSelectTreeNode)item).IsChecked)
                    {
                        result.Add(item);
                    }
                    //递归
                    foreach (var rec in GetCheckedItemsIgnoreRelation(((DevSelectTreeNode)item).Children))
                    {
                        result.Add(rec);
                    }
                }
                else
                {
                    //本级
                    var dev = (DevSelectTreeDev)item;
                    if (dev.IsChecked)
                    {
                        result.Add(dev);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 设置选中的设备
        /// </summary>
        public Boolean SetSelectedDevice(Device device)
        {
            // Direct devices are searched before any sub-node, and the first match wins. On a
            // match this node expands; sub-nodes that return true are expanded by their parent, so
            // the path down to the device opens while the node where the search began is expanded
            // only if the device is its direct child.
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
                    // The sub-node has already expanded itself if the device was its direct child;
                    // this line also covers matches found deeper down.
                    node.IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置选择的设备
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public Boolean SetCheckedDevice(Device device)
        {
            // Same search and expansion order as SetSelectedDevice, but the found device is also
            // checked. Ancestors' IsChecked values are not changed.
            foreach (var dev in DevChildren)
            {
                if (dev.TargetDevice == device)
                {
                    IsExpanded = true;
                    dev.IsSelected = true;
                    dev.IsChecked = true;
                    return true;
                }
            }

            foreach (var node in NodeChildren)
            {
                if (node.SetCheckedDevice(device))
                {
                    node.IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置Visibility
        /// </summary>
        public void SetRecurVisibility()
        {
            //设置自身和子项目Visible
            ShallVisible = true;
            // Marks this node and every descendant visible, loading each level on the way; this
            // undoes any filtering done by UpdateVisibility.
            foreach (var dev in DevChildren)
            {
                dev.ShallVisible = true;
            }
            foreach (var node in NodeChildren)
            {
                node.SetRecurVisibility();
            }
        }

        /// <summary>
        /// 刷新状态
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public Boolean UpdateVisibility(String text)
        {
            // The non-short-circuit | means every child is visited and updates its own
            // ShallVisible even after a match is found. This node is visible only if some child
            // device or sub-node reports true, and its own name is not tested here. For example,
            // with devices returning false and true and a sub-node returning false, the result is
            // false|true|false, which is true; a node with no children becomes hidden.
            ShallVisible = NodeChildren.Aggregate(DevChildren.Aggregate(false, (current, dev) => current | dev.UpdateVisibility(text)),
                (current, node) => current | node.UpdateVisibility(text));

            if (ShallVisible)
            {
                // Visible nodes are expanded so that matching items below them are shown; hidden
                // nodes keep their current expansion state.
                IsExpanded = true;
            }
            return ShallVisible;
        }

        #endregion
    }
}
