/*
 * Is the top of the whole tree, with chart type OverView. It never accepts a script directly:
 * AddScript always throws, and AddNode is inherited unchanged. SetVisible shows the root and
 * resets each child node. SetIsVisible folds the match results of all scripts and child nodes into
 * the root's own visibility.
 */
using System;
using System.Linq;

namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    public class GatherScriptNodeRoot : GatherScriptNodeBase
    {
        public GatherScriptNodeRoot()
        {
            NodeType = ScriptNodeType.Root;
            ChartType = Common.Model.CloudChartType.OverView;
        }

        /// <summary>
        /// 挂自定义脚本在根节点下，系统应该产生异常
        /// </summary>
        /// <param name="script"></param>
        public override void AddScript(GatherScript.GatherScriptBase script)
        {
            // Every call throws, whatever the argument, so scripts must go under a child node
            // instead.
            throw new Exception();
        }

        /// <summary>
        /// 将所有的脚本和节点的IsVisible置为True
        /// </summary>
        public override void SetVisible()
        {
            ShallVisible = true;
            // Only child nodes are reset here. Each child resets its own scripts in its SetVisible
            // override.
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
            // Uses the same fold as the other node types. Because of |, every child is searched
            // and updated, and the root stays visible only if something below it matched.
            ShallVisible = ChildNodesReadonly.Aggregate(ChildScriptsReadonly.Aggregate(false, (current, script) => current | script.SetIsVisible(text)),
                (current, node) => current | node.SetIsVisible(text));
            return ShallVisible;
        }
    }
}
