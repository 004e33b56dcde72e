/*
 * Holds the built-in (frozen) branch of the tree. Each node takes only frozen nodes and frozen
 * scripts and throws for anything else. IsFirstLevel is derived once from the chart category.
 * SetVisible resets the subtree to shown, and SetIsVisible shows this node only when some script
 * or node below it matches the search text.
 */
using System;
using System.Linq;

namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    public class GatherScriptNodeCustomRoot : GatherScriptNodeBase
    {
        public GatherScriptNodeCustomRoot(string name, GatherScriptNodeBase parent, string nodePath)
            : base(name, parent, nodePath)
        {
            NodeDesc = "自定义脚本的根节点";
            NodeType = ScriptNodeType.CustomRoot;
            ChartType = Common.Model.CloudChartType.Custom;
        }

        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <param name="node"></param>
        public override void AddNode(GatherScriptNodeBase node)
        {
            //检查自定义根节点下只能挂自定义脚本节点
            if (node is GatherScriptNodeCustom)
            {
                base.AddNode(node);
            }
            else
            {
                // A null node also fails the is test and ends up here, so null is rejected just
                // like a wrong type.
                throw new Exception();
            }
        }

        /// <summary>
        /// 添加子脚本
        /// </summary>
        /// <param name="script"></param>
        public override void AddScript(GatherScript.GatherScriptBase script)
        {
            //检查自定义根节点下只能挂自定义脚本
            if (script is GatherScript.GatherScriptCustom)
            {
                base.AddScript(script);
            }
            else
            {
                // Null scripts fail the is test too and are rejected here.
                throw new Exception();
            }
        }

        /// <summary>
        /// 将所有的脚本和节点的IsVisible置为True
        /// </summary>
        public override void SetVisible()
        {
            ShallVisible = true;
            foreach (var script in ChildScriptsReadonly)
            {
                script.ShallVisible = true;
            }
            foreach (var node in ChildNodesReadonly)
            {
                node.SetVisible();
            }
        }

        /// <summary>
        /// 根据特性搜索指定语句，并设置IsVisibale
        /// </summary>
        /// <param name="text"></param>
        public override bool SetIsVisible(string text)
        {
            // The script fold starts from false, and its result seeds the node fold. Using |
            // instead of || means every child still runs its own SetIsVisible after a match, so
            // none keeps a stale state. For scripts CpuInfo and MemInfo with text mem, false |
            // false | true gives true.
            ShallVisible = ChildNodesReadonly.Aggregate(ChildScriptsReadonly.Aggregate(false, (current, script) => current | script.SetIsVisible(text)),
                (current, node) => current | node.SetIsVisible(text));
            return ShallVisible;
        }
    }
}
