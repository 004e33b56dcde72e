// Test helper: the smallest FTP server the stand-in device's ftp client needs (one user,
// passive mode, STOR/RETR).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Evlelia.Tests.DeviceCommuniaction
{
    /// <summary>
    /// Answers one control connection at a time on a loopback port the OS chooses; each data
    /// transfer uses its own passive listener.
    /// </summary>
    internal sealed class TinyFtpServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; Port reads the chosen number back once the listener
        /// has started.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string _root, _user, _password;

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public TinyFtpServer(string root, string user, string password)
        {
            _root = root;
            _user = user;
            _password = password;
            _listener.Start();
            // A background thread does not keep the test process alive. Sessions run one after
            // another on this thread, so a second client waits until the first session ends.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            // Dispose stops the listener, which makes AcceptTcpClient throw. The catch-all turns
            // that into the end of the loop, and an exception in any session also ends the whole
            // server.
            try
            {
                while (true)
                {
                    using (TcpClient c = _listener.AcceptTcpClient())
                    {
                        Session(c.GetStream());
                    }
                }
            }
            catch (Exception) { }
        }

        private void Session(NetworkStream s)
        {
            var r = new StreamReader(s, Encoding.ASCII);
            var w = new StreamWriter(s, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            w.WriteLine("220 tiny ftp");
            TcpListener pasv = null;
            string user = null, line;
            while ((line = r.ReadLine()) != null)
            {
                // cmd is the first word in upper case and arg is everything after the first space:
                // "STOR a b.bin" gives STOR and "a b.bin", while "PWD" gives an empty arg.
                string cmd = line.Split(' ')[0].ToUpperInvariant(), arg = line.Length > cmd.Length ? line.Substring(cmd.Length + 1) : "";
                // GetFileName drops any directories, so "/pub/x.bin" maps to root/x.bin. The path
                // is computed for every command, even those that never use it.
                string path = Path.Combine(_root, Path.GetFileName(arg));
                switch (cmd)
                {
                    case "USER": user = arg; w.WriteLine("331 Password required"); break;
                    // The password is checked against the name from the latest USER; a PASS with
                    // no USER before it leaves user null and gets 530.
                    case "PASS": w.WriteLine(user == _user && arg == _password ? "230 Logged in" : "530 Login incorrect"); break;
                    case "TYPE": w.WriteLine("200 Type set"); break;
                    case "PASV":
                        pasv = new TcpListener(IPAddress.Loopback, 0);
                        pasv.Start();
                        int p = ((IPEndPoint)pasv.LocalEndpoint).Port;
                        // The passive port is sent as high and low bytes: port 50000 becomes
                        // 195,80 (195*256+80).
                        w.WriteLine("227 Entering Passive Mode (127,0,0,1,{0},{1})", p / 256, p % 256);
                        break;
                    case "STOR":
                    case "RETR":
                        w.WriteLine("150 Opening data connection");
                        // STOR and RETR need a PASV earlier in the session. Each passive listener
                        // serves a single transfer and is stopped afterwards, so every transfer
                        // needs a new PASV.
                        using (TcpClient d = pasv.AcceptTcpClient())
                        using (Stream ds = d.GetStream())
                        {
                            // STOR copies until the client closes the data connection, which marks
                            // the end of the file.
                            if (cmd == "STOR") using (var f = File.Create(path)) ds.CopyTo(f);
                            else using (var f = File.OpenRead(path)) f.CopyTo(ds);
                        }
                        pasv.Stop();
                        w.WriteLine("226 Transfer complete");
                        break;
                    case "PWD": w.WriteLine("257 \"/\""); break;
                    case "LIST":
                        w.WriteLine("150 Opening data connection");
                        using (TcpClient d = pasv.AcceptTcpClient())
                        using (var dw = new StreamWriter(d.GetStream(), Encoding.ASCII) { NewLine = "\r\n" })
                        {
                            // LIST writes Unix-style ls lines with a fixed date, directories first
                            // and then files with their sizes in bytes.
                            foreach (string dir in Directory.GetDirectories(_root)) dw.WriteLine("drwxr-xr-x 1 owner group 0 Jan 01 00:00 " + Path.GetFileName(dir));
                            foreach (string file in Directory.GetFiles(_root)) dw.WriteLine("-rw-r--r-- 1 owner group " + new FileInfo(file).Length + " Jan 01 00:00 " + Path.GetFileName(file));
                        }
                        pasv.Stop();
                        w.WriteLine("226 Transfer complete");
                        break;
                    // Returning ends the session; the using in Serve then closes the client and
                    // the next connection is accepted.
                    case "QUIT": w.WriteLine("221 Goodbye"); return;
                    default: w.WriteLine("502 Not implemented"); break;
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
