/*
 * Each instance is one data-grid row for a quick collection on a Device. It shows collection state
 * and text, device name and type, script type, link state and two enable flags. The constructor
 * subscribes to the Device's PropertyChanged and copies its name, modify time, type, description
 * and address into the inherited Item* fields. The handler keeps those fields current afterwards.
 * Most setters use MvvmLight's Set, which raises a notification only on a real change.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Services;
using Evlelia.Common.Utils;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public class DataGridItemDeviceQuickCollect : DataGridItemBase
    {
        #region Properties 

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
        /// The localized not-started text is fetched once per instance. CollectInfo uses the same
        /// key.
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

        private string _collectInfo = LocalMessageManager.Instance.GetMessage("maintenance_diag_collect_unbegin");

        /// <summary>
        /// 采集状态详细信息 
        /// </summary>
        public string CollectInfo
        {
            get { return _collectInfo; }
            set { Set("CollectInfo", ref _collectInfo, value); }
        }
        /// <summary>
        /// DeviceName is copied once in the constructor, and the change handler never refreshes it.
        /// After a rename it can therefore differ from ItemName.
        /// </summary>
        private string _deviceName;

        public string DeviceName
        {
            get { return _deviceName; }
            set { Set("DeviceName", ref _deviceName, value); }
        }

        /// <summary>
        /// This DeviceType is a display string starting at a double dash. It is separate from
        /// TargetDevice.DeviceType, which feeds ItemType.
        /// </summary>
        private string _deviceType = "--";

        public string DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                Set("DeviceType", ref _deviceType, value);
            }
        }
        /// <summary>
        /// Compares first and raises only on a real change, which is the same effect Set has
        /// elsewhere in the class.
        /// </summary>
        private bool _oneCollectEnabled;
        public bool OneCollectEnabled
        {
            get { return _oneCollectEnabled; }
            set
            {
                if (_oneCollectEnabled == value)
                {
                    return;
                }
                _oneCollectEnabled = value;
                RaisePropertyChanged("OneCollectEnabled"); 
                return;
            }
        }

        private bool _oneCheckEnabled;
        public bool OneCheckEnabled
        {
            get { return _oneCheckEnabled; }
            set
            {
                if (_oneCheckEnabled == value)
                {
                    return;
                }
                _oneCheckEnabled = value;
                RaisePropertyChanged("OneCheckEnabled");
                return;
            }
        }


        /// <summary>
        /// 采集信息
        /// </summary>
        public Device TargetDevice { get; private set; }
        

        /// <summary>
        /// Kept as an int cast from LinkState, starting at LinkUnconnect.
        /// </summary>
        private int _deviceLinkState = (int)LinkState.LinkUnconnect;

        /// <summary>
        ///  设备连接状态
        /// </summary>
        public int DeviceLinkState
        {
            get { return _deviceLinkState; }
            set
            {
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
                if (_deviceLinkStateDecription == value)
                {
                    return;
                }
                _deviceLinkStateDecription = value;
                RaisePropertyChanged("DeviceLinkStateDecription");
            }
        }

        
        #endregion

        #region Constructors

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DataGridItemDeviceQuickCollect));
        public DataGridItemDeviceQuickCollect(Device dev)
        {

            TargetDevice = dev;
            // From here on the Device holds a reference to this row through the handler.
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            // DeviceName and ItemName both start from DeviceName, but only ItemName follows later
            // CompositeName changes.
            DeviceName = dev.DeviceName;
            ItemName = dev.DeviceName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;

        }

        #endregion

        #region Event Handlers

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
            // Recomputed after every property change, whichever name arrived.
            ItemDesc = TargetDevice.Desc();
        }


        #endregion
        /// <summary>
        /// Starts as a double-dash placeholder until a script type is assigned.
        /// </summary>
        private string _scriptType="--";

        public string ScriptType
        {
            get
            {
                return _scriptType;
            }
            set
            {
                Set("ScriptType", ref _scriptType, value);
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification, so a binding does not see later
        /// assignments to these two paths.
        /// </summary>
        public string ScriptTypePath { get; set; }
        public string CollectionFilePath { get; set; }
    }
}
