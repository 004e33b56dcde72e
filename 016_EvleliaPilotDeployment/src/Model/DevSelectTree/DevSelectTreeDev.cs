/*
 * Leaf of the device picker tree for one Device, with a selection flag and a filter test that
 * hides the node when the typed text matches neither its address nor its name.
 */
using System;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.PilotDeployment.Model.DevSelectTree
{
    public class DevSelectTreeDev : DevSelectTreeBase
    {
        public DevSelectTreeDev(Device device)
        {
            this.ItemType = DevSelectTreeType.Device;
            this.ItemName = device.CompositeName;
            this.TargetDevice = device;
        }

        public Device TargetDevice { get; private set; }
        bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.Set(() => this.IsSelected, ref _isSelected, value); }
        }


        public bool UpdateVisibility(string text)
        {
            var matchText = text.ToLower();
            this.ShallVisible =this.TargetDevice.DeviceAddress.ToLower().Contains(matchText)  || this.TargetDevice.DeviceName.ToLower().Contains(matchText)  ;
            return ShallVisible;
        }
    }
}
