/*
 * Groups firewall rules whose service, source or destination object groups match, either by name
 * or, for address groups, by the same set of hosts and subnets after nested groups are expanded.
 * It then rewrites each group so every rule names one chosen object group, recording each replaced
 * rule in makedBy with a text explanation. The grouping methods and the unify step share the
 * compared flag on each Rule. Every grouping pass resets that flag before it marks rules, so the
 * passes can run one after another on the same rules. Service groups are expanded into flat object
 * lists, and TCP/UDP objects that set only source or only destination ports have those ports
 * merged into contiguous eq/lt/gt/range entries. Address ranges are expanded into one host object
 * per IP, and the merge tree of rules and groups can be walked back to the original leaves and
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// Has no fields of its own: nested group lookups read DomainProlicyConstant.oriSerGroupList
    /// and oriAddGroupList, and grouping state lives in the compared flag of the rules passed in.
    /// </summary>
    public class MergeService
    {

        /// <summary>
        /// Greedy grouping by service group. Each rule not yet marked starts a new group, and every
        /// later unmarked rule whose service group matches that first rule joins it. Rules are
        /// compared only with the group's first rule, not with other members, so order matters. A
        /// rule with a null service never joins another group but still gets its own single-rule
        /// group.
        /// </summary>
        public List<List<Rule>> groupRulesBySerGroup(List<Rule> rules)
        {
            // Clears the compared flags left by an earlier pass, because the loop below uses them
            // to keep any rule from joining two groups.
            cleanRuleCompared(rules);
                List<List<Rule>> groupByList = new List<List<Rule>>();
                for (int i = 0; i < rules.Count(); i++)
                {
                    if (rules[i].compared == false)
                    {
                        List<Rule> group = new List<Rule>();
                        group.Add(rules[i]);
                        rules[i].compared = true;
                        // Only later rules are scanned, so each rule ends up in exactly one group
                        // and groups keep the input order of their first rules.
                        for (int j = i + 1; j < rules.Count(); j++)
                        {
                            //如果未比较，并且有服务组
                            if (rules[j].compared == false && rules[i].service != null && rules[j].service != null)
                            {
                                ///////////////////////////////////若服务组名称一样，放在一组////////////////////////////////////////////
                                if (rules[i].service.name == rules[j].service.name)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (isSameSerGroup(rules[i].service, rules[j].service) == true)
                                {
            					    rules[j].compared=true;
            					    group.Add(rules[j]);
                                    continue;
                                }
                            }
                        }
                        // Single-rule groups are added too. Together the groups cover every input
                        // rule.
                        groupByList.Add(group);
                    }
                }
                return groupByList;
         }

       
        /// <summary>
        /// Groups rules by address object group. With both flags false, the destination group is
        /// compared. With groupBySour true and groupBySAndD false, the source group is compared.
        /// With groupBySAndD true, both must match and groupBySour is ignored. Groups match when
        /// their names are equal or when isSameAddGroup finds the same deduplicated hosts and
        /// subnets, so differently named groups with equal content end up together for unifie to
        /// rename.
        /// </summary>
        public List<List<Rule>> groupRulesByAddGroup(List<Rule> rules, bool groupBySour, bool groupBySAndD)
        {
            cleanRuleCompared(rules);
                List<List<Rule>> groupByList = new List<List<Rule>>();
                for (int i = 0; i < rules.Count(); i++)
                {
                    if (rules[i].compared == false)
                    {
                        List<Rule> group = new List<Rule>();
                        group.Add(rules[i]);
                        rules[i].compared = true;
                        // As in the service grouping, each candidate is compared only with
                        // rules[i], the rule that started the group. The name test comes before
                        // the content test, so the content test runs only when the names differ.
                        for (int j = i + 1; j < rules.Count(); j++)
                        {
                            //如果未比较

                            if (rules[j].compared == false)
                            {
                                /////////////////////////////////若目的地址对象组一样，放在一组////////////////////////////////////////////
                                if (groupBySAndD == false && groupBySour == false && rules[i].destinationIp.name == rules[j].destinationIp.name)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (groupBySAndD == false && groupBySour == false && isSameAddGroup(rules[i].destinationIp, rules[j].destinationIp) == true)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (groupBySAndD == false && groupBySour == true && rules[i].sourceIp.name == rules[j].sourceIp.name)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (groupBySAndD == false && groupBySour == true && isSameAddGroup(rules[i].sourceIp, rules[j].sourceIp) == true)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (groupBySAndD == true && rules[i].sourceIp.name == rules[j].sourceIp.name
                                    && rules[i].destinationIp.name == rules[j].destinationIp.name)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                                else if (groupBySAndD == true && isSameAddGroup(rules[i].destinationIp, rules[j].destinationIp) == true
                                    && isSameAddGroup(rules[i].sourceIp, rules[j].sourceIp) == true)
                                {
                                    rules[j].compared = true;
                                    group.Add(rules[j]);
                                    continue;
                                }
                            }
                        }
                        groupByList.Add(group);
                    }
                }
                return groupByList;
         }


     /// <summary>
     /// Name-only grouping on the source address group. Unlike groupRulesByAddGroup, groups with
     /// different names but equal content stay apart here.
     /// </summary>
     public List<List<Rule>> groupRulesByAddGroup2(List<Rule> rules) {  
     	cleanRuleCompared(rules);  
     		List<List<Rule>> groupByList=new List<List<Rule>>();  
     		for(int i=0;i<rules.Count();i++){  
     			if(rules[i].compared==false){  
     				List<Rule> group=new List<Rule>();  
     				group.Add(rules[i]);  
     				rules[i].compared=true;  
     				for(int j=i+1;j<rules.Count();j++){  
     					//如果未比较  
     					if(rules[j].compared==false&&rules[i].sourceIp.name==rules[j].sourceIp.name){  
     						rules[j].compared=true;  
     						group.Add(rules[j]);  
     						continue;  
     					}  
     				}  
     				groupByList.Add(group);  
     			}  
     		}  
     		return groupByList;  
      }







		//相同目的IP对象组规则替换,汇总后规则源IP地址可能会发生变化  
    public List<List<Rule>> groupRulesByAddGroup3(List<Rule> rules) {  
    	// Name-only grouping on the destination address group. It uses the same marking loop as
    	// the methods above and the same first-rule comparison.
    	cleanRuleCompared(rules);  
        List<List<Rule>> groupByList=new List<List<Rule>>();  
         for (int i=0;i<rules.Count();i++){  
     	    if(rules[i].compared==false){  
       		    List<Rule> group=new List<Rule>(); 
     			group.Add(rules[i]);  
     			rules[i].compared=true;  
     			for(int j=i+1;j<rules.Count();j++){  
     				//如果未比较  
     				if(rules[j].compared==false && rules[i].destinationIp.name==rules[j].destinationIp.name){  
     					rules[j].compared=true;  
     					group.Add(rules[j]);  
     					continue; }  
     				}  
     			groupByList.Add(group);  
     			}  
     		}  
    	   return groupByList;  
						}  
    
    
    
    
    
    
    
       //若源IP地址与目的IP地址组相同，放在一组  
	public List<List<Rule>> groupRulesByAddIpdGroup(List<Rule> rules) {    
		// Name-only grouping where both the source and the destination group names must equal
		// those of the group's first rule.
		cleanRuleCompared(rules);  
     	List<List<Rule>> groupByList=new List<List<Rule>>();  
     	for(int i=0;i<rules.Count();i++){  
     	   if(rules[i].compared==false){  
     		   List<Rule> group=new List<Rule>();  
     		   group.Add(rules[i]);  
     		   rules[i].compared=true;  
     		   for(int j=i+1;j<rules.Count();j++){  
     			//如果未比较  
     			if(rules[j].compared==false  
     				&& rules[i].destinationIp.name==rules[j].destinationIp.name  
     				&& rules[i].sourceIp.name==rules[j].sourceIp.name){  
     					rules[j].compared=true;  
     					group.Add(rules[j]);  
     					continue;  
     		    	}  
     		   }  
     		groupByList.Add(group);  
     		  }  
     		}  
        return groupByList;  
		}  
      
		
		/// <summary>
		/// Compares the content of two address groups. Each group's flattened subAllAddressObjects
		/// is deduplicated by its "network…" text, the counts must agree, and then every entry of
		/// the first must appear in the second. With equal counts and no duplicates, this means
		/// both lists hold the same entries.
		/// </summary>
		public bool isSameAddGroup(AddressObjectGroup group1,AddressObjectGroup group2){
		    List<AddressObject> addandDList1=addObjsDuplicateRemoval(group1.subAllAddressObjects);
		    List<AddressObject> addandDList2=addObjsDuplicateRemoval(group2.subAllAddressObjects);   
			// The count check is what makes the one-way containment test below sufficient.
			if(addandDList1.Count()!=addandDList2.Count()){
			    return false;
			}
			return isSameHostOrSubnetList(addandDList1,addandDList2);
		}
		
		//若两个服务组名称相同，则肯定相等
		public bool isSameSerGroup(ServiceObjectGroup group1,ServiceObjectGroup group2){
			    // Two service groups count as the same only when their names are equal. Group
			    // content is not compared.
			    return (group1.name==group2.name);
		}
       
		
		#region 服务对象组
			//获取嵌套的报务对象
        public List<ServiceObject> getNestSerObjsForGroup(ServiceObjectGroup group)
        {
            // Flattens a service group recursively. Entries of type GROUP are resolved by name
            // through getSerObjGroupByName and expanded in turn, and all other entries are added
            // as they are. An unknown nested name throws from that lookup.
            List<ServiceObject> serObjgroups = new List<ServiceObject>();
            //单独处理
            foreach (var g in group.serviceObjects)
            {
                if (g.type == ProtocolTypeEnum.GROUP)
                {
                    ServiceObjectGroup recGroup = getSerObjGroupByName(g.groupName);
                    // Union drops items that compare equal under the default comparer, so nested
                    // results add no repeats of what is already collected. Direct Add calls for
                    // plain entries do not deduplicate.
                    serObjgroups = serObjgroups.Union(getNestSerObjsForGroup(recGroup)).ToList();
                }
                else
                {
                    serObjgroups.Add(g);
                }
            }

            return serObjgroups;


        }

		        /// <summary>
		        /// Collects the already-flattened subAllServiceObjects of several groups, skipping
		        /// null groups and groups without that list. It then passes the combined list
		        /// through serObjsDuplicateRemoval, which can merge port objects into new ones.
		        /// </summary>
		        public List<ServiceObject> getNestSerObjsForGroups(List<ServiceObjectGroup> serGroups)
        {
            List<ServiceObject> nestSerObjects = new List<ServiceObject>(); //保存所有嵌套服务对象数组
            foreach (ServiceObjectGroup group in serGroups) {
                if ((group != null) && (group.subAllServiceObjects != null)) {
            		nestSerObjects = nestSerObjects.Union(group.subAllServiceObjects).ToList(); //嵌套对象添加到数组
                }
            }

        
            // The result may hold newly built ServiceObjects (sequence 0) instead of the originals
            // wherever ports were merged.
            nestSerObjects = serObjsDuplicateRemoval(nestSerObjects);
            return nestSerObjects;
        }
        
        
        /// <summary>
        /// Sorts service objects into buckets by protocol and by which port side is set, where a
        /// start and end of -1 on a side means that side is unset. Source-only and destination-only
        /// TCP/UDP buckets are handed to mergePort, and the other buckets pass through. A type
        /// other than ICMP, ICMPV6, TCP or UDP falls into no bucket and is not carried into the
        /// result.
        /// </summary>
        public List<ServiceObject> serObjsDuplicateRemoval(List<ServiceObject> serObjs)
        {
        	List<ServiceObject> resultIcmpList = new List<ServiceObject>();
        	List<ServiceObject> resultIcmpV6List = new List<ServiceObject>();
        	List<ServiceObject> resultTcpListS = new List<ServiceObject>();
        	List<ServiceObject> resultTcpListD = new List<ServiceObject>();
        	List<ServiceObject> resultTcpListSD = new List<ServiceObject>();
        	List<ServiceObject> resultUdpListS = new List<ServiceObject>();
        	List<ServiceObject> resultUdpListD = new List<ServiceObject>();
        	List<ServiceObject> resultUdpListSD = new List<ServiceObject>();
        	
        	
        	
        	
        	  // A side counts as unset only when both its start and its end are -1. A side with
        	  // just one of them at -1 counts as set.
        	  foreach(ServiceObject serObj in serObjs){
        		  
            		if(serObj.type == ProtocolTypeEnum.ICMP){
        			    resultIcmpList.Add(serObj);
        			    continue;
        			}
        			if(serObj.type == ProtocolTypeEnum.ICMPV6){
        				resultIcmpV6List.Add(serObj);
        			    continue;
        			}
        			
                     if (serObj.type == ProtocolTypeEnum.TCP) {
                        bool isServiceTcpUdpConfigSourceNullTcp = (serObj.serviceTcpUdpConfig.sourceStartPort == -1) && (serObj.serviceTcpUdpConfig.sourceEndPort == -1);
                        bool isServiceTcpUdpConfigDesNullTcp = (serObj.serviceTcpUdpConfig.desStartPort == -1) && (serObj.serviceTcpUdpConfig.desEndPort == -1);

                        if (isServiceTcpUdpConfigSourceNullTcp)
                        {
                            if (isServiceTcpUdpConfigDesNullTcp) {
                                // A TCP object with no ports on either side cannot be placed in
                                // any bucket, so it stops the whole call with an exception. UDP is
                                // handled the same way below.
                                throw new Exception("异常：协议为TCP，但源端口和目的端口均为空。");
                            }
                        }
                        // An object with both sides set goes to the SD bucket, is never
                        // port-merged, and reaches the result unchanged.
                        if (!isServiceTcpUdpConfigSourceNullTcp && !isServiceTcpUdpConfigDesNullTcp){
                            resultTcpListSD.Add(serObj);
                            continue;
                        }
                        if(!isServiceTcpUdpConfigSourceNullTcp
                           && isServiceTcpUdpConfigDesNullTcp){ 
                            resultTcpListS.Add(serObj);
                            continue;
                        }
                        if(isServiceTcpUdpConfigSourceNullTcp 
                           && !isServiceTcpUdpConfigDesNullTcp){
                            resultTcpListD.Add(serObj);
                            continue;
                        }
            		}
                    if (serObj.type == ProtocolTypeEnum.UDP) {
                        bool isServiceTcpUdpConfigSourceNullUdp = (serObj.serviceTcpUdpConfig.sourceStartPort == -1) && (serObj.serviceTcpUdpConfig.sourceEndPort == -1);
                        bool isServiceTcpUdpConfigDesNullUdp = (serObj.serviceTcpUdpConfig.desStartPort == -1) && (serObj.serviceTcpUdpConfig.desEndPort == -1);
            			
                        if (isServiceTcpUdpConfigSourceNullUdp)
                        {
                            if(isServiceTcpUdpConfigDesNullUdp){
                                throw new Exception("异常：协议为UDP，但源端口和目的端口均为空。");
                            }
                        }			
                        if (!isServiceTcpUdpConfigSourceNullUdp && !isServiceTcpUdpConfigDesNullUdp){
            			 	resultUdpListSD.Add(serObj);
            				continue;
            			}
                        if (!isServiceTcpUdpConfigSourceNullUdp && isServiceTcpUdpConfigDesNullUdp)
                        {
                            resultUdpListS.Add(serObj);
                            continue;
                        }
                        if (isServiceTcpUdpConfigSourceNullUdp  && !isServiceTcpUdpConfigDesNullUdp)
                        {
                            resultUdpListD.Add(serObj);
                            continue;
            			}
            		}
        	}
			
			
        	//进一步处理协议
        	List<ServiceObject> resultTcpListSS = mergePort(resultTcpListS, "tcp", "source");
        	// Merging works per side. Source-only and destination-only objects are never combined
        	// with each other or across protocols.
        	List<ServiceObject> resultTcpListDD = mergePort(resultTcpListD, "tcp", "destination");
        	List<ServiceObject> resultUdpListSS = mergePort(resultUdpListS, "udp", "source");
        	List<ServiceObject> resultUdpListDD = mergePort(resultUdpListD, "udp", "destination");
        	
        	// Both branches keep the SD list as it is, so objects with ports on both sides are
        	// returned exactly as given.
        	List<ServiceObject> resultTcpListSDD=new List<ServiceObject>();
        	if(resultTcpListSD.Count==1){
        		resultTcpListSDD=resultTcpListSD;
        	}else{
        		resultTcpListSDD=resultTcpListSD; //混合端口
        	}
        	
        	List<ServiceObject> resultUdpListSDD=new List<ServiceObject>();
        	if(resultUdpListSD.Count==1){
        		resultUdpListSDD=resultUdpListSD;
        	}else{
        		resultUdpListSDD=resultUdpListSD;//混合端口
        	}
        	
        	
        	// The result order is fixed: TCP source, TCP destination, UDP source, UDP destination,
        	// TCP both-sides, UDP both-sides, ICMP, ICMPv6. Union also removes objects that
        	// compare equal across buckets.
        	List<ServiceObject> resultServiceObjs = new List<ServiceObject>();
        	if(resultTcpListSS!=null && resultTcpListSS.Count!=0)
        		resultServiceObjs = resultServiceObjs.Union(resultTcpListSS).ToList();
        	if(resultTcpListDD!=null && resultTcpListDD.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultTcpListDD).ToList();
        	if (resultUdpListSS!=null&&resultUdpListSS.Count!=0)
        		resultServiceObjs = resultServiceObjs.Union(resultUdpListSS).ToList();
            if(resultUdpListDD!=null&&resultUdpListDD.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultUdpListDD).ToList();

            if(resultTcpListSDD!=null&&resultTcpListSDD.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultTcpListSDD).ToList();
            if(resultUdpListSDD!=null&&resultUdpListSDD.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultUdpListSDD).ToList();
            
             if(resultIcmpList!=null&&resultIcmpList.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultIcmpList).ToList();
             
            if(resultIcmpV6List!=null&&resultIcmpV6List.Count!=0)
            	resultServiceObjs = resultServiceObjs.Union(resultIcmpV6List).ToList();
        	
        	
            return resultServiceObjs;
        	
        	
        }
        
              //单个协议（tcp,udp）合并端口
        public List<ServiceObject> mergePort(List<ServiceObject> serObjs, string proto, string portType) {
            // Merges the port lists of several same-protocol, same-side objects into contiguous
            // blocks, with one new ServiceObject per block. An empty input returns an empty list
            // and a single object is returned unchanged. For more than one object, the individual
            // ports are collected instead of the start and end, so that gaps between ranges are
            // not filled in.
            List<ServiceObject> resultServicesList = new List<ServiceObject>();
            //检查服务列表中元素个数
    
       
            if(serObjs.Count() == 1)
            {
                 // A lone object keeps its original sequence number and content, and no eq/range
                 // text is built for it.
                 resultServicesList.Add(serObjs.First()); 
            }else if(serObjs.Count() > 1) {
                //避免隐藏范围内的端口
                //如果合并为"rang 3389 8080" 将扩大端口范围
                //将旧策略中的规则，拆解为独立端口
                List<int> ports = new List<int>();
                // Reads desPortList or sourcePortList, so those lists must already hold each
                // object's expanded ports. The start and end fields are not read here.
                foreach (ServiceObject serObj in serObjs)
                {
                    if(portType=="destination"){
                    	ports = ports.Union(serObj.serviceTcpUdpConfig.desPortList).ToList(); 
                   }
                    else{
                    	ports = ports.Union(serObj.serviceTcpUdpConfig.sourcePortList).ToList(); 
                   }
                }
                
                // After the ports are deduplicated and sorted, getContinuePort can split them into
                // runs. Example: ports 80, 81, 82 and 443 become the runs [80,81,82] and [443].
                ports = ports.Distinct().ToList();   //去重
                ports.Sort();  //从小到大排序

                    //合并为连续端口段
                List<List<int>> portsList = getContinuePort(ports);
                //遍历所有端口范围
                foreach (List<int> portList in portsList)
                {
                    // Builds the rule text for one run. A single port gives "eq 443". A run
                    // starting at 0 gives "lt" with last+1, so 0–1023 becomes "lt 1024". A run
                    // ending at 65535 gives "gt" with first−1, so 1024–65535 becomes "gt 1023".
                    // Any other run gives "range first last", so 80–82 becomes "range 80 82". The
                    // text always starts with sequence 0.
                    string content = "";
                    if(portList.Count() == 1)
                        content = 0 + " service" + " " + proto + " "+ portType + " eq " + portList.First(); 
                    else if(portList.Count() > 1 && portList.First() == 0)
                        content = 0 + " service" + " " + proto + " "+ portType + " lt " + (portList.Last() + 1);    
                    else if(portList.Count() > 1 && portList.Last() == 65535)     
                        content = 0 + " service" + " " + proto + " "+ portType + " gt " + (portList.First() - 1);
                    else
                        content = 0 + " service" + " " + proto + " "+ portType + " range " + portList.First()+" "+portList.Last(); 
                        
                    // The protocol is set only for "tcp" or "udp". Any other proto string leaves
                    // the config's default protocol in place.
                    ServiceTcpUdpConfig serTcpUdpConfig=new ServiceTcpUdpConfig();
                    if(proto=="tcp")
                    	serTcpUdpConfig.protocol=ProtocolTypeEnum.TCP;
                    if(proto=="udp")
                    	serTcpUdpConfig.protocol=ProtocolTypeEnum.UDP;
                    
                    
                    if(portType=="destination"){
                    	// The run list itself is stored as the port list, and start and end are
                    	// its first and last elements, so the new object describes exactly that
                    	// contiguous run.
                    	serTcpUdpConfig.desPortList=portList;
                    	serTcpUdpConfig.desStartPort=portList.First();
                    	serTcpUdpConfig.desEndPort=portList.Last();
                    	
                    }else if(portType=="source"){
                    	serTcpUdpConfig.sourcePortList=portList;
                    	serTcpUdpConfig.sourceStartPort=portList.First();
                    	serTcpUdpConfig.sourceEndPort=portList.Last();
                    	
                    }
                    
                    // Every merged object gets sequence 0 and the protocol just set on its config.
                    ServiceObject mergedSerObj = new ServiceObject(0, serTcpUdpConfig.protocol, serTcpUdpConfig, content);
                    
                    resultServicesList.Add(mergedSerObj);
                }
            }

            return resultServicesList;
        }
        
		#endregion

		#region 地址对象组
		

                /// <summary>
        /// 根据组名字获取服务对象组
        /// </summary>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public ServiceObjectGroup getSerObjGroupByName(string groupName)
        {
            // Linear search of the global original service groups by exact name, returning the
            // first match. The lookup throws rather than returning null, so recursive expansion
            // stops on an unknown nested name.
            foreach (var serGroup in DomainProlicyConstant.oriSerGroupList)
            {
                if (serGroup.name == groupName)
                {
                    return serGroup;
                }
            }    
            throw new Exception("getSerObjGroupByName:在oriSerGroupList中没有找到对应名称的地址对象组。");  
        }
		
		//比较服务对象列表是否相等
        public bool isSameSerObjProtocolList(List<ServiceObject> objs1, List<ServiceObject> objs2) {
           // Equal counts are required, then every object in objs1 must have a match in objs2
           // under isSameSerObjProtocol. Matches are not used up, so duplicates in one list can
           // pair with a single entry of the other.
           if(objs1.Count() != objs2.Count()) {
                return false;
            }
            else {
                foreach(ServiceObject obj1 in objs1) {
                         bool isFind = false;
                    foreach(ServiceObject obj2 in objs2) {
                            if(isSameSerObjProtocol(obj1, obj2)) {
                            	isFind = true;
                                break;
                            }
                        }
                        if(!isFind)
                            return false;
                    }
            }
            return true;
        }
        
        //比较服务对象是否相等
        public bool isSameSerObjProtocol(ServiceObject obj1, ServiceObject obj2)
        {
        	// Two ICMP or two ICMPv6 objects always match, whatever their content. TCP/UDP objects
        	// match only when all four start and end ports agree. Port lists are not compared, and
        	// a missing config on either side means no match.
        	if(obj1.type != obj2.type)
                return false;

            if ((obj1.type == ProtocolTypeEnum.ICMP && obj2.type == ProtocolTypeEnum.ICMP) || (obj1.type == ProtocolTypeEnum.ICMPV6 && obj2.type == ProtocolTypeEnum.ICMPV6)) {
                return true;
            }

            if (obj1.serviceTcpUdpConfig != null && obj2.serviceTcpUdpConfig != null) {
                bool isSourceStartPort = obj1.serviceTcpUdpConfig.sourceStartPort == obj2.serviceTcpUdpConfig.sourceStartPort;
                bool isSourceEndPort = obj1.serviceTcpUdpConfig.sourceEndPort == obj2.serviceTcpUdpConfig.sourceEndPort;
                bool isDesStartPort = obj1.serviceTcpUdpConfig.desStartPort == obj2.serviceTcpUdpConfig.desStartPort;;
                bool isDesEndPort = obj1.serviceTcpUdpConfig.desEndPort == obj2.serviceTcpUdpConfig.desEndPort;

                if (isSourceStartPort && isSourceEndPort && isDesStartPort && isDesEndPort) {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Joins the flattened subAllAddressObjects of each group, then deduplicates them by their
        /// "network…" text. Every group in the list and its subAllAddressObjects must be non-null,
        /// because nothing is skipped here.
        /// </summary>
        public List<AddressObject> getNestAddObjsForGroups(List<AddressObjectGroup> addObjGroups)
        {
            List<AddressObject> nestAddObjects = new List<AddressObject>(); //保存所有嵌套地址对象数组
            foreach (AddressObjectGroup group in addObjGroups)
            {
                nestAddObjects = nestAddObjects.Union(group.subAllAddressObjects).ToList(); //嵌套对象添加到数组
            }
            //去重
            nestAddObjects = addObjsDuplicateRemoval(nestAddObjects);


            return nestAddObjects;
        }


        /// <summary>
        /// Recursive flattening of an address group. Entries of type GROUP are looked up by name in
        /// the global original groups and expanded. Ranges and other entries are added as they are,
        /// so ranges are not expanded into hosts here.
        /// </summary>
        public List<AddressObject> getNestAddObjsForGroup(AddressObjectGroup addObjGroup)
        {
            List<AddressObject> addObjgroups = new List<AddressObject>();
            //单独处理
            foreach(var g in addObjGroup.addressObjects)
            {
                if (g.type == AddressObjectTypeEnum.GROUP)
                {
                    AddressObjectGroup recGroup = getAddObjGroupByName(g.groupName);
                    addObjgroups = addObjgroups.Union(getNestAddObjsForGroup(recGroup)).ToList();
                }
                else
                {
                    addObjgroups.Add(g);
                }
            }
            
            return addObjgroups;
        }

        /// <summary>
        /// Same first-match linear search as the service lookup, over
        /// DomainProlicyConstant.oriAddGroupList, and it throws when the name is absent.
        /// </summary>
        public AddressObjectGroup getAddObjGroupByName(string groupName)
        {
            foreach (var addGroup in DomainProlicyConstant.oriAddGroupList)
            {
                if (addGroup.name == groupName)
                {
                    return addGroup;
                }
            }
            throw new Exception("getAddObjGroupByName:在oriAddGroupList中没有找到对应名称的地址对象组。");
        }


        public List<AddressObject> addObjsDuplicateRemoval(List<AddressObject> addObjs)
        {

            // Keeps an object only if it is the first in the list whose text from "network" to the
            // end of the line matches its own. This removes later duplicates in a quadratic scan
            // while keeping the original order. The leading sequence number is outside the matched
            // text, so "10 network host address X" and "20 network host address X" count as
            // duplicates.
            return addObjs.Where((x, i) => addObjs.FindIndex(z => Regex.Match(z.content,"network.*").Value == Regex.Match(x.content,"network.*").Value) == i).ToList();
        }


        public bool isSameHostOrSubnet(AddressObject addObjPara1, AddressObject addObjPara2)
        {

            // Host or subnet identity is the text from "network" onward. Sequence numbers and
            // anything before that word are ignored, and the whole rest of the line must match
            // exactly.
            bool result = Regex.Match(addObjPara1.content, "network.*").Value == Regex.Match(addObjPara2.content, "network.*").Value;
            return result;
        }

        /// <summary>
        /// One-way test: true when every object in the first list has a text match in the second.
        /// The second list may hold extra entries, and an empty first list always gives true.
        /// </summary>
        public bool isSameHostOrSubnetList(List<AddressObject> addObjList1, List<AddressObject> addObjList2)
        {
            foreach (AddressObject addObj1 in addObjList1)
            {
                bool isFind = false;
                foreach (AddressObject addObj2 in addObjList2)
                {
                    if (isSameHostOrSubnet(addObj1, addObj2))
                    {
                        isFind = true;
                        break;
                    }
                }
                if(isFind == false){
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Compares two address objects of any type. Two host or subnet objects, in any mix, are
        /// decided by text alone. Two ranges with identical endpoints match at once. In every other
        /// case each side is expanded into hosts or subnets: groups through their nested members
        /// and ranges through one host per IP. The expanded lists are then compared.
        /// </summary>
        public bool isSameAddObj(AddressObject add1,AddressObject add2)
        {
            if ((add1.type == AddressObjectTypeEnum.HOST || add1.type == AddressObjectTypeEnum.SUBNET)) {
                if ((add2.type == AddressObjectTypeEnum.HOST || add2.type == AddressObjectTypeEnum.SUBNET)) {
                    return isSameHostOrSubnet(add1, add2);
                }
            }

            if ((add1.type == AddressObjectTypeEnum.RANGE && add2.type == AddressObjectTypeEnum.RANGE)) {
                bool isIpRangeNotNull = (add1.ipRange != null) && (add2.ipRange != null);
                if (isIpRangeNotNull &&(add1.ipRange.startIp==add2.ipRange.startIp) && (add1.ipRange.endIp==add2.ipRange.endIp)) {
                    return true;
                }
            }

            // Ranges with different endpoints, and any pairing with a group or a range, reach this
            // point. A host or subnet becomes a one-item list.
            List<AddressObject> subList1;

            if (add1.type == AddressObjectTypeEnum.GROUP) {
                AddressObjectGroup group1 = getAddObjGroupByName(add1.groupName);
                subList1 = getNestAddObjsForGroup(group1);
            } else if (add1.type == AddressObjectTypeEnum.RANGE) {
                subList1 = getAddObjsByRange(add1);
            } else {
                subList1 = new List<AddressObject>(){add1};
            }


            List<AddressObject> subList2;
            if (add2.type == AddressObjectTypeEnum.GROUP) {
                AddressObjectGroup group2 = getAddObjGroupByName(add2.groupName);
                subList2 = getNestAddObjsForGroup(group2);
            } else if (add2.type == AddressObjectTypeEnum.RANGE) {
                subList2 = getAddObjsByRange(add2);
            } else {
                subList2 = new List<AddressObject>(){add2};
            }
            // Containment is checked in both directions, so both sides must cover the same hosts
            // and subnets.
            return isSameHostOrSubnetList(subList1, subList2) && isSameHostOrSubnetList(subList2, subList1);
        }


        /// <summary>
        /// Expands an IP range into host objects. Each host gets sequence i*10 (0, 10, 20…), an
        /// all-ones mask and content in the same "network host address" form that
        /// isSameHostOrSubnet compares. ipRange must be set, or reading its endpoints fails.
        /// </summary>
        public List<AddressObject> getAddObjsByRange(AddressObject obj) {
            List<AddressObject> addObjList = new List<AddressObject>();
            IPAddress startIp = obj.ipRange.startIp;
            IPAddress endIp = obj.ipRange.endIp;
            List<IPAddress> ipList = getIpRange(startIp.ToString(), endIp.ToString());
            for (int i = 0; i < ipList.Count(); i++) {
                string content = (i * 10) + " network host address " + ipList[i].ToString();
                AddressObject addObj = new AddressObject(i * 10, AddressObjectTypeEnum.HOST, ipList[i], IPAddress.Parse("255.255.255.255"), content);
                addObjList.Add(addObj);
            }

            return addObjList;
        }

        /// <summary>
        /// Walks every integer from the start address to the end address, inclusive. If the start
        /// is greater than the end the result is empty, and a large range yields one IPAddress per
        /// address.
        /// </summary>
        public List<IPAddress> getIpRange(string startIp, string endIp) {
            List<IPAddress> ipList = new List<IPAddress>();

            long sIP = IP2Long(startIp);
            long eIP = IP2Long(endIp);

            for (long i = sIP; i <= eIP; i++) {
                // Splits the 32-bit value into four octets, most significant first, by shifting
                // and truncating each to a byte.
                IPAddress ip = new IPAddress(new byte[] { (byte)(i >> 24), (byte)(i >> 16), (byte)(i >> 8), (byte)i });
                ipList.Add(ip);
            }

            return ipList;
        }


        /// <summary>
        /// Converts dotted text a.b.c.d into a*256^3 + b*256^2 + c*256 + d. Each part is reduced
        /// modulo 256, and a null or empty string gives 0. Parts that are not numbers make
        /// int.Parse throw.
        /// </summary>
        public long IP2Long(string ip) {
            string[] ipBytes;
            double result = 0;
            if (!string.IsNullOrEmpty(ip)) {
                ipBytes = ip.Split(new char[] { '.' });
                for (int i = ipBytes.Length - 1; i >= 0; i--) {
                    // Index i counts from the left, so the leftmost part gets weight 256^3. A
                    // string with more than four parts gives its extra parts fractional weights.
                    result += (int.Parse(ipBytes[i]) % 256) * Math.Pow(256, (3 - i));
                }
            }

            return (long) result;
        }

        #endregion

        #region 公用函数

        /// <summary>
        /// Builds the port list between two bounds, swapping them first if they are given in
        /// reverse. Equal bounds always give that single port, whatever the flags. The flags decide
        /// whether each end is included, so (10, 13, true, false) gives 10, 11, 12 and (10, 13,
        /// false, true) gives 11, 12, 13. When neither end is included and the bounds differ, the
        /// method throws.
        /// </summary>
        public List<int> getPortList(int start, int end, bool startContains, bool endContains) {
            int tmp;
            if(start > end) {
                tmp = start;
                start = end;
                end = tmp;
            }

            List<int> list = new List<int>();
            if(start == end) {
                list.Add(start);
                return list;
            }
            if(startContains) {
                if(endContains) {
                    for(int i = start; i <= end; i++) {
                        list.Add(i);
                    }
                    return list;
                }
            }
            if(startContains) {
                for(int i = start; i < end; i++) {
                    list.Add(i);
                }
                return list;
            }
            if(endContains) {
                for(int i = start+ 1; i <= end; i++) {
                    list.Add(i);
                }
                return list;
            }

            throw new Exception("getPortList:没有获取到端口列表。");
        }

        /// <summary>
        /// These reset helpers clear the compared marks, so a later pass that relies on them starts
        /// with every item unmarked.
        /// </summary>
        public void cleanAddCompared(List<AddressObject> list)
        {
            foreach (AddressObject addObj in list)
            {
                addObj.compared = false;
            }
        }

        public void cleanSerCompared(List<ServiceObject> list) {
            foreach(ServiceObject serObj in list) {
                serObj.compared = false;
            }
        }
        
         /// <summary>
         /// Called at the start of every grouping method. Without it, rules marked by an earlier
         /// pass would be skipped and left out of all groups.
         /// </summary>
         public void cleanRuleCompared(List<Rule> list) {
            foreach(Rule rule in list) {
                rule.compared = false;
            }
        }
        
          //捞取联系端口
        public List<List<int>> getContinuePort(List<int> portList){
                //从小到大排序
                 portList.Sort();
                 // The caller's list is sorted in place. Each run collects ports that differ by
                 // exactly 1 from the one before, and a gap closes the run and starts a new one.
                 // Repeated values count as a gap, which is why mergePort removes duplicates
                 // first.
                 List<List<int>> portsList = new List<List<int>>();
                 List<int> arrList = new List<int>();
                                //获取每组连续端口
                 for (int i = 0; i < portList.Count(); i++) {
                     if (i == 0 || arrList.Count() == 0) {
                         arrList.Add(portList[i]);
                     } else if (portList[i] - portList[i - 1] == 1) {
                         arrList.Add(portList[i]);
                     } else {
                         portsList.Add(arrList);
                         arrList = new List<int>(){portList[i]};
                     }
                 }
             // The last run is added after the loop, so an empty input returns one empty run
             // instead of an empty list.
             portsList.Add(arrList);
             return portsList;
        }
        #endregion // 公用函数

        #region  描述-树形结构


        /// <summary>
        /// Collects the original rules behind a merged rule by following makedBy down to rules that
        /// have no makedBy. A rule that was never merged returns no leaves, not itself. Union drops
        /// rules reached by more than one path.
        /// </summary>
        public List<Rule> getRuleMergeLeafs(Rule rule, bool root = true) {
          List<Rule> leafs = new List<Rule>();
          if(rule.makedBy == null || rule.makedBy.Count() == 0){
            if (root) {
              return leafs;
            } 
          }
            
          
          // Below the root, a rule with no makedBy is itself a leaf.
          if(rule.makedBy == null || rule.makedBy.Count() == 0){
              if (!root) {
                  leafs.Add(rule);
                  return leafs;
              }
          }

          foreach(Rule mergedRule in rule.makedBy){
              // Nested calls receive false and are treated as non-root.
              leafs = leafs.Union(getRuleMergeLeafs(mergedRule, root = false)).ToList(); 
          }
          return leafs;
        }

        /// <summary>
        /// Builds the merge explanation depth-first: each source rule's text followed by a line
        /// break, then this rule's own desc. A rule whose makedBy is null contributes nothing, not
        /// even its own desc, while one with an empty makedBy contributes its desc.
        /// </summary>
        public string getRuleMergeDescs(Rule rule, bool root = true) {
            string desc = "";
            if (rule.makedBy == null)
            {
                return desc;
            }

            foreach (Rule makedByRule in rule.makedBy) {
                desc = desc + getRuleMergeDescs(makedByRule, root = false);
                desc = desc + "\r\n";
            }
            desc = desc + rule.desc;
           return desc;
        }

        /// <summary>
        /// Same leaf walk as getRuleMergeLeafs, over address object groups: an unmerged root gives
        /// an empty list, and nested groups with no makedBy are returned as leaves.
        /// </summary>
        public List<AddressObjectGroup> getObjMergeLeafs(AddressObjectGroup group, bool root = true) {
          List<AddressObjectGroup> leafs = new List<AddressObjectGroup>();
          if(group.makedBy == null || group.makedBy.Count() == 0){
              if (root) {
                return leafs;
              }
          }
  
          if(group.makedBy == null || group.makedBy.Count() == 0){
              if (!root) {
                  leafs.Add(group);
                  return leafs;
              }
          }

          foreach(AddressObjectGroup mergedGroup in group.makedBy){
              leafs = leafs.Union(getObjMergeLeafs(mergedGroup, root = false)).ToList(); 
          }
          return leafs;
        }

        
        /// <summary>
        /// Same leaf walk for service object groups, following their makedBy links.
        /// </summary>
        public List<ServiceObjectGroup> getSerMergeLeafs(ServiceObjectGroup group, bool root = true) {
          List<ServiceObjectGroup> leafs = new List<ServiceObjectGroup>();
          if(group.makedBy == null || group.makedBy.Count() == 0){
              if (root) {
                return leafs;
              }
          }
  
          if(group.makedBy == null || group.makedBy.Count() == 0){
              if (!root) {
                  leafs.Add(group);
                  return leafs;
              }
          }

          foreach(ServiceObjectGroup mergedGroup in group.makedBy){
              leafs = leafs.Union(getSerMergeLeafs(mergedGroup, root = false)).ToList(); 
          }
          return leafs;
        }


        #endregion
        #region 归一化


         //归一化 
    public void unifie(List<List<Rule>> groupByList, string flag="Service") { 
		// Only groups with more than one rule and more than one distinct name for the chosen field
		// are rewritten. The flag must be exactly "Service", "Destination" or "Source", and the
		// lists are changed in place. A zero-length group reaches needUnifie, which throws for it.
		foreach(List<Rule> groupSameL in groupByList ){
    			if(groupSameL.Count()!=1){
    			if(needUnifie(groupSameL, flag)) { 
    				if(flag=="Service") unifieService(groupSameL);
    				if(flag=="Destination")unifieDestIp(groupSameL);
    				if(flag=="Source") unifieSourceIp(groupSameL);  
    			}	  
		    }
		}
	}
    
    
    
       //归一化
	public void unifieService(List<Rule> groupSameL) {
	    // Picks the naming group: the first rule whose service group was not built by merging (no
	    // makedBy), or else the first rule. Rules that already use that name are left unchanged.
	    ServiceObjectGroup serGroup = null;
		Rule oriRuleService=null;
		//选择服务对象组中不是合并而来的
		foreach(Rule rule in groupSameL){
			if(rule.service.makedBy==null||rule.service.makedBy.Count()==0){
				serGroup=rule.service;
				oriRuleService=rule;
				break;
			}
		}
		if(serGroup==null){
			oriRuleService=groupSameL.First();
			serGroup=oriRuleService.service;
		}
		for(int i=0;i<groupSameL.Count();i++){
			Rule rule=groupSameL[i];
			// Only the name is compared, so a rule naming the chosen group keeps its object even
			// if another rule's group of that name differs.
			if(rule.service.name!=serGroup.name){
				Regex regex=new Regex("service \\S+");
				// Every "service <name>" token in the rule text is replaced with the chosen name,
				// and the new rule gets sequence 1 and the chosen group object.
				string content=regex.Replace(rule.content,"service "+serGroup.name);
				// The replacement is a new Rule linked back to the old one through makedBy, so the
				// merge description tree can still reach the original rule and its text.
				Rule newRule=new Rule(1,rule.action,rule.vrf,rule.timeRange,rule.sourceIp,rule.destinationIp,serGroup,content);
			    //添加多对一关系
				newRule.makedBy.Add(rule);
				//添加新规则的描述
				newRule.desc="如下规则的服务对象组名称"+rule.service.name+","+serGroup.name+"不同，但内容相同，统一使用"+serGroup.name+"\n";
				newRule.desc=newRule.desc+rule.service.content+"\n"+serGroup.content+"\n";
				//覆盖	
				int index=groupSameL.IndexOf(rule);
				// The slot is overwritten at the index IndexOf finds, so the group keeps its
				// length and order. The loop then moves on, so the new rule is not checked again.
				groupSameL[index]=newRule;
			}
		}
	}
	
	
      
	//归一化
	public void unifieDestIp(List<Rule> groupSameL) {
		// Destination version of unifieService. It picks the first destination group with no
		// makedBy, or the first rule's group, as the name to use.
		AddressObjectGroup addObjGroup=null;
		Rule oriRuleDestPortPair=null;
		//选择地址对象组中不是合并而来的
		foreach(Rule rule in groupSameL){
			if(rule.destinationIp.makedBy==null||rule.destinationIp.makedBy.Count()==0){
				addObjGroup=rule.destinationIp;
				oriRuleDestPortPair=rule;
				break;
			}
		}
		if(addObjGroup==null){
			oriRuleDestPortPair=groupSameL.First();
			addObjGroup=oriRuleDestPortPair.destinationIp;
		}
		for(int i=0;i<groupSameL.Count();i++){//遍历删除需要注意
			Rule rule =groupSameL[i];
			if(rule.destinationIp.name!=addObjGroup.name){
				//若果当前规则的目的地址不等于统一后的目的地址时
				//替换目的地址为统一后的地址
				Regex regex=new Regex("destination-ip \\S+");
				// Every "destination-ip <name>" token is rewritten. Source and service objects are
				// carried into the new rule unchanged.
				string content=regex.Replace(rule.content,"destination-ip "+addObjGroup.name);
				Rule newRule=new Rule(1,rule.action,rule.vrf,rule.timeRange,rule.sourceIp,addObjGroup,rule.service,content);
				//添加多对一关系
				newRule.makedBy.Add(rule);
				//添加新规则的描述
				newRule.desc="如下规则的目的地址对象组名称"+rule.destinationIp.name+","+addObjGroup.name+"不同，但内容相同，统一使用"+addObjGroup.name+"\n";
				newRule.desc=newRule.desc+rule.destinationIp.content+"\n"+addObjGroup.content+"\n";
				//覆盖	
				int index=groupSameL.IndexOf(rule);
				groupSameL[index]=newRule;
			}
		}
	}


    //归一化
	public void unifieSourceIp(List<Rule> groupSameL) {
		// Source version of the same rewrite. Only the source group and "source-ip" tokens change,
		// and the destination and service objects are carried over.
		AddressObjectGroup addObjGroup=null;
		Rule oriRuleSerIpPair=null;
		//选择地址对象组中不是合并而来的
		foreach(Rule rule in groupSameL){
			if(rule.sourceIp.makedBy==null||rule.sourceIp.makedBy.Count()==0){
				addObjGroup=rule.sourceIp;
				oriRuleSerIpPair=rule;
				break;
			}
		}
		if(addObjGroup==null){
			oriRuleSerIpPair=groupSameL.First();
			addObjGroup=oriRuleSerIpPair.sourceIp;
		}
		for(int i=0;i<groupSameL.Count();i++){//遍历删除需要注意
			Rule rule=groupSameL[i];
			if(rule.sourceIp.name!=addObjGroup.name){
				//若果当前规则的源地址不等于统一后的源地址时
				//替换源地址为统一后的地址
				Regex regex=new Regex("source-ip \\S+");
				string content=regex.Replace(rule.content,"source-ip "+addObjGroup.name);
				Rule newRule=new Rule(1,rule.action,rule.vrf,rule.timeRange,addObjGroup,rule.destinationIp,rule.service,content);
			    //添加多对一关系
				newRule.makedBy.Add(rule);
				//添加新规则的描述
				newRule.desc="如下规则的源地址对象组名称"+rule.sourceIp.name+","+addObjGroup.name+"不同，但内容相同，统一使用"+addObjGroup.name+"\n";
				newRule.desc=newRule.desc+rule.sourceIp.content+"\n"+addObjGroup.content+"\n";
				//覆盖	
				int index=groupSameL.IndexOf(rule);
				groupSameL[index]=newRule;
			}
		}
	}

   //是否需要归一化  
	public bool needUnifie(List<Rule> groupSameL,string flag="Service") {
		//检查是否存在名称不同的地址对象组
		HashSet<string> oriNamesSet=new HashSet<string>();
		// Collects distinct names of the field chosen by flag. An unknown flag collects nothing
		// and so ends in the exception below.
		foreach(Rule rule in groupSameL){
			if(flag=="Service"){
			  oriNamesSet.Add(rule.service.name);
			}else if(flag=="Source"){
			   oriNamesSet.Add(rule.sourceIp.name);
			}else if(flag=="Destination"){
			   oriNamesSet.Add(rule.destinationIp.name);
			}
		}
		
		// Reached when the group is empty or the flag is not one of the three known values.
		if(oriNamesSet.Count()==0){
			throw new Exception("needUnifie:名称全部为空.");
		}

		// One distinct name means the rules already agree and nothing is rewritten. Two or more
		// means unifie must rename.
		if(oriNamesSet.Count()==1){
			return false;
		}else{
			return true;
		}
	}

        #endregion
    }
}
