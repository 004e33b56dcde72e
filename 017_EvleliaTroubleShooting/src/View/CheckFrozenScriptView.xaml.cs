/*
 * Read-only preview of a built-in script's gather files, one tab per file (CheckFrozenScriptViewModel);
 * the caller takes the view model from DataContext and calls InitParams.
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class CheckFrozenScriptView : Window
    {
        public CheckFrozenScriptView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new TroubleShootingVmLocator().CheckFrozenScriptVM;
        }
    }
}
