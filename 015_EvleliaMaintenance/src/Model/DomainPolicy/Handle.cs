/*
 * Merges policy rules into fewer rules that point at newly built address or service object groups,
 * according to a condition code. handle is the entry point. For CON3, CON9, CON10 and CON14 it
 * only renumbers and de-duplicates the rules. For every other condition it calls policyHandle,
 * which passes each mergeable entry in DomainProlicyConstant.oriPolicy.canMerge to a per-condition
 * handler. The handlers bucket rules through MergeService, build merged groups and rules with
 * createAddGroupByGroups or createSerGroupByGroups and createRules, and append them to
 * oriPolicy.resRules, oriAddGroupList or oriSerGroupList and the before/after text lists in
 * policyMergeDetailsConstant. State is shared through DomainProlicyConstant (results, groups, name
 * counters) and the private hasOnlyOneTemp, which some handlers fill and policyHandle drains right
 * after each call.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// Only two instance fields live here. Every result, object group and name counter sits on
    /// DomainProlicyConstant, so separate Handle instances still write into the same lists and
    /// share group-name numbering.
    /// </summary>
    public class Handle
    {
        /// <summary>
        /// Helper for grouping and for collecting nested objects. Every bucketing call (by service
        /// group, by address group, and the numbered variants) and every flattening of group
        /// members goes through it.
        /// </summary>
        private MergeService service;

        /// <summary>
        /// Hand-off list for rules that found no merge partner. handleCondFour, Five, Twelve,
        /// Thirteen and Fifteen replace its contents on each call, and policyHandle copies and
        /// clears it right afterwards. A handler's leftovers must therefore be read before the next
        /// handler call, or they are overwritten.
        /// </summary>
        private List<Rule> hasOnlyOneTemp = new List<Rule>();

        public Handle()
        {
            // Created once per Handle, so the field is set before any handler runs.
            service = new MergeService();
        }

        /// <summary>
        /// 按条件处理地址相同的规则
        /// </summary>
        /// <param name="conditon"></param>
        public void handle(RuleConEnum conditon)
        {
            // These four conditions build no object groups: every rule, mergeable or not, is
            // carried into resRules, renumbered to 1 and de-duplicated by text. resRules is
            // appended to, not reset, so whatever it already holds stays and takes part in the
            // renumbering.
            if (conditon == RuleConEnum.CON3
                || conditon == RuleConEnum.CON9
                || conditon == RuleConEnum.CON10
                || conditon == RuleConEnum.CON14
                )
            {
                // Unmergeable rules are added once, before any mergeable entry, so they come first
                // in the result.
                foreach (var item in DomainProlicyConstant.oriPolicy.canNotMerge)
                    DomainProlicyConstant.oriPolicy.resRules.Add(item);
                // Each canMerge entry is a key/value pair; only its Value list of rules is used.
                foreach (var list in DomainProlicyConstant.oriPolicy.canMerge)
                {
                    // Union skips elements already present under the element type's default
                    // equality, so a rule object already in resRules is not added again. Union
                    // returns a new list, which is why the field is reassigned.
                    DomainProlicyConstant.oriPolicy.resRules = DomainProlicyConstant.oriPolicy.resRules.Union(list.Value).ToList();
                    // Every rule accumulated so far is rewritten, not just the ones from this
                    // entry.
                    foreach (var item in DomainProlicyConstant.oriPolicy.resRules)
                    {
                        // Takes everything after "rule <number> " and rebuilds the content with
                        // number 1, so "rule 7 X" becomes "rule 1 X". The rule objects themselves
                        // are changed, including those still referenced from canNotMerge and
                        // canMerge.
                        string name = Regex.Match(item.content, @"rule (\d+) (.*)").Groups[2].Value.Trim();
                        item.content = "rule 1 " + name;
                    }

                    // Keeps the first rule for each distinct content string. Because every rule
                    // now starts with "rule 1 ", rules that differed only in number collapse:
                    // "rule 3 X" and "rule 8 X" both become "rule 1 X", and only the earlier one
                    // survives. The check compares each rule against every kept rule, so cost
                    // grows with the square of the count.
                    List<Rule> resRules = new List<Rule>();
                    foreach (var resRule in DomainProlicyConstant.oriPolicy.resRules)
                    {
                        bool isTh = false;
                        foreach (var item in resRules)
                        {
                            if (item.content == resRule.content)
                            {
                                isTh = true;
                                break;
                            }
                        }

                        if (isTh == false)
                            resRules.Add(resRule);
                    }
                    // This renumber-and-dedupe pass runs again after each canMerge entry over the
                    // whole accumulated list, so rules from earlier entries are checked against
                    // later ones.
                    DomainProlicyConstant.oriPolicy.resRules = resRules;
                }
            }
            else
            {
                // While it runs, policyHandle appends merged rules (and, for CON6 and CON7,
                // unmerged ones too) straight to resRules. What it returns are only the leftover
                // single rules gathered through hasOnlyOneTemp, so the final order is: merged
                // rules, then canNotMerge rules, then the returned leftovers.
                List<Rule> resRulesTemp = policyHandle(conditon.ToString());

                foreach (var item in DomainProlicyConstant.oriPolicy.canNotMerge)
                    DomainProlicyConstant.oriPolicy.resRules.Add(item);
                // The leftovers are appended without a duplicate check against what resRules
                // already holds.
                foreach (var item in resRulesTemp)
                {
                    DomainProlicyConstant.oriPolicy.resRules.Add(item);
                }
            }
        }

        /// <summary>
        /// 查找可以合并的地址
        /// </summary>
        /// <returns></returns>
        public List<Rule> policyHandle(string condition)
        {
            // Collects leftovers across all canMerge entries. The CON1, CON2, CON6 and CON7
            // handlers do not write to hasOnlyOneTemp, and an unlisted condition runs no handler,
            // so for those this list only picks up whatever hasOnlyOneTemp already holds.
            List<Rule> resRules = new List<Rule>();

            foreach (var list in DomainProlicyConstant.oriPolicy.canMerge)
            {
                // The condition arrives as a string and is compared with each enum value's
                // ToString(). A string that is not one of these names falls through every branch
                // and nothing is merged.
                if (condition == RuleConEnum.CON1.ToString())
                {
                    // CON1 and CON2 treat the whole entry as one merge: all its rules fold into a
                    // single rule whose source-ip (CON1) or destination-ip (CON2) is a new group.
                    // The entry must not be empty, since handleCondCommon calls First().
                    handleCondCommon(list.Value, true);
                }
                else if (condition == RuleConEnum.CON2.ToString())
                {
                    handleCondCommon(list.Value, false);
                }
                else if (condition == RuleConEnum.CON4.ToString())
                {
                    // The union must run before the clear, because after the handler returns
                    // hasOnlyOneTemp is the only place this entry's leftovers are held. The union
                    // also drops duplicates across entries.
                    handleCondFour(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();//清空临时记录，为下次合并做准备
                }
                else if (condition == RuleConEnum.CON5.ToString())
                {
                    handleCondFive(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON6.ToString())
                {
                    // handleCondSix and handleCondSeven put every resulting rule, merged or
                    // single, directly into resRules and do not touch hasOnlyOneTemp.
                    handleCondSix(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON7.ToString())
                {
                    handleCondSeven(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON11.ToString())
                {
                    // CON11 merges the service groups of all rules in the entry into one group. It
                    // works like CON1 and CON2 but on the service slot, and it produces no
                    // leftovers.
                    handleCondElven(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON12.ToString())
                {
                    handleCondTwelve(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON13.ToString())
                {
                    handleCondThirteen(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
                else if (condition == RuleConEnum.CON15.ToString())
                {
                    // CON12, CON13 and CON15 differ only in which MergeService bucketing they use
                    // before merging services.
                    handleCondFifteen(list.Value);
                    resRules = resRules.Union(hasOnlyOneTemp).ToList();
                    hasOnlyOneTemp.Clear();
                }
            }
            return resRules;
        }

        /// <summary>
        /// 处理条件1 2共通
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondCommon(List<Rule> rules, bool sourceMerge)
        {
            // One address group per rule, in rule order: the source-ip groups when sourceMerge is
            // true, the destination-ip groups otherwise.
            var beforeGroups = getAddGroupsForRules(rules, sourceMerge);

            // The first rule supplies the service name used in the new group's name. Below, it is
            // also the template for action, vrf, time range and the slots that are not replaced.
            var afterGroups = createAddGroupByGroups(beforeGroups, rules.First(), sourceMerge);

            string text = "";

            // Original rule texts, one per line, form the first old-data entry of this merge.
            foreach (var rule in rules)
            {
                text += rule.content + "\r\n";
            }
            // Within this class each merge appends exactly two entries to each of oldData, newData
            // and desr: the rules text then the groups text, the new rule then the new group, and
            // two description lines. Entry k in each of these lists therefore comes from the same
            // merge, and every handler below follows the same pattern.
            DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
            DomainProlicyConstant.oriAddGroupList.Add(afterGroups);
            {
                // Old-groups layout: a "#" line before each group, then its content line, then one
                // space-indented line per member, and a final "#". For groups with contents C1 {a,
                // b} and C2 {c} this gives "#\r\nC1\r\n a\r\n b\r\n#\r\nC2\r\n c\r\n#".
                string oldGroupsText = "";
                foreach (var beforeGroup in beforeGroups)
                {
                    oldGroupsText += "#\r\n";
                    oldGroupsText = oldGroupsText + beforeGroup.content + "\r\n";
                    foreach (var addObj in beforeGroup.addressObjects)
                    {
                        oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                    }
                }
                oldGroupsText += "#";
                DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                // sourceMerge picks which slot of the new rule receives the merged group. The
                // other address slot and the service are taken from the first rule.
                if (sourceMerge)
                {
                    // makedBy keeps the original rules, so the merged rule can be traced back to
                    // what it replaces.
                    Rule afterRule = createRules(rules.First(), afterGroups, null, null);
                    afterRule.makedBy = rules;

                    DomainProlicyConstant.oriPolicy.resRules.Add(afterRule);
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(afterRule.content);


                    // The description depends only on whether the first rule has a service group;
                    // the other rules are not checked.
                    if (rules.First().service == null)
                    {
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置了source-ip参数且不是any，未配置destination-ip、service参数或者配置为any.");
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,source-ip对象组合并一个新地址对象");
                    }
                    else
                    {
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置了source-ip和service参数且都不是any，未配置destination-ip参数或者配置为any.");
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,source-ip对象组合并一个新地址对象");
                    }
                }
                else
                {
                    // The destination-ip slot receives the merged group; source-ip and service
                    // come from the first rule.
                    Rule afterRule = createRules(rules.First(), null, afterGroups, null);
                    afterRule.makedBy = rules;

                    DomainProlicyConstant.oriPolicy.resRules.Add(afterRule);
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(afterRule.content);

                    if (rules.First().service == null)
                    {
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置了destination-ip参数且不是any，未配置source-ip、service参数或者配置为any.");
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,destination-ip对象组合并一个新地址对象");
                    }
                    else
                    {
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置了destination-ip和service参数且都不是any，未配置source-ip参数或者配置为any.");
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,destination-ip对象组合并一个新地址对象");
                    }

                }
                {
                    // New-group text uses the same layout as the old-groups block, without the "#"
                    // markers.
                    string newGroupText = afterGroups.content + "\r\n";
                    foreach (var addObj in afterGroups.addressObjects)
                    {
                        newGroupText = newGroupText + " " + addObj.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                }
            }
        }

        /// <summary>
        /// 处理条件4
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondFour(List<Rule> rules)
        {
            // Rules that share a service group are merged by source-ip through handleCondCommon,
            // one bucket at a time. A bucket of one has nothing to merge with and is kept aside as
            // a leftover.
            List<Rule> inSameSerCount = new List<Rule>();

            // Each bucket with more than one rule becomes one merged rule appended to resRules
            // inside handleCondCommon.
            var groups = service.groupRulesBySerGroup(rules);

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    inSameSerCount.Add(list.First());
                    continue;
                }

                handleCondCommon(list, true);
            }
            // Clearing and then taking a union with an empty list gives a fresh list of this
            // call's singles with duplicates removed. It replaces whatever an earlier call left.
            hasOnlyOneTemp.Clear();
            hasOnlyOneTemp = hasOnlyOneTemp.Union(inSameSerCount).ToList();
        }

        /// <summary>
        /// 处理条件5
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondFive(List<Rule> rules)
        {
            // Same flow as handleCondFour, but each service bucket has its destination-ip groups
            // merged.
            List<Rule> inSameSerCount = new List<Rule>();

            var groups = service.groupRulesBySerGroup(rules);

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    inSameSerCount.Add(list.First());
                    continue;
                }

                handleCondCommon(list, false);
            }
            hasOnlyOneTemp.Clear();
            hasOnlyOneTemp = hasOnlyOneTemp.Union(inSameSerCount).ToList();
        }

        /// <summary>
        /// 处理条件6
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondSix(List<Rule> rules)
        {
            // Two passes. Pass one buckets with (false, false) and merges each bucket's source-ip
            // groups. Pass two re-buckets the results with (true, false) and merges their
            // destination-ip groups. The recorded descriptions say pass one joins rules with the
            // same destination-ip and pass two joins rules with the same source-ip.
            var groups = service.groupRulesByAddGroup(rules, false, false);

            List<Rule> intermediateRules = new List<Rule>();

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    // A single rule passes through pass one unchanged.
                    intermediateRules.Add(list.First());
                    continue;
                }
                var beforeGroups = getAddGroupsForRules(list, true);

                var afterGroups = createAddGroupByGroups(beforeGroups, list.First(), true);
                // The pass-one group is registered and its detail entries recorded even if pass
                // two merges the rule again, so one original rule can appear in two detail
                // records.
                DomainProlicyConstant.oriAddGroupList.Add(afterGroups);
                // Pass-one rules are only collected in intermediateRules, not added to resRules;
                // only pass two's output reaches the result.
                var rule = createRules(list.First(), afterGroups, null, null);
                rule.makedBy = list;
                string text = "";

                foreach (var item in list)
                {
                    text = text + item.content + "\r\n";
                }
                DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
                string oldGroupsText = "";
                foreach (var item in beforeGroups)
                {
                    oldGroupsText += "#\r\n";
                    oldGroupsText = oldGroupsText + item.content + "\r\n";
                    foreach (var addObj in item.addressObjects)
                    {
                        oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                    }
                }
                oldGroupsText += "#";
                DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(rule.content);

                string newGroupText = afterGroups.content + "\r\n";
                foreach (var item in afterGroups.addressObjects)
                {
                    newGroupText = newGroupText + " " + item.content + "\r\n";
                }
                DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置source-ip和destination-ip参数且都不是any,未配置service参数或者service参数配置为any。\\r\\n规则的destination-ip相同，从而合并其source-ip,使其成为一个规则。");
                DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule, source-ip对象组合并一个新地址对象");

                intermediateRules.Add(rule);
            }
            // Each pass-one bucket contributes exactly one rule, single or merged, so the two
            // counts match. The throw stops the method before pass two if that ever stops holding.
            if (intermediateRules.Count() != groups.Count())
            {
                throw new System.Exception("handleCondSix：SIP合并前后数量不同！");
            }
            {
                // Pass two works on pass-one output, so a rule that already has a merged source-ip
                // group can also get a merged destination-ip group. Its makedBy then lists
                // pass-one rules rather than the originals.
                var groupsBySource = service.groupRulesByAddGroup(intermediateRules, true, false);//按源短地址组进行分组
                foreach (var list in groupsBySource)
                {
                    if (list.Count() == 1)
                    {
                        // Singles here are final and go straight into resRules, which is why this
                        // handler leaves hasOnlyOneTemp alone.
                        DomainProlicyConstant.oriPolicy.resRules.Add(list.First());
                        continue;
                    }
                    var beforeGroups = getAddGroupsForRules(list, false);

                    var afterGroups = createAddGroupByGroups(beforeGroups, list.First(), false);
                    DomainProlicyConstant.oriAddGroupList.Add(afterGroups);
                    var rule = createRules(list.First(), null, afterGroups, null);
                    rule.makedBy = list;
                    DomainProlicyConstant.oriPolicy.resRules.Add(rule);
                    string text = "";
                    foreach (var item in list)
                    {
                        text = text + item.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
                    string oldGroupsText = "";
                    foreach (var item in beforeGroups)
                    {
                        oldGroupsText += "#\r\n";
                        oldGroupsText = oldGroupsText + item.content + "\r\n";
                        foreach (var addObj in item.addressObjects)
                        {
                            oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                        }
                    }
                    oldGroupsText += "#";
                    DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(rule.content);

                    string newGroupText = afterGroups.content + "\r\n";
                    foreach (var item in afterGroups.addressObjects)
                    {
                        newGroupText = newGroupText + " " + item.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置source-ip和destination-ip参数且都不是any,未配置service参数或者service参数配置为any。\\r\\n规则的source-ip相同，从而合并其destination-ip,使其成为一个规则。");
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule, destination-ip对象组合并一个新地址对象");
                }
            }
        }

        /// <summary>
        /// 处理条件7
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondSeven(List<Rule> rules)
        {
            //按service分组
            var groups = service.groupRulesBySerGroup(rules);
            // Three passes. Inside each service bucket, source-ip groups are merged within (false,
            // false) buckets, then destination-ip groups within (true, false) buckets. Finally,
            // across all service buckets, service groups are merged within (false, true) buckets.
            // Each of the first two passes writes its output back into groups[i], so the next pass
            // sees the merged rules.
            for (int i = 0; i < groups.Count(); i++)
            {
                var sameServiceRules = groups[i];
                // Bucketing happens only inside one service bucket, so rules with different
                // service groups are never merged in the first two passes.
                var groupsByDestination = service.groupRulesByAddGroup(sameServiceRules, false, false);
                List<Rule> intermediateRules = new List<Rule>();
                for (int j = 0; j < groupsByDestination.Count(); j++)
                {
                    var list = groupsByDestination[j];
                    if (list.Count() == 1)
                    {
                        intermediateRules.Add(list.First());
                        continue;
                    }
                    var beforeGroups = getAddGroupsForRules(list, true);

                    var afterGroups = createAddGroupByGroups(beforeGroups, list.First(), true);
                    DomainProlicyConstant.oriAddGroupList.Add(afterGroups);
                    var rule = createRules(list.First(), afterGroups, null, null);
                    rule.makedBy = list;
                    intermediateRules.Add(rule);
                    string text = "";
                    foreach (var item in list)
                    {
                        text = text + item.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
                    string oldGroupsText = "";
                    foreach (var item in beforeGroups)
                    {
                        oldGroupsText += "#\r\n";
                        oldGroupsText = oldGroupsText + item.content + "\r\n";
                        foreach (var addObj in item.addressObjects)
                        {
                            oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                        }
                    }
                    oldGroupsText += "#";
                    DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(rule.content);

                    string newGroupText = afterGroups.content + "\r\n";
                    foreach (var item in afterGroups.addressObjects)
                    {
                        newGroupText = newGroupText + " " + item.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置source-ip、destination-ip和service参数且都未配置为any。\\r\\n规则的service、destination-ip相同，合并其source-ip,使其成为一个规则。");
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule, source-ip对象组合并一个新地址对象");
                }
                // The service bucket is overwritten with its pass-one rules, single or merged.
                groups[i] = intermediateRules;
            }
            for (int i = 0; i < groups.Count(); i++)
            {
                {
                    // Second pass over the same service bucket, now grouped with (true, false) to
                    // merge destination-ip groups.
                    var groupsBySource = service.groupRulesByAddGroup(groups[i], true, false);//按源短地址组进行分组
                    List<Rule> intermediateRules = new List<Rule>();
                    for (int z = 0; z < groupsBySource.Count(); z++)
                    {
                        var list = groupsBySource[z];
                        if (list.Count() == 1)
                        {
                            intermediateRules.Add(list.First());
                            continue;
                        }


                        var beforeGroups = getAddGroupsForRules(list, false);

                        var afterGroups = createAddGroupByGroups(beforeGroups, list.First(), false);
                        DomainProlicyConstant.oriAddGroupList.Add(afterGroups);

                        var rule = createRules(list.First(), null, afterGroups, null);
                        rule.makedBy = list;
                        intermediateRules.Add(rule);
                        string text = "";
                        foreach (var item in list)
                        {
                            text = text + item.content + "\r\n";
                        }
                        DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
                        string oldGroupsText = "";
                        foreach (var item in beforeGroups)
                        {
                            oldGroupsText += "#\r\n";
                            oldGroupsText = oldGroupsText + item.content + "\r\n";
                            foreach (var addObj in item.addressObjects)
                            {
                                oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                            }
                        }
                        oldGroupsText += "#";
                        DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                        DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(rule.content);

                        string newGroupText = afterGroups.content + "\r\n";
                        foreach (var item in afterGroups.addressObjects)
                        {
                            newGroupText = newGroupText + " " + item.content + "\r\n";
                        }
                        DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置source-ip、destination-ip和service参数且都未配置为any。\\r\\n规则的service、source-ip相同，合并其destination-ip,使其成为一个规则。");
                        DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,destination-ip对象组合并一个新地址对象");
                    }
                    // The bucket now holds pass-two rules, which the third pass reads.
                    groups[i] = intermediateRules;
                }
            }

            {
                {
                    // All service buckets are flattened back into one list, so the third pass can
                    // merge rules whose service groups differ.
                    List<Rule> inSameSerCount = new List<Rule>();
                    foreach (var ruleGroup in groups)
                    {
                        foreach (var rule in ruleGroup)
                        {
                            inSameSerCount.Add(rule);
                        }
                    }
                    {
                        // Rules are bucketed with (false, true). Each multi-rule bucket has its
                        // service groups merged. Singles and merged rules are both final and go
                        // into resRules.
                        var groupsBySourceAndDestination = service.groupRulesByAddGroup(inSameSerCount, false, true);
                        foreach (var list in groupsBySourceAndDestination)
                        {
                            if (list.Count() == 1)
                            {
                                DomainProlicyConstant.oriPolicy.resRules.Add(list.First());
                                continue;
                            }

                            // A rule without a service group adds a null here. The text below
                            // skips nulls, and createSerListGroupName ignores them when naming.
                            var beforeGroups = getSerGroupsForRules(list);

                            var afterGroups = createSerGroupByGroups(beforeGroups, list.First());
                            // Merged service groups go to oriSerGroupList, not oriAddGroupList.
                            DomainProlicyConstant.oriSerGroupList.Add(afterGroups);

                            var rule = createRules(list.First(), null, null, afterGroups);
                            rule.makedBy = list;
                            DomainProlicyConstant.oriPolicy.resRules.Add(rule);
                            string text = "";
                            foreach (var item in list)
                            {
                                text = text + item.content + "\r\n";
                            }
                            DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
                            string oldGroupsText = "";
                            foreach (var item in beforeGroups)
                            {
                                if (item != null)
                                {
                                    oldGroupsText += "#\r\n";
                                    oldGroupsText = oldGroupsText + item.content + "\r\n";
                                    foreach (var addObj in item.serviceObjects)
                                    {
                                        oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                                    }
                                }
                            }
                            oldGroupsText += "#";
                            DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                            DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(rule.content);

                            string newGroupText = afterGroups.content + "\r\n";
                            foreach (var item in afterGroups.serviceObjects)
                            {
                                newGroupText = newGroupText + " " + item.content + "\r\n";
                            }
                            DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                            DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置source-ip、destination-ip和service参数且都未配置为any。\\r\\n规则的destination-ip、source-ip相同，合并其service,使其成为一个规则。");
                            DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,service对象组合并一个新地址对象");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 11
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondElven(List<Rule> rules)
        {
            // Merges the service groups of every rule passed in into one group and builds a single
            // rule from the first rule with that service. The list must be non-empty because
            // First() is used. Called directly for CON11 and once per bucket for CON12, CON13 and
            // CON15.
            var beforeGroups = getSerGroupsForRules(rules);

            var afterGroups = createSerGroupByGroups(beforeGroups, rules.First());

            string text = "";
            foreach (var rule in rules)
            {
                text = text + rule.content + "\r\n";
            }
            DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(text);
            DomainProlicyConstant.oriSerGroupList.Add(afterGroups);
            {
                string oldGroupsText = "";
                foreach (var beforeGroup in beforeGroups)
                {
                    // Rules without a service group contribute null, which is left out of the
                    // old-data text.
                    if (beforeGroup != null)
                    {
                        oldGroupsText += "#\r\n";
                        oldGroupsText = oldGroupsText + beforeGroup.content + "\r\n";
                        foreach (var addObj in beforeGroup.serviceObjects)
                        {
                            oldGroupsText = oldGroupsText + " " + addObj.content + "\r\n";
                        }
                    }
                }
                oldGroupsText += "#";
                DomainProlicyConstant.policyMergeDetailsConstant.oldData.Add(oldGroupsText);
                {
                    // Only the service slot is replaced; source-ip and destination-ip come from
                    // the first rule.
                    Rule afterRule = createRules(rules.First(), null, null, afterGroups);
                    afterRule.makedBy = rules;

                    DomainProlicyConstant.oriPolicy.resRules.Add(afterRule);
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(afterRule.content);
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("rule中配置了service参数且不是any");
                    DomainProlicyConstant.policyMergeDetailsConstant.desr.Add("上述rule,Service对象组合并一个新地址对象");
                }
                {
                    string newGroupText = afterGroups.content + "\r\n";
                    foreach (var addObj in afterGroups.serviceObjects)
                    {
                        newGroupText = newGroupText + " " + addObj.content + "\r\n";
                    }
                    DomainProlicyConstant.policyMergeDetailsConstant.newData.Add(newGroupText);
                }
            }
        }

        /// <summary>
        /// 处理条件12
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondTwelve(List<Rule> rules)
        {
            // Like handleCondFour, but buckets with groupRulesByAddGroup2 and merges each
            // multi-rule bucket's service groups through handleCondElven.
            List<Rule> inSameSerCount = new List<Rule>();

            var groups = service.groupRulesByAddGroup2(rules);

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    inSameSerCount.Add(list.First());
                    continue;
                }

                handleCondElven(list);
            }
            hasOnlyOneTemp.Clear();
            hasOnlyOneTemp = hasOnlyOneTemp.Union(inSameSerCount).ToList();
        }

        /// <summary>
        /// 处理条件13
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondThirteen(List<Rule> rules)
        {
            List<Rule> inSameSerCount = new List<Rule>();

            // Same flow as handleCondTwelve, bucketed with groupRulesByAddGroup3.
            var groups = service.groupRulesByAddGroup3(rules);

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    inSameSerCount.Add(list.First());
                    continue;
                }

                handleCondElven(list);
            }
            hasOnlyOneTemp.Clear();
            hasOnlyOneTemp = hasOnlyOneTemp.Union(inSameSerCount).ToList();
        }

        /// <summary>
        /// 处理条件15
        /// </summary>
        /// <param name="rules"></param>
        public void handleCondFifteen(List<Rule> rules)
        {
            List<Rule> inSameSerCount = new List<Rule>();

            // Same flow as handleCondTwelve, bucketed with groupRulesByAddIpdGroup.
            var groups = service.groupRulesByAddIpdGroup(rules);

            foreach (var list in groups)
            {
                if (list.Count() == 1)
                {
                    inSameSerCount.Add(list.First());
                    continue;
                }

                handleCondElven(list);
            }
            hasOnlyOneTemp.Clear();
            hasOnlyOneTemp = hasOnlyOneTemp.Union(inSameSerCount).ToList();
        }

        /// <summary>
        /// One entry per rule in rule order, with duplicates and nulls kept, so positions line up
        /// with the rules.
        /// </summary>
        public List<ServiceObjectGroup> getSerGroupsForRules(List<Rule> rules)
        {
            List<ServiceObjectGroup> groups = new List<ServiceObjectGroup>();
            foreach (var item in rules)
            {
                groups.Add(item.service);
            }
            return groups;
        }

        /// <summary>
        /// One entry per rule in rule order, taking source-ip when sourceMerge is true and
        /// destination-ip otherwise.
        /// </summary>
        public List<AddressObjectGroup> getAddGroupsForRules(List<Rule> rules, bool sourceMerge)
        {
            List<AddressObjectGroup> groups = new List<AddressObjectGroup>();
            foreach (var item in rules)
            {
                if (sourceMerge)
                {
                    groups.Add(item.sourceIp);
                }
                else
                {
                    groups.Add(item.destinationIp);
                }
            }
            return groups;
        }

        /// <summary>
        /// 将地址组合并后生成一个新的地址组
        /// </summary>
        /// <param name="groups">包含地址组的地址组列表</param>
        /// <param name="ruleTempl">用作合并后地址组名称的规则</param>
        /// <returns></returns>
        public AddressObjectGroup createAddGroupByGroups(List<AddressObjectGroup> groups, Rule ruleTempl, bool isSourceMerge)
        {
            // MergeService collects the member objects from the input groups. The same list
            // instance is then assigned to both addressObjects and subAllAddressObjects, so
            // changing one changes the other.
            List<AddressObject> nestObjs = service.getNestAddObjsForGroups(groups);

            // Naming bumps a shared counter, so each call yields a new name even for the same
            // template rule.
            string name = createAddGroupName(ruleTempl, isSourceMerge);
            string content = "object-group ip address " + name;
            return new AddressObjectGroup(name, content)
            {
                addressObjects = nestObjs,
                makedBy = groups,
                subAllAddressObjects = nestObjs
            };

        }

        public ServiceObjectGroup createSerGroupByGroups(List<ServiceObjectGroup> groups, Rule ruleTempl)
        {
            // Same shape as createAddGroupByGroups, except the name is derived from the input
            // groups. The same list instance is used for serviceObjects and subAllServiceObjects.
            List<ServiceObject> nestObjs = service.getNestSerObjsForGroups(groups);

            string name = createSerListGroupName(groups);
            string content = "object-group service " + name;
            return new ServiceObjectGroup(name, content)
            {
                serviceObjects = nestObjs,
                makedBy = groups,
                subAllServiceObjects = nestObjs
            };
        }

        public string createAddGroupName(Rule rule, bool isSourceMerge)
        {
            string name = "";
            string service = "any";
            // Uses the template rule's service name, or "any" when it has no service group or its
            // name is empty or "any".
            if (rule.service != null && rule.service.name != "" && rule.service.name != "any")
                service = rule.service.name;
            string sourceOrdest = "source";
            if (!isSourceMerge)
                sourceOrdest = "destination";
            // With service "web" and a source merge the prefix is "web_source_": the first call
            // yields "web_source_1", the next "web_source_2". The counter lives in
            // objectGroupNameDic, is shared with the other name builders, and is never reset here.
            string pre = service + "_" + sourceOrdest + "_";
            if (DomainProlicyConstant.objectGroupNameDic.ContainsKey(pre))
            {
                DomainProlicyConstant.objectGroupNameDic[pre] = DomainProlicyConstant.objectGroupNameDic[pre] + 1;
                name = pre + DomainProlicyConstant.objectGroupNameDic[pre];
                return name;
            }
            else
            {
                DomainProlicyConstant.objectGroupNameDic.Add(pre, 1);
                name = pre + 1;
                return name;
            }
        }

        public string createSerGroupName(Rule rule)
        {
            string name = "";
            // The prefix is the destination-ip group name then the source-ip group name. Names "D"
            // and "S" give "D_S_1", then "D_S_2". Both address groups must be non-null.
            string pre = rule.destinationIp.name + "_" + rule.sourceIp.name + "_";
            if (DomainProlicyConstant.objectGroupNameDic.ContainsKey(pre))
            {
                DomainProlicyConstant.objectGroupNameDic[pre] = DomainProlicyConstant.objectGroupNameDic[pre] + 1;
                name = pre + DomainProlicyConstant.objectGroupNameDic[pre];
                return name;
            }
            else
            {
                DomainProlicyConstant.objectGroupNameDic.Add(pre, 1);
                name = pre + 1;
                return name;
            }
        }

        public string createSerListGroupName(List<ServiceObjectGroup> ruleList)
        {
            string name = "";
            string pre = "";
            // Counts the non-null groups and remembers their positions, so nulls (rules without a
            // service) neither count nor affect the name.
            int count = 0;
            List<int> indexes = new List<int>();
            for (int j = 0; j < ruleList.Count; j++)
            {
                if (ruleList[j] != null)
                {
                    indexes.Add(j);
                    count++;
                }
            }
            // With exactly two groups, names of the form prefix-suffix are joined compactly. The
            // pattern is greedy, so group 1 runs to the last hyphen of the first non-space run:
            // "a-b-c" splits into "a-b" and "c".
            if (count == 2)
            {
                string firstNamePrefix = System.Text.RegularExpressions.Regex.Match(ruleList[indexes[0]].name, @"(\S+)-(\S+)").Groups[1].ToString();
                string secondNamePrefix = System.Text.RegularExpressions.Regex.Match(ruleList[indexes[1]].name, @"(\S+)-(\S+)").Groups[1].ToString();
                // If the two prefixes are equal, "tcp-80" and "tcp-443" give "tcp-80/443". If they
                // differ, "tcp-80" and "udp-53" give "tcp-80/udp-53".
                if (!string.IsNullOrEmpty(firstNamePrefix) && !string.IsNullOrEmpty(secondNamePrefix))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ruleList[indexes[0]].name, @"(\S+)-(\S+)").Groups[1].ToString()
                        == System.Text.RegularExpressions.Regex.Match(ruleList[indexes[1]].name, @"(\S+)-(\S+)").Groups[1].ToString())
                    {
                        pre = System.Text.RegularExpressions.Regex.Match(ruleList[indexes[0]].name, @"(\S+)-(\S+)").Groups[1].ToString() + "-"
                        + System.Text.RegularExpressions.Regex.Match(ruleList[indexes[0]].name, @"(\S+)-(\S+)").Groups[2].ToString()
                        + "/" + System.Text.RegularExpressions.Regex.Match(ruleList[indexes[1]].name, @"(\S+)-(\S+)").Groups[2].ToString();
                    }
                    else
                    {
                        pre = ruleList[indexes[0]].name + "/" + ruleList[indexes[1]].name;
                    }
                }
                else
                {
                    // If either name has no hyphen, the full names are joined: "http" and "dns"
                    // give "http/dns".
                    pre = ruleList[indexes[0]].name + "/" + ruleList[indexes[1]].name;
                }
            }
            else
            {
                // Any other count joins the first character of each non-null name: "http", "dns",
                // "ftp" give "hdf", and a single "http" gives "h". Each name must have at least
                // one character.
                foreach (var sg in ruleList)
                {
                    if (sg != null)
                        pre = pre + sg.name[0];
                }
            }

            // Unlike the address names, the first use returns the bare prefix and repeats append
            // the counter: "hdf", then "hdf2", then "hdf3".
            if (DomainProlicyConstant.objectGroupNameDic.ContainsKey(pre))
            {
                DomainProlicyConstant.objectGroupNameDic[pre] = DomainProlicyConstant.objectGroupNameDic[pre] + 1;
                name = pre + DomainProlicyConstant.objectGroupNameDic[pre];
                return name;
            }
            else
            {
                DomainProlicyConstant.objectGroupNameDic.Add(pre, 1);
                name = pre;
                return name;
            }
        }

        /// <summary>
        /// 生成新的规则
        /// </summary>
        /// <param name="ruleTempl">提供序号和动作的模板</param>
        /// <param name="sIp">修改后的源IP地址对象组</param>
        /// <param name="dIp">修改后的目的IP地址对象组</param>
        /// <param name="ser">修改后的服务对象组</param>
        /// <returns></returns>
        public Rule createRules(Rule ruleTempl, AddressObjectGroup sIp, AddressObjectGroup dIp, ServiceObjectGroup ser)
        {
            // Every "rule <n> " becomes "rule 1 ", matching the number 1 passed to the Rule
            // constructor below.
            Regex reg = new Regex(@"rule \d+ ");
            string content = reg.Replace(ruleTempl.content, "rule 1 ");

            // Only the token right after "source-ip" is swapped. When no group is given, the
            // template's group object is carried into the new rule, so the text and the object
            // stay in step.
            if (sIp != null)
            {
                Regex reg2 = new Regex(@"source-ip \S+");
                content = reg2.Replace(content, "source-ip " + sIp.name);
            }
            else
                sIp = ruleTempl.sourceIp;
            // Same handling for destination-ip: replace the token when a group is given, otherwise
            // keep the template's group.
            if (dIp != null)
            {
                Regex reg2 = new Regex(@"destination-ip \S+");
                content = reg2.Replace(content, "destination-ip " + dIp.name);
            }
            else
                dIp = ruleTempl.destinationIp;
            // Same handling for service; a merged service group replaces the token after
            // "service".
            if (ser != null)
            {
                Regex reg2 = new Regex(@"service \S+");
                content = reg2.Replace(content, "service " + ser.name);
            }
            else
                ser = ruleTempl.service;
            // Strips each "logging" and "counting" together with one following whitespace. For
            // example, "rule 5 source-ip A logging destination-ip B" with an sIp named X becomes
            // "rule 1 source-ip X destination-ip B".
            if (content.Contains("logging"))
            {
                Regex reg2 = new Regex(@"logging\s?");
                content = reg2.Replace(content, "");
            }

            if (content.Contains("counting"))
            {
                Regex reg2 = new Regex(@"counting\s?");
                content = reg2.Replace(content, "");
            }

            // The new rule gets number 1 and the template's action, vrf and time range, plus the
            // resolved address and service groups.
            Rule resultRule = new Rule(1, ruleTempl.action, ruleTempl.vrf, ruleTempl.timeRange, sIp, dIp, ser, content);
            return resultRule;
        }
    }
}
