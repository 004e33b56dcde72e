/*
 * Builds the save-location dialog and makes the application's main window its owner, so the dialog
 * stays in front of it.
 */
using System.Windows;
using System.Windows.Controls;
using Evlelia.CommonTools.ConfigTranslationTool.ViewModel;

namespace Evlelia.CommonTools.ConfigTranslationTool.View
{
    /// <summary>
    /// SetSavePathView.xaml 的交互逻辑
    /// </summary>
    public partial class SetSavePathView : Window
    {
        public SetSavePathView()
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            // This instance is separate from the cached one that the locator's SetSavePathVM
            // returns.
            this.DataContext = new SetSavePathViewModel();
        }
    }
}
