/*
 * Holds one device row for the reboot grid. Like the backup row, it mirrors a Device's name, time,
 * type, address and description into the base display fields and follows later device edits
 * through a PropertyChanged subscription that Cleanup removes. It adds version text, a reboot
 * state that starts at NotStarted, localized error and step text, and an enable flag, all of which
 * raise change notifications for the view.
 */
using System.ComponentModel;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Utils;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using log4net;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    public class DataGridItemDeviceRebootDevice : DataGridItemBase, ISelectable
    {
        /// <summary>
        /// Backs only the explicit ISelectable.IsSelected below, and is separate from the field
        /// behind the base class's public IsSelected.
        /// </summary>
        private bool _isSelected = false;

        static readonly ILog Lgr = LogManager.GetLogger(typeof(DataGridItemDeviceRebootDevice));
        string _versionInfo = "";
        RebootState _rebootState = RebootState.NotStarted;
        string _errorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        string _stepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");

        private DataGridItemDeviceRebootDevice()
        {
            ItemTypeRoot = NodeDeviceTypeRoot.Device;
        }

        public DataGridItemDeviceRebootDevice(Device dev)
            : this()
        {
            TargetDevice = dev;
            dev.PropertyChanged += OnDevPropertyChanged;
            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);
            ItemName = dev.CompositeName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
        }

        /// <summary>
        /// Same mapping as the backup row: one display field per known device property name, with
        /// ItemDesc recomputed after any notification.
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

        public string VersionInfo
        {
            get { return _versionInfo; }
            set { Set("VersionInfo", ref _versionInfo, value); }
        }

        public RebootState RebootState
        {
            get { return _rebootState; }
            set { Set("RebootState", ref _rebootState, value); }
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

        /// <summary>
        /// Re-declaring ISelectable makes interface callers use this explicit property, so they
        /// read and write the _isSelected field here. Code that uses the class type reaches the
        /// base IsSelected instead. In both cases the change notice carries the name IsSelected.
        /// </summary>
        bool ISelectable.IsSelected
        {
            get { return _isSelected; }
            set { Set(() => this.IsSelected, ref _isSelected, value); }
        }

        private bool _isEnable = true;
        public bool IsEnable
        {
            get { return _isEnable; }
            set { Set(() => this.IsEnable, ref _isEnable, value); }
        }

        /// <summary>
        /// Must run when the row is discarded; otherwise the device keeps a reference to this row
        /// through its event.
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
