/*
 * Translates routing-policy commands, with one public method per rule. Each RoutePolicyTranslateN
 * takes the command text, the source pattern and a target template, and returns a TranslatorResult
 * with the source piece, the output piece and a changed flag. Many rules pass straight to the
 * inherited ParseCmd or replace. The others use the same sequence of steps. They call the
 * inherited isMatch to get the pattern, read its capture groups, and build output text in one of
 * several ways: filling the template, shifting an access-list number, expanding a list into
 * if-match lines, or swapping keywords. That text is then substituted for the matched part of the
 * command. Unmatched commands come back unchanged, and any failure is logged through the shared
 * class logger and rethrown as a new Exception carrying the pattern and the original error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /// <summary>
    /// Every rule method has the same three-string signature and returns a TranslatorResult, so a
    /// caller can invoke any rule the same way. This class adds no instance fields; the only member
    /// it declares besides the rules is the static logger.
    /// </summary>
    class RoutePolicy:RouteConfig
    {
        /// <summary>
        /// One logger for the whole class, shared by every rule. Debug entries record how many
        /// parameters were extracted and the translated text, and each catch block writes the
        /// failure here before rethrowing.
        /// </summary>
        static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(RoutePolicy));

        #region ImplementAllTranslate
        //ip route 10.124.132.0 255.255.255.252 10.124.131.37  ->  ip route-static 10.124.132.0 255.255.255.252 10.124.131.37
         public TranslatorResult RoutePolicyTranslate26(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the three arguments unchanged to the inherited ParseCmd. This rule adds no
            // renumbering or keyword handling of its own, so its output depends only on the
            // pattern and template the caller supplies.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //access-list 11 permit 10.208.0.0 0.15.255.255 
        //access-list 1305 permit 20.19.1.0 0.0.0.255
        //policy-based-route
        //filter-policy 11 import
         public TranslatorResult RoutePolicyTranslate27(string cmd_Proto, string cisco, string h3c)
        {
            // This is the same pass-through as rule 26. Unlike rules 255 and 257, no access-list
            // number shifting happens here, so an id such as 11 reaches ParseCmd as 11.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //route-map bgp-out-cisp permit 50
        //neighbor 10.124.135.1 route-map bgp-out-cisp out
        public TranslatorResult RoutePolicyTranslate29(string cmd_Proto, string cisco, string h3c)
        {
            // Route-map and neighbor route-map lines go through ParseCmd with no extra processing
            // in this class.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //!
        //neighbor-group EBGP-mesh-csna
        // remote-as 43958
        // update-source Loopback0
        // ebgp-multihop 2
        // next-hop-self
        // address-family l2vpn vpws
        //  maximum-prefix 10 75 warning-only                           无配置
        // address-family vpnv4 unicast
        //  maximum-prefix 1000 75 warning-only                         无配置
        //  weight 49000
        // address-family vpnv6 unicast
        //  maximum-prefix 50 75 warning-only                           无配置
        //  weight 49000
        //
        //neighbor-group EBGP-mesh-csna
        //peer-group = peer EBGP-mesh-csna
        //neighbor 10.124.144.9
        // use neighbor-group EBGP-mesh-csna
         public TranslatorResult RoutePolicyTranslate30(string cmd_Proto, string cisco, string h3c)
        {
            // Neighbor-group lines are handed to ParseCmd as they are; nothing here tracks group
            // membership across lines.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //name BGP_TO_CSN1
        //  address-family ipv4 unicast
        //   route-policy permit node 30
        //   apply community none 
        //   delete community in (43958:5020,43958:7631,43958:7632,43958:7634, 
        // 43958:7635, 43958:9035)
        //better:
        //peer 10.124.128.57 route-policy BGP_TO_CSN1 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN2 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN3 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN4 export
        //worse:
        //peer 10.124.128.57 route-policy BGP_TO_CSN1 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN1 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN1 export
        //peer 10.124.128.57 route-policy BGP_TO_CSN1 export
        public TranslatorResult RoutePolicyTranslate31(string cmd_Proto, string cisco, string h3c)
        {
            // Pass-through to ParseCmd. Each call sees only one command, so nothing in this method
            // relates several peer lines to each other.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip community-list 100 permit 50
        public TranslatorResult RoutePolicyTranslate250(string cmd_Proto, string cisco, string h3c)
        {
            // Community-list rules 250 to 253 all delegate to ParseCmd without touching the
            // captured values.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip community-list 7776 permit _43958:7776_
         public TranslatorResult RoutePolicyTranslate251(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //比如:原来在路由进程中配置的community-list（指明55:66）也会随之删除。
        //no ip community-list 50
         public TranslatorResult RoutePolicyTranslate252(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //no ip community-list 7776 permit _65535:7776_
         public TranslatorResult RoutePolicyTranslate253(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //access-list 2670 permit 10.124.130.0 0.0.0.255
        //access-list 2670 permit 10.124.130.0 0.0.0.255       -> ip ip-prefix 2670 index 10 permit 10.124.130.0 25 (h3c规则不允许配置32位通配符，需要进行转换)
        public TranslatorResult RoutePolicyTranslate255(string cmd_Proto, string cisco, string h3c)
        {
            // SourcePiece is recorded first, so both the matched path and the unmatched path
            // return the original command text.
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                // isMatch both tests the command and hands back the regex through its out
                // parameter. That same regex is used below for Match and Replace, so the captured
                // groups and the replaced span come from one pattern.
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> datalist = new List<string>();
                    // Group 0 is the whole match, so copying starts at 1. Capture group 1 fills
                    // template placeholder {0}, group 2 fills {1}, and so on. A group that took no
                    // part in the match contributes an empty string.
                    for (int i = 1; i < gc.Count; i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }


                    // The first capture must be the numeric list id. int.Parse throws on anything
                    // else, such as a list name, and that ends in the catch below.
                    int num = int.Parse(datalist[0]);
                    // Both range checks test the original num, so at most one shift applies. For
                    // example, 11 becomes 2011 and 1305 becomes 2305. Ids outside both ranges,
                    // such as 150 or 2670, pass through unchanged.
                    if ((num >= 1) && (num <= 99))
                    {
                        datalist[0] = (num + 2000).ToString();
                    }
                    if ((num >= 1300) && (num <= 1999))
                    {
                        datalist[0] = (num + 1000).ToString();
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    // String.Format throws FormatException when the template names a placeholder
                    // index beyond the number of captured groups. That error is also caught below.
                    string _result = String.Format(h3c, datalist.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", _result);

                    // Every span of cmd_Proto that the pattern matches is replaced with the
                    // formatted text, and text outside the match is kept. Because the text is
                    // passed as a replacement pattern, a '$' in it is read as a substitution
                    // token.
                    tr.DestPiece = regex.Replace(cmd_Proto, _result);
                    tr.IsChange = true;
                }
                else
                {
                    // An unmatched command is echoed back so the caller can keep the original
                    // line. IsChange is not set on this path.
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                // The new exception carries only the text of the original error, not the exception
                // object. The original stack trace therefore survives only inside the message and
                // this log entry.
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //ip prefix-list lgb-BCE seq 5 permit 10.208.16.8/29
        //ip ip-prefix lgb-BCE index 10 permit 10.208.16.8 29
         public TranslatorResult RoutePolicyTranslate256(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //access-list 20 permit 10.124.130.6 0.0.0.3
        //ip ip-prefix 2670de868e8-cab7-4fb9-b622-a553ffe8dc57 index 10 permit 10.124.130.0 26
         public TranslatorResult RoutePolicyTranslate257(string cmd_Proto, string cisco, string h3c)
        {
            // This rule takes the same steps as rule 255: match, collect groups, shift the leading
            // list id, fill the template and substitute. With the sample above, id 20 lies in
            // 1..99 and becomes 2020 before formatting.
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if(this.isMatch(cmd_Proto,cisco, out regex))
                {
                    GroupCollection gc=regex.Match(cmd_Proto).Groups;
                    List<string> datalist=new List<string>();
                    for(int i=1;i<gc.Count;i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }
                    // As in rule 255, a non-numeric first capture makes int.Parse throw. Ids in
                    // 1300..1999 gain 1000, so 1999 becomes 2999.
                    int num=int.Parse(datalist[0]);
                    if((num>=1)&&(num<=99))
                    {
                        datalist[0]=(num+2000).ToString();
                    }
                    if((num>=1300)&&(num<=1999))
                    {
                        datalist[0]=(num+1000).ToString();
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    string _result = String.Format(h3c, datalist.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", _result);

                    tr.DestPiece = regex.Replace(cmd_Proto,_result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch(Exception e)
            {
                Lgr.Error(cisco+"翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //ip community-list 100 permit 4808:65000 4808:65010 4808:65020
        //ip community-list 4808:65000 4808:65010 4808:65020
         public TranslatorResult RoutePolicyTranslate258(string cmd_Proto, string cisco, string h3c)
        {
            // Multi-value community lists go through ParseCmd unchanged.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip community-list 7764 permit 4808:65010 4808:65020 4808:5020
        //ip community-list 4808:65010 4808:65020 4808:5020   （当前遗留问题）
         public TranslatorResult RoutePolicyTranslate259(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            //ip community-list 7764 permit 4808:65010 4808:65020 4808:5020   （当前遗留问题）
            //ip community-list 4808:65010 4808:65020 4808:5020
            //ip community-filter 7764 index 10 permit 4808:65010 4808:65020 4808:5020
            //1、cisco设备访问列表联想名称如果是以数字开头，在H3C配置时是不允许的会出错的，此时 ip community-list 的词条的编号是不会翻译的，但这个并不影响后续的IF-match配置，不影响。
            //2、IF-Match的设置 
            //cisco  match community 3333
            //h3c  if-match community 3333

            try
            {
                System.Text.RegularExpressions.Regex regex;
                if(this.isMatch(cmd_Proto,cisco,out regex))
                {
                    // Only capture group 1 is used. It is split on single spaces, so two adjacent
                    // spaces produce an empty token, which the check below skips.
                    GroupCollection gc=regex.Match(cmd_Proto).Groups;
                    String[] datalist = gc[1].ToString().Split(' ');
                    String result = "";
                    for (int i = 0; i < datalist.Length; i++)
                    {
                        int num = 0;//看是否为联想名称的地方，带数字的联想名称是不会翻译
                        if (!String.IsNullOrEmpty(datalist[i]))
                        { 
                            // A token that parses as Int32 is emitted as a bare number. Anything
                            // else, including a number too large for Int32, gets the 'name' form.
                            // For example, '100 abc' yields 'if-match community 100' followed by
                            // 'if-match community name abc'.
                            if(int.TryParse(datalist[i],out num))//如果是数字，则不需要配置联想名称
                            {
                                 result += "if-match community " + datalist[i];
                             }
                            else
                            {
                                result += "if-match community name " + datalist[i];
                            }
                            // A '\n' follows a token only when a non-empty token comes after
                            // it.
                            if (datalist.Skip(i + 1).Any(s => !String.IsNullOrEmpty(s)))
                            {
                                result += "\n";
                            }
                        }
                    }
                   Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    // The built if-match lines take the place of the matched part of cmd_Proto.
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                   tr.IsChange = true;
                }
                else {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch(Exception e){
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //match community support 124
        //ip community-list 124 permit 65525:100
        //ip community-list 65525:100
         public TranslatorResult RoutePolicyTranslate260(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            //eg.
            //match community 7764 
            //ip community-list 7764 permit 4808:65010 4808:65020 4808:5020 
            //ip community-filter basic 65525:100 index 10 permit

            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    // This follows the same expansion as rule 259 with one difference. Empty
                    // tokens from doubled spaces are skipped as there, but lines are joined with
                    // '\r\n' instead of '\n'.
                    String[] datalist = gc[1].ToString().Split(' ');
                    String result = "";
                    for (int i = 0; i < datalist.Length; i++)
                    {
                        int num = 0;//看是否为联想名称的地方，带数字的联想名称是不会翻译
                        if (String.IsNullOrEmpty(datalist[i])) continue;
                        // For example, a capture of '7764 abc' gives 'if-match community 7764',
                        // then CRLF, then 'if-match community name abc'.
                        if (int.TryParse(datalist[i], out num))//如果是数字，则不需要配置联想名称
                        {
                            result += "if-match community " + datalist[i];
                        }
                        else
                        {
                            result += "if-match community name " + datalist[i];
                        }
                        if (datalist.Skip(i + 1).Any(s => !String.IsNullOrEmpty(s)))
                        {
                            result += "\r\n";
                        }
                    }
                    Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
         public TranslatorResult RoutePolicyTranslate261(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            //eg.
            //match community 122 123
            //ip community-list 122 permit 65525:100
            //ip community-list 123 permit 65525:200 

            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    // This is identical to rule 260. With the sample capture '122 123', both
                    // tokens are numeric, giving two bare 'if-match community' lines separated by
                    // CRLF.
                    String[] datalist = gc[1].ToString().Split(' ');
                    String result = "";
                    for (int i = 0; i < datalist.Length; i++)
                    {
                        int num = 0;//看是否为联想名称的地方，带数字的联想名称是不会翻译
                        if (String.IsNullOrEmpty(datalist[i])) continue;
                        if (int.TryParse(datalist[i], out num))//如果是数字，则不需要配置联想名称
                        {
                            result += "if-match community " + datalist[i];
                        }
                        else
                        {
                            result += "if-match community name " + datalist[i];
                        }
                        if (datalist.Skip(i + 1).Any(s => !String.IsNullOrEmpty(s)))
                        {
                            result += "\r\n";
                        }
                    }
                    Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
         public TranslatorResult RoutePolicyTranslate262(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            //eg.
            //match as-path bj-as-path-filter
            //ip as-path-filter bj-as-path-filter permit 17535
            //ip as-path-filter bj-as-path-filter permit _17535 

            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    // Split on single spaces; empty tokens from doubled spaces are dropped by the
                    // check below.
                    String[] datalist = gc[1].ToString().Split(' ');
                    String result = "";
                    for (int i = 0; i < datalist.Length; i++)
                    {
                        if (!String.IsNullOrEmpty(datalist[i]))
                        {
                            // Each kept token becomes its own line. For example,
                            // 'bj-as-path-filter' yields 'if-match as-path bj-as-path-filter', and
                            // two tokens give two lines joined by '\n'.
                            result += "if-match as-path " + datalist[i];//不用判断是否数字，只要输入有效值就一定是已经配置名称的
                            if (datalist.Skip(i + 1).Any(s => !String.IsNullOrEmpty(s)))
                            {
                                result += "\n";
                            }
                        }
                    }
                    Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;



        }
        //ip as-path-filter l3mpls_36 permit _64026_
        //route-policy test-2 deny node 10
        // if-match as-path 6
        public TranslatorResult RoutePolicyTranslate263(string cmd_Proto, string cisco, string h3c)
        {
            // AS-path filter definitions go straight to ParseCmd.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //policy-map policy_bw50M_nsyn
        //policy_bh100M
        //policy_bl100M_nsyn
        // no mpls ip propagate-ttl                 去掉冗余项
        // class class_bw50M_nsyn
        //  drop
        //  set mpls experimental imposition 3
        // class class-default
        //  shape average 15000000
        //  queue-limit cir 3 bc 5000 be 50 kbytes
         public TranslatorResult RoutePolicyTranslate264(string cmd_Proto, string cisco, string h3c)
        {
            // Uses the inherited replace instead of ParseCmd, as rules 266, 267 and 271 also do.
            // No capture handling for these rules happens in this class.
            return replace(cmd_Proto, cisco, h3c);
        }
        //class-map match-any class_bw50M
        public TranslatorResult RoutePolicyTranslate265(string cmd_Proto, string cisco, string h3c)
        {
            // Class-map lines take the ParseCmd path.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //policy_test
        //policy_ValueAddedFirewall
        //policy-map policy-test
        //policy-map policy_ValueAddedFirewall
        //match any
        public TranslatorResult RoutePolicyTranslate266(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //class class_sport1
        //class class_sport2
        //class-map match-any class_sport1
        //class-map match-any class_sport2
        public TranslatorResult RoutePolicyTranslate267(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        //match src-port udp 5197
        //policy_BB
        //policy-map policy_h232_5M
        //policy_BB_5M
        //policy_BB_50M
        public TranslatorResult RoutePolicyTranslate268(string cmd_Proto, string cisco, string h3c)
        {
            // Delegates to ParseCmd with the arguments unchanged.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //set community internet
        //local-AS
        public TranslatorResult RoutePolicyTranslate269(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    // Both swaps act on the whole match (group 0), in order. First 'set community
                    // internet' becomes 'apply community', then 'local-AS' becomes
                    // 'no-export-subconfed'. For example, 'set community internet local-AS'
                    // becomes 'apply community no-export-subconfed'.
                    System.Text.RegularExpressions.Regex matchreg1 = new System.Text.RegularExpressions.Regex("set community internet");
                    string strnew=matchreg1.Replace(gc[0].ToString(), "apply community");
                     // Both patterns are literal text and case-sensitive, so a differently cased
                     // 'LOCAL-AS' is left as it is.
                     matchreg1 = new System.Text.RegularExpressions.Regex("local-AS");
                     strnew = matchreg1.Replace(strnew, "no-export-subconfed");
                    Lgr.DebugFormat(@"翻译后的命令：{0}", strnew);
                    // The rewritten text replaces the matched span inside cmd_Proto, and anything
                    // outside the match is kept.
                    tr.DestPiece = regex.Replace(cmd_Proto, strnew);
                   tr.IsChange = true;
                }
                else{
                    tr.DestPiece=cmd_Proto;
                }
            }
            catch(Exception e){
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }

         public TranslatorResult RoutePolicyTranslate270(string cmd_Proto, string cisco, string h3c)
        {
            // Pass-through to ParseCmd, like the other one-line rules.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //neighbor 10.10.132.3 prefix-list AS4808_CN2_IN_rib in
        //neighbor 10.10.132.3 prefix-list AS4808_CN2_IN_rib out
        public TranslatorResult RoutePolicyTranslate271(string cmd_Proto, string cisco, string h3c)
        {
            // Neighbor prefix-list bindings use the inherited replace.
            return replace(cmd_Proto, cisco, h3c);
        }
         public TranslatorResult RoutePolicyTranslate272(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip prefix-list SDN seq 5 permit 10.121.8.0/21 ge 24 le 27
         public TranslatorResult RoutePolicyTranslate274(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;

                     // A keyword is swapped only when a single space stands on each side of it, so
                     // a keyword at the very end of the text is kept. On the sample, 'seq 5'
                     // becomes 'index 5', 'ge 24' becomes 'greater-equal 24' and 'le 27' becomes
                     // 'less-equal 27'. The '/21' prefix length and the leading words stay as
                     // written.
                     System.Text.RegularExpressions.Regex regex0 = new System.Text.RegularExpressions.Regex(" seq ");
                    string result = regex0.Replace(gc[0].ToString(), " index ");
                     regex0 = new System.Text.RegularExpressions.Regex(" ge ");
                     result = regex0.Replace(result, " greater-equal ");
                     regex0 = new System.Text.RegularExpressions.Regex(" le ");
                     // The ge swap runs before the le swap. Neither replacement contains the other
                     // keyword between spaces, so this order does not change the result.
                     result = regex0.Replace(result, " less-equal ");

                    Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }

        //ip prefix-list crab permit 0.0.0.0/0 ge 18 le 24 
         public TranslatorResult RoutePolicyTranslate275(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                     // These are the same three swaps as rule 274. On the sample there is no ' seq
                     // ', so the first step changes nothing, while the ge and le swaps still
                     // apply.
                     System.Text.RegularExpressions.Regex regex0 = new System.Text.RegularExpressions.Regex(" seq ");
                    string result = regex0.Replace(gc[0].ToString(), " index ");
                     regex0 = new System.Text.RegularExpressions.Regex(" ge ");
                     result = regex0.Replace(result, " greater-equal ");
                     regex0 = new System.Text.RegularExpressions.Regex(" le ");
                     result = regex0.Replace(result, " less-equal ");
                    Lgr.DebugFormat(@"翻译后的命令：{0}", result);
                    tr.DestPiece = regex.Replace(cmd_Proto, result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //ip pim bsr-candidate GE6_0_0 32 10
        //c-bsr GE6_0_0
        //c-bsr 32
        //c-bsr 10
         public TranslatorResult RoutePolicyTranslate279(string cmd_Proto, string cisco, string h3c)
        {
            // Candidate-BSR lines go to ParseCmd without further splitting in this class.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip pim spt-switch-infinity 8804
        //spt-switch threshold infinity acl acl_8804（配置传输用访问列表）
         public TranslatorResult RoutePolicyTranslate280(string cmd_Proto, string cisco, string h3c)
        {
            // Delegates to ParseCmd; the list number is not shifted here.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //
        //wcount 300   原有配置（当前翻译遗留问题）   
        //ssm
        //rp-election size 31
         public TranslatorResult RoutePolicyTranslate281(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //ip pim accept-register list acl_pim_officeroom
        //register-policy  acl_pim_officeroom
         public TranslatorResult RoutePolicyTranslate282(string cmd_Proto, string cisco, string h3c)
        {
            // Register-policy rules 282 and 283 pass through to ParseCmd.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //bsr-policy  acl_bsr
        //register-policy  acl_reg
         public TranslatorResult RoutePolicyTranslate283(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //route-map bgp-out-cisp permit 50->route-policy bgp-out-cisp permit node 50 
        //route-policy permit node 50         （当前遗留问题：cisco route-map 中丢失 bgp-out-cisp）
         public TranslatorResult RoutePolicyTranslate284(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> datalist = new List<string>();
                    // Groups are collected from index 1, as in rule 255, but no number shifting is
                    // done for route-map lines.
                    for (int i = 1; i < gc.Count; i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    // The template is filled first. After that, any 'local-AS' in the formatted
                    // text, including text copied from a capture, is rewritten to
                    // 'no-export-subconfed'.
                    string _result = String.Format(h3c, datalist.ToArray());

                    //cisco中配置  route-map  permit|deny 10语法中不存在local-AS对应的关键字，
                    //因为在RM上常用的几个参数已经全部实现，故进行此项特殊翻译处理。
                    System.Text.RegularExpressions.Regex matchreg1 = new System.Text.RegularExpressions.Regex("local-AS");
                     _result =matchreg1.Replace(_result, "no-export-subconfed");
                    Lgr.DebugFormat(@"翻译后的命令：{0}", _result);


                    // The formatted, rewritten text replaces the matched span of cmd_Proto.
                    tr.DestPiece = regex.Replace(cmd_Proto, _result);

                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //route-map GOV permit 10
        //route-policy GOV permit node 10
         public TranslatorResult RoutePolicyTranslate285(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // The groups are gathered the same way as in rule 284, starting at index 1.
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> datalist = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    // The template is filled first, and the 'local-AS' rewrite below is then
                    // applied to the formatted string.
                    string _result = String.Format(h3c, datalist.ToArray());

                    //cisco中配置  route-map  permit|deny 10语法中不存在local-AS对应的关键字，
                    //因为在RM上常用的几个参数已经全部实现，故进行此项特殊翻译处理。
                    System.Text.RegularExpressions.Regex matchreg1 = new System.Text.RegularExpressions.Regex("local-AS");
                    _result = matchreg1.Replace(_result, "no-export-subconfed");
                    Lgr.DebugFormat(@"翻译后的命令：{0}", _result);
                    string[] data = _result.Split(' ');
                    //route-policy GOV permit node local-preference 100 10
                    //route-policy GOV permit node 10 local-preference 100
                    //H3c路由策略在traffic-classifier 和if-match rule在实际命令中是不存在的，结合H3C的实际命令和CISCO的配置ORDER 进行更改
                    for (int j = (data.Length - 1); j > 1; j--)
                    {
                        int datetimenum=0;
                        if (int.TryParse(data[j-1], out datetimenum))
                        {
                            break;
                        }
                        else { 
                         string tmp = data[j];
                        data[j] = data[j - 1];
                        data[j - 1] = tmp;
                        }
                    
                    }


                    // The formatted text with 'local-AS' rewritten is written over the matched
                    // span.
                    tr.DestPiece = regex.Replace(cmd_Proto, _result);

                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //route-map sftp permit 100
        //route-policy sftp permit node 100
         public TranslatorResult RoutePolicyTranslate289(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // Same steps as rule 285, from group collection through the 'local-AS' rewrite
                    // to the final substitution.
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> datalist = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    string _result = String.Format(h3c, datalist.ToArray());

                    //cisco中配置  route-map  permit|deny 10语法中不存在local-AS对应的关键字，
                    //因为在RM上常用的几个参数已经全部实现，故进行此项特殊翻译处理。
                    System.Text.RegularExpressions.Regex matchreg1 = new System.Text.RegularExpressions.Regex("local-AS");
                    _result = matchreg1.Replace(_result, "no-export-subconfed");
                    Lgr.DebugFormat(@"翻译后的命令：{0}", _result);
                    string[] data = _result.Split(' ');
                    //route-policy GOV permit node local-preference 100 10
                    //route-policy GOV permit node 10 local-preference 100
                    //H3c路由策略在traffic-classifier 和if-match rule在实际命令中是不存在的，结合H3C的实际命令和CISCO的配置ORDER 进行更改
                    for (int j = (data.Length - 1); j > 1; j--)
                    {
                        int datetimenum=0;
                        if (int.TryParse(data[j-1], out datetimenum))
                        {
                            break;
                        }
                        else { 
                         string tmp = data[j];
                        data[j] = data[j - 1];
                        data[j - 1] = tmp;
                        }
                    
                    }


                    // The formatted text with 'local-AS' rewritten replaces the matched span.
                    tr.DestPiece = regex.Replace(cmd_Proto, _result);

                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        //ip prefix-list YL-NET-List seq 5 deny 0.0.0.0/0 le 32 class-map match-any dscp-ef-traffic
         public TranslatorResult RoutePolicyTranslate2891(string cmd_Proto, string cisco, string h3c)
        {
            // Pass-through to ParseCmd.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //access-list 65 permit 10.124.131.35
        //acl number 65 name standard-65 
        //rule 0 permit source 10.124.131.35 0
        public TranslatorResult RoutePolicyTranslate294(string cmd_Proto, string cisco, string h3c)
        {
            // Standard access-list entries go to ParseCmd. Unlike rules 255, 257 and 295, the list
            // number is not shifted.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        //rule 0 permit source default mask default icmp 0.0.0.0 255.255.15.255 0 destination default mask default icmp 0.0.0.0 0 time-range default
         public TranslatorResult RoutePolicyTranslate295(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult tr = new TranslatorResult();
            tr.SourcePiece = cmd_Proto;
            try
            {
                System.Text.RegularExpressions.Regex regex;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gc = regex.Match(cmd_Proto).Groups;
                    List<string> datalist = new List<string>();
                    for (int i = 1; i < gc.Count; i++)
                    {
                        datalist.Add(gc[i].ToString());
                    }
                    // The first capture must be numeric. The ranges here are wider than in rules
                    // 255 and 257: 1..199 gains 2000, so 150 becomes 2150, and 1300..2698 gains
                    // 1000, so 2670 becomes 3670 while 2699 stays as it is.
                    int num = int.Parse(datalist.First());
                    if ((num >= 1) && (num <= 199))
                    {
                        datalist[0] = (num + 2000).ToString();
                    }
                    // This test also uses the original num, so a value already shifted by the
                    // first range never gets the second shift.
                    if ((num >= 1300) && (num < 2699))
                    {
                        datalist[0] = (num + 1000).ToString();
                    }
                    Lgr.DebugFormat("提取到的参数数量:{0}", datalist.Count);

                    string _result = String.Format(h3c, datalist.ToArray());
                    Lgr.DebugFormat("翻译后的命令：{0}", _result);

                    // As in the other rules, the formatted text replaces the matched span, and '$'
                    // in it is read as a substitution token.
                    tr.DestPiece = regex.Replace(cmd_Proto, _result);
                    tr.IsChange = true;
                }
                else
                {
                    tr.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败：" + e.ToString());
            }
            return tr;
        }
        #endregion


    }
}
