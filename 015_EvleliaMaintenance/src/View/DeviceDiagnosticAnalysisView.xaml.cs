/*
 * Diagnostic analysis grid whose rows expand to show details through templated buttons and a
 * rectangle. Each toggle walks up from the clicked element to its DataGridRow with a recursive
 * visual-tree search, flips DetailsVisibility and switches the arrow rectangle between the
 * ExpandedStyle and CollposStyle resources. The wheel handler chains scrolling from a grid to the
 * outer page once the grid reaches its top or bottom.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Dynamic;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DeviceDiagnosticAnalysisView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceDiagnosticAnalysisView : UserControl
    {
        public DeviceDiagnosticAnalysisView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles the containing row's details on any key press, leaving the rectangle style as it
        /// is.
        /// </summary>
        private void rect_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridRow c = this.FindVisualParent<DataGridRow>(sender as Rectangle);
            if (c.DetailsVisibility == System.Windows.Visibility.Collapsed)
            {
                c.DetailsVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                c.DetailsVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Recursively climbs the visual tree and returns the nearest ancestor of type T, never the
        /// child itself; reaching the root gives null, and the callers here rely on being inside a
        /// DataGridRow.
        /// </summary>
        public T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DataGridCell d = new DataGridCell();
            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(child);
            if (parent == null)
            {
                return null;
            }
            T parentobj = parent as T;
            if (parentobj != null)
            {
                return parentobj;
            }
            else
            {
                return FindVisualParent<T>(parent);
            }
        }

        /// <summary>
        /// Template parts Result and rect are looked up by name inside the button's own template,
        /// so the template must define both with these types.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button obj = sender as Button;
            TextBlock Result = (TextBlock)obj.Template.FindName("Result", obj);
            // A row whose Result text is 通过 never expands or collapses from this button.
            if (Result.Text == "通过")
            {
                return;
            }
            Rectangle rect = (Rectangle)obj.Template.FindName("rect", obj);
            DataGridRow c = this.FindVisualParent<DataGridRow>(obj);
            if (c.DetailsVisibility == System.Windows.Visibility.Collapsed)
            {
                // SetResourceReference resolves the style as a dynamic resource, searching up from
                // the rectangle, so the named style is found in any enclosing resource dictionary.
                rect.SetResourceReference(Rectangle.StyleProperty, "ExpandedStyle");

                c.DetailsVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                rect.SetResourceReference(Rectangle.StyleProperty, "CollposStyle");
                c.DetailsVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same toggle as Button_Click but for templates whose rectangle is named rectEx, and
        /// without the Result check, so every row can expand.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button obj = sender as Button;
            Rectangle rect = (Rectangle)obj.Template.FindName("rectEx", obj);
            DataGridRow c = this.FindVisualParent<DataGridRow>(obj);
            if (c.DetailsVisibility == System.Windows.Visibility.Collapsed)
            {
                rect.SetResourceReference(Rectangle.StyleProperty, "ExpandedStyle");
                c.DetailsVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                rect.SetResourceReference(Rectangle.StyleProperty, "CollposStyle");
                c.DetailsVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ItemsControl obj = (ItemsControl)sender;

            ScrollViewer innerScrollViewer = ViewHelper.FindVisualChild<ScrollViewer>(obj);
            if (null != innerScrollViewer)
            {
                // Down-scrolling passes to the page only at the inner bottom or with no scrollbar;
                // up-scrolling only at offset 0. A -120 delta then adds 60 to the page offset.
                if (e.Delta < 0)
                {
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
