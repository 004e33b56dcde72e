/*
 * Dialog of stage two: picks a script from the script tree; the caller takes SelectScriptViewModel from DataContext and calls InitParams.
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class SelectScriptView : Window
    {
        public SelectScriptView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new TroubleShootingVmLocator().SelectScriptVM;
        }
    }
}
