/*
 * View model for one technical-announcement row. It pairs the announcement's name and script path
 * with the target device's details, and tracks link and probe progress along with the probe's
 * findings. Scalar properties raise PropertyChanged through MvvmLight's ObservableObject only on
 * real changes. The two ObservableCollection properties start empty and report added and removed
 * items through their own CollectionChanged events. TargetDevice is a plain auto-property, so
 * changing it notifies no binding. WPF Visibility values decide whether the version and address
 * are shown.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    ///     技术公告，页面展现模型
    /// </summary>
    public class TechAnnounce : ObservableObject
    {
        /// <summary>
        /// Kept apart from _isSelected: the two flags change independently and each notifies under
        /// its own property name.
        /// </summary>
        private bool _isChoosed;
        /// <summary>
        /// Created eagerly, so code can add items without a null check and a binding gets an empty
        /// list rather than null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ChipAnalysisContent> _analysisContentList = new System.Collections.ObjectModel.ObservableCollection<ChipAnalysisContent>();
        /// <summary>
        /// 设备方案是否被勾选
        /// </summary>
        public bool IsChoosed
        {
            get { return _isChoosed; }
            set { Set(() => IsChoosed, ref _isChoosed, value); }
        }

        /// <summary>
        /// 芯片判定脚本和信息集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ChipAnalysisContent> AnalysisContentList
        {
            get { return _analysisContentList; }
            // Replacing the whole collection notifies under a string name, which must match the
            // property name exactly or bound views miss the change.
            set { Set("AnalysisContentList", ref _analysisContentList, value); }
        }
        /// <summary>
        /// 是否勾选自动连接
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }
        /// <summary>
        /// 巡检版本是否可见
        /// </summary>
        private Visibility _versionVisibility;
        /// <summary>
        /// Until it is set, this holds the enum default Visibility.Visible, so the version shows
        /// until a caller sets Hidden or Collapsed.
        /// </summary>
        public Visibility VersionVisibility
        {
            get { return _versionVisibility; }
            set { Set(() => VersionVisibility, ref _versionVisibility, value); }
        }
        /// <summary>
        /// IP是否可见
        /// </summary>
        private Visibility _ipVisibility;
        /// <summary>
        /// Same default as the version flag: the address stays visible until it is explicitly
        /// hidden.
        /// </summary>
        public Visibility IpVisibility
        {
            get { return _ipVisibility; }
            set { Set(() => IpVisibility, ref _ipVisibility, value); }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        private string _techAnnoDeviceName;
        public string TechAnnoDeviceName
        {
            get { return _techAnnoDeviceName; }
            set { Set(() => TechAnnoDeviceName, ref _techAnnoDeviceName, value); }
        }
        /// <summary>
        /// 设备版本
        /// </summary>
        private string _techAnnoDeviceVersion;
        public string TechAnnoDeviceVersion
        {
            get { return _techAnnoDeviceVersion; }
            set { Set(() => TechAnnoDeviceVersion, ref _techAnnoDeviceVersion, value); }
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        private string _techAnnoDeviceType;
        public string TechAnnoDeviceType
        {
            get { return _techAnnoDeviceType; }
            set { Set(() => TechAnnoDeviceType, ref _techAnnoDeviceType, value); }
        }
        /// <summary>
        /// 设备链接状态
        /// </summary>
        private int _techAnnoDeviceLinkState = 3; //状态参数，0表示正在执行 1表示成功 2表示失败 3表示未执行
        /// <summary>
        /// Starts at 3, matching the description field below, whose initial text means not
        /// connected, so a new row reads consistently before any connection attempt.
        /// </summary>
        public int TechAnnoDeviceLinkState
        {
            get { return _techAnnoDeviceLinkState; }
            set { Set(() => TechAnnoDeviceLinkState, ref _techAnnoDeviceLinkState, value); }
        }
        /// <summary>
        /// 设备链接状态描述
        /// </summary>
        private string _techAnnoDeviceLinkStateDecription = "未连接";
        public string TechAnnoDeviceLinkStateDecription
        {
            get { return _techAnnoDeviceLinkStateDecription; }
            set {
                // Ordinal string comparison: assigning the same text again raises no notification.
                if (_techAnnoDeviceLinkStateDecription != value)
                {
                    this._techAnnoDeviceLinkStateDecription = value;
                    this.RaisePropertyChanged("TechAnnoDeviceLinkStateDecription");
                }
            }
        }
        /// <summary>
        /// 技术公告名称
        /// </summary>
        private string _techAnnoName;
        public string TechAnnoName
        {
            get { return _techAnnoName; }
            set { Set(() => TechAnnoName, ref _techAnnoName, value); }
        }

        /// <summary>
        /// 设备地址
        /// </summary>
        private string _techAnnoDeviceIp;
        public string TechAnnoDeviceIp
        {
            get { return _techAnnoDeviceIp; }
            set
            {
                if (_techAnnoDeviceIp != value)
                {
                    this._techAnnoDeviceIp = value;
                    this.RaisePropertyChanged("TechAnnoDeviceIp");
                }
            }
        }
        /// <summary>
        /// 脚本路径
        /// </summary>
        private string _techAnnoScriptPath;
        public string TechAnnoScriptPath
        {
            get { return _techAnnoScriptPath; }
            set { Set(() => TechAnnoScriptPath, ref _techAnnoScriptPath, value); }
        }
        /// <summary>
        /// 探测状态
        /// </summary>
        private int _techAnnoCheckState = 3;//状态参数，0表示正在执行 1表示成功 2表示失败 3表示未执行
        /// <summary>
        /// Probe state is tracked separately from the link state; both start at 3, so a freshly
        /// created row reads as idle on both.
        /// </summary>
        public int TechAnnoCheckState
        {
            get { return _techAnnoCheckState; }
            set { Set(() => TechAnnoCheckState, ref _techAnnoCheckState, value); }
        }
        /// <summary>
        /// 探测结果
        /// </summary>
        private string _techAnnoCheckResultDecription = "未扫描";
        /// <summary>
        /// The initial text means not scanned and pairs with the default probe state of 3; a later
        /// result replaces it through this setter.
        /// </summary>
        public string TechAnnoCheckResultDecription
        {
            get { return _techAnnoCheckResultDecription; }
            set {
                if (_techAnnoCheckResultDecription != value)
                {
                    this._techAnnoCheckResultDecription = value;
                    this.RaisePropertyChanged("TechAnnoCheckResultDecription");
                }
            }
        }
        /// <summary>
        /// 探测结果内容
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TechAnnoContent>
                _techAnnoContentList = new System.Collections.ObjectModel.ObservableCollection<TechAnnoContent>();
        /// <summary>
        /// Holds the probe findings. It stays the same instance unless the setter swaps it, and
        /// then views rebind through the string-named notification.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TechAnnoContent> TechAnnoContentList
        {
            get { return _techAnnoContentList; }
            set { Set("TechAnnoContentList", ref _techAnnoContentList, value); }
        }

        /// <summary>
        /// 技术公告对应的设备
        /// </summary>
        public Device TargetDevice { get; set; }

    }
}
