/*
 * Wraps one Device as a grid row that shows its firmware upload state and follows changes to that
 * device. The constructor copies the device's display fields into the base item and subscribes to
 * the device's PropertyChanged. From then on each change re-copies only the field that changed.
 * Upload, step, error and button-enable properties start from fixed defaults and are set from
 * outside, each raising a change notification. Cleanup must be called when the row is dropped, so
 * that the device's event stops holding on to this row.
 */
using System.ComponentModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Utils;
using log4net;

namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    public class DataGridItemDeviceVersionUpload : DataGridItemBase, ISelectable
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DataGridItemDeviceVersionUpload));
        #region Construction functions.
        /// <summary>
        /// Marks the row as a device, so the same grid can tell device rows apart from folder
        /// rows.
        /// </summary>
        public DataGridItemDeviceVersionUpload()
        {
            this.ItemTypeRoot = NodeDeviceTypeRoot.Device;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so ItemTypeRoot is set before the device
        /// fields are copied; the subscription made here is only removed by Cleanup.
        /// </summary>
        public DataGridItemDeviceVersionUpload(Device dev)
            : this()
        {
            TargetDevice = dev;
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);
            this.ItemName = dev.CompositeName;
            this.ItemModifyTime = dev.ModifyTime;
            this.ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            this.ItemDesc = dev.Desc();
            this.ItemTip = dev.DeviceAddress;
        }
        #endregion

        /// <summary>
        /// Maps device property names to the row fields derived from them, for example
        /// "DeviceAddress" refreshes ItemTip; unlisted names change no mapped field.
        /// </summary>
        void OnDevPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CompositeName":
                    this.ItemName = this.TargetDevice.CompositeName;
                    break;
                case "ModifyTime":
                    this.ItemModifyTime = this.TargetDevice.ModifyTime;
                    break;
                case "DeviceType":
                    this.ItemType = this.TargetDevice.DeviceType.ToNodeDeviceType();
                    break;
                case "DeviceAddress":
                    this.ItemTip = this.TargetDevice.DeviceAddress;
                    break;
                default:
                    break;
            }

            // Runs after every case, including unlisted names, because the description is derived
            // from the whole device and any property may change it.
            this.ItemDesc = this.TargetDevice.Desc();
        }

        public Device TargetDevice { get; private set; }

        private string _versionInfo = "";
        public string VersionInfo
        {
            get { return _versionInfo; }
            set { base.Set(() => this.VersionInfo, ref _versionInfo, value ); }
        }

        /// <summary>
        /// Starts at the smallest positive double rather than zero.
        /// </summary>
        private double _uploadProgress = double.Epsilon;
        public double UploadProgress
        {
            get { return _uploadProgress; }
            set
            {
                base.Set(() => this.UploadProgress, ref _uploadProgress, value );
            }
        }

        private string _uploadDetails = string.Empty;
        public string UploadDetails
        {
            get { return _uploadDetails; }
            set { base.Set(() => this.UploadDetails, ref _uploadDetails, value); }
        }

        private bool _isError;
        public bool IsError
        {
            get
            {
                return _isError;
            }
            set
            {
                base.Set(() => this.IsError, ref _isError, value);
            }
        }

        /// <summary>
        /// Resolved once, through the localized message lookup, when the row is created; StepInfo
        /// starts with the same message.
        /// </summary>
        private string _errorInfo = Evlelia.Common.Model.LocalResource.LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");

        public string ErrorInfo
        {
            get { return _errorInfo; }
            set
            {
                base.Set(() => this.ErrorInfo, ref _errorInfo, value);
            }
        }

        private string _stepInfo = Evlelia.Common.Model.LocalResource.LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        public string StepInfo
        {
            get { return _stepInfo; }
            // Only code in this assembly can change the step text and running state; bindings can
            // read them.
            internal set
            {
                base.Set(() => this.StepInfo, ref _stepInfo, value);
            }
        }

        private DeviceRunningState _runningState;
        public DeviceRunningState RunningState
        {
            get { return _runningState; }
            internal set
            {
                base.Set(() => this.RunningState, ref _runningState, value);
            }
        }

        private bool _isStopEnable;
        public bool IsStopEnable
        {
            get { return _isStopEnable; }
            set
            {
                base.Set(() => this.IsStopEnable, ref _isStopEnable, value);
            }
        }

        /// <summary>
        /// A new row allows Start and not Stop until outside code flips the two flags.
        /// </summary>
        private bool _isStartEnable = true;
        public bool IsStartEnable
        {
            get { return _isStartEnable; }
            set 
            {
                base.Set(() => this.IsStartEnable, ref _isStartEnable, value);
            }
        }

        private bool _isSelected = false;
        /// <summary>
        /// Explicit implementation, so this value is read and written only through an ISelectable
        /// reference and is stored in _isSelected.
        /// </summary>
        bool ISelectable.IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                base.Set(() => this.IsSelected, ref _isSelected, value);
            }
        }

        /// <summary>
        /// The null check covers rows built with the parameterless constructor, which never set
        /// TargetDevice or subscribed.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (null != this.TargetDevice)
            {
                this.TargetDevice.PropertyChanged -= OnDevPropertyChanged;
                Lgr.DebugFormat("un-reged prop change event for dev: {0}", TargetDevice.DeviceName);
            }
        }
    }
}
