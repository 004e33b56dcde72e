/*
 * Window of the console's DeviceCollection dialog; the bindings are in the XAML.
 */
using System.Windows;

namespace Evlelia.Console.View
{
    public partial class ConsoleDeviceCollectionView : Window
    {
        public ConsoleDeviceCollectionView()
        {
            InitializeComponent();
        }
    }
}
