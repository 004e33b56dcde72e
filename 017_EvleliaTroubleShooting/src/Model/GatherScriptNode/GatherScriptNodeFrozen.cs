/*
 * Holds the user-defined branch of the script tree. This root accepts only custom nodes and custom
 * scripts, and throws a plain Exception for any other type. SetVisible marks the whole branch as
 * shown. SetIsVisible has every script and child node test the search text, and shows this root
 * only when at least one of them matched.
 */
using System;
using System.Linq;
using Evlelia.Common.Model;

namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    public class GatherScriptNodeFrozen : GatherScriptNodeBase
    {
        public GatherScriptNodeFrozen(string name, GatherScriptNodeBase parent, CloudChartType category, string nodePath)
            : base(name, parent, nodePath)
        {
            ChartType = category;
            // ChartType is an enum, so the concatenation appends its name. It must be assigned
            // before this line, because the line reads it.
            NodeDesc = "固化-节点-" + name + ChartType;
            NodeType = ScriptNodeType.Frozen;
            // Only categories other than the three overview kinds count as first level. For an
            // overview category the flag keeps its default of false.
            if (category != CloudChartType.OverView && category != CloudChartType.UnitAppMemOverView && category != CloudChartType.AppMemOverView)
            {
                IsFirstLevel = true;
            }
        }
        private bool _isFirstLevel;
        public bool IsFirstLevel
        {
            get
            {
                return _isFirstLevel;
            }
            // The setter is internal and goes through Set, so bound views are notified only when
            // the flag actually changes.
            internal set
            {
                Set(() => IsFirstLevel, ref _isFirstLevel, value);
            }
        }
        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <param name="node"></param>
        public override void AddNode(GatherScriptNodeBase node)
        {
            //检查固化根节点下只能挂已脚本节点
            if (node is GatherScriptNodeFrozen)
            {
                base.AddNode(node);
            }
            else
            {
                // Any non-frozen node throws here, and so does a null one, because is returns
                // false for null.
                throw new Exception();
            }
        }

        /// <summary>
        /// 添加子脚本
        /// </summary>
        /// <param name="script"></param>
        public override void AddScript(GatherScript.GatherScriptBase script)
        {
            //检查固化根节点下只能挂已脚本
            if (script is GatherScript.GatherScriptFrozen)
            {
                base.AddScript(script);
            }
            else
            {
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
                // Scripts are only flagged here, not searched. Their own SetIsVisible is the
                // method that recomputes them from text.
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
            // Every child is visited because | does not short-circuit. Each script and node
            // updates its own ShallVisible, and this node is shown if any of them returned true.
            ShallVisible = ChildNodesReadonly.Aggregate(ChildScriptsReadonly.Aggregate(false, (current, script) => current | script.SetIsVisible(text)),
                (current, node) => current | node.SetIsVisible(text));
            return ShallVisible;
        }
    }
}
