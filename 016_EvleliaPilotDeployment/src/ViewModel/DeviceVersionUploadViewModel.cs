/*
 * Lists the child folders and devices of the current area node, lets the operator start or stop a
 * version upload per device, and reads back and stores each listed device's running version.
 * SwitchDataContext(Node) is the single path that rebuilds the grid: it records the node as
 * current, refills DataGridItems and rebuilds the navigation path, and it runs on construction, on
 * navigation and on area messages. Upload rows are kept in a static dictionary shared with the
 * upload dialog, so a reload reuses a row that is still uploading instead of creating a fresh one.
 * Syncing reserves each device on the UI thread first, then queues the reservation tokens for a
 * dispatcher thread that starts up to MAX_THREAD_NUM workers. Each worker reads one device's
 * version and releases its reservation, and the last worker to finish re-enables the sync button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Window = System.Windows.Window;
using System.Windows;
using Evlelia.PilotDeployment.View;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// View model behind the device version upload screen; collaborators arrive through the MEF
    /// importing constructor, and several fields are static, so every instance sees the same
    /// current node, services and uploading rows.
    /// </summary>
    public class DeviceVersionUploadViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper bound on sync workers running at once; the dispatcher thread in SyncCommand starts
        /// a new worker only while threadNum is below this value.
        /// </summary>
        private const int MAX_THREAD_NUM = 10;
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DeviceVersionUploadViewModel));
        private readonly IPilotDeploymentDbService _dbService;
        private readonly IPilotDeploymentBusinessService _businessService;
        /// <summary>
        /// Guards threadNum, which the dispatcher thread increments and the worker threads
        /// decrement.
        /// </summary>
        private object syncLock = new object();
        private INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        /// <summary>
        /// Upload rows keyed by DeviceId; it is passed to the upload dialog through InitParam, and
        /// ReloadingItems returns the stored row for any device found here, so the row's state
        /// survives leaving and re-entering a folder.
        /// </summary>
        private static readonly Dictionary<long, DataGridItemDeviceVersionUpload> _uploadingDevices = new Dictionary<long, DataGridItemDeviceVersionUpload>();
        private static IResService _resService;
        /// <summary>
        /// Node whose contents are shown; it is static, so all instances share it, and it is read
        /// by search and by the running-device filter.
        /// </summary>
        private static Node _curNode;
        /// <summary>
        /// Holds only the most recently started sync worker and is overwritten on each start.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Maps each reservation token handed to the resource service to the row it reserved; it is
        /// cleared at the start of every sync and read by workers to find their row.
        /// </summary>
        private Dictionary<object, DataGridItemDeviceVersionUpload> deviceUploadVersionItemDic = new Dictionary<object, DataGridItemDeviceVersionUpload>();
        /// <summary>
        /// The open tips window, or null when none is open; TipsCommand uses it to decide between
        /// creating a window and reactivating the existing one.
        /// </summary>
        private TipsView tipsV;

        #region 构造函数
        [ImportingConstructor]
        public DeviceVersionUploadViewModel(IUserRecordService userRecordService, INotifyService notifyService, IPilotDeploymentBusinessService businessService,
                                             IPilotDeploymentDbService dbService, IShareDataService shareDataService, IResService resService)
        {
            // The user record service is stored in a static field, so the last constructed
            // instance sets it for all instances.
            _userRecordService = userRecordService;
            _notifyService = notifyService;
            _dbService = dbService;
            _businessService = businessService;
            _resService = resService;
            // Loads the shared current area before the listeners are registered, so
            // ParentNodesToArea already holds a collection when the UpdateNodeChildrenMessage
            // handler first reads it.
            SwitchDataContext(shareDataService.CurAreaNode);

            // A TipsView sent through the messenger that matches the open tips window clears
            // tipsV, so the next TipsCommand creates a new window.
            Messenger.Default.Register<TipsView>(this, (m) =>
            {
                if (m == this.tipsV)
                {
                    this.tipsV = null;
                }
            });

            // A failure while registering listeners is only logged, so construction still
            // completes with the initial area loaded.
            try
            {
                InitMessageListeners();
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }

        #region 初始化消息监听.
        /// <summary>
        /// Registers area and child-update listeners; the false argument makes MVVM Light deliver
        /// only messages of exactly these types and not of derived types.
        /// </summary>
        private void InitMessageListeners()
        {
            Messenger.Default.Register<SwitchAreaMessage>(this, false,
                                                          m => SwitchDataContext(m.TargetNode));

            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, false,
                                                                  m =>
                                                                      {
                                                                          // Reloads only when the updated node lies on the
                                                                          // current navigation path, so updates elsewhere in
                                                                          // the tree leave the grid untouched.
                                                                          if (ParentNodesToArea.Contains(m.TargetNode))
                                                                          {
                                                                              SwitchDataContext(_curNode);
                                                                          }
                                                                      });
        }
        #endregion

        #endregion

        #region Internal propertites - Don't use in binding
        /// <summary>
        /// Filters out Dir entries and casts the rest, so any non-Dir entry of another type would
        /// throw InvalidCastException during enumeration; ReloadingItems adds only folder items and
        /// upload rows.
        /// </summary>
        public IEnumerable<DataGridItemDeviceVersionUpload> DeviceItems { get { return DataGridItems.Where(item => item.ItemType != NodeDeviceType.Dir).Cast<DataGridItemDeviceVersionUpload>(); } }

        public IEnumerable<DataGridItemDeviceVersionUpload> DeviceItemsInSearchMode { get { return DataGridItemsInSearchMode.Where(item => item.ItemType != NodeDeviceType.Dir).Cast<DataGridItemDeviceVersionUpload>(); } }

        #endregion

        /// <summary>
        /// Rows that sync acts on: the search results while SearchText is non-empty, otherwise the
        /// current folder's device rows.
        /// </summary>
        private IEnumerable<DataGridItemDeviceVersionUpload> CurDeviceItems
        {
            get
            {
                return IsInSearchMode ? DeviceItemsInSearchMode : DeviceItems;
            }
        }

        #region Propertites
        private ObservableCollection<Node> _parentNodesToArea;
        /// <summary>
        /// Gets or sets the ParentNodes property.  This observable collection 
        /// contains the navigate path. If you want to update this property 
        /// don't clear the collection, because the data bindings on UI element
        /// will be lost. Instead, you should create a new one
        /// </summary>
        public ObservableCollection<Node> ParentNodesToArea
        {
            get
            {
                return _parentNodesToArea;
            }
            set
            {
                Set(() => ParentNodesToArea, ref _parentNodesToArea, value);
            }
        }

        private string _searchText = string.Empty;
        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Equal values return early, so neither a reload nor a change notification happens
                // when the text does not change.
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
                // Only non-empty text rebuilds the search list; clearing the text leaves
                // DataGridItemsInSearchMode as it was, while IsInSearchMode turns false and
                // CurDeviceItems switches back to DeviceItems.
                if (!string.IsNullOrEmpty(SearchText))
                {
                    SwitchDataContext(SearchText.Trim());
                }
                // IsInSearchMode has no setter of its own, so its change is raised here each time
                // the text changes.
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

        private bool _isShowRunningDevice;
        /// <summary>
        /// 是否显示正在同步的设备
        /// </summary>
        public bool IsShowRunningDevice
        {
            get
            {
                return _isShowRunningDevice;
            }
            set
            {
                if (_isShowRunningDevice == value)
                {
                    return;
                }
                _isShowRunningDevice = value;
                RaisePropertyChanged(() => IsShowRunningDevice);
                // Turning the filter on refreshes DataGridItemsRunningDevices from the current
                // rows; turning it off leaves the last list in place.
                if (_isShowRunningDevice)
                {
                    UpdateRunningDevices();
                }
            }
        }

        private DataGridItemBase _selectedDataGridItem;
        /// <summary>
        /// 设置选中的DataGridItem
        /// </summary>
        public DataGridItemBase SelectedDataGridItem
        {
            get
            {
                return _selectedDataGridItem;
            }
            set
            {
                this.Set("SelectedDataGridItem", ref this._selectedDataGridItem, value);
            }
        }

        private bool _syncButtonEnabled = true;
        public bool SyncButtonEnabled
        {
            get
            {
                return _syncButtonEnabled;
            }
            set
            {
                if (_syncButtonEnabled == value)
                {
                    return;
                }
                _syncButtonEnabled = value;
                RaisePropertyChanged(() => SyncButtonEnabled);
                // Becomes true again when a sync ends, and the running-device list is then
                // refreshed so rows the sync finished leave it.
                if (_syncButtonEnabled)
                {
                    UpdateRunningDevices();
                }
            }
        }

        private ObservableCollection<DataGridItemBase> _dataGridItems = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// Gets or sets the DataGridItems property.  
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItems
        {
            get
            {
                return _dataGridItems;
            }
            set
            {
                Set(() => DataGridItems, ref _dataGridItems, value);
            }
        }

        private ObservableCollection<DataGridItemBase> _dataGridItemsInSearchMode = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// 搜索模式下显示的Items
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItemsInSearchMode
        {
            get
            {
                return _dataGridItemsInSearchMode;
            }
            internal set
            {
                Set(() => DataGridItemsInSearchMode, ref _dataGridItemsInSearchMode, value);
            }
        }

        private ObservableCollection<DataGridItemBase> _dataGridItemsRunningDevices = new ObservableCollection<DataGridItemBase>();
        /// <summary>
        /// 正在运行的设备Items
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItemsRunningDevices
        {
            get
            {
                return _dataGridItemsRunningDevices;
            }
            internal set
            {
                Set(() => DataGridItemsRunningDevices, ref _dataGridItemsRunningDevices, value);
            }
        }

        #endregion Propertites

        #region Commands

        #region 上传版本
        private RelayCommand<DataGridItemBase> _startUploadCommand;
        /// <summary>
        /// Gets the StartUploadCommand.
        /// </summary>
        public RelayCommand<DataGridItemBase> StartUploadCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                return _startUploadCommand
                    ?? (_startUploadCommand = new RelayCommand<DataGridItemBase>(
                                          p =>
                                          {
                                              try
                                              {
                                                  // A row still initialising or stopping its
                                                  // initialisation is refused: the reason goes into
                                                  // ErrorInfo and StepInfo, a notice is shown, and no
                                                  // dialog opens.
                                                  if ((p as DataGridItemDeviceVersionUpload).RunningState == DeviceRunningState.InitStarting ||
                                                          (p as DataGridItemDeviceVersionUpload).RunningState == DeviceRunningState.InitRunning)
                                                  {
                                                      ((DataGridItemDeviceVersionUpload)p).ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing");
                                                      ((DataGridItemDeviceVersionUpload)p).StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + ((DataGridItemDeviceVersionUpload)p).TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing");
                                                      _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initing"), "通知");
                                                      return;
                                                  }
                                                  else if ((p as DataGridItemDeviceVersionUpload).RunningState == DeviceRunningState.InitStoping)
                                                  {
                                                      ((DataGridItemDeviceVersionUpload)p).ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                                                      ((DataGridItemDeviceVersionUpload)p).StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + ((DataGridItemDeviceVersionUpload)p).TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_uploadinitfailresaion") + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping");
                                                      _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_initstopping"), "通知");
                                                      return;
                                                  }

                                                  // The dialog's view model comes from the view's
                                                  // DataContext, so UploadVersionView must set a
                                                  // DataContext of type UploadVersionViewModel before
                                                  // it is used here.
                                                  var uploadVersionView = new UploadVersionView();
                                                  var uploadVersionViewModel = uploadVersionView.DataContext as UploadVersionViewModel;
                                                  // The dialog receives the shared uploading-row
                                                  // dictionary together with the row and its device,
                                                  // which lets it record rows that are uploading.
                                                  bool flag = uploadVersionViewModel.InitParam(_uploadingDevices, uploadVersionView, ((DataGridItemDeviceVersionUpload)p), ((DataGridItemDeviceVersionUpload)p).TargetDevice,
                                                      LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_versionupload"));
                                                  // A true result from InitParam ends the command
                                                  // here, before the usage record and before the popup
                                                  // is shown.
                                                  if (flag)
                                                  {
                                                      return;
                                                  }
                                                  // The usage record is written on its own thread, so
                                                  // ShowPopup does not wait for it.
                                                  var userDataRecordThread = new Thread(UserDataRecordThread);
                                                  userDataRecordThread.Start();
                                                  _notifyService.ShowPopup(uploadVersionView);
                                              }
                                              catch (EvleliaException ex)
                                              {
                                                  Lgr.Error(ex.Message);
                                              }
                                              catch (Exception ex1)
                                              {
                                                  Lgr.Error(ex1.ToString());
                                              }
                                          }));
            }
        }

        /// <summary>
        /// Records one use of the version upgrade module through the user record service, using the
        /// constants and the module id it looks up.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data",
                        Constants.BiaoGanAccountName,
                        Constants.BiaoGanAccountType,
                        _userRecordService.GetModuleID("版本升级"), "null",
                        Constants.CURR_VERSION);
        }
        #endregion

        #region 停止单个设备版本上传
        private RelayCommand<DataGridItemBase> _stopUploadCommand;
        /// <summary>
        /// Gets the StopUploadCommand.
        /// </summary>
        public RelayCommand<DataGridItemBase> StopUploadCommand
        {
            get
            {
                return _stopUploadCommand
                    ?? (_stopUploadCommand = new RelayCommand<DataGridItemBase>(
                                          p =>
                                          {
                                              try
                                              {
                                                  // Stopping applies only to a row in Starting or
                                                  // Running; in any other state the command does
                                                  // nothing.
                                                  if ((((DataGridItemDeviceVersionUpload)p).RunningState).Equals(DeviceRunningState.Starting) || (((DataGridItemDeviceVersionUpload)p).RunningState).Equals(DeviceRunningState.Running))
                                                  {
                                                      // Both buttons are disabled before the stop request,
                                                      // so the row cannot be started or stopped again
                                                      // while it is being stopped.
                                                      if (_businessService.GetJobBizVersionUploadList() != null)
                                                      {
                                                          ((DataGridItemDeviceVersionUpload)p).IsStartEnable = false;
                                                          ((DataGridItemDeviceVersionUpload)p).IsStopEnable = false;
                                                          // The running job is looked up by the device id
                                                          // rendered as a string, which is the key this list
                                                          // uses.
                                                          JobBizVersionUpload jobBizVersionUpload = _businessService.GetJobBizVersionUploadList()[((DataGridItemDeviceVersionUpload)p).TargetDevice.DeviceId.ToString()];
                                                          ((DataGridItemDeviceVersionUpload)p).RunningState = DeviceRunningState.Stoping;
                                                          ((DataGridItemDeviceVersionUpload)p).ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_stoppingversionupload");

                                                          // StopUpdate receives both the row and its job, and
                                                          // the row stays in Stoping until something else
                                                          // changes its state.
                                                          _businessService.StopUpdate(p as DataGridItemDeviceVersionUpload, jobBizVersionUpload);
                                                      }
                                                  }
                                              }
                                              catch (EvleliaException ex)
                                              {
                                                  // On any failure the row is set to Error with a
                                                  // fixed localised message, whatever the exception
                                                  // was.
                                                  Lgr.Error(ex.Message);
                                                  ((DataGridItemDeviceVersionUpload)p).RunningState = DeviceRunningState.Error;
                                                  ((DataGridItemDeviceVersionUpload)p).ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);

                                              }
                                              catch (Exception ex1)
                                              {
                                                  Lgr.Error(ex1.ToString());
                                                  ((DataGridItemDeviceVersionUpload)p).RunningState = DeviceRunningState.Error;
                                                  ((DataGridItemDeviceVersionUpload)p).ErrorInfo = LocalMessageManager.Instance.GetMessage(220020004);

                                              }
                                          }));
            }
        }
        #endregion

        #region 同步版本
        private RelayCommand<DataGridItemBase> _syncCommand;
        /// <summary>
        /// Gets the SyncCommand.
        /// </summary>
        public RelayCommand<DataGridItemBase> SyncCommand
        {
            get
            {
                // Reading versions is refused while the running-device filter is on; otherwise
                // devices are reserved here on the calling thread, and only the reading runs on
                // background threads.
                return _syncCommand
                    ?? (_syncCommand = new RelayCommand<DataGridItemBase>(
                                          p =>
                                          {
                                              //运行时不能同步设备
                                              if (IsShowRunningDevice)
                                              {
                                                  _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_step_runsync"), "通知");
                                                  return;
                                              }

                                              // Gathers the reasons of every failed reservation,
                                              // separated by tabs, so that a single error box
                                              // lists them all.
                                              string syncReslut = "";
                                              //此处不可以使用异步执行，需要等把资源占用到了之后才让查看更新结果，否则会查不到数据
                                              try
                                              {
                                                  // The sync button stays disabled until the last
                                                  // worker ends or until no device could be reserved.
                                                  SyncButtonEnabled = false;
                                                  // The queue and the token map are emptied, so only
                                                  // rows reserved in this run are handed to workers.
                                                  SyncQueue.Clear();
                                                  deviceUploadVersionItemDic.Clear();
                                                  foreach (DataGridItemDeviceVersionUpload deviceUploadVersionItem in CurDeviceItems)
                                                  {
                                                      // A new object serves as the reservation token; the
                                                      // same object becomes the queue entry, the key into
                                                      // deviceUploadVersionItemDic and the handle passed
                                                      // to DeleteRes.
                                                      object obj = new object();
                                                      ResDevice resDevice = new ResDevice(deviceUploadVersionItem.TargetDevice, obj, ResUsageType.AccessDevice, "相同IP地址或相同COM口连接的设备" + deviceUploadVersionItem.ItemName + "正在同步中");
                                                      string error = "";
                                                      // A device that cannot be reserved, for example
                                                      // because another device on the same IP address or
                                                      // COM port holds the reservation, is not queued.
                                                      if (_resService.TryAddRes(resDevice, ref error))
                                                      {
                                                          deviceUploadVersionItemDic.Add(obj, deviceUploadVersionItem);
                                                          SyncQueue.Enqueue(obj);
                                                      }
                                                      else
                                                      {
                                                          // Keeps only the text after the first comma; for
                                                          // "x,busy" this gives "busy", and with no comma
                                                          // IndexOf returns -1, so the start index is 0 and
                                                          // the whole message is kept.
                                                          syncReslut = syncReslut + error.Substring(error.IndexOf(',') + 1) + "\t";
                                                          // The row is marked Error only when it is idle or in
                                                          // a final state, so a row that is busy with an
                                                          // upload or an init keeps its current state.
                                                          if (deviceUploadVersionItem.RunningState == DeviceRunningState.Finished
                                                             || deviceUploadVersionItem.RunningState == DeviceRunningState.InitFinished
                                                              || deviceUploadVersionItem.RunningState == DeviceRunningState.InitStoped
                                                              || deviceUploadVersionItem.RunningState == DeviceRunningState.None
                                                              || deviceUploadVersionItem.RunningState == DeviceRunningState.Stoped
                                                              || deviceUploadVersionItem.RunningState == DeviceRunningState.Reboot
                                                              || deviceUploadVersionItem.RunningState == DeviceRunningState.Error
                                                              )
                                                          {
                                                              deviceUploadVersionItem.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                                                              deviceUploadVersionItem.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + deviceUploadVersionItem.TargetDevice.DeviceName +
                                                              LocalMessageManager.Instance.GetMessage("pilotdeploy_common_syncfailresaion") + error.Substring(error.IndexOf(',') + 1);
                                                              deviceUploadVersionItem.RunningState = DeviceRunningState.Error;
                                                          }
                                                      }

                                                  }

                                                  if (syncReslut != "")
                                                  {
                                                      _notifyService.ShowError(syncReslut, "错误");
                                                  }
                                              }
                                              catch (Exception e)
                                              {
                                                  Lgr.Error(e);
                                              }

                                              // With nothing reserved, no worker will ever reset
                                              // the button, so it is re-enabled here.
                                              if (SyncQueue.Count == 0)
                                              {
                                                  SyncButtonEnabled = true;
                                                  return;
                                              }
                                              // Dispatcher thread: it starts one worker per queued
                                              // token while fewer than MAX_THREAD_NUM are counted,
                                              // and otherwise keeps looping until a worker
                                              // decrements threadNum.
                                              Thread handleThread = new Thread(() =>
                                              {
                                                  try
                                                  {
                                                      while (SyncQueue.Count != 0)
                                                      {
                                                          // With a limit of 10 and 25 queued tokens, ten
                                                          // workers start, and each later token starts only
                                                          // after a worker has finished and lowered the count.
                                                          if (threadNum < MAX_THREAD_NUM)
                                                          {
                                                              object token;
                                                              // The count is raised under syncLock because workers
                                                              // lower it under the same lock when they finish.
                                                              lock (syncLock)
                                                              {
                                                                  threadNum++;
                                                                  token = SyncQueue.Dequeue();
                                                              }
                                                              thread = new Thread(getSyncDeviceType);
                                                              thread.Priority = ThreadPriority.Normal;
                                                              thread.Start(token);
                                                          }
                                                      }
                                                  }
                                                  catch (Exception ex)
                                                  {
                                                      Lgr.Error(ex);
                                                  }
                                              });

                                              handleThread.Start();
                                          }));
            }
        }
        #endregion

        #region 小技巧
        private RelayCommand _tipsCommand;
        /// <summary>
        /// Gets the TipsCommand.
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                return _tipsCommand
                    ?? (_tipsCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Only one tips window exists at a time; a second
                                              // click restores and activates the existing window
                                              // instead of creating another.
                                              if (tipsV == null)
                                              {
                                                  this.tipsV = new TipsView();
                                                  TipsViewModel tipsViewModel = new TipsViewModel("版本升级小技巧");
                                                  // The tips content comes from SetTipsList, and the
                                                  // assembly name is passed along with it to
                                                  // TipsViewModel.
                                                  tipsViewModel.InitParams(SetTipsList(), "Evlelia.PilotDeployment.dll", false);
                                                  this.tipsV.DataContext = tipsViewModel;
                                                  this.tipsV.Show();
                                              }
                                              else
                                              {
                                                  this.tipsV.WindowState = WindowState.Normal;
                                                  this.tipsV.Activate();
                                              }
                                          }));
            }
        }
        #endregion

        private RelayCommand<MouseButtonEventArgs> _enterFolderCommand;

        public RelayCommand<MouseButtonEventArgs> EnterFolderCommand
        {
            get
            {
                return _enterFolderCommand
                       ??
                       (_enterFolderCommand =
                        new RelayCommand<MouseButtonEventArgs>(
                            e =>
                            {
                                // Walks up from the clicked element to its DataGridRow, with the
                                // DataGrid type passed as the bound of the walk, so a double click
                                // anywhere in a row counts.
                                var dataGridRow = UiTools.FindAncestor<DataGridRow>(
                                    e.OriginalSource as DependencyObject, typeof(DataGrid));

                                if (dataGridRow != null)
                                {
                                    // Only folder rows navigate; device rows and clicks outside
                                    // any row do nothing.
                                    var dataGridFolder = dataGridRow.DataContext as DataGridItemFolder;
                                    if (dataGridFolder != null)
                                    {
                                        SwitchDataContext(dataGridFolder.TargetNode);
                                    }
                                }
                            }));
            }
        }

        private RelayCommand<Node> _navigateCommand;
        public RelayCommand<Node> NavigateCommand
        {
            get
            {
                // Navigation bar entries pass their Node, so jumping to any ancestor uses the same
                // reload path as entering a folder.
                return _navigateCommand ?? (_navigateCommand = new RelayCommand<Node>(n => SwitchDataContext(n)));
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Order matters: search is cleared first, then the current node is recorded before any
        /// reload and items are cleared before refilling, and the navigation path is rebuilt last
        /// from the new node.
        /// </summary>
        public void SwitchDataContext(Node n)
        {
            // Leaving search mode when switching nodes keeps CurDeviceItems pointed at the new
            // folder's rows and not at stale search results.
            if (!string.IsNullOrEmpty(SearchText))
            {
                SearchText = string.Empty;
            }

            RegUnregCollectionChangedEvents(n);
            SaveUploadingDevices();

            // Each row's Cleanup runs before it is removed; rows that ReloadingItems finds in
            // _uploadingDevices are added back afterwards as the same objects.
            ClearItems();
            ReloadingItems(n);

            UpdateNavigateBar(n);
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Stores node as the shared current node; search and UpdateRunningDevices read it.
        /// </summary>
        private void RegUnregCollectionChangedEvents(Node node)
        {
            if (_curNode != node)
            {
                _curNode = node;
            }
        }

        private void SaveUploadingDevices()
        {
        }

        /// <summary>
        /// The list is copied before the loop, so Cleanup runs over a stable snapshot before the
        /// collection is cleared.
        /// </summary>
        private void ClearItems()
        {
            DataGridItems.ToList().ForEach((item) => item.Cleanup());
            DataGridItems.Clear();
        }

        /// <summary>
        /// Folders are added first, then devices, so folders always head the grid.
        /// </summary>
        private void ReloadingItems(Node n)
        {
            foreach (Node childNode in n.ChildNodesReadonly)
            {
                DataGridItems.Add(new DataGridItemFolder(childNode));
            }

            foreach (Device childDevice in n.ChildDevicesReadonly)
            {
                // CAS and VCFC devices never get a row, so they cannot be uploaded to, synced or
                // found by search.
                if (!childDevice.IsCASDevice && !childDevice.IsVCFCDevice)
                {
                    // A device that is still uploading reuses its stored row; any other device
                    // gets a new row whose VersionInfo is read from the database, which holds the
                    // last version saved by a sync.
                    DataGridItems.Add(_uploadingDevices.ContainsKey(childDevice.DeviceId) ? _uploadingDevices[childDevice.DeviceId] :
                        new DataGridItemDeviceVersionUpload(childDevice) { VersionInfo = _dbService.GetVersionInfo(childDevice.DeviceId) });
                }
            }
        }

        /// <summary>
        /// Fills a new collection and does not clear the old one; the entries are the node's
        /// readonly list of parents up to the area.
        /// </summary>
        private void UpdateNavigateBar(Node node)
        {
            ParentNodesToArea = new ObservableCollection<Node>();
            foreach (Node parentNode in node.ParentNodesToAreaReadonly)
            {
                ParentNodesToArea.Add(parentNode);
            }
        }

        #endregion

        #region 处理消息框
        /// <summary>
        /// 切换搜索模式下显示的DataGridItems
        /// </summary>
        /// <param name="searchText"></param>
        private void SwitchDataContext(string searchText)
        {
            // Results are rebuilt from scratch on every text change.
            DataGridItemsInSearchMode.ToList().ForEach((item) => item.Cleanup());
            DataGridItemsInSearchMode.Clear();
            // With the running-device filter on, a search hit is shown only if its row is
            // currently Running under the current node.
            if (IsShowRunningDevice)
            {
                // The running-device list is rebuilt for each hit, so each hit is checked against
                // the latest states.
                foreach (Device device in _curNode.SearchChildDevices(searchText))
                {
                    UpdateRunningDevices();
                    foreach (DataGridItemDeviceVersionUpload item in DataGridItemsRunningDevices)
                    {
                        if (item.TargetDevice.DeviceId == device.DeviceId)
                        {
                            DataGridItemsInSearchMode.Add(item);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Hits follow the order that SearchChildDevices returns; a hit that has no row in
                // the current folder, such as a CAS device, is skipped, and the row added is the
                // same object shown in DataGridItems.
                foreach (Device device in _curNode.SearchChildDevices(searchText))
                {
                    foreach (DataGridItemDeviceVersionUpload item in DeviceItems)
                    {
                        if (device.DeviceId == item.TargetDevice.DeviceId)
                        {
                            DataGridItemsInSearchMode.Add(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 如果节点信息被更新了，则更新面板
        /// </summary>
        private void OnNodeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        /// <summary>
        /// 如果设备信息被更新了，则更新面板
        /// </summary>
 
        private void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        /// <summary>
        /// Selects the current folder's rows that are Running and whose device's parent node has
        /// the current node on its path to the area.
        /// </summary>
        private void UpdateRunningDevices()
        {
            DataGridItemsRunningDevices.Clear();
            foreach (DataGridItemDeviceVersionUpload item in DeviceItems)
            {
                // For example, with the current node A and a device whose parent node's path to
                // the area contains A, that device's row is listed while it is Running and dropped
                // once it reaches Finished.
                if (item.TargetDevice.ParentNode.ParentNodesToAreaReadonly.Contains(_curNode) &&
                    item.RunningState == DeviceRunningState.Running)
                {
                    DataGridItemsRunningDevices.Add(item);
                }
            }
        }

        /// <summary>
        /// Reservation tokens waiting for a worker; the UI thread fills it and the dispatcher
        /// thread empties it.
        /// </summary>
        private Queue<object> SyncQueue = new Queue<object>();
        /// <summary>
        /// Number of sync workers started and not yet finished; it is changed only under syncLock.
        /// </summary>
        private int threadNum;
        /// <summary>
        /// Worker body for one reservation token: it marks the row Running, logs in, reads the
        /// version, stores it on the row and in the database, logs out and marks the row Finished.
        /// </summary>
        void getSyncDeviceType(object obj)
        {
            try
            {
                // Row properties are changed through Dispatcher.Invoke, which blocks this worker
                // until the UI thread has applied them, so the state changes reach the row in
                // order.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    deviceUploadVersionItemDic[obj].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncbegin");
                    deviceUploadVersionItemDic[obj].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncrunning");
                    deviceUploadVersionItemDic[obj].RunningState = DeviceRunningState.Running;
                }));
                // The device is read from the row after the Invoke has returned.
                Device device = deviceUploadVersionItemDic[obj].TargetDevice;
                bool isDevicePowerOn = true;
                //登录设备
                NewDeviceCommunication newDeviceCommunication = _businessService.LoginDevice(device, true, true, out isDevicePowerOn);

                try
                {
                    // The version is read over the session that LoginDevice returned, and the power
                    // state LoginDevice reported through its out parameter is passed along with it.
                    string deviceVersion = _businessService.GetDeviceSyncVersionInfo(device, newDeviceCommunication, isDevicePowerOn);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        deviceUploadVersionItemDic[obj].VersionInfo = deviceVersion;
                    }));
                    // Saving the version to the database lets ReloadingItems show it the next time a
                    // row is created for this device.
                    _dbService.SetVersionInfo(device.DeviceId, deviceVersion);
                }
                finally
                {
                    //登出设备
                    newDeviceCommunication?.Logout();
                }
                // The success text is appended to the start text, so StepInfo shows both steps.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    deviceUploadVersionItemDic[obj].StepInfo = deviceUploadVersionItemDic[obj].StepInfo + "\n" + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncsuccess");
                    deviceUploadVersionItemDic[obj].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncsuccess");
                    deviceUploadVersionItemDic[obj].RunningState = DeviceRunningState.Finished;
                }));
            }

            catch (EvleliaException e)
            {
                // Every failure path sets the row to Error, and each catch returns, but the
                // finally block below still runs.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    deviceUploadVersionItemDic[obj].RunningState = DeviceRunningState.Error;
                    deviceUploadVersionItemDic[obj].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicesyncfail");
                    // Only the text after the first comma of the message is shown; with no comma,
                    // the whole message is kept.
                    deviceUploadVersionItemDic[obj].StepInfo = e.Message.Substring(e.Message.IndexOf(",") + 1);
                }));

                Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                return;
            }
            catch (EvleliaDeviceConnException e)
            {
                // The language forbids a catch placed after one for its own base type, so
                // EvleliaDeviceConnException does not derive from EvleliaException, and this catch
                // is reached separately.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    deviceUploadVersionItemDic[obj].RunningState = DeviceRunningState.Error;
                    // ErrorInfo uses a fixed localised message cut after its first comma, while
                    // StepInfo shows the localised text for this exception's own error code.
                    string LocalMeg1 = LocalMessageManager.Instance.GetMessage(220000031);
                    deviceUploadVersionItemDic[obj].ErrorInfo = LocalMeg1.Substring(LocalMeg1.IndexOf(",") + 1);
                    deviceUploadVersionItemDic[obj].StepInfo = LocalMessageManager.Instance.GetMessage(e.ErrorCode).Substring(LocalMessageManager.Instance.GetMessage(e.ErrorCode).IndexOf(",") + 1);
                }));
                return;
            }
            catch (Exception e)
            {
                // Any other exception puts its full text into StepInfo.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ToString()));
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    deviceUploadVersionItemDic[obj].RunningState = DeviceRunningState.Error;
                    string LocalMeg2 = LocalMessageManager.Instance.GetMessage(220000031);
                    deviceUploadVersionItemDic[obj].ErrorInfo = LocalMeg2.Substring(LocalMeg2.IndexOf(",") + 1);
                    deviceUploadVersionItemDic[obj].StepInfo = e.ToString();
                }));
                return;
            }
            finally
            {
                // Runs after success and after every catch, so each started worker releases its
                // reservation and lowers the count exactly once.
                try
                {
                    // Releasing the token lets another sync or another operation reserve the
                    // device again.
                    _resService.DeleteRes(obj);
                    lock (syncLock)
                    {
                        threadNum--;
                        // The worker that brings the count to zero with no tokens left queued
                        // re-enables the button on the UI thread, which in turn refreshes the
                        // running-device list.
                        if (threadNum == 0 && SyncQueue.Count == 0)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                SyncButtonEnabled = true;
                            }));
                        }
                    }
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                }
            }
        }

        /// <summary>
        /// 小技巧说明
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> SetTipsList()
        {
            // Maps each tip title to its content; Dictionary.Add throws on a repeated key, so
            // every title must be unique.
            Dictionary<string, string> dicTaipsList = new Dictionary<string, string>();

            string strTitle1 = "小技巧- 1.版本同步";
            string strContent1 = "单击“同步”按钮，同步当前页面列表中所有设备的版本信息。\r\n" +
                                 "                        <img src=\"/Evlelia.PilotDeployment.Resources.TipImages.deviceversion1_1.png\" />";
            // Each content ends with an img tag that points to a resource path inside the
            // assembly, which the tips view is expected to load.
            dicTaipsList.Add(strTitle1, strContent1);

            string strTitle2 = "小技巧- 2.版本上传";
            string strContent2 = "在版本上传窗口中，勾选部署策略中的选项，进行相应的部署配置：\r\n" +
                                 "                                1，“设置为下次启动软件”：将上传文件设置为下次启动软件，重启设备后，立即生效。\r\n" +
                                 "                                2，“将上传的软件设置为备份启动软件”：在完成升级文件上传后，设置该文件为主用启动文件的同时，也将该文件设置为备用启动文件。\r\n" +
                                 "                                3，“删除当前运行软件”：在完成升级文件上传后，将删除当前运行的启动软件所对应的文件。如果待上传的升级文件与设备当前运行的软件相同，则不能进行删除操作。\r\n" +
                                 "                                4，“删除当前备份启动软件”：在完成升级文件上传后，将删除当前备用的启动软件所对应的文件。\r\n" +
                                 "                                5，“升级完重启”：在完成升级后，将立即重启设备，以使升级后的版本立即生效。\r\n" +
                                 "                        <img src=\"/Evlelia.PilotDeployment.Resources.TipImages.deviceversion1_2.png\" />";
            dicTaipsList.Add(strTitle2, strContent2);
            return dicTaipsList;
        }
        #endregion
    }
}
