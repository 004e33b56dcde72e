/*
 * Runs the three steps of the reboot check over CheckedDevices: StepOneNextCommand reads versions,
 * StartCollectCommand collects and judges, and ExportReportCommand writes reports for the chosen
 * sessions. Run drives the first two on one BackgroundWorker, held in the worker field, which
 * StopCollectCommand cancels and the service calls receive. isRebootCheckBusying is set before
 * each background job and cleared when it completes, so a second step cannot start while one runs;
 * Busy tells the user and refuses. When each step completes, it writes a summary string that the
 * view shows.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.Job;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Service.Interface;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// The abnormal reboot check of the devices chosen from the device manager's menu: the next step reads each
    /// device's model and version (IRebootCheckService.GetDeviceVersion), the check collects and judges each device
    /// (RebootCollectForOneDevice), the export writes one report per device (RebootExport).
    /// </summary>
    public partial class SwitchAbnormalRebootCheckViewModel
    {
        private readonly IRebootCheckService _rebootCheckService;
        private readonly INotifyService _notifyService;
        /// <summary>
        /// The worker of the running version read or collect. The work lambdas read this field
        /// rather than a captured copy, so Run assigns it before RunWorkerAsync and each service
        /// call gets the current worker.
        /// </summary>
        private BackgroundWorker worker;

        public SwitchAbnormalRebootCheckViewModel(IRebootCheckService rebootCheckService, INotifyService notifyService)
        {
            _rebootCheckService = rebootCheckService;
            _notifyService = notifyService;
        }

        private ObservableCollection<DataGridItemDeviceRebootCollect> _rebootCollectList = new ObservableCollection<DataGridItemDeviceRebootCollect>();
        public ObservableCollection<DataGridItemDeviceRebootCollect> RebootCollectList
        {
            get { return _rebootCollectList; }
            set { Set(() => RebootCollectList, ref _rebootCollectList, value); }
        }

        private ObservableCollection<RebootCheckSession> _rebootSessionList = new ObservableCollection<RebootCheckSession>();
        public ObservableCollection<RebootCheckSession> RebootSessionList
        {
            get { return _rebootSessionList; }
            set { Set(() => RebootSessionList, ref _rebootSessionList, value); }
        }

        /// <summary>
        /// Shows a notice when a job is running and returns the flag, so a command can open with if
        /// (Busy()) return;.
        /// </summary>
        private bool Busy()
        {
            if (isRebootCheckBusying)
            {
                _notifyService.ShowInfo(Common.Model.LocalResource.LocalMessageManager.Instance.GetMessage("maintenance_reboot_select_file_later"), "通知");
            }
            return isRebootCheckBusying;
        }

        /// <summary>Runs work for each device in the background, the job marked busy meanwhile.</summary>
        private void Run(System.Func<DataGridItemDeviceRebootCollect, DoWorkEventArgs, JobResult> work, System.Action done)
        {
            isRebootCheckBusying = true;
            // The loop iterates a snapshot of the list, so replacing RebootCollectList during the
            // run does not disturb it; the row objects themselves are shared with the grid and
            // change state as the loop goes.
            var items = RebootCollectList.ToList();
            worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) =>
            {
                foreach (DataGridItemDeviceRebootCollect item in items)
                {
                    // Cancellation is checked only between devices; the device in progress gets
                    // the worker and event arguments and finishes its call first.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    item.CollectState = ProcessState.Processing;
                    JobResult result = work(item, e);
                    // Any nonzero ErrorCode marks the row Trouble, and ErrorDesc overwrites
                    // ErrorInfo whether the call succeeded or not.
                    item.CollectState = result.ErrorCode == 0 ? ProcessState.Completed : ProcessState.Trouble;
                    item.ErrorInfo = result.ErrorDesc;
                }
            };
            // This also runs after a cancel or an exception in DoWork, so the flag is always
            // cleared and done builds its summary from whatever states the rows reached.
            worker.RunWorkerCompleted += (s, e) =>
            {
                isRebootCheckBusying = false;
                done();
            };
            worker.RunWorkerAsync();
        }

        private RelayCommand _stepOneNextCommand;
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    // Until SetCheckedDevChildrenCompositeNames has been called, CheckedDevices is
                    // null and the command does nothing.
                    if (Busy() || CheckedDevices == null) return;
                    RebootCollectList = new ObservableCollection<DataGridItemDeviceRebootCollect>(CheckedDevices.Select(d => new DataGridItemDeviceRebootCollect(d)));
                    // Sessions from an earlier collect are dropped, so an export before the next
                    // collect finds no sessions.
                    RebootSessionList = new ObservableCollection<RebootCheckSession>();
                    IsNextStepEnabled = false;
                    Run((item, e) => _rebootCheckService.GetDeviceVersion(item, worker, e, false, null), () =>
                    {
                        IsNextStepEnabled = true;
                        // A failed row shows its error in place of a model. For example, devices A
                        // and B give "A: model-x  ||  B: <error text>".
                        StepTwoSummary = string.Join("  ||  ", RebootCollectList.Select(i => i.ItemName + ": " + (string.IsNullOrEmpty(i.ErrorInfo) ? i.DeviceModel : i.ErrorInfo)));
                    });
                }));
            }
        }

        private RelayCommand _startCollectCommand;
        public RelayCommand StartCollectCommand
        {
            get
            {
                return _startCollectCommand ?? (_startCollectCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    foreach (var item in RebootCollectList)
                    {
                        item.ClearEarlyResult();
                    }
                    // A row with no model from step one is not collected: it gets ErrorCode -1, so
                    // Run marks it Trouble and writes its own ErrorInfo back to it.
                    Run((item, e) => string.IsNullOrEmpty(item.DeviceModel) ? new JobResult { ErrorCode = -1, ErrorDesc = item.ErrorInfo }
                        : _rebootCheckService.RebootCollectForOneDevice(item, worker, e, false, null), () =>
                    {
                        // Only rows that completed become sessions, each preselected for export,
                        // with the collected times, issue and suggestion copied in.
                        RebootSessionList = new ObservableCollection<RebootCheckSession>(RebootCollectList.Where(i => i.CollectState == ProcessState.Completed).Select(i => new RebootCheckSession
                        {
                            TargetDevice = i.TargetDevice,
                            IsChoosed = true,
                            DeviceName = i.TargetDevice.DeviceName,
                            DeviceIp = i.TargetDevice.DeviceAddress,
                            DeviceModel = i.DeviceModel,
                            DeviceVersion = i.DeviceVersion,
                            ProcessTime = i.ProcessTime,
                            DeviceTime = i.DeviceTime,
                            IssueDes = i.IssueDes,
                            Suggestion = i.Suggestion
                        }));
                        StepThreeSummary = string.Join("  ||  ", RebootCollectList.Select(i => i.ItemName + ": " + (i.CollectState == ProcessState.Completed ? i.Suggestion : i.ErrorInfo)));
                    });
                }));
            }
        }

        private RelayCommand _stopCollectCommand;
        public RelayCommand StopCollectCommand
        {
            get
            {
                return _stopCollectCommand ?? (_stopCollectCommand = new RelayCommand(() =>
                {
                    // Cancels only the version-read or collect worker; the export runs on its own
                    // worker and is not stopped here.
                    if (worker != null && worker.IsBusy)
                    {
                        worker.CancelAsync();
                    }
                }));
            }
        }

        private RelayCommand _exportReportCommand;
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    // The chosen sessions are listed on the UI thread before the worker starts, so
                    // ticking boxes in the grid afterwards does not change this export.
                    var sessions = RebootSessionList.Where(s => s.IsChoosed).ToList();
                    isRebootCheckBusying = true;
                    var exportWorker = new BackgroundWorker();
                    exportWorker.DoWork += (s, e) =>
                    {
                        // Each session is exported in turn, and only the failures' descriptions
                        // are kept. An exception in one export ends the loop and arrives as
                        // e.Error.
                        e.Result = sessions.Select(session => _rebootCheckService.RebootExport(new JobBizRebootExport { device = session.TargetDevice, rebootSession = session }, false))
                            .Where(r => r.ErrorCode != 0).Select(r => r.ErrorDesc).ToList();
                    };
                    exportWorker.RunWorkerCompleted += (s, e) =>
                    {
                        isRebootCheckBusying = false;
                        // For example, three sessions with one failed export give a one-line error
                        // box, while no failures give the success message.
                        var errors = e.Error == null ? (System.Collections.Generic.List<string>)e.Result : new System.Collections.Generic.List<string> { e.Error.Message };
                        if (errors.Count == 0)
                        {
                            _notifyService.ShowInfo(Common.Model.LocalResource.LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORT_SUCCESS), "通知");
                        }
                        else
                        {
                            _notifyService.ShowError(string.Join("\r\n", errors), "错误");
                        }
                    };
                    exportWorker.RunWorkerAsync();
                }));
            }
        }
    }
}
