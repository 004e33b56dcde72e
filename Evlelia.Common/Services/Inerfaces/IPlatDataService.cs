using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Services.Inerfaces
{
    /// <summary>Stores devices of the area tree (the batch is validated by IValidateService first).</summary>
    public interface IPlatDataService
    {
        /// <summary>Adds the batch's device under parentNode.</summary>
        void AddDeviceBatch(Node parentNode, AddUpdateItemBatch batch);

        /// <summary>Stores the batch over the device batch.Device.DeviceID, which stays under parentNode.</summary>
        void UpdateDeviceBatch(Node parentNode, AddUpdateItemBatch batch, Node curAreaNode);

        /// <summary>Removes the device with its settings (device manager).</summary>
        void DeleteDevice(Device device);
    }
}
