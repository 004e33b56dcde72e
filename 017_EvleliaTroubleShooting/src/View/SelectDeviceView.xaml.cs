/*
 * Dialog of stage one: picks a device from the area/device tree; the caller takes SelectDeviceViewModel from DataContext and calls InitParam.
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class SelectDeviceView : Window
    {
        public SelectDeviceView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new TroubleShootingVmLocator().SelectDeviceVM;
        }
    }
}
