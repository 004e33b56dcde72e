/*
 * A device leaf of the device-selection tree; a search shows it when its address or name contains
 * the text (case-insensitive).
 */
using Evlelia.Common.Model.DbMap;

namespace Evlelia.TroubleShooting.Model.DevSelectTree
{
    public class DevSelectTreeDev : DevSelectTreeBase
    {
        public DevSelectTreeDev(Device device)
        {
            ItemType = DevSelectTreeType.Device;
            ItemName = device.CompositeName;
            TargetDevice = device;
        }

        public Device TargetDevice { get; private set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }

        public bool UpdateVisibility(string text)
        {
            var matchText = text.ToLower();
            ShallVisible = TargetDevice.DeviceAddress.ToLower().Contains(matchText) ||
                           TargetDevice.DeviceName.ToLower().Contains(matchText);
            return ShallVisible;
        }
    }
}
