// Module 015: CommandUtil turns a gather command list into commands and runs them on a device through
// library 013, against the stand-in device (stubs/NetworkDevice) on 127.0.0.1.
// CommandUtil is internal to Evlelia.Maintenance, so it is reached by reflection.
// Pending (.cs.pending) until 015 builds in the repo; then add the 015 ProjectReference to the test project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model.GatherCommand;
using NetworkDevice;
using Xunit;
using DC = Evlelia.DeviceCommuniactionModule.DeviceCommuniaction;

namespace Evlelia.Tests.Maintenance
{
    /// <summary>
    /// Tests the internal command-list helper against a device reached over telnet on loopback;
    /// each test gets its own device instance and flash folder, and both are released in Dispose.
    /// </summary>
    public class CommandUtilTests : IDisposable
    {
        /// <summary>
        /// Only the path is built here; the device's flash directory goes beneath it, and Dispose
        /// tolerates the folder being absent or locked.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-cu-" + Guid.NewGuid().ToString("N"));
        private readonly StandInDevice _device;
        /// <summary>
        /// The type is looked up in the assembly that holds CommandItem and created with nonPublic
        /// set to true, so a non-public constructor is accepted.
        /// </summary>
        private readonly object _util = Activator.CreateInstance(typeof(CommandItem).Assembly.GetType("Evlelia.Maintenance.Util.CommandUtil"), true);

        public CommandUtilTests()
        {
            _device = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") });
            _device.Start();
        }

        /// <summary>
        /// Invokes a public instance method on the helper by name. GetMethod with no binding flags
        /// finds only public members, and an overloaded name makes it throw an ambiguous-match
        /// exception.
        /// </summary>
        private object Call(string name, params object[] args)
        {
            try
            {
                return _util.GetType().GetMethod(name).Invoke(_util, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the exception the invoked method raised, so tests see its own type
                // instead of the reflection wrapper. The original stack trace is replaced.
                throw e.InnerException;
            }
        }

        [Fact]
        public void CommandList_RunsEachCommandInItsView_AndCollectsEachOutput()
        {
            // Each line has the form OP -view VIEW {commands}. The second item asks for the system
            // view, so the helper has to switch views between the two commands.
            var items = new List<CommandItem>
            {
                (CommandItem)Call("parseCommandItem", "COMMAND -view user {display version}"),
                (CommandItem)Call("parseCommandItem", "COMMAND -view system {display current-configuration}")
            };
            var dc = new DC();
            dc.Initialize(new DeviceCommuniactionConfig { Mode = "telnet", Ip = "127.0.0.1", Port = _device.TelnetPort.ToString(), Username = "admin", Password = "admin" }, null);
            dc.Login();

            // Called while logged in and before Logout. The result holds one echo per item, in
            // item order.
            var echoes = (List<string>)Call("getEchoByCommand", items, dc);
            dc.Logout();

            Assert.Equal(2, echoes.Count);
            Assert.Contains("Version 7.1.064", echoes[0]);
            // The prompts tell the views apart. The user-view echo ends with the device name in
            // angle brackets, and the system-view echo (next assertion) ends with it in square
            // brackets.
            Assert.EndsWith("<Lab>", echoes[0]);
            Assert.EndsWith("[Lab]", echoes[1]);
        }

        [Fact]
        public void ParseCommandItem_ReadsOpViewAndCommands_AndRejectsUnknownLines()
        {
            // The op is kept lower-cased, and the number after -interval becomes arg. Each braced
            // block becomes a command array split on the pipe character, so {display cpu|display
            // memory} gives two commands.
            var item = (CommandItem)Call("parseCommandItem", "INTERVAL_COMMAND -view hide -interval 2 {display cpu|display memory} {display clock}");
            Assert.Equal("interval_command", item.op);
            Assert.Equal("hide", item.view);
            Assert.Equal(2, item.arg);
            Assert.Equal(new[] { "display cpu", "display memory" }, item.cmd1);
            Assert.Equal(new[] { "display clock" }, item.cmd2);
            // A command not wrapped in braces and an unknown op both yield null rather than an
            // exception.
            Assert.Null(Call("parseCommandItem", "COMMAND -view user display version"));
            Assert.Null(Call("parseCommandItem", "SHOW something"));
        }

        public void Dispose()
        {
            _device.Dispose();
            // An IOException from the folder delete is swallowed so cleanup never fails the test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }
    }
}
