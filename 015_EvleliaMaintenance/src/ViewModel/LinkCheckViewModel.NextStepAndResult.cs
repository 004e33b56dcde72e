/*
 * Runs the first and third stages of a per-device link check against network devices, and removes
 * check configuration from a device. The first stage takes each selected device in turn through a
 * chain of steps: it registers a resource keyed by a fresh task object, logs in, reads the ACL
 * values and the MQC bindings of the chosen ports, and may let the user pick MQCs in a modal
 * window. Each step pushes status text and step flags to bound properties through the UI
 * dispatcher. The first failing step stops that device and leaves the flags in a retryable state.
 * The port list that stage fills is kept in a field, and the result display later reads it to
 * build the forward and reverse packet-count tables with a SUM row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Aspose.Words;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.View;
using System.Windows.Threading;
using static Evlelia.Maintenance.Model.EnumCollections;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.DeviceCommuniactionModule;
using log4net;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Utils.Communication;
using System.Windows.Input;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight.Threading;
using Evlelia.Maintenance.View.Components;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region 页面方法
        /// <summary>
        /// One static logger is shared by every instance, named after the view model type; all log
        /// calls in this file go through it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LinkCheckViewModel));
        //执行下一步（获取一些前置条件）
        private void ExecuteNextStep(Device device)
        {
            // The taskId is a fresh object that serves only as an identity. The resource is
            // registered with it, and the finally block passes the same object to deleteResouce,
            // so every exit releases exactly this call's resource: success, any early return, or a
            // thrown exception.
            object taskId = new object();
            ResBase res = null;
            NewDeviceCommunication deviceCommuniaction = null;
            try
            {
                // A device with either port protocol still at the placeholder "无" is rejected
                // before any resource or connection is made. The finally block still runs, but it
                // has no login to close.
                if (devicedataList.ExitPortProtocolStr == "无" || devicedataList.EnterPortProtocolStr == "无")
                {
                    Lgr.Info(string.Format("设备没有选择出入端口号"));
                    //显示获取前置条件失败
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        // Every failure branch sets the same flags. Step one shows Fail with its
                        // own reason, and steps two and three are disabled and collapsed.
                        // IsNextEnable stays true so the user can run this step again, while
                        // start, stop and check stay off.
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "没有选择出入端口号";
                        StepTwoEnabled = false;
                        ShallExpandStepTwo = false;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsNextEnable = true;
                        IsStartLink = false;
                        IsStopLink = false;
                        IsCheckResult = false;
                    }));
                    return;
                }
                //添加设备资源
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepOneRunString = "获取设备连接...";
                }));
                //判断设备类型
                if (device.IsTempDevice && tempDevVM.ConnectionType == ConnectionType.COM)
                {
                    res = new ResDeviceCom(tempDevVM.ComVm.Port, taskId, ResUsageType.ComResUsage, LocalMessageManager.Instance.GetMessage(AppsMessageCode.LinkCheckingExecuteStep, device.CompositeName));
                }
                else
                {
                    res = new ResDevice(device, taskId, ResUsageType.CommunicationResUsage, LocalMessageManager.Instance.GetMessage(AppsMessageCode.LinkCheckingResAdd, device.CompositeName));
                }
                string addExceptionMsg = string.Empty;
                // TryAddRes reports failure through its return value and writes any reason into
                // addExceptionMsg through the ref parameter. That reason is logged, and the user
                // sees a fixed text instead.
                bool flag = _resService.TryAddRes(res, ref addExceptionMsg);
                if (flag == false)
                {
                    Lgr.Info(string.Format("{0}设备添加设备资源失败{1}", device.DeviceName, addExceptionMsg));
                    //显示获取前置条件失败
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "添加设备资源失败";
                        StepTwoEnabled = false;
                        ShallExpandStepTwo = false;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsNextEnable = true;
                        IsStartLink = false;
                        IsStopLink = false;
                        IsCheckResult = false;
                    }));
                    return;
                }

                //远程登陆设备
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepOneRunString = "添加设备资源...";
                }));
                // The login branch tests only IsTempDevice, not the connection type. A temporary
                // device of any connection type therefore logs in through tempDevVM, and other
                // devices log in through the Device itself.
                if (device.IsTempDevice)
                {
                    deviceCommuniaction = loginDevice(tempDevVM);
                }
                else
                {
                    deviceCommuniaction = loginDevice(device);
                }
                // A null return from loginDevice is the only connection-failure signal checked
                // here. Because deviceCommuniaction stays null, the finally block skips Logout.
                if (deviceCommuniaction == null)
                {
                    Lgr.Info(string.Format("{0}设备连接失败", device.DeviceName));
                    //显示获取前置条件失败
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "设备连接失败";
                        StepTwoEnabled = false;
                        ShallExpandStepTwo = false;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsNextEnable = true;
                        IsStartLink = false;
                        IsStopLink = false;
                        IsCheckResult = false;
                    }));
                    return;
                }

                //获得M、N的值
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepOneRunString = "正在获取ACL M,N的值...";
                }));
                // The ACL result is written straight into the m_aclNumber field through out.
                // Nothing later in this method reads it, so the field carries it to code outside
                // this method.
                if (!ConfirmAclNmber(deviceCommuniaction, out m_aclNumber))
                {
                    Lgr.Info(string.Format("{0}设备获得ACL M,N的值失败", device.DeviceName));
                    //显示获取前置条件失败
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "设备获得ACL M,N的值失败";
                        StepTwoEnabled = false;
                        ShallExpandStepTwo = false;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsNextEnable = true;
                        IsStartLink = false;
                        IsStopLink = false;
                        IsCheckResult = false;
                    }));
                    return;
                }

                //获得出入方向的MQC的值
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepOneRunString = "正在获取出入方向的MQC...";
                }));
                // The port list goes into the m_interfaceBriefPortList field, which
                // CheckResultDisplay reads later. When several devices are processed in sequence,
                // each call overwrites the field, so only the last device's list survives.
                if (!GetReplaceInterfaceBrief(deviceCommuniaction, out m_interfaceBriefPortList))
                {
                    Lgr.Info(string.Format("{0}设备获得全局替换接口失败", device.DeviceName));
                    //显示获取前置条件失败
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepOneResult = StepFlowStatisticsEnum.Fail;
                        StepOneFailString = "设备获得全局替换MQC失败";
                        StepTwoEnabled = false;
                        ShallExpandStepTwo = false;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsNextEnable = true;
                        IsStartLink = false;
                        IsStopLink = false;
                        IsCheckResult = false;
                    }));
                    return;
                }
                //设置SelReplaceMQCWindow显示使用的数据集合和入口出口可见性
                //入方向的MQC的数据集合
                ObservableCollection<SelReplaceMQCItem> tempReplaceEnterMQCList = new ObservableCollection<SelReplaceMQCItem>();
                //出方向的MQC的数据集合
                ObservableCollection<SelReplaceMQCItem> tempReplaceExitMQCList = new ObservableCollection<SelReplaceMQCItem>();
                // Each port becomes at most one row, in the enter list or the exit list by its
                // type. A port with neither MQC set, or of another type, adds no row. For example,
                // an EnterPort with InboundMQC "P1" and no OutboundMQC gives an enter row
                // "P1(入方向)" with the outbound column collapsed.
                foreach (InterfaceBriefPortItem item in m_interfaceBriefPortList)
                {
                    SelReplaceMQCItem temp = new SelReplaceMQCItem();
                    switch (item.type)
                    {
                        case InterfaceBriefType.EnterPort:
                            if (!string.IsNullOrWhiteSpace(item.InboundMQC))
                            {
                                temp.InterfaceName = item.name;
                                temp.InboundMQC = item.InboundMQC + "(入方向)";
                                if (!string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    temp.OutboundMQC = item.OutboundMQC + "(出方向)";
                                }
                                else
                                {
                                    temp.OutboundMQCIsVisibility = Visibility.Collapsed;
                                }
                                tempReplaceEnterMQCList.Add(temp);
                            }
                            else if (!string.IsNullOrWhiteSpace(item.OutboundMQC))
                            {
                                temp.InboundMQCIsVisibility = Visibility.Collapsed;
                                temp.InterfaceName = item.name;
                                temp.OutboundMQC = item.OutboundMQC + "(出方向)";
                                tempReplaceEnterMQCList.Add(temp);
                            }
                            break;
                        case InterfaceBriefType.ExitPort:
                            if (!string.IsNullOrWhiteSpace(item.InboundMQC))
                            {
                                temp.InterfaceName = item.name;
                                temp.InboundMQC = item.InboundMQC + "(入方向)";
                                if (!string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    temp.OutboundMQC = item.OutboundMQC + "(出方向)";
                                }
                                else
                                {
                                    temp.OutboundMQCIsVisibility = Visibility.Collapsed;
                                }
                                tempReplaceExitMQCList.Add(temp);
                            }
                            else if (!string.IsNullOrWhiteSpace(item.OutboundMQC))
                            {
                                temp.InboundMQCIsVisibility = Visibility.Collapsed;
                                temp.InterfaceName = item.name;
                                temp.OutboundMQC = item.OutboundMQC + "(出方向)";
                                tempReplaceExitMQCList.Add(temp);
                            }
                            break;
                        default:
                            break;
                    }
                }

                //显示获取全局替换MQC窗口
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    // The selection window opens only if at least one list has rows. The three
                    // branches differ only in which list and caption are visible.
                    if (tempReplaceEnterMQCList.Count > 0 && tempReplaceExitMQCList.Count > 0)
                    {
                        SelMQCEnterListView = Visibility.Visible;
                        SelMQCEnterTextBlock = Visibility.Visible;
                        SelMQCExitListView = Visibility.Visible;
                        SelMQCExitTextBlock = Visibility.Visible;
                        // DataSourceType, Win and both lists are set before ShowDialog, so they
                        // are already in place when the dialog opens. Both lists are assigned even
                        // when one is empty.
                        DataSourceType = "ReplaceMQC";
                        SelReplaceMQCWindow selReplaceMQCWindow = new SelReplaceMQCWindow();
                        var dataContext = selReplaceMQCWindow.DataContext;
                        Win = selReplaceMQCWindow;

                        SelReplaceEnterMQCList = tempReplaceEnterMQCList;
                        SelReplaceExitMQCList = tempReplaceExitMQCList;

                        // ShowDialog runs inside Dispatcher.Invoke, and Invoke waits for its
                        // delegate to finish. This method, and the device loop that calls it,
                        // therefore stay blocked until the user closes the window.
                        selReplaceMQCWindow.ShowDialog();
                    }
                    else if (tempReplaceEnterMQCList.Count > 0 && tempReplaceExitMQCList.Count == 0)
                    {
                        SelMQCEnterListView = Visibility.Visible;
                        SelMQCEnterTextBlock = Visibility.Visible;
                        SelMQCExitListView = Visibility.Collapsed;
                        SelMQCExitTextBlock = Visibility.Collapsed;
                        DataSourceType = "ReplaceMQC";
                        SelReplaceMQCWindow selReplaceMQCWindow = new SelReplaceMQCWindow();
                        var dataContext = selReplaceMQCWindow.DataContext;
                        Win = selReplaceMQCWindow;

                        SelReplaceEnterMQCList = tempReplaceEnterMQCList;
                        SelReplaceExitMQCList = tempReplaceExitMQCList;

                        selReplaceMQCWindow.ShowDialog();
                    }
                    else if (tempReplaceEnterMQCList.Count == 0 && tempReplaceExitMQCList.Count > 0)
                    {
                        SelMQCEnterListView = Visibility.Collapsed;
                        SelMQCEnterTextBlock = Visibility.Collapsed;
                        SelMQCExitListView = Visibility.Visible;
                        SelMQCExitTextBlock = Visibility.Visible;
                        DataSourceType = "ReplaceMQC";
                        SelReplaceMQCWindow selReplaceMQCWindow = new SelReplaceMQCWindow();
                        var dataContext = selReplaceMQCWindow.DataContext;
                        Win = selReplaceMQCWindow;

                        SelReplaceEnterMQCList = tempReplaceEnterMQCList;
                        SelReplaceExitMQCList = tempReplaceExitMQCList;

                        selReplaceMQCWindow.ShowDialog();
                    }
                    //显示获取前置条件成功
                    StepOneResult = StepFlowStatisticsEnum.Success;
                    StepOneSuccessString = "获取前置条件成功";
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = true;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    IsNextEnable = true;
                    IsStartLink = true;
                    IsStopLink = false;
                    IsCheckResult = false;
                }));

            }
            catch (Exception ex)
            {
                // Any exception shows its message as the step-one failure and is then rethrown.
                // The finally block still logs out and releases the resource. The caller's loop
                // then stops, so devices after this one are not processed.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepOneResult = StepFlowStatisticsEnum.Fail;
                    StepOneFailString = ex.Message;
                    StepTwoEnabled = false;
                    ShallExpandStepTwo = false;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    IsNextEnable = true;
                    IsStartLink = false;
                    IsStopLink = false;
                    IsCheckResult = false;
                }));
                throw ex;
            }
            finally
            {
                //退出远程登陆设备
                if (deviceCommuniaction != null)
                {
                    // Logout errors of type EvleliaDeviceConnException are logged and swallowed,
                    // so a failed logout never keeps deleteResouce from running. Other exception
                    // types from Logout are not caught here.
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException evleliaDeviceEx)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(evleliaDeviceEx.ErrorCode), evleliaDeviceEx.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(AppsMessageCode.DeleteResource_Second_Failure));
                    }
                }
                deleteResouce(taskId, string.Empty);
            }
        }
        //执行下一步命令
        private void ExecuteNextStepCommand()
        {
            // Runs on the calling thread and handles the devices one at a time. isExecuteNextStep
            // is true for the whole loop, and the data grid is disabled meanwhile. Both are reset
            // on normal completion and in the catch.
            try
            {
                isExecuteNextStep = true;
                // UserDataRecordThread starts on its own thread before the device loop begins. It
                // is not joined, so it runs alongside the loop and may outlive it.
                Thread DataRecordThreadAction = new Thread(UserDataRecordThread);
                DataRecordThreadAction.Start();
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    DataGridIsEnabled = false;
                }));
                // A device whose ExecuteNextStep rethrows ends the loop at that device. The catch
                // below logs it and re-enables the grid, and the remaining devices are skipped.
                foreach (DeviceDataList item in ListBoxDataList)
                {
                    //执行下一步
                    ExecuteNextStep(item.Device);
                }
                isExecuteNextStep = false;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    DataGridIsEnabled = true;
                }));
            }
            catch (System.Exception ex)
            {
                Lgr.Error("执行下一步失败", ex);
                isExecuteNextStep = false;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    DataGridIsEnabled = true;
                }));
            }
        }
        //显示获得的检查结果
        private void CheckResultDisplay()
        {
            // Builds the forward and reverse traffic tables from the packet counts stored in
            // m_interfaceBriefPortList. isExecuteCheckResult is true while this runs. Both tables
            // are cleared on the UI thread first, so repeated calls do not pile up rows.
            try
            {
                isExecuteCheckResult = true;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = false;
                    StepThreeEnabled = true;
                    ShallExpandStepThree = true;
                    StepThreeResult = StepFlowStatisticsEnum.Default;
                    IsStartLink = true;
                    IsNextEnable = true;
                    IsStopLink = false;
                    IsCheckResult = true;
                    IsExportEnable = true;
                    //数据统计显示重置
                    FlowStatisticsDisplaysPositive.Clear();
                    FlowStatisticsDisplaysNegative.Clear();
                }));
                // The four sums add up the same counts that go into the four dictionaries. They
                // feed the SUM rows appended at the end.
                int enterPositiveSum = 0, exitPositiveSum = 0;
                int enterNegativeSum = 0, exitNegativeSum = 0;
                Dictionary<string, string> DescResultEnterPositiveDic = new Dictionary<string, string>();
                Dictionary<string, string> DescResultExitPositiveDic = new Dictionary<string, string>();
                Dictionary<string, string> DescResultEnterNegativeDic = new Dictionary<string, string>();
                Dictionary<string, string> DescResultExitNegativeDic = new Dictionary<string, string>();
                // Forward traffic pairs EnterPort inbound counts with ExitPort outbound counts.
                // Reverse traffic pairs ExitPort inbound counts with EnterPort outbound counts.
                // Each port adds at most one inbound entry and one outbound entry, and empty
                // counts are skipped.
                foreach (var item in m_interfaceBriefPortList)
                {
                    if (item.type == InterfaceBriefType.EnterPort && !string.IsNullOrEmpty(item.InboundPackets))
                    {
                        // Dictionary.Add throws on a repeated interface name. That exception, or
                        // int.Parse failing on a non-numeric count, goes to the catch, which marks
                        // step three Fail. Rows already added stay in the tables.
                        DescResultEnterPositiveDic.Add(item.name, item.InboundPackets);
                        Lgr.Info(string.Format("{0}入口端接受数量{1}*******", item.name, item.InboundPackets));
                        enterPositiveSum += int.Parse(item.InboundPackets);
                    }
                    else if (item.type == InterfaceBriefType.ExitPort && !string.IsNullOrEmpty(item.InboundPackets))
                    {
                        DescResultEnterNegativeDic.Add(item.name, item.InboundPackets);
                        Lgr.Info(string.Format("{0}出口端接受数量{1}*******", item.name, item.InboundPackets));
                        enterNegativeSum += int.Parse(item.InboundPackets);
                    }
                    if (item.type == InterfaceBriefType.ExitPort && !string.IsNullOrEmpty(item.OutboundPackets))
                    {
                        DescResultExitPositiveDic.Add(item.name, item.OutboundPackets);
                        Lgr.Info(string.Format("{0}入口端发送数量{1}*********", item.name, item.OutboundPackets));
                        exitPositiveSum += int.Parse(item.OutboundPackets);
                    }
                    else if (item.type == InterfaceBriefType.EnterPort && !string.IsNullOrEmpty(item.OutboundPackets))
                    {
                        DescResultExitNegativeDic.Add(item.name, item.OutboundPackets);
                        Lgr.Info(string.Format("{0}出口端发送数量{1}*********", item.name, item.OutboundPackets));
                        exitNegativeSum += int.Parse(item.OutboundPackets);
                    }
                }
                // Row building runs on the UI thread because it changes the bound collections
                // directly.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    int displyaNum = 1;
                    //统计和显示正向流量
                    if (DescResultEnterPositiveDic.Count >= DescResultExitPositiveDic.Count)
                    {
                        foreach (var item in DescResultEnterPositiveDic)
                        {
                            FlowStatisticsDisplaysPositive.Add(new FlowStatisticsDisplay
                            {
                                DisplayEnterInterface = item.Key,
                                DisplayExitInterface = "",
                                DisplayNum = displyaNum.ToString(),
                                DisplayReciveNum = item.Value,
                                DisplaySendNum = ""
                            });
                            displyaNum = displyaNum + 1;
                        }
                        // The pairing is by position only: the first exit entry joins the first
                        // enter row, and so on. An enter port and an exit port share a row only
                        // because of the order in which they were added.
                        int i = 0;
                        foreach (var item in DescResultExitPositiveDic)
                        {
                            //取出已经存在的项，再修改
                            FlowStatisticsDisplay temp = FlowStatisticsDisplaysPositive[i];
                            temp.DisplayExitInterface = item.Key;
                            temp.DisplaySendNum = item.Value;
                            //i++操作要放在赋值语句执行完毕后，不能影响到下一条语句
                            i = i + 1;
                        }
                    }
                    else
                    {
                        foreach (var item in DescResultExitPositiveDic)
                        {
                            FlowStatisticsDisplaysPositive.Add(new FlowStatisticsDisplay
                            {
                                DisplayEnterInterface = "",
                                DisplayExitInterface = item.Key,
                                DisplayNum = displyaNum.ToString(),
                                DisplayReciveNum = "",
                                DisplaySendNum = item.Value
                            });
                            displyaNum = displyaNum + 1;
                        }
                        int i = 0;
                        foreach (var item in DescResultEnterPositiveDic)
                        {
                            //取出已经存在的项，再修改
                            FlowStatisticsDisplay temp = FlowStatisticsDisplaysPositive[i];
                            temp.DisplayEnterInterface = item.Key;
                            temp.DisplayReciveNum = item.Value;
                            //i++操作要放在赋值语句执行完毕后，不能影响到下一条语句
                            i = i + 1;
                        }
                    }
                    // displyaNum is now one past the last forward row, so it becomes the number of
                    // the forward SUM row. It is saved here because the counter is reset for the
                    // reverse table. In the example above, the SUM row is numbered 3 with received
                    // 150 and sent 140.
                    int positiveDisplayNum = displyaNum;
                    //统计和显示反向流量
                    displyaNum = 1;
                    // The reverse table follows the same larger-side-first rule, using the
                    // ExitPort inbound and EnterPort outbound dictionaries.
                    if (DescResultEnterNegativeDic.Count >= DescResultExitNegativeDic.Count)
                    {
                        foreach (var item in DescResultEnterNegativeDic)
                        {
                            FlowStatisticsDisplaysNegative.Add(new FlowStatisticsDisplay
                            {
                                DisplayEnterInterface = item.Key,
                                DisplayExitInterface = "",
                                DisplayNum = displyaNum.ToString(),
                                DisplayReciveNum = item.Value,
                                DisplaySendNum = ""
                            });
                            displyaNum = displyaNum + 1;
                        }
                        int i = 0;
                        foreach (var item in DescResultExitNegativeDic)
                        {
                            //取出已经存在的项，再修改
                            FlowStatisticsDisplay temp = FlowStatisticsDisplaysNegative[i];
                            temp.DisplayExitInterface = item.Key;
                            temp.DisplaySendNum = item.Value;
                            //i++操作要放在赋值语句执行完毕后，不能影响到下一条语句
                            i = i + 1;
                        }
                    }
                    else
                    {
                        foreach (var item in DescResultExitNegativeDic)
                        {
                            FlowStatisticsDisplaysNegative.Add(new FlowStatisticsDisplay
                            {
                                DisplayEnterInterface = "",
                                DisplayExitInterface = item.Key,
                                DisplayNum = displyaNum.ToString(),
                                DisplayReciveNum = "",
                                DisplaySendNum = item.Value
                            });
                            displyaNum = displyaNum + 1;
                        }
                        int i = 0;
                        foreach (var item in DescResultEnterNegativeDic)
                        {
                            //取出已经存在的项，再修改
                            FlowStatisticsDisplay temp = FlowStatisticsDisplaysNegative[i];
                            temp.DisplayEnterInterface = item.Key;
                            temp.DisplayReciveNum = item.Value;
                            //i++操作要放在赋值语句执行完毕后，不能影响到下一条语句
                            i = i + 1;
                        }
                    }
                    //添加SUM项
                    FlowStatisticsDisplaysPositive.Add(new FlowStatisticsDisplay
                    {
                        DisplayEnterInterface = "SUM",
                        DisplayExitInterface = "SUM",
                        DisplayNum = positiveDisplayNum.ToString(),
                        DisplayReciveNum = enterPositiveSum.ToString(),
                        DisplaySendNum = exitPositiveSum.ToString()
                    });
                    // The reverse SUM row uses the counter as it stands after the reverse rows,
                    // which is one past the last reverse row. With no reverse data at all, the SUM
                    // row is numbered 1 and shows zeros.
                    FlowStatisticsDisplaysNegative.Add(new FlowStatisticsDisplay
                    {
                        DisplayEnterInterface = "SUM",
                        DisplayExitInterface = "SUM",
                        DisplayNum = displyaNum.ToString(),
                        DisplayReciveNum = enterNegativeSum.ToString(),
                        DisplaySendNum = exitNegativeSum.ToString()
                    });
                }));
                // isExecuteCheckResult is cleared both here and in the catch, so the flag does not
                // stay set after a failure.
                isExecuteCheckResult = false;
            }
            catch (System.Exception ex)
            {
                // On failure only StepThreeResult changes. The flags set at the start of this
                // method, such as IsCheckResult and IsExportEnable, keep their new values.
                Lgr.Error("显示检查结果失败", ex);
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepThreeResult = StepFlowStatisticsEnum.Fail;
                }));
                isExecuteCheckResult = false;
            }
        }
        //恢复配置前删除已下发的QoS策略和ACL
        private void BeforeRestoreConfiguration(NewDeviceCommunication deviceCommuniactionPar)
        {
            // Reads the running configuration once and makes every decision from that text.
            // Because the ACL numbers come from the saved text, they can still be found after the
            // classifiers holding them have been removed. The removals go from outermost to
            // innermost reference: interface bindings, then policies, behavior, classifiers and
            // finally the ACLs.
            try
            {
                //先找到配置中被应用的接口，删除掉
                string currentConfigInformation = deviceCommuniactionPar.ExecCmd("display current-configuration", 20);
                Lgr.Info(string.Format("{0}命令的回显信息是{1}", "display current-configuration", currentConfigInformation));
                deviceCommuniactionPar.ExecCmd("system-view", 20);
                // Splitting on the word "interface" gives chunks that each begin just after one
                // occurrence of that word. Text before the first occurrence yields no interface
                // name and is skipped. For example, "interface GigabitEthernet1/0/1 ... qos apply
                // policy ACC_Policy_UP inbound" gives the name GigabitEthernet1/0/1 and sends one
                // undo for that binding.
                string[] interfaceSplit = currentConfigInformation.Split(new string[] { "interface" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < interfaceSplit.Length; i++)
                {
                    string interfaceName = Regex.Match(interfaceSplit[i], @"(?<interfaceName>(GigabitEthernet|Ethernet|Ten-gigabitethernet)\S+)", RegexOptions.IgnoreCase).Groups["interfaceName"].Value;
                    if (!string.IsNullOrWhiteSpace(interfaceName))
                    {
                        // Each of the four bindings is checked on its own, so one interface can
                        // receive several undo commands. The interface command is re-entered
                        // before each one.
                        if (Regex.IsMatch(interfaceSplit[i], @"qos apply policy ACC_Policy_UP outbound"))
                        {
                            deviceCommuniactionPar.ExecCmd("interface " + interfaceName, 20);
                            deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP outbound", 20);
                        }
                        if (Regex.IsMatch(interfaceSplit[i], @"qos apply policy ACC_Policy_UP inbound"))
                        {
                            deviceCommuniactionPar.ExecCmd("interface " + interfaceName, 20);
                            deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP inbound", 20);
                        }
                        if (Regex.IsMatch(interfaceSplit[i], @"qos apply policy ACC_Policy_DOWN outbound"))
                        {
                            deviceCommuniactionPar.ExecCmd("interface " + interfaceName, 20);
                            deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN outbound", 20);
                        }
                        if (Regex.IsMatch(interfaceSplit[i], @"qos apply policy ACC_Policy_DOWN inbound"))
                        {
                            deviceCommuniactionPar.ExecCmd("interface " + interfaceName, 20);
                            deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN inbound", 20);
                        }
                    }
                }
                //删除配置的策略
                if (currentConfigInformation.Contains("qos policy ACC_Policy_UP"))
                {
                    deviceCommuniactionPar.ExecCmd("undo qos policy ACC_Policy_UP", 20);
                }
                if (currentConfigInformation.Contains("qos policy ACC_Policy_DOWN"))
                {
                    deviceCommuniactionPar.ExecCmd("undo qos policy ACC_Policy_DOWN", 20);
                }
                if (currentConfigInformation.Contains("traffic behavior ACC_Behavior"))
                {
                    deviceCommuniactionPar.ExecCmd("undo traffic behavior ACC_Behavior", 20);
                }
                if (currentConfigInformation.Contains("traffic classifier ACC_Classifier_UP"))
                {
                    deviceCommuniactionPar.ExecCmd("undo traffic classifier ACC_Classifier_UP", 20);
                }
                if (currentConfigInformation.Contains("traffic classifier ACC_Classifier_DOWN"))
                {
                    deviceCommuniactionPar.ExecCmd("undo traffic classifier ACC_Classifier_DOWN", 20);
                }
                //去删除匹配自定义acl的M和N的ACL值
                if (Regex.IsMatch(currentConfigInformation, @"traffic\s+classifier\s+ACC_Classifier_UP\s+operator\s+and(\n|\r\n|\s+)\s*if-match\s+acl\s+\d+"))
                {
                    string aclNumberM = Regex.Match(currentConfigInformation, @"traffic\s+classifier\s+ACC_Classifier_UP\s+operator\s+and(\n|\r\n|\s+)\s*if-match\s+acl\s+(?<aclNumberM>\d+)").Groups["aclNumberM"].Value;
                    deviceCommuniactionPar.ExecCmd("undo acl number " + aclNumberM, 20);
                }
                if (Regex.IsMatch(currentConfigInformation, @"traffic\s+classifier\s+ACC_Classifier_DOWN\s+operator\s+and(\n|\r\n|\s+)\s*if-match\s+acl\s+\d+"))
                {
                    string aclNumberN = Regex.Match(currentConfigInformation, @"traffic\s+classifier\s+ACC_Classifier_DOWN\s+operator\s+and(\n|\r\n|\s+)\s*if-match\s+acl\s+(?<aclNumberN>\d+)").Groups["aclNumberN"].Value;
                    deviceCommuniactionPar.ExecCmd("undo acl number " + aclNumberN, 20);
                }
            }
            catch (Exception ex)
            {
                // Any device or parsing error is rethrown to the caller. This method does not
                // catch it locally, and no step flags are set here.
                throw ex;
            }
        }

        /// <summary>
        /// 判断设备传回的信息是否是执行失败信息
        /// </summary>
        /// <param name="strEcho">设备传回的信息</param>
        /// <returns>True表示执行失败，false表示继续执行</returns>
        private bool JudgeEchoIsFail(string strEcho)
        {
            // Matching is done on the lowercased echo, so the letter case of the device output
            // does not matter. A null echo skips both checks and returns false.
            try
            {
                //表示调用命令时锁定其他的系统视图
                if (strEcho != null && Regex.IsMatch(strEcho.ToLower(), @"error:\s+another\s+user\s+is\s+configuring"))
                {
                    return true;
                }
                //执行的命令失误
                if (strEcho != null && Regex.IsMatch(strEcho.ToLower(), @"unrecognized\s+command\s+found\s+at"))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //准备小技巧的数据
        private Dictionary<string, string> SetTipsList()
        {
            // Returns a new dictionary holding one entry: the tip title as the key and the tip
            // body as the value. Each call builds it again.
            Dictionary<string, string> TipsList = new Dictionary<string, string>();
            string temp = "小技巧-链路流统检测匹配类型";
            // The body is a verbatim string, so the leading indentation and line breaks of every
            // line are part of its value. The img tags point to embedded resource paths that
            // whatever displays the tip must resolve.
            string body = @"方法一：匹配类型选择IP地址,输入源IP地址、目的IP地址
                            <img src=""/Evlelia.Maintenance.Resources.TipImages.linkcheck1_1.png"" />
                            注意:
                            1、输入的IP地址格式需要符合ip地址条件(每个数字不能超过255，如果超过,则会自动改为255)。
                            2、上图中源IP地址为203.0.113.15，目的IP地址为172.16.58.24，那么上行流量是指源IP为203.0.113.15、目的IP地址为172.16.58.24的数据流，下行流量是指源IP为172.16.58.24、目的IP地址为203.0.113.15的数据流。对于其他匹配类型类似。
                            方法二：匹配类型选择MAC地址,输入源MAC地址、目的MAC地址
                             <img src=""/Evlelia.Maintenance.Resources.TipImages.linkcheck1_2.png"" />
                            注意:
                               源MAC地址和目的MAC地址的格式为:ffff-ffff-ffff(其中f为【a-f、A-F、0-9】的任意一个)
                            方法三：匹配类型选择自定义ACL,输入M、N的值
                             <img src=""/Evlelia.Maintenance.Resources.TipImages.linkcheck1_3.png"" />
                            注意:
                                 M、N皆为数字
                                 使用自定义ACL的匹配类型时，需要事先在设备中配置用于匹配去程流量的ACL M和用于匹配回程流量ACL N，然后在匹配类型输入框中输入M和N的值。";
            TipsList.Add(temp, body);
            return TipsList;
        }
        #endregion

        /// <summary>
        /// Declared inside the view model, so outside code refers to it as
        /// LinkCheckViewModel.CloseWindowEventHandler. It takes no arguments and returns nothing.
        /// </summary>
        public delegate void CloseWindowEventHandler();
    }
}
