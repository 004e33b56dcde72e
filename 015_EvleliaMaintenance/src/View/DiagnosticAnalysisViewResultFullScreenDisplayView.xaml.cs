/*
 * Code-behind for a resizable diagnostic results window that draws its own minimize, maximize,
 * restore and close buttons. On load it clears the Win32 system-menu style, so the native caption
 * buttons disappear. SizeChanged and the button handlers keep exactly one of the maximize and
 * restore buttons visible to match WindowState. A mouse wheel over a device tab's DataGrid is
 * passed on to the outer ScrollViewer when the grid can scroll no further.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Evlelia.Maintenance.Util;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DiagnosticAnalysisViewResultFullScreenDisplayView.xaml 的交互逻辑
    /// </summary>
    public partial class DiagnosticAnalysisViewResultFullScreenDisplayView : Window
    {
        #region
        /// <summary>
        /// SetLastError lets a failed style read be reported through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Index that GetWindowLong and SetWindowLong take to read and write the window's style
        /// bits.
        /// </summary>
        private const int GWL_STYLE = -16;
        /// <summary>
        /// The system-menu style bit; clearing it also removes the caption's native minimize,
        /// maximize and close boxes, leaving only the XAML buttons.
        /// </summary>
        private const int WS_SYSMENU = 0x0080000;
        #endregion

        public DiagnosticAnalysisViewResultFullScreenDisplayView()
        {
            InitializeComponent();
            // The style change waits for Loaded because the native window handle exists by then.
            this.Loaded += DiagnosticAnalysisViewResultFullScreenDisplayView_Loaded;
            this.SizeChanged += DiagnosticAnalysisViewResultFullScreenDisplayView_SizeChanged;
        }

       private void DiagnosticAnalysisViewResultFullScreenDisplayView_SizeChanged(object sender, SizeChangedEventArgs e)
       {
           // Runs on every resize, so state changes not made through the custom buttons also swap
           // them; a minimized window leaves both buttons as they were.
           if (this.WindowState == WindowState.Maximized)
           {
               maxMize.Visibility = Visibility.Collapsed;
               normalMize.Visibility = Visibility.Visible;
           }

           if (this.WindowState == WindowState.Normal)
           {
               maxMize.Visibility = Visibility.Visible;
               normalMize.Visibility = Visibility.Collapsed;
           }
       }

       private void DiagnosticAnalysisViewResultFullScreenDisplayView_Loaded(object sender, RoutedEventArgs e)
        {
            // Get this window's handle
            var hwnd = new WindowInteropHelper(this).Handle;
            // Remove the system menu from the window style
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        #region 窗口最小化、关闭、还原、最大化操作
        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Swaps the buttons at once instead of waiting for a SizeChanged event.
        /// </summary>
        private void NormalWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
            maxMize.Visibility = Visibility.Visible;
            normalMize.Visibility = Visibility.Collapsed;
        }

        private void MaxWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
            maxMize.Visibility = Visibility.Collapsed;
            normalMize.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Same wheel chaining as the security check view, but the sender is cast to ItemsControl.
        /// The template's DataGrid satisfies that cast; a sender of any other type would throw
        /// InvalidCastException.
        /// </summary>
        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var obj = (ItemsControl)sender;
            var scv = ViewHelper.FindVisualChild<ScrollViewer>(obj);
            if (scv != null)
            {
                if (e.Delta < 0)
                {
                    if ((scv.ComputedVerticalScrollBarVisibility == System.Windows.Visibility.Collapsed) ||
                        ((scv.ViewportHeight + scv.VerticalOffset) == scv.ExtentHeight))
                    {
                        var pobj = ViewHelper.FindVisualParent<ScrollViewer>(obj);
                        if (pobj != null)
                        {
                            // Delta / 2 is integer division, so a downward notch of -120 raises
                            // the outer offset by 60.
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
