/*
 * Builds a view-side mirror of the gather-script tree that carries selection, expansion and filter
 * visibility for the script selection tree. A root item wraps each level-one node. Each node item
 * recursively wraps its children, only in its constructor, so the item tree reflects the node
 * children at that moment. Expand, collapse, select and filter requests enter at the root and
 * recurse down through node items to script items. Flag changes go through MVVM Light's Set so
 * that bound views are notified.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Model.ScriptSelectTreeItem
{
    /// <summary>
    /// ShallVisible starts true, so every item shows until a filter runs.
    /// </summary>
    public class ScriptSelectTreeItemBase : ObservableObject
    {
        public CloudChartType ChartType { get; protected set; }

        private bool _isSeelcted;

        public bool ShallVisible
        {
            get { return _shallVisible; }
            // Set raises PropertyChanged only when the value actually changes.
            set { this.Set(() => ShallVisible, ref _shallVisible, value); }
        }

        private  bool _shallVisible = true;

        public bool IsSelected
        {
            get { return _isSeelcted; }
            set { this.Set(nameof(IsSelected), ref _isSeelcted, value); }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { this.Set(() => IsExpanded, ref _isExpanded, value); }
        }
    }

    public class ScriptSelectTreeItemNode : ScriptSelectTreeItemBase
    {
        public ScriptSelectTreeItemNode(GatherScriptNodeBase node)
        {
            TargetNode = node;
            // Node items copy the chart type of their node, while script and root items always use
            // Cloud.
            ChartType = TargetNode.ChartType;
            LoadChildren();
        }

        public GatherScriptNodeBase TargetNode { get; private set; }

        readonly ObservableCollection<ScriptSelectTreeItemBase> _children = new ObservableCollection<ScriptSelectTreeItemBase>();

        public ObservableCollection<ScriptSelectTreeItemBase> Children
        {
            get { return _children; }
        }

        private IEnumerable<ScriptSelectTreeItemNode> NodeChildren
        {
            // Re-filters Children on every access and returns a list copy, so recursion works on a
            // snapshot.
            get { return _children.Where(item => item is ScriptSelectTreeItemNode).Cast<ScriptSelectTreeItemNode>().ToList(); }
        }

        private IEnumerable<ScriptSelectTreeItemScript> ScriptChildren
        {
            get { return _children.Where(item => item is ScriptSelectTreeItemScript).Cast<ScriptSelectTreeItemScript>().ToList(); }
        }

        private void LoadChildren()
        {
            // A child is either a GatherScriptNodeBase or a script, and any other type fails the
            // cast below with InvalidCastException.
            foreach (ObservableObject child in TargetNode.ChildrenReadonly)
            {
                var nodechild = child as GatherScriptNodeBase;
                ScriptSelectTreeItemBase item;
                if (nodechild != null)
                {
                    // The recursion builds the whole subtree under this node at construction time.
                    item = new ScriptSelectTreeItemNode(nodechild);
                }
                else
                {
                    item = new ScriptSelectTreeItemScript((GatherScriptBase)child);
                }
                Children.Add(item);
            }
        }

        public void ExpandChildren()
        {
            IsExpanded = true;
            foreach (ScriptSelectTreeItemNode node in NodeChildren)
            {
                node.ExpandChildren();
            }
            this.IsExpanded = true;
        }

        public void CollapseChildren()
        {
            IsExpanded = false;
            foreach (ScriptSelectTreeItemNode node in NodeChildren)
            {
                node.CollapseChildren();
            }
            IsExpanded = false;
        }

        /// <summary>
        /// Searches the direct scripts first and then goes depth-first into child nodes. A match
        /// needs both ScriptName and ScriptDesc to be equal, and the first match wins. Each level
        /// on the way back up sets IsExpanded, so every ancestor of the found script opens. Other
        /// items that were already selected are not cleared.
        /// </summary>
        internal bool SetSelectedScript(GatherScriptBase script)
        {
            foreach (ScriptSelectTreeItemScript child in ScriptChildren)
            {
                if ((child.TargetScript.ScriptName == script.ScriptName) && (child.TargetScript.ScriptDesc == script.ScriptDesc))
                {
                    IsExpanded = true;
                    child.IsSelected = true;
                    return true;
                }
            }

            foreach (ScriptSelectTreeItemNode node in NodeChildren)
            {
                bool foundchild = node.SetSelectedScript(script);
                if (foundchild)
                {
                    IsExpanded = true;
                    return true;
                }
            }
            return false;
        }

        public void SetVisible()
        {
            ShallVisible = true;
            foreach (ScriptSelectTreeItemNode node in NodeChildren)
            {
                node.SetVisible();
            }
            foreach (ScriptSelectTreeItemScript script in ScriptChildren)
            {
                script.ShallVisible = true;
            }
        }

        /// <summary>
        /// Uses the non-short-circuit | so that every descendant gets its visibility recomputed
        /// even after an earlier match. A node stays visible only if some script beneath it
        /// matches. For example, with text "ping", scripts "Ping Test" and "Trace" become visible
        /// and hidden, and their node becomes visible and expanded. A node with no children becomes
        /// hidden.
        /// </summary>
        public bool SetIsVisilbe(string text)
        {
            ShallVisible = ScriptChildren.Aggregate(NodeChildren.Aggregate(false,
                                                                                         (current, node) =>
                                                                                         current | node.SetIsVisilbe(text)),
                                                                     (current, script) => (current | script.SetIsVisible(text)));
            if (ShallVisible)
            {
                IsExpanded = true;
            }
            return ShallVisible;
        }
    }

    public class ScriptSelectTreeItemRoot : ScriptSelectTreeItemBase
    {
        public ScriptSelectTreeItemRoot(GatherScriptNodeRoot root)
        {
            foreach (GatherScriptNodeBase node in root.ChildNodesReadonly)
            {
                LevelOneNodes.Add(new ScriptSelectTreeItemNode(node));
            }
            ChartType = CloudChartType.Cloud;
        }

        readonly ObservableCollection<ScriptSelectTreeItemNode> _levelOneNodes = new ObservableCollection<ScriptSelectTreeItemNode>();

        public ObservableCollection<ScriptSelectTreeItemNode> LevelOneNodes
        {
            get { return _levelOneNodes; }
        }

        public void ExpandChildren()
        {
            foreach (ScriptSelectTreeItemNode node in LevelOneNodes)
            {
                node.ExpandChildren();
            }
        }

        public void CollapseChildren()
        {
            foreach (ScriptSelectTreeItemNode node in LevelOneNodes)
            {
                node.CollapseChildren();
            }
        }

        public void SetSelectedScript(GatherScriptBase script)
        {
            // Any stops at the first level-one node that finds the script, so only one match is
            // selected, and its result is discarded.
            LevelOneNodes.Any(node => node.SetSelectedScript(script));
        }

        /// <summary>
        /// Clears a filter by making the root and every item beneath it visible again, without
        /// changing expansion.
        /// </summary>
        public void SetVisible()
        {
            ShallVisible = true;
            foreach (ScriptSelectTreeItemNode node in LevelOneNodes)
            {
                node.SetVisible();
            }
        }

        public bool SetIsVisible(string text)
        {
            // Follows the same rule as the node filter: the root shows if any level-one node has a
            // matching script.
            ShallVisible = LevelOneNodes.Aggregate(false, (current, node) => current | node.SetIsVisilbe(text));
            if (ShallVisible)
            {
                IsExpanded = true;
            }
            return ShallVisible;
        }
    }

    public class ScriptSelectTreeItemScript : ScriptSelectTreeItemBase
    {
        public ScriptSelectTreeItemScript(GatherScriptBase script)
        {
            TargetScript = script;
            ChartType = CloudChartType.Cloud;
        }

        public GatherScriptBase TargetScript { get; private set; }

        public bool SetIsVisible(string text)
        {
            // A case-insensitive substring test, so empty text matches every script and a null
            // text throws NullReferenceException.
            ShallVisible = TargetScript.ScriptName.ToLower().Contains(text.ToLower());
            return ShallVisible;
        }
    }
}
