/*
 * Composes the window through MEF before showing it. The two imported services come from
 * Evlelia.Common.dll and Evlelia.CommonTools.dll in the base directory. A usage record for this
 * tool is then sent on a separate thread, so the window does not wait for it.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Windows;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.CommonTools.SwitchSingleBoardQuery.Util;
using Evlelia.CommonTools.SwitchSingleBoardQuery.ViewModel;
using log4net;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    public partial class MainWindow : Window
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }

        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        public MainWindow()
        {
            try
            {
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
                // ComposeParts sets the private imported properties, so it has to run before the
                // thread reads them.
                new CompositionContainer(catalog).ComposeParts(this);
                new Thread(() => _userRecordService.RecordUserData("tool_data", Helper.GetAccountName(), Helper.GetAccountType(),
                    _toolRecordService.GetToolID("路由器单板子卡查询"), "null", Helper.GetBiaoGanVersion())).Start();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            // Reached even when composition failed, since the catch only logs the exception.
            InitializeComponent();
            DataContext = new MainViewModel();
        }
    }
}
