/*
 * One row of the editable precondition table (PreConditionUiEditTable): interface name and status are
 * shown, the ONU-side and OLT-side contents are edited in place through two-way bindings.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.Gather
{
    public class EditTableCellContent : ObservableObject
    {
        private string _interfaceName = string.Empty;
        private string _onuContent = string.Empty;
        private string _oltContent = string.Empty;
        private string _interfaceStatus = string.Empty;

        public string InterfaceName
        {
            get { return _interfaceName; }
            set { Set(() => InterfaceName, ref _interfaceName, value); }
        }

        public string OnuContent
        {
            get { return _onuContent; }
            set { Set(() => OnuContent, ref _onuContent, value); }
        }

        public string OltContent
        {
            get { return _oltContent; }
            set { Set(() => OltContent, ref _oltContent, value); }
        }

        public string InterfaceStatus
        {
            get { return _interfaceStatus; }
            set { Set(() => InterfaceStatus, ref _interfaceStatus, value); }
        }
    }
}
