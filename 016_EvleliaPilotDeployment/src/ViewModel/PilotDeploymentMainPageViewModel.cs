/*
 * Main page of the module: which of its four tabs is shown. The context-menu entries open a tab by
 * its number: "0" configuration backup, "1" version upgrade, "2" reboot, "3" file system.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.PilotDeployment.ViewModel
{
    public class PilotDeploymentMainPageViewModel : ViewModelBase
    {
        private int _selectedIndex;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Set(() => SelectedIndex, ref _selectedIndex, value); }
        }

        public void getSelectItem(string index)
        {
            int value;
            if (int.TryParse(index, out value))
            {
                SelectedIndex = value;
            }
        }
    }
}
