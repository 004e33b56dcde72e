/*
 * Popup of the share job: the mail form (recipient, title, body, the zipped PDF attachment) bound to the
 * main page's view model, which creates it (ShareChartCommand) and prepares the attachment when it loads.
 */
using System.Windows;

namespace Evlelia.CloudChart.View
{
    /// <summary>
    /// ShareChartView.xaml 的交互逻辑
    /// </summary>
    public partial class ShareChartView : Window
    {
        public ShareChartView()
        {
            InitializeComponent();
        }
    }
}
