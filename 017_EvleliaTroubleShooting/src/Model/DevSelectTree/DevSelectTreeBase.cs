/*
 * An item of the device-selection tree (SelectDeviceViewModel): an area node or a device. Part 015
 * holds the same tree in its own namespace; 017 cannot reference 015's assembly, so it keeps its copy
 * with only the members 017 uses.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.DevSelectTree
{
    public class DevSelectTreeBase : ObservableObject
    {
        public DevSelectTreeType ItemType { get; protected set; }
        public string ItemName { get; protected set; }

        private bool _shallVisible = true;
        public bool ShallVisible
        {
            get { return _shallVisible; }
            internal set { Set(() => ShallVisible, ref _shallVisible, value); }
        }
    }
}
