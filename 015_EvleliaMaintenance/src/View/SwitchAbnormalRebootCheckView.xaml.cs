/*
 * Hosts the abnormal-reboot check window. The close button asks the view model, fetched through
 * ServiceLocator, whether a check is still running, and closes the window only when none is
 * running or the user confirms the warning. Two PreviewMouseWheel handlers serve the result
 * DataGrid and each tab's content Grid. Each one finds the inner ScrollViewer and, when that
 * viewer shows no bar or cannot scroll further in the wheel's direction, moves the outer page
 * instead. The minimize button only changes the window state.
 */
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// SwitchAbnormalRebootCheckView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchAbnormalRebootCheckView : Window
    {
        public SwitchAbnormalRebootCheckView()
        {
            InitializeComponent();
        }

        //查找父对象
        public T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            //得到父项对象
            DataGridCell cell = new DataGridCell();
            // Walks up one visual level per call and recurses until it finds an ancestor of type
            // T. The starting element itself is never returned, and null comes back once the root
            // is passed without a match.
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return FindVisualParent<T>(parentObject);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            bool flag = true;
            flag = ServiceLocator.Current.GetInstance<SwitchAbnormalRebootCheckViewModel>().GetRebootStatus();
            // Because of short-circuiting, WarningBox runs only while a check is running; a false
            // answer from it keeps the window open.
            if (flag && !ServiceLocator.Current.GetInstance<SwitchAbnormalRebootCheckViewModel>().WarningBox())
            {
                return;
            }
            this.Close();
        }

        private void AbnormalRebootDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ItemsControl parent = (ItemsControl)sender;
            //查找DataGrid的滚动条
            var scrollViewer = ViewHelper.FindVisualChild<ScrollViewer>(parent);
            // With no inner ScrollViewer the wheel is never passed on, so the outer page does not
            // move.
            if (scrollViewer != null)
            {
                //鼠标滚轮向下滚动
                if (e.Delta < 0)
                {
                    //如果当前数据列表未显示滚动条或已滚动到底部 则让最外层的ScrollViewer滚动
                    if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ||
                        scrollViewer.ViewportHeight + scrollViewer.VerticalOffset == scrollViewer.ExtentHeight)
                    {
                        ScrollViewer sv = ViewHelper.FindVisualParent<ScrollViewer>(parent);
                        if (sv != null)
                        {
                            // Delta is an int, so Delta/2 truncates; a usual notch of -120 adds 60
                            // to the outer offset and moves the page down. e.Handled stays false,
                            // so the inner list still receives the event.
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta/2);
                        }
                    }
                }

                //鼠标滚轮向上滚动
                if (e.Delta > 0)
                {
                    //如果当前数据列表未显示滚动条或已滚动到最顶端 则让最外层的ScrollViewer滚动
                    if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ||
                        scrollViewer.VerticalOffset == 0)
                    {
                        ScrollViewer sv = ViewHelper.FindVisualParent<ScrollViewer>(parent);
                        if (sv != null)
                        {
                            // For upward scrolling the sign flips: a +120 notch subtracts 60 from
                            // the outer offset.
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta/2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each tab's content Grid the same forwarding as the DataGrid handler. It takes the
        /// sender only as a DependencyObject, because a Grid is not an ItemsControl, and looks for
        /// a ScrollViewer inside it.
        /// </summary>
        private void AbnormalRebootGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            DependencyObject parent = (DependencyObject)sender;
            //查找Grid内的滚动条
            var scrollViewer = ViewHelper.FindVisualChild<ScrollViewer>(parent);
            if (scrollViewer != null)
            {
                //鼠标滚轮向下滚动
                if (e.Delta < 0)
                {
                    //如果当前数据列表未显示滚动条或已滚动到底部 则让最外层的ScrollViewer滚动
                    if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ||
                        scrollViewer.ViewportHeight + scrollViewer.VerticalOffset == scrollViewer.ExtentHeight)
                    {
                        // The outer viewer is found by walking up from the Grid, so it is
                        // whichever ScrollViewer encloses the tab content.
                        ScrollViewer sv = ViewHelper.FindVisualParent<ScrollViewer>(parent);
                        if (sv != null)
                        {
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta / 2);
                        }
                    }
                }

                //鼠标滚轮向上滚动
                if (e.Delta > 0)
                {
                    //如果当前数据列表未显示滚动条或已滚动到最顶端 则让最外层的ScrollViewer滚动
                    if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ||
                        scrollViewer.VerticalOffset == 0)
                    {
                        ScrollViewer sv = ViewHelper.FindVisualParent<ScrollViewer>(parent);
                        if (sv != null)
                        {
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta / 2);
                        }
                    }
                }
            }
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            // Minimizing skips the running-work check, since the window stays open.
            this.WindowState = WindowState.Minimized;
        }
    }
}
