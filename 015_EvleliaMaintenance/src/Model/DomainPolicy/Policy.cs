/*
 * Holds the working state of a policy merge. Policy pairs a name and its full text with three Rule
 * collections: rules grouped under a string key as mergeable, rules that cannot be merged, and the
 * final rule list. PolicyMergeDetails gathers the merge outcome as the final text plus separate
 * lists of string lines.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// 策略
    /// </summary>
    public class Policy
    {
        /// <summary>
        /// The three collections start empty, never null, so callers can add to them right after
        /// construction.
        /// </summary>
        public Policy(string name, string content)
        {
            this.name = name;
            this.content = content;
            this.canMerge = new Dictionary<string, List<Rule>>();
            this.canNotMerge = new List<Rule>();
            this.resRules = new List<Rule>();
        }

        //策略名称
        public string name { get; set; }
        //策略全部内容
        public string content { get; set; }
        //可以合并的规则条，以及合并后的规则条
        //key表示action，若vrf,源ip，目的ip,服务，时间段均相等，则判断为可合并
        public Dictionary<string, List<Rule>> canMerge { get; set; }

        //不可合并的规则条
        public List<Rule> canNotMerge { get; set; }

        //最终结果
        public List<Rule> resRules { get; set; }
    }

    /// <summary>
    /// 策略合并详情
    /// </summary>
    public class PolicyMergeDetails
    {
        /// <summary>
        /// 最终策略
        /// </summary>
        public string content;

        /// <summary>
        /// 合并的原始策略
        /// </summary>
        public List<string> oldData = new List<string>();

        /// <summary>
        /// 结果策略
        /// </summary>
        public List<string> newData = new List<string>();

        /// <summary>
        /// 描述
        /// </summary>
        public List<string> desr = new List<string>();

        /// <summary>
        /// 需要删除的策略
        /// </summary>
        public List<string> delele = new List<string>();


        /// <summary>
        /// 需要补充的配置
        /// </summary>
        public List<string> erroInfo = new List<string>();
    }
}
