/*
 * Each instance is one data-grid row that tracks a diagnostic collection for a single device. It
 * carries the collection state, progress, error text, collected version, CPU, memory and storage
 * details, and the link status. A row is built from either a Device or a VCFCDevice. Only a Device
 * is watched: its property changes are mirrored into the inherited Item* fields until Cleanup
 * detaches the handler. Every notifying property except DeviceLinkStateDecription goes through
 * MvvmLight's Set, which raises PropertyChanged only when the value actually changes.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Utils;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public class DataGridItemDeviceDiagCollect : DataGridItemBase
    {
        #region Properties 

        /// <summary>
        /// Holds default(ProcessState), the enum's zero value, until other code assigns a state.
        /// </summary>
        private ProcessState _collectState;

        /// <summary>
        ///  采集状态
        /// </summary>
        public ProcessState CollectState
        {
            get { return _collectState; }
            set { Set("CollectState", ref _collectState, value); }
        }

        /// <summary>
        /// The not-started text is looked up once per instance when the row is created. CollectInfo
        /// starts from the same message key.
        /// </summary>
        private string _collectStateDes = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_unbegin");

        /// <summary>
        /// 采集状态 
        /// </summary>
        public string CollectStateDes
        {
            get
            {
                return _collectStateDes;
            }
            set
            {
                Set("CollectStateDes", ref _collectStateDes, value); 
            }
        }

        private int _progressValue;

        /// <summary>
        /// 采集进度 
        /// </summary>
        public int ProgressValue
        {
            get { return _progressValue; }
            set
            {
                Set("ProgressValue", ref _progressValue, value);
            }
        }

        private string _diagTool=string.Empty;

        /// <summary>
        /// 下载工具
        /// </summary>
        public string DiagTool
        {
            get { return _diagTool; }
            set
            {
                Set("DiagTool", ref _diagTool, value);
            }
        }

        private string _errorInfo;

        /// <summary>
        /// 采集错误信息 
        /// </summary>
        public string ErrorInfo
        {
            get { return _errorInfo; }
            set { Set("ErrorInfo", ref _errorInfo, value); }
        }

        /// <summary>
        /// Version, CPU, memory and storage all start as a space followed by a dash. That
        /// placeholder stays in the grid until collected values replace it.
        /// </summary>
        private string _versionInfo = " —";

        /// <summary>
        ///  版本信息 
        /// </summary>
        public string VersionInfo
        {
            get { return _versionInfo; }
            set { Set("VersionInfo", ref _versionInfo, value); }
        }

        private string _cpuInfo = " —";

        /// <summary>
        /// cpu信息 
        /// </summary>
        public string CpuInfo
        {
            get { return _cpuInfo; }
            set { Set("CpuInfo", ref _cpuInfo, value); }
        }

        private string _memoryInfo = " —";

        /// <summary>
        /// 内存信息
        /// </summary>
        public string MemoryInfo
        {
            get { return _memoryInfo; }
            set { Set("MemoryInfo", ref _memoryInfo, value); }
        }

        private string _storageInfo= " —";

        /// <summary>
        /// 存储信息
        /// </summary>
        public string StorageInfo
        {
            get { return _storageInfo; }
            set { Set("StorageInfo", ref _storageInfo, value); }
        }

        private string _diagFileName = string.Empty;

        /// <summary>
        /// 采集信息文件名 
        /// </summary>
        public string DiagFileName
        {
            get { return _diagFileName; }
            set { Set("DiagFileName", ref _diagFileName, value); }
        }

        

        /// <summary>
        /// Set only by the Device constructor. It stays null for the VCFCDevice and parameterless
        /// constructors.
        /// </summary>
        public Device TargetDevice { get; private set; }

        /// <summary>
        /// Set only by the VCFCDevice constructor and null otherwise, so a row targets at most one
        /// of the two device kinds.
        /// </summary>
        public VCFCDevice TargetVCFCDevice { get; private set; }
        

        /// <summary>
        /// Stored as an int cast from LinkState, starting at LinkUnconnect.
        /// </summary>
        private int _deviceLinkState = (int)LinkState.LinkUnconnect;

        /// <summary>
        ///  设备连接状态
        /// </summary>
        public int DeviceLinkState
        {
            get { return  _deviceLinkState; }
            set
            {
                // The expression overload of Set takes the property name from the lambda. A rename
                // therefore keeps the notification in step, unlike the string overloads used
                // elsewhere in the class.
                Set(() => DeviceLinkState, ref _deviceLinkState, value);
            }
        }

        private string _deviceLinkStateDecription = LocalMessageManager.Instance.GetMessage("maintenance_diag_connect_unbegin");
        /// <summary>
        /// 设备连接状态描述
        /// </summary>
        public string DeviceLinkStateDecription
        {
            get { return _deviceLinkStateDecription; }
            set
            {
                // Hand-written equivalent of Set: an equal string returns early, so no change
                // event fires for a repeated assignment.
                if (_deviceLinkStateDecription == value)
                {
                    return;
                }
                _deviceLinkStateDecription = value;
                RaisePropertyChanged("DeviceLinkStateDecription");
            }
        }

        private string _deviceModel = string.Empty;
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel
        {
            get { return _deviceModel; }
            set { Set("DeviceModel", ref _deviceModel, value); }
        }

        private string _collectInfo = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_unbegin");
        /// <summary>
        /// 采集状态描述
        /// </summary>
        public string CollectInfo
        {
            get { return _collectInfo; }
            set { Set("CollectInfo", ref _collectInfo, value); }
        }

        /// <summary>
        /// Both enable flags start false and stay false until other code sets them.
        /// </summary>
        private bool _oneCollectEnabled ;
        /// <summary>
        /// 开始启动
        /// </summary>
        public bool OneCollectEnabled
        {
            get { return _oneCollectEnabled; }
            set { Set("OneCollectEnabled", ref _oneCollectEnabled, value); }
        }

        private bool _oneStopEnabled;

        public bool OneStopEnabled
        {
            get { return _oneStopEnabled; }
            set { Set("OneStopEnabled", ref _oneStopEnabled, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// One logger is shared by all instances of this class.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DataGridItemDeviceDiagCollect));
        public DataGridItemDeviceDiagCollect(Device dev)
        {

            TargetDevice = dev;
            // This subscription lets the Device hold a reference to the row until Cleanup removes
            // the handler.
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            // The initial label is DeviceName, but a later CompositeName change replaces it with
            // CompositeName.
            ItemName = dev.DeviceName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
        }

        /// <summary>
        /// No PropertyChanged subscription is made for a VCFCDevice, so name, type and tip are a
        /// snapshot taken here. ItemModifyTime and ItemDesc are not set by this constructor. dev
        /// must not be null because DeviceName is read at once.
        /// </summary>
        public DataGridItemDeviceDiagCollect(VCFCDevice dev)
        {

            TargetVCFCDevice = dev;

            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetVCFCDevice.DeviceName);

            ItemName = dev.DeviceName;
            ItemType = NodeDeviceType.Vf;
            ItemTip = dev.IpAddress;
        }

        #endregion

       
        /// <summary>
        /// Leaves both TargetDevice and TargetVCFCDevice null.
        /// </summary>
        public DataGridItemDeviceDiagCollect()
        {
        }

        #region Event Handlers

        /// <summary>
        /// Each listed property name refreshes only the Item* field that depends on it; other names
        /// skip the switch.
        /// </summary>
        void OnDevPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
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
            // Runs after the switch for every property name, listed or not. For example, a
            // DeviceAddress change updates ItemTip and then recomputes ItemDesc.
            ItemDesc = TargetDevice.Desc();
        }

        #endregion
        public override void Cleanup()
        {
            base.Cleanup();
            // Rows built from a VCFCDevice or with no argument never subscribed and have a null
            // TargetDevice, so this check avoids a null dereference.
            if (TargetDevice != null)
            {
                TargetDevice.PropertyChanged -= OnDevPropertyChanged;
                Lgr.DebugFormat("un-reged prop change event for dev: {0}", TargetDevice.DeviceName);
            }
        }
    }
}
