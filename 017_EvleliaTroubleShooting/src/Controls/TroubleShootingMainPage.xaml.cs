/*
 * The module's page in the shell (TroubleShootingLoad.Content): tab 0 is the troubleshooting wizard,
 * tab 1 script management (ScriptManageViewModel). The selected tab follows
 * TroubleShootingMainPageViewModel.Index; the tree's selection is handed to
 * ScriptManageViewModel.SelectedTreeListItem, on which the script-management buttons act; adding a
 * group or a script hands the selected group to the commands as a tree node (TreeNode.Tag).
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.Common.Utils.ListTree;
using Evlelia.TroubleShooting.Resources.Dictionary;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Controls
{
    public partial class TroubleShootingMainPage : UserControl
    {
        public TroubleShootingMainPage()
        {
            InitializeComponent();
            var locator = new TroubleShootingVmLocator();
            DataContext = locator.TroubleShootingMainPageVm;
            ScriptManagePanel.DataContext = locator.ScriptManageVM;
        }

        private void AddGroup_Click(object sender, RoutedEventArgs e)
        {
            var vm = ScriptManagePanel.DataContext as ViewModel.ScriptManageViewModel;
            if (vm != null)
            {
                vm.AddGroupCommand.Execute(new TreeNode(vm.ScriptTreeModel, vm.SelectedTreeListItem));
            }
        }

        private void AddScript_Click(object sender, RoutedEventArgs e)
        {
            var vm = ScriptManagePanel.DataContext as ViewModel.ScriptManageViewModel;
            if (vm != null)
            {
                vm.AddScriptCommand.Execute(new TreeNode(vm.ScriptTreeModel, vm.SelectedTreeListItem));
            }
        }

        private void ScriptTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var vm = ScriptManagePanel.DataContext as ViewModel.ScriptManageViewModel;
            if (vm != null)
            {
                vm.SelectedTreeListItem = e.NewValue as ObservableObject;
            }
        }
    }
}
