/*
 * Stand-in CAS host: its "ftp <host> [port]" client (as the Linux ftp command prints it). It really
 * logs in to the given FTP server and moves files between it and the home folder (passive mode).
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace CasHost
{
    internal class FtpClient
    {
        private readonly Shell _sh;
        private readonly StandInCasHost _host;
        private StreamReader _reader;
        private Stream _stream;
        private string _server;

        public FtpClient(Shell shell, StandInCasHost host)
        {
            _sh = shell;
            _host = host;
        }

        /// <summary>Runs until bye/quit; false when the shell's connection is gone.</summary>
        public bool Run(string server, int port)
        {
            _server = server;
            TcpClient ctrl;
            try
            {
                ctrl = new TcpClient(server, port);
            }
            catch (Exception e)
            {
                _sh.Write("ftp: connect: " + e.Message + "\r\n");
                return true;
            }
            using (ctrl)
            {
                _stream = ctrl.GetStream();
                _reader = new StreamReader(_stream, Encoding.ASCII);
                _sh.Write("Connected to " + server + ".\r\n");
                Show(Reply());
                _sh.Write("Name (" + server + ":" + _host.Options.User + "): ");
                string user = _sh.ReadLine(true);
                if (user == null) return false;
                _sh.Write("\r\n");
                string r = Command("USER " + user.Trim());
                Show(r);
                if (r.StartsWith("331"))
                {
                    _sh.Write("Password:");
                    string pass = _sh.ReadLine(false);
                    if (pass == null) return false;
                    _sh.Write("\r\n");
                    r = Command("PASS " + pass);
                    Show(r);
                }
                if (!r.StartsWith("230"))
                {
                    _sh.Write("Login failed.\r\n");
                }
                while (true)
                {
                    _sh.Write("ftp> ");
                    string line = _sh.ReadLine(true);
                    if (line == null) return false;
                    _sh.Write("\r\n");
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
                            case "put": Put(w[1], w.Length > 2 ? w[2] : Path.GetFileName(w[1])); break;
                            case "get": Get(w[1], w.Length > 2 ? w[2] : Path.GetFileName(w[1])); break;
                            // Only bye, quit, binary, put and get are understood. The Linux ftp
                            // command also takes many others, such as ls, cd and mget, which this
                            // client answers with the invalid-command line.
                            default: _sh.Write("?Invalid command\r\n"); break;
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // A put or get without a file name prints this usage line at once. The
                        // Linux ftp command would instead prompt for the missing name.
                        _sh.Write("usage: " + w[0] + " local-file remote-file\r\n");
                    }
                    catch (IOException e)
                    {
                        _sh.Write(e.Message + "\r\n");
                    }
                }
            }
        }

        private void Put(string local, string remote)
        {
            string path = _host.HomePath(local);
            _sh.Write("local: " + local + " remote: " + remote + "\r\n");
            if (!File.Exists(path))
            {
                _sh.Write("local: " + local + ": No such file or directory\r\n");
                return;
            }
            long n = Transfer("STOR " + remote, data => { using (var f = File.OpenRead(path)) f.CopyTo(data); return new FileInfo(path).Length; });
            // Here and for get only the byte count is printed. The Linux ftp command also reports
            // the elapsed time and transfer rate on this line.
            if (n >= 0) _sh.Write(n + " bytes sent\r\n");
        }

        private void Get(string remote, string local)
        {
            string path = _host.HomePath(local);
            _sh.Write("local: " + local + " remote: " + remote + "\r\n");
            // Data lands in a .part file and is copied over the target only after a 226 reply, so
            // a failed get leaves an existing local file as it was. The Linux ftp command writes
            // straight into the target.
            string tmp = path + ".part";
            long n = Transfer("RETR " + remote, data => { using (var f = File.Create(tmp)) data.CopyTo(f); return new FileInfo(tmp).Length; });
            if (n >= 0)
            {
                File.Copy(tmp, path, true);
                _sh.Write(n + " bytes received\r\n");
            }
            if (File.Exists(tmp)) File.Delete(tmp);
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
            using (var data = new TcpClient(_server, port))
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

        private void Show(string reply)
        {
            _sh.Write(reply + "\r\n");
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
            string line = _reader.ReadLine() ?? throw new IOException("421 Service not available, remote server has closed connection");
            string all = line;
            if (line.Length > 3 && line[3] == '-')
            {
                string code = line.Substring(0, 3) + " ";
                while (!line.StartsWith(code))
                {
                    line = _reader.ReadLine() ?? throw new IOException("421 Service not available, remote server has closed connection");
                    all += "\r\n" + line;
                }
            }
            return all;
        }
    }
}
