/*
 * Runs a two-step CAS inspection. First, the chosen devices become CASInspection rows, and a login
 * to each is tried once. Then each reachable row is inspected in turn, and its result file becomes
 * a report. Both long steps run on background threads. Around their work they set the busy flag
 * and the Next/Start/Stop enable flags. The same CASInspection objects carry state from step to
 * step: the link state decides whether Inspect logs in at all, and xmlPath feeds both the report
 * and the item list. isStop links the Stop command to the running loop and to the service call.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// CAS automatic inspection's steps: choose CAS hosts, check that each can be logged in to,
    /// inspect each through ICASInspectionService (xmlPath), show its check items and write its
    /// HTML report (htmlPath, which CASInspection opens and saves). Login, result items and the
    /// report table are the CAS configuration check's own (CASAutomaticConfigurationQueryViewModel).
    /// </summary>
    public partial class CASAutomaticInspectionViewModel
    {
        /// <summary>
        /// Inspection failures are logged here before the host is marked failed.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CASAutomaticInspectionViewModel));

        /// <summary>
        /// Cleared when a run starts and set by StopInspectionCommand. It is read between hosts and
        /// polled through the callback handed to the inspection service.
        /// </summary>
        private bool isStop;

        /// <summary>
        /// Holds one row per chosen device and is rebuilt by StepOneNextCommand. The background
        /// loop adds rows through the dispatcher instead of changing this bound collection from its
        /// own thread.
        /// </summary>
        private ObservableCollection<CASInspection> _casInspectionList = new ObservableCollection<CASInspection>();
        public ObservableCollection<CASInspection> CASInspectionList
        {
            get { return _casInspectionList; }
            set { Set(() => CASInspectionList, ref _casInspectionList, value); }
        }

        private CASInspection _selectedInspection;
        /// <summary>The host whose check items are shown.</summary>
        public CASInspection SelectedInspection
        {
            get { return _selectedInspection; }
            set
            {
                Set(() => SelectedInspection, ref _selectedInspection, value);
                // Each selection re-reads the item list from the host's result file. With no
                // selection, or a host that has no file yet, the list becomes null.
                CASInspectionResultList = value == null || string.IsNullOrEmpty(value.xmlPath) ? null : ReadResult(value.xmlPath);
            }
        }

        private ObservableCollection<CASInspectionResultItem> _casInspectionResultList;
        public ObservableCollection<CASInspectionResultItem> CASInspectionResultList
        {
            get { return _casInspectionResultList; }
            set { Set(() => CASInspectionResultList, ref _casInspectionResultList, value); }
        }

        private bool _isNextStepEnabled;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }

        private bool _startInspectionEnabled;
        public bool StartInspectionEnabled
        {
            get { return _startInspectionEnabled; }
            set { Set(() => StartInspectionEnabled, ref _startInspectionEnabled, value); }
        }

        private bool _stopInspectionEnabled;
        public bool StopInspectionEnabled
        {
            get { return _stopInspectionEnabled; }
            set { Set(() => StopInspectionEnabled, ref _stopInspectionEnabled, value); }
        }

        private string _stepTwoOperateString = string.Empty;
        public string StepTwoOperateString
        {
            get { return _stepTwoOperateString; }
            set { Set(() => StepTwoOperateString, ref _stepTwoOperateString, value); }
        }

        private static CASAutomaticConfigurationQueryViewModel ConfigQueryVm
        {
            get { return ServiceLocator.Current.GetInstance<CASAutomaticConfigurationQueryViewModel>(); }
        }

        private RelayCommand _stepOneSelectDeviceCommand;
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    if (!GetCASAutoInspectionStatus())
                    {
                        return;
                    }
                    var win = new SelectDeviceListView();
                    SelectDeviceListViewModel vm = win.DataContext as SelectDeviceListViewModel;
                    // The prompt asks the user to choose, or to choose again when devices are
                    // already checked. Those devices are passed to InitParam along with the
                    // prompt.
                    vm.InitParam(win, LocalMessageManager.Instance.GetMessage(CheckedDevices == null || CheckedDevices.Count == 0 ? "maintenance_check_please_choose" : "maintenance_check_please_again_choose"), CheckedDevices);
                    // Only a confirmed dialog replaces the selection: earlier results are cleared
                    // first, then the new names are stored and step one's result is refreshed. A
                    // cancel leaves everything unchanged.
                    if (ServiceLocator.Current.GetInstance<INotifyService>().ShowPopupEx(win))
                    {
                        CleanEarlierResults();
                        SetCheckedDevChildrenCompositeNames(vm.CheckedDevChildren);
                        UpdateStepOneResult();
                    }
                }));
            }
        }

        private RelayCommand _stepOneNextCommand;
        /// <summary>Lists the chosen hosts and checks that each can be logged in to.</summary>
        public RelayCommand StepOneNextCommand
        {
            get
            {
                return _stepOneNextCommand ?? (_stepOneNextCommand = new RelayCommand(() =>
                {
                    if (CheckedDevices == null || CheckedDevices.Count == 0 || !GetCASAutoInspectionStatus())
                    {
                        return;
                    }
                    // The busy flag, the buttons and the cleared list are all set on the UI thread
                    // before the worker starts, so rows from an earlier run are gone before new
                    // ones arrive.
                    isAutoInsptBusying = true;
                    IsNextStepEnabled = false;
                    StartInspectionEnabled = false;
                    CASInspectionList.Clear();
                    new Thread(() =>
                    {
                        // The loop walks a snapshot array, so a change to CheckedDevices during
                        // the loop cannot break the enumeration.
                        foreach (Device device in CheckedDevices.ToArray())
                        {
                            var inspection = new CASInspection
                            {
                                TargetDevice = device,
                                InspectionDeviceName = device.DeviceName + "(" + device.DeviceAddress + ")",
                                InspectionDeviceIp = device.DeviceAddress,
                                InspectionDeviceLinkState = (int)CASInspection.DeviceLinkStateEnum.Linking,
                                InspectionDeviceLinkStateDecription = "设备连接中"
                            };
                            Application.Current.Dispatcher.Invoke(new Action(() => CASInspectionList.Add(inspection)));
                            StepTwoOperateString = "正在检测设备连接状态\"" + inspection.InspectionDeviceName + "\"...";
                            // Only CAS devices are logged in to; any other device gets its own
                            // failure reason. A null communication means the login failed.
                            NewDeviceCommunication communication = device.IsCASDevice ? ConfigQueryVm.LoginDevice(device) : null;
                            inspection.InspectionDeviceLinkState = (int)(communication != null ? CASInspection.DeviceLinkStateEnum.LinkSuccess : CASInspection.DeviceLinkStateEnum.LinkFailed);
                            inspection.InspectionDeviceLinkStateDecription = communication != null ? "设备连接成功" : device.IsCASDevice ? "设备连接失败，请确保通信状况良好!" : "设备连接失败，原因:该设备不是CAS设备。";
                            if (communication != null)
                            {
                                // This session only proves the host can be reached; Inspect logs
                                // in again for its own session.
                                communication.Logout();
                            }
                        }
                        StepTwoOperateString = "为选中的设备检测设备连接状态完成!";
                        IsNextStepEnabled = true;
                        StartInspectionEnabled = true;
                        isAutoInsptBusying = false;
                    }) { IsBackground = true }.Start();
                }));
            }
        }

        private RelayCommand _startInspectionCommand;
        public RelayCommand StartInspectionCommand
        {
            get
            {
                return _startInspectionCommand ?? (_startInspectionCommand = new RelayCommand(() =>
                {
                    // Clearing isStop keeps an earlier Stop from ending this run at once.
                    isStop = false;
                    isAutoInsptBusying = true;
                    IsNextStepEnabled = false;
                    StartInspectionEnabled = false;
                    StopInspectionEnabled = true;
                    new Thread(() =>
                    {
                        // Rows are visited in list order on the worker thread, and isStop is
                        // checked before each host. Whether the host in progress ends early
                        // depends on how the service uses its stop callback.
                        foreach (CASInspection inspection in CASInspectionList)
                        {
                            if (isStop)
                            {
                                break;
                            }
                            Inspect(inspection);
                        }
                        StepTwoOperateString = isStop ? "停止CAS巡检操作完成！" : "CAS巡检执行完成。";
                        IsNextStepEnabled = true;
                        StartInspectionEnabled = true;
                        StopInspectionEnabled = false;
                        isAutoInsptBusying = false;
                    }) { IsBackground = true }.Start();
                }));
            }
        }

        private RelayCommand _stopInspectionCommand;
        public RelayCommand StopInspectionCommand
        {
            get
            {
                return _stopInspectionCommand ?? (_stopInspectionCommand = new RelayCommand(() =>
                {
                    // This only sets the flag. The loop and callback in StartInspectionCommand do
                    // the stopping, and the Start buttons return when that loop exits.
                    isStop = true;
                    StopInspectionEnabled = false;
                }));
            }
        }

        /// <summary>Inspects one host: result XML, its check items, its HTML report.</summary>
        private void Inspect(CASInspection inspection)
        {
            // Paths, buttons and progress are reset first, so a rerun does not show the previous
            // run's report.
            inspection.xmlPath = string.Empty;
            inspection.htmlPath = string.Empty;
            inspection.OpenFileEnabled = false;
            inspection.SaveEnabled = false;
            inspection.GatherInfoProgress = 0;
            // Hosts that failed the step-one check are marked failed without a new login attempt.
            if (inspection.InspectionDeviceLinkState != (int)CASInspection.DeviceLinkStateEnum.LinkSuccess)
            {
                inspection.InspectionState = (int)CASInspection.InspectionStateEnum.CheckFailed;
                inspection.InspectionResultDecription = "CAS巡检失败，原因:无法连接该设备！";
                return;
            }
            StepTwoOperateString = "正在进行CAS巡检:\"" + inspection.InspectionDeviceName + "\"";
            inspection.InspectionState = (int)CASInspection.InspectionStateEnum.Checking;
            inspection.InspectionResultDecription = "开始CAS巡检...";
            NewDeviceCommunication communication = null;
            try
            {
                // A failed login throws into the catch below, so its message is appended to the
                // row like any other failure.
                communication = ConfigQueryVm.LoginDevice(inspection.TargetDevice);
                if (communication == null)
                {
                    throw new InvalidOperationException("登录设备失败！");
                }
                // The result file is named after the IP, an underscore and a 14-digit local
                // timestamp, with a .xml extension. The path the service returns is the one later
                // loaded, and the last argument lets the service poll isStop.
                string time = DateTime.Now.ToString("yyyyMMddHHmmss");
                inspection.xmlPath = ServiceLocator.Current.GetInstance<ICASInspectionService>().Inspect(communication, inspection.InspectionDeviceIp,
                    inspection.InspectionDeviceIp + "_" + time + ".xml",
                    (percent, line) =>
                    {
                        // Each progress report sets the percentage and appends its line to the
                        // row's description, which grows through the run.
                        inspection.GatherInfoProgress = percent;
                        inspection.InspectionResultDecription = inspection.InspectionResultDecription + "\n" + line;
                    },
                    () => isStop);
                inspection.htmlPath = Path.ChangeExtension(inspection.xmlPath, ".html");
                WriteReport(inspection.xmlPath, inspection.htmlPath);
                // Time, success state and the Open/Save buttons are set only after the report has
                // been written.
                inspection.InspectionTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                inspection.InspectionState = (int)CASInspection.InspectionStateEnum.CheckSuccess;
                inspection.InspectionResultDecription = inspection.InspectionResultDecription + "\nCAS巡检完成！";
                inspection.OpenFileEnabled = true;
                inspection.SaveEnabled = true;
                // Selecting the host through the dispatcher loads its items on the UI thread,
                // where the bound list is replaced.
                Application.Current.Dispatcher.Invoke(new Action(() => SelectedInspection = inspection));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // Any failure, whether in login, service, file or report, resets progress and
                // appends the exception message as the reason.
                inspection.GatherInfoProgress = 0;
                inspection.InspectionState = (int)CASInspection.InspectionStateEnum.CheckFailed;
                inspection.InspectionResultDecription = inspection.InspectionResultDecription + "\nCAS巡检失败，原因:" + ex.Message;
            }
            finally
            {
                // Logout runs after success, failure and stop alike, whenever a login succeeded.
                if (communication != null)
                {
                    communication.Logout();
                }
            }
        }

        private static ObservableCollection<CASInspectionResultItem> ReadResult(string xmlPath)
        {
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            // Load throws on a missing or malformed file. Called from Inspect, that exception
            // lands in its catch; called from the SelectedInspection setter, it leaves the setter.
            doc.Load(xmlPath);
            return ConfigQueryVm.analysisXML(doc.DocumentElement);
        }

        /// <summary>The check items as the CAS report table in the CAS report template (GB2312).</summary>
        private static void WriteReport(string xmlPath, string htmlPath)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlPath);
            string template;
            // The template is an embedded resource read as GB2312. If the resource name does not
            // match, GetManifestResourceStream returns null and the StreamReader constructor
            // throws, which fails the host in Inspect.
            using (var sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.CASConfigQueryTemplate.html"), Encoding.GetEncoding("GB2312")))
            {
                template = sr.ReadToEnd();
            }
            // Every "{%%content%%}" in the template is replaced by the table built from the result
            // XML. The file is written in GB2312, the same encoding the template is read in.
            File.WriteAllText(htmlPath, template.Replace("{%%content%%}", ConfigQueryVm.getTable(doc.DocumentElement)), Encoding.GetEncoding("GB2312"));
        }
    }
}
