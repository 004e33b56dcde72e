using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Model.Message;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Util;
using Evlelia.PilotDeployment.View;
using log4net;
using DataGridItemBase = Evlelia.PilotDeployment.Model.DataGridItemMain.DataGridItemBase;
using DataGridItemDeviceBackupUpload = Evlelia.PilotDeployment.Model.DataGridItemMain.DataGridItemDeviceBackupUpload;
using DataGridItemFolder = Evlelia.PilotDeployment.Model.DataGridItemMain.DataGridItemFolder;
using Node = Evlelia.Common.Model.DbMap.Node;

namespace Evlelia.PilotDeployment.ViewModel
{
    public class CfgBackupUploadViewModel : ViewModelBase
    {
        #region Fields
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CfgBackupUploadViewModel));
        /// <summary>
        /// The service fields are static, so each construction overwrites them and every instance,
        /// including job handlers still running for an earlier one, uses the services handed to the
        /// most recent constructor.
        /// </summary>
        private static IPilotDeploymentDbService _dbService;
        private static INotifyService _notifyService;
        private static IUserRecordService _userRecordService;
        private static IResService _resService;
        private static IShareDataService _shareDataService;
        private static INodeService _nodeService;
        private static IPilotDeploymentBusinessService _businessService;
        private List<Service.XmlProperty> xmlPropertieList = new List<Service.XmlProperty>();
        /// <summary>
        /// The tips window this view model opened, or null when none is tracked; TipsCommand
        /// creates a new window only while this is null and otherwise restores and activates the
        /// existing one.
        /// </summary>
        private TipsView tipsV;
        /// <summary>
        /// Bound to the Set button. BackupDeviceCfg turns it off before queuing, and
        /// JobBackupDeviceCfgComplete turns it back on once the running list is empty;
        /// SaveDeviceCfg never touches it.
        /// </summary>
        private bool _isSetButtonEnabled = true;
        // 查询框内的文本内容
        private string _searchText = string.Empty;
        // 当前所在节点
        private static Node _curNode;
        /// <summary>
        /// Breadcrumb path for the current node; UpdateNavigateBar assigns a new collection on each
        /// navigation instead of clearing this one, so bindings are notified through the setter.
        /// </summary>
        private ObservableCollection<Node> _parentNodesToArea;

        private bool _isAllSelect;
        private bool _isShowRunningDevice;

        /// <summary>
        /// Backup folder used for every device when not blank; when blank, each device backs up
        /// into its own DataDirectory plus \cfgSave. It is read from the XML settings at
        /// construction and on area switch, and replaced directly by a SwitchSavePathMessage.
        /// </summary>
        private static string OverallSavePath = string.Empty;
        private static string configPath = "Conf\\EvleliaPilotDeployment.xml";
        // 当前显示的DataGridItems，是DataGridItemsInSearchMode的上级，为了区分不同的显示模式
        private ObservableCollection<DataGridItemBase> _dataGridItems = new ObservableCollection<DataGridItemBase>();
        // 搜索的时候，用这个Collection来显示数据
        private ObservableCollection<DataGridItemBase> _dataGridItemsInSearchMode = new ObservableCollection<DataGridItemBase>();
        // 正在运行的设备
        private ObservableCollection<DataGridItemBase> _dataGridItemsRunningDevices = new ObservableCollection<DataGridItemBase>();
        // 配置对象
        private static readonly Dictionary<long, DataGridItemDeviceBackupUpload> _backingupDevices = new Dictionary<long, DataGridItemDeviceBackupUpload>();

        #endregion

        #region Ctors
        /// <summary>
        /// MEF builds the view model through this constructor and supplies every service it needs.
        /// </summary>
        [ImportingConstructor]
        public CfgBackupUploadViewModel(INotifyService notifyService, IUserRecordService userRecordService, IPilotDeploymentDbService dbService, IPilotDeploymentBusinessService businessService, IShareDataService shareDataService, INodeService nodeService, IResService resService)
        {
            _userRecordService = userRecordService;
            _dbService = dbService;
            _businessService = businessService;
            _notifyService = notifyService;
            _resService = resService;
            _shareDataService = shareDataService;
            _nodeService = nodeService;

            // SwitchDataContext must run first because it sets _curNode, whose NodeName then picks
            // the matching path entry in GetBackupPathConfig.
            SwitchDataContext(shareDataService.CurAreaNode);
            OverallSavePath = GetBackupPathConfig(_curNode);
            try
            {
                // A failure while registering listeners is only logged; the screen still works but
                // will not follow area switches, node changes or save-path messages.
                InitMessageListeners();
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }

            // Closes the popup of every row in DeviceItems when the main window loses focus; rows
            // shown only in search results are reached too, because they are the same objects.
            Application.Current.MainWindow.Deactivated += (sender, args) => { DeviceItems.ToList().ForEach(item => { item.IsPopupOpen = false; }); };
            // When a TipsView message carries the window this instance opened, the reference is
            // dropped so the next TipsCommand builds a fresh window instead of activating the old
            // one.
            Messenger.Default.Register(this, (TipsView m) =>
            {
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
        }
        #endregion

        #region Properties

        #region DataGridItem

        /// <summary>
        /// 当前节点下的设备对象集合
        /// </summary>
        public IEnumerable<DataGridItemDeviceBackupUpload> DeviceItems
        {
            // Every non-folder row is cast to DataGridItemDeviceBackupUpload; ReloadingItems adds
            // only folder rows and rows of that type, so the cast holds as long as that remains
            // true. The query is lazy and re-runs on each enumeration.
            get { return DataGridItems.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceBackupUpload>(); }
        }

        /// <summary>
        /// 在搜索模式下，当前节点含有的DataGridItemConfigBackup集合
        /// </summary>
        public IEnumerable<DataGridItemDeviceBackupUpload> DeviceItemsInSearchMode
        {
            // Same filter over the search results, which SwitchDataContext(string) fills only with
            // row objects taken from DeviceItems or DataGridItemsRunningDevices.
            get { return DataGridItemsInSearchMode.Where(item => item.ItemType != NodeDeviceType.Folder).Cast<DataGridItemDeviceBackupUpload>(); }
        }

        /// <summary>
        /// 当前界面显示的设备列表或设备搜索的结果
        /// </summary>
        public IEnumerable<DataGridItemDeviceBackupUpload> CurDeviceItems => IsInSearchMode ? DeviceItemsInSearchMode : DeviceItems;

        /// <summary>
        /// Each access builds a new list from the rows' IsSelectedDevice flags, so two reads can
        /// differ if the user changes selection in between.
        /// </summary>
        private List<DataGridItemDeviceBackupUpload> SelectedDeviceItems
        {
            get { return DeviceItems.Where(devItem => devItem.IsSelectedDevice).ToList(); }
        }

        private List<DataGridItemDeviceBackupUpload> SelectedDeviceItemsInSearchMode
        {
            get { return DeviceItemsInSearchMode.Where(devItem => devItem.IsSelectedDevice).ToList(); }
        }

        /// <summary>
        /// Batch commands use this so that they act on the checked rows of whichever list is on
        /// screen, search results or the node's own devices.
        /// </summary>
        private List<DataGridItemDeviceBackupUpload> CurSelectedDeviceItems
        {
            get
            {
                return IsInSearchMode ? SelectedDeviceItemsInSearchMode : SelectedDeviceItems;
            }
        }

        #endregion

        #region BusinessProperty

        /// <summary>
        /// 导航条路径的集合
        /// </summary>
        public ObservableCollection<Node> ParentNodesToArea
        {
            get { return _parentNodesToArea; }
            set { Set(() => ParentNodesToArea, ref _parentNodesToArea, value); }
        }

        public bool IsAllSelect
        {
            get { return _isAllSelect; }
            set
            {
                Set(() => IsAllSelect, ref _isAllSelect, value);
            }
        }

        public bool IsSetButtonEnabled
        {
            get { return _isSetButtonEnabled; }
            set { Set(() => IsSetButtonEnabled, ref _isSetButtonEnabled, value); }
        }

        /// <summary>
        /// 显示正在备份的设备
        /// </summary>
        public bool IsShowRunningDevice
        {
            get
            {
                return _isShowRunningDevice;
            }
            set
            {
                // Turning the flag on rebuilds DataGridItemsRunningDevices, which also clears
                // every selection; turning it off leaves that list as it was.
                if (_isShowRunningDevice == value)
                    return;
                _isShowRunningDevice = value;
                RaisePropertyChanged(() => IsShowRunningDevice);

                if (_isShowRunningDevice)
                    UpdateRunningDevices();
            }
        }
        #endregion

        #region UIContolProperty
        /// <summary>
        /// 查询框内的文本内容
        /// </summary>  
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Clearing the text skips the search rebuild and only raises IsInSearchMode, so
                // the grid falls back to DataGridItems, which a search never modifies.
                if (_searchText == value)
                    return;
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
                // Only the term passed to the search is trimmed; IsInSearchMode tests the raw
                // text, so text made only of spaces enters search mode with a blank term.
                if (!String.IsNullOrEmpty(SearchText))
                    SwitchDataContext(SearchText.Trim());
                RaisePropertyChanged(() => IsInSearchMode);
            }
        }

        /// <summary>
        /// 是否处在搜索模式
        /// </summary>
        public bool IsInSearchMode
        {
            get { return !String.IsNullOrEmpty(SearchText); }
        }

        #endregion

        #region DataGridItems

        /// <summary>
        /// 当前显示的DataGridItems，显示当前节点的内容
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItems
        {
            get { return _dataGridItems; }
            set { Set(() => DataGridItems, ref _dataGridItems, value); }
        }

        /// <summary>
        /// 在搜索模式，显示搜索结果
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItemsInSearchMode
        {
            get { return _dataGridItemsInSearchMode; }
            internal set { Set(() => DataGridItemsInSearchMode, ref _dataGridItemsInSearchMode, value); }
        }

        /// <summary>
        /// 正在备份的设备
        /// </summary>
        public ObservableCollection<DataGridItemBase> DataGridItemsRunningDevices
        {
            get { return _dataGridItemsRunningDevices; }
            internal set { Set(() => DataGridItemsRunningDevices, ref _dataGridItemsRunningDevices, value); }
        }

        /// <summary>
        /// 当前被选中的项目
        /// </summary>
        private DataGridItemBase _selectedDataGridItem;

        public DataGridItemBase SelectedDataGridItem
        {
            get { return _selectedDataGridItem; }
            set { Set(() => SelectedDataGridItem, ref _selectedDataGridItem, value); }
        }

        private CfgFile _selectedDataGridCfgItem;
        /// <summary>
        /// 当前被选中的配置项目
        /// </summary>
        public CfgFile SelectedDataGridCfgItem
        {
            get { return _selectedDataGridCfgItem; }
            set { Set(() => SelectedDataGridCfgItem, ref _selectedDataGridCfgItem, value); }
        }
        #endregion

        #region 比较

        /// <summary>
        /// The four compare properties form two slots, each pairing a device with one of its
        /// CfgFile entries; AddToCompare fills them and CompareCommand builds file paths from them.
        /// </summary>
        private Device _compareDeviceLeft;
        /// <summary>
        /// 比较配置文件  左边的设备
        /// </summary>
        public Device CompareDeviceLeft
        {
            get { return this._compareDeviceLeft; }
            private set { Set(() => CompareDeviceLeft, ref this._compareDeviceLeft, value); }
        }

        private CfgFile _compareFileLeft;
        /// <summary>
        /// 比较配置文件  左边的文件
        /// </summary>
        public CfgFile CompareFileLeft
        {
            get { return this._compareFileLeft; }
            private set { Set(() => CompareFileLeft, ref this._compareFileLeft, value); }
        }

        private Device _compareDeviceRight;
        /// <summary>
        /// 比较配置文件  右边的设备
        /// </summary>
        public Device CompareDeviceRight
        {
            get { return this._compareDeviceRight; }
            private set { Set(() => CompareDeviceRight, ref this._compareDeviceRight, value); }
        }

        private CfgFile _compareFileRight;
        /// <summary>
        /// 比较配置文件  右边的文件
        /// </summary>
        public CfgFile CompareFileRight
        {
            get { return this._compareFileRight; }
            private set { Set(() => CompareFileRight, ref this._compareFileRight, value); }
        }

        private bool _isShowCompartCfgPopup;
        /// <summary>
        /// 显示加入对比保存配置popup框
        /// </summary>
        public bool IsShowCompartCfgPopup
        {
            get { return _isShowCompartCfgPopup; }
            set { Set(() => IsShowCompartCfgPopup, ref _isShowCompartCfgPopup, value); }
        }
        #endregion

        #endregion

        #region Commands
        private RelayCommand _setBackupPathCommand;
        /// <summary>
        /// 设置配置保存路径
        /// </summary>
        public RelayCommand SetBackupPathCommand
        {
            get
            {
                // Shows the path dialog modally with the current OverallSavePath, the current node
                // and a button caption. Its outcome is not read back here; OverallSavePath changes
                // only through the message listeners or an area switch.
                return _setBackupPathCommand ?? (_setBackupPathCommand = new RelayCommand(() =>
                {
                    SetCfgSavePathView view = new SetCfgSavePathView();
                    SetCfgSavePathViewModel dataContent = view.DataContext as SetCfgSavePathViewModel;

                    dataContent.InitParam(view, OverallSavePath, _curNode, "设置");
                    view.ShowDialog();
                }));
            }
        }

        private RelayCommand _backupSelectedCommand;
        /// <summary>
        /// 批量保存选中的项目的配置
        /// </summary>
        public RelayCommand BackupSelectedCommand
        {
            get
            {
                return _backupSelectedCommand ?? (_backupSelectedCommand = new RelayCommand(() =>
                {
                    // Each selected row gets its BackupDir before any job starts: OverallSavePath
                    // when it is not blank, otherwise the device's DataDirectory plus \cfgSave.
                    foreach (DataGridItemDeviceBackupUpload item in CurSelectedDeviceItems)
                    {
                        if (!String.IsNullOrWhiteSpace(OverallSavePath))
                            item.BackupDir = OverallSavePath;
                        else
                            item.BackupDir = (item.TargetDevice.DataDirectory() + "\\cfgSave");
                    }

                    // CurSelectedDeviceItems is rebuilt for this call; with nothing selected
                    // BackupDeviceCfg only shows the choose-a-device notice.
                    BackupDeviceCfg(CurSelectedDeviceItems);
                }));
            }
        }

        private RelayCommand<DataGridItemBase> _backupClickedCommand;
        /// <summary>
        /// 备份配置命令
        /// </summary>
        public RelayCommand<DataGridItemBase> BackupClickedCommand
        {
            get
            {
                return _backupClickedCommand ?? (_backupClickedCommand = new RelayCommand<DataGridItemBase>((p) =>
                {

                    // Single-row backup follows the same folder rule as the batch command, so one
                    // click and a batch selection write to the same place.
                    if (!String.IsNullOrWhiteSpace(OverallSavePath))
                        ((DataGridItemDeviceBackupUpload)p).BackupDir = OverallSavePath;
                    else
                        ((DataGridItemDeviceBackupUpload)p).BackupDir = ((DataGridItemDeviceBackupUpload)p).TargetDevice.DataDirectory() + "\\cfgSave";

                    BackupDeviceCfg(new List<DataGridItemDeviceBackupUpload>() { (DataGridItemDeviceBackupUpload)p });
                }));
            }
        }

        private RelayCommand<DataGridItemBase> _uploadClickedCommand;
        /// <summary>
        /// 升级配置命令
        /// </summary>
        public RelayCommand<DataGridItemBase> UploadClickedCommand
        {
            get
            {
                return _uploadClickedCommand ?? (_uploadClickedCommand = new RelayCommand<DataGridItemBase>((p) =>
                {
                    // A single row still goes through UploadDeviceCfg, which applies the empty and
                    // more-than-ten checks before the dialog opens.
                    UploadDeviceCfg(new List<DataGridItemDeviceBackupUpload>() { (DataGridItemDeviceBackupUpload)p });
                }));
            }
        }

        private RelayCommand _uploadSelectedCommand;
        /// <summary>
        /// 升级选中的项目的配置
        /// </summary>
        public RelayCommand UploadSelectedCommand
        {
            get { return _uploadSelectedCommand ?? (_uploadSelectedCommand = new RelayCommand(() => { UploadDeviceCfg(CurSelectedDeviceItems); })); }
        }

        private RelayCommand _saveSelectedCommand;
        /// <summary>
        /// 批量保存选中的项目的配置
        /// </summary>
        public RelayCommand SaveSelectedCommand
        {
            // Save runs DoWork_SaveDeviceCfg on each device and sets no BackupDir, since nothing
            // is written to the local folder by this path.
            get { return _saveSelectedCommand ?? (_saveSelectedCommand = new RelayCommand(() => { SaveDeviceCfg(CurSelectedDeviceItems); })); }
        }

        private RelayCommand _allSelectedCommand;
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand AllSelectedCommand
        {
            get
            {
                return _allSelectedCommand ?? (_allSelectedCommand = new RelayCommand(() =>
                {
                    // Search results and the full list share row objects, so selecting everything
                    // while searching also marks those same rows in DeviceItems.
                    ChooseAllDevice(CurDeviceItems);
                }));
            }
        }

        /// <summary>
        /// 选中当前显示的所有设备
        /// </summary>
        /// <param name="curDeviceItems"></param>
        private void ChooseAllDevice(IEnumerable<DataGridItemDeviceBackupUpload> curDeviceItems)
        {
            foreach (DataGridItemDeviceBackupUpload item in curDeviceItems)
            {
                item.IsSelectedDevice = true;
            }
        }

        private RelayCommand<CfgFile> _compareCfgFileCommand;
        /// <summary>
        /// 比较选中的配置文件
        /// </summary>
        public RelayCommand<CfgFile> CompareCfgFileCommand
        {
            get
            {
                return _compareCfgFileCommand ?? (_compareCfgFileCommand = new RelayCommand<CfgFile>((p) =>
                {
                    try
                    {
                        DataGridItemDeviceBackupUpload itemDevice = null;
                        // Takes the text between the first '(' and the first ')' of the file name
                        // as the device address; the length works out to IndexOf(")") -
                        // IndexOf("(") - 1. For "DevA(addr1)_saved_7.cfg" this gives "addr1", and
                        // the next line gives "DevA".
                        string cfgFileAddress = p.FileName.Substring(p.FileName.IndexOf("(") + 1, p.FileName.Length - (p.FileName.Length - p.FileName.IndexOf(")")) - p.FileName.IndexOf("(") - 1);
                        // A name with no '(' makes IndexOf return -1 and Substring throw; the
                        // catch below logs it and the command then does nothing.
                        string cfgFileName = p.FileName.Substring(0, p.FileName.IndexOf("("));
                        // The visible rows are scanned for a device whose address and
                        // space-stripped name both match; if several match, the last one wins. For
                        // example, a device named "Dev A" matches the file prefix "DevA".
                        foreach (DataGridItemDeviceBackupUpload device in this.CurDeviceItems)
                        {
                            if (cfgFileAddress == device.TargetDevice.DeviceAddress && cfgFileName == device.TargetDevice.DeviceName.Replace(" ", ""))
                            {
                                itemDevice = device;
                            }
                        }
                        // Only files whose name leads back to a row on screen can enter the
                        // comparison; otherwise the user gets a mismatch notice.
                        if (itemDevice == null)
                        {
                            _notifyService.ShowInfo("配置文件与该设备不匹配！");
                            return;
                        }
                        AddToCompare(p, itemDevice.TargetDevice);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Info(ex.ToString());
                    }
                }));
            }
        }

        private RelayCommand _selectionChangedCommand;
        /// <summary>
        /// 列表选中的值改变时触发事件
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(() =>
                {
                    // Closes every row popup in the list currently shown whenever the grid's
                    // selection changes.
                    if (IsInSearchMode)
                        DeviceItemsInSearchMode.ToList().ForEach(item => { item.IsPopupOpen = false; });
                    else
                        DeviceItems.ToList().ForEach(item => { item.IsPopupOpen = false; });

                }));

            }
        }

        private RelayCommand<DataGridItemBase> _backupCfgToCommand;
        /// <summary>
        /// 另存为命令 将配置备份到指定目录下
        /// </summary>
        public RelayCommand<DataGridItemBase> BackupCfgToCommand
        {
            get
            {
                return _backupCfgToCommand ?? (_backupCfgToCommand = new RelayCommand<DataGridItemBase>((p) =>
                {
                    // The WinForms folder picker is used for the save-as target; cancelling it
                    // leaves the row's BackupDir and the job queue untouched.
                    System.Windows.Forms.FolderBrowserDialog fd = new System.Windows.Forms.FolderBrowserDialog();
                    fd.Description = LocalMessageManager.Instance.GetMessage("pilotdeploy_savetocfg_choosepath");
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        ((DataGridItemDeviceBackupUpload)p).BackupDir = fd.SelectedPath;

                        // The chosen folder overrides BackupDir for this row only, and the next
                        // Backup click sets it back from OverallSavePath or the device folder.
                        BackupDeviceCfg(new List<DataGridItemDeviceBackupUpload>() { (DataGridItemDeviceBackupUpload)p });
                    }
                }));
            }
        }

        private RelayCommand<DataGridItemBase> _openBackupDirCommand;
        /// <summary>
        /// 打开配置文件所在文件夹
        /// </summary>
        public RelayCommand<DataGridItemBase> OpenBackupDirCommand
        {
            get
            {
                return _openBackupDirCommand ?? (_openBackupDirCommand = new RelayCommand<DataGridItemBase>((p) =>
                {
                    try
                    {
                        // Any exception from opening the folder is logged and shown to the user.
                        _businessService.OpenBackupDocument((DataGridItemDeviceBackupUpload)p);

                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _clearCompareCommand;
        /// <summary>
        /// 清除比较对象
        /// </summary>
        public RelayCommand ClearCompareCommand
        {
            get
            {
                return _clearCompareCommand ?? (_clearCompareCommand = new RelayCommand(() =>
                {
                    // Empties both slots so the next AddToCompare fills the left slot first.
                    CompareDeviceLeft = null;
                    CompareDeviceRight = null;
                    CompareFileLeft = null;
                    CompareFileRight = null;
                }));
            }
        }

        private RelayCommand _compareCommand;
        /// <summary>
        /// 比较
        /// </summary>
        public RelayCommand CompareCommand
        {
            get
            {
                return _compareCommand ?? (_compareCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Both slots must hold a file; otherwise the choose-two-files notice is
                        // shown.
                        if (CompareFileLeft != null && CompareFileRight != null)
                        {
                            // Paths always come from each device's DataDirectory plus cfgSave, not
                            // from OverallSavePath, so files backed up to a custom folder are
                            // looked up in the device folder.
                            string pathLeft = CompareDeviceLeft.DataDirectory() + "//cfgSave//" + CompareFileLeft.FileName;
                            string pathRight = CompareDeviceRight.DataDirectory() + "//cfgSave//" + CompareFileRight.FileName;
                            // The checks run from both-missing to one-missing so that the notice
                            // names exactly the files that are absent, both names joined when
                            // neither exists.
                            if (!File.Exists(pathLeft) && !File.Exists(pathRight))
                            {
                                _notifyService.ShowInfo(String.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filenotexist"), CompareFileLeft.FileName + "，" + CompareFileRight.FileName));
                                return;
                            }
                            if (!File.Exists(pathRight))
                            {
                                _notifyService.ShowInfo(String.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filenotexist"), CompareFileRight.FileName));
                                return;
                            }
                            if (!File.Exists(pathLeft))
                            {
                                _notifyService.ShowInfo(String.Format(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_filenotexist"), CompareFileLeft.FileName));
                                return;
                            }
                            CompareCfgFileView view = new CompareCfgFileView();
                            CompareCfgFileViewModel dataContent = view.DataContext as CompareCfgFileViewModel;

                            // The compare view model receives the two folders and the two file
                            // names separately and reads the files itself.
                            dataContent.InitParam(view, CompareDeviceLeft.DataDirectory() + "//cfgSave", CompareDeviceRight.DataDirectory() + "//cfgSave", CompareFileLeft.FileName, CompareFileRight.FileName);
                            _notifyService.ShowPopup(view);
                            // The DataContext is cleared only after ShowPopup returns.
                            view.DataContext = null;
                        }
                        else
                        {
                            _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_choose2file"));
                            return;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        // EvleliaException errors are logged through their localized message; all
                        // other failures are logged in full, and neither is shown to the user.
                        Lgr.Info(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Info(ex.ToString());
                    }
                }));
            }
        }

        private RelayCommand _tipsCommand;
        /// <summary>
        /// 显示小技巧Tips
        /// </summary>
        public RelayCommand TipsCommand
        {

            get
            {
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // At most one tips window per view model: the first click builds and shows it,
                    // and later clicks restore it from minimized and bring it to the front.
                    if (tipsV == null)
                    {
                        tipsV = new TipsView();
                        TipsViewModel dataContext = new TipsViewModel("配置备份小技巧");
                        dataContext.InitParams(SetTipsList(), "Evlelia.PilotDeployment.dll", false);
                        tipsV.DataContext = dataContext;
                        tipsV.Show();
                    }
                    else
                    {
                        tipsV.WindowState = WindowState.Normal;
                        tipsV.Activate();
                    }


                }));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _enterFolderCommand;
        /// <summary>
        /// 双击文件夹进入下级目录
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> EnterFolderCommand
        {
            get
            {
                return _enterFolderCommand ?? (_enterFolderCommand = new RelayCommand<MouseButtonEventArgs>((e) =>
                {
                    // Walks up from the clicked element to its DataGridRow, passing
                    // typeof(DataGrid) as the second argument; a double-click outside any row
                    // yields null and is ignored.
                    DataGridRow row = UiTools.FindAncestor<DataGridRow>(e.OriginalSource as DependencyObject, typeof(DataGrid));
                    if (row != null)
                    {
                        DataGridItemFolder item = row.DataContext as DataGridItemFolder;

                        // Only folder rows navigate; double-clicking a device row leaves the view
                        // where it is.
                        if (item != null)
                        {
                            SwitchDataContext(item.TargetNode);
                        }
                    }
                }));
            }
        }

        private RelayCommand<Node> _navigateCommand;
        /// <summary>
        /// 导航到指定路径
        /// </summary>
        public RelayCommand<Node> NavigateCommand
        {
            // Breadcrumb clicks pass the Node straight to SwitchDataContext(Node).
            get { return _navigateCommand ?? (_navigateCommand = new RelayCommand<Node>(SwitchDataContext)); }
        }
        #endregion

        #region Private Functions


        #region 导航
        /// <summary>
        ///得到同一回路下所有设备配置备份界面显示所需要的信息
        /// </summary>
        /// <param name="node"></param>
        public void SwitchDataContext(Node node)
        {
            // Any search is cleared first so that the rebuilt list is the one shown and
            // CurDeviceItems below means DeviceItems.
            if (!String.IsNullOrEmpty(SearchText))
                SearchText = String.Empty;

            // Despite its name, this call only records the new node in _curNode; it must precede
            // reload because search and the running filter read _curNode.
            RegUnregCollectionChangedEvents(node);

            // Old rows get Cleanup before removal; rows that also sit in _backingupDevices are
            // reused later by ReloadingItems regardless.
            ClearItems();

            ReloadingItems(node);

            UpdateNavigateBar(node);

            _businessService.ControlDeviceList().Clear();
            // Replaces the business service's device list with this node's device rows, so that
            // list always mirrors the node last navigated to.
            foreach (DataGridItemDeviceBackupUpload item in CurDeviceItems)
            {
                _businessService.ControlDeviceList().Add(item);
            }

            // Only the select-all flag is reset here; the rows' own selection flags are not
            // touched.
            ClearCheckItems();
        }

        /// <summary>
        /// 清除当前结点和所有子节点下的设备的所有选中状态
        /// </summary>
        private void ClearCheckItems()
        {
            IsAllSelect = false;
        }

        private void RegUnregCollectionChangedEvents(Node node)
        {
            if (_curNode != node)
            {
                _curNode = node;
            }

        }

        /// <summary>
        /// 清除当前显示集合信息
        /// </summary>
        private void ClearItems()
        {
            // Cleanup runs on a copy of the list, then the bound collection is emptied in one
            // call.
            DataGridItems.ToList().ForEach(item => item.Cleanup());
            DataGridItems.Clear();
        }

        /// <summary>
        /// 导航到指定节点
        /// </summary>
        /// <param name="node"></param>
        private void ReloadingItems(Node node)
        {
            try
            {
                // Folders are added before devices, so subfolders always appear at the top of the
                // grid.
                foreach (Node subNode in node.ChildNodesReadonly)
                {
                    DataGridItems.Add(new DataGridItemFolder(subNode));
                }
                foreach (Device subDevice in node.ChildDevicesReadonly)
                {
                    // CAS and VCFC devices are left out of this screen entirely.
                    if (!subDevice.IsCASDevice && !subDevice.IsVCFCDevice)
                    {
                        string path = subDevice.DataDirectory() + "\\cfgSave";
                        List<string> cfgNames = new List<string>();
                        string tempPath = path;
                        // A missing cfgSave folder is created and the device starts with no file
                        // list; an existing one contributes every file whose name ends in ".cfg".
                        if (!Directory.Exists(tempPath))
                        {
                            Directory.CreateDirectory(tempPath);
                        }
                        else
                        {
                            DirectoryInfo dyInfo = new DirectoryInfo(tempPath);
                            FileInfo[] cfgFiles = dyInfo.GetFiles();

                            foreach (FileInfo fileName in cfgFiles)
                            {
                                if (fileName.Name.EndsWith(".cfg"))
                                {
                                    cfgNames.Add(fileName.Name);
                                }
                            }
                        }
                        // A device with a queued or finished job reuses its stored row, keeping
                        // its state, progress and messages; note that its CfgInfo and CfgFiles are
                        // then not refreshed from the folder just read.
                        if (_backingupDevices.ContainsKey(subDevice.DeviceId))
                            DataGridItems.Add(_backingupDevices[subDevice.DeviceId]);
                        else
                        {
                            DataGridItemDeviceBackupUpload dataGridItem = new DataGridItemDeviceBackupUpload(subDevice);
                            // The business service chooses which of the file names counts as the
                            // newest configuration shown for the row.
                            dataGridItem.CfgInfo = _businessService.GetNewConfigFile(cfgNames);

                            // GetCfgFile orders the files newest-first by the number embedded in
                            // each name.
                            ObservableCollection<CfgFile> cfgs = GetCfgFile(cfgNames);
                            dataGridItem.CfgFiles = new ObservableCollection<CfgFile>(cfgs);
                            DataGridItems.Add(dataGridItem);

                        }

                    }
                }
            }
            catch (EvleliaException e)
            {
                // Any failure stops the loop, so rows already added stay and later ones are
                // missing; the user sees one generic failure notice and the detail goes to the
                // log.
                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_getmostnewconfig_fail"));
                Lgr.Error(e.Message);
            }
            catch (Exception e)
            {
                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_getmostnewconfig_fail"));
                Lgr.Error(e.ToString());
            }
        }

        /// <summary>
        /// 更新导航信息
        /// </summary>
        /// <param name="node"></param>
        private void UpdateNavigateBar(Node node)
        {
            // Rebuilds the breadcrumb from the node's parent chain up to the area.
            ParentNodesToArea = new ObservableCollection<Node>();
            foreach (Node parentNode in node.ParentNodesToAreaReadonly)
            {
                ParentNodesToArea.Add(parentNode);
            }
        }

        /// <summary>
        /// 由搜索字切换到相应节点下数据的显示
        /// </summary>
        /// <param name="searchText"></param>
        private void SwitchDataContext(string searchText)
        {
            // Starting a new search clears every selection in the list currently shown, so no
            // checked row stays hidden behind the new results.
            IsAllSelect = false;
            foreach (DataGridItemDeviceBackupUpload item in CurDeviceItems)
            {
                item.IsSelected = false;
            }
            // Search rows are shared with DeviceItems, so Cleanup here also runs on the rows the
            // node view will show again.
            DataGridItemsInSearchMode.ToList().ForEach(item => item.Cleanup());
            DataGridItemsInSearchMode.Clear();
            if (IsShowRunningDevice)
            {
                // With the running filter on, results are devices that match the term and are in
                // the running list; UpdateRunningDevices runs again for every match, refreshing
                // that list and clearing selections each time.
                foreach (var device in _curNode.SearchChildDevices(searchText))
                {
                    UpdateRunningDevices();
                    foreach (DataGridItemDeviceBackupUpload poll in DataGridItemsRunningDevices)
                    {
                        if (poll.TargetDevice.DeviceId == device.DeviceId)
                        {
                            DataGridItemsInSearchMode.Add(poll);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Results keep the order of SearchChildDevices and hold only devices that already
                // have a row in DeviceItems; matches below the current node that have no row there
                // are left out.
                foreach (var device in _curNode.SearchChildDevices(searchText))
                {
                    foreach (var poll in DeviceItems)
                    {
                        if (device.DeviceId == poll.TargetDevice.DeviceId)
                        {
                            DataGridItemsInSearchMode.Add(poll);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region 集合变化事件及触发
        private void OnNodeCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // 先不考虑 NotifyCollectionChangedAction.Remove的情况
            // 可能考虑到效率问题，权宜之策
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }

        private void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_curNode != null)
            {
                SwitchDataContext(_curNode);
            }
        }
        #endregion

        /// <summary>
        /// 更新备份操作中的回路设备信息
        /// </summary>
        public void UpdateRunningDevices()
        {
            // Clearing also resets select-all and unchecks every visible row, so a batch action
            // never runs on rows hidden by the filter.
            DataGridItemsRunningDevices.Clear();
            IsAllSelect = false;
            foreach (DataGridItemDeviceBackupUpload item in CurDeviceItems)
            {
                item.IsSelected = false;
            }

            foreach (DataGridItemDeviceBackupUpload item in DeviceItems)
            {
                // A row qualifies only while its state is Running; rows still in Starting, waiting
                // for their job to begin, are not listed.
                if (item.TargetDevice.ParentNode.ParentNodesToAreaReadonly.Contains(_curNode) && item.RunningState == DeviceBackupState.Running)
                {
                    DataGridItemsRunningDevices.Add(item);
                }
            }
        }

        /// <summary>
        /// 获取xml配置属性列表
        /// </summary>
        /// <returns></returns>
        public List<Service.XmlProperty> GetXml()
        {
            return this.xmlPropertieList;
        }

        /// <summary>
        /// 将配置文件加入比较
        /// </summary>
        /// <param name="cfgFile"></param>
        /// <param name="targetDevice"></param>
        private void AddToCompare(CfgFile cfgFile, Device targetDevice)
        {
            //一旦点击比较按钮则显示比较popup
            IsShowCompartCfgPopup = true;

            // A file already in either slot is ignored, though the popup still opens.
            if (CompareFileLeft == cfgFile || CompareFileRight == cfgFile)
                return;
            // Fills left, then right; when both are full, the new file replaces the left slot and
            // the right one stays. Example: adding A, B, then C gives left C and right B.
            if (CompareDeviceLeft == null || (CompareDeviceLeft != null && CompareDeviceRight != null))
            {
                CompareDeviceLeft = targetDevice;
                CompareFileLeft = cfgFile;
            }
            else if (CompareDeviceRight == null)
            {
                CompareDeviceRight = targetDevice;
                CompareFileRight = cfgFile;
            }
        }

        /// <summary>
        /// Opens the upload dialog for up to ten devices after recording module usage; exceptions
        /// are logged and not shown.
        /// </summary>
        private void UploadDeviceCfg(List<DataGridItemDeviceBackupUpload> devItems)
        {
            try
            {
                // Zero rows shows the choose-a-device notice and more than ten shows the limit
                // notice, both before any thread or view is created.
                if (devItems.Count == 0)
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_lastchooseonedevice"));
                    return;
                }
                else if (devItems.Count > 10)
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_most10count"));
                    return;
                }
                // Usage is recorded on a separate thread so the remote call does not hold up the
                // UI.
                Thread uploadThread = new Thread(new ThreadStart(UserDataRecordThread));
                uploadThread.Start();

                UploadConfigView view = new UploadConfigView();

                UploadConfigViewModel uploadCfg = new UploadConfigViewModel(_businessService, _notifyService, _resService);
                uploadCfg = view.DataContext as UploadConfigViewModel;

                // The upload dialog's view model receives the shared _backingupDevices map; when
                // it returns true the popup is not shown at all.
                bool isCanUpdate = uploadCfg.BackupDeviceInitCfg(view, devItems, _backingupDevices, LocalMessageManager.Instance.GetMessage("pilotdeploy_versionupload_devicecfgupload"));
                if (isCanUpdate)
                    return;
                _notifyService.ShowPopup(view);
            }
            catch (EvleliaException hammEx)
            {
                Lgr.Error(hammEx.Message);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 备份设备配置
        /// </summary>
        /// <param name="devItems">目标设备对象</param>
        private void BackupDeviceCfg(List<DataGridItemDeviceBackupUpload> devItems)
        {
            // An empty selection returns before the lock, so the Set button stays enabled.
            if (devItems.Count == 0)
            {
                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_lastchooseonedevice"));
                return;
            }
            // Uses the same monitor as the job Start and Complete handlers and SaveDeviceCfg, so
            // queuing never interleaves with a handler's shared updates.
            lock (this)
            {
                // The Set button stays off from here until the running list empties in
                // JobBackupDeviceCfgComplete, or until the check after the loop finds that nothing
                // was queued.
                IsSetButtonEnabled = false;

                Thread uploadThread = new Thread(new ThreadStart(UserDataRecordThread));
                uploadThread.Start();

                // allReserved records any failed reservation, error collects their messages, and index
                // counts them for the re-enable check after the loop.
                bool allReserved = true;
                string error = "";
                int index = 0;
                //循环备份多个设备
                foreach (DataGridItemDeviceBackupUpload item in devItems)
                {
                    try
                    {
                        // One BackgroundWorker per device; JobCenter runs it later, and the sender
                        // of each handler is this worker, which is how JobCenter.GetJob finds the
                        // job again.
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.WorkerSupportsCancellation = false;
                        bw.DoWork += JobBackupDeviceCfgStart;
                        bw.ProgressChanged += JobBackupDeviceCfgProgress;
                        bw.RunWorkerCompleted += JobBackupDeviceCfgComplete;

                        // The description names the device and is handed to the resource service,
                        // which refuses a second job on a device sharing the same IP address or
                        // COM port.
                        ResDevice resDevice = new ResDevice(item.TargetDevice, bw, ResUsageType.Other, string.Format("相同IP地址或相同COM口连接的设备{0}正在配置备份中", item.ItemName));
                        string resErrorCode = string.Empty;
                        //加入资源占用队列
                        if (!_resService.TryAddRes(resDevice, out resErrorCode))
                        {
                            Lgr.Info(resErrorCode);
                            // Keeps the text after the first comma of the resource error code, so
                            // "code,reason" adds "reason"; with no comma IndexOf gives -1 and the
                            // whole string is kept.
                            error += LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfailresaion") + resErrorCode.Substring(resErrorCode.IndexOf(',') + 1);
                            // The row is marked Error only from an idle or ended state; a row in
                            // Starting or Running keeps showing its live job even when a repeat
                            // request is refused.
                            if (item.RunningState == DeviceBackupState.Finished || item.RunningState == DeviceBackupState.InitFinished || item.RunningState == DeviceBackupState.InitStopped || item.RunningState == DeviceBackupState.Default || item.RunningState == DeviceBackupState.Reboot || item.RunningState == DeviceBackupState.Error)
                            {
                                item.RunningState = DeviceBackupState.Error;
                                string errorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                                // The localized failure text is cut after its first comma so the
                                // code prefix is dropped from ErrorInfo.
                                item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1);
                                item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfailresaion") + resErrorCode.Substring(resErrorCode.IndexOf(',') + 1);
                            }
                            index++;
                            allReserved = false;
                            continue;
                        }

                        // State and map entry are set before AddJob, because
                        // JobBackupDeviceCfgStart looks the row up in _backingupDevices by
                        // DeviceId as soon as the job starts.
                        item.BackupProgress = 0;
                        JobBizCfgBackupUpload bizInfo = new JobBizCfgBackupUpload();
                        bizInfo.device = item.TargetDevice;
                        item.RunningState = DeviceBackupState.Starting;
                        //记录备份设备信息
                        if (!_backingupDevices.ContainsKey(bizInfo.device.DeviceId))
                        {
                            // An existing entry for the device is kept even if this row is a
                            // different object.
                            _backingupDevices[bizInfo.device.DeviceId] = item;
                        }
                        // Adding to the running list before the job starts lets the Complete
                        // handler remove it and re-enable the Set button when the list empties.
                        DataGridItemsRunningDevices.Add(item);

                        JobItem newJob = new JobItem();
                        newJob.JobState = JobItem.JobStateEnum.Waiting;
                        newJob.JobBizInfo = bizInfo;
                        newJob.JobBw = bw;
                        // Queued as Waiting; JobCenter decides when the worker runs.
                        JobCenter.Instance.AddJob(newJob);

                        // Progress 3 marks the row as queued but not yet started; the Progress
                        // handler then overwrites it with the worker's percentages.
                        item.BackupProgress = 3;
                    }
                    catch (EvleliaException hammEx)
                    {
                        // A failure while queuing one device sets its messages and moves on to the
                        // next, without counting it in allReserved or index.
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
                        item.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                        item.StepInfo = LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode);
                    }
                    catch (Exception)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220010001));
                        item.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                        item.StepInfo = LocalMessageManager.Instance.GetMessage(220010001);
                    }
                }
                if (!allReserved)
                {
                    // When every device failed to reserve and the collected text lacks the phrase
                    // carried by backup descriptions, nothing was queued and the button is
                    // re-enabled; otherwise it stays off for the Complete handler.
                    if (devItems.Count == index && !error.Contains("正在配置备份中"))
                    {
                        IsSetButtonEnabled = true;
                    }
                    // All reservation failures are shown together in one error dialog after the
                    // loop.
                    _notifyService.ShowError(error);
                }
            }
        }

        private void UserDataRecordThread()
        {
            // Records one usage entry for the module each time backup, save or upload is started;
            // it runs on its own short-lived thread.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("配置备份"), "null", Constants.CURR_VERSION);
        }

        /// <summary>
        /// DoWork handler running on the worker's background thread; it expects e.Argument to be
        /// the JobBizCfgBackupUpload queued with the job.
        /// </summary>
        private void JobBackupDeviceCfgStart(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = (BackgroundWorker)sender;
            JobBizCfgBackupUpload bizInfo = (JobBizCfgBackupUpload)e.Argument;
            // The step messages are set under the shared lock, but the backup call itself runs
            // outside it so other jobs can start and complete meanwhile.
            DataGridItemDeviceBackupUpload row;
            lock (this)
            {
                row = _backingupDevices[bizInfo.device.DeviceId];
                _backingupDevices[bizInfo.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_runningsave");
                _backingupDevices[bizInfo.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_runningsave");
            }
            try
            {
                // The row switches to Running only here, which is when the running filter starts
                // listing it.
                row.RunningState = DeviceBackupState.Running;
                //配置备份
                e.Result = _businessService.DoWork_BackupDeviceCfg(bizInfo, bw, e, row);
            }
            catch (EvleliaException hammEx)
            {
                // On an exception e.Result is never assigned; the row's messages report the
                // failure and the error is logged.
                row.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                row.StepInfo = LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
            }
            catch (Exception ex)
            {
                row.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                row.StepInfo = LocalMessageManager.Instance.GetMessage(ex.ToString());
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010001));
            }
        }

        /// <summary>
        /// Expects e.UserState to be the Device and copies the reported percentage onto its row;
        /// failures are only logged.
        /// </summary>
        private void JobBackupDeviceCfgProgress(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                Device device = (Device)e.UserState;
                DataGridItemDeviceBackupUpload item = _backingupDevices[device.DeviceId];

                item.BackupProgress = e.ProgressPercentage;
            }
            catch (EvleliaException hammEx)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
            }
            catch (Exception)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010001));
            }
        }

        /// <summary>
        /// Completion handler for backups: updates the row from the result, refreshes its file list
        /// on success, then removes it from the running list and releases the device.
        /// </summary>
        private void JobBackupDeviceCfgComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                BackgroundWorker bw = (BackgroundWorker)sender;
                // The job is found through its BackgroundWorker, which is the sender here.
                JobItem tempJob = JobCenter.Instance.GetJob(bw);
                try
                {
                    JobBizCfgBackupUpload bizInfo = (JobBizCfgBackupUpload)tempJob.JobBizInfo;
                    Device device = bizInfo.device;
                    // For a worker exception only ErrorInfo changes; RunningState keeps its last
                    // value and the code still falls through to removal and release below.
                    if (e.Error != null)
                    {
                        DataGridItemDeviceBackupUpload itemError = _backingupDevices[device.DeviceId];
                        itemError.ErrorInfo = e.Error.ToString();
                        Lgr.Error(e.Error.ToString());
                    }
                    else if (e.Cancelled)
                    {
                        // A cancelled job releases its resource here and is marked Cancelled.
                        _resService.DeleteRes(bw);
                        tempJob.JobState = JobItem.JobStateEnum.Cancelled;
                    }
                    else
                    {
                        DataGridItemDeviceBackupUpload item = _backingupDevices[device.DeviceId];

                        // ErrorCode 0 is success, -1 gets the text-parsing branch below, and any
                        // other code is looked up as a localized message.
                        if (e.Result == null)
                        {
                            item.RunningState = DeviceBackupState.Error;
                            item.IsSelected = false;
                        }
                        else if (((JobResult)e.Result).ErrorCode == 0)
                        {

                            // The device's own folder is re-read even when the row's BackupDir
                            // pointed elsewhere, and it is created if missing so GetFiles cannot
                            // fail on it.
                            string path = device.DataDirectory() + "//cfgSave";
                            string tempPath = path;
                            if (!Directory.Exists(tempPath))
                            {
                                Directory.CreateDirectory(tempPath);
                            }
                            List<string> cfgNames = new List<string>();

                            DirectoryInfo dyInfo = new DirectoryInfo(tempPath);
                            FileInfo[] cfgFiles = dyInfo.GetFiles();

                            foreach (FileInfo fileName in cfgFiles)
                            {
                                if (fileName.Name.EndsWith(".cfg"))
                                {
                                    cfgNames.Add(fileName.Name);
                                }
                            }

                            // CfgInfo and CfgFiles are assigned on the UI dispatcher because they
                            // are bound to the grid; the file names were gathered on the current
                            // thread.
                            System.Windows.Application.Current.Dispatcher.Invoke(
                                new Action(
                                    () =>
                                    {
                                        item.CfgInfo = _businessService.GetNewConfigFile(cfgNames);

                                        ObservableCollection<CfgFile> cfgs = GetCfgFile(cfgNames);
                                        item.CfgFiles = new ObservableCollection<CfgFile>(cfgs);
                                    }));

                            item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_savesuccess");
                            item.RunningState = DeviceBackupState.Finished;
                            item.BackupProgress = 100;
                            Lgr.Info(LocalMessageManager.Instance.GetMessage("pilotdeploy_savecfg_savesuccess"));
                            // Success unchecks the row so a later batch does not repeat it.
                            item.IsSelected = false;
                        }
                        else if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            item.RunningState = DeviceBackupState.Error;
                            //设备超时的错误码
                            if (((JobResult)e.Result).ErrorDesc.Contains("220010004"))
                            {
                                // Takes the text between the first ':' and the first '。'; the
                                // length reduces to IndexOf("。") - IndexOf(":") - 1, so
                                // "code:reason。more" gives "reason".
                                item.StepInfo = ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(":") + 1, ((JobResult)e.Result).ErrorDesc.Length - (((JobResult)e.Result).ErrorDesc.Length - ((JobResult)e.Result).ErrorDesc.IndexOf("。")) - ((JobResult)e.Result).ErrorDesc.IndexOf(":") - 1);
                            }
                            else
                            {
                                // Other -1 results show the device name, the failure label and the
                                // text after the first comma of ErrorDesc.
                                item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                            }
                            string errorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                            // Same comma cut as in BackupDeviceCfg, dropping the code prefix from
                            // the localized failure text.
                            item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1);
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220010001) + ((JobResult)e.Result).ErrorDesc);
                            item.IsSelected = false;
                        }
                        else
                        {
                            // Unknown non-zero codes are logged by their localized message, and
                            // the row shows ErrorDesc after its first comma.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode));
                            item.RunningState = DeviceBackupState.Error;
                            item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_backupfailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                            string errorInfo = LocalMessageManager.Instance.GetMessage(220010001);//220010001, 备份失败。
                            item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1);
                            item.IsSelected = false;
                        }
                    }
                    // Removal runs on the UI dispatcher because the running list is bound; the Set
                    // button comes back only when the last running backup or save finishes.
                    System.Windows.Application.Current.Dispatcher.Invoke(
                           new Action(() =>
                           {
                               DataGridItemsRunningDevices.Remove(_backingupDevices[device.DeviceId]);
                               if (DataGridItemsRunningDevices.Count == 0)
                               {
                                   IsSetButtonEnabled = true;
                               }
                           }));
                    // The reservation is released for every outcome, so the next job on the same
                    // address or port can be admitted.
                    _resService.DeleteRes(bw);
                    // The job is marked Cancelled after every outcome, success included.
                    tempJob.JobState = JobItem.JobStateEnum.Cancelled;
                }
                catch (EvleliaException hammEx)
                {
                    // Any exception in this handler skips the remaining steps, including removal
                    // and release, and is only logged.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
                }
                catch (Exception)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010001));
                }
            }
        }

        #region 保存配置
        /// <summary>
        /// Mirrors BackupDeviceCfg for saving the running configuration on the device, except that
        /// it never touches IsSetButtonEnabled, counts no failures and writes no local files.
        /// </summary>
        private void SaveDeviceCfg(List<DataGridItemDeviceBackupUpload> devItems)
        {
            if (devItems.Count == 0)
            {
                _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_lastchooseonedevice"));
                return;
            }
            // Shares the monitor with the backup path, so a save batch and a backup batch are
            // never queued at the same time.
            lock (this)
            {
                Thread uploadThread = new Thread(new ThreadStart(UserDataRecordThread));
                uploadThread.Start();

                bool allReserved = true;
                string error = "";
                //循环备份多个设备
                foreach (DataGridItemDeviceBackupUpload item in devItems)
                {
                    try
                    {
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.WorkerSupportsCancellation = false;
                        bw.WorkerReportsProgress = true;
                        bw.DoWork += JobSaveDeviceCfgStart;
                        bw.ProgressChanged += JobSaveDeviceCfgProgress;
                        bw.RunWorkerCompleted += JobSaveDeviceCfgComplete;

                        // The same resource reservation as backup, so a save and a backup cannot
                        // run together on one connection.
                        ResDevice resDevice = new ResDevice(item.TargetDevice, bw, ResUsageType.Other, string.Format("相同IP地址或相同COM口连接的设备{0}正在保存配置中", item.ItemName));
                        //加入资源占用队列
                        string resErrorCode = string.Empty;
                        if (!_resService.TryAddRes(resDevice, out resErrorCode))
                        {
                            Lgr.Info(resErrorCode);
                            error += LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_savefailresaion") + resErrorCode.Substring(resErrorCode.IndexOf(',') + 1);
                            // As in backup, a row already in Starting or Running keeps its state
                            // when a repeat save request is refused.
                            if (item.RunningState == DeviceBackupState.Finished || item.RunningState == DeviceBackupState.InitFinished || item.RunningState == DeviceBackupState.InitStopped || item.RunningState == DeviceBackupState.Default || item.RunningState == DeviceBackupState.Reboot || item.RunningState == DeviceBackupState.Error)
                            {
                                item.RunningState = DeviceBackupState.Error;
                                string errorInfo = LocalMessageManager.Instance.GetMessage(220010011);//220010011, 保存当前配置失败。
                                item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1);
                                item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_savefailresaion") + resErrorCode.Substring(resErrorCode.IndexOf(',') + 1);
                            }
                            allReserved = false;
                            continue;
                        }

                        // Registration mirrors backup: row state and map entry exist before the
                        // job is queued, and progress 3 marks it queued.
                        item.BackupProgress = 0;
                        JobBizCfgSave bizInfo = new JobBizCfgSave();
                        bizInfo.device = item.TargetDevice;
                        item.RunningState = DeviceBackupState.Starting;
                        //记录备份设备信息
                        if (!_backingupDevices.ContainsKey(bizInfo.device.DeviceId))
                        {
                            _backingupDevices[bizInfo.device.DeviceId] = item;
                        }
                        DataGridItemsRunningDevices.Add(item);

                        JobItem newJob = new JobItem();
                        newJob.JobState = JobItem.JobStateEnum.Waiting;
                        newJob.JobBizInfo = bizInfo;
                        newJob.JobBw = bw;
                        JobCenter.Instance.AddJob(newJob);

                        item.BackupProgress = 3;
                    }
                    catch (EvleliaException hammEx)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
                        item.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010011);
                        item.StepInfo = LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode);
                    }
                    catch (Exception)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(220010011));
                        item.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010011);
                        item.StepInfo = LocalMessageManager.Instance.GetMessage(220010011);
                    }
                }
                // Reservation failures are collected and shown together in one error dialog.
                if (!allReserved)
                {
                    _notifyService.ShowError(error);
                }
            }
        }

        /// <summary>
        /// DoWork handler for save; e.Argument must be the JobBizCfgSave queued with the job, and
        /// the row is found by DeviceId in _backingupDevices.
        /// </summary>
        private void JobSaveDeviceCfgStart(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = (BackgroundWorker)sender;
            JobBizCfgSave bizInfo = (JobBizCfgSave)e.Argument;
            DataGridItemDeviceBackupUpload row;
            lock (this)
            {
                row = _backingupDevices[bizInfo.device.DeviceId];
                _backingupDevices[bizInfo.device.DeviceId].ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_saveDevicecfg_runningsave");
                _backingupDevices[bizInfo.device.DeviceId].StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_saveDevicecfg_runningsave");
            }
            try
            {
                // The row is marked Running before the save call; on an exception e.Result stays
                // unset and the row's messages report the save failure.
                row.RunningState = DeviceBackupState.Running;
                //保存配置
                e.Result = _businessService.DoWork_SaveDeviceCfg(bizInfo, bw, e, row);
            }
            catch (EvleliaException hammEx)
            {
                row.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010011);//220010011, 保存当前配置失败。
                row.StepInfo = LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode);
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
            }
            catch (Exception ex)
            {
                row.ErrorInfo = LocalMessageManager.Instance.GetMessage(220010011);//220010011, 保存当前配置失败。
                row.StepInfo = LocalMessageManager.Instance.GetMessage(ex.ToString());
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010011));
            }
        }

        /// <summary>
        /// Expects e.UserState to be the Device and copies the reported percentage to its row.
        /// </summary>
        private void JobSaveDeviceCfgProgress(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                Device device = (Device)e.UserState;
                DataGridItemDeviceBackupUpload item = _backingupDevices[device.DeviceId];

                item.BackupProgress = e.ProgressPercentage;
            }
            catch (EvleliaException hammEx)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
            }
            catch (Exception)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(220010011));
            }
        }

        /// <summary>
        /// Completion handler for save: same flow as the backup handler but without refreshing the
        /// file list, since nothing was written locally.
        /// </summary>
        private void JobSaveDeviceCfgComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this)
            {
                BackgroundWorker bw = (BackgroundWorker)sender;
                JobItem tempJob = JobCenter.Instance.GetJob(bw);
                try
                {
                    JobBizCfgSave bizInfo = (JobBizCfgSave)tempJob.JobBizInfo;
                    Device device = bizInfo.device;
                    if (e.Error != null)
                    {
                        DataGridItemDeviceBackupUpload itemError = _backingupDevices[device.DeviceId];
                        itemError.ErrorInfo = e.Error.ToString();
                        Lgr.Error(e.Error.ToString());
                    }
                    else if (e.Cancelled)
                    {
                        _resService.DeleteRes(bw);
                        tempJob.JobState = JobItem.JobStateEnum.Cancelled;
                    }
                    else
                    {
                        DataGridItemDeviceBackupUpload item = _backingupDevices[device.DeviceId];

                        // Success sets progress to 100, marks the row Finished and unchecks it.
                        if (e.Result == null)
                        {
                            item.RunningState = DeviceBackupState.Error;
                            item.IsSelected = false;
                        }
                        else if (((JobResult)e.Result).ErrorCode == 0)
                        {
                            item.BackupProgress = 100;
                            item.RunningState = DeviceBackupState.Finished;
                            item.ErrorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_saveDevicecfg_savesuccess");
                            Lgr.Info(LocalMessageManager.Instance.GetMessage("pilotdeploy_saveDevicecfg_savesuccess"));
                            item.IsSelected = false;
                        }
                        else if (((JobResult)e.Result).ErrorCode == -1)
                        {
                            item.RunningState = DeviceBackupState.Error;
                            //设备超时的错误码
                            if (((JobResult)e.Result).ErrorDesc.Contains("220010004"))
                            {
                                // Same ':' to '。' extraction as the backup handler.
                                item.StepInfo = ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(":") + 1, ((JobResult)e.Result).ErrorDesc.Length - (((JobResult)e.Result).ErrorDesc.Length - ((JobResult)e.Result).ErrorDesc.IndexOf("。")) - ((JobResult)e.Result).ErrorDesc.IndexOf(":") - 1);
                            }
                            else
                            {
                                item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_savefailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                            }
                            string errorInfo = LocalMessageManager.Instance.GetMessage(220010011);
                            item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1); Lgr.Error(LocalMessageManager.Instance.GetMessage(220010011) + ((JobResult)e.Result).ErrorDesc);
                            item.IsSelected = false;
                        }
                        else
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(((JobResult)e.Result).ErrorCode));
                            item.RunningState = DeviceBackupState.Error;
                            item.StepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_devicename") + item.TargetDevice.DeviceName + LocalMessageManager.Instance.GetMessage("pilotdeploy_common_savefailresaion") + ((JobResult)e.Result).ErrorDesc.Substring(((JobResult)e.Result).ErrorDesc.IndexOf(",") + 1);
                            string errorInfo = LocalMessageManager.Instance.GetMessage(220010011);
                            item.ErrorInfo = errorInfo.Substring(errorInfo.IndexOf(",") + 1);
                            item.IsSelected = false;
                        }
                    }
                    // Removal runs on the UI dispatcher; as in backup, the Set button comes back
                    // when the running list empties.
                    System.Windows.Application.Current.Dispatcher.Invoke(
                           new Action(() =>
                           {
                               DataGridItemsRunningDevices.Remove(_backingupDevices[device.DeviceId]);
                               if (DataGridItemsRunningDevices.Count == 0)
                               {
                                   IsSetButtonEnabled = true;
                               }
                           }));
                    // The reservation is released and the job marked Cancelled for every outcome,
                    // including success.
                    _resService.DeleteRes(bw);
                    tempJob.JobState = JobItem.JobStateEnum.Cancelled;
                }
                catch (EvleliaException hammEx)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(hammEx.ErrorCode));
                }
                catch (Exception)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(220010011));
                }
            }
        }
        #endregion
        /// <summary>
        /// Builds a CfgFile per name and returns them ordered by the number embedded in each name,
        /// newest first.
        /// </summary>
        private ObservableCollection<CfgFile> GetCfgFile(List<string> cfgNames)
        {
            ObservableCollection<CfgFile> outList = new ObservableCollection<CfgFile>();
            foreach (string item in cfgNames)
            {
                CfgFile file = new CfgFile(item);
                outList.Add(file);
            }
            // One slot per file; a name the pattern does not match leaves 0 in its slot.
            long[] nametimess = new long[outList.Count];

            for (int i = 0; i < outList.Count; i++)
            {
                // Captures the digit run following an underscore that comes right after "current"
                // or "saved"; for "current_5.cfg" the group is "5".
                Regex regex = new Regex(@"(?:current|saved)_([0-9]+).*");
                if (regex.IsMatch(outList[i].FileName))
                {
                    // A digit run too long for a long makes Parse throw, which reaches the
                    // caller's catch.
                    long nametime = long.Parse(regex.Match(outList[i].FileName).Groups[1].ToString());
                    nametimess[i] = nametime;
                }
            }
            // Files are ordered by their own number, largest first; a name without a number keeps
            // 0 and sorts last.
            int[] order = Enumerable.Range(0, outList.Count).OrderByDescending(k => nametimess[k]).ToArray();
            ObservableCollection<CfgFile> outCollection = new ObservableCollection<CfgFile>();
            foreach (int k in order)
            {
                outCollection.Add(outList[k]);
            }
            return outCollection;
        }
        #endregion
        //获取 设置配置文件存储目录
        private string GetBackupPathConfig(Node node)
        {
            // Returns an empty string when the file is missing, no entry matches or the folder
            // cannot be created, which makes backups fall back to each device's own folder.
            string path = string.Empty;
            try
            {
                // Helper.PilotDeploymentConfPath is read here, not the configPath field.
                if (File.Exists(Util.Helper.PilotDeploymentConfPath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(Util.Helper.PilotDeploymentConfPath);
                    // Looks for nodePath elements directly under the root element.
                    XmlNodeList nodePathNodes = xmlDoc.DocumentElement.SelectNodes("nodePath");

                    foreach (XmlNode nodePathNode in nodePathNodes)
                    {
                        // Matching is by node name, and the first entry with that name wins; an
                        // element without nodeName or path throws, which the outer catch logs
                        // before returning empty.
                        if (nodePathNode.Attributes["nodeName"].Value == node.NodeName)
                        {
                            path = nodePathNode.Attributes["path"].Value;
                            break;
                        }
                    }

                    //检查目录是否存在
                    if (!String.IsNullOrWhiteSpace(path) && !Directory.Exists(path))
                    {
                        try
                        {
                            // A configured folder that does not exist yet is created here, so
                            // backup jobs can write into it straight away.
                            Directory.CreateDirectory(path);
                        }
                        catch (Exception e)
                        {
                            Lgr.Error("创建配置备份文件保存目录失败！");
                            Lgr.Error(e);
                            // The path is dropped if the folder cannot be created, so backups fall
                            // back to the device folders instead of failing on the configured one.
                            path = string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return path;

        }
        //异步通知消息
        /// <summary>
        /// 初始化消息监听函数
        /// </summary>
        private void InitMessageListeners()
        {
            // 监听切换区域消息
            Messenger.Default.Register<SwitchAreaMessage>(this, false, (m) =>
            {
                // An area switch reloads the view and then re-reads the backup path for the new
                // area node.
                SwitchDataContext(m.TargetNode);
                OverallSavePath = GetBackupPathConfig(m.TargetNode);
            });

            // 监听节点所含子节点信息变化的消息
            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, false, (m) =>
            {
                // 当前被删除节点在区域的导航中看
                if (ParentNodesToArea.Contains(_curNode) && m.TargetNode == _nodeService.GlobalNode)
                {
                    // When the global node's children change while the current node lies on the
                    // breadcrumb, the view resets to the default area and reloads its path.
                    SwitchDataContext(_nodeService.DefaultAreaNode);
                    OverallSavePath = GetBackupPathConfig(_nodeService.DefaultAreaNode);
                }
                // This second check uses the breadcrumb as rebuilt by any reset just above; a
                // change to any node on the path reloads the current node.
                if (ParentNodesToArea.Contains(m.TargetNode))
                {
                    SwitchDataContext(_curNode);
                }
            });

            Messenger.Default.Register<SwitchSavePathMessage>(this, false, (m) =>
            {
                // The new path takes effect for the next Backup click, since BackupDir is assigned
                // when the command runs.
                OverallSavePath = m.SavePath;
            });
        }

        /// <summary>
        /// Keys are the tip titles and values the tip text with embedded image tags, handed to
        /// TipsViewModel.InitParams.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            //key:标题 value:标提示信息
            Dictionary<string, string> tipsInfo = new Dictionary<string, string>();
            // The three titles are distinct, as Dictionary.Add would throw on a repeated key.
            string savePathTipTitle = "小技巧- 1.配置备份设置文件保存路径";

            string savePathTipInfo = @"点击“设置”按钮，在设置窗口中选择配置文件保存路径，并按需勾选“启用设置”项，若勾选该项，配置文件会保存至所选路径，若不勾选则仍保存至默认设备目录；
                        <img src=""/Evlelia.PilotDeployment.Resources.TipImages.cfgbackup1_1.png"" />";
            tipsInfo.Add(savePathTipTitle, savePathTipInfo);

            string batchSaveTipTitle = "小技巧- 2.批量保存配置";

            string batchSaveTipInfo = @"点击“批量保存配置”按钮，对选中设备批量下发‘save’命令，保存设备当前配置；
                        <img src=""/Evlelia.PilotDeployment.Resources.TipImages.cfgbackup1_2.png"" />";
            tipsInfo.Add(batchSaveTipTitle, batchSaveTipInfo);

            string compareTipTitle = "小技巧- 3.比较两个备份的配置文件";

            string compareTipInfo = @"如果想要查看做过的历史配置变更，可以选择备份的两个历史配置文件，加入对比，然后点击“对比”按钮进行查看；
                        <img src=""/Evlelia.PilotDeployment.Resources.TipImages.cfgbackup1_3.png"" />
                        <img src=""/Evlelia.PilotDeployment.Resources.TipImages.cfgbackup1_4.png"" />";
            tipsInfo.Add(compareTipTitle, compareTipInfo);

            return tipsInfo;
        }
    }
}
