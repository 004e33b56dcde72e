/*
 * Hosts the main window: the constructor first fills the three service imports from two
 * assemblies, then builds the window and starts a thread that records this start as a usage event,
 * with account details read from the registry. Once the window is loaded, the device combo box's
 * text goes to the view model, and the title-bar handlers switch the window state while keeping
 * the maximize and restore buttons mutually exclusive.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel;
using Evlelia.CommonTools.Service.Interface;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.View
{
    /// <summary>
    ///     MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        #region export

        //用户行为登记接口
        [Import(typeof (IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }

        //注册表操作接口
        [Import(typeof (IRegistryService))]
        private IRegistryService _registryService { get; set; }

        //工具统计
        [Import(typeof (IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        #endregion

        public MainWindow()
        {
            // Each DirectoryCatalog scans only the program folder and only files matching the
            // given name, so exports in other assemblies are never found.
            AggregateCatalog catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory,
                "Evlelia.Common.dll"));
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory,
                "Evlelia.CommonTools.dll"));

            CompositionContainer container = new CompositionContainer(catalog);
            // ComposeParts assigns the three [Import] properties, and MEF throws here if any of
            // them has no matching export; composition must come before the thread below, which
            // uses all three.
            container.ComposeParts(this);

            InitializeComponent();

            //窗体尺寸变化事件
            SizeChanged += Window_SizeChanged;

            Utils.Helper.SetResources();

            //窗体加载事件
            Loaded += Window_Loaded;

            //用户数据记录
            Thread UserRecThread = new Thread(UserDataRecordThread);
            // This is a foreground thread, so the process stays alive after the window closes
            // until the record call returns.
            UserRecThread.Start();
        }

        private void UserDataRecordThread()
        {
            // The account name and type are read on this worker thread, and the tool ID is looked
            // up by name through the tool-record service.
            _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("功耗配电计算"),"null",Utils.Helper.GetBiaoGanVersion());
        }

        private string GetAccountType()
        {
            // Any registry value other than "0", "1" or "2", including null, and any exception
            // from the read all yield "0"; a stored "3", for example, becomes "0".
            string v = "0";
            try
            {
                v = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (v != "0" &&
                    v != "1" &&
                    v != "2")
                {
                    v = "0";
                }
            }
            catch (Exception)
            {
            }
            return v;
        }

        /// <summary>
        ///     获取注册表中账户信息
        /// </summary>
        /// <returns></returns>
        private string GetAccountName()
        {
            // Exceptions from the registry read are swallowed, so the name stays empty.
            string v = "";
            try
            {
                v = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
            }
            catch (Exception)
            {
            }
            return v;
        }

        /// <summary>
        ///     窗体加载事件
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainViewModel mVModel = DataContext as MainViewModel;

            // This runs on Loaded, when the combo box already shows its first item, so the view
            // model gets the starting device without waiting for a selection change.
            string checkTag = device_Cmb.Text;
            mVModel.SelectChangedParam(checkTag);
        }


        /// <summary>
        ///     窗口尺寸变化时样式调整
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // When the window is minimized, neither branch runs, so the buttons keep the state
            // they had before.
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
        ///     最小化按钮
        /// </summary>
        private void MiniMize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        ///     最大化按钮
        /// </summary>
        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            // The buttons are also set here, not left only to Window_SizeChanged, so the swap
            // happens right away on the click.
            WindowState = WindowState.Maximized;

            maxMize.Visibility = Visibility.Collapsed;
            normalMize.Visibility = Visibility.Visible;
        }

        /// <summary>
        ///     关闭按钮
        /// </summary>
        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     还原窗口尺寸
        /// </summary>
        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
            maxMize.Visibility = Visibility.Visible;
            normalMize.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        ///     help点击事件
        /// </summary>
        private void helpButton_Click(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
