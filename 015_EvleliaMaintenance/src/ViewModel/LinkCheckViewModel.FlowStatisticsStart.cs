/*
 * Runs the link-check wizard's flow-statistics steps for one device on worker threads and pushes
 * each status change to WPF-bound properties through the application dispatcher.
 * CheckDevicePreConditon reads type and version, checks CPU and memory state and fetches the
 * physical interfaces. AddToDeviceList then turns those interfaces into the single entry of the
 * device list box. ExecuteCheckFlowStatistics, driven by StartCheckFlowStatistics, takes a device
 * resource, logs in, applies the statistics configuration and clears port counters, restoring
 * configuration when the user cancels or an exception occurs. GetReplaceInterfaceBrief reads the
 * selected enter and exit ports and their current inbound and outbound MQC settings.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Model.Extensions;
using log4net;
using Microsoft.Practices.ServiceLocation;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Windows.Controls;
using Evlelia.DeviceCommuniactionModule;
#endregion using

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region 属性

        /// <summary>
        /// Step-one gate: returns true only when version info is read, the version and type pass
        /// CheckVersion, the CPU/memory check reports no problem and the interface list is
        /// obtained. Each failure logs, marks step one as Fail with a reason and sets
        /// StepPreconditonEnabled so the step can be run again. The out parameter must be assigned
        /// on every return path, so each failure branch sets it to null before returning.
        /// </summary>
        private bool CheckDevicePreConditon(NewDeviceCommunication oneStepCommuniaction, Device device,
            out List<string> InterfaceBriefList)
        {
            try
            {
                // Script resource name handed to CheckDeviceApplicableState for the CPU and memory
                // check; only its name is used here.
                var stepOneFilename = "Evlelia.Maintenance.LinkCheckScriptLibrary._001.checkCpuMemory.py";

                //Step1:获取版本信息

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepOneRunString = "正在获得版本型号和类型...";
                }));
                //从系统中读取版本号和版本类型
                GetTypeAndVersion(device, oneStepCommuniaction);
                // GetTypeAndVersion fills the device's type and version fields in place, so an
                // empty type after the call is taken as a failed read.
                if (string.IsNullOrWhiteSpace(device.DeviceTechAnnoType))
                {
                    Lgr.Info(String.Format("{0}获取设备版本型号和类型失败", device.DeviceName));

                    InterfaceBriefList = null;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "获取设备版本型号和类型失败";
                        StepPreconditonEnabled = true;
                    }));
                    return false;

                }
                // Type and version are only known after GetTypeAndVersion has run, so this check
                // must stay after the read above.
                if (CheckVersion(device.DeviceTechAnnoVersion, device.DeviceTechAnnoType) == false)
                {

                    Lgr.Info(String.Format("{0}设备版本和类型不符合运行条件", device.DeviceName));


                    InterfaceBriefList = null;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "设备版本和类型不符合运行条件";
                        StepPreconditonEnabled = true;
                    }));
                    return false;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepOneRunString = "正在检查CPU和MEMORY状态...";
                }));
                // The returned code picks the failure message below; any code that leaves tipInfo
                // blank counts as a pass.
                var returnValue = CheckDeviceApplicableState(oneStepCommuniaction, device, stepOneFilename);

                var tipInfo = string.Empty;
                // Codes 1, 0 and 3 map to localized messages and fail the step; -1 and every other
                // code, for example 2, leave tipInfo empty and let the check continue. A message
                // lookup that returns blank text also lets the check pass.
                switch (returnValue)
                {
                    case -1:
                        break;
                    case 1:
                        tipInfo = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceIsChangeInfo");
                        break;
                    case 0:
                        tipInfo = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceIsDownInfo");
                        break;
                    case 3:
                        tipInfo = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceBadCpuMemoryInfo");
                        break;
                    default:
                        tipInfo = "";
                        break;
                }
                // One shared failure branch serves all three CPU/memory codes, using the localized
                // text both in the log and as the step's failure string.
                if (!string.IsNullOrWhiteSpace(tipInfo))
                {

                    Lgr.Info(String.Format("{0}设备{1}", device.DeviceName, tipInfo));

                    InterfaceBriefList = null;

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = tipInfo;
                        StepPreconditonEnabled = true;
                    }));
                    return false;
                }

                //step2: 获取设备的物理端口以及改变的设备在列表框内显示
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepOneRunString = "正在获取全局物理端口...";
                }));

                // A null list is the failure signal; an empty list is not rejected here and yields
                // a device with no selectable ports.
                InterfaceBriefList = GetInterfaceBrief(oneStepCommuniaction);
                if (null == InterfaceBriefList)
                {
                    Lgr.Info(String.Format("{0}设备获取全局物理端口失败", device.DeviceName));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "获取全局物理端口失败";
                        StepPreconditonEnabled = true;
                    }));
                    return false;
                }
                // On success the caller receives the interface list through the out parameter for
                // use by AddToDeviceList.
                return true;

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Builds the list-box entry for a device from its interface names and makes it the only
        /// entry shown. Port data objects are mutated on the background thread before being handed
        /// to the dispatcher, so only the bound collection change happens on the UI thread.
        /// </summary>
        private void AddToDeviceList(Device device, List<string> InterfaceBriefList)
        {
            try
            {
                // Separate enter and exit collections with separate PortNumbersData instances per
                // port, so checking a port in one list does not change its state in the other.
                var enterPortProtocolList = new ObservableCollection<PortNumbersData>();
                var exitPortProtocolList = new ObservableCollection<PortNumbersData>();

                foreach (var isValueList in InterfaceBriefList)
                {
                    enterPortProtocolList.Add((new PortNumbersData()
                    {
                        PortNumber = isValueList,
                        IsChecked = false,
                        IsEnabled = true
                    }));

                    exitPortProtocolList.Add((new PortNumbersData()
                    {
                        PortNumber = isValueList,
                        IsChecked = false,
                        IsEnabled = true
                    }));

                    // One log line per interface, so a device with N ports writes N lines.
                    Lgr.Info(String.Format("获取的物理接口:{0}", isValueList));
                }

                // New entries start with nothing selected, all navigation arrows collapsed and
                // manipulation and flashing off; the Device reference is kept so the later
                // flow-statistics run can reach the device.
                var deviceList = new DeviceDataList()
                {
                    DeviceName = device.DeviceName,
                    DeviceAddress = device.DeviceAddress,
                    DeviceId = 0,

                    PortProtocolEnterList = enterPortProtocolList,
                    PortProtocolExitList = exitPortProtocolList,

                    DeviceEnterSelected = 0,
                    DeviceExitSelected = 0,

                    LeftFirstIsVisible = Visibility.Collapsed,
                    LeftArrowIsVisible = Visibility.Collapsed,
                    RightArrowIsVisible = Visibility.Collapsed,
                    LeftLastIsVisible = Visibility.Collapsed,

                    IsManipulationEnabled = false,
                    IsFirstRightFlash = false,
                    IsFirstLeftFlash = false,
                    Device = device,
                    DeviceType = device.DeviceType,
                    DeviceTypeStr = device.Desc(),
                };


                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing before adding keeps the list at exactly one device; after the add,
                    // Count is always 1, so InitFlash is called with length 1.
                    if (ListBoxDataList.Count >= 1)
                    {
                        ListBoxDataList.Clear();
                    }
                    ListBoxDataList.Add(deviceList);
                    int length = ListBoxDataList.Count;
                    // Flash state is reinitialised for the new list size with no explicit enter or
                    // exit targets.
                    InitFlash(length, null, null);
                    LinkCheckDeviceIsVisble = Visibility.Visible;

                }));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the flow-statistics procedure for each device in the list box. The flag is reset
        /// both after the loop and in the catch, so it does not stay set when a device run throws.
        /// </summary>
        private void StartCheckFlowStatistics()
        {

            try
            {
                // isExecuteCheckFlow marks that a run is in progress for the length of the loop.
                isExecuteCheckFlow = true;
                foreach (var deviceData in ListBoxDataList)
                {
                    // A device run that fails by returning early lets the loop move on, while one
                    // that throws ends the loop at that device and lands in the catch below.
                    ExecuteCheckFlowStatistics(deviceData.Device);
                }
                isExecuteCheckFlow = false;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees a normal return.
                Lgr.Error("流统检测发生异常", ex);
                isExecuteCheckFlow = false;
            }
        }

        /// <summary>
        /// Performs step two for one device in a fixed order: risk confirmation, resource
        /// reservation, login, a check that the QoS policy echo is not a failure, configuration, a
        /// second confirmation, counter clearing, then the start of timing. Every early exit
        /// restores the wizard buttons and collapses all list-box arrows. The configuration is
        /// rolled back when the user declines the second confirmation or an exception follows a
        /// successful configuration. Logout and resource release happen in finally on every exit
        /// path.
        /// </summary>
        private void ExecuteCheckFlowStatistics(Device device)
        {
            // A fresh object owns the reserved resource; the same instance is passed to
            // deleteResouce in finally, so the reservation is released by identity.
            object userObj = new object();
            ResBase res = null;
            NewDeviceCommunication c = null;
            // Set only after the configuration commands succeed, so the catch block rolls back
            // only what was actually applied.
            var configApplied = false;
            #region  流统检测

            // Resets step two and step three to a clean running state and disables the start, next
            // and stop controls while the run is in progress.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                StepTwoResult = StepFlowStatisticsEnum.Run;
                StepTwoRunString = "开始流统检测...";
                StepThreeResult = StepFlowStatisticsEnum.Default;
                FlowStatisticsDisplaysPositive.Clear();
                FlowStatisticsDisplaysNegative.Clear();
                DescResultPositive = "";
                DescResultNegative = "";
                StepFlowCheckDetails = "";
                StepOneEnabled = false;
                StepTwoEnabled = true;
                ShallExpandStepTwo = true;
                StepThreeEnabled = false;
                ShallExpandStepThree = false;
                IsStartLink = false;
                IsNextEnable = false;
                IsStopLink = false;
                IsCheckResult = false;
            }));
            try
            {

                //step1 提醒风险
                var tipInfo = string.Format("如果所统计的流量需要匹配端口下、VLAN或全局的ACL策略，在进行流统检测时可能会造成流量无法正常匹配这些ACL，是否继续？");
                // Declining the ACL warning is reported as a successful user stop, not a failure,
                // and nothing has been touched on the device yet.
                if (!_notifyService.ShowConfirm(tipInfo, "请确认"))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Success;
                        StepTwoSuccessString = "用户停止统计";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        // The same block that collapses the arrows and turns off manipulation and
                        // flashing recurs in every exit branch below, so the list box never stays
                        // in an interactive state after the run ends.
                        foreach (var t in ListBoxDataList)
                        {
                            t.IsManipulationEnabled = false;
                            t.IsFirstLeftFlash = false;
                            t.IsFirstRightFlash = false;
                            t.IsLastFlash = false;
                            t.LeftFirstIsVisible = Visibility.Collapsed;
                            t.LeftArrowIsVisible = Visibility.Collapsed;
                            t.RightArrowIsVisible = Visibility.Collapsed;
                            t.LeftLastIsVisible = Visibility.Collapsed;
                        }
                    }));
                    return;
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepTwoRunString = "正在连接设备...";
                    StepFlowCheckDetails = "开始建立设备连接...\n";
                }));

                //step2 建立设备连接,增加设备资源
                if (device.IsTempDevice && tempDevVM.ConnectionType == ConnectionType.Com)
                {
                    //临时设备，通过串口连接
                    res = new ResDeviceCom(tempDevVM.ComVm.Port, userObj, ResUsageType.Normal,
                        LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING,
                            device.CompositeName));
                }
                else
                {
                    //资源中包含的是IP
                    res = new ResDevice(device, userObj, ResUsageType.Operation,
                        LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING,
                            device.CompositeName));
                }
                // Serial-connected temporary devices reserve a COM-port resource with Normal
                // usage; all other devices reserve a device resource with Operation usage,
                // carrying a localized busy message built from the composite name.
                var reason = string.Empty;
                // If the resource cannot be added, for example because it is already in use, the
                // reason is logged and the run stops before any login.
                if (!_resService.TryAddRes(res, ref reason))
                {
                    Lgr.Info(String.Format("{0}设备添加设备资源失败{1}", device.DeviceName, reason));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "添加设备资源失败";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        foreach (var t in ListBoxDataList)
                        {
                            t.IsManipulationEnabled = false;
                            t.IsFirstLeftFlash = false;
                            t.IsFirstRightFlash = false;
                            t.IsLastFlash = false;
                            t.LeftFirstIsVisible = Visibility.Collapsed;
                            t.LeftArrowIsVisible = Visibility.Collapsed;
                            t.RightArrowIsVisible = Visibility.Collapsed;
                            t.LeftLastIsVisible = Visibility.Collapsed;
                        }
                    }));
                    return;
                }

                // Temporary devices log in with the connection settings held by tempDevVM, other
                // devices with their own Device record.
                if (device.IsTempDevice)
                {
                    c = loginDevice(tempDevVM);

                }
                else
                {
                    c = loginDevice(device);
                }
                // A null connection means login failed; nothing has been configured yet, so no
                // rollback is needed.
                if (null == c)
                {
                    Lgr.Info(String.Format("{0}设备连接失败", device.DeviceName));

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "设备连接失败";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        foreach (var t in ListBoxDataList)
                        {
                            t.IsManipulationEnabled = false;
                            t.IsFirstLeftFlash = false;
                            t.IsFirstRightFlash = false;
                            t.IsLastFlash = false;
                            t.LeftFirstIsVisible = Visibility.Collapsed;
                            t.LeftArrowIsVisible = Visibility.Collapsed;
                            t.RightArrowIsVisible = Visibility.Collapsed;
                            t.LeftLastIsVisible = Visibility.Collapsed;
                        }
                    }));
                    return;

                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepTwoRunString = "正在配置信息...";
                    StepFlowCheckDetails = "开始配置信息...\n";
                }));
                //step3 配置信息
                // 判断设备是否有用户在进行“qos”配置操作
                var checkQosUser = c.ExecCmd("display qos policy interface", 20);
                // The echo is logged in full so the QoS check result can be traced afterwards.
                Lgr.Info(String.Format("display qos policy interface命令的回显信息是{0}", checkQosUser));

                // A failing echo for the QoS policy query is treated as another user configuring
                // QoS, and the run stops before any configuration is sent.
                if (JudgeEchoIsFail(checkQosUser))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "其他用户正在配置QoS,请稍后再试";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        foreach (var t in ListBoxDataList)
                        {
                            t.IsManipulationEnabled = false;
                            t.IsFirstLeftFlash = false;
                            t.IsFirstRightFlash = false;
                            t.IsLastFlash = false;
                            t.LeftFirstIsVisible = Visibility.Collapsed;
                            t.LeftArrowIsVisible = Visibility.Collapsed;
                            t.RightArrowIsVisible = Visibility.Collapsed;
                            t.LeftLastIsVisible = Visibility.Collapsed;
                        }
                    }));
                    return;

                }
                // The initial empty list is replaced by the out value from
                // ConfigFlowStatisticsInfo; the issued commands are shown in the details pane
                // whether configuration succeeds or fails.
                var commandList = new List<string>();
                if (!ConfigFlowStatisticsInfo(c, out commandList))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "配置信息时,下发命令失败,请查看日志信息";
                        StepFlowCheckDetails += "配置信息执行的脚本命令:\n";
                        foreach (var t in commandList)
                        {
                            StepFlowCheckDetails += t + "\n";
                        }
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        foreach (var t in ListBoxDataList)
                        {
                            t.IsManipulationEnabled = false;
                            t.IsFirstLeftFlash = false;
                            t.IsFirstRightFlash = false;
                            t.IsLastFlash = false;
                            t.LeftFirstIsVisible = Visibility.Collapsed;
                            t.LeftArrowIsVisible = Visibility.Collapsed;
                            t.RightArrowIsVisible = Visibility.Collapsed;
                            t.LeftLastIsVisible = Visibility.Collapsed;
                        }
                    }));
                    return;
                }
                // From here on the device carries the statistics configuration, so any later
                // exception triggers a rollback in the catch block.
                configApplied = true;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepFlowCheckDetails += "配置信息执行的脚本命令:\n";
                    foreach (var t in commandList)
                    {
                        StepFlowCheckDetails += t + "\n";
                    }
                    StepTwoRunString = "正在清空统计的端口计数...";
                    StepFlowCheckDetails += "开始清空统计的端口计数...\n";
                }));

                //step6 清空端口计数
                tipInfo = string.Format("流统检测需要清空所有端口的统计信息,是否继续?");
                // Declining the counter clear rolls back the configuration just applied before
                // returning.
                if (!_notifyService.ShowConfirm(tipInfo, "请确认"))
                {
                    //不继续,则退出流统检测

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Run;
                        StepTwoRunString = "正在还原配置";
                        StepFlowCheckDetails += "正在还原配置...\n";
                    }));
                    //还原设备配置
                    var commandDic = new List<string>(); ;
                    // The restore result decides whether step two ends as Success or Fail; both
                    // branches list the restore commands in the details pane.
                    if (RestoreConfiguration(c, true, out commandDic))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            StepTwoResult = StepFlowStatisticsEnum.Success;
                            StepTwoSuccessString = "还原配置成功";
                            StepTwoEnabled = true;
                            ShallExpandStepTwo = true;
                            StepThreeEnabled = false;
                            ShallExpandStepThree = false;
                            IsStartLink = true;
                            IsNextEnable = true;
                            IsStopLink = false;
                            IsCheckResult = false;
                            StepOneEnabled = true;
                            foreach (var t in ListBoxDataList)
                            {
                                t.IsManipulationEnabled = false;
                                t.IsFirstLeftFlash = false;
                                t.IsFirstRightFlash = false;
                                t.IsLastFlash = false;
                                t.LeftFirstIsVisible = Visibility.Collapsed;
                                t.LeftArrowIsVisible = Visibility.Collapsed;
                                t.RightArrowIsVisible = Visibility.Collapsed;
                                t.LeftLastIsVisible = Visibility.Collapsed;
                            }
                            StepTwoSuccessString = "还原配置成功";
                            StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                            foreach (var t in commandDic)
                            {
                                StepFlowCheckDetails += t + "\n";
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            StepTwoEnabled = true;
                            ShallExpandStepTwo = true;
                            StepThreeEnabled = false;
                            ShallExpandStepThree = false;
                            IsStartLink = true;
                            IsNextEnable = true;
                            IsStopLink = false;
                            IsCheckResult = false;
                            StepOneEnabled = true;
                            foreach (var t in ListBoxDataList)
                            {
                                t.IsManipulationEnabled = false;
                                t.IsFirstLeftFlash = false;
                                t.IsFirstRightFlash = false;
                                t.IsLastFlash = false;
                                t.LeftFirstIsVisible = Visibility.Collapsed;
                                t.LeftArrowIsVisible = Visibility.Collapsed;
                                t.RightArrowIsVisible = Visibility.Collapsed;
                                t.LeftLastIsVisible = Visibility.Collapsed;
                            }
                            StepTwoResult = StepFlowStatisticsEnum.Fail;
                            StepTwoFailString = "还原配置时,下发命令失败,请查看日志信息";
                            StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                            foreach (var t in commandDic)
                            {
                                StepFlowCheckDetails += t + "\n";
                            }
                        }));
                    }
                    // This return still runs finally, so the connection is logged out and the
                    // resource is released after the restore.
                    return;
                }
                // Port counters are cleared just before the start time is recorded, so the
                // statistics cover only traffic after this point.
                ClearPortPackets(c);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepFlowCheckDetails += "开始计时...\n";
                    StopTiming = "结束时间:";
                    // Start time is taken from the local clock; the stop label stays without a
                    // time until counting is stopped.
                    StartTiming = "开始时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    StopTimeVisibility = Visibility.Visible;
                    StartTimeVisibility = Visibility.Visible;
                    StepTwoResult = StepFlowStatisticsEnum.Success;
                    StepTwoSuccessString = "流统检测成功";
                    StepFlowCheckDetails += "正在统计流量计数,单击停止按钮来停止统计...\n";
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = true;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    // Only the stop control is enabled at the end of a successful run, leaving the
                    // user to stop counting.
                    IsNextEnable = false;
                    IsStartLink = false;
                    IsStopLink = true;
                    IsCheckResult = false;
                }));
            }
            catch (Exception ex)
            {
                // Rollback runs only when configuration was applied and a connection exists; its
                // own errors are logged and swallowed so the original exception is the one
                // rethrown.
                if (configApplied && c != null)
                {
                    try
                    {
                        List<string> restoreCommands;
                        RestoreConfiguration(c, true, out restoreCommands);
                    }
                    catch (Exception restoreEx)
                    {
                        Lgr.Error("还原配置失败", restoreEx);
                    }
                }
                // Returns the wizard to a state where step one and start can be used again after
                // the failure.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StepTwoResult = StepFlowStatisticsEnum.Fail;
                    StepTwoFailString = "流统检测发生异常";
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = true;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    IsNextEnable = true;
                    IsStopLink = false;
                    IsStartLink = true;
                    IsCheckResult = false;
                    StepOneEnabled = true;
                }));
                throw ex;

            }
                #endregion
            finally
                {
                    // Runs on every exit path, including early returns; only the device connection
                    // exception type is caught and logged here, while other logout exceptions
                    // propagate.
                    if (c != null)
                    {

                        //流程结束时下线登录的设备.
                        try
                        {
                            c.Logout();
                        }
                        catch (EvleliaDeviceConnException ex1)
                        {
                            Lgr.Error(
                             string.Format(
                                 LocalMessageManager.Instance.GetMessage(ex1.ErrorCode),
                                 ex1.Reason));
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.RELEASE_HAMMERCONN_FAILED));
                        }

                    }

                // Called on every exit, including paths that leave before the resource was added.
                deleteResouce(userObj, string.Empty);
            }

        }

        /// <summary>
        /// Builds the list of selected enter and exit ports from the shared devicedataList and
        /// reads each port's current inbound and outbound MQC settings from the device. Returns
        /// false when no port pair is selected or the connection is down; when the connection is
        /// down the out list still holds the parsed ports without MQC data.
        /// </summary>
        private bool GetReplaceInterfaceBrief(NewDeviceCommunication deviceCommuniactionPar, out List<InterfaceBriefPortItem> InterfaceBriefPortList)
        {
            try
            {
                // Assigned first so the out parameter has a value on every return, including the
                // early false.
                InterfaceBriefPortList = new List<InterfaceBriefPortItem>();
                //替换端口

                if (devicedataList.ExitPortProtocolStr == "无" || devicedataList.EnterPortProtocolStr == "无")
                {
                    // The literal "无" in either port string means that side has no port selected,
                    // so no ports are read.
                    Lgr.Info(String.Format("设备没有选择出入端口号"));
                    return false;
                }

                Lgr.Info(String.Format("获得全局替换接口入端口:{0},出端口:{1}", devicedataList.EnterPortProtocolStr, devicedataList.ExitPortProtocolStr));
                //替换入端口
                var replaceEnterPortList = Regex.Split(devicedataList.EnterPortProtocolStr, ",");
                // Port strings are comma-separated; splitting "A,B," gives "A", "B" and "", and
                // the blank entry is skipped below.
                var replaceExitPortList = Regex.Split(devicedataList.ExitPortProtocolStr, ",");
                // Enter ports are added before exit ports, so the list order is all enter entries
                // then all exit entries; a port chosen on both sides appears twice and is queried
                // twice.
                foreach (var isValue in replaceEnterPortList)
                {
                    if (!string.IsNullOrWhiteSpace(isValue))
                    {
                        var interfaceBriefPort = new InterfaceBriefPortItem();
                        interfaceBriefPort.type = EnumCollections.InterfaceBriefType.EnterPort;
                        interfaceBriefPort.name = isValue;
                        InterfaceBriefPortList.Add(interfaceBriefPort);
                    }
                }
                foreach (var isValue in replaceExitPortList)
                {
                    if (!string.IsNullOrWhiteSpace(isValue))
                    {
                        var interfaceBriefPort = new InterfaceBriefPortItem();
                        interfaceBriefPort.type = EnumCollections.InterfaceBriefType.ExitPort;
                        interfaceBriefPort.name = isValue;
                        InterfaceBriefPortList.Add(interfaceBriefPort);
                    }
                }

                // The connection state is checked once before the loop; commands for each port are
                // then sent without rechecking it.
                if (deviceCommuniactionPar.GetConnectionState())
                {
                    foreach (var interfaceBriefPort in InterfaceBriefPortList)
                    {
                        var command = "display current-configuration interface " + interfaceBriefPort.name;
                        var echo = deviceCommuniactionPar.ExecCmd(command, 20);
                        Lgr.Info(String.Format("{0}命令的回显信息是{1}", command, echo));

                        // The parser result is read as index 0 for the inbound setting and index 1
                        // for the outbound setting.
                        var inOutStr = _analysisEcoService.GetInterfaceBriefPortConfig(echo);
                        interfaceBriefPort.InboundMQC = inOutStr[0];
                        // A blank inbound setting marks the port as needing its inbound MQC
                        // replaced; the outbound flag below follows the same rule.
                        if (string.IsNullOrWhiteSpace(inOutStr[0]))
                        {
                            interfaceBriefPort.isReplaceInboundMQC = true;
                        }
                        interfaceBriefPort.OutboundMQC = inOutStr[1];
                        if (string.IsNullOrWhiteSpace(inOutStr[1]))
                        {
                            interfaceBriefPort.isReplaceOutboundMQC = true;
                        }
                    }
                    return true;
                }
                // Reached only when the connection is down, after the port list has already been
                // filled.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion
    }
}
