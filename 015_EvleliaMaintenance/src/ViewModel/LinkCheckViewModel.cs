/*
 * Drives the multi-step link flow-statistics check page through bindable state for its three
 * steps. Step one validates the address input and selects a device, step two configures and runs
 * the check, and step three shows the results. The constructor stores the injected services, fills
 * the fixed probe-source and monitor list, and registers a messenger handler that drops the tips
 * window reference. StepOneSelectDeviceCommand first checks the busy flags, then validates IP, MAC
 * or custom ACL input depending on SourceAddressStr, and confirms any replacement of an already
 * added device. After the selection popup it resets the step and result state and passes the
 * chosen device to ExecuteOneStep on a new thread. Every bindable property goes through MVVM
 * Light's Set or RaisePropertyChanged, so the view follows these state changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;
using System.Windows.Forms;
using Window = System.Windows.Window;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using TipsView = Evlelia.Common.Modules.DeviceManage.View.TipsView;
using System.Windows.Threading;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Microsoft.Scripting;
using IronPython.Hosting;
using Evlelia.Maintenance.Service.Interface;
using log4net;
using Evlelia.Maintenance.Model.DevSelectTree;
using Microsoft.Scripting.Hosting;
using Evlelia.Common.Model.DbMap;
using System.Net.NetworkInformation;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.View;
using ICON = System.Windows.MessageBoxImage;
using Newtonsoft.Json;
using Aspose.Words;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region private
        private INotifyService _notifyService;//: 调用service ,用在弹出信息框，需要引用Microsoft.Practices.ServiceLocation
        /// <summary>
        /// These three service references are static, so all instances share them, and each new
        /// instance's constructor overwrites the values stored by the previous one.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private static IAnalysisEchoService _analysisEcoService;
        private static IPreContionService _iprPreContionService;
        private InitPythonRuntime.InitRuntime pythonRuntime;
        private IResService _resService;
        private bool _isDeviceExit;
        /// <summary>
        /// The service locator is resolved in the field initializer, which runs before the
        /// constructor body, so the locator must already be configured when this view model is
        /// created. This reference is separate from the injected _notifyService, which the commands
        /// below use.
        /// </summary>
        private INotifyService MessageService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INotifyService>();
        /// <summary>
        /// When step one replaces an already added device, this object's EnterPortProtocolStr and
        /// ExitPortProtocolStr are reset to "无".
        /// </summary>
        private DeviceDataList devicedataList = new DeviceDataList();
        private object devAPResId = null;
        private Thread thread = null;
        public long _editDeviceId = 0;
        /// <summary>
        /// These are busy flags for the later stages. The step-one command will not open device
        /// selection while any of them, or isSelectDevice, is true, and it reports the first one it
        /// finds in declaration order.
        /// </summary>
        private bool isExecuteNextStep = false;
        private bool isExecuteCheckFlow = false;
        private bool isExecuteStopFlow = false;
        private bool isExecuteCheckResult = false;
        private bool isSelectDevice = false;
        /// <summary>
        /// Holds the single open tips window. TipsCommand reuses it instead of opening a second
        /// window, and the messenger handler registered in the constructor sets it back to null.
        /// </summary>
        private TipsView tipsV;
        private ObservableCollection<LinkCheckDevice> _linkCheckDeviceList;
        private LinkCheckDevice _linkCheckDevice;
        private string _testString;
        private string tempReportPath = string.Empty;
        private NewTempDeviceViewModel tempDevVM = new NewTempDeviceViewModel(null,null,null);//: 用于检测故障点建立临时设备
        private Util.CommandUtil util = new Util.CommandUtil();
        /// <summary>
        /// These hold the positive and negative flow statistics rows shown in the result area. Both
        /// are cleared whenever a device is picked in step one, so no rows from an earlier run
        /// remain.
        /// </summary>
        private ObservableCollection<FlowStatisticsDisplay> _flowStatisticsDisplaysPositive = new ObservableCollection<FlowStatisticsDisplay>();
        private ObservableCollection<FlowStatisticsDisplay> _flowStatisticsDisplaysNegative = new ObservableCollection<FlowStatisticsDisplay>();

        private List<InterfaceBriefPortItem> m_interfaceBriefPortList = null;
        private int[] m_aclNumber;
        private bool _isPageEnable = true;
        private bool _dataGridIsEnabled = true;
        private Device _selectedDevice = null;
        private bool _isStartLink = false;
        private bool _isExportEnable = false;
        private bool _isStopLink = false;
        private bool _isNextEnable = false;
        private bool _isCheckResult = false;
        /// <summary>
        /// In the initial layout, step one and the precondition step are enabled, step one is
        /// expanded, and steps two and three are disabled and collapsed. A failed input check or a
        /// new device selection in step one returns steps two and three to this disabled state.
        /// </summary>
        private bool _stepOneEnabled = true;
        private bool _stepPreconditonEnabled = true;
        private bool _stepTwoEnabled = false;
        private bool _shallExpandStepTwo = false;
        private bool _stepThreeEnabled = false;
        private bool _shallExpandStepThree = false;
        private bool _shallExpandStepOne = true;
        /// <summary>
        /// The step-one command compares SourceAddressStr with this exact initial text to choose IP
        /// validation and with "源MAC地址：" to choose MAC validation. Any other text is treated as
        /// custom ACL mode, so changing these label strings changes which inputs are validated.
        /// </summary>
        private string _sourceAddressStr = "源IP地址：";
        private string _destinationAddressStr = "目的IP地址：";
        private string _startTiming = "";
        private string _stopTiming = "";
        private Visibility _stopTimeVisibility = Visibility.Collapsed;
        private Visibility _startTimeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Visibility fields without an initializer start at Visible, the enum's zero value. The
        /// MAC, custom ACL, notice, device and ACL fields below start Collapsed, so by default the
        /// IP input box is the one shown, which matches the IP label above.
        /// </summary>
        private Visibility _selMQCEnterTextBlock;
        private Visibility _selMQCExitTextBlock;
        private Visibility _selMQCEnterListView;
        private Visibility _selMQCExitListView;
        private Visibility _ipInputTextBoxIsVisible;
        private Visibility _macInputTextBoxIsVisible = Visibility.Collapsed;
        private Visibility _customACLIsVisible = Visibility.Collapsed;
        private Visibility _noticeTextBoxIsVisible = Visibility.Collapsed;
        private Visibility _linkCheckDeviceIsVisible = Visibility.Collapsed;
        private Visibility _aclIsVisible = Visibility.Collapsed;
        private bool _isSelDevBtnEnable = true;
        private string _dataSourceType;

        private RelayCommand _tipsCommand;
        private RelayCommand _stepOneSelectDeviceCommand;
        private RelayCommand _nextStepCommand;

        private string _stepOneSuccessString = string.Empty;
        private string _stepOneRunString = string.Empty;
        private string _stepOneFailString = string.Empty;
        private string _stepTwoSuccessString = string.Empty;
        private string _stepTwoRunString = string.Empty;
        private string _stepTwoFailString = string.Empty;
        private string _stepThreeSuccessString = string.Empty;
        private string _stepThreeRunString = string.Empty;
        private string _stepThreeFailString = string.Empty;
        private StepFlowStatisticsEnum _stepOneResult;
        private StepFlowStatisticsEnum _stepTwoResult;
        private StepFlowStatisticsEnum _stepThreeResult;
        private RelayCommand _stepOneCreateTempDeviceCommand;

        /// <summary>
        /// These are the source and destination IPv4 octets, one per text box. Step one trims each
        /// octet and joins them with dots before matching the pattern, so an empty box yields
        /// something like "10..1.1", which fails validation.
        /// </summary>
        private string _sourceIP1 = string.Empty;
        private string _sourceIP2 = string.Empty;
        private string _sourceIP3 = string.Empty;
        private string _sourceIP4 = string.Empty;
        private string _dest1 = string.Empty;
        private string _dest2 = string.Empty;
        private string _dest3 = string.Empty;
        private string _dest4 = string.Empty;
        /// <summary>
        /// Step one validates these MAC inputs only in MAC mode, where both must use the hyphenated
        /// xxxx-xxxx-xxxx hex form.
        /// </summary>
        private string _sourceMacIP = string.Empty;
        private string _destMacIP = string.Empty;
        /// <summary>
        /// These are the custom ACL numbers M and N. In ACL mode both must be non-blank strings of
        /// digits, and they must not be equal as strings.
        /// </summary>
        private string _customACLM = string.Empty;
        private string _customACLN = string.Empty;

        private string _descResultPositive = string.Empty;
        private string _descResultNegative = string.Empty;
        #region 咨询端口协议报文队列
        private ObservableCollection<PortNumbersData> _portProtocolEnterList;
        private ObservableCollection<PortNumbersData> _portProtocolExitList;

        private RelayCommand _enterCheckedCommand;
        private RelayCommand _enterUnCheckedCommand;

        #endregion

        #region 更换流统链路监测设备
        private ObservableCollection<SelReplaceMQCItem> _selReplaceEnterMQCList;
        private ObservableCollection<SelReplaceMQCItem> _selReplaceExitMQCList;
        private ObservableCollection<PortNumbersData> _replaceMQCList;
        private RelayCommand<int> _selectionChangedCommand;
        #endregion

        private string _stepFlowCheckDetails = string.Empty;
        private RelayCommand _startCommand;
        private RelayCommand _chectResultDisplayCommand;
        private RelayCommand _stopCommand;
        private RelayCommand _exportReportCommand;
        private RelayCommand<DeviceDataList> _deleteDeviceCommand;
        private RelayCommand<DeviceDataList> _shiftUpDeviceCommand;
        private RelayCommand<DeviceDataList> _shiftDownDeviceCommand;
        private RelayCommand<DeviceDataList> _editDeviceCommand;
        private RelayCommand<DeviceDataList> _selEnterPortProtocolCommand;
        private RelayCommand<DeviceDataList> _selExitPortProtocolCommand;
        private RelayCommand _minimizeCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _closeCommand;
        private CloseWindowEventHandler _closeWindowEvent;
        /// <summary>
        /// This backs the list of devices added for checking. Step one treats a non-empty list as
        /// an existing device and asks the user before replacing it.
        /// </summary>
        private ObservableCollection<DeviceDataList> _listBoxDataList = new ObservableCollection<DeviceDataList>();
        private DeviceDataList dvlist = new DeviceDataList();
        #endregion

        #region 构造函数
        /// <summary>
        /// Only stores the injected services, builds the fixed device list shown on the page and
        /// subscribes to TipsView messages. No device is selected and nothing runs until
        /// StepOneSelectDeviceCommand executes.
        /// </summary>
        public LinkCheckViewModel(INotifyService notifyService, IPreContionService preContionService, IResService resService, IUserRecordService userRecordService, IAnalysisEchoService analysisEcoService)
        {
            _notifyService = notifyService;
            _resService = resService;
            _userRecordService = userRecordService;
            _analysisEcoService = analysisEcoService;
            _iprPreContionService = preContionService;

            LinkCheckDeviceList = new ObservableCollection<LinkCheckDevice>();

            // The first entry is the probe source and is the only one with IsFirstStep set to
            // true. The five entries after it are monitoring devices, added in the order they are
            // displayed.
            LinkCheckDevice probeSource = new LinkCheckDevice();
            probeSource.ContentString = "探测源";
            probeSource.IsFirstStep = true;
            LinkCheckDeviceList.Add(probeSource);

            LinkCheckDevice monitorDevice1 = new LinkCheckDevice();
            monitorDevice1.ContentString = "监控设备1";
            monitorDevice1.IsFirstStep = false;
            LinkCheckDeviceList.Add(monitorDevice1);

            LinkCheckDevice monitorDevice2 = new LinkCheckDevice();
            monitorDevice2.ContentString = "监控设备2";
            monitorDevice2.IsFirstStep = false;
            LinkCheckDeviceList.Add(monitorDevice2);

            LinkCheckDevice monitorDevice3 = new LinkCheckDevice();
            monitorDevice3.ContentString = "监控设备3";
            monitorDevice3.IsFirstStep = false;
            LinkCheckDeviceList.Add(monitorDevice3);

            LinkCheckDevice monitorDevice5 = new LinkCheckDevice();
            monitorDevice5.ContentString = "监控设备5";
            monitorDevice5.IsFirstStep = false;
            LinkCheckDeviceList.Add(monitorDevice5);

            LinkCheckDevice monitorDevice6 = new LinkCheckDevice();
            monitorDevice6.ContentString = "监控设备6";
            monitorDevice6.IsFirstStep = false;
            LinkCheckDeviceList.Add(monitorDevice6);

            // LinkCheckDevice and TestString are standalone values, not entries of
            // LinkCheckDeviceList, so changing them does not affect the list above.
            LinkCheckDevice = new LinkCheckDevice();
            LinkCheckDevice.ContentString = "aaaaa";
            TestString = "Test";

            //小技巧窗口关闭后释放引用
            Messenger.Default.Register<TipsView>(this, view =>
            {
                // The reference is cleared only when the message carries this same window
                // instance, so a message about another TipsView leaves the current window
                // reachable for TipsCommand.
                if (tipsV == view)
                {
                    tipsV = null;
                }
            });
        }
        #endregion

        #region 公开属性

        /// <summary>
        /// This is a plain auto-property with no change notification, so bindings do not see a
        /// later reassignment.
        /// </summary>
        public Window Win//: 取页面所有控件
        {
            get;
            set;
        }


        public ObservableCollection<LinkCheckDevice> LinkCheckDeviceList
        {
            get { return _linkCheckDeviceList; }
            set
            {
                // MVVM Light's Set stores the value and raises PropertyChanged only when it
                // differs from the current one, so assigning the same collection again notifies
                // nothing. The same holds for every Set-based property below.
                Set(() => LinkCheckDeviceList, ref _linkCheckDeviceList, value);  //UI与value绑定
            }
        }

        public LinkCheckDevice LinkCheckDevice
        {
            get { return _linkCheckDevice; }
            set
            {
                Set(() => LinkCheckDevice, ref _linkCheckDevice, value);  //UI与value 绑定
            }

        }

        //静止状态流量统计概况
        public ObservableCollection<FlowStatisticsDisplay> FlowStatisticsDisplaysPositive
        {
            get
            {
                return _flowStatisticsDisplaysPositive;
            }
            set
            {
                Set(() => FlowStatisticsDisplaysPositive, ref _flowStatisticsDisplaysPositive, value);
            }
        }

        //运行状态流量统计概况
        public ObservableCollection<FlowStatisticsDisplay> FlowStatisticsDisplaysNegative
        {
            get
            {
                return _flowStatisticsDisplaysNegative;
            }
            set
            {
                Set(() => FlowStatisticsDisplaysNegative, ref _flowStatisticsDisplaysNegative, value);
            }
        }

        public string TestString
        {
            get { return _testString; }
            set
            {
                Set(() => TestString, ref _testString, value);
            }
        }

        /// <summary>
        /// Bindings can read this but not write it, and the setter skips notification when the same
        /// reference is assigned. Step one passes it to the selection popup as the preselected
        /// device and shows "请选择" as the title while it is null.
        /// </summary>
        public Device SelectedDevice
        {
            get { return _selectedDevice; }
            private set
            {
                if (_selectedDevice == value)
                {
                    return;
                }
                _selectedDevice = value;
                RaisePropertyChanged(() => SelectedDevice);
            }
        }

        public bool IsPageEnable
        {
            get { return _isPageEnable; }
            set
            {
                Set(() => IsPageEnable, ref _isPageEnable, value);
            }
        }

        public bool DataGridIsEnabled
        {
            get { return _dataGridIsEnabled; }
            set
            {
                Set(() => DataGridIsEnabled, ref _dataGridIsEnabled, value);
            }
        }

        /// <summary>
        /// Step one clears IsStartLink, IsStopLink, IsNextEnable and IsCheckResult together
        /// whenever its input check fails or a new device is chosen.
        /// </summary>
        public bool IsStartLink
        {
            get { return _isStartLink; }
            set
            {
                Set(() => IsStartLink, ref _isStartLink, value);
            }
        }

        public bool IsExportEnable
        {
            get { return _isExportEnable; }
            set
            {
                Set(() => IsExportEnable, ref _isExportEnable, value);
            }
        }

        public bool IsStopLink
        {
            get { return _isStopLink; }
            set
            {
                Set(() => IsStopLink, ref _isStopLink, value);
            }
        }

        public bool IsNextEnable
        {
            get { return _isNextEnable; }
            set
            {
                Set(() => IsNextEnable, ref _isNextEnable, value);
            }
        }

        public bool IsCheckResult
        {
            get { return _isCheckResult; }
            set
            {
                Set(() => IsCheckResult, ref _isCheckResult, value);
            }
        }

        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set
            {
                Set(() => StepOneEnabled, ref _stepOneEnabled, value);
            }
        }

        /// <summary>
        /// Step one turns this off when a device selection is confirmed. Its exception handlers
        /// turn it back on if that path throws.
        /// </summary>
        public bool StepPreconditonEnabled
        {
            get { return _stepPreconditonEnabled; }
            set
            {
                Set(() => StepPreconditonEnabled, ref _stepPreconditonEnabled, value);
            }
        }

        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set
            {
                Set(() => StepTwoEnabled, ref _stepTwoEnabled, value);
            }
        }

        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set
            {
                Set(() => ShallExpandStepTwo, ref _shallExpandStepTwo, value);
            }
        }

        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set
            {
                Set(() => ShallExpandStepOne, ref _shallExpandStepOne, value);
            }
        }

        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set
            {
                Set(() => StepThreeEnabled, ref _stepThreeEnabled, value);
            }
        }

        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set
            {
                Set(() => ShallExpandStepThree, ref _shallExpandStepThree, value);
            }
        }

        public string SourceAddressStr
        {
            get { return _sourceAddressStr; }
            set
            {
                Set(() => SourceAddressStr, ref _sourceAddressStr, value);
            }
        }

        public string DestinationAddressStr
        {
            get { return _destinationAddressStr; }
            set
            {
                Set(() => DestinationAddressStr, ref _destinationAddressStr, value);
            }
        }

        public string StartTiming
        {
            get { return _startTiming; }
            set
            {
                Set(() => StartTiming, ref _startTiming, value);
            }
        }

        public string StopTiming
        {
            get { return _stopTiming; }
            set
            {
                Set(() => StopTiming, ref _stopTiming, value);
            }
        }

        public Visibility SelMQCEnterTextBlock
        {
            get { return _selMQCEnterTextBlock; }
            set
            {
                Set(() => SelMQCEnterTextBlock, ref _selMQCEnterTextBlock, value);
            }
        }

        public Visibility SelMQCExitTextBlock
        {
            get { return _selMQCExitTextBlock; }
            set
            {
                Set(() => SelMQCExitTextBlock, ref _selMQCExitTextBlock, value);
            }
        }

        public Visibility SelMQCEnterListView
        {
            get { return _selMQCEnterListView; }
            set
            {
                Set(() => SelMQCEnterListView, ref _selMQCEnterListView, value);
            }
        }

        public Visibility SelMQCExitListView
        {
            get { return _selMQCExitListView; }
            set
            {
                Set(() => SelMQCExitListView, ref _selMQCExitListView, value);
            }
        }

        public Visibility StopTimeVisibility
        {
            get { return _stopTimeVisibility; }
            set
            {
                Set(() => StopTimeVisibility, ref _stopTimeVisibility, value);
            }
        }

        public Visibility StartTimeVisibility
        {
            get { return _startTimeVisibility; }
            set
            {
                Set(() => StartTimeVisibility, ref _startTimeVisibility, value);
            }
        }

        public Visibility IpInputTextBoxIsVisible
        {
            get { return _ipInputTextBoxIsVisible; }
            set
            {
                Set(() => IpInputTextBoxIsVisible, ref _ipInputTextBoxIsVisible, value);
            }
        }

        public Visibility MacInputTextBoxIsVisible
        {
            get { return _macInputTextBoxIsVisible; }
            set
            {
                Set(() => MacInputTextBoxIsVisible, ref _macInputTextBoxIsVisible, value);
            }
        }

        public Visibility CustomACLIsVisible
        {
            get { return _customACLIsVisible; }
            set
            {
                Set(() => CustomACLIsVisible, ref _customACLIsVisible, value);
            }
        }

        public Visibility NoticeTextBoxIsVisible
        {
            get { return _noticeTextBoxIsVisible; }
            set
            {
                Set(() => NoticeTextBoxIsVisible, ref _noticeTextBoxIsVisible, value);
            }
        }

        public Visibility LinkCheckDeviceIsVisble
        {
            get { return _linkCheckDeviceIsVisible; }
            set
            {
                Set(() => LinkCheckDeviceIsVisble, ref _linkCheckDeviceIsVisible, value);
            }
        }

        public Visibility AclIsVisible
        {
            get { return _aclIsVisible; }
            set
            {
                Set(() => AclIsVisible, ref _aclIsVisible, value);
            }
        }

        public bool IsSelDevBtnEnable
        {
            get { return _isSelDevBtnEnable; }
            set
            {
                Set(() => IsSelDevBtnEnable, ref _isSelDevBtnEnable, value);
            }
        }

        public string DataSourceType
        {
            get { return _dataSourceType; }
            set
            {
                Set(() => DataSourceType, ref _dataSourceType, value);
            }
        }
        #endregion

        #region Command

        #region TipsCommand
        /// <summary>
        /// 小技巧
        /// </summary>
        public RelayCommand TipsCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding gets the
                // same command instance.
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(() =>
                {
                    // A new non-modal tips window with its own view model is opened only when none
                    // is open. Otherwise the existing window is restored from minimized and
                    // brought to the front.
                    if (tipsV == null)
                    {
                        tipsV = new TipsView();
                        TipsViewModel vm = new TipsViewModel("链路流统检测小技巧");
                        vm.InitParams(SetTipsList(), "Evlelia.Maintenance.dll");
                        tipsV.DataContext = vm;
                        tipsV.Show();
                    }
                    else
                    {
                        tipsV.WindowState = WindowState.Normal;
                        tipsV.Activate();
                    }
                }));
            }
        }
        #endregion

        #region StepOneSelectDeviceCommand
        /// <summary>
        /// 第一步选择设备
        /// </summary>
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                // Cached the same way as TipsCommand. The whole body runs inside try so that
                // service or popup failures become error dialogs instead of escaping the command.
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The busy checks run first and in this order. The first one that is true
                        // shows its notice and ends the command without touching any input or step
                        // state.
                        if (isSelectDevice == true)
                        {
                            _notifyService.ShowInfo("正在选择设备中!", "通知");
                            return;
                        }
                        if (isExecuteNextStep == true)
                        {
                            _notifyService.ShowInfo("正在获取前置条件!", "通知");
                            return;
                        }
                        if (isExecuteCheckFlow == true)
                        {
                            _notifyService.ShowInfo("正在流统检测配置!", "通知");
                            return;
                        }
                        if (isExecuteStopFlow == true)
                        {
                            _notifyService.ShowInfo("正在停止流统检测!", "通知");
                            return;
                        }
                        if (isExecuteCheckResult == true)
                        {
                            _notifyService.ShowInfo("正在查看结果!", "通知");
                            return;
                        }
                        #region 检查input

                        // The mode is chosen by the label text: the exact IP label selects this
                        // branch, the exact MAC label selects the next one, and anything else
                        // falls through to custom ACL validation.
                        if ("源IP地址：".Equals(SourceAddressStr))//ip
                        {
                            string SourceIp = String.Join(".", SourceIP1.Trim(), SourceIP2.Trim(), SourceIP3.Trim(), SourceIP4.Trim());
                            string DestIp = String.Join(".", DestIP1.Trim(), DestIP2.Trim(), DestIP3.Trim(), DestIP4.Trim());
                            string pattern = @"^(((\d{1,2})|(1\d{2})|(2[0-4]\d)|(25[0-5]))\.){3}((\d{1,2})|(1\d{2})|(2[0-4]\d)|(25[0-5]))$";
                            if (!Regex.IsMatch(SourceIp, pattern) || !Regex.IsMatch(DestIp, pattern))
                            {
                                // On invalid input, step one is marked failed with a message, and
                                // steps two and three plus all action buttons are disabled, so no
                                // later step can continue with the rejected addresses.
                                StepOneResult = StepFlowStatisticsEnum.Fail;
                                StepOneFailString = "IP地址不能为空或者格式不正确";
                                StepTwoEnabled = false;
                                ShallExpandStepTwo = false;
                                StepThreeEnabled = false;
                                ShallExpandStepThree = false;
                                IsNextEnable = false;
                                IsStartLink = false;
                                IsStopLink = false;
                                IsCheckResult = false;

                                return;
                            }
                            // Valid input only clears an earlier failure mark. The device list and
                            // later steps stay unchanged until a device is confirmed below.
                            StepOneResult = StepFlowStatisticsEnum.Default;
                            StepOneFailString = string.Empty;
                        }
                        else if ("源MAC地址：".Equals(SourceAddressStr))//mac
                        {
                            // This requires three groups of four hex digits joined by hyphens, in
                            // either letter case. For example, "00e0-FC12-3456" matches, while
                            // colon-separated or six-group forms fail.
                            string pattern = @"^([0-9a-fA-F]{4}-){2}[0-9a-fA-F]{4}$";
                            if (!Regex.IsMatch(DestMacIP, pattern) || !Regex.IsMatch(SourceMacIP, pattern))
                            {
                                StepOneResult = StepFlowStatisticsEnum.Fail;
                                StepOneFailString = "MAC地址不能为空或者格式不正确(格式为ffff-ffff-ffff)";
                                StepTwoEnabled = false;
                                ShallExpandStepTwo = false;
                                StepThreeEnabled = false;
                                ShallExpandStepThree = false;
                                IsNextEnable = false;
                                IsStartLink = false;
                                IsStopLink = false;
                                IsCheckResult = false;
                                return;
                            }
                            StepOneResult = StepFlowStatisticsEnum.Default;
                            StepOneFailString = string.Empty;
                        }
                        else//自定义ACL
                        {
                            // Blank or whitespace-only M or N fails here before the format check,
                            // so the second check only ever sees non-blank strings.
                            if (String.IsNullOrWhiteSpace(CustomACLM) || String.IsNullOrWhiteSpace(CustomACLN))
                            {
                                StepOneResult = StepFlowStatisticsEnum.Fail;
                                StepOneFailString = "自定义ACL的M,N不能为空";
                                StepTwoEnabled = false;
                                ShallExpandStepTwo = false;
                                StepThreeEnabled = false;
                                ShallExpandStepThree = false;
                                IsNextEnable = false;
                                IsStartLink = false;
                                IsStopLink = false;
                                IsCheckResult = false;
                                return;
                            }
                            // Both values must be all digits and must differ. For example, M
                            // "3000" with N "3001" passes, M "3000" with N "3000" fails, and
                            // "30a0" fails the digit pattern.
                            if (!(Regex.IsMatch(CustomACLM, @"^\d+$")) || !(Regex.IsMatch(CustomACLN, @"^\d+$")) || CustomACLM.Equals(CustomACLN))
                            {
                                StepOneResult = StepFlowStatisticsEnum.Fail;
                                StepOneFailString = "自定义ACL的M,N格式不为数字或者M,N的值不能相等";
                                StepTwoEnabled = false;
                                ShallExpandStepTwo = false;
                                StepThreeEnabled = false;
                                ShallExpandStepThree = false;
                                IsNextEnable = false;
                                IsStartLink = false;
                                IsStopLink = false;
                                IsCheckResult = false;
                                return;
                            }
                            StepOneResult = StepFlowStatisticsEnum.Default;
                            StepOneFailString = string.Empty;
                        }

                        #endregion

                        #region 选择设备目录
                        // By this point the input is valid. This flag records whether the
                        // confirmed selection replaces the single existing device or adds the
                        // first one.
                        bool isReplaceDevice = false;//true为替换; false为新增
                        // If a device is already listed, the user must confirm replacing it.
                        // Declining ends the command with the list and all step state unchanged.
                        if (ListBoxDataList.Count > 0)
                        {
                            string dispalyMessage = String.Format("目前已添加一台设备,是否替换原有设备？");
                            if (_notifyService.ShowConfirm(dispalyMessage, "请确认"))
                            {
                                isReplaceDevice = true;
                            }
                            else
                            {
                                return;
                            }
                        }


                        // The popup receives a title and the current SelectedDevice as its
                        // preselection, and "请重新选择" is used when a device was chosen before.
                        SelectDeviceView wd = new SelectDeviceView();
                        SelectDeviceViewModel dom = wd.DataContext as SelectDeviceViewModel;
                        dom.InitParam(wd, SelectedDevice == null ? "请选择" : "请重新选择", SelectedDevice);
                        // Everything below runs only when ShowPopupEx returns true. Otherwise the
                        // command ends without any change.
                        if (_notifyService.ShowPopupEx(wd))
                        {
                            if (isReplaceDevice == true)
                            {
                                // InitFlash receives the current count and the first entry before
                                // Clear runs, because the entry can no longer be read from the
                                // list afterwards.
                                devicedataList.ExitPortProtocolStr = "无";
                                devicedataList.EnterPortProtocolStr = "无";
                                int currIdx = ListBoxDataList.Count;
                                InitFlash(currIdx, "delete", ListBoxDataList[0]);
                                ListBoxDataList.Clear();//: 删除原来的，ListBoxDataList保存的原来设备的信息
                            }
                            // Results, descriptions, timings and timing labels from any earlier
                            // run are wiped so that the new device starts with an empty result
                            // area.
                            FlowStatisticsDisplaysPositive.Clear();
                            FlowStatisticsDisplaysNegative.Clear();
                            StepFlowCheckDetails = "";
                            DescResultPositive = "";
                            DescResultNegative = "";
                            StopTiming = "";
                            StartTiming = "";
                            StopTimeVisibility = Visibility.Collapsed;
                            StartTimeVisibility = Visibility.Collapsed;

                            // All later steps and buttons are disabled, and the precondition step
                            // is locked while the selected device is processed on the new thread.
                            StepTwoEnabled = false;
                            IsStartLink = false;
                            ShallExpandStepTwo = false;
                            StepThreeEnabled = false;
                            ShallExpandStepThree = false;
                            IsNextEnable = false;
                            IsStopLink = false;
                            IsCheckResult = false;
                            StepPreconditonEnabled = false;

                            // All three step results are reset to Default, which clears any Fail
                            // mark left from an earlier run.
                            StepOneResult = StepFlowStatisticsEnum.Default;
                            StepTwoResult = StepFlowStatisticsEnum.Default;
                            StepThreeResult = StepFlowStatisticsEnum.Default;


                            // ExecuteOneStep runs on a new thread so the popup-driven UI thread is
                            // not blocked. Exceptions it raises occur on that thread and do not
                            // reach the catch blocks of this command.
                            Thread thread = new Thread(new ParameterizedThreadStart(ExecuteOneStep));
                            thread.Priority = System.Threading.ThreadPriority.Normal;
                            // The device chosen in the popup is passed as the thread's object
                            // argument. SelectedDevice itself is not assigned in this command.
                            thread.Start(dom.SelectedDevice);//: 抓取当前选择的设备
                        }
                        #endregion
                    }
                    catch (EvleliaException he)
                    {
                        // The precondition step is re-enabled so the user can retry. The
                        // exception's error code is mapped to a localized message before it is
                        // shown.
                        StepPreconditonEnabled = true;
                        Lgr.Error(he);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(he.ErrorCode),"错误");
                    }
                    catch (Exception ex)
                    {
                        // Any other failure also re-enables the precondition step, gets logged and
                        // shows the raw exception message.
                        StepPreconditonEnabled = true;
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message,"错误");
                    }
                }));
            }
        }
        #endregion
        #endregion
    }
}
