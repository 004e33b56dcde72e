/*
 * Turns database nodes and devices into grid rows that keep their displayed name, time, type,
 * description and tooltip in step with the source object. Each constructor that takes a node or
 * device subscribes to that object's PropertyChanged, copies its current values once, and then on
 * each notification refreshes the matching display field and recomputes ItemDesc. Cleanup removes
 * that subscription and must be called when a row is discarded. The device rows add progress, step
 * and error fields for downloading logs, receiving logs and a link check. All of these go through
 * the base Set, which raises a notification only when the value differs.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using System.ComponentModel;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    /// <summary>
    /// 目录，与DB对应
    /// </summary>
    public class DataGridItemFolder : DataGridItemBase
    {
        /// <summary>
        /// The parameterless form leaves TargetNode null, which is why Cleanup checks it. The Node
        /// constructor chains here so ItemTypeRoot is set before the node values are copied.
        /// </summary>
        public DataGridItemFolder()
        {
            ItemTypeRoot = NodeDeviceTypeRoot.MyRoot;
        }

        /// <summary>
        /// node must not be null, because the subscription dereferences it at once. After
        /// subscribing, the node's event holds a reference to this row until Cleanup removes the
        /// handler.
        /// </summary>
        public DataGridItemFolder(Node node)
            : this()
        {
            TargetNode = node;
            TargetNode.PropertyChanged += OnNodePropChanged;

            Lgr.DebugFormat("reg node prop change event for node: {0}", node.NodeName);

            ItemName = node.NodeName;
            ItemModifyTime = node.ModifyTime;
            ItemType = NodeDeviceType.Folder;
            ItemDesc = node.Desc();
            ItemTip = node.NodeName;
        }

        /// <summary>
        /// Maps a node property name to the display fields it feeds. For example, a rename to
        /// "Plant" sets both ItemName and ItemTip to "Plant". A NodeType change and any unknown
        /// name touch no field in the switch.
        /// </summary>
        void OnNodePropChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "NodeType":// --不显示类型
                    break;

                case "NodeName":
                    ItemName = TargetNode.NodeName;
                    ItemTip = TargetNode.NodeName;
                    break;

                case "ModifyTime":
                    ItemModifyTime = TargetNode.ModifyTime;
                    break;

                default:
                    break;
            }

            // Runs for every property name, including those the switch ignores, so the description
            // is rebuilt on every notification.
            ItemDesc = TargetNode.Desc();
        }

        /// <summary>
        /// Assigned only by the Node constructor; stays null for rows built with the parameterless
        /// constructor.
        /// </summary>
        public Node TargetNode { get; private set; }


        /// <summary>
        /// Detaches from the node after the base cleanup. Without this, the node's event keeps this
        /// row reachable and the row keeps receiving updates. Repeating the -= is harmless, since
        /// removing a handler that is not attached does nothing.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (TargetNode != null)
            {
                TargetNode.PropertyChanged -= OnNodePropChanged;
                Lgr.DebugFormat("un-reg node prop change event for node: {0}", TargetNode.NodeName);
            }
        }

        /// <summary>
        /// One logger per class, named after the declaring type that reflection finds when the type
        /// is initialized.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger
(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Row for one device in the log download list. It mirrors the device's display fields and
    /// carries the download's state, type, messages, file list and temporary directory.
    /// </summary>
    public class DataGridItemDeviceLogDownload : DataGridItemBase
    {
        public DataGridItemDeviceLogDownload()
        {
            // Device rows here are placed under SharedRoot, while folder rows use MyRoot.
            ItemTypeRoot = NodeDeviceTypeRoot.SharedRoot;
        }

        /// <summary>
        /// 设备日志文件的临时存放路径
        /// </summary>
        public string DeviceLogDir
        {
            // Plain auto-property: setting it raises no change notification, so anything bound to
            // it won't see later updates.
            get;
            set;
        }

        /// <summary>
        /// dev must not be null. ItemName comes from CompositeName, ItemTip from DeviceAddress, and
        /// ItemType from the device type mapped by ToNodeDeviceType.
        /// </summary>
        public DataGridItemDeviceLogDownload(Device dev)
            : this()
        {
            TargetDevice = dev;
            TargetDevice.PropertyChanged += OnDevPropertyChanged;

            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            ItemName = dev.CompositeName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
        }

        /// <summary>
        /// Starts as an empty collection, so it is never null unless a caller assigns null.
        /// Assigning a new collection raises DeviceLogFiles so bindings move to the new instance.
        /// </summary>
        private ObservableCollection<LogFile> _deviceLogFiles = new ObservableCollection<LogFile>();
        public ObservableCollection<LogFile> DeviceLogFiles
        {
            get
            {
                return _deviceLogFiles;
            }
            set
            {
                Set("DeviceLogFiles", ref _deviceLogFiles, value);
            }
        }


        /// <summary>
        /// Holds the enum's zero value until a download sets it; DownloadType and WindowLoadState
        /// start the same way.
        /// </summary>
        private ProcessState _downloadState;

        /// <summary>
        /// 状态
        /// </summary>
        public ProcessState DownloadState
        {
            get
            {
                return _downloadState;
            }
            set
            {
                Set("DownloadState", ref _downloadState, value);
            }
        }

        /// <summary>
        /// Starts null, not empty, until an error is reported.
        /// </summary>
        private string _errorInfo;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            set
            {
                Set("ErrorInfo", ref _errorInfo, value);
            }
        }

        private DownLoadType _downloadType;
        public DownLoadType DownloadType
        {
            get
            {
                return _downloadType;
            }
            set
            {
                Set("DownloadType", ref _downloadType, value);
            }
        }

        private WindowLoadState _windowLoadState;
        public WindowLoadState WindowLoadState
        {
            get
            {
                return _windowLoadState;
            }
            set
            {
                Set("WindowLoadState", ref _windowLoadState, value);
            }
        }

        /// <summary>
        /// The initial progress text is fetched from LocalMessageManager once per row, when the
        /// field initializer runs during construction.
        /// </summary>
        private string _downLoadInfo = LocalMessageManager.Instance.GetMessage("maintenance_logDown_unBegin");

        /// <summary>
        /// 下载进度消息提示
        /// </summary>
        public string DownLoadInfo
        {
            get
            {
                return _downLoadInfo;
            }
            set
            {
                Set("DownLoadInfo", ref _downLoadInfo, value);
            }
        }

        /// <summary>
        /// Starts null, unlike DownLoadInfo, which starts with a message.
        /// </summary>
        private string _stepInfo;

        public string StepInfo
        {
            get
            {
                return _stepInfo;
            }
            set
            {
                Set("StepInfo", ref _stepInfo, value);
            }
        }

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger
(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region dev

        public Device TargetDevice { get; private set; }

        /// <summary>
        /// Each watched device property updates one display field. For example, a DeviceType change
        /// re-runs ToNodeDeviceType to set ItemType, and ItemDesc is rebuilt after every
        /// notification.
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

                default:
                    break;
            }

            ItemDesc = TargetDevice.Desc();
        }

        #endregion


        /// <summary>
        /// Same detach as the folder row. It is guarded for rows built without a device, which
        /// leaves TargetDevice null.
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
    }

    /// <summary>
    /// Row for one device in a link-check list. It tracks link state, error and step texts and
    /// whether its popup is open.
    /// </summary>
    public class DataGridItemDeviceTechAnnoCheck : DataGridItemBase
    {
        /// <summary>
        /// Link progress of the row; a new row starts as DeviceUnLink.
        /// </summary>
        public enum DeviceLinkState
        {
            DeviceLinking,
            DeviceLinkSuccess,
            DeviceLinkFailed,
            DeviceUnLink,
        }

        public DataGridItemDeviceTechAnnoCheck(Device dev)
        {
            TargetDevice = dev;

            // A fresh GUID per row makes RadioGroupName unique, so no two rows share a group name.
            RadioGroupName = Guid.NewGuid().ToString();//初始化
            TargetDevice.PropertyChanged += OnDevPropertyChanged;

            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            ItemName = dev.CompositeName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
        }

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger
(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region dev

        /// <summary>
        /// Closes the popup when the sender reports an IsSelected change; all other property names
        /// are ignored.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                IsPopupOpen = false;
            }
        }

        public Device TargetDevice { get; private set; }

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

                default:
                    break;
            }

            ItemDesc = TargetDevice.Desc();
        }

        #endregion

        #region Setting Property

        /// <summary>
        /// Starts empty and is replaced by the GUID in the constructor.
        /// </summary>
        private string _radioGroupName = string.Empty;

        public string RadioGroupName
        {
            get
            {
                return _radioGroupName;
            }
            // Private setter: only the constructor assigns the group name.
            private set
            {
                Set("RadioGroupName", ref _radioGroupName, value);
            }
        }

        private bool _isError;

        public bool IsError
        {
            get
            {
                return _isError;
            }
            // The internal setters on IsError, ErrorInfo, StepInfo and RunningState limit updates
            // to code in this assembly.
            internal set
            {
                Set("IsError", ref _isError, value);
            }
        }

        /// <summary>
        /// ErrorInfo and StepInfo both start with the same localized not-begun message, fetched
        /// when each row is built.
        /// </summary>
        private string _errorInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            internal set
            {
                Set("ErrorInfo", ref _errorInfo, value);
            }
        }

        private string _stepInfo = LocalMessageManager.Instance.GetMessage("pilotdeploy_common_notbegin");
        public string StepInfo
        {
            get
            {
                return _stepInfo;
            }
            internal set
            {
                Set("StepInfo", ref _stepInfo, value);
            }
        }

        private DeviceLinkState _runningState = DeviceLinkState.DeviceUnLink;
        public DeviceLinkState RunningState
        {
            get
            {
                return _runningState;
            }
            internal set
            {
                Set("RunningState", ref _runningState, value);
            }
        }

        private bool _isPopupOpen = false;
        public bool IsPopupOpen
        {
            get
            {
                return _isPopupOpen;
            }
            set
            {
                // The lambda overload of Set takes the property name from the expression instead
                // of a string literal.
                Set(() => IsPopupOpen, ref _isPopupOpen, value);
            }
        }
        #endregion

        /// <summary>
        /// Removes the device subscription made in the constructor so the device no longer keeps
        /// this row alive.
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

    }

    /// <summary>
    /// Row for one device in the log receive list, with the directory where its logs are stored and
    /// the receive state, step and error texts.
    /// </summary>
    public class DataGridItemDeviceLogRecveive : DataGridItemBase
    {
        public DataGridItemDeviceLogRecveive()
        {
            ItemTypeRoot = NodeDeviceTypeRoot.SharedRoot;
        }

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger
(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// 日志文件的储存路径
        /// </summary>
        public string LogDir
        {
            // Plain auto-property with no change notification, like DeviceLogDir on the download
            // row.
            get;
            set;
        }

        #region dev

        /// <summary>
        /// dev must not be null. It chains to the parameterless constructor first, so ItemTypeRoot
        /// is SharedRoot before the device values are copied.
        /// </summary>
        public DataGridItemDeviceLogRecveive(Device dev)
            : this()
        {
            TargetDevice = dev;
            TargetDevice.PropertyChanged += OnDevPropertyChanged;

            Lgr.DebugFormat("reged prop change event for dev: {0}", TargetDevice.DeviceName);

            ItemName = dev.CompositeName;
            ItemModifyTime = dev.ModifyTime;
            ItemType = TargetDevice.DeviceType.ToNodeDeviceType();
            ItemDesc = dev.Desc();
            ItemTip = dev.DeviceAddress;
        }

        public Device TargetDevice { get; private set; }

        /// <summary>
        /// Same mapping as the download row: name, time, type and tooltip follow their device
        /// properties, and ItemDesc is rebuilt after every notification.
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

                default:
                    break;
            }

            ItemDesc = TargetDevice.Desc();
        }

        #endregion

        private ProcessState _recieveState;

        /// <summary>
        /// 状态
        /// </summary>
        public ProcessState ReceiveState
        {
            get
            {
                return _recieveState;
            }
            set
            {
                Set("ReceiveState", ref _recieveState, value);
            }
        }

        /// <summary>
        /// The initial text is a localized not-yet-received message, fetched once per row at
        /// construction.
        /// </summary>
        private string _receiveStateInfo = LocalMessageManager.Instance.GetMessage("maintenance_logReceive_notBeginReceive");

        /// <summary>
        /// 接收进度消息提示
        /// </summary>
        public string ReceiveStateInfo
        {
            get
            {
                return _receiveStateInfo;
            }
            set
            {
                Set("ReceiveStateInfo", ref _receiveStateInfo, value);
            }
        }

        private string _stepInfo;

        public string StepInfo
        {
            get
            {
                return _stepInfo;
            }
            set
            {
                Set("StepInfo", ref _stepInfo, value);
            }
        }

        private ReceiveLogState _recieveLogState;

        public ReceiveLogState ReceiveLogState
        {
            get
            {
                return _recieveLogState;
            }
            set
            {
                Set("ReceiveLogState", ref _recieveLogState, value);
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so a binding shows nothing until an error is
        /// set.
        /// </summary>
        private string _errorInfo = string.Empty;

        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            set
            {
                Set("ErrorInfo", ref _errorInfo, value);
            }
        }


        /// <summary>
        /// Guarded detach. Rows built with the parameterless constructor have no device to
        /// unsubscribe from.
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


    }
}
