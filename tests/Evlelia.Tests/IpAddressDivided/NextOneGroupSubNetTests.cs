using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using Evlelia.CommonTools.IpAddressDivided;
using Evlelia.CommonTools.Util;
using Xunit;

namespace Evlelia.Tests.IpAddressDivided
{
    // The per-mask figures on the window (subnet bits, host count, ...) are worked out only in MainWindow's
    // code-behind (DifIpInfo), which Mono cannot run; the subnet list is NextOneGroupSubNet's and is tested here.
    public class NextOneGroupSubNetTests
    {
        // Runs the button's call in a temp folder (the table goes to a path relative to the current directory)
        // and returns the rows: network, mask, first host, last host, broadcast.
        private static string[][] ListSubNets(string ip, int prefix, int count)
        {
            var dir = Path.Combine(Path.GetTempPath(), "evlelia-ipdiv-" + Guid.NewGuid().ToString("N"));
            // Under Mono (MONO_IOMAP=all) the code's backslash path maps onto these folders.
            Directory.CreateDirectory(Path.Combine(dir, "_CommonTools", "_IpAddressDivided"));
            var cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = dir;
                try
                {
                    new NextOneGroupSubNet().TransferParameter(ip, prefix, count);
                }
                catch (Exception e) when (e.Message.Contains("explorer.exe") || e.Message.Contains("Win32Exception"))
                {
                    // The table is written and closed before Explorer is started; there is no Explorer here.
                }
                var lines = File.ReadAllLines(Path.Combine(dir, @"_CommonTools\_IpAddressDivided\subNet.txt"), Encoding.Default);
                return lines.Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        private static long HostCount(string[] row)
        {
            Func<string, long> n = s => s.Split('.').Aggregate(0L, (a, o) => a * 256 + long.Parse(o));
            return n(row[3]) - n(row[2]) + 1;
        }

        [Fact]
        public void ListsConsecutiveSubNetsWithHostsAndBroadcast()
        {
            var rows = ListSubNets("192.168.1.5", 30, 3);
            Assert.Equal(new[] { "192.168.1.4", "255.255.255.252", "192.168.1.5", "192.168.1.6", "192.168.1.7" }, rows[0]);
            Assert.Equal(new[] { "192.168.1.8", "192.168.1.12" }, rows.Skip(1).Select(r => r[0]));
            Assert.Equal(new[] { "192.168.1.13", "192.168.1.14", "192.168.1.15" }, rows[2].Skip(2));
            Assert.All(rows, r => Assert.Equal(2, HostCount(r)));

            rows = ListSubNets("10.1.5.9", 22, 2);
            Assert.Equal(new[] { "10.1.4.0", "255.255.252.0", "10.1.4.1", "10.1.7.254", "10.1.7.255" }, rows[0]);
            Assert.Equal(new[] { "10.1.8.0", "255.255.252.0", "10.1.8.1", "10.1.11.254", "10.1.11.255" }, rows[1]);
            Assert.Equal(1022, HostCount(rows[1]));
        }

        [Fact]
        public void SingleAddressPrefixListsTheFollowingAddresses()
        {
            var rows = ListSubNets("192.168.1.9", 32, 3);
            Assert.Equal(new[] { "192.168.1.9", "192.168.1.10", "192.168.1.11" }, rows.Select(r => r[0]));
            Assert.Equal(new[] { "192.168.1.11", "255.255.255.255", "192.168.1.11", "192.168.1.11", "192.168.1.11" }, rows[2]);
        }

        [Fact]
        public void ListStopsAtTheTopOfTheAddressSpace()
        {
            var rows = ListSubNets("255.255.255.240", 29, 5);
            Assert.Equal(new[] { "255.255.255.240", "255.255.255.248" }, rows.Select(r => r[0]));
            Assert.Equal("255.255.255.255", rows[1][4]);
        }

        [Fact]
        public void LoaderIsExportedWithItsUpdateInfo()
        {
            // 011 imports IToolFrame exports from IpAddressDivided.exe (MEF cannot compose it under Mono: its icon is WPF).
            var export = (ExportAttribute)Attribute.GetCustomAttribute(typeof(IpAddressDividedLoad), typeof(ExportAttribute));
            Assert.Equal(typeof(IToolFrame), export.ContractType);
            var tool = new IpAddressDividedLoad();
            Assert.Equal(BuiltInToolType.IpAddressDivided, tool.GetBuiltInToolType());
            Assert.NotNull(tool.GetUpdateInfo().SelectSingleNode("Program/Modules/Module"));
        }
    }
}
