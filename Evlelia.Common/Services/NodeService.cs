/*
 * INodeService: loads the area tree from the local database once per data folder; every instance
 * sees the same tree, which PlatDataService keeps in step with the database.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.SQLite;
using System.Linq;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Common.Services
{
    /// <summary>
    /// Exported through MEF. The tree is held in static fields, so every instance shares one tree.
    /// </summary>
    [Export(typeof(INodeService))]
    public class NodeService : INodeService
    {
        /// <summary>
        /// Guards the lazy load, so two threads that first read GlobalNode at the same moment load
        /// the tree only once.
        /// </summary>
        private static readonly object TreeLock = new object();
        private static Node _root;
        private static string _rootFolder;

        public Node GlobalNode
        {
            get
            {
                lock (TreeLock)
                {
                    // Reloads whenever PlatDatabase.DataFolder differs from the folder of the last
                    // load. After the data folder is changed, the next read gives that folder's
                    // tree and the old tree object is dropped.
                    if (_root == null || _rootFolder != PlatDatabase.DataFolder)
                    {
                        _rootFolder = PlatDatabase.DataFolder;
                        // LoadTree gives null when the database has no Global node; _root then
                        // stays null and each later read loads again.
                        _root = PlatDatabase.LoadTree();
                    }
                    return _root;
                }
            }
        }

        public Node DefaultAreaNode
        {
            // The area with the lowest id under the root, which is the first one inserted; null
            // when there are no areas.
            get { return GlobalNode.ChildNodesReadonly.Where(n => n.NodeType == NodeType.Area).OrderBy(n => n.NodeId).FirstOrDefault(); }
        }
    

        /// <summary>
        /// The row is written first and the in-memory tree is changed only after that, so a failed
        /// insert leaves the tree as it was.
        /// </summary>
        public Node AddArea(string name)
        {
            ValidateAreaName(name);
            Node global = GlobalNode;
            // One timestamp serves both the stored ModifyTime and the new Node.
            DateTime now = DateTime.Now;
            long id;
            using (SQLiteConnection conn = PlatDatabase.Open())
            {
                using (SQLiteCommand cmd = PlatDatabase.Command(conn,
                    "INSERT INTO Node (ParentID, NodeName, NodeType, ModifyTime) VALUES (@parent, @name, @type, @time)",
                    "@parent", global.NodeId, "@name", name, "@type", (short)NodeType.Area, "@time", PlatDatabase.ToDbTime(now)))
                {
                    cmd.ExecuteNonQuery();
                }
                // Read before the connection is disposed, because LastInsertRowId belongs to this
                // connection.
                id = conn.LastInsertRowId;
            }
            var area = new Node(id, name, NodeType.Area, now);
            global.AddChild(area);
            Messenger.Default.Send(new UpdateNodeChildrenMessage(global));
            return area;
        }

        public void RenameArea(Node area, string name)
        {
            ValidateAreaName(name);
            using (SQLiteConnection conn = PlatDatabase.Open())
            using (SQLiteCommand cmd = PlatDatabase.Command(conn, "UPDATE Node SET NodeName = @name, ModifyTime = @time WHERE NodeID = @id",
                "@name", name, "@time", PlatDatabase.ToDbTime(DateTime.Now), "@id", area.NodeId))
            {
                cmd.ExecuteNonQuery();
            }
            // The in-memory node changes only after the UPDATE has run.
            area.Rename(name);
            // Only the parent's children are announced; a node without a parent has nothing to
            // announce.
            if (area.ParentNode != null)
            {
                Messenger.Default.Send(new UpdateNodeChildrenMessage(area.ParentNode));
            }
        }

        /// <summary>A blank area name is refused with the device manager's error message (as a blank device name is).</summary>
        private static void ValidateAreaName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateAreaNameInvalid);
            }
        }

        public void DeleteArea(Node area)
        {
            using (SQLiteConnection conn = PlatDatabase.Open())
            using (SQLiteTransaction tx = conn.BeginTransaction())
            {
                // ToList takes the subtree before any row is deleted. For each node its Device
                // rows go before its Node row, and every delete runs in one transaction.
                foreach (Node n in area.SelfAndDescendants().ToList())
                {
                    using (SQLiteCommand cmd = PlatDatabase.Command(conn, "DELETE FROM Device WHERE NodeID = @id", "@id", n.NodeId))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    using (SQLiteCommand cmd = PlatDatabase.Command(conn, "DELETE FROM Node WHERE NodeID = @id", "@id", n.NodeId))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                // If any delete throws before Commit, the transaction is rolled back when it is
                // disposed, and the tree is left unchanged.
                tx.Commit();
            }
            Node parent = area.ParentNode;
            if (parent != null)
            {
                // Detaching the area also takes its descendants out of the tree, since they hang
                // below it.
                parent.RemoveChild(area);
                Messenger.Default.Send(new UpdateNodeChildrenMessage(parent));
            }
        }
    }
}
