/*
 * The SelectManufacturerTarget dialog: owned by the main window, with its own view model as data context.
 */
using System.Windows;
using Evlelia.CommonTools.ConfigTranslationTool.ViewModel;

namespace Evlelia.CommonTools.ConfigTranslationTool.View
{
    public partial class SelectManufacturerTargetView : Window
    {
        public SelectManufacturerTargetView()
        {
            InitializeComponent();
            Owner = App.Current.MainWindow;
            this.DataContext = new SelectManufacturerTargetViewModel();
        }
    }
}
