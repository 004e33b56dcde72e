/*
 * Shows a script's cloud chart (topology image) with a magnifier; the caller sets the DataContext to a
 * new CheckCloudChartViewModel and calls its InitParams.
 */
using System.Windows;

namespace Evlelia.TroubleShooting.View
{
    public partial class CheckCloudChartView : Window
    {
        public CheckCloudChartView()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
