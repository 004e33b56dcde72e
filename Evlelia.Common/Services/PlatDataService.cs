/*
 * IPlatDataService: writes a dialog's device batch to the local database in one transaction,
 * then brings the loaded tree in step (the device object under the node) and announces the
 * changed node with UpdateNodeChildrenMessage.
 */
using System.ComponentModel.Composition;
using System.Data.SQLite;
using System.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Common.Services
{
    /// <summary>
    /// Keeps no state of its own. The tree it changes is made of the nodes passed in by the caller.
    /// </summary>
    [Export(typeof(IPlatDataService))]
    public class PlatDataService : IPlatDataService
    {
        public void AddDeviceBatch(Node parentNode, AddUpdateItemBatch batch)
        {
            // The tree receives a fresh Device filled from the stored row, not the batch's own
            // object.
            var device = new Device();
            using (SQLiteConnection conn = PlatDatabase.Open())
            {
                using (SQLiteTransaction tx = conn.BeginTransaction())
                {
                    // deviceId 0 makes WriteDevice insert a row. The new id and the node id are
                    // written back into the batch's device, so the caller sees both.
                    batch.Device.DeviceID = PlatDatabase.WriteDevice(conn, batch, parentNode.NodeId, 0);
                    batch.Device.NodeID = parentNode.NodeId;
                    tx.Commit();
                }
                // Read after the commit, on the same connection, so the tree's copy holds exactly
                // what was stored, including the ModifyTime that WriteDevice set.
                PlatDatabase.ReadDevice(conn, batch.Device.DeviceID, device);
            }
            parentNode.AddDevice(device);
            Messenger.Default.Send(new UpdateNodeChildrenMessage(parentNode));
        }

        public void UpdateDeviceBatch(Node parentNode, AddUpdateItemBatch batch, Node curAreaNode)
        {
            long deviceId = batch.Device.DeviceID;
            // Reuses the device object already under parentNode, so anything bound to it sees the
            // new values. When the device is not found there, a new object is filled and then
            // attached.
            Device device = parentNode.ChildDevicesReadonly.FirstOrDefault(d => d.DeviceId == deviceId) ?? new Device();
            using (SQLiteConnection conn = PlatDatabase.Open())
            {
                using (SQLiteTransaction tx = conn.BeginTransaction())
                {
                    PlatDatabase.WriteDevice(conn, batch, parentNode.NodeId, deviceId);
                    tx.Commit();
                }
                PlatDatabase.ReadDevice(conn, deviceId, device);
            }
            // A device found under parentNode already has a parent, so only a newly created object
            // is attached.
            if (device.ParentNode == null)
            {
                parentNode.AddDevice(device);
            }
            Messenger.Default.Send(new UpdateNodeChildrenMessage(parentNode));
            // curAreaNode gets its own refresh only when it is a different node from parentNode.
            if (curAreaNode != null && curAreaNode != parentNode)
            {
                Messenger.Default.Send(new UpdateNodeChildrenMessage(curAreaNode));
            }
        }

        public void DeleteDevice(Device device)
        {
            using (SQLiteConnection conn = PlatDatabase.Open())
            using (SQLiteCommand cmd = PlatDatabase.Command(conn, "DELETE FROM Device WHERE DeviceID = @id", "@id", device.DeviceID))
            {
                cmd.ExecuteNonQuery();
            }
            // The tree is changed only after the row is deleted. A device without a parent is only
            // removed from the database.
            Node parent = device.ParentNode;
            if (parent != null)
            {
                parent.RemoveDevice(device);
                Messenger.Default.Send(new UpdateNodeChildrenMessage(parent));
            }
        }
    }
}
