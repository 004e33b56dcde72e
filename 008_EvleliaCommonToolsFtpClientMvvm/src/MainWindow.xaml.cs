/*
 * Drives the main window's own title-bar buttons and guards closing. Once the window has a native
 * handle, the Win32 system menu is removed, and the buttons in the XAML minimize, maximize,
 * restore and close it. Closing checks the shared MainViewModel's transfer list and asks the user
 * to confirm while a file is still moving, and every close then cleans up the view-model locator.
 * The info list is kept scrolled to its newest entry, and the password box, which can't be bound,
 * is kept equal to the view model's Password both ways.
 */
using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using GalaSoft.MvvmLight;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using Microsoft.Practices.ServiceLocation;
    using System.Windows.Interop;
    using System.Runtime.InteropServices;
    using Evlelia.CommonTools.FtpClientMvvm.Model;
using Evlelia.CommonTools.FtpClientMvvm.ViewModel;
using Evlelia.CommonTools.FtpClientMvvm.Util;
    namespace Evlelia.CommonTools.FtpClientMvvm
    {
        /// <summary>
        /// Interaction logic for MainWindow.xaml
        /// </summary>
        public partial class MainWindow : System.Windows.Window
        {
            #region ctor



            public MainWindow()
            {
                Helper.SetResources();
                InitializeComponent();
                // Runs on every close, including the one that Button_Click starts only after its
                // transfer check.
                Closing += (s, e) => ViewModelLocator.Cleanup();
                
                // Auto-scroll is wired only if ItemsSource is already an ObservableCollection
                // here; each change then scrolls to the last item, and an empty list is skipped.
                var item = infoListBox.ItemsSource as ObservableCollection<ListBoxItem>;
                if (item != null){
                    item.CollectionChanged += (sender, args) => {
                        if (infoListBox.Items.Count != 0)
                        {
                            infoListBox.ScrollIntoView(infoListBox.Items[infoListBox.Items.Count - 1]);
                        }
                    };
                }

                // A PasswordBox can't be bound: the password goes both ways here.
                var main = ServiceLocator.Current.GetInstance<MainViewModel>();
                main.PropertyChanged += (sender, args) => {
                    if (args.PropertyName == "Password" && password.Password != (main.Password ?? ""))
                    {
                        password.Password = main.Password ?? "";
                    }
                };
            }

            private void password_PasswordChanged(object sender, RoutedEventArgs e)
            {
                var main = ServiceLocator.Current.GetInstance<MainViewModel>();
                if (main.Password != password.Password)
                {
                    main.Password = password.Password;
                    main.PasswordChangedCommand.Execute(null);
                }
            }

            #endregion

            #region 配置可管理窗口


            [DllImport("user32.dll", SetLastError = true)]
            static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            [DllImport("user32.dll")]
            static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

            /// <summary>
            /// Index of the window style value, and the system menu bit that Window_Loaded clears
            /// from it.
            /// </summary>
            const int GWL_STYLE = -16;
            const int WS_SYSMENU = 0x80000;


            #endregion
            /// <summary>
            /// Scans the transfers, and at the first one still uploading or downloading it shows
            /// WarningBox once: true closes the window, anything else cancels. With no active
            /// transfer, or an empty list, the window closes without asking.
            /// </summary>
            private void Button_Click(object sender, RoutedEventArgs e)
            {
                var file = ServiceLocator.Current.GetInstance<MainViewModel>().UpOrDownInfoList;
                foreach (var item in file)
                {
                    if (item.Status == "正在上传" || item.Status == "正在下载")
                    {
                        if (ServiceLocator.Current.GetInstance<MainViewModel>().WarningBox() == true)
                        {
                            break;
                        }
                        else {
                            return;
                        }
                       
                    }
                }
                Close(); ;
            }

            private void Window_Loaded(object sender, RoutedEventArgs e)
            {
                // WindowInteropHelper gives a usable handle only once the native window exists, so
                // this runs on Loaded and not in the constructor.
                var hwnd = new WindowInteropHelper(this).Handle;
                // Reads the current style and clears only WS_SYSMENU, leaving every other style
                // bit as it was.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            }

            private void miniMize_Click_2(object sender, RoutedEventArgs e)
            {
                this.WindowState = System.Windows.WindowState.Minimized;
            }

            private void MaxMize_OnClick(object sender, RoutedEventArgs e)
            {
                WindowState = WindowState.Maximized;
                UpdateOptionButtonVisibility();
            }

            private void NormalMize_OnClick(object sender, RoutedEventArgs e)
            {
                WindowState = WindowState.Normal;
                UpdateOptionButtonVisibility();
            }

            /// <summary>
            /// Swaps the maximize and restore buttons to match the new state; a minimized window
            /// changes neither button.
            /// </summary>
            private void UpdateOptionButtonVisibility()
            {
                if (WindowState == WindowState.Maximized)
                {
                    maxMize.Visibility = Visibility.Collapsed;
                    normalMize.Visibility = Visibility.Visible;
                } else if (this.WindowState == WindowState.Normal)
                {
                    maxMize.Visibility = Visibility.Visible;
                    normalMize.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
