/*
 * Base for device-selection tree entries. Subclasses fix the type and name, and ShallVisible
 * starts true, raises notifications and can be changed only within this assembly.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model.DevSelectTree
{
    public class DevSelectTreeBase : ObservableObject
    {
        public DevSelectTreeType ItemType { get; protected set; }
        public string ItemName { get; protected set; }

        private bool _shallVisible = true;

        public bool ShallVisible
        {
            get
            {
                return _shallVisible;
            }
            internal set
            {
                Set(() => ShallVisible, ref _shallVisible, value);
            }
        }
    }
}
