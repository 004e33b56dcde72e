/*
 * Base of the script tree's nodes (root, custom root, custom group, built-in group): a node holds
 * child nodes and scripts; ChildrenReadonly lists both in the order they were added (the trees show
 * it), ChildNodesReadonly and ChildScriptsReadonly each kind alone. Subclasses fix NodeType and
 * ChartType and decide which children they accept (AddNode/AddScript overrides) and how a search
 * sets ShallVisible.
 */
using System.Collections.ObjectModel;
using Evlelia.Common.Model;
using Evlelia.TroubleShooting.Model.GatherScript;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    /// <summary>
    /// Every child is stored twice, once in its kind-specific list and once in the combined
    /// _children list. Only AddNode, AddScript, deleteNode and deleteScript touch these lists, and
    /// each updates both, so the read-only views stay consistent.
    /// </summary>
    public abstract class GatherScriptNodeBase : ObservableObject
    {
        private readonly ObservableCollection<GatherScriptNodeBase> _childNodes = new ObservableCollection<GatherScriptNodeBase>();
        private readonly ObservableCollection<GatherScriptBase> _childScripts = new ObservableCollection<GatherScriptBase>();
        /// <summary>
        /// The combined list is typed ObservableObject so it can hold nodes and scripts together in
        /// insertion order across both kinds.
        /// </summary>
        private readonly ObservableCollection<ObservableObject> _children = new ObservableCollection<ObservableObject>();
        private string _nodeName = string.Empty;
        private string _nodeDesc = string.Empty;
        /// <summary>
        /// Nodes start visible, so a tree shows everything until a search runs.
        /// </summary>
        private bool _shallVisible = true;

        /// <summary>
        /// The read-only wrappers are created once over the private lists and follow their later
        /// changes, so callers can keep a reference to them.
        /// </summary>
        protected GatherScriptNodeBase()
        {
            ChildNodesReadonly = new ReadOnlyObservableCollection<GatherScriptNodeBase>(_childNodes);
            ChildScriptsReadonly = new ReadOnlyObservableCollection<GatherScriptBase>(_childScripts);
            ChildrenReadonly = new ReadOnlyObservableCollection<ObservableObject>(_children);
        }

        /// <summary>
        /// Chaining to this() makes the wrappers exist before any property is set. NodeType and
        /// ChartType stay at their defaults until a subclass constructor assigns them.
        /// </summary>
        protected GatherScriptNodeBase(string name, GatherScriptNodeBase parent, string nodePath)
            : this()
        {
            NodeName = name;
            ParentNode = parent;
            NodePath = nodePath;
        }

        /// <summary>节点名称（目录名或分类名）</summary>
        public string NodeName
        {
            get { return _nodeName; }
            set { Set(() => NodeName, ref _nodeName, value); }
        }

        /// <summary>节点描述</summary>
        public string NodeDesc
        {
            get { return _nodeDesc; }
            set { Set(() => NodeDesc, ref _nodeDesc, value); }
        }

        /// <summary>自定义节点：磁盘目录；固化节点：资源名前缀</summary>
        public string NodePath { get; protected set; }

        /// <summary>
        /// This is null for a node built with the parameterless constructor; the other constructor
        /// stores whatever parent it receives, null included.
        /// </summary>
        public GatherScriptNodeBase ParentNode { get; protected set; }

        public ScriptNodeType NodeType { get; protected set; }

        public CloudChartType ChartType { get; protected set; }

        /// <summary>节点是否为显示状态（搜索结果）</summary>
        public bool ShallVisible
        {
            get { return _shallVisible; }
            set { Set(() => ShallVisible, ref _shallVisible, value); }
        }

        public ReadOnlyObservableCollection<GatherScriptNodeBase> ChildNodesReadonly { get; private set; }

        public ReadOnlyObservableCollection<GatherScriptBase> ChildScriptsReadonly { get; private set; }

        /// <summary>子节点和子脚本，按添加顺序</summary>
        public ReadOnlyObservableCollection<ObservableObject> ChildrenReadonly { get; private set; }

        /// <summary>添加子节点</summary>
        public virtual void AddNode(GatherScriptNodeBase node)
        {
            // Virtual so a subclass can reject a child before it reaches either list; an override
            // that calls base keeps both lists updated together.
            _childNodes.Add(node);
            _children.Add(node);
        }

        /// <summary>添加子脚本</summary>
        public virtual void AddScript(GatherScriptBase script)
        {
            _childScripts.Add(script);
            _children.Add(script);
        }

        /// <summary>删除子节点</summary>
        public void deleteNode(GatherScriptNodeBase node)
        {
            // Removing a child that is absent changes neither list, and with duplicates only the
            // first occurrence leaves each list. Deletion is not virtual, so the subclass type
            // checks do not apply here.
            _childNodes.Remove(node);
            _children.Remove(node);
        }

        /// <summary>删除子脚本</summary>
        public void deleteScript(GatherScriptBase script)
        {
            _childScripts.Remove(script);
            _children.Remove(script);
        }

        /// <summary>将节点及其下所有脚本和节点置为显示</summary>
        public abstract void SetVisible();

        /// <summary>根据搜索文字设置显示状态，返回本节点是否显示</summary>
        public abstract bool SetIsVisible(string text);
    }
}
