// Module 015, rail traffic analysis: the files TrackTrafficViewModel gathers from the MR and AC import dialogs,
// analysed by ITrackTrafficAnalysisService as the view model runs it. MakeChart (the workbook through the Excel stand-in)
// then opens the report folder with Process.Start on a thread of its own, which throws under Mono: not run here.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Model.GatherCommand;
using Evlelia.Maintenance.Service.Interface;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Every test writes one gather folder with Gather, then drives the service in the same order
    /// as its view model: Initialize, SetGatherFilePath, Analysis.
    /// </summary>
    public class TrackTrafficTests : IDisposable
    {
        /// <summary>
        /// The gather folder keeps a fixed last name inside a unique temp folder, and Dispose
        /// deletes that unique parent.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-track-" + Guid.NewGuid().ToString("N"), "采集信息");

        /// <summary>
        /// Builds a "display clock" echo at the MR1 prompt followed by the time line. In the files
        /// below, each such block stamps the readings that follow it. For example,
        /// Clock("10:12:00") opens the first block of channel readings.
        /// </summary>
        private static string Clock(string time)
        {
            return "<MR1>display clock\r\n" + time + " UTC Fri 12/18/2026\r\n";
        }

        /// <summary>
        /// The log holds three switches, at 10:11:12, 10:15:00 and 10:20:00, to the MACs ending
        /// 4466, 4477 and 4455. The address table maps those MACs to AP2, AP3 and AP1, which gives
        /// the next-AP order asserted in the first test.
        /// </summary>
        private void Gather()
        {
            Directory.CreateDirectory(_dir);
            Action<string, string> write = (name, text) => File.WriteAllText(Path.Combine(_dir, name), text);
            write("日志信息.txt",
                "%Dec 18 10:11:12:345 2026 MR1 WMESH/5/SWITCH: Switch from 0011-2233-4455 (30) to 0011-2233-4466 (40) for reason 1\r\n" +
                "%Dec 18 10:15:00:100 2026 MR1 WMESH/5/SWITCH: Switch from 0011-2233-4466 (25) to 0011-2233-4477 (45) for reason 2\r\n" +
                "%Dec 18 10:20:00:001 2026 MR1 WMESH/5/SWITCH: Switch from 0011-2233-4477 (35) to 0011-2233-4455 (41) for reason 1\r\n");
            write("displayWlanApAllAddress.txt", "AP name   IP address   MAC address\r\nAP1   192.168.0.11   0011-2233-4455\r\nAP2   192.168.0.12   0011-2233-4466\r\nAP3   192.168.0.13   0011-2233-4477\r\n");
            // The file has eight ping lines. Only 10:11:13 and 10:15:01 time out, and each of them
            // is the first ping after a switch.
            write("Fping.txt", string.Join("\r\n", new[] { "10:10:00", "10:11:00", "10:11:13", "10:12:00", "10:15:01", "10:16:00", "10:20:01", "10:25:00" }
                .Select(t => t + " : 192.168.0.100 : " + (t == "10:11:13" || t == "10:15:01" ? "request timed out" : "[0], 84 bytes, 1.10 ms"))));
            write("信道拥塞率.txt",
                Clock("10:12:00") + "1  10:11:50  25  3  4\r\n2  10:11:55  18  3  4\r\n" +
                Clock("10:16:00") + "1  10:15:50  30  3  4\r\n2  10:15:55  22  3  4\r\n" +
                Clock("10:21:00") + "1  10:20:50  12  3  4\r\n2  10:20:55  10  3  4\r\n");
            // The index i numbers the five blocks, so the fourth TxTimeoutCnt column runs 0, 5,
            // 10, 15, 20 and the fourth TxTimeoutErr column runs 0 to 4.
            write("射频统计信息.txt", string.Concat(new[] { "10:12:00", "10:13:00", "10:16:00", "10:17:00", "10:21:00" }.Select((t, i) =>
                Clock(t) + "TxTimeoutCnt  :0 0 0 " + (i * 5) + " 0 0\r\nTxTimeoutErr  :0 0 0 " + i + " 0 0\r\n")));
            // The three main-link readings carry 40, 25 and 41. The reading of 25 is for
            // 0011-2233-4477, which the address table names AP3, and it is the one reported as
            // weak.
            write("主链路信号信息.txt",
                Clock("10:12:00") + "0011-2233-4466(40)  0011-2233-4455  MR1  Active  0:  5:  3\r\n" +
                Clock("10:16:00") + "0011-2233-4477(25)  0011-2233-4466  MR1  Active  0:  1:  3\r\n" +
                Clock("10:21:00") + "0011-2233-4455(41)  0011-2233-4477  MR1  Active  0:  2:  3\r\n");
            write("配置信息.txt", "wmesh link-hold-time 3000\r\n");
        }

        /// <summary>
        /// The service class is found by its full name in the assembly that holds CommandItem.
        /// Passing true to Activator.CreateInstance allows a non-public parameterless constructor.
        /// </summary>
        private static ITrackTrafficAnalysisService NewService()
        {
            Type type = typeof(CommandItem).Assembly.GetType("Evlelia.Maintenance.Service.TrackTrafficAnalysisService");
            return (ITrackTrafficAnalysisService)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Reads a private ArrayList field by name. A wrong name makes GetField return null and the
        /// test fail with a NullReferenceException.
        /// </summary>
        private static ArrayList Field(object service, string name)
        {
            return (ArrayList)service.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
        }

        [Fact]
        public void Analysis_OfTheGatheredFiles_GivesLossPerSwitchAndTheWeakMainLink()
        {
            Gather();
            ITrackTrafficAnalysisService service = NewService();
            service.Initialize();
            service.SetGatherFilePath(_dir);
            service.Analysis();

            // Each loss value is the lost share of its pings, printed with two decimals: 2 of 3
            // lost gives 0.67, and 1 of 3 gives 0.33.
            Assert.True(service.GetAnalysisState());
            Assert.Equal(new[] { "AP2", "AP3", "AP1" }, Field(service, "_timeChangeNextAPNameList").ToArray());
            // ping losses from the first ping after one switch to the first after the next, both counted:
            // 10:11:13 (lost), 10:12:00, 10:15:01 (lost); then 10:15:01 (lost), 10:16:00, 10:20:01
            Assert.Equal(new[] { "0.67", "0.33" }, Field(service, "_lostReceivedList").ToArray());
            Assert.Equal(new[] { "25" }, Field(service, "_MESRWeakSignalValueList").ToArray());
            Assert.Equal(new[] { "AP3" }, Field(service, "_MESHWeakSignalApNameList").ToArray());
        }

        [Fact]
        public void Analysis_OfACaptureWithNoPingLost_GivesNoLoss()
        {
            Gather();
            // Only five pings remain, all answered. The first ping after each switch (10:11:13,
            // 10:15:01, 10:20:01) is still there, so both intervals exist, and each has 0 of its
            // pings lost.
            File.WriteAllText(Path.Combine(_dir, "Fping.txt"), string.Join("\r\n", new[] { "10:10:00", "10:11:13", "10:15:01", "10:20:01", "10:25:00" }
                .Select(t => t + " : 192.168.0.100 : [0], 84 bytes, 1.10 ms")));
            ITrackTrafficAnalysisService service = NewService();
            service.Initialize();
            service.SetGatherFilePath(_dir);
            service.Analysis();

            Assert.True(service.GetAnalysisState());
            Assert.Equal(new[] { "0.00", "0.00" }, Field(service, "_lostReceivedList").ToArray());
        }

        /// <summary>
        /// The refusal comes from SetGatherFilePath itself, before Analysis runs.
        /// </summary>
        [Fact]
        public void SetGatherFilePath_WithAFileMissing_IsRefused()
        {
            Gather();
            File.Delete(Path.Combine(_dir, "Fping.txt"));
            ITrackTrafficAnalysisService service = NewService();
            service.Initialize();
            Assert.Throws<EvleliaException>(() => service.SetGatherFilePath(_dir));
        }

        /// <summary>
        /// Every test calls Gather first, so the folder exists here. Deleting its parent also
        /// removes the unique temp folder.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(_dir), true);
        }
    }
}
