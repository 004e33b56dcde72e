/*
 * Dialog of stage one that creates a temporary device (AddTmpDeviceViewModel).
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class AddTmpDeviceView : Window
    {
        public AddTmpDeviceView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new TroubleShootingVmLocator().AddTmpDeviceVM;
        }
    }
}
