/*
 * Renames a node and detaches a child node, raising PropertyChanged so bound views refresh.
 */
namespace Evlelia.Common.Model.DbMap
{
    public partial class Node
    {
        internal void Rename(string name)
        {
            NodeName = name;
            OnChanged("NodeName");
        }

        internal void RemoveChild(Node node)
        {
            // Only a node that was really in the list is detached and announced; any other is left
            // as it is.
            if (_childNodes.Remove(node))
            {
                node.ParentNode = null;
                OnChanged("ChildNodesReadonly");
            }
        }
    }
}
