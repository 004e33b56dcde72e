/*
 * Login helpers set DeviceLinkState and its description on the Device: LoginNewNet sets 0 while it
 * tries, then 1 when linked or 2 when the login failed. The type and version readers can then drop
 * a linked device back to 2 through MarkIfVersionUnknown. NewTechAnnounce copies that state into
 * every list entry, so the later scan decides from the entry alone whether to skip it. Every scan
 * helper loads its script into the one shared pythonRuntime right before the service call that
 * uses it, so a load must always come before its call. After a stop, SetStatusAfterStopCommand
 * splits CheckedDevices into the two device fields, and SetTechAnnoCheckedListForReviewResult
 * reads those fields to build one review entry per device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Technical-bulletin check: the jobs the steps in TechnologyAnnouncementViewModel.cs/.NextStepAndCheck.cs call —
    /// logging in to the device, reading its type and version, listing the bulletins of the library
    /// that apply to it, the applicability check, running a bulletin's scripts, the review lists after
    /// a (stopped) run and the report export. The VCFC bulletin check (VCFCTechAnnoViewModel) does the
    /// same for VCFC controllers; its version reading is reused here.
    /// </summary>
    public partial class TechnologyAnnouncementViewModel
    {
        /// <summary>
        /// Text of the placeholder entry for a device whose type matches no library folder.
        /// HandleStartCheckCommand compares TechAnnoName with the same literal to skip running
        /// scripts, so the two texts must stay identical.
        /// </summary>
        private const string NoTechAnnoName = @"恭喜，技术公告库中暂无涉及此设备的技术公告，请放心使用！";
        /// <summary>
        /// Resource name of the library XML, read through InitScripts. Its root's child elements
        /// are folders: each folder's value attribute lists device types, and each child element's
        /// value attribute is a bulletin's script base path.
        /// </summary>
        private readonly string scriptsLibPath = "Evlelia.Maintenance.TechnologyAnnounceScriptLibrary.TechnologyAnnounceScriptLibrary.xml";

        /// <summary>
        /// Created on the first LoadScript and reused afterwards. Every scan step loads its own
        /// script into it right before the PreContionService or AnalysisEchoService call that is
        /// given this runtime.
        /// </summary>
        private InitRuntime pythonRuntime;
        private readonly CommandUtil util = new CommandUtil();
        /// <summary>
        /// Devices whose entries the scan reached before a stop. SetStatusAfterStopCommand fills
        /// this list, and the review takes every checked device when no stop happened.
        /// </summary>
        private List<Device> checkedDevicesBeforeStop = new List<Device>();
        /// <summary>
        /// Checked devices not flagged IsTechAnnoCheck after a stop; they get the not-checked
        /// result in the review. The list is emptied when the scan was not stopped.
        /// </summary>
        private List<Device> checkedDevicesAfterStop = new List<Device>();

        /// <summary>
        /// The service is resolved from the service locator on each access rather than held in a
        /// field.
        /// </summary>
        private IAnalysisEchoService AnalysisEchoService { get { return ServiceLocator.Current.GetInstance<IAnalysisEchoService>(); } }
        private IPreContionService PreContionService { get { return ServiceLocator.Current.GetInstance<IPreContionService>(); } }
        private IShareDataService ShareDataService { get { return ServiceLocator.Current.GetInstance<IShareDataService>(); } }
        /// <summary>The quick collection's device login (same job: connect, super password, link state).</summary>
        private QuickCollectionService LoginService { get { return ServiceLocator.Current.GetInstance<IQuickCollectionService>() as QuickCollectionService ?? new QuickCollectionService(); } }

        #region 登录设备
        /// <summary>
        /// Returns the quick-collection login's connection, or null; ExecuteNextStep treats null as
        /// not linked and adds a bare entry.
        /// </summary>
        private NewDeviceCommunication LoginDevice(Device device)
        {
            return LoginService.LoginDevice(device);
        }

        private NewDeviceCommunication LoginDevice(NewTempDeviceViewModel vm)
        {
            // Logs in from the temporary device's form.
            NewDeviceCommunication dc = LoginService.LoginDevice(vm);
            // The temp device's state follows the result: linked gives 1, with a text that depends
            // on whether the super password is enabled; null gives 2.
            SetTempDeviceLinkState(dc != null, vm.IsAdminEnable);
            return dc;
        }

        /// <summary>CAS/VCFC hosts, soft switches and NFV: a plain login (no super password).</summary>
        private NewDeviceCommunication LoginDeviceNewNet(Device device)
        {
            // Null is rejected with the connection-failed code before any login field is read.
            if (device == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ERROR_CODE_CONNECTION_DEVICE_FAIL);
            }
            // The temporary CAS host always logs in over SSH with the address, port and
            // credentials of its form, not with those stored on the Device.
            if (isTempCas && device == tempDevice)
            {
                return LoginNewNet(device, tempCasDeviceVm.DevicePort.Trim(), "ssh", tempCasDeviceVm.DeviceAddress, tempCasDeviceVm.SshVm.UserName, tempCasDeviceVm.SshVm.Password);
            }
            // Stored devices use the settings of their connection type; anything other than Telnet
            // falls through to SSH.
            if (device.ConnectionType == ConnectionType.Telnet)
            {
                return LoginNewNet(device, device.ConnectionTelnet().Port.ToString(), "telnet", device.DeviceAddress, device.ConnectionTelnet().UserName, device.ConnectionTelnet().Password);
            }
            return LoginNewNet(device, device.ConnectionSsh().Port.ToString(), "ssh", device.DeviceAddress, device.ConnectionSsh().UserName, device.ConnectionSsh().Password);
        }

        private NewDeviceCommunication LoginDeviceNewNet(NewTempDeviceViewModel vm)
        {
            // Only a Telnet selection (case ignored) uses the Telnet credentials; every other
            // choice logs in over SSH. The resulting state is written to tempDevice, not to the
            // view model.
            bool telnet = "telnet".Equals(vm.SelectedConnectionType, StringComparison.OrdinalIgnoreCase);
            return LoginNewNet(tempDevice, vm.DevicePort.Trim(), telnet ? "telnet" : "ssh", vm.DeviceAddress,
                telnet ? vm.TelnetVm.UserName : vm.SshVm.UserName, telnet ? vm.TelnetVm.Password : vm.SshVm.Password);
        }

        private NewDeviceCommunication LoginNewNet(Device device, string port, string type, string ip, string userName, string password)
        {
            try
            {
                // 0 marks the login as in progress; every exit below ends on 1 or 2.
                device.DeviceLinkState = 0;
                DeviceCommunicationConfiguration config = new DeviceCommunicationConfiguration();
                config.SetLoginDeviceConfig(port, type, ip, userName, password);
                NewDeviceCommunication dc = new NewDeviceCommunication(config);
                // Any result other than success counts as a failure. It is logged, the state
                // becomes 2 and null is returned, so callers skip reading type and version.
                if (dc.Login() != NewDeviceCommunication.DeviceCommunicationEnum.SuccessEnum)
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED));
                    device.DeviceLinkState = 2;
                    device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
                    return null;
                }
                // Linked; the description is taken from the choose-admin-permission message.
                device.DeviceLinkState = 1;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_chooseAdminPermissionTip");
                return dc;
            }
            catch (EvleliaDeviceConnException hce)
            {
                // Exceptions are only logged; both catch paths fall through to the failure state
                // below, so the method returns null instead of throwing.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(hce.ErrorCode, hce.Reason)));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
            device.DeviceLinkState = 2;
            device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
            return null;
        }

        private void SetTempDeviceLinkState(bool linked, bool adminEnabled)
        {
            // Without a temp device there is nothing to update.
            if (tempDevice == null)
            {
                return;
            }
            tempDevice.DeviceLinkState = linked ? 1 : 2;
            tempDevice.DeviceLinkStateDescription = linked
                ? LocalMessageManager.Instance.GetMessage(adminEnabled ? "maintenance_techAnno_linkDeviceWithSuperTip" : "maintenance_techAnno_linkDeviceWithoutSuperTip")
                : LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DIVICE_FAILED);
        }
        #endregion

        #region 设备型号与版本
        /// <summary>Comware devices: type and version from "display version".</summary>
        private void GetTypeAndVersion(Device device, NewDeviceCommunication newDeviceCommunication)
        {
            // The echo is logged whole before it is parsed.
            string echo = newDeviceCommunication.ExecCmd("display version", 20);
            Lgr.Info(string.Format("display version的回显信息;{0}", echo));
            // The service returns the version at index 0 and the type at index 1; the two
            // assignments below depend on that order.
            string[] typeAndVersion = AnalysisEchoService.GetDeviceTypeAndVersion(echo);
            device.DeviceTechAnnoVersion = typeAndVersion[0];
            device.DeviceTechAnnoType = typeAndVersion[1];
            MarkIfVersionUnknown(device);
        }

        /// <summary>Type or version not read: the device counts as not linked, so the scan reports it and runs nothing.</summary>
        private void MarkIfVersionUnknown(Device device)
        {
            // A type or version that is null, empty or whitespace sets state 2. NewTechAnnounce
            // copies that state, so the scan marks the entry failed instead of running scripts.
            if (string.IsNullOrWhiteSpace(device.DeviceTechAnnoType) || string.IsNullOrWhiteSpace(device.DeviceTechAnnoVersion))
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.GET_DEVICE_TYPE_VERSION_FAILD));
                device.DeviceLinkState = 2;
                device.DeviceLinkStateDescription = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_failedToGetVersionTypeTip");
            }
        }

        /// <summary>CAS (and MSC) hosts: type "CAS", version E.... from the CVK version file.</summary>
        private void GetTypeAndVersionForCAS(NewDeviceCommunication newDeviceCommunication, Device device)
        {
            // The type is fixed before reading, so a failed read still leaves a type; only a blank
            // version then marks the device unknown.
            device.DeviceTechAnnoType = "CAS";
            string echo = newDeviceCommunication.ExecCmd("cat /etc/cas_cvk-version", 20);
            Lgr.Info(string.Format("cat /etc/cas_cvk-version的回显信息;{0}", echo));
            // A null echo is matched as empty. Examples: "... E0526H03 ..." gives E0526H03, and
            // "E0730P01" gives E0730P01. An echo with no E followed by four digits leaves the
            // version empty.
            Match match = Regex.Match(echo ?? string.Empty, @"E\d{4}(P\d{2})?(H\d{2})?");
            device.DeviceTechAnnoVersion = match.Success ? match.Value : string.Empty;
            MarkIfVersionUnknown(device);
        }

        /// <summary>VCFC controllers: the VCFC bulletin check's reading (rpm version of vcf-controller).</summary>
        private void GetTypeAndVersionForVCFC(NewDeviceCommunication newDeviceCommunication, Device device)
        {
            // When the VCFC check's shared reading reports failure, the version is cleared, so the
            // unknown check below always fires.
            if (!VCFCTechAnnoViewModel.GetTypeAndVersionForVCFC(newDeviceCommunication, device))
            {
                device.DeviceTechAnnoVersion = string.Empty;
            }
            MarkIfVersionUnknown(device);
        }

        /// <summary>S1020V virtual switch: type "S1020V", Comware version from "display version".</summary>
        private void GetTypeAndVersionForS1020V(NewDeviceCommunication newDeviceCommunication, Device device)
        {
            string echo = newDeviceCommunication.ExecCmd("display version", 20);
            // The type is fixed, and only index 0 of the parsed echo (the version) is used.
            device.DeviceTechAnnoType = "S1020V";
            device.DeviceTechAnnoVersion = AnalysisEchoService.GetDeviceTypeAndVersion(echo)[0];
            MarkIfVersionUnknown(device);
        }

        /// <summary>NFV (virtual Comware routers/firewalls): type and version as for other Comware devices.</summary>
        private void GetTypeAndVersionForNFV(NewDeviceCommunication newDeviceCommunication, Device device)
        {
            GetTypeAndVersion(device, newDeviceCommunication);
        }
        #endregion

        #region 公告列表
        /// <summary>
        /// Each entry snapshots the device's name, link state, address, type and version at this
        /// moment. Later changes to the Device do not update the entry.
        /// </summary>
        private TechAnnounce NewTechAnnounce(Device device)
        {
            TechAnnounce techAnnounce = new TechAnnounce();
            techAnnounce.TechAnnoDeviceName = GetDeviceCompositeName(device);
            techAnnounce.TechAnnoDeviceLinkState = device.DeviceLinkState;
            techAnnounce.TechAnnoDeviceIp = device.DeviceAddress;
            techAnnounce.TechAnnoDeviceType = device.DeviceTechAnnoType;
            techAnnounce.TechAnnoDeviceVersion = device.DeviceTechAnnoVersion;
            techAnnounce.TargetDevice = device;
            // The description keeps the login text and adds the pre-check failed text for state 2,
            // or the success text for any other state.
            techAnnounce.TechAnnoDeviceLinkStateDecription = device.DeviceLinkStateDescription + "\n" + LocalMessageManager.Instance.GetMessage(
                device.DeviceLinkState == 2 ? "maintenance_techAnno_devicePreCheckFailedTip" : "maintenance_techAnno_devicePreCheckSuccessTip");
            return techAnnounce;
        }

        private void AddTechAnnounce(TechAnnounce techAnnounce)
        {
            // TechAnnounceList is bound to the view, so adds are marshalled to the dispatcher
            // thread; Invoke waits until the add is done.
            Application.Current.Dispatcher.Invoke(new Action(() => TechAnnounceList.Add(techAnnounce)));
        }

        /// <summary>The device could not be checked: one entry that carries the reason.</summary>
        private void DisplayTechAnnoceListFilterForError(Device checkDevicePara, string errorInfo)
        {
            // State 2 is forced and the description replaced by the error text, whatever the login
            // set, so the scan later skips this entry without logging in.
            TechAnnounce techAnnounce = NewTechAnnounce(checkDevicePara);
            // Only a blank type swaps both columns for the get-failed texts; a type with a blank
            // version keeps its values.
            if (string.IsNullOrWhiteSpace(checkDevicePara.DeviceTechAnnoType))
            {
                techAnnounce.TechAnnoDeviceType = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceTypeFailedInfo");
                techAnnounce.TechAnnoDeviceVersion = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceVersionFailedInfo");
            }
            techAnnounce.TechAnnoDeviceLinkState = 2;
            techAnnounce.TechAnnoDeviceLinkStateDecription = errorInfo;
            AddTechAnnounce(techAnnounce);
        }

        /// <summary>Type or version unknown: one entry without a bulletin.</summary>
        private void DisplayTechAnnoceListFilterWithoutDeviceType(Device checkDevicePara)
        {
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }
            TechAnnounce techAnnounce = NewTechAnnounce(checkDevicePara);
            // Same column swap as for error entries, but the link state and its description stay
            // as the login left them.
            if (string.IsNullOrWhiteSpace(checkDevicePara.DeviceTechAnnoType))
            {
                techAnnounce.TechAnnoDeviceType = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceTypeFailedInfo");
                techAnnounce.TechAnnoDeviceVersion = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_getDeviceVersionFailedInfo");
            }
            AddTechAnnounce(techAnnounce);
        }

        /// <summary>One entry per bulletin of the library for the device's type (or the "none" entry).</summary>
        private void DisplayTechAnnoceListFilterWithDeviceType(Device checkDevicePara, List<string> techAnnoListPathPara)
        {
            if (checkDevicePara == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.CHECKEDDEVICE_GET_FAILED);
            }
            // No matching folder gives one placeholder entry named NoTechAnnoName. The scan
            // recognizes that entry and marks it clean without running scripts.
            if (techAnnoListPathPara.Count == 0)
            {
                TechAnnounce none = NewTechAnnounce(checkDevicePara);
                none.TechAnnoName = NoTechAnnoName;
                AddTechAnnounce(none);
                return;
            }
            foreach (string scriptPath in techAnnoListPathPara)
            {
                TechAnnounce techAnnounce = NewTechAnnounce(checkDevicePara);
                // The name comes from the description resource next to the scripts (base path plus
                // .description.txt), trimmed.
                techAnnounce.TechAnnoName = OperateScriptHelper.GetDescriptContentFromDll(scriptPath + ".description.txt").Trim();
                techAnnounce.TechAnnoScriptPath = scriptPath;
                AddTechAnnounce(techAnnounce);
            }
        }

        /// <summary>Script paths of the bulletins whose library folder names the device type (comma list).</summary>
        private List<string> GetTechAnnoPathFromScriptLib(string devicTypePara)
        {
            // A blank type throws; ExecuteNextStep only calls this after checking that type and
            // version are set.
            if (string.IsNullOrWhiteSpace(devicTypePara))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DEVICEVERSION_NULL_ERROR);
            }
            List<string> paths = new List<string>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the library cannot fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(Model.InitScripts.instance.getFileContent(scriptsLibPath));
            if (doc.DocumentElement == null)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.THECANNOSCRIPTNODE_GET_FAILED);
            }
            foreach (XmlElement folder in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                // The folder's value is split on commas, and each part, with CRLF removed and
                // trimmed, is compared case-insensitively with the trimmed type. Example: the
                // value "S5130,\r\n s6800" matches the type "S6800 ".
                bool applies = folder.GetAttribute("value").Split(',')
                    .Any(t => t.Replace("\r\n", "").Trim().Equals(devicTypePara.Trim(), StringComparison.OrdinalIgnoreCase));
                if (applies)
                {
                    // Every child element of a matching folder adds one base path. A type listed
                    // in two folders gets the paths of both folders, duplicates included.
                    paths.AddRange(folder.ChildNodes.OfType<XmlElement>().Select(s => s.GetAttribute("value")));
                }
            }
            return paths;
        }
        #endregion

        #region 公告扫描
        /// <summary>0 device down, 1 device changed, 3 CPU or memory too busy, 2 fit for the scripts.</summary>
        private int CheckDeviceApplicableState(NewDeviceCommunication newDeviceCommunication, Device devicePara, string scriptPath)
        {
            // The result code is chosen as follows: 0 (down) and 1 (changed) come from the
            // device-status check before any script is loaded. Only a live, unchanged device has
            // the CPU/memory script loaded.
            Lgr.Info(string.Format("开始检查设备{0}的适用状态...", devicePara.CompositeName));
            CommandUtil.DeviceStatusEnum status = util.CheckDeviceStatus(newDeviceCommunication, devicePara.DeviceTechAnnoType, devicePara.DeviceTechAnnoVersion);
            if (status.Equals(CommandUtil.DeviceStatusEnum.DEVICE_ISDOWN))
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISDOWN));
                return 0;
            }
            if (status.Equals(CommandUtil.DeviceStatusEnum.DEVICE_CHANGE))
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_ISCHANGE));
                return 1;
            }
            // The load must precede both service calls, which run the loaded check through
            // pythonRuntime.
            LoadScript(scriptPath);
            // Both checks always run; 2 needs both to pass, and either one failing gives 3.
            bool cpuOk = PreContionService.ISCPURate(newDeviceCommunication, pythonRuntime);
            bool memoryOk = PreContionService.ISMemoryRate(newDeviceCommunication, pythonRuntime);
            return cpuOk && memoryOk ? 2 : 3;
        }

        private void LoadScript(string scriptPath)
        {
            // The first load builds the runtime; later loads reuse it.
            if (pythonRuntime == null)
            {
                pythonRuntime = new InitRuntime();
            }
            Lgr.Info(string.Format("开始加载{0}脚本文件", scriptPath));
            pythonRuntime.loadPythonFile(scriptPath);
        }

        /// <summary>Linux hosts (CAS, VCFC, soft switches) take the pre-commands as they stand, with no Comware view.</summary>
        private static bool IsShellHost(Device device)
        {
            // These kinds take the CAS variants of the pre-condition calls below.
            return device.IsCASDevice || device.IsVCFCDevice || device.DeviceType == DeviceType.MSC || device.DeviceType == DeviceType.NGN;
        }

        private string HandlePreConditonPyFile(Device device, NewDeviceCommunication newDeviceCommunication, string preConditionPathPara)
        {
            // The preCondition.py script is loaded first, so the service call below runs the
            // commands it defines.
            LoadScript(preConditionPathPara);
            // Shell hosts use the CAS variant of the run. The raw result array is then reduced to
            // one string through the loaded script, and ExecuteStartCheck reads "false" as no
            // problem found.
            string[] preConditionResult = IsShellHost(device)
                ? PreContionService.HandlePreConditionForCas(newDeviceCommunication, pythonRuntime)
                : PreContionService.HandlePreCondition(newDeviceCommunication, pythonRuntime);
            return PreContionService.GetPreConditionResult(pythonRuntime, preConditionResult);
        }

        private string HandlePreConditonFileExt(Device device, NewDeviceCommunication newDeviceCommunication, string preConditionExtTXTPathPara, string preConditionExtPYPathPara)
        {
            // The structured flow loads the ext .py and hands the .txt resource path to the
            // service, whose returned string is used directly.
            LoadScript(preConditionExtPYPathPara);
            return IsShellHost(device)
                ? PreContionService.HandlePreConditionForCasExt(newDeviceCommunication, pythonRuntime, preConditionExtTXTPathPara)
                : PreContionService.HandlePreConditionExt(newDeviceCommunication, pythonRuntime, preConditionExtTXTPathPara);
        }

        /// <summary>Runs the bulletin's analysis.py on the pre-condition result and reads its content XML.</summary>
        private TechAnnoContent GetTechAnnoContent(string analysisPyPathPara, string preConditionStrPara)
        {
            // The pre-condition string is passed into the analysis script. The echo is logged and
            // parsed into the single content that ExecuteStartCheck heads with the bulletin name.
            LoadScript(analysisPyPathPara);
            string echo = AnalysisEchoService.GetTechAnnoContent(preConditionStrPara, pythonRuntime);
            Lgr.Info(string.Format("{0}的回显信息{1}", analysisPyPathPara, echo));
            return OperateScriptHelper.GetTechAnnoContent(echo);
        }
        #endregion

        #region 停止与复核
        /// <summary>After Stop: the devices whose bulletins were reached count as checked, the rest as not.</summary>
        private void SetStatusAfterStopCommand(int stopFlag)
        {
            // Both review lists are rebuilt from scratch; the bound collections are cleared on the
            // UI thread.
            checkedDevicesBeforeStop.Clear();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                TechAnnoCheckedList.Clear();
                TechAnnoCheckedObserList.Clear();
            }));
            // stopFlag is the number of entries the scan reached, and entries are grouped by
            // device in list order. Example: entries A1, A2, B1 with stopFlag 2 give {A}, so
            // device A counts as checked and B does not.
            List<string> reachedNames = TechAnnounceList.Take(stopFlag).Select(t => t.TechAnnoDeviceName).Distinct().ToList();
            foreach (Device device in CheckedDevices)
            {
                if (reachedNames.Contains(GetDeviceCompositeName(device)))
                {
                    device.IsTechAnnoCheck = true;
                    checkedDevicesBeforeStop.Add(device);
                }
            }
            // The after-stop list is every checked device not flagged IsTechAnnoCheck.
            checkedDevicesAfterStop = CheckedDevices.Where(d => !d.IsTechAnnoCheck).ToList();
        }

        /// <summary>One result entry per device: its found and clean bulletins, or why it was not checked.</summary>
        private void SetTechAnnoCheckedListForReviewResult()
        {
            // Without a stop, every checked device counts as reached and no device goes through
            // the not-checked loop.
            if (!isStop)
            {
                checkedDevicesBeforeStop = CheckedDevices.ToList();
                checkedDevicesAfterStop.Clear();
            }
            string header = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_headerNameWithQuoteTip");
            foreach (Device device in checkedDevicesBeforeStop)
            {
                string name = GetDeviceCompositeName(device);
                List<TechAnnounce> ofDevice = TechAnnounceList.Where(t => t.TechAnnoDeviceName == name).ToList();
                // Finished entries are those in state 4 (problem found) or 1 (clean) that received
                // a content.
                List<TechAnnounce> done = ofDevice.Where(t => (t.TechAnnoCheckState == 4 || t.TechAnnoCheckState == 1) && t.TechAnnoContentList.Count > 0).ToList();
                TechAnnounce result = new TechAnnounce();
                if (done.Count > 0)
                {
                    // Found problems (4) are listed before clean results (1). Each entry
                    // contributes only its first content, and a found problem's content is headed
                    // with its bulletin name.
                    foreach (TechAnnounce techAnnounce in done.OrderByDescending(t => t.TechAnnoCheckState))
                    {
                        TechAnnoContent content = techAnnounce.TechAnnoContentList[0];
                        if (techAnnounce.TechAnnoCheckState == 4)
                        {
                            content.TechAnnoHeader = techAnnounce.TechAnnoName;
                        }
                        result.TechAnnoContentList.Add(content);
                    }
                    result.TechAnnoDeviceVersion = device.DeviceTechAnnoVersion;
                    result.TechAnnoDeviceType = device.DeviceTechAnnoType;
                    result.TechAnnoDeviceIp = device.DeviceAddress;
                }
                else if (device.DeviceLinkState == 1 && ofDevice.Count > 0)
                {
                    // The result is the scan list's own TechAnnounce object, so the header and
                    // content changed below also change that entry.
                    result = ofDevice[0];
                    // A scan that failed before it had a content leaves a null entry (ExecuteStartCheck's catches).
                    result.TechAnnoContentList.Remove(null);
                    if (result.TechAnnoContentList.Count == 0)
                    {
                        // State 2 shows the scan's own failure text, state 3 the not-checked text,
                        // and any other state the generic error text.
                        string text = result.TechAnnoCheckState == 2 ? result.TechAnnoCheckResultDecription
                            : LocalMessageManager.Instance.GetMessage(result.TechAnnoCheckState == 3 ? "maintenance_techAnno_checkFailedForNoCheckInfo" : "maintenance_techAnno_checkFailedForErrorInfo");
                        result.TechAnnoContentList.Add(new TechAnnoContent(header, text, text, text, text, string.Empty));
                    }
                    else
                    {
                        result.TechAnnoContentList[0].TechAnnoHeader = header;
                    }
                }
                else
                {
                    // A device that is not linked shows the link-failed text for state 2 and the
                    // not-linked text otherwise, in every column.
                    string text = LocalMessageManager.Instance.GetMessage(device.DeviceLinkState == 2 ? "maintenance_techAnno_checkFailedForDeviceLinkFailedInfo" : "maintenance_techAnno_checkFailedForNoLinkDeviceInfo");
                    result.TechAnnoDeviceIp = text;
                    result.TechAnnoDeviceVersion = text;
                    result.TechAnnoDeviceType = text;
                    result.TechAnnoContentList.Add(new TechAnnoContent(header, text, text, text, text, string.Empty));
                }
                result.TechAnnoDeviceName = name;
                result.TargetDevice = device;
                TechAnnoCheckedList.Add(result);
            }
            foreach (Device device in checkedDevicesAfterStop)
            {
                // Only an entry still in state 3 is reported for a device after the stop; a device
                // without such an entry adds no result.
                TechAnnounce notChecked = TechAnnounceList.FirstOrDefault(t => t.TechAnnoDeviceName == GetDeviceCompositeName(device) && t.TechAnnoCheckState == 3);
                if (notChecked != null)
                {
                    string text = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForNoCheckInfo");
                    notChecked.TechAnnoContentList.Add(new TechAnnoContent(header, text, text, text, text, string.Empty));
                    TechAnnoCheckedList.Add(notChecked);
                }
            }
        }
        #endregion

        #region 导出报告
        /// <summary>Export asked for from the full-screen window: one Word report per checked device.</summary>
        private void vm_TechAnnExportEvent()
        {
            // Empty results end here with an error message, and no thread is started.
            if (TechAnnoCheckedList.Count == 0)
            {
                const string msg = "扫描结果为空，不能导出，请重新扫描！";
                StepThreeOperateString = msg;
                _notifyService.ShowError(msg, "错误");
                return;
            }
            // The buttons stay disabled and isExporting stays true until the worker's finally
            // block restores them.
            ExportReportEnabled = false;
            ReviewResultEnabled = false;
            isExporting = true;
            StepThreeResult = StepThreeResultEnum.Running;
            StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_StepThreeOperateStringRunningTip");
            // The reports are written on a background thread, and the StepThree properties are set
            // from that thread.
            thread = new Thread(HandleExportReportCommand) { Priority = ThreadPriority.Normal };
            thread.Start();
        }

        private void HandleExportReportCommand()
        {
            List<string> failed = new List<string>();
            string folderName = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportReportFolderName");
            try
            {
                foreach (TechAnnounce techAnnounce in TechAnnoCheckedList)
                {
                    Device device = techAnnounce.TargetDevice;
                    try
                    {
                        // Temp devices, or the temp CAS mode, write under the working folder:
                        // tempData, then the device name, then the report folder. Other devices
                        // write under their own data directory. Example: temp device "R1" gives
                        // <cwd>\tempData\R1\<folder>.
                        string path = device.IsTempDevice || isTempCas
                            ? Path.Combine(Directory.GetCurrentDirectory(), "tempData", device.DeviceName, folderName)
                            : Path.Combine(device.DataDirectory(), folderName);
                        // CreateDirectory does nothing for a folder that already exists.
                        Directory.CreateDirectory(path);
                        // A false from WordHelper, or any exception, counts the device as failed,
                        // and the loop goes on with the next one.
                        if (!WordHelper.CreateWordReportWithSync(techAnnounce, path))
                        {
                            failed.Add(techAnnounce.TechAnnoDeviceName);
                        }
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        failed.Add(techAnnounce.TechAnnoDeviceName);
                    }
                }
                // Only when every device failed is the step marked Fail, with the failed names
                // shown.
                if (failed.Count == TechAnnoCheckedList.Count)
                {
                    StepThreeResult = StepThreeResultEnum.Fail;
                    StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
                    _notifyService.ShowError(string.Format("报告导出失败，原因：当前正导出的所有设备（{0}）可能都已经删除。", string.Join(",", failed)), "错误");
                    return;
                }
                // Partial failures still count as success but list the failed names. On full
                // success the user may choose to open the root data folder.
                StepThreeResult = StepThreeResultEnum.Success;
                StepThreeOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepThreeOperateStringSuccessTip");
                if (failed.Count > 0)
                {
                    _notifyService.ShowError(string.Format("部分报告导出失败（{0}）。", string.Join(",", failed)), "错误");
                }
                else if (_notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_techAnno_exportSuccesStringTip"), "请确认"))
                {
                    Process.Start(isTempDevice || isTempCas ? Path.Combine(Directory.GetCurrentDirectory(), "tempData") : ShareDataService.CurAreaNode.DataDirectory());
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                StepThreeResult = StepThreeResultEnum.Fail;
                StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
            }
            finally
            {
                // Runs on every exit, including the early return after a total failure.
                isExporting = false;
                ExportReportEnabled = true;
                ReviewResultEnabled = true;
            }
        }
        #endregion
    }
}
