/*
 * The DetailEdit dialog: owned by the main window, with its own view model as data context.
 */
using System.Windows;
using Evlelia.CommonTools.ConfigTranslationTool.ViewModel;

namespace Evlelia.CommonTools.ConfigTranslationTool.View
{
    public partial class DetailEditView : Window
    {
        public DetailEditView()
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            this.DataContext = new DetailEditViewModel();
        }
    }
}
