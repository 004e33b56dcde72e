/*
 * Stand-in network device: the device's "ftp <server> [port]" client. It really logs in to the
 * given FTP server and moves files between it and the flash folder (passive mode, binary):
 * "get remote [local]" stores into flash, "put local [remote]" sends a flash file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace NetworkDevice
{
    public class FtpClientMode
    {
        private readonly CliSession _cli;
        private readonly StandInDevice _dev;
        private TcpClient _ctrl;
        private StreamReader _reader;
        private Stream _stream;
        private string _host;

        public FtpClientMode(CliSession cli, StandInDevice dev)
        {
            _cli = cli;
            _dev = dev;
        }

        /// <summary>Runs the ftp client until bye/quit; false when the CLI connection is gone.</summary>
        public bool Run(string host, int port)
        {
            _host = host;
            _cli.Write("\r\nPress CTRL+C to abort.");
            try
            {
                _ctrl = new TcpClient(host, port);
                _stream = _ctrl.GetStream();
                _reader = new StreamReader(_stream, Encoding.ASCII);
                _cli.Write("\r\nConnected to " + host + " (" + host + ").");
                Show(Reply());
            }
            catch (Exception)
            {
                _cli.Write("\r\nFailed to connect to the FTP server.");
                return true;
            }
            using (_ctrl)
            {
                _cli.Write("\r\nUser (" + host + ":(none)): ");
                string user = _cli.ReadLine(true);
                if (user == null) return false;
                string r = Command("USER " + user.Trim());
                Show(r);
                if (r.StartsWith("331"))
                {
                    _cli.Write("\r\nPassword: ");
                    string pass = _cli.ReadLine(false);
                    if (pass == null) return false;
                    r = Command("PASS " + pass);
                    Show(r);
                }
                if (r.StartsWith("230"))
                {
                    Show(Command("TYPE I"));
                }
                else
                {
                    _cli.Write("\r\nFTP: Login failed.");
                }
                while (true)
                {
                    _cli.Write("\r\nftp> ");
                    string line = _cli.ReadLine(true);
                    if (line == null) return false;
                    string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length == 0) continue;
                    try
                    {
                        switch (w[0].ToLowerInvariant())
                        {
                            case "bye":
                            case "quit":
                                Show(Command("QUIT"));
                                return true;
                            case "binary": Show(Command("TYPE I")); break;
                            case "ascii": Show(Command("TYPE A")); break;
                            case "put": Put(w[1], w.Length > 2 ? w[2] : Path.GetFileName(w[1])); break;
                            case "get": Get(w[1], w.Length > 2 ? w[2] : Path.GetFileName(w[1])); break;
                            case "ls":
                            case "dir": List(); break;
                            default: _cli.Write("\r\n% Unrecognized command found at '^' position."); break;
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                        _cli.Write("\r\n% Incomplete command found at '^' position.");
                    }
                    catch (IOException e)
                    {
                        _cli.Write("\r\nFTP: " + e.Message);
                    }
                }
            }
        }

        private void Put(string local, string remote)
        {
            string path = _dev.FlashPath(local);
            if (!File.Exists(path))
            {
                _cli.Write("\r\nError: Failed to open local file flash:/" + Path.GetFileName(path) + ".");
                return;
            }
            var watch = Stopwatch.StartNew();
            long n = Transfer("STOR " + remote, data => { using (var f = File.OpenRead(path)) f.CopyTo(data); return new FileInfo(path).Length; });
            if (n >= 0) Stats(n, "sent", watch);
        }

        private void Get(string remote, string local)
        {
            string path = _dev.FlashPath(local);
            if (File.Exists(path) && !_cli.Confirm("The file flash:/" + Path.GetFileName(path) + " exists. Overwrite it? [Y/N]:"))
            {
                return;
            }
            var watch = Stopwatch.StartNew();
            string tmp = path + ".part";
            long n = Transfer("RETR " + remote, data => { using (var f = File.Create(tmp)) data.CopyTo(f); return new FileInfo(tmp).Length; });
            if (n >= 0)
            {
                File.Copy(tmp, path, true);
                Stats(n, "received", watch);
            }
            File.Delete(tmp);
        }

        private void List()
        {
            var text = new StringBuilder();
            Transfer("LIST", data => { using (var r = new StreamReader(data)) text.Append(r.ReadToEnd()); return text.Length; });
            _cli.Write("\r\n" + text.ToString().TrimEnd().Replace("\r\n", "\n").Replace("\n", "\r\n"));
        }

        /// <summary>PASV, the command, the data connection, then the closing reply; -1 on failure.</summary>
        private long Transfer(string command, Func<Stream, long> move)
        {
            string pasv = Command("PASV");
            Show(pasv);
            Match m = Regex.Match(pasv, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
            if (!pasv.StartsWith("227") || !m.Success)
            {
                return -1;
            }
            int port = int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value);
            using (var data = new TcpClient(_host, port))
            {
                string r = Command(command);
                Show(r);
                if (!r.StartsWith("150") && !r.StartsWith("125"))
                {
                    return -1;
                }
                long n;
                using (NetworkStream ds = data.GetStream())
                {
                    n = move(ds);
                }
                data.Close();
                string end = Reply();
                Show(end);
                return end.StartsWith("226") ? n : -1;
            }
        }

        private void Stats(long bytes, string verb, Stopwatch watch)
        {
            double sec = Math.Max(watch.Elapsed.TotalSeconds, 0.001);
            _cli.Write(string.Format("\r\nFTP: {0} byte(s) {1} in {2:0.000} second(s), {3:0.00}Kbyte(s)/sec.", bytes, verb, sec, bytes / 1024.0 / sec));
        }

        private void Show(string reply)
        {
            _cli.Write("\r\n" + reply);
        }

        private string Command(string line)
        {
            byte[] b = Encoding.ASCII.GetBytes(line + "\r\n");
            _stream.Write(b, 0, b.Length);
            return Reply();
        }

        /// <summary>Reads one (possibly multi-line) FTP reply.</summary>
        private string Reply()
        {
            string line = _reader.ReadLine() ?? throw new IOException("Connection closed by the FTP server.");
            string all = line;
            if (line.Length > 3 && line[3] == '-')
            {
                string code = line.Substring(0, 3) + " ";
                while (!line.StartsWith(code))
                {
                    line = _reader.ReadLine() ?? throw new IOException("Connection closed by the FTP server.");
                    all += "\r\n" + line;
                }
            }
            return all;
        }
    }
}
