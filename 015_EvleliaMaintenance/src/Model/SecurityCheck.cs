/*
 * View model for one row of the security-check page. It holds the device chosen for checking, that
 * device's display details, and its connection and check progress. Every property raises
 * PropertyChanged through MvvmLight's ObservableObject only when the new value differs, so bound
 * views refresh only on real changes. The Set calls and the hand-written setters have the same
 * effect. Both state codes start at 3, and the description strings stay null until they are
 * assigned.
 */
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    ///     巡检，页面展现模型
    /// </summary>
    public class SecurityCheck : ObservableObject
    {
        /// <summary>
        /// 是否勾选自动连接
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // Set stores the value and raises PropertyChanged for IsSelected only when the value
            // changes; its bool result, which says whether it did, is ignored.
            set { Set(() => IsSelected, ref _isSelected, value); }
        }
        /// <summary>
        /// 目标设备
        /// </summary>
        private Device _targetDevice;
        public Device TargetDevice
        {
            get { return _targetDevice; }
            set { Set(() => TargetDevice, ref _targetDevice, value); }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }
        /// <summary>
        /// 设备版本
        /// </summary>
        private string _deviceVersion;
        public string DeviceVersion
        {
            get { return _deviceVersion; }
            set { Set(() => DeviceVersion, ref _deviceVersion, value); }
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        private string _deviceType;
        public string DeviceType
        {
            get { return _deviceType; }
            set { Set(() => DeviceType, ref _deviceType, value); }
        }
        /// <summary>
        /// 设备链接状态
        /// </summary>
        private int _deviceLinkState = 3; //状态参数，0表示正在执行 1表示成功 2表示失败 3表示未执行
        public int DeviceLinkState
        {
            get { return _deviceLinkState; }
            // The lambda form of Set takes the raised name from the property itself, so renaming
            // keeps it in step; the string-named setters below must be edited by hand.
            set { Set(() => DeviceLinkState, ref _deviceLinkState, value); }
        }
        /// <summary>
        /// 设备链接状态描述
        /// </summary>
        private string _deviceLinkStateDecription;
        public string DeviceLinkStateDecription
        {
            get { return _deviceLinkStateDecription; }
            set
            {
                // String != compares by value, so assigning equal text, even as a different
                // instance, raises no notification.
                if (_deviceLinkStateDecription != value)
                {
                    this._deviceLinkStateDecription = value;
                    this.RaisePropertyChanged("DeviceLinkStateDecription");
                }
            }
        }
        /// <summary>
        /// 设备地址
        /// </summary>
        private string _deviceIp;
        public string DeviceIp
        {
            get { return _deviceIp; }
            set {
                // The same change check as the description setter: assigning an identical address
                // raises nothing.
                if (_deviceIp != value)
                {
                    this._deviceIp = value;
                    this.RaisePropertyChanged("DeviceIp");
                }
            }
        }

        /// <summary>
        /// 巡检状态
        /// </summary>
        private int _securityCheckState = 3;//状态参数，0表示正在执行 1表示成功 2表示失败 3表示未执行
        /// <summary>
        /// Check progress is tracked apart from the link state with the same four codes, so a row
        /// can show as connected but not yet checked.
        /// </summary>
        public int SecurityCheckState
        {
            get { return _securityCheckState; }
            set { Set(() => SecurityCheckState, ref _securityCheckState, value); }
        }
        /// <summary>
        /// 巡检结果
        /// </summary>
        private string _securityCheckResultDecription;
        public string SecurityCheckResultDecription
        {
            get { return _securityCheckResultDecription; }
            set
            {
                if (_securityCheckResultDecription != value)
                {
                    this._securityCheckResultDecription = value;
                    this.RaisePropertyChanged("SecurityCheckResultDecription");
                }
            }
        }
    }
}
