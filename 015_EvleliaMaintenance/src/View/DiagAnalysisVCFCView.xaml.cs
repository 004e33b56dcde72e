/*
 * Analysis grid view whose wheel handler chains scrolling from a grid's inner ScrollViewer to the
 * outer page ScrollViewer. The outer one moves only when the inner one has nothing more to scroll
 * in the wheel direction, so a long grid scrolls itself first and then hands over to the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Dynamic;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DiagAnalysisVCFCView.xaml 的交互逻辑
    /// </summary>
    public partial class DiagAnalysisVCFCView : UserControl
    {
        public DiagAnalysisVCFCView()
        {
            InitializeComponent();
        }

        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ItemsControl obj = (ItemsControl)sender;

            // The sender's own ScrollViewer, found in its visual subtree; without one, nothing
            // extra happens.
            ScrollViewer innerScrollViewer = ViewHelper.FindVisualChild<ScrollViewer>(obj);
            if (null != innerScrollViewer)
            {
                if (e.Delta < 0)
                {
                    // Downward wheel forwards only when there is no vertical scrollbar or the
                    // inner viewer sits at its bottom, e.g. extent 500, viewport 200, offset 300;
                    // the outer offset then grows by 60 for a -120 delta.
                    if (innerScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed || innerScrollViewer.ViewportHeight + innerScrollViewer.VerticalOffset == innerScrollViewer.ExtentHeight)
                    {
                        ScrollViewer scrollviewer = ViewHelper.FindVisualParent<ScrollViewer>(obj);
                        if (scrollviewer != null)
                        {
                            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
                        }
                    }
                }

                if (e.Delta > 0)
                {
                    if (innerScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed || innerScrollViewer.VerticalOffset == 0)
                    {
                        ScrollViewer scrollviewer = ViewHelper.FindVisualParent<ScrollViewer>(obj);
                        if (null != scrollviewer)
                        {
                            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
                        }
                    }
                }

            }
        }
    }
}
