/*
 * Code-behind for the S12500X_AFDeviceView user control; its constructor only builds the control
 * from its XAML markup.
 */
using System.Windows.Controls;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.View
{
    /// <summary>
    /// S12500X-AFDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class S12500X_AFDeviceView : UserControl
    {
        public S12500X_AFDeviceView()
        {
            InitializeComponent();
        }
    }
}
