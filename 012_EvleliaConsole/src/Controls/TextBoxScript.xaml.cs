/*
 * Code-behind for a script pane hosting a SyntaxHighlightBox; the constructor loads the XAML layout
 * and binds the editor's Cut/Copy/Paste/Select-all menu items to the script view model's commands.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Evlelia.Console.Controls
{
    /// <summary>
    /// TextBoxScript.xaml 的交互逻辑
    /// </summary>
    public partial class TextBoxScript : UserControl
    {
        public TextBoxScript()
        {
            InitializeComponent();
            // The editor's menu items are built in code, so their commands are bound here.
            box.MenuItemCut.SetBinding(MenuItem.CommandProperty, new Binding("InputCutCommand"));
            box.MenuItemCopy.SetBinding(MenuItem.CommandProperty, new Binding("InputCopyCommand"));
            box.MenuItemPaste.SetBinding(MenuItem.CommandProperty, new Binding("InputPasteCommand"));
            box.MenuItemSelectAll.SetBinding(MenuItem.CommandProperty, new Binding("InputSelectAllCommand"));
        }
    }
}
