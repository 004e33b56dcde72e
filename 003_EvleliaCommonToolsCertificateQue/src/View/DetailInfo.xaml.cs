/*
 * Backs a details window that shows a data grid with one-based row numbers in the row headers and
 * runs its own minimize, maximize, restore and close buttons. The constructor fills the MEF
 * imports from Evlelia.Common.dll in the application directory, sets resources and then builds the
 * XAML, so the named controls exist before the row handler is attached. Window_SizeChanged and the
 * maximize and restore handlers always show exactly one of maxMize and normalMize. Window_Loaded
 * strips the system menu from the native window style once a window handle exists.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.CommonTools.CertificateQuery.Util;
using Evlelia.CommonTools.CertificateQuery.ViewModel;
using Evlelia.Common.ServicesExport.Interface;
using log4net;

namespace Evlelia.CommonTools.CertificateQuery.View
{
    /// <summary>
    /// 详细信息页面交互逻辑
    /// </summary>
    public partial class DetailInfo : Window
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DetailInfo));
        //导入通知服务接口
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }

        /// <summary>
        /// Reads a 32-bit window attribute; with GWL_STYLE it returns the window's style bits.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private const int GWL_STYLE = -16;
        /// <summary>
        /// The style bit for the caption's system menu; the native close, minimize and maximize
        /// buttons disappear along with it.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;//显示关闭按钮

        public DetailInfo()
        {
            try
            {
                //获取引入的服务(导出程序集)
                AggregateCatalog aggregateCatalog = new AggregateCatalog();
                // The second argument is a search pattern, so only the file with this exact name
                // in the base directory is scanned; if it is missing or has no INotifyService
                // export, ComposeParts throws and the catch below logs the cause.
                aggregateCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                CompositionContainer cc = new CompositionContainer(aggregateCatalog);
                // Fills _notifyService through its [Import] attribute.
                cc.ComposeParts(this);
                Helper.SetResources();
                InitializeComponent();
                // Attached after InitializeComponent because lessonInfo only exists once the XAML
                // has been built.
                lessonInfo.LoadingRow += LessonInfo_LoadingRow;
            }
            catch (Exception e)
            {
                // The full exception is logged here, while the exception thrown next carries only
                // a fixed message and no inner exception.
                Lgr.Error("初始化登录页面失败，原因：" + e.ToString());
                throw new Exception("初始化登录页面失败");
            }
        }

        private void LessonInfo_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1; LoadingRow fires again when a
            // virtualized row container is reused, which keeps the number correct after scrolling.
            e.Row.Header = e.Row.GetIndex() + 1;    //行头显示行号
        }
        /// <summary>
        /// 窗口大小改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Also catches state changes not made by the custom buttons, such as a caption
            // double-click; when minimized, neither branch runs and the buttons stay as they were.
            if (WindowState == WindowState.Maximized)
            {
                maxMize.Visibility = Visibility.Collapsed;
                normalMize.Visibility = Visibility.Visible;
            }
            if (WindowState == WindowState.Normal)
            {
                maxMize.Visibility = Visibility.Visible;
                normalMize.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiniMize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 最大化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
            maxMize.Visibility = Visibility.Collapsed;
            normalMize.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
            maxMize.Visibility = Visibility.Visible;
            normalMize.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Confirm does nothing beyond closing the window, the same as the close button.
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handle is only non-zero after the native window exists, which is why this runs
            // in Loaded and not in the constructor.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Clears only the WS_SYSMENU bit: AND with its complement leaves every other style bit
            // unchanged, so the custom buttons become the only window controls.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);//屏蔽关闭按钮
        }
    }
}
