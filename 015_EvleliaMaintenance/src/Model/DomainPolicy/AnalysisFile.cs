using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// Reads a firewall configuration for the domain-policy merge (PolicyMergeViewModel):
    /// GetFileUserfullInfo keeps the "object-group ip address", "object-group service" and
    /// "object-policy ip" blocks in DomainProlicyConstant; analysis parses the groups and one
    /// policy's rules and sorts the rules of the chosen condition into DomainProlicyConstant.oriPolicy
    /// (canMerge by action/vrf/time-range) for Handle; the rules with nothing to merge go to canNotMerge, and the
    /// rules of a condition that is not read to NotMergeGroupList (the result file's not-merged part). A policy
    /// without rules is null for the first condition (CON1) and an empty policy for the others.
    /// </summary>
    public class AnalysisFile
    {
        private readonly MergeService service = new MergeService();

        // The policy the last call read, and its rules waiting in NotMergeGroupList by the condition that can merge them.
        private List<string> policyRules;
        private Dictionary<RuleConEnum, List<string>> waiting;

        /// <summary>Splits the file into its address-group, service-group and policy blocks (each block's lines, header first).</summary>
        public void GetFileUserfullInfo(string fileName)
        {
            DomainProlicyConstant.NotMergeGroupList.Clear();
            List<string> block = null;
            List<string[]> target = null;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.TrimEnd();
                List<string[]> start = line.StartsWith("object-group ip address ") ? DomainProlicyConstant.addGroupList
                    : line.StartsWith("object-group service ") ? DomainProlicyConstant.serviceGroupList
                    : line.StartsWith("object-policy ip ") ? DomainProlicyConstant.policyObjectList : null;
                if (start != null || (block != null && !line.StartsWith(" ")))
                {
                    if (block != null)
                    {
                        target.Add(block.ToArray());
                    }
                    block = start == null ? null : new List<string> { line };
                    target = start;
                }
                else if (block != null && line.Trim() != "")
                {
                    block.Add(line.Trim());
                }
            }
            if (block != null)
            {
                target.Add(block.ToArray());
            }
        }

        /// <summary>Parses the groups and the policy's rules; the rules that match the condition and can merge go to canMerge.</summary>
        public void analysis(List<string> orgRuleList, RuleConEnum condition)
        {
            DomainProlicyConstant.oriAddGroupList = DomainProlicyConstant.addGroupList.Select(ParseAddGroup).ToList();
            DomainProlicyConstant.oriSerGroupList = DomainProlicyConstant.serviceGroupList.Select(ParseSerGroup).ToList();
            foreach (AddressObjectGroup group in DomainProlicyConstant.oriAddGroupList)
            {
                group.subAllAddressObjects = service.getNestAddObjsForGroup(group);
            }
            foreach (ServiceObjectGroup group in DomainProlicyConstant.oriSerGroupList)
            {
                group.subAllServiceObjects = service.getNestSerObjsForGroup(group);
            }

            string name = Regex.Replace(orgRuleList[0], @"^object-policy ip\s+", "").Trim();
            Policy policy = new Policy(name, orgRuleList[0]);
            // The view model reads each ticked condition of one policy in a row, on the same rule list, and writes every
            // condition's merged rules and canNotMerge: the rules with nothing to merge go out once, with the first
            // condition read; those another condition can merge wait in NotMergeGroupList until that condition is read.
            bool first = !ReferenceEquals(orgRuleList, policyRules);
            if (first)
            {
                policyRules = orgRuleList;
                waiting = new Dictionary<RuleConEnum, List<string>>();
            }
            List<Rule> rules = orgRuleList.Skip(1).Where(l => l.StartsWith("rule ")).Select(ParseRule).Where(r => r != null).ToList();
            foreach (Rule rule in rules)
            {
                RuleConEnum? con = Condition(rule);
                string key = rule.action + "|" + rule.vrf + "|" + rule.timeRange;
                if (con == null || rules.Count(r => Condition(r) == con && r.action + "|" + r.vrf + "|" + r.timeRange == key) == 1)
                {
                    if (first)
                    {
                        policy.canNotMerge.Add(rule);
                    }
                }
                else if (con == condition)
                {
                    if (!policy.canMerge.ContainsKey(key))
                    {
                        policy.canMerge.Add(key, new List<Rule>());
                    }
                    policy.canMerge[key].Add(rule);
                }
                else if (first)
                {
                    if (!waiting.ContainsKey(con.Value))
                    {
                        waiting.Add(con.Value, new List<string>());
                    }
                    waiting[con.Value].Add(rule.content);
                    DomainProlicyConstant.NotMergeGroupList.Add(rule.content);
                }
            }
            if (waiting.ContainsKey(condition))
            {
                foreach (string content in waiting[condition])
                {
                    DomainProlicyConstant.NotMergeGroupList.RemoveAt(DomainProlicyConstant.NotMergeGroupList.LastIndexOf(content));
                }
                waiting.Remove(condition);
            }
            // null only for a policy without rules read for CON1, the first condition (the caller then goes on with the
            // next policy); the other conditions read such a policy as it is, with nothing to merge.
            DomainProlicyConstant.oriPolicy = rules.Count > 0 || condition != RuleConEnum.CON1 ? policy : null;
        }

        /// <summary>CON1..CON7: which of source-ip, destination-ip and service a rule sets (other than any); null for none.</summary>
        private static RuleConEnum? Condition(Rule rule)
        {
            int set = (rule.sourceIp != null ? 1 : 0) | (rule.destinationIp != null ? 2 : 0) | (rule.service != null ? 4 : 0);
            return new RuleConEnum?[] { null, RuleConEnum.CON1, RuleConEnum.CON2, RuleConEnum.CON6, RuleConEnum.CON3, RuleConEnum.CON4, RuleConEnum.CON5, RuleConEnum.CON7 }[set];
        }

        private Rule ParseRule(string line)
        {
            Match m = Regex.Match(line, @"^rule\s+(\d+)\s+(\S+)");
            if (!m.Success)
            {
                return null;
            }
            return new Rule(int.Parse(m.Groups[1].Value), m.Groups[2].Value, Option(line, "vrf"), Option(line, "time-range"),
                FindAddGroup(Option(line, "source-ip")), FindAddGroup(Option(line, "destination-ip")), FindSerGroup(Option(line, "service")), line);
        }

        private static string Option(string line, string key)
        {
            Match m = Regex.Match(line, @"\s" + Regex.Escape(key) + @"\s+(\S+)");
            return m.Success ? m.Groups[1].Value : null;
        }

        private static AddressObjectGroup FindAddGroup(string groupName)
        {
            return groupName == null || groupName == "any" ? null : DomainProlicyConstant.oriAddGroupList.FirstOrDefault(g => g.name == groupName);
        }

        private static ServiceObjectGroup FindSerGroup(string groupName)
        {
            return groupName == null || groupName == "any" ? null : DomainProlicyConstant.oriSerGroupList.FirstOrDefault(g => g.name == groupName);
        }

        private static AddressObjectGroup ParseAddGroup(string[] lines)
        {
            AddressObjectGroup group = new AddressObjectGroup(lines[0].Substring("object-group ip address ".Length).Trim(), lines[0]);
            foreach (string line in lines.Skip(1))
            {
                Match m = Regex.Match(line, @"^(\d+)\s+network\s+(host address|subnet|range|group-object)\s+(\S+)(?:\s+(\S+))?");
                if (!m.Success)
                {
                    continue;
                }
                int id = int.Parse(m.Groups[1].Value);
                string a = m.Groups[3].Value, b = m.Groups[4].Value;
                switch (m.Groups[2].Value)
                {
                    case "host address":
                        group.addressObjects.Add(new AddressObject(id, AddressObjectTypeEnum.HOST, IPAddress.Parse(a), IPAddress.Parse("255.255.255.255"), line));
                        break;
                    case "subnet":
                        group.addressObjects.Add(new AddressObject(id, AddressObjectTypeEnum.SUBNET, IPAddress.Parse(a), IPAddress.Parse(b), line));
                        break;
                    case "range":
                        group.addressObjects.Add(new AddressObject(id, AddressObjectTypeEnum.RANGE, new IpRange(IPAddress.Parse(a), IPAddress.Parse(b)), line));
                        break;
                    default:
                        group.addressObjects.Add(new AddressObject(id, AddressObjectTypeEnum.GROUP, a, line));
                        break;
                }
            }
            return group;
        }

        private ServiceObjectGroup ParseSerGroup(string[] lines)
        {
            ServiceObjectGroup group = new ServiceObjectGroup(lines[0].Substring("object-group service ".Length).Trim(), lines[0]);
            foreach (string line in lines.Skip(1))
            {
                Match m = Regex.Match(line, @"^(\d+)\s+service\s+(tcp|udp|icmpv6|icmp|group-object)\b\s*(.*)$");
                if (!m.Success)
                {
                    continue;
                }
                int id = int.Parse(m.Groups[1].Value);
                string rest = m.Groups[3].Value.Trim();
                switch (m.Groups[2].Value)
                {
                    case "group-object":
                        group.serviceObjects.Add(new ServiceObject(id, ProtocolTypeEnum.GROUP, rest, line));
                        break;
                    case "icmp":
                        group.serviceObjects.Add(new ServiceObject(id, ProtocolTypeEnum.ICMP, new ServiceICMPConfig(ProtocolTypeEnum.ICMP, rest, 0), line));
                        break;
                    case "icmpv6":
                        group.serviceObjects.Add(new ServiceObject(id, ProtocolTypeEnum.ICMPV6, new ServiceICMPV6Config(ProtocolTypeEnum.ICMPV6, rest, 0), line));
                        break;
                    default:
                        ProtocolTypeEnum protocol = m.Groups[2].Value == "tcp" ? ProtocolTypeEnum.TCP : ProtocolTypeEnum.UDP;
                        ServiceTcpUdpConfig config = new ServiceTcpUdpConfig { protocol = protocol };
                        int[] source = Ports(rest, "source"), destination = Ports(rest, "destination");
                        if (source != null)
                        {
                            config.sourceStartPort = source[0];
                            config.sourceEndPort = source[1];
                            config.sourcePortList = service.getPortList(source[0], source[1], true, true);
                        }
                        if (destination != null)
                        {
                            config.desStartPort = destination[0];
                            config.desEndPort = destination[1];
                            config.desPortList = service.getPortList(destination[0], destination[1], true, true);
                        }
                        group.serviceObjects.Add(new ServiceObject(id, protocol, config, line));
                        break;
                }
            }
            return group;
        }

        /// <summary>"source|destination eq p / lt p / gt p / range a b" as the first and last port.</summary>
        private static int[] Ports(string text, string side)
        {
            Match m = Regex.Match(text, side + @"\s+(eq|lt|gt|range)\s+(\d+)(?:\s+(\d+))?");
            if (!m.Success)
            {
                return null;
            }
            int p = int.Parse(m.Groups[2].Value);
            switch (m.Groups[1].Value)
            {
                case "eq": return new[] { p, p };
                case "lt": return new[] { 0, p - 1 };
                case "gt": return new[] { p + 1, 65535 };
                default: return new[] { p, int.Parse(m.Groups[3].Value) };
            }
        }
    }
}
