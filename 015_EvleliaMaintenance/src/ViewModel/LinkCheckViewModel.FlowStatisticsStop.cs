/*
 * Stops a flow-statistics check on devices and removes the ACC_* QoS configuration from them,
 * while driving the step-two status fields of the view model. StopCheckFlowStatistics walks
 * ListBoxDataList and calls ExecuteStopCheckFlowStatistics for each device. That method reserves
 * the device through _resService, logs in, reads the final counters with SaveFlowStatisticsCount,
 * and then calls RestoreConfiguration. RestoreConfiguration sends undo commands for each port in
 * the shared m_interfaceBriefPortList, then deletes the policies, behavior, classifiers and ACLs,
 * collecting a per-command success or failure line for display. ClearPortPackets resets interface
 * counters and falls back to the same restore if anything throws. Bound properties are changed
 * only inside Application.Current.Dispatcher.Invoke, so these methods can run off the UI thread.
 */
using System;
using System.Collections.Generic;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Model;
using static Evlelia.Maintenance.Model.EnumCollections;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Model.DbMap;
using log4net;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Model.LocalResource;
using System.Windows;
using Evlelia.DeviceCommuniactionModule;
using System.Windows.Threading;
using System.Windows.Controls;
using Aspose.Words;
using Newtonsoft.Json;
using log4net.Config;
using GalaSoft.MvvmLight;
using Evlelia.Common.Utils;
using System.Xml.Serialization;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region 恢复通过设备的配置

        /// <summary>
        /// 恢复通过设备的配置
        /// </summary>
        private bool RestoreConfiguration(NewDeviceCommunication deviceCommuniactionPar, bool isCanRestore, out List<string> commandDic)
        {
            // isExecuteSuccess works as a latch: it starts as isCanRestore and can only turn from
            // true to false. Once it is false, every later command is skipped but still added to
            // commandDic as failed, so the list shows each step of the script in order. Example:
            // with isCanRestore false, nothing is sent. Every entry from system-view to return is
            // recorded as failed, and false is returned.
            bool isExecuteSuccess = isCanRestore;            
            try
            {
                // A disconnected device never reaches the command sequence, because the else
                // branch logs and throws. commandDic is assigned only on this path, and the throw
                // in the other branch is what satisfies the out-parameter rule.
                if (deviceCommuniactionPar.GetConnectionState())
                {
                    commandDic = new List<string>();
                    if (isExecuteSuccess)
                    {
                        // The echo of system-view is not passed to JudgeEchoIsFail, so the command
                        // is recorded as succeeded whenever it is sent.
                        deviceCommuniactionPar.ExecCmd("system-view", 20);
                        commandDic.Add("system-view  成功");
                    }
                    else
                    {
                        commandDic.Add("system-view  失败");
                    }
                    // Each port is entered with interface plus its name before its qos commands,
                    // so those commands run in that interface's context. Only EnterPort and
                    // ExitPort items are handled. Any other type matches no case and adds no
                    // commands and no entries.
                    foreach (var item in m_interfaceBriefPortList)
                    {
                        switch (item.type)
                        {
                            // On an entry port, inbound restoring removes ACC_Policy_UP and
                            // outbound restoring removes ACC_Policy_DOWN. Exit ports use the
                            // opposite pairing.
                            case InterfaceBriefType.EnterPort:
                                if (isExecuteSuccess)
                                {
                                    var returnValue = deviceCommuniactionPar.ExecCmd("interface " + item.name, 20);
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "interface " + item.name, returnValue));
                                    // A failed interface command trips the latch, so none of this
                                    // port's qos commands, and nothing after them, is sent.
                                    if (JudgeEchoIsFail(returnValue))
                                    {
                                        commandDic.Add("interface " + item.name + "   失败");
                                        isExecuteSuccess = false;
                                    }
                                    else
                                    {
                                        commandDic.Add("interface " + item.name + "   成功");
                                    }
                                }
                                else
                                {
                                    commandDic.Add("interface " + item.name + "   失败");
                                }
                                // If InboundMQC is null, empty or only whitespace, only the undo
                                // is sent. Otherwise the undo is followed by qos apply policy with
                                // the InboundMQC value. Nothing happens for this direction while
                                // isExecuteReplaceInboundMQC is false.
                                if (item.isExecuteReplaceInboundMQC && string.IsNullOrWhiteSpace(item.InboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_UP inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   成功");
                                            // The flag is cleared only after the last command for
                                            // this direction succeeds. A port whose restore failed
                                            // keeps the flag set, so a later RestoreConfiguration
                                            // call processes it again.
                                            item.isExecuteReplaceInboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   失败");
                                    }
                                }
                                else if (item.isExecuteReplaceInboundMQC && !string.IsNullOrWhiteSpace(item.InboundMQC))
                                {
                                    // In the two-step case a successful undo is recorded but does
                                    // not clear the flag. The flag waits for the re-apply below to
                                    // succeed.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_UP inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   成功");
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_UP inbound   失败");
                                    }
                                    // The re-apply shares the latch. If the undo failed, the
                                    // re-apply is skipped and recorded as failed, and
                                    // isExecuteReplaceInboundMQC stays true.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("qos apply policy " + item.InboundMQC + " inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy " + item.InboundMQC + " inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   成功");
                                            item.isExecuteReplaceInboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   失败");
                                    }
                                }
                                // The outbound direction of an entry port follows the same two
                                // cases as inbound. ACC_Policy_DOWN is the policy removed, and
                                // OutboundMQC is the value re-applied when it is not blank.
                                if (item.isExecuteReplaceOutboundMQC && string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_DOWN outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   成功");
                                            item.isExecuteReplaceOutboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   失败");
                                    }
                                }
                                else if (item.isExecuteReplaceOutboundMQC && !string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    // As with inbound, a successful undo alone leaves
                                    // isExecuteReplaceOutboundMQC set when an OutboundMQC value is
                                    // present.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_DOWN outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   成功");
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_DOWN outbound   失败");
                                    }
                                    // Re-applying OutboundMQC clears isExecuteReplaceOutboundMQC
                                    // only on success. On any failure the port stays marked for an
                                    // outbound restore.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("qos apply policy " + item.OutboundMQC + " outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy " + item.OutboundMQC + " outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   成功");
                                            item.isExecuteReplaceOutboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   失败");
                                    }
                                }
                                break;
                            // Exit ports repeat the entry-port sequence with the policies swapped.
                            // Inbound undoes ACC_Policy_DOWN and outbound undoes ACC_Policy_UP,
                            // and a non-blank InboundMQC or OutboundMQC is re-applied afterwards.
                            case InterfaceBriefType.ExitPort:
                                if (isExecuteSuccess)
                                {
                                    var returnValue = deviceCommuniactionPar.ExecCmd("interface " + item.name, 20);
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "interface " + item.name, returnValue));
                                    // As for entry ports, a failure here blocks every remaining
                                    // command of the whole script, including the global deletions
                                    // after the loop.
                                    if (JudgeEchoIsFail(returnValue))
                                    {
                                        commandDic.Add("interface " + item.name + "   失败");
                                        isExecuteSuccess = false;
                                    }
                                    else
                                    {
                                        commandDic.Add("interface " + item.name + "   成功");
                                    }
                                }
                                else
                                {
                                    commandDic.Add("interface " + item.name + "   失败");
                                }
                                // A whitespace-only InboundMQC counts as absent, as in the
                                // entry-port case. Only the undo is sent, and its success clears
                                // the flag.
                                if (item.isExecuteReplaceInboundMQC && string.IsNullOrWhiteSpace(item.InboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_DOWN inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   成功");
                                            item.isExecuteReplaceInboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   失败");
                                    }
                                }
                                else if (item.isExecuteReplaceInboundMQC && !string.IsNullOrWhiteSpace(item.InboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_DOWN inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_DOWN inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   成功");
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_DOWN inbound   失败");
                                    }
                                    // Example: with InboundMQC "P1" on an exit port, full success
                                    // adds undo qos apply policy ACC_Policy_DOWN inbound and then
                                    // qos apply policy P1 inbound, both marked succeeded, and the
                                    // flag is cleared.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("qos apply policy " + item.InboundMQC + " inbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy " + item.InboundMQC + " inbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   成功");
                                            item.isExecuteReplaceInboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("qos apply policy " + item.InboundMQC + " inbound   失败");
                                    }
                                }
                                // Outbound on an exit port removes ACC_Policy_UP. With no
                                // OutboundMQC, that single undo clears the flag on success.
                                if (item.isExecuteReplaceOutboundMQC && string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_UP outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   成功");
                                            item.isExecuteReplaceOutboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   失败");
                                    }
                                }
                                else if (item.isExecuteReplaceOutboundMQC && !string.IsNullOrWhiteSpace(item.OutboundMQC))
                                {
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos apply policy ACC_Policy_UP outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy ACC_Policy_UP outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   成功");
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("undo qos apply policy ACC_Policy_UP outbound   失败");
                                    }
                                    // The same latch and flag rule applies: OutboundMQC is
                                    // re-applied only if the undo succeeded, and only this
                                    // re-apply clears the flag.
                                    if (isExecuteSuccess)
                                    {
                                        var returnValue = deviceCommuniactionPar.ExecCmd("qos apply policy " + item.OutboundMQC + " outbound", 20);
                                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy " + item.OutboundMQC + " outbound", returnValue));
                                        if (JudgeEchoIsFail(returnValue))
                                        {
                                            commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   失败");
                                            isExecuteSuccess = false;
                                        }
                                        else
                                        {
                                            commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   成功");
                                            item.isExecuteReplaceOutboundMQC = false;
                                        }
                                    }
                                    else
                                    {
                                        commandDic.Add("qos apply policy " + item.OutboundMQC + " outbound   失败");
                                    }
                                }
                                break;
                        }
                    }
                    // After all ports, the global objects are deleted in a fixed order: both
                    // policies, the behavior, the two classifiers, and then the ACLs. The policies
                    // are removed before the behavior and classifiers they are built from.
                    if (isExecuteSuccess)
                    {
                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos policy ACC_Policy_UP", 20);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos policy ACC_Policy_UP", returnValue));
                        if (JudgeEchoIsFail(returnValue))
                        {
                            commandDic.Add("undo qos policy ACC_Policy_UP   失败");
                            isExecuteSuccess = false;
                        }
                        else
                        {
                            commandDic.Add("undo qos policy ACC_Policy_UP   成功");
                        }
                    }
                    else
                    {
                        commandDic.Add("undo qos policy ACC_Policy_UP   失败");
                    }
                    // A failure deleting ACC_Policy_UP leaves this command and every later
                    // deletion unsent and marked as failed.
                    if (isExecuteSuccess)
                    {
                        var returnValue = deviceCommuniactionPar.ExecCmd("undo qos policy ACC_Policy_DOWN", 20);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos policy ACC_Policy_DOWN", returnValue));
                        if (JudgeEchoIsFail(returnValue))
                        {
                            commandDic.Add("undo qos policy ACC_Policy_DOWN   失败");
                            isExecuteSuccess = false;
                        }
                        else
                        {
                            commandDic.Add("undo qos policy ACC_Policy_DOWN   成功");
                        }
                    }
                    else
                    {
                        commandDic.Add("undo qos policy ACC_Policy_DOWN   失败");
                    }
                    // ACC_Behavior is deleted only when both policy deletions succeeded.
                    if (isExecuteSuccess)
                    {
                        var returnValue = deviceCommuniactionPar.ExecCmd("undo traffic behavior ACC_Behavior", 20);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo traffic behavior ACC_Behavior", returnValue));
                        if (JudgeEchoIsFail(returnValue))
                        {
                            commandDic.Add("undo traffic behavior ACC_Behavior   失败");
                            isExecuteSuccess = false;
                        }
                        else
                        {
                            commandDic.Add("undo traffic behavior ACC_Behavior   成功");
                        }
                    }
                    else
                    {
                        commandDic.Add("undo traffic behavior ACC_Behavior   失败");
                    }
                    // The classifiers come after the behavior, in UP then DOWN order, and each
                    // uses the same latch.
                    if (isExecuteSuccess)
                    {
                        var returnValue = deviceCommuniactionPar.ExecCmd("undo traffic classifier ACC_Classifier_UP", 20);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo traffic classifier ACC_Classifier_UP", returnValue));
                        if (JudgeEchoIsFail(returnValue))
                        {
                            commandDic.Add("undo traffic classifier ACC_Classifier_UP   失败");
                            isExecuteSuccess = false;
                        }
                        else
                        {
                            commandDic.Add("undo traffic classifier ACC_Classifier_UP   成功");
                        }
                    }
                    else
                    {
                        commandDic.Add("undo traffic classifier ACC_Classifier_UP   失败");
                    }
                    if (isExecuteSuccess)
                    {
                        var returnValue = deviceCommuniactionPar.ExecCmd("undo traffic classifier ACC_Classifier_DOWN", 20);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo traffic classifier ACC_Classifier_DOWN", returnValue));
                        if (JudgeEchoIsFail(returnValue))
                        {
                            commandDic.Add("undo traffic classifier ACC_Classifier_DOWN   失败");
                            isExecuteSuccess = false;
                        }
                        else
                        {
                            commandDic.Add("undo traffic classifier ACC_Classifier_DOWN   成功");
                        }
                    }
                    else
                    {
                        commandDic.Add("undo traffic classifier ACC_Classifier_DOWN   失败");
                    }
                    // ACL removal is skipped entirely, with no entries added, when
                    // SourceAddressStr equals the literal "M：", whose colon is the full-width
                    // character. Otherwise m_aclNumber must hold at least two entries. A shorter
                    // array throws IndexOutOfRangeException, which the catch below logs and
                    // rethrows.
                    if (!"M：".Equals(SourceAddressStr))
                    {
                        if (isExecuteSuccess)
                        {
                            var returnValue = deviceCommuniactionPar.ExecCmd("undo acl number " + m_aclNumber[0], 20);
                            Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo acl number " + m_aclNumber[0], returnValue));
                            if (JudgeEchoIsFail(returnValue))
                            {
                                commandDic.Add("undo acl number " + m_aclNumber[0] + "   失败");
                                isExecuteSuccess = false;
                            }
                            else
                            {
                                commandDic.Add("undo acl number " + m_aclNumber[0] + "   成功");
                            }
                        }
                        else
                        {
                            commandDic.Add("undo acl number " + m_aclNumber[0] + "   失败");
                        }
                        if (isExecuteSuccess)
                        {
                            var returnValue = deviceCommuniactionPar.ExecCmd("undo acl number " + m_aclNumber[1], 20);
                            Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo acl number " + m_aclNumber[1], returnValue));
                            if (JudgeEchoIsFail(returnValue))
                            {
                                commandDic.Add("undo acl number " + m_aclNumber[1] + "   失败");
                                isExecuteSuccess = false;
                            }
                            else
                            {
                                commandDic.Add("undo acl number " + m_aclNumber[1] + "   成功");
                            }
                        }
                        else
                        {
                            commandDic.Add("undo acl number " + m_aclNumber[1] + "   失败");
                        }
                    }
                    // return is sent only when every earlier step succeeded, and its echo is not
                    // checked. The method's result is the final state of the latch.
                    if (isExecuteSuccess)
                    {
                        deviceCommuniactionPar.ExecCmd("return", 20);
                        commandDic.Add("return   成功");
                    }
                    else
                    {
                        commandDic.Add("return   失败");
                    }
                    return isExecuteSuccess;
                }
                else
                {
                    // The logged text uses the LOGIN_DEVICE_FAILED message from
                    // LocalMessageManager. The thrown exception then reaches the catch below,
                    // which logs a second message and rethrows.
                    Lgr.Error("还原流量统计配置时：" + LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                    throw new Exception("还原配置时,设备断开连接");
                }
            }
            catch (Exception er)
            {
                // Every exception is logged and passed to the caller, including the disconnection
                // above and failures raised inside ExecCmd. In that case the method does not
                // return normally, so the caller gets no usable result from commandDic.
                Lgr.Error("还原流量统计配置时发生异常");
                throw er;
            }            
        }

        /// <summary>
        /// 清空端口计数
        /// </summary>
        private void ClearPortPackets(NewDeviceCommunication deviceCommuniactionPar)
        {
            // Resets the interface counters on the device. The echo is logged but not judged, so a
            // rejected reset does not count as a failure here.
            try
            {
                if (deviceCommuniactionPar.GetConnectionState())
                {
                    var returnValue = deviceCommuniactionPar.ExecCmd("reset counters interface", 20);
                    Lgr.Info(string.Format("执行reset counters interface 的回显结果:{0}", returnValue));
                }
                else
                {
                    Lgr.Error("清空端口计数时：" + LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                    // Disconnection is turned into an exception, so the catch below runs the
                    // restore path.
                    throw new Exception("清空端口计数时,设备断开连接");
                }
            }
            catch (Exception er)
            {
                // Any failure starts a full restore with the latch set to true, so every restore
                // command is attempted. The outcome is written to the step-two fields on the UI
                // thread, and then the original exception is rethrown. If the restore itself
                // throws, as it does when the device is disconnected, no UI update happens and the
                // restore's exception propagates instead.
                List<string> commandDic = null;
                if(RestoreConfiguration(deviceCommuniactionPar, true, out commandDic))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        // A successful restore here sets only StepTwoFailString and appends the
                        // command list. StepTwoResult keeps whatever value it had.
                        StepTwoFailString = "还原配置成功";
                        StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                        foreach(var item in commandDic)
                        {
                            StepFlowCheckDetails += item + "\n";
                        }
                    }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        // A failed restore marks step two as Fail and still lists every command
                        // with its outcome, so the operator can see where the sequence stopped.
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "还原配置时,下发命令失败,请查看日志信息";
                        StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                        foreach (var item in commandDic)
                        {
                            StepFlowCheckDetails += item + "\n";
                        }
                    }));
                }
                throw er;
            }
        }
        #endregion

        #region 停止统计逻辑
        /// <summary>
        /// 停止统计逻辑
        /// </summary>
        private void StopCheckFlowStatistics()
        {
            // Stops statistics on every device in ListBoxDataList, one after another, on the
            // calling thread.
            try
            {
                // isExecuteStopFlow is true for the length of the loop and is reset to false on
                // both the normal path and the exception path.
                isExecuteStopFlow = true;
                foreach (var item in ListBoxDataList)
                {
                    // Each device has its own try, so one device's exception is logged and the
                    // loop moves on to the next device.
                    try
                    {
                        ExecuteStopCheckFlowStatistics(item.Device);
                    }
                    catch (Exception er)
                    {
                        Lgr.Error("停止统计时发生异常:" + er.Message);
                    }
                }
                isExecuteStopFlow = false;
            }
            catch (Exception er)
            {
                Lgr.Error("停止统计时发生异常:" + er.Message);
                isExecuteStopFlow = false;
            }
        }

        /// <summary>
        /// Stops statistics on one device. It reserves the device, logs in, reads the final
        /// counters, restores the configuration, and reports each stage to the step-two panel,
        /// ending in Success or Fail.
        /// </summary>
        private void ExecuteStopCheckFlowStatistics(Device device)
        {
            // resource is a fresh object that serves as the owner token for the reservation. The
            // same instance is passed to deleteResouce in the finally block.
            object resource = new object();
            ResBase resBase = null;
            NewDeviceCommunication deviceCommuniaction = null;
            try
            {
                // Dispatcher.Invoke runs the block synchronously on the UI thread. The panel shows
                // step two as running, and the start, next, stop and check-result controls are
                // disabled while the stop is in progress.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoResult = StepFlowStatisticsEnum.Run;
                    StepTwoRunString = "正在停止统计...";
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = true;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    IsStartLink = false;
                    IsNextEnable = false;
                    IsStopLink = false;
                    IsCheckResult = false;
                }));
                // A temporary device connected over a COM port is reserved by that port with SHARE
                // usage. Every other device is reserved as a device with SINGLE usage. Each case
                // passes its own localized message built with the device's CompositeName.
                if (device.IsTempDevice && tempDevVM.ConnectionType == ConnectionType.Com)
                {
                    resBase = new ResDeviceCom(tempDevVM.ComVm.Port, resource, ResUsageType.SHARE, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, device.CompositeName));                   
                }
                else
                {
                    resBase = new ResDevice(device, resource, ResUsageType.SINGLE, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING, device.CompositeName));
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoRunString = "正在连接设备...";
                    StepFlowCheckDetails += "开始建立设备连接...\n";
                }));
                string results = string.Empty;
                // If the reservation is refused, step two is set to Fail, the start, next and stop
                // controls are enabled again, the end time is stamped, and the method returns. The
                // finally block still runs; there is no connection to log out, and deleteResouce
                // is called with the token.
                if (!_resService.TryAddRes(resBase, ref results))
                {
                    Lgr.Info(string.Format("{0}设备添加设备资源失败{1}", device.DeviceName, results));
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "添加设备资源失败";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = true;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        StopTiming = "结束计时:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        StopTimeVisibility = Visibility.Visible;
                        StartTimeVisibility = Visibility.Visible;
                    }));
                    return;
                }
                // Temporary devices log in with the tempDevVM settings and other devices with
                // their own record. A null result is treated as a failed login.
                if (device.IsTempDevice)
                {
                    deviceCommuniaction = loginDevice(tempDevVM);
                }
                else
                {
                    deviceCommuniaction = loginDevice(device);
                }
                // On login failure the panel is reset exactly as for a refused reservation, only
                // with a different failure text.
                if (deviceCommuniaction == null)
                {
                    Lgr.Info(string.Format("{0}设备连接失败", device.DeviceName));
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "获取设备连接失败";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = true;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        StopTiming = "结束计时:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        StopTimeVisibility = Visibility.Visible;
                        StartTimeVisibility = Visibility.Visible;
                    }));
                    return;
                }                
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoRunString = "正在获取统计数据...";
                }));
                // The counters are read before any restore command is sent. The result is passed
                // as isCanRestore, so if reading fails RestoreConfiguration sends no commands,
                // reports every step as failed and returns false, which leads to the Fail branch
                // below.
                bool isSaveFlowStatisticsCountSuccess = SaveFlowStatisticsCount(deviceCommuniaction);
                if (isSaveFlowStatisticsCountSuccess)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepFlowCheckDetails += "执行脚本:display qos policy interface 成功\n";
                    }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepFlowCheckDetails += "执行脚本:display qos policy interface 失败\n";
                    }));
                }
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoRunString = "正在还原配置...";
                    StepFlowCheckDetails += "开始还原配置...\n";
                }));
                List<string> commandDic = null;
                // A successful restore leaves IsStopLink false and IsCheckResult true, which
                // enables result viewing. A failed restore keeps stop available and result viewing
                // off, so the stop can be run again.
                if (RestoreConfiguration(deviceCommuniaction, isSaveFlowStatisticsCountSuccess, out commandDic))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                        foreach (var item in commandDic)
                        {
                            StepFlowCheckDetails += item + "\n";
                        }
                        // Success is reported only when the whole restore sequence succeeded. A
                        // failed counter read therefore always ends in the Fail branch.
                        StepTwoResult = StepFlowStatisticsEnum.Success;
                        StepTwoSuccessString = "流统检测结束";
                        StepFlowCheckDetails += "流统检测结束,单击查看结果按钮以查看统计信息\n";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = false;
                        IsCheckResult = true;
                        StepOneEnabled = true;
                        StopTiming = "结束计时:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        StopTimeVisibility = Visibility.Visible;
                        StartTimeVisibility = Visibility.Visible;
                    }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        // Example: if the counter read failed, the list shows system-view, each
                        // port command, the deletions and return, all marked as failed. This
                        // branch then appends the closing note and stamps the end time.
                        StepTwoResult = StepFlowStatisticsEnum.Fail;
                        StepTwoFailString = "还原配置时,下发命令失败,请查看日志信息";
                        StepFlowCheckDetails += "还原配置执行的脚步命令:\n";
                        foreach (var item in commandDic)
                        {
                            StepFlowCheckDetails += item + "\n";
                        }
                        StepFlowCheckDetails += "流量统计结束,还原配置时,发生异常,请查看日志信息\n";
                        StepTwoEnabled = true;
                        ShallExpandStepTwo = true;
                        StepThreeEnabled = false;
                        ShallExpandStepThree = false;
                        IsStartLink = true;
                        IsNextEnable = true;
                        IsStopLink = true;
                        IsCheckResult = false;
                        StepOneEnabled = true;
                        StopTiming = "结束计时:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        StopTimeVisibility = Visibility.Visible;
                        StartTimeVisibility = Visibility.Visible;
                    }));
                }
            }
            catch (Exception)
            {
                // Any exception sets the Fail state and is rethrown for StopCheckFlowStatistics to
                // log, including one from SaveFlowStatisticsCount or RestoreConfiguration when the
                // device drops. Unlike the other failure paths, this one does not set StopTiming.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    StepTwoResult = StepFlowStatisticsEnum.Fail;
                    StepTwoFailString = "停止统计时发生异常";
                    StepTwoEnabled = true;
                    ShallExpandStepTwo = true;
                    StepThreeEnabled = false;
                    ShallExpandStepThree = false;
                    IsStartLink = true;
                    IsNextEnable = true;
                    IsStopLink = true;
                    IsCheckResult = false;
                    StepOneEnabled = true;
                }));
                throw;
            }
            finally
            {
                // Logout is attempted only when a connection was obtained. Only
                // EvleliaDeviceConnException is caught and logged here, so any other logout
                // exception leaves the finally block.
                if (deviceCommuniaction != null)
                {
                    try
                    {
                        deviceCommuniaction.Logout();
                    }
                    catch (EvleliaDeviceConnException er)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(er.ErrorCode), er.Reason));
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.RELEASE_HAMMERCONN_FAILED));
                    }
                }
                // The reservation token is released on every path, including the early returns and
                // the exception path.
                deleteResouce(resource, string.Empty);
            }
        }

        /// <summary>
        /// 通过设备的最终统计通道
        /// </summary>
        private bool SaveFlowStatisticsCount(NewDeviceCommunication deviceCommuniactionPar)
        {
            try
            {
                if (deviceCommuniactionPar.GetConnectionState())
                {
                    // Reads the QoS statistics for the device's interfaces. An echo judged as
                    // failed returns false instead of throwing, so the caller continues and
                    // records the failure.
                    var flowStatisticsCount = deviceCommuniactionPar.ExecCmd("display qos policy interface", 20);
                    Lgr.Info(string.Format("display qos policy interface命令的回显信息是{0}", flowStatisticsCount));
                    if (JudgeEchoIsFail(flowStatisticsCount))
                    {
                        return false;
                    }
                    // The raw echo and the shared m_interfaceBriefPortList go to
                    // _analysisEcoService.GetFlowStatisticsCount. The true result reflects only
                    // the echo check above.
                    _analysisEcoService.GetFlowStatisticsCount(flowStatisticsCount, m_interfaceBriefPortList);
                    return true;
                }
                else
                {
                    Lgr.Error("保存流量统计端口计数时：" + LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                    // Disconnection throws instead of returning false, so
                    // ExecuteStopCheckFlowStatistics goes to its catch and no restore is
                    // attempted.
                    throw new Exception("保存流量统计端口计数时,设备断开连接");
                }
            }
            catch (Exception er)
            {
                // Every exception, including the disconnection above, goes back to the caller
                // without any logging here.
                throw er;
            }
        }
        #endregion
    }
}
