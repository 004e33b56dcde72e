/*
 * Backs the inspection page: it announces itself through the MVVM Light messenger when built,
 * switches the application colour theme from a skin index, and opens or brings forward the offline
 * help viewer. A theme change flows from SelectedSkinIndex through SwitchSkin, which loads a XAML
 * resource dictionary that is then merged into the application resources. The help button polls
 * for a running help process before it decides whether to reuse that process or launch the help
 * file. A rolling log4net file appender can also be set up, and a helper formats MAC bytes as hex.
 */
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using log4net.Appender;
using log4net.Core;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Shapes;
using System.IO;
using System.Diagnostics;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// IMCInspectionView.xaml 的交互逻辑
    /// </summary>
    public partial class IMCInspectionView : UserControl
    {
        ILog Lgr = LogManager.GetLogger(typeof(IMCInspectionView));

        /// <summary>
        /// These are the Win32 index for the window style word and the system-menu style bit, for
        /// use with the GetWindowLong and SetWindowLong imports below.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private Common.ServicesExport.Interface.INotifyService _notifyService { get; set; }

        public IMCInspectionView()
        {
            this.InitializeComponent();
            // Sends this instance inside a message, so messenger recipients get a reference to the
            // view once its XAML is loaded.
            Messenger.Default.Send(new IMCManWindowSendMessage(this));
        }

        private void ConfigLogger()
        {
            try
            {
                // The file rolls over at 10 MB (10 * 1024 * 1024 bytes) and up to 100 old files
                // are kept, which gives roughly 1 GB of history under the program's base folder.
                var appender = new RollingFileAppender
                {
                    File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log/IMCInspection.log"),
                    MaxFileSize = 10 * 1024 * 1024,
                    MaxSizeRollBackups = 100,
                    Layout = new log4net.Layout.PatternLayout(
                    "%date [thread:%thread] [line:%-4line] [%-5level] [%logger] - %message%newline")
                };
                // ActivateOptions must run after the properties are set and before the appender is
                // registered; BasicConfigurator then attaches the appender to the root logger.
                appender.ActivateOptions();

                log4net.Config.BasicConfigurator.Configure(appender);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        #region 整理已有代码

        /// <summary>
        /// Concatenates each byte as two uppercase hex digits with no separators, so {0x0A, 0xFF,
        /// 0x03} gives 0AFF03; an empty array gives an empty string.
        /// </summary>
        public string ApMac(byte[] macAddr)
        {
            string MacStr = "";
            for (int i = 0; i < macAddr.Length; i++)
            {
                MacStr += macAddr[i].ToString("x2").PadLeft(2, '0').ToUpper();
            }
            return MacStr;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region 菜单栏

        private int _selectedSkinIndex;

        /// <summary>
        /// SkinComboBox_SelectionChanged reads this index to pick the theme, and setting it raises
        /// a change notification.
        /// </summary>
        public int SelectedSkinIndex
        {
            get
            {
                return _selectedSkinIndex;
            }
            set
            {
                _selectedSkinIndex = value;
                OnPropertyChanged("SelectedSkinIndex");
            }
        }

        private void Window_Close(object sender, EventArgs e)
        {
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
        }

        private void helpButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process curPro = new Process();
                string proName = "hh";
                bool IsRunning = false;
                // Polls up to 10 times at 100 ms intervals, so when no help process exists the
                // click can block the UI thread for about one second.
                for (int counter = 0; counter < 10; counter++)
                {
                    IsRunning = JudgeProcess(proName);
                    if (IsRunning)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
                if (IsRunning)
                {
                    if (curPro != null)
                    {
                        // Queries again by name and hands the first match to RunHelper to bring it
                        // forward; if the process exited in the meantime, the empty array throws
                        // and the catch logs the error.
                        Process[] currentProcesses = Process.GetProcessesByName(proName);
                        Common.Utils.RunHelper.HandleRunningInstance(currentProcesses[0]);
                        return;
                    }
                }
                else
                {
                    // Builds the path from the application's base folder, independent of the
                    // working directory. Explorer opens the .chm file with its associated
                    // viewer, and the added quotes keep the spaces in the file name together.
                    string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZALMETIX 无线性能评估工具 联机帮助.chm");
                    Process.Start("explorer", "\"" + path + "\"");
                    Lgr.Info("启动联机帮助文档" + this._isOpenHelpDocument);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed launch, is only logged and the user is not told.
                Lgr.Error(ex.Message);
            }
        }

        private bool _isOpenHelpDocument;

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void MiniMize_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        double normalL = 0;
        double normalT = 0;

        private void SkinComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ResourceDictionary skinDictionary;
            SkinType type = SkinType.Watch;
            // Maps combo positions 0 to 5 onto skins; any other index keeps the Watch default set
            // above.
            switch (this.SelectedSkinIndex)
            {
                case 0: type = SkinType.Metal; break;
                case 1: type = SkinType.Digital; break;
                case 2: type = SkinType.Starry; break;
                case 3: type = SkinType.Watch; break;
                case 4: type = SkinType.LanXiang; break;
                case 5: type = SkinType.Purple; break;
            }
            skinDictionary = SwitchSkin(type);

            // Each selection appends another dictionary. Lookups search merged dictionaries from
            // last to first, so the newest skin's keys win while the earlier dictionaries stay
            // loaded.
            Application.Current.Resources.MergedDictionaries.Add(skinDictionary);
        }

        /// <summary>
        /// Loads the theme dictionary for the given skin from a component-relative URI. Unknown
        /// values and load failures both fall back to the Metal dictionary, and a failure while
        /// loading Metal inside the catch propagates to the caller.
        /// </summary>
        private ResourceDictionary SwitchSkin(SkinType skinType)
        {
            ResourceDictionary resource = null;
            try
            {
                switch (skinType)
                {
                    case SkinType.Starry:
                        resource = Application.LoadComponent(new Uri("/Themes/StarrySkySkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    case SkinType.Metal:
                        resource = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    case SkinType.Digital:
                        resource = Application.LoadComponent(new Uri("/Themes/DigitalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    case SkinType.LanXiang:
                        resource = Application.LoadComponent(new Uri("/Themes/LanXiangSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    case SkinType.Watch:
                        resource = Application.LoadComponent(new Uri("/Themes/WatchSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    case SkinType.Purple:
                        resource = Application.LoadComponent(new Uri("/Themes/PurpleSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                    default:
                        resource = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary; break;
                }
            }
            catch (Exception ex)
            {
                resource = Application.LoadComponent(new Uri("/Themes/MetalSkinDictionary.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            }
            return resource;
        }

        /// <summary>
        /// 判断当前程序是否已运行
        /// </summary>
        /// <param name="name">进程名称</param>
        /// <returns></returns>
        private bool JudgeProcess(string name)
        {
            bool isTrue;

            // Returns true when at least one process with this name is running on the local
            // machine; the name is given without the .exe extension.
            Process[] allProcesses = System.Diagnostics.Process.GetProcessesByName(name);
            if (allProcesses.Length > 0)
            {
                isTrue = true;
            }
            else
            {
                isTrue = false;
            }
            return isTrue;

        }
        #endregion 菜单栏

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void GetWindowNorLocation()
        {
        }
    }
}
