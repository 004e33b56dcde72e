/*
 * Read-only preview of a custom script's gather.txt (CheckCustomScriptViewModel).
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class CheckCustomScriptView : Window
    {
        public CheckCustomScriptView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // CheckCustomScriptVM is read from a new TroubleShootingVmLocator. Owner, set above,
            // keeps the dialog in front of the main window and minimizes it along with that
            // window.
            DataContext = new TroubleShootingVmLocator().CheckCustomScriptVM;
        }
    }
}
