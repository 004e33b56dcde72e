/*
 * Stand-in for Dart.Ssh's Telnet component (Dart PowerTCP, commercial, not served): a Telnet
 * client over TcpClient. Read answers the server's option negotiation (accepts ECHO and
 * SUPPRESS-GO-AHEAD from the server, refuses everything else) and returns the remaining bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Dart.Ssh
{
    /// <summary>The TCP connection of a Telnet session.</summary>
    public class TcpSession
    {
        internal TcpSession(TcpClient client) { Client = client; }
        public TcpClient Client { get; private set; }
    }

    public class Telnet : Component
    {
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;
        private const byte ECHO = 1, SGA = 3;

        private TcpClient _client;
        private NetworkStream _stream;
        private ConnectionState _state = ConnectionState.Closed;

        public Telnet() { }

        public Telnet(IContainer container) { container.Add(this); }

        public event System.EventHandler StateChanged;

        public ConnectionState State { get { return _state; } }

        public TcpSession Session { get; private set; }

        public Encoding Encoding { get; set; } = Encoding.Default;

        private void SetState(ConnectionState state)
        {
            if (_state == state) return;
            _state = state;
            if (StateChanged != null) StateChanged(this, System.EventArgs.Empty);
        }

        /// <summary>Opens the connection (throws when refused or unreachable).</summary>
        public TcpSession Connect(string host, int port)
        {
            var client = new TcpClient();
            client.Connect(host, port);
            _client = client;
            _stream = client.GetStream();
            Session = new TcpSession(client);
            SetState(ConnectionState.Connected);
            return Session;
        }

        /// <summary>Blocks for data; Count is 0 when the connection has closed.</summary>
        public Data Read(byte[] buffer)
        {
            while (true)
            {
                int n;
                try
                {
                    n = _stream.Read(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    n = 0;
                }
                if (n <= 0)
                {
                    Close();
                    return new Data(buffer, 0, 0);
                }
                var text = new List<byte>(n);
                int i = 0;
                while (i < n)
                {
                    if (buffer[i] == IAC && i + 1 < n)
                    {
                        byte cmd = buffer[i + 1];
                        if ((cmd == DO || cmd == DONT || cmd == WILL || cmd == WONT) && i + 2 < n)
                        {
                            Negotiate(cmd, buffer[i + 2]);
                            i += 3;
                            continue;
                        }
                        if (cmd == SB)
                        {
                            while (i < n && !(buffer[i] == IAC && i + 1 < n && buffer[i + 1] == SE)) i++;
                            i += 2;
                            continue;
                        }
                        if (cmd == IAC) text.Add(IAC);
                        i += 2;
                        continue;
                    }
                    text.Add(buffer[i]);
                    i++;
                }
                if (text.Count > 0)
                {
                    byte[] bytes = text.ToArray();
                    return new Data(bytes, 0, bytes.Length);
                }
            }
        }

        private void Negotiate(byte cmd, byte option)
        {
            byte reply;
            if (cmd == WILL) reply = (option == ECHO || option == SGA) ? DO : DONT;
            else if (cmd == DO) reply = WONT;
            else return;
            Write(new byte[] { IAC, reply, option });
        }

        public void Write(byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
        }

        public void Write(string text)
        {
            Write(Encoding.GetBytes(text));
        }

        /// <summary>Milliseconds a Read waits for data before the connection is given up (0 = no limit).</summary>
        public int ReceiveTimeout
        {
            get { return _client == null ? 0 : _client.ReceiveTimeout; }
            set { if (_client != null) _client.ReceiveTimeout = value; }
        }

        public bool Connected { get { return _client != null && _client.Connected; } }

        public void Close()
        {
            if (_client != null)
            {
                try { _client.Close(); } catch (Exception) { }
                _client = null;
                _stream = null;
            }
            SetState(ConnectionState.Closed);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
