/*
 * The magnifier window of the cloud-chart dialog: CheckCloudChartViewModel opens it when the pointer
 * enters the chart and puts the enlarged cut-out into BigImage while the pointer moves.
 */
using System.Windows;

namespace Evlelia.TroubleShooting.View
{
    public partial class ShowImageWindow : Window
    {
        public ShowImageWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
