// Module 015: firewall domain-policy merge (PolicyMergeViewModel's job without its WPF view model):
// AnalysisFile reads the configuration's object groups and policy, Handle merges the rules of a condition.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using Evlelia.Common.ServicesExport;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DomainPolicy;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Tests the firewall policy merge through the static collections of DomainProlicyConstant and
    /// through the result file. Each test writes its configuration to one temporary .cfg file,
    /// which Dispose deletes.
    /// </summary>
    public class PolicyMergeTests : IDisposable
    {
        /// <summary>
        /// Only the path is fixed here; each test writes the file before use.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "evl-policy-" + Guid.NewGuid().ToString("N") + ".cfg");

        [Fact]
        public void SourceOnlyRules_MergeIntoOneRuleWithOneNewAddressGroup_OtherRulesStay()
        {
            // Group b includes a through group-object. The final assertion expects the merged
            // group to list a's host and b's subnet once each, without the group-object line.
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", " 10 network group-object a", "#",
                "object-group service web", " 0 service tcp destination eq 80", "#",
                "object-policy ip Trust-Untrust",
                " rule 0 pass source-ip a", " rule 5 pass source-ip b", " rule 10 pass destination-ip a service web", "#"));
            // These collections are static and shared by every test. They are emptied first so the
            // counts below reflect only this file.
            DomainProlicyConstant.addGroupList.Clear();
            DomainProlicyConstant.serviceGroupList.Clear();
            DomainProlicyConstant.policyObjectList.Clear();
            DomainProlicyConstant.objectGroupNameDic.Clear();
            DomainProlicyConstant.policyMergeDetailsConstant = new PolicyMergeDetails();

            var file = new AnalysisFile();
            file.GetFileUserfullInfo(_file);
            // Groups a and b are counted; the service group web is not in addGroupList. The single
            // object-policy yields one entry.
            Assert.Equal(2, DomainProlicyConstant.addGroupList.Count);
            Assert.Single(DomainProlicyConstant.policyObjectList);

            // Analyses the only policy's rules under CON1 before Handle merges them, and Handle is
            // given the same condition.
            file.analysis(DomainProlicyConstant.policyObjectList[0].ToList(), RuleConEnum.CON1);
            new Handle().handle(RuleConEnum.CON1);

            // resRules holds the rules after merging. The source-only rules 0 and 5 collapse into
            // rule 1 with the new group any_source_1, and rule 10 stays as it was.
            var res = DomainProlicyConstant.oriPolicy.resRules;
            Assert.Equal(new[] { "rule 1 pass source-ip any_source_1", "rule 10 pass destination-ip a service web" },
                res.Select(r => r.content).OrderBy(c => c).ToArray());
            var merged = res.Single(r => r.content.StartsWith("rule 1 "));
            Assert.Equal(new[] { "0 network host address 10.0.0.1", "0 network subnet 10.0.1.0 255.255.255.0" },
                merged.sourceIp.addressObjects.Select(o => o.content).OrderBy(c => c).ToArray());
        }

        [Fact]
        public void StartMerge_AConditionWithNothingToMerge_TheFileIsStillMerged()
        {
            // Source-only rules 0 and 5 merge (CON1); the one destination-only rule has nothing to merge under CON2.
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", "#",
                "object-policy ip Trust-Untrust",
                " rule 0 pass source-ip a", " rule 5 pass source-ip b", " rule 10 pass destination-ip a", "#"));
            // What the view sends when the user ticks the conditions (service-group merge: CON1 and CON2).
            string result = Merge(new[] { "只含源地址对象组", "只含目的地址对象组" });
            // The result file numbers the merged rule 0, unlike the rule 1 seen in resRules when
            // Handle is called directly.
            Assert.Contains("rule 0 pass source-ip any_source_1", result);
            // Rule 10 is matched without its rule number.
            Assert.Contains("pass destination-ip a", result);
        }

        [Fact]
        public void StartMerge_TwoConditionsTicked_EachRuleOnceInTheResultFile()
        {
            // CON1 merges rules 0 and 5, CON2 rules 10 and 15; rule 20 has nothing to merge. The service-only rules 25
            // and 30 could merge under CON3, which is not ticked.
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", "#",
                "object-group service web", " 0 service tcp destination eq 80", "#",
                "object-group service mail", " 0 service tcp destination eq 25", "#",
                "object-policy ip Trust-Untrust",
                " rule 0 pass source-ip a", " rule 5 pass source-ip b", " rule 10 pass destination-ip a",
                " rule 15 pass destination-ip b", " rule 20 drop source-ip a destination-ip b",
                " rule 25 pass service web", " rule 30 pass service mail", "#"));
            // CON3 is not in the list, so the service-only rules 25 and 30 stay separate.
            string result = Merge(new[] { "只含源地址对象组", "只含目的地址对象组" });

            // Keeps the lines starting with "rule ", cuts off "rule N " at the first space after
            // index 5, and sorts the rest. Rule bodies are compared regardless of numbering, and a
            // rule written twice would show up twice.
            string[] rules = result.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("rule "))
                .Select(l => l.Substring(l.IndexOf(' ', 5) + 1)).OrderBy(l => l).ToArray();
            Assert.Equal(new[] { "drop source-ip a destination-ip b", "pass destination-ip any_destination_1",
                "pass service mail", "pass service web", "pass source-ip any_source_1" }, rules);
        }

        [Fact]
        public void StartMerge_APolicyWithoutRules_TheOtherPolicyStillMerges()
        {
            // Only CON2 is ticked: the policy without rules goes on to the next, whose destination-only rules merge.
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", "#",
                "object-policy ip Empty", "#",
                "object-policy ip Trust-Untrust", " rule 0 pass destination-ip a", " rule 5 pass destination-ip b", "#"));
            // The empty policy comes before the populated one, and it must still appear in the
            // output.
            string result = Merge(new[] { "只含目的地址对象组" });
            // The policy header survives even though the policy has no rules.
            Assert.Contains("object-policy ip Empty", result);
            Assert.Contains("pass destination-ip any_destination_1", result);
        }

        [Fact]
        public void StartMerge_ARuleWithAPredefinedService_KeepsItsService()
        {
            // "http" is the device's own service, not an object group of the file.
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", "#",
                "object-policy ip Trust-Untrust",
                " rule 0 pass source-ip a", " rule 5 pass source-ip b", " rule 10 pass destination-ip a service http", "#"));
            // A service name that is no object group in the file is written back unchanged.
            Assert.Contains("pass destination-ip a service http", Merge(new[] { "只含源地址对象组" }));
        }

        [Fact]
        public void StartMerge_AGroupNameWithParentheses_WrittenOnce()
        {
            // Rules 10 and 15 (nothing to merge) both write out the group srv(1).
            File.WriteAllText(_file, string.Join("\n",
                "object-group ip address a", " 0 network host address 10.0.0.1", "#",
                "object-group ip address b", " 0 network subnet 10.0.1.0 255.255.255.0", "#",
                "object-group ip address srv(1)", " 0 network host address 10.0.2.1", "#",
                "object-policy ip Trust-Untrust",
                " rule 0 pass source-ip a", " rule 5 pass source-ip b",
                " rule 10 pass destination-ip srv(1)", " rule 15 drop destination-ip srv(1)", "#"));
            string result = Merge(new[] { "只含源地址对象组" });
            // Escaping keeps the parentheses literal. Exactly one match means the two rules using
            // srv(1) share one written group definition.
            Assert.Single(Regex.Matches(result, Regex.Escape("object-group ip address srv(1)")).Cast<Match>());
        }

        /// <summary>Runs StartMergeCommand's merge thread on _file with the given service-group conditions ticked; returns the result file.</summary>
        private string Merge(string[] conditions)
        {
            // The merge runs with a fresh temporary folder as the working directory. finally
            // restores cwd and deletes the folder, even after a failed assertion.
            string cwd = Environment.CurrentDirectory;
            string work = Path.Combine(Path.GetTempPath(), "evl-merge-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            var item = new DataGridItemDomainPolicyMerge { FileName = _file, SafeFileName = "fw.cfg" };
            try
            {
                Environment.CurrentDirectory = work;
                var vm = new PolicyMergeViewModel(null, new UserRecordService());
                // The conditions reach the view model through the messenger under the
                // StartMessageUnion token. The first array holds the ticked conditions and the
                // second the policy selection. It is sent after construction, so a registration
                // made in the constructor receives it.
                Messenger.Default.Send(new List<string[]> { conditions, new[] { "请选择一个或多个策略" } }, "StartMessageUnion");
                vm.DomainPolicyMergeList.Add(item);
                // StartMergeCommand's lambda also holds INotifyService calls (WPF Window in their signatures): its
                // merge thread's body is run here directly.
                typeof(PolicyMergeViewModel).GetMethod("ExecuteStartMergeCommand", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);
                // Unregistering keeps this view model from receiving messages that later tests
                // send through the shared Messenger.Default.
                Messenger.Default.Unregister(vm);
                // MergeStateDesc must show the success label before the result path is read.
                Assert.Equal("合并成功", item.MergeStateDesc);
                // The result file is read with Encoding.Default, so its non-ASCII text matches
                // only if it was written in that encoding.
                return File.ReadAllText(item.MergeFileResultTxt, Encoding.Default);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                // MergeFileResultTxt stays empty if no result was produced. Otherwise the result's
                // whole folder is deleted.
                if (!string.IsNullOrEmpty(item.MergeFileResultTxt))
                {
                    Directory.Delete(Path.GetDirectoryName(item.MergeFileResultTxt), true);
                }
                Directory.Delete(work, true);
            }
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file was never written.
            File.Delete(_file);
        }
    }
}
