/*
 * Drives a three-step security check. In step one the user chooses tree devices, builds a single
 * temporary device from a dialog, or picks saved security files, and each choice first drops later
 * results through CleanEarlierResults. NextStepCommand logs in to each device on a
 * BackgroundWorker to read its type and version and marks each item's link state.
 * StartCheckCommand then checks only the linked devices, or every file, collecting results in
 * securityCheckResultList, and ExportReportCommand writes one report per result. Busy() keeps
 * steps from overlapping by means of the isNextStep, isChecking and isExporting flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using log4net;
using Microsoft.Win32;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// The security check job: step one chooses devices (or a temporary device) or existing security files,
    /// the next step logs in and reads each device's type and version, step two checks each device or file
    /// (SecurityCheckService), step three exports the reports.
    /// </summary>
    public partial class DeviceSecurityCheckViewModel
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DeviceSecurityCheckViewModel));

        private readonly ISecurityCheckService _securityCheckService;
        private readonly INotifyService _notifyService;
        /// <summary>
        /// Built once in the constructor, and refilled field by field each time a temporary device
        /// is created; it is passed to the login and check calls when isTempDevice is set.
        /// </summary>
        private readonly NewTempDeviceViewModel tempDeviceVm;
        /// <summary>
        /// Working list handed to the service during step two; when the worker finishes, it is
        /// copied into the bound SecurityCheckResultList.
        /// </summary>
        private readonly List<SecurityCheckResult> securityCheckResultList = new List<SecurityCheckResult>();
        /// <summary>
        /// Paths from the open-file dialog, in the dialog's order; step two indexes into it by
        /// position.
        /// </summary>
        private List<string> securityFiles = new List<string>();

        public DeviceSecurityCheckViewModel(ISecurityCheckService securityCheckService, INotifyService notifyService, IPlatDataService platDataService, IValidateService validateService)
        {
            _securityCheckService = securityCheckService;
            _notifyService = notifyService;
            tempDeviceVm = new NewTempDeviceViewModel(notifyService, platDataService, validateService);
            StepOneEnabled = true;
            ShallExpandStepOne = true;
            IsRealTimeSecurityInfoV = true;
        }

        private string _securityFilePath = string.Empty;
        public string SecurityFilePath
        {
            get { return _securityFilePath; }
            set { Set(() => SecurityFilePath, ref _securityFilePath, value); }
        }

        private ObservableCollection<SecurityCheckResult> _securityCheckResultList = new ObservableCollection<SecurityCheckResult>();
        public ObservableCollection<SecurityCheckResult> SecurityCheckResultList
        {
            get { return _securityCheckResultList; }
            set { Set(() => SecurityCheckResultList, ref _securityCheckResultList, value); }
        }

        /// <summary>
        /// Returns true and shows a notice if any background step is still running, so every
        /// command that starts work or changes the choice returns early.
        /// </summary>
        private bool Busy()
        {
            if (isNextStep || isChecking || isExporting)
            {
                // Uses the export message while exporting, and otherwise the message for a running
                // login or check.
                string strMsg = LocalMessageManager.Instance.GetMessage(isExporting ? 230043001 : 230042001);
                // Shows only the text after the first comma: for "x,busy" it shows "busy"; with no
                // comma IndexOf gives -1, so Substring(0) shows the whole message.
                _notifyService.ShowInfo(strMsg.Substring(strMsg.IndexOf(",") + 1), "通知");
                return true;
            }
            return false;
        }

        /// <summary>A new choice in step one drops the later steps' results.</summary>
        private void CleanEarlierResults()
        {
            // Results from steps two and three belong to the previous choice, so both are reset to
            // NoStart and collapsed before a new choice is used.
            SecurityCheckDeviceList = new ObservableCollection<SecurityCheck>();
            securityCheckResultList.Clear();
            SecurityCheckResultList = new ObservableCollection<SecurityCheckResult>();
            StepTwoEnabled = false;
            StepThreeEnabled = false;
            ShallExpandStepTwo = false;
            ShallExpandStepThree = false;
            StepTwoSuccessString = "";
            StepThreeSuccessString = "";
            StepTwoState = StepTwoStateEnum.NoStart;
            StepThreeState = StepThreeStateEnum.NoStart;
        }

        private RelayCommand _stepOneSelectDeviceCommand;
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                return _stepOneSelectDeviceCommand ?? (_stepOneSelectDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (Busy()) return;
                        var selDlg = new SelectDeviceListView();
                        var vm = selDlg.DataContext as SelectDeviceListViewModel;
                        // The prompt asks for a first choice when no devices are held and for a
                        // new choice otherwise; the current devices are passed to the dialog as
                        // well.
                        vm.InitParam(selDlg, CheckedDevices == null || CheckedDevices.Count == 0 ? LocalMessageManager.Instance.GetMessage("maintenance_check_please_choose")
                            : LocalMessageManager.Instance.GetMessage("maintenance_check_please_again_choose"), CheckedDevices);
                        // Nothing changes unless the dialog is confirmed, so cancelling keeps the
                        // earlier choice and its results.
                        if (_notifyService.ShowPopupExEx(selDlg, null))
                        {
                            CleanEarlierResults();
                            SetCheckedDevChildrenCompositeNames(vm.CheckedDevChildren);
                            // Picking tree devices leaves both the temporary-device mode and the
                            // file mode.
                            isTempDevice = false;
                            isTempSecurityFile = false;
                            NewTempDeviceCompositeName = "";
                            StepOneSuccessString = CheckedDevChildrenCompositeNames;
                            StepOneSuccessStringToolTip = CheckedDevChildrenCompositeNames;
                            // The next step is possible only if at least one name was joined.
                            IsNextStepEnabled = !string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames);
                        }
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

        private RelayCommand _stepOneCreateTempDeviceCommand;
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                return _stepOneCreateTempDeviceCommand ?? (_stepOneCreateTempDeviceCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (Busy()) return;
                        var tempDeviceView = new NewTempDeviceView();
                        var vm = tempDeviceView.DataContext as NewTempDeviceViewModel;
                        vm.InitParam(tempDeviceView, null, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_CREATE_TEMP_DEVICE), false);
                        // A cancelled dialog returns before anything is cleared.
                        if (!_notifyService.ShowPopupEx(tempDeviceView))
                        {
                            return;
                        }
                        tempDeviceVm.SelectedConnectionType = vm.SelectedConnectionType;
                        // New connection view models are created and filled from the dialog's
                        // values, so tempDeviceVm does not hold the dialog's own connection
                        // objects.
                        tempDeviceVm.TelnetVm = new TelnetConnectionViewModel(null);
                        tempDeviceVm.TelnetVm.UserName = vm.TelnetVm.UserName;
                        tempDeviceVm.TelnetVm.Password = vm.TelnetVm.Password;
                        tempDeviceVm.TelnetVm.AdminPassword = vm.TelnetVm.AdminPassword;
                        tempDeviceVm.SshVm = new SshConnectionViewModel(null);
                        tempDeviceVm.SshVm.UserName = vm.SshVm.UserName;
                        tempDeviceVm.SshVm.Password = vm.SshVm.Password;
                        tempDeviceVm.SshVm.AdminPassword = vm.SshVm.AdminPassword;
                        tempDeviceVm.ComVm = new ConsoleConnectionViewModel(null);
                        tempDeviceVm.ComVm.Port = vm.ComVm.Port;
                        tempDeviceVm.ComVm.SelectedBaudRate = vm.ComVm.SelectedBaudRate;
                        tempDeviceVm.ComVm.SelectedDataBits = vm.ComVm.SelectedDataBits;
                        tempDeviceVm.ComVm.SelectedParity = vm.ComVm.SelectedParity;
                        tempDeviceVm.ComVm.SelectedStopBits = vm.ComVm.SelectedStopBits;
                        tempDeviceVm.DevicePort = vm.DevicePort;
                        tempDeviceVm.SelectedDeviceType = vm.SelectedDeviceType;
                        // A console (Com) connection keeps an empty address; other connections
                        // take the address typed in the dialog.
                        tempDeviceVm.DeviceAddress = tempDeviceVm.ConnectionType == ConnectionType.Com ? "" : vm.DeviceAddress;
                        tempDeviceVm.DeviceName = vm.DeviceName;
                        tempDeviceVm.IsProxyEnabled = vm.IsProxyEnabled;
                        tempDeviceVm.IsAdminEnable = vm.IsAdminEnable;
                        var deviceProxyList = new List<DeviceProxy>();
                        foreach (var p in vm.ProxiesVm.ResultProxies)
                        {
                            // Each proxy from the dialog becomes a DeviceProxy with its level,
                            // type, login mode, IP, port and credentials.
                            deviceProxyList.Add(new DeviceProxy(-20L, p.ProxyLevel, p.ProxyType, p.LoginMode, p.IP, p.Port, p.UserName, p.Password));
                        }
                        tempDeviceVm.ProxiesVm = new ProxiesViewModel(deviceProxyList, null);

                        // Earlier results are dropped only after the dialog has been confirmed and
                        // its settings copied.
                        CleanEarlierResults();
                        // Login mode, proxy and admin flags are read from
                        // tempDeviceVm.ResultDevice after all the copies above, and the device
                        // type string is mapped to its numeric form.
                        var tempDevice = new Device(-20L, -20L, tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress, tempDeviceVm.ResultDevice.LoginMode,
                            tempDeviceVm.ResultDevice.ProxyEnabled, tempDeviceVm.ResultDevice.AdminAccessEnabled, DateTime.Now,
                            Mapper.MapDeviceTypeStringToShort(tempDeviceVm.SelectedDeviceType), false, false);
                        tempDevice.IsTempDevice = true;
                        // A temporary device replaces any tree choice, so exactly one device is
                        // checked.
                        CheckedDevices = new List<Device> { tempDevice };
                        isTempDevice = true;
                        isTempSecurityFile = false;
                        CheckedDevChildrenCompositeNames = "";
                        NewTempDeviceCompositeName = string.Format("{0}({1})", tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress.Trim());
                        StepOneSuccessString = NewTempDeviceCompositeName;
                        StepOneSuccessStringToolTip = NewTempDeviceCompositeName;
                        IsNextStepEnabled = true;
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

        /// <summary>Chooses security files saved earlier (the outputs of the commands "显示命令" lists).</summary>
        private RelayCommand _openSecurityFilesCommand;
        public RelayCommand OpenSecurityFilesCommand
        {
            get
            {
                return _openSecurityFilesCommand ?? (_openSecurityFilesCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    // The first filter lists .txt and .log files and the second lists all files;
                    // several files may be chosen at once.
                    var dlg = new OpenFileDialog { Multiselect = true, Filter = "(*.txt;*.log)|*.txt;*.log|(*.*)|*.*" };
                    if (dlg.ShowDialog() != true)
                    {
                        return;
                    }
                    CleanEarlierResults();
                    securityFiles = dlg.FileNames.ToList();
                    // All chosen paths are joined with ";" for display and as the tooltip.
                    SecurityFilePath = string.Join(";", securityFiles);
                    // File mode: NextStep lists the files instead of logging in, and step two
                    // checks files.
                    isTempSecurityFile = true;
                    StepOneSuccessString = SecurityFilePath;
                    StepOneSuccessStringToolTip = SecurityFilePath;
                    IsNextStepEnabled = securityFiles.Count > 0;
                }));
            }
        }

        private RelayCommand _showCommandCommand;
        public RelayCommand ShowCommandCommand
        {
            get
            {
                return _showCommandCommand ?? (_showCommandCommand = new RelayCommand(() =>
                {
                    var view = new ShowSecurityCommandView();
                    var vm = view.DataContext as ShowSecurityCommandViewModel;
                    // Shows the service's command list one command per line, next to a prompt to
                    // choose the device info file again.
                    vm.InitParams(view, string.Join("\r\n", _securityCheckService.GetCommandList()), LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFO_FILE_AGAIN_CHOOSE));
                    _notifyService.ShowPopupEx(view);
                }));
            }
        }

        /// <summary>Next step: logs in to each chosen device and reads its type and version (or lists the chosen files).</summary>
        private RelayCommand _nextStepCommand;
        public RelayCommand NextStepCommand
        {
            get
            {
                return _nextStepCommand ?? (_nextStepCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    CleanEarlierResults();
                    isNextStep = true;
                    IsNextStepEnabled = false;
                    // The mode is read once from the radio choice and stored in
                    // isTempSecurityFile, so StartCheckCommand and the export later follow the
                    // same mode.
                    bool files = IsSelectedExistedSecurityInfoV;
                    isTempSecurityFile = files;
                    // In file mode each item shows the file name with "-" as its IP and keeps the
                    // full path in its description; in device mode each item wraps one checked
                    // device.
                    var items = files
                        ? securityFiles.Select(f => new SecurityCheck { DeviceName = System.IO.Path.GetFileName(f), DeviceIp = "-", SecurityCheckResultDecription = f }).ToList()
                        : (CheckedDevices ?? new List<Device>()).Select(d => new SecurityCheck { TargetDevice = d, DeviceName = d.DeviceName, DeviceIp = d.DeviceAddress }).ToList();
                    var worker = new BackgroundWorker();
                    worker.DoWork += (s, e) =>
                    {
                        // Files need no login, so the worker ends at once and the completion
                        // handler lists them.
                        if (files) return;
                        foreach (SecurityCheck item in items)
                        {
                            // Kept outside the try block so the finally block can log out even
                            // when reading the type or version throws.
                            NewDeviceCommunication dc = null;
                            try
                            {
                                bool is3Pre;
                                // A temporary device logs in with the settings copied into
                                // tempDeviceVm; a tree device uses its stored settings.
                                dc = isTempDevice ? _securityCheckService.LoginDevice(item.TargetDevice, tempDeviceVm, out is3Pre)
                                    : _securityCheckService.LoginDevice(item.TargetDevice, out is3Pre);
                                item.DeviceType = _securityCheckService.GetDeviceType(dc);
                                item.DeviceVersion = _securityCheckService.GetDeviceVersion(dc);
                                // Link state 1 marks a device that logged in and answered, and
                                // only those devices are checked in step two; 2 marks a failure.
                                item.DeviceLinkState = 1;
                                item.DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage(is3Pre ? 230040008 : 230040013);
                            }
                            catch (EvleliaException ex)
                            {
                                Lgr.Error(ex);
                                item.DeviceLinkState = 2;
                                item.DeviceLinkStateDecription = ex.Message;
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                                item.DeviceLinkState = 2;
                                item.DeviceLinkStateDecription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_LOGIN_DEVICE_FAIL);
                            }
                            finally
                            {
                                // Each session is closed once the type and version are read; step
                                // two logs in again.
                                if (dc != null) dc.Logout();
                            }
                        }
                    };
                    worker.RunWorkerCompleted += (s, e) =>
                    {
                        // Runs on the UI thread after the loop; the flag is cleared so Busy()
                        // allows the next command.
                        isNextStep = false;
                        IsNextStepEnabled = true;
                        SecurityCheckDeviceList = new ObservableCollection<SecurityCheck>(items);
                        // Step two opens in file mode, or if at least one device logged in; if
                        // every login failed, it stays closed.
                        bool any = files || items.Any(i => i.DeviceLinkState == 1);
                        StepTwoEnabled = any;
                        ShallExpandStepTwo = any;
                        StepTwoSuccessString = LocalMessageManager.Instance.GetMessage(any ? 230041002 : 230041003);
                    };
                    worker.RunWorkerAsync();
                }));
            }
        }

        /// <summary>Step two: checks each logged-in device (DoWork_securityCheck) or each chosen file (DoWork_securityFileCheck).</summary>
        private RelayCommand _startCheckCommand;
        public RelayCommand StartCheckCommand
        {
            get
            {
                return _startCheckCommand ?? (_startCheckCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    isChecking = true;
                    // Results from an earlier run are dropped, so running step two again starts
                    // empty.
                    securityCheckResultList.Clear();
                    SecurityCheckResultList = new ObservableCollection<SecurityCheckResult>();
                    StepTwoState = StepTwoStateEnum.Running;
                    StepThreeEnabled = false;
                    bool files = isTempSecurityFile;
                    // In file mode every item is kept; in device mode only items with link state 1
                    // are kept.
                    var items = SecurityCheckDeviceList.Where(i => files || i.DeviceLinkState == 1).ToList();
                    var worker = new BackgroundWorker();
                    worker.DoWork += (s, e) =>
                    {
                        var sessions = new ObservableCollection<SessionItem>();
                        for (int i = 0; i < items.Count; i++)
                        {
                            SecurityCheck item = items[i];
                            item.SecurityCheckState = 0;
                            // In file mode the items are the whole list built from securityFiles
                            // in order, so items[i] and securityFiles[i] are the same file.
                            JobResult result = files
                                ? _securityCheckService.DoWork_securityFileCheck(new JobBizSecurityFileCheck { fileName = securityFiles[i] }, worker, e, securityCheckResultList, sessions)
                                : _securityCheckService.DoWork_securityCheck(new JobBizSecurityCheckResult { device = item.TargetDevice }, worker, e, securityCheckResultList, sessions, isTempDevice, tempDeviceVm, item);
                            // State 1 marks a check with error code 0 and 2 any other code, whose
                            // description is then shown on the item.
                            item.SecurityCheckState = result.ErrorCode == 0 ? 1 : 2;
                            if (result.ErrorCode != 0)
                            {
                                item.SecurityCheckResultDecription = result.ErrorDesc;
                            }
                        }
                    };
                    worker.RunWorkerCompleted += (s, e) =>
                    {
                        isChecking = false;
                        SecurityCheckResultList = new ObservableCollection<SecurityCheckResult>(securityCheckResultList);
                        // Step two counts as successful when at least one result was collected,
                        // even if some items failed.
                        bool ok = SecurityCheckResultList.Count > 0;
                        StepTwoState = ok ? StepTwoStateEnum.Success : StepTwoStateEnum.Fail;
                        StepTwoSuccessString = LocalMessageManager.Instance.GetMessage(ok ? 230042004 : 230042005);
                        StepThreeEnabled = ok;
                        ShallExpandStepThree = ok;
                    };
                    worker.RunWorkerAsync();
                }));
            }
        }

        /// <summary>Step three: one report per checked device or file, written beside its security file.</summary>
        private RelayCommand _exportReportCommand;
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ?? (_exportReportCommand = new RelayCommand(() =>
                {
                    if (Busy()) return;
                    isExporting = true;
                    StepThreeState = StepThreeStateEnum.Running;
                    // A snapshot of the results is taken on the UI thread before the worker
                    // starts.
                    var results = SecurityCheckResultList.ToList();
                    // Reports for a temporary device or for saved files are exported with the
                    // temporary flag set.
                    bool tempFile = isTempSecurityFile || isTempDevice;
                    var worker = new BackgroundWorker();
                    worker.DoWork += (s, e) =>
                    {
                        // All() stops at the first failing export, so later results are not
                        // exported once one fails.
                        e.Result = results.All(r => _securityCheckService.DoWork_securityExport(new JobBizSecurityExportReport { secCheResultList = r }, tempFile).ErrorCode == 0);
                    };
                    worker.RunWorkerCompleted += (s, e) =>
                    {
                        isExporting = false;
                        // If DoWork threw, e.Error is set and e.Result is never read, because &&
                        // stops first.
                        bool ok = e.Error == null && (bool)e.Result;
                        StepThreeState = ok ? StepThreeStateEnum.Success : StepThreeStateEnum.Fail;
                        StepThreeSuccessString = LocalMessageManager.Instance.GetMessage(ok ? 230043002 : 230043003);
                        if (ok && results.Count > 0 && _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_ISORNOT_OPEN_REPORT_PATH), "请确认"))
                        {
                            // Opens the folder of the first result's security file.
                            System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(results[0].SecFileName));
                        }
                    };
                    worker.RunWorkerAsync();
                }));
            }
        }

        private RelayCommand _fullScreenDisplayCommand;
        public RelayCommand FullScreenDisplayCommand
        {
            get
            {
                return _fullScreenDisplayCommand ?? (_fullScreenDisplayCommand = new RelayCommand(() =>
                {
                    // The full-screen view may offer export only when step three is enabled and no
                    // export is running.
                    var vm = new DeviceSecurityCheckViewFullScreenDisplayViewModel(SecurityCheckResultList, StepThreeEnabled && !isExporting);
                    // Export from the full-screen view goes through ExportReportCommand, so the
                    // same Busy() guard applies.
                    vm.SecEvent += () => ExportReportCommand.Execute(null);
                    new DeviceSecurityCheckViewFullScreenDisplayView { DataContext = vm }.ShowDialog();
                }));
            }
        }
    }
}
