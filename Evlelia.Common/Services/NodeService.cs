/*
 * INodeService: loads the area tree from the local database once per data folder; every instance
 * sees the same tree, which PlatDataService keeps in step with the database.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Services.Inerfaces;

namespace Evlelia.Common.Services
{
    [Export(typeof(INodeService))]
    public class NodeService : INodeService
    {
        private static readonly object TreeLock = new object();
        private static Node _root;
        private static string _rootFolder;

        public Node GlobalNode
        {
            get
            {
                lock (TreeLock)
                {
                    if (_root == null || _rootFolder != PlatDatabase.DataFolder)
                    {
                        _rootFolder = PlatDatabase.DataFolder;
                        _root = PlatDatabase.LoadTree();
                    }
                    return _root;
                }
            }
        }

        public Node DefaultAreaNode
        {
            get { return GlobalNode.ChildNodesReadonly.Where(n => n.NodeType == NodeType.Area).OrderBy(n => n.NodeId).FirstOrDefault(); }
        }
    }
}
