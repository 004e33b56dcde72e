/*
 * A user-defined script group: a folder under the custom scripts root. It takes only custom groups
 * and custom scripts, like the custom root; SetVisible and SetIsVisible work as in the other nodes.
 */
using System;
using System.Linq;
using Evlelia.Common.Model;

namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    /// <summary>
    /// AddNode and AddScript throw a plain Exception for any child that is not a custom group or
    /// custom script. The test is on runtime type, so subclasses of those classes are accepted too.
    /// </summary>
    public class GatherScriptNodeCustom : GatherScriptNodeBase
    {
        public GatherScriptNodeCustom(string name, GatherScriptNodeBase parent, string nodePath)
            : base(name, parent, nodePath)
        {
            // NodeDesc is built from the name once, so a later change to NodeName leaves the
            // description unchanged.
            NodeDesc = "自定义-节点-" + name;
            NodeType = ScriptNodeType.Custom;
            ChartType = CloudChartType.Custom;
        }

        public override void AddNode(GatherScriptNodeBase node)
        {
            if (node is GatherScriptNodeCustom)
            {
                base.AddNode(node);
            }
            else
            {
                throw new Exception();
            }
        }

        public override void AddScript(GatherScript.GatherScriptBase script)
        {
            if (script is GatherScript.GatherScriptCustom)
            {
                base.AddScript(script);
            }
            else
            {
                throw new Exception();
            }
        }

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

        public override bool SetIsVisible(string text)
        {
            // The inner Aggregate ORs the scripts and the outer one adds the subgroups, and the |
            // operator evaluates every child so each gets its own visibility. A group with no
            // matching script anywhere below it is hidden, and this method never changes
            // expansion.
            ShallVisible = ChildNodesReadonly.Aggregate(ChildScriptsReadonly.Aggregate(false, (current, script) => current | script.SetIsVisible(text)),
                (current, node) => current | node.SetIsVisible(text));
            return ShallVisible;
        }
    }
}
