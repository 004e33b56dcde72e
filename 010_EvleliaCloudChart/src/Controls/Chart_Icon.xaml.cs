/*
 * Code-behind for the CloudChartIcon image control; its constructor only builds the element from
 * its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CloudChart.Controls
{
    /// <summary>
    /// CloudChartIcon.xaml 的交互逻辑
    /// </summary>
    public partial class CloudChartIcon : Image
    {
        public CloudChartIcon()
        {
            this.InitializeComponent();
        }
    }
}
