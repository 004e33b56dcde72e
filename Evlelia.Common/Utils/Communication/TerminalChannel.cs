/*
 * The byte streams NewDeviceCommunication talks over: Telnet (TCP with option negotiation), SSH
 * (an SSH.NET shell) and a serial port. A reader thread collects everything the far side sends
 * into one text buffer that NewDeviceCommunication waits on.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Renci.SshNet;

namespace Evlelia.Common.Utils.Communication
{
    internal abstract class TerminalChannel : IDisposable
    {
        private readonly StringBuilder _buffer = new StringBuilder();
        /// <summary>
        /// One stateful decoder kept for the channel's life, so a UTF-8 character split across two
        /// reads is finished on the next read instead of being lost. Only the reader thread uses
        /// it.
        /// </summary>
        private readonly Decoder _decoder = Encoding.UTF8.GetDecoder();
        /// <summary>
        /// Set once by the reader thread when the stream ends or fails. It is volatile so IsOpen
        /// can read it without taking the lock.
        /// </summary>
        private volatile bool _closed;

        /// <summary>What ends a line sent to the far side.</summary>
        public abstract string NewLine { get; }

        public bool IsOpen { get { return !_closed; } }

        protected void StartReader()
        {
            // Runs on a background thread so an open connection does not keep the process alive at
            // exit. Each subclass calls this last in its constructor, after the fields ReadRaw
            // uses are set.
            new Thread(ReadLoop) { IsBackground = true, Name = "device-terminal" }.Start();
        }

        private void ReadLoop()
        {
            var buf = new byte[8192];
            try
            {
                int n;
                // A read of 0 ends the loop, as does any exception caught below; either way the
                // channel is then marked closed.
                while ((n = ReadRaw(buf)) > 0)
                {
                    Append(buf, n);
                }
            }
            catch (Exception)
            {
                // connection dropped
            }
            // Closed is set under the lock and every waiter is woken, so a WaitFor blocked in
            // Monitor.Wait returns at once instead of sitting out its timeout.
            lock (_buffer)
            {
                _closed = true;
                Monitor.PulseAll(_buffer);
            }
        }

        /// <summary>Reads from the underlying stream; 0 at its end.</summary>
        protected abstract int ReadRaw(byte[] buf);

        protected abstract void WriteRaw(byte[] data);

        /// <summary>
        /// Virtual so TelnetChannel can strip protocol bytes before calling this with plain data
        /// only.
        /// </summary>
        protected virtual void Append(byte[] data, int count)
        {
            // Decoding happens outside the lock; only the append and the wakeup need it.
            var chars = new char[_decoder.GetCharCount(data, 0, count)];
            _decoder.GetChars(data, 0, count, chars, 0);
            lock (_buffer)
            {
                _buffer.Append(chars);
                Monitor.PulseAll(_buffer);
            }
        }

        public void Write(string text)
        {
            // Text goes out as UTF-8; each subclass's WriteRaw handles any escaping and the
            // locking of its stream.
            WriteRaw(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>Takes everything received so far out of the buffer.</summary>
        public string Take()
        {
            lock (_buffer)
            {
                string s = _buffer.ToString();
                _buffer.Clear();
                return s;
            }
        }

        /// <summary>
        /// Waits until done(text received so far) is true, the time is up or the connection ends;
        /// returns the text and leaves the buffer empty. timedOut tells which ended the wait.
        /// </summary>
        public string WaitFor(Func<string, bool> done, int timeoutMs, out bool timedOut)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var text = new StringBuilder();
            lock (_buffer)
            {
                while (true)
                {
                    // Each pass moves newly arrived text into the local text, so done always sees
                    // everything received since the call began, not just the latest chunk.
                    text.Append(_buffer.ToString());
                    _buffer.Clear();
                    // done runs while the lock is held, so the reader thread's Append waits until
                    // it returns.
                    if (done(text.ToString()))
                    {
                        timedOut = false;
                        return text.ToString();
                    }
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    // Checked after done, so text that arrived just before the close is still
                    // tested. timedOut is false whenever the connection closed, even if the
                    // deadline had also passed.
                    if (_closed || left <= 0)
                    {
                        timedOut = !_closed;
                        return text.ToString();
                    }
                    // Wait releases the lock so the reader can append and pulse. The 200 ms cap
                    // makes the loop re-check the deadline even without data: with 450 ms left it
                    // waits at most 200, 200, then 50.
                    Monitor.Wait(_buffer, Math.Min(left, 200));
                }
            }
        }

        public abstract void Dispose();
    }

    /// <summary>Telnet over TCP: answers option negotiation, lets the far side echo; lines end with CR.</summary>
    internal class TelnetChannel : TerminalChannel
    {
        /// <summary>
        /// Telnet command bytes. A data byte equal to IAC must be doubled on the wire.
        /// </summary>
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;
        /// <summary>
        /// Option codes for echo and suppress go-ahead, the only options Negotiate accepts.
        /// </summary>
        private const byte ECHO = 1, SGA = 3;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        /// <summary>
        /// The state survives between Append calls, so a command split across reads still parses.
        /// For example, IAC at the end of one read followed by WILL, ECHO in the next goes 0→1→2
        /// and then negotiates.
        /// </summary>
        private int _state;   // 0 data, 1 after IAC, 2 option byte of WILL/WONT/DO/DONT, 3 in SB, 4 IAC in SB
        private byte _verb;

        public TelnetChannel(string host, int port, int timeoutMs)
        {
            _client = new TcpClient();
            IAsyncResult ar = _client.BeginConnect(host, port, null, null);
            // Waits up to timeoutMs for the connect. A connect that fails within the time is
            // rethrown by EndConnect below.
            if (!ar.AsyncWaitHandle.WaitOne(timeoutMs))
            {
                _client.Close();
                throw new IOException("Connection to " + host + ":" + port + " timed out.");
            }
            _client.EndConnect(ar);
            _stream = _client.GetStream();
            StartReader();
        }

        public override string NewLine { get { return "\r"; } }

        protected override int ReadRaw(byte[] buf)
        {
            return _stream.Read(buf, 0, buf.Length);
        }

        protected override void WriteRaw(byte[] data)
        {
            var escaped = new MemoryStream();
            foreach (byte b in data)
            {
                escaped.WriteByte(b);
                // Doubling makes the far side read the byte as data: {0x41, 0xFF} goes out as
                // {0x41, 0xFF, 0xFF}.
                if (b == IAC) escaped.WriteByte(IAC);
            }
            // The same lock guards Negotiate's replies from the reader thread, so a reply is never
            // interleaved inside a data write.
            lock (_stream)
            {
                _stream.Write(escaped.ToArray(), 0, (int)escaped.Length);
            }
        }

        protected override void Append(byte[] data, int count)
        {
            var plain = new MemoryStream();
            for (int i = 0; i < count; i++)
            {
                byte b = data[i];
                switch (_state)
                {
                    case 0:
                        if (b == IAC) _state = 1; else plain.WriteByte(b);
                        break;
                    case 1:
                        // IAC IAC is a literal 255 data byte.
                        if (b == IAC) { plain.WriteByte(b); _state = 0; }
                        else if (b == WILL || b == WONT || b == DO || b == DONT) { _verb = b; _state = 2; }
                        else if (b == SB) _state = 3;
                        else _state = 0;
                        break;
                    // The option byte completes a three-byte command such as IAC DO SGA.
                    case 2:
                        Negotiate(_verb, b);
                        _state = 0;
                        break;
                    // Subnegotiation content is discarded until IAC SE.
                    case 3:
                        if (b == IAC) _state = 4;
                        break;
                    case 4:
                        // IAC followed by anything but SE keeps the parser inside the
                        // subnegotiation.
                        _state = b == SE ? 0 : 3;
                        break;
                }
            }
            // A read made only of negotiation bytes appends nothing, so no waiter is woken.
            if (plain.Length > 0)
            {
                base.Append(plain.ToArray(), (int)plain.Length);
            }
        }

        /// <summary>The far side may echo and suppress go-ahead; everything else is refused.</summary>
        private void Negotiate(byte verb, byte option)
        {
            byte answer;
            // WILL ECHO and WILL SGA get DO, other WILLs get DONT; DO SGA gets WILL, other DOs get
            // WONT; WONT and DONT get no reply. For example, IAC DO ECHO is answered IAC WONT
            // ECHO, so this side never echoes.
            if (verb == WILL) answer = option == ECHO || option == SGA ? DO : DONT;
            else if (verb == DO) answer = option == SGA ? WILL : WONT;
            else return;
            lock (_stream)
            {
                _stream.Write(new[] { IAC, answer, option }, 0, 3);
            }
        }

        public override void Dispose()
        {
            _client.Close();
        }
    }

    /// <summary>SSH: password (or keyboard-interactive) login, then an interactive shell.</summary>
    internal class SshChannel : TerminalChannel
    {
        private readonly SshClient _client;
        private readonly ShellStream _shell;

        public SshChannel(string host, int port, string user, string password, int timeoutMs)
        {
            // Keyboard-interactive login answers every prompt with the same password;
            // ConnectionInfo lists it after plain password authentication.
            var keyboard = new KeyboardInteractiveAuthenticationMethod(user);
            keyboard.AuthenticationPrompt += (s, e) =>
            {
                foreach (var prompt in e.Prompts) prompt.Response = password;
            };
            var info = new ConnectionInfo(host, port, user, new PasswordAuthenticationMethod(user, password ?? ""), keyboard)
            {
                Timeout = TimeSpan.FromMilliseconds(timeoutMs)
            };
            _client = new SshClient(info);
            _client.Connect();
            // Opens a vt100 terminal of 200 columns by 24 rows with a 64 KiB buffer.
            _shell = _client.CreateShellStream("vt100", 200, 24, 0, 0, 65536);
            StartReader();
        }

        public override string NewLine { get { return "\r"; } }

        protected override int ReadRaw(byte[] buf)
        {
            // A read of 0 is not taken as the end: the loop sleeps 20 ms and retries, and returns
            // 0, ending ReadLoop, only once the client is no longer connected.
            while (_client.IsConnected)
            {
                int n = _shell.Read(buf, 0, buf.Length);
                if (n > 0) return n;
                Thread.Sleep(20);
            }
            return 0;
        }

        protected override void WriteRaw(byte[] data)
        {
            _shell.Write(data, 0, data.Length);
            // Flush makes the shell send the bytes now rather than hold them.
            _shell.Flush();
        }

        public override void Dispose()
        {
            _shell.Dispose();
            _client.Dispose();
        }
    }

    /// <summary>The device's console port through a serial line.</summary>
    internal class SerialChannel : TerminalChannel
    {
        private readonly SerialPort _port;

        public SerialChannel(string portName, string baudRate, string parity, string dataBits, string stopBits)
        {
            // Null or empty settings fall back to 9600 baud, no parity and 8 data bits. Parity is
            // parsed by name ignoring case, so "even" gives Parity.Even; non-numeric baud or data
            // bits make int.Parse throw.
            _port = new SerialPort(portName.ToUpperInvariant(),
                string.IsNullOrEmpty(baudRate) ? 9600 : int.Parse(baudRate),
                string.IsNullOrEmpty(parity) ? Parity.None : (Parity)Enum.Parse(typeof(Parity), parity, true),
                string.IsNullOrEmpty(dataBits) ? 8 : int.Parse(dataBits),
                ParseStopBits(stopBits));
            _port.Open();
            StartReader();
        }

        private static StopBits ParseStopBits(string text)
        {
            // Null is treated as "1". Values not matched here go to Enum.TryParse: "1" or "one"
            // gives One, "Two" by name gives Two, and anything unparsable gives One.
            switch ((text ?? "1").Trim())
            {
                case "1.5": return StopBits.OnePointFive;
                case "2": return StopBits.Two;
                case "0": return StopBits.None;
                default:
                    StopBits named;
                    return Enum.TryParse(text, true, out named) ? named : StopBits.One;
            }
        }

        public override string NewLine { get { return "\r"; } }

        protected override int ReadRaw(byte[] buf)
        {
            return _port.BaseStream.Read(buf, 0, buf.Length);
        }

        protected override void WriteRaw(byte[] data)
        {
            _port.BaseStream.Write(data, 0, data.Length);
        }

        public override void Dispose()
        {
            _port.Close();
        }
    }
}
