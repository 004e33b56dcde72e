/*
 * State of the module's main page: Index is the selected tab (0 troubleshooting wizard, 1 script
 * management). The device context menu sets it to 0 to bring the wizard forward.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.ViewModel
{
    public class TroubleShootingMainPageViewModel : ViewModelBase
    {
        private int _index;
        public int Index
        {
            get { return _index; }
            set { Set(() => Index, ref _index, value); }
        }
    }
}
