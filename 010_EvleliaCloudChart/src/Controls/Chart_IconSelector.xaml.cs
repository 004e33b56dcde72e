/*
 * Code-behind for the CloudChartSelectedIcon image control; its constructor only builds the
 * element from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CloudChart.Controls
{
    /// <summary>
    /// CloudChartSelectedIcon.xaml 的交互逻辑
    /// </summary>
    public partial class CloudChartSelectedIcon : Image
    {
        public CloudChartSelectedIcon()
        {
            this.InitializeComponent();
        }
    }
}
