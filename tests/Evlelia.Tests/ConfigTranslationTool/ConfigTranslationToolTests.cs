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
using Evlelia.CommonTools.ConfigTranslationTool.Util.Translator;
using Xunit;

namespace Evlelia.Tests.ConfigTranslationTool
{
    public class ConfigTranslationToolTests
    {
        private const string SampleConfig =
            "hostname R1\n!\ninterface GigabitEthernet0/1\n description uplink\n no shutdown\n!\n" +
            "interface Vlan10\n ip ospf network point-to-point\n!\nvlan 10-20\n!\n" +
            "interface Port-channel1\n switchport mode trunk\n!\naccess-list 101 permit ip any any\n!\n" +
            "router ospf 1\n!\nip route 0.0.0.0 0.0.0.0 10.0.0.254\n!\nend\n";

        // Runs the tool's path in an app domain whose config file holds RulesLoad, as the tool's App.config does.
        private static bool Translate(string rulesLoad, string config, out List<LineData> source, out List<LineData> target)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "app.config"), "<configuration><appSettings><add key=\"RulesLoad\" value=\"" + rulesLoad + "\" /></appSettings></configuration>");
            File.WriteAllText(Path.Combine(dir, "sample.cfg"), config);
            var domain = AppDomain.CreateDomain("ConfigTranslation", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = Path.Combine(dir, "app.config")
            });
            try
            {
                var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                string[] rows;
                bool ok = runner.Run(Path.Combine(dir, "sample.cfg"), out rows);
                source = rows.Select(r => r.Split('\t')).Select(c => new LineData { LineNum = int.Parse(c[0]), IsModified = c[1] == "True", LineContent = c[2] }).ToList();
                target = rows.Select(r => r.Split('\t')).Select(c => new LineData { LineNum = int.Parse(c[3]), IsModified = c[4] == "True", LineContent = c[5] }).ToList();
                return ok;
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        public class Runner : MarshalByRefObject
        {
            // The rule folder is looked up under the working directory, where the tool is started.
            public bool Run(string file, out string[] rows)
            {
                string cwd = Environment.CurrentDirectory;
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
                try
                {
                    var helper = new TranslateHepler();
                    var source = new ObservableCollection<LineData>();
                    var target = new ObservableCollection<LineData>();
                    bool ok = helper.Translate(helper.ReadCiscoFileToList(file), source, target);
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
            Assert.Equal("access-list 101 permit ip any any", source[aclRow].LineContent);
            Assert.Equal(target[aclRow].LineNum, source[aclRow].LineNum);
        }

        [Fact]
        public void LineNoRuleKnows_IsLeftAsIsAndUnmarked()
        {
            Assert.True(Translate("/Rules", "!\nservice timestamps debug uptime\n", out var source, out var target));
            var row = target.Single(l => l.LineContent.Contains("service"));
            Assert.Equal("service timestamps debug uptime", row.LineContent);
            Assert.False(row.IsModified);
            Assert.False(source[target.IndexOf(row)].IsModified);
        }

        [Fact]
        public void MissingRulesFolder_TranslateFails()
        {
            Assert.False(Translate("/NoSuchRules", SampleConfig, out var source, out var target));
            Assert.Empty(target);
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
    }
}
