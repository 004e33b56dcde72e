using System.Windows.Controls;
using Evlelia.Common.Utils.ListTree;

namespace Evlelia.Common.Utils.MouseManager
{
    /// <summary>A row of a tree list: its DataContext is the TreeNode it shows.</summary>
    public class TreeListItem : ListViewItem
    {
        public TreeNode Node
        {
            get { return DataContext as TreeNode; }
        }
    }
}
