/*
 * The SelectManufacturerSource dialog: owned by the main window, with its own view model as data context.
 */
using System.Windows;
using Evlelia.CommonTools.ConfigTranslationTool.ViewModel;

namespace Evlelia.CommonTools.ConfigTranslationTool.View
{
    public partial class SelectManufacturerSourceView : Window
    {
        public SelectManufacturerSourceView()
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            this.DataContext = new SelectManufacturerSourceViewModel();
        }
    }
}
