/*
 * Tree entry for one device. Its checked state drives its selected state, and it hides or shows
 * itself by matching filter text against the device's address and name.
 */
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model.DevSelectTree
{
    public class DevSelectTreeDev : DevSelectTreeBase
    {
        public DevSelectTreeDev(Device device)
        {
            ItemType = DevSelectTreeType.Device;
            ItemName = device.CompositeName;
            TargetDevice = device;
        }

        /// <summary>
        /// Going through IsChecked means true also selects the entry. false changes nothing, since
        /// both flags already start false.
        /// </summary>
        public DevSelectTreeDev(Device device, bool isCheckedPara): this(device)
        {
            IsChecked = isCheckedPara;
        }

        public Device TargetDevice { get; private set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                Set("IsSelected", ref _isSelected, value);
            }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                // Checking also selects and unchecking also deselects, raising both notifications.
                // Setting IsSelected alone leaves IsChecked as it is. Equal values return early
                // and raise nothing.
                if (_isChecked == value)
                {
                    return;
                }

                _isChecked = value;
                _isSelected = value;
                RaisePropertyChanged(() => IsChecked);
                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Case-insensitive substring match. With text "gw", a device named "GW-01" stays visible.
        /// Empty text matches every device, and null text throws.
        /// </summary>
        public bool UpdateVisibility(string text)
        {
            var lowerText = text.ToLower();
            ShallVisible = TargetDevice.DeviceAddress.ToLower().Contains(lowerText) ||
                           TargetDevice.DeviceName.ToLower().Contains(lowerText);

            return ShallVisible;
        }
    }
}
