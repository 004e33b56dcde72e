using System.Collections;

namespace Evlelia.Common.Utils.ListTree
{
    /// <summary>
    /// What a tree list shows: the children of an item (null = the top level) and whether it has any.
    /// RootNode is the tree's invisible root once a tree shows the model (null before).
    /// </summary>
    public interface ITreeModel
    {
        TreeNode RootNode { get; }

        IEnumerable GetChildren(object parent);

        bool HasChildren(object parent);
    }
}
