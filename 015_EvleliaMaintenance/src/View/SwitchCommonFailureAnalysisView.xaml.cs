/*
 * Code-behind for the failure-analysis panel; it only loads the XAML, which declares the tool list
 * box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// SwitchCommonFailureAnalysisView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchCommonFailureAnalysisView : UserControl
    {
        public SwitchCommonFailureAnalysisView()
        {
            InitializeComponent();
        }
       
    }
}
