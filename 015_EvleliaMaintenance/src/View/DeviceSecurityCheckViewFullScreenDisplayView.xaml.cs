/*
 * Full-screen security check window that replaces the standard caption buttons with its own
 * minimize, maximize, restore and close buttons. After loading it clears the system-menu style
 * bit, and the maxMize/normalMize pair is kept so that only the button for the other state is
 * visible, both from the click handlers and on every size change. The grid wheel handler also
 * scrolls the enclosing ScrollViewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Evlelia.Maintenance.Util;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DeviceSecurityCheckViewFullScreenDisplayView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSecurityCheckViewFullScreenDisplayView : Window
    {
        /// <summary>
        /// Win32 index of the window style word and the style bit that adds the system menu and
        /// caption buttons.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);


        public DeviceSecurityCheckViewFullScreenDisplayView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(DeviceSecurityCheckViewFullScreenDisplayView_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(DeviceSecurityCheckViewFullScreenDisplayView_SizeChanged);
        }

        /// <summary>
        /// Keeps the buttons in sync when the state changes without the custom buttons; while
        /// minimized neither branch runs, so the buttons keep their last state.
        /// </summary>
        void DeviceSecurityCheckViewFullScreenDisplayView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.maxMize.Visibility = Visibility.Hidden;
                this.normalMize.Visibility = Visibility.Visible;
            }

            if (this.WindowState == WindowState.Normal)
            {
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Hidden;
            }
        }

        void DeviceSecurityCheckViewFullScreenDisplayView_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle is available once the window has been shown, which is why this
            // runs on Loaded; the style is read, stripped of WS_SYSMENU and written back so the
            // other style bits remain.
            var hwnd = new WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & (~WS_SYSMENU));
        }

        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void NormalWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            this.maxMize.Visibility = Visibility.Visible;
            this.normalMize.Visibility = Visibility.Hidden;
        }
        private void MaxWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
            this.maxMize.Visibility = Visibility.Hidden;
            this.normalMize.Visibility = Visibility.Visible;
        }

        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            DependencyObject obj = (DependencyObject)sender;

            ScrollViewer scrollviewer = ViewHelper.FindVisualParent<ScrollViewer>(obj);

            // Same half-delta formula as elsewhere: Delta -120 scrolls the outer viewer 60 units
            // down.
            if (e.Delta < 0 && scrollviewer != null)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
            }

            if (e.Delta > 0 && scrollviewer != null)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
            }
        }
    }
}
