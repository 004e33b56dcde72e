/*
 * Each instance is one data-grid row for a reboot-related collection and analysis on a single
 * Device. Alongside state, progress, error and link fields, it holds the analysis outcome: result
 * enum, device version, process time, device time, issue text and suggestion. The constructor
 * subscribes to the Device's PropertyChanged to keep the inherited Item* fields current. Cleanup
 * removes that subscription. ClearEarlyResult resets the analysis fields, leaving state and link
 * fields untouched.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Utils;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public class DataGridItemDeviceRebootCollect : DataGridItemBase
    {
        #region Properties 

        /// <summary>
        /// Starts as default(ProcessState), the enum's zero value.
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
        /// The localized not-started text is read once per instance. CollectInfo uses the same key.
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
        
        private string _errorInfo;

        /// <summary>
        /// 采集错误信息 
        /// </summary>
        public string ErrorInfo
        {
            get { return _errorInfo; }
            set { Set("ErrorInfo", ref _errorInfo, value); }
        }

        #region 采集信息结果
        /// <summary>
        /// 采集信息
        /// </summary>
        public Device TargetDevice { get; private set; }

        /// <summary>
        /// Int form of LinkState, starting at LinkUnconnect.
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

        /// <summary>
        /// Starts with the localized connect-not-begun text. The setter below skips equal values by
        /// hand instead of using Set.
        /// </summary>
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

        private bool _oneCollectEnabled;
        /// <summary>
        /// 开始启动
        /// </summary>
        public bool OneCollectEnabled
        {
            get { return _oneCollectEnabled; }
            set { Set("OneCollectEnabled", ref _oneCollectEnabled, value); }
        }

        /// <summary>
        /// Starts at the enum's zero value. ClearEarlyResult assigns a named member explicitly
        /// rather than relying on that default.
        /// </summary>
        private AnalysisResult _analysisResult;
        public AnalysisResult AnalysisResult
        {
            get { return _analysisResult; }
            set { Set("AnalysisResult", ref _analysisResult, value); }
        }

        /// <summary>
        /// Version, process time and device time start as a bare dash, the same value
        /// ClearEarlyResult writes back.
        /// </summary>
        private string _deviceVersion = "—";
        /// <summary>
        /// 版本信息
        /// </summary>
        public string DeviceVersion
        {
            get { return _deviceVersion; }
            set { Set(() => DeviceVersion, ref _deviceVersion, value); }
        }

        private string _processTime = "—";
        /// <summary>
        /// 进程时间
        /// </summary>
        public string ProcessTime
        {
            get { return _processTime; }
            set { Set(() => ProcessTime, ref _processTime, value); }
        }

        private string _deviceTime = "—";
        /// <summary>
        /// 设备时间
        /// </summary>
        public string DeviceTime
        {
            get { return _deviceTime; }
            set { Set(() => DeviceTime, ref _deviceTime, value); }
        }

        /// <summary>
        /// The starting text is a fixed Chinese string, not a localized message lookup.
        /// ClearEarlyResult does not touch it, so the last assigned description survives a reset.
        /// </summary>
        private  string  _issueDes = "S5820V2长时间运行可能会导致设备异常重启";
        /// <summary>
        /// 诊断结果
        /// </summary>
        public string IssueDes
        {
            get { return _issueDes; }
            set { Set(() => IssueDes, ref _issueDes, value); }
        }

        private string _suggestion = string.Empty;
        /// <summary>
        /// 修复建议
        /// </summary>
        public string Suggestion
        {
            get { return _suggestion; }
            set { Set(() => Suggestion, ref _suggestion, value); }
        }

        #endregion
        #region 控制采集流程
        /// <summary>
        /// Starts false and changes only when other code sets it.
        /// </summary>
        private bool _oneStopEnabled;
        /// <summary>
        /// 单一设备停止
        /// </summary>
        public bool OneStopEnabled
        {
            get { return _oneStopEnabled; }
            set { Set("OneStopEnabled", ref _oneStopEnabled, value); }
        }

        #endregion
        #endregion
        #region construtors
        /// <summary>
        /// Logger shared by all instances of this class.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DataGridItemDeviceRebootCollect));
        public DataGridItemDeviceRebootCollect(Device dev)
        {

            TargetDevice = dev;
            // The Device keeps this row referenced through the handler until Cleanup runs.
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            // Seeded from DeviceName; later CompositeName changes replace it.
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
            // Recomputed after every Device property change, whether or not the name matched a
            // case above.
            ItemDesc = TargetDevice.Desc();
        }

        #endregion
        #region 清理资源
        /// <summary>
        /// Returns the analysis fields to their starting placeholders before a new run: the result
        /// enum is set to a fixed member, the three times go back to a dash and the suggestion
        /// becomes empty. CollectState, ProgressValue, ErrorInfo, IssueDes and the link fields are
        /// left as they are.
        /// </summary>
        public void ClearEarlyResult()
        {
            AnalysisResult = AnalysisResult.NonS5820V2;
            DeviceVersion = "—";
            ProcessTime = "—";
            DeviceTime = "—";
            Suggestion = string.Empty;
        }
        /// <summary>
        /// Detaches the handler attached in the constructor so the Device no longer references this
        /// row, then logs the device name.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (TargetDevice != null)
            {
                TargetDevice.PropertyChanged -= OnDevPropertyChanged;
                Lgr.DebugFormat("un-reged prop change event for dev: {0}", TargetDevice.DeviceName);
            }
        }
        #endregion
    }
}
