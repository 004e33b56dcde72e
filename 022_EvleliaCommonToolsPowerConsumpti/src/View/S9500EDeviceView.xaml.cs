/*
 * Code-behind for the S9500EDeviceView user control; its constructor only builds the control from
 * its XAML markup.
 */
using System.Windows.Controls;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.View
{
    /// <summary>
    /// S9500EDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class S9500EDeviceView : UserControl
    {
        public S9500EDeviceView()
        {
            InitializeComponent();
        }
    }
}
