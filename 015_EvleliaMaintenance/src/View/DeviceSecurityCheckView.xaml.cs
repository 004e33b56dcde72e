/*
 * Code-behind for the device security check screen. Its only logic passes mouse-wheel scrolling
 * from an inner grid to the enclosing ScrollViewer once the inner one can scroll no further in
 * that direction.
 */
using System.Windows.Controls;
using Evlelia.Maintenance.Util;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DeviceSecurityCheckView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSecurityCheckView : UserControl
    {
        public DeviceSecurityCheckView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired in XAML to both the results DataGrid and the Grid in each device tab, so the
        /// sender is cast only to DependencyObject.
        /// </summary>
        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var obj = (System.Windows.DependencyObject)sender;
            var scv = ViewHelper.FindVisualChild<ScrollViewer>(obj);
            if (scv != null)
            {
                // A negative Delta means scrolling down. The outer viewer takes over when the
                // inner one shows no scrollbar or its viewport already reaches the bottom of its
                // extent.
                if (e.Delta < 0)
                {
                    if ((scv.ComputedVerticalScrollBarVisibility == System.Windows.Visibility.Collapsed) ||
                        ((scv.ViewportHeight + scv.VerticalOffset) == scv.ExtentHeight))
                    {
                        var pobj = ViewHelper.FindVisualParent<ScrollViewer>(obj);
                        if (pobj != null)
                        {
                            // Uses integer half of Delta, so a notch of -120 moves the outer
                            // offset down by 60. The event is not marked handled.
                            pobj.ScrollToVerticalOffset(pobj.VerticalOffset - (e.Delta / 2));
                        }
                    }
                }
                if (e.Delta > 0)
                {
                    if ((scv.ComputedVerticalScrollBarVisibility == System.Windows.Visibility.Collapsed) || (scv.VerticalOffset == 0.0))
                    {
                        var pobj = ViewHelper.FindVisualParent<ScrollViewer>(obj);
                        if (pobj != null)
                        {
                            pobj.ScrollToVerticalOffset(pobj.VerticalOffset - (e.Delta / 2));
                        }
                    }
                }
            }
        }
    }
}
