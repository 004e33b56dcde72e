/*
 * Part 005: a configuration is cut into pieces and translated through TranslateHepler with the
 * rule libraries the tool ships (Rules/*.Rule.xml, named by App.config's RulesLoad and looked up
 * under the working directory), exactly as TranslateProgressViewModel does for each imported file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Util.Translator;
using Xunit;

namespace Evlelia.Tests.ConfigTranslationTool
{
    /// <summary>
    /// The tests run in two ways. Translate drives the whole file path (read, cut into pieces,
    /// apply the rule libraries) in a separate app domain. RunRule calls one rule class directly
    /// with a hand-made RuleInfo, so a single rule's output can be checked without rule files.
    /// </summary>
    public class ConfigTranslationToolTests
    {
        /// <summary>
        /// Each '!'-separated block hits a different rule library. The expected target in
        /// ShippedRules_TranslateSampleConfig lists the lines in the same order, with '!' coming
        /// back as '#'.
        /// </summary>
        private const string SampleConfig =
            "hostname R1\n!\ninterface GigabitEthernet0/1\n description uplink\n no shutdown\n!\n" +
            "interface Vlan10\n ip ospf network point-to-point\n!\nvlan 10-20\n!\n" +
            "interface Port-channel1\n switchport mode trunk\n!\naccess-list 101 permit ip any any\n!\n" +
            "router ospf 1\n!\nip route 0.0.0.0 0.0.0.0 10.0.0.254\n!\nend\n";

        // Runs the tool's path in an app domain whose config file holds RulesLoad, as the tool's App.config does.
        // With no config text, the given file is translated.
        private static bool Translate(string rulesLoad, string config, out List<LineData> source, out List<LineData> target, string file = null)
        {
            // Each call gets its own folder, so repeated runs never share the written app.config
            // or sample file.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // RulesLoad is spliced into the XML as is, so the value must not contain quotes or
            // angle brackets; the tests pass folder names such as /Rules.
            File.WriteAllText(Path.Combine(dir, "app.config"), "<configuration><appSettings><add key=\"RulesLoad\" value=\"" + rulesLoad + "\" /></appSettings></configuration>");
            // When config is null the caller's file path is used untouched, which lets
            // MissingConfigFile_TranslateFails point at a file that does not exist.
            if (config != null)
            {
                file = Path.Combine(dir, "sample.cfg");
                File.WriteAllText(file, config);
            }
            // A new app domain is needed because a domain's configuration file is fixed when the
            // domain is created. The base directory is the test's own, so Runner and the shipped
            // Rules folder resolve from there.
            var domain = AppDomain.CreateDomain("ConfigTranslation", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(dir, "app.config")
            });
            try
            {
                // Runner derives from MarshalByRefObject, so this is a proxy and Run executes
                // inside the new domain under its app.config.
                var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                string[] rows;
                bool ok = runner.Run(file, out rows);
                source = rows.Select(r => r.Split('\t')).Select(c => new LineData { LineNum = int.Parse(c[0]), IsModified = c[1] == "True", LineContent = c[2] }).ToList();
                target = rows.Select(r => r.Split('\t')).Select(c => new LineData { LineNum = int.Parse(c[3]), IsModified = c[4] == "True", LineContent = c[5] }).ToList();
                return ok;
            }
            finally
            {
                // The domain is unloaded before its temporary folder is deleted. This runs even
                // when Run throws, and the exception then reaches the test.
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        public class Runner : MarshalByRefObject
        {
            // The rule folder is looked up under the working directory, where the tool is started.
            public bool Run(string file, out string[] rows)
            {
                // The working directory is process-wide and shared by every app domain, so it is
                // restored in finally to keep other tests from seeing the change.
                string cwd = Environment.CurrentDirectory;
                // RulesLoad values begin with a slash and are appended to this directory. TrimEnd
                // removes the trailing separator of BaseDirectory so the joined path has only one.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
                try
                {
                    var helper = new TranslateHepler();
                    var source = new ObservableCollection<LineData>();
                    var target = new ObservableCollection<LineData>();
                    // Translate fills both collections row by row. It returns false when the rules
                    // or the file cannot be loaded; the failing tests show the target is then
                    // empty.
                    bool ok = helper.Translate(helper.ReadCiscoFileToList(file), source, target);
                    // Zip pairs source and target rows by position and stops at the shorter
                    // collection.
                    rows = source.Zip(target, (s, t) => string.Join("\t", s.LineNum, s.IsModified, s.LineContent, t.LineNum, t.IsModified, t.LineContent)).ToArray();
                    return ok;
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                }
            }
        }

        [Fact]
        public void ShippedRules_TranslateSampleConfig()
        {
            // In the expected target, interface numbers gain a slot prefix (0/1 becomes 1/0/1) and
            // '!' separators become '#'. Blank padding rows are filtered out before comparing.
            Assert.True(Translate("/Rules", SampleConfig, out var source, out var target));
            Assert.Equal(source.Count, target.Count);
            Assert.Equal(new[]
            {
                "hostname R1", "#", "interface GigabitEthernet1/0/1", " description uplink", " no shutdown",
                "#", "interface Vlan10", " ospf network-type p2p", "#", "vlan 10 to 20",
                "#", "interface Port-channel1", " port link-type trunk", "#", "acl number 3600", " rule permit ip any any",
                "#", "ospf 1", "#", "ip route-static 0.0.0.0 0.0.0.0 10.0.0.254 preference 1", "#", "end"
            }, target.Select(l => l.LineContent).Where(s => s != ""));
            // Only the first rule that changes a piece applies: " no shutdown" stays beside the renamed interface.
            Assert.Equal(new[]
            {
                "interface GigabitEthernet1/0/1", " ospf network-type p2p", "vlan 10 to 20", " port link-type trunk",
                "acl number 3600", " rule permit ip any any", "ospf 1", "ip route-static 0.0.0.0 0.0.0.0 10.0.0.254 preference 1"
            }, target.Where(l => l.IsModified).Select(l => l.LineContent).Where(s => s != ""));
            // The ACL rule marks its source line so both sides stay aligned row by row.
            int aclRow = target.FindIndex(l => l.LineContent == "acl number 3600");
            // Padding places the one-line source beside the two-line ACL output, so the row with
            // acl number 3600 still shows access-list 101 on the source side and both sides share
            // a line number.
            Assert.Equal("access-list 101 permit ip any any", source[aclRow].LineContent);
            Assert.Equal(target[aclRow].LineNum, source[aclRow].LineNum);
        }

        [Fact]
        public void LineNoRuleKnows_IsLeftAsIsAndUnmarked()
        {
            // The input is only a lone '!' and one command no rule matches. The row is found by
            // its content because separator and padding rows surround it.
            Assert.True(Translate("/Rules", "!\nservice timestamps debug uptime\n", out var source, out var target));
            var row = target.Single(l => l.LineContent.Contains("service"));
            Assert.Equal("service timestamps debug uptime", row.LineContent);
            Assert.False(row.IsModified);
            // The row's index in target is also its index in source, because rows are paired one
            // to one.
            Assert.False(source[target.IndexOf(row)].IsModified);
        }

        [Fact]
        public void MissingRulesFolder_TranslateFails()
        {
            // If the RulesLoad folder does not exist under the base directory, Translate returns
            // false and produces no rows.
            Assert.False(Translate("/NoSuchRules", SampleConfig, out var source, out var target));
            Assert.Empty(target);
        }

        // Runs one rule the way a loaded rule library does: the named class gets the rule as its
        // Infos and translates a piece through ExecuteRules.
        private static TranslatorResult RunRule(string className, string method, string cisco, string h3c, string piece)
        {
            // The rule class is created by its full name from the rule assembly. A misspelled name
            // makes CreateInstance return null, so the Infos assignment below then throws.
            var service = (RuleService)typeof(RuleService).Assembly.CreateInstance("Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules." + className);
            // Method selects which of the class's rules runs. The other two fields hold the match
            // pattern and the output template, as a rule file entry would.
            service.Infos = new List<RuleInfo> { new RuleInfo { Method = method, Cisco = cisco, H3c = h3c } };
            return service.ExecuteRules(piece);
        }

        [Fact]
        public void ExcludedRangeOverSixteen_ListsEachAddressOnce()
        {
            // Groups 1 and 2 are the start address and its prefix, groups 6 and 14 the first and last numbers.
            var result = RunRule("PresalesTestConfig.BusinessConfig", "IpStartAndEndIpAddressRule1",
                @"^ip dhcp excluded-address (((\d+)\.(\d+)\.(\d+)\.)(\d+)) ((((\d+)\.(\d+)\.(\d+))\.)((\d+)))$",
                "dhcp server forbidden-ip {0}", "ip dhcp excluded-address 10.1.1.1 10.1.1.20");
            Assert.True(result.IsChange);
            Assert.Equal(new[]
            {
                "dhcp server forbidden-ip " + string.Join(" ", Enumerable.Range(1, 8).Select(i => "10.1.1." + i)),
                "forbidden-ip " + string.Join(" ", Enumerable.Range(9, 8).Select(i => "10.1.1." + i)),
                "forbidden-ip " + string.Join(" ", Enumerable.Range(17, 4).Select(i => "10.1.1." + i))
            }, result.DestPiece.Split(new[] { "\r\n" }, StringSplitOptions.None));
        }

        [Fact]
        public void SingleMstRootLine_IsTranslated()
        {
            // With an empty template the output comes from the rule's own code: "mst 1 root
            // primary" becomes "stp instance 1 root primary".
            var result = RunRule("PresalesTestConfig.LanConfig", "LanTranslatorConfig8",
                @"spanning-tree (mst|vlan) (\S+) root (primary|secondary)", "", "spanning-tree mst 1 root primary");
            Assert.True(result.IsChange);
            Assert.Equal("stp instance 1 root primary", result.DestPiece);
        }

        [Fact]
        public void LoadSharingByIp_GivesModeKeywords()
        {
            // src-dst-ip gives both the source and the destination keyword in a single mode line.
            var result = RunRule("PresalesTestConfig.LanConfig", "LanTranslatorConfig20",
                @"^port-channel load-balance (\S+)$", "", "port-channel load-balance src-dst-ip");
            Assert.Equal("link-aggregation load-sharing mode Source-ip Destination-ip", result.DestPiece);
        }

        [Fact]
        public void FormattedRouteRule_KeepsDollarInKey()
        {
            // The key ab$1cd contains $1, which Regex.Replace would read as a group reference. The
            // test checks that it comes out as text, that SourcePiece is untouched, and that only
            // the matched line changes in DestPiece.
            var result = RunRule("RouteConfig.OSPF", "OSPFTranslate237",
                @"^ ip ospf message-digest-key (\d+) md5 (\S+)$", " ospf authentication-mode md5 {0} plain {1}",
                "interface Vlan10\n ip ospf message-digest-key 1 md5 ab$1cd\n");
            Assert.True(result.IsChange);
            Assert.Equal("interface Vlan10\n ospf authentication-mode md5 1 plain ab$1cd\n", result.DestPiece);
            Assert.Equal("interface Vlan10\n ip ospf message-digest-key 1 md5 ab$1cd\n", result.SourcePiece);
        }

        [Fact]
        public void IsisRouteMapRedistribution_IsReportedChanged()
        {
            // The template's own words are rewritten too: RM1 ends up after route-policy even
            // though the template says route-map.
            var result = RunRule("RouteConfig.ISIS", "ISISTranslate53",
                @"^ redistribute (\S+) route-map (\S+)$", " import-route {0} route-map {1}", " redistribute static route-map RM1");
            Assert.True(result.IsChange);
            Assert.Equal(" redistribute static route-map RM1", result.SourcePiece);
            Assert.Equal(" import-route static route-policy RM1", result.DestPiece);
        }

        [Fact]
        public void AaaTwoValueRule_KeepsDigitTwoOfFirstValue()
        {
            var result = RunRule("SoftConfig.AAAConfig", "AAATranslate26",
                @"^radius-server host (\S+) key (\S+)$", "radius scheme system,primary authentication 1,key authentication simple 2",
                "radius-server host 10.1.1.2 key secret");
            Assert.Equal("radius scheme system\r\nprimary authentication 10.1.1.2\r\nkey authentication simple secret", result.DestPiece);
        }

        [Fact]
        public void AclSixFieldRule_FillsFifthAndSixthFromTheirGroups()
        {
            // member1 to member6 are filled from groups 1 to 6 in order. The test targets member5
            // and member6, which take the destination address and its wildcard.
            var result = RunRule("SoftConfig.ACLViewConfig", "ACLViewConfig98",
                @"^ (permit|deny) (\S+) (\S+) (\S+) (\S+) (\S+)$", " rule member1 member2 source member3 member4 destination member5 member6",
                " permit tcp 10.0.0.0 0.0.0.255 20.0.0.0 0.0.0.255");
            Assert.Equal(" rule permit tcp source 10.0.0.0 0.0.0.255 destination 20.0.0.0 0.0.0.255", result.DestPiece);
        }

        [Fact]
        public void CommunityListWithTrailingSpace_GivesNoEmptyName()
        {
            // The value list ends with a space. The output has one if-match line per value (7764
            // as a plain community, abc by name) and no line for an empty name.
            var result = RunRule("RouteConfig.RoutePolicy", "RoutePolicyTranslate260",
                @"^ match community (.+)$", "", " match community 7764 abc ");
            Assert.Equal("if-match community 7764\r\nif-match community name abc", result.DestPiece);
        }

        [Fact]
        public void PortChannelWithoutSwitchport_BecomesRouteAggregation()
        {
            // Group 2 holds the switchport line when the port-channel has one.
            const string pattern = @"^interface Port-channel(\d+)(?=(\n switchport)?)";
            // Without a switchport line the port-channel becomes a route-aggregation; with one it
            // becomes a bridge-aggregation. The rest of the piece is kept in both cases.
            var routed = RunRule("PresalesTestConfig.LanConfig", "LanTranslatorConfig19", pattern, "", "interface Port-channel2\n no switchport");
            Assert.Equal("interface route-aggregation 2\n no switchport", routed.DestPiece);
            var bridged = RunRule("PresalesTestConfig.LanConfig", "LanTranslatorConfig19", pattern, "", "interface Port-channel1\n switchport mode trunk");
            Assert.Equal("interface bridge-aggregation 1\n switchport mode trunk", bridged.DestPiece);
        }

        [Fact]
        public void OspfNonBroadcast_GivesNbmaAndUnicastAfterP2mp()
        {
            // non-broadcast alone maps to nbma. After point-to-multipoint it maps to unicast
            // instead, appended behind p2mp.
            var nbma = RunRule("RouteConfig.OSPF", "OSPFTranslate12", @"^ ip ospf network (\S+)$", " ospf network-type {0}", " ip ospf network non-broadcast");
            Assert.Equal(" ospf network-type nbma", nbma.DestPiece);
            var p2mp = RunRule("RouteConfig.OSPF", "OSPFTranslate12", @"^ ip ospf network (\S+) (\S+)$", " ospf network-type {0}", " ip ospf network point-to-multipoint non-broadcast");
            Assert.Equal(" ospf network-type p2mp unicast", p2mp.DestPiece);
        }

        [Fact]
        public void PrivilegeLevelsTwoAndFourteen_MapToLevelTwo()
        {
            // Levels 2, 7 and 14 all give super 2. Levels 2 and 14 are the cases named by the
            // test, and 7 is a level between them.
            foreach (var level in new[] { "2", "7", "14" })
            {
                var result = RunRule("Wireless.CLIConfig", "CLIConfigRule3", @"^enable (\d+)$", "super {0}", "enable " + level);
                Assert.True(result.IsChange);
                Assert.Equal("super 2", result.DestPiece);
            }
        }

        [Fact]
        public void SourcePieceWithTwoDifferentMatches_KeepsEachMatch()
        {
            // Each rule keeps both matched lines in SourcePiece in order, each followed by blank
            // padding. The amount of padding and the line ending differ by rule, as the four
            // expected strings show.
            var nqa = RunRule("SoftConfig.NQAConfig", "NQATranslate4", @"(\S+)-threshold (\d+)", "1 2", "rising-threshold 10\nfalling-threshold 5");
            Assert.Equal("rising-threshold 10\n\n\nfalling-threshold 5\n\n", nqa.SourcePiece);
            var aaa = RunRule("SoftConfig.AAAConfig", "AAATranslate5", @"aaa (\S+)", "x", "aaa one\naaa two");
            Assert.Equal("aaa one\n\n\naaa two\n\n", aaa.SourcePiece);
            var netstream = RunRule("SoftConfig.NETSTREAMConfig", "NETSTREAMConfigRule27", @"^ip flow-aggregation cache (\S+)$", "ip netstream aggregation 1",
                "ip flow-aggregation cache as\nip flow-aggregation cache prefix");
            Assert.Equal("ip flow-aggregation cache as\n\nip flow-aggregation cache prefix\n", netstream.SourcePiece);
            var image = RunRule("Wireless.ImageConfig", "ImageTranslate1", @"vlan (\d+),(\d+)", "vlan 1,vlan 2", "vlan 10,20\nvlan 30,40");
            Assert.Equal("vlan 10,20\r\n\nvlan 30,40\r\n", image.SourcePiece);
        }

        [Fact]
        public void VlanInterfaceWithoutSpaceBeforeId_IsTranslated()
        {
            // \s{0,} allows no space between vlan and the ID, so group 2 is the ID 10 and {2} in
            // the template takes it. The pattern spans the piece up to end, yet only the interface
            // line is produced.
            var result = RunRule("SwitchConfig.VLAN_SwitchConfig", "SwitchTranslate107", @"^interface vlan(\s{0,})(\S+)\r\n([\s\S]*)end",
                "interface Vlan-interface{2}", "interface vlan10\r\n ip address 10.0.0.1 255.255.255.0\r\nend");
            Assert.True(result.IsChange);
            Assert.Equal("interface Vlan-interface10", result.DestPiece);
        }

        [Fact]
        public void SourceCompareToTaget_PadsShorterSide()
        {
            var source = new ObservableCollection<LineData>();
            var target = new ObservableCollection<LineData>();
            int next = new TranslateHepler().SourceCompareToTaget(5, "a\nb\nc", "a\nB", source, target);
            Assert.Equal(8, next);
            Assert.Equal(new[] { "a", "B", "" }, target.Select(l => l.LineContent));
            Assert.Equal(new[] { false, true, true }, target.Select(l => l.IsModified));
            Assert.Equal(new[] { 5, 6, 7 }, source.Select(l => l.LineNum));
        }

        [Fact]
        public void ExclamationInsideALine_IsKept()
        {
            // The '!' at the end of the description belongs to the line and stays, while the lone
            // '!' line becomes '#'.
            Assert.True(Translate("/Rules", "interface GigabitEthernet0/1\n description uplink!\n!\nend\n", out var source, out var target));
            Assert.Equal(new[] { "interface GigabitEthernet1/0/1", " description uplink!", "#", "end" }, target.Select(l => l.LineContent).Where(s => s != ""));
        }

        [Fact]
        public void MissingConfigFile_TranslateFails()
        {
            // The path lies under a folder that was never created. Translate returns false and
            // produces no rows.
            Assert.False(Translate("/Rules", null, out var source, out var target, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "missing.cfg")));
            Assert.Empty(target);
        }

        [Fact]
        public void RuleLibraryWithABrokenFile_TranslateFails()
        {
            // A unique folder name for each run, used as RulesLoad and placed beside the shipped
            // Rules folder.
            string name = "/Rules005b_" + Guid.NewGuid().ToString("N");
            string rules = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + name;
            // A good library sits at the top and the broken file sits in subfolder z. The
            // translation is expected to fail as a whole rather than run with the good file alone.
            Directory.CreateDirectory(Path.Combine(rules, "z"));
            try
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rules", "SwitchConfig", "VLAN_SwitchConfig.Rule.xml"), Path.Combine(rules, "VLAN_SwitchConfig.Rule.xml"));
                // Unclosed XML, so loading this library fails.
                File.WriteAllText(Path.Combine(rules, "z", "Broken.Rule.xml"), "<RuleLib><Command>");
                Assert.False(Translate(name, "vlan 10-20\n!\nend\n", out var source, out var target));
            }
            finally
            {
                // The folder sits under the base directory rather than a temp folder, so it is
                // removed here even when the assertion fails.
                Directory.Delete(rules, true);
            }
        }

        [Fact]
        public void IrfMemberContainingTwo_KeepsItsNumber()
        {
            // In the template, 1 and 2 mark the first and second values. The first value is itself
            // 2, and it must not be replaced again by 15.
            var result = RunRule("Wireless.IRFConfig", "IrfTranslate1", @"^switch (\d+) priority (\d+)$", "irf member 1 priority 2", "switch 2 priority 15");
            Assert.True(result.IsChange);
            Assert.Equal("irf member 2 priority 15", result.DestPiece);
        }

        [Fact]
        public void AllowedVlanContainingTwo_KeepsItsNumber()
        {
            // The same case for a value containing the digit 2: 120 stays 120 while the second
            // marker takes 300. The comma in the template gives two CRLF lines.
            var result = RunRule("Wireless.ImageConfig", "ImageTranslate1", @"^switchport trunk allowed vlan (\d+),(\d+)$",
                "port trunk permit vlan 1,port trunk permit vlan 2", "switchport trunk allowed vlan 120,300");
            Assert.Equal("port trunk permit vlan 120\r\nport trunk permit vlan 300", result.DestPiece);
        }

        [Fact]
        public void PasswordWithDollarDigit_IsWrittenLiterally()
        {
            // Group 1 holds the password type 0, which becomes simple. {1} and {2} take the type
            // keyword and the password, and the $1 in the password is written as text.
            var result = RunRule("SwitchConfig.InternetInterface_SwitchConfig", "SwitchTranslate19", @"^ password (\d) (\S+)$", " password {1} {2}", " password 0 ab$1cd");
            Assert.True(result.IsChange);
            Assert.Equal(" password simple ab$1cd", result.DestPiece);
        }

        [Fact]
        public void LoadBalanceModeWithoutMapping_IsLeftUntranslated()
        {
            // This rule has no mapping for src-dst-ip, so IsChange is false and DestPiece is the
            // input unchanged.
            var result = RunRule("SwitchConfig.InternetLink_SwitchConfig", "SwitchTranslate50", @"^port-channel load-balance (\S+)$",
                "link-aggregation global load-sharing mode {1}", "port-channel load-balance src-dst-ip");
            Assert.False(result.IsChange);
            Assert.Equal("port-channel load-balance src-dst-ip", result.DestPiece);
        }

        [Fact]
        public void NativeVlanRulesWithDocumentedPatterns_Translate()
        {
            // These templates number from {1}, so {1} takes group 1, VLAN 10. The tag native rule
            // maps its line to an empty string and still reports a change.
            var native = RunRule("SwitchConfig.VLAN_SwitchConfig", "SwitchTranslate1001", @"^switchport trunk native vlan (\S+)$", "port trunk pvid vlan {1}", "switchport trunk native vlan 10");
            Assert.True(native.IsChange);
            Assert.Equal("port trunk pvid vlan 10", native.DestPiece);
            var remoteSpan = RunRule("SwitchConfig.VLAN_SwitchConfig", "SwitchTranslate100", @"^switchport trunk native vlan (\S+)\sremote-span\n", "port trunk pvid vlan {1}\n", "switchport trunk native vlan 10 remote-span\n");
            Assert.True(remoteSpan.IsChange);
            Assert.Equal("port trunk pvid vlan 10\n", remoteSpan.DestPiece);
            var tagNative = RunRule("SwitchConfig.VLAN_SwitchConfig", "SwitchTranslate106", "^vlan dot1q tag native", "", "vlan dot1q tag native");
            Assert.True(tagNative.IsChange);
            Assert.Equal("", tagNative.DestPiece);
        }
    }
}
