/*
 * Runs the link budget window behind its own title bar. The constructor fills MEF imports from two
 * assemblies in the application folder, builds the XAML controls, then subscribes to size and load
 * events. On load, the system menu style is cleared from the native window. The maximize and
 * restore buttons swap visibility based on WindowState, after each button click and on every size
 * change.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Resources;
using Evlelia.CommonTools.LinkBudgetTool;
using Evlelia.CommonTools.LinkBudgetTool.Utils;

namespace Evlelia.CommonTools.LinkBudgetTool
{
    /// <summary>
    /// LinkBudgetToolView.xaml 的交互逻辑
    /// </summary>
    public partial class LinkBudgetToolView : Window
    {
        const int GWL_STYLE = -16;

        const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]

        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]

        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public LinkBudgetToolView()
        {
            // Both catalogs search only the application base directory, and each matches a single
            // assembly file name.
            var catalog = new AggregateCatalog();

            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));

            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));

            var compositionContainer = new CompositionContainer(catalog);

            // Composition runs before InitializeComponent, so imports on this window are filled
            // before any control exists.
            compositionContainer.ComposeParts(this);

            InitializeComponent();
            this.SizeChanged += Window_SizeChanged;
            
            Helper.SetResources();
            this.Loaded += Window_Loaded;
        }

        /// <summary>
        /// 只能输入数字
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This runs on the tunnelling preview event, before the TextBox itself handles the
            // key.
            Helper.IsInputNumber(e);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This also catches state changes not made by the buttons. When the window is
            // Minimized, neither branch runs and the buttons keep their last visibility.
            if (this.WindowState == WindowState.Maximized)
            {
                // Hidden, not Collapsed, keeps the button's layout slot, so the other title bar
                // buttons don't shift.
                this.maxMize.Visibility = Visibility.Hidden;
                this.normalMize.Visibility = Visibility.Visible;
            }
            if (this.WindowState == WindowState.Normal)
            {
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Maximized;
            UpdateOptionButtonVisibility();
        }
        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Normal;
            UpdateOptionButtonVisibility();
        }

        private void UpdateOptionButtonVisibility()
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

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires after the native window exists, so Handle is a real window handle here.
            IntPtr windowPtr = new WindowInteropHelper(this).Handle;

            // Reads the style, clears only the WS_SYSMENU bit with AND NOT, and writes the other
            // bits back unchanged.
            SetWindowLong(windowPtr, GWL_STYLE, GetWindowLong(windowPtr, GWL_STYLE) & ~WS_SYSMENU);
        }
    }
}
