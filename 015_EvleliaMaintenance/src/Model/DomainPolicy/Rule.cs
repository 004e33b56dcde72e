/*
 * Models a single policy rule and the record of one rule merge. A Rule keeps its number, action,
 * vrf, time range, source and destination address groups, service group and raw text. makedBy
 * lists the rules it was merged from, and compared is a scratch flag used while checking coverage.
 * A RuleMergeItem links a resulting rule to its original rules and keeps int-keyed maps for the
 * original and resulting address and service groups, plus a description.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// 规则条
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// Stores every argument exactly as given, with no null checks. Only makedBy is created
        /// here, and it starts empty, so a new rule has no sources until a merge adds them.
        /// </summary>
        public Rule(int id, string action, string vrf, string timeRange, AddressObjectGroup sourceIp, AddressObjectGroup destinationIp, ServiceObjectGroup service,string content)
        {
            this.id = id;
            this.action = action;
            this.vrf = vrf;
            this.timeRange = timeRange;
            this.sourceIp = sourceIp;
            this.destinationIp = destinationIp;
            this.service = service;
            this.content = content;
            makedBy = new List<Rule>();
        }

        //规则条编号
        public int id { get; set; }
        //动作：deny、permit
        public string action { get; set; }
        //vrf名
        public string vrf { get; set; }
        //时间段
        public string timeRange { get; set; }
        //源ip地址对象组
        public AddressObjectGroup sourceIp { get; set; }
        //目的ip地址对象组
        public AddressObjectGroup destinationIp { get; set; }
        //服务对象组
        public ServiceObjectGroup service { get; set; }
        //规则条内容
        public string content { get; set; }
        //合并自
        public List<Rule> makedBy { get; set; }

        //策略比较或合入上下文使用的临时标志位，用于检查是否完全覆盖
        public bool compared { get; set; }
        /// <summary>
        /// 优化结果说明
        /// </summary>
        public string desc { get; set; }
    }

    /// <summary>
    /// 合并项
    /// </summary>
    public class RuleMergeItem
    {
        /// <summary>
        /// 合并结果
        /// </summary>
        public Rule resultRule = null;//合并结果

        /// <summary>
        /// 被合并项
        /// </summary>
        public List<Rule> originalRules = new List<Rule>();

        /// <summary>
        /// 目标地址映射字典(原对象名，原对象)
        /// </summary>
        public Dictionary<int, List<AddressObjectGroup>> destAddGroupOriginalDic = new Dictionary<int, List<AddressObjectGroup>>();

        /// <summary>
        /// 目标地址映射字典（新名，新对象）
        /// </summary>
        public Dictionary<int, AddressObjectGroup> destAddGroupResultDic = new Dictionary<int, AddressObjectGroup>();


        /// <summary>
        /// 源地址映射字典(原对象名，原对象)
        /// </summary>
        public Dictionary<int, List<AddressObjectGroup>> sourAddGroupOriginalDic = new Dictionary<int, List<AddressObjectGroup>>();

        /// <summary>
        /// 源地址映射字典（新名，新对象）
        /// </summary>
        public Dictionary<int, AddressObjectGroup> sourAddGroupResultDic = new Dictionary<int, AddressObjectGroup>();

        /// <summary>
        /// 服务对象映射字典（原对象名，原对象）
        /// </summary>
        public Dictionary<int, List<ServiceObjectGroup>> serGroupOriginalDic = new Dictionary<int, List<ServiceObjectGroup>>();

        /// <summary>
        /// 服务对象映射（新名，新对象）
        /// </summary>
        public Dictionary<int, ServiceObjectGroup> serGroupResultDic = new Dictionary<int, ServiceObjectGroup>();

        /// <summary>
        /// Starts empty rather than null, so text can be concatenated onto it without a check.
        /// </summary>
        public string desc = "";
    }
}
