/*
 * Runs the device reboot and version sync screen: it shows the folders and devices under the
 * current area node, lets the operator reboot one device or sync version info for every shown
 * device, and keeps per-row state, step text and error text. A reboot goes through a confirmation,
 * a mutually exclusive device resource, a BackgroundWorker job in JobCenter and a completion
 * handler that writes the outcome back to the row and releases the resource. A sync runs each
 * device on its own thread, keyed by a fresh object that is both the resource owner and the lookup
 * key for the row. Navigation, folder double-clicks and messenger messages all go through
 * SwitchDataContext, which rebuilds the row list and reuses rows of devices already rebooting.
 * Search mode shows a filtered list of the same row objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using log4net;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// View model that owns both the normal row list and the search result list, and switches
    /// between them by whether SearchText is empty.
    /// </summary>
    public class DeviceRebootViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Service references are static, so every instance shares them and the most recently
        /// constructed instance's services are the ones used.
        /// </summary>
        static readonly ILog Lgr = LogManager.GetLogger(typeof (DeviceRebootViewModel));
        static IPilotDeploymentDbService _dbService;
        static IPilotDeploymentBusinessService _businessService;
        static INotifyService _notifyService;
        static IUserRecordService _userRecordService;
        /// <summary>
        /// Rows of devices that have been sent to reboot, keyed by DeviceId; being static, it
        /// outlives navigation so ReloadingItems can hand back the same row object and keep its
        /// live state.
        /// </summary>
        static readonly Dictionary<long, DataGridItemDeviceRebootDevice> _rebootingDevices = new Dictionary<long, DataGridItemDeviceRebootDevice>();
        //添加的指定线程资源
        static IResService _resService;

        /// <summary>
        /// Node whose children are currently listed; the search reads it, so it must be set before
        /// any search runs.
        /// </summary>
        static Node _curNode;
        /// <summary>
        /// Holds only the most recently started sync thread.
        /// </summary>
        Thread thread;
        ObservableCollection<Node> _parentNodesToArea;
        DataGridItemBase _selectedDataGridItem;
        RelayCommand<DataGridItemBase> _rebootCommand;
        RelayCommand<DataGridItemBase> _syncCommand;
        RelayCommand<MouseButtonEventArgs> _enterFolderCommand;
        RelayCommand<Node> _navigateCommand;

        string _searchText = string.Empty;

        /// <summary>
        /// Rows for the current node: folder rows first, then device rows.
        /// </summary>
        ObservableCollection<DataGridItemBase> _dataGridItems = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// Search results; these are the same row objects as in DataGridItems, not copies.
        /// </summary>
        ObservableCollection<DataGridItemBase> _dataGridItemsInSearchMode = new ObservableCollection<DataGridItemBase>();
        #endregion


        #region MEF Injection Constructor
        /// <summary>
        /// Initializes a new instance of the DeviceRebootViewModel class.
        /// </summary>
        [ImportingConstructor]
        public DeviceRebootViewModel(IUserRecordService userRecordService,INotifyService notifyService,IPilotDeploymentBusinessService businessService,IPilotDeploymentDbService dbService,IShareDataService shareDataService, IResService resService)
        {
            // Services are stored before SwitchDataContext runs, because loading rows reads the
            // reboot status and version info from the database service.
            _userRecordService = userRecordService;
            _notifyService = notifyService;
            _dbService = dbService;
            _businessService = businessService;
            _resService = resService;
            SwitchDataContext(shareDataService.CurAreaNode);
            try
            {
                // A failure while registering listeners is only logged, so the view still opens
                // with its first node loaded but will not follow later area changes.
                InitMessageListeners();
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        void InitMessageListeners()
        {
            // The second argument, false, makes each registration receive only that exact message
            // type and not derived ones.
            Messenger.Default.Register<SwitchAreaMessage>(this, false,
                m => SwitchDataContext(m.TargetNode));

            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, false,
                m =>
                {
                    // A children update is acted on only when the changed node lies on the current
                    // breadcrumb path; updates elsewhere in the tree are ignored.
                    if (ParentNodesToArea.Contains(m.TargetNode))
                    {
                        SwitchDataContext(_curNode);
                    }
                });
        }
        #endregion

        #region Props.

        /// <summary>
        /// Keeps every row that is not a folder and casts it, so any non-folder row must be a
        /// DataGridItemDeviceRebootDevice or enumeration throws.
        /// </summary>
        public IEnumerable<DataGridItemDeviceRebootDevice> DeviceItems { get {return DataGridItems.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceRebootDevice>();} }
        public IEnumerable<DataGridItemDeviceRebootDevice> DeviceItemsInSearchMode { get { return DataGridItemsInSearchMode.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceRebootDevice>(); } }

        /// <summary>
        /// The device rows the sync command works on: the search results while a search is active,
        /// otherwise every device row of the current node.
        /// </summary>
        IEnumerable<DataGridItemDeviceRebootDevice> CurDeviceItems
        {
            get
            {
                if (!IsInSearchMode)
                {
                    return DeviceItems;
                }
                else
                {
                    return DeviceItemsInSearchMode;
                }
            }
        }

        /// <summary>
        /// Breadcrumb from the area down to the current node; UpdateNavigateBar replaces the whole
        /// collection on each switch.
        /// </summary>
        public ObservableCollection<Node> ParentNodesToArea
        {
            get { return _parentNodesToArea; }
            internal set
            {
                Set(() => ParentNodesToArea, ref _parentNodesToArea, value);
            }
        }
        /// <summary>
        /// Setting a non-empty value runs the search at once; clearing it leaves the old search
        /// rows in place, but IsInSearchMode turns false so the normal list is used.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // The equality check stops an unchanged value from running the search again.
                if (_searchText == value)
                {
                    return;
                }

                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                if (!string.IsNullOrEmpty(SearchText))
                {
                    // The search text is trimmed, so " ab " searches for "ab"; whitespace-only
                    // text still counts as search mode and searches with an empty string.
                    SwitchDataContext(SearchText.Trim());
                }

                RaisePropertyChanged(() => IsInSearchMode);
            }
        }

        public bool IsInSearchMode
        {
            get
            {
                return !string.IsNullOrEmpty(SearchText);
            }
        }
        public ObservableCollection<DataGridItemBase> DataGridItems
        {
            get { return _dataGridItems; }
            set { Set(() => DataGridItems, ref _dataGridItems, value); }
        }

        public ObservableCollection<DataGridItemBase> DataGridItemsInSearchMode
        {
            get { return _dataGridItemsInSearchMode; }
            internal set { Set(() => DataGridItemsInSearchMode, ref _dataGridItemsInSearchMode, value); }
        }

        public DataGridItemBase SelectedDataGridItem
        {
            get { return _selectedDataGridItem; }
            set { Set(() => SelectedDataGridItem, ref _selectedDataGridItem, value); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Flow: confirm, reserve the device, register the row, queue a BackgroundWorker job;
        /// JobBizDeviceRebootComplete later writes the outcome and releases the reservation.
        /// </summary>
        public RelayCommand<DataGridItemBase> RebootCommand
        {
            get
            {
                return _rebootCommand ?? (_rebootCommand = new RelayCommand<DataGridItemBase>(p =>
                {
                    // Answering no to the confirmation only logs and returns; the row state is not
                    // touched.
                    bool IsReboot=_notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_isrebootdevice"), "请确认");
                    if (IsReboot==false)
                    {
                        Lgr.Debug(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_controlrebootdevice"));
                        return;
                    }
                    // The lock keeps reserving the device and registering its row atomic with
                    // respect to the completion handler and to the sync command, which lock the
                    // same instance.
                    lock (this)
                    {
                        try
                        {
                            //人员数据使用这个线程执行
                            Thread userThread = new Thread(UserDataRecordThread);
                            // Usage is recorded before the resource check, so it is recorded even
                            // when the reboot is then refused.
                            userThread.Start();

                            #region 后台线程
                            //后台线程
                            var bw = new BackgroundWorker();
                            // The three handlers carry the job: DoWork runs the reboot,
                            // ProgressChanged is fed by the worker, RunWorkerCompleted finishes
                            // the row and frees the resource.
                            bw.WorkerSupportsCancellation = true;
                            bw.DoWork += JobBizDeviceRebootStart;
                            bw.ProgressChanged += JobBizDeviceRebootProgress;
                            bw.RunWorkerCompleted += JobBizDeviceRebootComplete;
                            #endregion

                            //资源对象
                            var resDeviceReboot = new ResDevice(((DataGridItemDeviceRebootDevice)p).TargetDevice, bw, ResUsageType.MutualExclusive, $"相同IP地址或相同COM口连接的设备{((DataGridItemDeviceRebootDevice)p).ItemName}正在重启中");
                            var strInfo = string.Empty;
                            // The worker is the owner of the mutually exclusive device resource,
                            // so the completion handler can release it with DeleteRes(bw); a false
                            // return means another device on the same IP address or COM port is
                            // busy.
                            if (!_resService.TryAddRes(resDeviceReboot, ref strInfo))
                            {
                                Lgr.Info(strInfo);
                                // Only the text after the first comma of strInfo is shown: "X,Y"
                                // shows "Y"; with no comma IndexOf gives -1, the start becomes 0
                                // and the whole text is shown.
                                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + ((DataGridItemDeviceRebootDevice)p).TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfailresaion") + strInfo.Substring(strInfo.IndexOf(',') + 1), "错误");
                                // The row is marked as failed only when it is idle (Finished,
                                // NotStarted or the enum's zero value), so a row already starting
                                // or running keeps its live state.
                                if (((DataGridItemDeviceRebootDevice)p).RebootState == RebootState.Finished || ((DataGridItemDeviceRebootDevice)p).RebootState == RebootState.NotStarted || ((DataGridItemDeviceRebootDevice)p).RebootState == 0)//重启状态为成功、设备状态为无 或为初始化时
                                {
                                    ((DataGridItemDeviceRebootDevice)p).RebootState = RebootState.Error;
                                    var eMsg = LocalMessageManager.Instance.GetMessage(220030001);
                                    ((DataGridItemDeviceRebootDevice)p).ErrorInfo = eMsg.Substring(eMsg.IndexOf(",")+1);
                                    ((DataGridItemDeviceRebootDevice)p).StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + ((DataGridItemDeviceRebootDevice)p).TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfailresaion") + strInfo.Substring(strInfo.IndexOf(',') + 1);
                                }
                                return;
                            }

                            var modelDeviceReboot = new JobBizDeviceReboot();
                            modelDeviceReboot.device = ((DataGridItemDeviceRebootDevice)p).TargetDevice;

                            ((DataGridItemDeviceRebootDevice)p).RebootState = RebootState.Starting;
                            // A row is registered only the first time; on a later reboot of the
                            // same device the existing entry is reused.
                            if (!_rebootingDevices.ContainsKey(modelDeviceReboot.device.DeviceId))
                            {
                                _rebootingDevices[modelDeviceReboot.device.DeviceId] = ((DataGridItemDeviceRebootDevice)p);
                            }
                            // The business service's shared reboot list receives the same row
                            // object, so other screens see the same state.
                            Dictionary<long, DataGridItemDeviceRebootDevice> rebootTmp = _businessService.GetDeviceRebootList();
                            if (!rebootTmp.ContainsKey(modelDeviceReboot.device.DeviceId))
                            {
                                rebootTmp.Add(modelDeviceReboot.device.DeviceId, _rebootingDevices[modelDeviceReboot.device.DeviceId]);
                            }
                            // The job records the worker so JobCenter.GetJob(bw) can find it again
                            // in the completion handler.
                            var job = new JobItem
                            {
                                JobState = JobItem.JobStateEnum.Running,
                                JobBizInfo = modelDeviceReboot,
                                JobBw = bw
                            };
                            JobCenter.Instance.AddJob(job);
                            // The row is disabled until the completion handler enables it again,
                            // which blocks a second reboot click on that row.
                            _rebootingDevices[modelDeviceReboot.device.DeviceId].IsEnable = false;
                        }
                        catch (EvleliaException ex)
                        {
                            // Any failure here sets the row to Error with the common reboot
                            // failure text; the step text adds the reason taken after the first
                            // comma of the coded message.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                            ((DataGridItemDeviceRebootDevice)p).RebootState = RebootState.Error;
                            ((DataGridItemDeviceRebootDevice)p).ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);
                            var exMsg = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                            ((DataGridItemDeviceRebootDevice)p).StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + ((DataGridItemDeviceRebootDevice)p).TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfailresaion") + exMsg.Substring(exMsg.IndexOf(",") + 1);
                        }
                        catch (Exception)
                        {
                            ((DataGridItemDeviceRebootDevice)p).RebootState = RebootState.Error;
                            ((DataGridItemDeviceRebootDevice)p).ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);
                            ((DataGridItemDeviceRebootDevice)p).StepInfo = LocalMessageManager.Instance.GetMessage(220030001);
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220030001));
                        }
                    }
                }));
            }

        }
        //用户数据开一个线程进行入库操作
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("设备重启"), "null", Constants.CURR_VERSION);
        }
        /// <summary>
        /// Worker-thread body; it expects e.Argument to be the JobBizDeviceReboot of this job and
        /// looks up its row in _rebootingDevices by DeviceId, so the row must have been registered
        /// by RebootCommand.
        /// </summary>
        void JobBizDeviceRebootStart(object sender, DoWorkEventArgs e)
        {
            var bw = (BackgroundWorker)sender;
            var modelDeviceReboot = (JobBizDeviceReboot)e.Argument;

            // ErrorInfo carries the running status text here; it is written under the same lock
            // the completion handler holds.
            lock (this)
            {
                _rebootingDevices[modelDeviceReboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_runningrebootdevice");
            }

            try
            {
                // The business call receives the worker, the event args and the row so it can
                // report progress, read cancellation and update the row itself; its return value
                // becomes e.Result for the completion handler.
                _rebootingDevices[modelDeviceReboot.device.DeviceId].RebootState = RebootState.Running;
                //处理逻辑
                e.Result = _businessService.DoWork_DeviceReboot(modelDeviceReboot, bw, e, _notifyService, _rebootingDevices[modelDeviceReboot.device.DeviceId]);
            }
            catch (EvleliaException ex)
            {
                _rebootingDevices[modelDeviceReboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);//重启失败
                _rebootingDevices[modelDeviceReboot.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {

                Lgr.Error(LocalMessageManager.Instance.GetMessage(220030001));//重启失败
                _rebootingDevices[modelDeviceReboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);
                _rebootingDevices[modelDeviceReboot.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(220030001);
            }

        }

        void JobBizDeviceRebootProgress(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                var dev = (Device)e.UserState;
            }
            catch (EvleliaException ex)
            {

                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220030001));//重启失败
            }
        }

        /// <summary>
        /// Runs after the worker ends; the whole handler is under the instance lock, and the row is
        /// always enabled again, the resource released and the job marked Completed, whatever the
        /// outcome.
        /// </summary>
        void JobBizDeviceRebootComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                var bw = (BackgroundWorker)sender;
                // The job is found by its worker, which is how the completion handler gets back to
                // the device id.
                var model = JobCenter.Instance.GetJob(bw);
                var reboot = (JobBizDeviceReboot)model.JobBizInfo;
                try
                {
                    // A worker exception only records its text in ErrorInfo; RebootState keeps its
                    // earlier value.
                    if (e.Error != null)
                    {
                        var rebootVm = _rebootingDevices[reboot.device.DeviceId];
                        rebootVm.ErrorInfo = e.Error.ToString();
                        Lgr.Error(e.Error.ToString());
                    }
                    else if (e.Cancelled)
                    {
                        // On cancellation the resource is released and the job completed here,
                        // before the common steps at the end of the handler do the same.
                        _resService.DeleteRes(bw);
                        model.JobState = JobItem.JobStateEnum.Completed;
                    }
                    else
                    {
                        var rebootVm = _rebootingDevices[reboot.device.DeviceId];
                        // ErrorCode 0 means success, -1 and any other code mean failure; for
                        // example ErrorCode 0 sets Finished and appends the success text to
                        // StepInfo.
                        if (((JobResult)e.Result).ErrorCode == 0)
                        {
                            rebootVm.RebootState = RebootState.Finished;
                            _rebootingDevices[reboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_devicerevootsuccess");
                            _rebootingDevices[reboot.device.DeviceId].StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_devicerevootsuccess");
                            Lgr.Debug(LocalMessageManager.Instance.GetMessage("pilotdeploy_devicereboot_devicerevootsuccess"));


                            //通信
                            Dictionary<long, DataGridItemDeviceVersionUpload> _uploadDevices = _businessService.GetDeviceUploadList();
                            // A device whose version upload was waiting on this reboot
                            // (RunningState Reboot) is moved to Finished, since the reboot it
                            // waited for has now succeeded.
                            if (_uploadDevices.ContainsKey(reboot.device.DeviceId) && _uploadDevices[reboot.device.DeviceId].RunningState == DeviceRunningState.Reboot)
                            {
                                _uploadDevices[reboot.device.DeviceId].RunningState = DeviceRunningState.Finished;
                            }

                            // The same hand-off for the backup flow: a backup row waiting in
                            // Reboot state becomes Finished.
                            Dictionary<long, DataGridItemDeviceBackupUpload> _backupDevices = _businessService.GetDeviceBackupList();
                            if (_backupDevices.ContainsKey(reboot.device.DeviceId) && _backupDevices[reboot.device.DeviceId].RunningState == DeviceBackupState.Reboot)
                            {
                                _backupDevices[reboot.device.DeviceId].RunningState = DeviceBackupState.Finished;
                            }

                            // Success and both failure branches clear the row's selection.
                            _rebootingDevices[reboot.device.DeviceId].IsSelected = false;
                        }
                        else if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            // For failure the step text shows the device name and the part of
                            // ErrorDesc after its first comma, and ErrorInfo shows the common
                            // failure text after its first comma.
                            rebootVm.RebootState = RebootState.Error;
                            string failMessage = LocalMessageManager.Instance.GetMessage(220030001);
                            _rebootingDevices[reboot.device.DeviceId].StepInfo = (LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + rebootVm.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",")+1));
                            _rebootingDevices[reboot.device.DeviceId].ErrorInfo = failMessage.Substring(failMessage.IndexOf(",")+1);
                            
                            Lgr.Debug(LocalMessageManager.Instance.GetMessage(220030001)+((JobResult)e.Result).ErrorDesc);
                            _rebootingDevices[reboot.device.DeviceId].IsSelected = false;
                        }
                        else
                        {
                            // Codes other than 0 and -1 get the same row texts as -1 but are
                            // logged at error level.
                            rebootVm.RebootState = RebootState.Error;
                            string failMessage = LocalMessageManager.Instance.GetMessage(220030001);
                            _rebootingDevices[reboot.device.DeviceId].StepInfo = (LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + rebootVm.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_rebootfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",")+1));
                            _rebootingDevices[reboot.device.DeviceId].ErrorInfo = failMessage.Substring(failMessage.IndexOf(",")+1);
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode)+((JobResult)e.Result).ErrorCode);
                            _rebootingDevices[reboot.device.DeviceId].IsSelected = false;
                        }
                    }
                }
                catch (EvleliaException ex)
                {
                    _rebootingDevices[reboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);//重启失败
                    _rebootingDevices[reboot.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    _rebootingDevices[reboot.device.DeviceId].RebootState = RebootState.Error;
                }
                catch (Exception ex)
                {

                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220030001));

                    _rebootingDevices[reboot.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage(220030001);//重启失败
                    _rebootingDevices[reboot.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage(220030001);
                    _rebootingDevices[reboot.device.DeviceId].RebootState = RebootState.Error;
                }
                // These three steps run for every outcome, including the caught exceptions, so the
                // row never stays disabled and the device resource is always freed.
                _rebootingDevices[reboot.device.DeviceId].IsEnable = true;
                _resService.DeleteRes(bw);
                model.JobState = JobItem.JobStateEnum.Completed;
            }
        }

        /// <summary>
        /// The command argument is not read: each device row in CurDeviceItems is reserved and
        /// synced on its own thread, and all refusals are gathered into one error dialog.
        /// </summary>
        public RelayCommand<DataGridItemBase> SyncCommand
        {
            get
            {
                return _syncCommand ?? (_syncCommand = new RelayCommand<DataGridItemBase>(p =>
                {
                    string strMsg = "";
                    // Each row is handled on its own, so an exception for one device is written to
                    // that row and the loop goes on with the next.
                    foreach (var item in CurDeviceItems)
                    {
                        try
                        {
                            lock (this)
                            {
                                //资源对象
                                object syncDeviceObj = new object();
                                // A new plain object per device is both the resource owner and the
                                // key into dataGridItemDeviceRebootDevice, which getSyncDeviceType
                                // uses to find its row.
                                var resSyncDeviceReboot = new ResDevice(item.TargetDevice, syncDeviceObj, ResUsageType.MutualExclusive, $"相同IP地址或相同COM口连接的设备{item.ItemName }正在同步中");
                                var strInfo = "";

                                if (_resService.TryAddRes(resSyncDeviceReboot, ref strInfo))
                                {
                                    // The mapping must exist before the thread starts, because the
                                    // thread looks up its row by this key as its first step.
                                    lock (dataGridItemDeviceRebootDevice)
                                    {
                                        dataGridItemDeviceRebootDevice.Add(syncDeviceObj, item);
                                    }
                                    //执行线程，进行版本同步
                                    thread = new Thread(getSyncDeviceType);
                                    // Each device gets its own thread, so devices on different
                                    // connections sync in parallel while the resource service
                                    // keeps devices on one connection apart.
                                    thread.Priority = ThreadPriority.Normal;
                                    thread.Start(syncDeviceObj);
                                
                                }
                                else
                                {
                                    Lgr.Info(strInfo);
                                    // Refusal texts are joined with no separator, each cut after
                                    // its first comma as in the reboot path.
                                    strMsg = strMsg + strInfo.Substring(strInfo.IndexOf(',') + 1);
                                    // As with reboot, only an idle row is switched to Error; a row
                                    // that is running keeps its state.
                                    if (item.RebootState == RebootState.Finished || item.RebootState == RebootState.NotStarted || item.RebootState == 0)//重启状态为成功、设备状态为无 或为初始化时
                                    {
                                        item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                                        item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_syncfailresaion") + strInfo.Substring(strInfo.IndexOf(',') + 1);
                                        item.RebootState = RebootState.Error;
                                    }
                                    _resService.DeleteRes(syncDeviceObj);
                                }
                            }
                        }
                        catch (EvleliaException ex)
                        {
                            item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                            item.StepInfo = ex.Message.Substring(ex.Message.IndexOf(",")+1);
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                        }
                        catch (Exception ex)
                        {
                            item.ErrorInfo =LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                            item.StepInfo = ex.ToString();
                            Lgr.Error(ex.ToString());
                        }
                    }
                    // The error dialog appears only when at least one device was refused.
                    if (strMsg!="")
                    {
                        _notifyService.ShowError(strMsg, "错误");
                    }
                }));
            }
        }

        /// <summary>
        /// Opens a folder row on a mouse event: it walks up from the clicked element to its
        /// DataGridRow and switches to the folder's node; device rows and clicks outside a row do
        /// nothing.
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> EnterFolderCommand
        {
            get
            {
                return _enterFolderCommand ?? (_enterFolderCommand = new RelayCommand<MouseButtonEventArgs>(e =>
                {
                    var row = UiTools.FindAncestor<DataGridRow>(e.OriginalSource as DependencyObject, typeof(DataGrid));
                    if (row != null)
                    {
                        var folder = row.DataContext as DataGridItemFolder;
                        if (folder != null)
                        {
                            SwitchDataContext(folder.TargetNode);
                        }
                    }
                }));
            }
        }


        public RelayCommand<Node> NavigateCommand
        {
            get
            {
                // The breadcrumb passes the clicked node straight to SwitchDataContext.
                return _navigateCommand ?? (_navigateCommand = new RelayCommand<Node>(SwitchDataContext));
            }
        }
        #endregion

        #region Funcs
        /// <summary>
        /// Single path for changing the listed node: leave search mode, record the node, drop the
        /// old rows, build new ones and rebuild the breadcrumb, in that order.
        /// </summary>
        void SwitchDataContext(Node n)
        {
            // Clearing the search first makes IsInSearchMode false, so the view and the sync
            // command use the rebuilt normal list.
            if (!string.IsNullOrEmpty(SearchText))
            {
                SearchText = string.Empty;
            }

            // Only stores the node in _curNode, which the text search later reads.
            RegUnregCollectionChangedEvents(n);
            SaveRebootingDevices();
            ClearItems();
            ReloadingItems(n);
            UpdateNavigateBar(n);
        }

        void RegUnregCollectionChangedEvents(Node node)
        {
            if (_curNode != node)
            {
                _curNode = node;
            }
        }

        void SaveRebootingDevices()
        {
        }

        /// <summary>
        /// Each row is cleaned up before the list is emptied; rows of rebooting devices are later
        /// taken again from _rebootingDevices.
        /// </summary>
        void ClearItems()
        {
            DataGridItems.ToList().ForEach(item =>
            {
                item.Cleanup();
            });
            DataGridItems.Clear();
        }

        /// <summary>
        /// Builds folder rows from the node's child nodes, then device rows from its child devices,
        /// leaving out CAS and VCFC devices.
        /// </summary>
        void ReloadingItems(Node n)
        {
            foreach (var item in n.ChildNodesReadonly)
                DataGridItems.Add(new DataGridItemFolder(item));
            foreach (var item in n.ChildDevicesReadonly)
            {
                if (!item.IsCASDevice && !item.IsVCFCDevice)
                {
                    // The stored status maps 0 to NotStarted and 2 to Finished; null and every
                    // other value keep the default NotStarted.
                    short? rState = _dbService.GetRebootStatus(item.DeviceId);
                    //当前设备状态：正常
                    RebootState initState = RebootState.NotStarted;
                    if (rState != null)
                    {
                        switch (rState)
                        {
                            case 0:
                                initState = RebootState.NotStarted;
                                break;
                            case 2:
                                initState = RebootState.Finished;
                                break;
                        }
                    }

                    // A device with a live reboot row reuses that row, so its state, texts and
                    // disabled flag survive navigation; otherwise a new row gets the stored
                    // version info and the state mapped above.
                    DataGridItems.Add((_rebootingDevices.ContainsKey(item.DeviceId)) ? _rebootingDevices[item.DeviceId] : new DataGridItemDeviceRebootDevice(item) { VersionInfo = _dbService.GetVersionInfo(item.DeviceId), RebootState = initState });
                }
            }
        }

        void UpdateNavigateBar(Node node)
        {
            // A new collection is set each time so the setter raises one change notification for
            // the whole breadcrumb.
            ParentNodesToArea = new ObservableCollection<Node>();
            foreach (var item in node.ParentNodesToAreaReadonly)
            {
                ParentNodesToArea.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds the search list from the current node's search results, in result order.
        /// </summary>
        void SwitchDataContext(string searchText)
        {
            DataGridItemsInSearchMode.ToList().ForEach(item =>
            {
                item.Cleanup();
            });
            DataGridItemsInSearchMode.Clear();

            // Requires _curNode to be set, which SwitchDataContext(Node) does in the constructor.
            foreach (var item in _curNode.SearchChildDevices(searchText))
            {
                // Only devices that already have a row in the current list are shown, and as that
                // same row object; a match with no row, such as a CAS or VCFC device, is skipped.
                foreach (DataGridItemDeviceRebootDevice i in DeviceItems)
                {
                    if (item.DeviceId == i.TargetDevice.DeviceId)
                    {
                        DataGridItemsInSearchMode.Add(i);
                        break;
                    }
                }
            }
        }
        #endregion

        #region Event Bind
        void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        void OnNodeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        #endregion

        #region 添加设备同步方法
        /// <summary>
        /// Maps each sync's key object to its row; written on the UI thread before each sync thread
        /// starts and read by that thread.
        /// </summary>
        Dictionary<Object, DataGridItemDeviceRebootDevice> dataGridItemDeviceRebootDevice = new Dictionary<object, DataGridItemDeviceRebootDevice>();

        //获取同步设备的设备类型
        void getSyncDeviceType(object obj)
        {
            // Sync thread body: mark the row as running, log in to the device, read its version
            // info, store it on the row and in the database, log out, mark success, then remove
            // the mapping and release the resource.
            DataGridItemDeviceRebootDevice syncItem = null;
            try
            {
                lock (dataGridItemDeviceRebootDevice)
                {
                    syncItem = dataGridItemDeviceRebootDevice[obj];
                }
                //开始同步前，需要清理掉原来的信息
                syncItem.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncbegin");
                // ErrorInfo carries the running status during the sync and is overwritten with the
                // success or failure text at the end.
                syncItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncrunning");
                syncItem.RebootState = RebootState.Running;

                Device device=null;
                if (syncItem != null)
                {
                    device = syncItem.TargetDevice;
                }

                // The true value is replaced by the out argument of LoginDevice and then passed on
                // to GetDeviceSyncVersionInfo.
                bool isSyncOnline = true;
                // The device comes from the row mapped to this key; the returned connection is
                // used for the version read and then logged out.
                NewDeviceCommunication devComm = _businessService.LoginDevice(device, true, true, out isSyncOnline);

                try
                {
                    // The same version text goes to the row for display and to the database, so
                    // ReloadingItems shows it after navigation.
                    string syncInfo = _businessService.GetDeviceSyncVersionInfo(device, devComm, isSyncOnline);

                    syncItem.VersionInfo = syncInfo;
                    // The database is written before logout, so the new version is stored even if
                    // logout throws.
                    _dbService.SetVersionInfo(device.DeviceId, syncInfo);
                }
                finally
                {
                    //退出
                    devComm?.Logout();
                }

                syncItem.StepInfo += "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncsuccess");
                syncItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncsuccess");
                syncItem.RebootState = RebootState.Finished;

                //同步完成后删除空间资源字典对的值
                lock (dataGridItemDeviceRebootDevice)
                {
                    dataGridItemDeviceRebootDevice.Remove(obj);
                }

                // The resource is released only after the row is finished, so another device on
                // the same connection cannot start while this one is still marked running.
                _resService.DeleteRes(obj);

            }
            catch (EvleliaException ex)
            {
                // Every failure sets the row to Error and releases the resource; the mapping entry
                // stays in the dictionary.
                syncItem.RebootState = RebootState.Error;
                syncItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                syncItem.StepInfo = ex.Message.Substring(ex.Message.IndexOf(",")+1);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));

                _resService.DeleteRes(obj);
            }
            catch (EvleliaDeviceConnException ex)
            {
                // Connection failures show the network error text after its first comma, and the
                // exception text after its first comma as the step.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                syncItem.RebootState = RebootState.Error;
                string netErrMsg = LocalMessageManager.Instance.GetMessage(220000031);
                syncItem.ErrorInfo = netErrMsg.Substring(netErrMsg.IndexOf(",")+1);
                syncItem.StepInfo = ex.Message.Substring(ex.Message.IndexOf(",")+1);
                _resService.DeleteRes(obj);
            }
            catch (Exception ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ToString()));
                syncItem.RebootState = RebootState.Error;
                string netErrMsg = LocalMessageManager.Instance.GetMessage(220000031);
                syncItem.ErrorInfo = netErrMsg.Substring(netErrMsg.IndexOf(",")+1);
                syncItem.StepInfo = ex.ToString();
                _resService.DeleteRes(obj);
            }
        }
        #endregion
    }
}
