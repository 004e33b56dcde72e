/*
 * Stand-in network device: its SSH server (Microsoft.DevTunnels.Ssh). A client logs in with the
 * device's user name and password, asks for a shell and gets the same CLI as over Telnet.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Algorithms;

namespace NetworkDevice
{
    /// <summary>
    /// Accepts TCP connections on loopback on a background thread, tracks each with the device, and
    /// runs an SSH server session over it that accepts only the device's user name and password and
    /// authorizes only pty-req and shell requests. A shell request starts a thread running the same
    /// CliSession as Telnet, which closes and untracks the client when it ends.
    /// </summary>
    internal class SshListener
    {
        // One host key for every device of this process (RSA key generation is slow).
        private static readonly Lazy<IKeyPair> HostKey = new Lazy<IKeyPair>(() => SshAlgorithms.PublicKey.RsaWithSha256.GenerateKeyPair(2048));

        private readonly StandInDevice _dev;
        private readonly TcpListener _listener;

        public SshListener(StandInDevice dev, int port)
        {
            _dev = dev;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "ssh-accept" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                _dev.Track(client);
                Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            // Algorithms that both this library and the suite's SSH.NET client run under Mono.
            var config = new SshSessionConfiguration(false, false, false);
            config.KeyExchangeAlgorithms.Add(SshAlgorithms.KeyExchange.DHGroup14Sha256);
            config.PublicKeyAlgorithms.Add(SshAlgorithms.PublicKey.RsaWithSha256);
            config.EncryptionAlgorithms.Add(SshAlgorithms.Encryption.Aes256Ctr);
            config.HmacAlgorithms.Add(SshAlgorithms.Hmac.HmacSha256);
            var session = new SshServerSession(config, new TraceSource("ssh"));
            session.Credentials = new SshServerCredentials(HostKey.Value);
            session.Authenticating += (s, e) =>
            {
                if (e.Username == _dev.Options.User && e.Password == _dev.Options.Password)
                {
                    e.AuthenticationTask = Task.FromResult(new ClaimsPrincipal());
                }
            };
            session.ChannelOpening += (s, e) =>
            {
                Microsoft.DevTunnels.Ssh.SshChannel channel = e.Channel;
                channel.Request += (c, r) =>
                {
                    r.IsAuthorized = r.RequestType == "pty-req" || r.RequestType == "shell";
                    if (r.RequestType == "shell")
                    {
                        new Thread(() => RunShell(client, channel)) { IsBackground = true, Name = "ssh-session" }.Start();
                    }
                };
            };
            try
            {
                await session.ConnectAsync(client.GetStream());
            }
            catch (Exception)
            {
                _dev.Untrack(client);
            }
        }

        private void RunShell(TcpClient client, Microsoft.DevTunnels.Ssh.SshChannel channel)
        {
            try
            {
                new CliSession(_dev, new SshStream(channel), true) { Peer = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString() }.Run();
            }
            catch (Exception)
            {
                // connection dropped
            }
            finally
            {
                client.Close();
                _dev.Untrack(client);
            }
        }
    }
}
