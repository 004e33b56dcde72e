/*
 * Sets up two-way packet counting on a network device over a command-line session, driven by the
 * mode held in SourceAddressStr (source IP, source MAC or anything else, which is treated as
 * custom ACLs). ConfirmAclNmber settles the pair of ACL numbers M and N. For IP or MAC mode it
 * hands the output of display acl all to _analysisEcoService; otherwise it checks that the user's
 * CustomACLM and CustomACLN appear in that output. ConfigFlowStatisticsInfo then enters system
 * view and writes forward and return rules into ACLs m_aclNumber[0] and [1]. It builds UP and DOWN
 * classifiers, one counting behavior and two QoS policies, and applies them to each interface in
 * m_interfaceBriefPortList. Most commands it sends are also recorded, in order, in an output list.
 */
using System;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using static Evlelia.Maintenance.Model.EnumCollections;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Model.LocalResource;
using System.Windows;
using log4net;
using System.Windows.Controls;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// 数据通断性检测的VModel
    /// </summary>
    public partial class LinkCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// 确认（获取）ACL
        /// </summary>
        /// <param name="deviceCommuniactionPar">设备的通信对象</param>
        /// <param name="aclNumber">ACL输出参数</param>
        /// <returns>1：确认M、N成功，0：确认M、N失败</returns>
        private bool ConfirmAclNmber(NewDeviceCommunication deviceCommuniactionPar, out int[] aclNumber)
        {
            // Returns true with aclNumber filled in, or false when the device is not connected in
            // IP or MAC mode, or when a custom ACL is missing; any exception, from ExecCmd, the
            // parse service or int.Parse, goes through the catch back to the caller.
            try
            {
                // An out parameter must be assigned on every path, so it starts as null; every
                // false return leaves the caller holding null rather than an array.
                aclNumber = null;
                //如果是源IP地址的情况
                if ("源IP地址：".Equals(SourceAddressStr))
                {
                    //设备连通的情况
                    if (deviceCommuniactionPar.GetConnectionState())
                    {
                        // The whole echo of display acl all is handed to the parse service; the
                        // true flag is the only difference from the MAC branch below.
                        string ecoStringOfDisplayAcl = deviceCommuniactionPar.ExecCmd("display acl all", 20);

                        Lgr.Info(string.Format("display acl all命令的回显信息是{0}", ecoStringOfDisplayAcl));
                        //调用解析ACL回显的服务进行解析
                        aclNumber = _analysisEcoService.GetACLNumber(ecoStringOfDisplayAcl
                            , true);
                        // Indexes 0 and 1 are read here, so GetACLNumber must return at least two
                        // entries; a shorter or null array throws, and the exception reaches the
                        // caller.
                        Lgr.Info(string.Format("获取M，N的值:{0},{1}", aclNumber[0], aclNumber[1]));
                    }
                    //设备连接失败的情况
                    else
                    {
                        // Not connected: the localized login-failure message is logged and false
                        // is returned with aclNumber still null.
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                        return false;
                    }
                }
                //如果是MAC地址的情况
                else if ("源MAC地址：".Equals(SourceAddressStr))
                {
                    //设备连通的情况
                    if (deviceCommuniactionPar.GetConnectionState())
                    {
                        // Same sequence as the IP branch, except that GetACLNumber receives false.
                        string ecoStringOfDisplayAcl = deviceCommuniactionPar.ExecCmd("display acl all", 20);

                        Lgr.Info(string.Format("display acl all命令的回显信息是{0}", ecoStringOfDisplayAcl));
                        //调用解析ACL回显的服务进行解析
                        aclNumber = _analysisEcoService.GetACLNumber(ecoStringOfDisplayAcl
                            , false);
                        Lgr.Info(string.Format("获取M，N的值:{0},{1}", aclNumber[0], aclNumber[1]));
                    }
                    //设备连接失败的情况
                    else
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                        return false;
                    }
                }
                else
                {
                    // Custom mode: the user names M and N, and the echo is used only to show that
                    // both numbers already exist on the device.
                    string ecoStringOfDisplayAcl = deviceCommuniactionPar.ExecCmd("display acl all", 20);

                    Lgr.Info(string.Format("display acl all命令的回显信息是{0}", ecoStringOfDisplayAcl));

                    //从回显中提取ACL的序号
                    System.Text.RegularExpressions.MatchCollection matchResultForAclNumber = System.Text.RegularExpressions.Regex.Matches(ecoStringOfDisplayAcl, @"ACL\s+(?<aclnumber>\d+),");
                    //声明存储提取到的ACL序号的集合
                    List<string> aclNumberList = new List<string>();
                    // The regex takes the digits between "ACL" plus whitespace and the next comma;
                    // for echo text such as "ACL 3001," the captured value is "3001".
                    foreach (System.Text.RegularExpressions.Match matchOnce in matchResultForAclNumber)
                    {
                        // Values stay as strings so they can be compared directly with CustomACLM
                        // and CustomACLN; duplicates do no harm because only Contains is used on
                        // the list.
                        aclNumberList.Add(matchOnce.Groups["aclnumber"].Value);
                    }
                    // The comparison is exact string equality, so " 3001" or "03001" typed by the
                    // user does not match a captured "3001"; if either number is absent the step
                    // fails.
                    if (!aclNumberList.Contains(CustomACLM) || !aclNumberList.Contains(CustomACLN))
                    {
                        // Invoke runs the block on the UI dispatcher and waits for it, so the
                        // bound step properties have changed on that thread before false is
                        // returned.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Step one is shown as failed with the reason below. Steps two and
                            // three are disabled and collapsed, and the start, stop and result
                            // actions are switched off, while the next and precondition controls
                            // stay usable.
                            StepOneResult = StepFlowStatisticsEnum.Fail;

                            StepOneFailString = "自定义ACL的M,N规则没有配置!";
                            StepTwoEnabled = false;
                            ShallExpandStepTwo = false;
                            StepThreeEnabled = false;
                            ShallExpandStepThree = false;
                            IsNextEnable = true;
                            IsStartLink = false;
                            IsStopLink = false;
                            IsCheckResult = false;
                            StepPreconditonEnabled = true;
                        }));

                        // aclNumber is still null on this path.
                        return false;
                    }
                    //将用户输入的ACL转换成数字
                    aclNumber = new int[2] { 0, 0 };
                    // Passing the Contains check means each value equals a captured run of digits,
                    // so int.Parse sees only digits; for example, "3001" and "3002" give {3001,
                    // 3002}.
                    aclNumber[0] = int.Parse(CustomACLM);
                    aclNumber[1] = int.Parse(CustomACLN);
                    Lgr.Info(string.Format("获取M，N的值:{0},{1}", aclNumber[0], aclNumber[1]));
                }


                // All three branches reach this point once aclNumber holds its two numbers.
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// 配置流量统计的信息
        /// </summary>
        /// <param name="deviceCommuniactionPar">设备的通信对象</param>
        /// <param name="commandListPar">输出在NQA上下文环境中要执行的命令的集合</param>
        private bool ConfigFlowStatisticsInfo(NewDeviceCommunication deviceCommuniactionPar, out List<string> commandListPar)
        {
            // Returns true after the full sequence has been sent. Returns false as soon as
            // JudgeEchoIsFail rejects a checked echo or a built address contains a line break.
            // Throws when the device is not connected or an interface has an unexpected type. Each
            // command is added to commandListPar before its echo is judged, so after a false
            // return the list ends with the command that failed.
            try
            {
                //设备连通的情况
                if (deviceCommuniactionPar.GetConnectionState())
                {
                    // The list is created only on the connected path; the other path throws, so
                    // the out parameter needs no value there.
                    commandListPar = new List<string>();
                    //进入"系统视图"
                    deviceCommuniactionPar.ExecCmd("system-view", 20);
                    // Every later configuration command is sent after this one; its echo is not
                    // checked.
                    commandListPar.Add("system-view");

                    #region 配置流量统计ACL规则的中间步骤
                    //声明变量保存:源地址IP和目的地址IP
                    string sourceIP;
                    string destIP;
                    //临时变量
                    string echoString;
                    // Each of these locals holds one command's echo, which is only logged and
                    // passed to JudgeEchoIsFail.
                    string echoString1;
                    string echoString2;

                    string echoString3;
                    string echoString4;
                    string echoString5;
                    string echoString6;

                    string echoString9;
                    string echoString10;
                    string echoString11;
                    string echoString12;
                    string echoString13;

                    #region  正向中间步骤的ACL规则部分
                    //根据用户输入的源地址生成MAC和IP
                    if ("源IP地址：".Equals(SourceAddressStr))
                    {
                        sourceIP = SourceIP1.Trim() + "." + SourceIP2.Trim() + "." + SourceIP3.Trim()
                            + "." + SourceIP4.Trim();

                        destIP = DestIP1.Trim() + "." + DestIP2.Trim() + "." + DestIP3.Trim()
                            + "." + DestIP4.Trim();

                        // The addresses are concatenated into command text, and a line break
                        // inside one would split a command across lines; returning false here
                        // happens before any ACL command is sent.
                        if (ContainsLineBreak(sourceIP) || ContainsLineBreak(destIP))
                        { return false; }

                        #region 正向中间步骤的ACL规则部分

                        // ACL m_aclNumber[0] receives the forward rule and m_aclNumber[1] the
                        // return rule, so m_aclNumber must already hold at least two entries.
                        // Entering the ACL view must succeed before a rule is written into it.
                        echoString = deviceCommuniactionPar.ExecCmd("acl number " + m_aclNumber[0], 20);
                        commandListPar.Add("acl number " + m_aclNumber[0]);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "acl number " + m_aclNumber[0], echoString));
                        if (JudgeEchoIsFail(echoString))
                        { return false; }

                        // Source and destination are each given with a 0 after the address, so the
                        // forward rule names a single source address and a single destination
                        // address.
                        echoString1 = deviceCommuniactionPar.ExecCmd("rule permit ip source " + sourceIP +
                            " 0 destination " + destIP + " 0", 20);
                        commandListPar.Add("rule permit ip source " + sourceIP + " 0 destination " + destIP + " 0");
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "rule permit ip source " + sourceIP
                            + " 0 destination " + destIP + " 0", echoString1));
                        if (JudgeEchoIsFail(echoString1))
                        { return false; }

                        // Entering ACL N switches the view, so the next rule lands in N rather
                        // than in M.
                        echoString2 = deviceCommuniactionPar.ExecCmd("acl number " + m_aclNumber[1], 20);
                        commandListPar.Add("acl number " + m_aclNumber[1]);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "acl number " + m_aclNumber[1], echoString2));
                        if (JudgeEchoIsFail(echoString2))
                        { return false; }

                        // The return rule swaps the two addresses, so ACL N covers the reply
                        // direction.
                        echoString3 = deviceCommuniactionPar.ExecCmd("rule permit ip source " + destIP +
                            " 0 destination " + sourceIP + " 0", 20);
                        commandListPar.Add("rule permit ip source " + destIP + " 0 destination " + sourceIP + " 0");
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "rule permit ip source " + destIP
                            + " 0 destination " + sourceIP + " 0", echoString3));
                        if (JudgeEchoIsFail(echoString3))
                        { return false; }
                        #endregion

                        // These labels for the forward and return results are set only after all
                        // four ACL commands have passed.
                        DescResultPositive = "源为" + sourceIP + " 、目的为" + destIP + "的流量统计情况";
                        DescResultNegative = "源为" + destIP + " 、目的为" + sourceIP + "的回程流量统计情况";
                    }
                    //如果是MAC地址的情况
                    else if ("源MAC地址：".Equals(SourceAddressStr))
                    {
                        // The MAC fields are not trimmed, so any line break in them, leading or
                        // trailing included, stops the method here.
                        if (ContainsLineBreak(SourceMacIP) || ContainsLineBreak(DestMacIP))
                        { return false; }

                        #region 正向中间步骤的ACL规则部分
                        // Same four-step pattern as the IP branch: enter M, write the forward
                        // rule, enter N, write the swapped rule.
                        echoString4 = deviceCommuniactionPar.ExecCmd("acl number " + m_aclNumber[0], 20);
                        commandListPar.Add("acl number " + m_aclNumber[0]);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "acl number " + m_aclNumber[0], echoString4));
                        if (JudgeEchoIsFail(echoString4))
                        { return false; }

                        // Both MACs use the all-ones mask ffff-ffff-ffff. The same command text,
                        // spacing included, goes to the device, the command list and the log.
                        echoString5 = deviceCommuniactionPar.ExecCmd(
                            "rule permit source-mac " + SourceMacIP + " ffff-ffff-ffff  dest-mac " + DestMacIP + " ffff-ffff-ffff", 20);
                        commandListPar.Add("rule permit source-mac " + SourceMacIP + " ffff-ffff-ffff  dest-mac "
                            + DestMacIP + " ffff-ffff-ffff");
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "rule permit source-mac " + SourceMacIP + " ffff-ffff-ffff  dest-mac "
                            + DestMacIP + " ffff-ffff-ffff", echoString5));
                        if (JudgeEchoIsFail(echoString5))
                        { return false; }

                        echoString6 = deviceCommuniactionPar.ExecCmd("acl number " + m_aclNumber[1], 20);
                        commandListPar.Add("acl number " + m_aclNumber[1]);
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "acl number " + m_aclNumber[1], echoString6));
                        if (JudgeEchoIsFail(echoString6))
                        { return false; }

                        // The reverse rule swaps source and destination MAC for ACL N.
                        string echoString7 = deviceCommuniactionPar.ExecCmd(
                            "rule permit source-mac " + DestMacIP + " ffff-ffff-ffff dest-mac " + SourceMacIP + " ffff-ffff-ffff", 20);
                        commandListPar.Add("rule permit source-mac " + DestMacIP + " ffff-ffff-ffff dest-mac "
                            + SourceMacIP + " ffff-ffff-ffff");
                        Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "rule permit source-mac " + DestMacIP + " ffff-ffff-ffff dest-mac "
                            + SourceMacIP + " ffff-ffff-ffff", echoString7));
                        if (JudgeEchoIsFail(echoString7))
                        { return false; }
                        #endregion

                        DescResultPositive = "源为" + SourceMacIP + " 、目的为" + DestMacIP + "的流量统计情况";
                        DescResultNegative = "源为" + DestMacIP + " 、目的为" + SourceMacIP + "的回程流量统计情况";
                    }
                    else
                    {
                        // Custom mode writes no rules and uses whatever rules ACLs m_aclNumber[0]
                        // and [1] already hold; only generic labels are set.
                        DescResultPositive = "用户自定义ACL流量统计情况";
                        DescResultNegative = "用户自定义ACL回程流量统计情况";
                    }
                    #endregion

                    // Classifier UP matches ACL m_aclNumber[0] and classifier DOWN matches
                    // m_aclNumber[1]. Each if-match is sent right after its classifier command so
                    // that it lands in that classifier's view.
                    echoString9 = deviceCommuniactionPar.ExecCmd("traffic classifier ACC_Classifier_UP", 20);
                    commandListPar.Add("traffic classifier ACC_Classifier_UP");
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "traffic classifier ACC_Classifier_UP", echoString9));
                    if (JudgeEchoIsFail(echoString9))
                    { return false; }

                    echoString11 = deviceCommuniactionPar.ExecCmd("if-match acl " + m_aclNumber[0], 20);
                    commandListPar.Add("if-match acl " + m_aclNumber[0]);
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "if-match acl " + m_aclNumber[0], echoString11));
                    if (JudgeEchoIsFail(echoString11))
                    { return false; }

                    echoString10 = deviceCommuniactionPar.ExecCmd("traffic classifier ACC_Classifier_DOWN", 20);
                    commandListPar.Add("traffic classifier ACC_Classifier_DOWN");
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "traffic classifier ACC_Classifier_DOWN", echoString10));
                    if (JudgeEchoIsFail(echoString10))
                    { return false; }

                    echoString12 = deviceCommuniactionPar.ExecCmd("if-match acl " + m_aclNumber[1], 20);
                    commandListPar.Add("if-match acl " + m_aclNumber[1]);
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "if-match acl " + m_aclNumber[1], echoString12));
                    if (JudgeEchoIsFail(echoString12))
                    { return false; }

                    // One shared behavior, ACC_Behavior, serves both policies; the two counting
                    // commands that follow are sent right after entering it.
                    echoString13 = deviceCommuniactionPar.ExecCmd("traffic behavior ACC_Behavior", 20);
                    commandListPar.Add("traffic behavior ACC_Behavior");
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "traffic behavior ACC_Behavior", echoString13));
                    if (JudgeEchoIsFail(echoString13))
                    { return false; }
                    #endregion

                    #region 配置下半部分每一次诊断中都要重新配置的统计流量的内容

                    string _echoOfOneStatisticsCommandList;
                    //配置一个能够开启一个"流量统计"服务的命令
                    _echoOfOneStatisticsCommandList = deviceCommuniactionPar.ExecCmd("accounting packet", 20);
                    commandListPar.Add("accounting packet");
                    Lgr.Info(string.Format("执行accounting packet的回显结果:{0}", _echoOfOneStatisticsCommandList));

                    // This second command is sent and logged but is not added to commandListPar.
                    _echoOfOneStatisticsCommandList = deviceCommuniactionPar.ExecCmd("accounting", 20);
                    Lgr.Info(string.Format("执行accounting的回显结果:{0}", _echoOfOneStatisticsCommandList));
                    #endregion

                    // Policy UP binds classifier UP to ACC_Behavior and policy DOWN binds
                    // classifier DOWN to it, so each policy counts one direction with the same
                    // behavior.
                    string echoString16 = deviceCommuniactionPar.ExecCmd("qos policy ACC_Policy_UP", 20);
                    commandListPar.Add("qos policy ACC_Policy_UP");
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos policy ACC_Policy_UP", echoString16));
                    if (JudgeEchoIsFail(echoString16))
                    { return false; }

                    string echoString18 = deviceCommuniactionPar.ExecCmd("classifier ACC_Classifier_UP behavior ACC_Behavior", 20);
                    commandListPar.Add("classifier ACC_Classifier_UP behavior ACC_Behavior");
                    Lgr.Info(string.Format("执行classifier ACC_Classifier_UP behavior ACC_Behavior的回显结果:{0}"
                        , echoString18));
                    if (JudgeEchoIsFail(echoString18))
                    { return false; }

                    string echoString17 = deviceCommuniactionPar.ExecCmd("qos policy ACC_Policy_DOWN", 20);
                    commandListPar.Add("qos policy ACC_Policy_DOWN");
                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos policy ACC_Policy_DOWN", echoString17));
                    if (JudgeEchoIsFail(echoString17))
                    { return false; }

                    string echoString19 = deviceCommuniactionPar.ExecCmd("classifier ACC_Classifier_DOWN behavior ACC_Behavior", 20);
                    commandListPar.Add("classifier ACC_Classifier_DOWN behavior ACC_Behavior");
                    Lgr.Info(string.Format("执行classifier ACC_Classifier_DOWN behavior ACC_Behavior的回显结果:{0}"
                        , echoString19));
                    if (JudgeEchoIsFail(echoString19))
                    { return false; }

                    #region 具体的配置服务的接口的MQC策略的字符串
                    // Each interface is entered in turn. When isReplaceInboundMQC or
                    // isReplaceOutboundMQC is false for an entry, nothing is sent for that
                    // direction. The isExecuteReplace flags are set on the list items themselves
                    // and record which directions this run touched.
                    foreach (var loopDoing in m_interfaceBriefPortList)
                    {
                        switch (loopDoing.type)
                        {
                            // An entry port takes policy UP inbound and policy DOWN outbound.
                            case InterfaceBriefType.EnterPort:
                                string echoString20 = deviceCommuniactionPar.ExecCmd("interface " + loopDoing.name, 20);
                                commandListPar.Add("interface " + loopDoing.name);
                                Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "interface " + loopDoing.name, echoString20));
                                if (JudgeEchoIsFail(echoString20))
                                { return false; }

                                // With no existing inbound policy, UP is applied directly. When
                                // InboundMQC is, for example, "P1", "undo qos apply policy P1
                                // inbound" is sent first and UP is applied after it.
                                if (loopDoing.isReplaceInboundMQC && string.IsNullOrWhiteSpace(loopDoing.InboundMQC))
                                {
                                    // The flag is set before the command is sent, so it stays true
                                    // even when the apply fails and the method returns false.
                                    loopDoing.isExecuteReplaceInboundMQC = true;
                                    string echoString21 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_UP inbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_UP inbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_UP inbound", echoString21));
                                    if (JudgeEchoIsFail(echoString21))
                                    { return false; }
                                }
                                else if (loopDoing.isReplaceInboundMQC && !string.IsNullOrWhiteSpace(loopDoing.InboundMQC))
                                {
                                    // Same early flag setting as above, here before the undo step.
                                    loopDoing.isExecuteReplaceInboundMQC = true;
                                    //取消该接口中的QoS服务策略
                                    string echoString22 = deviceCommuniactionPar.ExecCmd(
                                    "undo qos apply policy " + loopDoing.InboundMQC + " inbound", 20);
                                    commandListPar.Add("undo qos apply policy " + loopDoing.InboundMQC + " inbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy " + loopDoing.InboundMQC + " inbound", echoString22));
                                    if (JudgeEchoIsFail(echoString22))
                                    { return false; }

                                    string echoString23 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_UP inbound", 20);
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_UP inbound", echoString23));
                                    commandListPar.Add("qos apply policy ACC_Policy_UP inbound");
                                    if (JudgeEchoIsFail(echoString23))
                                    { return false; }
                                }

                                // Outbound follows the same empty-or-existing split, using the
                                // DOWN policy.
                                if (loopDoing.isReplaceOutboundMQC && string.IsNullOrWhiteSpace(loopDoing.OutboundMQC))
                                {
                                    loopDoing.isExecuteReplaceOutboundMQC = true;
                                    string echoString25 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_DOWN outbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_DOWN outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_DOWN outbound", echoString25));
                                    if (JudgeEchoIsFail(echoString25))
                                    { return false; }
                                }
                                else if (loopDoing.isReplaceOutboundMQC && !string.IsNullOrWhiteSpace(loopDoing.OutboundMQC))
                                {
                                    loopDoing.isExecuteReplaceOutboundMQC = true;
                                    //取消该接口中的QoS服务策略
                                    string echoString26 = deviceCommuniactionPar.ExecCmd(
                                    "undo qos apply policy " + loopDoing.OutboundMQC + " outbound", 20);
                                    commandListPar.Add("undo qos apply policy " + loopDoing.OutboundMQC + " outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy " + loopDoing.OutboundMQC + " outbound", echoString26));
                                    if (JudgeEchoIsFail(echoString26))
                                    { return false; }

                                    string echoString27 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_DOWN outbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_DOWN outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_DOWN outbound", echoString27));
                                    if (JudgeEchoIsFail(echoString27))
                                    { return false; }
                                }
                                break;
                            // An exit port mirrors the entry port: policy DOWN inbound and policy
                            // UP outbound.
                            case InterfaceBriefType.ExitPort:
                                string echoString28 = deviceCommuniactionPar.ExecCmd("interface " + loopDoing.name, 20);
                                commandListPar.Add("interface " + loopDoing.name);
                                Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "interface " + loopDoing.name, echoString28));
                                if (JudgeEchoIsFail(echoString28))
                                { return false; }

                                // Same split as for the entry port, with DOWN applied inbound.
                                if (loopDoing.isReplaceInboundMQC && string.IsNullOrWhiteSpace(loopDoing.InboundMQC))
                                {
                                    loopDoing.isExecuteReplaceInboundMQC = true;
                                    string echoString29 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_DOWN inbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_DOWN inbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_DOWN inbound", echoString29));
                                    if (JudgeEchoIsFail(echoString29))
                                    { return false; }
                                }
                                else if (loopDoing.isReplaceInboundMQC && !string.IsNullOrWhiteSpace(loopDoing.InboundMQC))
                                {
                                    loopDoing.isExecuteReplaceInboundMQC = true;
                                    //取消该接口中的QoS服务策略
                                    string echoString30 = deviceCommuniactionPar.ExecCmd(
                                    "undo qos apply policy " + loopDoing.InboundMQC + " inbound", 20);
                                    commandListPar.Add("undo qos apply policy " + loopDoing.InboundMQC + " inbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy " + loopDoing.InboundMQC + " inbound", echoString30));
                                    if (JudgeEchoIsFail(echoString30))
                                    { return false; }

                                    string echoString31 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_DOWN inbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_DOWN inbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_DOWN inbound", echoString31));
                                    if (JudgeEchoIsFail(echoString31))
                                    { return false; }
                                }

                                // Outbound on an exit port applies UP, undoing any existing
                                // OutboundMQC first.
                                if (loopDoing.isReplaceOutboundMQC && string.IsNullOrWhiteSpace(loopDoing.OutboundMQC))
                                {
                                    loopDoing.isExecuteReplaceOutboundMQC = true;
                                    string echoString33 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_UP outbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_UP outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_UP outbound", echoString33));
                                    if (JudgeEchoIsFail(echoString33))
                                    { return false; }
                                }
                                else if (loopDoing.isReplaceOutboundMQC && !string.IsNullOrWhiteSpace(loopDoing.OutboundMQC))
                                {
                                    loopDoing.isExecuteReplaceOutboundMQC = true;
                                    //取消该接口中的QoS服务策略
                                    string echoString34 = deviceCommuniactionPar.ExecCmd(
                                    "undo qos apply policy " + loopDoing.OutboundMQC + " outbound", 20);
                                    commandListPar.Add("undo qos apply policy " + loopDoing.OutboundMQC + " outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "undo qos apply policy " + loopDoing.OutboundMQC + " outbound", echoString34));
                                    if (JudgeEchoIsFail(echoString34))
                                    { return false; }

                                    string echoString35 = deviceCommuniactionPar.ExecCmd(
                                    "qos apply policy ACC_Policy_UP outbound", 20);
                                    commandListPar.Add("qos apply policy ACC_Policy_UP outbound");
                                    Lgr.Info(string.Format("执行{0}命令的回显信息是:{1}", "qos apply policy ACC_Policy_UP outbound", echoString35));
                                    if (JudgeEchoIsFail(echoString35))
                                    { return false; }
                                }
                                break;
                            default:
                                // Any type other than EnterPort or ExitPort throws and ends the
                                // loop, after earlier interfaces have already been configured; the
                                // catch passes the exception on.
                                throw new Exception("配置出入方向MQC时出错!!!");
                        }
                    }
                    #endregion

                    //退出系统视图
                    deviceCommuniactionPar.ExecCmd("return", 20);
                    // return leaves system view. It is reached only when every checked step
                    // passed, so a false return leaves the session in the last view entered.
                    commandListPar.Add("return");
                }
                //设备连接失败的情况
                else
                {
                    // Unlike ConfirmAclNmber, a lost connection here throws instead of returning
                    // false, after the localized login-failure message is logged.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.LOGIN_DEVICE_FAILED));
                    throw new Exception("设备连接失败");
                }

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 判断要拼接到设备命令中的值是否含有换行符
        /// </summary>
        private static bool ContainsLineBreak(string value)
        {
            return value != null && (value.IndexOf('\r') >= 0 || value.IndexOf('\n') >= 0);
        }

    }
}
