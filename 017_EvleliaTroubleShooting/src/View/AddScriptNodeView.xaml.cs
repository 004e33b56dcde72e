/*
 * Dialog of script management that asks for a new script group's name (AddScriptNodeViewModel.OutName).
 */
using System.Windows;
using Evlelia.TroubleShooting.Resources.Dictionary;

namespace Evlelia.TroubleShooting.View
{
    public partial class AddScriptNodeView : Window
    {
        public AddScriptNodeView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new TroubleShootingVmLocator().AddScriptNodeVM;
        }
    }
}
