/*
 * Runs a three-step wizard that queries the configuration of CAS hosts and reports the results.
 * Step one fills CheckedDevices, either from the device selection dialog or from one temporary
 * device. Step two probes each device on a worker thread and adds one CASConfigQuery per device to
 * ConfigQueryList. A second worker then starts a local FTP server, has each reachable device fetch
 * and run CAS-getConf.pyc, and pulls its result file back. Step three shows those files as text or
 * renders them into HTML tables via getTable and getChild. Work is guarded by the static
 * isConfigQueryBusying flag and interrupted through isStop, which the workers poll between stages.
 */
#region
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using log4net;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Evlelia.Common.Modules.FtpServerCommon;
#endregion

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Inherits ViewModelBase for change notification; the Set calls in the properties raise
    /// PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public class CASAutomaticConfigurationQueryViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CASAutomaticConfigurationQueryViewModel));

        private const int ONE = 1;

        private const int ZERO = 0;
        /// <summary>
        /// Static, so it is shared by every instance of this view model and read by
        /// GetConfigQueryStatus and GetAutoConfigureStatus. It is raised when a probe, query or
        /// export starts, and cleared by ModifyStateForCompleteNextStep, the end of
        /// HandleStartConfigQueryCommand, stopConfigQuery, the export command's finally block and
        /// several catch blocks. While it is true, both step-one commands only show a notice
        /// instead of changing the device selection.
        /// </summary>
        public static bool isConfigQueryBusying = false;

        /// <summary>
        /// Static; CleanEarlierResults resets it to true whenever the device selection changes.
        /// </summary>
        private static bool isAllConfigQueryFail = true;

        private INotifyService _notifyService;

        /// <summary>
        /// Static, yet assigned in the constructor, so each newly constructed instance replaces the
        /// service that UserDataRecordThread uses for all instances.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private IShareDataService _shareDataService;

        private IResService _resService;

        /// <summary>
        /// Devices chosen in step one; null until the first selection.
        /// SetCheckedDevChildrenCompositeNames replaces the list, the temporary-device command
        /// appends to it, and CleanEarlierResults empties it in place rather than setting it to
        /// null. HandleGotoNextStepCommand enumerates it on a worker thread, and the busy-flag
        /// checks in step one keep the selection from changing during that time.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }

        /// <summary>
        /// Stop request raised by StopConfigQueryCommand on the UI thread and polled by
        /// HandleStartConfigQueryCommand and ExecuteConfigQuery between stages. It is reset to
        /// false at the start of each query run. A device command that is already executing
        /// completes before the flag is seen.
        /// </summary>
        private bool isStop;

        /// <summary>
        /// Holds the most recent worker thread, from either the probe step or the query step;
        /// StopConfigQueryCommand only inspects it to decide whether to raise isStop.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// One-based counter shown in the probe progress text as the number of the current device;
        /// HandleGotoNextStepCommand sets it to 1 and increments it after each device.
        /// </summary>
        private int devNum;
        /// <summary>
        /// True when step one produced a temporary device. It decides whether exported reports go
        /// under the working directory's tempData folder or under the device's data directory, and
        /// which folder openFolder opens.
        /// </summary>
        public bool isTempDevice;
        private NewCasDeviceView tempDeviceWin;

        /// <summary>
        /// Set by LoginCASDevice: false on entry, true only when the SSH login reports LoginOk.
        /// </summary>
        public bool isCasLoginSuccess;
        
        /// <summary>
        /// Maps each check-item name, as found in the name attribute of a top-level XML result
        /// node, to the attributes shown for that item's failing child nodes. Each entry has the
        /// form key:label. getChild and getDescripTree split it on the colon, read the XML
        /// attribute named by the key and display the value under the label; for example
        /// "hostName:主机名称" reads attribute hostName. The length of a list also selects the fixed
        /// attribute list used for grandchildren, so changing a list's length changes how nested
        /// nodes are rendered.
        /// </summary>
        private Dictionary<string, List<string>> attrDic = new Dictionary<string, List<string>>
        {
            {"检查集群高可靠性（HA）功能",new List<string>
                {
                    "index:序号",
                    "clusterName:集群名称",
                    "state:HA状态"
                }
            },
            {"检查集群计算资源DRS功能",new List<string>
                {
                    "index:序号",
                    "clusterName:集群名称",
                    "state:计算DRS状态"
                }
            },
            {"检查CVK主机和CVM主机的CAS版本是否一致",new List<string>
                {
                    "index:序号",
                    "versionCVK:CVK主机版本",
                    "versionCVM:CVM主机版本"
                }
            },
            {"检查主机状态是否正常",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "state:主机状态"
                }
            },
            {"检查NTP服务器配置",new List<string>
                {
                    "state:NTP服务器配置",
                }
            },
            {"检查CVK和CVM主机的时间差",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "timeCVK:CVK主机系统时间",
                    "timeCVM:CVM主机系统时间"
                }
            },
            {"检查主机系统时间和物理时钟的时间差",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "timeSystem:主机系统时间",
                    "timeHW:主机物理时钟"
                }
            },
            {"检查主机CPU利用率",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "useCPU:CPU利用率"
                }
            },
            {"检查主机内存利用率",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "useMem:内存使用率"
                }
            },            
            {"检查主机分区利用率",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "deviceName:设备名称",
                    "fileSystemType:文件系统类型",
                    "mountPoint:挂载点",
                    "usePartition:分区利用率"
                }
            },
            {"检查虚拟交换机状态",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "vswitchName:虚拟交换机名称",
                    "vSwitchState:虚拟交换机状态"
                }
            },
            {"检查主机是否只有管理虚拟交换机",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "vSwitchNums:虚拟交换机数量",
                    "vswitchName:虚拟交换机名称"
                }
            },
            {"检查虚拟交换机的网卡状态",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "vswitchName:虚拟交换机名称",
                    "ethName:网卡名称",
                    "ethState:网卡状态"
                }
            },
            {"检查虚拟交换机的链路冗余状态",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "vSwitchName:虚拟交换机名称",
                    "ethName:网卡名称"
                }
            },
            {"检查集群下CVK主机的虚拟交换机名称是否一致",new List<string>
                {
                    "index:序号",
                    "clusterName:集群名称",
                    "hostName01:主机一名称",
                    "hostName02:主机二名称"
                }
            },
            {"检查存储池状态",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "storagePoolName:存储池名称",
                    "storagePoolState:存储池状态"
                }
            },
            {"检查存储池利用率",new List<string>
                {
                    "index:序号",
                    "hostName:主机名称",
                    "storagePoolName:存储池名称",
                    "path:存储池路径",
                    "useStoragePool:存储池利用率"
                }
            },
            {"检查共享文件系统挂载",new List<string>
                {
                    "index:序号",
                    "sharefileName:共享文件系统名称"
                }
            },
            {"检查集群下主机挂载共享文件系统信息",new List<string>
                {
                    "index:序号",
                    "sharefileName:共享文件系统名称",
                    "clusterName:集群名称"
                }
            },
            {"检查虚拟机的CPU模式配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "CPUMode:CPU工作模式"
                }
            },
            {"检查虚拟机的自动迁移功能配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "AutoMigrate:自动迁移功能状态"
                }
            },
            {"检查虚拟机的HA（高可靠性）功能配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "HA:高可靠性功能状态"
                }
            },
            {"检查虚拟机的时钟同步功能配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "timeSyncs:时钟同步功能状态"
                }
            },
            {"检查虚拟机的蓝屏HA功能配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "blueHA:蓝屏故障策略配置"
                }
            },
            {"检查虚拟机的自动启动功能配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "autoBooting:自动启动功能状态"
                }
            },
            {"检查虚拟机的网卡类型",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "vwitchName:虚拟交换机名称",
                    "macAddress:网卡MAC地址",
                    "ethType:网卡类型"
                }
            },
            {"检查虚拟机网卡的内核加速功能",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "vwitchName:虚拟交换机名称",
                    "macAddress:网卡MAC地址",
                    "vhost:内核加速状态"
                }
            },
            {"检查虚拟机磁盘的缓存模式配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "diskPath:磁盘路径",
                    "diskCacheMode:磁盘缓存模式"
                }
            },
            {"检查虚拟机磁盘的总线类型配置",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "diskPath:磁盘路径",
                    "diskBusType:磁盘总线类型"
                }
            },
            {"检查虚拟机磁盘文件是否存放共享存储中",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "diskPath:磁盘路径",
                    "poolName:存储池名称",
                    "poolType:存储池类型",
                    "poolPath:存储池路径"
                }
            },
            {"检查虚拟机光驱是否未卸载ISO文件",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "deviceName:光驱设备名称",
                    "filePath:文件挂载路径"
                }
            },
            {"检查虚拟机是否未使用软驱设备",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "deviceName:软驱设备名称",
                    "filePath:文件挂载路径"
                }
            },
            {"检查虚拟机状态",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "VMState:虚拟机状态"
                }
            },
            {"检查虚拟机CASTools工具状态",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "CASToolState:CASTools状态"
                }
            },
            {"检查虚拟机CPU利用率",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "useCPU:CPU使用率"
                }
            },
            {"检查虚拟机内存利用率",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "useMem:内存使用率"
                }
            },
            {"检查虚拟机磁盘利用率",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "diskName:磁盘名称",
                    "useDisk:磁盘利用率"
                }
            },
            {"检查虚拟机磁盘分区利用率",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称",
                    "hostName:主机名称",
                    "partitionName:分区名称",
                    "usePartition:分区利用率"
                }
            },
            {"检查虚拟机回收站配置",new List<string>
                {
                    "lifetime:回收站中虚拟机保留时间"
                }
            },
            { "检查回收站中的虚拟机",new List<string>
                {
                    "index:序号",
                    "VMName:虚拟机名称"
                }
            },
            {"检查虚拟共享存储功能配置",new List<string>
                {
                    "state:虚拟共享存储功能状态"
                }
            },
            {"检查CVM定时备份功能状态",new List<string>
                {
                    "state:CVM定时备份功能状态"
                }
            },
            {"检查CVM定时备份的备份方式",new List<string>
                {
                    "type:CVM定时备份方式"
                }
            },
            {"查询最近30天内的系统操作信息",new List<string>
                {
                    "index:序号",
                    "name:操作用户名",
                    "operDesc:操作描述",
                    "operResult:操作结果",
                    "operReason:操作失败原因"
                }
            },
            {"查询最近7天内的紧急和重要告警信息",new List<string>
                {
                    "index:序号",
                    "name:告警名称",
                    "eventLevel:告警级别",
                    "eventDesc:告警描述",
                    "eventSrc:告警源",
                    "eventTime:告警发生时间"
                }
            }
        };

        /// <summary>
        /// Shared FTP server instance. startFtp starts it on the local address returned by
        /// CommonUtils.GetlocalIp, and stopFtp stops it for the address stored in Ip.
        /// </summary>
        private Evlelia.Common.Modules.FtpServerCommon.FtpServerCommon myserver = Evlelia.Common.Modules.FtpServerCommon.FtpServerCommon.instance;
        /// <summary>
        /// Ip, Port and FtpDirectory are written by startFtp and read later by ExecuteConfigQuery.
        /// Ip and Port form the space-separated argument of both FTP logins, and FtpDirectory is
        /// the local folder where the uploaded result file lands, which is used to build txtPath.
        /// startFtp must therefore run before each ExecuteConfigQuery.
        /// </summary>
        private string Ip = "";
        private string Port = "";
        private string FtpDirectory = "";

        /// <summary>
        /// Holds the connection settings of the temporary device, copied from the dialog in
        /// StepOneCreateTempDeviceCommand. LoginCASDevice reads its address, port and SSH
        /// credentials, and the probe and query steps fetch one from the service locator only when
        /// this field is null. Its ResultDevice supplies the fields of the Device that is added to
        /// CheckedDevices.
        /// </summary>
        NewCasDeviceViewModel tempDeviceVm = new NewCasDeviceViewModel(null, null, null);

        #region 属性

        private bool _isNextStepEnabled;

        /// <summary>
        /// Enables the step-one Next button. It is turned on when a selection or a temporary device
        /// is accepted, and turned off while the probe or query runs.
        /// </summary>
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set
            {
                Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value);
            }
        }

        private bool _startConfigQueryEnabled;

        public bool StartConfigQueryEnabled
        {
            get
            {
                return _startConfigQueryEnabled;
            }
            set
            {
                Set(() => StartConfigQueryEnabled, ref _startConfigQueryEnabled, value);
            }
        }

        private bool _stopConfigQueryEnabled;

        public bool StopConfigQueryEnabled
        {
            get
            {
                return _stopConfigQueryEnabled;
            }
            set
            {
                Set(() => StopConfigQueryEnabled, ref _stopConfigQueryEnabled, value);
            }
        }

        private bool _reviewResultEnabled;

        public bool ReviewResultEnabled
        {
            get
            {
                return _reviewResultEnabled;
            }
            set
            {
                Set(() => ReviewResultEnabled, ref _reviewResultEnabled, value);
            }
        }

        private bool _exportAllReportEnabled;

        public bool ExportAllReportEnabled
        {
            get
            {
                return _exportAllReportEnabled;
            }
            set
            {
                Set(() => ExportAllReportEnabled, ref _exportAllReportEnabled, value);
            }
        }
        private string _stepOneFailString = string.Empty;

        public string StepOneFailString
        {
            get
            {
                return _stepOneFailString;
            }
            internal set
            {
                Set(() => StepOneFailString, ref _stepOneFailString, value);
            }
        }

        private string _stepTwoOperateString = string.Empty;

        public string StepTwoOperateString
        {
            get
            {
                return _stepTwoOperateString;
            }
            internal set
            {
                Set(() => StepTwoOperateString, ref _stepTwoOperateString, value);
            }
        }

        private string _stepThreeOperateString = string.Empty;

        public string StepThreeOperateString
        {
            get
            {
                return _stepThreeOperateString;
            }
            internal set
            {
                Set(() => StepThreeOperateString, ref _stepThreeOperateString, value);
            }
        }

        /// <summary>
        /// The entry currently being queried. HandleStartConfigQueryCommand assigns it on the UI
        /// thread for each entry and then reads it back on the worker thread to write status text.
        /// </summary>
        public CASConfigQuery SelectedConfigQueryItem
        {
            get
            {
                return _selectedConfigQueryItem;
            }
            set
            {
                Set("SelectedConfigQueryItem", ref _selectedConfigQueryItem, value);
            }
        }
        public CASSession SelectedCASSession
        {
            get
            {
                return _selectedCASSession;
            }
            set
            {
                Set(() => SelectedCASSession, ref _selectedCASSession, value);
            }
        }

        private ObservableCollection<CASSession> _CASSessionList = new ObservableCollection<CASSession>();
        /// <summary>
        /// Per-device text views for step three. ReviewResultCommand rebuilds it from
        /// ConfigQueryList, and it is cleared when a new query starts.
        /// </summary>
        public ObservableCollection<CASSession> CASSessionList
        {
            get { return _CASSessionList; }
            set
            {
                if (_CASSessionList == value)
                    return;
                _CASSessionList = value;
                this.RaisePropertyChanged("CASSessionList");
            }
        }

        private CASConfigQuery _selectedConfigQueryItem;
        private CASSession _selectedCASSession;

        private ObservableCollection<CASConfigQuery> _configQueryList = new ObservableCollection<CASConfigQuery>();
        /// <summary>
        /// Holds one entry per probed device, whether the probe succeeded or failed. Entries are
        /// added in CheckedDevices order by ExecuteNextStep or
        /// DisplayConfigQueryListFilterForError. The query, review and export steps all iterate
        /// this list, and additions go through the dispatcher because the probe runs on a worker
        /// thread.
        /// </summary>
        public ObservableCollection<CASConfigQuery> ConfigQueryList
        {
            get { return _configQueryList; }
            set
            {
                if (_configQueryList == value)
                    return;
                _configQueryList = value;
                this.RaisePropertyChanged("ConfigQueryList");
            }
        }

        private string _checkedDevChildrenCompositeNames = string.Empty;

        /// <summary>
        /// Composite names of the selected devices joined by "  ||  ". An empty value means nothing
        /// is selected, and in that case the step-one result is not marked successful. The value
        /// also serves as the step-one tooltip and makes the temporary-device command ask for
        /// confirmation.
        /// </summary>
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            private set
            {
                if (value == _checkedDevChildrenCompositeNames)
                {
                    return;
                }
                _checkedDevChildrenCompositeNames = value;
                RaisePropertyChanged(() => CheckedDevChildrenCompositeNames);
            }
        }

        private string _newTempDeviceCompositeName = string.Empty;

        /// <summary>
        /// Holds the temporary device's name in the form Name(address), or an empty string. A
        /// non-empty value makes StepOneSelectDeviceCommand ask for confirmation before the
        /// temporary device is discarded.
        /// </summary>
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            private set
            {
                if (value == _newTempDeviceCompositeName)
                {
                    return;
                }
                _newTempDeviceCompositeName = value;
                RaisePropertyChanged(() => NewTempDeviceCompositeName);
            }
        }

        private Device _tempDevice = null;

        /// <summary>
        /// The Device built for a temporary CAS host. GetDeviceCompositeName returns its name for
        /// any device flagged IsTempDevice, GetDeviceByCompositeName falls back to it when no
        /// checked device matches, and LoginCASDevice writes its link state. It must therefore be
        /// set before any of these run for a temporary device.
        /// </summary>
        public Device tempDevice
        {
            get { return _tempDevice; }
            private set
            {
                if (_tempDevice == value)
                {
                    return;
                }
                _tempDevice = value;
                RaisePropertyChanged(() => tempDevice);
            }
        }

        private bool _isSelected = false;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }

        private int _cornerLocation = 1;

        /// <summary>
        /// ExpandCommand sets CornerLocation to 1 and LineLocation to 2, and SolExpandCommand sets
        /// the reverse, so together the pair records which of the two commands ran last.
        /// </summary>
        public int CornerLocation
        {
            get
            {
                return _cornerLocation;
            }
            set
            {
                Set(() => CornerLocation, ref _cornerLocation, value);
            }
        }

        private int _lineLocation = 2;

        public int LineLocation
        {
            get
            {
                return _lineLocation;
            }
            set
            {
                Set(() => LineLocation, ref _lineLocation, value);
            }
        }

        private string _detailText;

        public string DetailText
        {
            get { return _detailText; }
            set { Set(() => DetailText, ref _detailText, value); }
        }

        private Visibility _detailLine;

        public Visibility DetailLine
        {
            get { return _detailLine; }
            set { Set(() => DetailLine, ref _detailLine, value); }
        }


        private bool _stepOneEnabled = true;

        public bool StepOneEnabled
        {
            get
            {
                return _stepOneEnabled;
            }
            set
            {
                Set("StepOneEnabled", ref _stepOneEnabled, value);
            }
        }

        private bool _shallExpandStepOne;

        public bool ShallExpandStepOne
        {
            get
            {
                return _shallExpandStepOne;
            }
            set
            {
                Set("ShallExpandStepOne", ref _shallExpandStepOne, value);
            }
        }

        private StepResultEnum _stepOneResult;

        public StepResultEnum StepOneResult
        {
            get
            {
                return _stepOneResult;
            }
            internal set
            {
                Set(() => StepOneResult, ref _stepOneResult, value);
            }
        }

        private string _stepOneSummary = string.Empty;

        public string StepOneSummary
        {
            get
            {
                return _stepOneSummary;
            }
            set
            {
                if (value == _stepOneSummary)
                {
                    return;
                }
                _stepOneSummary = value;
                RaisePropertyChanged(() => StepOneSummary);
            }
        }

        private string _stepOneSummaryToolTip = string.Empty;

        public string StepOneSummaryToolTip
        {
            get
            {
                return _stepOneSummaryToolTip;
            }
            internal set
            {
                Set(() => StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value);
            }
        }

        private bool _stepTwoEnabled;

        public bool StepTwoEnabled
        {
            get
            {
                return _stepTwoEnabled;
            }
            set
            {

                Set("StepTwoEnabled", ref _stepTwoEnabled, value);
            }
        }

        private bool _shallExpandStepTwo;

        public bool ShallExpandStepTwo
        {
            get
            {
                return _shallExpandStepTwo;
            }
            set
            {
                Set("ShallExpandStepTwo", ref _shallExpandStepTwo, value);
            }
        }

        private StepTwoResultEnum _stepTwoResult = StepTwoResultEnum.Default;

        public StepTwoResultEnum StepTwoResult
        {
            get
            {
                return _stepTwoResult;
            }
            internal set
            {
                Set(() => StepTwoResult, ref _stepTwoResult, value);
            }
        }

        private bool _stepThreeEnabled;

        public bool StepThreeEnabled
        {
            get
            {
                return _stepThreeEnabled;
            }
            set
            {

                Set("StepThreeEnabled", ref _stepThreeEnabled, value);
            }
        }

        private bool _shallExpandStepThree;

        public bool ShallExpandStepThree
        {
            get
            {
                return _shallExpandStepThree;
            }
            set
            {
                Set("ShallExpandStepThree", ref _shallExpandStepThree, value);
            }
        }

        private string _stepThreeToolTip = string.Empty;

        public string StepThreeToolTip
        {
            get
            {
                return _stepThreeToolTip;
            }
            set
            {
                if (value == _stepThreeToolTip)
                {
                    return;
                }
                _stepThreeToolTip = value;
                RaisePropertyChanged(() => StepThreeToolTip);
            }
        }

        private StepThreeResultEnum _stepThreeResult = StepThreeResultEnum.Default;

        public StepThreeResultEnum StepThreeResult
        {
            get
            {
                return _stepThreeResult;
            }
            internal set
            {
                Set(() => StepThreeResult, ref _stepThreeResult, value);
            }
        }

        private bool _isExpanded = true;

        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }

            set
            {
                Set(() => IsExpanded, ref _isExpanded, value);
            }
        }
        #endregion 属性
        /// <summary>
        /// Stores the injected services and opens the wizard with step one expanded. CheckedDevices
        /// starts null, and the step-one code treats a null list the same as an empty one when it
        /// chooses the dialog prompt.
        /// </summary>
        public CASAutomaticConfigurationQueryViewModel(INotifyService notifyService, IShareDataService shareDataService,
        IUserRecordService userRecordService, IResService iResService,
        IDiagAnalysisService iDiagAnalysisService)
        {
            this.CheckedDevices = null;


            _userRecordService = userRecordService;
            _shareDataService = shareDataService;
            _notifyService = notifyService;
            this._resService = iResService;



            this.ShallExpandStepOne = true;
        }

        #region 命令

        #region 节点树展开命令

        private RelayCommand<object> _expandCommand = null;

        public RelayCommand<object> ExpandCommand
        {
            get
            {
                // Toggles the detail pane of a result row, and the argument must be a
                // CASInspectionResultItem. The row's solution pane is always closed first. The
                // detail pane flips only when the description tree has children, after which
                // IsAnyExpanded is recomputed from both panes.
                return _expandCommand ?? (_expandCommand = new RelayCommand<object>(o =>
                {
                    this.CornerLocation = 1;
                    this.LineLocation = 2;
                    var item = o as CASInspectionResultItem;
                    item.IsSolExpanded = false;
                    if (item.DescriptionTree.Children.Count > 0)
                    {
                        item.IsExpanded = !item.IsExpanded;
                        item.IsAnyExpanded = item.IsExpanded || item.IsSolExpanded;
                    }
                }));
            }
        }

        private RelayCommand<object> _solExpandCommand = null;

        public RelayCommand<object> SolExpandCommand
        {
            get
            {
                // Counterpart of ExpandCommand for the solution pane, but it casts the argument to
                // DiagAnalysisResultItem. The detail pane is closed, and the solution pane flips
                // only when SolutionContent holds non-whitespace text.
                return _solExpandCommand ?? (_solExpandCommand = new RelayCommand<object>(o =>
                {
                    this.CornerLocation = 2;
                    this.LineLocation = 1;

                    var item = o as DiagAnalysisResultItem;
                    item.IsExpanded = false;
                    if (item.DescriptionTree.SolutionContent.Trim() != "")
                    {
                        item.IsSolExpanded = !item.IsSolExpanded;
                        item.IsAnyExpanded = item.IsExpanded || item.IsSolExpanded;
                    }
                }));
            }
        }

        private RelayCommand<object> _expandChildCommand = null;

        public RelayCommand<object> ExpandChildCommand
        {
            get
            {
                // Expands or collapses a nested description node; leaf nodes stay as they are.
                return _expandChildCommand ?? (_expandChildCommand = new RelayCommand<object>(o =>
                {
                    var item = o as DiagDescripNodeItem;
                    if (item.Children.Count > 0)
                    {
                        item.IsExpanded = !item.IsExpanded;
                    }
                }));
            }
        }
        #endregion 节点树展开命令

        private RelayCommand _stepOneSelectDeviceCommand;

        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                // Step-one handler for picking devices from the tree dialog. While a query runs it
                // only shows a notice. Otherwise the dialog opens with the current CheckedDevices.
                // When the user confirms, earlier results are cleared and the selection is
                // rebuilt. Step one is marked successful only when at least one device name came
                // back.
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    var resId = new object();
                    try
                    {
                        if (isConfigQueryBusying)
                        {
                            _notifyService.ShowInfo("CAS自动化配置查询进行中，请待当前任务结束再选择设备", "通知");

                        }
                        else
                        {
                            bool result;
                            // Choosing from the list discards the temporary device, so the user
                            // must confirm first; declining returns before anything has changed.
                            if (!string.IsNullOrWhiteSpace(NewTempDeviceCompositeName))
                            {
                                result = _notifyService.ShowConfirm(
                                    LocalMessageManager.Instance.GetMessage("maintenance_confirmClearTempDeviceTip"),
                                    "请确认");
                                if (!result)
                                {
                                    return;
                                }
                            }
                            var win = new SelectDeviceListView();
                            SelectDeviceListViewModel vM = win.DataContext as SelectDeviceListViewModel;
                            // The prompt text depends on whether any devices were already checked,
                            // and the current list is also passed to the dialog.
                            vM.InitParam(win, this.CheckedDevices == null || this.CheckedDevices.Count == 0 ? LocalMessageManager.Instance.GetMessage("maintenance_check_please_choose") : LocalMessageManager.Instance.GetMessage("maintenance_check_please_again_choose"), this.CheckedDevices);

                            if (this._notifyService.ShowPopupEx(win))
                            {

                                #region 清除操作影响
                                // Clearing must come before SetCheckedDevChildrenCompositeNames,
                                // because CleanEarlierResults blanks the composite names and
                                // empties CheckedDevices and would otherwise wipe out the new
                                // selection.
                                this.CleanEarlierResults();
                                #endregion

                                #region 根据点击结果，更新CheckedDevChildren
                                this.SetCheckedDevChildrenCompositeNames(vM.CheckedDevChildren);
                                #endregion

                                if (!String.IsNullOrWhiteSpace(this.CheckedDevChildrenCompositeNames))
                                {
                                    this.IsNextStepEnabled = true;
                                    StepOneResult = StepResultEnum.Success;
                                    StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + this.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                                    StepOneSummaryToolTip = this.CheckedDevChildrenCompositeNames;
                                }
                            }
                        }

                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = LocalMessageManager.Instance.GetMessage(2300_3005_7);
                    }
                    catch (Exception lex)
                    {
                        Lgr.Error(lex);
                        _notifyService.ShowError(lex.Message, "错误");
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = LocalMessageManager.Instance.GetMessage(2300_3005_7);
                    }
                }));
            }
        }

        private RelayCommand _stepOneCreateTempDeviceCommand;

        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                // Step-one handler for a temporary device entered by hand. It refuses to run while
                // a query is active, asks for confirmation when devices are already selected, and
                // then opens NewCasDeviceView. When the user confirms, it clears earlier results
                // and copies the dialog's settings into tempDeviceVm. It then builds tempDevice,
                // flagged as a temporary CAS device, and appends it to CheckedDevices.
                // CleanEarlierResults has just emptied that list, so it ends up holding only this
                // device.
                return _stepOneCreateTempDeviceCommand ?? (_stepOneCreateTempDeviceCommand = new RelayCommand(() =>
                {
                    var resId = new object();
                    try
                    {
                        if (isConfigQueryBusying)
                        {
                            _notifyService.ShowInfo("CAS自动化配置查询进行中，请待当前任务结束再选择设备", "通知");

                        }
                        else
                        {
                            bool result;
                            // Creating a temporary device likewise discards the current selection,
                            // so the user must confirm first.
                            if (!string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames))
                            {
                                result = _notifyService.ShowConfirm(
                                    LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"),
                                    "请确认");
                                if (!result)
                                {
                                    return;
                                }
                            }
                            tempDeviceWin = new NewCasDeviceView();
                            NewCasDeviceViewModel vM = tempDeviceWin.DataContext as NewCasDeviceViewModel;
                            vM.InitParam(tempDeviceWin, false, LocalMessageManager.Instance.GetMessage("maintenance_create_temp_device"));


                            if (_notifyService.ShowPopupEx(tempDeviceWin))
                            {
                                #region 清除操作影响
                                this.CleanEarlierResults();
                                #endregion

                                tempDeviceVm.SelectedConnectionType = vM.SelectedConnectionType;
                                // A new SshConnectionForCasViewModel is created, so tempDeviceVm
                                // holds its own user name and password values instead of
                                // referencing the dialog's connection object.
                                tempDeviceVm.SshVm = new SshConnectionForCasViewModel(null);
                                tempDeviceVm.SshVm.UserName = vM.SshVm.UserName;
                                tempDeviceVm.SshVm.Password = vM.SshVm.Password;
                                tempDeviceVm.DevicePort = vM.DevicePort;
                                tempDeviceVm.DeviceAddress = vM.DeviceAddress;
                                tempDeviceVm.DeviceName = vM.DeviceName;
                                tempDeviceVm.IsAdminEnable = vM.IsAdminEnable;

                                // Builds the composite name with the address trimmed; for example,
                                // name N and address " A " give N(A).
                                NewTempDeviceCompositeName = String.Format("{0}({1})", tempDeviceVm.DeviceName,
                            tempDeviceVm.DeviceAddress.Trim());


                                if (!String.IsNullOrWhiteSpace(NewTempDeviceCompositeName))
                                {
                                    // The Device is built from the fields of
                                    // tempDeviceVm.ResultDevice. IsTempDevice makes later steps
                                    // use LoginCASDevice and the tempData export folder, and
                                    // IsCASDevice lets the device pass the CAS check in
                                    // ExecuteNextStep.
                                    tempDevice = new Device(tempDeviceVm.ResultDevice.DeviceID, tempDeviceVm.ResultDevice.NodeID, tempDeviceVm.ResultDevice.DeviceName, tempDeviceVm.ResultDevice.IP, tempDeviceVm.ResultDevice.LoginMode, tempDeviceVm.ResultDevice.ProxyEnabled, tempDeviceVm.ResultDevice.AdminAccessEnabled, tempDeviceVm.ResultDevice.ModifyTime, 1,false,false);
                                    tempDevice.IsTempDevice = true;
                                    tempDevice.IsCASDevice = true;

                                    // CheckedDevices is still null when no selection has ever been
                                    // made, because CleanEarlierResults only empties an existing
                                    // list.
                                    if (CheckedDevices == null)
                                    {
                                        CheckedDevices = new List<Device>();
                                    }
                                    CheckedDevices.Add(tempDevice);
                                    IsNextStepEnabled = true;

                                    isTempDevice = true;
                                    StepOneResult = StepResultEnum.Success;
                                    StepOneSummary = NewTempDeviceCompositeName;
                                    StepOneSummaryToolTip = NewTempDeviceCompositeName;
                                }
                            }
                        }

                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                        DeleteResouce(resId);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                        StepOneResult = StepResultEnum.Fail;
                        StepOneFailString = LocalMessageManager.Instance.GetMessage(2300_3005_8);
                        DeleteResouce(resId);
                    }
                }));
            }
        }

        private RelayCommand _stepOneNextCommand;

        public RelayCommand StepOneNextCommand
        {
            get
            {
                // Starts the probe phase of step two. The list and step statuses are reset, the
                // busy flag is raised, and HandleGotoNextStepCommand runs on a new thread that
                // clears the flag once every device has been tried.
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    try
                    {
                        this.ConfigQueryList.Clear();
                        this.InitDataForGotoNextStepCommand();


                        // The flag is raised before the thread starts, so step-one device changes
                        // are refused from this point on.
                        isConfigQueryBusying = true;
                        thread = new Thread(HandleGotoNextStepCommand);
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(hex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message, "错误");
                    }
                }));
            }
        }

        private RelayCommand _startConfigQueryCommand;

        public RelayCommand StartConfigQueryCommand
        {
            get
            {
                // Starts the configuration query. InitDataForStartConfigQueryCommand marks every
                // entry as not scanned (state 3) before the worker begins, so entries the worker
                // never reaches, for example after a stop, keep state 3. Usage recording runs on a
                // separate thread so it does not hold up the query. Exceptions thrown while
                // starting reset the busy flag here.
                return _startConfigQueryCommand ?? (_startConfigQueryCommand = new RelayCommand(() =>
                {
                    try
                    {

                        this.CASSessionList.Clear();
                        this.InitDataForStartConfigQueryCommand();
                        
                      
                        isConfigQueryBusying = true;

                        Thread t = new Thread(this.UserDataRecordThread);
                        t.Start();
                        thread = new Thread(HandleStartConfigQueryCommand);

                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                        this.StepTwoResult = StepTwoResultEnum.Fail;
                        this.StepTwoOperateString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                        isConfigQueryBusying = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        this.StepTwoResult = StepTwoResultEnum.Fail;
                        this.StepTwoOperateString = "设备进行CAS自动化配置查询失败";
                        isConfigQueryBusying = false;
                    }
                }));
            }
        }

        private RelayCommand _stopConfigQueryCommand;

        public RelayCommand StopConfigQueryCommand
        {
            get
            {
                return _stopConfigQueryCommand ?? (_stopConfigQueryCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // isStop is raised only when a worker thread exists and has not been
                        // aborted, while the status text is updated in either case. The worker
                        // notices the flag at its next checkpoint and calls stopConfigQuery, which
                        // re-enables the buttons.
                        if (thread != null && thread.ThreadState != System.Threading.ThreadState.Aborted)
                        {
                            isStop = true;
                            StopConfigQueryEnabled = false;
                        }

                        this.StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopRunningTip");
                        this.StepTwoResult = StepTwoResultEnum.Running;
                    }
                    catch (EvleliaException)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(2300_3006_1));
                        this.StepTwoResult = StepTwoResultEnum.Fail;
                        this.StepTwoOperateString = LocalMessageManager.Instance.GetMessage(2300_3006_1);
                        isConfigQueryBusying = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        this.StepTwoResult = StepTwoResultEnum.Fail;
                        this.StepTwoOperateString = LocalMessageManager.Instance.GetMessage(2300_3006_1);
                        isConfigQueryBusying = false;
                    }
                }));
            }
        }

        private RelayCommand _reviewResultCommand;

        public RelayCommand ReviewResultCommand
        {
            get
            {
                // Builds the step-three text views. Inside one dispatcher call, each entry that is
                // not in state 3 becomes a CASSession. An empty txtPath gets a failure text;
                // otherwise the whole result file is read line by line and joined with newline
                // characters. When any sessions exist, the first one is then marked as chosen.
                return _reviewResultCommand ?? (_reviewResultCommand = new RelayCommand(() =>
                {
                    try
                    {
                        this.StartConfigQueryEnabled = false;
                     
                        #region 清除操作影响
                        this.StepThreeOperateString = string.Empty;
                        this.StepThreeResult = StepThreeResultEnum.Default;
                        this.SetStepThreeExpanderStatus();
                        #endregion 清除操作影响
                        this.StartConfigQueryEnabled = true;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            CASSessionList.Clear();
                            Lgr.FatalFormat("CASSessionList:{0}", CASSessionList.Count);
                            Lgr.Debug("ConfigQueryList:" + ConfigQueryList.Count);
                           
                            #region 展示CAS自动化配置查询设备概览文本信息
                            foreach (var item in ConfigQueryList)
                            {
                                // State 3 marks entries the query never reached, so they get no
                                // session at all.
                                if (item.ConfigQueryState != 3)
                                {
                                    CASSession casSession = new CASSession();                                    
                                    casSession.DeviceName = item.ConfigQueryDeviceName;
                                    casSession.DeviceIp = item.ConfigQueryDeviceIp;
                                    // An empty txtPath means the query produced no result file for
                                    // this device.
                                    if(item.txtPath.Equals(string.Empty))
                                    {
                                        Lgr.DebugFormat("设备:{0}配置查询结果的txt文件路径为空", item.ConfigQueryDeviceIp);
                                        casSession.Content = "配置查询失败。";
                                        CASSessionList.Add(casSession);
                                    }
                                    else
                                    {
                                        StringBuilder stringbuilder = new StringBuilder();
                                        using (StreamReader sr = new StreamReader(item.txtPath))
                                        {
                                            String line;
                                            while ((line = sr.ReadLine()) != null)
                                            {
                                                stringbuilder.Append(line);
                                                stringbuilder.Append("\n");
                                            }
                                            sr.Close();
                                        }
                                        casSession.Content = stringbuilder.ToString();
                                        casSession.CollectTime = item.ConfigQueryTime;
                                        CASSessionList.Add(casSession);
                                    }
                                }
                               
                            }
                            Lgr.FatalFormat("后CASSessionList:{0}", CASSessionList.Count);
                            Lgr.Debug("后ConfigQueryList:" + ConfigQueryList.Count);
                            #endregion


                            this.SetStepThreeExpanderStatus();
                            this.StartConfigQueryEnabled = true;
                            if (CASSessionList != null && CASSessionList.Count > 0)
                            {
                                CASSessionList[0].IsChoosed = true;
                            }
                        }));                       
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                        this.StepThreeResult = StepThreeResultEnum.Fail;
                        this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        this.StepThreeResult = StepThreeResultEnum.Fail;
                        this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(2300_3006_2);
                    }
                }));
            }
        }

        private RelayCommand _exportReportCommand;

        public RelayCommand ExportReportCommand
        {
            get
            {
                // Exports one HTML report per entry. Entries still in state 3 are counted as
                // successes without writing a file, and entries with an empty txtPath are
                // collected as failures. For every other entry, the result file is parsed as XML,
                // rendered by getTable and substituted into the embedded GB2312 template. The
                // finally block re-enables step three and export and clears the busy flag even
                // when an exception ends the loop early.
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
                {
                    try
                    {                       
                        isConfigQueryBusying = true;
                        ExportAllReportEnabled = false;
                        int exportSuccessNum = 0;
                        int exportFailedNum = 0;
                        List<CASConfigQuery> failedExporConfigQueryes = new List<CASConfigQuery>();                      
                        foreach (CASConfigQuery item in ConfigQueryList)
                        {
                            // State 3 entries were never reached by the query, for example after a
                            // stop, so they are counted as exported without writing a file. This
                            // lets a stopped run still reach the all-succeeded branch of
                            // openFolder.
                            if (item.ConfigQueryState == 3)
                            {
                                Lgr.DebugFormat("设备{0}因用户点击停止配置查询按钮，而没有进行配置查询", item.ConfigQueryDeviceIp);
                                exportSuccessNum++;
                                continue;
                            }
                            Device curExportDevice = item.TargetDevice;
                            String showPath = String.Empty;                           

                            // An empty txtPath means there is no result file, so the entry is
                            // added to the failure list whose device names openFolder displays.
                            if (item.txtPath.Equals(string.Empty))
                            {
                                exportFailedNum++;
                                failedExporConfigQueryes.Add(item);
                                
                                Lgr.Debug("导出报告:xmlPath为空");
                            }
                            else
                            {

                                XmlDocument xmld = new XmlDocument();
                                // With XmlResolver set to null, the loader does not fetch external
                                // resources such as DTDs referenced by the file received from the
                                // device.
                                xmld.XmlResolver = null;
                                xmld.Load(item.txtPath);
                                XmlNode root = xmld.DocumentElement;
                                String table = getTable(root);
                                //创建StringBuilder对象
                                StringBuilder stringbuilder = new StringBuilder();
                                //读取文件
                                Assembly myAssembly = Assembly.GetExecutingAssembly();
                                // The template is read from an embedded resource addressed by its
                                // full manifest name. A missing resource yields a null stream, the
                                // StreamReader constructor then throws, and the general catch
                                // reports the error.
                                using (StreamReader sr = new StreamReader(myAssembly.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.CASConfigQueryTemplate.html"), Encoding.GetEncoding("GB2312")))
                                {
                                    String line;
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        stringbuilder.Append(line);
                                        stringbuilder.Append("\n");
                                    }
                                    sr.Close();
                                }
                                Lgr.Debug("导出报告:读取HTML模版完成。");
                                                                
                                // Every occurrence of the {%%content%%} placeholder is replaced by
                                // the rendered table; a template without the placeholder is
                                // written out unchanged.
                                stringbuilder.Replace("{%%content%%}", table);
                                Lgr.Debug(stringbuilder);

                                string fileName = "CAS自动化配置查询";
                                string showFilePath = string.Empty;

                                DirectoryInfo slaverInfo = null;
                                // Reports for a temporary device go to
                                // tempData\<DeviceName>\CAS自动化配置查询 under the current working
                                // directory. Other devices use the same subfolder name under their
                                // DataDirectory().
                                if (isTempDevice)
                                {
                                    showFilePath = Directory.GetCurrentDirectory() + @"\tempData\" + curExportDevice.DeviceName + @"\" +fileName;
                                    
                                }
                                else
                                {
                                    showFilePath = curExportDevice.DataDirectory() + "\\" + fileName;
                                }

                                slaverInfo = new DirectoryInfo(showFilePath);
                                if (!slaverInfo.Exists)
                                {
                                    slaverInfo.Create();
                                }
                                // The report file is named after the device address plus a
                                // second-resolution timestamp, in the form
                                // address_yyyyMMddHHmmss.html. Two exports of the same device
                                // within the same second produce the same name, and the append
                                // flag of false makes the second write overwrite the first.
                                string reportFile = showFilePath + "\\" + curExportDevice.DeviceAddress + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".html";

                                using (StreamWriter sw = new StreamWriter(reportFile, false, Encoding.GetEncoding("GB2312")))
                                {
                                    sw.WriteLine(stringbuilder);
                                    //清空缓冲区 
                                    sw.Flush();
                                    //关闭流 
                                    sw.Close();
                                }
                                
                                exportSuccessNum++;
                                Lgr.DebugFormat("报告导出完毕！");

                            }
                            
                        }                       
                        // openFolder decides the overall step-three outcome and may ask the user
                        // whether to open the report folder.
                        openFolder(exportSuccessNum, exportFailedNum, failedExporConfigQueryes);
                        Lgr.DebugFormat("报告导出完毕做如下设置！");
                        this.StepThreeResult = StepThreeResultEnum.Running;
                        this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_diag_export_processing_tittle");
                        isConfigQueryBusying = false;
                        Lgr.DebugFormat("配置查询结果按钮可用{0}{1}",ExportAllReportEnabled,StepThreeEnabled);
                    }
                    catch (EvleliaException hex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));

                        this._notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hex.ErrorCode), "错误");
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        this._notifyService.ShowError(ex.Message, "错误");
                    }
                    finally
                    {
                        StepThreeEnabled = true;
                        ExportAllReportEnabled = true;
                        isConfigQueryBusying = false;

                    }
                }));
            }
        }
       

        /// <summary>
        /// Reports the outcome of an export run and offers to open the report folder. There are
        /// three cases: every entry was counted as a success (skipped state-3 entries included),
        /// every entry failed, or the results were mixed. An empty ConfigQueryList falls into the
        /// first case because 0 equals 0. The folder is opened by Process.Start on a short-lived
        /// thread, after which the caller sleeps for one second; exceptions there are only logged.
        /// </summary>
        private void openFolder(int exportSuccessNUm, int exportFailedNum, List<CASConfigQuery> failedExporConfigQueryes)
        {
            try
            {
                string exportFiledDiciceNames = string.Empty;
                string exportFailedMessage = string.Empty;
                string exportPartFailMsg = string.Empty;


                if (exportSuccessNUm == this.ConfigQueryList.Count)
                {
                    this.StepThreeResult = StepThreeResultEnum.Success;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    exportPartFailMsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportSuccesStringTip");
                    bool result = this._notifyService.ShowConfirm(exportPartFailMsg, "请确认");
                    if (result)
                    {
                        if (isTempDevice)
                        {
                            try
                            {
                                // For a temporary device the whole tempData folder under the
                                // current directory is opened, not the per-device subfolder.
                                Thread processThread = new Thread(() =>
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                processThread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                Thread processThread = new Thread(() =>
                                {
                                    // Opens the data directory of the shared service's current
                                    // area node.
                                    Process.Start(this._shareDataService.CurAreaNode.DataDirectory());
                                });
                                processThread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }                        
                    }

                }
                else if (exportFailedNum == this.ConfigQueryList.Count)
                {
                    // When every entry failed, the error message lists the failed devices' names
                    // as joined by DisplayFailedExportName.
                    this.StepThreeResult = StepThreeResultEnum.Fail;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                    exportFiledDiciceNames = DisplayFailedExportName(failedExporConfigQueryes);
                    exportFailedMessage = string.Format("报告导出失败，原因：当前正导出的所有设备（{0}）可能都已经删除。", exportFiledDiciceNames);
                    this._notifyService.ShowError(exportFailedMessage, "错误");
                }
                else
                {
                    // A mixed outcome still sets step three to Success. The confirmation text
                    // lists the failed devices and asks whether to open the folder.
                    this.StepThreeResult = StepThreeResultEnum.Success;
                    this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                    exportFiledDiciceNames = DisplayFailedExportName(failedExporConfigQueryes);
                    exportPartFailMsg = string.Format("部分设备（{0}）报告导出失败，导出成功的报告已经在设备目录下生成成功，是否打开目录以便查看相关报告？", exportFiledDiciceNames);
                    bool result = this._notifyService.ShowConfirm(exportPartFailMsg, "请确认");
                    if (result)
                    {
                        if (isTempDevice)
                        {
                            try
                            {
                                Thread processThread = new Thread(() =>
                                {
                                    Process.Start(Path.Combine(Environment.CurrentDirectory, "tempData"));
                                });
                                processThread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                Thread processThread = new Thread(() =>
                                {
                                    Process.Start(this._shareDataService.CurAreaNode.DataDirectory());
                                });
                                processThread.Start();
                                Thread.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                        }                        
                    }
                }
            }
            catch (EvleliaException hex)
            {
                Lgr.Error((hex).Message);
                this.StepThreeResult = StepThreeResultEnum.Fail;
                this.StepThreeOperateString = hex.Message;
                isConfigQueryBusying = false;
                ExportAllReportEnabled = true;
                ReviewResultEnabled = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                this.StepThreeResult = StepThreeResultEnum.Fail;
                this.StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                isConfigQueryBusying = false;
                ExportAllReportEnabled = true;
                ReviewResultEnabled = true;
            }
        }

        /// <summary>
        /// Joins the ConfigQueryDeviceName values with commas; for example, entries "a(x)" and
        /// "b(y)" give "a(x),b(y)". Null or empty input gives an empty string.
        /// </summary>
        private string DisplayFailedExportName(List<CASConfigQuery> configQueryes)
        {
            string deviceNameStr = string.Empty;
            List<string> deviceNames = new List<string>();

            if (configQueryes != null && configQueryes.Count > 0)
            {
                deviceNames = configQueryes.Select(t => t.ConfigQueryDeviceName).ToList();
                if (deviceNames.Count > 0)
                {
                    deviceNameStr = String.Join(",", deviceNames);
                }
            }

            return deviceNameStr;
        }


        /// <summary>
        /// 记录用户设备管理模块的使用情况
        /// </summary>
        private void UserDataRecordThread()
        {
            // Runs on its own thread, started by StartConfigQueryCommand. It records one usage
            // entry for the module id that is looked up by name, and the text "null" is passed as
            // a literal string value.
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("CAS配置查询"), "null", Constants.CURR_VERSION);
        }

        /// <summary>
        /// WebUtility.HtmlEncode escapes &lt;, &gt;, &amp; and quote characters, so attribute
        /// values from the result XML cannot break the generated markup. The renderers pass every
        /// value read from the XML through this method before embedding it.
        /// </summary>
        private static string HtmlText(string value)
        {
            return System.Net.WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Renders a result XML node as HTML. The CASCheck root becomes a four-column table of
        /// number, item, level and suggestion, and nodes below it become nested lists. Children
        /// named versionCAS or CVM are skipped without using up a number, and version nodes get an
        /// empty level cell. Below the root, each child's attributes are looked up in the method's
        /// local AttrDic under the child's element name.
        /// </summary>
        public string getend(XmlNode xmlNode)
        {
            Dictionary<string, List<string>> AttrDic = new Dictionary<string, List<string>>();           

            if (xmlNode.Name == "CASCheck")
            {
                string tableHtml = string.Empty;
                if (xmlNode.HasChildNodes)
                {
                    tableHtml += @"<table  cellspacing='0' cellpadding='0'><tr class='theader'>" +
                        "<td>编号</td><td>检查项</td><td>级别</td><td class='infoheader'>建议</td>" +
                    "</tr>";
                    int childIndex = 1;
                    foreach (XmlNode childNode in xmlNode.ChildNodes)
                    {
                        string childName = childNode.Attributes["name"].Value.Trim();
                        if (childNode.Name.Equals("versionCAS") || childNode.Name.Equals("CVM"))
                        {
                            continue;
                        }
                        tableHtml += string.Format("<tr><td>{0}</td>", childIndex.ToString());
                        tableHtml += string.Format("<td>{0}</td>", HtmlText(childName));
                        if (childNode.Name.Equals("version"))
                        {
                            tableHtml += string.Format("<td>{0}</td>", string.Empty);
                        }
                        else
                        {
                            tableHtml += string.Format("<td>{0}</td>", HtmlText(childNode.Attributes["level"].Value.ToString().Trim()));
                        }
                        tableHtml += string.Format("<td class='root'><ul><li class='info' onclick='switch_menu(this)'>{0}</li>", HtmlText(childNode.Attributes["suggest"].Value.Trim()));
                        if (childNode.HasChildNodes)
                        {
                            string strChild = getend(childNode);
                            tableHtml += strChild;
                        }
                        tableHtml += string.Format("</ul></td></tr>");
                        childIndex++;
                    }
                    tableHtml += string.Format("</table>");

                    return tableHtml;
                }

                return "";
            }
          

            // For a node other than CASCheck, each child becomes a list item, and that child's own
            // rendered list is appended after the item rather than inside it.
            string listHtml = string.Format("<ul>");

            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                listHtml += string.Format("<li>");
                foreach (var attr in AttrDic[childNode.Name])
                {
                    listHtml += string.Format("{0}:{1}", HtmlText(attr), HtmlText(childNode.Attributes[attr].Value.ToString()));
                }
                listHtml += string.Format("</li>");
                if (childNode.HasChildNodes)
                {
                    string strChild = getend(childNode);
                    listHtml += strChild;
                }
            }
            listHtml += string.Format("</ul>");

            return listHtml;
        }

        public string getTable(XmlNode xmlNode)
        {
            // These category cells fill the second column. Each one spans the rows of a group of
            // checks and is emitted only on the row whose item name starts that group. The spans
            // 2, 8, 5, 2, 2, 19 and 7 add up to 45, the number of entries in attrDic, and each
            // equals the size of the attrDic group beginning at that key. The XML must list its
            // items in that order, with none missing, for the table to line up.
            Dictionary<string, string> AttrDic = new Dictionary<string, string>
            {
                {"检查集群高可靠性（HA）功能",
                    "<td rowspan='2' style = 'border-right:1px solid'>集群</td>"
                },
                {"检查CVK主机和CVM主机的CAS版本是否一致",
                    "<td rowspan='8' style = 'border-right:1px solid'>主机</td>"
                },
                {"检查虚拟交换机状态",
                    "<td rowspan='5' style = 'border-right:1px solid'>虚拟交换机</td>"
                },
                
                {"检查存储池状态",
                    "<td rowspan='2' style = 'border-right:1px solid'>存储池</td>"
                },
                {"检查共享文件系统挂载",
                    "<td rowspan='2' style = 'border-right:1px solid'>共享文件系统</td>"
                },
                {"检查虚拟机的CPU模式配置",
                    "<td rowspan='19' style = 'border-right:1px solid'>虚拟机</td>"
                },                
                {"检查虚拟机回收站配置",
                    "<td rowspan='7' style = 'border-right:1px solid'>其他</td>"
                }
               
            };

            // Only a CASCheck root produces output. Any other node, or a root without children,
            // gives an empty string, which leaves the report's content area empty.
            if (xmlNode.Name == "CASCheck")
            {
                string tableHtml = string.Empty;
                if (xmlNode.HasChildNodes)
                {
                    tableHtml += @"<table  cellspacing='0' cellpadding='0'><tr class='theader'>" +
                         "<td style = 'border-right:1px solid'>编号<td>类别</td></td><td>检查项</td><td>级别</td><td class='infoheader'>配置查询结果</td><td class='infoheader'>建议</td>" +
                    "</tr>";
                    int childIndex = 1;
                    foreach (XmlNode item in xmlNode.ChildNodes)
                    {
                        string name = string.Empty;
                        
                        // versionCAS and CVM nodes are skipped before numbering, so the numbers
                        // stay contiguous; for example, children A, versionCAS, B give rows 1 and
                        // 2 for A and B.
                        if(item.Name.Equals("versionCAS") || item.Name.Equals("CVM"))
                        {
                            continue;
                        }

                        name = item.Attributes["name"].Value.Trim();
                        tableHtml += string.Format("<tr><td style = 'border-right:1px solid;'>{0}</td>", childIndex.ToString());
                        // Scans the seven category keys; because the keys are distinct, at most
                        // one of them matches the item's name.
                        foreach (string aName in AttrDic.Keys)
                        {
                            if (item.Attributes["name"].Value.ToString() == aName)
                            {
                                tableHtml += AttrDic[item.Attributes["name"].Value.ToString()];
                            }

                        }
                        tableHtml += string.Format("<td>{0}</td>", HtmlText(name));
                        if (item.Name.Equals("version"))
                        {
                            tableHtml += string.Format("<td>{0}</td>", string.Empty);
                        }
                        else
                        {
                            tableHtml += string.Format("<td>{0}</td>", HtmlText(item.Attributes["level"].Value.ToString().Trim()));
                        }

                        // A check item passes exactly when its node has no children. The child
                        // nodes are the objects that failed, and getChild lists them under an
                        // expandable suggestion marked with a leading plus sign.
                        if (item.HasChildNodes)
                        {
                            tableHtml += string.Format("<td>不通过</td>");

                            // The onclick attribute calls switch_menu, so the page that embeds
                            // this table must define that function.
                            tableHtml += string.Format("<td class='root'><ul><li class='error' onclick='switch_menu(this)'>+{0}</li>", HtmlText(item.Attributes["suggest"].Value.Trim()));
                            string strChild = getChild(item);
                            tableHtml += strChild;
                        }
                        else
                        {
                            tableHtml += string.Format("<td>通过</td>");
                            tableHtml += string.Format("<td class='root'><ul><li class='info' onclick='switch_menu(this)'>{0}</li>", HtmlText(item.Attributes["suggest"].Value.Trim()));
                        }
                        tableHtml += string.Format("</ul></td></tr>");
                        childIndex++;
                    }
                    tableHtml += string.Format("</table>");
                    return tableHtml;
                }
                return "";
            }
            return "";
        }
        /// <summary>
        /// Renders the failing child nodes of one check item as a nested list. At the top level the
        /// attribute list comes from attrDic through the node's name attribute, so an item missing
        /// from attrDic throws KeyNotFoundException. Each line shows label="value" pairs separated
        /// by non-breaking spaces. Grandchildren use a fixed list chosen by the size of the
        /// parent's list: 4 gives hostName and vswitchName, 2 gives clusterName, 3 gives hostName.
        /// Any other size renders no grandchildren.
        /// </summary>
        public string getChild(XmlNode node, List<string> attrList = null)
        {
            if (attrList == null)
            {
                attrList = attrDic[node.Attributes["name"].Value.ToString()];
            }
            string listHtml = "";
            listHtml += string.Format("<ul>");
            foreach (XmlNode n in node.ChildNodes)
            {
                
                if (n.HasChildNodes)
                {
                    listHtml += string.Format("<li class='error' onclick='switch_menu(this)'>+");
                }
                else
                {
                    listHtml += string.Format("<li class='error' onclick='switch_menu(this)'>");
                }
                // Example: with the list ["index:序号", "clusterName:集群名称", "state:HA状态"], a node
                // with index=1, clusterName=c1 and state=off yields 序号="1" 集群名称="c1" HA状态="off",
                // each pair followed by three non-breaking spaces.
                for (int i = 0; i < attrList.Count; i++)
                {
                    string[] splits = attrList[i].Split(':');
                    string name = n.Attributes[splits[0]].Value.ToString();
                    listHtml += string.Format("{0}=\"{1}\"", splits[1], HtmlText(name));
                    listHtml += "&nbsp;&nbsp;&nbsp;";
                }
                listHtml += string.Format("</li>");
                if (n.HasChildNodes)
                {
                    string childrenHtml = "";
                    // The choice depends only on the count, so lists of the same length share one
                    // grandchild format. For example, every four-entry list, such as the one for
                    // the vswitch-state check, maps nested nodes to host and vswitch names.
                    if(attrList.Count==4)
                    {
                        var childAttrList = new List<string>

                            {
                                "hostName:主机名称",
                                "vswitchName:虚拟交换机名称"
                            };
                        childrenHtml = getChild(n, childAttrList);
                    }
                    else if (attrList.Count == 2)
                    {
                        var childAttrList = new List<string>

                            {
                                "clusterName:集群名称"
                            };
                        childrenHtml = getChild(n, childAttrList);
                    }else if(attrList.Count == 3)
                    {
                        var childAttrList = new List<string>

                            {
                                "hostName:主机名称"
                            };
                        childrenHtml = getChild(n, childAttrList);
                    }
                    
                    listHtml += childrenHtml;
                }
            }
            listHtml += string.Format("</ul>");
            return listHtml;
        }
        /// <summary>
        /// General renderer that shows every attribute of every descendant as name="value" and
        /// recurses through all levels. Every line gets the plus-sign marker, whether or not the
        /// node has children.
        /// </summary>
        public string getChildNode(XmlNode node)
        {
            string listHtml = string.Empty;
            listHtml += string.Format("<ul>");
            foreach (XmlNode n in node.ChildNodes)
            {
                listHtml += string.Format("<li class='error' onclick='switch_menu(this)'>+");
                XmlAttributeCollection atts = n.Attributes;
                foreach (XmlAttribute att in atts)
                {
                    string name = att.Name.ToString();
                    listHtml += string.Format("{0}=\"{1}\"", HtmlText(name), HtmlText(n.Attributes[name].Value.ToString()));
                    listHtml += "&nbsp;&nbsp;&nbsp;";
                }
                listHtml += string.Format("</li>");
                if (n.HasChildNodes)
                {
                    string childrenHtml = getChildNode(n);
                    listHtml += childrenHtml;
                }
            }
            listHtml += string.Format("</ul>");
            return listHtml;
        }

        /// <summary>
        /// Builds the in-app result rows from the same XML that getTable renders. Each kept check
        /// becomes one CASInspectionResultItem, with the same skip, level and pass/fail rules, and
        /// failing items get a description tree from getDescripTree. Returns null for a
        /// non-CASCheck root or when any exception occurs, so callers must handle null rather than
        /// a partial list.
        /// </summary>
        public ObservableCollection<CASInspectionResultItem> analysisXML(XmlNode node)
        {
            if (node.Name == "CASCheck")
            {
                ObservableCollection<CASInspectionResultItem> inspectionResultItems = new ObservableCollection<CASInspectionResultItem>();
                try
                {
                    int itemNumber = 1;
                    foreach (XmlNode item in node.ChildNodes)
                    {
                        CASInspectionResultItem resultItem = new CASInspectionResultItem();
                        resultItem.ItemNumber = itemNumber;
                        resultItem.CheckItem = item.Attributes["name"].Value;
                        // The row object is created and its number assigned before this check, but
                        // itemNumber advances only for kept rows, so the numbering stays
                        // contiguous.
                        if (item.Name.Equals("versionCAS") || item.Name.Equals("CVM"))
                        {
                            continue;
                        }
                        
                        if (item.Name.Equals("version"))
                        {
                            resultItem.CheckItemLevel = CheckItemLevelEnum.无;
                        }
                        else
                        {
                            // Unlike in getTable, the level is passed here without trimming.
                            // strToLevelEnum compares exactly, so a padded value maps to 无.
                            resultItem.CheckItemLevel = strToLevelEnum(item.Attributes["level"].Value.ToString());
                        }
                        resultItem.Suggest = item.Attributes["suggest"].Value;
                        InspectionDescripNodeItem descripNodeItem = new InspectionDescripNodeItem();
                        descripNodeItem.DescripContent = resultItem.Suggest;
                        if (item.HasChildNodes)
                        {
                            resultItem.CheckResult = "不通过";
                            resultItem.ResultLevel = ResultLevelEnum.Error;
                            descripNodeItem.Children = getDescripTree(item);
                        }
                        else
                        {
                            resultItem.CheckResult = "通过";
                            resultItem.ResultLevel = ResultLevelEnum.Pass;
                            descripNodeItem.Children = new List<InspectionDescripNodeItem>();
                        }
                        resultItem.DescriptionTree = descripNodeItem;
                        inspectionResultItems.Add(resultItem);
                        itemNumber++;
                    }

                    return inspectionResultItems;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Tree counterpart of getChild. Each node becomes an InspectionDescripNodeItem whose text
        /// is label:value pairs, each followed by four spaces. The first call finds its attribute
        /// list in attrDic through the parent's name attribute. Nested calls pass the fixed host,
        /// vswitch or cluster list chosen by the length of the parent's list; for any other length,
        /// Children is not assigned on a node that has children.
        /// </summary>
        private List<InspectionDescripNodeItem> getDescripTree(XmlNode node, List<string> attrList = null)
        {
            List<InspectionDescripNodeItem> descripNodeItems = new List<InspectionDescripNodeItem>();
            foreach (XmlNode n in node.ChildNodes)
            {
                InspectionDescripNodeItem i = new InspectionDescripNodeItem();
                XmlAttributeCollection atts = n.Attributes;
                // The lookup sits inside the loop but happens only on the first iteration, because
                // attrList is non-null afterwards.
                if (attrList == null)
                {
                    attrList = attrDic[node.Attributes["name"].Value.ToString()];
                }
                for (int j = 0; j < attrList.Count; j++)
                {
                    string[] splits = attrList[j].Split(':');
                    i.DescripContent = i.DescripContent + splits[1] + ":" + n.Attributes[splits[0]].Value.ToString();
                    i.DescripContent += "    ";
                }
              
                if (n.HasChildNodes)
                {
                    if(attrList.Count == 4)
                    {
                        var childAttrList  = new List<string>

                            {
                                "hostName:主机名称",
                                "vswitchName:虚拟交换机名称"
                            };
                        i.Children = getDescripTree(n,childAttrList);
                    }else if (attrList.Count == 2)
                    {
                        var childAttrList = new List<string>

                            {
                                "clusterName:集群名称"
                            };
                        i.Children = getDescripTree(n, childAttrList);
                    }
                    else if (attrList.Count == 3)
                    {
                       var childAttrList = new List<string>

                            {
                                "hostName:主机名称"
                            }
                    ;
                            
                      i.Children =  getDescripTree(n, childAttrList);                            
                    };
                }
                else
                {
                    i.Children = new List<InspectionDescripNodeItem>();
                }


                descripNodeItems.Add(i);
            }

            return descripNodeItems;
        }

        /// <summary>
        /// Maps the three level strings used in the XML to their enum values. Anything else,
        /// including an empty string, falls back to 无.
        /// </summary>
        public CheckItemLevelEnum strToLevelEnum(string level)
        {
            if (level.Equals("重要"))
            {
                return CheckItemLevelEnum.重要;
            }
            else if (level.Equals("一般"))
            {
                return CheckItemLevelEnum.一般;
            }
            else if (level.Equals("紧急"))
            {
                return CheckItemLevelEnum.紧急;
            }
            else
            {
                return CheckItemLevelEnum.无;
            }
        }

        #endregion 命令
        #region 执行体
        /// <summary>
        /// Called on the UI thread from StepOneNextCommand, where Dispatcher.Invoke runs the
        /// delegate immediately. After clearing the list, it opens step two with its buttons
        /// disabled until the probe finishes.
        /// </summary>
        private void InitDataForGotoNextStepCommand()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
             {
                 this.ConfigQueryList.Clear();
             }));
            this.SetRepeaterGotoNextStepStatus();

            this.StepTwoOperateString = string.Empty;
            this.StepTwoResult = StepTwoResultEnum.Default;

            this.StepThreeOperateString = string.Empty;
            this.StepThreeResult = StepThreeResultEnum.Default;
        }

        /// <summary>
        /// Layout for the probe phase: step one collapses and step two opens. Step three and the
        /// Start, Stop and Review buttons stay disabled until ModifyStateForCompleteNextStep
        /// enables Start.
        /// </summary>
        private void SetRepeaterGotoNextStepStatus()
        {
            this.ShallExpandStepOne = false;

            this.IsNextStepEnabled = false;

            this.ShallExpandStepTwo = true;
            this.StepTwoEnabled = true;

            this.ShallExpandStepThree = false;
            this.StepThreeEnabled = false;
            this.ReviewResultEnabled = false;
            this.StopConfigQueryEnabled = false;
            this.StartConfigQueryEnabled = false;
        }

        /// <summary>
        /// Opens step three, collapses the other steps, enables export and returns the step-three
        /// result to Default.
        /// </summary>
        private void SetStepThreeExpanderStatus()
        {
            this.ShallExpandStepOne = false;
            this.ShallExpandStepTwo = false;

            this.ShallExpandStepThree = true;
            this.StepThreeEnabled = true;

            this.ExportAllReportEnabled = true;
            this.StepThreeResult = StepThreeResultEnum.Default;
        }


        /// <summary>
        /// Resets every entry before a query run. The entry's buttons are disabled on the UI
        /// thread, txtPath is emptied so that stale files are neither reviewed nor exported, and
        /// progress returns to 0. State 3 with the not-scanned text marks the entry as untouched.
        /// HandleStartConfigQueryCommand later sets state 0 when it reaches an entry and 2 on
        /// failure or stop, and ExecuteConfigQuery sets 1 on success.
        /// </summary>
        private void InitDataForStartConfigQueryCommand()
        {
            foreach (var configQuery in this.ConfigQueryList)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    configQuery.OpenFileEnabled = false;
                    configQuery.SaveEnabled = false;
                }));
                configQuery.txtPath = string.Empty;
                configQuery.GatherInfoProgress = 0;
                configQuery.ConfigQueryState = 3;
                configQuery.ConfigQueryResultDecription = "未扫描";
            }


            this.SetRepeaterStartCheckStatus();
           
           

            this.StepTwoOperateString = string.Empty;
            this.StepTwoResult = StepTwoResultEnum.Default;

            this.StepThreeOperateString = string.Empty;
            this.StepThreeResult = StepThreeResultEnum.Default;

            int configQueryListCount = this.ConfigQueryList.Count;

           
        }

        /// <summary>
        /// Layout for the query phase: only Stop stays enabled, and step three is closed.
        /// </summary>
        private void SetRepeaterStartCheckStatus()
        {
            SetStopEnabled();
            this.ShallExpandStepThree = false;
            this.StepThreeEnabled = false;
        }

        private void SetStopEnabled()
        {
            this.IsNextStepEnabled = false;
            this.StartConfigQueryEnabled = false;
            this.StopConfigQueryEnabled = true;
            this.ReviewResultEnabled = false;
        }

        #region 清除操作影响
        /// <summary>
        /// 清除下一步的结果
        /// </summary>
        public void CleanEarlierResults()
        {
            // Returns the wizard to its initial state after a new device choice. The names,
            // ConfigQueryList, CheckedDevices, the temporary-device flag and all step results are
            // cleared, and steps two and three are closed. CheckedDevices is emptied rather than
            // replaced, so any code holding the same list object also sees it empty.
            this.NewTempDeviceCompositeName = string.Empty;
            this.CheckedDevChildrenCompositeNames = string.Empty;

            if (ConfigQueryList != null)
            {
                this.ConfigQueryList.Clear();
            }
            if (this.CheckedDevices != null)
            {
                this.CheckedDevices.Clear();
            }

            this.IsNextStepEnabled = false;

            this.isTempDevice = false;
            isAllConfigQueryFail = true;

            this.StepOneSummary = "";
            this.StepOneResult = StepResultEnum.Default;

            this.StepTwoResult = StepTwoResultEnum.Default;
            this.ShallExpandStepTwo = false;
            this.StepTwoEnabled = false;


            this.StepThreeOperateString = "";
            this.StepThreeToolTip = string.Empty;
            this.StepThreeResult = StepThreeResultEnum.Default;
            this.ShallExpandStepThree = false;
            this.StepThreeEnabled = false;
        }
        #endregion 清除操作影响

        #region 根据用户选择临时设备或者点击CheckedDevChildren操作，更新属于自己的属性字符串

        /// <summary>
        /// Copies the dialog's checked nodes, then sets the joined composite names and replaces
        /// CheckedDevices with their TargetDevice objects; for example, devices A and B give "A  ||
        /// B". A null argument changes nothing, so the names stay empty after CleanEarlierResults.
        /// </summary>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            string checkedDevChildrenCompositeNames = string.Empty;
            ObservableCollection<DevSelectTreeDev> devSelectTreeDevlist = new ObservableCollection<DevSelectTreeDev>();

            if (checkedDevChildren != null)
            {
                foreach (var devSelectTreeDev in checkedDevChildren)
                {
                    devSelectTreeDevlist.Add(devSelectTreeDev);
                }
                var devNames = devSelectTreeDevlist.Select(dev => dev.TargetDevice.CompositeName).ToList();
                this.CheckedDevChildrenCompositeNames = String.Join("  " + "||" + "  ", devNames);
                this.CheckedDevices = devSelectTreeDevlist.Select(dev => dev.TargetDevice).ToList();
            }
        }

        /// <summary>
        /// Wraps at most the first 10 devices as checked tree nodes. A null list gives an empty
        /// collection, and longer lists are cut to their first 10 entries.
        /// </summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {

            ObservableCollection<DevSelectTreeDev> devSelectTreeDevlist = new ObservableCollection<DevSelectTreeDev>();
            DevSelectTreeDev tree = null;

            if (checkedDevicesPara == null)
            {
                return devSelectTreeDevlist;
            }

            if (checkedDevicesPara.Count > 10)
            {
                checkedDevicesPara = checkedDevicesPara.Take(10).ToList();
            }
            foreach (var device in checkedDevicesPara)
            {
                tree = new DevSelectTreeDev(device, true);
                devSelectTreeDevlist.Add(tree);
            }
            return devSelectTreeDevlist;
        }
        #endregion

        /// <summary>
        /// Extracts the block that follows the first line containing "display version", up to but
        /// not including the next line containing "display", joining the lines with newline
        /// characters. For example, the lines "x", "&lt;display version", "a", "b", "&lt;display
        /// cur" give "a\nb\n". A read error is logged, and the text collected up to that point is
        /// returned.
        /// </summary>
        private string ReadFromFile(string filePath)
        {
            string xmlString = string.Empty;
            try
            {
                string line;
                bool afterDisplayVersion = false;

                StreamReader sr = new StreamReader(filePath, Encoding.Default);

                while ((line = sr.ReadLine()) != null)
                {
                    if (afterDisplayVersion)
                    {
                        if (line.Contains("display"))
                        {
                            break;
                        }
                        xmlString = xmlString + line + "\n";
                    }
                    else
                    {
                        if (line.Contains("display version"))
                        {
                            afterDisplayVersion = true;
                        }
                    }
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

            return xmlString;
        }

        /// <summary>
        /// 获取CAS自动化配置查询的状态
        /// </summary>
        public bool GetConfigQueryStatus()
        {
            // Reads the static flag, so it reports work started by any instance.
            return isConfigQueryBusying;
        }

        /// <summary>
        /// Worker for the probe phase. It tries each checked device in order and, whatever the
        /// individual outcomes, finishes by marking step two successful and clearing the busy flag.
        /// Each outcome path in ExecuteNextStep adds one entry to ConfigQueryList, so failures show
        /// up as entries with link state 2.
        /// </summary>
        private void HandleGotoNextStepCommand()
        {
            devNum = 1;
            foreach (Device checkedDevice in CheckedDevices)
            {
                ExecuteNextStep(checkedDevice);
                devNum++;
            }

            CompleteNextStepStatus();
        }

        private void CompleteNextStepStatus()
        {
            this.StepTwoOperateString = "为选中的设备检测设备连接状态完成!";
            this.StepTwoResult = StepTwoResultEnum.Success;
            ModifyStateForCompleteNextStep();
        }

        /// <summary>
        /// Enables Start for the query phase and also re-enables Next, so the probe can be
        /// repeated.
        /// </summary>
        private void ModifyStateForCompleteNextStep()
        {
            this.ShallExpandStepOne = false;
            this.ShallExpandStepTwo = true;
            this.StepTwoEnabled = true;
            this.IsNextStepEnabled = true;
            this.StartConfigQueryEnabled = true;
            this.StopConfigQueryEnabled = false;
            this.ReviewResultEnabled = false;
            isConfigQueryBusying = false;
        }

        /// <summary>
        /// Probes one device and records the outcome as a CASConfigQuery. The device is first
        /// registered with the resource service, so other modules cannot work on the same address
        /// at the same time. Non-CAS devices are then rejected, and a login is tried through
        /// LoginCASDevice for the temporary device or LoginDevice otherwise. A reachable device
        /// gets link state 1, and every failure goes through DisplayConfigQueryListFilterForError
        /// with link state 2. The finally block releases the resource and logs out, so the query
        /// step must log in again.
        /// </summary>
        public void ExecuteNextStep(Device devicePara)
        {
            Lgr.DebugFormat("CAS自动化配置查询，ExecuteNextStep");
            // A new object per call serves as the owner key for TryAddRes and DeleteRes; this
            // local shadows the thread field.
            object thread = new object();
            ResBase res = null;
            string errorTmsg = string.Empty;
            NewDeviceCommunication nextStepDeviceCommuniaction = null;

            // Locking this instance serializes the probe with any other code that locks the same
            // view model.
            lock (this)
            {
                try
                {
              
                    string deviceName = string.Empty;

                    if (devicePara.IsTempDevice)
                    {
                        deviceName =
                            string.Format("正在检测设备连接状态\"{0}\"...（当前是第 {1} 台设备，共 {2} 台设备.）",
                                this.GetDeviceCompositeName(devicePara), this.devNum,
                                this.CheckedDevices.Count);
                    }
                    else
                    {
                        deviceName =
                            string.Format("正在检测设备连接状态\"{0}\"...（当前是第 {1} 台设备，共 {2} 台设备.）",
                                devicePara.CompositeName, this.devNum,
                                this.CheckedDevices.Count);
                    }
                

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.StepTwoOperateString = deviceName;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                    }));

                    //支持与其他模块间互斥操作 资源检查
                    res = new ResDevice(devicePara, thread, ResUsageType.Recent,
                                string.Format("相同IP地址或者COM口连接的设备{0}正在CAS自动化配置查询中！", devicePara.DeviceName));

                    string retMessage = string.Empty;
                    // TryAddRes fails when another holder has the device, and the message it
                    // returns becomes the entry's error text. The return still runs the finally
                    // block.
                    if (!_resService.TryAddRes(res, ref retMessage))
                    {
                        Lgr.Info(retMessage);
                        devicePara.DeviceLinkState = 2;
                        devicePara.DeviceLinkStateDescription = retMessage;
                        DisplayConfigQueryListFilterForError(devicePara, retMessage);
                        return;
                    }

                    // Only devices flagged IsCASDevice are probed. This check comes after the
                    // resource registration, so the finally block still releases that
                    // registration.
                    if (!devicePara.IsCASDevice)
                    {
                        retMessage = "设备连接失败，原因:该设备不是CAS设备。";

                        DisplayConfigQueryListFilterForError(devicePara, retMessage);
                        Lgr.DebugFormat("设备{0}CAS自动化配置查询，设备登陆失败！--->nextStepDeviceCommuniaction == null。", devicePara.DeviceAddress);
                        return;
                    }

                    if (devicePara.IsTempDevice)
                    {
                        Lgr.DebugFormat("vm==IsTempDevice:{0}", devicePara.IsTempDevice);
                        if (tempDeviceVm == null)
                        {
                            tempDeviceVm = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<NewCasDeviceViewModel>();
                        }
                        nextStepDeviceCommuniaction = LoginCASDevice(tempDeviceVm);
                    }
                    else
                    {

                        Lgr.DebugFormat("vm==else:{0}", "设备管理");
                        nextStepDeviceCommuniaction = LoginDevice(devicePara);
                    }

           
               

                    CASConfigQuery configQuery = null;
                    // The entry is created on the UI thread. Its DataInfo text box is later
                    // touched only through the dispatcher, in AddMsgToDataTextBox and
                    // HandleStartConfigQueryCommand.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        configQuery = new CASConfigQuery();
                    }));

                    // Null means the login failed. LoginDevice or LoginCASDevice has already set
                    // the device's link state, and the entry gets a general connection-failure
                    // text.
                    if (nextStepDeviceCommuniaction == null)
                    {
                        retMessage = "设备连接失败，请确保通信状况良好!";
                        DisplayConfigQueryListFilterForError(devicePara, retMessage);
                        Lgr.DebugFormat("设备{0} CAS自动化配置查询，设备登陆失败！--->nextStepDeviceCommuniaction == null。", devicePara.DeviceAddress);
                        return;
                    }


                    // HandleStartConfigQueryCommand skips only entries with link state 2, so link
                    // state 1 here lets this entry be queried.
                    configQuery.ConfigQueryDeviceLinkState = 1;
                    configQuery.ConfigQueryDeviceLinkStateDecription = "设备连接成功";
                    // The name is built as DeviceName(DeviceAddress). GetDeviceByCompositeName
                    // later compares this string with CompositeName and falls back to tempDevice
                    // when nothing matches.
                    configQuery.ConfigQueryDeviceName = devicePara.DeviceName + "(" + devicePara.DeviceAddress + ")";
                    configQuery.ConfigQueryDeviceIp = devicePara.DeviceAddress;
                    configQuery.TargetDevice = devicePara;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.ConfigQueryList.Add(configQuery);
                    }));

                    AddMsgToDataTextBox(configQuery, configQuery.ConfigQueryDeviceLinkStateDecription);
                    Lgr.DebugFormat("设备:{0},CAS自动化配置查询下一步成功！", configQuery.ConfigQueryDeviceName);
                }
                catch (EvleliaException hex)
                {
                    string errorMsg = LocalMessageManager.Instance.GetMessage(hex.ErrorCode);
                    this.DisplayConfigQueryListFilterForError(devicePara, errorMsg);
                    Lgr.Error(errorMsg);
                }
                catch (EvleliaDeviceConnException hex)
                {
                    string errorMsg = string.Format(LocalMessageManager.Instance.GetMessage(hex.ErrorCode, hex.Reason));
                    this.DisplayConfigQueryListFilterForError(devicePara, errorMsg);
                    Lgr.Error(errorMsg);
                }
                catch (Exception ex)
                {
                    errorTmsg = LocalMessageManager.Instance.GetMessage(2300_4100_3);
                    this.DisplayConfigQueryListFilterForError(devicePara, errorTmsg);
                    Lgr.Error(ex.Message);
                }
                finally
                {
                    // Releases the resource under the key passed to TryAddRes, on every path
                    // including the early returns, and then closes the probe connection.
                    this._resService.DeleteRes(thread);
                    if (nextStepDeviceCommuniaction != null)
                    {
                        nextStepDeviceCommuniaction.Logout();
                    }
                }
            }
        }

        /// <summary>
        /// 获取设备的COmpositeName
        /// </summary>
        /// <param name="checkDevicePara"></param>
        /// <returns></returns>
        private string GetDeviceCompositeName(Device checkDevicePara)
        {
            string curDeviceName = string.Empty;

            if (checkDevicePara != null)
            {
                // For a temporary device the name comes from the tempDevice property rather than
                // from the argument, so tempDevice must be set. A null argument gives an empty
                // name.
                if (checkDevicePara.IsTempDevice)
                {
                    curDeviceName = this.tempDevice.CompositeName;
                }
                else
                {
                    curDeviceName = checkDevicePara.CompositeName;
                }
            }

            return curDeviceName;
        }

        private void DisplayDeviceListFilter(Device checkDevicePara, string errorInfo)
        {
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void DisplayConfigQueryListFilterForError(Device checkDevicePara, string errorInfo)
        {
            CASConfigQuery oConfigQuery = null;
            try
            {
                // Adds a failed entry with link state 2 that carries the error text, and writes
                // that text to the entry's text box. The entry is created through the dispatcher,
                // and the list addition also goes through the dispatcher because callers run on
                // the worker thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    oConfigQuery = new CASConfigQuery();
                }));
                oConfigQuery.ConfigQueryDeviceName = this.GetDeviceCompositeName(checkDevicePara);
                oConfigQuery.ConfigQueryDeviceLinkState = 2;
                oConfigQuery.ConfigQueryDeviceIp = checkDevicePara.DeviceAddress;
                oConfigQuery.ConfigQueryDeviceLinkStateDecription = errorInfo;
                oConfigQuery.TargetDevice = checkDevicePara;
            }
            catch { }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.ConfigQueryList.Add(oConfigQuery);
            }));
            AddMsgToDataTextBox(oConfigQuery, oConfigQuery.ConfigQueryDeviceLinkStateDecription);
        }

        /// <summary>
        /// Appends one trimmed line, ending in CRLF, to the entry's text box and scrolls to the
        /// end, running synchronously on the UI thread. Any exception is swallowed, so status
        /// output cannot abort a probe or query.
        /// </summary>
        private void AddMsgToDataTextBox(CASConfigQuery cASConfigQuery, String msg)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    cASConfigQuery.DataInfo.ShowInfoTextBox.AppendText(msg.Trim() + "\r\n");
                    cASConfigQuery.DataInfo.ShowInfoTextBox.ScrollToEnd();
                }));
            }
            catch { }
        }

        /// <summary>
        /// Logs in to a managed device with its stored connection settings and returns the open
        /// communication object, or null on failure. The link state is set to 0 on entry, 2 on
        /// failure and 1 on success, each with a matching localized description. When admin access
        /// is enabled, the level-3 privilege is requested with the admin password. Both the Existed
        /// result and any other result return the open connection with state 1; the two cases
        /// differ only in the description text.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device device)
        {
            try
            {
                if (device == null)
                    EvleliaExceptionThrowHelper.Throw(2300_3003_8);
                NewDeviceCommunication loginResult = null;

                //清除设备登陆状态
                device.DeviceLinkState = 0;

                string Port = ""; // 连接设备端口
                string UserName = "";
                string LoginPassword = "";
                string AdminPassword = "";
                string connectionType = "";
                // Only Com, Ssh and Telnet are handled. Any other type leaves the port, the
                // credentials and connectionType empty.
                switch (device.ConnectionType)
                {
                    case ConnectionType.Com:
                        // For a COM connection, the lower-cased port name is passed both as the
                        // port and as the connection type, and no credentials are sent.
                        Port = device.ConnectionCom().Port.ToLower();
                        connectionType = device.ConnectionCom().Port.ToLower();
                        UserName = "";
                        LoginPassword = "";
                        break;
                    case ConnectionType.Ssh:
                        Port = device.ConnectionSsh().Port.ToString();
                        LoginPassword = device.ConnectionSsh().Password;
                        UserName = device.ConnectionSsh().UserName;
                        AdminPassword = device.ConnectionSsh().AdminPassword;
                        connectionType = "ssh";
                        break;
                    case ConnectionType.Telnet:
                        Port = device.ConnectionTelnet().Port.ToString();
                        LoginPassword = device.ConnectionTelnet().Password;
                        UserName = device.ConnectionTelnet().UserName;
                        AdminPassword = device.ConnectionTelnet().AdminPassword;
                        connectionType = "telnet";
                        break;
                }

                DeviceCommunicationConfiguration config = new DeviceCommunicationConfiguration();
                CommonUtils commUtils = new CommonUtils();
                config.SetLoginDeviceConfig(Port, connectionType, device.DeviceAddress, UserName, LoginPassword, null, null);
                DeviceCommunicationProxyConfiguration proxies = new DeviceCommunicationProxyConfiguration();
              
                // Proxies are attached only when the device enables them. If proxying is on but no
                // proxy list exists, an empty proxy configuration is still passed.
                if (device.IsProxyEnable)
                {
                    var deviceProxies = device.DeviceProxies();
                    if (deviceProxies != null)
                    {
                        proxies.ProxyArr =
                            deviceProxies.ToProxyConfigurations().ToArray();
                    }
                    loginResult = new NewDeviceCommunication(config, proxies);
                }
                else
                {
                    loginResult = new NewDeviceCommunication(config, null);
                }
                
                NewDeviceCommunication.DeviceCommunicationEnum login = loginResult.Login();
                Lgr.DebugFormat("vm.LoginDevice{0}", login);
                // Any login result other than LoginOk is treated as a failure and returns null,
                // which the callers turn into a failed entry.
                if (login != NewDeviceCommunication.DeviceCommunicationEnum.LoginOk)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    return null;
                }

                if (device.IsAdminAccessEnable)
                {
                    var privilage = loginResult.GetLevel3Privilege(AdminPassword);
                    if (privilage == NewDeviceCommunication.DeviceCommunicationEnum.Existed)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_3_PRIVILEDGE_FAILED));
                        device.DeviceLinkState = 1;
                        device.DeviceLinkStateDescription =
                            LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperFailTip");
                        return loginResult;
                    }
                    device.DeviceLinkState = 1;
                    device.DeviceLinkStateDescription =
                        LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithSuperTip");
                    return loginResult;
                }
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.NOTSET_3_PRIVILEDGE_FAILED));
                device.DeviceLinkState = 1;
                device.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage("maintenance_techAnno_linkDeviceWithoutSuperTip");
                return loginResult;
            }
            catch (EvleliaDeviceConnException hex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hex.ErrorCode, hex.Reason)));
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            
        }

        /// <summary>
        /// Logs in to the temporary device over SSH only, without proxies, using the settings
        /// copied into the given view model. The communication object is returned whatever Login
        /// reports; only isCasLoginSuccess and tempDevice's link state record a LoginOk. Exceptions
        /// set tempDevice's link state to 2 and return null.
        /// </summary>
        public NewDeviceCommunication LoginCASDevice(NewCasDeviceViewModel vm)
        {
            try
            {
                #region 获取登录参数并登录
                isCasLoginSuccess = false;

                string Ip = vm.DeviceAddress;
                string Port = vm.DevicePort.Trim();
                string Password = vm.SshVm.Password;
                string UserName = vm.SshVm.UserName;
                string connectionType = "ssh";

                NewDeviceCommunication loginResult = null;

                DeviceCommunicationConfiguration config = new DeviceCommunicationConfiguration();
                config.SetLoginDeviceConfig(Port, connectionType, Ip, UserName, Password, null, null);
                loginResult = new NewDeviceCommunication(config, null);

                NewDeviceCommunication.DeviceCommunicationEnum login = loginResult.Login();
                if (login == NewDeviceCommunication.DeviceCommunicationEnum.LoginOk)
                {
                    this.isCasLoginSuccess = true;
                    tempDevice.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage("maintenance_techAnno_chooseAdminPermissionTip");
                    tempDevice.DeviceLinkState = 1;
                }


                return loginResult;
                #endregion

            }
            catch (EvleliaDeviceConnException hex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hex.ErrorCode, hex.Reason)));
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(hex);
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                tempDevice.DeviceLinkState = 2;
                tempDevice.DeviceLinkStateDescription =
                    LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                return null;
            }
        }

        /// <summary>
        /// Worker for the query phase. It handles entries in list order. Entries whose probe failed
        /// are marked failed and skipped; for the others the local FTP server is started for the
        /// entry's address and ExecuteConfigQuery does the device work. isStop is checked before
        /// each entry and after each stage. On a stop, the current entry goes to stopConfigQuery
        /// and the method returns, leaving later entries in state 3. After the last entry it
        /// enables Next, Start and Review and clears the busy flag.
        /// </summary>
        private void HandleStartConfigQueryCommand()
        {
            this.isStop = false;
            isConfigQueryBusying = true;
            int configQueryNum = 1;
            this.StepTwoResult = StepTwoResultEnum.Running;

           
            foreach (var configQuery in this.ConfigQueryList)
            {

                // Text boxes are cleared for all entries before any entry is handled, so output
                // from an earlier run disappears even from entries that are skipped.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    configQuery.DataInfo.ShowInfoTextBox.Text = "";
                }));
            }
            foreach (var configQuery in this.ConfigQueryList)
            {
                if (this.isStop)
                {
                    this.stopConfigQuery(configQuery);
                    return;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.StepTwoOperateString = string.Format("正在进行CAS自动化配置查询:\"{0}\"，（当前第 {1} 个，共 {2} 个）",
                        configQuery.ConfigQueryDeviceName, configQueryNum,
                        this.ConfigQueryList.Count);
                    this.StepTwoResult = StepTwoResultEnum.Running;
                    // SelectedConfigQueryItem is assigned on the UI thread and read back on this
                    // thread right after, so it equals configQuery for the rest of the iteration.
                    this.SelectedConfigQueryItem = configQuery;

                }));

                SelectedConfigQueryItem.ConfigQueryResultDecription = string.Format("设备名:{0}开始CAS自动化配置查询.. .", this.SelectedConfigQueryItem.ConfigQueryDeviceName);
                AddMsgToDataTextBox(SelectedConfigQueryItem, SelectedConfigQueryItem.ConfigQueryResultDecription);
                // State 0 marks the entry as in progress, replacing the not-scanned state 3 set
                // before the run.
                SelectedConfigQueryItem.ConfigQueryState = 0;
                configQueryNum++;

                if (configQuery.ConfigQueryDeviceLinkState == 2)
                {
                    configQuery.ConfigQueryState = 2;
                    configQuery.ConfigQueryResultDecription = string.Format("设备名:{0}CAS自动化配置查询失败，原因:无法连接该设备致CAS自动化配置查询失败！", SelectedConfigQueryItem.ConfigQueryDeviceName);
                    AddMsgToDataTextBox(configQuery, configQuery.ConfigQueryResultDecription);
                    continue;
                }
                bool ftpStarted;
                try
                {
                    // "22" is the port passed to CommonUtils.GetlocalIp when the local FTP address
                    // is chosen; the server itself listens on the port that GetListenPort reports.
                    ftpStarted = this.startFtp(configQuery.ConfigQueryDeviceIp.ToString(), "22");
                }
                catch (IOException ex)
                {
                    // CAS-getConf.pyc missing beside the program: File.Copy's message names it.
                    Lgr.Error(ex);
                    AddMsgToDataTextBox(configQuery, ex.Message);
                    ftpStarted = false;
                }
                // A failed or throwing startFtp marks the entry failed and moves on to the next
                // entry instead of ending the run.
                if (!ftpStarted)
                {
                    configQuery.ConfigQueryState = 2;
                    configQuery.ConfigQueryResultDecription = string.Format("设备名:{0}CAS自动化配置查询失败，原因:无法开启FTP，请查看联机帮助！", configQuery.ConfigQueryDeviceName);
                    AddMsgToDataTextBox(configQuery, configQuery.ConfigQueryResultDecription);
                    continue;
                }
                else
                {
                    SelectedConfigQueryItem.ConfigQueryResultDecription += "\n" + 
                    string.Format("开启FTP成功！");
                }

                if (isStop)
                {
                    this.stopConfigQuery(configQuery);
                    return;
                }

                this.ExecuteConfigQuery(configQuery);

                if (this.isStop)
                {
                    this.stopConfigQuery(configQuery);
                    return;
                }

                // Only a pass that reaches the end of ExecuteConfigQuery sets progress to 100,
                // which enables saving and opening the result. Every other pass leaves progress
                // below 100.
                if (configQuery.GatherInfoProgress == 100)
                {
                    configQuery.ConfigQueryResultDecription = string.Format("设备名:{0}CAS自动化配置查询完成！", SelectedConfigQueryItem.ConfigQueryDeviceName);
                    AddMsgToDataTextBox(configQuery, configQuery.ConfigQueryResultDecription);
                    configQuery.SaveEnabled = true;
                    configQuery.OpenFileEnabled = true;
                }

                devNum++;

                if (this.isStop)
                {
                    this.stopConfigQuery(configQuery);
                    return;
                }
            }
         

            this.StepTwoOperateString = "CAS自动化配置查询执行完成。";
            this.StepTwoResult = StepTwoResultEnum.Success;
            this.IsNextStepEnabled = true;
            this.StartConfigQueryEnabled = true;
            this.ReviewResultEnabled = true;
            this.StopConfigQueryEnabled = false;
            isConfigQueryBusying = false;
        }

        /// <summary>
        /// Marks the given entry failed (state 2) with a stopped message, restores the idle button
        /// layout and reports step two as successfully stopped. It can run twice for one entry:
        /// once inside ExecuteConfigQuery and again at the isStop check that follows in
        /// HandleStartConfigQueryCommand. The second call applies the same settings again.
        /// </summary>
        private void stopConfigQuery(CASConfigQuery cq)
        {
            cq.ConfigQueryState = 2;
            cq.ConfigQueryResultDecription = string.Format("CAS配置查询已停止！");
            this.IsNextStepEnabled = true;
            this.StartConfigQueryEnabled = true;
            this.ReviewResultEnabled = true;
            this.StopConfigQueryEnabled = false;
            StepTwoOperateString = "停止CAS配置查询操作完成！";
            StepTwoResult = StepTwoResultEnum.Success;
            isConfigQueryBusying = false;
        }

        /// <summary>
        /// 由名称获取设备，配置查询使用
        /// </summary>
        /// <param name="compositeNamePara"></param>
        /// <returns></returns>
        private Device GetDeviceByCompositeName(string compositeNamePara)
        {
            // Finds the checked device whose CompositeName equals the trimmed name, and a blank
            // name gives null. When no device matches and tempDevice is set, tempDevice is
            // returned. Otherwise the result is null, and ExecuteConfigQuery's IsTempDevice access
            // then lands in its general catch.
            if (string.IsNullOrWhiteSpace(compositeNamePara))
            {
                return null;
            }

            Device curDevice = null;
            if (this.CheckedDevices != null)
            {
                curDevice =
                    this.CheckedDevices.Where(d => d.CompositeName.Equals(compositeNamePara.Trim())).FirstOrDefault();
            }
            if (curDevice == null && this.tempDevice != null)
            {
                    curDevice = this.tempDevice;
            }
           

            return curDevice;
        }
        
        /// <summary>
        /// 开启ftp
        /// </summary>
        public bool startFtp(string ip, string port)
        {
            // Prepares the FTP root FtpServerTemp and its CASConfigQuery subfolder under the start
            // path. It then starts the shared server on the local address that
            // CommonUtils.GetlocalIp chooses for the device address and port, and records Ip, Port
            // and FtpDirectory for ExecuteConfigQuery. The return value is the result of
            // StartServer.
            DirectoryInfo fdir = new DirectoryInfo(Constants.APP_START_PATH + @"\FtpServerTemp");
            if (!fdir.Exists)
            {
                fdir.Create();
            }

            DirectoryInfo slaverInfo = new DirectoryInfo(Constants.APP_START_PATH + @"\FtpServerTemp\CASConfigQuery");
            if (!slaverInfo.Exists)
            {
                slaverInfo.Create();
                // The script is copied only on the run that creates the subfolder; later runs find
                // the folder present and use whatever file it holds. The device fetches the file
                // as /CASConfigQuery/CAS-getConf.pyc because the server's root is FtpServerTemp.
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Resources\Python\CAS-getConf.pyc", Constants.APP_START_PATH + @"\FtpServerTemp\CASConfigQuery\CAS-getConf.pyc");
            }
            FtpDirectory = slaverInfo.ToString();
            CommonUtils commonUtils = new CommonUtils();
            Ip = commonUtils.GetlocalIp(Int32.Parse(port), ip);
            bool result = myserver.StartServer(commonUtils.GetlocalIp(Int32.Parse(port), ip), fdir.ToString());
            // The listen port is looked up under the same Ip whether or not StartServer succeeded,
            // so both log lines show the reported port.
            Port = myserver.GetListenPort(Ip).ToString();
            if (result)
            {
                Lgr.DebugFormat("CAS自动化配置查询:开启FTP成功!Ip:{0},Port:{1}", Ip, Port);
                return true;
                
            }
            else
            {
                Lgr.DebugFormat("CAS自动化配置查询:开启FTP失败!Ip:{0},Port:{1}", Ip, Port);
                return false;
            }
        }

        /// <summary>
        /// Stops the server for the address recorded by the most recent startFtp.
        /// </summary>
        public void stopFtp()
        {
            myserver.StopServer(Ip);
        }

        /// <summary>
        /// Runs an FTP get over the device's open FTP session. Success is judged only by the text
        /// "Transfer complete" appearing in the echo, so any other reply counts as a failure.
        /// </summary>
        public bool downloadPythonFile(NewDeviceCommunication communication)
        {
            String echo = communication.ExecCmd("get /CASConfigQuery/CAS-getConf.pyc CAS-getConf.pyc", 20);
            if (echo.Contains("Transfer complete"))
            {
                Lgr.DebugFormat("Python文件CAS-getConf.py下载成功!");
                return true;
            }
            else
            {
                return false;
            }
           
        }

        /// <summary>
        /// Uploads the device-side result file under the given name into /CASConfigQuery, which
        /// maps to FtpDirectory on this machine. Success is again judged by "Transfer complete" in
        /// the echo.
        /// </summary>
        public bool uploadXmlFile(NewDeviceCommunication communication, String xmlFtpPath)
        {
            var echo = communication.ExecCmd("put CAS-config-result.txt /CASConfigQuery/" + xmlFtpPath, 20);
            if (echo.Contains("Transfer complete"))
            {
                Lgr.DebugFormat("上传CAS-config-result.txt成功!");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the configuration query on one reachable device and advances GatherInfoProgress
        /// through fixed milestones: 5, 8, 14.8, 22.7, 25.5, then script output, 97 and 100. The
        /// order is resource lock, device login, FTP login to this machine, script download, FTP
        /// logout, chmod, script run until a finish marker, a second FTP login, upload, FTP logout,
        /// and removal of the device copies. A failure sets state 2, and success sets state 1 and
        /// txtPath. The finally block removes the device files, releases the resource and logs out.
        /// </summary>
        public void ExecuteConfigQuery(object objPara)
        {
            CASConfigQuery CASConfigQureyPara = (CASConfigQuery)objPara;
            NewDeviceCommunication communication = null;
            Device CurrentDevice = null;

            // A new owner key for this run's resource entry, released by DeleteResouce in the
            // finally block.
            object thread = new object();
            ResBase res = null;
            string errorTmsg = string.Empty;

            try
            {
                string retStatus = string.Format("设备:{0}开始资源互斥检查...", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                //支持与其他模块间互斥操作 资源检查
                res = new ResDevice(CASConfigQureyPara.TargetDevice, thread, ResUsageType.Loading,
                            string.Format("相同IP地址连接的设备{0}正在CAS自动化配置查询中！", CASConfigQureyPara.TargetDevice.CompositeName));

                string retMessage = string.Empty;
                // When another module holds the device, the entry fails with that holder's
                // message; the finally block still runs.
                if (!this._resService.TryAddRes(res, ref retMessage))
                {
                    Lgr.Info(retMessage);
                    CASConfigQureyPara.ConfigQueryState = 2;
                    errorTmsg = string.Format("设备:{0}自动化配置查询失败，原因:{1}", CASConfigQureyPara.TargetDevice.CompositeName, retMessage);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + errorTmsg;
                    AddMsgToDataTextBox(CASConfigQureyPara, errorTmsg);
                    return;
                }

                retStatus = string.Format("设备:{0}资源互斥检查成功。", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);

                //按照设备名称，选择相应的设备
                CurrentDevice = this.GetDeviceByCompositeName(CASConfigQureyPara.ConfigQueryDeviceName);

                //根据设备登录方式登录设备 
               
                if (CurrentDevice.IsTempDevice)
                {
                    Lgr.DebugFormat("vm==IsTempDevice:{0}", CurrentDevice.IsTempDevice);
                    if (tempDeviceVm == null)
                    {
                        tempDeviceVm = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<NewCasDeviceViewModel>();
                    }
                    communication = LoginCASDevice(tempDeviceVm);
                }
                else
                {
                    Lgr.DebugFormat("vm==else:{0}", "设备管理");
                    communication = LoginDevice(CurrentDevice);
                }

                
                              
                // communication is null when LoginDevice fails, whereas LoginCASDevice returns
                // null only after an exception.
                if (communication == null)
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    CASConfigQureyPara.ConfigQueryResultDecription = string.Format("登录设备:{0}失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    AddMsgToDataTextBox(CASConfigQureyPara, CASConfigQureyPara.ConfigQueryResultDecription);
                    Lgr.DebugFormat("登录设备失败！");
                    return;
                }


                CASConfigQureyPara.GatherInfoProgress = 5;
                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }
                Lgr.DebugFormat("登录设备成功！");


                retStatus = string.Format("设备:{0}正在登录FTP！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                // The device logs in to the local FTP server at the Ip and Port set by startFtp,
                // passed as one space-separated string.
                bool login_result = communication.loginFtp(this.Ip + " " + this.Port);
                Lgr.DebugFormat("第一次登陆FTP！ip:{0},prot:{1}", Ip, Port);

                CASConfigQureyPara.GatherInfoProgress = 8;
                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }

                // The stop check comes before the login result is examined, so a stop request
                // takes precedence over an FTP login failure.
                if (!login_result)
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + string.Format("设备:{0}登录FTP失败，请查看联机帮助！", CASConfigQureyPara.ConfigQueryDeviceName);
                    AddMsgToDataTextBox(CASConfigQureyPara, CASConfigQureyPara.ConfigQueryResultDecription);
                    Lgr.DebugFormat("登录FTP失败！");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }

                retStatus = string.Format("设备:{0}登录FTP成功！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                Lgr.DebugFormat("登录FTP成功！");


                CASConfigQureyPara.GatherInfoProgress = 14.8;


                retStatus = string.Format("设备:{0}正在下载Python脚本！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                //下载python文件
                if (downloadPythonFile(communication) == false)
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    retStatus = string.Format("设备:{0}下载Python文件失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    Lgr.DebugFormat("通过FTP发送Python文件失败！");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }

                // The FTP session is closed before chmod and the script run, and it is opened
                // again later for the upload.
                if (communication.logoutFtp() == false)
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    retStatus = string.Format("设备:{0}退出FTP失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    Lgr.DebugFormat("退出FTP失败！");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }
                Lgr.DebugFormat("退出FTP成功!");
                CASConfigQureyPara.GatherInfoProgress = 22.7;
                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }
                String echo = "";
                // The chmod echo is not checked; a failure here shows up only when the script run
                // does not print its success marker.
                communication.ExecCmd("chmod u+x CAS-getConf.pyc", 20);
                Lgr.DebugFormat("修改pyc文件执行权限！");
                CASConfigQureyPara.GatherInfoProgress = 25.5;
                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }





                retStatus = string.Format("设备:{0}正在执行Python脚本！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                // The script is started with an argument of 1, and the loop below keeps collecting
                // its output in ConfigQueryDetails until a finish marker appears.
                echo = communication.ExecCmd("python CAS-getConf.pyc", 1);
               CASConfigQureyPara.ConfigQueryDetails = CASConfigQureyPara.ConfigQueryDetails + "\n" + echo;
                // Keeps reading output chunks through SSHGetReceiveMsgForSecond(1) until the
                // latest chunk contains the failure marker, the success marker, or the prompt text
                // ~#.
                while (!(echo.Contains("ZALMETIX CAS-getConf failed") || echo.Contains("ZALMETIX CAS-getConf Successful") || echo.Contains("~#")))
                {
                    if (isStop)
                    {
                        // On a stop, sends byte 0x03, the ASCII code that terminals treat as
                        // Ctrl+C, twice half a second apart to interrupt the script, then returns;
                        // the finally block then removes the device files.
                        int ctrlC = 0x3;
                        byte[] bt = new byte[] { Convert.ToByte(ctrlC) };
                        ASCIIEncoding ascii = new ASCIIEncoding();

                        String s = ascii.GetString(bt);
                        communication.ExecCmd(s, 20);
                        System.Threading.Thread.Sleep(500);
                        communication.ExecCmd(s, 20); 
                        return;
                    }
                    echo = communication.SSHGetReceiveMsgForSecond(1);

                    String echoWithoutSuccessful = echo;
                    echoWithoutSuccessful = echoWithoutSuccessful.Replace("Successful", "");
                    // "Successful" is ten characters long, so removing every occurrence shortens
                    // the text by 10 per occurrence, and the integer division gives the count
                    // before it is widened to double. Each occurrence adds 1.5 to progress; for
                    // example, a chunk with 3 occurrences moves progress from 25.5 to 30. Progress
                    // is not capped here and is overwritten with 97 once the script succeeds.
                    double successfulCount = (echo.Length - echoWithoutSuccessful.Length) / 10;
                    CASConfigQureyPara.GatherInfoProgress += successfulCount * 1.5;

                    if (echo != "")
                    {
                        CASConfigQureyPara.ConfigQueryDetails += echo;
                    }
                }
                // Ending the loop on the ~# prompt alone, or on the failure marker, counts as a
                // script failure.
                if (!echo.Contains("ZALMETIX CAS-getConf Successful"))
                {
                    retStatus = string.Format("设备:{0}执行Python脚本失败,请确保CAS设备版本在3.0以上，或查看联机帮助。", CASConfigQureyPara.ConfigQueryDeviceName); ;
                    CASConfigQureyPara.ConfigQueryState = 2;
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }
                Lgr.DebugFormat("Python文件执行完毕{0}!", echo);

                retStatus = string.Format("设备:{0}执行Python脚本完成！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                // 97 replaces whatever value the script output had pushed progress to.
                CASConfigQureyPara.GatherInfoProgress = 97;

                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }



                retStatus = string.Format("设备:{0}正在获取XML结果文件！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                Lgr.DebugFormat("第二次登陆FTP！ip:{0},prot:{1}", Ip, Port);

                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }

                // The second FTP login uses the same address and port, so the server started by
                // startFtp must still be running.
                if (!communication.loginFtp(this.Ip + " " + this.Port))
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    retStatus = string.Format("设备:{0}登录FTP失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    Lgr.DebugFormat("第二次登录FTP失败!");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }
                // The result file is named after ConfigQueryDeviceName plus a second-resolution
                // timestamp, with a .txt extension. Its content is the XML that
                // ExportReportCommand parses and ReviewResultCommand shows as text.
                string fileName = CASConfigQureyPara.ConfigQueryDeviceName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                CASConfigQureyPara.ConfigQueryTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string xmlFtpPath = fileName;
                Lgr.DebugFormat("xml文件路径为{0}!", xmlFtpPath);
                if (isStop)
                {
                    stopConfigQuery(CASConfigQureyPara);
                    return;
                }
                if (!uploadXmlFile(communication, xmlFtpPath))
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    retStatus = string.Format("设备:{0}上传XML结果文件失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    Lgr.DebugFormat("上传XML结果文件失败！!");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }
                if (communication.logoutFtp() == false)
                {
                    CASConfigQureyPara.ConfigQueryState = 2;
                    retStatus = string.Format("设备:{0}退出FTP失败！", CASConfigQureyPara.ConfigQueryDeviceName);
                    CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                    AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                    Lgr.DebugFormat("退出FTP失败！");
                    CASConfigQureyPara.GatherInfoProgress = 0;
                    return;
                }
                Lgr.DebugFormat("退出FTP成功!");
                // The device-side copies are removed here on success, and again in the finally
                // block, which also covers failures after login.
                communication.ExecCmd("rm CAS-getConf.pyc", 20);
                communication.ExecCmd("rm CAS-config-result.txt", 20);
                CASConfigQureyPara.ConfigQueryState = 1;

                retStatus = string.Format("获取XML结果文件成功！", CASConfigQureyPara.ConfigQueryDeviceName);
                CASConfigQureyPara.ConfigQueryResultDecription = CASConfigQureyPara.ConfigQueryResultDecription + "\n" + retStatus;
                AddMsgToDataTextBox(CASConfigQureyPara, retStatus);
                // txtPath points to the file the device uploaded into FtpDirectory on this
                // machine; review and export read it from there.
                CASConfigQureyPara.txtPath = FtpDirectory + @"\" + fileName;
                Lgr.DebugFormat("xmlPath:{0}", CASConfigQureyPara.txtPath);
                Lgr.DebugFormat("GetCurrentDirectory():{0}", Directory.GetCurrentDirectory()+ @"\" +
                        CASConfigQureyPara.ConfigQueryDeviceName + "_" +
                        CASConfigQureyPara.ConfigQueryDeviceIp + "_" +
                        DateTime.Now.ToString("yyyyMMddHHmmss"));
                
                Lgr.DebugFormat("AppDomain():{0}", AppDomain.CurrentDomain.BaseDirectory + @"\" + "CASConfigQueryFtpServerTemp" + @"\" +
                        CASConfigQureyPara.ConfigQueryDeviceName + "_" +
                        CASConfigQureyPara.ConfigQueryDeviceIp + "_" +
                        DateTime.Now.ToString("yyyyMMddHHmmss"));

               // Progress 100 is the success signal that HandleStartConfigQueryCommand checks
               // before enabling save and open.
               CASConfigQureyPara.GatherInfoProgress = 100;
            }
            catch (EvleliaDeviceConnException hex)
            {
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hex.ErrorCode, hex.Reason)));

                CASConfigQureyPara.GatherInfoProgress = 0;
                CASConfigQureyPara.ConfigQueryState = 2;
                errorTmsg = "CAS自动化配置查询失败， 原因：CAS自动化配置查询过程中出现错误。";
                CASConfigQureyPara.ConfigQueryResultDecription = errorTmsg;

                AddMsgToDataTextBox(CASConfigQureyPara, errorTmsg);
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));

                CASConfigQureyPara.GatherInfoProgress = 0;
                CASConfigQureyPara.ConfigQueryState = 2;
                errorTmsg = "CAS自动化配置查询失败， 原因：CAS自动化配置查询过程中出现错误。";
                CASConfigQureyPara.ConfigQueryResultDecription = errorTmsg;
                AddMsgToDataTextBox(CASConfigQureyPara, errorTmsg);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);

                CASConfigQureyPara.GatherInfoProgress = 0;
                CASConfigQureyPara.ConfigQueryState = 2;
                errorTmsg = "CAS自动化配置查询失败， 原因：CAS自动化配置查询过程中出现错误。";
                // Unlike the two catches above, this one appends the error text to the description
                // instead of replacing it.
                CASConfigQureyPara.ConfigQueryResultDecription += errorTmsg;

                AddMsgToDataTextBox(CASConfigQureyPara, errorTmsg);

            }
            finally
            {
                if (communication != null)
                {
                    communication.ExecCmd("rm CAS-getConf.pyc", 20);
                    communication.ExecCmd("rm CAS-config-result.txt", 20);
                }
                // A stop request always ends with the stopped message and state 2, overriding any
                // earlier outcome of this call, including success when the stop arrives after the
                // upload.
                if (this.isStop) 
                {
                    errorTmsg = "CAS配置查询已停止!";
                    CASConfigQureyPara.ConfigQueryResultDecription = errorTmsg;
                    AddMsgToDataTextBox(CASConfigQureyPara, errorTmsg);
                    CASConfigQureyPara.ConfigQueryState = 2;

                }

                //资源解除
                DeleteResouce(thread);

                // Logout is the last step, after the device files have been removed and the
                // resource released.
                if (communication != null)
                {
                    communication.Logout();
                }
            }
        }

        
       

        /// <summary>
        /// Releases the resource held under the given key; a null key is ignored.
        /// </summary>
        private void DeleteResouce(object resId)
        {
            if (resId != null)
            {
                this._resService.DeleteRes(resId);
            }
        }

        /// <summary>
        /// Guard for callers outside this class: while any instance's work is busy it shows a
        /// notice and returns false, otherwise it returns true.
        /// </summary>
        public bool GetAutoConfigureStatus()
        {
            if (isConfigQueryBusying)
            {
                _notifyService.ShowInfo("CAS自动化配置查询进行中，请待当前任务结束再选择设备", "通知");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks step one successful for the current CheckedDevices and names in the same way the
        /// device-selection command does. CheckedDevices must be non-null, because its count goes
        /// into the summary.
        /// </summary>
        public void UpdateStepOneResult()
        {
            this.IsNextStepEnabled = true;
            StepOneResult = StepResultEnum.Success;
            StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + this.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
            StepOneSummaryToolTip = this.CheckedDevChildrenCompositeNames;
        }
        #endregion 执行体
    }
}
