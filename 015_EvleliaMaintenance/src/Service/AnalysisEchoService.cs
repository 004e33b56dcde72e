/*
 * Extracts facts from text echoed by network devices, using regular expressions, and passes
 * announcement matching to a Python runtime. The probe methods read the software version and
 * device model from a status echo and forward a condition string to the script's
 * analysisGatherResult function. The security-check methods each parse one switch echo. They list
 * long interface names, read the QoS policies applied to a port, choose two free ACL numbers, and
 * write packet counts back into caller-supplied port items. The interface names come out with a
 * space that GetFlowStatisticsCount strips before comparing. No instance state is kept.
 */
using System;
using System.Collections.Generic;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.InitPythonRuntime;
using log4net;
using System.Text.RegularExpressions;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Model.CustomException;

namespace Evlelia.Maintenance.Service
{
    public class AnalysisEchoService : IAnalysisEchoService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IAnalysisEchoService));

        #region 一键探测相关方法接口实现

        /// <summary>
        /// 依据槽位信息回显截取设备类型和软件版本
        /// </summary>
        /// <param name="echoInfo"></param>
        /// <returns>下标为0：软件版本信息，下标为1：设备类型</returns>
        public string[] GetDeviceTypeAndVersion(string echoInfo)
        {
            // The echo is lowercased first, so every pattern below is written in lowercase and
            // both returned strings come back lowercase; a null echo throws here.
            string info_in = echoInfo.ToLower();
            // An element stays null when its pattern finds nothing, so callers must check each
            // element separately.
            string[] results=new string[2];
            Regex test_regex_h3c = new Regex(@".*(comware\s+software\s*,\s*version\s.+)", RegexOptions.Multiline);
            Match matches_test = test_regex_h3c.Match(info_in);
            // If the first banner pattern matches, the first pattern pair is used; any other echo
            // falls back to a product-version pattern and a looser uptime pattern.
            if (matches_test.Success)
            {
                //获取软件版本--Comware Software, Version 7.1.045, Alpha 7185P01
                Regex regex_version = new Regex(@".*(comware\s+software\s*,\s*version\s.+)", RegexOptions.Multiline);
                //获取设备类型--S5820X-55QC uptime is 72 weeks, 3 days, 16 hours, 21 minutes
                Regex regex_type = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                Match matches_version = regex_version.Match(info_in);
                if (matches_version.Success)
                {
                    GroupCollection groups = matches_version.Groups;
                    // Group 1 keeps the banner words along with the version text, not only the
                    // version number.
                    results[0] = groups[1].ToString().Trim();
                }
                Match matches_type = regex_type.Match(info_in);
                if (matches_type.Success)
                {
                    GroupCollection groups = matches_type.Groups;
                    // Because '.' stops at line breaks, group 1 is the whole line before 'uptime
                    // is': 'model-x uptime is 3 days, 2 hours, 5 minutes' yields 'model-x'.
                    results[1] = groups[1].ToString().Trim();
                    // Removes a leading vendor word. Replace strips every occurrence of it, not
                    // just the prefix, before trimming.
                    if (results[1].StartsWith("H3C ") || results[1].StartsWith("h3c "))
                    {
                        results[1] = results[1].Replace("H3C", "").Replace("h3c", "").Trim();
                    }
                }
            }
            else
            {
                //获取软件版本
                Regex regex_version = new Regex(@".*product\s+version\s+(.*)", RegexOptions.Multiline);
                //获取设备类型
                Regex regex_type = new Regex(@"(.*?)\s+uptime\s+is\s+.*day(?:s|\(s\))?,.*hour(?:s|\(s\))?,.*minute(?:s|\(s\))?.*", RegexOptions.Multiline);
                Match matches_version = regex_version.Match(info_in);
                if (matches_version.Success)
                {
                    GroupCollection groups = matches_version.Groups;
                    results[0] = groups[1].ToString().Trim();
                }
                // This uptime pattern also accepts the 'day(s)', 'hour(s)' and 'minute(s)'
                // spellings as well as the singular and plural forms.
                Match matches_type = regex_type.Match(info_in);
                if (matches_type.Success)
                {
                    GroupCollection groups = matches_type.Groups;
                    results[1] = groups[1].ToString().Trim();
                }
            }
            return results;
        }
        /// <summary>
        /// 调用python脚本，解析匹配已采集的回显信息
        /// </summary>
        /// <param name="preConditionStr">需要设置为全局变量的匹配条件内容</param>
        public string GetTechAnnoContent(string preConditionStr,InitRuntime initRuntime)
        {
            try
            {
                dynamic gatherResultList = initRuntime.GetDPython();
                // The dynamic call is bound at run time, so a missing function or a result that
                // cannot convert to string throws and lands in the catch below.
                string conclusion=gatherResultList.callPython("analysisGatherResult", preConditionStr);
                return conclusion;
            }
            catch (Exception e)
            {
                // Every failure is logged in full and then reported under the single
                // TECHANNOCONTENT_GET_FAILED code.
                Lgr.Error("python解析失败："+e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TECHANNOCONTENT_GET_FAILED);
                return null;   
            }
        }

        #endregion

        #region 安全巡检相关方法接口实现
        /// <summary>
        /// 获取设备接口配置的简要接口名称（用于下发探测任务匹配回显）
        /// </summary>
        /// <param name="echoInfo">display interface brief回显</param>
        /// <returns></returns>
        public List<string> GetDeviceInterfaceBrief(string echoInfo)
        {
            try
            {
                List<string> interfaceBriefList = new List<string>();
                // If the header is absent, the whole echo stays one piece, so the pattern below
                // runs over all of it.
                string[] countArr = echoInfo.Split(new string[] { "Interface            Link Speed   Duplex Type PVID Description" }, StringSplitOptions.RemoveEmptyEntries);
                //脚本自动巡检结果输出先输出new string[] { "Interface            Link Speed   Duplex Type PVID Description" }中的连接符，最后才输出display interface brief的返回结果.最新一次巡检结果作为正则匹配的回显,方便导出报表.
                MatchCollection mactchs = Regex.Matches(countArr[countArr.Length - 1], @"(?<interfaceBrief>(GE|Eth|XGE)\S+)\s+\S+\s+\S+\s+\S+\s+\S+\s+\S+\s+");
                // Each match is a GE, Eth or XGE name followed by five whitespace-separated
                // columns, so rows without a description match too; 'GE1/0/1 UP 1G(a) F(a) A 1 '
                // yields 'GE1/0/1'.
                foreach (Match item in mactchs)
                {
                    //echoinfo为简要接口信息（display interface brief）回显
                    //https://detail.zol.com.cn/switch_s/manual_climsNHatKsXgMVgCT.html  华三官方资料手册
                    string temp = item.Groups["interfaceBrief"].Value.Replace("Eth", "Ethernet ").Replace("XGE", "Ten-gigabitethernet ").Replace("GE", "GigabitEthernet ");
                    // Replacement order matters. 'Eth' is expanded before 'GE' creates
                    // 'GigabitEthernet', and 'XGE' before 'GE'; otherwise 'XGE1/0/1' would become
                    // 'XGigabitEthernet 1/0/1'.
                    interfaceBriefList.Add(temp);
                }
                // Fewer than two interfaces, including none, returns null rather than a short
                // list, so callers must check for null.
                return interfaceBriefList.Count < 2 ? null : interfaceBriefList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 获取接口配置信息，判断inbound和outbound的QOS是否配置
        /// </summary>
        /// <param name="echoInfo"></param>
        /// <returns></returns>
        public string[] GetInterfaceBriefPortConfig(string echoInfo)
        {
            try
            {
                // Only the first 'qos apply policy <name> inbound' occurrence counts; if there is
                // none, the failed match gives an empty string, not null.
                string inbound = Regex.Match(echoInfo, @"qos\s+apply\s+policy\s+(?<inbound>\S+)\s+inbound").Groups["inbound"].Value.Trim();
                string outbound = Regex.Match(echoInfo, @"qos\s+apply\s+policy\s+(?<outbound>\S+)\s+outbound").Groups["outbound"].Value.Trim();
                // Index 0 holds the inbound policy name and index 1 the outbound one; an empty
                // entry means the echo shows no policy for that direction.
                return new string[] { inbound, outbound };
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 获取可用的ACL编号（正则匹配），用于其他QOS配置的ACL编号生成。
        /// </summary>
        /// <param name="echoInfo">关键请求apply获取的交换机设备所有ACL编号回显</param>
        /// <param name="isIpAdress">是否包含IP头部信息，是则为3900，否则为4900</param>
        /// <returns></returns>
        public int[] GetACLNumber(string echoInfo, bool isIpAdress = false)
        {
            int[] ACLNumber;
            try
            {
                ACLNumber = new int[] { 0, 0 };
                // Collects every number written as 'ACL <digits>,'; duplicates do no harm because
                // only membership is tested.
                MatchCollection mactchs = Regex.Matches(echoInfo, @"ACL\s+(?<aclnumber>\d+),");
                List<int> aclNumberList = new List<int>();
                foreach (Match item in mactchs)
                {
                    int aclNumber = int.Parse(item.Groups["aclnumber"].Value);
                    aclNumberList.Add(aclNumber);
                }
                //3900范围的ACL编号(802.1p优先级方式和本地优先级方式流量优先级划分)
                //4900范围的ACL编号(报文匹配方式流量优先级划分)
                if (isIpAdress)
                {
                    // Finds the lowest unused number from 3900 upward: with 3900, 3901 and 3903
                    // taken, m becomes 3902.
                    int m = 3900; bool falgM = true;//是否需要M++
                    for (; m < 4000; m++)
                    {
                        if (!aclNumberList.Contains(m)) { falgM = false; break; }
                    }
                    if (falgM) { throw new Exception("匹配IP头部信息时m,n的值超过3999"); }
                    // n is the next unused number above m, giving 3904 in that example; if m is
                    // 3999 this loop never runs and the exception below is thrown.
                    int n = m + 1; bool falgN = true;//是否需要N++
                    for (; n < 4000; n++)
                    {
                        if (!aclNumberList.Contains(n)) { falgN = false; break; }
                    }
                    if (falgN) { throw new Exception("匹配IP头部信息时m,n的值超过3999"); }
                    ACLNumber[0] = m;
                    ACLNumber[1] = n;
                }
                else
                {
                    // The same search within 4900–4999: with nothing taken, m = 4900 and n = 4901.
                    int m = 4900; bool falgM = true;//是否需要M++
                    for (; m < 5000; m++)
                    {
                        if (!aclNumberList.Contains(m)) { falgM = false; break; }
                    }
                    if (falgM) { throw new Exception("匹配IP头部信息时m,n的值超过4999"); }
                    int n = m + 1; bool falgN = true;//是否需要N++
                    for (; n < 5000; n++)
                    {
                        if (!aclNumberList.Contains(n)) { falgN = false; break; }
                    }
                    if (falgN) { throw new Exception("匹配IP头部信息时m,n的值超过4999"); }
                    ACLNumber[0] = m;
                    ACLNumber[1] = n;
                }
                return ACLNumber;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 匹配flow-statistics unit x inbound和flow-statistics unit x outbound的报文统计个数
        /// </summary>
        /// <param name="echoInfo"></param>
        /// <returns></returns>
        public void GetFlowStatisticsCount(string echoInfo, List<InterfaceBriefPortItem> interfaceBriefPortList)
        {
            try
            {
                string[] outboundArr = echoInfo.Split(new string[] { "Interface:" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in outboundArr)
                {
                    foreach (InterfaceBriefPortItem interfaceBrieft in interfaceBriefPortList)
                    {
                        // Captures the first long interface name with no space after its prefix,
                        // such as 'GigabitEthernet1/0/1'; an empty result if there is none.
                        string interfaceName = Regex.Match(item, @"(?<interfaceName>(GigabitEthernet|Ethernet|Ten-gigabitethernet)\S+)").Groups["interfaceName"].Value;
                        // Spaces are removed from the item's name so that 'GigabitEthernet 1/0/1'
                        // can equal the unspaced name captured above.
                        if (interfaceBrieft.name.Replace(" ", "").Equals(interfaceName))
                        {
                            if (item.Contains("Direction: Outbound"))
                            {
                                // Text before the outbound marker holds the inbound count and text
                                // after it the outbound count; the first 'N (Packets)' in each
                                // part is used.
                                string[] arr = item.Split(new string[] { "Direction: Outbound" }, StringSplitOptions.RemoveEmptyEntries);
                                Match inboundMatch = Regex.Match(arr[0], @"(?<countNumber>\d+)\s*\(Packets\)");
                                Match outboundMatch = Regex.Match(arr[1], @"(?<countNumber>\d+)\s*\(Packets\)");
                                // A count is written only when that direction's MQC flag is set; a
                                // part with no count writes an empty string.
                                if (interfaceBrieft.isExecuteReplaceInboundMQC)
                                {
                                    interfaceBrieft.InboundPackets = inboundMatch.Groups["countNumber"].Value;
                                }
                                if (interfaceBrieft.isExecuteReplaceOutboundMQC)
                                {
                                    interfaceBrieft.OutboundPackets = outboundMatch.Groups["countNumber"].Value;
                                }
                            }
                            else
                            {
                                // Without an outbound section the whole piece is read as inbound
                                // data, and OutboundPackets is left unchanged.
                                Match inboundMatch = Regex.Match(item, @"(?<countNumber>\d+)\s*\(Packets\)");
                                if (interfaceBrieft.isExecuteReplaceInboundMQC)
                                {
                                    interfaceBrieft.InboundPackets = inboundMatch.Groups["countNumber"].Value;
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
