/*
 * Holds the bindable state of one device entry in an ordered list: its identity, the ports where
 * the deployment log enters and leaves, the arrow and line images around it, and whether it may
 * move up or down. Every setter goes through Set, which stores the value and raises
 * PropertyChanged only when it differs from the current one. No member derives or checks another,
 * so callers set each flag, visibility, port value and list directly and keep them consistent.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using System.Collections.ObjectModel;
using System.Windows;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Maintenance.Model
{
    public class DeviceDataList : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Fields start at CLR defaults: 0, false and null, unless an initializer below says
        /// otherwise.
        /// </summary>
        private long _deviceId;
        private bool _isManipulationEnabled;
        private bool _isFirstLeftFlash;
        private bool _isFirstRightFlash;
        private bool _isLastFlash;
        private string _deviceName;
        private string _deviceAddress;
        private int _deviceEnterSelected;
        private int _deviceExitSelected;
        /// <summary>
        /// Visibility fields start as Visibility.Visible, the enum's zero value, so every arrow and
        /// line shows until a caller hides it.
        /// </summary>
        private Visibility _rightArrowIsVisible;
        private Visibility _leftArrowIsVisible;
        private Visibility _leftFirstIsVisible;
        private Visibility _leftLastIsVisible;
        /// <summary>
        /// Stored independently of DeviceId, DeviceName, DeviceAddress and DeviceType. Assigning a
        /// Device refreshes none of them.
        /// </summary>
        private Device _device;
        private DeviceType _deviceType;
        private string _deviceTypeStr;
        /// <summary>
        /// The enter and exit port texts start with a fixed literal, not a message from
        /// LocalMessageManager, and keep it until a caller assigns port information.
        /// </summary>
        private string _enterPortProtocolStr = "无";
        private string _exitPortProtocolStr = "无";
        private bool _isShiftUpEnabled;
        private bool _isShiftDownEnabled;
        /// <summary>
        /// Both port lists start null, so a bound list shows no items until a collection is
        /// assigned.
        /// </summary>
        private ObservableCollection<PortNumbersData> _portProtocolEnterList;
        private ObservableCollection<PortNumbersData> _portProtocolExitList;

        #endregion Fields

        #region Property：DeviceId

        /// <summary>
        /// Device主键
        /// </summary>
        public long DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                // The lambda overload of Set reads the property name from the expression, so a
                // property rename keeps the notification name correct.
                Set(() => this.DeviceId, ref _deviceId, value);
            }
        }

        #endregion Property：DeviceId

        #region Property：IsManipulationEnabled

        /// <summary>
        /// 设备数据操作的时候，是否禁用按钮
        /// </summary>
        public bool IsManipulationEnabled
        {
            get
            {
                return _isManipulationEnabled;
            }
            set
            {
                // This uses the string overload, so the literal must be edited by hand if the
                // property is renamed. The flash flags below work the same way.
                Set("IsManipulationEnabled", ref _isManipulationEnabled, value);
            }
        }

        #endregion Property：IsManipulationEnabled

        #region Property：IsFirstLeftFlash

        /// <summary>
        /// 设备数据作为【起点/原点】的时候，是否需要闪烁箭头
        /// </summary>
        public bool IsFirstLeftFlash
        {
            get
            {
                return _isFirstLeftFlash;
            }
            set
            {
                // Left and right flashing for the starting entry are separate flags; setting one
                // leaves the other unchanged.
                Set("IsFirstLeftFlash", ref _isFirstLeftFlash, value);
            }
        }

        #endregion Property：IsFirstLeftFlash

        #region Property：IsFirstRightFlash

        /// <summary>
        /// 设备数据作为【起点/原点】的时候，是否需要闪烁箭头
        /// </summary>
        public bool IsFirstRightFlash
        {
            get
            {
                return _isFirstRightFlash;
            }
            set
            {
                Set("IsFirstRightFlash", ref _isFirstRightFlash, value);
            }
        }

        #endregion Property：IsFirstRightFlash

        #region Property：IsLastFlash

        /// <summary>
        /// 设备数据作为【终点】的时候，是否需要闪烁箭头
        /// </summary>
        public bool IsLastFlash
        {
            get
            {
                return _isLastFlash;
            }
            set
            {
                // Starts false, so the end-point arrow does not flash until a caller sets it.
                Set("IsLastFlash", ref _isLastFlash, value);
            }
        }

        #endregion Property：IsLastFlash

        #region Property：DeviceName

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                Set(() => this.DeviceName, ref _deviceName, value);
            }
        }

        #endregion Property：DeviceName

        #region Property：DeviceAddress

        /// <summary>
        /// 设备地址
        /// </summary>
        public string DeviceAddress
        {
            get
            {
                return _deviceAddress;
            }
            set
            {
                Set(() => this.DeviceAddress, ref _deviceAddress, value);
            }
        }

        #endregion Property：DeviceAddress

        #region Property：DeviceEnterSelected

        /// <summary>
        /// 部署日志从该设备的那个Port流入
        /// </summary>
        public int DeviceEnterSelected
        {
            get
            {
                return _deviceEnterSelected;
            }
            set
            {
                // An int port choice, 0 until set. Nothing here checks it against
                // PortProtocolEnterList.
                Set(() => this.DeviceEnterSelected, ref _deviceEnterSelected, value);
            }
        }

        #endregion Property：DeviceEnterSelected

        #region Property：DeviceExitSelected

        /// <summary>
        /// 部署日志从该设备的哪个Port流出
        /// </summary>
        public int DeviceExitSelected
        {
            get
            {
                return _deviceExitSelected;
            }
            set
            {
                // Same for the exit side: 0 until set and not checked against
                // PortProtocolExitList.
                Set(() => this.DeviceExitSelected, ref _deviceExitSelected, value);
            }
        }

        #endregion Property：DeviceExitSelected

        #region Property：RightArrowIsVisible

        /// <summary>
        /// 设置设备右边的箭头图片是否显示
        /// </summary>
        public Visibility RightArrowIsVisible
        {
            get
            {
                return _rightArrowIsVisible;
            }
            set
            {
                // Visible by default, per the field's zero value; a caller must set Collapsed or
                // Hidden to hide it.
                Set(() => this.RightArrowIsVisible, ref _rightArrowIsVisible, value);
            }
        }

        #endregion Property：RightArrowIsVisible

        #region Property：LeftArrowIsVisible

        /// <summary>
        /// 设置设备左边的箭头图片是否显示
        /// </summary>
        public Visibility LeftArrowIsVisible
        {
            get
            {
                return _leftArrowIsVisible;
            }
            set
            {
                Set(() => this.LeftArrowIsVisible, ref _leftArrowIsVisible, value);
            }
        }

        #endregion Property：LeftArrowIsVisible

        #region Property：LeftFirstIsVisible

        /// <summary>
        /// 设置设置左边的图片是Root还是Arrow
        /// </summary>
        public Visibility LeftFirstIsVisible
        {
            get
            {
                return _leftFirstIsVisible;
            }
            set
            {
                // This single Visibility value is the only switch kept here between the two
                // left-hand images.
                Set(() => this.LeftFirstIsVisible, ref _leftFirstIsVisible, value);
            }
        }

        #endregion Property：LeftFirstIsVisible

        #region Property：LeftLastIsVisible

        /// <summary>
        /// 设置设备左边的线路是否显示
        /// </summary>
        public Visibility LeftLastIsVisible
        {
            get
            {
                return _leftLastIsVisible;
            }
            set
            {
                Set(() => this.LeftLastIsVisible, ref _leftLastIsVisible, value);
            }
        }

        #endregion Property：LeftLastIsVisible

        #region Property：Device

        /// <summary>
        /// 设备对象model
        /// </summary>
        public Device Device
        {
            get
            {
                return _device;
            }
            set
            {
                // Replacing the Device raises only Device's own notification; the display fields
                // keep their old values.
                Set(() => this.Device, ref _device, value);
            }
        }

        #endregion Property：Device

        #region Property：DeviceType

        /// <summary>
        /// 设备类型model
        /// </summary>
        public DeviceType DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                // DeviceTypeStr is not derived from this value; both must be set for the text to
                // match the type.
                Set(() => this.DeviceType, ref _deviceType, value);
            }
        }

        #endregion Property：DeviceType

        #region Property：DeviceTypeStr

        /// <summary>
        /// 设备类型文字
        /// </summary>
        public string DeviceTypeStr
        {
            get
            {
                return _deviceTypeStr;
            }
            set
            {
                Set(() => this.DeviceTypeStr, ref _deviceTypeStr, value);
            }
        }

        #endregion Property：DeviceTypeStr

        #region Property：EnterPortProtocolStr

        /// <summary>
        /// 进入设备的端口信息
        /// </summary>
        public string EnterPortProtocolStr
        {
            get
            {
                return _enterPortProtocolStr;
            }
            set
            {
                // Assigning new text replaces the initial literal, and nothing here resets it.
                Set(() => this.EnterPortProtocolStr, ref _enterPortProtocolStr, value);
            }
        }

        #endregion Property：EnterPortProtocolStr

        #region Property：ExitPortProtocolStr

        /// <summary>
        /// 流出设备的端口信息
        /// </summary>
        public string ExitPortProtocolStr
        {
            get
            {
                return _exitPortProtocolStr;
            }
            set
            {
                Set(() => this.ExitPortProtocolStr, ref _exitPortProtocolStr, value);
            }
        }

        #endregion Property：ExitPortProtocolStr

        #region Property：IsShiftUpEnabled

        /// <summary>
        /// 是否往上移动的按钮可用
        /// </summary>
        public bool IsShiftUpEnabled
        {
            get
            {
                return _isShiftUpEnabled;
            }
            set
            {
                // Both move flags start false, so controls bound to them stay disabled until a
                // caller enables them.
                Set(() => this.IsShiftUpEnabled, ref _isShiftUpEnabled, value);
            }
        }

        #endregion Property：IsShiftUpEnabled

        #region Property：IsShiftDownEnabled

        /// <summary>
        /// 是否往下移动的按钮可用
        /// </summary>
        public bool IsShiftDownEnabled
        {
            get
            {
                return _isShiftDownEnabled;
            }
            set
            {
                Set(() => this.IsShiftDownEnabled, ref _isShiftDownEnabled, value);
            }
        }

        #endregion Property：IsShiftDownEnabled

        #region Property：PortProtocolEnterList

        /// <summary>
        /// 进入设备的Port列表
        /// </summary>
        public ObservableCollection<PortNumbersData> PortProtocolEnterList
        {
            get
            {
                return _portProtocolEnterList;
            }
            set
            {
                // Assigning a new collection raises this property's notification. Items added to
                // the current collection are reported by the collection itself.
                Set(() => this.PortProtocolEnterList, ref _portProtocolEnterList, value);
            }
        }

        #endregion Property：PortProtocolEnterList

        #region Property：PortProtocolExitList

        /// <summary>
        /// 流出设备的Port列表
        /// </summary>
        public ObservableCollection<PortNumbersData> PortProtocolExitList
        {
            get
            {
                return _portProtocolExitList;
            }
            set
            {
                // Same as the enter list: null until assigned, and replacing it notifies bindings.
                Set(() => this.PortProtocolExitList, ref _portProtocolExitList, value);
            }
        }

        #endregion Property：PortProtocolExitList
    }
}
