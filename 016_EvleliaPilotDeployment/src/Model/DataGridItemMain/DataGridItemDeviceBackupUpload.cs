/*
 * Holds one device row for the configuration backup/upload grid, plus the CfgFile entries listed
 * under it. Each row wraps one Device: the constructor copies the device's name, time, type,
 * description and address into the base display fields. It also subscribes to the device's
 * PropertyChanged so those fields follow later edits. Backup state, progress, error and step text
 * and the file list are set from outside through internal or public setters, and they raise change
 * notifications for the bound grid. Cleanup must be called when a row is dropped, to remove the
 * device subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using log4net;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    /// <summary>
    /// One configuration file entry with its own selection flags. FileName is fixed at
    /// construction, and the parameterless constructor leaves it null.
    /// </summary>
    public class CfgFile : ObservableObject
    {
        public CfgFile(string name)
        {
            FileName = name;
        }

        public CfgFile() { }

        public string FileName { get; private set; }

        private bool _isSelectedDevice = false;
        public bool IsSelectedDevice
        {
            get { return _isSelectedDevice; }
            set { Set("IsSelectedDevice", ref _isSelectedDevice, value); }
        }

        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }
    }

    public class DataGridItemDeviceBackupUpload : DataGridItemBase
    {
        static readonly ILog Lgr = LogManager.GetLogger(typeof(DataGridItemDeviceBackupUpload));

        bool _isError = false;
        DeviceBackupState _runningState;
        CfgFile _latestCfgFile;
        string _radioGroupName = string.Empty;
        /// <summary>
        /// Both texts start as the localized not-begun message, which is looked up when the row is
        /// created.
        /// </summary>
        string _errorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        string _stepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        ObservableCollection<CfgFile> _cfgFiles = new ObservableCollection<CfgFile>();
        string _cfgInfo = string.Empty;
        /// <summary>
        /// Progress starts at the smallest positive double rather than at zero.
        /// </summary>
        double _backupProgress = double.Epsilon;
        string _backupDir = string.Empty;
        bool _isPopupOpen = false;
        bool _isDetailsVisible;

        /// <summary>
        /// Every construction path runs through here, so each row is always rooted as a device.
        /// </summary>
        private DataGridItemDeviceBackupUpload()
        {
            ItemTypeRoot = NodeDeviceTypeRoot.Device;
        }

        public DataGridItemDeviceBackupUpload(Device dev)
            : this()
        {
            TargetDevice = dev;
            // A fresh GUID makes the group name unique to this row, so radio buttons bound to it
            // in different rows never share a group.
            RadioGroupName = Guid.NewGuid().ToString();
            // This subscription keeps the row reachable from the device until Cleanup removes it.
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);
            ItemName = dev.CompositeName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
            BackupDir = dev.DataDirectory(); // 设备cfg文件保存目录
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                IsPopupOpen = false;
            }
        }

        /// <summary>
        /// Copies only the device property that changed into its display field, but recomputes
        /// ItemDesc on every notification, whatever property name it carries, including names not
        /// listed.
        /// </summary>
        void OnDevPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CompositeName":
                    ItemName = TargetDevice.CompositeName;
                    break;
                case "ModifyTime":
                    ItemModifyTime = TargetDevice.ModifyTime;
                    break;
                case "DeviceType":
                    ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
                    break;
                case "DeviceAddress":
                    ItemTip = TargetDevice.DeviceAddress;
                    break;
            }
            ItemDesc = TargetDevice.Desc();
        }

        public Device TargetDevice { get; private set; }

        public string RadioGroupName
        {
            get { return _radioGroupName; }
            private set { Set("RadioGroupName", ref _radioGroupName, value); }
        }

        public bool IsError
        {
            get { return _isError; }
            // The string names passed to Set must match the property names exactly, or bindings
            // miss the change notification.
            internal set { Set("IsError", ref _isError, value); }
        }

        public string ErrorInfo
        {
            get { return _errorInfo; }
            internal set { Set("ErrorInfo", ref _errorInfo, value); }
        }

        public string StepInfo
        {
            get { return _stepInfo; }
            internal set { Set("StepInfo", ref _stepInfo, value); }
        }

        public bool IsOverallSavePath { get; private set; }

        public ObservableCollection<CfgFile> CfgFiles
        {
            get { return _cfgFiles; }
            internal set { Set("CfgFiles", ref _cfgFiles, value); }
        }

        public DeviceBackupState RunningState
        {
            get { return _runningState; }
            internal set { Set("RunningState", ref _runningState, value); }
        }

        public CfgFile LastedCfgFile
        {
            get { return _latestCfgFile; }
            // The notification is raised under the name LastedCfgFile, which matches this
            // property, while the backing field is _latestCfgFile.
            set { Set("LastedCfgFile", ref _latestCfgFile, value); }
        }

        public string CfgInfo
        {
            get { return _cfgInfo; }
            set { Set("CfgInfo", ref _cfgInfo, value); }
        }

        public double BackupProgress
        {
            get { return _backupProgress; }
            set { Set("BackupProgress", ref _backupProgress, value); }
        }

        public string BackupDir
        {
            get { return _backupDir; }
            set { Set("BackupDir", ref _backupDir, value); }
        }

        /// <summary>
        /// 当鼠标悬浮到datagrid对应行时的Popup弹出框
        /// </summary>
        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set { Set(() => this.IsPopupOpen, ref _isPopupOpen, value); }
        }
        /// <summary>
        /// 双击查看子节点详细信息
        /// </summary>
        public bool IsDetailsVisible
        {
            get { return _isDetailsVisible; }
            set { Set(() => this.IsDetailsVisible, ref _isDetailsVisible, value); }
        }

        /// <summary>
        /// Runs the ViewModelBase cleanup first, then detaches the device handler. The null check
        /// skips the detach when TargetDevice is null.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (TargetDevice != null)
            {
                this.TargetDevice.PropertyChanged -= OnDevPropertyChanged;
                Lgr.DebugFormat("un-reged prop change event for dev: {0}", this.TargetDevice.DeviceName);
            }
        }
    }
}
