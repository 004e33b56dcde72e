/*
 * Hosts the quick switch-information collection window. The close button asks the collection view
 * model, fetched from ServiceLocator, whether collection is still running, and closes the window
 * only when it is not or the user accepts the warning. The wheel handlers pass scrolling from an
 * inner ScrollViewer to the outer page once the inner one shows no bar or sits at its top or
 * bottom. The data grid inside the outer ScrollViewer uses the first of these handlers. Minimizing
 * just sets the window state.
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
    /// SwitchInfoQuickCollectionView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchInfoQuickCollectionView : Window
    {
        public SwitchInfoQuickCollectionView()
        {
            InitializeComponent();
        }

        //查找父对象
        public T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            //得到父项对象
            DataGridCell cell = new DataGridCell();
            // Recurses upward through the visual tree and returns the first ancestor that is a T.
            // The child itself is skipped, and null is returned when the root has no parent.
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
            flag = ServiceLocator.Current.GetInstance<SwitchInfoQuickCollectionViewModel>().GetCollectionState();
            // Short-circuiting means WarningBox is shown only while collection runs; if it returns
            // false, the window stays open.
            if (flag && !ServiceLocator.Current.GetInstance<SwitchInfoQuickCollectionViewModel>().WarningBox())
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
            // If the grid has no ScrollViewer in its template, nothing is forwarded and the page
            // stays put.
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
                            // Integer halving of Delta: a -120 notch yields -60, so subtracting it
                            // adds 60 and scrolls the outer page down. The event is not marked
                            // handled, so the grid still sees it.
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
                            // A +120 notch subtracts 60, so the outer page moves up by the same
                            // step the downward case uses.
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta/2);
                        }
                    }
                }
            }
        }

        private void AbnormalRebootGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Accepts any DependencyObject sender, so it can serve panels that are not
            // ItemsControls.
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
                        ScrollViewer sv = ViewHelper.FindVisualParent<ScrollViewer>(parent);
                        if (sv != null)
                        {
                            // The same halved step as the grid handler, applied to the nearest
                            // enclosing ScrollViewer found above the sender.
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
            // Only the state changes; no check of running collection is needed because nothing
            // closes.
            this.WindowState = WindowState.Minimized;
        }
    }
}
