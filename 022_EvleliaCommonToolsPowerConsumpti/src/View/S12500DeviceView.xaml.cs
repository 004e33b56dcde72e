/*
 * Code-behind for the S12500DeviceView user control; its constructor only builds the control from
 * its XAML markup.
 */
using System.Windows.Controls;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.View
{
    /// <summary>
    /// S12500DeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class S12500DeviceView : UserControl
    {
        public S12500DeviceView()
        {
            InitializeComponent();
        }
    }
}
