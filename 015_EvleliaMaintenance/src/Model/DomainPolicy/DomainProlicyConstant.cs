using System;
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    public class DomainProlicyConstant
    {
        public DomainProlicyConstant()
        {
 
       }
        /// <summary>
        /// 不可被合并地址簿组集合
        /// </summary>
        public static List<String> NotMergeGroupList = new List<string>();
        /// <summary>
        /// 可被合并的地址簿组集合
        /// </summary>
        public static List<String> CanMergeGroupList = new List<string>();

        /// <summary>
        /// 合并前策略
        /// </summary>
        public static Policy oriPolicy = null;
        /// <summary>
        /// 合并前可被合并地址簿组集合
        /// </summary>
        public static List<AddressObjectGroup> oriAddGroupList = new List<AddressObjectGroup>();
        /// <summary>
        /// 合并前服务对象组集合
        /// </summary>
        public static List<ServiceObjectGroup> oriSerGroupList = new List<ServiceObjectGroup>(); 
        /// <summary>
        /// 地址簿组对象集合
        /// </summary>
        public static Dictionary<String,Int32> objectGroupNameDic = new Dictionary<string, int>();
        /// <summary>
        /// 地址簿组
        /// </summary>
        public static List<string[]> addGroupList = new List<string[]>();
        /// <summary>
        /// 服务对象组
        /// </summary>
        public static List<string[]> serviceGroupList = new List<string[]>();
        /// <summary>
        /// 单个策略
        /// </summary>
        public static List<string[]> policyObjectList = new List<string[]>();
        /// <summary>
        /// 地址簿组名称
        /// </summary>
        public static String strAddressObjectGroup = "";
        /// <summary>
        /// 服务对象组名称
        /// </summary>
        public static String strServiceObjectGroup = "";
        /// <summary>
        /// 策略组名
        /// </summary>
        public static String strPolicyObject = "";

        /// <summary>
        /// 策略合并
        /// </summary>
        public static List<PolicyMergeDetails> policyMergeDetaisList =new List<PolicyMergeDetails>();


        public static PolicyMergeDetails policyMergeDetailsConstant = null;
    }
}
