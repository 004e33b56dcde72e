// Module 015, device jobs that run without WPF: the security check and diagnostic collection read the
// device's model and version (SecurityCheckService against the stand-in device, DiagAnalysisService's parser), the
// security check runs its shipped check item and CPU/memory gate on the device's output, the link
// check reads the device's interfaces (AnalysisEchoService),
// and the rail-traffic analysis reads the switch-over times from the gathered log (TrackTrafficAnalysisService, internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.GatherCommand;
using Evlelia.Maintenance.Service;
using NetworkDevice;
using Xunit;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Runs several maintenance services against a device reached over telnet on loopback, and the
    /// version and log parsers against fixed text.
    /// </summary>
    public class DeviceJobsTests
    {
        [Fact]
        public void SecurityCheckReadsTheModel_AndLinkCheckTheInterfaces_OfTheStandInDevice()
        {
            // A unique folder name per run keeps repeated or parallel runs from sharing the
            // device's flash folder. The folder is deleted after the device is disposed.
            string dir = Path.Combine(Path.GetTempPath(), "evl-sec-" + Guid.NewGuid().ToString("N"));
            using (var device = new StandInDevice(new DeviceOptions { Name = "S5130", FlashDir = dir }))
            {
                device.Start();
                var config = new DeviceCommunicationConfiguration();
                config.SetLoginDeviceConfig(device.TelnetPort.ToString(), "telnet", "127.0.0.1", "admin", "admin");
                var dc = new NewDeviceCommunication(config);
                // Every later step issues commands on this session, so the test stops here if the
                // login result is not Success.
                Assert.Equal(NewDeviceCommunication.DeviceCommunicationEnum.Success, dc.Login());

                // The expected model ends with the Name given in DeviceOptions above.
                Assert.Equal("H3C S5130", new SecurityCheckService().GetDeviceType(dc));
                // The first verdict is taken before the device has an NTP server and the second
                // after, so the order of the two strings reflects that change.
                Assert.Equal(new[] { "不合格", "合格" }, RunSecurityCheckItem(dc));
                // Only the interface names are kept from the raw echo, in the order the device
                // lists them.
                Assert.Equal(new[] { "GigabitEthernet 1/0/1", "GigabitEthernet 1/0/2", "GigabitEthernet 1/0/3", "GigabitEthernet 1/0/4" },
                    new AnalysisEchoService().GetDeviceInterfaceBrief(dc.ExecCmd("display interface brief", 20)));
                dc.Logout();
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs the shipped check item of the security check (SecurityCheck.xml) the way SecurityCheckResult does, after its
        /// CPU/memory gate (the cputPath script), before and after the device is given an NTP server.
        /// </summary>
        private static string[] RunSecurityCheckItem(NewDeviceCommunication dc)
        {
            // The gate script path and the check XML path come from message resources. The working
            // directory is set to the test assembly's folder while they are resolved, and it is
            // restored in finally even when an assertion fails.
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                var gate = new InitRuntime();
                // Loads the CPU/memory gate script unencrypted; its functions become callable
                // through the dynamic object returned next.
                gate.loadPythonFileNoEncrypted(LocalMessageManager.Instance.GetMessage("maintenance_check_cputPath"));
                dynamic py = gate.GetDPython();
                // Each gate function returns the string "1" when the echo passes. Both must pass
                // before the check item runs.
                Assert.Equal("1", (string)py.analysisCpuEcho(dc.ExecCmd("display cpu-usage", 20)));
                Assert.Equal("1", (string)py.analysisMemoryEcho(dc.ExecCmd("display memory", 20)));

                var xml = new XmlDocument();
                // Only the first CheckItem of the XML is used. Its GatherPath and AnalysisPath
                // value attributes name the gather and analysis scripts.
                xml.Load(InitScripts.instance.GetFileStream(LocalMessageManager.Instance.GetMessage("maintenance_check_getSecurityCheckXml")));
                var item = (XmlElement)xml.SelectSingleNode("/SecurityCheck/CheckItem");
                string gather = ((XmlElement)item.SelectSingleNode("GatherPath")).GetAttribute("value");
                string analysis = ((XmlElement)item.SelectSingleNode("AnalysisPath")).GetAttribute("value");
                var service = new SecurityCheckService();
                // The empty dictionary supplies no extra parameters. CheckResult holds the verdict
                // string for this item.
                string before = service.ExecuteGatherAndPy("NTP时钟同步", gather, analysis, dc, new Dictionary<string, string>()).CheckResult;
                // Enters system view, adds the NTP server and returns, so the second run in the
                // same session sees the new configuration.
                dc.ExecCmd("system-view", 20);
                dc.ExecCmd("ntp-service unicast-server 127.0.0.1", 20);
                dc.ExecCmd("return", 20);
                string after = service.ExecuteGatherAndPy("NTP时钟同步", gather, analysis, dc, new Dictionary<string, string>()).CheckResult;
                return new[] { before, after };
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
        }

        [Fact]
        public void DiagCollection_VersionIsReadFromDisplayVersion_AndAnUnknownOneIsReported()
        {
            var service = new DiagAnalysisService();
            // For this input, Version 7.1.064 and Release 0001 on the first line give
            // CMW7.1.064-Release 0001.
            Assert.Equal("CMW7.1.064-Release 0001", service.GetDeviceVersion(
                "H3C Comware Software, Version 7.1.064, Release 0001\r\nCopyright (c) 2004-2026 All rights reserved.\r\nH3C S5130 uptime is 0 weeks, 0 days, 1 hour, 0 minutes\r\n"));
            // Unrecognised version text throws EvleliaException instead of returning an empty
            // value. The error code is compared as a bare number.
            Assert.Equal(230040016, Assert.Throws<EvleliaException>(() => service.GetDeviceVersion("Unknown OS")).ErrorCode);
        }

        [Fact]
        public void TrackTraffic_SwitchTimesAreReadFromTheLog_AndMacsShiftedToTheApMac()
        {
            // The service is internal, so its type is fetched from the assembly that holds
            // CommandItem and created with non-public constructors allowed.
            Type type = typeof(CommandItem).Assembly.GetType("Evlelia.Maintenance.Service.TrackTrafficAnalysisService");
            object service = Activator.CreateInstance(type, true);
            // Initialize is invoked first. Then the private log field is set directly instead of
            // being gathered from a device.
            type.GetMethod("Initialize").Invoke(service, null);
            // Looks up private instance fields by name. A renamed field gives null and the test
            // fails on the SetValue or GetValue call.
            Func<string, FieldInfo> field = n => type.GetField(n, BindingFlags.Instance | BindingFlags.NonPublic);
            // Each switch line starts with a timestamp in month, day, time, year order, with
            // milliseconds after the last colon.
            field("_textOfTimeChange").SetValue(service,
                "%Dec 18 10:11:12:345 2026 MR1 WMESH/5/SWITCH: Switch from 0011-2233-4455 (30) to 0011-2233-4466 (40) for reason 1\r\n" +
                "%Dec 18 10:20:00:001 2026 MR1 WMESH/5/SWITCH: Switch from 0011-2233-4466 (35) to 0011-2233-4455 (41) for reason 2\r\n");

            // Fills _timeChangeList from _textOfTimeChange. It takes no arguments, and the result
            // is read back through the private field.
            type.GetMethod("GetTimeChangeList").Invoke(service, null);

            // Each timestamp is rewritten year first: Dec 18 10:11:12:345 2026 becomes 2026/12/18
            // 10:11:12:345, with the milliseconds kept after a colon.
            Assert.Equal(new[] { "2026/12/18 10:11:12:345", "2026/12/18 10:20:00:001" }, ((ArrayList)field("_timeChangeList").GetValue(service)).ToArray());
            // For this input only the last group changes, 4466 to 4456.
            Assert.Equal("0011-2233-4456", type.GetMethod("GetMacChange").Invoke(service, new object[] { "0011-2233-4466" }));
        }
    }
}
