/*
 * Holds the technical announcements shown in a full-screen view and an enable flag for its export
 * button. ExportReportCommand disables the button and then invokes every handler subscribed
 * through TechAnnExportEvent, so the export work itself is done by subscribers.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.Model;
using log4net;

namespace Evlelia.Maintenance.ViewModel
{
    public class TechnologyAnnouncementFullScreenDisplayViewModel : ViewModelBase
    {


        /// <summary>
        /// An instance field, so each view model looks up its own logger reference.
        /// </summary>
        ILog Lgr = LogManager.GetLogger(typeof(TechnologyAnnouncementFullScreenDisplayViewModel));

        private ObservableCollection<TechAnnounce> _techAnnoCheckedObserList = new ObservableCollection<TechAnnounce>();

        public TechnologyAnnouncementFullScreenDisplayViewModel(ObservableCollection<TechAnnounce> techAnnoCheckedObserList, bool exportReportEnabled)
        {
            TechAnnoCheckedObserList = techAnnoCheckedObserList;
            ExportReportEnabled = exportReportEnabled;
            Lgr.Info("初始化DiagnosticAnalysisViewResultFullScreenDisplayViewModel构造函数");
        }

        /// <summary>
        /// 传过的技术公告集合
        /// </summary>
        public ObservableCollection<TechAnnounce> TechAnnoCheckedObserList
        {
            get { return _techAnnoCheckedObserList; }
            set
            {
                // Compares references only: assigning the same collection raises no change
                // notification, while a different collection with equal contents does.
                if (_techAnnoCheckedObserList == value) return;
                _techAnnoCheckedObserList = value;
                RaisePropertyChanged("TechAnnoCheckedObserList");
            }
        }

        private bool _exportReportEnabled = true;

        /// <summary>
        /// 导出报告按钮是否可用
        /// </summary>
        public bool ExportReportEnabled
        {
            get
            {
                return _exportReportEnabled;
            }
            set
            {
                Set("ExportReportEnabled", ref _exportReportEnabled, value);
            }
        }

        private RelayCommand _exportReportCommand;

        /// <summary>
        /// 导出技术公告报告命令
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get { return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
            {
                // The button is disabled before the handlers run, and nothing in this class sets
                // it back to true.
                ExportReportEnabled = false;
                tg();
            })); }
        }

        public delegate void TechAnnExportEventHandler();

        /// <summary>
        /// 技术公告报告批量导出事件
        /// </summary>
        public event TechAnnExportEventHandler TechAnnExportEvent
        {
            // The custom accessors store handlers in the private delegate tg, which the export
            // command invokes in subscription order.
            add { tg += value; }
            remove { tg -= value; }
        }
        TechAnnExportEventHandler tg;
    } 

}
