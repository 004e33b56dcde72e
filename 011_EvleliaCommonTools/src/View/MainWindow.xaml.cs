/*
 * Code-behind for the tool window. The constructor first composes MEF parts from
 * Evlelia.Common.dll in the application directory to fill the notification service, then builds
 * the XAML controls. After that it binds two list controls to one collection of tool records taken
 * from a CommonToolUctrViewModel. A composition failure is logged, and shown to the user only when
 * the service import was already set, but construction still continues. The remaining handlers
 * just minimize or close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.ViewModel;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Evlelia.Common.ServicesExport;
using log4net;

namespace Evlelia.CommonTools.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the tool records from uctr; both list controls show this one instance.
        /// </summary>
        private ObservableCollection<ToolRdData> listtoolrd;
         
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));


        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }

        private CommonToolUctrViewModel uctr = new CommonToolUctrViewModel();

        public MainWindow()
        {
            try
            {
                AggregateCatalog catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                CompositionContainer container = new CompositionContainer(catalog);
                container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // A failure during composition can leave the import unset, so the error dialog is
                // skipped in that case.
                if (_notifyService != null)
                {
                    _notifyService.ShowError("初始化界面失败。", "错误", null);
                }
            }

            // Must run before the following lines, which use the named controls it creates.
            InitializeComponent();
            listtoolrd = uctr.ToolRdData();
            listtool.ItemsSource = listtoolrd;
            // Sharing one collection means any change to it appears in both views at once.
            listtool1.ItemsSource = listtoolrd;
            Owner = App.Current.MainWindow;
            iconViewRadioButton.IsChecked = true;
              // DataContext gets a new view model instance, separate from the uctr field whose
              // records feed the lists.
              this.DataContext = new CommonToolUctrViewModel();
        }

        private void miniMize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    

    }
}
