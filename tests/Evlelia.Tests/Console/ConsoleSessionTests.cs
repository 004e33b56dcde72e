// Console module (012): sessions through TelnetModel / SshSftpModel (the WPF-free classes the
// console's main page drives) against the stand-in device (stubs/NetworkDevice), and a Tcl
// script's commands reaching a session through CommonUtils.RegCommands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dart.Ssh;
using Evlelia.Console.Model;
using Evlelia.Console.Service;
using Evlelia.Console.Util;
using Evlelia.DeviceCommuniactionModule;
using NetworkDevice;
using Xunit;

namespace Evlelia.Tests.Console
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a fresh device on local ports
    /// with its flash folder under a unique temp directory. The constructor and Dispose bracket
    /// each test.
    /// </summary>
    public class ConsoleSessionTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-console-" + Guid.NewGuid().ToString("N"));
        private readonly StandInDevice _device;

        public ConsoleSessionTests()
        {
            _device = new StandInDevice(new DeviceOptions { Name = "Lab", FlashDir = Path.Combine(_dir, "flash") });
            _device.Start();
        }

        public void Dispose()
        {
            _device.Dispose();
            // Deleting the folder can fail while files are still held; the error is dropped so
            // cleanup never fails a test.
            try { Directory.Delete(_dir, true); } catch (Exception) { }
        }

        /// <summary>
        /// Connects over telnet and logs in as admin, passing super on for raising privilege. The
        /// login status comes back through out so tests can check failures.
        /// </summary>
        private TelnetModel Open(out ConsoleLoginStatus status, string password = "admin", string super = null)
        {
            var model = new TelnetModel { Telnet = new Telnet() };
            model.Connect("127.0.0.1", _device.TelnetPort);
            Assert.True(model.IsConnected);
            // The StringBuilder that collects the login exchange is discarded; only the status is
            // checked.
            status = model.Login("admin", password, super, 10000, new StringBuilder());
            return model;
        }

        /// <summary>Starts the session's reading thread; returns what it receives.</summary>
        private static StringBuilder Pump(TelnetModel model)
        {
            var output = new StringBuilder();
            // The handler runs on the reading thread while WaitFor reads on the test thread, so
            // both lock the same builder.
            model.DataReceived += text => { lock (output) output.Append(text); };
            // A background thread, so a Read that never returns does not keep the test process
            // alive.
            new Thread(model.Read) { IsBackground = true }.Start();
            return output;
        }

        private static string WaitFor(StringBuilder output, string text)
        {
            // Polls up to 100 times at 50 ms, about five seconds. On timeout it returns whatever
            // arrived, and the caller's assertion reports the mismatch.
            for (int i = 0; i < 100; i++)
            {
                lock (output) if (output.ToString().Contains(text)) return output.ToString();
                Thread.Sleep(50);
            }
            lock (output) return output.ToString();
        }

        [Fact]
        public void TelnetSession_LogsInAndReturnsCommandOutput()
        {
            ConsoleLoginStatus status;
            var model = Open(out status, "admin", "super");
            Assert.Equal(ConsoleLoginStatus.LoginSuccess, status);
            var output = Pump(model);
            model.Send("display version\r\n");
            // <Lab> is the prompt that follows the command output; it is built from the name given
            // in the constructor.
            Assert.Contains("Version 7.1.064", WaitFor(output, "<Lab>"));
            model.Close();
            Assert.False(model.IsConnected);
        }

        [Fact]
        public void TelnetSession_WrongPassword_EndsInLoginFailed()
        {
            ConsoleLoginStatus status;
            var model = Open(out status, "wrong");
            Assert.Equal(ConsoleLoginStatus.LoginFailed, status);
            model.Close();
        }

        private SshSftpModel OpenSsh()
        {
            var ssh = new SshSftpModel();
            ssh.Initialize(new Ssh());
            ssh.LoginData.HostNameOrAddress = "127.0.0.1";
            ssh.LoginData.Port = _device.SshPort;
            ssh.LoginData.Username = "admin";
            ssh.LoginData.Password = "admin";
            ssh.Connect(null);
            Assert.True(ssh.IsConnected);
            return ssh;
        }

        [Fact]
        public void SshSession_LogsInAndShellOutputIsMarshalled()
        {
            var ssh = OpenSsh();
            var output = new StringBuilder();
            ssh.ssh.DataReceived += (s, e) => { lock (output) output.Append(e.Data.ToString()); };
            // Reading StartSession gives the shell stream, which the reading thread receives as
            // its start argument.
            SessionStream session = ssh.StartSession;
            new Thread(ssh.Read) { IsBackground = true }.Start(session);
            // SSH shell input ends with a bare CR, while telnet uses CRLF.
            session.Write("display version\r");
            Assert.Contains("Version 7.1.064", WaitFor(output, "Version 7.1.064"));
            ssh.Close();
            Assert.False(ssh.IsConnected);
        }

        [Fact]
        public void SshSession_SuperRaisesPrivilege()
        {
            var ssh = OpenSsh();
            SessionStream session = ssh.StartSession;
            var transcript = new StringBuilder();
            ssh.Super(session, "super", transcript);
            Assert.Contains("User privilege level is 3", transcript.ToString());
            // The transcript ends at the prompt, so Super has read until the device answered.
            Assert.EndsWith("<Lab>", transcript.ToString());
            ssh.Close();
        }

        [Fact]
        public void ClosedPort_TelnetAndSshStayUnconnected()
        {
            // Binding to port 0 gets a free port. Stopping the listener leaves a port with nothing
            // listening on it, so both connects are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var telnet = new TelnetModel { Telnet = new Telnet() };
            telnet.Connect("127.0.0.1", port);
            Assert.False(telnet.IsConnected);

            var ssh = new SshSftpModel();
            ssh.Initialize(new Ssh());
            ssh.LoginData.HostNameOrAddress = "127.0.0.1";
            ssh.LoginData.Port = port;
            ssh.Connect(null);
            Assert.False(ssh.IsConnected);
            // A refused connect leaves the SSH model Closed with no session; no exception is
            // thrown.
            Assert.Equal(ConnectionState.Closed, ssh.State);
            Assert.Null(ssh.StartSession);
        }

        [Fact]
        public void TclScript_TsendReachesSessionAndPutsReachesRunner()
        {
            ConsoleLoginStatus status;
            var model = Open(out status);
            Assert.Equal(ConsoleLoginStatus.LoginSuccess, status);
            var output = Pump(model);

            // The runner's side of the protocol: acknowledge each datagram, hand tsend to the session.
            var received = new ConcurrentQueue<string>();
            // The runner's UDP socket listens on a free loopback port. RegCommands gets that port,
            // so the script's commands are sent here.
            var runner = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            runner.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            var listen = new Thread(() =>
            {
                byte[] buffer = new byte[4096];
                // The loop ends when runner.Close makes ReceiveFrom throw, and the catch absorbs
                // that.
                try
                {
                    while (true)
                    {
                        EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        int n = runner.ReceiveFrom(buffer, ref from);
                        // Fields are joined by ^^^ and empty entries are dropped. Field 1 is the
                        // command name and field 3 its argument, as the expected queue shows.
                        string[] parts = Encoding.ASCII.GetString(buffer, 0, n).Split(new[] { "^^^" }, StringSplitOptions.RemoveEmptyEntries);
                        received.Enqueue(parts[1] + ":" + parts[3]);
                        if (parts[1] == "tsend") model.Send(parts[3].Trim() + "\r\n");
                        runner.SendTo(Encoding.ASCII.GetBytes("^^H3CSTART^^"), from);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            listen.Start();

            var interp = new TclInterpreter();
            CommonUtils.RegCommands(interp._interp, ((IPEndPoint)runner.LocalEndPoint).Port);
            // 0 is the success result of running the script. The tsend argument reaches the
            // session, while puts output goes to the runner with CRLF appended.
            Assert.Equal(0, interp.TCL_ExecString("tsend {display version}\nputs done"));
            interp.TclDeleteInterp();
            runner.Close();

            // The queue follows the script's order: tsend first, then puts.
            Assert.Equal(new[] { "tsend:display version", "puts:done\r\n" }, received.ToArray());
            Assert.Contains("Version 7.1.064", WaitFor(output, "Version 7.1.064"));
            model.Close();
        }

        [Fact]
        public void TelnetParmsCheck_RejectsBadAddressAndPort()
        {
            // A three-part address, port 70000 (above 65535) and a blank name are each rejected,
            // and a failure fills error.
            var service = new ConsoleBusinessService();
            string error;
            Assert.True(service.CheckTelnetParmsValid("R1", "127.0.0.1", "23", "admin", "admin", "", out error));
            Assert.False(service.CheckTelnetParmsValid("R1", "127.0.0", "23", "admin", "admin", "", out error));
            Assert.NotEmpty(error);
            Assert.False(service.CheckTelnetParmsValid("R1", "127.0.0.1", "70000", "admin", "admin", "", out error));
            Assert.False(service.CheckTelnetParmsValid(" ", "127.0.0.1", "23", "admin", "admin", "", out error));
        }
    }
}
